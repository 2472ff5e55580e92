namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwCommonPrintOption and the unmanaged IW_COMMON_PRINT_OPTION (32 bytes: ControlFlags at 0, TransQuality at 4, ResultJobID at 8, FlattenInfo at 16, CropBox at 24).
    /// </summary>
    public partial class CIwCommonPrintOption
    {
        /// <summary>
        /// Copies the unmanaged IW_COMMON_PRINT_OPTION into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_COMMON_PRINT_OPTION* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                this._ControlFlags = (uint)(*(uint*)(p + 0));
                this._TransQuality = (uint)(*(uint*)(p + 4));
                this._ResultJobID = (int)(*(int*)(p + 8));
                this._FlattenInfo = (*(IntPtr*)(p + 16) == IntPtr.Zero) ? null : new CIwFlattenInfo((IW_FLATTEN_INFO*)(*(IntPtr*)(p + 16)));
                this._CropBox = (*(IntPtr*)(p + 24) == IntPtr.Zero) ? null : new CIwDALVINIAFixedRect((IW_DALVINIA_FIXED_RECT*)(*(IntPtr*)(p + 24)));
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_COMMON_PRINT_OPTION. Strings and nested blocks are allocated with AllocHGlobal; ReleaseUnmanaged frees them.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_COMMON_PRINT_OPTION* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 32; index++)
                {
                    p[index] = 0;
                }
                *(uint*)(p + 0) = (uint)this._ControlFlags;
                *(uint*)(p + 4) = (uint)this._TransQuality;
                *(int*)(p + 8) = (int)this._ResultJobID;
                if (this._FlattenInfo != null)
                {
                    IntPtr FlattenInfoBlock = Marshal.AllocHGlobal(40);
                    this._FlattenInfo.ToUnmanaged((IW_FLATTEN_INFO*)FlattenInfoBlock);
                    *(IntPtr*)(p + 16) = FlattenInfoBlock;
                }
                if (this._CropBox != null)
                {
                    IntPtr CropBoxBlock = Marshal.AllocHGlobal(16);
                    this._CropBox.ToUnmanaged((IW_DALVINIA_FIXED_RECT*)CropBoxBlock);
                    *(IntPtr*)(p + 24) = CropBoxBlock;
                }
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Frees what ToUnmanaged allocated inside an unmanaged IW_COMMON_PRINT_OPTION.
        /// </summary>
        /// <param name="io_unmanaged">Unmanaged structure filled by ToUnmanaged.</param>
        public static unsafe void ReleaseUnmanaged(IW_COMMON_PRINT_OPTION* io_unmanaged)
        {
            try
            {
                byte* p = (byte*)io_unmanaged;
                if (*(IntPtr*)(p + 16) != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(*(IntPtr*)(p + 16));
                    *(IntPtr*)(p + 16) = IntPtr.Zero;
                }
                if (*(IntPtr*)(p + 24) != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(*(IntPtr*)(p + 24));
                    *(IntPtr*)(p + 24) = IntPtr.Zero;
                }
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
