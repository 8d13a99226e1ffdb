/*
 * Legend that matches wines by classification name, ignoring case. When the direction is not
 * default, it keeps every wine whose classification differs.
 */
using System;

using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
    internal class ClassificationLegend : DefaultLegend
    {
        #region Constructeurs

        /// <summary>
        /// Initializes a new instance of the <see cref="ClassificationLegend"/> class.
        /// </summary>
        /// <param name="value">Classification value</param>
        public ClassificationLegend(string value)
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
                // Both sides are lowered with the current culture before comparing. This requires
                // w.Classification and its Name to be non-null.
                return (w.Classification.Name.ToLower() == m_value.ToLower());
            }
            else
            {
                return (w.Classification.Name.ToLower() != m_value.ToLower());
            }
        }

        public override string GetLegend()
        {
            return "Classement " + this.m_value.ToString();
        }

        #endregion

        #region Attributes

        private string m_value = string.Empty;

        #endregion
    }
}
