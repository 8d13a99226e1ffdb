/*
 * Holds the application's legends in an ordered list and maps a wine to display colours by asking
 * each legend whether it matches. List order sets priority, so the first matching legend wins.
 * Sort orders legends by Index and then by UserName through LegendComparer, and Add skips a legend
 * already in the list.
 */
using System;
using System.Drawing;
using System.Collections;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// Summary description for LegendCollection.
    /// </summary>
    public class LegendCollection
    {
        private ArrayList m_list = null;

        private IApplication m_application = null;

        internal LegendCollection(IApplication application)
        {
            m_application = application;
            m_list = new ArrayList();
        }

        public IApplication Application
        {
            get { return m_application; }
        }

        public int Count
        {
            get { return m_list.Count; }
        }

        internal void Clear()
        {
            m_list.Clear();
        }

        public ILegend this[int index]
        {
            get
            {
                // An out-of-range index returns null instead of throwing.
                if (index > -1 && index < m_list.Count)
                {
                    return (ILegend)m_list[index];
                }
                return null;
            }
        }

        internal void Add(ILegend legend)
        {
            if (!m_list.Contains(legend))
            {
                m_list.Add(legend);
            }
        }

        internal void Remove(ILegend legend)
        {
            if (m_list.Contains(legend))
            {
                m_list.Remove(legend);
            }
        }

        /// <summary>
        /// Returns Color.Empty when no legend matches.
        /// </summary>
        public System.Drawing.Color Match(MibeTo.Mobile.Framework.Wine wine)
        {
            Color color = Color.Empty;

            for (int i = 0; i < m_list.Count; i++)
            {
                ILegend legend;

                legend = (ILegend)m_list[i];

                if (legend.Match(wine))
                {
                    color = legend.GetColor();
                    break;
                }
            }

            return color;
        }

        public Color[] Matches(MibeTo.Mobile.Framework.Wine wine)
        {
            Color[] colors = new Color[2];

            colors[0] = Color.Empty;
            colors[1] = Color.Empty;
            
            // Fills at most two slots from matching legends, then puts the wine's default colour
            // from Utility.GetWineColor into the first free slot. With no match the result is
            // [default, Empty]; with one match it is [legend, default]; with two or more it is the
            // first two legend colours and no default.
            int index = 0;

            for (int i = 0; i < m_list.Count; i++)
            {
                ILegend legend = (ILegend) m_list[i];

                if (legend.Match(wine))
                {
                    colors[index++] = legend.GetColor();
                    if (index == 2)
                        break;
                }
            }

            // couleur par defaut
            if (index < 2)
            {
                colors[index] = Utility.GetWineColor(wine);
            }

            return colors;
        }

        #region Methods

        /// <summary>
        /// Match and Matches stop at the earliest matches, so sorting changes which colours a wine
        /// receives.
        /// </summary>
        internal void Sort()
        {
            m_list.Sort(new LegendComparer());
        }

        #endregion
    }

    internal class LegendComparer : IComparer
    {
        #region IComparer Membres

        public int Compare(object x, object y)
        {
            ILegend legend1 = (ILegend)x;
            ILegend legend2 = (ILegend)y;

            // A tie on Index falls back to a culture-sensitive String.Compare of UserName, so two
            // legends with Index 1 named "B" and "A" sort as "A", then "B".
            int value = legend1.Index.CompareTo(legend2.Index);

            if (value == 0)
            {
                value = String.Compare(legend1.UserName, legend2.UserName);
            }

            return value;
        }

        #endregion
    }

}
