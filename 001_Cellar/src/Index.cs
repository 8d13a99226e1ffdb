using System;

namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Define a index
	/// </summary>
	internal class Index
	{
		/// <summary>
		/// Keys stay null and the offset zero until set; nothing is checked, so any string or
		/// offset is stored as given.
		/// </summary>
		private string m_foreignKey;
		private string m_primaryKey;
		private long m_offset;

		/// <summary>
		/// Initialize the object
		/// </summary>
		public Index()
		{
		}

		/// <summary>
		/// Get or set the offset
		/// </summary>
		public long Offset
		{
			get{return m_offset;}
			set{m_offset = value;}
		}

		/// <summary>
		/// Get or set the primary key
		/// </summary>
		public string PrimaryKey
		{
			get{return m_primaryKey;}
			set{m_primaryKey = value;}
		}

		/// <summary>
		/// Get or set the foreign key
		/// </summary>
		public string ForeignKey
		{
			get{return m_foreignKey;}
			set{m_foreignKey = value;}
		}
	}
}
