using System;
using System.Collections;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Manages the available renderer for cellars
	/// </summary>
	public sealed class CellarRendererManager
	{ 
		/// <summary>
		/// Manages the renderer instances a cellar can be drawn with. Load must run before any
		/// selection, because the list starts empty.
		/// </summary>
		private IApplication m_application = null;
		private ArrayList m_list = new ArrayList();
		/// <summary>
		/// -1 means nothing has been selected yet. Selected and Create both need a value set after
		/// Load.
		/// </summary>
		private int m_selectedIndex = -1;

		/// <summary>
		/// Creates the cellars renderer manager
		/// </summary>
		/// <param name="application">Application</param>
		internal CellarRendererManager(IApplication application)
		{
			m_application = application;
		}


		/// <summary>
		/// Gets the renderer identified by the given index
		/// </summary>
		internal ICellarRenderer this[int index] 
		{
			get 
			{
				return (ICellarRenderer)m_list[index];
			}
		}

		/// <summary>
		/// Gets the which owns the renderer
		/// </summary>
		public IApplication Application 
		{
			get 
			{
				return m_application;
			}
		}

		/// <summary>
		/// Raised when a selection occured
		/// </summary>
		public event EventHandler Change;

		/// <summary>
		/// Fire the event Change
		/// </summary>
		private void FireChange()
		{
			if (Change!=null)
				Change(this,EventArgs.Empty);
		}

		/// <summary>
		/// Gets the number of renderer instanciated
		/// </summary>
		public int Count 
		{
			get 
			{
				return m_list.Count;
			}
		}


		/// <summary>
		/// Gets  or sets the selected instance of a renderer
		/// </summary>
		/// <remarks>Fire a CellarRenderer.Change event</remarks>
		public ICellarRenderer Selected
		{
			get 
			{
				return (ICellarRenderer)m_list[m_selectedIndex];
			}
			set 
			{
				// Matches by reference. A renderer not in the list leaves the selection unchanged,
				// and selecting the current one again raises no Change.
				for(int i=0;i<m_list.Count;i++)
				{
					if (m_list[i]==value)
					{
						if (m_selectedIndex==i) break;
						m_selectedIndex = i;
						FireChange();
						break;
					}
				}
			}
		}


		/// <summary>
		/// Adds the core renderer, available in MibeTo
		/// </summary>
		private void AddCoreRenderer()
		{
			// The insertion order fixes the index the indexer uses for each renderer.
			m_list.Add(new RoundRenderer());
			m_list.Add(new SquareRenderer());
			m_list.Add(new ClimadiffV1Renderer());
			m_list.Add(new ClimadiffV2Renderer());
			m_list.Add(new PerspectiveRenderer());
		}

		/// <summary>
		/// Creates a new instance of the selected renderer
		/// </summary>
		/// <returns></returns>
		public ICellarRenderer Create()
		{	
			// Hands out a Clone of the selected renderer, not the registered instance itself.
			ICellarRenderer result = Selected;
			return (ICellarRenderer)result.Clone();
		}

		/// <summary>
		/// Load registered renderers
		/// </summary>
		internal void Load()
		{
			AddCoreRenderer();
		}
	}
}
