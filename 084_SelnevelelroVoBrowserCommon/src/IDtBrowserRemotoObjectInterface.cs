namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Browserプロセスが IPC で公開するリモートオブジェクト (<see cref="CDtBrowserUtility.GetBrowserRemotoObject"/>)。
    /// </summary>
    public interface IDtBrowserRemotoObjectInterface
    {
        /// <summary>
        /// Browserプロセスの応答を確認します。
        /// </summary>
        /// <returns>応答できる場合 true</returns>
        bool PingBrowserProcess();

        /// <summary>
        /// 起動状態を取得する (二つ目のブラウザの起動が、引数の渡し方を決める)
        /// </summary>
        /// <returns>起動状態</returns>
        DtApplicationStatus GetApplicationStatus();

        /// <summary>
        /// メインウィンドウを前面に表示する
        /// </summary>
        /// <returns>表示できた場合は Success</returns>
        DtResultType MainWindowActivate();

        /// <summary>
        /// 一度も表示していないメインウィンドウを表示する。起動引数は表示後の遅延起動処理が読む
        /// </summary>
        /// <param name="i_commandLineArgs">起動引数 (先頭はプログラムのパス)</param>
        /// <returns>表示できた場合は Success</returns>
        DtResultType MainWindowActivateForCollapsed(string[] i_commandLineArgs);

        /// <summary>
        /// 場所 (先頭が場所、2 番目がルートノード) を開く
        /// </summary>
        /// <param name="input">場所</param>
        /// <returns>開いた場合は "True"</returns>
        string LocationAddress(System.Collections.Generic.IList<string> input);

        /// <summary>
        /// ショートカットファイルの場所を開く
        /// </summary>
        /// <param name="input">ショートカットファイルのパス</param>
        /// <returns>開いた場合は "True"</returns>
        string ShortcutAddress(string input);

        /// <summary>
        /// .iwr ファイルのキャビネットを開く
        /// </summary>
        /// <param name="i_iwrFilePath">.iwr ファイルのパス</param>
        /// <returns>開いた場合は "True"</returns>
        string ShortcutCabinetEntry(string i_iwrFilePath);

        /// <summary>
        /// 表示用のエラーメッセージを通知します。
        /// </summary>
        /// <param name="i_libraryPath">ライブラリのパス</param>
        /// <param name="i_previewWindow">プレビューを実施するWindow</param>
        /// <param name="i_messageId">メッセージID</param>
        /// <param name="args">引数</param>
        void ShowMessageBox(string i_libraryPath, DtPreviewWindow i_previewWindow, string i_messageId, params object[] args);

        /// <summary>
        /// 表示メッセージテーブルを更新します。
        /// </summary>
        /// <param name="i_displayType">表示メッセージの種別</param>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_previewWindow">プレビューを実施するWindow</param>
        void DisplayMessage(DtDisplayMessageType i_displayType, string i_filePath, DtPreviewWindow i_previewWindow);

        /// <summary>
        /// ドラッグ中フラグをセットします。
        /// </summary>
        /// <param name="i_dragging">true：ドラッグ中、false：ドラッグ中ではない</param>
        void SetDragging(bool i_dragging);

        /// <summary>
        /// WebBrowserプレビューのタブキー機能
        /// </summary>
        /// <param name="i_focusNavigationDirection">フォーカスの移動方向</param>
        /// <param name="i_previewWindow">プレビューを実施するWindow</param>
        void SetTabOrderToWebBrowserProcessPreview(System.Windows.Input.FocusNavigationDirection i_focusNavigationDirection, DtPreviewWindow i_previewWindow);

        /// <summary>
        /// メインウィンドウがアクティブかを判定します。
        /// </summary>
        /// <returns>アクティブ状態の場合はtrue 非アクティブ状態の場合はfalse</returns>
        bool? IsMainWindowActive();

        /// <summary>
        /// 検索ウィンドウがアクティブかを判定します。
        /// </summary>
        /// <returns>アクティブ状態の場合はtrue 非アクティブ状態の場合はfalse</returns>
        bool? IsSearchWindowActive();

        /// <summary>プレビューの設定をプロパティに反映します。</summary>
        void UpdateProperty(CDtPreviewSettingData i_previewSettingData, System.Collections.Generic.IList<int> i_selectPages, int i_totalPage, int i_angleType, DtPreviewWindow i_previewWindow);

        /// <summary>プレビュー編集の状態をプロパティに反映します。</summary>
        void UpdateProperty(bool i_isEditPreview, bool i_isModified);

        /// <summary>元に戻す/やり直しの状態をプロパティに反映します。</summary>
        void UpdateProperty(DtUndoRedoType i_undoRedoType);

        /// <summary>最大ズーム率をプロパティに反映します。</summary>
        void UpdateProperty(int i_maxZoomRate);

        /// <summary>ファイル一覧を自動で更新します。</summary>
        void AutoUpdateFileListView(string i_libraryPath, DtAutoUpdateType i_autoUpdateType);

        /// <summary>PDF編集コマンドを実行します。</summary>
        void ExecutePdfCommand(int i_commandId);

        /// <summary>移動系のショートカットを実行します。</summary>
        void ExecuteMovesShortcut(string i_id);

        /// <summary>タブキーでのフォーカス移動をブラウザ側で行います。</summary>
        void SetTabOrder(System.Windows.Input.FocusNavigationDirection i_focusNavigationDirection, DtPreviewWindow i_previewWindow);

        /// <summary>プレビューのスクロール位置を共有します。</summary>
        void SharingOffset(double i_horizontalOffset, double i_verticalOffset, DtPreviewWindow i_previewWindow);

        /// <summary>ズーム設定ダイアログを表示します。</summary>
        void ShowZoomSettingDialog(CDtZoomSettingArgs i_zoomSettingArgs);

        /// <summary>プレビュー編集を開始します。</summary>
        void EditStart();

        /// <summary>プレビュー編集を実行します。</summary>
        void Edit(CDtPreviewEditArgs i_previewEditArgs);

        /// <summary>返信番号XMLファイルを作成します。</summary>
        string CreateReplyNumberXmlFile(string i_replyNumberXmlPath, string i_exportPageFilePath);

        /// <summary>マウスカーソルを設定します。</summary>
        void SetMouseCursor(string i_settingCursor);

        /// <summary>キャッシュの日時を確認します。</summary>
        CDtIpcResultData CheckCacheDateTime(string i_libraryFilePath);

        /// <summary>拡張データオブジェクトを使う必要があるかを判定します。</summary>
        bool IsNeedUseDataObjectEx(string i_libraryFilePath);

        /// <summary>書き出しファイルの名前部分を取得します。</summary>
        string GetExportFileLeafName(string i_libraryFilePath, string i_filePath, bool i_useSummary);

        /// <summary>リボンのキーチップを開きます。</summary>
        void OpenRibbonKeyTip();

        /// <summary>ショートカットのキーチップを開きます。</summary>
        void OpenShortcutKeyTip();

        /// <summary>ショートカットのキーチップを閉じます。</summary>
        void CloseShortcutKeyTip();

        /// <summary>
        /// ファイルビューで開いているフォルダの属性を取得する
        /// </summary>
        /// <returns>string配列{lib種別(固定文字列), lib, ルートフォルダーのアドレス}、開いていない場合は null</returns>
        string[] GetSelectedDirectoryInfo();
    }
}
