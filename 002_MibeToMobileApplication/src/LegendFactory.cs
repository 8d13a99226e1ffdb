/*
 * Converts legends to and from XML "Legend" elements, giving each sub-legend a set of attributes
 * suffixed with its position number (Flag0, Value0, Color0, Name0, Index0, then Flag1 and so on).
 * Create reads the element under the reader's current position: when the Type attribute holds the
 * multiple code it builds a MultipleLegend from positions 0 and 1, otherwise a single legend from
 * position 0. Write emits the same attribute layout. The one-letter codes below are shared by both
 * directions, so a code changed in one place must be changed in the other.
 */
using System;
using System.Xml;
using System.Drawing;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{

	/// <summary>
	///  Set the datas of a legends
	/// Used by the LegendReader
	/// </summary>
	internal class LegendFactory
	{

		#region Members

		/// <summary>
		/// Codes stored in the FlagN attribute; each selects one legend class in Create(int,
		/// XmlReader) and is chosen by type in Write(int, ILegend, XmlWriter).
		/// </summary>
		private const string YEAR = "Y";
		private const string AREA = "B";
		private const string TYPE_OF_WINE = "Z";
		private const string BOTTLE_TYPE = "F";
		private const string APOGEE = "A";
		private const string CLASSIFICATION = "T";
		private const string CATEGORY = "I";
		private const string APPELLATION = "P";
		private const string CONSUME = "C";
		private const string COUNTRY = "D";
		private const string NOTE = "N";
		private const string COLOR = "W";
		/// <summary>
		/// Unlike the other codes, this one goes in the Type attribute of the element, not in a
		/// FlagN attribute.
		/// </summary>
		private const string MULTIPLE_TYPE = "M";
		#endregion

		#region Create methods
		/// <summary>
		/// Creates a legend for the given reader
		/// </summary>
		/// <param name="reader">A instance of Xmlreader</param>
		/// <returns></returns>
		internal static ILegend Create(System.Xml.XmlTextReader reader)
		{
			ILegend result = null;
			// A missing Type attribute gives null, which is not equal to the multiple code, so the
			// element is read as a single legend.
			if( reader.GetAttribute("Type")==MULTIPLE_TYPE)
			{
				result = new MultipleLegend();
				ILegend l = Create(0,reader);
				// If the first sub-legend has no flag or an unknown one, the whole element yields
				// null, and LegendReader then skips it.
				if (l==null) return null;
				((MultipleLegend)result).Add(l);
				// The container's name, index and color come from its first sub-legend, because
				// Write stores no attributes of its own for the container.
				result.UserName = l.UserName;
				result.Index = l.Index;
				((DefaultLegend)result).SetColor(l.GetColor());
				// The second sub-legend is optional; a null result leaves a multiple legend with a
				// single entry.
				l = Create(1,reader);
				if (l!=null) ((MultipleLegend)result).Add(l);
			}
			else
			{
				result = Create(0,reader);
			}

			return result;
		}	

		private static void FillLegendIndex(ILegend legend, string value)
		{
			// A missing or empty index defaults to 1, and so does text that Convert.ToInt32
			// rejects: "3" gives 3, while "abc" or "99999999999" fall into the catch and give 1.
			// The finally block assigns the index in every case.
			if (value!=null && value!=String.Empty)
			{
				int index=1;
				try
				{
					index = Convert.ToInt32(value);
				}
				catch
				{
					index=1;
				}
				finally
				{
					legend.Index = index;
				}
			}
			else 
				legend.Index = 1;
		}

		private static ILegend Create(int num,System.Xml.XmlReader reader)
		{
			ILegend result = null;

			// The suffix selects the sub-legend, so num 1 reads Flag1, Value1, Color1, Name1 and
			// Index1.
			string flag = reader.GetAttribute("Flag"+num);
			string value = reader.GetAttribute("Value"+num);

			// When the value marks the opposite direction, its leading character is removed so
			// that only the remaining text is parsed or stored.
			DirectionType d = Utility.GetDirection(value);

			if( d==DirectionType.Opposite )
				value = value.Substring(1);

			// Numeric values go through Convert.ToUInt16 here and Convert.ToByte for notes, which
			// throw on non-numeric or out-of-range text, and unlike the index these exceptions are
			// not caught. A missing ColorN attribute converts to 0, which gives Color.FromArgb(0).
			if (flag==YEAR)
			{
				// YearLegend turns the value 9999 into the current year for matching.
				result = new YearLegend(Convert.ToUInt16(value));
				((DefaultLegend)result).SetDirection(d);
				((DefaultLegend)result).SetColor(Color.FromArgb(Convert.ToInt32(reader.GetAttribute("Color"+num))));
				result.UserName = reader.GetAttribute("Name"+num);
				FillLegendIndex(result,reader.GetAttribute("Index"+num));
			}
			else if (flag==APOGEE)
			{
				result = new ApogeeLegend(Convert.ToUInt16(value));
				((DefaultLegend)result).SetDirection(d);
				((DefaultLegend)result).SetColor(Color.FromArgb(Convert.ToInt32(reader.GetAttribute("Color"+num))));
				result.UserName = reader.GetAttribute("Name"+num);
				FillLegendIndex(result,reader.GetAttribute("Index"+num));
			}
			else if (flag==CONSUME)
			{
				result = new ConsumeLegend(Convert.ToUInt16(value));
				((DefaultLegend)result).SetDirection(d);
				((DefaultLegend)result).SetColor(Color.FromArgb(Convert.ToInt32(reader.GetAttribute("Color"+num))));
				result.UserName = reader.GetAttribute("Name"+num);
				FillLegendIndex(result,reader.GetAttribute("Index"+num));
			}
			else if (flag==COUNTRY)
			{
				result = new CountryLegend(value);
				((DefaultLegend)result).SetDirection(d);
				((DefaultLegend)result).SetColor(Color.FromArgb(Convert.ToInt32(reader.GetAttribute("Color"+num))));
				result.UserName = reader.GetAttribute("Name"+num);
				FillLegendIndex(result,reader.GetAttribute("Index"+num));
			}
			else if (flag==AREA)
			{
				result = new AreaLegend(value);
				((DefaultLegend)result).SetDirection(d);
				((DefaultLegend)result).SetColor(Color.FromArgb(Convert.ToInt32(reader.GetAttribute("Color"+num))));
				result.UserName = reader.GetAttribute("Name"+num);
				FillLegendIndex(result,reader.GetAttribute("Index"+num));
			}
			else if (flag==TYPE_OF_WINE)
			{
				result = new TypeOfWineLegend(value);
				((DefaultLegend)result).SetDirection(d);
				((DefaultLegend)result).SetColor(Color.FromArgb(Convert.ToInt32(reader.GetAttribute("Color"+num))));
				result.UserName = reader.GetAttribute("Name"+num);
				FillLegendIndex(result,reader.GetAttribute("Index"+num));
			}
			else if (flag==APPELLATION)
			{
				result = new AppellationLegend(value);
				((DefaultLegend)result).SetDirection(d);
				((DefaultLegend)result).SetColor(Color.FromArgb(Convert.ToInt32(reader.GetAttribute("Color"+num))));
				result.UserName = reader.GetAttribute("Name"+num);
				FillLegendIndex(result,reader.GetAttribute("Index"+num));
			}
			else if (flag==CATEGORY)
			{
				result = new CategoryLegend(value);
				((DefaultLegend)result).SetDirection(d);
				((DefaultLegend)result).SetColor(Color.FromArgb(Convert.ToInt32(reader.GetAttribute("Color"+num))));
				result.UserName = reader.GetAttribute("Name"+num);
				FillLegendIndex(result,reader.GetAttribute("Index"+num));
			}
			else if (flag==CLASSIFICATION)
			{
				result = new ClassificationLegend(value);
				((DefaultLegend)result).SetDirection(d);
				((DefaultLegend)result).SetColor(Color.FromArgb(Convert.ToInt32(reader.GetAttribute("Color"+num))));
				result.UserName = reader.GetAttribute("Name"+num);
				FillLegendIndex(result,reader.GetAttribute("Index"+num));
			}
			else if (flag==BOTTLE_TYPE)
			{
				result = new BottleTypeLegend(value);
				((DefaultLegend)result).SetDirection(d);
				((DefaultLegend)result).SetColor(Color.FromArgb(Convert.ToInt32(reader.GetAttribute("Color"+num))));
				result.UserName = reader.GetAttribute("Name"+num);
				FillLegendIndex(result,reader.GetAttribute("Index"+num));
			}
			else if (flag==NOTE)
			{
				// Convert.ToByte accepts only 0 to 255, so a note such as "300" throws.
				result = new NoteLegend(Convert.ToByte(value));
				((DefaultLegend)result).SetDirection(d);
				((DefaultLegend)result).SetColor(Color.FromArgb(Convert.ToInt32(reader.GetAttribute("Color"+num))));
				result.UserName = reader.GetAttribute("Name"+num);
				FillLegendIndex(result,reader.GetAttribute("Index"+num));
			}
			else if (flag==COLOR)
			{
				result = new ColorLegend(value);
				((DefaultLegend)result).SetDirection(d);
				((DefaultLegend)result).SetColor(Color.FromArgb(Convert.ToInt32(reader.GetAttribute("Color"+num))));
				result.UserName = reader.GetAttribute("Name"+num);
				FillLegendIndex(result,reader.GetAttribute("Index"+num));
			}
			

			// Stays null when the flag matches none of the codes above.
			return result;
		}
		#endregion


		#region write methods
		/// <summary>
		/// Writes the given legend in the right format.
		/// </summary>
		/// <param name="legend">The legend to write</param>
		/// <param name="writer">The physical writer</param>
		internal static void Write(ILegend legend,System.Xml.XmlWriter writer)
		{
			// One element per legend, written inside whatever element the writer has open;
			// LegendWriter opens "Legends" before calling this.
			writer.WriteStartElement("Legend");

			if( legend is MultipleLegend)
			{
				writer.WriteAttributeString("Type",MULTIPLE_TYPE);
				MultipleLegend ml = (MultipleLegend)legend;
				// Every sub-legend is written with its own position suffix, 0, 1, 2 and so on.
				for( int i=0 ; i<ml.Legends.Count ; i++)
				{
					Write(i,(ILegend)ml.Legends[i],writer);
				}
			}
			else
			{
				Write(0,legend,writer);
			}

			writer.WriteEndElement();
		}

		private static void Write(int num,ILegend legend,System.Xml.XmlWriter writer)
		{
			// The color is stored as the signed ARGB integer that Color.FromArgb turns back into a
			// color on reading.
			writer.WriteAttributeString("Color"+num,legend.GetColor().ToArgb().ToString());
			writer.WriteAttributeString("Value"+num,legend.Value);
			writer.WriteAttributeString("Name"+num,legend.UserName);
			writer.WriteAttributeString("Index"+num,legend.Index.ToString());

			// If the legend is none of the listed types, no FlagN attribute is written, and
			// Create(int, XmlReader) returns null for it when the file is read again.
			if( legend is YearLegend)
			{
				writer.WriteAttributeString("Flag"+num,YEAR);
			}
			else if (legend is ApogeeLegend)
			{
				writer.WriteAttributeString("Flag"+num,APOGEE);
			}
			else if (legend is ConsumeLegend)
			{
				writer.WriteAttributeString("Flag"+num,CONSUME);
			}
			else if (legend is CountryLegend)
			{
				writer.WriteAttributeString("Flag"+num,COUNTRY);
			}
			else if (legend is AreaLegend)
			{
				writer.WriteAttributeString("Flag"+num,AREA);
			}
			else if (legend is TypeOfWineLegend)
			{
				writer.WriteAttributeString("Flag"+num,TYPE_OF_WINE);
			}
			else if (legend is AppellationLegend)
			{
				writer.WriteAttributeString("Flag"+num,APPELLATION);
			}
			else if (legend is CategoryLegend)
			{
				writer.WriteAttributeString("Flag"+num,CATEGORY);
			}
			else if (legend is ClassificationLegend)
			{
				writer.WriteAttributeString("Flag"+num,CLASSIFICATION);
			}
			else if (legend is BottleTypeLegend)
			{
				writer.WriteAttributeString("Flag"+num,BOTTLE_TYPE);
			}
			else if (legend is NoteLegend)
			{
				writer.WriteAttributeString("Flag"+num,NOTE);
			}
			else if (legend is ColorLegend)
			{
				writer.WriteAttributeString("Flag"+num,COLOR);
			}
		}
		#endregion
	}
}
