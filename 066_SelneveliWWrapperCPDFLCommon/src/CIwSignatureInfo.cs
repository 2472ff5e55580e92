namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// What a digital signature records besides the signature itself: signer name, reason, location and
    /// contact information.
    /// </summary>
    /// <remarks>
    /// Native layout IW_SIGNATURE_INFO (56 bytes): name, reason, location and contact info (wchar_t*) at 0, 8,
    /// 16 and 24, appearance flags at 32, hash algorithm at 36, logo image path (wchar_t*) at 40 and the signing
    /// certificate's context (PCCERT_CONTEXT) at 48.
    /// </remarks>
    public class CIwSignatureInfo
    {
        /// <summary>Signer name.</summary>
        public string Name { get; set; }

        /// <summary>Reason for signing.</summary>
        public string Reason { get; set; }

        /// <summary>Location of signing.</summary>
        public string Location { get; set; }

        /// <summary>Contact information of the signer.</summary>
        public string ContactInfo { get; set; }

        /// <summary>What the signature's appearance shows.</summary>
        public IwAppearanceFlag AppearanceFlag { get; set; }

        /// <summary>Path of the logo image shown in the appearance.</summary>
        public string Logo { get; set; }

        /// <summary>Hash algorithm of the signature.</summary>
        public IwHashAlgorithmType HashAlgorithmType { get; set; }

        /// <summary>Context handle of the signing certificate (X509Certificate.Handle).</summary>
        public IntPtr PvCertContext { get; set; }

        /// <summary>
        /// Writes this object into an unmanaged IW_SIGNATURE_INFO; the strings are allocated with
        /// AllocHGlobal and freed by ReleaseUnmanaged.
        /// </summary>
        /// <param name="o_unmanaged">Unmanaged structure to fill.</param>
        public unsafe void ToUnmanaged(IW_SIGNATURE_INFO* o_unmanaged)
        {
            try
            {
                byte* p = (byte*)o_unmanaged;
                for (int index = 0; index < 56; index++)
                {
                    p[index] = 0;
                }
                *(IntPtr*)(p + 0) = (this.Name == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this.Name);
                *(IntPtr*)(p + 8) = (this.Reason == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this.Reason);
                *(IntPtr*)(p + 16) = (this.Location == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this.Location);
                *(IntPtr*)(p + 24) = (this.ContactInfo == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this.ContactInfo);
                *(int*)(p + 32) = (int)this.AppearanceFlag;
                *(int*)(p + 36) = (int)this.HashAlgorithmType;
                *(IntPtr*)(p + 40) = (this.Logo == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(this.Logo);
                *(IntPtr*)(p + 48) = this.PvCertContext;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
        }

        /// <summary>
        /// Frees the strings ToUnmanaged allocated.
        /// </summary>
        /// <param name="io_unmanaged">Unmanaged structure filled by ToUnmanaged.</param>
        public static unsafe void ReleaseUnmanaged(IW_SIGNATURE_INFO* io_unmanaged)
        {
            byte* p = (byte*)io_unmanaged;
            foreach (int offset in new int[] { 0, 8, 16, 24, 40 })
            {
                Marshal.FreeHGlobal(*(IntPtr*)(p + offset));
                *(IntPtr*)(p + offset) = IntPtr.Zero;
            }
        }
    }
}
