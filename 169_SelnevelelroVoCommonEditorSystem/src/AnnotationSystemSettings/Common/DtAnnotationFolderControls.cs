namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common
{
    /// <summary>
    /// アノテーション系で使用するフォルダの区分
    /// </summary>
    public enum DtAnnotationFolderControls
    {
        /// <summary>一時フォルダ</summary>
        Temporary = 0,

        /// <summary>ローカルアプリケーションデータ（言語非依存）</summary>
        LocalApplicationDataNeutral = 1,

        /// <summary>ローカルアプリケーションデータ</summary>
        LocalApplicationData = 28,

        /// <summary>マイピクチャ</summary>
        MyPictures = 39,

        /// <summary>一時ページ画像フォルダ</summary>
        TemporaryPageImage = 40,

        /// <summary>一時オブジェクト画像フォルダ</summary>
        TemporaryObjectImage = 41,
    }
}
