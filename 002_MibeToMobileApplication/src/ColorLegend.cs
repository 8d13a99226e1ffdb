/*
 * Legend that converts a French color label into a ColorType once, in the constructor. It then
 * matches wines whose WineColor equals that type, or differs from it when the direction is not
 * default.
 */
using System;

using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
    internal class ColorLegend : DefaultLegend
    {
        #region Constructeurs

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorLegend"/> class.
        /// </summary>
        /// <param name="color">Color value</param>
        public ColorLegend(string color)
        {
            // The label is mapped here, and the raw text is kept only as the display Value.
            // GetLegend prints the enum name instead: "Rosé" gives Rose and the text "Couleur
            // Rose".
            this.m_color = this.GetColor(color);
            this.SetValue(color);
        }

        #endregion

        #region Traitements

        public override bool Match(Wine w)
        {
            if (this.Direction == DirectionType.Default)
            {
                return (w.WineColor == this.m_color);
            }
            else
            {
                return (w.WineColor != this.m_color);
            }
        }

        public override string GetLegend()
        {
            return "Couleur " + this.m_color.ToString();
        }

        #endregion

        #region private methods

        /// <summary>
        /// Get the color based on the label given.
        /// Currently only support French label
        /// </summary>
        /// <param name="value">Color label</param>
        /// <returns>The matching color</returns>
        private ColorType GetColor(string value)
        {
            ColorType color = ColorType.Unknown;
            // Matching is case-insensitive, and "rose" and "rosé" both map to Rose. Any unlisted
            // label stays Unknown, which then matches only wines whose color is also Unknown. A
            // null label throws here.
            if (value.ToLower() == "rouge")
            {
                color = ColorType.Red;
            }
            else if (value.ToLower() == "rose")
            {
                color = ColorType.Rose;
            }
            else if (value.ToLower() == "rosé")
            {
                color = ColorType.Rose;
            }
            else if (value.ToLower() == "blanc")
            {
                color = ColorType.White;
            }
            else if (value.ToLower() == "champagne")
            {
                color = ColorType.Champagne;
            }
            else if (value.ToLower() == "liquoreux")
            {
                color = ColorType.Liquoreux;
            }

            return color;
        }

        #endregion

        #region Attributes

        private ColorType m_color = ColorType.Unknown;

        #endregion
    }
}
