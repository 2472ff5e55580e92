/*
 * Runs a modal dialog for managing print templates. It shows a template list loaded from
 * CDtPrintTemplateManager and an ordered favorites list whose order is stored through the same
 * manager. The button handlers import, export, delete, rename and inspect templates, or add,
 * remove and reorder favorites; the handlers that change data reload the affected list from the
 * manager instead of editing the list box in place. Every favorites change goes through
 * updateFavoriteList, which builds a file-name order, stores it, reloads the list and then calls
 * updateFavoriteButtons; selection changes also call updateFavoriteButtons to keep the buttons in
 * step. ShowTemplateManagementDialog loads both lists before showing the window, and handler
 * failures are logged and reported through showMessageBox with a message ID and a code string.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Binder.PrintTemplate;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.CommonUI.SettingImportExport;

namespace Selnevel.elroVo.CommonUI.PrintTemplateDialog
{
    using Style = System.Windows.Style;
    /// <summary>
    /// TemplateManagementDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtTemplateManagementDialog
    {

        #region enum
        /// <summary>
        /// お気に入りリストの操作項目を定義した列挙体
        /// </summary>
        private enum DtFavoritesAction
        {
            /// <summary>
            /// 初期化
            /// </summary>
            Initialize,
            /// <summary>
            /// 追加
            /// </summary>
            Add,
            /// <summary>
            /// 削除
            /// </summary>
            Delete,
            /// <summary>
            /// 並び順：上
            /// </summary>
            Up,
            /// <summary>
            /// 並び順：下
            /// </summary>
            Down,
        }
        #endregion

        #region field
        /// <summary>
        /// ウィンドウのタイトルが指定されたかどうか
        /// </summary>
        private bool b_window = false;
        #endregion

        #region プロパティ
        /// <summary>
        /// ウィンドウ画面の表示時に指定するタイトル
        /// </summary>
        /// <value>ウィンドウ画面の表示時に指定するタイトル</value>
        public String WindowTitle
        {
            // Reading the title never yields null: a null backing value is replaced by an empty
            // string and stored, so later reads also see the empty string. showMessageBox reads
            // the backing property m_windowtitle directly, not this getter, so it can still
            // receive null.
            get
            {
                if (m_windowtitle == null)
                {
                    m_windowtitle = "";
                }
                return m_windowtitle;
            }
            set
            {
                // Any assignment, even of null, sets b_window, so ShowTemplateManagementDialog
                // will not overwrite the assigned title with the owner window's title.
                m_windowtitle = value;
                b_window = true;
            }
        }

        /// <summary>
        /// ウィンドウ画面の表示時に指定するタイトル
        /// </summary>
        /// <value>ウィンドウ画面の表示時に指定するタイトル</value>
        private String m_windowtitle { get; set; }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// テンプレート管理ダイアログの初期化します。
        /// </summary>
        /// <exception cref="Selnevel.elroVo.CommonUI.PrintTemplateDialog.CDtTemplateDialogInitializeFailedException">初期化に失敗した場合</exception>
        public CDtTemplateManagementDialog()
        {
            try
            {
                DtExDefine.LOGGER.LogFunctionStart(GetType().FullName + "." + CIwLogger.GetMethodName());
                //ボタン用ツールチップが適用されるタイミングの関係でエディタ側のリソースを適用しておく。
                CDtGlossaryHelper.AddGlossaryResource( System.Windows.Application.Current.Resources.MergedDictionaries , "gl_elrovo_binder_editor.xaml" );

                // InitializeComponent runs after the glossary dictionary is merged into the
                // application resources, so resource lookups made while the XAML loads can find
                // those entries.
                InitializeComponent();
            }
            catch(Exception exception)
            {
                // A failure in either the resource merge or InitializeComponent is logged here and
                // replaced by CDtTemplateDialogInitializeFailedException. The original exception
                // is not attached as an inner exception, so the log is the only record of the
                // cause.
                DtExDefine.LOGGER.LogErrorException(exception);
                throw new CDtTemplateDialogInitializeFailedException();
            }
            finally
            {
                DtExDefine.LOGGER.LogFunctionEnd(GetType().FullName + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// テンプレート管理ダイアログを表示し、処理結果を返却します。
        /// </summary>
        /// <param name="i_window">親ウィンドウのインスタンス</param>
        /// <returns>ボタンダイアログ処理結果</returns>
        /// <exception cref="Selnevel.elroVo.CommonUI.PrintTemplateDialog.CDtTemplateDialogCloseFailedException">閉じる処理に失敗した場合</exception>
        public DtTemplateDialogResult ShowTemplateManagementDialog( Window i_window )
        {
            try
            {
                // Position and owner are set before ShowDialog because that call blocks until the
                // dialog closes.
                CDtWindowLocation.SetWindowStartupLocation(this, i_window);

                Owner = i_window;

                // The template list is loaded before the favorites. initializeFavoritesList ends
                // in updateFavoriteButtons, and that method reads the template list's selected
                // item to decide whether the add button is enabled.
                getTemplList();

                // The guidance text is a resource format string whose placeholder is filled with
                // MaxGadgetItem, formatted in the current culture. For example, a limit of 5 is
                // inserted as "5".
                m_favoritesGuidance.Text = string.Format((System.Globalization.CultureInfo)System.Globalization.CultureInfo.CurrentCulture,
                                                                             this.FindResource("GL_BND_0047_0015").ToString(), CDtPrintTemplateConfiguration.MaxGadgetItem.ToString((System.Globalization.CultureInfo)System.Globalization.CultureInfo.CurrentCulture));
                // Builds the favorites highlighting style and loads the favorites. Any exception
                // from this call reaches the catch clauses below, where it is logged and rethrown
                // to the caller.
                initializeFavoritesList();
                // The owner's title is used for message boxes only when no WindowTitle was
                // assigned and an owner exists. Otherwise m_windowtitle keeps the assigned value,
                // or stays null when nothing was assigned and there is no owner.
                if (false == b_window && i_window != null)
                {
                    m_windowtitle = i_window.Title;
                }
                // Blocks until the dialog closes. true maps to OK and false maps to Cancel; a null
                // result is turned into CDtTemplateDialogCloseFailedException.
                bool? dialogResult = ShowDialog();
                if (true == dialogResult)
                {
                    return DtTemplateDialogResult.OK;
                }
                else if (false == dialogResult)
                {
                    return DtTemplateDialogResult.Cancel;
                }
                else
                {
                    throw new CDtTemplateDialogCloseFailedException();
                }
            }
            catch( CDtTemplateDialogCloseFailedException exception )
            {
                // Both catch clauses log the exception and rethrow it unchanged, so callers see
                // the original type, including the close-failed exception raised just above.
                DtExDefine.LOGGER.LogErrorException(exception);
                throw;
            }
            catch( Exception exception )
            {
                DtExDefine.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                DtExDefine.LOGGER.LogFunctionEnd(GetType().FullName + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion

        #region completed method
        /// <summary>
        /// インポートボタンクリックイベントハンドラー
        /// </summary>
        /// <param name="i_sender">インポートボタンオブジェクト</param>
        /// <param name="e">
        /// OKボタンへのイベント情報を格納しているRoutedEventArgs
        /// </param>
        private void importbuttonClickEventHandler(object i_sender, RoutedEventArgs e)
        {
            try
            {
                DtExDefine.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(), string.Empty);
                DtExDefine.LOGGER.LogLocalFunctionStart(GetType().FullName + "." + CIwLogger.GetMethodName());

                // Import assigns both variables through its out parameters, so these initial
                // values are overwritten before they are read.
                string l_fileName = string.Empty;
                DtVersionCompareResult l_outVersion = new DtVersionCompareResult();

                //テンプレートのインポートを実行
                bool l_result = CDtTemplateImportExecutor.Import(this,out l_fileName,out l_outVersion);
                // On success the list is reloaded before the imported template is looked up, so
                // the new entry is already in the list box when it is selected.
                if (l_result)
                {
                    getTemplList();
                    //テンプレートの情報を取得
                    var l_imoprtTemplate = CDtPrintTemplateManager.GetItemFromFileName(l_fileName, DtGetTemplateItemMode.Normal);

                    // The template from GetItemFromFileName is a separate read, not the instance
                    // held in the list, so selecting it relies on CDtPrintTemplate equality
                    // matching a list entry.
                    m_templListBox.SelectedItem = l_imoprtTemplate;
                    m_templListBox.ScrollIntoView(m_templListBox.SelectedItem);
                    //追加されたテンプレートをお気に入りリストに追加
                    updateFavoriteList(DtFavoritesAction.Add, l_imoprtTemplate);
                    // Every imported template is added to the favorites; if its file name is
                    // already there, Add leaves the stored order alone. The favorites count is
                    // then re-read and compared with MaxGadgetItem. With a limit of 5 and 6
                    // favorites, MG_BND_0247 is shown, but the import and the favorite addition
                    // both stay in place.
                    var l_favList = CDtPrintTemplateManager.GetFavoriteList(DtGetTemplateItemMode.Normal);
                    //お気に入りリストのサイズがガジェットの背景の上限を超えた場合
                    if (null != l_favList && CDtPrintTemplateConfiguration.MaxGadgetItem < l_favList.Count)
                    {
                        showMessageBox(this, "MG_BND_0247");
                    }

                    // A lower-version import still counts as a success. This message comes after
                    // the list and favorites updates, and its code is "WPTD" + 10009, giving
                    // "WPTD10009".
                    if (DtVersionCompareResult.LowerVersion.Equals(l_outVersion))
                    {
                        //古いバージョンのテンプレートがインポートされた場合
                        showMessageBox(this, "MG_BND_0138", CDtCommonDefines.EditorNameString, "WPTD" + 10009);
                    }

                }
                else
                {
                    //処理でエラーが発生した場合でも、インポートが成功している可能性があるため、テンプレート一覧を更新
                    getTemplList();

                }
            }
            //フォーマットエラー
            catch (CDtPrintTemplateFormatException exception)
            {
                // The format, version and overflow cases build their code from the exception's own
                // module ID and return code behind a one-letter prefix, E or W. Each case uses its
                // own message ID.
                DtExDefine.LOGGER.LogErrorException(exception);
                showMessageBox(this, "MG_BND_0111", "E" + exception._ModuleId + exception._ReturnCode);
            }
            //バージョン
            catch (CDtVersionException exception)
            {
                DtExDefine.LOGGER.LogErrorException(exception);
                showMessageBox(this, "MG_BND_0112", CDtCommonDefines.EditorNameString, "E" + exception._ModuleId + exception._ReturnCode);
            }
            //容量オーバー
            catch (CDtOverflowPrintTemplateException exception)
            {
                DtExDefine.LOGGER.LogErrorException(exception);
                showMessageBox(this, "MG_BND_0109", "W" + exception._ModuleId + exception._ReturnCode);
            }
            // テンプレートファイル名：Null
            catch (ArgumentNullException exception)
            {
                // ArgumentNullException has to be caught before ArgumentException because it
                // derives from it; the reverse order would not compile. This case reports
                // "EPTD10004", and other argument errors report "EPTD10005".
                DtExDefine.LOGGER.LogErrorException(exception);
                showMessageBox(this, "MG_BND_0111", "EPTD" + 10004);
            }
            //テンプレートファイル名：空文字など
            catch (ArgumentException exception)
            {
                DtExDefine.LOGGER.LogErrorException(exception);
                showMessageBox(this, "MG_BND_0111", "EPTD" + 10005);
            }
            // 予期せぬ例外
            catch(Exception exception)
            {
                // Any other failure reports "EPTD10001". None of the catch paths reloads the list,
                // unlike the branch above for an unsuccessful result.
                DtExDefine.LOGGER.LogErrorException(exception);
                showMessageBox(this, "MG_BND_0111", "EPTD" + 10001);
            }
            finally
            {
                DtExDefine.LOGGER.LogLocalFunctionEnd(GetType().FullName + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// エクスポートボタンクリックイベントハンドラー
        /// </summary>
        /// <param name="i_sender">エクスポートボタンオブジェクト</param>
        /// <param name="e">
        /// OKボタンへのイベント情報を格納しているRoutedEventArgs
        /// </param>
        private void exportbuttonClickEventHandler(object i_sender, RoutedEventArgs e)
        {
            try
            {
                DtExDefine.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(), string.Empty);
                DtExDefine.LOGGER.LogLocalFunctionStart(GetType().FullName + "." + CIwLogger.GetMethodName());

                // In the standard edition every listed template is exported at once, presets
                // included, and the current selection is ignored. In other editions only the
                // selected template is exported, and nothing happens when no template is selected.
                if ( CDtCommonDefines.IsStandardEdition )
                {
                    IList<CDtPrintTemplate> l_Templates = getPrintTemplateListFromTemplateListBoxItems();
                    CDtTemplateExportExecutor.Execute( this, l_Templates);
                }
                else if ( null != m_templListBox.SelectedItem )
                {
                    //選択行のテンプレートの情報を取得
                    var l_exportTemplate = CDtPrintTemplateManager.GetItemFromPath(((CDtPrintTemplate)m_templListBox.SelectedItem).FilePath,DtGetTemplateItemMode.Full);
                    // The selected entry is re-read from its FilePath in Full mode before export,
                    // so the executor gets that read rather than the Normal-mode object shown in
                    // the list.
                    CDtTemplateExportExecutor.Execute(this, l_exportTemplate);
                }
            }
            catch ( Selnevel.elroVo.Binder.Common.CDtDiskNoSpaceException exception )
            {
                // Disk-space and export exceptions show their own module ID and return code.
                // Argument errors and unexpected errors use the fixed codes EPTD10004, EPTD10005
                // and EPTD10001, matching the import handler, but with message MG_BND_0113.
                DtExDefine.LOGGER.LogErrorException(exception);
                showMessageBox(this, "MG_BND_0107", "E" + exception._ModuleId + exception._ReturnCode);
            }
            catch ( CDtTemplateDialogExportException exception )
            {
                DtExDefine.LOGGER.LogErrorException(exception);
                showMessageBox(this, "MG_BND_0113", "E" + exception._ModuleId + exception._ReturnCode);
            }
            // テンプレートファイル名：Null
            catch ( ArgumentNullException exception )
            {
                DtExDefine.LOGGER.LogErrorException(exception);
                showMessageBox(this, "MG_BND_0113", "EPTD" + 10004);
            }
            //テンプレートファイル名：空文字など
            catch (ArgumentException exception)
            {
                DtExDefine.LOGGER.LogErrorException(exception);
                showMessageBox(this, "MG_BND_0113", "EPTD" + 10005);
            }
            // 予期せぬ例外
            catch( Exception exception )
            {
                DtExDefine.LOGGER.LogErrorException(exception);
                showMessageBox(this, "MG_BND_0113", "EPTD" + 10001);
            }
            finally
            {
                DtExDefine.LOGGER.LogLocalFunctionEnd(GetType().FullName + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 削除ボタンクリックイベントハンドラー
        /// </summary>
        /// <param name="i_sender">削除ボタンオブジェクト</param>
        /// <param name="e">
        /// OKボタンへのイベント情報を格納しているRoutedEventArgs
        /// </param>
        private void deletebuttonClickEventHandler(object i_sender, RoutedEventArgs e)
        {
            try
            {
                DtExDefine.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(), string.Empty);
                DtExDefine.LOGGER.LogLocalFunctionStart(GetType().FullName + "." + CIwLogger.GetMethodName());
                // The selection handler enables the delete button only for a selected non-preset
                // template, so this direct cast expects a template to be selected.
                CDtPrintTemplate template = (CDtPrintTemplate)m_templListBox.SelectedItem;
                //メッセージ表示
                if (DtMessageResult.Yes == showMessageBox(this, "MG_BND_0115", new string[] { template.Name }))
                {
                    // After the user confirms, the deletion is refused when the template is the
                    // only remaining favorite. The remove-favorite handler keeps the same
                    // one-favorite rule but reports EPTD10010, while this path reports WPTD10010.
                    // A template that is not a favorite can always be deleted.
                    bool isDelete = true;
                    //削除対象はデフォルト印刷設定プリセットで、お気に入りリストの最後の1件ではないかどうか
                    if ( m_favoritesListBox.Items.Contains(template) && 1 == m_favoritesListBox.Items.Count)
                    {
                        isDelete = false;
                        showMessageBox(this, "MG_BND_0159", "WPTD" + 10010);
                    }

                    if( isDelete )
                    {
                        // The index is saved before the reload because getTemplList resets the
                        // selection to the first entry.
                        int selectedIndex = m_templListBox.SelectedIndex;
                        // 削除処理
                        CDtPrintTemplateManager.Delete(template);
                        // The favorite entry is removed by file name after the template itself is
                        // deleted. If the template was not a favorite, the Delete action finds no
                        // match and changes nothing.
                        updateFavoriteList(DtFavoritesAction.Delete, template);
                        //削除後、選択行の位置を変えず表示するため、再度テンプレート一覧を取得
                        getTemplList();
                        //リスト数を超えている場合、リストの最後を選択する
                        if (selectedIndex > m_templListBox.Items.Count - 1)
                        {
                            // Keeps the selection at the same position. Deleting index 3 of 4
                            // entries leaves 3 entries, so 3 is beyond the last index 2 and index
                            // 2 is selected. Deleting index 1 of 4 selects index 1, which is now
                            // the entry that followed the deleted one.
                            m_templListBox.SelectedIndex = m_templListBox.Items.Count - 1;
                        }
                        else
                        {
                            //今まで選択していた場所と同位置を選択する
                            m_templListBox.SelectedIndex = selectedIndex;
                        }
                    }
                }
            }
            catch (ArgumentOutOfRangeException exception)
            {
                // An out-of-range error only triggers a reload of the template list; no message is
                // shown.
                DtExDefine.LOGGER.LogErrorException(exception);
                //テンプレートが一つも存在していなかった場合
                getTemplList();
            }
            //予期せぬ例外
            catch (Exception exception)
            {
                DtExDefine.LOGGER.LogErrorException(exception);
                // Any other failure shows MG_BND_0116 with code EPTD10001 and leaves the lists as
                // they are.
                showMessageBox(this, "MG_BND_0116", "EPTD" + 10001);
            }
            finally
            {
                DtExDefine.LOGGER.LogLocalFunctionEnd(GetType().FullName + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 名前変更ボタンクリックイベントハンドラー
        /// </summary>
        /// <param name="i_sender">名前変更ボタンオブジェクト</param>
        /// <param name="e">
        /// OKボタンへのイベント情報を格納しているRoutedEventArgs
        /// </param>
        private void renamebuttonClickEventHandler(object i_sender, RoutedEventArgs e)
        {
            try
            {
                DtExDefine.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(), string.Empty);

                DtExDefine.LOGGER.LogLocalFunctionStart(GetType().FullName + "." + CIwLogger.GetMethodName());
                // A new rename dialog is created on each click and is given the current name
                // before it is shown.
                CDtTemplateRenameDialog l_renameDialog = new CDtTemplateRenameDialog();
                // The template is re-read from its FilePath with DtGetTemplateItemMode.Full rather
                // than using the list object. After the rename it is re-read again by that same
                // FilePath.
                var originalTemplate = CDtPrintTemplateManager.GetItemFromPath(((CDtPrintTemplate)m_templListBox.SelectedItem).FilePath,DtGetTemplateItemMode.Full);

                l_renameDialog.TemplateName = originalTemplate.Name;
                //テンプレート名変更ダイアログを表示
                if (DtTemplateDialogResult.OK == l_renameDialog.ShowRenameDialog(this))
                {
                    // Favorite membership is tested with Equals against the re-read template,
                    // because originalTemplate is a fresh object and never the same instance as a
                    // list entry. The result is passed to Rename and also decides whether the
                    // favorites are reloaded.
                    bool isFavorite = false;
                    //テンプレートが、お気に入りリスト内に追加されているのか判定
                    foreach (CDtPrintTemplate tempItem in m_favoritesListBox.Items)
                    {
                        if (tempItem.Equals(originalTemplate))
                        {
                            //テンプレートが、お気に入りリストに存在した場合、trueを返却
                            isFavorite = true;
                            break;
                        }
                    }

                    // 名前変更処理
                    CDtPrintTemplateManager.Rename(originalTemplate, l_renameDialog.TemplateName, isFavorite);
                    //テンプレートの情報を取得
                    var renTemplate = CDtPrintTemplateManager.GetItemFromPath(originalTemplate.FilePath, DtGetTemplateItemMode.Normal);
                    //テンプレート一覧を再取得
                    getTemplList();
                    //名前をアップデートしたテンプレートを選択する
                    m_templListBox.SelectedItem = renTemplate;
                    // After the reload, the renamed template is read again by the unchanged
                    // FilePath and selected. As with import, the selection relies on equality with
                    // a list entry.
                    m_templListBox.ScrollIntoView(m_templListBox.SelectedItem);

                    //選択テンプレートがお気に入りリストに存在していた場合
                    if (isFavorite)
                    {
                        //リストを更新させる。
                        updateFavoriteList(DtFavoritesAction.Initialize, null);
                        //リストを選択状態にさせる
                        m_favoritesListBox.SelectedItem = renTemplate;
                        // The Initialize action reloads the favorites and selects index 0. The
                        // renamed entry is then selected explicitly so it stays highlighted in the
                        // favorites list.
                        m_favoritesListBox.ScrollIntoView(m_favoritesListBox.SelectedItem);
                    }
                }
            }
            //テンプレート名が空かNullか判定
            catch (CDtTemplateDialogNameIsEmptyException exception)
            {
                DtExDefine.LOGGER.LogErrorException(exception);
                // An empty name is reported with W plus the exception's module ID and return code.
                // Out-of-range errors use the fixed code EPTD10007 with message MG_BND_0120.
                showMessageBox(this, "MG_BND_0114", "W" + exception._ModuleId + exception._ReturnCode);
            }
            catch (ArgumentOutOfRangeException exception)
            {
                DtExDefine.LOGGER.LogErrorException(exception);
                showMessageBox(this, "MG_BND_0120", "EPTD" + 10007);
            }
            //テンプレート名が登録できない場合
            catch (CDtCanNotRegistTemplateNameException exception)
            {
                DtExDefine.LOGGER.LogErrorException(exception);
                // A name that cannot be registered is reported with E plus the exception's module
                // ID and return code. Every other failure falls through to the shared message
                // MG_BND_0110 with code EPTD10001.
                showMessageBox(this, "MG_BND_0125", "E" + exception._ModuleId + exception._ReturnCode);
            }
            catch( Exception exception )
            {
                DtExDefine.LOGGER.LogErrorException(exception);
                showMessageBox(this, "MG_BND_0110", "EPTD" + 10001);
            }
            finally
            {
                DtExDefine.LOGGER.LogLocalFunctionEnd(GetType().FullName + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// お気に入りに追加ボタンクリックイベントハンドラー
        /// </summary>
        /// <param name="i_sender">お気に入りに追加ボタンオブジェクト</param>
        /// <param name="i_args">クリックイベント情報</param>
        private void addFavoritesButtonClickEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            try
            {
                DtExDefine.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(), string.Empty);
                DtExDefine.LOGGER.LogLocalFunctionStart(GetType().FullName + "." + CIwLogger.GetMethodName());

                // The as-cast yields null when nothing is selected, and the handler then does
                // nothing.
                CDtPrintTemplate l_item = m_templListBox.SelectedItem as CDtPrintTemplate;

                if (null != l_item)
                {
                    //リストを更新させる
                    updateFavoriteList(DtFavoritesAction.Add, l_item);

                    //選択リストの1つ下を選択状態にする
                    int selectNum = m_templListBox.SelectedIndex;
                    // After adding, the template-list selection moves one row down. With 5 items
                    // and index 2 selected, index 3 becomes selected; at index 4, selectNum equals
                    // the count 5, so the selection stays where it is.
                    selectNum++;

                    //リストの一番最後を選択状態にした場合、リスト位置を変更しない。
                    if (m_templListBox.Items.Count != selectNum)
                    {
                        m_templListBox.SelectedIndex = selectNum;
                        m_templListBox.ScrollIntoView(m_templListBox.SelectedItem);
                    }
                }
            }
            catch (Exception exception)
            {
                DtExDefine.LOGGER.LogErrorException(exception);
                showMessageBox(this, "MG_BND_0110", "EPTD" + 10001);
            }
            finally
            {
                DtExDefine.LOGGER.LogLocalFunctionEnd(GetType().FullName + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// お気に入りから削除ボタンクリックイベントハンドラー
        /// </summary>
        /// <param name="i_sender">お気に入りから削除ボタンオブジェクト</param>
        /// <param name="i_args">クリックイベント情報</param>
        private void removeFavoritesButtonClickEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            try
            {
                DtExDefine.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(), string.Empty);
                DtExDefine.LOGGER.LogLocalFunctionStart(GetType().FullName + "." + CIwLogger.GetMethodName());
                //リストが一つしか存在しない場合
                if (1 == m_favoritesListBox.Items.Count)
                {
                    //エラーメッセージ表示
                    showMessageBox(this, "MG_BND_0159", "EPTD" + 10010);
                }
                else
                {
                    //お気に入りリストから選択したテンプレートを削除
                    CDtPrintTemplate l_item = m_favoritesListBox.SelectedItem as CDtPrintTemplate;

                    // The one-favorite check comes before the selection is read, so with a single
                    // favorite the error is shown even when nothing is selected. With more than
                    // one favorite, a missing selection is simply ignored.
                    if (null != l_item)
                    {
                        updateFavoriteList(DtFavoritesAction.Delete, l_item);
                    }
                }
            }
            catch (Exception exception)
            {
                DtExDefine.LOGGER.LogErrorException(exception);
                showMessageBox(this, "MG_BND_0110", "EPTD" + 10001);
            }
            finally
            {
                DtExDefine.LOGGER.LogLocalFunctionEnd(GetType().FullName + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 上へ移動ボタンクリックイベントハンドラー
        /// </summary>
        /// <param name="i_sender">上へ移動ボタンオブジェクト</param>
        /// <param name="i_args">クリックイベント情報</param>
        private void moveUpButtonClickEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            try
            {
                DtExDefine.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(), string.Empty);
                DtExDefine.LOGGER.LogLocalFunctionStart(GetType().FullName + "." + CIwLogger.GetMethodName());
                //選択したテンプレートを指定位置に移動させる
                CDtPrintTemplate l_item = m_favoritesListBox.SelectedItem as CDtPrintTemplate;

                // The move is handled by updateFavoriteList, which ignores the request when the
                // entry is already first. updateFavoriteButtons also disables the up button in
                // that case.
                if (null != l_item)
                {
                    updateFavoriteList(DtFavoritesAction.Up, l_item);
                }
            }
            catch (Exception exception)
            {
                DtExDefine.LOGGER.LogErrorException(exception);
                showMessageBox(this, "MG_BND_0110", "EPTD" + 10001);
            }
            finally
            {
                DtExDefine.LOGGER.LogLocalFunctionEnd(GetType().FullName + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 下へ移動ボタンクリックイベントハンドラー
        /// </summary>
        /// <param name="i_sender">下へ移動ボタンオブジェクト</param>
        /// <param name="i_args">クリックイベント情報</param>
        private void moveDownButtonClickEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            try
            {
                DtExDefine.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(), string.Empty);
                DtExDefine.LOGGER.LogLocalFunctionStart(GetType().FullName + "." + CIwLogger.GetMethodName());
                //選択したテンプレートを指定位置に移動させる
                CDtPrintTemplate l_item = m_favoritesListBox.SelectedItem as CDtPrintTemplate;

                // The move is handled by updateFavoriteList, which ignores the request when the
                // entry is already last. updateFavoriteButtons also disables the down button in
                // that case.
                if (null != l_item)
                {
                    updateFavoriteList(DtFavoritesAction.Down, l_item);
                }
            }
            catch (Exception exception)
            {
                DtExDefine.LOGGER.LogErrorException(exception);
                showMessageBox(this, "MG_BND_0110", "EPTD" + 10001);
            }
            finally
            {
                DtExDefine.LOGGER.LogLocalFunctionEnd(GetType().FullName + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 詳細ボタンクリックイベントハンドラー
        /// </summary>
        /// <param name="i_sender">詳細ボタンオブジェクト</param>
        /// <param name="i_args">クリックイベント情報</param>
        private void showDetailButtonClickEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            try
            {
                DtExDefine.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(), string.Empty);
                DtExDefine.LOGGER.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // Detail mode is used to load the setting strings and icon set shown in
                // the detail dialog.
                CDtPrintTemplate template = CDtPrintTemplateManager.GetItemFromPath(((CDtPrintTemplate)m_templListBox.SelectedItem).FilePath, DtGetTemplateItemMode.Detail);
                // If GetItemFromPath returns null, the detail dialog is skipped without a message.
                if (null != template)
                {
                    CDtTemplateSettingsAuthenticationDialog l_detailDialog = new CDtTemplateSettingsAuthenticationDialog();

                    // The dialog's list is cleared before it is filled, so it shows only this
                    // template's settings.
                    l_detailDialog.SettingsData.TemplateSettingStringList.Clear();

                    l_detailDialog.SettingsData.TemplateName = template.Name;
                    foreach (CDtSettingString settingString in template.SettingsString)
                    {
                        // Each setting is copied, and only the copy's value has its trailing
                        // whitespace trimmed; a null value stays null. For example, "A4   " is
                        // shown as "A4".
                        CDtSettingString copySettingString = settingString.Copy();
                        copySettingString.Value = null == copySettingString.Value ? null : copySettingString.Value.TrimEnd();
                        l_detailDialog.SettingsData.TemplateSettingStringList.Add(copySettingString);
                    }
                    // The Icon96, Icon54 and Icon32 images fill the large, middle and small image
                    // slots of the detail dialog.
                    l_detailDialog.SettingsData.LargeIconImage = template.IconSet.Icon96.Image;
                    l_detailDialog.SettingsData.MiddleIconImage = template.IconSet.Icon54.Image;
                    l_detailDialog.SettingsData.SmallIconImage = template.IconSet.Icon32.Image;

                    l_detailDialog.Owner = this;
                    // The detail dialog is owned by this window, and its result is not used.
                    l_detailDialog.ShowDialog();
                }
            }
            //予期せぬ例外
            catch (Exception exception)
            {
                DtExDefine.LOGGER.LogErrorException(exception);
                showMessageBox(this, "MG_BND_0110", "EPTD" + 10001);
            }
            finally
            {
                DtExDefine.LOGGER.LogLocalFunctionEnd(GetType().FullName + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// お気に入り一覧選択変更のイベントハンドラー
        /// </summary>
        /// <param name="i_sender">お気に入りリストオブジェクト</param>
        /// <param name="i_args">選択変更イベント情報</param>
        private void favoritesListBoxSelectionChangedEventHandler(object i_sender, SelectionChangedEventArgs i_args)
        {
            try
            {
                // A favorites selection change only affects the button states, so nothing is
                // reloaded here.
                DtExDefine.LOGGER.LogLocalFunctionStart(GetType().FullName + "." + CIwLogger.GetMethodName());
                //ボタン状態の更新
                updateFavoriteButtons();
            }
            catch( Exception exception )
            {
                DtExDefine.LOGGER.LogErrorException(exception);
                showMessageBox(this, "MG_BND_0110", "EPTD" + 10001);
            }
            finally
            {
                DtExDefine.LOGGER.LogLocalFunctionEnd(GetType().FullName + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// テンプレートリスト選択変更のイベントハンドラー
        /// </summary>
        /// <param name="sender">テンプレートリストオブジェクト</param>
        /// <param name="e">選択変更イベント情報</param>
        private void TemplListBoxSelectionChangedEventHandler(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                DtExDefine.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(), string.Empty);
                DtExDefine.LOGGER.LogFunctionStart(GetType().FullName + "." + CIwLogger.GetMethodName());

                // The selection can be null, for example while the list is being cleared during a
                // reload. A null selection and a preset both disable delete and rename.
                CDtPrintTemplate template = (CDtPrintTemplate)m_templListBox.SelectedItem;

                bool isStandardEdition = CDtCommonDefines.IsStandardEdition;

                //プリセット印刷設定は編集/削除できない
                if (null == template || template.IsPreset)
                {
                    m_btnDelete.IsEnabled = false;
                    m_btnRename.IsEnabled = false;
                    // Outside the standard edition, export acts on the selected template only, so
                    // the export button follows the selection. In the standard edition the button
                    // keeps the state getTemplList gave it: enabled when any non-preset template
                    // exists.
                    if ( !isStandardEdition )
                    {
                        m_btnExport.IsEnabled = false;
                    }
                }
                else
                {
                    m_btnDelete.IsEnabled = true;
                    m_btnRename.IsEnabled = true;
                    if ( !isStandardEdition )
                    {
                        m_btnExport.IsEnabled = true;
                    }
                }

                // The add-favorite state also depends on the template selection, so it is
                // refreshed here as well.
                updateFavoriteButtons();
            }
            catch(Exception exception)
            {
                DtExDefine.LOGGER.LogErrorException(exception);
                showMessageBox(this, "MG_BND_0110", "EPTD" + 10001);
            }
            finally
            {
                DtExDefine.LOGGER.LogFunctionEnd(GetType().FullName + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// テンプレート一覧をDBファイルより取得し、リストボックスにセットする。
        /// </summary>
        private void getTemplList()
        {
            try
            {
                DtExDefine.LOGGER.LogLocalFunctionStart(GetType().FullName + "." + CIwLogger.GetMethodName());
                // Normal mode is used for display. Handlers that need more data re-read a template
                // by its FilePath in Full or Detail mode.
                ReadOnlyCollection<CDtPrintTemplate> l_getList = CDtPrintTemplateManager.GetList(DtGetTemplateItemMode.Normal);

                //テンプレートリストを初期化し、一覧取得したものを格納する。
                m_templListBox.Items.Clear();

                // Clearing the items drops the current selection, so the template selection
                // handler can run with a null item before the new entries are added.
                foreach (CDtPrintTemplate template in l_getList)
                {
                    // テンプレートリストに、取得したテンプレート内容を格納
                    m_templListBox.Items.Add(template);
                }
                // テンプレートが存在した時
                if (0 <= l_getList.Count)
                {
                    // The first entry is selected and focused after every reload. Handlers that
                    // want a different selection therefore set it after calling this method.
                    m_templListBox.SelectedIndex = 0;
                    m_templListBox.ScrollIntoView(m_templListBox.SelectedItem);
                    m_templListBox.Focus();
                }

                // Export is enabled when at least one non-preset template exists. An empty list
                // disables it because Any returns false.
                m_btnExport.IsEnabled = l_getList.Any<CDtPrintTemplate>(i => { return !i.IsPreset; });
            }
            catch (Exception exception)
            {
                // Load failures are reported here and not rethrown, so callers continue with
                // whatever the list box currently holds.
                DtExDefine.LOGGER.LogErrorException(exception);
                showMessageBox(this, "MG_BND_0110", "EPTD" + 10001);
            }
            finally
            {
                DtExDefine.LOGGER.LogLocalFunctionEnd(GetType().FullName + "." + CIwLogger.GetMethodName());
            }

        }

        /// <summary>
        /// メッセージボックス表示
        /// </summary>
        /// <param name="i_owner">親Window</param>
        /// <param name="i_messageID">メッセージID</param>
        /// <param name="i_args">メッセージに埋め込む文字列</param>
        /// <returns>押下されたボタン</returns>
        private DtMessageResult showMessageBox(Window i_owner, string i_messageID, params string[] i_args)
        {
            // The result object is created before the try so the finally block can log a result
            // even if showing fails. Such an exception is not caught here and reaches the caller.
            CDtMessageBoxResultData l_messageResult = new CDtMessageBoxResultData();
            try
            {
                DtExDefine.LOGGER.LogLocalFunctionStart(GetType().FullName + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_owner, i_owner, i_args);
                //デフォルトボタン表示用にモードレスダイアログからXML情報をロード
                CDtMessageBoxHelper.LoadXml("ms_elrovo_binder_editor.xml", m_windowtitle);
                // Each call first passes m_windowtitle to LoadXml, so the title assigned or copied
                // in ShowTemplateManagementDialog applies to every box; if no title was ever set,
                // null is passed.
                l_messageResult = CDtMessageBoxHelper.ShowMessageBox(i_owner, false, i_messageID, i_args);
            }
            finally
            {
                DtExDefine.LOGGER.LogLocalFunctionEnd(GetType().FullName + "." + CIwLogger.GetMethodName(), "Return = {0}", new object[] { l_messageResult.MessageResult });
            }
            // Returns the button that was pressed. Only the delete confirmation compares it, with
            // Yes; the error reports ignore it.
            return l_messageResult.MessageResult;
        }

        /// <summary>
        /// お気に入りリスト初期化
        /// </summary>
        private void initializeFavoritesList()
        {
            try
            {
                DtExDefine.LOGGER.LogLocalFunctionStart(GetType().FullName + "." + CIwLogger.GetMethodName());

                // ガジェットに表示される件数
                int gadgetNum = CDtPrintTemplateConfiguration.MaxGadgetItem;

                //念のため0以下の場合はスタイルを設定しない
                if (0 < gadgetNum)
                {
                    //ガジェットの背景の設定値を格納
                    Setter l_setter = new Setter(ListBoxItem.BackgroundProperty, Resources[ "FavoriteListBox_GadgetItemBrush" ]);

                    // One style holds a trigger for each highlighted position, and all the
                    // triggers share one setter that applies the FavoriteListBox_GadgetItemBrush
                    // resource. When MaxGadgetItem is 0 or less, no style is set and no favorite
                    // is highlighted.
                    Style l_style = new Style(typeof( ListBoxItem ));

                    //リストのカウント数値（AlternationIndex）だけ回す
                    for (int i = 0; i < gadgetNum; i++)
                    {
                        // Each trigger matches one AlternationIndex value from 0 to gadgetNum - 1.
                        // With MaxGadgetItem 3, positions 0, 1 and 2 get the brush, and position 3
                        // onward keeps the default background.
                        Trigger l_trigger = new Trigger();
                        // AlternationCount is set to int.MaxValue below, so AlternationIndex
                        // equals the item's position and never wraps back to 0 in any realistic
                        // list.
                        l_trigger.Property = ItemsControl.AlternationIndexProperty;
                        //0〜ガジェットの件数までTriggerオブジェクトに格納
                        l_trigger.Value = i;
                        //Triggerに背景の設定値を格納
                        l_trigger.Setters.Add(l_setter);

                        //スタイルにTriggerを加える
                        l_style.Triggers.Add(l_trigger);
                    }
                    // お気に入りリストのスタイルを設定する
                    m_favoritesListBox.ItemContainerStyle = l_style;
                    // ガジェットのAlternationCountを設定する
                    m_favoritesListBox.AlternationCount = int.MaxValue;
                }
                //お気に入りリスト初期化
                updateFavoriteList(DtFavoritesAction.Initialize, null);
            }
            catch (Exception)
            {
                //上位へスロー
                throw;
            }
            finally
            {
                DtExDefine.LOGGER.LogLocalFunctionEnd(GetType().FullName + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// お気に入りリスト設定更新
        /// </summary>
        /// <param name="i_action">設定操作項目列挙体</param>
        /// <param name="i_template">印刷設定プリセット</param>
        /// <exception cref="System.ArgumentNullException">
        /// 初期化以外でi_templateがnull
        /// </exception>
        private void updateFavoriteList(DtFavoritesAction i_action, CDtPrintTemplate i_template)
        {
            try
            {
                DtExDefine.LOGGER.LogLocalFunctionStart(GetType().FullName + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_action, i_template);
                // お気に入りリスト更新有無フラグ
                bool l_isUpdate = false;
                // 更新後の選択位置
                int l_selectedPosition = -1;
                // 初期化
                if (i_action == DtFavoritesAction.Initialize)
                {
                    // Initialize changes nothing in storage: it only reloads the favorites and
                    // selects the first entry. It is the only action that accepts a null template.
                    l_isUpdate = true;
                    l_selectedPosition = 0;
                }
                // 追加・削除・上・下
                else
                {
                    // 指定印刷設定プリセットがNull
                    if (null == i_template)
                    {
                        throw new ArgumentNullException("i_template");
                    }

                    // The current order is read from the list box as file names, because
                    // UpdateFavoriteListOrder takes a list of file names. The target template is
                    // also matched by file name here, not by Equals.
                    List<String> l_orderListFileName = new List<String>();
                    // 現在のお気に入りリスト順のファイル名リストを作る
                    foreach( CDtPrintTemplate template in m_favoritesListBox.Items)
                    {
                         l_orderListFileName.Add(template.GetFileName());
                    }
                    String l_addedFileName =  i_template.GetFileName();
                    // 追加
                    switch (i_action)
                    {
                        case DtFavoritesAction.Add:
                            // Adding a template whose file name is already present changes
                            // nothing: l_isUpdate stays false and the reload is skipped. Otherwise
                            // the template goes last and is selected, so with 3 favorites the new
                            // one takes index 3.
                            if (false == l_orderListFileName.Contains(l_addedFileName))
                            {
                                l_orderListFileName.Add(l_addedFileName);
                                l_selectedPosition = l_orderListFileName.Count - 1;
                                CDtPrintTemplateManager.UpdateFavoriteListOrder(l_orderListFileName);
                                l_isUpdate = true;
                            }
                            break;
                        // 削除
                        case DtFavoritesAction.Delete:
                            if (true == l_orderListFileName.Contains(l_addedFileName))
                            {
                                l_orderListFileName.Remove(l_addedFileName);
                                // The selection stays at the same position, capped at the new last
                                // index. Deleting index 2 from [a, b, c] leaves [a, b], and
                                // Math.Min(2, 1) selects index 1. When nothing was selected,
                                // SelectedIndex is -1, and the result is no selection.
                                l_selectedPosition = Math.Min(m_favoritesListBox.SelectedIndex, (l_orderListFileName.Count - 1));
                                CDtPrintTemplateManager.UpdateFavoriteListOrder(l_orderListFileName);
                                l_isUpdate = true;
                            }
                            break;
                        // 上
                        case DtFavoritesAction.Up:
                            if (true == l_orderListFileName.Contains(l_addedFileName))
                            {
                                int l_index = l_orderListFileName.IndexOf(l_addedFileName);
                                // 先頭じゃなかったら
                                if (0 < l_index)
                                {
                                    // A move up removes the entry and inserts it one place
                                    // earlier. Moving c at index 2 in [a, b, c] gives [a, c, b]
                                    // with index 1 selected. The first entry is left alone and
                                    // nothing is stored.
                                    l_orderListFileName.RemoveAt(l_index);
                                    l_orderListFileName.Insert(l_index - 1, l_addedFileName);
                                    l_selectedPosition = l_index - 1;
                                    CDtPrintTemplateManager.UpdateFavoriteListOrder(l_orderListFileName);
                                    l_isUpdate = true;
                                }
                            }
                            break;
                        // 下
                        case DtFavoritesAction.Down:
                            if (true == l_orderListFileName.Contains(l_addedFileName))
                            {
                                int l_index = l_orderListFileName.IndexOf(l_addedFileName);
                                // 最後じゃなかったら
                                if ((l_orderListFileName.Count - 1) > l_index)
                                {
                                    // A move down removes the entry and inserts it one place
                                    // later. Moving a at index 0 in [a, b, c] gives [b, a, c] with
                                    // index 1 selected. The last entry is left alone and nothing
                                    // is stored.
                                    l_orderListFileName.RemoveAt(l_index);
                                    l_orderListFileName.Insert(l_index + 1, l_addedFileName);
                                    l_selectedPosition = l_index + 1;
                                    CDtPrintTemplateManager.UpdateFavoriteListOrder(l_orderListFileName);
                                    l_isUpdate = true;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }

                // リスト更新
                if (l_isUpdate)
                {
                    // 再描画
                    m_favoritesListBox.BeginInit();
                    // DBのお気に入りリスト順に合わせて印刷設定プリセットを取得する
                    ReadOnlyCollection<CDtPrintTemplate> orderList = CDtPrintTemplateManager.GetFavoriteList(DtGetTemplateItemMode.Normal);
                    // お気に入りリストを初期化
                    m_favoritesListBox.Items.Clear();
                    // お気に入りリストに登録
                    foreach (CDtPrintTemplate template in orderList)
                    {
                        // テンプレートリストに反映
                        m_favoritesListBox.Items.Add(template);
                    }
                    // The list is refilled from GetFavoriteList rather than from
                    // l_orderListFileName, so it shows the order the manager stored and returned.
                    m_favoritesListBox.EndInit();

                    // お気に入りリストの選択位置の変更
                    m_favoritesListBox.SelectedIndex = l_selectedPosition;
                    // The selection is set only after the refill, because clearing the items drops
                    // the old selection. A position of -1 leaves nothing selected.
                    m_favoritesListBox.ScrollIntoView(m_favoritesListBox.SelectedItem);
                }
                // The buttons are refreshed even when nothing changed, so a rejected add or move
                // still leaves them matching the current selection.
                updateFavoriteButtons();
            }
            catch (Exception)
            {
                //上位へスロー
                throw;
            }
            finally
            {
                DtExDefine.LOGGER.LogLocalFunctionEnd(GetType().FullName + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// お気に入りリストボタン状態更新
        /// </summary>
        private void updateFavoriteButtons()
        {
            try
            {
                DtExDefine.LOGGER.LogLocalFunctionStart(GetType().FullName + "." + CIwLogger.GetMethodName());
                // 上ボタン(2件以上あります)
                if (0 < m_favoritesListBox.SelectedIndex)
                {
                    // Up is enabled only for a selected entry below the first one; index 0 and -1
                    // (no selection) disable it.
                    m_upButton.IsEnabled = true;
                }
                else
                {
                    m_upButton.IsEnabled = false;
                }

                // 下ボタン(2件以上あります)
                if (-1 == m_favoritesListBox.SelectedIndex)
                {
                    // Down needs a selected entry above the last index. With 4 favorites, indexes
                    // 0 to 2 enable it, and index 3 or no selection disables it.
                    m_downButton.IsEnabled = false;
                }
                else if ((m_favoritesListBox.Items.Count - 1) > m_favoritesListBox.SelectedIndex)
                {
                    m_downButton.IsEnabled = true;
                }
                else
                {
                    m_downButton.IsEnabled = false;
                }

                // 外すボタン(選択してください)
                if (-1 == m_favoritesListBox.SelectedIndex)
                {
                    // Remove only needs a selection here. The rule that one favorite must remain
                    // is checked when the button is clicked.
                    m_deleteButton.IsEnabled = false;
                }
                else
                {
                    m_deleteButton.IsEnabled = true;
                }

                // 登録（テンプレートを選択してください）
                bool? l_isEnabled = null;
                // Add is enabled only when a template is selected and no favorite equals it.
                // l_isEnabled stays null until decided: it becomes false on a match, or true after
                // a full scan finds none.
                if (null != m_templListBox.SelectedItem)
                {
                    CDtPrintTemplate l_srcTemplate = (CDtPrintTemplate)m_templListBox.SelectedItem;

                    // お気に入りリストに登録されているか（登録されてなかったらボタンは押せる）
                    foreach(CDtPrintTemplate template in m_favoritesListBox.Items)
                    {
                        if (template.Equals(l_srcTemplate))
                        {
                            l_isEnabled = false;
                            break;
                        }
                    }

                    // お気に入りリストに登録されていなくて、テンプレートが存在しているときのみtrueにする
                    if (null == l_isEnabled)
                    {
                        l_isEnabled = true;
                    }
                }

                // ボタンの状態を更新
                if (null != l_isEnabled)
                {
                    m_addButton.IsEnabled = (bool)l_isEnabled;
                }
                else
                {
                    // A null l_isEnabled means no template is selected, so the add button is
                    // disabled.
                    m_addButton.IsEnabled = false;
                }
            }
            catch (Exception)
            {
                //上位へスロー
                throw;
            }
            finally
            {
                DtExDefine.LOGGER.LogLocalFunctionEnd(GetType().FullName + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// テンプレートリストボックスの情報から印刷テンプレートのリストを取得する
        /// </summary>
        /// <returns>印刷テンプレートのリスト</returns>
        private IList<CDtPrintTemplate> getPrintTemplateListFromTemplateListBoxItems()
        {
            // Each entry is re-read from its FilePath in DtGetTemplateItemMode.Full, and the list
            // box order is kept. Preset templates are not filtered out here.
            IList<CDtPrintTemplate> l_templates = new List<CDtPrintTemplate>();
            foreach ( object item in m_templListBox.Items )
            {
                // Each list entry is cast to CDtPrintTemplate and read again through
                // GetItemFromPath, so export makes one manager call per listed template. An empty
                // list box gives an empty list.
                CDtPrintTemplate l_template = CDtPrintTemplateManager.GetItemFromPath(((CDtPrintTemplate)item).FilePath,DtGetTemplateItemMode.Full);
                l_templates.Add(l_template);
            }
            return l_templates;
        }
        #endregion
    }
}
