using System;

namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Cette classe représente un en-tête d'enregistrement
	/// </summary>
	public class RecordHeader
		{
            
			/// <summary>
			/// Code and length are fixed at construction. Both are unsigned 16-bit, so a length
			/// cannot exceed 65535.
			/// </summary>
			internal RecordHeader(UInt16 code, UInt16 length)
			{
				m_code = code;
				m_length = length;
			}

			/// <summary>
			/// Obtant le code de l'objet
			/// </summary>
			public UInt16 Code
			{
				get{return m_code;}
			}

			/// <summary>
			/// Obtient la longueur de l'objet
			/// </summary>
			public UInt16 Length
			{
				get{return m_length;}
			}

			private UInt16 m_code;
			private UInt16 m_length;
    }
}
