using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Editor.Integrate.Common
{
    /// <summary>
    /// 統合エディタの共通ユーティリティ
    /// </summary>
    /// <remarks>
    /// The temporary folders live under the product's local temporary folder of the IntegrateEditor component:
    /// "Temp" holds the folders deleted together by DeleteTempFolder (at process end), "Remain" the ones that
    /// must outlive the process (e.g. jump list icons). An instance belongs to one editor window: it has the
    /// window's editor ID and a temporary folder of its own, deleted on Dispose.
    /// </remarks>
    public sealed class CDtUtility : IDisposable
    {
        #region 定数

        /// <summary>削除対象の一時フォルダ名</summary>
        private const string TEMP_FOLDER_NAME = "Temp";

        /// <summary>プロセス終了後も残す一時フォルダ名</summary>
        private const string REMAIN_TEMP_FOLDER_NAME = "Remain";

        /// <summary>ウィンドウ毎の一時フォルダ名</summary>
        private const string WINDOW_TEMP_FOLDER_NAME = "Window";

        #endregion

        #region メンバ変数

        /// <summary>エディタID</summary>
        private readonly string m_editorID;

        /// <summary>破棄済みかどうか</summary>
        private bool m_disposed;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// エディタウィンドウ1つ分のユーティリティを生成する (新しいエディタIDを割り当てる)
        /// </summary>
        public CDtUtility()
        {
            m_editorID = Guid.NewGuid().ToString("N", CultureInfo.InvariantCulture);
        }

        #endregion

        #region インスタンスメソッド

        /// <summary>
        /// エディタIDを取得する
        /// </summary>
        /// <returns>エディタID</returns>
        public string GetEditorID()
        {
            return m_editorID;
        }

        /// <summary>
        /// ウィンドウ毎の一時フォルダのパスを取得し、フォルダを作成する
        /// </summary>
        /// <param name="i_folderName">フォルダ名 (相対パス)</param>
        /// <returns>一時フォルダのパス</returns>
        public string GetLocalTempPathEveryWindowAndCreateFolder(string i_folderName)
        {
            return createFolder(Path.Combine(getWindowTempPath(), i_folderName));
        }

        /// <summary>
        /// ウィンドウ毎の一時フォルダを削除する
        /// </summary>
        public void Dispose()
        {
            if (m_disposed)
            {
                return;
            }
            m_disposed = true;
            deleteFolder(getWindowTempPath());
        }

        #endregion

        #region 静的メソッド

        /// <summary>
        /// 一時フォルダ内のパスを取得する (フォルダは作成しない)
        /// </summary>
        /// <param name="i_name">フォルダ名またはファイル名 (相対パス)</param>
        /// <returns>パス</returns>
        public static string GetLocalTempPath(string i_name)
        {
            return Path.Combine(getTempRootPath(), i_name);
        }

        /// <summary>
        /// 一時フォルダ内のパスを取得し、フォルダを作成する
        /// </summary>
        /// <param name="i_folderName">フォルダ名 (相対パス)</param>
        /// <returns>フォルダのパス</returns>
        public static string GetLocalTempPathAndCreateFolder(string i_folderName)
        {
            return createFolder(GetLocalTempPath(i_folderName));
        }

        /// <summary>
        /// プロセス終了後も残す一時フォルダ内のパスを取得し、フォルダを作成する
        /// </summary>
        /// <param name="i_folderName">フォルダ名 (相対パス)</param>
        /// <returns>フォルダのパス</returns>
        public static string GetLocalRemainTempPathAndCreateFolder(string i_folderName)
        {
            return createFolder(Path.Combine(getComponentTempPath(), REMAIN_TEMP_FOLDER_NAME, i_folderName));
        }

        /// <summary>
        /// ユーザーの一時フォルダ (削除対象のもの) をすべて削除する
        /// </summary>
        public static void DeleteTempFolder()
        {
            deleteFolder(getTempRootPath());
        }

        /// <summary>
        /// パスを比較用に正規化する (絶対パス、末尾の区切り文字なし、大文字小文字を区別しない)
        /// </summary>
        /// <param name="i_path">パス</param>
        /// <returns>正規化したパス</returns>
        public static string GetNormalizedPath(string i_path)
        {
            string fullPath = Path.GetFullPath(i_path);
            string root = Path.GetPathRoot(fullPath);
            if (fullPath.Length > root.Length)
            {
                fullPath = fullPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }
            return fullPath.ToUpperInvariant();
        }

        /// <summary>
        /// オブジェクトのフィールドを列挙した文字列を作成する (ログ出力用)
        /// </summary>
        /// <param name="i_target">対象オブジェクト</param>
        /// <param name="i_excludeNames">出力しないフィールド名</param>
        /// <returns>"型名: フィールド名=値, ..." 形式の文字列</returns>
        public static string MakeToString(object i_target, IList<string> i_excludeNames)
        {
            if (i_target == null)
            {
                return string.Empty;
            }

            StringBuilder builder = new StringBuilder();
            builder.Append(i_target.GetType().Name).Append(":");
            bool isFirst = true;
            for (Type type = i_target.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (i_excludeNames != null && i_excludeNames.Contains(field.Name))
                    {
                        continue;
                    }
                    builder.Append(isFirst ? " " : ", ");
                    builder.AppendFormat(CultureInfo.InvariantCulture, "{0}={1}", field.Name, field.GetValue(i_target));
                    isFirst = false;
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// PDF ライブラリ (CPDFL) で開くことができる画像ファイルかを判定する
        /// </summary>
        /// <param name="i_imageFile">画像ファイルのパス</param>
        /// <returns>開くことができれば true</returns>
        public static bool CheckCPDFLSupportImage(string i_imageFile)
        {
            bool isSupported = false;
            using (Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIADocument document = new Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIADocument())
            {
                document.CheckSupportImage(i_imageFile, ref isSupported);
            }
            return isSupported;
        }

        #endregion

        #region 内部メソッド

        /// <summary>
        /// 統合エディタのローカル一時フォルダを取得する
        /// </summary>
        private static string getComponentTempPath()
        {
            string path = CIwAppEnvironment.GetLocalTempPath(CDtDefines.COMPONENT_ID);
            if (path == null)
            {
                throw new DirectoryNotFoundException("The local temporary folder cannot be read.");
            }
            return path;
        }

        /// <summary>
        /// 削除対象の一時フォルダを取得する
        /// </summary>
        private static string getTempRootPath()
        {
            return Path.Combine(getComponentTempPath(), TEMP_FOLDER_NAME);
        }

        /// <summary>
        /// このウィンドウの一時フォルダを取得する
        /// </summary>
        private string getWindowTempPath()
        {
            return Path.Combine(getTempRootPath(), WINDOW_TEMP_FOLDER_NAME, m_editorID);
        }

        /// <summary>
        /// フォルダを作成してパスを返す
        /// </summary>
        private static string createFolder(string i_path)
        {
            Directory.CreateDirectory(i_path);
            return i_path;
        }

        /// <summary>
        /// フォルダが存在すれば削除する
        /// </summary>
        private static void deleteFolder(string i_path)
        {
            if (Directory.Exists(i_path))
            {
                Directory.Delete(i_path, true);
            }
        }

        #endregion
    }
}
