namespace Selnevel.elroVo.Browser.Common
{
    using System;

    /// <summary>
    /// 位置情報を持つアイテム (位置の比較に使う)
    /// </summary>
    public interface IDtLocationData
    {
        /// <summary>
        /// 位置情報 (URI)
        /// </summary>
        string Location { get; }

        /// <summary>
        /// ID による位置情報
        /// </summary>
        string IdLocation { get; }

        /// <summary>
        /// 指定した位置がこのアイテムの位置と等しいか否か
        /// </summary>
        /// <param name="i_location">比較する位置</param>
        /// <param name="i_stringComparison">比較方法</param>
        /// <returns>等しければ true</returns>
        bool EqualsLocation(string i_location, StringComparison i_stringComparison);
    }
}
