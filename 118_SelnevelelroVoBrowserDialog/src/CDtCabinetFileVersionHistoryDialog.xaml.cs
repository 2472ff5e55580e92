/*
 * Shows a cabinet file's version history in a list and sets whether the [Restore] and [Download]
 * buttons can be used, based on the selected row. The public constructor unpacks a six-slot object
 * array from the dialog data: file name, history list, restore and download handler objects, and
 * two booleans for checkout state. Update fills the list and selects the first row, which also
 * writes that row's version into the current-version box. selectionChangedEventHandler then sets
 * the buttons from CanCheckout, IsMyCheckoutFile and the selected index, and closing with no
 * result set gives Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.Resource;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// CDtCabinetFileVersionHistoryDialogクラス
    /// </summary>
    public sealed partial class CDtCabinetFileVersionHistoryDialog : CDtDialogBase
    {
        #region メンバ変数
        /// <summary>
        /// Label text that the XAML puts in the current-version box. It is captured once in the
        /// constructor so CurrentVersion can rebuild the box as label plus version each time,
        /// instead of appending to it.
        /// </summary>
        private string m_defaultVersionText;
        #endregion

        #region プロパティ
        /// <summary>
        /// 履歴情報一覧
        /// </summary>
        [CLSCompliant(false)]
        public IList<CDtHistoryInfoWrapper> VersionList
        {
            get
            {
                // Builds a new list from the rows on each call and keeps only
                // CDtHistoryInfoWrapper items, so callers get a snapshot and changing it does not
                // change the view.
                return m_versionListView.Items.OfType<CDtHistoryInfoWrapper>().ToList();
            }
        }

        /// <summary>
        /// [復元]ボタン
        /// </summary>
        public Button RestoreButton
        {
            get
            {
                return m_restoreButton;
            }
        }

        /// <summary>
        /// [ダウンロード],[開く]ボタン
        /// </summary>
        public Button DownloadButton
        {
            get
            {
                return m_downloadButton;
            }
        }

        /// <summary>
        /// 選択中の履歴情報
        /// </summary>
        [CLSCompliant(false)]
        public CDtHistoryInfoWrapper SelectedItem
        {
            get
            {
                // Null when no row is selected.
                return m_versionListView.SelectedItem as CDtHistoryInfoWrapper;
            }
        }

        /// <summary>
        /// ファイルのチェックアウト判断
        /// </summary>
        public bool CanCheckout { get; private set; }
        /// <summary>
        /// Read by the selection handler: when true, the row at index 1 gets the same Download-only
        /// state as row 0.
        /// </summary>
        public bool IsMyCheckoutFile { get; set; }

        #endregion

        #region テキストボックス設定
        /// <summary>
        /// ファイル名
        /// </summary>
        public string FileName
        {
            get
            {
                return m_fileName.Text;
            }
            private set
            {
                // Appends a space and the value to whatever the box already shows, so each
                // assignment adds text rather than replacing it.
                m_fileName.Text = m_fileName.Text + " " + value;
            }
        } //プロパティ設定

        /// <summary>
        /// 最新のバージョン
        /// </summary>
        public string CurrentVersion
        {
            get
            {
                return m_currentVersion.Text;
            }
            private set
            {
                // Rebuilds from the saved label each time. For example, a version of "3" shows the
                // label, a space and "3", and an empty string leaves the label followed by a
                // space.
                m_currentVersion.Text = m_defaultVersionText + " " + value;
            }
        } //プロパティ設定

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtCabinetFileVersionHistoryDialog()
        {
            // The shared dictionary is merged before InitializeComponent so the XAML can resolve
            // resources from it while it loads.
            Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary); // Shareリソース読み込み

            InitializeComponent();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dialogData">ダイアログデータ</param>
        public CDtCabinetFileVersionHistoryDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary); // Shareリソース読み込み

            // Creates the named controls, so it must run before the Tag assignments and the label
            // capture below, which read those controls.
            InitializeComponent();

            // Storing the dialog in Tag lets a click handler that receives only the button as
            // sender reach this dialog.
            m_restoreButton.Tag = this; // [復元]ボタンにダイアログの参照を設定しておく
            // Captured before Update runs below, because Update sets CurrentVersion, which builds
            // on this label.
            m_defaultVersionText = m_currentVersion.Text; // テキストボックスに表示されているバージョンテキストを保存していく
            // Default that stays unless slot 4 of the dialog data holds a boolean.
            CanCheckout = true; // 初期表示設定
            m_downloadButton.Tag = this; // ダウンロードボタンにダイアログの参照を設定しておく

            // Null when no dialog data is given or IndividualData is not an object array; the
            // whole unpacking block is then skipped.
            var items = i_dialogData == null ? null : i_dialogData.IndividualData as Object[]; // 画面へ渡すデータ配列

            // データが設定されているか判断
            if (items != null && items.Length == 6)
            {
                // Each slot is read with as and checked for null, so a slot of the wrong type is
                // ignored rather than throwing. An array of any length other than six is ignored
                // entirely.
                var fileName = items[0] as String;
                if (String.IsNullOrEmpty(fileName) == false)
                {
                    this.FileName = fileName; // ファイル名を渡す
                }

                var infoList = items[1] as IList<CDtHistoryInfoWrapper>; // 一覧情報
                if (infoList != null)
                {
                    Update(infoList); // リスト再表示
                }

                var restoreHandler = items[2] as IDtDialogEventHandlers; // 復元ボタン押下判断

                if (restoreHandler != null)
                {
                    // Only the handler object's ButtonClickEventHandler is attached, so what a
                    // restore click does is decided by that object, not by this dialog.
                    RestoreButton.Click += restoreHandler.ButtonClickEventHandler; // 復元ボタンを押したときのHandler
                }

                var downloadHandler = items[3] as IDtDialogEventHandlers; // ダウンロード押下判断

                if (downloadHandler != null)
                {
                    DownloadButton.Click += downloadHandler.ButtonClickEventHandler; // ダウンロードボタンを押したときのHandler
                }
                
                // A boxed bool converts through as to a nullable bool; any other value gives null
                // and leaves CanCheckout at true.
                var isCheckout = items[4] as Nullable<Boolean>; // チェックアウト判断

                if (isCheckout != null)
                {
                    CanCheckout = isCheckout.Value; // チェックアウトされているか設定
                }

                var isMyCheckoutFile = items[5] as Nullable<Boolean>; // 自分がチェックアウトしたファイル判断

                if (isMyCheckoutFile != null)
                {
                    IsMyCheckoutFile = isMyCheckoutFile.Value; // チェックアウトされているファイルが自分のものかどうか設定
                }

            }
        }

        /// <summary>
        /// 再表示
        /// </summary>
        /// <param name="i_infoList">履歴一覧情報</param>
        [CLSCompliant(false)]
        public void Update(IList<CDtHistoryInfoWrapper> i_infoList)
        {
            // Clearing first makes Update a full replacement; a null list leaves the view empty.
            m_versionListView.Items.Clear(); // リストを一旦クリア

            // 表示
            if (i_infoList != null)
            {
                for (int i = 0; i < i_infoList.Count; i++)
                {
                    m_versionListView.Items.Add(i_infoList[i]);
                }
            }

            // Runs even for an empty list, so the selection, version text and restore button are
            // reset.
            setSelectedItem();
        }

        /// <summary>
        /// フォーカスをセットする
        /// </summary>
        public void SetFocus()
        {
            // Forces layout so the item containers are generated before one is requested below.
            m_versionListView.UpdateLayout();

            // すべての項目が生成済みかチェックする
            if (m_versionListView.Items.Count.Equals(0) == false)
            {
                // ContainerFromIndex returns a container only after generation has finished;
                // otherwise focus is left unchanged.
                if (m_versionListView.ItemContainerGenerator.Status.Equals(System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated))
                {
                    ListViewItem item = m_versionListView.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem;
                    if (item != null)
                    {
                        // Focuses the first row's container rather than the list itself.
                        Keyboard.Focus(item);
                    }
                }
            }
        }

        /// <summary>
        /// Xボタン押下した時の処理
        /// </summary>
        private void judgeCloseButtonClicked()
        {
            // The buttons set Result before they close the window, so only a close with no result
            // yet, such as from the window's close button, becomes Cancel.
            if (Result == DtBrowserDialogResult.None)
            {
                Result = DtBrowserDialogResult.Cancel;
            }
        }

        /// <summary>
        /// 一番初めの項目を選択状態にする
        /// </summary>
        private void setSelectedItem()
        {
            if (m_versionListView.Items.Count > 0)
            {
                // Selecting the first row gives Restore off and Download on in
                // selectionChangedEventHandler's rules.
                m_versionListView.SelectedIndex = 0; // 一番初めの項目を選択状態にしておく

                // The list holds only what Update added, so the first item is a
                // CDtHistoryInfoWrapper.
                CDtHistoryInfoWrapper selectedItem = m_versionListView.Items[0] as CDtHistoryInfoWrapper; // 選択されている値

                String version = selectedItem.Version; // バージョン
                CurrentVersion = version; // 文字設定
            }
            else
            {
                m_versionListView.SelectedIndex = -1; // 選択状態解除
                CurrentVersion = String.Empty; // 空文字
                // With no rows there is nothing to restore, so Restore is switched off here
                // directly.
                RestoreButton.IsEnabled = false; // 復元ボタンを非活性にする
            }
        }

        /// <summary>
        /// キャンセルボタンの押下ハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Result is set before Close, so judgeCloseButtonClicked finds it is no longer None
            // and leaves it unchanged.
            Result = DtBrowserDialogResult.Cancel;
            Close();
        }
                
        /// <summary>
        /// ウィンドウが閉じられたときのイベントハンドラー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void windowClosingEventHandler(object sender, CancelEventArgs e)
        {
            // [閉じるボタンクリック判断]
            judgeCloseButtonClicked();
        }

        /// <summary>
        /// Window表示開始後に発生
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void windowLoadedEventHandler(object sender, RoutedEventArgs e)
        {
            // Focuses the first row once the window has loaded.
            SetFocus(); // 指定リストビューにフォーカスをあわせる
        }

        /// <summary>
        /// Windowの描画終了後発生
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">イベント</param>
        private void windowContentRenderedEventHandler(object sender, EventArgs e)
        {
            // ContentRendered follows the first render, so sizes from layout exist when the
            // minimum width is set.
            CDtBrowserUtility.SetResizableDialogMinimumWidth(this);
        }

        /// <summary>
        /// Windowのソースプロパティ設定後、表示前に発生
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">イベント</param>
        private void windowSourceInitializedEventHandler(object sender, EventArgs e)
        {
            // SourceInitialized is raised once the native window exists, before the window is
            // shown.
            CDtBrowserUtility.DisableMinimizeButton(this); //ダイアログの最小化・最大化ボタン非表示
        }

        /// <summary>
        /// [リストを選択した時に変更された時]のイベントハンドラ
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">イベント</param>
        private void selectionChangedEventHandler(object sender, SelectionChangedEventArgs e)
        {
            // [チェックアウトしていない場合]
            if (CanCheckout == false)
            {
                // [ボタンを非活性にする]
                RestoreButton.IsEnabled = false;

                // [ボタンを活性にする]
                DownloadButton.IsEnabled = true;

                // Without checkout rights, every state, even no selection, gets Restore off and
                // Download on. This check comes first, so the index rules below never apply then.
                return;
            }

            // [早期リターン:選択を解除された場合]
            // [早期リターン:先頭を選んでる場合]
            // [早期リターン:２番目のバージョンで、自分がチェックアウトしてる場合]
            if (m_versionListView.SelectedIndex.Equals(-1))
            {
                // [ボタンを非活性にする]
                this.RestoreButton.IsEnabled = false;

                // [ボタンを非活性にする]
                DownloadButton.IsEnabled = false;

                // Index -1 means nothing is selected, so neither action has a row to work on.
                return;
            }
            // The first row cannot be restored but can still be downloaded.
            if (m_versionListView.SelectedIndex.Equals(0))
            {
                // [ボタンを非活性にする]
                this.RestoreButton.IsEnabled = false;

                // [ボタンを活性にする]
                DownloadButton.IsEnabled = true;

                return;
            }
            // When the current user holds the checkout, the second row is treated like the first.
            // For example, with four rows and IsMyCheckoutFile true, rows 0 and 1 allow Download
            // only, while rows 2 and 3 allow both buttons.
            if (m_versionListView.SelectedIndex.Equals(1) == true
             && IsMyCheckoutFile == true)
            {
                // [ボタンを非活性にする]
                RestoreButton.IsEnabled = false;

                // [ボタンを活性にする]
                DownloadButton.IsEnabled = true;

                return;
            }

            // [ボタンを活性にする]
            this.RestoreButton.IsEnabled = true;

            // [ボタンを活性にする]
            DownloadButton.IsEnabled = true;
        }
    }
}
