namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwDate and the unmanaged IW_DATE (32 bytes: Year at 0, Month at 2, Day at 4, Hour at 6, Minute at 8, Second at 10, GMTRelationship at 16, GMTOffsetHour at 24, GMTOffsetMinute at 26).
    /// </summary>
    public partial class CIwDate
    {
        /// <summary>
        /// Copies the unmanaged IW_DATE into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_DATE* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                this._Year = *(short*)(p + 0);
                this._Month = *(short*)(p + 2);
                this._Day = *(short*)(p + 4);
                this._Hour = *(short*)(p + 6);
                this._Minute = *(short*)(p + 8);
                this._Second = *(short*)(p + 10);
                this._GMTRelationship = Marshal.PtrToStringUni(*(IntPtr*)(p + 16));
                this._GMTOffsetHour = *(short*)(p + 24);
                this._GMTOffsetMinute = *(short*)(p + 26);
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_DATE. Strings and nested blocks are allocated with AllocHGlobal; ReleaseUnmanaged frees them.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_DATE* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 32; index++)
                {
                    p[index] = 0;
                }
                *(short*)(p + 0) = this._Year;
                *(short*)(p + 2) = this._Month;
                *(short*)(p + 4) = this._Day;
                *(short*)(p + 6) = this._Hour;
                *(short*)(p + 8) = this._Minute;
                *(short*)(p + 10) = this._Second;
                *(IntPtr*)(p + 16) = (this._GMTRelationship == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this._GMTRelationship);
                *(short*)(p + 24) = this._GMTOffsetHour;
                *(short*)(p + 26) = this._GMTOffsetMinute;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Frees what ToUnmanaged allocated inside an unmanaged IW_DATE.
        /// </summary>
        /// <param name="io_unmanaged">Unmanaged structure filled by ToUnmanaged.</param>
        public static unsafe void ReleaseUnmanaged(IW_DATE* io_unmanaged)
        {
            try
            {
                byte* p = (byte*)io_unmanaged;
                Marshal.FreeHGlobal(*(IntPtr*)(p + 16));
                *(IntPtr*)(p + 16) = IntPtr.Zero;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
