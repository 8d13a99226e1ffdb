using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Summary description for NoteLegend.
	/// </summary>
	internal class NoteLegend : DefaultLegend
	{
	
		private byte m_note = 0;
	

		/// <summary>
		/// Creates a note legends
		/// </summary>
		/// <param name="note">A note value</param>
		public NoteLegend(byte note)
		{
			m_note = note;
			SetValue(note.ToString());
		}
	
		/// <summary>
		/// Redefines virtual method. Test if the given wine match the note rules.
		/// </summary>
		/// <param name="w">the wine to test</param>
		/// <returns>true if the legend match, false else</returns>
		public override bool Match(MibeTo.Mobile.Framework.Wine w)
		{
			// Any Direction other than Equal is treated as "not equal". For example, note 3 with a
			// non-Equal direction matches every wine whose GeneralNote is not 3.
			if (Direction == DirectionType.Equal) 
				return w.GeneralNote == m_note;
			else 
				return (w.GeneralNote != m_note);
		}

		public override string GetLegend()
		{
			return "Note " + m_note.ToString();
		}
	}
}
