namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwPrintAreaInfo and the unmanaged IW_PRINT_AREA_INFO (52 bytes: pageRange at 0, x at 12, y at 16, zoom at 20, rotateAngle at 24, clipLeft at 28, clipTop at 32, clipRight at 36, clipBottom at 40, pageWidth at 44, pageHeight at 48).
    /// </summary>
    public partial class CIwPrintAreaInfo
    {
        /// <summary>
        /// Copies the unmanaged IW_PRINT_AREA_INFO into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_PRINT_AREA_INFO* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                this._pageRange = new CIwPageRange((IW_PAGE_RANGE*)(p + 0));
                this._x = *(int*)(p + 12);
                this._y = *(int*)(p + 16);
                this._zoom = *(int*)(p + 20);
                this._rotateAngle = (int)(*(int*)(p + 24));
                this._clipLeft = *(int*)(p + 28);
                this._clipTop = *(int*)(p + 32);
                this._clipRight = *(int*)(p + 36);
                this._clipBottom = *(int*)(p + 40);
                this._pageWidth = *(int*)(p + 44);
                this._pageHeight = *(int*)(p + 48);
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_PRINT_AREA_INFO.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_PRINT_AREA_INFO* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 52; index++)
                {
                    p[index] = 0;
                }
                if (this._pageRange != null)
                {
                    this._pageRange.ToUnmanaged((IW_PAGE_RANGE*)(p + 0));
                }
                *(int*)(p + 12) = this._x;
                *(int*)(p + 16) = this._y;
                *(int*)(p + 20) = this._zoom;
                *(int*)(p + 24) = (int)this._rotateAngle;
                *(int*)(p + 28) = this._clipLeft;
                *(int*)(p + 32) = this._clipTop;
                *(int*)(p + 36) = this._clipRight;
                *(int*)(p + 40) = this._clipBottom;
                *(int*)(p + 44) = this._pageWidth;
                *(int*)(p + 48) = this._pageHeight;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
