using System;
using System.Collections;

namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Compare notes by creation time, then by average.
	/// </summary>
	public class NoteComparer : IComparer
	{
		/// <summary>
		/// Compare 2 object together
		/// </summary>
		/// <param name="x">Object 1</param>
		/// <param name="y">Object 2</param>
		/// <returns>Positive, negative or zero</returns>
		public int Compare(Object x, Object y)
		{			
			Note item1 = (Note)x;
			Note item2 = (Note)y;

			// Comparing y to x puts the newest note first, and equal times put the higher average
			// first. Non-Note arguments fail on the cast.
			int compareTo = item2.CreationTime.CompareTo(item1.CreationTime);
			
			if (compareTo == 0)
			{
				compareTo = item2.Average.CompareTo(item1.Average);
			}

			return compareTo;
		}
	}
}
