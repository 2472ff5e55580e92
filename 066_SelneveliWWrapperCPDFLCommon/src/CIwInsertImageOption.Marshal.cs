namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwInsertImageOption and the unmanaged IW_INSERT_IMAGE_OPTION (40 bytes: InsertPageAfter at 0, ImageFilePath at 8, Compress at 16, DctQFactor at 20, Externalize at 24, Interpolate at 25, ColorProfile at 32).
    /// </summary>
    public partial class CIwInsertImageOption
    {
        /// <summary>
        /// Copies the unmanaged IW_INSERT_IMAGE_OPTION into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_INSERT_IMAGE_OPTION* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                this._InsertPageAfter = (int)(*(int*)(p + 0));
                this._ImageFilePath = Marshal.PtrToStringUni(*(IntPtr*)(p + 8));
                this._Compress = (IwFilterType)(*(int*)(p + 16));
                this._DctQFactor = (int)(*(int*)(p + 20));
                this._Externalize = *(p + 24) != 0;
                this._Interpolate = *(p + 25) != 0;
                this._ColorProfile = Marshal.PtrToStringUni(*(IntPtr*)(p + 32));
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_INSERT_IMAGE_OPTION. Strings and nested blocks are allocated with AllocHGlobal; ReleaseUnmanaged frees them.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_INSERT_IMAGE_OPTION* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 40; index++)
                {
                    p[index] = 0;
                }
                *(int*)(p + 0) = (int)this._InsertPageAfter;
                *(IntPtr*)(p + 8) = (this._ImageFilePath == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this._ImageFilePath);
                *(int*)(p + 16) = (int)this._Compress;
                *(int*)(p + 20) = (int)this._DctQFactor;
                *(p + 24) = (byte)(this._Externalize ? 1 : 0);
                *(p + 25) = (byte)(this._Interpolate ? 1 : 0);
                *(IntPtr*)(p + 32) = (this._ColorProfile == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this._ColorProfile);
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Frees what ToUnmanaged allocated inside an unmanaged IW_INSERT_IMAGE_OPTION.
        /// </summary>
        /// <param name="io_unmanaged">Unmanaged structure filled by ToUnmanaged.</param>
        public static unsafe void ReleaseUnmanaged(IW_INSERT_IMAGE_OPTION* io_unmanaged)
        {
            try
            {
                byte* p = (byte*)io_unmanaged;
                Marshal.FreeHGlobal(*(IntPtr*)(p + 8));
                *(IntPtr*)(p + 8) = IntPtr.Zero;
                Marshal.FreeHGlobal(*(IntPtr*)(p + 32));
                *(IntPtr*)(p + 32) = IntPtr.Zero;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
