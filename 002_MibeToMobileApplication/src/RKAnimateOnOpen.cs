using System;

namespace MibeTo.Mobile.Application
{
	public class RKAnimateOnOpen : DefaultRootKit
	{
		internal RKAnimateOnOpen()
		{
		}

		public override void OnInitialize(IApplication application)
		{
			base.OnInitialize (application);

			((OCApplication)this.Application).InternalBeginMibeTo	+= new EventHandler(RKAnimateOnOpen_InternalBeginMibeTo);
			((OCApplication)this.Application).InternalEndMibeTo		+= new EventHandler(RKAnimateOnOpen_InternalEndMibeTo);
		}

		public override void OnUnInitialize()
		{
			base.OnUnInitialize();

			((OCApplication)this.Application).InternalBeginMibeTo	-= new EventHandler(RKAnimateOnOpen_InternalBeginMibeTo);
			((OCApplication)this.Application).InternalEndMibeTo	-= new EventHandler(RKAnimateOnOpen_InternalEndMibeTo);
		}

		private void RKAnimateOnOpen_InternalBeginMibeTo(object sender, EventArgs e)
		{
			this.Application.Animate(AnimationType.Open);
		}

		private void RKAnimateOnOpen_InternalEndMibeTo(object sender, EventArgs e)
		{
			this.Application.StopAnimate();
		}
	}
}
