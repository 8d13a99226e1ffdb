using System;

namespace MibeTo.Mobile.Framework
{
	public abstract class Contact : BaseObject
	{
		private string m_name		= string.Empty;
		private string m_address1	= string.Empty;
		private string m_address2	= string.Empty;
		private string m_web		= string.Empty;
		private string m_tel		= string.Empty;
		private string m_fax		= string.Empty;
		private string m_email		= string.Empty;
		private string m_zipCode	= string.Empty;
		private string m_city		= string.Empty;

		internal Contact() 
		{
		}

		/// <summary>
		/// Mark this item as deleted so after next save process
		/// this item will be removed from the cellar
		/// </summary>
		/// <remarks></remarks>
		public void Delete()
		{
			// The state is set before Save so that this save sees the deletion.
			SetState(ObjectState.Delete);
			Save();
		}

		/// <summary>
		/// Get or set the item name
		/// </summary>
		/// <value></value>
		/// <remarks></remarks>
		public string Name
		{			
			get { return m_name; }
			set 
			{				
				// Any assignment marks the object for update, even when the value is unchanged.
				m_name = Utils.EnsureString(value, 60);
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get or set item web
		/// </summary>
		public string Web
		{			
			get { return m_web; }
			set 
			{				
				m_web = Utils.EnsureString(value, 60);
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get or set item address page 1
		/// </summary>
		public string Address1
		{			
			get { return m_address1; }
			set 
			{				
				m_address1 = Utils.EnsureString(value, 100);
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get or set item address page 2
		/// </summary>
		public string Address2
		{			
			get { return m_address2; }
			set 
			{				
				m_address2 = Utils.EnsureString(value, 100);
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get or set item phone
		/// </summary>
		public string Phone
		{			
			get { return m_tel; }
			set 
			{				
				m_tel = Utils.EnsureString(value, 20);
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get or set item fax
		/// </summary>
		public string Fax
		{			
			get { return m_fax; }
			set 
			{				
				m_fax = Utils.EnsureString(value, 20);
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get or set item email
		/// </summary>
		public string Email
		{			
			get { return m_email; }
			set 
			{				
				m_email = Utils.EnsureString(value, 30);
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get or set item zip code
		/// </summary>
		public string ZipCode
		{			
			get { return m_zipCode; }
			set 
			{				
				m_zipCode = Utils.EnsureString(value, 10);
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get or set item city
		/// </summary>
		public string City
		{			
			get { return m_city; }
			set 
			{				
				m_city = Utils.EnsureString(value, 30);
				SetState(ObjectState.Update);
			}
		}

		/// <summary>
		/// Get the length of the record in the cellar file
		/// </summary>
		public override ushort Length 
		{
			// Sum of the field widths written below: 60+100+100+20+20+30+10+30+60 = 430. Keep it
			// in step with any width change.
			get { return (ushort)(base.Length + 430); }
		}

		/// <summary>
		/// Write object to a byte array
		/// </summary>
		/// <param name="manager"></param>
		internal override bool Write(BytesManager manager)
		{
			// Base fields come first in the record, as in Load.
			base.Write(manager);

			// Each field is padded to the width its setter passes to EnsureString, giving
			// fixed-size records. The order must match Load exactly; Web comes last although
			// declared fourth.
			manager.Write(m_name.PadRight(60, ' '));
			manager.Write(m_address1.PadRight(100, ' '));
			manager.Write(m_address2.PadRight(100, ' '));
			manager.Write(m_tel.PadRight(20, ' '));
			manager.Write(m_fax.PadRight(20, ' '));
			manager.Write(m_email.PadRight(30, ' '));
			manager.Write(m_zipCode.PadRight(10, ' '));
			manager.Write(m_city.PadRight(30, ' '));
			manager.Write(m_web.PadRight(60, ' '));			

			return true;
		}

		/// <summary>
		/// Load object from a byte array
		/// </summary>
		/// <param name="manager"></param>
		internal override bool Load(BytesManager manager)
		{
			base.Load(manager);

			// Reads the same order and widths as Write; any mismatch shifts every later field.
			m_name		= manager.GetString(60);
			m_address1	= manager.GetString(100);
			m_address2	= manager.GetString(100);
			m_tel		= manager.GetString(20);
			m_fax		= manager.GetString(20);
			m_email		= manager.GetString(30);
			m_zipCode	= manager.GetString(10);
			m_city      = manager.GetString(30);
			m_web		= manager.GetString(60);

			return true;
		}

		public override string ToString()
		{
			return m_name;
		}
	}

	public class ContactComparer : System.Collections.IComparer
	{
		public int Compare(Object x, Object y)
		{
			// Both arguments must be Contact instances or the cast throws; a null element throws
			// when Name is read.
			Contact item1 = (Contact)x;
			Contact item2 = (Contact)y;
			return String.Compare(item1.Name, item2.Name);
		}
	}
}
