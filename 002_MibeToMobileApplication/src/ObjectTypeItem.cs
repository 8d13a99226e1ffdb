/*
 * Pairs a framework ObjectType with its display text. The constructor rejects null or empty text
 * with ArgumentNullException. ToString returns the text, so controls that list the item show it.
 */
using System;

namespace MibeTo.Mobile.Application
{
	internal class ObjectTypeItem
	{
		private MibeTo.Mobile.Framework.ObjectType m_type = MibeTo.Mobile.Framework.ObjectType.Row;
		private string m_display = null;

		#region Constructeur
		public ObjectTypeItem(MibeTo.Mobile.Framework.ObjectType type, string display)
		{
			if(display == null || display == string.Empty)
			{
				throw new ArgumentNullException("display");
			}

			this.m_display	= display;
			this.m_type		= type;
		}
		#endregion

		#region Propriétés
		public MibeTo.Mobile.Framework.ObjectType Type
		{
			get { return this.m_type; }
		}

		public string Display
		{
			get { return this.m_display; }
		}
		#endregion

		#region ToString
		public override string ToString()
		{
			return m_display;
		}
		#endregion
	}
}
