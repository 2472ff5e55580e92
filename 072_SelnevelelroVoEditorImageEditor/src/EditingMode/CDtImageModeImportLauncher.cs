using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Image.Editor.EditingMode
{
    /// <summary>
    /// Class that enables import to editor.
    /// </summary>
    internal class CDtImageModeImportLauncher
    {
        /// <summary>
        /// Common editing status.
        /// </summary>
        private CDtCommonStatusViewModel m_commonStatusViewModel;

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtImageModeImportLauncher"/> class.
        /// </summary>
        private CDtImageModeImportLauncher()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtImageModeImportLauncher"/> class.
        /// </summary>
        /// <param name="i_commonStatusViewModel">Common editing status.</param>
        public CDtImageModeImportLauncher(CDtCommonStatusViewModel i_commonStatusViewModel)
        {
            if (i_commonStatusViewModel == null)
            {
                // This fails early, because every import method dereferences the field without a
                // check.
                throw new ArgumentNullException("i_commonStatusViewModel");
            }

            this.m_commonStatusViewModel = i_commonStatusViewModel;
        }

        #endregion

        #region methods

        /// <summary>
        /// Import file list.
        /// </summary>
        /// <param name="i_fileList">File list to be imported.</param>
        /// <param name="i_insertToTop">Whether this imports before the start position.
        /// <list type="bullet">
        /// <item><description><c>true</c>:The import is before the first page.</description></item>
        /// <item><description><c>false</c>:The import can be executed at any page.</description></item>
        /// </list></param>
        /// <param name="i_isCanShowImportDialog">
        /// <list type="table">
        /// <listheader>
        /// <term>value</term>
        /// <description>content</description>
        /// </listheader>
        /// <item>
        /// <term>True</term>
        /// <description>The calling point of this function allows screen display of import dialog.</description>
        /// </item>
        /// <item>
        /// <term>False</term>
        /// <description>The calling point of this function does not allow screen display of import dialog.</description>
        /// </item>
        /// </list>
        /// </param>
        internal void Import(Collection<string> i_fileList, bool i_insertToTop, bool i_isCanShowImportDialog)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("Import"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_fileList, i_insertToTop, i_isCanShowImportDialog);

                // Page change notifications are switched off before each import starts. This class
                // never switches them back on.
                this.m_commonStatusViewModel.DocumentViewModel.IsFirePropertyChangePages = false;
                // DocumentModelAccessDisabled and DeviceSettingsChangeManager are read at call
                // time and passed on; the processor receives them on each call.
                this.m_commonStatusViewModel.ImportProcessor.Import(i_fileList, i_insertToTop, i_isCanShowImportDialog, this.m_commonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled, this.m_commonStatusViewModel.DeviceSettingsChangeManager);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("Import"));
            }
        }

        /// <summary>
        ///  Import processing as setting staples.
        /// </summary>
        /// <param name="i_fileDialog">Dialog window.</param>
        internal void CabinetImport(Window i_fileDialog)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("CabinetImport"), "Argument1 = {0}", i_fileDialog);

                // The same order as Import: notifications are switched off first, then the cabinet
                // import starts.
                this.m_commonStatusViewModel.DocumentViewModel.IsFirePropertyChangePages = false;
                this.m_commonStatusViewModel.ImportProcessor.CabinetImport(i_fileDialog, this.m_commonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled, this.m_commonStatusViewModel.DeviceSettingsChangeManager);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("CabinetImport"));
            }
        }

        /// <summary>
        /// Gets the page information file from the document model and perform processing according to the contents.
        /// </summary>
        /// <param name="i_templateName">Template file name.</param>
        /// <param name="i_forciblyApplyTemplate">Whether or not the compulsory apply the template.
        /// <list type="bullet">
        /// <item><description><c>true</c>:The forced application of the template.</description></item>
        /// <item><description><c>false</c>:Not to force the application of the template.</description></item>
        /// </list></param>
        internal void ImportFromImportInformationFile(string i_templateName, bool i_forciblyApplyTemplate)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("ImportFromImportInformationFile"), "Argument1 = {0} : Argument2 = {1}", i_templateName, i_forciblyApplyTemplate);

                this.m_commonStatusViewModel.DocumentViewModel.IsFirePropertyChangePages = false;
                // This entry point takes no owner window, so the current thread's window is
                // passed.
                this.m_commonStatusViewModel.ImportProcessor.ImportFromImportInformationFile(
                    CDtUIUtility.GetCurrentThreadWindow(),
                    i_templateName,
                    i_forciblyApplyTemplate,
                    this.m_commonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled,
                    this.m_commonStatusViewModel.DeviceSettingsChangeManager);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("ImportFromImportInformationFile"));
            }
        }

        /// <summary>
        /// Processing for this import information file.
        /// </summary>
        /// <param name="i_filePath">Path name of import information file.</param>
        /// <param name="i_name">Element name.</param>
        internal void WriterImport(string i_filePath, string i_name)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("WriterImport"), "Argument1 = {0} : Argument2 = {1}", i_filePath, i_name);

                // The same order as the other imports: notifications are switched off before the
                // writer import starts.
                this.m_commonStatusViewModel.DocumentViewModel.IsFirePropertyChangePages = false;
                this.m_commonStatusViewModel.ImportProcessor.WriterImport(i_filePath, i_name, this.m_commonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled, this.m_commonStatusViewModel.DeviceSettingsChangeManager);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("WriterImport"));
            }
        }

        /// <summary>
        /// Decide whether it is possible to import.
        /// </summary>
        /// <returns>It can import rearch is true, and cannot be imported if false are returned.</returns>
        internal bool CanImport()
        {
            // Starts true so the checks chain. ImportProcessor.CanImport is consulted only for an
            // editable document. Any exception, such as a null DocumentViewModel, yields false
            // instead of propagating.
            bool returnType = true;
            try
            {
                if (returnType)
                {
                    returnType = this.m_commonStatusViewModel.DocumentViewModel.EditableDocument;
                }

                if (returnType)
                {
                    returnType = this.m_commonStatusViewModel.ImportProcessor.CanImport();
                }
            }
            catch (System.Exception)
            {
                returnType = false;
            }

            return returnType;
        }

        #endregion
    }
}
