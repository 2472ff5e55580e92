/*
 * Holds one native attached-file-shelf pointer in a private field, filled by Attach and emptied by
 * Detach, which returns it to the caller. Unlike the action wrappers, this class has no base
 * class, and its constructors, Attach and Detach are public, so any caller can hand in or take out
 * a raw pointer. The pointer constructor fills the slot through Attach, and the parameterless one
 * leaves it empty.
 */
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Common.Library.Log;
using System;
namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    public unsafe class CIwDALVINIAAttachedFileShelf
    {
        /// <summary>
        /// One logger per class, fetched by name at type initialization.
        /// </summary>
        internal static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");
        /// <summary>
        /// Null means nothing is attached. Attach and Detach switch it between null and a non-null
        /// pointer, never from one pointer straight to another.
        /// </summary>
        private DALVINIA.ICNPLAttachedFileShelf* m_poDALVINIAAttachedFileShelf;
        /// <summary>
        /// Both constructors leave this null, and no other member here assigns it.
        /// </summary>
        private CIwDALVINIAPdfPackageInfo m_PdfPackageInfo;
        public CIwDALVINIAAttachedFileShelf(DALVINIA.ICNPLAttachedFileShelf* i_poDALVINIAAttachedFileShelf)
        {
            const string FUNC = "CIwDALVINIAAttachedFileShelf.CIwDALVINIAAttachedFileShelf";
            // A null argument makes Attach throw ArgumentNullException, which passes out of the
            // constructor after the end is logged.
            try
            {
                s_logger.LogFunctionStart(FUNC, null
                , null);
                // Constructor assume that the input pointer is suitable
                // to set value to property m_poDALVINIAAttachedFileShelf
                this.Attach(i_poDALVINIAAttachedFileShelf);
            }
            catch (ArgumentNullException _exc)
            {
                throw _exc;
            }
            catch (Exception _exc)
            {
                throw _exc;
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNC, null
                , null);
            }
        }
        /// <summary>
        /// Builds an empty wrapper, and Detach throws InvalidOperationException on it until Attach
        /// has stored a pointer.
        /// </summary>
        public CIwDALVINIAAttachedFileShelf()
        {
            this.m_PdfPackageInfo = null;
            const string FUNC = "CIwDALVINIAAttachedFileShelf.CIwDALVINIAAttachedFileShelf";
            s_logger.LogFunctionStart(FUNC, null
            , null);
            // Constructor doesn't assume that the input pointer is suitable
            s_logger.LogFunctionEnd(FUNC, null
            , null);
        }
        /* methods */
        public void Attach(DALVINIA.ICNPLAttachedFileShelf* i_poDALVINIAAttachedFileShelf)
        {
            const string FUNC = "CIwDALVINIAAttachedFileShelf.Attach";
            try
            {
                s_logger.LogFunctionStart(FUNC, null
                , null);
                if (i_poDALVINIAAttachedFileShelf != null)
                {
                    if (this.m_poDALVINIAAttachedFileShelf == null)
                    {
                        this.m_poDALVINIAAttachedFileShelf = i_poDALVINIAAttachedFileShelf;
                    }
                    else
                    {
                        // Refuses to replace a held pointer, so callers must Detach first.
                        throw new System.InvalidOperationException();
                    }
                }
                else
                {
                    // Null is never stored, so a non-null field always means a successful Attach
                    // happened.
                    throw new System.ArgumentNullException("i_poDALVINIAAttachedFileShelf");
                }
            }
            catch (Exception _exc)
            {
                throw _exc;
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNC, null
                , null);
            }
        }
        public DALVINIA.ICNPLAttachedFileShelf* Detach()
        {
            const string FUNC = "CIwDALVINIAAttachedFileShelf.Detach";
            // Assigned only when the field is non-null. The other branch throws, so the return is
            // reached only with a value.
            DALVINIA.ICNPLAttachedFileShelf* ret;
            try
            {
                s_logger.LogFunctionStart(FUNC, null
                , null);
                if (this.m_poDALVINIAAttachedFileShelf != null)
                {
                    ret = this.m_poDALVINIAAttachedFileShelf;
                    // After this the wrapper no longer refers to the shelf, and Attach accepts a
                    // new pointer.
                    this.m_poDALVINIAAttachedFileShelf = null;
                }
                else
                {
                    throw new System.InvalidOperationException();
                }
            }
            catch (Exception _exc)
            {
                throw _exc;
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNC, null
                , null);
            }
            return ret;
        }
        /// <summary>
        /// Gives the type's full name,
        /// "Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAAttachedFileShelf", and nothing about the held
        /// pointer.
        /// </summary>
        public override string ToString()
        {
            return typeof(CIwDALVINIAAttachedFileShelf).FullName;
        }
        /* private methods */
        private void verifyAccessUnmanagedInstance()
        {
            try
            {
                // Guard for code about to use the native pointer: an empty wrapper raises
                // InvalidOperationException.
                if (this.m_poDALVINIAAttachedFileShelf == null)
                {
                    throw new System.InvalidOperationException();
                }
            }
            catch (Exception _exc)
            {
                throw _exc;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Converts a native error pair into CIwAPIException and never returns. The
        /// ushort-to-IwErrorCode cast does not check that the enum names the value.
        /// </summary>
        private static void throwDalviniaError(ushort i_errorCode, uint i_detailedErrorCode)
        {
            try
            {
                IwErrorCode err = (IwErrorCode)i_errorCode;
                throw new CIwAPIException(err, i_detailedErrorCode);
            }
            catch (ArgumentNullException _exc)
            {
                throw _exc;
            }
            catch (Exception _exc)
            {
                throw _exc;
            }
            finally
            {
            }
        }
    }
}
