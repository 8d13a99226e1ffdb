using System;
using MibeTo.Mobile.Framework;
using System.Collections;
using System.ComponentModel;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Summary description for BaseObjectComparer.
	/// </summary>
	public class BaseObjectComparer : IComparer
	{
		private PropertyDescriptor m_sortProperty;
		private ListSortDirection m_sortDirection;

		/// <summary>
		/// Sorts on one property, in the given direction.
		/// </summary>
		public BaseObjectComparer(PropertyDescriptor sp, ListSortDirection sd)
		{
			m_sortProperty = sp;
			m_sortDirection = sd;
		}

		private int CompareProperties(BaseObject x, BaseObject y)
		{
			int result = 0;
			int direction;
			
			if(m_sortDirection == ListSortDirection.Ascending)
				direction = 1;
			else
				direction = -1;

			
			// Si l'objet de gauche est null, l'objet de gauche est plus petit
			if(x==null)
			{
				// A null object sorts first when ascending and last when descending.
				result = -1 * direction;
			}
			// Si l'objet de droite est null, l'objet de gauche est plus grand
			else if(y==null)
			{
				result = direction;
			}
			else
			{
				
				// Tri pour type int
				if(m_sortProperty.PropertyType == typeof(int))
				{
					// Each branch casts to the exact property type, so the direction only flips
					// the sign of CompareTo.
					int px = (int)m_sortProperty.GetValue(x);
					int py = (int)m_sortProperty.GetValue(y);
					return direction * px.CompareTo(py);
				}
				// Tri pour type byte
				else if(m_sortProperty.PropertyType == typeof(byte))
				{
					byte px = (byte)m_sortProperty.GetValue(x);
					byte py = (byte)m_sortProperty.GetValue(y);
					return direction * px.CompareTo(py);
				}
				// Tri pour type float
				else if(m_sortProperty.PropertyType == typeof(float))
				{
					float px = (float)m_sortProperty.GetValue(x);
					float py = (float)m_sortProperty.GetValue(y);
					return direction * px.CompareTo(py);
				}
				// Tri pour type ushort
				else if(m_sortProperty.PropertyType == typeof(ushort))
				{
					ushort px = (ushort)m_sortProperty.GetValue(x);
					ushort py = (ushort)m_sortProperty.GetValue(y);
					return direction * px.CompareTo(py);
				}
				// Tri pour type string
				else if(m_sortProperty.PropertyType == typeof(string))
				{
					string px = (string)m_sortProperty.GetValue(x);
					// Only the left-hand null string is treated as empty.
					if(px==null)
						px = "";
					string py = (string)m_sortProperty.GetValue(y);
					return direction * px.CompareTo(py);
				}
				// Tri pour type bool
				else if(m_sortProperty.PropertyType == typeof(bool))
				{
					bool px = (bool)m_sortProperty.GetValue(x);
					bool py = (bool)m_sortProperty.GetValue(y);
					return direction * px.CompareTo(py);
				}
				// Tri pour type DateTime
				else if(m_sortProperty.PropertyType == typeof(DateTime))
				{
					DateTime px = (DateTime)m_sortProperty.GetValue(x);
					DateTime py = (DateTime)m_sortProperty.GetValue(y);
					return direction * px.CompareTo(py);
				}
				else
					result = direction*(m_sortProperty.GetValue(x).ToString().CompareTo(m_sortProperty.GetValue(y).ToString()));
			}		

			return result;
		}

		#region IComparer Members

		/// <summary>
		/// Both arguments must be BaseObject or null, or the cast throws.
		/// </summary>
		public int Compare(object x, object y)
		{
			return CompareProperties((BaseObject)x,(BaseObject)y);
		}

		#endregion
	}
}
