using System;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// ページイメージ作成時の警告 (組み合わせ可)
    /// </summary>
    [Flags]
    public enum DtImageWarning
    {
        /// <summary>警告なし</summary>
        None = 0x00,

        /// <summary>原稿データが不正</summary>
        ManuscriptInvalidData = 0x01,

        /// <summary>ディスクの空き容量が不足</summary>
        DiskFreeSpaceNotEnough = 0x02,

        /// <summary>要求したカスタムサイズがPPDの標準サイズに調整された</summary>
        CustomSizeRequestButAdjustedByPPDStandardCapability = 0x04,
    }
}
