using System.Collections;

namespace MibeTo.Mobile.Framework
{
	public class BaseItemComparer:IComparer
	{
		#region IComparer Members
		/// <summary>
		/// Sort by name using string.Compare(string,string)
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public int Compare(object x, object y)
		{
			BaseItem item1=(BaseItem)x;
			BaseItem item2=(BaseItem)y;
			// string.Compare ranks null below any string, so unnamed items sort first.
			return string.Compare(item1.Name, item2.Name);
		}
		#endregion
	}
}
