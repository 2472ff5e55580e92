namespace Selnevel.elroVo.Editor.Annotation.FileControl.Common
{
    /// <summary>
    /// 名前に番号を付けるときの長さの扱い。<br/>
    /// How CDtFileControlCommon.AppendSuffixNumberToName treats the maximum length.
    /// </summary>
    public enum DtAppendSuffixType
    {
        /// <summary>番号を付けるだけ</summary>
        None,

        /// <summary>番号を付け、最大長を超える分を名前の末尾から削る</summary>
        AddAndDelete,
    }
}
