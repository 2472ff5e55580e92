/*
 * Keeps a rectangle that is being moved inside a view rectangle, and limits each requested move so
 * that it never pushes the rectangle further past an edge of the view rectangle. Move takes a
 * horizontal and a vertical change and works out the allowed offset for each axis on its own. It
 * shifts CurrentArea by those offsets and returns them as a CDtMoveChangeData, so the caller can
 * apply the same amount. CurrentArea is replaced on every successful Move, so repeated calls add
 * up. The parameterless constructor is private, so callers must supply both rectangles.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    /// <summary>
    /// CDtMovableAreaInformation class
    /// </summary>
    internal class CDtMovableAreaInformation
    {
        #region Static Variable

        /// <summary>Dt log</summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("ANO");

        #endregion

        #region Property(get/set)

        /// <summary>Property(CurrentRect)</summary>
        /// <returns>Movable area</returns>
        internal Rect CurrentArea { get; private set; }

        /// <summary>Property(AvailableRect)</summary>
        /// <returns>View area</returns>
        internal Rect AvailableArea { get; private set; }

        #endregion

        #region Constructor

        /// <summary>Default constructor</summary>
        private CDtMovableAreaInformation()
        {
            try
            {
                // Only used inside this class; it leaves both rectangles as Rect.Empty, so Move on
                // such an instance returns null.
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);

                // Initialize member variable
                CurrentArea = Rect.Empty;
                AvailableArea = Rect.Empty;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>Constructor</summary>
        /// <param name="i_currentArea">Movable area</param>
        /// <param name="i_availableArea">View area</param>
        internal CDtMovableAreaInformation(Rect i_currentArea, Rect i_availableArea)
        {
            try
            {
                // Both rectangles are passed in and stored as they are; they are not checked or
                // normalised.
                s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_currentArea, i_availableArea);

                // Set movable area
                CurrentArea = i_currentArea;

                // Set View area
                AvailableArea = i_availableArea;
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        #endregion

        #region Public Method

        /// <summary>Conversion of MovableAreaInformation class into character string</summary>
        /// <returns>Character string of movable area information</returns>
        public override string ToString()
        {
            // base.ToString() adds the type name, and the rectangles are formatted with the
            // current culture.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} CurrentArea:{1} AvailableArea:{2} ", base.ToString(), this.CurrentArea, this.AvailableArea);
        }

        /// <summary>Determine whether to move in the vertical direction according to size of movable range.</summary>
        /// <param name="i_horizontalChange">Setting(OffsetX)</param>
        /// <param name="i_verticalChange">Setting(OffsetY)</param>
        /// <returns>Amount of change</returns>
        internal CDtMoveChangeData Move(double i_horizontalChange, double i_verticalChange)
        {
            // Stays null when CurrentArea is empty, so callers must handle a null result.
            CDtMoveChangeData ret = null;

            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_horizontalChange, i_verticalChange);

                // An empty CurrentArea has no position to shift, so nothing moves. An empty
                // AvailableArea has Right and Bottom of negative infinity and X and Y of positive
                // infinity. All four limits below then clamp to 0, and the result is (0, 0).
                if (Rect.Empty.Equals(this.CurrentArea) == false)
                {
                    // VariableDeclaration 変化量
                    double offsetX = 0;
                    double offsetY = 0;
                    // A change of exactly 0 takes this branch, and Min(0, limit ≥ 0) keeps it at
                    // 0.
                    if (0f <= i_horizontalChange)
                    {
                        // Calculationposition 右端(positive direction)移動可能であれば移動する
                        double offsetRight = Math.Max(0, this.AvailableArea.Right - this.CurrentArea.Right);
                        // Example: the view is 0..100 and the current X is 70 with width 20, so
                        // Right is 90. A change of +25 gives offsetRight = 10, so offsetX = 10 and
                        // the right edge stops at 100. If Right is already past 100, the limit is
                        // 0.
                        offsetX = Math.Min(i_horizontalChange, offsetRight);
                    }
                    else
                    {
                        // Calculationposition 左端(negative direction)移動可能であれば移動する
                        double offsetLeft = Math.Min(0, this.AvailableArea.X - this.CurrentArea.X);
                        // Same example: AvailableArea.X - CurrentArea.X = 0 - 70 = -70. A change
                        // of -25 is allowed in full, while -90 is clamped to -70.
                        offsetX = Math.Max(i_horizontalChange, offsetLeft);
                    }

                    if (0f <= i_verticalChange)
                    {
                        // Calculationposition 下端(positive direction)移動可能であれば移動する
                        double offsetBelow = Math.Max(0, this.AvailableArea.Bottom - this.CurrentArea.Bottom);
                        // Works like the right edge, using Bottom for the downward limit.
                        offsetY = Math.Min(i_verticalChange, offsetBelow);
                    }
                    else
                    {
                        // Calculationposition 上端(negative direction)移動可能であれば移動する
                        double offsetUpper = Math.Min(0, this.AvailableArea.Y - this.CurrentArea.Y);
                        // Works like the left edge, using Y for the upward limit.
                        offsetY = Math.Max(i_verticalChange, offsetUpper);
                    }

                    // Only the position changes; Width and Height are kept.
                    this.CurrentArea = new Rect(this.CurrentArea.X + offsetX, this.CurrentArea.Y + offsetY, this.CurrentArea.Width, this.CurrentArea.Height);

                    // Returns the clamped offsets, not the requested ones.
                    ret = new CDtMoveChangeData(offsetX, offsetY);
                }
            }
            finally
            {
                // Runs even if an exception is thrown, and logs the result, which may be null.
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        #endregion
    }
}
