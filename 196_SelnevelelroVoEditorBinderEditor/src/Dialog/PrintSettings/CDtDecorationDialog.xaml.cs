/*
 * Edits a document's decoration print settings: cover and inserted-sheet sources and print modes,
 * tab paper source, format, order and type, the tab label's chapter-name printing, font and
 * alignment, and the paper order. The constructor reads current values through the dialog
 * utility's facade agent, fills the CDtDecorationData choice lists (updateAlternative), enables
 * them (updateState), then selects the document's values (updateSelection). PropertyChanged
 * handlers on the source controls then keep the dependent print checkboxes, panels and guidance in
 * step. The OK handler sets DialogResult only after an inserter-combination check and font size
 * validation pass, and callers read the choices back as an attribute dictionary through
 * GetSelectValueList. The m_validationErrors flags tie the font size validation handler, the OK
 * handler and the deferred focus recovery together.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.PrintSettings
{
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Binder.Common;
    using Selnevel.elroVo.Binder.Common.PrintSettings;
    using Selnevel.elroVo.CommonUI.Controls;
    using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
    using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
    using Selnevel.elroVo.Editor.Binder.Editor.CustomControl;
    using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
    using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility;
    using Selnevel.elroVo.Editor.Integrate.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor.Controls;
    using Selnevel.elroVo.Editor.Integrate.Editor.Controls.Common;
    using Selnevel.elroVo.Common.FontManager;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Threading;
    using CDtDefines = Selnevel.elroVo.Editor.Binder.Editor.CDtDefines;

    /// <summary>
    /// 装飾設定のダイアログクラス
    /// </summary>
    public partial class CDtDecorationDialog : CDtFunctionableDialog, IDeviceSettingChange
    {
        #region フィールド変数

        /// <summary>
        /// ダイアログ操作クラス
        /// </summary>
        private IDtDialogUtility m_dialogUtility;

        /// <summary>
        /// 検証エラー
        /// </summary>
        private DtValidationErrors m_validationErrors;

        /// <summary>
        /// ダイアログ押下前のフォント種類を保持する
        /// </summary>
        private readonly CDtFontSettings m_beforeFontSettings;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dialogUtility">ダイアログ操作クラス</param>
        public CDtDecorationDialog(IDtDialogUtility i_dialogUtility)
        {
            // Any failure during construction is logged and rethrown, so the caller never receives
            // a half-initialised dialog.
            try
            {
                // The utility is checked before InitializeComponent, so a null argument fails
                // before any XAML is loaded.
                if (null == i_dialogUtility)
                {
                    throw new ArgumentNullException(nameof(i_dialogUtility));
                }

                this.InitializeComponent();
                // Setting the dialog itself as DataContext lets the XAML bind directly to
                // SettingsData and the dialog's other members.
                this.DataContext = this;
                this.Icon = CDtUIUtility.GetIcon();

                // The utility is stored before the facade agent is used below, because the
                // initialisation methods and every handler reach the document only through this
                // field.
                this.m_dialogUtility = i_dialogUtility;
                
                // ダイアログを開く前のフォント種類を保持する
                var tabPrintSettings = this.m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.TabPrintSettings) as CDtTabPrintSettings;
                // 前面互換を効かせるために
                // 保存時、開く時はInvariantCultureNameの値そのままでも特に不具合は無さそうだが
                // 数少ない例に倣って変換する
                tabPrintSettings.FontSettings.Font = CDtFontManager.ConvertInvariantCultureFontName(tabPrintSettings.FontSettings.Font);
                // This keeps a reference to the FontSettings object returned by GetDocumentValue,
                // with its Font already converted on the line above. It is the fallback for the
                // font name in GetSelectValueList and for the font size in
                // sizeComboValidateEventHandler. If the value is not a CDtTabPrintSettings, the
                // cast yields null, the dereference throws, and the catch logs and rethrows.
                m_beforeFontSettings = tabPrintSettings.FontSettings;

                // SettingsData is created before initializeDecorationSettings runs, because every
                // update method below fills and selects items on it.
                this.SettingsData = new CDtDecorationData();
                // The handlers are subscribed before initializeDecorationSettings. Any
                // PropertyChanged raised while the initial values are selected therefore reaches
                // them, so the enabled and visible states match the loaded document.
                this.SettingsData.IsPrintChapterName.PropertyChanged += this.changeIsPrintChapterNameEventHandler;
                this.SettingsData.FrontCoverSource.PropertyChanged += this.changeFrontCoverSourceEventHandler;
                this.SettingsData.BackCoverSource.PropertyChanged += this.changeBackCoverSourceEventHandler;
                this.SettingsData.InsertedSheetSource.PropertyChanged += this.changeInsertedSheetSourceEventHandler;
                // This handler controls the chapter-name option and the tab paper type visibility
                // when the tab paper source changes.
                this.SettingsData.TabPaperSource.PropertyChanged += this.changIndexTabSourceEventHandler;

                // The lists are filled, enabled and then selected; see
                // initializeDecorationSettings for why that order matters.
                this.initializeDecorationSettings();
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                throw;
            }
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 装飾設定のデータ
        /// </summary>
        public CDtDecorationData SettingsData { get; set; }

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// 機器設定に変更がなされた時の処理
        /// </summary>
        public void DeviceSettingChange()
        {
            // A failure is logged and rethrown, and the end of the function is logged in the
            // finally block on every path.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                //デバイス情報が更新された場合の処理を抑止する
                base.IsFunctionable = false;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region パブリック関数

        /// <summary>
        /// 文字列の形式で返します
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // SettingsData is formatted through its own ToString; a null SettingsData prints as an
            // empty string.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} SettingsData: {1}", base.ToString(), this.SettingsData);
        }

        #endregion

        #region プライベート関数

        /// <summary>
        ///装飾設定用に選択された印刷設定のリストの取得を行います
        /// </summary>
        /// <returns>印刷設定のリスト</returns>
        internal IDictionary<DtAttribute, object> GetSelectValueList()
        {
            // The result starts as null, so if an exception escapes before the dictionary is
            // built, the end-of-function log in the finally block records a null return.
            IDictionary<DtAttribute, object> decorationSettingsList = null;

            // There is no catch here. An exception propagates unlogged, but the end log still
            // runs.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // Each Add below uses a distinct attribute key, so a duplicate key cannot throw
                // ArgumentException within one call.
                decorationSettingsList = new Dictionary<DtAttribute, object>();

                // Every SelectedItem read in this method must be non-null. A control with no
                // selection throws a NullReferenceException here rather than returning a partial
                // dictionary.
                decorationSettingsList.Add(DtAttribute.FrontCoverSource, this.SettingsData.FrontCoverSource.SelectedItem.ID);
                decorationSettingsList.Add(DtAttribute.BackCoverSource, this.SettingsData.BackCoverSource.SelectedItem.ID);

                // IsChecked is a nullable bool, and comparing it with true maps both false and
                // null to No.
                DtCoverPrintMode frontCoverPrinting = (true == this.SettingsData.IsFrontCoverPrint.IsChecked)
                        ? DtCoverPrintMode.Yes : DtCoverPrintMode.No;
                decorationSettingsList.Add(DtAttribute.FrontCoverPrintMode, frontCoverPrinting);

                DtCoverPrintMode backCoverPrinting = (true == this.SettingsData.IsBackCoverPrint.IsChecked)
                        ? DtCoverPrintMode.Yes : DtCoverPrintMode.No;
                decorationSettingsList.Add(DtAttribute.BackCoverPrintMode, backCoverPrinting);

                DtInsertSheetPrintMode insertedSheetPrinting = (true == this.SettingsData.IsInsertedSheetPrint.IsChecked)
                        ? DtInsertSheetPrintMode.Yes : DtInsertSheetPrintMode.No;
                decorationSettingsList.Add(DtAttribute.InsertedSheetPrintMode, insertedSheetPrinting);

                decorationSettingsList.Add(DtAttribute.InsertedSheetSource, this.SettingsData.InsertedSheetSource.SelectedItem.ID);
                decorationSettingsList.Add(DtAttribute.TabPaperSource, this.SettingsData.TabPaperSource.SelectedItem.ID);
                decorationSettingsList.Add(DtAttribute.TabPaperFormat, this.SettingsData.TabPaperFormat.SelectedItem.ID);
                // The custom tab data comes from the same selected format item as the format ID,
                // so the two values always describe one list entry.
                decorationSettingsList.Add(DtAttribute.TabCustomData, this.SettingsData.TabPaperFormat.SelectedItem.GetTabCustomData());
                decorationSettingsList.Add(DtAttribute.TabPaperOrder, this.SettingsData.TabPaperOrder.SelectedItem.ID);
                
                // The tab paper type is added only when that list has items, so a consumer must
                // handle the key being absent from the dictionary.
                if (0 < this.SettingsData.TabPaperType.Items.Count)
                {
                    decorationSettingsList.Add(DtAttribute.TabPaperType, this.SettingsData.TabPaperType.SelectedItem.ID);
                }

                // 表示名が文字化けするのを避けるため、InstalledFontsから渡す
                var tabFontName = string.Empty;
                // A selected font item with a null Name falls back to the font held from before
                // the dialog opened. That value was already converted to its invariant culture
                // name in the constructor.
                if (this.SettingsData.FontName.SelectedItem.Name == null)
                {
                    tabFontName = this.m_beforeFontSettings.Font;
                }
                else
                {
                    // The invariant culture name is stored instead of the display name, so the
                    // saved value does not depend on the UI language.
                    tabFontName = this.SettingsData.FontName.SelectedItem.InvariantCultureFontName;
                }

                // The size is parsed from the selected item's display Name using the current
                // culture. For example, "10.5" under en-US gives 10.5. Non-numeric text throws a
                // FormatException, which is why the OK handler first pushes the size combo through
                // validation.
                var fontSettings = new CDtFontSettings(
                        tabFontName,
                        Convert.ToDouble(this.SettingsData.FontSize.SelectedItem.Name, CultureInfo.CurrentCulture),
                        this.SettingsData.FontColor.SelectedItem.Color);

                var tabPrintSettings = new CDtTabPrintSettings();
                // The chapter-name checkbox must hold a definite value here. A null IsChecked
                // makes Value throw InvalidOperationException.
                tabPrintSettings.IsPrint = this.SettingsData.IsPrintChapterName.IsChecked.Value;
                tabPrintSettings.FontSettings = fontSettings;
                // The selected alignment item's integer ID is cast directly to the enum, so the
                // list IDs must match DtTabPrintAlignment values.
                tabPrintSettings.Alignment = (DtTabPrintAlignment)this.SettingsData.TabPrintAlignment.SelectedItem.ID;
                decorationSettingsList.Add(DtAttribute.TabPrintSettings, tabPrintSettings);

                // The paper order is stored as the selected DtPaperOrderSelection value itself,
                // not as an item ID like the other entries.
                decorationSettingsList.Add(DtAttribute.DecoretionPaperOrder, this.SettingsData.PaperOrder.SelectedItem);
            }
            finally
            {
                // The returned dictionary is written to the end-of-function log.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", decorationSettingsList);
            }

            return decorationSettingsList;
        }
        #region イベントハンドラ

        /// <summary>
        /// タブ全体設定の目次章名印刷変更時のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">呼び出し元オブジェクト</param>
        /// <param name="io_args">イベント引数</param>
        private void changeIsPrintChapterNameEventHandler(object i_sender, PropertyChangedEventArgs io_args)
        {
            try
            {
                // This handler runs for every property change on the chapter-name control data,
                // not only for its check state, and it re-applies the panel state each time.
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("changeIsPrintChapterNameEventHandler"));
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                //Backfill:BMDK-5543:目次章名を印刷にチェックを入れない場合、目次章名の下の階層はEnableがFalseになる必要がある。
                if (this.SettingsData.IsPrintChapterName.IsChecked.HasValue)
                {
                    // Unchecking disables the panel of options beneath the chapter name. An
                    // indeterminate state leaves the panel as it was.
                    this.PrintChapterNamePanel.IsEnabled = this.SettingsData.IsPrintChapterName.IsChecked.Value;
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// 表紙挿入設定_表紙挿入データ_表面 変更時のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">呼び出し元オブジェクト</param>
        /// <param name="io_args">イベント引数</param>
        private void changeFrontCoverSourceEventHandler(object i_sender, PropertyChangedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("changeFrontCoverSourceEventHandler"));
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                // The handler is attached to every property change of the source control data.
                // Filtering on the SelectedItem name ignores its own IsEnabled and other state
                // changes.
                if (CDtPrintSettingsBasicItemsControlData.PROPERTY_NAME_SELECTED_ITEM == io_args.PropertyName)
                {
                    // When the facade agent reports the selected front cover source ID as an
                    // inserter, front cover printing is both disabled and cleared, so
                    // GetSelectValueList then reports No.
                    if (this.m_dialogUtility.GetFacadeAccessAgent().IsInserter(this.SettingsData.FrontCoverSource.SelectedItem.ID))
                    {
                        this.SettingsData.IsFrontCoverPrint.IsEnabled = false;
                        this.SettingsData.IsFrontCoverPrint.IsChecked = false;
                    }
                    else
                    {
                        // Re-enabling does not restore the check. A box cleared by an earlier
                        // inserter selection stays unchecked until the user ticks it.
                        this.SettingsData.IsFrontCoverPrint.IsEnabled = true;
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 表紙挿入設定_表紙挿入データ_裏面 変更時のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">呼び出し元オブジェクト</param>
        /// <param name="io_args">イベント引数</param>
        private void changeBackCoverSourceEventHandler(object i_sender, PropertyChangedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("changeBackCoverSourceEventHandler"));
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name 
                                                        + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);
                // Like the front cover handler, only a change of the selected back cover source is
                // acted on.
                if (CDtPrintSettingsBasicItemsControlData.PROPERTY_NAME_SELECTED_ITEM == io_args.PropertyName)
                {
                    // An inserter back cover source disables and clears back cover printing. Any
                    // other source only re-enables the checkbox.
                    if (this.m_dialogUtility.GetFacadeAccessAgent().IsInserter(this.SettingsData.BackCoverSource.SelectedItem.ID))
                    {
                        this.SettingsData.IsBackCoverPrint.IsEnabled = false;
                        this.SettingsData.IsBackCoverPrint.IsChecked = false;
                    }
                    else
                    {
                        this.SettingsData.IsBackCoverPrint.IsEnabled = true;
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 合紙挿入設定_合紙データ 変更時のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">呼び出し元オブジェクト</param>
        /// <param name="io_args">イベント引数</param>
        private void changeInsertedSheetSourceEventHandler(object i_sender, PropertyChangedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("changeInsertedSheetSourceEventHandler"));
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);
                // Only a change of the selected inserted-sheet source is acted on.
                if (CDtPrintSettingsBasicItemsControlData.PROPERTY_NAME_SELECTED_ITEM == io_args.PropertyName)
                {
                    // An inserter source also shows the guidance element next to the
                    // inserted-sheet settings, and a non-inserter source collapses it again. This
                    // keeps the guidance visible only while printing is locked off.
                    if (this.m_dialogUtility.GetFacadeAccessAgent().IsInserter(this.SettingsData.InsertedSheetSource.SelectedItem.ID))
                    {
                        this.SettingsData.IsInsertedSheetPrint.IsEnabled = false;
                        this.SettingsData.IsInsertedSheetPrint.IsChecked = false;
                        this.GuidanceForLastInserterInsertedSheet.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        this.SettingsData.IsInsertedSheetPrint.IsEnabled = true;
                        this.GuidanceForLastInserterInsertedSheet.Visibility = Visibility.Collapsed;
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// タブ紙挿入設定_タブ紙データ 変更時のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">呼び出し元オブジェクト</param>
        /// <param name="io_args">イベント引数</param>
        private void changIndexTabSourceEventHandler(object i_sender, PropertyChangedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("changIndexTabSourceEventHandler"));
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);
                // Only a change of the selected tab paper source is acted on.
                if (CDtPrintSettingsBasicItemsControlData.PROPERTY_NAME_SELECTED_ITEM == io_args.PropertyName)
                {
                    // An inserter tab source hides the tab paper type and chapter-name controls
                    // and clears the chapter-name check, so GetSelectValueList reports IsPrint as
                    // false. It shows the index guidance grid instead.
                    // updateTabPrintSettingsSelection applies the same rule when loading values.
                    if (this.m_dialogUtility.GetFacadeAccessAgent().IsInserter(this.SettingsData.TabPaperSource.SelectedItem.ID))
                    {
                        this.SettingsData.TabPaperType.Visibility = Visibility.Collapsed;
                        this.SettingsData.IsPrintChapterName.Visibility = Visibility.Collapsed;
                        this.SettingsData.IsPrintChapterName.IsChecked = false;
                        this.PrintChapterNameGrid.Visibility = Visibility.Collapsed;
                        this.IndexGuidanceGrid.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // Switching back to a non-inserter source restores visibility but not the
                        // chapter-name check, which stays cleared until the user sets it again.
                        this.SettingsData.TabPaperType.Visibility = Visibility.Visible;
                        this.SettingsData.IsPrintChapterName.Visibility = Visibility.Visible;
                        this.PrintChapterNameGrid.Visibility = Visibility.Visible;
                        this.IndexGuidanceGrid.Visibility = Visibility.Collapsed;
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// タブサイズのコンボボックスの選択項目が変更された際に呼ばれるイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント送信元オブジェクト</param>
        /// <param name="io_args">イベント引数</param>
        private void changeTabPaperFormatComboBoxEventHandler(object i_sender, SelectionChangedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("changeTabPaperFormatComboBoxEventHandler"));
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("changeTabPaperFormatComboBoxEventHandler"), "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                // All four values stay null unless the selection event carries both an added and a
                // removed item. An initial selection or a cleared selection therefore changes
                // nothing here.
                DtTabPaperFormat? priorTabPaperFormat = null;
                CDtTabCustomData priorEmbeddedTabCustomData = null;
                DtTabPaperFormat? selectedTabPaperFormat = null;
                CDtTabCustomData selectedEmbeddedTabCustomData = null;

                if (0 < io_args.AddedItems.Count && 0 < io_args.RemovedItems.Count)
                {
                    // The control data's SelectedItem is treated as the previous choice at this
                    // point. That is why the newly added item is compared against it below.
                    priorTabPaperFormat = (DtTabPaperFormat)this.SettingsData.TabPaperFormat.SelectedItem.ID;
                    priorEmbeddedTabCustomData = this.SettingsData.TabPaperFormat.SelectedItem.GetTabCustomData();
                    CDtTabFormatItemData selectedItem = io_args.AddedItems[0] as CDtTabFormatItemData;
                    // An added item equal to the current SelectedItem is ignored, so re-selecting
                    // the same entry does not re-run the custom tab check.
                    if (null != selectedItem && !selectedItem.Equals(this.SettingsData.TabPaperFormat.SelectedItem))
                    {
                        selectedTabPaperFormat = (DtTabPaperFormat)selectedItem.ID;
                        // Embedded tab custom data is captured only for a custom tab format,
                        // because only that case needs the conflict check below.
                        if (DtTabPaperFormat.CustomTab == selectedTabPaperFormat)
                        {
                            selectedEmbeddedTabCustomData = selectedItem.GetTabCustomData();
                        }

                        // The new item is selected through selectTabPaperFormatControlData. A
                        // custom format is matched there by CustomTabDataId, and any other format
                        // by ID.
                        this.selectTabPaperFormatControlData((DtTabPaperFormat)selectedItem.ID, selectedItem.CustomTabDataId);
                    }
                }

                // The conflict check runs only for a custom tab that carries data. Choosing a
                // built-in format needs nothing further.
                if (selectedTabPaperFormat.HasValue && DtTabPaperFormat.CustomTab == selectedTabPaperFormat.Value && (null != selectedEmbeddedTabCustomData))
                {
                    // A false result from setCustomTabSettings means no conflict was reported. The
                    // custom tab's own print settings then replace the font, colour, alignment and
                    // chapter-name selections.
                    if (!this.setCustomTabSettings(selectedTabPaperFormat.Value, selectedEmbeddedTabCustomData))
                    {
                        this.updateTabPrintSettingsSelection(selectedEmbeddedTabCustomData.PrintSettings);
                    }
                    else
                    {
                        // When a conflict was reported, the selection is put back to the format
                        // and custom tab ID that were selected before this change.
                        this.selectTabPaperFormatControlData(priorTabPaperFormat.Value, priorEmbeddedTabCustomData.DataId);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("changeTabPaperFormatComboBoxEventHandler"));
            }
        }

        /// <summary>
        /// カスタムタブ管理ボタンが押下された際に呼ばれるイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント送信元オブジェクト</param>
        /// <param name="io_args">イベント引数</param>
        private void clickCustomTabManagementButtonEventHandler(object i_sender, RoutedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("clickCustomTabManagementButtonEventHandler"));
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("clickCustomTabManagementButtonEventHandler"), "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                // カスタムタブ管理ダイアログを開く前の仕上がりサイズ設定を保持しておく
                DtTabPaperFormat priorTabPaperFormat = (DtTabPaperFormat)this.SettingsData.TabPaperFormat.SelectedItem.ID;
                // The prior format, its custom tab ID and its display name are captured now,
                // because a successful edit rebuilds the format list and drops the current
                // selection.
                Guid priorEmbeddedTabCustomDataId = this.SettingsData.TabPaperFormat.SelectedItem.CustomTabDataId;
                string priorTabPaperFormatName = this.SettingsData.TabPaperFormat.SelectedItem.Name;
                // This records whether the prior selection was an embedded custom tab. The
                // re-selection step later uses it to decide whether to show a message.
                bool isDocumentValueEmbededTab = this.m_dialogUtility.GetFacadeAccessAgent()
                    .IsEmbeddedCustomTab(priorTabPaperFormat, this.SettingsData.TabPaperFormat.SelectedItem.GetTabCustomData());
                bool isCustomTabEdited = false;
                try
                {
                    // Custom colours are handed to the utility before the management dialog runs,
                    // and read back in the finally block even if it throws, so the font colour
                    // pane keeps any colours changed there.
                    this.m_dialogUtility.SetCustomColors(this.FontColorPane.CustomColors);
                    isCustomTabEdited = CDtCustomTabManagementDialogExecutor.Execute(this.m_dialogUtility as CDtBinderStatusViewModel);
                }
                finally
                {
                    this.FontColorPane.CustomColors = this.m_dialogUtility.GetCustomColors();
                }

                // The list is rebuilt and re-selected only when the management dialog reports an
                // edit. Otherwise the current selection is left untouched.
                if (isCustomTabEdited)
                {
                    // Rebuilding the format list clears its items, so the previous selection must
                    // be found again by format and custom tab ID.
                    this.updateTabPaperFormatAlternative();

                    //前の選択値が取得できないとカスタムタブの一覧を変更した後で、以前選択されていた物を再選択出来ないため、リストを更新した後、選んでもらわなければならない
                    bool hasTabPaperFormatControlItemData = this.selectTabPaperFormatControlData(priorTabPaperFormat, priorEmbeddedTabCustomDataId);
                    // Any case where the prior item could not be re-selected is handed to the
                    // recovery step, which may end on the system default.
                    cusTomButtonHasTabPaperFormatControlItemData(priorTabPaperFormat, priorTabPaperFormatName, isDocumentValueEmbededTab, hasTabPaperFormatControlItemData);
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("clickCustomTabManagementButtonEventHandler"));
            }
        }

        /// <summary>
        /// カスタムタブ管理ダイアログ終了後のタブサイズ再選択処理
        /// </summary>
        /// <param name="priorTabPaperFormat">ダイアログを開く前のタブサイズ</param>
        /// <param name="priorTabPaperFormatName">ダイアログを開く前のタブサイズの表示名</param>
        /// <param name="isDocumentValueEmbededTab">ダイアログを開く前のタブサイズが機内カスタムタブであったか</param>
        /// <param name="hasTabPaperFormatControlItemData">ダイアログを開く前のタブサイズを再選択できたか</param>
        private void cusTomButtonHasTabPaperFormatControlItemData(DtTabPaperFormat priorTabPaperFormat, string priorTabPaperFormatName,
                    bool isDocumentValueEmbededTab, bool hasTabPaperFormatControlItemData)
        {
            // The prior item was found again in the rebuilt list.
            if (hasTabPaperFormatControlItemData)
            {
                // A message is shown only when the prior choice was a custom tab that was not
                // embedded and the item now selected is an embedded custom tab.
                if (DtTabPaperFormat.CustomTab == priorTabPaperFormat && !isDocumentValueEmbededTab)
                {
                    DtTabPaperFormat selectedTabPaperFormat = (DtTabPaperFormat)this.SettingsData.TabPaperFormat.SelectedItem.ID;
                    CDtTabCustomData selectedEmbeddedTabCustomData = this.SettingsData.TabPaperFormat.SelectedItem.GetTabCustomData();

                    if (DtTabPaperFormat.CustomTab == selectedTabPaperFormat  // タブサイズが[機内]
                        && this.m_dialogUtility.GetFacadeAccessAgent().IsEmbeddedCustomTab(selectedTabPaperFormat, selectedEmbeddedTabCustomData))
                    {
                        CDtMessageBox.ShowMessageBox(this
                                            , "MG_BND_0248");
                    }
                }
            }
            else if (DtTabPaperFormat.CustomTab == priorTabPaperFormat)
            {
                // カスタムタブ管理ダイアログを開いた後でカスタムタブが削除された場合は表紙サイズ設定項目の選択リストにカスタムタブが存在しないため
                // カスタムタブ管理ダイアログを開く前に選択されていた項目を探す。
                CDtTabFormatItemData itemData = this.getTabFormatControlItemData(priorTabPaperFormatName);
                // The item found by name is used only if it is itself a custom tab with data; any
                // other match falls through to the default.
                if (null != itemData)
                {
                    DtTabPaperFormat tabPaperFormat = (DtTabPaperFormat)itemData.ID;
                    CDtTabCustomData customTabCustomData = itemData.GetTabCustomData();
                    if (DtTabPaperFormat.CustomTab == tabPaperFormat
                            && (null != customTabCustomData))
                    {
                        // The item is re-selected by its own current DataId, which can differ from
                        // the prior ID when only the name still matches.
                        hasTabPaperFormatControlItemData = this.selectTabPaperFormatControlData(tabPaperFormat, customTabCustomData.DataId);
                        if (hasTabPaperFormatControlItemData)
                        {
                            // As with a manual selection, a conflict reported by
                            // setCustomTabSettings counts as a failed re-selection. Without a
                            // conflict, the tab's print settings are applied.
                            if (!this.setCustomTabSettings(tabPaperFormat, customTabCustomData))
                            {
                                this.updateTabPrintSettingsSelection(customTabCustomData.PrintSettings);
                            }
                            else
                            {
                                hasTabPaperFormatControlItemData = false;
                            }
                        }
                    }
                }
            }

            // If neither the prior item nor a same-named custom tab could be selected, the
            // facade's default format is selected with an empty custom tab ID. The result of that
            // selection is not checked.
            if (!hasTabPaperFormatControlItemData)
            {
                // カスタムタブ管理ダイアログを開く前と開いた後、両方のタブサイズ設定が無かった場合はシステムのデフォルトで再設定をする
                DtTabPaperFormat defaultTabPaperFormat = this.m_dialogUtility.GetFacadeAccessAgent().GetDefaultTabPaperFormat();
                this.selectTabPaperFormatControlData(defaultTabPaperFormat, Guid.Empty);
            }
        }

        /// <summary>
        ///OKボタンを押した場合のイベントハンドラです
        /// </summary>
        /// <param name="i_sender">イベント送信元オブジェクト</param>
        /// <param name="io_args">イベント引数</param>
        private void clickOKButtonEventHandler(object i_sender, RoutedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("clickOKButtonEventHandler"));
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                // This flag stays true unless the inserter combination check below rejects the
                // choices.
                bool hasBinderInformation = true;

                // Both install states are read as booleans with the invariant culture. The
                // combination check runs only when both the cover inserter and the tab paper
                // inserter report as installed.
                bool selectHasInserterOfCoverInsert = Convert.ToBoolean(this.m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.InstallStateOfCoverInserter), CultureInfo.InvariantCulture);
                bool tabInsertInstallState = Convert.ToBoolean(this.m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.InstallStateOfTabPaperInserter), CultureInfo.InvariantCulture);
                if (selectHasInserterOfCoverInsert && tabInsertInstallState)
                {
                    bool isSelectCoverInsertOfInserter = this.m_dialogUtility.GetFacadeAccessAgent().IsInserter(this.SettingsData.InsertedSheetSource.SelectedItem.ID);
                    bool isSelectTabInsertOfInserter = this.m_dialogUtility.GetFacadeAccessAgent().IsInserter(this.SettingsData.TabPaperSource.SelectedItem.ID);

                    // インサーターの合紙挿入かつ手差しのタブ紙挿入であるか判定する
                    if (isSelectCoverInsertOfInserter && !isSelectTabInsertOfInserter)
                    {
                        CDtMessageBox.ShowMessageBox(
                            this
                            , "MG_BND_0229");
                        hasBinderInformation = false;
                    }
                }

                if (hasBinderInformation)
                {
                    // With no error pending, the font size combo's value is pushed to its source,
                    // which runs its validation rules. A rule failure that reaches
                    // sizeComboValidateEventHandler sets the flag, so the second check below then
                    // keeps the dialog open.
                    if (DtValidationErrors.None.Equals(this.m_validationErrors))
                    {
                        BindingExpression bindingExpression = this.FontSizeComboBox.GetBindingExpression(CDtFontSizeComboBox.ValueProperty);
                        if (null != bindingExpression)
                        {
                            // A missing binding expression skips the push, and the dialog closes
                            // with whatever size is already in SettingsData.
                            bindingExpression.UpdateSource();
                        }
                    }

                    if (DtValidationErrors.None.Equals(this.m_validationErrors))
                    {
                        // Setting DialogResult closes the modal dialog with a true result, and
                        // GetSelectValueList can then be read.
                        this.DialogResult = true;
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フォントサイズコンボボックスValidateイベントハンドラです
        /// </summary>
        /// <param name="i_sender">送信元オブジェクト</param>
        /// <param name="i_args">イベントオブジェクト</param>
        private void sizeComboValidateEventHandler(object i_sender, ValidationErrorEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("sizeComboValidateEventHandler"));
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // Only newly added errors are handled; the removal of an error needs no action.
                if (ValidationErrorEventAction.Added.Equals(i_args.Action))
                {
                    // Validation is ignored once the dialog already has a result, or while the
                    // Cancel button holds keyboard focus. Pressing Cancel after typing an invalid
                    // size therefore neither shows a message nor corrects the value.
                    if (!this.DialogResult.HasValue && !this.CancelButton.IsKeyboardFocused)
                    {
                        // Only a failure of the size range rule sets the FontSize flag and shows a
                        // message. A format rule failure is corrected silently and does not block
                        // OK.
                        CDtFontSizeValidationRule rule = i_args.Error.RuleInError as CDtFontSizeValidationRule;
                        if (null != rule)
                        {
                            this.m_validationErrors |= DtValidationErrors.FontSize;
                            CDtMessageBox.ShowMessageBox(this, "MG_BND_0126", CDtMessageBox.FormatWarningCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.InvalidFontSizeError, CultureInfo.InvariantCulture)));
                        }

                        // 入力値を補正する
                        String coercedValue = null;
                        if (null != rule)
                        {
                            // Each rule's Coerce turns the rejected text carried in ErrorContent
                            // into a replacement value.
                            coercedValue = rule.Coerce(i_args.Error.ErrorContent.ToString());
                        }
                        else
                        {
                            CDtFontSizeFormatValidationRule formatRule = i_args.Error.RuleInError as CDtFontSizeFormatValidationRule;
                            if (null != formatRule)
                            {
                                coercedValue = formatRule.Coerce(i_args.Error.ErrorContent.ToString());
                            }
                        }

                        CDtPrintSettingsBasicItemData newItem =
                            new CDtPrintSettingsBasicItemData { Selected = true };

                        // If no rule produced a value, the size from before the dialog opened is
                        // used. For example, a held size of 10.5 becomes "10.5" under en-US.
                        if (String.IsNullOrEmpty(coercedValue))
                        {
                            newItem.Name = this.m_beforeFontSettings.Size.ToString(CultureInfo.CurrentCulture);
                        }
                        else
                        {
                            newItem.Name = coercedValue;
                        }

                        // The corrected item is created already marked Selected and is forced into
                        // the font size control data in place of the invalid text.
                        this.SettingsData.FontSize.CoerceSelectItem(newItem);

                        // UIスレッドのフォーカスを外すとViewException(Microsoft.Win32.Win32Exception (0x80004005): アプリケーションが呼び出しを行ったときに、スレッドがメッセージを処理していませんでした)が発生するので、回避する
                        Action recoverFocusAction = this.recoverFromValidationError;
                        // Focus is restored through the dispatcher at Normal priority, so it runs
                        // after this validation handler and the current input processing have
                        // finished.
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, recoverFocusAction);
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 検証エラーから回復する
        /// </summary>
        private void recoverFromValidationError()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // The combo regains focus only if a range error was flagged. In either case all
                // flags are then cleared, so the next OK click validates again.
                if (DtValidationErrors.FontSize.Equals((this.m_validationErrors & DtValidationErrors.FontSize)))
                {
                    this.FontSizeComboBox.Focus();
                }

                this.m_validationErrors = DtValidationErrors.None;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Windowが閉じられたときに呼ばれます
        /// </summary>
        /// <param name="i_sender">送信元オブジェクト</param>
        /// <param name="io_args">イベント引数</param>
        private void closedEventHandler(object i_sender, EventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);
                // Custom colours are saved back to the utility whenever the window closes, whether
                // through OK or Cancel.
                this.m_dialogUtility.SetCustomColors(this.FontColorPane.CustomColors);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Windowが描画された時に呼ばれます
        /// </summary>
        /// <param name="i_sender">送信元オブジェクト</param>
        /// <param name="io_args">イベント引数</param>
        private void loadedEventHandler(object i_sender, RoutedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);
                // The window is positioned relative to its owner before the front cover source
                // combo takes initial focus.
                CDtCommonUIControlsUtility.SetWindowStartupLocation(this, this.Owner);
                this.FrontCoverSourceComboBox.Focus();
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region 画面表示用処理
        /// <summary>
        /// 現在の装飾設定から、現在選択されている印刷設定の選択状態を更新します。
        /// </summary>
        private void updateSelection()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                //トグルボタンで表現する印刷設定と、チェック状態とする値
                var excludeAttributes = new Dictionary<DtAttribute, int> {
                    { DtAttribute.FrontCoverPrintMode, (int)DtCoverPrintMode.Yes },
                    { DtAttribute.BackCoverPrintMode, (int)DtCoverPrintMode.Yes },
                    { DtAttribute.InsertedSheetPrintMode, (int)DtInsertSheetPrintMode.Yes },
                };
                
                // 現在選択されている印刷設定を更新
                foreach (var control in this.SettingsData.GetAttributeToggleItemTable())
                {
                    int excludeValue = 0;
                    // Only toggles listed in the map above are updated. For each one, the document
                    // value is compared with its checked value.
                    if (excludeAttributes.TryGetValue(control.Key, out excludeValue))
                    {
                        object value = this.m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(control.Key);
                        if (value != null)
                        {
                            CDtPrintSettingsControlDataUtility.CheckToggleButton(
                                control.Value as CDtToggleButtonControlData,
                                (int)value,
                                excludeValue
                            );
                        }
                        else
                        {
                            // A missing document value for any of these toggles is treated as an
                            // error, and because this runs from the constructor, the dialog fails
                            // to open.
                            throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "印刷設定に{0}の設定が存在しません。", control.Key));
                        }
                    }
                }

                //タブ紙設定などは別の方法で表現するため、除外
                List<DtAlternativeKind> excludeAlternativeItems = new List<DtAlternativeKind>{
                    DtAlternativeKind.Font,
                    DtAlternativeKind.FontColor,
                    DtAlternativeKind.FontSize,
                    DtAlternativeKind.TabPaperFormat,
                    DtAlternativeKind.TabPaperColor,
                    DtAlternativeKind.TabPaperDirection,
                };

                foreach (var alternativeItem in this.SettingsData.GetAlternativeItemTable())
                {
                    if (!excludeAlternativeItems.Contains(alternativeItem.Key))
                    {
                        CDtPrintSettingsBasicItemsControlData controlData = alternativeItem.Value as CDtPrintSettingsBasicItemsControlData;

                        // Only alternative kinds that convert to a document attribute are selected
                        // here. Other control data is left as filled.
                        if (null != controlData && CDtPrintSettingsUtility.CanCanvertToAttributeIDFromAlternativeKind(alternativeItem.Key))
                        {
                            DtAttribute attribute = CDtPrintSettingsUtility.ConvertToAttributeIDFromAlternativeKind(alternativeItem.Key);
                            object value = this.m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(attribute);

                            if (null != value)
                            {
                                CDtPrintSettingsControlDataUtility.SelectPrintSettingsBasicItem(
                                    controlData,
                                    (int)value);
                            }
                            else
                            {
                                // As with the toggles, a convertible attribute missing from the
                                // document makes the whole initialisation throw.
                                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "印刷設定に{0}が存在しません。", attribute));
                            }
                        }
                    }
                }

                // These run after the loop above, because updateTabPrintSettingsSelection reads
                // TabPaperSource.SelectedItem, which the loop selects.
                this.updateTabPaperFormatSelection();
                this.updateTabPrintSettingsSelection();
                this.updatePaperOrderSelection();
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 現在の装飾設定から、現在選択されているタブ紙サイズ設定を更新します。
        /// </summary>
        private void updateTabPaperFormatSelection()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType() + "." + CIwLogger.GetMethodName("updateTabPaperFormatSelection"));

                // The document value is unboxed directly, so a missing TabPaperFormat value throws
                // instead of falling back.
                DtTabPaperFormat value = (DtTabPaperFormat)this.m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.TabPaperFormat);
                Guid embeddedTabCustomDataId = Guid.Empty;

                // Only a custom tab needs its data ID; every other format keeps an empty Guid,
                // which selectTabPaperFormatControlData ignores for non-custom formats.
                if (DtTabPaperFormat.CustomTab == value)
                {
                    CDtTabCustomData embeddedTabCustomData = this.m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.TabCustomData) as CDtTabCustomData;

                    if (null != embeddedTabCustomData)
                    {
                        embeddedTabCustomDataId = embeddedTabCustomData.DataId;
                    }
                }

                // The result is not checked. If no list item matches, the previous selection of
                // the control stays as it was.
                this.selectTabPaperFormatControlData(value, embeddedTabCustomDataId);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType() + "." + CIwLogger.GetMethodName("updateTabPaperFormatSelection"));
            }
        }

        /// <summary>
        /// 指定されたタブサイズを選択状態にします
        /// </summary>
        /// <param name="i_tabPaperFormat">選択するタブサイズの種類</param>
        /// <param name="i_customTabDataId">選択するカスタムタブのデータID</param>
        /// <returns>選択が成功した場合はtrue、失敗した場合はfalseを返します</returns>
        private bool selectTabPaperFormatControlData(DtTabPaperFormat i_tabPaperFormat, Guid i_customTabDataId)
        {
            bool result = false;

            // The first matching item wins and the search stops there. When nothing matches, the
            // method returns false and leaves the selection unchanged.
            foreach (var item in this.SettingsData.TabPaperFormat.Items)
            {
                // A built-in format is matched by its integer ID, and the custom tab ID is
                // ignored.
                if (DtTabPaperFormat.CustomTab != i_tabPaperFormat)
                {
                    if (item.ID == (int)i_tabPaperFormat)
                    {
                        this.SettingsData.TabPaperFormat.CoerceSelectItem(item);
                        result = true;
                        break;
                    }
                }
                else
                {
                    // A custom tab is matched only by CustomTabDataId, so several custom tabs
                    // sharing the same format ID can be told apart.
                    if (i_customTabDataId.Equals(item.CustomTabDataId))
                    {
                        this.SettingsData.TabPaperFormat.CoerceSelectItem(item);
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// タブ紙印刷設定選択状態を更新します
        /// </summary>
        private void updateTabPrintSettingsSelection()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("updateTabPrintSettingsSelection"));

                object value = this.m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.TabPrintSettings);

                // A missing tab print settings value aborts initialisation, just like the other
                // required attributes.
                if (null == value)
                {
                    throw new InvalidOperationException("印刷設定にタブ耳の設定が存在しません。");
                }

                // A value of another type becomes null through the cast, and the overload then
                // throws when it reads it.
                this.updateTabPrintSettingsSelection(value as CDtTabPrintSettings);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("updateTabPrintSettingsSelection"));
            }
        }

        /// <summary>
        /// タブ紙印刷設定選択状態を更新します
        /// </summary>
        /// <param name="i_tabPrintSettings">印刷設定に設定されたタブ紙印刷設定</param>
        private void updateTabPrintSettingsSelection(CDtTabPrintSettings i_tabPrintSettings)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_tabPrintSettings);

                bool hasFontColor = false;
                bool hasTabPrintAlignmentSelection = false;

                // With an inserter tab paper source, chapter-name printing is forced off
                // regardless of the stored settings, matching the tab source handler.
                if (!this.m_dialogUtility.GetFacadeAccessAgent().IsInserter(this.SettingsData.TabPaperSource.SelectedItem.ID))
                {
                    this.SettingsData.IsPrintChapterName.IsChecked = i_tabPrintSettings.IsPrint;
                }
                else
                {
                    this.SettingsData.IsPrintChapterName.IsChecked = false;
                }

                // Fonts are matched by invariant culture name. If none matches, the font selection
                // stays as it was.
                foreach (var fontName in this.SettingsData.FontName.Items)
                {
                    if (fontName.InvariantCultureFontName.Equals(i_tabPrintSettings.FontSettings.Font))
                    {
                        this.SettingsData.FontName.SelectedItem = fontName;
                        break;
                    }
                }

                // The size is shown through a new item rather than a list entry, so a stored size
                // not in the choice list still appears, formatted in the current culture.
                CDtPrintSettingsBasicItemData fontSize = new CDtPrintSettingsBasicItemData();
                fontSize.Name = i_tabPrintSettings.FontSettings.Size.ToString(CultureInfo.CurrentCulture);
                fontSize.Selected = true;
                this.SettingsData.FontSize.SelectedItem = fontSize;

                // The colour pane is bound to the utility and given its saved custom colours
                // before the colour selection is made.
                this.FontColorPane.DataContext = this.m_dialogUtility;
                this.FontColorPane.CustomColors = this.m_dialogUtility.GetCustomColors();
                foreach (var fontColor in this.SettingsData.FontColor.Items)
                {
                    // Colours are compared by ARGB value. A colour equal to a list entry but
                    // created differently, such as by name versus by components, still matches.
                    if (fontColor.Color.ToArgb().Equals(i_tabPrintSettings.FontSettings.Color.ToArgb()))
                    {
                        this.SettingsData.FontColor.SelectedItem = fontColor;
                        hasFontColor = true;
                        break;
                    }
                }

                // The alignment enum is converted to its integer value so it can be compared with
                // the item IDs.
                int tabPrintAlignment = Convert.ToInt32(i_tabPrintSettings.Alignment, CultureInfo.CurrentCulture);

                foreach (var tabPrintAlignmentItem in this.SettingsData.TabPrintAlignment.Items)
                {
                    if (tabPrintAlignmentItem.ID == tabPrintAlignment)
                    {
                        this.SettingsData.TabPrintAlignment.SelectedItem = tabPrintAlignmentItem;
                        hasTabPrintAlignmentSelection = true;
                        break;
                    }
                }

                // If the stored alignment has no item, the first alignment is selected instead. An
                // empty list leaves the selection unset.
                if (!hasTabPrintAlignmentSelection && 0 < this.SettingsData.TabPrintAlignment.Items.Count)
                {
                    this.SettingsData.TabPrintAlignment.SelectedItem = this.SettingsData.TabPrintAlignment.Items[0];
                }

                // If the stored colour has no entry, it is appended as a custom colour item with
                // an ID equal to the old count. For example, with 8 items the new one gets ID 8. A
                // later call with the same colour then finds this entry.
                if (!hasFontColor && (0 < this.SettingsData.FontColor.Items.Count))
                {
                    CDtColorItemData colorItem = CDtColorItemData.CreateCustomColorItem(i_tabPrintSettings.FontSettings.Color);
                    colorItem.ID = this.SettingsData.FontColor.Items.Count;
                    colorItem.Selected = true;
                    this.SettingsData.FontColor.Items.Add(colorItem);
                    this.SettingsData.FontColor.SelectedItem = colorItem;
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 合紙挿入順序選択状態を更新します
        /// </summary>
        private void updatePaperOrderSelection()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                object value = this.m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.DecoretionPaperOrder);
                // The paper order is required. A missing value throws, like the other required
                // attributes.
                if (null == value)
                {
                    throw new InvalidOperationException("印刷設定に合紙の挿入順序が存在しません。");
                }
                DtPaperOrderSelection paperOrderSelection = (DtPaperOrderSelection)value;
                // The stored selection is overwritten only when it differs from the current one.
                if (this.SettingsData.PaperOrder.SelectedItem != paperOrderSelection)
                {
                    this.SettingsData.PaperOrder.SelectedItem = paperOrderSelection;
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 装飾情報のアイテム初期化処理です
        /// </summary>
        private void initializeDecorationSettings()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // The lists must be filled before updateState checks item counts and before
                // updateSelection searches the items for the document's values.
                this.updateAlternative();
                this.updateState();
                this.updateSelection();
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 初期化後の候補更新処理です
        /// </summary>
        private void updateAlternative()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // The font, size, colour and tab format lists come from dedicated facade calls.
                // Every other kind is filled from GetPrintSettingsAlternative.
                foreach (var item in this.SettingsData.GetAlternativeItemTable())
                {
                    if (DtAlternativeKind.FontSize.Equals(item.Key))
                    {
                        this.updateFontSizeAlternative();
                    }
                    else if (DtAlternativeKind.Font.Equals(item.Key))
                    {
                        this.updateFontNameAlternative();
                    }
                    else if (DtAlternativeKind.FontColor.Equals(item.Key))
                    {
                        this.updateFontColorAlternative();
                    }
                    else if (DtAlternativeKind.TabPaperFormat.Equals(item.Key))
                    {
                        this.updateTabPaperFormatAlternative();
                    }
                    else
                    {
                        IList<IDtAlternativeItem> alternatives = this.m_dialogUtility.GetFacadeAccessAgent().GetPrintSettingsAlternative(item.Key);
                        // A null list from the facade, or control data of another type, leaves
                        // that control's items unchanged.
                        if (null != alternatives)
                        {
                            CDtPrintSettingsBasicItemsControlData itemData = item.Value as CDtPrintSettingsBasicItemsControlData;
                            if (null != itemData)
                            {
                                itemData.SetItems(alternatives);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 初期化後のフォント名更新処理です
        /// </summary>
        private void updateFontNameAlternative()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                ObservableCollection<CDtFontNameItemData> fontNames = this.m_dialogUtility.GetFacadeAccessAgent().GetFontNameAlternative();

                // The list is cleared and refilled, so calling this again replaces the fonts
                // rather than adding duplicates.
                this.SettingsData.FontName.Items.Clear();
                foreach (var fontName in fontNames)
                {
                    this.SettingsData.FontName.Items.Add(fontName);
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 初期化後のフォントサイズ更新処理です
        /// </summary>
        private void updateFontSizeAlternative()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                IList<CDtPrintSettingsBasicItemData> fontSize = this.m_dialogUtility.GetFacadeAccessAgent().GetFontSizeAlternative();

                // Each call replaces the size list with the facade's current choices.
                this.SettingsData.FontSize.Items.Clear();
                foreach (var itemID in fontSize)
                {
                    this.SettingsData.FontSize.Items.Add(itemID);
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 初期化後のフォント色更新項目です
        /// </summary>
        private void updateFontColorAlternative()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                IList<CDtColorItemData> fontColor = this.m_dialogUtility.GetFacadeAccessAgent().GetFontColorAlternative();

                // Each call replaces the colour list. Custom colour items appended by
                // updateTabPrintSettingsSelection are removed as well.
                this.SettingsData.FontColor.Items.Clear();
                foreach (var itemID in fontColor)
                {
                    this.SettingsData.FontColor.Items.Add(itemID);
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 初期化後のタブ紙サイズ紙更新処理です
        /// </summary>
        private void updateTabPaperFormatAlternative()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("updateTabPaperFormatAlternative"));

                // The list is cleared before the facade is asked for choices, so a null result
                // leaves the format list empty.
                this.SettingsData.TabPaperFormat.Items.Clear();

                IList<CDtTabFormatAlternativeItem> alternatives = this.m_dialogUtility.GetFacadeAccessAgent().GetTabFormatAlternative();
                if (null != alternatives)
                {
                    foreach (var alternative in alternatives)
                    {
                        // Each alternative is wrapped in a new control item built from its tab
                        // custom data, and its display and identity fields are copied onto that
                        // item.
                        CDtTabFormatItemData controlItemData = new CDtTabFormatItemData(alternative.TabCustomData);

                        // Separators get an ID of -1 instead of the alternative's ID. IsSeparator
                        // at this point is whatever the constructor set, and it is overwritten
                        // from the alternative further down.
                        controlItemData.ID = (!controlItemData.IsSeparator) ? alternative.ID : -1;
                        controlItemData.Name = alternative.Name;
                        controlItemData.ShortName = alternative.ShortName;
                        controlItemData.LongName = alternative.LongName;
                        // Every item is tagged with the decoration dialog's tab format binding
                        // key.
                        controlItemData.ItemKey = DtBindingSourceKey.DecorationDialog_TabPaperFormat;
                        controlItemData.IconSource = alternative.IconSource;
                        controlItemData.IconSource16 = alternative.IconSource16;
                        controlItemData.IconSource32 = alternative.IconSource32;
                        // The custom tab data ID is copied because selectTabPaperFormatControlData
                        // matches custom tabs by this value.
                        controlItemData.CustomTabDataId = alternative.CustomTabDataId;
                        controlItemData.IsNameFromDevice = alternative.IsNameFromDevice;
                        controlItemData.IsEnabled = alternative.IsEnabled;
                        controlItemData.IsSeparator = alternative.IsSeparator;
                        this.SettingsData.TabPaperFormat.Items.Add(controlItemData);
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("updateTabPaperFormatAlternative"));
            }
        }

        /// <summary>
        /// 初期化後の更新項目です
        /// </summary>
        private void updateState()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // All source and setting controls are enabled after their lists are filled. The
                // print checkboxes are left to the source change handlers.
                this.SettingsData.FrontCoverSource.IsEnabled = true;
                this.SettingsData.InsertedSheetSource.IsEnabled = true;
                this.SettingsData.BackCoverSource.IsEnabled = true;
                this.SettingsData.TabPaperSource.IsEnabled = true;
                this.SettingsData.TabPaperFormat.IsEnabled = true;
                this.SettingsData.TabPaperOrder.IsEnabled = true;
                // The tab paper type control is enabled only when it has choices, which matches
                // GetSelectValueList omitting the type for an empty list.
                if (0 != this.SettingsData.TabPaperType.Items.Count)
                {
                    this.SettingsData.TabPaperType.IsEnabled = true;
                }
                this.SettingsData.FontName.IsEnabled = true;
                this.SettingsData.FontSize.IsEnabled = true;
                this.SettingsData.FontColor.IsEnabled = true;
                this.SettingsData.TabPrintAlignment.IsEnabled = true;
                this.SettingsData.PaperOrder.IsEnabled = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// タブサイズ用のControl.ItemDataを取得する
        /// </summary>
        /// <param name="tabPaperFormatName">タブサイズの表示名</param>
        /// <returns>tabPaperFormatNameで指定された文字列と同じ名称のCDtTabFormatItemData</returns>
        private CDtTabFormatItemData getTabFormatControlItemData(string tabPaperFormatName)
        {
            CDtTabFormatItemData result = null;
            // Items are compared by display Name using current-culture rules. The first equal name
            // is returned, and the method returns null when none matches.
            foreach (var item in this.SettingsData.TabPaperFormat.Items)
            {
                if (string.Equals(tabPaperFormatName, item.Name, StringComparison.CurrentCulture))
                {
                    result = item;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// カスタムタブの印刷設定がタブ紙設定と重複していた場合、カスタムタブの印刷設定をタブ紙設定に適用するか確認する
        /// </summary>
        /// <param name="i_tabPaperFormat">タブサイズの種類</param>
        /// <param name="i_tabCustomData">カスタムタブのデータ</param>
        /// <returns>取り消された場合はtrue</returns>
        private bool setCustomTabSettings(DtTabPaperFormat i_tabPaperFormat, CDtTabCustomData i_tabCustomData)
        {
            bool isConflicted = false;
            // Anything other than a custom tab with data returns false immediately, and the
            // document is left untouched.
            if ((DtTabPaperFormat.CustomTab == i_tabPaperFormat) 
                && (null != i_tabCustomData))
            {
                IDictionary<DtAttribute, object> customTabAttributeValueList = new Dictionary<DtAttribute, object>();
                customTabAttributeValueList.Add(DtAttribute.TabPaperFormat, i_tabPaperFormat);
                customTabAttributeValueList.Add(DtAttribute.TabCustomData, i_tabCustomData);

                // The custom tab format and its data are applied through the facade. The callback
                // then reads the resulting format: if it is no longer CustomTab, a message is
                // shown and a conflict is recorded. The callback always returns false.
                this.m_dialogUtility.GetFacadeAccessAgent().SetApplyDocumentValues(
                    customTabAttributeValueList, 
                    (i_attributeLis) =>
                    {
                        DtTabPaperFormat tabPaperFormat = (DtTabPaperFormat)this.m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.TabPaperFormat);

						// BMDK-5021
						// 重複設定を採用しない場合は、カスタムタブ → 機内紙への設定を採用しないので
						// ダイアログを閉じる救済処理は以下の条件になる
						if (tabPaperFormat != DtTabPaperFormat.CustomTab)
						{
							CDtMessageBox.ShowMessageBox(
								this
								, "MG_BND_0244"
								, CDtMessageBox.FormatWarningCode("BND", 106));
							// isConflicted is captured by the callback and read after the call
							// returns, so it is only reported if the facade invoked the callback
							// before SetApplyDocumentValues returned.
							isConflicted = true;
						}

						return false;
                    });

                // All print settings are cancelled after the trial apply, so this check does not
                // leave the custom tab applied to the document.
                this.m_dialogUtility.GetFacadeAccessAgent().CancelAllPrintSettings();
            }

            // True means a conflict was reported. Callers then revert the tab format selection
            // instead of applying the custom tab's print settings.
            return isConflicted;
        }
        #endregion
        #endregion

        #region 内部型

        /// <summary>
        /// 検証エラーの種類
        /// </summary>
        [Flags]
        private enum DtValidationErrors : int
        {
            /// <summary>
            /// エラーなし
            /// </summary>
            None = 0,

            /// <summary>
            /// フォントサイズのエラー
            /// </summary>
            FontSize = 1,
        }

        #endregion
    }
}
