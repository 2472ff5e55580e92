using System.IO;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common;

namespace Selnevel.elroVo.Editor.Annotation.FileControl.Common
{
    /// <summary>
    /// 注釈の環境ファイルのフォルダ。<br/>
    /// The folders of the annotation's settings files: the annotation folder paths of
    /// CDtAnnotationFolderControl, and the favourite annotations' data folders beneath the user's
    /// neutral folder.
    /// </summary>
    public static class CDtFolderControl
    {
        #region 定数

        /// <summary>お気に入り注釈のデータフォルダ名</summary>
        private const string FAVORITE_ANNOTATION_FOLDER_NAME = "Favorite";

        #endregion

        #region 公開メソッド

        /// <summary>
        /// フォルダのパスを返す (無ければ作成する)。<br/>
        /// Returns the folder of the given kind, created when missing.
        /// </summary>
        /// <param name="i_folder">フォルダ種別</param>
        /// <returns>フォルダパス</returns>
        public static string GetFolderPath(FolderControls i_folder)
        {
            return CDtAnnotationFolderControl.GetFolderPath((DtAnnotationFolderControls)i_folder);
        }

        /// <summary>
        /// 共通のアプリケーションデータのフォルダのパスを返す (既定ファイルの置き場所)。<br/>
        /// Returns the common application data's Annotation folder of the locale, where the
        /// default files (DefaultStamp.xml, DefaultESeal.xml, Annotation.xml) are installed.
        /// </summary>
        /// <param name="i_locale">ロケール</param>
        /// <returns>フォルダパス</returns>
        public static string GetCommonFolderPath(LocaleType i_locale)
        {
            return CDtAnnotationFolderControl.GetCommonFolderPath(i_locale);
        }

        /// <summary>
        /// お気に入り注釈のデータフォルダのパスを返す。<br/>
        /// Returns the data folder of one favourite annotation: Favorite/&lt;ID&gt; beneath the
        /// user's neutral Annotation folder. The folder itself is not created.
        /// </summary>
        /// <param name="i_favoriteAnnotationID">お気に入り注釈ID</param>
        /// <returns>フォルダパス</returns>
        public static string GetFavoriteAnnotationDataPath(string i_favoriteAnnotationID)
        {
            string neutralFolderPath = GetFolderPath(FolderControls.LocalApplicationDataNeutral);
            return Path.Combine(neutralFolderPath, FAVORITE_ANNOTATION_FOLDER_NAME, i_favoriteAnnotationID);
        }

        #endregion
    }
}
