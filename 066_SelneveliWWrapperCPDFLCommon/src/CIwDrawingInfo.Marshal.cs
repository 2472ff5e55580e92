/*
 * Copies a 96-byte drawing-settings structure between managed fields and unmanaged memory, reading
 * and writing each member at a fixed byte offset. FromUnmanaged builds managed objects from the
 * nested pointers at 40 and 80 and a string from the pointer at 72. ToUnmanaged does the reverse
 * by allocating unmanaged blocks for those three, so ReleaseUnmanaged must later be called on the
 * same structure to free them. A failure in any of the three methods reaches the caller as a
 * CIwMarshalException.
 */
namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwDrawingInfo and the unmanaged IW_DRAWING_INFO (96 bytes: targetDC at 0, controlFlags at 8, pageLeft at 12, pageTop at 16, zoom at 20, resolutionX at 24, resolutionY at 28, pageRotateAngle at 32, colorSettings at 40, left at 48, top at 52, right at 56, bottom at 60, drawingAreaCoordinate at 64, cancelEvent at 72, callBackInfo at 80, allowContentCopyingRestriction at 88).
    /// </summary>
    public partial class CIwDrawingInfo
    {
        /// <summary>
        /// Copies the unmanaged IW_DRAWING_INFO into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_DRAWING_INFO* i_unmanaged)
        {
            try
            {
                // Offsets are counted in bytes from the start of the structure, so each field
                // address is computed on a byte pointer before it is cast to the field's type.
                byte* p = (byte*)i_unmanaged;
                this._targetDC = *(IntPtr*)(p + 0);
                this._controlFlags = (IwControlFlags)(*(uint*)(p + 8));
                this._pageLeft = *(int*)(p + 12);
                this._pageTop = *(int*)(p + 16);
                this._zoom = *(int*)(p + 20);
                this._resolutionX = *(int*)(p + 24);
                this._resolutionY = *(int*)(p + 28);
                this._pageRotateAngle = (int)(*(int*)(p + 32));
                // A zero pointer leaves the field null, so a missing nested structure comes back
                // as null and ToUnmanaged writes it out again as a zero pointer.
                this._colorSettings = (*(IntPtr*)(p + 40) == IntPtr.Zero) ? null : new CIwColorConversionSettings((IW_COLOR_CONVERSION_SETTINGS*)(*(IntPtr*)(p + 40)));
                this._left = *(int*)(p + 48);
                this._top = *(int*)(p + 52);
                this._right = *(int*)(p + 56);
                this._bottom = *(int*)(p + 60);
                this._drawingAreaCoordinate = (IwCoordinateType)(*(int*)(p + 64));
                // PtrToStringUni reads a UTF-16 string up to its terminating null character and
                // returns null for a zero pointer.
                this._cancelEvent = Marshal.PtrToStringUni(*(IntPtr*)(p + 72));
                this._callBackInfo = (*(IntPtr*)(p + 80) == IntPtr.Zero) ? null : new CIwCallBackFuncInfo((IW_CALLBACK_FUNC_INFO*)(*(IntPtr*)(p + 80)));
                // Any nonzero byte reads as true, so 2 also gives true, while ToUnmanaged only
                // ever writes 1 or 0.
                this._allowContentCopyingRestriction = *(p + 88) != 0;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_DRAWING_INFO. Strings and nested blocks are allocated with AllocHGlobal; ReleaseUnmanaged frees them.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_DRAWING_INFO* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                // Zeroing all 96 bytes first keeps the pointer slots at 40 and 80 at IntPtr.Zero
                // when the managed object is null, which FromUnmanaged and ReleaseUnmanaged both
                // treat as absent, and it also clears the padding bytes.
                for (int index = 0; index < 96; index++)
                {
                    p[index] = 0;
                }
                *(IntPtr*)(p + 0) = this._targetDC;
                *(uint*)(p + 8) = (uint)this._controlFlags;
                *(int*)(p + 12) = this._pageLeft;
                *(int*)(p + 16) = this._pageTop;
                *(int*)(p + 20) = this._zoom;
                *(int*)(p + 24) = this._resolutionX;
                *(int*)(p + 28) = this._resolutionY;
                *(int*)(p + 32) = (int)this._pageRotateAngle;
                if (this._colorSettings != null)
                {
                    // The 32 bytes hold the unmanaged color conversion settings that its own
                    // ToUnmanaged fills, and the block belongs to this structure until
                    // ReleaseUnmanaged frees it.
                    IntPtr colorSettingsBlock = Marshal.AllocHGlobal(32);
                    this._colorSettings.ToUnmanaged((IW_COLOR_CONVERSION_SETTINGS*)colorSettingsBlock);
                    *(IntPtr*)(p + 40) = colorSettingsBlock;
                }
                *(int*)(p + 48) = this._left;
                *(int*)(p + 52) = this._top;
                *(int*)(p + 56) = this._right;
                *(int*)(p + 60) = this._bottom;
                *(int*)(p + 64) = (int)this._drawingAreaCoordinate;
                *(IntPtr*)(p + 72) = (this._cancelEvent == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this._cancelEvent);
                if (this._callBackInfo != null)
                {
                    // In the same way, the 24 bytes here hold the unmanaged callback info
                    // structure.
                    IntPtr callBackInfoBlock = Marshal.AllocHGlobal(24);
                    this._callBackInfo.ToUnmanaged((IW_CALLBACK_FUNC_INFO*)callBackInfoBlock);
                    *(IntPtr*)(p + 80) = callBackInfoBlock;
                }
                *(p + 88) = (byte)(this._allowContentCopyingRestriction ? 1 : 0);
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Frees what ToUnmanaged allocated inside an unmanaged IW_DRAWING_INFO.
        /// </summary>
        /// <param name="io_unmanaged">Unmanaged structure filled by ToUnmanaged.</param>
        public static unsafe void ReleaseUnmanaged(IW_DRAWING_INFO* io_unmanaged)
        {
            try
            {
                byte* p = (byte*)io_unmanaged;
                if (*(IntPtr*)(p + 40) != IntPtr.Zero)
                {
                    // The color settings' own allocations are released before their block is
                    // freed, because once the block is freed the pointers inside it can no longer
                    // be read.
                    CIwColorConversionSettings.ReleaseUnmanaged((IW_COLOR_CONVERSION_SETTINGS*)(*(IntPtr*)(p + 40)));
                    Marshal.FreeHGlobal(*(IntPtr*)(p + 40));
                    *(IntPtr*)(p + 40) = IntPtr.Zero;
                }
                // FreeHGlobal does nothing for a zero pointer, so a null cancel event string needs
                // no check here.
                Marshal.FreeHGlobal(*(IntPtr*)(p + 72));
                *(IntPtr*)(p + 72) = IntPtr.Zero;
                if (*(IntPtr*)(p + 80) != IntPtr.Zero)
                {
                    // Each slot is set back to zero after it is freed, so a second
                    // ReleaseUnmanaged on the same structure frees nothing twice.
                    Marshal.FreeHGlobal(*(IntPtr*)(p + 80));
                    *(IntPtr*)(p + 80) = IntPtr.Zero;
                }
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
