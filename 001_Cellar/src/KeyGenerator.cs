using System;
using System.Collections;

namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Generates the sequential record keys
	/// </summary>
	internal class KeyGenerator
	{
		/// <summary>
		/// Total number of possible combinations Note: the value 0 is null and therefore not counted.
		/// </summary>
		/// <see cref="MAX" />
		internal const int MAX=3111697;
		/// <summary>
		/// First character key
		/// </summary>
		/// <see cref="LAST_CHAR"/>
		private const byte FIRST_CHAR=49;
		/// <summary>
		/// Last character key
		/// </summary>
		/// <see cref="FIRST_CHAR"/>
		private const byte LAST_CHAR=90;
		/// <summary>
		/// Last key
		/// </summary>
		public const string  LAST_KEY="ZZZZ";

		#region Public methode
		/// <summary>
		/// Computes the number of a character string
		/// </summary>
		/// <param name="key">Character string</param>
		/// <returns>Integer</returns>
		internal static int Current(string key)
		{
			// Reads the key as a base-42 number, one digit per character from 49 to 90, e.g. "12"
			// gives 1 and "21" gives 42. Characters outside that range yield digits outside 0 to
			// 41.
			int nPos=0;
			for(int i=0; i<key.Length; i++)
			{
				nPos = nPos * (LAST_CHAR - FIRST_CHAR + 1) + ( ((byte)key[i]) - FIRST_CHAR );
			}

			return nPos;
		}

		/// <summary>
		/// Get the next key
		/// </summary>
		/// <param name="baseKey">Base key</param>
		/// <returns>Next key</returns>
		static public string Next(string baseKey)
		{		
			
			// Odometer step: the last character goes up by one, and a character at LAST_CHAR wraps
			// to FIRST_CHAR and carries left. "1Z" becomes "21" and LAST_KEY rolls over to "1111".
			// An empty key throws, since index -1 is read.
			string returned=string.Empty;

			int nTemp =0;
			int i=baseKey.Length-1;
			
			ArrayList	lstKey = new ArrayList();

			foreach(char ci in baseKey)
				lstKey.Add(Convert.ToByte(ci));

			nTemp = Convert.ToByte(Convert.ToChar(lstKey[i]));
			
			// The last character has not reached its maximum, we just increment by one.
			if(nTemp!=LAST_CHAR)			
			{
				nTemp++;
				// Stores a boxed int at the last position. The byte unboxing in the carry loop
				// only reads earlier positions.
				lstKey[i]=nTemp;
			}
			else
			{
				lstKey[i]=FIRST_CHAR;
                
				// Loop through the previous characters
				while (--i>-1) 
				{
					if((byte)lstKey[i]!=LAST_CHAR)
					{
						lstKey[i] = (byte)(Convert.ToByte(Convert.ToChar(lstKey[i])) + 1);
						break;
					}
					else
					{
						lstKey[i]=FIRST_CHAR;
					}
				}
			}

			for(int j=0; j < lstKey.Count; j++)
				returned += Convert.ToChar(lstKey[j]);

			return returned;
		}
		#endregion
	}
}
