using System;

namespace MibeTo.Mobile.Framework
{
	public class AssemblyComparer:System.Collections.IComparer
	{
		#region IComparer Members
		/// <summary>
		/// Sort using pourcentage
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public int Compare(object x, object y)
		{
			Assembly a1=(Assembly)x;
			Assembly a2=(Assembly)y;
			// Arguments are swapped so higher Percent sorts first; equal percentages fall back to
			// ascending Cepage name.
			int r=a2.Percent.CompareTo(a1.Percent);
			if(r==0) return a1.Cepage.Name.CompareTo(a2.Cepage.Name);
			return r;
		}
		#endregion
	}
}
