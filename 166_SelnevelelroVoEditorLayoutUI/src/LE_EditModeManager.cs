using System;
using System.Collections.ObjectModel;
using System.Reflection;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Layout.UI.ViewModel;

namespace Selnevel.elroVo.Editor.Layout.UI
{
    /// <summary>
    /// This class manages the edit modes. 
    /// </summary>
    public class LE_EditModeManager : IDisposable
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public LE_EditModeManager() { }
        #endregion

        #region Private Variable
         /// <summary>
        /// Editor ID : For OLE Editor
        /// </summary>
        public const string OLE_EDITOR_PLUGIN_NAME = "OLEEditor";
        /// <summary>
        /// Temporary folder for saving file for OLE
        /// </summary>
        internal const string OLE_TEMP_FOLDER = "OLE";

        /// <summary>
        /// Common view model accessor
        /// </summary>
        private LE_CommonViewModel commonViewModel = null;
        /// <summary>
        /// Class Id for exception
        /// </summary>
        private static int CLASS_ID = 3;
        /// <summary>
        /// Method_ID for exception
        /// </summary>
        private enum METHOD_ID
        {
            /// <summary>
            /// These values form the method part of the error code built by
            /// LE_Exception.GenerateErrorCode, so renumbering them changes the codes users see.
            /// </summary>
            Clear = 0,
            Dispose = 1,
            get_BlackOutMode = 2,
            GetEditModes = 3
        }
        /// <summary>
        /// Editor Parameter for all modes
        /// </summary>
        private CDtEditorParameter _editorParameter = null;
        /// <summary>
        /// The detail mode manager class
        /// </summary>
        private LE_DetailMode detailMode = null;
        /// <summary>
        /// The blackout mode manager class
        /// </summary>
        private LE_BlackOutMode blackOutMode = null;
        /// <summary>
        /// ole open status
        /// </summary>
        private bool isOLEOpen = false;
        /// <summary>
        /// The high frequency settings mode
        /// </summary>
        private LE_HfSettings hfSettings = null;
        /// <summary>
        /// The Edit mode collections
        /// </summary>
        Collection<CDtEditingMode> m_editModeCollection = null;
        #endregion

        #region Public Method
        /// <summary>
        /// This Memeber records the DeclayingType info 
        /// </summary>
        private readonly
            string DeclaringTypeString = MethodBase.GetCurrentMethod().DeclaringType.Name +  ".";
        #endregion

        #region Property
        /// <summary>
        /// Common View Model accessor
        /// </summary>
        public LE_CommonViewModel CommonViewModel
        {
            get
            {
                // Created on first read with this manager as owner. Dispose sets the field to
                // null, so a later read creates a fresh view model.
                if (commonViewModel == null)
                {
                    commonViewModel = new LE_CommonViewModel(this);
                }
                return commonViewModel;
            }
        }

        /// <summary>
        /// Common status viewmodel accessor
        /// </summary>
        public Integrate.Editor.ViewModel.CDtCommonStatusViewModel CommonStatusViewModel { get; set; }

        #endregion

        #region Function

        /// <summary>
        /// Clear mode class Collections
        /// </summary>
        public void Clear()
        {
            try
            {
                LE_Defines.LogFunctionStart(DeclaringTypeString + MethodBase.GetCurrentMethod().Name);
                // Only the collection is dropped. The mode objects stay referenced by detailMode,
                // blackOutMode and hfSettings and are released only by Dispose.
                if (m_editModeCollection != null)
                {
                    m_editModeCollection.Clear();
                    m_editModeCollection = null;
                }
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                // Building the exception reads IsOLEOpen, which goes through CommonViewModel and
                // may create the view model.
                throw new LE_Exception(CLASS_ID, (int)METHOD_ID.Clear, ex, IsOLEOpen);
            }
            finally
            {
                LE_Defines.LogFunctionEnd(DeclaringTypeString + MethodBase.GetCurrentMethod().Name);
            }
        }
 
        /// <summary>
        /// Getter for Shared data across all modes, always that last saved parameters.
        /// </summary>
        public CDtEditorParameter EditorParameter
        {
            get { return _editorParameter; }
        }

        /// <summary>
        /// Detail mode getter
        /// </summary>
        internal LE_DetailMode DetailMode
        {
            get { return detailMode; }
        }

        /// <summary>
        /// Blackout mode getter
        /// </summary>
        internal LE_BlackOutMode BlackOutMode
        {
            get { return blackOutMode; }
        }

        /// <summary>
        /// OLE Open status accessor
        /// </summary>
        private bool IsOLEOpen
        {
            get
            {
                // CommonViewModel never returns null, so only WorkPaneManager can fail this test.
                // In that case the last cached flag is returned, or false if none was cached.
                if ((CommonViewModel != null)
                    && CommonViewModel.WorkPaneManager != null)
                {
                    isOLEOpen = CommonViewModel.WorkPaneManager.IsOleOpen;
                }
                return isOLEOpen;
            }
        }

        /// <summary>
        /// Function to get all edit modes.
        /// </summary>
        /// <param name="editorParameter">Editor Parameter</param>
        /// <returns>The collection of CDtEditingMode</returns>
        public Collection<CDtEditingMode> GetEditModes(CDtEditorParameter editorParameter)
        {
            try
            {
                // Each call creates a new collection and new mode objects and overwrites the
                // fields. Dispose reaches only the objects from the latest call.
                LE_Defines.LogFunctionStart(DeclaringTypeString + MethodBase.GetCurrentMethod().Name,
                new object[] { (object)editorParameter });
                // Create new Collections for Mode Class
                m_editModeCollection = new Collection<CDtEditingMode>();
                // keep parameters 
                _editorParameter = editorParameter;       
                // Create detail mode
                detailMode = new LE_DetailMode(CommonViewModel);
                // The add order fixes the order the caller receives: detail, blackout, then
                // hfSettings.
                m_editModeCollection.Add(detailMode);
                // Create blackout-mode
                blackOutMode = new LE_BlackOutMode(CommonViewModel);
                m_editModeCollection.Add(blackOutMode);
                // Create hfsettings
                hfSettings = new LE_HfSettings(CommonViewModel);
                m_editModeCollection.Add(hfSettings);
                return m_editModeCollection;
            }
            catch (LE_Exception dwEx)
            {
                LE_Defines.LogErrorException(dwEx);
                // Rethrown unchanged so the class and method ids of the original thrower survive,
                // rather than being rewrapped with the GetEditModes id.
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)METHOD_ID.GetEditModes, ex, IsOLEOpen);
            }
            finally
            {
                // On failure this logs a partly filled collection, or the one from an earlier call
                // if creating the new one failed.
                LE_Defines.LogFunctionEnd(DeclaringTypeString + MethodBase.GetCurrentMethod().Name,
                    new object[] { (object)m_editModeCollection }
                  );
            }
        }

        /// <summary>
        /// Function to Dispose all resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true /*i_isDisposing*/);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// To check if it is disposed already
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// Dispose function which is called from public funtion
        /// </summary>
        /// <param name="i_isDisposing">flag to tell if disposing is called from resource or not</param>
        protected virtual void Dispose(bool i_isDisposing)
        {
            // Repeat calls do nothing. With i_isDisposing false, nothing is released and only the
            // flag is set.
            if (!m_disposed)
            {
                if (i_isDisposing)
                {
                    // dispose managed resource
                    if (commonViewModel != null)
                    {
                        // The view model is disposed before the modes that were built with it. The
                        // modes are then released in the reverse of their creation order.
                        commonViewModel.Dispose();
                        commonViewModel = null;
                    }
                    if (hfSettings != null)
                    {
                        hfSettings.Dispose();
                        hfSettings = null;
                    }                   
                   if(blackOutMode!=null)
                   {
                        blackOutMode.Dispose();
                        blackOutMode = null;
                    }                   
                   if(detailMode!=null)
                   {
                        detailMode.Dispose();
                        detailMode = null;
                   }                   
                }
                m_disposed = true;
            }
        }
        #endregion
    }
}
