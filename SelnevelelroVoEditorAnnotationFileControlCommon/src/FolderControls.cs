namespace Selnevel.elroVo.Editor.Annotation.FileControl.Common
{
    /// <summary>
    /// 注釈の環境ファイルのフォルダ種別。値は CDtAnnotationFolderControl の
    /// DtAnnotationFolderControls と同じ (CDtFolderControl がそのまま渡す)。<br/>
    /// The folders of the annotation's settings files.
    /// </summary>
    public enum FolderControls
    {
        /// <summary>作業用フォルダ (プロセスごと)</summary>
        Temporary = 0,

        /// <summary>ユーザーのアプリケーションデータ (言語に依存しない)</summary>
        LocalApplicationDataNeutral = 1,

        /// <summary>ユーザーのアプリケーションデータ (現在の言語)</summary>
        LocalApplicationData = 28,

        /// <summary>ピクチャ</summary>
        MyPictures = 39,

        /// <summary>ページ画像の作業用フォルダ</summary>
        TemporaryPageImage = 40,

        /// <summary>オブジェクト画像の作業用フォルダ</summary>
        TemporaryObjectImage = 41,
    }
}
