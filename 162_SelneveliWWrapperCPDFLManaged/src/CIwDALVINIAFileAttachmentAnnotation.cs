/*
 * Wraps a file attachment annotation pointer by storing it, cast to the base annotation pointer
 * type, in the slot inherited from CIwDALVINIAAnnotation. Detach casts it back; this class does no
 * logging.
 */
using System;
namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    /// <summary>
    /// Keeps its pointer in the inherited m_poDALVINIAAnnotation slot, cast to the base annotation
    /// type.
    /// </summary>
    public class CIwDALVINIAFileAttachmentAnnotation : CIwDALVINIAAnnotation
    {
        public unsafe CIwDALVINIAFileAttachmentAnnotation(DALVINIA.ICNPLFileAttachmentAnnotation* _poDALVINIAFileAttachmentAnnotation)
        {
            Attach(_poDALVINIAFileAttachmentAnnotation);
        }

        #region Public methods

        public override string ToString()
        {
            return typeof(CIwDALVINIAFileAttachmentAnnotation).FullName;
        }

        /// <summary>
        /// Rejects a null pointer with ArgumentNullException and an occupied slot with
        /// InvalidOperationException, so a wrapper never holds two pointers.
        /// </summary>
        public unsafe void Attach(DALVINIA.ICNPLFileAttachmentAnnotation* _poDALVINIAFileAttachmentAnnotation)
        {
            ArgumentNullException ex = null;
            InvalidOperationException ex2 = null;
            if (_poDALVINIAFileAttachmentAnnotation != null)
            {
                if (m_poDALVINIAAnnotation == null)
                {
                    m_poDALVINIAAnnotation = (DALVINIA.ICNPLAnnotation*)_poDALVINIAFileAttachmentAnnotation;
                }
                else
                {
                    ex2 = new InvalidOperationException();
                    throw ex2;
                }
            }
            else
            {
                ex = new ArgumentNullException("_poDALVINIAFileAttachmentAnnotation");
                throw ex;
            }
        }

        /// <summary>
        /// Throws InvalidOperationException on an empty slot. Otherwise it empties the slot and
        /// returns the stored pointer reinterpreted as a file attachment annotation, which assumes
        /// that is the type that was stored.
        /// </summary>
        public unsafe DALVINIA.ICNPLFileAttachmentAnnotation* Detach()
        {
            var result = (DALVINIA.ICNPLFileAttachmentAnnotation*)0;
            InvalidOperationException ex = null;
            if (m_poDALVINIAAnnotation != null)
            {
                result = (DALVINIA.ICNPLFileAttachmentAnnotation*)m_poDALVINIAAnnotation;
                m_poDALVINIAAnnotation = null;
            }
            else
            {
                ex = new InvalidOperationException();
                throw ex;
            }
            return result;
        }

        #endregion
    }
}
