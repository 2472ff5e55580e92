using System;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    /// <summary>
    /// ページに対して可能な編集操作を表す列挙型(フラグ)
    /// </summary>
    [Flags]
    public enum DtPagePossibleEdit
    {
        /// <summary>なし</summary>
        None = 0,

        /// <summary>移動</summary>
        Move = 1,

        /// <summary>クローン</summary>
        Clone = 2,

        /// <summary>回転</summary>
        Rotate = 4,

        /// <summary>削除</summary>
        Remove = 8,

        /// <summary>分解</summary>
        Decompose = 16,

        /// <summary>分割</summary>
        Divide = 32,

        /// <summary>編集のリドゥ</summary>
        Redo = 64,

        /// <summary>テキスト書き出し</summary>
        StringExporting = 128,

        /// <summary>ビット指定の注釈の削除</summary>
        SpecifiedFlagAnnotationsDelete = 256,

        /// <summary>ビット指定以外の注釈の削除</summary>
        NotSpecifiedFlagAnnotationsDelete = 512,

        /// <summary>すべての編集</summary>
        PossibleEditAll = Move | Clone | Rotate | Remove | Decompose | Divide | Redo | StringExporting
            | SpecifiedFlagAnnotationsDelete | NotSpecifiedFlagAnnotationsDelete,
    }
}
