namespace Selnevel.elroVo.DocumentModel.ImageEdit
{
    using System;

    /// <summary>
    ///     <para>補正方法。</para>
    ///     <para>組み合わせて指定する。</para>
    /// </summary>
    [Flags]
    public enum DtCorrectMethod
    {
        /// <summary>補正なし</summary>
        None = 0,

        /// <summary>傾き補正</summary>
        Skew = 0x01,

        /// <summary>用紙方向補正</summary>
        Orientation = 0x02,

        /// <summary>ゴミ取り(白黒画像のみ)</summary>
        Despeckle = 0x04,

        /// <summary>枠消し</summary>
        RemoveFrame = 0x08,
    }
}
