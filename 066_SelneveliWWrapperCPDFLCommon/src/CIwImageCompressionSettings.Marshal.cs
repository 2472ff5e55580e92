/*
 * Moves image compression settings between this object and a 32-byte native block that holds three
 * optional pointers to per-mode states plus a color mode flag. FromUnmanaged turns each non-zero
 * pointer into a new state object that copies its values, and a zero pointer into null.
 * ToUnmanaged allocates one 24-byte block for each non-null state and stores its address. Each
 * ToUnmanaged call must therefore be paired with ReleaseUnmanaged on the same structure, which
 * frees those blocks and zeroes the pointers.
 */
namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwImageCompressionSettings and the unmanaged IW_IMAGE_COMPRESSION_SETTINGS (32 bytes: imageCompressionStateColor at 0, imageCompressionStateGray at 8, imageCompressionStateMono at 16, eColorModeFlag at 24).
    /// </summary>
    public partial class CIwImageCompressionSettings
    {
        /// <summary>
        /// Copies the unmanaged IW_IMAGE_COMPRESSION_SETTINGS into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_IMAGE_COMPRESSION_SETTINGS* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                // A zero pointer means the mode is absent and leaves the field null. Otherwise the
                // state constructor copies all six values into properties, so the native block may
                // be freed once this returns.
                this._imageCompressionStateColor = (*(IntPtr*)(p + 0) == IntPtr.Zero) ? null : new CIwImageCompressionStateColor((IW_IMAGE_COMPRESSION_STATE_COLOR*)(*(IntPtr*)(p + 0)));
                this._imageCompressionStateGray = (*(IntPtr*)(p + 8) == IntPtr.Zero) ? null : new CIwImageCompressionStateGray((IW_IMAGE_COMPRESSION_STATE_GRAY*)(*(IntPtr*)(p + 8)));
                this._imageCompressionStateMono = (*(IntPtr*)(p + 16) == IntPtr.Zero) ? null : new CIwImageCompressionStateMono((IW_IMAGE_COMPRESSION_STATE_MONO*)(*(IntPtr*)(p + 16)));
                this._eColorModeFlag = (IwColorModeFlag)(*(int*)(p + 24));
            }
            catch (Exception e)
            {
                // Any failure while reading reaches the caller wrapped in CIwMarshalException.
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_IMAGE_COMPRESSION_SETTINGS. Strings and nested blocks are allocated with AllocHGlobal; ReleaseUnmanaged frees them.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_IMAGE_COMPRESSION_SETTINGS* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                // Zeroing first leaves the pointer of each null state as IntPtr.Zero, which
                // FromUnmanaged reads back as null and ReleaseUnmanaged skips. For example, with
                // only a gray state set, offsets 0 and 16 stay zero, offset 8 gets the new block
                // and offset 24 gets the flag.
                for (int index = 0; index < 32; index++)
                {
                    p[index] = 0;
                }
                if (this._imageCompressionStateColor != null)
                {
                    // 24 bytes is the size of each state layout, and the state's ToUnmanaged fills
                    // every byte of it.
                    IntPtr imageCompressionStateColorBlock = Marshal.AllocHGlobal(24);
                    this._imageCompressionStateColor.ToUnmanaged((IW_IMAGE_COMPRESSION_STATE_COLOR*)imageCompressionStateColorBlock);
                    *(IntPtr*)(p + 0) = imageCompressionStateColorBlock;
                }
                if (this._imageCompressionStateGray != null)
                {
                    IntPtr imageCompressionStateGrayBlock = Marshal.AllocHGlobal(24);
                    this._imageCompressionStateGray.ToUnmanaged((IW_IMAGE_COMPRESSION_STATE_GRAY*)imageCompressionStateGrayBlock);
                    *(IntPtr*)(p + 8) = imageCompressionStateGrayBlock;
                }
                if (this._imageCompressionStateMono != null)
                {
                    IntPtr imageCompressionStateMonoBlock = Marshal.AllocHGlobal(24);
                    this._imageCompressionStateMono.ToUnmanaged((IW_IMAGE_COMPRESSION_STATE_MONO*)imageCompressionStateMonoBlock);
                    *(IntPtr*)(p + 16) = imageCompressionStateMonoBlock;
                }
                *(int*)(p + 24) = (int)this._eColorModeFlag;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Frees what ToUnmanaged allocated inside an unmanaged IW_IMAGE_COMPRESSION_SETTINGS.
        /// </summary>
        /// <param name="io_unmanaged">Unmanaged structure filled by ToUnmanaged.</param>
        public static unsafe void ReleaseUnmanaged(IW_IMAGE_COMPRESSION_SETTINGS* io_unmanaged)
        {
            try
            {
                byte* p = (byte*)io_unmanaged;
                // Each pointer is freed only when non-zero and is then reset to zero, so a second
                // call on the same structure frees nothing again. The color mode flag at offset 24
                // is a plain value and needs no release.
                if (*(IntPtr*)(p + 0) != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(*(IntPtr*)(p + 0));
                    *(IntPtr*)(p + 0) = IntPtr.Zero;
                }
                if (*(IntPtr*)(p + 8) != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(*(IntPtr*)(p + 8));
                    *(IntPtr*)(p + 8) = IntPtr.Zero;
                }
                if (*(IntPtr*)(p + 16) != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(*(IntPtr*)(p + 16));
                    *(IntPtr*)(p + 16) = IntPtr.Zero;
                }
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
