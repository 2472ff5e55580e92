/*
 * Holds a layout object's bounding rectangle, its PdfElementType and a collection of child
 * ObjectInfo instances, so instances can nest into a tree. Every member wraps its work in
 * try/catch. Exceptions are logged through LE_Defines.LogErrorException and rethrown as
 * LE_Exception, tagged with CLASS_ID 58 and the member's Method_ID. Defining CODE_ANALYSIS keeps
 * the SuppressMessage attributes below in the build, because that attribute is conditional on this
 * symbol.
 */
#define CODE_ANALYSIS

namespace Selnevel.elroVo.Editor.Layout.UI
{
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;

    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using Selnevel.elroVo.CommonUI.Controls;
    using Selnevel.elroVo.CommonUI.MVVMToolKit;


    using System.Windows;
    using System.Windows.Ink;
    using Selnevel.elroVo.DocumentModel.Common;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

    #region Class ObjectInfo
    /// <summary>
    /// ObjectInfo
    /// </summary>
    public class ObjectInfo
    {
        #region Method IDS
        /// <summary>
        /// Method ID Enumeration
        /// </summary>
        private enum Method_ID : int
        {
            /// <summary>
            /// Each value is cast to int and passed with CLASS_ID to LE_Exception to name the
            /// failing member: ObjectInfo is 0, get_Objects 1, up to set_ElementType 6, so
            /// inserting or reordering entries changes the codes of every later member.
            /// </summary>
            ObjectInfo,
            get_Objects,
            SetObject,
            get_Bounds,
            set_Bounds,
            get_ElementType,
            set_ElementType
        }

        #endregion

        #region Private Variables
        /// <summary>
        ///class ID
        /// </summary>
        private const int CLASS_ID = 58;

        /// <summary>
        /// Bounds
        /// </summary>
        private Rect bounds;

        /// <summary>
        /// PdfElementType
        /// </summary>
        private PdfElementType elementType;

        /// <summary>
        /// Object Info
        /// </summary>
        private Collection<ObjectInfo> objectInfo;
        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// ObjectInfo
        /// </summary>
        public ObjectInfo()
        {
            try
            {
                // A new instance starts with an empty, non-null child collection, which Objects
                // returns until SetObject replaces it.
                this.objectInfo = new Collection<ObjectInfo>();

            }
            catch (LE_Exception Ex)
            {

                LE_Defines.LogErrorException(Ex);
                // An LE_Exception is rethrown with a bare throw, which keeps its stack trace and
                // avoids wrapping it a second time.
                throw;
            }

            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                // Any other exception is wrapped as an LE_Exception with class 58 and method ID 0.
                throw new LE_Exception(CLASS_ID, (int)Method_ID.ObjectInfo, ex, true);
            }
            finally
            {

            }

        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Objects
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public Collection<ObjectInfo> Objects
        {
            get
            {
                try
                {
                    // The stored collection reference itself is returned, not a copy, so items a
                    // caller adds or removes change this instance's children directly.
                    return this.objectInfo;
                }
                catch (LE_Exception Ex)
                {

                    LE_Defines.LogErrorException(Ex);
                    throw;
                }

                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_Objects, ex, true);
                }
                finally
                {

                }
            }
        }

        /// <summary>
        /// Method SetObject
        /// </summary>
        /// <param name="value">object info</param>
        public void SetObject(Collection<ObjectInfo> value)
        {
            try
            {
                // The given reference is stored without a null check or copy, so passing null
                // makes Objects return null, and later edits to the caller's collection appear
                // here.
                this.objectInfo = value;
            }
            catch (LE_Exception Ex)
            {

                LE_Defines.LogErrorException(Ex);
                throw;
            }

            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.SetObject, ex, true);
            }
            finally
            {

            }
        }

        /// <summary>
        /// Bounds
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public Rect Bounds
        {
            get
            {
                try
                {
                    // Rect is a struct, so the getter returns a copy; setting X or Width on the
                    // returned value leaves the stored bounds unchanged, and the whole Bounds must
                    // be assigned again.
                    return this.bounds;
                }

                catch (Exception ex)
                {
                    // Here every exception, LE_Exception included, is wrapped, with method ID 3
                    // for get_Bounds.
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_Bounds, ex, true);
                }
                finally
                {


                }
            }

            set
            {
                try
                {
                    // The rectangle is stored as given with no range checks, so Rect.Empty is kept
                    // as is.
                    this.bounds = value;
                }

                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_Bounds, ex, true);
                }
                finally
                {

                }

            }
        }

        /// <summary>
        /// ElementType
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public PdfElementType ElementType
        {
            get
            {
                try
                {
                    // Until the setter runs, this returns default(PdfElementType), the enum value
                    // zero.
                    return this.elementType;
                }
                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_ElementType, ex, true);
                }
                finally
                {
                }

            }

            set
            {
                try
                {
                    this.elementType = value;
                }

                catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    // A failure here is reported with method ID 6, the last Method_ID entry.
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_ElementType, ex, true);
                }
                finally
                {
                }
            }

        }


        #endregion
    }
    #endregion //ObjectInfo
}
