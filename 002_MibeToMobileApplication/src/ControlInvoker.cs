/*
 * Runs a delegate with its arguments on the thread that owns a control. Each call is queued, then
 * Control.Invoke marshals ControlInvoke, which dequeues and runs the oldest pending call. Invoke
 * blocks until that callback has run.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Summary description for ControlInvoker.
	/// </summary>
	public class ControlInvoker
	{
        private class MethodCall
        {
            public MethodCallInvoker invoker;
            public object[] arguments;

            public MethodCall(MethodCallInvoker invoker, object[] arguments)
            {
                this.invoker = invoker;
                this.arguments = arguments;
            }
        }

		private Control control;
		private Queue argumentInvokeList = new Queue();

		public ControlInvoker(Control control)
		{
			this.control = control;
		}

		public void Invoke(MethodCallInvoker invoker, params object[] arguments)
		{
			this.argumentInvokeList.Enqueue(new MethodCall(invoker, arguments));
			if (control != null)
				control.Invoke(new EventHandler(ControlInvoke));
		}

		private void ControlInvoke(object sender, EventArgs e)
		{
			// Takes the oldest queued call, one per marshalled callback, and passes the stored
			// argument array to the delegate.
			MethodCall methodCall = (MethodCall) this.argumentInvokeList.Dequeue();
			methodCall.invoker(methodCall.arguments);
		}
	}
}
