/*
 * Legend that matches wines by country name, ignoring case. A non-default direction keeps every
 * wine from another country.
 */
using System;

using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
    internal class CountryLegend : DefaultLegend
    {
        #region Constructeurs

        /// <summary>
        /// Initializes a new instance of the <see cref="CountryLegend"/> class.
        /// </summary>
        /// <param name="value">Country value</param>
        public CountryLegend(string value)
        {
            this.m_value = value;
            this.SetValue(value);
        }

        #endregion

        #region Traitements

        public override bool Match(Wine w)
        {
            if (this.Direction == DirectionType.Default)
            {
                // Both names are lowered in the current culture, so "Spain" equals "SPAIN". The
                // code expects w.Country and its Name to be non-null.
                return (w.Country.Name.ToLower() == m_value.ToLower());
            }
            else
            {
                return (w.Country.Name.ToLower() != m_value.ToLower());
            }
        }

        public override string GetLegend()
        {
            return "Pays " + this.m_value.ToString();
        }

        #endregion

        #region Attributes

        private string m_value = string.Empty;

        #endregion
    }
}
