/*
 * Wraps a raw pointer to an unmanaged structure tree root and creates structure elements under it,
 * each returned in a new CIwDALVINIAStrElement. The pointer sits in one field that Attach fills
 * once and Detach empties and returns without freeing. The field and logger are private protected,
 * so derived classes in the same assembly share them. CreateElement checks that a pointer is
 * attached and calls the unmanaged method. It turns a nonzero status into a CIwAPIException before
 * wrapping the returned element pointer.
 */
using System;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    /// <summary>
    /// Encapsulates ICNPLStructTreeRoot
    /// </summary>
    ///
    public partial class CIwDALVINIAStructTreeRoot
    {
        #region Member variables

        /// <summary>
        /// Class-wide logger
        /// </summary>
        ///
        private protected static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        /// <summary>
        /// ICNPLStructTreeRoot pointer
        /// </summary>
        ///
        private protected unsafe DALVINIA.ICNPLStructTreeRoot* m_poDALVINIAStructTreeRoot;

        #endregion

        #region Constructors and Finalizers

        /// <summary>
        /// Attaches the pointer during construction, so a null argument throws the
        /// ArgumentNullException from Attach. The catch blocks rethrow unchanged after the end has
        /// been logged.
        /// </summary>
        public unsafe CIwDALVINIAStructTreeRoot(DALVINIA.ICNPLStructTreeRoot* _poDALVINIAStructTreeRoot)
        {
            string methodName = null;

            methodName = "CIwDALVINIAStructTreeRoot.CIwDALVINIAStructTreeRoot";
            try
            {
                object[] array = new object[1];
                IntPtr value = (IntPtr)_poDALVINIAStructTreeRoot;
                array[0] = value;
                s_logger.LogFunctionStart(methodName, "Argument1 = {0}", array);
                Attach(_poDALVINIAStructTreeRoot);
            }
            catch (ArgumentNullException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(methodName, null, null);
            }
        }

        /// <summary>
        /// Starts with no pointer, so CreateElement and Detach throw InvalidOperationException
        /// until Attach is called.
        /// </summary>
        public unsafe CIwDALVINIAStructTreeRoot()
        {
            m_poDALVINIAStructTreeRoot = null;

            string methodName = null;

            methodName = "CIwDALVINIAStructTreeRoot.CIwDALVINIAStructTreeRoot";
            s_logger.LogFunctionStart(methodName, null, null);
            s_logger.LogFunctionEnd(methodName, null, null);
        }

        #endregion

        #region Public methods

        public unsafe void Attach(DALVINIA.ICNPLStructTreeRoot* _poDALVINIAStructTreeRoot)
        {
            string methodName = null;

            methodName = "CIwDALVINIAStructTreeRoot.Attach";
            try
            {
                object[] array = new object[1];
                IntPtr value = (IntPtr)_poDALVINIAStructTreeRoot;
                array[0] = value;
                s_logger.LogFunctionStart(methodName, "Argument1 = {0}", array);
                if (_poDALVINIAStructTreeRoot == null)
                {
                    throw new ArgumentNullException("_poDALVINIAStructTreeRoot");
                }
                // One pointer at a time: attaching over an existing pointer throws
                // InvalidOperationException, so Detach must run first.
                if (m_poDALVINIAStructTreeRoot != null)
                {
                    throw new InvalidOperationException();
                }
                m_poDALVINIAStructTreeRoot = _poDALVINIAStructTreeRoot;
            }
            finally
            {
                s_logger.LogFunctionEnd(methodName, null, null);
            }
        }

        public unsafe DALVINIA.ICNPLStructTreeRoot* Detach()
        {
            // Starts as zero, so a failed Detach logs zero as its return.
            var result = (DALVINIA.ICNPLStructTreeRoot*)0;
            string methodName = null;

            methodName = "CIwDALVINIAStructTreeRoot.Detach";
            object[] array;
            try
            {
                s_logger.LogFunctionStart(methodName, null, null);
                // Detaching an empty wrapper throws InvalidOperationException instead of returning
                // zero.
                verifyAccessUnmanagedInstance();
                result = m_poDALVINIAStructTreeRoot;
                m_poDALVINIAStructTreeRoot = null;
            }
            finally
            {
                array = new object[1];
                array[0] = (IntPtr)result;
                s_logger.LogFunctionEnd(methodName, "Return = {0}", array);
            }
            return result;
        }

        public CIwDALVINIAStrElement CreateElement(string i_elementName, int i_Index)
        {
            // Shorthand for the three-argument overload with a null title.
            return CreateElement(i_elementName, i_Index, null);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// DALVINIAStructTreeRoot pointer
        ///
        /// </summary>
        ///
        public unsafe DALVINIA.ICNPLStructTreeRoot* p_m_dalviniaStructTreeRoot
        {
            get
            {
                // Returns the raw field without the attachment check, so it is null whenever
                // nothing is attached.
                return m_poDALVINIAStructTreeRoot;
            }
        }

        #endregion

        #region Private and protected methods

        /// <summary>
        /// Protected method that validates instance exists.
        /// </summary>
        ///

        protected unsafe void verifyAccessUnmanagedInstance()
        {
            try
            {
                // Every method that dereferences the field calls this first, turning a detached
                // wrapper into an InvalidOperationException.
                if (m_poDALVINIAStructTreeRoot == null)
                {
                    throw new InvalidOperationException();
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Converts CNPLlib error codes into CPDFLlib exceptions and throws...
        /// </summary>
        ///
        protected static void throwDalviniaError(ushort i_errorCode, uint? i_detailedErrorCode)
        {
            CIwAPIException ex = null;
            try
            {
                // Always throws a CIwAPIException built from the status cast to IwErrorCode, with
                // no range check.
                var iwErrorCode = (IwErrorCode)i_errorCode;
                ex = new CIwAPIException(iwErrorCode);
                throw ex;
            }
            finally
            {
            }
        }

        #endregion
        #region Structure

        /// <summary>
        /// Makes a structure element of a type as a kid of the root.
        /// </summary>
        /// <param name="i_elementName">The structure type (e.g. P, Figure).</param>
        /// <param name="i_Index">Its place among the kids; -1 for the last.</param>
        /// <param name="i_title">Its title; null for none.</param>
        /// <returns>The element.</returns>
        public unsafe CIwDALVINIAStrElement CreateElement(string i_elementName, int i_Index, string i_title)
        {
            const string mname = "CIwDALVINIAStructTreeRoot.CreateElement";
            CIwDALVINIAStrElement result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IntPtr element;
                uint detailedErrorCode;
                // Name, index and title pass through unchanged, and the new element's pointer
                // comes back as an IntPtr.
                ushort errorCode = m_poDALVINIAStructTreeRoot->CreateElement(i_elementName, i_Index, i_title, out element, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // Reached only after a zero status. Each call wraps its element in a new wrapper,
                // so two calls never share one.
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
