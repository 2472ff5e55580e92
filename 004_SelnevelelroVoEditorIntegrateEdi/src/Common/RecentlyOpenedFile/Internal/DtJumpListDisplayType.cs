using System;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common.RecentlyOpenedFile.Internal
{
    /// <summary>
    /// ジャンプリストの表示種別 (組み合わせ可: Both = Original | OS)
    /// </summary>
    [Flags]
    internal enum DtJumpListDisplayType
    {
        /// <summary>エディタ独自の最近使ったファイル一覧を表示する</summary>
        Original = 0x01,

        /// <summary>OSの最近使ったファイルのカテゴリを表示する</summary>
        OS = 0x02,
    }
}
