using System;
using System.Collections;

namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Compare results by general note, then by wine name.
	/// </summary>
	public class ResultComparer : IComparer
	{
		/// <summary>
		/// Compare 2 object together
		/// </summary>
		/// <param name="x">Object 1</param>
		/// <param name="y">Object 2</param>
		/// <returns>Positive, negative or zero</returns>
		public int Compare(Object x, Object y)
		{			
			int returned = 0;
			IResult item1 = (IResult)x;
			IResult item2 = (IResult)y;

			// Higher GeneralNote sorts first. Equal notes fall back to culture-sensitive name
			// order, e.g. notes 5 and 3 give 5 first, and two 4s go by name.
			if (item1.Wine.GeneralNote > item2.Wine.GeneralNote)
			{
				returned = -1;
			}
			else if (item1.Wine.GeneralNote < item2.Wine.GeneralNote)
			{
				returned = 1;
			}
			else
			{
				returned = string.Compare(item1.Wine.Name, item2.Wine.Name);
			}

			return returned;
		}
	}
}
