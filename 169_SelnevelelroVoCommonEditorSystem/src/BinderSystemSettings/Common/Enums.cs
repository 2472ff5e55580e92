namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common
{
    /// <summary>
    /// elroVo give printing option enum
    /// </summary>
    public enum DtPrintingOption
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// 最前面に表示し印刷
        /// </summary>
        ForegroundPrinting,

        /// <summary>
        /// バックグラウンドで印刷
        /// </summary>
        BackgroundPrinting,
    }

    /// <summary>
    /// elroVo give zoom mode enum
    /// </summary>
    public enum DtZoomMode
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// 標準
        /// </summary>
        Normal,

        /// <summary>
        /// ページ全体
        /// </summary>
        WholePage,

        /// <summary>
        /// ページ幅
        /// </summary>
        PageWidth
    } 
    
	/// <summary>
	/// elroVo give binder system setting kind enum
	/// </summary>
    public enum DtBinderSystemSettingsKind
    {
        /// <summary>
        /// システム設定[読込元設定] キー
        /// </summary>
        IsImportOriginalDocument,

        /// <summary>
        /// システム設定[読込スクリプト処理の実行毎に確認メッセージを表示する] キー
        /// </summary>
        IsShowImportDialog,

        /// <summary>
        /// システム設定[印刷可能領域でクリッピングする] キー
        /// </summary>
        IsClipByPrintableArea,

        /// <summary>
        /// システム設定[ 印刷承認設定を既定値に戻す実行前に確認メッセージを表示する ]
        /// </summary>
        IsConfirmPrintSettingsReset,

        /// <summary>
        /// システム設定[ エコステープルの上限を超えた場合のメッセージを表示する ]
        /// </summary>
        IsShowEcoStapleMaximumOverSideMessage,

        /// <summary>
        /// システム設定[印刷領域に合わせて印刷する際に通知を表示する] キー
        /// </summary>
        IsNotifyLayoutedPrint,

        /// <summary>
        /// システム設定[PDF/A出力処理を続行しますか？メッセージを表示する]
        /// </summary>
        IsConfirmExportPdfA
    }
}
