using System;
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// This class is a common class to invoke the processing of the CDtPreviewInnerPanel.
    /// </summary>
    public static class CDtPreviewInnerPanelCommon
    {
        /// <summary>
        /// Coefficient of a mantissa of an argument value (IEEE 754).
        /// </summary>
        private const long MANTISSA_FILTER = 0x000FFFFFFFFFFFFF;

        /// <summary>
        /// Basic number of exponents of arguments (IEEE 754).
        /// </summary>
        private const long EXPONENT_UNIT = 0x0010000000000000;

        /// <summary>
        /// Coefficient to get exponents of arguments (IEEE 754).
        /// </summary>
        private const long EXPONENT_FILTER = 0x7FF0000000000000;

        /// <summary>
        /// Return horizontal offset. 
        /// </summary>
        /// <param name="i_targetRectangle">Target render area.</param>
        /// <param name="i_visibleArea">Render area of the client area.</param>
        /// <param name="i_horizontalOffset">Horizontal offset value of the client area.</param>
        /// <param name="i_scrollOwner">ScrollOwner.</param>
        /// <returns>The value of the horizontal offset to render the target area.</returns> 
        internal static double GetHorizontalOffset(
            Rect i_targetRectangle,
            Rect i_visibleArea,
            double i_horizontalOffset,
            ScrollViewer i_scrollOwner)
        {
            // If the target spans the whole visible width, or already lies inside it, the offset
            // is kept. Otherwise it moves by the smaller edge gap. Example: visible 0..100, target
            // 150..180 gives gaps 150 and 80, so the offset grows by 80 and the right edges meet.
            double retValue = 0.0;

            if (i_targetRectangle.Left <= i_visibleArea.Left
                && i_visibleArea.Right <= i_targetRectangle.Right)
            {
                retValue = i_horizontalOffset;
            }
            else if (i_visibleArea.Left <= i_targetRectangle.Left
                     && i_targetRectangle.Right <= i_visibleArea.Right)
            {
                retValue = i_horizontalOffset;
            }
            else
            {
                double diffValueLower = i_targetRectangle.Left - i_visibleArea.Left;
                double diffValueUpper = i_targetRectangle.Right - i_visibleArea.Right;

                // Ties go to the right edge.
                if (Math.Abs(diffValueLower) < Math.Abs(diffValueUpper))
                {
                    retValue = i_horizontalOffset + diffValueLower;
                }
                else
                {
                    retValue = i_horizontalOffset + diffValueUpper;
                }
            }

            // Without a scroll owner no clamping is done, and the result may be negative or past
            // the scrollable width.
            if (null != i_scrollOwner)
            {
                if (0 > retValue)
                {
                    retValue = 0;
                }
                else if (i_scrollOwner.ScrollableWidth < retValue)
                {
                    retValue = i_scrollOwner.ScrollableWidth;
                }
            }

            return retValue;

        }

        /// <summary>
        /// Return vertical offset. 
        /// </summary>
        /// <param name="i_targetRectangle">Target render area.</param>
        /// <param name="i_visibleArea">Render area of client area.</param>
        /// <param name="i_verticalOffset">Vertical offset value of the client area.</param>
        /// <param name="i_scrollOwner">ScrollOwner.</param>
        /// <returns>The value of the vertical offset to render the target area.</returns> 
        internal static double GetVerticalOffset(
            Rect i_targetRectangle,
            Rect i_visibleArea,
            double i_verticalOffset,
            ScrollViewer i_scrollOwner)
        {
            // This uses the same rule as the horizontal case. Example: visible 0..100, target
            // 90..130 gives gaps 90 and 30, so the offset grows by 30 and the bottom edges meet.
            double retValue = 0.0;

            if (i_targetRectangle.Top <= i_visibleArea.Top
                && i_visibleArea.Bottom <= i_targetRectangle.Bottom)
            {
                retValue = i_verticalOffset;
            }
            else if (i_visibleArea.Top <= i_targetRectangle.Top
                      && i_targetRectangle.Bottom <= i_visibleArea.Bottom)
            {
                retValue = i_verticalOffset;
            }
            else
            {
                double diffValueUpper = i_targetRectangle.Top - i_visibleArea.Top;
                double diffValueLower = i_targetRectangle.Bottom - i_visibleArea.Bottom;

                // Ties go to the bottom edge.
                if (Math.Abs(diffValueUpper) < Math.Abs(diffValueLower))
                {
                    retValue = i_verticalOffset + diffValueUpper;
                }
                else
                {
                    retValue = i_verticalOffset + diffValueLower;
                }
            }

            if (null != i_scrollOwner)
            {
                if (0 > retValue)
                {
                    retValue = 0;
                }
                else if (i_scrollOwner.ScrollableHeight < retValue)
                {
                    retValue = i_scrollOwner.ScrollableHeight;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Round off the offset value of scrollbar of ScrollViewer.
        /// </summary>
        /// <param name="i_offset">offset value of scrollbar.</param>
        /// <param name="i_extent">extent value of scrollbar.</param>
        /// <param name="i_viewport">viewport value of scrollbar.</param>
        /// <returns>offset value to round off</returns>
        internal static double RoundOffset(double i_offset, double i_extent, double i_viewport)
        {
            // A negative offset becomes 0. The upper limit is extent minus viewport moved down to
            // the next smaller double, so the result stays strictly below it. Example: extent 500,
            // viewport 200: offset 350 gives just under 300, and offset 120 stays 120.
            double maxOffset = Math.Max(0.0, i_offset);
            double lessThanMaxOffset = Math.Max(0, i_extent - i_viewport);

            // When the content fits (extent <= viewport), the limit stays 0 and the result is 0.
            if (0 < lessThanMaxOffset)
            {
                lessThanMaxOffset = getMaximumValueLessThan(lessThanMaxOffset);
            }

            return Math.Min(maxOffset, lessThanMaxOffset);
        }

        /// <summary>
        /// Return maximum value less than the target value.
        /// </summary>
        /// <param name="i_targetValue">Target value.</param>
        /// <returns>Maximum value less than the target value.</returns>
        private static double getMaximumValueLessThan(double i_targetValue)
        {
            double result = 0.0;

            // If it isn't little endian, return i_targetValue
            if (0 >= i_targetValue || !BitConverter.IsLittleEndian)
            {
                // Zero, negative values and big-endian hosts get the value back unchanged.
                return i_targetValue;
            }

            // Get a representation of a double.
            long doubleCore = BitConverter.ToInt64(BitConverter.GetBytes(i_targetValue), 0);

            // Round off the decimal
            // Get a mantissa element
            long mantissa = doubleCore & MANTISSA_FILTER;

            // Get a exponent element
            long exponent = doubleCore & EXPONENT_FILTER;

            // Both masks drop the sign bit, and only positive input reaches here.
            bool isFound = false;

            // Lowering a nonzero mantissa by one gives the next smaller double. Example: 300 has a
            // nonzero mantissa, so one step gives the double just below it.
            while (!isFound)
            {
                // Find the maximum value little than target value.
                while (0 < mantissa)
                {
                    // Reduce 1 to mantissa
                    mantissa--;

                    result = BitConverter.Int64BitsToDouble(mantissa | exponent);

                    if (result < i_targetValue)
                    {
                        isFound = true;
                        break;
                    }
                }

                // If not found, borrow exponent, and try to find again.
                if (!isFound)
                {
                    // When the mantissa is used up, as for a power of two like 256, the exponent
                    // drops one step and the mantissa is filled. This gives the largest double
                    // below the target.
                    if (EXPONENT_UNIT <= exponent)
                    {
                        exponent -= EXPONENT_UNIT;
                        mantissa = MANTISSA_FILTER;

                        result = BitConverter.Int64BitsToDouble(mantissa | exponent);

                        if (result < i_targetValue)
                        {
                            isFound = true;
                        }
                    }
                    else
                    {
                        // If not found, return the target value.
                        result = i_targetValue;
                    }
                }
            }

            return result;
        }
    }
}
