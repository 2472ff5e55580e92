namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwPDFXConversionSettings and the unmanaged IW_PDFX_CONVERSION_SETTINGS (8 bytes: Standard at 0, Option at 4).
    /// </summary>
    public partial class CIwPDFXConversionSettings
    {
        /// <summary>
        /// Copies the unmanaged IW_PDFX_CONVERSION_SETTINGS into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_PDFX_CONVERSION_SETTINGS* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                this._Standard = (IwPDFXConversionStandard)(*(int*)(p + 0));
                this._Option = (IwPDFXConversionOption)(*(int*)(p + 4));
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_PDFX_CONVERSION_SETTINGS.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_PDFX_CONVERSION_SETTINGS* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 8; index++)
                {
                    p[index] = 0;
                }
                *(int*)(p + 0) = (int)this._Standard;
                *(int*)(p + 4) = (int)this._Option;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
