/*
 * Base for the wine legends. It stores the shared display state (value text, user name, color,
 * index and direction) and provides defaults that subclasses override. Subclasses pass their raw
 * input to SetValue and implement Match. DirectionType.Default keeps matching wines, while any
 * other direction inverts each subclass test and makes Value show the text with a leading minus
 * sign.
 */
using System;
using System.Drawing;

namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// Represents DefaultLegend class
    /// </summary>
    public abstract class DefaultLegend : ILegend
    {
        #region Constructeurs

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultLegend"/> class.
        /// Constructeur par défaut
        /// </summary>
        public DefaultLegend()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultLegend"/> class.
        /// </summary>
        public DefaultLegend(DirectionType direction)
        {
            this.m_direction = direction;
        }

        #endregion

        #region Indexeurs

        #region ILegend Membres

        public DirectionType Direction
        {
            get
            {
                return m_direction;
            }
        }

        /// <summary>
        /// Changing the direction after construction flips both the subclasses' Match results and
        /// the minus prefix of Value.
        /// </summary>
        internal void SetDirection(DirectionType direction)
        {
            this.m_direction = direction;
        }

        internal void SetColor(Color color)
        {
            this.m_color = color;
        }

        /// <summary>
        /// The base implementation matches no wine, so a legend that does not override Match never
        /// selects anything.
        /// </summary>
        public virtual bool Match(MibeTo.Mobile.Framework.Wine w)
        {
            return false;
        }

        public Color GetColor()
        {
            return this.m_color;
        }

        public virtual string GetLegend()
        {
            return String.Empty;
        }

        public virtual string UserName
        {
            get
            {
                return this.m_name;
            }
            set
            {
                this.m_name = value;
            }
        }

        /// <summary>
        /// For example, the stored text "rouge" reads "-rouge" under any direction other than
        /// Default.
        /// </summary>
        public string Value
        {
            get
            {
                if (this.Direction == DirectionType.Default)
                {
                    return this.m_value;
                }
                else
                {
                    return "-" + this.m_value;
                }
            }
        }

        /// <summary>
        /// This stores only the display text. Subclasses keep their own private copy for matching,
        /// so calling this alone does not change what Match tests.
        /// </summary>
        internal void SetValue(string value)
        {
            this.m_value = value;
        }

        public int Index
        {
            get
            {
                return this.m_index;
            }
            set
            {
                this.m_index = value;
            }
        }
               

        #endregion

        #endregion

        #region Attributes

        private string m_value = String.Empty;
        private string m_name = String.Empty;
        private Color m_color = Color.Empty;
        private int m_index = 0;
        private DirectionType m_direction = DirectionType.Default;

        #endregion
    }
}
