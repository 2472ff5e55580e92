/*
 * Wraps a native structure element pointer, kept in the base class field
 * m_poDALVINIAStrReferenceBase, and creates child structure elements through it. CreateElement
 * first checks that the field is set, then calls the native CreateElement. Any nonzero code
 * becomes an exception through throwDalviniaError; otherwise the returned pointer is wrapped in a
 * new CIwDALVINIAStrElement. The two-argument overload forwards with a null title. Attach here
 * writes the same base field as the base Attach, so either overload fills the one slot.
 */
using Selnevel.iW.Common.Library.Log;
using System;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    public partial class CIwDALVINIAStrElement : CIwDALVINIAStrReferenceBase
    {
        /// <summary>
        /// Logs the raw pointer as an IntPtr and routes it through Attach, so a null pointer ends
        /// construction with ArgumentNullException.
        /// </summary>
        public unsafe CIwDALVINIAStrElement(DALVINIA.ICNPLStrElement* _poDALVINIAStrElement)
        {
            String l_strMethodName = null;

            try
            {
                l_strMethodName = "CIwDALVINIAStrElement.CIwDALVINIAStrElement";
                s_logger.LogFunctionStart(l_strMethodName, "Argument1 = {0}", new IntPtr(_poDALVINIAStrElement));

                Attach(_poDALVINIAStrElement);
            }
            catch (ArgumentNullException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                s_logger.LogFunctionEnd(l_strMethodName);
            }
        }

        /// <summary>
        /// Attaches nothing; CreateElement throws InvalidOperationException until Attach supplies a
        /// pointer.
        /// </summary>
        public CIwDALVINIAStrElement()
        {
            String l_strMethodName = null;

            l_strMethodName = "CIwDALVINIAStrElement.CIwDALVINIAStrElement";
            s_logger.LogFunctionStart(l_strMethodName);

            s_logger.LogFunctionEnd(l_strMethodName);
        }

        /// <summary>
        /// Throws ArgumentNullException for null. Throws InvalidOperationException when the shared
        /// field already holds a pointer, whether it was set by this overload or any other Attach.
        /// </summary>
        public unsafe void Attach(DALVINIA.ICNPLStrElement* _poDALVINIAStrElement)
        {
            String l_strMethodName = null;

            try
            {
                l_strMethodName = "CIwDALVINIAStrElement.Attach";
                s_logger.LogFunctionStart(l_strMethodName, "Argument1 = {0}", new IntPtr(_poDALVINIAStrElement));

                if (_poDALVINIAStrElement == null)
                {
                    throw new ArgumentNullException("_poDALVINIAStrElement");
                }
                else
                {
                    if (null != m_poDALVINIAStrReferenceBase)
                    {
                        throw new InvalidOperationException();
                    }
                    else
                    {
                        m_poDALVINIAStrReferenceBase = (DALVINIA.ICNPLStrReferenceBase*)_poDALVINIAStrElement;
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(l_strMethodName);
            }
        }

        public CIwDALVINIAStrElement CreateElement(string i_elementName, int i_Index)
        {
            return CreateElement(i_elementName, i_Index, null);
        }

        /// <summary>
        /// Returns the stored pointer as is, without the access check; it is null before Attach and
        /// after Detach.
        /// </summary>
        public unsafe DALVINIA.ICNPLStrReferenceBase* p_m_dalviniaStrReferenceBase
        {
            get
            {
                DALVINIA.ICNPLStrReferenceBase* l_dalviniaStrReferenceBase = m_poDALVINIAStrReferenceBase;

                return (l_dalviniaStrReferenceBase);
            }

        }


        /// <summary>
        /// Hides the base class logger with this class's own "PDM" logger, used by the methods in
        /// this class.
        /// </summary>
        private protected static new CIwLogger s_logger = CIwLogManager.GetLogger("PDM");
        #region Structure

        /// <summary>
        /// Makes a structure element of a type as a kid of this element.
        /// </summary>
        /// <param name="i_elementName">The structure type (e.g. P, Figure).</param>
        /// <param name="i_Index">Its place among the kids; -1 for the last.</param>
        /// <param name="i_title">Its title; null for none.</param>
        /// <returns>The element.</returns>
        public unsafe CIwDALVINIAStrElement CreateElement(string i_elementName, int i_Index, string i_title)
        {
            const string mname = "CIwDALVINIAStrElement.CreateElement";
            CIwDALVINIAStrElement result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IntPtr element;
                uint detailedErrorCode;
                // Native code writes the new element's pointer into element as an IntPtr, which is
                // cast back to the element pointer type below.
                ushort errorCode = ((DALVINIA.ICNPLStrElement*)m_poDALVINIAStrReferenceBase)->CreateElement(i_elementName, i_Index, i_title, out element, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // Wrapping goes through the pointer constructor, so a zero element pointer
                // returned with a 0 code surfaces as ArgumentNullException. A nonzero code never
                // reaches this line, since throwDalviniaError always throws.
                result = new CIwDALVINIAStrElement((DALVINIA.ICNPLStrElement*)element);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        #endregion Structure

    }
}
