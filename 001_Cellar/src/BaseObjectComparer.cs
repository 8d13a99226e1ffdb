using System.Collections;

namespace MibeTo.Mobile.Framework
{
	public class BaseObjectComparer:IComparer
	{
		#region IComparer Members
		/// <summary>
		/// Sort by name string using string.Compare(object,object)
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public int Compare(object x, object y)
		{
			// Orders any objects by their ToString text; a null argument throws
			// NullReferenceException.
			return string.Compare(x.ToString(),y.ToString());
		}
		#endregion
	}
}
