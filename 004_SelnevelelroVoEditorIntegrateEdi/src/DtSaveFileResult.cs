using System;

namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// ファイル保存結果 (組み合わせ可: 結果に SaveAs、FailureUpload、ExportPathTooLong が加わる)
    /// </summary>
    [Flags]
    public enum DtSaveFileResult
    {
        /// <summary>成功</summary>
        Success = 0x01,

        /// <summary>キャンセル</summary>
        Cancel = 0x02,

        /// <summary>失敗</summary>
        Failure = 0x04,

        /// <summary>アップロード失敗</summary>
        FailureUpload = 0x08,

        /// <summary>名前を付けて保存</summary>
        SaveAs = 0x10,

        /// <summary>出力先パスが長すぎる</summary>
        ExportPathTooLong = 0x20,
    }
}
