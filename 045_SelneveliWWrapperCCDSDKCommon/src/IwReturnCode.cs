namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    /// <summary>
    /// CCDSDKのAPIの戻り値の列挙値。
    /// </summary>
    /// <remarks>
    /// Success以外の値はCIwAPIException.ErrorCodeとして呼び出し元へ通知される。
    /// </remarks>
    public enum IwReturnCode
    {
        #region フィールド

        /// <summary>
        /// 成功。
        /// </summary>
        Success = 0,

        /// <summary>
        /// 引数(設定値、領域のサイズなど)が不正。
        /// </summary>
        InvalidParam = 1,

        /// <summary>
        /// 指定のアイテムIDをデバイス(ドライバ)が持たない。
        /// </summary>
        iwArgumentOutOfRange = 2,

        /// <summary>
        /// 現在の状態では実行できない(初期化前、または他の設定との組み合わせで無効)。
        /// </summary>
        CiwRcWRONGOBJECTSTATE = 3

        #endregion
    }
}
