using System;
using System.Collections.ObjectModel;
using System.Windows;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.EditorSystemSettings;
using Selnevel.elroVo.Common.Therefore;
using DtCommonDefines = Selnevel.elroVo.Editor.Integrate.Common.CDtCommonDefines;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog {

    /// <summary>
    /// Class to use "Select save destination" screen from outside
    /// </summary>
    public static class CDtSelectSaveDestinationManager {
        /// <summary>
        /// Select save destination screen display
        /// </summary>
        /// <param name="window">Owner window</param>
        /// <param name="caption">Window caption name</param>
        /// <returns>User Choice</returns>
        public static DtSaveDestination GetSaveDestination(Window window, string caption) {
            // The result is None only when the dialog closes without OK.
            DtSaveDestination selectedData = DtSaveDestination.None;
            Collection<DtSaveDestination> saveDestList = getSaveDestinationList();
            // With nothing visible the result is FileSystem, even if the settings hide the Windows
            // folder.
            if (saveDestList.Count == 0) {
               CDtDefines.Logger.LogError("saveDestList Count = 0");
               selectedData = DtSaveDestination.FileSystem;
            } else if (saveDestList.Count == 1) {
                // A single destination is returned without showing the dialog.
                selectedData = saveDestList[0];
            } else {
                // Only reached with two or more entries, so getDefaultFocusSaveDestination does
                // not throw here.
                CDtSelectSaveDestinationDialog dialog = new CDtSelectSaveDestinationDialog(window, saveDestList, getDefaultFocusSaveDestination(saveDestList));
                dialog.Title = caption;
                dialog.ShowDialog();

                if (dialog.DialogResult == true) {
                    // User Select
                    selectedData = dialog.Data.SaveDestination;
                }
            }
            return selectedData;
        }

        /// <summary>
        /// Confirmation exists the destination
        /// </summary>
        /// <param name="i_SaveDestination">Target destination</param>
        /// <returns>true : Exist</returns>
        /// <remarks>
        /// Since there no information of outside at the moment, regard it as there is usability.
        /// </remarks>
        public static bool ExistsSaveDestination(DtSaveDestination i_SaveDestination) {
            // Only Therefore is checked. Every other value, including None, counts as existing.
            bool ret = true;

            // Evaluate the of Therefore
            if (DtSaveDestination.Therefore == i_SaveDestination) {
                ret = CDtThereforeUtility.CheckThereforeVersion();
            }

            return ret;
        }

        #region private method

        /// <summary>
        /// Get save destination list
        /// </summary>
        /// <returns>save destination list</returns>
        private static Collection<DtSaveDestination> getSaveDestinationList() {
            Collection<DtSaveDestination> saveDestList = new Collection<DtSaveDestination>();

            // If the save destination setting file does not exist, create default file
            if (!CDtEditorCommonSystemSettingManager.ExistsSaveDestinationSettings()) {
                // The visibility flags below are read from this file, so it must exist first.
                CDtEditorCommonSystemSettingManager.CreateDefaultSettingsFile();
            }

            // In the case of a standard version
            // libraryDestination

            if ((DtCommonDefines.IsStandardEdition) && (CDtEditorCommonSystemSettingManager.IsVisibleLibraryDestination))
            {
                // Entries are added in the order Cabinet, FileSystem, Therefore. Cabinet is
                // offered only in the standard edition.
                saveDestList.Add(DtSaveDestination.Cabinet);
            }

            if (CDtEditorCommonSystemSettingManager.IsVisibleWindowsFolderDestination) {
                saveDestList.Add(DtSaveDestination.FileSystem);
            }

            // Therefore needs both a passing version check and a visible setting. The version
            // check runs first.
            if (CDtThereforeUtility.CheckThereforeVersion()
                && CDtEditorCommonSystemSettingManager.IsVisibleThereforeDestination) {
                saveDestList.Add(DtSaveDestination.Therefore);
            }

            return saveDestList;
        }

        /// <summary>
        /// Save Destination to acquire the focus of the initial
        /// </summary>
        /// <param name="visibleList">List you want to show</param>
        /// <returns>Default value</returns>
        /// <remarks>Library is focused when it is in visibleList</remarks>
        private static DtSaveDestination getDefaultFocusSaveDestination(Collection<DtSaveDestination> visibleList) {
            DtSaveDestination defaultFocusSaveDest = DtSaveDestination.None;

            // An empty list throws too, even though the message says null.
            if ((visibleList == null) || (visibleList.Count == 0)) {
                throw new ArgumentException("visibleList is null", "visibleList");
            }

            //The default focus decides by a list of displayed
            if ( visibleList.Contains( DtSaveDestination.Cabinet ) ) {
                defaultFocusSaveDest = DtSaveDestination.Cabinet;
            } else if ( visibleList.Contains( DtSaveDestination.Therefore ) ) {
                defaultFocusSaveDest = DtSaveDestination.Therefore;
            } else {
                defaultFocusSaveDest = visibleList[ 0 ];
            }

            return defaultFocusSaveDest;
        }

        #endregion
    }
}
