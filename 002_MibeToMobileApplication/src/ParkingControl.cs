/*
 * Keeps the IApplication it is constructed with and exposes it through Application, alongside the
 * m_listGeneral list and the MAX_GENERAL_CONTROL constant.
 */
using System.Collections;

using MibeTo.Mobile.Application.Component;

namespace MibeTo.Mobile.Application
{
	internal class ParkingControl
	{
		private const int MAX_GENERAL_CONTROL = 5;

		private IApplication m_application = null;
		private ArrayList m_listGeneral = new ArrayList();

		#region Constructeurs
		public ParkingControl(IApplication application)
		{
			this.m_application = application;
		}
		#endregion

		#region Propriétés
		public IApplication Application
		{
			get { return this.m_application; }
		}
		#endregion

		#region Méthodes
		public WGeneral GetWGeneral()
		{
			return null;
		}

		public void Add(WGeneral control)
		{
		}
		#endregion
	}
}
