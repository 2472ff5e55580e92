/*
 * Keeps a single ICNPLGoToRAction pointer in the general action field inherited from
 * CIwDALVINIAAction, moving it in through Attach and out through Detach, both internal. Attach
 * fills only an empty slot with a non-null pointer. Detach hands back the pointer cast to its
 * specific type and leaves the slot empty. Built without a pointer, the wrapper stays empty until
 * Attach is called.
 */
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Common.Library.Log;
using System;
namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    /// <summary>
    /// Wraps one native ICNPLGoToRAction pointer. It is kept in the inherited m_poDALVINIAAction field
    /// as a general ICNPLAction pointer.
    /// </summary>
    public unsafe class CIwDALVINIAGoToRAction : CIwDALVINIAAction
    {
        /// <summary>
        /// Obtained by name when the type initializes, and all instances log through it.
        /// </summary>
        internal static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");
        // Constructor assuming that the input pointer is suitable
        internal CIwDALVINIAGoToRAction(DALVINIA.ICNPLGoToRAction* _poDALVINIAGoToRAction)
        {
            const string FUNC = "CIwDALVINIAGoToRAction.CIwDALVINIAGoToRAction";
            // Any refusal from Attach propagates out of the constructor, with the end still logged
            // by the finally block.
            try
            {
                s_logger.LogFunctionStart(FUNC, null
                , null);

                this.Attach(_poDALVINIAGoToRAction);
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
        // Constructor doesn't assuming that the input pointer is suitable
        internal CIwDALVINIAGoToRAction()
        {
            // Builds an empty wrapper, and Detach throws on it until Attach fills it.
            const string FUNC = "CIwDALVINIAGoToRAction.CIwDALVINIAGoToRAction";
            s_logger.LogFunctionStart(FUNC, null
            , null);
            s_logger.LogFunctionEnd(FUNC, null
            , null);
        }
        /* methods */
        internal void Attach(DALVINIA.ICNPLGoToRAction* _poDALVINIAGoToRAction)
        {
            const string FUNC = "CIwDALVINIAGoToRAction.Attach";
            try
            {
                s_logger.LogFunctionStart(FUNC, null
                , null);
                // Null is refused with ArgumentNullException, so the slot never receives null from
                // here.
                if (_poDALVINIAGoToRAction != null)
                {
                    // A filled slot makes Attach throw InvalidOperationException rather than
                    // overwrite the held pointer.
                    if (this.m_poDALVINIAAction == null)
                    {
                        // Reinterpreting cast with no type check. Detach relies on it by casting
                        // the general pointer back.
                        this.m_poDALVINIAAction = (DALVINIA.ICNPLAction*)_poDALVINIAGoToRAction;
                    }
                    else
                    {
                        throw new System.InvalidOperationException();
                    }
                }
                else
                {
                    throw new System.ArgumentNullException("_poDALVINIAGoToRAction");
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
        internal DALVINIA.ICNPLGoToRAction* Detach()
        {
            const string FUNC = "CIwDALVINIAGoToRAction.Detach";
            // Given a value only in the branch that does not throw, so the return is reached with
            // it set.
            DALVINIA.ICNPLGoToRAction* ret;
            try
            {
                s_logger.LogFunctionStart(FUNC, null
                , null);
                if (this.m_poDALVINIAAction != null)
                {
                    ret = (DALVINIA.ICNPLGoToRAction*)this.m_poDALVINIAAction;
                    // The wrapper forgets the pointer here, so the caller holds it and a new
                    // Attach is allowed.
                    this.m_poDALVINIAAction = null;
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
        /// Gives the type's full name, "Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAGoToRAction", and
        /// nothing about the held pointer.
        /// </summary>
        public override string ToString()
        {
            return typeof(CIwDALVINIAGoToRAction).FullName;
        }
        /* private methods */
        private void verifyAccessUnmanagedInstance()
        {
            try
            {
                // Fails with InvalidOperationException whenever no pointer is held.
                if (this.m_poDALVINIAAction == null)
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
        /// Throws in every case. The ushort is cast to IwErrorCode, which succeeds even without a
        /// matching named member, and the uint is passed with it into the exception.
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
