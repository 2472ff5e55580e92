/*
 * Code-behind for a dialog that shows a list of fax recipients. The constructor builds the view
 * model, takes the column configuration and recipient list from the dialog data, and loads three
 * header templates. ShowDialog applies the saved or default size, SourceInitialized restores the
 * saved position, and Loaded sorts by the saved sort key or the recipient-name column. Each header
 * click picks a direction, re-sorts the default collection view with a private IComparer and moves
 * the arrow template to that header. Closing turns an unset result into Cancel, saves the window
 * geometry and logs the result.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.View;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.UI;
using Selnevel.elroVo.Common.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// RecipientListDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtRecipientListDialog : CDtDialogBase, IDtDialogStatus
    {
        #region メンバー変数
        /// <summary>ダイアログ用ビューモデル</summary>
        private CDtRecipientListDialogViewModel m_dialogVM;

        /// <summary>最後にクリックした方向</summary>
        private ListSortDirection m_lastDirection;

        /// <summary>最後にクリックしたヘッダー</summary>
        private GridViewColumnHeader m_lastClickedHeader;

        /// <summary>默认模板</summary>
        private DataTemplate m_headerTemplateDefault;

        /// <summary>根据升序排序的模板</summary>
        private DataTemplate m_headerTemplateArrowUp;

        /// <summary>降序排序的模板</summary>
        private DataTemplate m_headerTemplateArrowDown;

        /// <summary>默认行的宽度</summary>
        private const double DEFAULT_WIDTH = 800;

        /// <summary>默认行的高度</summary>
        private const double DEFAULT_HEIGHT = 300;
        #endregion// メンバー変数

        #region プロパティ
        /// <summary>
        /// 更新ボタンを使用するかどうか
        /// </summary>
        public bool CanUpdate
        {
            // 常にtrueを返却する
            get { return true; }
        }
        #endregion

        #region OverRide
        /// <summary>デフォルトソートカラム</summary>
        readonly string DEFAULT_SORT_COLUMN_ID = "Selnevel.elroVo.FaxRecipientName";
        #endregion

        #region public メソッド
        /// <summary>
        /// 新規ダイアログ表示
        /// </summary>
        /// <param name="i_dialogData">ダイアログデータ</param>
        public CDtRecipientListDialog(Selnevel.elroVo.Browser.Common.CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            InitializeComponent();

            // 初期化
            this.m_dialogVM = new CDtRecipientListDialogViewModel();
            // The view model is attached before it is filled, so the ColumnConfig and ListItems
            // notifications raised below reach the bindings.
            this.DataContext = this.m_dialogVM;

            // 設定の反映
            object[] individualData = i_dialogData?.IndividualData as object[];
            // The data must be an object array of exactly Count elements; otherwise nothing is
            // applied, ColumnConfig stays unset and the list stays empty.
            if (individualData != null && individualData.Length == (int)Selnevel.elroVo.Browser.Common.DtRecipientListDialogIndividualData.Count)
            {
                Selnevel.elroVo.Browser.ViewModel.Common.CDtColumnConfig config = individualData[(int)Selnevel.elroVo.Browser.Common.DtRecipientListDialogIndividualData.ColumnConfig] as Selnevel.elroVo.Browser.ViewModel.Common.CDtColumnConfig;
                if (config != null)
                {
                    this.m_dialogVM.ColumnConfig = config;
                }

                IList<IDtViewItemInfo> targetList = individualData[(int)Selnevel.elroVo.Browser.Common.DtRecipientListDialogIndividualData.RecipientList] as IList<IDtViewItemInfo>;
                if (targetList != null)
                {
                    // The items are copied into a new collection, so later changes to the caller's
                    // list do not show here, but the item objects are shared, so
                    // UpdateRecipientList changes the same instances.
                    this.m_dialogVM.SetListItems(new System.Collections.ObjectModel.ObservableCollection<IDtViewItemInfo>(targetList));
                }
            }

            // ヘッダーのソートの話
            this.m_headerTemplateDefault = this.Resources["HeaderTemplateDefault"] as DataTemplate;
            // Each template comes from the window resources and is null if its key is missing.
            this.m_headerTemplateArrowUp = this.Resources["HeaderTemplateArrowUp"] as DataTemplate;
            this.m_headerTemplateArrowDown = this.Resources["HeaderTemplateArrowDown"] as DataTemplate;

            return;
        }

        /// <summary>
        /// 送信先リスト更新の処理を行う。
        /// </summary>
        /// <param name="i_updateList">更新対象リスト</param>
        public void UpdateRecipientList(IList<IDtViewItemInfo> i_updateList)
        {
            // A null list does nothing and raises no notification.
            if (i_updateList == null)
            {
                return;
            }

            // 新着リストを回る
            foreach (IDtViewItemInfo updatedData in i_updateList)
            {
                // 既存アイテムを回る
                foreach (IDtViewItemInfo targetData in this.m_dialogVM.ListItems)
                {
                    // The first existing item that EqualsItem matches is updated in place and the
                    // inner search stops; updates without a match are dropped, and no new rows are
                    // added.
                    if (updatedData.EqualsItem(targetData))
                    {
                        targetData.UpdateData(updatedData);
                        break;
                    }
                }
            }

            // リストプロパティ更新通知
            this.m_dialogVM.UpdatePropertyNotify(nameof(this.m_dialogVM.ListItems));
        }
        #endregion

        #region private メソッド
        /// <summary>
        /// ウィンドウロード時のハンドラ
        /// </summary>
        /// <param name="i_sender">イベントの発火元</param>
        /// <param name="i_e">このイベントに関連する状態にのインフォマ</param>
        private void windowLoadedEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            // default sort column
            string sortId = this.DEFAULT_SORT_COLUMN_ID;
            // A sort key stored in the configuration wins over the default recipient-name column.
            // The direction comes from getDefaultSortDirection, so FaxSendTime starts descending
            // and recipient name ascending. This sort sets no header template and no last-clicked
            // header, so the first header click takes the first-time branch of sortDirection.
            if (!string.IsNullOrEmpty(this.m_dialogVM.ColumnConfig.SortKey))
            {
                sortId = this.m_dialogVM.ColumnConfig.SortKey;
            }

            // sort
            this.sort(sortId, getDefaultSortDirection(sortId));

            // フォーカスを当てておく
            if (this.m_listView.ScrollViewer != null)
            {
                // ScrollViewer can be null before the list's template is applied, so scrolling to
                // the top is skipped then.
                this.m_listView.ScrollViewer.ScrollToHome();
            }
            this.m_listView.Focus();
        }

        /// <summary>
        /// ウィンドウSourceInitializedイベントのハンドラ
        /// </summary>
        /// <param name="i_sender">イベントの発火元</param>
        /// <param name="i_e">このイベントに関連する状態にのインフォマ</param>
        private void windowSourceInitializedEventHandler(object i_sender, EventArgs i_e)
        {
            // ウィンドウの最小化を不可にする
            CDtBrowserUtility.DisableMinimizeButton(this);

            // 表示位置の再取得
            // Settingファイルの値を取得
            double top = CDtUserSettings.RecipientListDialogXmlDocument.WindowTop;
            // A value of -1 means the position was never saved; the position is restored when
            // either coordinate has been saved, converting the stored values to a point whose Y
            // becomes Top and X becomes Left.
            double left = CDtUserSettings.RecipientListDialogXmlDocument.WindowLeft;

            // 一度でも記憶している場合はここに入る
            if (top != -1d || left != -1d)
            {
                // 相対位置から絶対位置割り出し
                Point viewPoint = CDtUIViewModelUtility.GetWindowViewPoint(this.Width, this.Height, top, left, false);
                this.Top = viewPoint.Y;
                this.Left = viewPoint.X;
            }
        }

        /// <summary>
        /// ウィンドウ閉じる際のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベントの発火元</param>
        /// <param name="i_e">このイベントに関連する状態の情報</param>
        private void windowClosingEventHandler(object i_sender, System.ComponentModel.CancelEventArgs i_e)
        {
            // The finally block writes the close log even if saving the settings throws.
            try
            {
                //自動的に行われる処理を最後に1回呼び出す
                this.judgeCloseButtonClicked();

                // dialogのサイズを保存する
                CDtUserSettings.RecipientListDialogXmlDocument.WindowWidth = this.Width;
                CDtUserSettings.RecipientListDialogXmlDocument.WindowHeight = this.Height;
                CDtUserSettings.RecipientListDialogXmlDocument.WindowTop = this.Top;
                CDtUserSettings.RecipientListDialogXmlDocument.WindowLeft = this.Left;
                // All four geometry values are assigned before the file is written; ShowDialog
                // reads the size back and the SourceInitialized handler reads the position.
                CDtUserSettings.SaveRecipientListDialogSettingFile();

                // ここでハンドラ解除(パフォーマンス短縮目的)
                this.m_listView.View = null;
            }
            finally
            {
                // ダイアログクローズログ
                CDtDefines.Logger.LogCommand(false, ToString(), "Result[{0}] DialogResult[{1}]", this.Result, this.DialogResult);
            }
        }

        /// <summary>
        /// OKボタンのクリックイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベントの発火元</param>
        /// <param name="i_e">このイベントに関連する状態にのインフォマ</param>
        private void okButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            // Result is set before Close so that judgeCloseButtonClicked in the Closing handler
            // keeps OK instead of turning it into Cancel.
            this.Result = Selnevel.elroVo.Browser.Common.DtBrowserDialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// ヘッダークリック時のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベントの発火元</param>
        /// <param name="i_e">このイベントに関連する状態にのインフォマ</param>
        private void gridViewColumnHeaderClickEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            // 本当にヘッダーか判定
            //  念のため。。。
            GridViewColumnHeader originalSource = i_e.OriginalSource as GridViewColumnHeader;
            // Only clicks whose original source is a column header are handled.
            if (originalSource != null)
            {
                // ソートの方向を見て描画向き変更
                sortDirection(originalSource);
            }
        }

        /// <summary>
        /// リスト右クリック時イベントハンドラ
        /// </summary>
        /// <param name="sender">イベントの発火元</param>
        /// <param name="e">このイベントに関連する状態にのインフォマ</param>
        private void listViewPreviewMouseRightButtonDownEventHandler(object sender, MouseButtonEventArgs e)
        {
            // ヘッダーを右クリック
            if (CDtViewCheckUtility.IsMouseOverGridViewColumnHeader(e, this.m_listView))
            {
                // コンテキストメニュー作成
                ContextMenu contextMenu = new ContextMenu();

                // メニューアイテム作成。
                string resourceString = this.TryFindResource("GL_BSR_0002_1243") as string;
                // The label comes from a string resource; if the key is missing the text is null.
                AccessText at = new AccessText();
                at.Text = resourceString;
                MenuItem detailedIndicationSetItem = new MenuItem { Header = at };
                // Choosing the item opens the column-settings dialog through
                // detailedIndicationSetEventHandler.
                detailedIndicationSetItem.Click += new RoutedEventHandler(this.detailedIndicationSetEventHandler);

                // メニューアイテムの追加
                contextMenu.Items.Add(detailedIndicationSetItem);

                // スタイルの取得
                Style menuStyle = this.TryFindResource("MenuStyle_ContextMenu") as Style;
                if (menuStyle != null)
                {
                    contextMenu.Style = menuStyle;
                }
                // The menu is built anew on each right-button press over a header, so it appears
                // only there.
                this.m_listView.ContextMenu = contextMenu;
            }
            else
            {
                // Clearing the menu elsewhere stops a menu built for an earlier header click from
                // opening over the rows.
                this.m_listView.ContextMenu = null;
            }
        }

        /// <summary>
        /// 表示列設定ダイアログを表示する。
        /// </summary>
        /// <param name="sender">イベントの発火元</param>
        /// <param name="e">このイベントに関連する状態にのインフォマ</param>
        private void detailedIndicationSetEventHandler(object sender, RoutedEventArgs e)
        {
            #region 表示列設定ダイアログを表示
            // 表示列設定ダイアログ生成
            object[] param = { this.m_dialogVM.ColumnConfig.AllColumns, false, DtBrowserType.Cabinet };
            // The settings dialog gets this window as owner and, as individual data, all columns,
            // a false flag and the Cabinet browser type.
            CDtDialogData data = new CDtDialogData(this, null, null, param);
            CDtCabinetDetailedIndicationSetDialog dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCabinetDetailedIndicationSetDialog), data) as CDtCabinetDetailedIndicationSetDialog;

            // ダイアログ表示
            DtBrowserDialogResult result = dialog.ShowDialog();

            // OKであれば設定を行う
            if (DtBrowserDialogResult.OK.Equals(result))
            {
                // Only an OK result applies the edited columns; the notification is raised again
                // so the view rebuilds its columns. Any other result leaves the configuration
                // untouched.
                this.m_dialogVM.ColumnConfig.SetColumns(dialog.GetColumnItems());
                this.m_dialogVM.UpdatePropertyNotify(nameof(this.m_dialogVM.ColumnConfig));
            }
            #endregion 表示列設定ダイアログを表示
        }

        /// <summary>
        /// ウィンドウ表示オーバーライド
        /// </summary>
        /// <returns>ダイアログの結果</returns>
        public new DtBrowserDialogResult ShowDialog()
        {
            // サイズをセットしておく
            double width = CDtUserSettings.RecipientListDialogXmlDocument.WindowWidth;
            double height = CDtUserSettings.RecipientListDialogXmlDocument.WindowHeight;

            // If either saved dimension is -1 both defaults are used: a saved width of 1000 with a
            // height of -1 gives 800 by 300, dropping the saved width.
            if (width == -1d || height == -1d)
            {
                width = DEFAULT_WIDTH;
                height = DEFAULT_HEIGHT;
            }

            this.Width = width;
            this.Height = height;

            // The size must be set before the base ShowDialog so the window opens at it and the
            // SourceInitialized handler centres with these values.
            return base.ShowDialog();
        }

        /// <summary>
        /// 閉じるボタン押下時の実装
        /// </summary>
        private void judgeCloseButtonClicked()
        {
            // Only an unset result (None) becomes Cancel, so a close by the title bar counts as
            // cancel while OK from the button is kept.
            if (Selnevel.elroVo.Browser.Common.DtBrowserDialogResult.None.Equals(this.Result))
            {
                this.Result = Selnevel.elroVo.Browser.Common.DtBrowserDialogResult.Cancel;
            }
        }

        #region リストソート関係
        /// <summary>
        /// リストを並び変える。並び変える方向を設定する
        /// </summary>
        /// <param name="i_clickedHeader">クリック対象のヘッダーオブジェクト</param>
        private void sortDirection(GridViewColumnHeader i_clickedHeader)
        {
            // ソート対象のリスト自体がない場合、処理を抜ける。
            // Paddingアイテムは矢印化しない。
            if (i_clickedHeader != null && i_clickedHeader.Role != GridViewColumnHeaderRole.Padding)
            {
                // The Padding role is the filler header right of the last column; clicking it
                // changes neither sort nor arrows.
                ListSortDirection direction = ListSortDirection.Ascending;
                // The column is found by comparing its header text with the clicked header's text
                // using the current culture; if none matches, nothing changes.
                CDtColumnInfo targetColumn = this.m_dialogVM.ColumnConfig.AllColumns.FirstOrDefault(x => x.Header.Equals(i_clickedHeader.Column.Header.ToString(), StringComparison.CurrentCulture));
                if (targetColumn == null)
                {
                    return;
                }

                // ソートの方向を見て描画向き変更
                if (m_lastClickedHeader != null)
                {
                    // 前回選択されたヘッダーと異なる場合、デフォルトの並び順を使うようにする
                    if (i_clickedHeader != m_lastClickedHeader)
                    {
                        // Another column takes its own default direction, and the same column
                        // reverses the last one: Ascending becomes Descending and back.
                        direction = getDefaultSortDirection(targetColumn.ID);
                    }
                    else
                    {
                        // 前回と同じ列をクリックした際は、並び順を反転する
                        if (m_lastDirection == ListSortDirection.Ascending)
                        {
                            direction = ListSortDirection.Descending;
                        }
                        else
                        {
                            direction = ListSortDirection.Ascending;
                        }
                    }
                }
                else
                {
                    // On the first click the default column's IsCurrentSort is cleared; sort later
                    // sets the flag again on whichever column it sorts.
                    CDtColumnInfo currentColumnInfo = this.m_dialogVM.ColumnConfig.GetColumn(this.DEFAULT_SORT_COLUMN_ID);
                    if (currentColumnInfo != null)
                    {
                        currentColumnInfo.IsCurrentSort = false;
                    }

                    // 初回ではFaxRecipeintNameなら降順
                    if (targetColumn.ID.Equals(this.DEFAULT_SORT_COLUMN_ID))
                    {
                        // The first click on the recipient-name column gives Descending, the
                        // reverse of the Ascending that getDefaultSortDirection gives it at load.
                        direction = ListSortDirection.Descending;
                    }
                    // 以外は昇順
                    else
                    {
                        direction = getDefaultSortDirection(targetColumn.ID);
                    }
                }

                // ソート動作
                if (string.IsNullOrEmpty(targetColumn.ID) == false)
                {
                    // A column with an empty ID is not sorted, but its header still gets an arrow
                    // and becomes the last clicked header.
                    this.sort(targetColumn.ID, direction);
                }

                //表示するDataTemplateを切り替える
                if (direction == ListSortDirection.Ascending)
                {
                    // The clicked header shows an up or down arrow template to match the direction
                    // used.
                    i_clickedHeader.Column.HeaderTemplate = this.m_headerTemplateArrowUp;
                }
                else
                {
                    i_clickedHeader.Column.HeaderTemplate = this.m_headerTemplateArrowDown;
                }

                // 初回ではない場合、前回クリック情報を使用して前回クリック分のDataTemplateを再設定する。
                if (m_lastClickedHeader != null && m_lastClickedHeader != i_clickedHeader)
                {
                    // The previous header goes back to the plain template, so only one header
                    // shows an arrow.
                    m_lastClickedHeader.Column.HeaderTemplate = this.m_headerTemplateDefault;
                }

                // 情報更新
                m_lastClickedHeader = i_clickedHeader;
                // The stored header and direction decide whether the next click reverses or
                // restarts.
                m_lastDirection = direction;
            }
        }

        /// <summary>
        /// Returns Descending only for the send-time and completion-time IDs and Ascending for
        /// every other ID, so a null ID would throw here.
        /// </summary>
        private static ListSortDirection getDefaultSortDirection(string i_id)
        {
            ListSortDirection direction = ListSortDirection.Ascending;

            // 送信日時系のみ降順
            if (i_id.Equals("Selnevel.elroVo.FaxSendTime") || i_id.Equals("Selnevel.elroVo.FaxCompletionTime"))
            {
                direction = ListSortDirection.Descending;
            }

            return direction;
        }

        /// <summary>
        /// Sorts items in list with specified key and direction.
        /// </summary>
        /// <param name="sortBy">The ID of the column to sort by.</param>
        /// <param name="direction">The direction to sort</param>
        private void sort(string sortBy, ListSortDirection direction)
        {
            // The default view of ItemsSource is used, which for an ObservableCollection is a
            // ListCollectionView; CustomSort is set only on that type, while Refresh runs on any
            // view.
            ICollectionView dataView = CollectionViewSource.GetDefaultView(this.m_listView.ItemsSource);

            if (dataView != null)
            {
                ListCollectionView collectionView = dataView as ListCollectionView;
                if (collectionView != null)
                {
                    collectionView.CustomSort = new CDtRecipientListComparer(sortBy, direction);
                }

                dataView.Refresh();

                // column config
                this.m_dialogVM.ColumnConfig.SortKey = sortBy;
                // The sort key is written into the configuration object passed in by the caller,
                // and IsCurrentSort ends up true only on the column whose ID equals sortBy.
                foreach (CDtColumnInfo obj in this.m_dialogVM.ColumnConfig.AllColumns)
                {
                    if (obj.ID.Equals(sortBy))
                    {
                        obj.IsCurrentSort = true;
                    }
                    else
                    {
                        obj.IsCurrentSort = false;
                    }
                }
            }
        }
        #endregion
        #endregion

        #region 比較
        /// <summary>
        /// リストソートのための比較実装。堅牢性のため、協議中の問題点は考慮しない。
        /// </summary>
        private class CDtRecipientListComparer : System.Collections.IComparer
        {
            #region メンバー
            /// <summary>ソート対象のカラム名</summary>
            private string m_columnName;
            /// <summary>ソートの方向</summary>
            private ListSortDirection m_direction;
            #endregion

            #region パブリック
            /// <summary>
            /// コンストラクタ。ソートに必要なパラメータを取得し、保持しておく
            /// </summary>
            /// <param name="i_columnName">ソート対象のカラム名</param>
            /// <param name="i_direction">ソートの方向</param>
            public CDtRecipientListComparer(string i_columnName, ListSortDirection i_direction)
            {
                // Holds the property ID to compare and the direction; Compare flips its result for
                // Descending.
                this.m_columnName = i_columnName;
                this.m_direction = i_direction;
            }
            #endregion

            /// <summary>
            /// 2つのオブジェクトを比較する
            /// </summary>
            /// <param name="i_x">比較対象のオブジェクトその1</param>
            /// <param name="i_y">比較対象のオブジェクトその2</param>
            /// <returns>比較の結果を数として返す関数</returns>
            public int Compare(object i_x, object i_y)
            {
                // Result stays 0 for value types not handled below, which leaves the order to the
                // recipient-name tie-break.
                int result = 0;

                // 中身はIDtViewItemInfoが持っているはずなので、IDtViewItemInfoを取り出す
                IDtViewItemInfo info1 = i_x as IDtViewItemInfo;
                IDtViewItemInfo info2 = i_y as IDtViewItemInfo;

                // nullだったら返しようがないから、ここでおしまい
                if (info1 != null && info2 != null)
                {
                    // IDtViewItemInfoに実装されているのは、IDtItemInfoである
                    // 今回はFax送信先画面なので、FaxItemを抽出する
                    CDtFaxItem fax1 = info1.ItemInfo as CDtFaxItem;
                    CDtFaxItem fax2 = info2.ItemInfo as CDtFaxItem;

                    if (fax1 != null && fax2 != null)
                    {
                        // FaxItemからカラム名をSingleに集めてくる
                        // 2階層あるので、めんどいね^^
                        CDtItemProperty column1 = fax1.BasicProperties.SingleOrDefault(x => x.Item == this.m_columnName);
                        CDtItemProperty column2 = fax2.BasicProperties.SingleOrDefault(x => x.Item == this.m_columnName);

                        // Basicに無かったカラムは拡張プロパティから探す
                        if (column1 == null && column2 == null)
                        {
                            // Extended properties are searched only when neither item has the
                            // property among its basic ones.
                            column1 = fax1.ExtendProperties.SingleOrDefault(x => x.Item == this.m_columnName);
                            column2 = fax2.ExtendProperties.SingleOrDefault(x => x.Item == this.m_columnName);
                        }

                        // 送信予定枚数は特別処理で
                        if (this.m_columnName.Equals("Selnevel.elroVo.FaxDataCount"))
                        {
                            // The data-count column ignores property values and compares page
                            // counts including cover sheets.
                            result = compareSendCount(fax1, fax2);
                        }
                        // 値がnullnull以外ならアレコレする
                        else if (column1 != null && column1.Value != null &&
                            column2 != null && column2.Value != null)
                        {
                            // +++++++++++++++++++++++++++++++++++
                            // String
                            if (typeof(string).Equals(column1.Value.GetType()))
                            {
                                // The branch is chosen by the type of the first value, and the
                                // second value is cast to that same type, so both must share it.
                                result = string.Compare((string)column1.Value, (string)column2.Value, StringComparison.CurrentCulture);
                            }
                            // +++++++++++++++++++++++++++++++++++
                            // 送信開始・送信完了日時 （基本プロパティになかば関係なくDateTime型となっていたらこちらで処理させる
                            else if (typeof(DateTime).Equals(column1.Value.GetType()))
                            {
                                result = DateTime.Compare((DateTime)column1.Value, (DateTime)column2.Value);
                            }
                            // +++++++++++++++++++++++++++++++++++
                            // long
                            else if (typeof(long).Equals(column1.Value.GetType()))
                            {
                                if ((long)column1.Value < (long)column2.Value)
                                {
                                    result = -1;
                                }
                                else if ((long)column1.Value > (long)column2.Value)
                                {
                                    result = 1;
                                }
                                else
                                {
                                    result = 0;
                                }
                            }
                            // +++++++++++++++++++++++++++++++++++
                            // int
                            else if (typeof(Int32).Equals(column1.Value.GetType()))
                            {
                                if ((int)column1.Value < (int)column2.Value)
                                {
                                    result = -1;
                                }
                                else if ((int)column1.Value > (int)column2.Value)
                                {
                                    result = 1;
                                }
                                else
                                {
                                    result = 0;
                                }
                            }
                            // +++++++++++++++++++++++++++++++++++
                            // decimal
                            else if (typeof(decimal).Equals(column1.Value.GetType()))
                            {
                                if ((decimal)column1.Value < (decimal)column2.Value)
                                {
                                    result = -1;
                                }
                                else if ((decimal)column1.Value > (decimal)column2.Value)
                                {
                                    result = 1;
                                }
                                else
                                {
                                    result = 0;
                                }
                            }
                            // +++++++++++++++++++++++++++++++++++
                            // Fax送信状況
                            // 数字が小さい方が優先度が高い 保留、送信中、送信待ち、送信済み、送信エラー、送信エラー（アラート・プレビュー）
                            else if (typeof(DtFaxStatus).Equals(column1.Value.GetType()))
                            {
                                // Statuses are compared by priority rather than by enum value:
                                // TransmitError (5) against WaitTransmit (3) gives 1.
                                uint status1 = faxStatusPriority((DtFaxStatus)column1.Value);
                                uint status2 = faxStatusPriority((DtFaxStatus)column2.Value);
                                if (status1 < status2)
                                {
                                    result = -1;
                                }
                                else if (status1 > status2)
                                {
                                    result = 1;
                                }
                                else
                                {
                                    result = 0;
                                }
                            }
                            // +++++++++++++++++++++++++++++++++++
                            // 送信原紙サイズ
                            else if (typeof(DtPaperSize).Equals(column1.Value.GetType()))
                            {
                                // Paper sizes and protocols are compared by their underlying enum
                                // values.
                                if ((DtPaperSize)column1.Value < (DtPaperSize)column2.Value)
                                {
                                    result = -1;
                                }
                                else if ((DtPaperSize)column1.Value > (DtPaperSize)column2.Value)
                                {
                                    result = 1;
                                }
                                else
                                {
                                    result = 0;
                                }
                            }
                            // +++++++++++++++++++++++++++++++++++
                            // 送信プロトコル
                            else if (typeof(DtFaxProtocol).Equals(column1.Value.GetType()))
                            {
                                if ((DtFaxProtocol)column1.Value < (DtFaxProtocol)column2.Value)
                                {
                                    result = -1;
                                }
                                else if ((DtFaxProtocol)column1.Value > (DtFaxProtocol)column2.Value)
                                {
                                    result = 1;
                                }
                                else
                                {
                                    result = 0;
                                }
                            }

                        }
                        // 値のチェック
                        // 片方に値があり片方にnullが来た場合
                        else if (column1 == null || column1.Value == null ||
                                 column2 == null || column2.Value == null)
                        {
                            // どっちとも同一カラムからとってきている仕様なので、どちらにnullがある場合でも片一方の値がセットされている
                            // argumentNullExceptionは出さない

                            // 両方nullの場合は同値とみなす
                            // Y<Xは、1を返して、  nullをあるとみなす
                            // Y>Xは, -1を返して、nullはないものとみなす
                            if ((column1 == null || column1.Value == null) &&
                                (column2 == null || column2.Value == null))
                            {
                                // Two missing values count as equal and fall through to the name
                                // tie-break.
                                result = 0;
                            }
                            else if (column1 == null || column1.Value == null)
                            {
                                // A missing value sorts before a present one in ascending order.
                                result = -1;
                            }
                            else if (column2 == null || column2.Value == null)
                            {
                                result = 1;
                            }
                        }

                        // 上の実装でリスト内のオブジェクトが同一と見なされた場合は
                        // 後の影響を減らすため、送信先名で判定しなおす仕様となっている
                        if(result == 0)
                        {
                            // Equal values, equal send counts and unhandled types are ordered by
                            // recipient name, so the order stays stable and predictable.
                            result = string.Compare(fax1.RecipientName, fax2.RecipientName, StringComparison.CurrentCulture);
                        }
                    }
                    // nullは常に、参照誌たオブジェクトのほうが小さいものとみなす
                    // nullを返すわけにはいかないので、数字は-1,1で行く
                    else if(fax1 == null)
                    {
                        // 要素1が小さいとみなす
                        result = -1;
                    }
                    else if(fax2 == null)
                    {
                        // 要素1が大きいとみなす
                        result = 1;
                    }
                }
                else if(info1 == null)
                {
                    // An item that is not an IDtViewItemInfo sorts before one that is.
                    result = -1;
                }
                else if(info2 == null)
                {
                    result = 1;
                }

                // 降順のときはマイナスを返す
                if (this.m_direction == ListSortDirection.Descending)
                {
                    // The negation covers the whole result, tie-break and null cases included, so
                    // in Descending order missing values sort last.
                    return result * -1;
                }

                return result;
            }

            /// <summary>
            /// 送信枚数に表紙枚数も加味して比較する
            /// </summary>
            /// <param name="i_x">送信先X</param>
            /// <param name="i_y">送信先Y</param>
            /// <returns>比較結果</returns>
            private static int compareSendCount(CDtFaxItem i_x, CDtFaxItem i_y)
            {
                // Cover sheets are added only when their count is positive: 3 pages plus 1 cover
                // (4) against 5 pages with no cover (5) gives -1.
                int countX = i_x.DataCount;
                int countY = i_y.DataCount;

                if (i_x.CoverSheetCount > 0)
                {
                    countX += i_x.CoverSheetCount;
                }
                if (i_y.CoverSheetCount > 0)
                {
                    countY += i_y.CoverSheetCount;
                }

                int result;
                if (countX < countY)
                {
                    result = -1;
                }
                else if (countX > countY)
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }

                return result;
            }

            /// <summary>
            /// Priorities start at 1 in the order Reserve through TransmitAlert; any other status
            /// gets 100 and sorts after all listed ones.
            /// </summary>
            private static uint faxStatusPriority(DtFaxStatus i_status)
            {
                uint priority;
                switch (i_status)
                {
                    // 0を返したら動かないのでとりあえず1始まり
                    case DtFaxStatus.Reserve:
                        priority = 1;
                        break;
                    case DtFaxStatus.TransmitProcess:
                        priority = 2;
                        break;
                    case DtFaxStatus.WaitTransmit:
                        priority = 3;
                        break;
                    case DtFaxStatus.Transmitted:
                        priority = 4;
                        break;
                    case DtFaxStatus.TransmitError:
                        priority = 5;
                        break;
                    case DtFaxStatus.TransmitAlert:
                        priority = 6;
                        break;
                    default:
                        priority = 100;
                        break;
                }

                return priority;
            }
        }
        #endregion 比較
    }
}
