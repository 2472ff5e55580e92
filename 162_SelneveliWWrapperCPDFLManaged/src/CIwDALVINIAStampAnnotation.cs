/*
 * Specializes the annotation wrapper for stamp annotations. The stamp pointer is cast to the base
 * annotation pointer and stored in the base class's field, and each stamp method casts it back to
 * the stamp type before calling the engine. Every base annotation method therefore works on the
 * stamp through the same pointer, with the base guard and error helper serving the stamp methods
 * too. The stamp operations export or replace the stamp's image, hand out an editor for the
 * objects the appearance is drawn from, write, announce or cancel an appearance update, and read
 * the stamp's name. The wrapper keeps no state between these calls and enforces no order among
 * them; each one is a single forwarded engine call, with a nonzero status thrown as a
 * CIwAPIException.
 */
using System;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    #region Class CIwDALVINIAStampAnnotation
    /// <summary>
    /// Class CIwDALVINIAStampAnnotation
    /// </summary>
    public class CIwDALVINIAStampAnnotation : CIwDALVINIAAnnotation
    {
        #region Member

        /// <summary>
        /// Logger instance
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        #endregion Member

        #region Constructor/Destructor

        /// <summary>
        /// Constructor with the paramter
        /// </summary>
        /// <param name="_poDALVINIAStampAnnotation">DALVINIA Stamp Annotation object</param>
        public unsafe CIwDALVINIAStampAnnotation(DALVINIA.ICNPLStampAnnotation* _poDALVINIAStampAnnotation)
        {
            // Tags both log entries. This class's own private static logger hides the base one of
            // the same name.
            const string mname = "CIwDALVINIAStampAnnotation.CIwDALVINIAStampAnnotation";
            try
            {
                // A pointer cannot be boxed to object, so it is logged as an IntPtr.
                object[] args = new object[1];
                args[0] = new IntPtr(_poDALVINIAStampAnnotation);
                s_logger.LogFunctionStart(mname, "Argument1 = {0}", args);

                // The implicit base() call has already set the shared field to null, so this
                // Attach finds the wrapper empty. A null pointer throws ArgumentNullException out
                // of the constructor.
                Attach(_poDALVINIAStampAnnotation);

            }
            catch (ArgumentNullException)
            {
                // Both catches rethrow with the original stack trace after the finally block logs
                // the end.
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
        /// Constructor
        /// </summary>
        public CIwDALVINIAStampAnnotation()
        {
            // The base parameterless constructor leaves the field null, so this wrapper needs
            // Attach before any stamp method works.
            const string mname = "CIwDALVINIAStampAnnotation.CIwDALVINIAStampAnnotation";
            s_logger.LogFunctionStart(mname);
            s_logger.LogFunctionEnd(mname);
        }

        #endregion Constructor/Destructor

        #region Method

        /// <summary>
        /// Override method.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // typeof fixes the name, so a derived class reports this class's name unless it
            // overrides ToString.
            return typeof(CIwDALVINIAStampAnnotation).FullName;
        }

        /// <summary>
        /// The DALVINIAStampAnnotation attach method.
        /// </summary>
        /// <param name="_poDALVINIAStampAnnotation">Indicated the DALVINIAStampAnnotation.</param>
        public unsafe void Attach(DALVINIA.ICNPLStampAnnotation* _poDALVINIAStampAnnotation)
        {
            const string mname = "CIwDALVINIAStampAnnotation.Attach";

            try
            {
                object[] args = new object[1];
                args[0] = new IntPtr(_poDALVINIAStampAnnotation);
                s_logger.LogFunctionStart(mname, "Argument1 = {0}", args);
                // Null is rejected before the held-pointer test, so it reports
                // ArgumentNullException whatever the state.
                if (_poDALVINIAStampAnnotation == null)
                {
                    throw new ArgumentNullException("_poDALVINIAStampAnnotation");
                }

                // A held pointer is never replaced; Detach must run first.
                if (m_poDALVINIAAnnotation != null)
                {
                    throw new InvalidOperationException();
                }

                // The cast keeps the same address, and the stamp methods cast it back. This Attach
                // overloads the base Attach by parameter type, so the argument's pointer type
                // picks which one runs.
                m_poDALVINIAAnnotation = (DALVINIA.ICNPLAnnotation*)_poDALVINIAStampAnnotation;

            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// The detach method of CIwDALVINIAStampAnnotation.
        /// </summary>
        /// <returns>Unmanaged instance of CIwDALVINIAStampAnnotation.</returns>
        public unsafe DALVINIA.ICNPLStampAnnotation* Detach()
        {
            // Stays null until the guard passes, so the end log shows a zero pointer when Detach
            // fails.
            DALVINIA.ICNPLStampAnnotation* local;

            const string mname = "CIwDALVINIAStampAnnotation.Detach";
            local = null;

            try
            {
                s_logger.LogFunctionStart(mname);

                // Detach on an empty wrapper throws InvalidOperationException instead of returning
                // null.
                verifyAccessUnmanagedInstance();

                // The shared base pointer is cast back to the stamp type for the caller.
                local = (DALVINIA.ICNPLStampAnnotation*)m_poDALVINIAAnnotation;

                // The wrapper is now empty for base and stamp methods alike. This Detach hides the
                // base Detach, so a variable typed as the base class still calls the base one.
                m_poDALVINIAAnnotation = null;
            }
            finally
            {

                // The returned pointer is logged as an IntPtr, or zero when the guard threw.
                object[] args = new object[1];
                args[0] = new IntPtr(local);
                s_logger.LogFunctionEnd(mname, "Return = {0}", args);
            }
            return local;
        }

        #region Stamp

        /// <summary>
        /// Writes the image of the stamp (a JPEG of its appearance) to a folder.
        /// </summary>
        /// <param name="i_destinationFolderPath">The folder.</param>
        /// <param name="i_prefix">The file name without extension.</param>
        /// <returns>The path of the file written.</returns>
        public unsafe string GetImageResource(string i_destinationFolderPath, string i_prefix)
        {
            const string mname = "CIwDALVINIAStampAnnotation.GetImageResource";
            string result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                // The engine writes the file and hands back its path through the out string, which
                // is also what gets logged.
                ushort errorCode = ((DALVINIA.ICNPLStampAnnotation*)m_poDALVINIAAnnotation)->GetImageResource(i_destinationFolderPath, i_prefix, out result, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes the appearance of the stamp an image file, stretched over its rectangle.
        /// </summary>
        /// <param name="i_imagePath">The image file.</param>
        /// <returns>True when it was set.</returns>
        public unsafe bool SetImage(string i_imagePath)
        {
            const string mname = "CIwDALVINIAStampAnnotation.SetImage";
            // Errors throw rather than return false, so the method returns true or throws.
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLStampAnnotation*)m_poDALVINIAAnnotation)->SetImage(i_imagePath, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the editor of the objects the appearance of the stamp is drawn from (see UpdateAppearance).
        /// </summary>
        /// <param name="io_patternMatchingOption">How text objects are matched.</param>
        /// <returns>The editor.</returns>
        public unsafe CIwDALVINIAContentsEditor GetContentsEditor(ref IwPatternMatchingOption io_patternMatchingOption)
        {
            const string mname = "CIwDALVINIAStampAnnotation.GetContentsEditor";
            CIwDALVINIAContentsEditor result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                // The option goes to the engine by reference as an int, so the engine can change
                // it.
                int option = (int)io_patternMatchingOption;
                IntPtr editor;
                uint detailedErrorCode;
                // Both the option and the editor pointer come back from the engine in one call.
                ushort errorCode = ((DALVINIA.ICNPLStampAnnotation*)m_poDALVINIAAnnotation)->GetContentsEditor(ref option, out editor, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // The option is written back to the caller only after a zero status. On an
                // exception the caller's value stays as it was passed in.
                io_patternMatchingOption = (IwPatternMatchingOption)option;
                // Each call builds a new editor wrapper around the IntPtr the engine returned.
                result = new CIwDALVINIAContentsEditor(editor);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Writes the appearance of the stamp from its editor objects.
        /// </summary>
        /// <returns>True when it was written.</returns>
        public unsafe bool UpdateAppearance()
        {
            const string mname = "CIwDALVINIAStampAnnotation.UpdateAppearance";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                // A single engine call. The wrapper does not check whether WillUpdateAppearance
                // came first.
                ushort errorCode = ((DALVINIA.ICNPLStampAnnotation*)m_poDALVINIAAnnotation)->UpdateAppearance(out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Drops a pending appearance update (see WillUpdateAppearance).
        /// </summary>
        public unsafe void CancelUpdateAppearance()
        {
            const string mname = "CIwDALVINIAStampAnnotation.CancelUpdateAppearance";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                // Forwarded as is; any nonzero status the engine reports is thrown.
                ushort errorCode = ((DALVINIA.ICNPLStampAnnotation*)m_poDALVINIAAnnotation)->CancelUpdateAppearance(out detailedErrorCode);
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
        /// Notes that the appearance will be updated after the coming changes.
        /// </summary>
        public unsafe void WillUpdateAppearance()
        {
            const string mname = "CIwDALVINIAStampAnnotation.WillUpdateAppearance";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                // Forwarded as is, with no record kept in the wrapper, so a later UpdateAppearance
                // or CancelUpdateAppearance depends on the engine alone.
                ushort errorCode = ((DALVINIA.ICNPLStampAnnotation*)m_poDALVINIAAnnotation)->WillUpdateAppearance(out detailedErrorCode);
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
        /// Gets the name of the stamp (its icon name).
        /// </summary>
        /// <param name="o_hasName">Set to whether the stamp has a name.</param>
        /// <returns>The name; empty when it has none.</returns>
        public unsafe string GetName(ref bool o_hasName)
        {
            const string mname = "CIwDALVINIAStampAnnotation.GetName";
            string result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int hasName;
                uint detailedErrorCode;
                // The engine returns the name and a separate has-name flag in one call.
                ushort errorCode = ((DALVINIA.ICNPLStampAnnotation*)m_poDALVINIAAnnotation)->GetName(out result, out hasName, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // Any nonzero flag means the stamp has a name. The ref flag is set only after a
                // zero status, so an exception leaves the caller's value unchanged.
                o_hasName = hasName != 0;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        #endregion Stamp

        #endregion Method
    }
    #endregion Class CIwDALVINIAStampAnnotation
}
