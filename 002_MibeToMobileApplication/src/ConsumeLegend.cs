/*
 * Legend that matches a wine when one year lies within its ConsumeMin..ConsumeMax range. A
 * non-default direction instead keeps the wines whose range excludes that year.
 */
using System;

using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
    internal class ConsumeLegend : DefaultLegend
    {
        #region Constructeurs

        /// <summary>
        /// Initializes a new instance of the <see cref="ConsumeLegend"/> class.
        /// </summary>
        /// <param name="year">Year value</param>
        public ConsumeLegend(UInt16 year)
        {
            this.m_year = year;
            this.SetValue(year.ToString());

            // 9999 is swapped for the current year, which is then used for matching and the "A
            // boire" label. The Value already stored keeps the text "9999".
            if (this.m_year == 9999)
            {
                this.m_year = Convert.ToUInt16(DateTime.Now.Year);
            }
        }

        #endregion

        #region Traitements

        public override bool Match(Wine w)
        {
            if (this.Direction == DirectionType.Default)
            {
                // The range is inclusive at both ends, so a year equal to ConsumeMin or to
                // ConsumeMax matches. The other branch negates this test.
                if ((w.ConsumeMin <= this.m_year) && (w.ConsumeMax >= this.m_year))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if ((w.ConsumeMin <= this.m_year) && (w.ConsumeMax >= this.m_year))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public override string GetLegend()
        {
            return "A boire " + this.m_year.ToString();
        }

        #endregion

        #region Attributes

        private UInt16 m_year = 0;

        #endregion
    }
}
