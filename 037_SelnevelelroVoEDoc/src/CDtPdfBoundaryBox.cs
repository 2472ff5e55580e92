/*
 * Holds a rectangle as four integer edges and clips it against another rectangle. Coordinates run
 * with Top above Bottom, since Height is Top minus Bottom and Width is Right minus Left. Each
 * constructor and Intersect wraps its work in try/finally, so every LogFunctionStart through
 * CDtDefines.LOGGER is matched by a LogFunctionEnd, even when an exception leaves the method.
 * Intersect changes this instance in place and leaves its argument untouched.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace Selnevel.elroVo.EDoc
{
    /// <summary>
    /// This class provides utility for PdfBoundaryBox struct .
    /// </summary>
    internal class CDtPdfBoundaryBox
    {
        #region variable

        /// <summary>The m_left</summary>
        private int m_left;

        /// <summary>The m_top</summary>
        private int m_top;

        /// <summary>The m_right</summary>
        private int m_right;

        /// <summary>The m_bottom</summary>
        private int m_bottom;
        #endregion

        #region create

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPdfBoundaryBox"/> class.
        /// </summary>
        /// <param name="i_boundaryBox">The boundary box.</param>
        public CDtPdfBoundaryBox(CDtPdfBoundaryBox i_boundaryBox)
        {
            // The finally block logs the end of the constructor even when the null check below
            // throws, so start and end entries stay paired in the log.
            try
            {
                var objs1 = new object[1];
                objs1[0] = i_boundaryBox;
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + @"." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", objs1);

                // A null source is rejected with ArgumentNullException before any field is read;
                // the exception propagates out of the constructor, so no instance reaches the
                // caller.
                if (i_boundaryBox == null)
                {
                    var objs2 = new object[0];
                    CDtDefines.LOGGER.LogError("i_filePath is null.", objs2);
                    throw new ArgumentNullException("i_boundaryBox");
                }

                // Copies the four private fields directly, so the new box is independent and later
                // changes to either box, such as through Intersect, do not affect the other.
                this.m_left = i_boundaryBox.m_left;
                this.m_top = i_boundaryBox.m_top;
                this.m_right = i_boundaryBox.m_right;
                this.m_bottom = i_boundaryBox.m_bottom;
            }
            finally
            {
                var objs3 = new object[0];
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + @"." + MethodBase.GetCurrentMethod().Name, null, objs3);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPdfBoundaryBox"/> class.
        /// </summary>
        /// <param name="i_left">The int left.</param>
        /// <param name="i_top">The int top.</param>
        /// <param name="i_right">The int right.</param>
        /// <param name="i_bottom">The int bottom.</param>
        public CDtPdfBoundaryBox(int i_left, int i_top, int i_right, int i_bottom)
        {
            try
            {
                var objs1 = new object[4];
                objs1[0] = i_left;
                objs1[1] = i_top;
                objs1[2] = i_right;
                objs1[3] = i_bottom;
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + @"." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", objs1);

                // Values are stored as given, with no check on their order; for example, Left 10
                // and Right 5 gives a Width of -5.
                this.m_left = i_left;
                this.m_top = i_top;
                this.m_right = i_right;
                this.m_bottom = i_bottom;
            }
            finally
            {
                var objs2 = new object[0];
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + @"." + MethodBase.GetCurrentMethod().Name, null, objs2);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPdfBoundaryBox"/> class.
        /// </summary>
        public CDtPdfBoundaryBox()
        {
            try
            {
                var objs1 = new object[0];
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + @"." + MethodBase.GetCurrentMethod().Name, null, objs1);
                // All four edges start at zero, so a default box has a Width and Height of 0.
                this.m_bottom = 0;
                this.m_right = 0;
                this.m_top = 0;
                this.m_left = 0;
            }
            finally
            {
                var objs2 = new object[0];
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + @"." + MethodBase.GetCurrentMethod().Name, null, objs2);
            }
        }
        #endregion

        #region method

        #region public

        /// <summary>
        /// Intersects the specified i_boundary box.
        /// </summary>
        /// <param name="i_boundaryBox">The i_boundary box.</param>
        /// <returns>True if the method move boundaryBox; otherwise, false.</returns>
        public bool Intersect(CDtPdfBoundaryBox i_boundaryBox)
        {
            // ret starts false and turns true as soon as any edge is pulled in, so it reports
            // whether this box changed at all.
            bool ret = false;
            try
            {
                var objs1 = new object[1];
                objs1[0] = i_boundaryBox;
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + @"." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", objs1);

                // Null is rejected before any edge is touched, so a failed call leaves this box
                // unchanged.
                if (i_boundaryBox == null)
                {
                    var objs2 = new object[0];
                    CDtDefines.LOGGER.LogError("i_filePath is null.", objs2);
                    throw new ArgumentNullException("i_boundaryBox");
                }

                // Left and Bottom take the larger of the two values, and Top and Right take the
                // smaller, which shrinks this box to the area both share. Example with edges given
                // as Left,Top,Right,Bottom: this (0,100,200,0) against (50,80,300,-10). Left
                // becomes 50 and Top becomes 80. Right stays 200, since 300 is not smaller, and
                // Bottom stays 0, since -10 is not larger. The result is (50,80,200,0), with Width
                // 150 and Height 80, and true is returned.
                if (this.Left < i_boundaryBox.Left)
                {
                    this.Left = i_boundaryBox.Left;
                    ret = true;
                }

                // Top is the upper edge, so the smaller top is kept.
                if (i_boundaryBox.Top < this.Top)
                {
                    this.Top = i_boundaryBox.Top;
                    ret = true;
                }

                if (i_boundaryBox.Right < this.Right)
                {
                    this.Right = i_boundaryBox.Right;
                    ret = true;
                }

                // Bottom is the lower edge, so the larger bottom is kept; equal values never count
                // as a change, because every comparison is strict.
                if (this.Bottom < i_boundaryBox.Bottom)
                {
                    this.Bottom = i_boundaryBox.Bottom;
                    ret = true;
                }
            }
            finally
            {
                // The result is logged in the finally block, so when the null check throws, the
                // logged value is still false.
                var objs2 = new object[1];
                objs2[0] = ret;
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + @"." + MethodBase.GetCurrentMethod().Name, "Return = {0}", objs2);
            }

            return ret;
        }

        /// <summary>
        /// Get string of this class.
        /// </summary>
        /// <returns>String of this class.</returns>
        public override string ToString()
        {
            // Width and Height are computed from the edges at call time rather than stored.
            object[] objs = new object[6];
            objs[0] = this.Left;
            objs[1] = this.Top;
            objs[2] = this.Right;
            objs[3] = this.Bottom;
            objs[4] = this.Width;
            objs[5] = this.Height;
            return string.Format(
                CultureInfo.CurrentCulture,
                "Left : {0} Top : {1} Right : {2} Bottom : {3} Width : {4} Height : {5}",
                objs);
        }

        #endregion

        #endregion

        #region property

        /// <summary>Gets Left</summary>
        /// <value>The left.</value>
        public int Left
        {
            get
            {
                return this.m_left;
            }

            set
            {
                this.m_left = value;
            }
        }

        /// <summary>Gets Top</summary>
        /// <value>The top.</value>
        public int Top
        {
            get
            {
                return this.m_top;
            }

            set
            {
                this.m_top = value;
            }
        }

        /// <summary>Gets Right</summary>
        /// <value>The right.</value>
        public int Right
        {
            get
            {
                return this.m_right;
            }

            set
            {
                this.m_right = value;
            }
        }

        /// <summary>Gets Bottom</summary>
        /// <value>The bottom.</value>
        public int Bottom
        {
            get
            {
                return this.m_bottom;
            }

            set
            {
                this.m_bottom = value;
            }
        }

        /// <summary>
        /// Gets the height.
        /// </summary>
        /// <value>The height.</value>
        public int Height
        {
            get
            {
                // Positive only when Top lies above Bottom; for Top 80 and Bottom 0 this gives 80.
                return this.m_top - this.m_bottom;
            }
        }

        /// <summary>
        /// Gets the width.
        /// </summary>
        /// <value>The width.</value>
        public int Width
        {
            get
            {
                // For Left 50 and Right 200 this gives 150; a Right smaller than Left yields a
                // negative width.
                return this.m_right - this.m_left;
            }
        }
        #endregion
    }
}
