/*
 * Copies one character-state record between this object and a fixed 156-byte unmanaged block by
 * reading or writing each field at its byte offset. FromUnmanaged reads scalars directly, builds
 * the nested point objects from their sub-blocks, and reads the font name from an inline character
 * buffer. ToUnmanaged clears the whole block first, then writes the scalars and hands each nested
 * point its sub-block. The code here allocates no unmanaged memory and has no release method,
 * unlike the string-bearing structures.
 */
namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwCharState and the unmanaged IW_CHAR_STATE (156 bytes: ValidStateFlag at 0, lStartIndex at 4, lEndIndex at 8, ulColor at 12, fxSpacing at 16, fxFontSize at 20, FontStyle at 24, FontName at 28, stBaseline at 92, eDecoration at 100, fxUnderlineWidth at 104, stUnderlineStartPosition at 108, stUnderlineEndPosition at 116, fxLineThroughWidth at 124, stLineThroughStartPosition at 128, stLineThroughEndPosition at 136, HorizontalAlignment at 144, VerticalAlignment at 148, FontStretch at 152).
    /// </summary>
    public partial class CIwCharState
    {
        /// <summary>
        /// Copies the unmanaged IW_CHAR_STATE into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_CHAR_STATE* i_unmanaged)
        {
            try
            {
                // Fields are reached by byte offset from the start of the block, so each offset
                // must match the unmanaged layout exactly.
                byte* p = (byte*)i_unmanaged;
                this._ValidStateFlag = (uint)(*(uint*)(p + 0));
                this._lStartIndex = (int)(*(int*)(p + 4));
                this._lEndIndex = (int)(*(int*)(p + 8));
                this._ulColor = (uint)(*(uint*)(p + 12));
                // The fx fields are copied as raw int bits, with no scaling in either direction.
                this._fxSpacing = *(int*)(p + 16);
                this._fxFontSize = *(int*)(p + 20);
                this._FontStyle = (IwFontStyle)(*(int*)(p + 24));
                // The font name is an inline buffer of 32 UTF-16 characters (64 bytes, from 28 up
                // to the baseline at 92), not a pointer; trailing zero padding is trimmed, so
                // "Arial" followed by 27 zeros reads back as "Arial".
                this._FontName = new string((char*)(p + 28), 0, 32).TrimEnd('\0');
                this._stBaseline = new CIwDALVINIAFixedPoint((IW_DALVINIA_FIXED_POINT*)(p + 92));
                this._eDecoration = (IwTextDecoration)(*(int*)(p + 100));
                this._fxUnderlineWidth = *(int*)(p + 104);
                this._stUnderlineStartPosition = new CIwDALVINIAFixedPoint((IW_DALVINIA_FIXED_POINT*)(p + 108));
                this._stUnderlineEndPosition = new CIwDALVINIAFixedPoint((IW_DALVINIA_FIXED_POINT*)(p + 116));
                this._fxLineThroughWidth = *(int*)(p + 124);
                this._stLineThroughStartPosition = new CIwDALVINIAFixedPoint((IW_DALVINIA_FIXED_POINT*)(p + 128));
                this._stLineThroughEndPosition = new CIwDALVINIAFixedPoint((IW_DALVINIA_FIXED_POINT*)(p + 136));
                this._HorizontalAlignment = (IwTextAlignment)(*(int*)(p + 144));
                // VerticalAlignment is kept as a plain int, while the neighbouring alignment and
                // stretch fields are cast to enums.
                this._VerticalAlignment = *(int*)(p + 148);
                this._FontStretch = (IwFontStretch)(*(int*)(p + 152));
            }
            catch (Exception e)
            {
                // Any failure, including one from a nested point constructor, reaches the caller
                // as CIwMarshalException.
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_CHAR_STATE.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_CHAR_STATE* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                // Clearing all 156 bytes first means anything not written below reads as zero: a
                // null nested point, a null font name, and the unused tail of the name buffer.
                for (int index = 0; index < 156; index++)
                {
                    p[index] = 0;
                }
                *(uint*)(p + 0) = (uint)this._ValidStateFlag;
                *(int*)(p + 4) = (int)this._lStartIndex;
                *(int*)(p + 8) = (int)this._lEndIndex;
                *(uint*)(p + 12) = (uint)this._ulColor;
                *(int*)(p + 16) = this._fxSpacing;
                *(int*)(p + 20) = this._fxFontSize;
                *(int*)(p + 24) = (int)this._FontStyle;
                if (this._FontName != null)
                {
                    // At most 31 characters are copied, so slot 31 keeps the zero from the clear
                    // as a terminator; a 40-character name is cut to its first 31.
                    for (int index = 0; index < this._FontName.Length && index < 31; index++)
                    {
                        ((char*)(p + 28))[index] = this._FontName[index];
                    }
                }
                // When a nested point is null, its 8-byte sub-block stays zero from the clear.
                if (this._stBaseline != null)
                {
                    this._stBaseline.ToUnmanaged((IW_DALVINIA_FIXED_POINT*)(p + 92));
                }
                *(int*)(p + 100) = (int)this._eDecoration;
                *(int*)(p + 104) = this._fxUnderlineWidth;
                if (this._stUnderlineStartPosition != null)
                {
                    this._stUnderlineStartPosition.ToUnmanaged((IW_DALVINIA_FIXED_POINT*)(p + 108));
                }
                if (this._stUnderlineEndPosition != null)
                {
                    this._stUnderlineEndPosition.ToUnmanaged((IW_DALVINIA_FIXED_POINT*)(p + 116));
                }
                *(int*)(p + 124) = this._fxLineThroughWidth;
                if (this._stLineThroughStartPosition != null)
                {
                    this._stLineThroughStartPosition.ToUnmanaged((IW_DALVINIA_FIXED_POINT*)(p + 128));
                }
                if (this._stLineThroughEndPosition != null)
                {
                    this._stLineThroughEndPosition.ToUnmanaged((IW_DALVINIA_FIXED_POINT*)(p + 136));
                }
                *(int*)(p + 144) = (int)this._HorizontalAlignment;
                *(int*)(p + 148) = this._VerticalAlignment;
                *(int*)(p + 152) = (int)this._FontStretch;
            }
            catch (Exception e)
            {
                // Failures while writing are wrapped the same way as in FromUnmanaged.
                throw new CIwMarshalException(e);
            }
        }
    }
}
