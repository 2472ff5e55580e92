/*
 * Converts between the wrapper's objects and the flat forms the engine calls take. Points travel
 * as x, y pairs and quads as eight values each in plain int arrays, and char states travel in
 * unmanaged blocks of IW_CHAR_STATE. The page's annotation methods flatten their inputs with
 * ToValues and ToUnmanaged and read results back with the To methods. A block from ToUnmanaged
 * must be freed with Release, passing the same array, once the engine call is done. Null handling
 * differs by method: some return empty arrays, one returns null and others throw
 * ArgumentNullException.
 */
using System;
using System.Runtime.InteropServices;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    #region Class CIwDALVINIAConvert
    /// <summary>
    /// Conversions of the engine's plain arrays: points and quads as fixed-point numbers one after another (x, y
    /// per point; top left, top right, bottom left, bottom right per quad) and char states as IW_CHAR_STATE blocks.
    /// </summary>
    internal static class CIwDALVINIAConvert
    {
        #region Method

        /// <summary>Points of x, y pairs.</summary>
        internal static CIwDALVINIAFixedPoint[] ToPoints(int[] i_values)
        {
            // Integer division drops a trailing odd value: 5 values give 2 points, (v0, v1) and
            // (v2, v3), and v4 is ignored. A null array gives an empty array.
            int count = i_values == null ? 0 : i_values.Length / 2;
            CIwDALVINIAFixedPoint[] points = new CIwDALVINIAFixedPoint[count];
            for (int index = 0; index < count; index++)
            {
                points[index] = new CIwDALVINIAFixedPoint();
                points[index].X = i_values[index * 2];
                points[index].Y = i_values[index * 2 + 1];
            }
            return points;
        }

        /// <summary>x, y pairs of points; null stays null.</summary>
        internal static int[] ToValues(CIwDALVINIAFixedPoint[] i_points)
        {
            if (i_points == null)
            {
                return null;
            }
            // Point i lands at 2i and 2i + 1, so points (1, 2) and (3, 4) give [1, 2, 3, 4]. A
            // null array returns null, and callers rely on that to pass "no points" on to the
            // engine.
            int[] values = new int[i_points.Length * 2];
            for (int index = 0; index < i_points.Length; index++)
            {
                // A null element throws ArgumentNullException named i_points, and the partly
                // filled array is discarded.
                if (i_points[index] == null)
                {
                    throw new ArgumentNullException("i_points");
                }
                values[index * 2] = i_points[index].X;
                values[index * 2 + 1] = i_points[index].Y;
            }
            return values;
        }

        /// <summary>Quads of eight numbers each.</summary>
        internal static CIwDQuad[] ToQuads(int[] i_values)
        {
            // Values short of a full set of eight are ignored: 20 values give 2 quads, from
            // offsets 0 and 8, and values 16 to 19 are dropped.
            int count = i_values == null ? 0 : i_values.Length / 8;
            CIwDQuad[] quads = new CIwDQuad[count];
            for (int index = 0; index < count; index++)
            {
                // Quad i reads offsets 8i to 8i + 7 in the order top left, top right, bottom left,
                // bottom right, with x before y.
                int offset = index * 8;
                quads[index] = new CIwDQuad();
                quads[index].TopLeftX = i_values[offset];
                quads[index].TopLeftY = i_values[offset + 1];
                quads[index].TopRightX = i_values[offset + 2];
                quads[index].TopRightY = i_values[offset + 3];
                quads[index].BottomLeftX = i_values[offset + 4];
                quads[index].BottomLeftY = i_values[offset + 5];
                quads[index].BottomRightX = i_values[offset + 6];
                quads[index].BottomRightY = i_values[offset + 7];
            }
            return quads;
        }

        /// <summary>Eight numbers per quad.</summary>
        internal static int[] ToValues(CIwDQuad[] i_quads)
        {
            // Unlike the point overload, a null array throws here instead of giving null, so
            // callers that pass quads must always pass an array.
            if (i_quads == null)
            {
                throw new ArgumentNullException("i_quads");
            }
            int[] values = new int[i_quads.Length * 8];
            for (int index = 0; index < i_quads.Length; index++)
            {
                CIwDQuad quad = i_quads[index];
                if (quad == null)
                {
                    throw new ArgumentNullException("i_quads");
                }
                // Each quad is written back in the same order ToQuads reads it, so
                // ToValues(ToQuads(v)) returns v whenever v's length is a multiple of eight.
                int offset = index * 8;
                values[offset] = quad.TopLeftX;
                values[offset + 1] = quad.TopLeftY;
                values[offset + 2] = quad.TopRightX;
                values[offset + 3] = quad.TopRightY;
                values[offset + 4] = quad.BottomLeftX;
                values[offset + 5] = quad.BottomLeftY;
                values[offset + 6] = quad.BottomRightX;
                values[offset + 7] = quad.BottomRightY;
            }
            return values;
        }

        /// <summary>Eight numbers per quad of quad infos.</summary>
        internal static int[] ToValues(CIwQuadInfo[] i_quadInfos)
        {
            if (i_quadInfos == null)
            {
                throw new ArgumentNullException("i_quadInfos");
            }
            CIwDQuad[] quads = new CIwDQuad[i_quadInfos.Length];
            for (int index = 0; index < i_quadInfos.Length; index++)
            {
                if (i_quadInfos[index] == null)
                {
                    throw new ArgumentNullException("i_quadInfos");
                }
                // Only the DQuad of each info is kept, so the array passed on holds eight values
                // per info and nothing else.
                quads[index] = i_quadInfos[index].DQuad;
            }
            return ToValues(quads);
        }

        /// <summary>Quad infos (no flags, no font size) of quads of eight numbers each.</summary>
        internal static CIwQuadInfo[] ToQuadInfos(int[] i_values)
        {
            // Each quad is written into a zeroed IW_QUAD_INFO block and wrapped, so every field of
            // the info other than the quad is zero.
            CIwDQuad[] quads = ToQuads(i_values);
            CIwQuadInfo[] infos = new CIwQuadInfo[quads.Length];
            for (int index = 0; index < quads.Length; index++)
            {
                unsafe
                {
                    IW_QUAD_INFO block;
                    // The stack block is cleared byte by byte, so the fields that are not written
                    // below read as zero.
                    byte* p = (byte*)&block;
                    for (int i = 0; i < sizeof(IW_QUAD_INFO); i++)
                    {
                        p[i] = 0;
                    }
                    // The quad is written starting 8 bytes into the block, and the first 8 bytes
                    // stay zero.
                    quads[index].ToUnmanaged((IW_DQUAD*)(p + 8));
                    infos[index] = new CIwQuadInfo(&block);
                }
            }
            return infos;
        }

        /// <summary>Fixed-point numbers.</summary>
        internal static IW_DALVINIA_FIXED[] ToFixed(int[] i_values)
        {
            // A null array gives an empty array, and each int is converted to IW_DALVINIA_FIXED by
            // assignment.
            IW_DALVINIA_FIXED[] values = new IW_DALVINIA_FIXED[i_values == null ? 0 : i_values.Length];
            for (int index = 0; index < values.Length; index++)
            {
                values[index] = i_values[index];
            }
            return values;
        }

        /// <summary>Char states of an IW_CHAR_STATE array.</summary>
        internal static unsafe CIwCharState[] ToCharStates(IntPtr i_block, int i_count)
        {
            // A zero pointer gives an empty array whatever i_count says. Otherwise exactly i_count
            // states are read, element i at byte offset i times sizeof(IW_CHAR_STATE).
            CIwCharState[] states = new CIwCharState[i_block == IntPtr.Zero ? 0 : i_count];
            for (int index = 0; index < states.Length; index++)
            {
                states[index] = new CIwCharState((IW_CHAR_STATE*)((byte*)i_block + index * sizeof(IW_CHAR_STATE)));
            }
            return states;
        }

        /// <summary>An IW_CHAR_STATE array of char states (zero for null); free it with Release.</summary>
        internal static unsafe IntPtr ToUnmanaged(CIwCharState[] i_states)
        {
            // Null and empty arrays both give IntPtr.Zero, which Release treats as nothing to
            // free.
            if (i_states == null || i_states.Length == 0)
            {
                return IntPtr.Zero;
            }
            // One block holds all the states back to back, element i at byte offset i times
            // sizeof(IW_CHAR_STATE), the same layout ToCharStates reads.
            IntPtr block = Marshal.AllocHGlobal(i_states.Length * sizeof(IW_CHAR_STATE));
            for (int index = 0; index < i_states.Length; index++)
            {
                if (i_states[index] == null)
                {
                    // A null element frees the block before throwing, so the caller never receives
                    // a block in that case.
                    Marshal.FreeHGlobal(block);
                    throw new ArgumentNullException("i_states");
                }
                i_states[index].ToUnmanaged((IW_CHAR_STATE*)((byte*)block + index * sizeof(IW_CHAR_STATE)));
            }
            return block;
        }

        /// <summary>Frees an array made by ToUnmanaged.</summary>
        internal static unsafe void Release(IntPtr i_block, CIwCharState[] i_states)
        {
            // A zero block came from a null or empty array, so i_states is not read on this path.
            if (i_block == IntPtr.Zero)
            {
                return;
            }
            // Each element's unmanaged parts are freed with FreeUnmanaged before the block itself.
            // The loop runs over i_states.Length, so this must be the same array that built the
            // block.
            for (int index = 0; index < i_states.Length; index++)
            {
                CIwCharState.FreeUnmanaged((IW_CHAR_STATE*)((byte*)i_block + index * sizeof(IW_CHAR_STATE)));
            }
            Marshal.FreeHGlobal(i_block);
        }

        #endregion Method
    }
    #endregion Class CIwDALVINIAConvert
}
