namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// 表紙情報(CoverPageExゾーン)連携アプリプリセット情報クラスです。
    /// </summary>
    public class CDtFaxCoverPageInfoPreset : CDtFaxCoverPageInfo
    {
        /// <summary>
        /// コンストラクタ
        /// メンバ変数の初期化を行う
        /// </summary>
        public CDtFaxCoverPageInfoPreset()
        {
        }

        /// <summary>
        /// 担当欄名出力の可否を示すプロパティです。
        /// </summary>
        public bool AttentionLabelEnabled
        {
            // Counts as unsettable in ContainsUnsettableCoverPageInfo only together with a
            // non-empty AttentionLabel.
            get;
            set;
        }

        /// <summary>
        /// 担当欄名を示すプロパティです。
        /// </summary>
        public string AttentionLabel
        {
            get;
            set;
        }

        /// <summary>
        /// 差出人名出力の可否を示すプロパティです。
        /// </summary>
        public bool LogoEnabled
        {
            // LogoEnabled, SignEnabled and TotalPagesEnabled each count as unsettable on their
            // own, whatever the other fields hold.
            get;
            set;
        }

        /// <summary>
        /// 差出人欄名出力の可否を示すプロパティです。
        /// </summary>
        public bool SignEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// 送付枚数出力の可否を示すプロパティです。
        /// </summary>
        public bool TotalPagesEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// 送付枚数を示すプロパティです。
        /// 0-255の範囲です。
        /// </summary>
        public int TotalPages
        {
            get;
            set;
        }

        /// <summary>
        /// 件名欄名出力の可否を示すプロパティです。
        /// </summary>
        public bool TitleEnabled
        {
            // Like AttentionLabelEnabled, this counts only when Title has text.
            get;
            set;
        }

        /// <summary>
        /// 件名欄名を示すプロパティです。
        /// </summary>
        public string Title
        {
            get;
            set;
        }
    }
}
