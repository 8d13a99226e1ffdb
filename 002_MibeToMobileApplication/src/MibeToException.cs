/*
 * Application exception that carries only a message, passed on to System.Exception.
 */
using System;

namespace MibeTo.Mobile.Application
{
	public class MibeToException : System.Exception
	{
		#region Constructeur
		public MibeToException(string message) : base(message)
		{
		}
		#endregion
	}
}
