/*
 * Legend that matches wines by category name without regard to case. A non-default direction
 * returns the opposite answer for each wine.
 */
using System;

using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
    internal class CategoryLegend : DefaultLegend
    {
        #region Constructeurs

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryLegend"/> class.
        /// </summary>
        /// <param name="value">Category value</param>
        public CategoryLegend(string value)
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
                // The comparison lowers both strings, so "Dry" equals "dry". It expects w.Category
                // and its Name to be non-null.
                return (w.Category.Name.ToLower() == m_value.ToLower());
            }
            else
            {
                return (w.Category.Name.ToLower() != m_value.ToLower());
            }
        }

        public override string GetLegend()
        {
            return "Catégorie " + this.m_value.ToString();
        }

        #endregion

        #region Attributes

        private string m_value = string.Empty;

        #endregion
    }
}
