using System;
using System.Collections;
using System.Windows;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Layout.UI
{
    /// <summary>
    /// This class set the cliboard_transfer_information
    /// </summary>
    struct ClipData
    {
        #region Private Variable
        /// <summary>
        /// The class id for exception
        /// </summary>
        private const int CLASS_ID = 57;

        /// <summary>
        /// OLE data format string
        /// </summary>
        internal const string CLIP_DATA_FORMAT = "Selnevel-elroVo-OLE-OBJ";
        /// <summary>
        /// file name : Store pdf for clipboard
        /// </summary>
        private const string OLE_CLIPBOARD_FILENAME = "ClipActuallyStore.pdf";

        /// <summary>
        /// Method_ID for exception
        /// </summary>
        private enum METHOD_ID
        {
            /// <summary>
            /// These values form the method part of the error code, and CLASS_ID 57 forms the class
            /// part.
            /// </summary>
            setClipboardInformation = 0,
            ClipboardInformation = 1,
            get_ClipboardInformation = 2
        }

        /// <summary>
        /// File path
        /// </summary>
        internal const string FILE_PATH = "filePath";
        /// <summary>
        /// object bound Y
        /// </summary>
        internal const string OBJECT_BOUND_Y = "objectBoundY";
        /// <summary>
        /// object bound X
        /// </summary>
        internal const string OBJECT_BOUND_X = "objectBoundX";
        /// <summary>
        /// object bound width
        /// </summary>
        internal const string OBJECT_BOUND_WIDTH = "objectBoundWidth";
        /// <summary>
        /// object bound height
        /// </summary>
        internal const string OBJECT_BOUND_HEIGHT = "objectBoundHeight";
        /// <summary>
        /// oringal editor ID
        /// </summary>
        internal const string ORIG_EDITOR_ID = "origEditorID";
        /// <summary>
        /// Hash table object for clipboard information
        /// </summary>
        private Hashtable clipboardInformation;

        #endregion Private Variable
        /// <summary>
        /// Cached local path of the clipboard store file
        /// </summary>
        private static string filePath;
        #region Public Method
        /// <summary>
        /// To set the clipword into clipboard
        /// </summary>
        /// <param name="bounds">Rect object</param>
        /// <param name="origEditorID">editorID</param>
        internal void setClipboardInformation(Rect bounds, string origEditorID)
        {
            // Calls on a copy of this struct (for example a value returned from a property) update
            // only that copy.
            try
            {
                // Create  hashtable
                Hashtable clipboardInformation = new Hashtable();
                // stroe file path
                clipboardInformation.Add(FILE_PATH, FilePath);                
                // set X
                clipboardInformation.Add(OBJECT_BOUND_X, bounds.X);
                // set Y
                clipboardInformation.Add(OBJECT_BOUND_Y, bounds.Y);
                // set objectboundwidth
                clipboardInformation.Add(OBJECT_BOUND_WIDTH, bounds.Width);
                // set objectboudnheight
                clipboardInformation.Add(OBJECT_BOUND_HEIGHT, bounds.Height);
                // set origeditorid
                clipboardInformation.Add(ORIG_EDITOR_ID, origEditorID);
                // Assigned only after every Add has succeeded, so a failure leaves the earlier
                // information in place. The keys are distinct constants, so Add never meets a
                // duplicate.
                this.clipboardInformation = clipboardInformation;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                // The OLE-open flag is always passed as true here.
                throw new LE_Exception(CLASS_ID, (int)METHOD_ID.setClipboardInformation, e, true);
            }
            finally
            {
            }
        }
        #endregion Public function
        #region Property
        /// <summary>
        /// To get clipboard information
        /// </summary>
        internal object ClipboardInformation
        {
            get
            {
                try
                {
                    // An empty table is created if nothing was set. The live table is returned,
                    // not a copy.
                    if (clipboardInformation == null)
                    {
                        clipboardInformation = new Hashtable();
                    }
                    return clipboardInformation;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(CLASS_ID, (int)METHOD_ID.get_ClipboardInformation, e, true);
                }
            }
        }
        #endregion Property

        /// <summary>
        /// To get the local path for storing
        /// </summary>
        private static string FilePath
        {
            get
            {
                // Computed once per process and shared by every clip, so every copy points at the
                // same file. The folder is only created on this first access.
                if (filePath == null)
                {
                    filePath = System.IO.Path.Combine(
                        CDtUtility.GetLocalTempPathAndCreateFolder(LE_EditModeManager.OLE_TEMP_FOLDER), OLE_CLIPBOARD_FILENAME);
                }
                return filePath;
            }
        }
    }
}
