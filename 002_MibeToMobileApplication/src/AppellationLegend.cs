/*
 * Legend that matches wines by appellation name, ignoring case. A non-default direction keeps
 * every wine whose appellation differs instead.
 */
using System;

using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
    internal class AppellationLegend : DefaultLegend
    {
        #region Constructeurs

        /// <summary>
        /// Initializes a new instance of the <see cref="AppellationLegend"/> class.
        /// </summary>
        /// <param name="value">Appellation value</param>
        public AppellationLegend(string value)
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
                // Both sides are lowered with the current culture before comparing, so "ABC"
                // equals "abc". The code expects w.Appellation and its Name to be non-null.
                return (w.Appellation.Name.ToLower() == m_value.ToLower());
            }
            else
            {
                return (w.Appellation.Name.ToLower() != m_value.ToLower());
            }
        }

        public override string GetLegend()
        {
            return "Appellation " + this.m_value.ToString();
        }

        #endregion

        #region Attributes

        private string m_value = string.Empty;

        #endregion
    }
}
