/*
 * Holds an integer rectangle tagged with a PDF box type, with Top above Bottom so Height is Top
 * minus Bottom, and shrinks or grows it in place against another box. Intersect and Union each
 * test the four edges separately, change only this instance and return whether any edge moved;
 * neither reads nor changes BoxType.
 */
using System.Globalization;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    internal class CDtBoundaryBox
    {
        /// <summary>
        /// Intersect and Union leave this unchanged, so a combined box keeps this instance's type
        /// whatever the other box's type is.
        /// </summary>
        public IwPdfBoxType BoxType
        {
            get;
            set;
        }

        public int Left
        {
            get;
            set;
        }

        public int Top
        {
            get;
            set;
        }

        public int Bottom
        {
            get;
            set;
        }

        public int Right
        {
            get;
            set;
        }

        /// <summary>
        /// Computed on each read: Left 10 and Right 110 give 100.
        /// </summary>
        public int Width
        {
            get
            {
                return Right - Left;
            }
        }

        /// <summary>
        /// Top 150 and Bottom 50 give 100; a Top below Bottom yields a negative height.
        /// </summary>
        public int Height
        {
            get
            {
                return Top - Bottom;
            }
        }

        /// <summary>
        /// A zero-size box at the origin tagged TrimBox, so Width and Height are both 0.
        /// </summary>
        public CDtBoundaryBox()
        {
            Left = 0;
            Top = 0;
            Right = 0;
            Bottom = 0;
            BoxType = IwPdfBoxType.TrimBox;
        }

        public CDtBoundaryBox(int i_left, int i_top, int i_right, int i_bottom, IwPdfBoxType i_boxType)
        {
            Left = i_left;
            Top = i_top;
            Right = i_right;
            Bottom = i_bottom;
            BoxType = i_boxType;
        }

        /// <summary>
        /// A null source throws ArgumentNullException before any value is copied.
        /// </summary>
        public CDtBoundaryBox(CDtBoundaryBox i_boundaryBox)
        {
            if (i_boundaryBox == null)
            {
                throw new System.ArgumentNullException("i_boundaryBox");
            }

            Left = i_boundaryBox.Left;
            Top = i_boundaryBox.Top;
            Right = i_boundaryBox.Right;
            Bottom = i_boundaryBox.Bottom;
            BoxType = i_boundaryBox.BoxType;
        }

        /// <summary>
        /// Get the common area from the two areas. 
        /// </summary>
        /// <param name="i_boundaryBox">Boundary Box</param>
        /// <returns>If value is changed, then true, but value is not changed, false</returns>
        public bool Intersect(CDtBoundaryBox i_boundaryBox)
        {
            // Each edge moves inward only where the other box is tighter: this Left 0, Top 100,
            // Right 200, Bottom 0 against Left 50, Top 80, Right 300, Bottom -10 becomes Left 50,
            // Top 80, Right 200, Bottom 0 and returns true.
            bool isChanged = false;

            if (i_boundaryBox == null)
            {
                throw new System.ArgumentNullException("i_boundaryBox");
            }

            if (Left < i_boundaryBox.Left)
            {
                Left = i_boundaryBox.Left;
                isChanged = true;
            }
            if (Top > i_boundaryBox.Top)
            {
                Top = i_boundaryBox.Top;
                isChanged = true;
            }
            if (Right > i_boundaryBox.Right)
            {
                Right = i_boundaryBox.Right;
                isChanged = true;
            }
            if (Bottom < i_boundaryBox.Bottom)
            {
                Bottom = i_boundaryBox.Bottom;
                isChanged = true;
            }

            return isChanged;
        }

        /// <summary>
        /// Get an area included two areas.
        /// </summary>
        /// <param name="i_boundaryBox">Boundary Box</param>
        /// <returns>If value is changed, then true, but value is not changed, false</returns>
        public bool Union(CDtBoundaryBox i_boundaryBox)
        {
            // Each edge moves outward only where the other box reaches further: Left 0, Right 200
            // against Left -20, Right 150 gives Left -20, Right 200; a box already containing the
            // other returns false.
            bool isChanged = false;

            if (i_boundaryBox == null)
            {
                throw new System.ArgumentNullException("i_boundaryBox");
            }

            if (Left > i_boundaryBox.Left)
            {
                Left = i_boundaryBox.Left;
                isChanged = true;
            }
            if (Top < i_boundaryBox.Top)
            {
                Top = i_boundaryBox.Top;
                isChanged = true;
            }
            if (Right < i_boundaryBox.Right)
            {
                Right = i_boundaryBox.Right;
                isChanged = true;
            }
            if (Bottom > i_boundaryBox.Bottom)
            {
                Bottom = i_boundaryBox.Bottom;
                isChanged = true;
            }

            return isChanged;
        }

        /// <summary>
        /// Convert information to String type.
        /// </summary>
        /// <returns>A String that information is printed </returns>
        public override string ToString()
        {
            // Includes the derived Width and Height and formats with the current culture.
            return string.Format(CultureInfo.CurrentCulture, "Left : {0} Top : {1} Right : {2} Bottom :{3} Width : {4} Height : {5} BoxType : {6}",
                Left, Top, Right, Bottom, Width, Height, BoxType);
        }
    }
}
