/*
 * Implements a WPF window that lists the stamps held by a CDtStampControl in the view model and
 * lets the user add, edit, delete, duplicate, reorder, show or hide them, with a live preview of
 * the selected stamp. The constructor initialises the stamp control from the temporary folder,
 * probes the user stamp file, and reports load problems by message box. Each operation updates the
 * stamp control first and then rebuilds the bound StampListSource through updateStampList, so list
 * indexes always mirror the control's enumeration order. When the window closes, MergeStampData
 * reports every ID change to stampDataChangeIdHandler, which fills the rename dictionary and the
 * void-ID list. Callers read those results afterwards through GetModifiedStampID and
 * IsBecomeVoidStampID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.StampXmlExtensions;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageStampDialog
{
    using Image = System.Windows.Controls.Image;
    /// <summary>
    /// ManegeStampDialog.xaml の相互作用ロジック
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public sealed partial class CDtManegeStampDialog: Window
    {
        /// <summary>
        /// 名前の最大長
        /// </summary>
        private const int s_maxTextLength = 31;
        #region メンバ

        /// <summary>
        /// Maps a stamp ID from before the dialog to its ID after the merge; built only in
        /// window_ClosingHandler and null before closing or after a failed merge.
        /// </summary>
        private IDictionary<string, string> m_modifiedStampIdDictionary;

        /// <summary>
        /// IDs that became unusable through removal or hiding; like the dictionary, it is null
        /// until the window closes and null again if the merge throws.
        /// </summary>
        private IList<string>               m_becomeVoidStampIdList;

        /// <summary>
        /// Set to true the first time MergeStampData reports any change; it is exposed through
        /// IsEdited and is never reset.
        /// </summary>
        private bool _isEdited;
        #endregion

        #region プロパティ

        /// <summary>
        /// コンストラクタが完了したかどうか
        /// </summary>
        public bool IsConstructorSuccess { get; set; }

        /// <summary>
        /// ダイアログ表示中に編集がなされたかどうかフラグ
        /// </summary>
        public bool IsEdited { get { return _isEdited; } }
        /// <summary>
        /// 編集中日付形式.
        /// </summary>
        public CDtDateFormatManager DateFormatManager {get; set;}

        /// <summary>
        /// スタンプ管理ダイアログViewModel
        /// </summary>
        public CDtManageStampDialogViewModel ManageStampDialogViewModel { get; private set; }

        /// <summary>
        /// 一時フォルダパス
        /// </summary>
        private string m_temporaryPath = string.Empty;

        #endregion

        #region コンストラクタ
        /// <summary>
        /// インスタンスを初期化する。
        /// </summary>
        public CDtManegeStampDialog(bool isFirstOpen, string i_temporaryPath)
        {
            // InitializeComponent must run first because the later steps use named controls such
            // as StampList.
            this.InitializeComponent();

            this.Icon = CDtUIUtility.GetIcon();

            this.m_temporaryPath = i_temporaryPath;

            // Starts as false and becomes true only once every handled initialisation error has
            // been dealt with; updateStampList can set it back to false.
            IsConstructorSuccess = false;

            // The view model holds the back reference to this window and is the DataContext, so
            // XAML bindings resolve against it.
            ManageStampDialogViewModel = new CDtManageStampDialogViewModel();
            ManageStampDialogViewModel.DialogWindow = this;
            this.DataContext = ManageStampDialogViewModel;

            // Set to an empty collection before the stamp control is created, so updateStampList
            // and the handlers always have a list to clear and fill.
            ManageStampDialogViewModel.StampListSource = new System.Collections.ObjectModel.Collection<CDtStampListItem>();

            // Records which file failed during Initialize; the catch blocks below read it from the
            // stamp control to choose the message.
            FileControl.InitialErrorFiles errorFile = FileControl.InitialErrorFiles.None;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                              "CDtManegeStampDialog ... call CDtStampControl()", null);
                ManageStampDialogViewModel.StampControl = new FileControl.CDtStampControl();
                // Loads stamp data into the temporary folder; the outer catch blocks handle the
                // file and XML exceptions it throws.
                ManageStampDialogViewModel.StampControl.Initialize(this.m_temporaryPath);

                string userStampFileName = ManageStampDialogViewModel.StampControl.GetUserStampFileName();
                try
                {
                    // Opens the user stamp file for read and write and closes it at once, only to
                    // test whether it is locked or not writable. FileNotFoundException and
                    // DirectoryNotFoundException derive from IOException, so failures of this
                    // probe land in the catch below and never reach the outer handlers.
                    using (new FileStream(userStampFileName, FileMode.Open, FileAccess.ReadWrite))
                    {
                    }
                }
                catch (IOException)
                {
                    // Messages appear only on the first open, so reopening the dialog does not
                    // repeat the same warning.
                    if (isFirstOpen)
                    {
                        //ファイルが使用中 (オープンしようとしたときに発生。)
                        CDtShowMessageBox.ShowMessageBox("MG_ANO_0070", "WANO81028", new[] { userStampFileName });
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    if (isFirstOpen)
                    {
                        //アクセス権限なし (オープンしようとしたときに発生。)
                        CDtShowMessageBox.ShowMessageBox("MG_ANO_0070", "WANO81029", new[] { userStampFileName });
                    }
                }
            }
            catch (FileNotFoundException)
            {
                if (isFirstOpen)
                {
                    // A missing file produces a message only when the failing file is the default
                    // stamp file; other cases pass silently.
                    errorFile = ManageStampDialogViewModel.StampControl.GetInitialErrorFile();
                    if (errorFile == FileControl.InitialErrorFiles.DefaultFile)
                    {
                        //初期スタンプ設定ファイル読込失敗
                        CDtShowMessageBox.ShowMessageBox("MG_ANO_0040", "WANO81014");
                    }
                }
            }
            catch (XmlException)
            {
                if (isFirstOpen)
                {
                    // Any XML failure that is not in the user file is reported as a default
                    // settings file failure.
                    errorFile = ManageStampDialogViewModel.StampControl.GetInitialErrorFile();
                    if (errorFile == FileControl.InitialErrorFiles.UserFile)
                    {
                        //ユーザスタンプ情報ファイル読込失敗
                        CDtShowMessageBox.ShowMessageBox("MG_ANO_0071", "WANO81031");
                    }
                    else
                    {
                        //初期スタンプ設定ファイル読込失敗
                        CDtShowMessageBox.ShowMessageBox("MG_ANO_0040", "WANO81015");
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                // A temporary file access problem is reported on every open, while the default
                // file and user file cases are limited to the first open.
                errorFile = ManageStampDialogViewModel.StampControl.GetInitialErrorFile();
                if (errorFile == FileControl.InitialErrorFiles.TemporaryFile)
                {
                    //アクセス権限なし
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0068", "WANO81026", new[] { ManageStampDialogViewModel.StampControl.GetTemporaryStampFileName() });
                }
                else if (errorFile == FileControl.InitialErrorFiles.DefaultFile &&
                   isFirstOpen)
                {
                    //あくせすけんげん
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0041", "WANO81017", new[] { ManageStampDialogViewModel.StampControl.GetDefaultStampFile() });
                }
                else if (errorFile == FileControl.InitialErrorFiles.UserFile &&
                   isFirstOpen)
                {
                    //アクセス権限なし
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0070", "WANO81030", new[] { ManageStampDialogViewModel.StampControl.GetUserStampFileName() });
                }
            }
            catch (DirectoryNotFoundException)
            {
                if (isFirstOpen)
                {
                    //ファイルが見つからない
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0041", "WANO81016", new[] { ManageStampDialogViewModel.StampControl.GetDefaultStampFile() });
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "", null);
            }
            // Reached after any handled error as well, so the list is still loaded from whatever
            // the stamp control holds.
            this.IsConstructorSuccess = true;
            this.updateStampList();

            // The StampList binds to the collection itself, not to the view model.
            this.StampList.DataContext = ManageStampDialogViewModel.StampListSource;
        }

        #endregion
#region インターフェース

        /// <summary>
        /// スタンプ情報リストを取得する.
        /// </summary>
        /// <returns>リスト.</returns>
        internal IList<FileControl.CDtStampData> GetStampDataList()
        {
            // Stays null if the query throws, and the log then records a null return.
            IList<FileControl.CDtStampData> result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtManegeStampDialog.GetStampDataList");
                // Skips items without StampData and returns a new list, so callers cannot change
                // the bound collection through it.
                result = ManageStampDialogViewModel.StampListSource.Cast<CDtStampListItem>()
                                                    .Where(item => item.StampData != null)
                                                    .Select(item => item.StampData)
                                                    .ToList();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtManegeStampDialog.GetStampDataList","Return = {0}",result);
            }
            return result;
        }

        /// <summary>
        /// 編集後ID取得.
        /// </summary>
        /// <param name="i_stampId">編集前ID</param>
        /// <returns>IDが変更されていなければnull,変更されていれば編集後のID</returns>
        internal string GetModifiedStampID(string i_stampId)
        {
            // Null means one of three things: the ID is null or empty, the dictionary has not been
            // built yet, or the stamp kept its ID.
            string result = null;

            if (!string.IsNullOrEmpty(i_stampId) &&
                this.m_modifiedStampIdDictionary != null &&
                this.m_modifiedStampIdDictionary.Keys.Contains(i_stampId))
            {
                result = this.m_modifiedStampIdDictionary[i_stampId];
            }
            return result;
        }

        /// <summary>
        /// 無効になったスタンプIDかどうか判定する.
        /// </summary>
        /// <param name="i_stampId">スタンプID.</param>
        /// <returns>無効になったかどうか.</returns>
        internal bool IsBecomeVoidStampID(string i_stampId)
        {
            bool result = false;

            // Returns false before the window has closed or after a failed merge, because the list
            // is null in both cases.
            if (!string.IsNullOrEmpty(i_stampId) &&
                this.m_becomeVoidStampIdList != null)
            {
                result = this.m_becomeVoidStampIdList.Contains(i_stampId);
            }
            return result;
        }
        #endregion

        #region イベントハンドラ

        #region スタンプリスト

        /// <summary>
        /// スタンプ一覧 選択項目が変更された
        /// </summary>
        private void stampList_SelectionChangedHandler(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {

                // The preview is refreshed inside try so that the button states in finally are
                // recalculated even if the preview throws.
                CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("stampList_SelectionChangedHandler"));

                this.updatePreview();
            }
            finally
            {
                // With no selection, every button that needs a selected item is disabled.
                if (this.StampList.SelectedIndex == -1)
                {
                    this.EditButton.IsEnabled = false;
                    this.DeleteButton.IsEnabled = false;
                    this.ReproduceButton.IsEnabled = false;
                    this.UpButton.IsEnabled = false;
                    this.DownButton.IsEnabled = false;
                }
                else
                {
                    // Index 0 cannot move up, and it can move down only if another item exists.
                    // For example, with 3 items and index 2 selected, Up is enabled and Down is
                    // disabled.
                    if (this.StampList.SelectedIndex == 0)
                    {
                        this.UpButton.IsEnabled = false;
                        if (this.StampList.Items.Count == 1)
                        {
                            this.DownButton.IsEnabled = false;
                        }
                        else
                        {
                            this.DownButton.IsEnabled = true;
                        }
                    }
                    else if (this.StampList.SelectedIndex == this.StampList.Items.Count - 1)
                    {
                        this.UpButton.IsEnabled = true;
                        this.DownButton.IsEnabled = false;
                    }
                    else
                    {
                        this.UpButton.IsEnabled = true;
                        this.DownButton.IsEnabled = true;
                    }

                    // Default stamps can only be duplicated, never edited or deleted.
                    if (this.ManageStampDialogViewModel.StampListSource[this.StampList.SelectedIndex].StampData.Stamp == FileControl.Stamps.Default)
                    {
                        this.EditButton.IsEnabled = false;
                        this.DeleteButton.IsEnabled = false;
                        this.ReproduceButton.IsEnabled = true;
                    }
                    else
                    {
                        this.EditButton.IsEnabled = true;
                        this.DeleteButton.IsEnabled = true;
                        this.ReproduceButton.IsEnabled = true;
                    }

                    // Runs only when an item is selected; with no selection the display and hide
                    // buttons keep their previous state.
                    this.updateDisplayButton();
                }
            }
        }

        #endregion

        #region 追加ボタン

        /// <summary>
        /// 追加ボタンをクリックしたとき
        /// </summary>
        private void addButton_ClickHandler(object sender, RoutedEventArgs e)

        {
            CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("addButton_ClickHandler"));

            bool? result = null;
            // The child dialog shares the temporary path and date format, and PrepareStampAdding
            // hands it the same stamp control, so a confirmed add is already registered there.
            using (CDtStampDialog dialog = new CDtStampDialog(this.m_temporaryPath))
            {
                dialog.DateFormatManager = this.DateFormatManager;
                dialog.Initialize();
                dialog.PrepareStampAdding(ManageStampDialogViewModel.StampControl);
                dialog.Title = this.FindResource("DialogTitleForStampAdd") as string;
                CDtCommonUIControlsUtility.SetWindowStartupLocation(dialog, this);
                result = dialog.ShowDialog();
                CDtDefines.LOGGER.LogCommand(false,dialog.GetType().FullName, "Result[{0}]", result);
            }
            // Null or false means the user cancelled, and the list is left untouched.
            if (result == true)
            {
                //リストに突っ込む
                this.StampList.BeginInit();
                // Rebuilds the list from the stamp control and selects the last entry, on the
                // assumption that the new stamp appears at the end of the control's enumeration.
                this.updateStampList();
                this.StampList.SelectedItem = this.StampList.Items.GetItemAt(this.ManageStampDialogViewModel.StampListSource.Count - 1);
                this.StampList.EndInit();

                // setFocusToListItem follows the collection view's current item rather than
                // SelectedItem, so the current item must be moved as well.
                this.StampList.Items.MoveCurrentToLast();
                this.StampList.ScrollIntoView(this.StampList.SelectedItem);
                this.setFocusToListItem();
            }
        }
        #endregion

        #region 閉じるボタン

        /// <summary>
        /// 閉じるボタンをクリックした.
        /// </summary>
        private void closeButton_ClickHandler(object sender, RoutedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("closeButton_ClickHandler"));

            this.Close();
        }
        #endregion

        #region アクセスキーハンドラ
        /// <summary>
        /// アクセスキーハンドラ
        /// </summary>
        private void stampList_AccessKeyPressedHandler(object sender, AccessKeyPressedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("stampList_AccessKeyPressedHandler"));

            //現在選択してるアイテムにフォーカスを移す
            ListBoxItem lbi = this.StampList.ItemContainerGenerator.ContainerFromItem(this.StampList.SelectedItem) as ListBoxItem;
            // If the selected item has no generated container, for example because it is off
            // screen or nothing is selected, the code falls back to the first item.
            if (lbi != null)
            {
                lbi.Focus();
                return;
            }

            //選択中のアイテムがなければ一番上のアイテムを選択してフォーカスを移す
            if (0 < this.StampList.Items.Count)
            {
                lbi = this.StampList.ItemContainerGenerator.ContainerFromItem(this.StampList.Items[0]) as ListBoxItem;
                if (lbi != null)
                {
                    lbi.IsSelected = true;
                    lbi.Focus();
                }
            }
        }
        #endregion

        #region 削除ボタン
        /// <summary>
        /// 削除ボタンをクリックした.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void deleteButton_ClickHandler(object sender, RoutedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("deleteButton_ClickHandler"));

            //スタンプリスト
            CDtStampListItem selectedStampListItem = this.ManageStampDialogViewModel.StampListSource[this.StampList.SelectedIndex];
            //このスタンプを削除しますか
            DtMessageResult result = CDtShowMessageBox.ShowMessageBox("MG_ANO_0018", string.Empty, new[] { selectedStampListItem.Title });
            
            // Either OK or Yes counts as confirmation, whichever buttons the message box shows.
            if (result == DtMessageResult.OK || result == DtMessageResult.Yes)
            {
                // The index is kept so that, after removal, the item now at the same position can
                // be selected.
                int index = this.StampList.SelectedIndex;
                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                              "CDtManegeStampDialog ... call IDtStampControl.UnRegisterStampData()", null);
                    //スタンプ情報を削除
                    FileControl.CDtStampData dataClone = selectedStampListItem.StampData.Clone() as FileControl.CDtStampData;
                    // A clone is handed to the control. If this call throws, the list item is not
                    // removed, because RemoveAt runs only afterwards.
                    ManageStampDialogViewModel.StampControl.UnRegisterStampData(dataClone);

                    //リストから消す
                    StampList.BeginInit();
                    this.ManageStampDialogViewModel.StampListSource.RemoveAt(index);
                    StampList.EndInit();
                    // If the deleted item was last, the new last item is selected. For example,
                    // deleting index 2 of 3 leaves a count of 2, which is not greater than 2, so
                    // index 1 is selected.
                    if (this.ManageStampDialogViewModel.StampListSource.Count != 0)
                    {
                        if (this.ManageStampDialogViewModel.StampListSource.Count <= index)
                        {//最後のアイテムを選択
                            this.StampList.SelectedItem = this.StampList.Items.GetItemAt(this.ManageStampDialogViewModel.StampListSource.Count - 1);
                            this.StampList.Items.MoveCurrentToLast();
                        }
                        else
                        {
                            //同じ位置のアイテムを選択
                             this.StampList.SelectedItem = this.StampList.Items.GetItemAt(index);
                            this.StampList.Items.MoveCurrentToPosition(index);
                        }
                    }
                    else
                    {
                        //SelectionChangedが呼ばれないのでプレビューを書き換える
                        this.updatePreview();
                    }
                }
                catch (UnauthorizedAccessException exp)
                {
                    CDtDefines.LOGGER.LogErrorException(exp);
                    //権限なし
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0019", "WANO81203");
                    // Puts the current position back on the item that could not be deleted, so
                    // that focus returns to it.
                    this.StampList.Items.MoveCurrentToPosition(index);
                }
                catch (Exception exp)
                {
                    CDtDefines.LOGGER.LogErrorException(exp);
                    //スタンプ削除失敗
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0042", "WANO81200");
                    this.StampList.Items.MoveCurrentToPosition(index);
                }
                finally
                {
                    CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "", null);
                }
                // Focus moves to the list item and then back to the Delete button, so repeated
                // presses keep working.
                this.setFocusToListItem();
                this.DeleteButton.Focus();
            }
        }
        #endregion

        #region 編集ボタン

        /// <summary>
        /// 編集ボタンをクリックした.
        /// </summary>
        private void editButton_ClickHandler(object sender, RoutedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("editButton_ClickHandler"));

            CDtStampListItem selectedStampListItem = this.ManageStampDialogViewModel.StampListSource[this.StampList.SelectedIndex];

            bool? result = null;

            using (CDtStampDialog dialog = new CDtStampDialog(this.m_temporaryPath))
            {
                dialog.DateFormatManager = DateFormatManager;
                // The stamp's own data, not a clone, is passed for editing; the list is then
                // reloaded from the control.
                FileControl.CDtStampData data = selectedStampListItem.StampData;
                CDtCommonUIControlsUtility.SetWindowStartupLocation(dialog, this);
                dialog.Initialize();
                dialog.PrepareStampEditAndSave(data, ManageStampDialogViewModel.StampControl);
                dialog.Title = this.FindResource("DialogTitleForStampEdit") as string;
                result = dialog.ShowDialog();
                CDtDefines.LOGGER.LogCommand(false,dialog.GetType().FullName, "Result[{0}]", result);

            }
            if (result == true)
            {
                // The same position is reselected after reload, since editing does not change the
                // order.
                int index = this.StampList.SelectedIndex;
                this.StampList.BeginInit();
                this.updateStampList();
                this.StampList.SelectedItem = this.StampList.Items.GetItemAt(index);
                this.StampList.EndInit();
                // The preview is redrawn explicitly because reselecting the same index may not
                // raise SelectionChanged.
                this.StampList.Items.MoveCurrentToPosition(this.StampList.SelectedIndex);
                this.updatePreview();
                this.setFocusToListItem();
                this.EditButton.Focus();
            }
        }
        #endregion

        #region 複製ボタン

        /// <summary>
        /// 複製ボタンをクリックした.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void reproduceButton_ClickHandler(object sender, RoutedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("reproduceButton_ClickHandler"));

            //選択中のスタンプ情報
            FileControl.CDtStampData selectedStampData = this.ManageStampDialogViewModel.StampListSource[this.StampList.SelectedIndex].StampData.Clone() as FileControl.CDtStampData;
            //最後の要素
            CDtStampListItem lastItem = this.ManageStampDialogViewModel.StampListSource.Last();
            // Candidate names are Name(1), Name(2) and so on. For example, if "A(1)" already
            // exists, "A" is duplicated as "A(2)".
            int cntParen = 1;
            string name = string.Empty;

            while (cntParen < double.MaxValue)
            {
                //選択中のスタンプ名に連番を付ける
                name = selectedStampData.Name + "(" + cntParen.ToString(System.Globalization.CultureInfo.CurrentCulture) + ")";

                // The whole candidate, including the suffix, must fit in 31 characters. A
                // 28-character name gives 31 with "(1)" and is accepted, while a 29-character name
                // gives 32 and stops with a message.
                if (s_maxTextLength < name.Length)
                {
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0044", "WANO81404");
                    return;
                }
                foreach (CDtStampListItem item in this.ManageStampDialogViewModel.StampListSource)
                {

                    // string.Equals is an ordinal, case-sensitive comparison, so "a(1)" does not
                    // clash with "A(1)".
                    if (name.Equals(item.StampData.Name))
                    {
                        //同名のスタンプがある場合は次の番号へ
                        break;
                    }
                    // Reaching the last item without a break means no existing stamp uses the
                    // candidate name.
                    if (item.Equals(lastItem))
                    {
                        //同名のスタンプがない場合
                        //複製した情報を追加
                        selectedStampData.Name = name;
                        CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                  "CDtManegeStampDialog ... call IDtStampControl.RegisterStampData()", null);
                        try
                        {
                            // The copy is always registered as a User stamp, so a duplicate of a
                            // default stamp can be edited and deleted.
                            ManageStampDialogViewModel.StampControl.RegisterStampData(selectedStampData, FileControl.Stamps.User);
                            this.StampList.BeginInit();
                            this.updateStampList();
                            this.StampList.SelectedItem = this.StampList.Items.GetItemAt(this.ManageStampDialogViewModel.StampListSource.Count - 1);
                            this.StampList.Items.MoveCurrentToPosition(this.ManageStampDialogViewModel.StampListSource.Count - 1);
                            this.StampList.EndInit();
                            this.StampList.ScrollIntoView(this.StampList.SelectedItem);
                            this.setFocusToListItem();
                            this.ReproduceButton.Focus();
                            return;
                        }
                        catch (UnauthorizedAccessException)
                        {
                            CDtShowMessageBox.ShowMessageBox("MG_ANO_0021", "WANO81403");
                            return;
                        }
                        catch (Exception exp)
                        {
                            if (CDtEAnalysis.IsNotEnoughHDDException(exp))
                            {
                                //ディスク容量が足りないです
                                CDtShowMessageBox.ShowMessageBox("MG_ANO_0020", "WANO81401");
                            }
                            else
                            {
                                //スタンプ追加失敗
                                CDtShowMessageBox.ShowMessageBox("MG_ANO_0043", "WANO81400");
                            }
                            return;
                        }
                        finally
                        {
                            CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "", null);
                        }
                    }
                }
                // Raised only after the foreach broke on a name clash, since every other path
                // returns.
                cntParen++;
            }
        }
        #endregion

        #region 上移動

        /// <summary>
        /// 上移動ボタンをクリックした.
        /// </summary>
        private void upButton_ClickHandler(object sender, RoutedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("upButton_ClickHandler"));

            // Returns if the first item is already selected; the button states normally prevent
            // this case.
            if (this.StampList.SelectedIndex == 0)
            {
                return;
            }

            int index = this.StampList.SelectedIndex;

            FileControl.CDtStampData selectedStampData = this.ManageStampDialogViewModel.StampListSource[index].StampData;
            // The stamp control does the reordering by ID; the list is then rebuilt so it follows
            // the control's new order.
            this.ManageStampDialogViewModel.StampControl.MoveBefore(selectedStampData.StampID);

            //リストを更新
            this.StampList.BeginInit();
            this.updateStampList();
            this.StampList.EndInit();

            // The moved stamp is now one position higher, so index - 1 is selected and made
            // current.
            this.StampList.SelectedItem = this.StampList.Items.GetItemAt(index - 1);
            this.StampList.Items.MoveCurrentToPosition(index - 1);

            this.StampList.ScrollIntoView(this.StampList.SelectedItem);
            this.setFocusToListItem();
            this.UpButton.Focus();
        }
        #endregion

        #region 下移動

        /// <summary>
        /// 下移動ボタンをクリックした.
        /// </summary>
        private void downButton_ClickHandler(object sender, RoutedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("downButton_ClickHandler"));

            // Returns if the last item is already selected.
            if (this.StampList.SelectedIndex == this.StampList.Items.Count - 1)
            {
                return;
            }

            int index = this.StampList.SelectedIndex;

            //スタンプ情報を後ろに移動
            FileControl.CDtStampData selectedStampData = this.ManageStampDialogViewModel.StampListSource[index].StampData;
            ManageStampDialogViewModel.StampControl.MoveAfter(selectedStampData.StampID);

            //リストを更新
            this.StampList.BeginInit();
            this.updateStampList();
            this.StampList.EndInit();

            // After MoveAfter, the moved stamp sits at index + 1.
            this.StampList.SelectedItem = this.StampList.Items.GetItemAt(index + 1);
            this.StampList.Items.MoveCurrentToPosition(index + 1);

            this.StampList.ScrollIntoView(this.StampList.SelectedItem);
            this.setFocusToListItem();
            this.DownButton.Focus();

        }
        #endregion

        #region 表示ボタン

        /// <summary>
        /// 表示ボタンがクリックされたとき.
        /// </summary>
        private void displayButton_Click(object sender, RoutedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("displayButton_Click"));

            //選択中のアイテム
            CDtStampListItem item = this.StampList.SelectedItem as CDtStampListItem;
            // Does nothing when nothing is selected.
            if (item == null)
            {
               return;
            }

            //表示にする
            item.IsVisible = true;

        }
        #endregion

        #region 非表示ボタン

        /// <summary>
        /// 非表示ボタンがクリックされたとき.
        /// </summary>
        private void hideButton_Click(object sender , RoutedEventArgs e)
        {
            // Logs the command like the other handlers.
            CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("hideButton_Click"));

            //選択中のアイテム
            CDtStampListItem item = this.StampList.SelectedItem as CDtStampListItem;
            // Does nothing when nothing is selected.
            if (item == null)
            {
                return;
            }

            //非表示にする
            item.IsVisible = false;
        }
        #endregion

        #region アクティベート

        /// <summary>
        /// Makes sure the initial selection and focus in window_ActivatedHandler happen only on the
        /// first activation.
        /// </summary>
        private bool m_firstActivateFinished;

        private void window_ActivatedHandler(object i_sender, EventArgs i_args)
        {
            //プログラムから以下みたいにListBoxのItemにFocusを設定するのはActivatedが発生した後じゃないと
            //（Activatedが発生する前だと)WPF内部でうまくListBoxItemにFocusが設定されないことがあるため。
            if (this.m_firstActivateFinished == false)
            {
                // Selecting index 0 raises SelectionChanged, which draws the preview. That can
                // only work here because updatePreview does nothing while the window is not
                // active.
                if (0 < this.StampList.Items.Count)
                {
                    this.StampList.SelectedIndex = 0;
                }
                else
                {
                    //項目が存在しないと、SelectionChangedが発生しないので、手動でプレビュー作成処理を呼び出す。
                    this.updatePreview();
                }

                //起動直後に選択項目を上下キーで変更ができるように
                this.setFocusToListItem();
                // Later activations keep the user's selection.
                this.m_firstActivateFinished = true;
            }
        }
        #endregion

        #region クロース

        /// <summary>
        /// ウィンウ閉じるとき
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void window_ClosingHandler(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Fresh containers are created before merging, so stampDataChangeIdHandler has
                // somewhere to record changes. Each close therefore reports only the changes of
                // that session.
                m_modifiedStampIdDictionary = new CDtLooseDictionary<string, string>();
                m_becomeVoidStampIdList = new List<string>();

                // MergeStampData calls stampDataChangeIdHandler for each removed, renamed or
                // visibility-changed stamp.
                this.ManageStampDialogViewModel.StampControl.MergeStampData(this.stampDataChangeIdHandler);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                // After a failure, the query methods answer "unchanged" and "not void" for every
                // ID, because the containers are null.
                this.m_modifiedStampIdDictionary = null;
                this.m_becomeVoidStampIdList = null;
            }
        }

        #endregion
        #region 選択
        /// <summary>
        /// 表示チェックボックスの状態が変わったとき
        /// </summary>
        private void stampVisibleCheckBox_StateChanged(object sender, RoutedEventArgs e)
        {
            // The item comes from the check box's DataContext, which may not be the selected item.
            CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("stampVisibleCheckBox_StateChanged"));

            //チェックボックス
            CheckBox checkBox = sender as CheckBox;
            if (checkBox == null)
            {
                return;
            }
            
            //チェックボックスにセットされたstampData
            CDtStampListItem item = checkBox.DataContext as CDtStampListItem;
            if (item == null)
            {
                return;
            }
            // The display and hide buttons follow the selected item, while the saved attributes
            // are those of the item whose box changed.
            this.updateDisplayButton();
            this.ManageStampDialogViewModel.StampControl.SetStampAttributes(item.StampData);
        }
        #endregion
        #endregion

        #region 非公開

        #region リスト更新  

        /// <summary>
        /// スタンプ一覧リストに反映する.
        /// </summary>
        private void updateStampList()
        {
            // Clearing first means a failed enumeration leaves only the stamps read before the
            // error.
            this.ManageStampDialogViewModel.StampListSource.Clear();

            //スタンプ情報を検索する
            this.ManageStampDialogViewModel.StampControl.FindStampData();

            try
            {
                // FindStampData must be called before this loop. NextStampData then yields stamps
                // in the control's order and returns null when there are no more.
                for (CDtStampData stampData = this.ManageStampDialogViewModel.StampControl.NextStampData(); stampData != null; stampData = this.ManageStampDialogViewModel.StampControl.NextStampData())
                {

                    this.ManageStampDialogViewModel.StampListSource.Add
                        (new CDtStampListItem()
                        {
                            StampData = stampData
                        }
                    );
                }
            }
            catch (UnauthorizedAccessException)
            {
                CDtShowMessageBox.ShowMessageBox("MG_ANO_0068", "WANO81027", new[] { this.ManageStampDialogViewModel.StampControl.GetTemporaryStampFileName() });
                // Lets the owner detect that the list could not be read, even after the
                // constructor has finished.
                this.IsConstructorSuccess = false;
            }
        }
        #endregion
        #region 再描画

        /// <summary>
        /// プレビュー領域を更新する.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private void updatePreview()
        {
            // Cleared before any early return, so a stale preview never remains.
            this.PreviewArea.Children.Clear();

            // While the window is inactive, ActualWidth and ActualHeight are not used; the first
            // activation calls this method again.
            if (!this.IsActive)
            {
                //アクティブでない時は何もしない
                return;
            }

            if (this.StampList.SelectedIndex == -1)
            {
                //アイテム0個のとき、何も表示しない
                return;
            }

            // Only horizontal text, vertical text and image stamps are drawn; any other type
            // leaves the preview empty.
            FileControl.CDtStampData stampData = this.ManageStampDialogViewModel.StampListSource[this.StampList.SelectedIndex].StampData;
            //横書き文字
            if (FileControl.CDtStampDataUtility.IsHorizontalTextStamp(stampData))
            {
                this.PreviewArea.Background = System.Windows.Media.Brushes.White;

                // The stamp data is converted into annotation settings so that the drawer used for
                // real annotations can render the preview.
                FileControl.AnnotationSettings.CDtTextStampAnnotationSettings di_settingInfo = new FileControl.AnnotationSettings.CDtTextStampAnnotationSettings(AnnotationTypes.HorizontalTextStampV410);
                CDtUserStampDataUtility.ReflectTextStampData(stampData, false, m_temporaryPath, di_settingInfo);

                // Fixed size is used only when both box dimensions are non-zero. For example, a
                // box of 120 by 0 still uses the specified font size.
                DtTextStampSizings sizing = DtTextStampSizings.SpecifiedFontSize;
                if (di_settingInfo.BoxSize.Width != 0)
                {
                    if (di_settingInfo.BoxSize.Height != 0)
                    {
                        sizing = DtTextStampSizings.SpecifiedFixedSize;
                    }
                }

                //横書き文字スタンプアノテーションを作成
                var annotation = CDtAnnotationDrawer.GetTextStampAnnotationUIElement(CDtAnnotationDrawerUtility.CreateTextStampAnnotationDrawArgs(di_settingInfo, sizing, this.PreviewArea.ActualWidth, this.PreviewArea.ActualHeight)) as Grid;
                if (annotation != null)
                {
                    this.PreviewArea.Children.Add(annotation);
                }

                //レイアウトを更新
                this.PreviewArea.Dispatcher.BeginInvoke(new Action(this.PreviewArea.UpdateLayout));
            }
                //縦文字
            else if (FileControl.CDtStampDataUtility.IsVerticalTextStamp(stampData))
            {
                this.PreviewArea.Background = System.Windows.Media.Brushes.White;

                FileControl.AnnotationSettings.CDtTextStampAnnotationSettings di_settingInfo = new FileControl.AnnotationSettings.CDtTextStampAnnotationSettings(AnnotationTypes.VerticalTextStampV410);
                CDtUserStampDataUtility.ReflectTextStampData(stampData, false, m_temporaryPath, di_settingInfo);

                DtTextStampSizings sizing = DtTextStampSizings.SpecifiedFontSize;
                if (di_settingInfo.BoxSize.Width != 0)
                {
                    if (di_settingInfo.BoxSize.Height != 0)
                    {
                        sizing = DtTextStampSizings.SpecifiedFixedSize;
                    }
                }
                //縦書き文字スタンプアノテーションを作成
                CDtVerticalTextStampAnnotationDrawArgs drawArgs = CDtAnnotationDrawerUtility.CreateVerticalTextStampAnnotationDrawArgs(di_settingInfo, sizing, this.PreviewArea.ActualWidth, this.PreviewArea.ActualHeight, false, true);
                Grid annotation = null;
                try
                {
                    // A vertical text rendering failure is reported and leaves the preview empty
                    // instead of ending the method.
                    annotation = CDtAnnotationDrawer.GetVerticalTextStampAnnotationUIElement(drawArgs) as Grid;
                }
                catch (DocumentModel.Common.Exceptions.CDtVerticalTextException  exc)
                {//縦書き文字の描画に失敗した場合
                    CDtDefines.LOGGER.LogErrorException(exc);
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0112", "WANO31004");
                }
                if (annotation != null)
                {
                    this.PreviewArea.Children.Add(annotation);
                }

                //レイアウトを更新
                this.PreviewArea.Dispatcher.BeginInvoke(new Action(this.PreviewArea.UpdateLayout));
            }
                //イメージ
            else if (stampData.StampType == FileControl.StampTypes.ImageStamp)
            {
                this.PreviewArea.Background = System.Windows.Media.Brushes.Gainsboro;
                Image image = new Image();
                string uriString = stampData.ImageSource;

                try
                {
                    // A null path becomes an empty string, so File.Exists returns false and the
                    // missing-file message shows an empty name.
                    if (string.IsNullOrEmpty(uriString))
                    {
                        uriString = "";
                    }

                    if (!File.Exists(uriString))
                    {
                        CDtShowMessageBox.ShowMessageBox("MG_ANO_0066", "WANO81018", new[] { uriString });
                        this.PreviewArea.UpdateLayout();
                        return;
                    }
                    // An unusable image is turned into NotSupportedException so that it shares the
                    // invalid-image message below.
                    if (CDtAnnotationUIUtility.CheckImageAvailable(uriString, MethodBase.GetCurrentMethod()) == false)
                    {
                        //画像が不正
                        throw new NotSupportedException();
                    }

                    BitmapImage source = new BitmapImage(new Uri(uriString));
                    image.Source = source;
                    // Images that exceed the border's maximum size in either direction are scaled
                    // down uniformly. For example, an 800 by 300 image with a 400 by 400 maximum
                    // uses Uniform; smaller images keep their natural size.
                    if (this.PreviewAreaBorder.MaxWidth < source.Width ||
                        this.PreviewAreaBorder.MaxHeight < source.Height)
                    {
                        image.Stretch = Stretch.Uniform;
                    }
                    else
                    {
                        //画像の大きさにあわせる
                        image.Stretch = Stretch.None;
                    }
                    image.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                    image.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    // Shows the stamp's own opacity in the preview.
                    image.Opacity = stampData.Opacity;
                    this.PreviewArea.Children.Add(image);
                }
                catch (ArgumentNullException)
                {
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0066", "WANO81019", new[] { uriString });
                }

                catch (UnauthorizedAccessException)
                {
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0066", "WANO81020", new[] { uriString });
                }
                catch (UriFormatException)
                {
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0066", "WANO81021", new[] { uriString });
                }
                catch (DirectoryNotFoundException)
                {
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0066", "WANO81022", new[] { uriString });
                }
                catch (FileNotFoundException)
                {
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0066", "WANO81023", new[] { uriString });
                }
                catch(System.Net.WebException)
                {
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0066", "WANO81024", new[] { uriString });
                }
                catch (NotSupportedException)
                {
                    //画像が不正
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0074", "WANO81025", new[] { uriString });
                }


                //レイアウトを更新
                this.PreviewArea.UpdateLayout();
            }
        }

        #endregion

        #region フォーカス

        /// <summary>
        /// 現在リストアイテムにフォーカスを設定する.
        /// </summary>
        private void setFocusToListItem()
        {
            // Forces item containers to be generated so that ContainerFromItem can find the
            // current item.
            this.StampList.UpdateLayout();

            // Uses the collection view's CurrentItem, which is why callers move the current
            // position before calling this method.
            if (this.StampList.Items.CurrentItem != null)
            {
                ListBoxItem item = this.StampList.ItemContainerGenerator.ContainerFromItem(this.StampList.Items.CurrentItem) as ListBoxItem;
                if (item != null)
                {
                    Keyboard.Focus(item);
                }
            }
        }
        #endregion

        #region 更新

        /// <summary>
        /// アイテムの表示状態で「表示」「非表示」ボタンのイネーブルを切り替えます.
        /// </summary>
        private void updateDisplayButton()
        {
            //選択中のアイテム
            CDtStampListItem item = this.StampList.SelectedItem as CDtStampListItem;
            // Without a selection, the display and hide buttons keep their previous state.
            if (item == null)
            {
                return;
            }

            // Only the action that would change the state is enabled: a visible item enables Hide,
            // and a hidden item enables Display.
            if (item.IsVisible)
            {
                this.DisplayButton.IsEnabled = false;
                this.HideButton.IsEnabled = true;
            }
            else
            {
                this.DisplayButton.IsEnabled = true;
                this.HideButton.IsEnabled = false;
            }
        }
        #endregion

        #region ID変更

        /// <summary>
        /// IDが変わるとき呼ばれる
        /// </summary>
        /// <param name="i_edit">編集タイプ</param>
        /// <param name="i_oldId">編集前ID</param>
        /// <param name="i_newId">編集後ID</param>
        private void stampDataChangeIdHandler(StampEdits i_edit, string i_oldId, string i_newId)
        {
            //呼ばれた場合は編集されたとする。
            this._isEdited = true;

            //リストに登録
            switch (i_edit)
            {
                case StampEdits.Removed:
                    // A removed stamp's old ID becomes void.
                    this.m_becomeVoidStampIdList.Add(i_oldId);
                    break;
                case StampEdits.Modified:
                    // Records the pre-edit ID against the new ID for GetModifiedStampID.
                    this.m_modifiedStampIdDictionary.Add(i_oldId,i_newId);
                    break;
                case StampEdits.Visibility:
                    //IDが変更されている場合は編集前のIDを探す
                    string originalID = i_oldId;
                    // Maps a renamed ID back to its original key. This finds only renames already
                    // reported earlier in the same merge.
                    foreach (KeyValuePair<string, string> i_pair in this.m_modifiedStampIdDictionary)
                    {
                        if (i_pair.Value.Equals(i_oldId))
                        {
                            originalID = i_pair.Key;
                            break;
                        }
                    }
                    // The original ID counts as void only when the list holds a now-hidden stamp
                    // whose BaseID is that ID; making a stamp visible adds nothing.
                    if (this.ManageStampDialogViewModel.StampListSource.FirstOrDefault(item => (item.StampData.BaseID.Equals(originalID) && !item.IsVisible)) != null)
                    {
                        this.m_becomeVoidStampIdList.Add(originalID);
                    }
                    break;
            }
        }

        #endregion
        #endregion
    }
}
