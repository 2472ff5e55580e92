/*
 * Builds and creates the folder paths that the annotation settings use: per-user local data
 * (current or neutral locale), a per-process temporary folder with optional "Page" or
 * "ObjectImage" subfolders, the user's pictures folder, and a common data folder. Folder roots
 * come from CIwAppEnvironment with the fixed application folder name "Annotation". TemporaryPath
 * only builds a path string. GetFolderPath and GetCommonFolderPath also create the directory
 * before returning it. GetFolderPath builds its temporary variants on top of TemporaryPath.
 */
namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Security;
    using System.Threading;
    using Selnevel.iW.Common.Library.Control;
    using Selnevel.iW.Common.Library.Data;

    /// <summary>
    /// Annotation環境ファイルへのパスを使用できるクラス 
    /// このクラスを使用することで環境ファイルへのパスを一元管理することができます。
    /// 
    /// @note Selnevel.IW.Common.Library.Data.CIwAppEnvironment の static変数ではありません。
    /// </summary>
    public sealed class CDtAnnotationFolderControl
    {
        #region Member variable

        /// <summary>    アプリケーションのフォルダ名 </summary>
        private const string APPLICATION_FOLDER_NAME = "Annotation";

        /// <summary>    テンポラリフォルダ名(Pageimage) </summary>
        public const string TEMPORARY_PAGEIMAGE_FOLDER_NAME = "Page";

        /// <summary>    テンポラリフォルダ名(ObjectImage) </summary>
        public const string TEMPORARY_OBJECTIMAGE_FOLDER_NAME = "ObjectImage";
        #endregion

        #region Property

        /// <summary>   テンポラリフォルダのパスを取得 </summary>
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        public static string TemporaryPath
        {
            // The path is recomputed on every read, so its value depends on the calling thread.
            // For process 1234 on an STA thread whose ManagedThreadId is 5, the folder name is
            // "1234_5". For a non-STA thread named "Render|1" it is "1234_Render_1". For an
            // unnamed non-STA thread it is just "1234", which is shared by all such threads of the
            // process.
            get
            {
                string path = CIwAppEnvironment.GetLocalTempPath(APPLICATION_FOLDER_NAME);
                Process process = Process.GetCurrentProcess();
                string identification = process.Id.ToString(CultureInfo.InvariantCulture);
                // Each STA thread gets its own subfolder keyed by its managed thread id. Non-STA
                // threads are told apart only when they have a name.
                if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
                {
                    var threadID = Thread.CurrentThread.ManagedThreadId.ToString(CultureInfo.InvariantCulture);
                    identification = identification + "_" + threadID;
                }
                else if (!string.IsNullOrEmpty(Thread.CurrentThread.Name))
                {
                    var threadName = Thread.CurrentThread.Name;
                    // Each character that Path.GetInvalidPathChars reports is replaced by '_', so
                    // an arbitrary thread name can be used as a folder name without Path.Combine
                    // rejecting it.
                    var invalids = Path.GetInvalidPathChars();
                    foreach (char invalid in invalids)
                    {
                        threadName = threadName.Replace(invalid, '_');
                    }

                    identification = identification + "_" + threadName;
                }

                // The folder is not created here. Callers that need it on disk go through
                // GetFolderPath.
                path = Path.Combine(path, identification);

                return path;
            }
        }
        #endregion

        #region Constructor／Destructor

        /// <summary> CDtAnnotationFolderControl クラスの新しいインスタンスを初期化 </summary>
        public CDtAnnotationFolderControl()
        {
        }
        #endregion

        #region Method

        /// <summary>
        /// デバッグに使用する文字列取得関数です。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "base:{0}, TemporaryPaht: {1}", base.ToString(), TemporaryPath);
        }

        /// <summary>   フォルダのパスを返却 </summary>
        /// <param name="selectedFolder">参照可能なフォルダ種別</param>
        /// <returns>フォルダパス</returns>
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        public static string GetFolderPath(DtAnnotationFolderControls selectedFolder)
        {
            // Maps the folder kind to a path and makes sure the directory exists. A kind that
            // matches no case leaves folderPath null, so the method returns null. An
            // UnauthorizedAccessException is swallowed, so the path can come back even though the
            // directory could not be created. Other exceptions from directory creation reach the
            // caller.
            string folderPath = null;

            try
            {
                switch (selectedFolder)
                {
                    case DtAnnotationFolderControls.LocalApplicationData:
                        folderPath = CIwAppEnvironment.GetLocalAppDataPath(APPLICATION_FOLDER_NAME, LocaleType.Current);
                        break;

                    case DtAnnotationFolderControls.LocalApplicationDataNeutral:
                        folderPath = CIwAppEnvironment.GetLocalAppDataPath(APPLICATION_FOLDER_NAME, LocaleType.Neutral);
                        break;

                    case DtAnnotationFolderControls.TemporaryPageImage:
                    case DtAnnotationFolderControls.TemporaryObjectImage:
                    case DtAnnotationFolderControls.Temporary:
                        folderPath = TemporaryPath;

                        // The three temporary kinds share TemporaryPath. Only PageImage and
                        // ObjectImage append their subfolder name. Plain Temporary returns the
                        // base folder itself.
                        if (selectedFolder == DtAnnotationFolderControls.TemporaryPageImage)
                        {
                            folderPath = Path.Combine(folderPath, TEMPORARY_PAGEIMAGE_FOLDER_NAME);
                        }
                        else if (selectedFolder == DtAnnotationFolderControls.TemporaryObjectImage)
                        {
                            folderPath = Path.Combine(folderPath, TEMPORARY_OBJECTIMAGE_FOLDER_NAME);
                        }

                        break;

                    case DtAnnotationFolderControls.MyPictures:
                        // The cast reads the numeric value of the DtAnnotationFolderControls
                        // member as an Environment.SpecialFolder. The folder returned is whichever
                        // special folder has that same number.
                        folderPath = Environment.GetFolderPath((Environment.SpecialFolder)selectedFolder);
                        break;

                    default:
                        break;
                }

                // 空の場合はnullを返す
                if (string.IsNullOrEmpty(folderPath))
                {
                    return null;
                }

                // フォルダチェック
                DirectoryInfo media = new DirectoryInfo(folderPath);
                // Directory.CreateDirectory also creates any missing parent folders of the path.
                if (!media.Exists)
                {
                    // 存在しない場合は新規作成する。
                    Directory.CreateDirectory(media.FullName);
                }
            }
            catch (UnauthorizedAccessException)
            {
            }

            return folderPath;
        }

        /// <summary>
        /// 	共通のフォルダパスを返却する 
        /// LocalAppDataPathの親ディレクトリも含め、通常パスを返すようにする
        /// </summary>
        /// <param name="locale">ロケール設定</param>
        /// <returns>フォルダパス</returns>
        public static string GetCommonFolderPath(LocaleType locale)
        {
            // Asks CIwAppEnvironment for the common data folder in the given locale and creates it
            // when a non-empty path comes back. Directory.CreateDirectory does nothing for an
            // existing folder. As in GetFolderPath, an UnauthorizedAccessException is swallowed
            // and the path is still returned. A null or empty path is returned unchanged.
            string folderPath = null;

            try
            {
                folderPath = CIwAppEnvironment.GetCommonAppDataPath(APPLICATION_FOLDER_NAME, locale);

                // 空でない場合はフォルダを作成する
                if (!string.IsNullOrEmpty(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }
            }
            catch (UnauthorizedAccessException)
            {
            }

            return folderPath;
        }
        #endregion
    }
}
