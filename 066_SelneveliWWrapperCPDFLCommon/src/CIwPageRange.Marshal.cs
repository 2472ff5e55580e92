namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwPageRange and the unmanaged IW_PAGE_RANGE (12 bytes: startPage at 0, endPage at 4, pageSpec at 8).
    /// </summary>
    public partial class CIwPageRange
    {
        /// <summary>
        /// Copies the unmanaged IW_PAGE_RANGE into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_PAGE_RANGE* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                this._startPage = (int)(*(int*)(p + 0));
                this._endPage = (int)(*(int*)(p + 4));
                this._pageSpec = (IwPrintPageSpec)(*(int*)(p + 8));
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_PAGE_RANGE.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_PAGE_RANGE* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 12; index++)
                {
                    p[index] = 0;
                }
                *(int*)(p + 0) = (int)this._startPage;
                *(int*)(p + 4) = (int)this._endPage;
                *(int*)(p + 8) = (int)this._pageSpec;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
