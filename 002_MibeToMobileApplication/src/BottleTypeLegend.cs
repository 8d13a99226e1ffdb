/*
 * Legend that matches wines by bottle type name, ignoring case. A non-default direction selects
 * the wines of every other bottle type.
 */
using System;

using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
    internal class BottleTypeLegend : DefaultLegend
    {
        #region Constructeurs

        /// <summary>
        /// Initializes a new instance of the <see cref="BottleTypeLegend"/> class.
        /// </summary>
        /// <param name="value">Bottle type value</param>
        public BottleTypeLegend(string value)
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
                // Both names go through ToLower in the current culture before the comparison. The
                // code expects w.BottleType and its Name to be non-null.
                return (w.BottleType.Name.ToLower() == m_value.ToLower());
            }
            else
            {
                return (w.BottleType.Name.ToLower() != m_value.ToLower());
            }
        }

        public override string GetLegend()
        {
            return "Bouteille " + this.m_value.ToString();
        }

        #endregion

        #region Attributes

        private string m_value = string.Empty;

        #endregion
    }
}
