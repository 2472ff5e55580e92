namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwColorConversionSettings and the unmanaged IW_COLOR_CONVERSION_SETTINGS (32 bytes: grayWorkProfile at 0, rgbWorkProfile at 8, cmykWorkProfile at 16, outputProfile at 24).
    /// </summary>
    public partial class CIwColorConversionSettings
    {
        /// <summary>
        /// Copies the unmanaged IW_COLOR_CONVERSION_SETTINGS into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_COLOR_CONVERSION_SETTINGS* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                this._grayWorkProfile = Marshal.PtrToStringUni(*(IntPtr*)(p + 0));
                this._rgbWorkProfile = Marshal.PtrToStringUni(*(IntPtr*)(p + 8));
                this._cmykWorkProfile = Marshal.PtrToStringUni(*(IntPtr*)(p + 16));
                this._outputProfile = Marshal.PtrToStringUni(*(IntPtr*)(p + 24));
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_COLOR_CONVERSION_SETTINGS. Strings and nested blocks are allocated with AllocHGlobal; ReleaseUnmanaged frees them.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_COLOR_CONVERSION_SETTINGS* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 32; index++)
                {
                    p[index] = 0;
                }
                *(IntPtr*)(p + 0) = (this._grayWorkProfile == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this._grayWorkProfile);
                *(IntPtr*)(p + 8) = (this._rgbWorkProfile == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this._rgbWorkProfile);
                *(IntPtr*)(p + 16) = (this._cmykWorkProfile == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this._cmykWorkProfile);
                *(IntPtr*)(p + 24) = (this._outputProfile == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this._outputProfile);
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Frees what ToUnmanaged allocated inside an unmanaged IW_COLOR_CONVERSION_SETTINGS.
        /// </summary>
        /// <param name="io_unmanaged">Unmanaged structure filled by ToUnmanaged.</param>
        public static unsafe void ReleaseUnmanaged(IW_COLOR_CONVERSION_SETTINGS* io_unmanaged)
        {
            try
            {
                byte* p = (byte*)io_unmanaged;
                Marshal.FreeHGlobal(*(IntPtr*)(p + 0));
                *(IntPtr*)(p + 0) = IntPtr.Zero;
                Marshal.FreeHGlobal(*(IntPtr*)(p + 8));
                *(IntPtr*)(p + 8) = IntPtr.Zero;
                Marshal.FreeHGlobal(*(IntPtr*)(p + 16));
                *(IntPtr*)(p + 16) = IntPtr.Zero;
                Marshal.FreeHGlobal(*(IntPtr*)(p + 24));
                *(IntPtr*)(p + 24) = IntPtr.Zero;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
