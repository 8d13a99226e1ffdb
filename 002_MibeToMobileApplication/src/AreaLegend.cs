/*
 * Legend that matches wines by area name without regard to case. When the direction is not
 * default, the test is inverted.
 */
using System;

using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
    internal class AreaLegend : DefaultLegend
    {
        #region Constructeurs

        /// <summary>
        /// Initializes a new instance of the <see cref="AreaLegend"/> class.
        /// </summary>
        /// <param name="value">Area value</param>
        public AreaLegend(string value)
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
                // Expects w.Area and its Name to be non-null. ToLower on both sides makes "North"
                // and "NORTH" compare equal.
                return (w.Area.Name.ToLower() == m_value.ToLower());
            }
            else
            {
                return (w.Area.Name.ToLower() != m_value.ToLower());
            }
        }

        public override string GetLegend()
        {
            return "Région " + this.m_value.ToString();
        }

        #endregion

        #region Attributes

        private string m_value = string.Empty;

        #endregion
    }
}
