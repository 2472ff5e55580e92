using System;

namespace Selnevel.elroVo.Editor.Annotation.FileControl.Common
{
    /// <summary>
    /// 作業用ファイルからユーザーファイルへ反映する内容 (CDtFileControlCommon.MergeData)。<br/>
    /// What CDtFileControlCommon.MergeData folds from the editor's working copies (the stamp and
    /// e-seal files in its temporary folder) into the user's files.
    /// </summary>
    [Flags]
    public enum DtMergeSystemFile
    {
        /// <summary>なし</summary>
        None = 0,

        /// <summary>印影の作成者 (印鑑の作業用ファイル)</summary>
        AddAuthor = 1,

        /// <summary>印鑑の画像ファイル名 (印鑑の作業用ファイル)</summary>
        AddSignatureFileName = 2,

        /// <summary>押印した印影の一覧 (スタンプと印鑑の作業用ファイル)</summary>
        AddImpressionList = 4,
    }
}
