/*
 * Watches one object type. Notify stores the last action and raises Change, and Contains reports
 * whether a type matches.
 */
using System;

namespace MibeTo.Mobile.Framework
{
	public class DefaultSpy : ISpy
	{
		private ObjectType   m_type;

		public event EventHandler Change;

		public DefaultSpy(ObjectType type)
		{
			m_type = type;
		}

		/// <summary>
		/// Stays Add until the first Notify call.
		/// </summary>
		private ActionType m_action = ActionType.Add;
		public ActionType Action
		{
			get { return m_action; }
		}

		private void FireChange()
		{
			if (Change != null)
				Change(this, EventArgs.Empty);
		}

		public void Notify(BaseObject source, ActionType action)
		{
			m_action = action;
			FireChange();
		}

		public bool Contains(ObjectType type)
		{
			return m_type == type;
		}
	}
}
