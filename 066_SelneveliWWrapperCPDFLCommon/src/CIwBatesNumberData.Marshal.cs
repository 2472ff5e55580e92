namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwBatesNumberData and the unmanaged IW_BATES_NUMBER_DATA (208 bytes: fontName at 0, fontSize at 8, color at 12, margin at 24, apperanceShrink at 40, pageRange at 44, header at 56, footer at 104).
    /// </summary>
    public partial class CIwBatesNumberData
    {
        /// <summary>
        /// Copies the unmanaged IW_BATES_NUMBER_DATA into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_BATES_NUMBER_DATA* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                this._fontName = Marshal.PtrToStringUni(*(IntPtr*)(p + 0));
                this._fontSize = *(int*)(p + 8);
                this._color = new CIwRGB((IW_RGB*)(p + 12));
                this._margin = new CIwDALVINIAFixedRect((IW_DALVINIA_FIXED_RECT*)(p + 24));
                this._apperanceShrink = *(int*)(p + 40) != 0;
                this._pageRange = new CIwPageRange((IW_PAGE_RANGE*)(p + 44));
                this._header = new CIwBatesNumberPosition((IW_BATES_NUMBER_POSITION*)(p + 56));
                this._footer = new CIwBatesNumberPosition((IW_BATES_NUMBER_POSITION*)(p + 104));
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_BATES_NUMBER_DATA. Strings and nested blocks are allocated with AllocHGlobal; ReleaseUnmanaged frees them.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_BATES_NUMBER_DATA* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 208; index++)
                {
                    p[index] = 0;
                }
                *(IntPtr*)(p + 0) = (this._fontName == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this._fontName);
                *(int*)(p + 8) = this._fontSize;
                if (this._color != null)
                {
                    this._color.ToUnmanaged((IW_RGB*)(p + 12));
                }
                if (this._margin != null)
                {
                    this._margin.ToUnmanaged((IW_DALVINIA_FIXED_RECT*)(p + 24));
                }
                *(int*)(p + 40) = this._apperanceShrink ? 1 : 0;
                if (this._pageRange != null)
                {
                    this._pageRange.ToUnmanaged((IW_PAGE_RANGE*)(p + 44));
                }
                if (this._header != null)
                {
                    this._header.ToUnmanaged((IW_BATES_NUMBER_POSITION*)(p + 56));
                }
                if (this._footer != null)
                {
                    this._footer.ToUnmanaged((IW_BATES_NUMBER_POSITION*)(p + 104));
                }
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Frees what ToUnmanaged allocated inside an unmanaged IW_BATES_NUMBER_DATA.
        /// </summary>
        /// <param name="io_unmanaged">Unmanaged structure filled by ToUnmanaged.</param>
        public static unsafe void ReleaseUnmanaged(IW_BATES_NUMBER_DATA* io_unmanaged)
        {
            try
            {
                byte* p = (byte*)io_unmanaged;
                Marshal.FreeHGlobal(*(IntPtr*)(p + 0));
                *(IntPtr*)(p + 0) = IntPtr.Zero;
                CIwBatesNumberPosition.ReleaseUnmanaged((IW_BATES_NUMBER_POSITION*)(p + 56));
                CIwBatesNumberPosition.ReleaseUnmanaged((IW_BATES_NUMBER_POSITION*)(p + 104));
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
