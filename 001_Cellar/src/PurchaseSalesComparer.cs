/*
 * Orders sales newest first by comparing the second argument's date against the first's.
 */
using System;
using System.Collections;


namespace MibeTo.Mobile.Framework
{
	public class PurchaseSalesComparer: IComparer
	{

		public int Compare(object x, object y)
		{
			PurchaseSales px = (PurchaseSales)x;
			PurchaseSales py = (PurchaseSales)y;

			return py.Date.CompareTo(px.Date);
		}
	}
}
