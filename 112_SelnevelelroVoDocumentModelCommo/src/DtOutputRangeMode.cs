using System;

// ReSharper disable once CheckNamespace
namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// 出力範囲の指定方法。対応する指定方法の組み合わせを表せるようにフラグとして定義します。
    /// </summary>
    [Flags]
    public enum DtOutputRangeMode
    {
        /// <summary>指定なし</summary>
        None = 0,

        /// <summary>すべて</summary>
        DtAll = 1,

        /// <summary>原稿ページの範囲指定（Office・画像出力）</summary>
        DtRange = 2,

        /// <summary>章の範囲指定</summary>
        DtIndex = 4,

        /// <summary>印刷ページの範囲指定</summary>
        DtSearch = 8,
    }
}
