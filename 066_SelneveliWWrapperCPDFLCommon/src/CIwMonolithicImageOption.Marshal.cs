namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwMonolithicImageOption and the unmanaged IW_MONOLITHIC_IMAGE_OPTION (20 bytes: startPage at 0, endPage at 4, innerTolerantGap at 8, outerTolerantGap at 12, clipCheck at 16, annotsCheck at 17, exceptImageCheck at 18).
    /// </summary>
    public partial class CIwMonolithicImageOption
    {
        /// <summary>
        /// Copies the unmanaged IW_MONOLITHIC_IMAGE_OPTION into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_MONOLITHIC_IMAGE_OPTION* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                this._startPage = (int)(*(int*)(p + 0));
                this._endPage = (int)(*(int*)(p + 4));
                this._innerTolerantGap = (int)(*(int*)(p + 8));
                this._outerTolerantGap = (int)(*(int*)(p + 12));
                this._clipCheck = *(p + 16) != 0;
                this._annotsCheck = *(p + 17) != 0;
                this._exceptImageCheck = *(p + 18) != 0;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_MONOLITHIC_IMAGE_OPTION.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_MONOLITHIC_IMAGE_OPTION* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 20; index++)
                {
                    p[index] = 0;
                }
                *(int*)(p + 0) = (int)this._startPage;
                *(int*)(p + 4) = (int)this._endPage;
                *(int*)(p + 8) = (int)this._innerTolerantGap;
                *(int*)(p + 12) = (int)this._outerTolerantGap;
                *(p + 16) = (byte)(this._clipCheck ? 1 : 0);
                *(p + 17) = (byte)(this._annotsCheck ? 1 : 0);
                *(p + 18) = (byte)(this._exceptImageCheck ? 1 : 0);
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
