/*
 * Truncates strings to a limit, mapping null to empty, and builds random letter identifiers.
 */
using System;

namespace MibeTo.Mobile.Framework
{
	internal class Utils
	{
		private static Random random = new Random();

		public static string EnsureString(string s, int length)
		{
			if(s == null)
				return String.Empty;
			else if(s.Length > length)
				return s.Substring(0,length);
			else
				return s;
		}

		public static string NewGuid()
		{
			string name = string.Empty;

			for(int j=1;j < 17;j++)
			{
				name += (char)random.Next(65,91);
				// Yields 16 letters A-Z with a hyphen after the 4th, 8th and 12th, e.g.
				// ABCD-EFGH-IJKL-MNOP.
				if(j<16 && j % 4 == 0)
					name += "-";
			}
			return name;
		}
	}
}
