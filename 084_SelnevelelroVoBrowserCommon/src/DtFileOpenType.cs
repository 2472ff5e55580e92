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
    }
}
