/*
 * Supplies dash patterns and stroke widths for drawing lines. A static table maps each LineTypes
 * value to a CDtPatternData that holds one pattern in points and the same pattern in pixels; each
 * pixel value is 4/3 of its point value, so a 4.0 pt dash becomes 5.3333333333 px. The public
 * getters look up a type and pass the request to that entry, which returns a new DoubleCollection
 * or a cloned array. They return null when the type has no entry, or when its entry was built
 * without arrays, as for None, Solid, Unknown and MultiSelected. Callers must therefore treat null
 * as "draw without a dash pattern". The thickness getter converts the enum to an int and uses it
 * as an index into the four-entry point array, so any value outside 0 to 3 throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Media;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>Class of draw pattern.</summary>
    public sealed class CDtDrawPattern
    {
        #region Constants

        /// <summary>Line stroke thickness array</summary>
        private static double[] s_lineStrokeThicknessPt =
        {
            0.0,
            0.75,
            3.0,
            6.0
        };

        /// <summary>Draw pattern dictionary</summary>
        private static readonly Dictionary<LineTypes, CDtPatternData> s_drawPatternDictionary =
            new Dictionary<LineTypes, CDtPatternData>
            {
                {
                    LineTypes.None,
                    new CDtPatternData()
                },
                {
                    LineTypes.Solid,
                    new CDtPatternData()
                },
                {
                    LineTypes.Dot,
                    new CDtPatternData(
                        new double[] { 2.0, 2.0 },
                        new double[] { 2.6666666667, 2.6666666667 })
                },
                {
                    LineTypes.Dash,
                    new CDtPatternData(
                        new double[] { 4.0, 2.0 },
                        new double[] { 5.3333333333, 2.6666666667 })
                },
                {
                    LineTypes.DashDot,
                    new CDtPatternData(
                        new double[] { 4.0, 2.0, 1.0, 2.0 },
                        new double[] { 5.3333333333, 2.6666666667, 1.3333333333, 2.6666666667 })
                },
                {
                    LineTypes.DashDotDot,
                    new CDtPatternData(
                        new double[] { 6.0, 3.0, 1.0, 2.0, 1.0, 2.0 },
                        new double[] { 8.0, 4.0, 1.3333333333, 2.6666666667, 1.3333333333, 2.6666666667 })
                },
                {
                    LineTypes.DotMiddle,
                    new CDtPatternData(
                        new double[] { 3.0, 3.0 },
                        new double[] { 4.0, 4.0 })
                },
                {
                    LineTypes.DotLarge,
                    new CDtPatternData(
                        new double[] { 4.0, 4.0 },
                        new double[] { 5.3333333333, 5.3333333333 })
                },
                {
                    LineTypes.DashDotMiddle,
                    new CDtPatternData(
                        new double[] { 4.0, 3.0, 2.0, 3.0 },
                        new double[] { 5.3333333333, 4.0, 2.6666666667, 4.0 })
                },
                {
                    LineTypes.DashDotLarge,
                    new CDtPatternData(
                        new double[] { 8.0, 4.0, 4.0, 4.0 },
                        new double[] { 10.6666666667, 5.3333333333, 5.3333333333, 5.3333333333 })
                },
                {
                    LineTypes.DashDotDotMiddle,
                    new CDtPatternData(
                        new double[] { 4.0, 3.0, 2.0, 3.0, 2.0, 3.0 },
                        new double[] { 5.3333333333, 4.0, 2.6666666667, 4.0, 2.6666666667, 4.0 })
                },
                {
                    LineTypes.DotLongDash,
                    new CDtPatternData(
                        new double[] { 4.0, 3.0, 16.0, 3.0 },
                        new double[] { 5.3333333333, 4.0, 21.3333333333, 4.0 })
                },
                {
                    LineTypes.Unknown,
                    new CDtPatternData()
                },
                {
                    LineTypes.MultiSelected,
                    new CDtPatternData()
                }
            };

        #endregion Constants

        #region Constructor

        /// <summary>
        /// Prevents a default instance of the <see cref="CDtDrawPattern"/> class from being created.
        /// </summary>
        private CDtDrawPattern()
        {
        }

        #endregion Constructor

        #region Methods

        /// <summary>Gets line stroke thickness[pt]</summary>
        /// <param name="thickness">Thickness of stroke</param>
        /// <returns>Line stroke thickness</returns>
        public static double GetLineStrokeThicknessesPt(LineStrokeThicknesses thickness)
        {
            // ReSharper disable PossiblyMistakenUseOfParamsMethod
            return s_lineStrokeThicknessPt[Convert.ToInt32(thickness, CultureInfo.InvariantCulture)];

            // ReSharper restore PossiblyMistakenUseOfParamsMethod
        }

        /// <summary>Gets line pattern[pt]</summary>
        /// <param name="i_type">Getting line type.</param>
        /// <returns>Line pattern</returns>
        public static DoubleCollection GetLinePatternPt(LineTypes i_type)
        {
            // Stays null when the type has no entry, so an unmapped LineTypes value yields null
            // rather than a KeyNotFoundException.
            DoubleCollection collection = null;
            // Checking first keeps the indexer below from throwing for a type missing from the
            // table.
            if (s_drawPatternDictionary.ContainsKey(i_type))
            {
                // Entries without arrays also return null here. Otherwise the caller gets a
                // collection built on this call, separate from the shared table.
                collection = s_drawPatternDictionary[i_type].GetPointCollection();
            }

            // Null means no dash pattern, either because the type is unmapped or because its entry
            // is solid or empty.
            return collection;
        }

        /// <summary>Gets line pattern[pixel]</summary>
        /// <param name="i_type">line type.</param>
        /// <returns>Line pattern</returns>
        public static DoubleCollection GetLinePatternPx(LineTypes i_type)
        {
            // Same lookup as the point getter, but reads the pixel values instead.
            DoubleCollection collection = null;
            if (s_drawPatternDictionary.ContainsKey(i_type))
            {
                // For example, Dash yields {5.3333333333, 2.6666666667}, the pixel form of its
                // {4.0, 2.0} point pattern.
                collection = s_drawPatternDictionary[i_type].GetPixelCollection();
            }

            return collection;
        }

        /// <summary>Gets line pattern array[pixel]</summary>
        /// <param name="i_type">line type.</param>
        /// <returns>Line pattern array</returns>
        public static double[] GetLinePatternArrayPx(LineTypes i_type)
        {
            // Null is returned for unmapped types and for entries that have no pixel array.
            double[] array = null;
            if (s_drawPatternDictionary.ContainsKey(i_type))
            {
                // The entry hands back its own copy, so the caller may change the array without
                // altering the static pattern.
                array = s_drawPatternDictionary[i_type].GetPixelArray();
            }

            // Unlike the collection getters, this gives a plain array for code that needs
            // double[].
            return array;
        }

        #endregion Methods

        /// <summary>Class of pattern data.</summary>
        private class CDtPatternData
        {
            #region Fields

            /// <summary>The point array</summary>
            private double[] m_pointArray;

            /// <summary>The pixel array</summary>
            private double[] m_pixelArray;

            #endregion Fields

            #region Contractor

            /// <summary>Initializes a new instance of the <see cref="CDtPatternData" /> class.</summary>
            internal CDtPatternData()
            {
                // An entry with no arrays stands for a line without a dash pattern. Each getter
                // tests for these nulls and returns null.
                this.m_pointArray = null;
                // Left null together with the point array, so the point and pixel getters give the
                // same null result.
                this.m_pixelArray = null;
            }

            /// <summary>Initializes a new instance of the <see cref="CDtPatternData"/> class.</summary>
            /// <param name="i_pointArray">The point array.</param>
            /// <param name="i_pixelArray">The pixel array.</param>
            internal CDtPatternData(double[] i_pointArray, double[] i_pixelArray)
            {
                // The point array is cloned so that the stored pattern does not share the array
                // passed in. A null argument would throw a NullReferenceException here.
                this.m_pointArray = i_pointArray.Clone() as double[];
                // Both arrays are expected to have the same length, with each pixel value at the
                // same index as its point value.
                this.m_pixelArray = i_pixelArray.Clone() as double[];
            }

            #endregion Constructor

            #region Methods

            /// <summary>Gets the pattern.</summary>
            /// <returns>DoubleCollection of the draw pattern</returns>
            internal DoubleCollection GetPointCollection()
            {
                // Null is the result for entries built with the parameterless constructor.
                DoubleCollection collection = null;
                // Skipping a null array avoids constructing a collection from null.
                if (this.m_pointArray != null)
                {
                    // The collection is built on every call, so changing it does not affect later
                    // calls.
                    collection = new DoubleCollection(this.m_pointArray);
                }

                return collection;
            }

            /// <summary>Gets the pattern.</summary>
            /// <returns>DoubleCollection of the draw pattern</returns>
            internal DoubleCollection GetPixelCollection()
            {
                // Null is the result when the entry has no pixel pattern.
                DoubleCollection collection = null;
                if (this.m_pixelArray != null)
                {
                    // Each call returns a separate collection built from the stored pixel values.
                    collection = new DoubleCollection(this.m_pixelArray);
                }

                return collection;
            }

            /// <summary>Gets the pattern.</summary>
            /// <returns>Array of the draw pattern</returns>
            internal double[] GetPixelArray()
            {
                // Null when the entry was created without arrays.
                double[] array = null;
                if (this.m_pixelArray != null)
                {
                    // The stored array belongs to a static table that every caller shares, so a
                    // clone is returned. Writing to the result cannot change later patterns.
                    array = this.m_pixelArray.Clone() as double[];
                }

                // The result is a copy of the pixel array, or null when the entry has none.
                return array;
            }

            #endregion Methods
        }
    }
}
