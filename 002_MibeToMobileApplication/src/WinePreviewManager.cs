/*
 * Holds the wine previews and the index of the selected one, raising Change when the selection
 * moves to a different entry. Load appends the built-in previews, and nothing is selected until
 * Selected is set.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace MibeTo.Mobile.Application
{
	public sealed class WinePreviewManager
	{
		public event EventHandler Change;

		private IApplication m_application = null;
		private ArrayList m_list = new ArrayList();
		private int m_selectedIndex = -1;

		internal WinePreviewManager(IApplication application)
		{
			m_application = application;
		}

		internal IWinePreview this[int index] 
		{
			get
			{
				return (IWinePreview)m_list[index];
			}
		}

		private void FireChange()
		{
			if (Change != null)
			{
				Change(this,EventArgs.Empty);
			}
		}

		#region Public property

		public int Count
		{
			get{return m_list.Count;}
		}

		/// <summary>
		/// Null until first set. Assigning null or an object not in the list leaves the selection
		/// unchanged, and reassigning the current entry raises no Change.
		/// </summary>
		public IWinePreview Selected
		{
			get{return m_selectedIndex < 0 ? null : (IWinePreview)m_list[m_selectedIndex];}
			set
			{
				for(int i=0;i<m_list.Count;i++)
				{
					if (m_list[i]==value)
					{
						if (m_selectedIndex != i)
						{
							m_selectedIndex = i;
							FireChange();
						}
						break;
					}
				}
			}
		}

		#endregion

		#region Private method
		private void AddCorePreview()
		{
			m_list.Add(new NewPreview());
			m_list.Add(new NewPreview2());

			m_list.Add(new WPNew1());
			m_list.Add(new WPGeographicalText());
			m_list.Add(new WPNone());

		}
		#endregion

		internal void Load()
		{
			AddCorePreview();
		}
	}
}
