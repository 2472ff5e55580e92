namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// 文書印刷種別を定義します。
    /// </summary>
    public enum DtPrintKind
    {
        /// <summary>
        /// 通常印刷
        /// </summary>
        Normal,

        /// <summary>
        /// FAX印刷
        /// </summary>
        Fax,

        /// <summary>
        /// 差込み印刷
        /// </summary>
        Variable,
    }

    /// <summary>
    /// 印刷方法を定義します。
    /// </summary>
    public enum DtPrintMethod
    {
        /// <summary>
        /// 全ページを印刷します。
        /// </summary>
        AllPages,

        /// <summary>
        /// 現在開いているページ以降を印刷します。
        /// </summary>
        SelectedPages,

        /// <summary>
        /// 指定したページだけを印刷します。
        /// </summary>
        Customize,
    }

    /// <summary>
    /// 処理種別を定義します。
    /// </summary>
    internal enum DtProcessingType
    {
        /// <summary>
        /// 処理なし
        /// </summary>
        None,

        /// <summary>
        /// 画像補正
        /// </summary>
        ImageCorrect,

        /// <summary>
        ///  画像スキャン
        /// </summary>
        ImageScan
    }

    /// <summary>　
    /// 文書タイプを定義します。
    /// </summary>
    public enum DtRecentlyOpenedFileType
    {
        /// <summary>
        /// PDf
        /// </summary>
        Pdf,

        /// <summary>
        /// Iwbファイル
        /// </summary>
        Iwb,

        /// <summary>
        /// 未指定
        /// </summary>
        None,
    }

    /// <summary>
    /// デバイスチェンジのキャンセルの処理パターン
    /// </summary>
    public enum DtWaitDetectDeviceChage
    {
        /// <summary>
        /// 未指定
        /// </summary>
        None,

        /// <summary>
        /// ドラックされた
        /// </summary>
        DragStart,
    }

    /// <summary>
    /// アプリケーションメニューの項目リストを取得するためのデリゲート
    /// </summary>
    /// <returns>ドキュメントブラウザアプリケーションメニューの項目リスト</returns>
    public delegate System.Collections.Generic.IList<CDtApplicationMenuItemData> GetRibbonApplicationMenuItemListHandler();

    /// <summary>
    /// 編集保存の実行プロセス
    /// </summary>
    /// <param name="takeOverSave">保存処理</param>
    /// <param name="takeOverSaveAs">名前を付ける保存処理</param>
    /// <returns>
    /// 保存結果
    /// 規定保存結果にない値(カスタム)ことを判定する場合はDtSaveFileResult.Customeを返して下さい。
    /// </returns>
    public delegate DtSaveFileResult TakeOverSaveExecuteFlowEventHandler(Common.TakeOverSaveEventHandler takeOverSave,Common.TakeOverSaveAsEventHandler takeOverSaveAs);

    /// <summary>
    /// 名前を付ける保存の実行プロセス
    /// </summary>
    /// <param name="takeOverSave">保存処理</param>
    /// <param name="takeOverSaveAs">名前を付ける保存処理</param>
    /// <returns>
    /// 保存結果
    /// 規定保存結果にない値(カスタム)ことを判定する場合はDtSaveFileResult.Customeを返して下さい。
    /// </returns>
    public delegate DtSaveFileResult TakeOverSaveAsExecuteFlowEventHandler(Common.TakeOverSaveEventHandler takeOverSave,Common.TakeOverSaveAsEventHandler takeOverSaveAs);
}
