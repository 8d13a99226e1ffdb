/*
 * Event data that carries one BaseObject, set by an internal constructor and exposed through a
 * read-only property.
 */
using System;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Description résumée de BaseObjectEventArgs.
	/// </summary>
	public class BaseObjectEventArgs
	{
		BaseObject m_object = null;

		internal BaseObjectEventArgs(BaseObject bo)
		{
			m_object = bo;
		}

		public BaseObject Object
		{
			get { return m_object; }
		}
	}
}
