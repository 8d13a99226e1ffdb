/*
 * Runs the open animation while a cellar is loading. It hooks the OCApplication internal
 * begin-open and end-open events, starts the Open animation on begin and stops it on end.
 */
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

			((OCApplication)this.Application).InternalBeginOpenCellar	+= new EventHandler(RKAnimateOnOpen_InternalBeginOpenCellar);
			((OCApplication)this.Application).InternalEndOpenCellar		+= new EventHandler(RKAnimateOnOpen_InternalEndOpenCellar);
		}

		/// <summary>
		/// Removing the handlers with new delegate instances works because delegates are equal when
		/// they share the same target and method.
		/// </summary>
		public override void OnUnInitialize()
		{
			base.OnUnInitialize();

			((OCApplication)this.Application).InternalBeginOpenCellar	-= new EventHandler(RKAnimateOnOpen_InternalBeginOpenCellar);
			((OCApplication)this.Application).InternalEndOpenCellar	-= new EventHandler(RKAnimateOnOpen_InternalEndOpenCellar);
		}

		private void RKAnimateOnOpen_InternalBeginOpenCellar(object sender, EventArgs e)
		{
			this.Application.Animate(AnimationType.Open);
		}

		private void RKAnimateOnOpen_InternalEndOpenCellar(object sender, EventArgs e)
		{
			this.Application.StopAnimate();
		}
	}
}
