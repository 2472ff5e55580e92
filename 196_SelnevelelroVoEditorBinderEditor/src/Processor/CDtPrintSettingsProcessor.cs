/*
 * Routes print-settings commands from the binder editor UI to the facade access agent, which it
 * reaches through the binder status view model held by the instance. Reads go straight to the
 * agent's GetDocumentValue. Writes wrap a CDtDocumentPrintSettingsChange and pass it, with the
 * view model's SaveManager, to CDtPrintSettingsChange.CDtExecutor.Execute, and then
 * TriggerNotifyChangeCommand is raised. The detail-setting commands open a modal dialog owned by
 * the current thread window. On OK, or from the dialog's apply handler, they collect only the
 * values that differ from the document into one dictionary and write it as a batch. Header/footer
 * and stamp changes fetch the stored object, change it in place and write the same object back
 * through the single-attribute path. That path passes checkApplyPrintSettings to the change, and
 * that method can show prompts or adjust the binding margin.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Common.PrintSettings;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.PrintTemplateDialog;
using Selnevel.elroVo.Editor.Binder.Editor.AgentClient.PrintSettingsChange;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.Dialog.HeaderFooter;
using Selnevel.elroVo.Editor.Binder.Editor.Dialog.PrintSettings;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Editor.Binder.Editor.View;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.Processor {
    /// <summary>
    ///     This is print settings information processor on UC. Only cache data operations are accepted on UC. 
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class CDtPrintSettingsProcessor : IDtPrintSettingsCommon {

        #region Constants
        /// <summary>
        /// Class name string for logging
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPrintSettingsProcessor";
        /// <summary>
        /// The inch constant is chosen only when the measurement-unit resource reads "inch";
        /// otherwise the mm constant is used. In checkApplyPrintSettings the chosen constant is
        /// both the lower limit for the stored BindingMarginWidth and the value written when the
        /// user agrees to raise it.
        /// </summary>
        private const int BINDING_MARGIN_FOR_HOLE_PANCH_MM_UNIT = 3715426;
        private const int BINDING_MARGIN_FOR_HOLE_PANCH_INCH_UNIT = 3774873;
        #endregion
        /// <summary>
        ///     Binder status view model.
        /// </summary>
        private CDtBinderStatusViewModel m_binderStatusViewModel;

        #region Construct and destruct the instance
        /// <summary>
        ///     Initializes a new instance of the <see cref="CDtPrintSettingsProcessor" /> class.
        /// </summary>
        /// <param name='i_binderStatusViewModel'> Binder status view model </param>
        public CDtPrintSettingsProcessor(CDtBinderStatusViewModel i_binderStatusViewModel) {
            // Kept for the instance's lifetime. Every member reaches the facade access agent,
            // cache data manager, settings manager, save manager and resource manager through this
            // one reference, so they all act on the same binder state.
            m_binderStatusViewModel = i_binderStatusViewModel;
        }
        #endregion //constructor

        #region public mehtod

        /// <summary>
        /// Gets the view model of binder status.
        /// </summary>
        /// <returns>The view model of binder status.</returns>
        public CDtBinderStatusViewModel GetBinderStatusViewModel() {
            // Returns the exact instance given to the constructor. The helper processors built
            // with this instance get the shared binder state through it.
            return m_binderStatusViewModel;
        }
        /// <summary>
        /// Get value from document data or settings temporary data
        /// </summary>
        /// <remarks> If values exist in settings temporary data, this method gets its values with priority.</remarks>
        /// <param name="i_attribute">Attribute name of target value.</param>
        /// <returns>Acquired value.</returns>
        public object GetDocumentValue(DtAttribute i_attribute) {
            // Pure delegation: the facade access agent decides which stored value is returned.
            return m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(i_attribute);
        }
        /// <summary>
        /// Overwrites print settings data that represents an attribute's value
        /// by print settings data that is given as an argument
        /// </summary>
        /// <remarks>Only one attribute is changed by calling this method.
        /// Target print settings data of this method is CDtPrintSettings.</remarks>
        /// <param name="i_attribute">print attribute ID that you want to overwrite data of</param>
        /// <param name="i_value">print attribute data that you want to apply</param>
        public void SetDocumentPrintSetting(DtAttribute i_attribute, object i_value) {
            try
            {
                // The matching LogFunctionEnd is in the finally block, so start and end are logged
                // as a pair even when Execute or the message box throws.
                CDtDefines.Logger.LogFunctionStart("CDtPrintSettingsProcessor.SetDocumentPrintSetting",
                    "Argument1 = {0} : Argument2 = {1}", i_attribute, i_value);
                // A Set operation for one attribute. The change also receives
                // checkApplyPrintSettings as a delegate with the attribute, the value and the
                // previous settings, so the prompts and the margin adjustment in that method apply
                // to this path only. The batch, print-mode, preview and reset operations below
                // pass no such callback.
                CDtPrintSettingsChange.CDtExecutor.Execute(new CDtDocumentPrintSettingsChange(m_binderStatusViewModel.GetFacadeAccessAgent(),
                    CDtDocumentPrintSettingsChange.DtOperationType.Set, i_attribute, i_value, checkApplyPrintSettings), m_binderStatusViewModel.SaveManager);
                // PrintStyle is read back from the document after Execute instead of using
                // i_value, so the message follows what was actually stored. Example: setting
                // PrintStyle to OneSide while a chapter page color mode exists stores OneSide and
                // shows MG_BND_0219. For any other attribute the first test fails and the two
                // facade calls are skipped.
                if (DtAttribute.PrintStyle.Equals(i_attribute) && m_binderStatusViewModel.GetFacadeAccessAgent().IsExistChapterPageColorMode()
                                && (DtPrintStyle)m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.PrintStyle) == DtPrintStyle.OneSide) {
                    CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0219", new string[] { string.Empty });
                } // Notification <MG_BND_0219>.
                // Raised after every call that does not throw, whether or not the callback let the
                // value through, so bound views re-read the settings.
                m_binderStatusViewModel.TriggerNotifyChangeCommand();
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintSettingsProcessor.SetDocumentPrintSetting");
            }
        } //SetDocumentPrintSetting

        /// <summary>
        ///     Overwrites print settings data that represents a list of the attributes
        /// by print settings data given as an argument's value.
        /// </summary>
        /// <remarks>
        ///     Target list of the attributes of this method
        /// have print setting data that is CDtPrintSettings.
        /// </remarks>
        /// <param name="i_attributeList">
        ///     attribute ID list that you want to overwrite data of
        /// </param>
        public void SetDocumentPrintSettings(IDictionary<DtAttribute, object> i_attributeList) {
            // A batch write has no confirmation callback, so a dictionary containing PaperSize or
            // BindingResolutions gets none of the prompts that SetDocumentPrintSetting can show.
            // The dialog methods in this class build these dictionaries from changed values only.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintSettingsProcessor.SetDocumentPrintSettings",
                    "Argument1 = {0}", i_attributeList);
                // All entries go into one MultipleSet change, so the executor and SaveManager see
                // a single operation per dialog confirmation rather than one per attribute.
                CDtPrintSettingsChange.CDtExecutor.Execute(new CDtDocumentPrintSettingsChange(m_binderStatusViewModel.GetFacadeAccessAgent(),
                    CDtDocumentPrintSettingsChange.DtOperationType.MultipleSet, i_attributeList), m_binderStatusViewModel.SaveManager);
                m_binderStatusViewModel.TriggerNotifyChangeCommand();
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintSettingsProcessor.SetDocumentPrintSettings");
            }
        }//SetDocumentPrintSettings

        /// <summary>
        ///     Gets specified attribute's alternative item.
        /// </summary>
        /// <param name="i_attribute">
        ///     specified attribute ID
        /// </param>
        /// <returns>
        ///     <para>specified attribute's alternative item</para>
        /// </returns>
        internal IDtAlternativeItem GetAlternativeItem(DtAttribute i_attribute) {
            // Stays null when the attribute has no alternative kind or when no choice's ID equals
            // the stored value. Callers must handle null.
            IDtAlternativeItem alternativeItem = null;

            // Guards the conversion below: ConvertToAlternativeKindFromAttributeID is reached only
            // for attributes that CanConvertToAlternativeKindFromAttributeID accepts.
            if (true == CDtPrintSettingsUtility.CanConvertToAlternativeKindFromAttributeID(i_attribute))
            {
                DtAlternativeKind kind = CDtPrintSettingsUtility.ConvertToAlternativeKindFromAttributeID(i_attribute);
                // Gets the full list of selectable choices for that kind. The stored document
                // value is then matched against each choice's ID.
                IList<IDtAlternativeItem> alternative = m_binderStatusViewModel.GetFacadeAccessAgent().GetPrintSettingsAlternative(kind);
                object fromDocument = m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(i_attribute);
                foreach (IDtAlternativeItem alternativeTemporary in alternative)
                {
                    // The first choice whose ID matches wins and the loop stops. Example: a stored
                    // value of 2 with choices whose IDs are 1, 2, 2 returns the first item with ID
                    // 2.
                    if (true == CDtPrintSettingsUtility.AttributeValueEquals(fromDocument, alternativeTemporary.ID))
                    {
                        alternativeItem = alternativeTemporary;
                        break;
                    }
                }
            }

            return alternativeItem;
        }

        /// <summary>
        ///     Set the printing method.
        /// </summary>
        /// <param name="i_printMode">The printing method</param>
        internal void SetPrintMode(DtPrintMode i_printMode) {
            try
            {
                // Logs, executes and notifies in the same order as SetDocumentPrintSettings. The
                // SetPrintMode operation carries only the mode value.
                CDtDefines.Logger.LogFunctionStart("CDtPrintSettingsProcessor.SetPrintMode",
                    "Argument1 = {0}", i_printMode);
                CDtPrintSettingsChange.CDtExecutor.Execute(new CDtDocumentPrintSettingsChange(m_binderStatusViewModel.GetFacadeAccessAgent(),
                    CDtDocumentPrintSettingsChange.DtOperationType.SetPrintMode, i_printMode), m_binderStatusViewModel.SaveManager);
                m_binderStatusViewModel.TriggerNotifyChangeCommand();
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintSettingsProcessor.SetPrintMode");
            }
        }

        /// <summary>
        ///     Set the document preview with color.
        /// </summary>
        /// <param name="isPreviewWithColorMode">{true:preview with color, false:preview without color}</param>
        internal void SetPreviewWithColorMode(bool isPreviewWithColorMode) {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintSettingsProcessor.SetPreviewWithColorMode",
                    "Argument1 = {0}", isPreviewWithColorMode);
                // The command is built before the settings-manager flag is assigned, but it is
                // executed only after that assignment.
                var cmd = new CDtDocumentPrintSettingsChange(m_binderStatusViewModel.GetFacadeAccessAgent(),
                                    CDtDocumentPrintSettingsChange.DtOperationType.SetPreviewWithColorMode, isPreviewWithColorMode);
                //Note: Even though the settings was failed, need to update the value of isPreviewWithColorMode in UI.
                m_binderStatusViewModel.SettingsManager.IsPreviewWithColorMode = isPreviewWithColorMode;
                // If Execute throws, the settings-manager flag already holds the new value, and
                // the notification below is skipped because control jumps to the finally block.
                CDtPrintSettingsChange.CDtExecutor.Execute(cmd, m_binderStatusViewModel.SaveManager);
                m_binderStatusViewModel.TriggerNotifyChangeCommand();
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintSettingsProcessor.SetPreviewWithColorMode");
            }
        }

        /// <summary>
        ///     Reset the print settings data. 
        /// </summary>
        internal void ResetPrintSettings()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintSettingsProcessor.ResetPrintSettings");
                // Gates the reset. It becomes true either when confirmation is off or when the
                // user answers Yes.
                bool isExecute = false;
                //The reset confirmation dialog Show.
                bool confirm = m_binderStatusViewModel.SettingsManager.IsConfirmPrintSettingsReset;
                // A stored true means the confirmation prompt is due. A stored false skips
                // straight to the reset in the else branch.
                if (confirm)
                {
                    //Notification <MG_BND_0233> with checkbox "Do not show this message again."
                    bool isNotConfirmAgain = false;
                    // The message box fills isNotConfirmAgain through ref from its checkbox. Any
                    // answer other than Yes leaves isExecute false, so nothing is reset and no
                    // notification is raised.
                    if (CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), ref isNotConfirmAgain, "MG_BND_0233", new string[] { string.Empty }) == DtMessageResult.Yes)
                    {
                        // A ticked checkbox turns into confirm = false. Example: the user answers
                        // Yes with the box ticked, so IsConfirmPrintSettingsReset becomes false
                        // and later resets run without the prompt.
                        confirm = !isNotConfirmAgain;
                        // The setting is written only when it actually changes, so a Yes without
                        // the checkbox leaves the stored flag untouched.
                        if (confirm != m_binderStatusViewModel.SettingsManager.IsConfirmPrintSettingsReset)
                        {
                            m_binderStatusViewModel.SettingsManager.IsConfirmPrintSettingsReset = confirm;
                        }
                        isExecute = true;
                    }
                }
                else
                {
                    isExecute = true;
                }
                if (isExecute)
                {
                    // Reset carries no attribute or value: the change object decides what the
                    // reset values are. The notification follows only when the reset ran.
                    CDtPrintSettingsChange.CDtExecutor.Execute(new CDtDocumentPrintSettingsChange(m_binderStatusViewModel.GetFacadeAccessAgent(),
                                    CDtDocumentPrintSettingsChange.DtOperationType.Reset), m_binderStatusViewModel.SaveManager);
                    m_binderStatusViewModel.TriggerNotifyChangeCommand();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintSettingsProcessor.ResetPrintSettings");
            }
        }

        /// <summary>
        /// Check unsettable combination.
        /// </summary>
        /// <param name="i_targetAttribute">The attribute id of target</param>
        /// <param name="i_selectedValue">selected value</param>
        /// <returns>{false: checkOK, true: checkNG}</returns>
        internal bool CheckUnSettableCombination(DtAttribute i_targetAttribute, object i_selectedValue)
        {
            // Starts as true and becomes false only in the single case tested below. Every other
            // input, including attributes other than the two cover flags, returns true.
            bool checkResult = true;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintSettingsProcessor.CheckUnSettableCombination",
                     "Argument1 = {0} : Argument2 = {1}", i_targetAttribute, i_selectedValue);
                CDtFacadeAccessAgent fcd = m_binderStatusViewModel.GetFacadeAccessAgent();
                bool currentCheckState = false;
                // Checking one cover reads the other cover's current flag, so the combination rule
                // sees both flags at once. For any other target attribute, currentCheckState stays
                // false.
                if (i_targetAttribute == DtAttribute.FrontCoverInserterFeedUse)
                {//FrontCover
                    currentCheckState = (bool)fcd.GetDocumentValue(DtAttribute.BackCoverInserterFeedUse);
                }
                if (i_targetAttribute == DtAttribute.BackCoverInserterFeedUse)
                {//BackCover
                    currentCheckState = (bool)fcd.GetDocumentValue(DtAttribute.FrontCoverInserterFeedUse);
                }
                // i_selectedValue is unboxed as bool only when the other cover flag is already
                // set, because && short-circuits. In that case the value must be a boxed bool.
                if (currentCheckState && (bool)i_selectedValue)
                {//Both Checked
                    // Inserter names are stored as values convertible to int with the invariant
                    // culture. IsInserter is asked about each code separately.
                    int frontInserterCode = Convert.ToInt32(fcd.GetDocumentValue(DtAttribute.FrontCoverInserterName), CultureInfo.InvariantCulture);
                    bool frontExistState = fcd.IsInserter(frontInserterCode);

                    int backInserterCode = Convert.ToInt32(fcd.GetDocumentValue(DtAttribute.BackCoverInserterName), CultureInfo.InvariantCulture);
                    bool backExistState = fcd.IsInserter(backInserterCode);
                    // Returns false only when the front code is an inserter and the back code is
                    // not. Example: both covers checked, front code recognized, back code not
                    // recognized gives false. Both recognized gives true.
                    if (frontExistState && !backExistState)
                    {
                        checkResult = false;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintSettingsProcessor.CheckUnSettableCombination",
                    "Return = {0}", checkResult);
            }
            return checkResult;
        }

        /// <summary>
        /// Whether to allow to set binding location.
        /// </summary>
        /// <param name="i_selectedPaperSizeID">paper size id</param>
        /// <param name="i_selectedPrintStyleID">print style id</param>
        /// <returns>{true:enable, false:disable}</returns>
        internal bool SettingDetailBindingLocationCanExecute(int i_selectedPaperSizeID, int i_selectedPrintStyleID) {
            // Enabled only when a cache data manager exists, the style ID is not 3 and the size ID
            // is not 0. Example: style 1, size 5 with a cache manager gives true; style 3 gives
            // false whatever the size. SettingDetailBookletCanExecute requires style 3, so for one
            // style ID at most one of the two commands is enabled.
            bool isEnableSettingDetail = false;
            try {
                if (m_binderStatusViewModel.GetCacheDataManager() != null
                    && i_selectedPrintStyleID != 3
                    && i_selectedPaperSizeID != 0) {
                    isEnableSettingDetail = true;
                }
            } catch (Exception) {
                // Any exception from the view model disables the command instead of propagating
                // out of a CanExecute query.
                isEnableSettingDetail = false;
            }
            return isEnableSettingDetail;
        }

        /// <summary>
        /// Start the binding location setting action.
        /// </summary>
        internal void SettingDetailBindingLocationExecute() {

            // The dialog receives bindingMarginDialogApplyCmdExeHandler for its apply command.
            // Both the apply path and the OK path below end in applyBindingMarginDialogData.
            CDtBindingMarginSettingsDialog dialog = new CDtBindingMarginSettingsDialog(m_binderStatusViewModel, bindingMarginDialogApplyCmdExeHandler);

            dialog.Owner = CDtUIUtility.GetCurrentThreadWindow();
            // ShowDialog is modal and returns a nullable bool. Null or false means the dialog was
            // closed without confirming.
            bool? dialogResult = dialog.ShowDialog();
            CDtDefines.Logger.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", dialogResult);

            // Only an explicit true applies the dialog data. Values written earlier through the
            // apply handler are not rolled back on cancel.
            if (dialogResult.HasValue
                && (dialogResult == true)) {
                applyBindingMarginDialogData(dialog);
            }

        }

        /// <summary>
        /// WinApp.91 Whether to allow to set booklet detail.
        /// </summary>
        /// <param name="i_selectedPrintStyleID">
        /// print style id
        /// </param>
        /// <returns>{true:enable, false:disable}</returns>
        internal bool SettingDetailBookletCanExecute(int i_selectedPrintStyleID)
        {

            // Stays false unless the cache data manager exists and reports Booklet mode.
            bool isEnableSettingDetail = false;

            try
            {
                CDtBinderCacheDataManager cacheDataManager = m_binderStatusViewModel.GetCacheDataManager();
                if (cacheDataManager != null)
                {
                    // Requires Booklet print mode in the cache and style ID 3. Example: Booklet
                    // mode with style 3 gives true; Booklet mode with style 1 gives false.
                    if (DtPrintMode.Booklet.Equals(cacheDataManager.PrintMode)
                        && (i_selectedPrintStyleID == 3))
                    {
                        isEnableSettingDetail = true;
                    }
                }
            }
            catch (Exception)
            {
                isEnableSettingDetail = false;
            }

            return isEnableSettingDetail;
        }

        /// <summary>
        /// Start the booklet detail setting action.
        /// </summary>
        internal void SettingDetailBookletExecute()
        {

            // Re-checks the mode through the facade access agent, not the cache used by the
            // CanExecute method. If the agent reports any other mode, no dialog is shown.
            DtPrintMode printMode = m_binderStatusViewModel.GetFacadeAccessAgent().GetPrintMode();

            if (DtPrintMode.Booklet.Equals(printMode))
            {

                // The booklet dialog gets bookletApplyCmdExecuteHandler. Both that handler and the
                // OK path call setBookletDetailToPrintsetting, which writes only values that
                // differ from the document.
                CDtBookletDetailDialog dialog = new CDtBookletDetailDialog(m_binderStatusViewModel, bookletApplyCmdExecuteHandler);

                dialog.Owner = CDtUIUtility.GetCurrentThreadWindow();
                bool? dialogResult = dialog.ShowDialog();
                CDtDefines.Logger.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", dialogResult);

                // Only an explicit true result writes the dialog values. Null or false returns
                // without changes.
                if (dialogResult.HasValue
                    && (dialogResult == true))
                {
                    setBookletDetailToPrintsetting(dialog);
                }
            }

        }
        /// <summary>
        /// Whether to allow to set paper source.
        /// </summary>
        /// <param name="i_isFrontCoverUsable">front cover usable state</param>
        /// <param name="i_isBackCoverUsable">back cover usable state</param>
        /// <param name="i_isTabPaperUsable">tab paper usable state</param>
        /// <param name="i_isInsertedSheetUsable">inserted sheet usable state</param>
        /// <returns>{true:enable, false:disable}</returns>
        internal bool SettingDetailPaperSourceCanExecute(bool i_isFrontCoverUsable
                                                        , bool i_isBackCoverUsable
                                                        , bool i_isTabPaperUsable
                                                        , bool i_isInsertedSheetUsable) {

            // Stays false unless a cache data manager exists.
            bool isEnableSettingDetail = false;

            try {
                CDtBinderCacheDataManager cacheDataManager = m_binderStatusViewModel.GetCacheDataManager();
                if (cacheDataManager != null) {
                    // Booklet mode plus at least one usable paper source enables the command. The
                    // non-short-circuit | evaluates all four flags, which makes no difference for
                    // plain bools. Example: Booklet mode with only tab paper usable gives true;
                    // with none usable gives false.
                    if (DtPrintMode.Booklet.Equals(cacheDataManager.PrintMode)
                        && (i_isFrontCoverUsable
                        | i_isBackCoverUsable
                        | i_isTabPaperUsable
                        | i_isInsertedSheetUsable)) {
                        isEnableSettingDetail = true;
                    }
                }
            } catch (Exception) {
                isEnableSettingDetail = false;
            }

            return isEnableSettingDetail;
        }

        /// <summary>
        /// Start the paper soruce setting action.
        /// </summary>
        internal void SettingDetailPaperSourceExecute() {

            // This dialog gets no apply handler, so its values reach the document only through the
            // OK path below.
            CDtDecorationDialog dialog = new CDtDecorationDialog(m_binderStatusViewModel);

            dialog.Owner = CDtUIUtility.GetCurrentThreadWindow();
            bool? dialogResult = dialog.ShowDialog();
            CDtDefines.Logger.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", dialogResult);

            if (dialogResult.HasValue
                && (dialogResult == true)) {
                // The dialog's full selection list is written as one batch. Unlike the other
                // dialogs, this method does not filter out unchanged entries; only the keys
                // returned by GetSelectValueList are written.
                IDictionary<DtAttribute, object> settingsData = dialog.GetSelectValueList();
                SetDocumentPrintSettings(settingsData);
            }

        }

        /// <summary>
        /// Start the output option setting action.
        /// </summary>
        internal void SettingOutputOptionCommandExecute() {

            CDtOutputSettingsDialog dialog = new CDtOutputSettingsDialog(m_binderStatusViewModel);

            dialog.Owner = CDtUIUtility.GetCurrentThreadWindow();
            bool? dialogResult = dialog.ShowDialog();
            CDtDefines.Logger.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", dialogResult);

            if (dialogResult.HasValue
                && (dialogResult == true)) {
                CDtFacadeAccessAgent fcd = m_binderStatusViewModel.GetFacadeAccessAgent();
                IDictionary<DtAttribute, object> settingsData = new Dictionary<DtAttribute, object>();
                // The output bin's SelectedItem is dereferenced without a check, so the dialog
                // must always have a selection there. Its ID is compared with the stored integer.
                int itemDataId = dialog.SettingsData.OutputBin.SelectedItem.ID;
                int beforeChangeItemDataId = (int)fcd.GetDocumentValue(DtAttribute.OutputBin);
                if (itemDataId != beforeChangeItemDataId) {
                    settingsData.Add(DtAttribute.OutputBin, itemDataId);
                }

                // When the dialog has no face-up/down selection, the value used is FaceDown. It is
                // still compared with the stored value, so a stored FaceUp would be overwritten
                // with FaceDown.
                DtFaceUpDown FaceUpDownSetting = DtFaceUpDown.FaceDown;
                if (dialog.SettingsData.FaceUpDown.SelectedItem != null) {
                    FaceUpDownSetting = (DtFaceUpDown)dialog.SettingsData.FaceUpDown.SelectedItem.ID;
                }
                DtFaceUpDown beforeChangeFaceUpDownSetting = (DtFaceUpDown)fcd.GetDocumentValue(DtAttribute.FaceUpDown);
                // Each attribute goes into the batch only when it differs from the document.
                // Example: only the bin changed gives a one-entry dictionary.
                if (FaceUpDownSetting != beforeChangeFaceUpDownSetting) {
                    settingsData.Add(DtAttribute.FaceUpDown, FaceUpDownSetting);
                }
                // When neither value changed, nothing is written and no change notification is
                // raised.
                if (0 < settingsData.Count) {
                    SetDocumentPrintSettings(settingsData);
                }
            }

        }

        /// <summary>
        /// Whether to allow to set first page last page.
        /// </summary>
        /// <param name="i_PrinterStyleId">printer style id</param>
        /// <returns>{true:enable, false:disable}</returns>
        internal bool FirstPageLastPageCanExecute(int i_PrinterStyleId) {

            // The int from the UI is cast directly to DtPrintStyle. The decision belongs to
            // CDtFirstPageLastPageProcessor.CanExecute, which also gets the possibly null cache
            // data manager.
            return CDtFirstPageLastPageProcessor.CanExecute(m_binderStatusViewModel.GetCacheDataManager(),
                                                            (DtPrintStyle)i_PrinterStyleId);

        }

        /// <summary>
        /// Start first page last page setting action.
        /// </summary>
        internal void FirstPageLastPageExecute()
        {
            // The processor is given this instance to work through, so it shares the same binder
            // status view model.
            CDtFirstPageLastPageProcessor processor = new CDtFirstPageLastPageProcessor(this);
            processor.Execute();
        }
        #region ACT1
        /// <summary>
        /// Start print area setting action.
        /// </summary>
        internal void PrintAreaSettingExecute()
        {
            // Same pattern as FirstPageLastPageExecute: a new processor on this instance for each
            // call.
            CDtPrintAreaSettingProcessor processor = new CDtPrintAreaSettingProcessor(this);
            processor.Execute();
        }
        #endregion
        /// <summary>
        /// Change header footer settings data.
        /// </summary>
        /// <param name="i_headerFooterControl">the selectable data of header footer list</param>
        /// <param name="i_basicItemData">the selected basic item data</param>
        /// <param name="i_position">header footer setting position</param>
        public void ChangeHeaderFooterSettings(
            CDtSelectableControlData<CDtHeaderFooterItemData> i_headerFooterControl,
            CDtPrintSettingsBasicItemData i_basicItemData,
            DtHeaderFooterSettingPosition i_position) {

            try {
                // The first argument is logged as a fixed type-name string instead of the control
                // object itself.
                CDtDefines.Logger.LogFunctionStart("CDtPrintSettingsProcessor.ChangeHeaderFooterSettings"
                    , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}"
                    , "CDtSelectableControlData<CDtHeaderFooterItemData>", i_basicItemData, i_position);

                /*  EntireDocumentHeaderFooter */
                DtAttribute attributeId = DtAttribute.DocumentHeaderFooter;
                // Both layouted-page positions store their data under
                // HeaderFooterLayoutedPageSettings. The document-page positions stay on
                // DocumentHeaderFooter. showHeaderFooterFontDialog makes the same choice.
                if (i_position == DtHeaderFooterSettingPosition.LayoutedPageHeader
                    || i_position == DtHeaderFooterSettingPosition.LayoutedPageFooter) {
                    attributeId = DtAttribute.HeaderFooterLayoutedPageSettings;
                }
                // i_basicItemData must be a CDtHeaderFooterItemData, because the result of the as
                // cast is dereferenced on the next line.
                CDtHeaderFooterItemData item = i_basicItemData as CDtHeaderFooterItemData;
                // Dispatch on the picked item's kind. Customized opens the font dialog and
                // NoSelection opens the detail dialog; neither writes here. Available applies the
                // item directly. Any other kind goes to the last branch, which looks at the
                // current setting type for that side.
                if (item.ItemKind.Equals(DtHeaderFooterSelectItem.CustomizedHeaderFooter)) {
                    /*  CustomizedHeaderFooter  */
                    showHeaderFooterFontDialog(i_headerFooterControl, i_position, item);
                } else if (item.ItemKind.Equals(DtHeaderFooterSelectItem.NoSelection)) {
                    /*  No Selection  */
                    showHeaderFooterDetailDialog(i_headerFooterControl, i_position, item);
                } else if (item.ItemKind.Equals(DtHeaderFooterSelectItem.Available)) {
                    /*  Available Item  */
                    CDtHeaderFooter headerFooterFromFacade
                        = m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(attributeId) as CDtHeaderFooter;
                    // An entire-document item is written only when isHeaderFooterItemDataChanged
                    // finds it differs from the control's current selection. The setting type
                    // passed in is the one already stored, so only content and UserID change.
                    if (item.HeaderFooterSettingType.Equals(DtHeaderFooterSettingType.EntireDocument)) {
                        if (isHeaderFooterItemDataChanged(i_headerFooterControl.SelectedItem, item)) {
                            if (isHeader(i_position)) {
                                convertHeaderFooterItemDataToEntireDocumentHeader(headerFooterFromFacade.HeaderSettingType, item, ref headerFooterFromFacade);
                            } else {
                                convertHeaderFooterItemDataToEntireDocumentFooter(headerFooterFromFacade.FooterSettingType, item, ref headerFooterFromFacade);
                            }
                            // Writes the same header/footer object it just changed through the
                            // single-attribute path, so checkApplyPrintSettings and the change
                            // notification both run.
                            SetDocumentPrintSetting(attributeId, headerFooterFromFacade);
                        }
                    } else if (item.HeaderFooterSettingType.Equals(DtHeaderFooterSettingType.EveryChapter)) {
                        // For an every-chapter item, only the setting type and the UserID are
                        // copied. Nothing is compared first, so the object is always written back.
                        if (isHeader(i_position)) {
                            headerFooterFromFacade.HeaderSettingType = item.HeaderFooterSettingType;
                            headerFooterFromFacade.HeaderNameUid = item.UserID;
                        } else {
                            headerFooterFromFacade.FooterSettingType = item.HeaderFooterSettingType;
                            headerFooterFromFacade.FooterNameUid = item.UserID;
                        }
                        SetDocumentPrintSetting(attributeId, headerFooterFromFacade);
                    }
                } else {
                    /*  Show Change Confirmation Dialaog */
                    CDtHeaderFooter headerFooterFromFacade
                        = m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(attributeId) as CDtHeaderFooter;
                    DtHeaderFooterSettingType currentSettingType = DtHeaderFooterSettingType.EntireDocument; //this value is not used.
                    // The current type comes from the header side or the footer side of the stored
                    // object, depending on the position.
                    if (isHeader(i_position)) {
                        currentSettingType = headerFooterFromFacade.HeaderSettingType;
                    } else {
                        currentSettingType = headerFooterFromFacade.FooterSettingType;
                    }
                    // Current entire-document with an entire-document item: written only when the
                    // content differs from the control's selection. Current entire-document with
                    // an every-chapter item: nothing is written.
                    if (currentSettingType.Equals(DtHeaderFooterSettingType.EntireDocument)) {
                        if (item.HeaderFooterSettingType.Equals(DtHeaderFooterSettingType.EntireDocument)) {
                            if (isHeaderFooterItemDataChanged(i_headerFooterControl.SelectedItem, item)) {
                                if (isHeader(i_position)) {
                                    convertHeaderFooterItemDataToEntireDocumentHeader(item.HeaderFooterSettingType, item, ref headerFooterFromFacade);
                                } else {
                                    convertHeaderFooterItemDataToEntireDocumentFooter(item.HeaderFooterSettingType, item, ref headerFooterFromFacade);
                                }
                                SetDocumentPrintSetting(attributeId, headerFooterFromFacade);
                            }
                        }
                    } else if (currentSettingType.Equals(DtHeaderFooterSettingType.EveryChapter)) {
                        // Current every-chapter with an entire-document item: the item is always
                        // copied and written, with no content comparison, and the side is switched
                        // to EntireDocument. An every-chapter item here writes nothing.
                        if (item.HeaderFooterSettingType.Equals(DtHeaderFooterSettingType.EntireDocument)) {
                            if (isHeader(i_position)) {
                                convertHeaderFooterItemDataToEntireDocumentHeader(DtHeaderFooterSettingType.EntireDocument, item, ref headerFooterFromFacade);
                            } else {
                                convertHeaderFooterItemDataToEntireDocumentFooter(DtHeaderFooterSettingType.EntireDocument, item, ref headerFooterFromFacade);
                            }
                            SetDocumentPrintSetting(attributeId, headerFooterFromFacade);
                        }
                    }
                }
            } finally {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintSettingsProcessor.ChangeHeaderFooterSettings");
            }
        }

        /// <summary>
        /// Convert CDtHeaderFooterItemData to CDtEntireDocumentHeader
        /// </summary>
        /// <param name="i_headerSettingType">header footer setting type</param>
        /// <param name="i_headerItemData">header item data</param>
        /// <param name="io_headerFooter">header footer information</param>
        private static void convertHeaderFooterItemDataToEntireDocumentHeader(DtHeaderFooterSettingType i_headerSettingType,
                                                                              CDtHeaderFooterItemData i_headerItemData,
                                                                              ref CDtHeaderFooter io_headerFooter) {
            // Changes the caller's object in place: all six fields of the left, center and right
            // parts of EntireDocumentHeader, plus the setting type. The caller then writes that
            // same object back.
            io_headerFooter.HeaderSettingType = i_headerSettingType;
            io_headerFooter.EntireDocumentHeader.Left.DrawingDataType = i_headerItemData.LeftHeaderFooterDrawingType;
            io_headerFooter.EntireDocumentHeader.Left.Text = i_headerItemData.LeftText;
            io_headerFooter.EntireDocumentHeader.Left.ImageFilePath = i_headerItemData.LeftImageFilePath;
            io_headerFooter.EntireDocumentHeader.Left.ImageID = i_headerItemData.LeftImageID;
            io_headerFooter.EntireDocumentHeader.Left.ImageScalingType = i_headerItemData.LeftImageScalingType;
            io_headerFooter.EntireDocumentHeader.Left.Scale = i_headerItemData.LeftImageScale;
            io_headerFooter.EntireDocumentHeader.Center.DrawingDataType = i_headerItemData.CenterHeaderFooterDrawingType;
            io_headerFooter.EntireDocumentHeader.Center.Text = i_headerItemData.CenterText;
            io_headerFooter.EntireDocumentHeader.Center.ImageFilePath = i_headerItemData.CenterImageFilePath;
            io_headerFooter.EntireDocumentHeader.Center.ImageID = i_headerItemData.CenterImageID;
            io_headerFooter.EntireDocumentHeader.Center.ImageScalingType = i_headerItemData.CenterImageScalingType;
            io_headerFooter.EntireDocumentHeader.Center.Scale = i_headerItemData.CenterImageScale;
            io_headerFooter.EntireDocumentHeader.Right.DrawingDataType = i_headerItemData.RightHeaderFooterDrawingType;
            io_headerFooter.EntireDocumentHeader.Right.Text = i_headerItemData.RightText;
            io_headerFooter.EntireDocumentHeader.Right.ImageFilePath = i_headerItemData.RightImageFilePath;
            io_headerFooter.EntireDocumentHeader.Right.ImageID = i_headerItemData.RightImageID;
            io_headerFooter.EntireDocumentHeader.Right.ImageScalingType = i_headerItemData.RightImageScalingType;
            io_headerFooter.EntireDocumentHeader.Right.Scale = i_headerItemData.RightImageScale;
            // The item's UserID becomes HeaderNameUid, tying the stored header to the list entry
            // that produced it.
            io_headerFooter.HeaderNameUid = i_headerItemData.UserID;
        }

        /// <summary>
        /// Convert CDtHeaderFooterItemData to CDtEntireDocumentHeader
        /// </summary>
        /// <param name="i_footerSettingType">header footer setting type</param>
        /// <param name="i_footerItemData">footer item data</param>
        /// <param name="io_headerFooter">header footer information</param>
        private static void convertHeaderFooterItemDataToEntireDocumentFooter(DtHeaderFooterSettingType i_footerSettingType,
                                                                              CDtHeaderFooterItemData i_footerItemData,
                                                                              ref CDtHeaderFooter io_headerFooter) {
            // Footer counterpart of the header conversion. Same field order, on
            // EntireDocumentFooter and FooterSettingType.
            io_headerFooter.FooterSettingType = i_footerSettingType;
            io_headerFooter.EntireDocumentFooter.Left.DrawingDataType = i_footerItemData.LeftHeaderFooterDrawingType;
            io_headerFooter.EntireDocumentFooter.Left.Text = i_footerItemData.LeftText;
            io_headerFooter.EntireDocumentFooter.Left.ImageFilePath = i_footerItemData.LeftImageFilePath;
            io_headerFooter.EntireDocumentFooter.Left.ImageID = i_footerItemData.LeftImageID;
            io_headerFooter.EntireDocumentFooter.Left.ImageScalingType = i_footerItemData.LeftImageScalingType;
            io_headerFooter.EntireDocumentFooter.Left.Scale = i_footerItemData.LeftImageScale;
            io_headerFooter.EntireDocumentFooter.Center.DrawingDataType = i_footerItemData.CenterHeaderFooterDrawingType;
            io_headerFooter.EntireDocumentFooter.Center.Text = i_footerItemData.CenterText;
            io_headerFooter.EntireDocumentFooter.Center.ImageFilePath = i_footerItemData.CenterImageFilePath;
            io_headerFooter.EntireDocumentFooter.Center.ImageID = i_footerItemData.CenterImageID;
            io_headerFooter.EntireDocumentFooter.Center.ImageScalingType = i_footerItemData.CenterImageScalingType;
            io_headerFooter.EntireDocumentFooter.Center.Scale = i_footerItemData.CenterImageScale;
            io_headerFooter.EntireDocumentFooter.Right.DrawingDataType = i_footerItemData.RightHeaderFooterDrawingType;
            io_headerFooter.EntireDocumentFooter.Right.Text = i_footerItemData.RightText;
            io_headerFooter.EntireDocumentFooter.Right.ImageFilePath = i_footerItemData.RightImageFilePath;
            io_headerFooter.EntireDocumentFooter.Right.ImageID = i_footerItemData.RightImageID;
            io_headerFooter.EntireDocumentFooter.Right.ImageScalingType = i_footerItemData.RightImageScalingType;
            io_headerFooter.EntireDocumentFooter.Right.Scale = i_footerItemData.RightImageScale;
            // The UserID becomes FooterNameUid, tying the stored footer to its list entry.
            io_headerFooter.FooterNameUid = i_footerItemData.UserID;
        }

        /// <summary>
        /// Is Check HeaderFooterItemData
        /// </summary>
        /// <param name="i_sourceData">header footer item data</param>
        /// <param name="i_destData">header footer item data</param>
        /// <returns>Is modified or not</returns>
        private static bool isHeaderFooterItemDataChanged(CDtHeaderFooterItemData i_sourceData,
                                                          CDtHeaderFooterItemData i_destData) {

            // Compares drawing types, then text, then image data, and stops at the first
            // difference. Returns true if any group differs. i_sourceData is the control's current
            // selection, so it must not be null.
            bool isModify = false;
            if (!isModify) {
                if (!i_sourceData.EqualsDrawingTypeInformation(i_destData)) {
                    isModify = true;
                }
            }
            if (!isModify) {
                if (!i_sourceData.EqualsTextInformation(i_destData)) {
                    isModify = true;
                }
            }
            if (!isModify) {
                if (!i_sourceData.EqualsImageInformation(i_destData)) {
                    isModify = true;
                }
            }
            return isModify;
        }

        /// <summary>
        /// Show combine header footer
        /// </summary>
        /// <param name="i_headerFooterControl">header footer item list</param>
        /// <param name="i_position">header footer setting position</param>
        /// <param name="i_item">header footer selectable control data</param>
        private void showHeaderFooterFontDialog(CDtSelectableControlData<CDtHeaderFooterItemData> i_headerFooterControl,
                                                DtHeaderFooterSettingPosition i_position,
                                                CDtHeaderFooterItemData i_item) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsProcessor.showHeaderFooterFontDialog"
                    , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}"
                    , i_headerFooterControl, i_position, i_item);

                // Picks the attribute for the position the same way ChangeHeaderFooterSettings
                // does, so the dialog edits the object stored for that page kind.
                DtAttribute attributeId = DtAttribute.DocumentHeaderFooter;
                if (i_position == DtHeaderFooterSettingPosition.LayoutedPageHeader
                    || i_position == DtHeaderFooterSettingPosition.LayoutedPageFooter) {
                    attributeId = DtAttribute.HeaderFooterLayoutedPageSettings;
                }
                // The stored header/footer object goes into the dialog as the base. This method
                // itself writes nothing back to the document.
                CDtHeaderFooter header = m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(attributeId) as CDtHeaderFooter;

                CDtHeaderFooterFontDialog dialog = new CDtHeaderFooterFontDialog(m_binderStatusViewModel);
                dialog.Owner = CDtUIUtility.GetCurrentThreadWindow();
                bool? dialogResult = null;
                // The third argument is null and the method is UpdateByBaseValue. What the dialog
                // changes is up to the dialog.
                dialogResult = dialog.ShowDialog(i_position, header, null, DtHeaderFooterFontSettingMethod.UpdateByBaseValue);
                // For any result other than null, and only when the control's stored selection is
                // not the picked item, CoerceSelectItem is called with that stored selection.
                if (dialogResult.HasValue) {
                    if (!i_headerFooterControl.SelectedItem.Equals(i_item)) {
                        i_headerFooterControl.CoerceSelectItem(i_headerFooterControl.SelectedItem);
                    }
                }
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsProcessor.showHeaderFooterFontDialog");
            }
        }

        /// <summary>
        /// Show combine header footer detail dialog
        /// </summary>
        /// <param name="i_headerFooterControl">header footer item list</param>
        /// <param name="i_position">header footer setting position</param>
        /// <param name="i_item">header footer selectable control data</param>
        private void showHeaderFooterDetailDialog(CDtSelectableControlData<CDtHeaderFooterItemData> i_headerFooterControl,
                                                  DtHeaderFooterSettingPosition i_position,
                                                  CDtHeaderFooterItemData i_item) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsProcessor.showHeaderFooterDetailDialog"
                    , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}"
                    , i_headerFooterControl, i_position, i_item);

                // The position enum is converted to its integer value for the dialog constructor,
                // together with the view model and its Utility.
                CDtHeaderFooterDetailDialog dialog = new CDtHeaderFooterDetailDialog(Convert.ToInt32(i_position, CultureInfo.InvariantCulture), m_binderStatusViewModel, m_binderStatusViewModel.Utility);
                dialog.Owner = CDtUIUtility.GetCurrentThreadWindow();
                bool? dialogResult = dialog.ShowDialog();
                CDtDefines.Logger.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", dialogResult);
                // Same rule as the font dialog: a non-null result with a stored selection
                // different from the picked item re-applies the stored selection through
                // CoerceSelectItem.
                if (dialogResult.HasValue) {
                    if (!i_headerFooterControl.SelectedItem.Equals(i_item)) {
                        i_headerFooterControl.CoerceSelectItem(i_headerFooterControl.SelectedItem);
                    }
                }
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsProcessor.showHeaderFooterDetailDialog");
            }
        }

        /// <summary>
        /// Judge header or footer.
        /// </summary>
        /// <param name="i_position">header footer setting position</param>
        /// <returns>true: header, false: footer</returns>
        private static bool isHeader(DtHeaderFooterSettingPosition i_position) {
            // Only the two header positions count as a header. Every other position, including any
            // value outside these, is handled as a footer by the callers.
            return i_position == DtHeaderFooterSettingPosition.DocumentPageHeader
                || i_position == DtHeaderFooterSettingPosition.LayoutedPageHeader;
        }

        /// <summary>
        /// Change Stamp attribute  value.
        /// </summary>
        /// <param name="i_stampList">stamp item list</param>
        /// <param name="i_selectedItem">selected stamp item data</param>
        public void ChangeStampSettings(CDtSelectableControlData<CDtStampItemData> i_stampList,
                                        CDtStampItemData i_selectedItem) {
            try {
                CDtDefines.Logger.LogFunctionStart("CDtPrintSettingsProcessor.ChangeStampSettings"
                    , "Argument1 = {0} : Argument2 = {1}"
                    , "CDtSelectableControlData<CDtStampItemData>", "CDtStampItemData");

                // View updates are suspended while the stamp manager is changed. The finally block
                // sets the flag back to true on every exit, including the early skips and
                // exceptions.
                m_binderStatusViewModel.CommonStatusViewModel.CanUpdateView = false;

                // The stored stamp manager is changed in place and written back as the same object
                // at the end.
                CDtStampManager stampManager = m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.StampSetting) as CDtStampManager;

                CDtStampItemData item = i_selectedItem;

                // Nothing changes when no item is passed, when the item equals the control's
                // current selection, or when it is a user stamp.
                if (item != null) {
                    if (!item.Equals(i_stampList.SelectedItem)) {
                        if (!item.StampKind.Equals(CDtStampItemData.DtStampKind.User)) {
                            // Iterates a copy of StampList, so the loop does not run over the
                            // manager's own collection while SetStampState is called on it.
                            List<CDtStampData> stampNameList = new List<CDtStampData>(stampManager.StampList);
                            foreach (CDtStampData data in stampNameList) {
                                // Every stamp is set to Invalid first. For the None kind, the
                                // stamps are left like that, so the written manager has no valid
                                // stamp.
                                stampManager.SetStampState(data.Id, DtStampState.Invalid);
                            }
                            if (!item.StampKind.Equals(CDtStampItemData.DtStampKind.None)) {
                                CDtStampData selectedStampName = item.Stamp;
                                bool isExist = false;
                                // An existing entry counts as the selected stamp only when both Id
                                // and Name match.
                                foreach (CDtStampData data in stampManager.StampList) {
                                    if (selectedStampName.Id.Equals(data.Id) && selectedStampName.Name.Equals(data.Name)) {
                                        isExist = true;
                                        break;
                                    }
                                }
                                if (!isExist) {
                                    // When no exact match exists, the first entry with the same Id
                                    // but a different Name gets ForceUpdateId before the lookup by
                                    // Id below.
                                    foreach (CDtStampData data in stampManager.StampList) {
                                        if (selectedStampName.Id.Equals(data.Id)) {
                                            data.ForceUpdateId();
                                            break;
                                        }
                                    }
                                }
                                isExist = false;
                                // The selected Id is set to Valid if an entry with that Id is
                                // present; otherwise the selected stamp is added. Example: a
                                // selected Id not in the list goes through AddStamp, and the loop
                                // marks nothing valid.
                                foreach (CDtStampData data in stampManager.StampList) {
                                    if (data.Id.Equals(selectedStampName.Id)) {
                                        stampManager.SetStampState(selectedStampName.Id, DtStampState.Valid);
                                        isExist = true;
                                        break;
                                    }
                                }
                                if (!isExist) {
                                    stampManager.AddStamp(selectedStampName);
                                }
                            }
                            // Runs for every non-user kind, None included, so deselecting also
                            // writes the all-invalid manager.
                            SetDocumentPrintSetting(DtAttribute.StampSetting, stampManager);
                        }
                    }
                }
            } finally {
                m_binderStatusViewModel.CommonStatusViewModel.CanUpdateView = true;
                CDtDefines.Logger.LogFunctionEnd("CDtPrintSettingsProcessor.ChangeStampSettings");
            }
        }
        /// <summary>
        /// Check the print settings to apply.
        /// </summary>
        /// <param name="i_attribute">the attribute id to be changed</param>
        /// <param name="i_value">the value of the indicated attribute </param>
        /// <param name="i_previousPrintSettings">the print settings before the applied</param>
        /// <returns>{true:Do print setting operation, false:Not print setting operation}</returns>
        private bool checkApplyPrintSettings(DtAttribute i_attribute, object i_value, IDtPrintSettings i_previousPrintSettings) {
            // Returns true unless the binding-resolution branch below raises the margin. That is
            // the only place that sets false.
            bool checkResult = true;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsProcessor.checkApplyPrintSettings",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_attribute, i_value, "IDtPrintSettings");

                // Checked only for PaperSize in Booklet mode. A paper size ID of 0 skips the
                // check.
                if(DtAttribute.PaperSize.Equals(i_attribute))
                {
                    CDtFacadeAccessAgent FacadeAccessAgent = m_binderStatusViewModel.GetFacadeAccessAgent();
                    DtPrintMode print = FacadeAccessAgent.GetPrintMode();
                    if(DtPrintMode.Booklet.Equals(print))
                    {
                        // i_value must be a boxed int for PaperSize, because it is unboxed
                        // directly.
                        int paperSizeId = (int)i_value;

                        if(paperSizeId != 0)
                        {

                            // A long paper size that is available for booklet printing shows
                            // MG_BND_0131 as a notice only. The result is not changed.
                            if(FacadeAccessAgent.IsLongPaperSize(paperSizeId)
                                && FacadeAccessAgent.IsAvailableBookletPrint(paperSizeId))
                            {
                                //CR62 Confirmation message
                                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0131", new string[] { string.Empty }); //Notification <MG_BND_0131>.
                            }
                        }
                    }
                }
                else if (DtAttribute.BindingResolutions.Equals(i_attribute))
                {//WinBind.58 
                    // Any resolution other than Low checks the binding margin against the
                    // unit-specific constant.
                    if((int)i_value != (int)DtBindingResolution.Low)
                    {
                        // A missing resource and any unit text other than "inch" (compared without
                        // case) both select the mm constant.
                        string strMeasurementsUnit = m_binderStatusViewModel.ResourceManager.FindResource("GL_UNT_0001_0001") as string;
                        int convertValue = 0;
                        if(strMeasurementsUnit != null)
                        {
                            if(string.Compare("inch", strMeasurementsUnit, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                convertValue = BINDING_MARGIN_FOR_HOLE_PANCH_INCH_UNIT;
                            }
                            else
                            {
                                convertValue = BINDING_MARGIN_FOR_HOLE_PANCH_MM_UNIT;
                            }
                        }
                        else
                        {
                            convertValue = BINDING_MARGIN_FOR_HOLE_PANCH_MM_UNIT;
                        }

                        CDtFacadeAccessAgent FacadeAccessAgent = m_binderStatusViewModel.GetFacadeAccessAgent();
                        // The stored margin must be an int. Only a margin below the chosen
                        // constant prompts the user.
                        if((int)FacadeAccessAgent.GetDocumentValue(DtAttribute.BindingMarginWidth) < convertValue)
                        {
                            // On Yes, BindingMarginWidth is set to the constant by its own change,
                            // without a callback, and false is returned. On No, the margin stays
                            // and true is returned. Example: a stored margin below the constant
                            // with a Yes answer raises it to the constant.
                            if (CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0157", new string[] { string.Empty }) == DtMessageResult.Yes)//CR90 update
                            {
                                CDtPrintSettingsChange.CDtExecutor.Execute(new CDtDocumentPrintSettingsChange(FacadeAccessAgent,
                                    CDtDocumentPrintSettingsChange.DtOperationType.Set, DtAttribute.BindingMarginWidth, convertValue), m_binderStatusViewModel.SaveManager);
                                checkResult = false;
                            }
                        }
                    }

                }

                // Runs for PaperSize and for BackCoverInserterFeedUse. checkResult can only be
                // false from the BindingResolutions branch, which these attributes never enter, so
                // the result here stays true.
                if(DtAttribute.PaperSize.Equals(i_attribute)
                    || DtAttribute.BackCoverInserterFeedUse.Equals(i_attribute)) {

                    // Compares the tab paper format in the previous settings with the value the
                    // document holds now. Only a move away from A4TabNone shows MG_BND_0243.
                    DtTabPaperFormat beforeValue = (DtTabPaperFormat)i_previousPrintSettings.GetValue(DtAttribute.TabPaperFormat);
                    DtTabPaperFormat currentValue = (DtTabPaperFormat)m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.TabPaperFormat);

                    if (beforeValue == DtTabPaperFormat.A4TabNone
                        && currentValue != DtTabPaperFormat.A4TabNone) {
                        CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0243", new string[] { });
                        checkResult = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsProcessor.checkApplyPrintSettings", "Return = {0}", checkResult);
            }
            return checkResult;
        }

        /// <summary>
        /// Event Handler of bindingMarginDialog ApplyCommand
        /// </summary>
        /// <param name="i_sender">Sender Object</param>
        /// <param name="io_args">Event Args Data</param>
        private void bindingMarginDialogApplyCmdExeHandler(object i_sender, EventArgs io_args) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsProcessor.bindingMarginDialogApplyCmdExeHandler"
                    , "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);
                // Senders that are not the binding margin dialog are ignored. Data from Apply and
                // a later OK with the same values is written only once, because the apply method
                // compares with the document.
                CDtBindingMarginSettingsDialog dialog = i_sender as CDtBindingMarginSettingsDialog;//Cast
                if(dialog!=null)
                {
                    applyBindingMarginDialogData(dialog);
                }
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsProcessor.bindingMarginDialogApplyCmdExeHandler"
                    , "Result1 = {0}", io_args);
            }
        }

        /// <summary>
        /// Change PrintSettingsData by DialogData
        /// </summary>
        /// <param name="i_dialog">CDtBindingMarginSettingsDialog</param>
        private void applyBindingMarginDialogData(CDtBindingMarginSettingsDialog i_dialog) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsProcessor.applyBindingMarginDialogData"
                    , "Argument1 = {0}", i_dialog);
                // A null dialog throws ArgumentNullException. The catch below logs it and rethrows
                // it.
                if (i_dialog == null) {
                    throw new ArgumentNullException("i_dialog");
                }

                int bindingMarginPoint = 0;
                // The dialog value is converted to integer points with the mm or the inch
                // converter, chosen by the dialog's LengthUnit, and then compared with the stored
                // point value.
                if (i_dialog.LengthUnit == DtLengthUnit.Mm) {
                    bindingMarginPoint = CIwUnitConverter.MmToPt(i_dialog.SettingsData.BindingMarginValue);
                } else {
                    bindingMarginPoint = CIwUnitConverter.InchToPt(i_dialog.SettingsData.BindingMarginValue);
                }

                CDtFacadeAccessAgent FcdAgent = m_binderStatusViewModel.GetFacadeAccessAgent();
                IDictionary<DtAttribute, object> newSettingsdata = new Dictionary<DtAttribute, object>();

                // The stored margin must be an int in the same point unit. Only a differing value
                // goes into the batch.
                int beforeBindingMargin = (int)FcdAgent.GetDocumentValue(DtAttribute.BindingMarginWidth);
                if (bindingMarginPoint != beforeBindingMargin) {
                    newSettingsdata.Add(DtAttribute.BindingMarginWidth, bindingMarginPoint);
                }

                DtManuscriptAdjustment nextList = i_dialog.SettingsData.ManuscriptAdjustmentData.SelectedItem;
                DtManuscriptAdjustment beforeList = (DtManuscriptAdjustment)FcdAgent.GetDocumentValue(DtAttribute.ManuscriptAdjustment);
                // Manuscript adjustment is compared the same way. Both changes, if any, are
                // written in one batch.
                if (nextList != beforeList) {
                    newSettingsdata.Add(DtAttribute.ManuscriptAdjustment,nextList);
                }

                if (0 < newSettingsdata.Count) {
                    SetDocumentPrintSettings(newSettingsdata);
                }

            } catch (Exception ex) {
                // The exception is logged and then rethrown with throw;, which keeps the original
                // stack trace.
                CDtDefines.Logger.LogErrorException(ex);// Log error
                throw;
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsProcessor.applyBindingMarginDialogData");
            }
        }

        /// <summary>
        /// Required binding margin information booklet detail dialog
        /// </summary>
        /// <param name="i_sender">Sender</param>
        /// <param name="i_e">Event args</param>
        private void bookletApplyCmdExecuteHandler(object i_sender, EventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsProcessor.bookletApplyCmdExecuteHandler"
                    , "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // Ignores senders that are not the booklet dialog. Otherwise it runs the same
                // write as the OK path.
                CDtBookletDetailDialog dialog = i_sender as CDtBookletDetailDialog;//Cast
                if (dialog != null)
                {
                    setBookletDetailToPrintsetting(dialog);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsProcessor.bookletApplyCmdExecuteHandler");
            }
        }

        /// <summary>
        /// Set data to print setting from BookletDetailDialog.
        /// </summary>
        /// <param name="i_dialog">CDtBookletDetailDialog</param>
        private void setBookletDetailToPrintsetting(CDtBookletDetailDialog i_dialog)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsProcessor.setBookletDetailToPrintsetting"
                    , "Argument1 = {0}", i_dialog);

                CDtFacadeAccessAgent FcdAgent = m_binderStatusViewModel.GetFacadeAccessAgent();
                IDictionary<DtAttribute, object> newSettingsdata = new Dictionary<DtAttribute, object>();

                //Get new values
                DtBookletManuscriptAdjustment newConsiderationBinding = DtBookletManuscriptAdjustment.Off;

                // Only an IsChecked of exactly true selects MoveToBindingPosition. Any other value
                // keeps Off.
                if (true == i_dialog.SettingsData.IsBindingMargin.IsChecked)
                {
                    newConsiderationBinding = DtBookletManuscriptAdjustment.MoveToBindingPosition;
                }

                //Add new value if different from the printSetting value.
                DtBookletManuscriptAdjustment documentConsiderationBinding
                    = (DtBookletManuscriptAdjustment)FcdAgent.GetDocumentValue(DtAttribute.BookletManuscriptAdjustment);
                // The booklet manuscript adjustment goes into the batch only when it differs from
                // the stored value.
                if (newConsiderationBinding != documentConsiderationBinding)
                {
                    newSettingsdata.Add(DtAttribute.BookletManuscriptAdjustment, newConsiderationBinding);
                }

                //Reset inside margin of the booklet to zero.
                if (newConsiderationBinding == DtBookletManuscriptAdjustment.MoveToBindingPosition)
                {
                    // Runs whenever the new setting is MoveToBindingPosition, even if it was
                    // already stored. A missing or differently typed MarginBooklet is replaced by
                    // a new CDtMarginArea.
                    CDtMarginArea bookletMargin = this.GetDocumentValue(DtAttribute.MarginBooklet) as CDtMarginArea;
                    if (bookletMargin == null)
                    {
                        bookletMargin = new CDtMarginArea();
                    }

                    // The margin area is added only when its inside margin is not already zero.
                    // Example: an inside margin of 5 becomes 0 and is written; an inside margin of
                    // 0 adds nothing.
                    if (bookletMargin.InSideMargin != 0)
                    {
                        bookletMargin.InSideMargin = 0;
                        newSettingsdata.Add(DtAttribute.MarginBooklet, bookletMargin);
                    }
                }
                
                //Get new values
                DtBookletPrintMethod newPrintMethod = (DtBookletPrintMethod)i_dialog.SettingsData.BookletPrintMethod.SelectedItem;

                //Add new value if different from the printSetting value.
                DtBookletPrintMethod currentPrintMethod
                    = (DtBookletPrintMethod)FcdAgent.GetDocumentValue(DtAttribute.BookletPrintMethod);
                // The print method taken from the dialog is compared with the stored method and
                // added only when they differ.
                if (newPrintMethod != currentPrintMethod)
                {
                    newSettingsdata.Add(DtAttribute.BookletPrintMethod, newPrintMethod);
                }

                // Sheets per set are handled only for DivideIntoSets. For any other method, the
                // stored value is left as it is. Example: DivideIntoSets with 10 in the dialog and
                // 8 stored adds 10.
                if (i_dialog.SettingsData.BookletPrintMethod.SelectedItem == DtBookletPrintMethod.DivideIntoSets) {
                    int newSettingsBookletSheetsPerSets = i_dialog.SettingsData.BookletSheetsPerSets;

                    //Add new value if different from the printSetting value.
                    int currentBookletSheetsPerSets
                        = (int)FcdAgent.GetDocumentValue(DtAttribute.BookletSheetsPerSet);
                    if (newSettingsBookletSheetsPerSets != currentBookletSheetsPerSets) {
                        newSettingsdata.Add(DtAttribute.BookletSheetsPerSet, newSettingsBookletSheetsPerSets);
                    }
                }

                // All collected changes go in one batch. When the dictionary is empty, nothing is
                // written and no notification is raised.
                if (0 < newSettingsdata.Count)
                {
                    SetDocumentPrintSettings(newSettingsdata);
                }

            }
            catch (Exception ex)
            {
                // Logs the exception and rethrows it with throw;, so the dialog's caller sees the
                // original exception.
                CDtDefines.Logger.LogErrorException(ex);// Log error
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsProcessor.setBookletDetailToPrintsetting");
            }
        }

        #endregion

    } //CDtPrintSettingsProcessor
} //Selnevel.elroVo.Editor.Binder.Editor.Processor
