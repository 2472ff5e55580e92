namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// 出力モード。出力範囲を指定できるかの判定や、出力範囲の設定先を決めるために使う。
    /// </summary>
    public enum DtOutputMode
    {
        /// <summary>指定なし（無効な指定）</summary>
        None,

        /// <summary>印刷</summary>
        Print,

        /// <summary>エクスポート（PDF・画像・Office 出力）</summary>
        Export,

        /// <summary>表示（プリンタ準備時の範囲指定可否の通知）</summary>
        Visibility,

        /// <summary>現在の文書（ドライバーモード変更後の印刷範囲選択可否）</summary>
        CurrentDocument,

        /// <summary>特定ページ印刷の縮小調整</summary>
        F1PrintReducedAdjustment,

        /// <summary>小冊子（複数ページ割付）</summary>
        BookletMultipage,
    }
}
