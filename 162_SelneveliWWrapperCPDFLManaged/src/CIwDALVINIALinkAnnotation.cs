/*
 * Wraps a link annotation pointer, stored cast to the base annotation type in the slot inherited
 * from CIwDALVINIAAnnotation. Attach and Detach move it in and out; the class exposes nothing
 * else.
 */
using System;
namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    /// <summary>
    /// Stores its pointer in the inherited m_poDALVINIAAnnotation slot. No logging is done in this
    /// class.
    /// </summary>
    public class CIwDALVINIALinkAnnotation : CIwDALVINIAAnnotation
    {
        public unsafe CIwDALVINIALinkAnnotation(DALVINIA.ICNPLLinkAnnotation* _poDALVINIALinkAnnotation)
        {
            Attach(_poDALVINIALinkAnnotation);
        }

        /// <summary>
        /// Attaches nothing, leaving the slot empty for a later Attach.
        /// </summary>
        public CIwDALVINIALinkAnnotation()
        {
        }

        #region Public methods

        public override string ToString()
        {
            return typeof(CIwDALVINIALinkAnnotation).FullName;
        }

        /// <summary>
        /// A null pointer throws ArgumentNullException. A slot that is already filled throws
        /// InvalidOperationException instead of being replaced.
        /// </summary>
        public unsafe void Attach(DALVINIA.ICNPLLinkAnnotation* _poDALVINIALinkAnnotation)
        {
            ArgumentNullException ex = null;
            InvalidOperationException ex2 = null;
            if (_poDALVINIALinkAnnotation != null)
            {
                if (m_poDALVINIAAnnotation == null)
                {
                    m_poDALVINIAAnnotation = (DALVINIA.ICNPLAnnotation*)_poDALVINIALinkAnnotation;
                }
                else
                {
                    ex2 = new InvalidOperationException();
                    throw ex2;
                }
            }
            else
            {
                ex = new ArgumentNullException("_poDALVINIALinkAnnotation");
                throw ex;
            }
        }

        /// <summary>
        /// Throws InvalidOperationException on an empty slot. Otherwise it empties the slot and
        /// returns the pointer cast back to the link type.
        /// </summary>
        public unsafe DALVINIA.ICNPLLinkAnnotation* Detach()
        {
            var result = (DALVINIA.ICNPLLinkAnnotation*)0;
            InvalidOperationException ex = null;
            if (m_poDALVINIAAnnotation != null)
            {
                result = (DALVINIA.ICNPLLinkAnnotation*)m_poDALVINIAAnnotation;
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
