namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ダブルクリック時のファイルを開くアプリケーション (SystemSetting.xml の DoubleClickFileOpenType、名前で保存)。
    /// </summary>
    public enum DtFileOpenType
    {
        /// <summary>
        /// 関連付けられたアプリケーションで開く
        /// </summary>
        System,

        /// <summary>
        /// ビューアで開く
        /// </summary>
        Viewer,

        /// <summary>
        /// 他のアプリケーションからの起動で開く (ファイルオープンコマンドの既定値)
        /// </summary>
        FromOtherApp,

        /// <summary>
        /// 通常のオープン (ファイルリストのダブルクリック、[開く])
        /// </summary>
        Normal,

        /// <summary>
        /// 既定の方法で開く (キャビネットの設定と DoubleClickOpenType で決める)
        /// </summary>
        Default,

        /// <summary>
        /// 編集で開く
        /// </summary>
        Edit,

        /// <summary>
        /// 読み取り専用で開く
        /// </summary>
        ReadOnly,

        /// <summary>
        /// 強調表示して開く
        /// </summary>
        Emphasis,

        /// <summary>
        /// 強調表示して読み取り専用で開く
        /// </summary>
        EmphasisReadOnly,

        /// <summary>
        /// PDFアプリケーションで開く
        /// </summary>
        PdfApp,

        /// <summary>
        /// キャビネットのファイルを開く (他のアプリケーションからのオープン要求)
        /// </summary>
        CabinetFile,

        /// <summary>
        /// 作業フォルダのファイルを開く (他のアプリケーションからのオープン要求)
        /// </summary>
        WorkingFile,

        /// <summary>
        /// ブラウザからIWBとして開く (アノテーションエディタは使わない)
        /// </summary>
        FromBrowserOpenIwb,

        /// <summary>
        /// ブラウザからPDFとして開く (アノテーションエディタは使わない)
        /// </summary>
        FromBrowserOpenPdf,
    }
}
