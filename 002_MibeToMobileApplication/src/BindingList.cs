/*
 * ArrayList with a Wine-typed Add; the inherited untyped members still accept any object.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Summary description for BindingList.
	/// </summary>
	public class BindingList : ArrayList
	{
		public BindingList() 
		{
		}

		public void Add(Wine wine)
		{
			base.Add(wine);
		}
	}
}
