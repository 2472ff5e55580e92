namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Conversion between CIwPDFAConversionSettings and the unmanaged IW_PDFA_CONVERSION_SETTINGS (12 bytes: Version at 0, ColorSpace at 4, Option at 8).
    /// </summary>
    public partial class CIwPDFAConversionSettings
    {
        /// <summary>
        /// Copies the unmanaged IW_PDFA_CONVERSION_SETTINGS into this object.
        /// </summary>
        /// <param name="i_unmanaged">Unmanaged structure to copy.</param>
        public unsafe void FromUnmanaged(IW_PDFA_CONVERSION_SETTINGS* i_unmanaged)
        {
            try
            {
                byte* p = (byte*)i_unmanaged;
                this._Version = (IwPdfAVersion)(*(int*)(p + 0));
                this._ColorSpace = (IwPDFAConversionColorSpace)(*(int*)(p + 4));
                this._Option = (IwPDFAConversionOption)(*(int*)(p + 8));
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_PDFA_CONVERSION_SETTINGS.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_PDFA_CONVERSION_SETTINGS* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 12; index++)
                {
                    p[index] = 0;
                }
                *(int*)(p + 0) = (int)this._Version;
                *(int*)(p + 4) = (int)this._ColorSpace;
                *(int*)(p + 8) = (int)this._Option;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }
    }
}
