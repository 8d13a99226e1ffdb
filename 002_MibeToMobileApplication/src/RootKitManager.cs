/*
 * Creates a fixed list of root kits and forwards the application's initialize and uninitialize
 * calls to each of them, giving every kit the same application in OnInitialize.
 */
namespace MibeTo.Mobile.Application
{
	internal sealed class RootKitManager
	{
		private IApplication		m_application	= null;
		private RootKitCollection		m_rootKits		= new RootKitCollection();

		internal RootKitManager(IApplication application)
		{
			m_application = application;
			RegisterRootKits();
		}

		private void RegisterRootKits()
		{
			// Kits are initialized and uninitialized in this registration order. Both passes run
			// front to back, not in reverse.
			m_rootKits.Add(new RKCreateDirectory());
			m_rootKits.Add(new RKAnimateOnOpen());
			m_rootKits.Add(new RKHomeWindow());
			m_rootKits.Add(new RKSaveRestoreWindows());
			m_rootKits.Add(new RKInvalidateOnSizeChanged());
			m_rootKits.Add(new RKCellarRenderers());
			m_rootKits.Add(new RKRefreshOnLegendChange());
			m_rootKits.Add(new RKInstallHelp());
			m_rootKits.Add(new RKPaysageModeNotSupported());
			m_rootKits.Add(new RKWinePreviews());
			m_rootKits.Add(new RKAutoOpen());
		}

		internal void SendOnInitializeMessage()
		{
			for (int i=0;i < m_rootKits.Count;i++)
			{
				m_rootKits[i].OnInitialize(m_application);
			}
		}

		internal void SendOnUnInitializeMessage()
		{
			for (int i=0;i < m_rootKits.Count;i++)
			{
				m_rootKits[i].OnUnInitialize();
			}
		}
	}
}
