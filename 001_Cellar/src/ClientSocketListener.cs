/*
 * Base for sync exchanges: it holds the SyncClient and gives no-op defaults, where HandleMessage
 * returns false for an unhandled message and SendMessage returns null.
 */
using MibeTo.Mobile.Framework.Filter;

namespace MibeTo.Mobile.Framework {
	public class ClientSocketListener : ISocketListener {

		#region Fields

		SyncClient m_client = null;

		#endregion

        #region Constructors

		protected ClientSocketListener(SyncClient client){
			m_client = client;
		}

        #endregion

		protected SyncClient Client {
			get { return m_client; }
		}

		public virtual bool HandleMessage(Message msg) {
			return false;
		}

		public virtual Message SendMessage() {
			return null;
		}

		public virtual void Initialize() {
		}

		public virtual void UnInitialize() {
		}
	}
}
