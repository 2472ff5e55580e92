/*
 * Maps each DtLineTypes value to a dash pattern and converts both ways: from a line type to its
 * pattern in points or pixels, and from a point pattern back to the line type. Every lookup reads
 * one static table that is built when the type loads. Each getter returns a new copy, so a caller
 * can edit the result without changing the table. None, MultipleValues and any value without a
 * table entry yield null. Every method logs its start inside try and its end inside finally, so
 * the end entry is written even when the body throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Variable.Common
{
    /// <summary>
    /// 線の描画パターンクラス
    /// </summary>
    public sealed class CDtDrawPattern
    {
        /// <summary>
        /// Each entry holds a dash pattern in points and the same pattern in pixels, where pixels =
        /// points × 96 / 72. For example, Dash {4, 2} pt becomes {5.333…, 2.667} px. None and
        /// MultipleValues have no arrays, so every getter returns null for them.
        /// </summary>
        private static readonly Dictionary<DtLineTypes, CDtPatternData> s_drawPatternDictionary = new Dictionary<DtLineTypes, CDtPatternData>()
        {
            { DtLineTypes.None, new CDtPatternData() },
            { DtLineTypes.Solid, new CDtPatternData(new double[]{ 1, 0 }, new double[]{ 1 * 96.0 / 72, 0 * 96.0 / 72 }) },
            { DtLineTypes.Dot, new CDtPatternData(new double[]{ 2, 2 }, new double[]{ 2 * 96.0 / 72, 2 * 96.0 / 72 }) },
            { DtLineTypes.Dash, new CDtPatternData(new double[]{ 4, 2 }, new double[]{ 4 * 96.0 / 72, 2 * 96.0 / 72 }) },
            { DtLineTypes.DashDot, new CDtPatternData(new double[]{ 4, 2, 1, 2 }, new double[]{ 4 * 96.0 / 72, 2 * 96.0 / 72, 1 * 96.0 / 72, 2 * 96.0 / 72 }) },
            { DtLineTypes.DashDotDot, new CDtPatternData(new double[]{ 6, 3, 1, 2, 1, 2 }, new double[]{ 6 * 96.0 / 72, 3 * 96.0 / 72, 1 * 96.0 / 72, 2 * 96.0 / 72, 1 * 96.0 / 72, 2 * 96.0 / 72 }) },

            { DtLineTypes.DotMiddle, new CDtPatternData(new double[]{ 3, 3 }, new double[]{ 3 * 96.0 / 72, 3 * 96.0 / 72 }) },
            { DtLineTypes.DotLarge, new CDtPatternData(new double[]{ 4, 4 }, new double[]{ 4 * 96.0 / 72, 4 * 96.0 / 72 }) },

            { DtLineTypes.DashDotMiddle, new CDtPatternData(new double[]{ 4, 3, 2, 3 }, new double[]{ 4 * 96.0 / 72, 3 * 96.0 / 72, 2 * 96.0 / 72, 3 * 96.0 / 72 }) },
            { DtLineTypes.DashDotLarge, new CDtPatternData(new double[]{ 8, 4, 4, 4 }, new double[]{ 8 * 96.0 / 72, 4 * 96.0 / 72, 4 * 96.0 / 72, 4 * 96.0 / 72 }) },

            { DtLineTypes.DotLongDash, new CDtPatternData(new double[]{ 4, 3, 16, 3 }, new double[]{ 4 * 96.0 / 72, 3 * 96.0 / 72, 16 * 96.0 / 72, 3 * 96.0 / 72 }) },

            { DtLineTypes.MultipleValues, new CDtPatternData() } 
        };

        /// <summary>
        /// Returns the pattern in points; for example, DashDot gives {4, 2, 1, 2}. The ContainsKey
        /// check makes an enum value with no entry, such as one cast from an integer, return null
        /// instead of throwing KeyNotFoundException.
        /// </summary>
        public static DoubleCollection GetLinePatternPt(DtLineTypes i_type)
        {
            DoubleCollection pattern = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_type);
                if (s_drawPatternDictionary.ContainsKey(i_type))
                {
                    pattern = s_drawPatternDictionary[i_type].GetPointCollection();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", pattern);
            }
            return pattern;
        }

        /// <summary>
        /// Same lookup as GetLinePatternPt, but it reads the pixel array. For example, Dot {2, 2}
        /// pt gives about {2.667, 2.667} px.
        /// </summary>
        public static DoubleCollection GetLinePatternPx(DtLineTypes i_type)
        {
            DoubleCollection pattern = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_type);
                if (s_drawPatternDictionary.ContainsKey(i_type))
                {
                    pattern = s_drawPatternDictionary[i_type].GetPixelCollection();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", pattern);
            }
            return pattern;
        }

        /// <summary>
        /// Returns the pixel pattern as a plain Double[] rather than a DoubleCollection. The array
        /// is a clone, so writing to it leaves the table unchanged.
        /// </summary>
        public static Double[] GetLinePatternArrayPx(DtLineTypes i_type)
        {
            Double[] patternArray = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_type);
                if (s_drawPatternDictionary.ContainsKey(i_type))
                {
                    patternArray = s_drawPatternDictionary[i_type].GetPixelArray();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", patternArray);
            }
            return patternArray;
        }

        /// <summary>
        /// Reverse lookup. It scans the enum values in ascending value order and returns the first
        /// type whose point pattern has the same length and exactly equal elements. Matching is
        /// done against points only: {4, 2} maps to Dash, but the pixel form {5.333…, 2.667}
        /// matches nothing. Null input or no match yields None.
        /// </summary>
        public static DtLineTypes GetLineType(DoubleCollection i_collection)
        {
            DtLineTypes lineType = DtLineTypes.None;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_collection);
                if (i_collection == null)
                {
                    return lineType;
                }

                foreach (DtLineTypes type in Enum.GetValues(typeof(DtLineTypes)))
                {
                    // None and MultipleValues yield null here and are skipped, so they can never be
                    // returned as a match.
                    DoubleCollection lineCollection = GetLinePatternPt(type);
                    if (lineCollection == null)
                    {
                        continue;
                    }

                    // A length mismatch rules a type out before the element loop. For example, {4,
                    // 2, 1, 2} skips every two-element pattern and can only match one of the
                    // four-element ones, DashDot first.
                    if (i_collection.Count != lineCollection.Count)
                    {
                        continue;
                    }

                    Boolean isConformity = true;

                    for (int i = 0; i < i_collection.Count; i++)
                    {
                        // The comparison uses exact double equality. A value that differs only by
                        // rounding, such as 4.0000001 instead of 4, makes the type fail to match.
                        if (i_collection[i] != lineCollection[i])
                        {
                            isConformity = false;
                            break;
                        }
                    }

                    if (isConformity)
                    {
                        lineType = type;
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", lineType);
            }
            return lineType;
        }
        private CDtDrawPattern()
        {
            // コンストラクタ非公開
        }

        /// <summary>
        /// Holds one pattern in both units. For the empty entries both arrays are null together;
        /// the other constructors set both together. Nothing changes the arrays after construction.
        /// </summary>
        private class CDtPatternData
        {
            private Double[] m_pointArray;

            private Double[] m_pixelArray;

            internal CDtPatternData()
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                    this.m_pointArray = null;
                    this.m_pixelArray = null;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }


            /// <summary>
            /// Clones both arrays, so later edits to the caller's arrays do not reach the stored
            /// pattern. A null argument throws inside the try, after the start entry has been
            /// logged.
            /// </summary>
            internal CDtPatternData(Double[] i_pointArray, Double[] i_pixelArray)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_pointArray, i_pixelArray);
                    this.m_pointArray = i_pointArray.Clone() as Double[];
                    this.m_pixelArray = i_pixelArray.Clone() as Double[];
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }


            /// <summary>
            /// Copies each collection into a new array with LINQ ToArray. This gives the same
            /// independence from the caller as the array constructor.
            /// </summary>
            internal CDtPatternData(DoubleCollection i_pointCollection, DoubleCollection i_pixelCollection)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_pointCollection, i_pixelCollection);
                    this.m_pointArray = i_pointCollection.ToArray();
                    this.m_pixelArray = i_pixelCollection.ToArray();
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }

            /// <summary>
            /// Builds a new DoubleCollection from the stored point array, and that constructor
            /// copies the values. Returns null for entries that have no arrays.
            /// </summary>
            internal DoubleCollection GetPointCollection()
            {
                DoubleCollection pointCollection = null;
                try
                {
                    CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                    if (this.m_pointArray != null)
                    {
                        pointCollection = new DoubleCollection(this.m_pointArray);
                    }
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", pointCollection);
                }
                return pointCollection;
            }

            internal DoubleCollection GetPixelCollection()
            {
                DoubleCollection pixelCollection = null;
                try
                {
                    CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                    if (this.m_pixelArray != null)
                    {
                        pixelCollection = new DoubleCollection(this.m_pixelArray);
                    }
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", pixelCollection);
                }
                return pixelCollection;
            }

            /// <summary>
            /// Returns a clone rather than the field itself, so the shared table cannot be altered
            /// through the result.
            /// </summary>
            internal Double[] GetPixelArray()
            {
                Double[] pixelArray = null;
                try
                {
                    CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                    if (this.m_pixelArray != null)
                    {
                        pixelArray = this.m_pixelArray.Clone() as Double[];
                    }
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", pixelArray);
                }
                return pixelArray;
            }
        }
    }
}
