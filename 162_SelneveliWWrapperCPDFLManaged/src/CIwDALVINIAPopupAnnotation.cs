/*
 * Specializes the annotation wrapper for popup annotations. The popup pointer is cast to the base
 * annotation pointer and kept in the base class's field, and each popup method casts it back
 * before calling the engine. Because the stored pointer is the same one, every base annotation
 * method works on the popup too, and the base guard and error helper serve the popup methods.
 * Attach and Detach here take and return the popup pointer type; Detach hides the base Detach, so
 * which one runs depends on the static type of the variable used. GetParent goes back through the
 * base FromUnmanaged to wrap the parent in the class matching its annotation type.
 */
using System;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    #region Class CIwDALVINIAPopupAnnotation
    /// <summary>
    /// Class CIwDALVINIAPopupAnnotation
    /// </summary>
    public class CIwDALVINIAPopupAnnotation : CIwDALVINIAAnnotation
    {
        #region Member

        /// <summary>
        /// Logger instance
        /// </summary>
        internal static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        #endregion Member

        #region Constructor/Destructor

        /// <summary>
        /// Constructor with parameter
        /// </summary>
        /// <param name="_poDALVINIAPopupAnnotation">Indicate the DALVINIA popup Annotation.</param>
        internal unsafe CIwDALVINIAPopupAnnotation(DALVINIA.ICNPLPopupAnnotation* _poDALVINIAPopupAnnotation)
        {
            // Tags both log entries. This class's own static logger hides the base one of the same
            // name.
            const string mname = "CIwDALVINIAPopupAnnotation.CIwDALVINIAPopupAnnotation";

            try
            {
                s_logger.LogFunctionStart(mname);
                // The implicit base() call has already run the base parameterless constructor,
                // which set the shared field to null, so this Attach finds the wrapper empty.
                this.Attach(_poDALVINIAPopupAnnotation);
            }
            catch (ArgumentNullException)
            {
                // The rethrows keep the stack trace. A null pointer ends construction with
                // ArgumentNullException after the end is logged.
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        internal CIwDALVINIAPopupAnnotation()
        {
            // The base parameterless constructor leaves the shared field null, so the wrapper
            // stays empty until Attach.
            const string mname = "CIwDALVINIAPopupAnnotation.CIwDALVINIAPopupAnnotation";
            s_logger.LogFunctionStart(mname);
            s_logger.LogFunctionEnd(mname);
        }

        #endregion Constructor/Destructor

        #region Method

        /// <summary>
        /// The DALVINIAPopupAnnotation attach method.
        /// </summary>
        /// <param name="_poDALVINIAPopupAnnotation">Indicated the DALVINIAPopupAnnotation.</param>
        internal unsafe void Attach(DALVINIA.ICNPLPopupAnnotation* _poDALVINIAPopupAnnotation)
        {
            const string mname = "CIwDALVINIAPopupAnnotation.Attach";
            try
            {
                s_logger.LogFunctionStart(mname);
                // Null is rejected before the held-pointer test, so it reports
                // ArgumentNullException whatever the state.
                if (_poDALVINIAPopupAnnotation != null)
                {
                    if (base.m_poDALVINIAAnnotation == null)
                    {
                        // The cast keeps the same address. The popup methods below cast it back to
                        // the popup type.
                        base.m_poDALVINIAAnnotation = (DALVINIA.ICNPLAnnotation*)_poDALVINIAPopupAnnotation;
                    }
                    else
                    {
                        // A second Attach without a Detach in between throws and keeps the first
                        // pointer.
                        throw new InvalidOperationException();
                    }
                }
                else
                {
                    throw new ArgumentNullException("_poDALVINIAPopupAnnotation");
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }


        /// <summary>
        /// The detach method of CIwDALVINIAPopupAnnotation.
        /// </summary>
        /// <returns>Unmanaged instance of CIwDALVINIAPopupAnnotation.</returns>
        internal unsafe DALVINIA.ICNPLPopupAnnotation* Detach()
        {
            const string mname = "CIwDALVINIAPopupAnnotation.Detach";
            DALVINIA.ICNPLPopupAnnotation* dalviNiaPopupAnnotation = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                if (base.m_poDALVINIAAnnotation != null)
                {
                    // The base pointer is cast back to the popup type for the caller, and the
                    // shared field is emptied, so base and popup methods alike throw until a new
                    // Attach.
                    dalviNiaPopupAnnotation = (DALVINIA.ICNPLPopupAnnotation*)base.m_poDALVINIAAnnotation;
                    base.m_poDALVINIAAnnotation = null;
                }
                else
                {
                    // Detach on an empty wrapper throws instead of returning null.
                    throw new InvalidOperationException();
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
            return dalviNiaPopupAnnotation;
        }



        /// <summary>
        /// Override method.
        /// </summary>
        /// <returns></returns>
        #region Popup

        /// <summary>
        /// Gets whether the popup is open.
        /// </summary>
        /// <param name="o_open">Set to whether it is open.</param>
        public unsafe void GetOpenFlag(ref Boolean o_open)
        {
            const string mname = "CIwDALVINIAPopupAnnotation.GetOpenFlag";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int open;
                uint detailedErrorCode;
                // The stored base pointer is cast back to the popup type; the guard above has made
                // sure it is not null.
                ushort errorCode = ((DALVINIA.ICNPLPopupAnnotation*)m_poDALVINIAAnnotation)->GetOpenFlag(out open, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // Any nonzero value from the engine means open, and only 0 means closed.
                o_open = open != 0;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Opens or closes the popup.
        /// </summary>
        /// <param name="i_open">True to open it.</param>
        public unsafe void SetOpenFlag(Boolean i_open)
        {
            const string mname = "CIwDALVINIAPopupAnnotation.SetOpenFlag";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                // The bool crosses to the engine as 1 for open and 0 for closed.
                ushort errorCode = ((DALVINIA.ICNPLPopupAnnotation*)m_poDALVINIAAnnotation)->SetOpenFlag(i_open ? 1 : 0, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Gets the annotation the popup belongs to.
        /// </summary>
        /// <returns>Its wrapper (of its type); null when the popup has none.</returns>
        public unsafe CIwDALVINIAAnnotation GetParent()
        {
            const string mname = "CIwDALVINIAPopupAnnotation.GetParent";
            CIwDALVINIAAnnotation result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IntPtr parent;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLPopupAnnotation*)m_poDALVINIAAnnotation)->GetParent(out parent, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // FromUnmanaged returns null for a zero pointer, so a popup without a parent gives
                // null. Otherwise it asks the engine for the parent's type and builds the matching
                // wrapper: a text annotation parent comes back as CIwDALVINIATextAnnotation, and
                // unlisted types get the base class.
                result = FromUnmanaged(parent);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        #endregion Popup

        /// <summary>
        /// typeof fixes the name, so a derived class reports this class's name unless it overrides
        /// ToString.
        /// </summary>
        public override string ToString()
        {
            return typeof(CIwDALVINIAPopupAnnotation).FullName;
        }
        #endregion Method
    }
    #endregion Class CIwDALVINIAPopupAnnotation
}
