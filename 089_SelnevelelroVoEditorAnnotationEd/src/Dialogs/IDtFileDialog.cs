namespace Selnevel.elroVo.Editor.Annotation.Editor
{
    /// <summary>
    /// ファイル選択ダイアログ
    /// </summary>
    internal interface IDtFileDialog
    {
        /// <summary>ダイアログタイトル</summary>
        string Title { get; set; }

        /// <summary>絞込み条件 ("説明|*.ext;..." の組を "|" でつないだもの)</summary>
        string Filter { get; set; }

        /// <summary>絞込み条件の番号 (1 から; 1 未満は既定の条件)</summary>
        int FilterIndex { get; set; }

        /// <summary>OK で閉じられたか</summary>
        bool IsOK { get; }

        /// <summary>選択したファイルのパス</summary>
        string FileName { get; }

        /// <summary>ダイアログを表示する</summary>
        void OpenDialog();
    }
}
