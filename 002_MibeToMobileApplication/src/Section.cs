/*
 * Named group of settings held in a Hashtable keyed by property name. Values are stored as strings
 * or booleans and Get always reads them back through ToString. So a value set with Set(name, true)
 * reads as "True" from Get and converts back to true in GetBool.
 */
using System;
using System.Collections;

namespace MibeTo.Mobile.Application
{
	public class Section
	{
		private string m_name;
		private Hashtable m_sectionValues;

		#region Constructeur
		public Section(string name)
		{
			this.m_name = name;
			this.m_sectionValues = new Hashtable();
		}
		#endregion

		#region Propriétés
		public string Name
		{
			get { return this.m_name; }
		}
		#endregion

		#region Méthodes
		public bool Contains(string name)
		{
			return this.m_sectionValues.ContainsKey(name);
		}

		/// <summary>
		/// Reading a missing name gives an empty string; assigning null is ignored, which leaves
		/// any earlier value in place.
		/// </summary>
		public string this[string name]
		{
			get { return Get(name, string.Empty); }
			set 
			{ 
				if(value != null)
				{
					Set(name, value); 
				}
			}
		}

		public void Set(string name, string value)
		{
			if(this.m_sectionValues.ContainsKey(name))
			{
				this.m_sectionValues[name] = value;
			}
			else
			{
				this.m_sectionValues.Add(name, value);
			}
		}

		public void Set(string name, bool value)
		{
			if(this.m_sectionValues.ContainsKey(name))
			{
				this.m_sectionValues[name] = value;
			}
			else
			{
				this.m_sectionValues.Add(name, value);
			}
		}

		public string Get(string name, string defaultValue)
		{
			if(	this.m_sectionValues.ContainsKey(name) )
			{
				return this.m_sectionValues[name].ToString();
			}

			return defaultValue;
		}

		/// <summary>
		/// Convert.ToBoolean accepts a stored bool, or the strings True and False in any case; any
		/// other stored string throws FormatException.
		/// </summary>
		public bool GetBool(string name, bool defaultValue)
		{
			if(	this.m_sectionValues.ContainsKey(name) )
			{
				return Convert.ToBoolean(m_sectionValues[name]);
			}
			return defaultValue;
		}

		public void Remove(string name)
		{
			if(	this.m_sectionValues.ContainsKey(name) )
			{
				this.m_sectionValues.Remove(name);
			}
		}

		public int PropertiesCount
		{
			get { return this.m_sectionValues.Count; }
		}

		public IDictionaryEnumerator GetEnumerator()
		{
			return this.m_sectionValues.GetEnumerator();
		}
		#endregion
	}
}
