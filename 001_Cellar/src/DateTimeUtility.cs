namespace MibeTo.Mobile.Framework
{
	using System;
	using System.Globalization;

	public sealed class DateTimeUtility
	{
		static char DateTimeSeparator = '/';

		/// <summary>
		/// Takes the first character of the current culture's date separator and keeps '/' when the
		/// culture has none.
		/// </summary>
		static DateTimeUtility()
		{
			DateTimeFormatInfo dtf = DateTimeFormatInfo.CurrentInfo;
			if (dtf.DateSeparator.Length > 0)
				DateTimeSeparator = dtf.DateSeparator[0];
		}

		/// <summary>
		/// Get a date in string formated as dd{sep}MM{sep}yyyy so it
		/// will be easier to convert without globalization and 
		/// other stuff like that 
		/// 
		/// common date format is d/M/yyyy, but not friendly to parse
		/// </summary>
		/// <param name="date"></param>
		/// <returns></returns>
		internal static string Get(DateTime date)
		{
			// In a custom format, '/' becomes the culture's date separator, so the output splits
			// on DateTimeSeparator in Get(string).
			return date.ToString("dd/MM/yyyy");
		}

		/// <summary>
		/// Get a date from a string
		/// </summary>
		/// <remarks>
		/// Format : dd{sep}MM{sep}yyyy
		/// </remarks>
		/// <param name="value">Formated date in string</param>
		/// <returns>Date valid date or DateTime.MinValue if error</returns>
		internal static DateTime Get(string value)
		{
			// Only 10-character strings are parsed, read as day, month, year. Any other length,
			// part count or invalid date gives DateTime.MinValue.
			if (value != null && value.Length == 10)
			{
				string[] strArray = value.Split(DateTimeSeparator);
				DateTime date = DateTime.MinValue;
				if (strArray.Length == 3)
				{
					try
					{
						int year	= Convert.ToInt32(strArray[2]);
						int month	= Convert.ToInt32(strArray[1]);
						int day		= Convert.ToInt32(strArray[0]);
						date	    = new DateTime(year, month, day);
					}
					catch
					{
						// Nothing
					}
				}
				
				return date;
			}
			return DateTime.MinValue;
		}
	}	
}
