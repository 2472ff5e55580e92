using System;
using System.Linq;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// Area is a common class that is equivalent to System.windows.Rect.
    /// </summary>
    public class CDtArea
    {
       
        #region Properties
        private double top;
        /// <summary>
        /// Gets or sets the top.
        /// </summary>
        /// <value>
        /// The top.
        /// </value>
        public double Top
        {
            get
            {
                return this.top;
            }
            set
            {
                this.top = value;
            }
        }

        private double bottom;

        /// <summary>
        /// Gets or sets the bottom.
        /// </summary>
        /// <value>
        /// The bottom.
        /// </value>
        public double Bottom
        {
            get { return this.bottom; }
            set { this.bottom = value; }
        }

        private double left;

        /// <summary>
        /// Gets or sets the left.
        /// </summary>
        /// <value>
        /// The left.
        /// </value>
        public double Left
        {
            get { return this.left; }
            set { this.left = value; }
        }

        private double right;

        /// <summary>
        /// Gets or sets the right.
        /// </summary>
        /// <value>
        /// The right.
        /// </value>
        public double Right
        {
            get { return this.right; }
            set { this.right = value; }
        }
        #endregion

        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtArea"/> class.
        /// </summary>
        public CDtArea()
        {

        }

        /// <summary>
        /// Sets this area from the specified rect.
        /// </summary>
        public void Parse(Rect rect)
        {
            // Only the four edges are kept. For Rect.Empty, Left and Top become positive infinity
            // and Right and Bottom negative infinity.
            this.Top = rect.Top;
            this.Bottom = rect.Bottom;
            this.Right = rect.Right;
            this.Left = rect.Left;      
        }

        /// <summary>
        /// Converts to systemrect.
        /// </summary>
        /// <returns></returns>
        public Rect ToSystemRect()
        {
            // Width and height are absolute differences, so the Rect setters never see a negative
            // size, but X and Y stay at Left and Top. Example: Left 10, Right 4 gives X 10, Width
            // 6.
            return new Rect()
            {
                X = this.Left,
                Y = this.Top,
                Width = Math.Abs(this.Right - this.Left),
                Height = Math.Abs(this.Bottom - this.Top)
            };
        }
        #endregion
    }
}
