/*
 * Holds a native text annotation pointer in the inherited m_poDALVINIAAnnotation field. It follows
 * the same attach-once and detach rules as the other annotation wrappers, but without logging or
 * try blocks. The only constructor takes a pointer and attaches it, so every instance that
 * constructs successfully starts attached.
 */
using System;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    public class CIwDALVINIATextAnnotation : CIwDALVINIAAnnotation
    {
        public unsafe CIwDALVINIATextAnnotation(DALVINIA.ICNPLTextAnnotation* _poDALVINIATextAnnotation)
        {
            Attach(_poDALVINIATextAnnotation);
        }

        public override String ToString()
        {
            Type l_type = null;

            l_type = typeof(CIwDALVINIATextAnnotation);

            String l_str = l_type.FullName;

            return l_str;
        }

        /// <summary>
        /// A null argument throws ArgumentNullException; an already-held pointer throws
        /// InvalidOperationException instead of being replaced.
        /// </summary>
        public unsafe void Attach(DALVINIA.ICNPLTextAnnotation* _poDALVINIATextAnnotation)
        {
            if (_poDALVINIATextAnnotation != null)
            {
                if (null == m_poDALVINIAAnnotation)
                {
                    m_poDALVINIAAnnotation = (DALVINIA.ICNPLAnnotation*)_poDALVINIATextAnnotation;
                }
                else
                {
                    InvalidOperationException l_ex = new InvalidOperationException();

                    throw l_ex;
                }
            }
            else
            {
                ArgumentNullException l_ex = new ArgumentNullException("_poDALVINIATextAnnotation");

                throw l_ex;
            }
        }

        /// <summary>
        /// Returns the pointer cast to the text type and clears the field; with nothing held it
        /// throws InvalidOperationException.
        /// </summary>
        public unsafe DALVINIA.ICNPLTextAnnotation* Detach()
        {
            DALVINIA.ICNPLTextAnnotation* l_poDALVINIATextAnnotation = null;

            if (null != m_poDALVINIAAnnotation)
            {
                l_poDALVINIATextAnnotation = (DALVINIA.ICNPLTextAnnotation*)m_poDALVINIAAnnotation;
                m_poDALVINIAAnnotation = null;
            }
            else
            {
                InvalidOperationException l_ex = new InvalidOperationException();

                throw l_ex;
            }

            return (l_poDALVINIATextAnnotation);
        }

    }
}
