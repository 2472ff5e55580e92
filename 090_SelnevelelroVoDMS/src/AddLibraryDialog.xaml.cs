using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Exception;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.DMS.Exception;
using System.Globalization;
using Selnevel.elroVo.CommonUI.SettingImportExport;
using System.IO;
using Selnevel.elroVo.Common.SettingImportExportLib;
using System.Collections;
using Selnevel.elroVo.Common.Configuration;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// Interaction logic for AddLibraryDialog.xaml
    /// </summary>
    public sealed partial class CDtAddLibraryDialog : Window
    {
        /// <summary>
        /// Constructor of 'CDtAddLibraryDialog'
        /// </summary>
        public CDtAddLibraryDialog()
        {
            InitializeComponent();
            // The flag starts false. Only a confirmed and completed restore in showRestoreDialog
            // sets it to true.
            this.RestoredCabinetsXml = false;
            CDtGlossaryHelper.AddGlossaryResource(this.Resources.MergedDictionaries, "gl_elrovo_dms_librarymanager.xaml");
        }

        /// <summary>
        /// Get error code based on Default Error code if Module ID is Empty return Default Error code.
        /// </summary>
        /// <param name="ex">input CIwException</param>
        /// <param name="defaultErrorCode">input defaultErrorCode</param>
        /// <returns>error code</returns>
        private static string GetConvErrorCode(CIwException ex, string defaultErrorCode)
        {
            // A null or empty module ID cannot form a code, so the caller's default code is shown
            // instead.
            if (String.IsNullOrEmpty(ex._ModuleId))
            {
                return defaultErrorCode;
            }

            // The module ID comes first, then the return code zero-padded to six digits. For
            // example, module "LM" with return code 120 gives "ELM000120".
            return String.Format(CultureInfo.InvariantCulture, "E{0}{1:D6}", ex._ModuleId, ex._ReturnCode);
        }

        /// <summary>
        /// Function when click "Add New Library"
        /// Create new libraries by AccessInfo
        /// </summary>
        internal IList<CDtLibraryData> CreateLibraries()
        {
            // Get Instance of Library Manager
            this.m_libManager = CDtLibraryManager.GetInstance();

            // The library manager must be assigned before this call. Window_Loaded runs inside
            // ShowDialog and reads m_libManager. This call blocks until the window closes.
            this.ShowDialog();

            CDtLogging.LogOperationComment("Selecting a type of libraries dialog result = [{0}]", this.DialogResult);

            // This is null when no CreateLibraries call returned while the dialog was open. It can
            // be an empty list when a call returned nothing.
            return this.m_createdLibraries;
        }

        /// <summary>
        /// Initializing 'CDtAddLibraryDialog'
        /// </summary>
        /// <param name="sender">call object</param>
        /// <param name="e">event param</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Get Access Info
                IList<CDtAccessInfoData> accessInfoDataList = this.m_libManager.GetAccessInfoDataList();
                // Error entries are removed from the list in place, before ordering, so they never
                // reach the view. Only one message is shown, however many entries fail.
                verifyErrorAccessInfoData(accessInfoDataList);

                // Entries with the same DisplayOrder fall back to DisplayName order.
                IOrderedEnumerable<CDtAccessInfoData> orderedList
                    = accessInfoDataList.OrderBy(x => x.DisplayOrder).ThenBy(x => x.DisplayName);

                IList<CDtAccessInfoDisplay> accessInfoDisplayListt = new List<CDtAccessInfoDisplay>();
                foreach (CDtAccessInfoData accessInfoData in orderedList)
                {
                    CDtAccessInfoDisplay accessInfoDisplay = CDtAccessInfoDisplay.ConvertToAccessInfoDisplay(accessInfoData);
                    accessInfoDisplayListt.Add(accessInfoDisplay);
                }

                // If anything above throws, ItemsSource is never set. The list stays empty and OK
                // stays disabled.
                this.ListLibraryView.ItemsSource = accessInfoDisplayListt;
                this.ListLibraryView.Focus();
            }
            catch (System.Exception exception)
            {
                CDtLogging.LogErrorException(exception);
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0019", "ELMD000140");
            }
        }

        /// <summary>
        /// Verify list of error Access Info
        /// </summary>
        /// <param name="list">accessInfoList</param>
        private void verifyErrorAccessInfoData(IList<CDtAccessInfoData> list)
        {
            // The matches are copied with ToList before anything is removed. Removing from the
            // list while the lazy Where query still enumerates it would invalidate the
            // enumeration.
            IList<CDtAccessInfoData> errorAccessInfoList = list.Where(x => x is CDtErrorAccessInfoData).ToList();
            if (errorAccessInfoList.Count > 0)
            {
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0128", "ELMD000110");

                foreach (CDtAccessInfoData accessInfo in errorAccessInfoList)
                {
                    list.Remove(accessInfo);
                }
            }
        }

        /// <summary>
        /// Adjust displayed description and button status when is selected in list
        /// <param name="sender">call object</param>
        /// <param name="e">event param</param>
        /// </summary>
        private void ListLibraryView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected. OK is enabled only while an item is
            // selected, which lets ButtonOK_Click rely on SelectedItem.
            bool isSelected = this.ListLibraryView.SelectedIndex != -1;
            this.ButtonOK.IsEnabled = isSelected;
            if (isSelected)
            {
                // Every item comes from Window_Loaded as a CDtAccessInfoDisplay, so this cast
                // matches. The description is left as it was when the selection is cleared.
                CDtAccessInfoDisplay selectedAccessInfo = this.ListLibraryView.SelectedItem as CDtAccessInfoDisplay;
                this.descriptionTextBox.Text = selectedAccessInfo.AccessInfoData.Description;
            }
        }

        /// <summary>
        /// Focus to 'ListLibrary' item is selected.
        /// </summary>
        /// <param name="sender">call object</param>
        /// <param name="e">event param</param>
        private void listItem_Selected(object sender, RoutedEventArgs e)
        {
            // The container takes focus only when the list itself holds focus. Otherwise focus is
            // not taken from other controls.
            if (!this.ListLibraryView.IsFocused)
            {
                return;
            }

            ListViewItem item = sender as ListViewItem;
            if (item != null)
            {
                item.Focus();
            }
        }

        /// <summary>
        /// Library List's Access Info 
        /// </summary>
        private class CDtAccessInfoDisplay
        {
            public CDtAccessInfoDisplay(string iconSourcePath, CDtAccessInfoData accessInfo)
            {
                IconPath = iconSourcePath;
                AccessInfoData = accessInfo;
            }

            public string IconPath { get; set; }
            public CDtAccessInfoData AccessInfoData { get; set; }

            public static CDtAccessInfoDisplay ConvertToAccessInfoDisplay(CDtAccessInfoData accessInfoData)
            {
                // A missing "off" key gives an empty path. File.Exists returns false for it, so
                // the fallback icon is used.
                string iconSourcePath = accessInfoData.IconGroup.ContainsKey("off") ? accessInfoData.IconGroup["off"] : "";
                if (false == File.Exists(iconSourcePath))
                {
                    iconSourcePath = CIwAppEnvironment.GetCommonAppDataPath("Browser", LocaleType.Neutral)
                                     + @"\" + "Image" + @"\" + "ico_library_undefined.png";
                }

                return new CDtAccessInfoDisplay(iconSourcePath, accessInfoData);
            }
        }

        /// <summary>
        /// Attempt to create Library
        /// </summary>
        /// <param name="sender">call object</param>
        /// <param name="e">event param</param>
        /// <exception cref="CDtXmlLoadException">
        /// <para>
        /// Errors occur when loading the CabinetsXml file.(SystemAPI 6-0-0)
        /// or Parse is failed.
        /// </para>
        /// </exception>
        /// <exception cref="CDtLibraryCountOverException">
        /// <para>
        /// The number of libraries exceeds libraryMaxConunt.(LibraryManagerAPI 4-0-0)
        /// </para>
        /// </exception>
        /// <exception cref="CDtLibraryDuplicatedException">
        /// <para>
        /// Library of the same name already exists.(SystemAPI 8-0-0)
        /// </para>
        /// </exception>
        /// <exception cref="CDtPlugInNotFoundException">
        /// <para>
        /// The corresponding plug-in is not found.(SystemAPI 2-0-0)
        /// </para>
        /// </exception>
        /// <exception cref="CDtApplicationSettingException">
        /// <para>
        /// In the case of invalid parameter.
        /// invalid DMSVersion.(SettingManagerAPI 9-0-0)
        /// Application Settings file does not exist or could not be read.(SettingManagerAPI 6-0-0)
        /// LocalAppSetting can't be used because an error occurs in the overwrite of GlobalAppSetting and the case of a deserialize.(SettingManagerAPI 10-0-0)
        /// GlobalAppSetting can't be used due to an error occurs in the case of a deserialize.(SettingManagerAPI 3-0-0)
        /// Couldn't load AppConfig registry.(SettingManagerAPI 20-0-0)
        /// Couldn't load AppConfig file.(SettingManagerAPI 10-0-0)
        /// </para>
        /// </exception>
        /// <exception cref="CDtApplicationManagerInitAppDataNotCreatedException">
        /// <para>
        /// WithdrawalLicenseConfig does not initialized. Kind=[{0}](ApplicationSetting 1-0-0)
        /// In the case of invalid parameter.(SearchApplicationSettingAPI 2-0-0)
        /// </para>
        /// </exception>
        /// <exception cref="CDtLibraryNotFoundException">
        /// <para>
        /// In the case of invalid parameter.(ApplicationSettingAPI 59-0-0)
        /// Not found a matching library.(ApplicationSettingAPI 66-0-0)
        /// </para>
        /// </exception>
        /// <exception cref="CDtSettingException">
        /// <para>
        /// Could not get the document directory path.(ApplicationSettingAPI 05-0-0).
        /// </para>
        /// </exception>      
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            CDtLogging.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", this.Title);
            CDtAccessInfoDisplay accessInfoData = this.ListLibraryView.SelectedItem as CDtAccessInfoDisplay;
            // This is fetched outside the try, so a failure here is not handled by the catches
            // below.
            IList<string> checkReservedWords = CDtBrowserReservedWords.Instance.GetBrowserReservedWords();

            bool isCreatedLibrary = false;
            try
            {
                this.m_createdLibraries = this.m_libManager.CreateLibraries(accessInfoData.AccessInfoData, this, checkReservedWords);
                // An empty result leaves the dialog open with no message, so the user can pick
                // again.
                if (this.m_createdLibraries.Count > 0)
                {
                    isCreatedLibrary = true;
                    this.DialogResult = true;
                    this.Close();
                }
            }
            catch (CDtLibraryCountOverException exception)
            {
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0129", GetConvErrorCode(exception, "ELMD000120"));
            }
            catch (CDtPlugInNotFoundException exception)
            {
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0128", GetConvErrorCode(exception, "ELMD000150"));
            }
            catch (CDtXmlLoadException exception)
            {
                // A catalogue that fails to load is treated as damaged, and the user is offered a
                // restore.
                CDtLogging.LogErrorException(exception);
                showRestoreDialog();
            }
            catch (CDtLibraryDuplicatedException exception)
            {
                // A duplicate library name also leads to the restore offer instead of a plain
                // error.
                CDtLogging.LogErrorException(exception);
                showRestoreDialog();
            }
            catch
            {
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0019", "ELMD000130");
            }
            finally
            {
                // After a failure, focus returns to the chosen item so the user can retry or
                // choose again. ContainerFromItem returns null when no container exists for the
                // item.
                if (!isCreatedLibrary)
                {
                    var seletedItem = this.ListLibraryView.ItemContainerGenerator.ContainerFromItem(accessInfoData) as ListViewItem;
                    if (seletedItem != null)
                    {
                        seletedItem.Focus();
                    }
                }

                CDtLogging.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", this.Title);
            }
        }

        /// <summary>
        /// Flag of Xml Restoration on failure confirmation dialog exists or not
        /// </summary>
        internal bool RestoredCabinetsXml { get; set; }

        /// <summary>
        /// Display the restoration confirmation dialog of the Cabinets.xml file
        /// </summary>
        private void showRestoreDialog()
        {
            CDtLogging.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

            try
            {
                // The catalogue path is passed to the message so the user can see which file would
                // be restored.
                CDtMessageBoxResultData messageBoxResult = CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_BSR_0003", "ELMD000131", m_libManager.CabinetsXmlFilePath);
                CDtLogging.LogOperationComment("confirmed dialog result of restoring 'Cabinets.xml' is {0}", messageBoxResult);

                // restoration of XML
                if (messageBoxResult.MessageResult.Equals(DtMessageResult.Yes))
                {
                    // Yes removes every library from the manager. The flag is set only if that
                    // removal did not throw. The dialog stays open either way.
                    m_libManager.RemoveAllLibrary();
                    this.RestoredCabinetsXml = true;
                    CDtLogging.LogOperationComment(string.Format(CultureInfo.CurrentCulture, "Restored 'Cabinets.xml' Path=[{0}]", this.m_libManager.CabinetsXmlFilePath));
                }
            }
            catch (System.Exception exception)
            {
                // If the restore fails, RestoredCabinetsXml keeps its earlier value.
                CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0019", "ELMD000132");
                CDtLogging.LogErrorException(exception);
                CDtLogging.LogComment(string.Format(CultureInfo.CurrentCulture, "Failed to Delete Cabinets.xml. Path=[{0}]", this.m_libManager.CabinetsXmlFilePath));
            }
            finally
            {
                CDtLogging.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        private CDtLibraryManager m_libManager = null;
        private IList<CDtLibraryData> m_createdLibraries = null;
    }
}
