using System;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    /// <summary>
    /// 章に対して可能な編集操作を表す列挙型(フラグ)
    /// </summary>
    [Flags]
    public enum DtChapterPossibleEdit
    {
        /// <summary>なし</summary>
        None = 0,

        /// <summary>名前変更</summary>
        Rename = 1,

        /// <summary>削除</summary>
        Remove = 2,

        /// <summary>移動</summary>
        Move = 4,

        /// <summary>クローン</summary>
        Clone = 8,

        /// <summary>新規追加</summary>
        Insert = 16,

        /// <summary>編集のリドゥ</summary>
        Redo = 32,

        /// <summary>チャプター内のページを個別設定に引き継ぐ</summary>
        IndividualSettingsTakeOver = 64,

        /// <summary>テキスト書き出し</summary>
        StringExporting = 128,

        /// <summary>目次に変更</summary>
        ContentsChange = 256,
    }
}
