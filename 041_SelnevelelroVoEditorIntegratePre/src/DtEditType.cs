namespace Selnevel.elroVo.Editor.Integrate.Preview
{
    /// <summary>
    /// プレビュー編集の種類（Undo/Redo で元に戻す操作を選ぶ）
    /// </summary>
    public enum DtEditType
    {
        /// <summary>ページ移動</summary>
        MovePages,

        /// <summary>ページ削除</summary>
        DeletePages,

        /// <summary>ページ回転</summary>
        RotatePages,

        /// <summary>ページ逆順</summary>
        ReversePages,
    }
}
