namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// 用紙サイズ検索の対象
    /// </summary>
    public enum DtPaperSizeFilter
    {
        /// <summary>
        /// 出力用紙サイズ情報のすべての用紙から検索する
        /// </summary>
        NonFilter = 0,

        /// <summary>
        /// 原稿サイズに合わせる検索用の用紙から検索する
        /// </summary>
        MatchOriginalSizeFilter = 1
    }
}
