/*
 * Tracks one file's path, existence, display name, read-only flag and access rights. Setting
 * FilePath refreshes the existence flag and the display name. Setting AccessRights first runs
 * changeAccessRights, which switches ReadOnly on when the rights lack Write. RefrectAccessRights
 * derives the rights from the file's attributes. After construction ReadOnly can only be turned
 * on, because no method here sets it back to false.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Integrate.Common
{
    /// <summary>
    /// 取り扱うファイル毎に、必要とするファイルのパス、パスワードと、アクセス権情報を保持するクラス
    /// </summary>
    public class CDtFileInfo
    {
        /// <summary>ファイルパス</summary>
        private string _filePath;
        /// <summary>ファイルが存在しているか</summary>
        private bool _exists;
        /// <summary>アクセス権情報</summary>
        private DtFileAccessRights _accessRights;

        /// <summary>
        /// ファイルパスの参照
        /// </summary>
        public string FilePath
        {
            get { return _filePath; }
            private set
            {
                _filePath = value;
                // ファイルの存在情報を常に更新しておく
                _exists = File.Exists(_filePath);
                try
                {
                    // For example "C:\docs\a.pdf" gives "a.pdf". If GetFileName throws, for
                    // example on invalid characters, the display name becomes empty instead.
                    FileDisplayName = Path.GetFileName(_filePath);
                }
                catch
                {
                    FileDisplayName = string.Empty;
                }
            }
        }
        /// <summary>
        /// ファイル名の取得
        /// </summary>
        public string FileDisplayName { get; set; }
        /// <summary>
        /// 読込みのみ権限
        /// </summary>
        public bool ReadOnly { get; private set; }
        /// <summary>
        /// アクセス権の参照と、設定に連動して他の権限情報が変更される
        /// </summary>
        public DtFileAccessRights AccessRights
        {
            get { return _accessRights; }
            private set
            {
                // The rights are checked before they are stored, and the check can only switch
                // ReadOnly on, never off.
                changeAccessRights(value);
                _accessRights = value;
            }
        }
        /// <summary>
        /// アクセス権の更新に関する例外
        /// </summary>
        public Exception AccessException { get; private set; }
        /// <summary>
        /// ドキュメントを開いたか
        /// </summary>
        public bool IsOpen { get; set; }

        #region 初期化

        /// <summary>
        /// 隠蔽初期化
        /// </summary>
        private CDtFileInfo()
        {
            FilePath = string.Empty;
            AccessRights = DtFileAccessRights.None;
            AccessException = null;
            // Setting AccessRights to None above has just forced ReadOnly to true through
            // changeAccessRights. This line resets it, so the public constructors start from false
            // before applying i_isReadOnly.
            ReadOnly = false;
        }
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_isReadOnly">読み込み権限であるか</param>
        public CDtFileInfo(string i_filePath, bool i_isReadOnly)
            : this()
        {
            ReadOnly = i_isReadOnly;
            FilePath = i_filePath;
        }
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_isReadOnly">読み込み権限であるか</param>
        /// <param name="isOpen">Openされたドキュメントか</param>
        public CDtFileInfo(string i_filePath, bool i_isReadOnly, bool isOpen)
            : this()
        {
            ReadOnly = i_isReadOnly;
            FilePath = i_filePath;
            IsOpen = isOpen;
        }

        #endregion


        #region PublicMethod

        /// <summary>
        /// メンバ変数の文字列表現
        /// </summary>
        /// <returns>変数内容の文字列</returns>
        public override string ToString()
        {
            // The password slots always print "***", so no secret value is ever written to a log
            // through ToString.
            return String.Format(CultureInfo.CurrentCulture, "FilePath: {0}, AccessRights: {1}, UserPassword: {2}, OwnerPassword: {3}, ReadOnly: {4}, ",
                FilePath, AccessRights, "***", "***", ReadOnly);
        }
        /// <summary>
        /// 自分自身のアクセス権を設定しなおす
        /// </summary>
        public void RefrectAccessRights()
        {
            // Example: a file with the ReadOnly attribute gets FullAccess without Write, which
            // makes ReadOnly true. A missing file, or one whose attributes cannot be read, gets
            // None, which also makes ReadOnly true.
            AccessRights = getAccessRights(_filePath);
        }
        #endregion


        #region PrivateMethod
        /// <summary>
        /// アクセス権を更新する
        /// </summary>
        /// <param name="i_newRights">新しいアクセス権情報</param>
        private void changeAccessRights(DtFileAccessRights i_newRights)
        {
            // None has no Write flag, so a missing or unreadable file also ends up read-only.
            if (!i_newRights.HasFlag(DtFileAccessRights.Write))
            {
                ReadOnly = true;
            }
        }
        /// <summary>
        /// 書込み、読込みの権限が特定できるかを調べて、アクセス権情報を返す
        /// </summary>
        /// <param name="i_filePath">確認するファイルのパス</param>
        /// <returns>ファイルのアクセス権情報</returns>
        private DtFileAccessRights getAccessRights(string i_filePath)
        {
            DtFileAccessRights access = DtFileAccessRights.None;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_filePath);

                // The exception is cleared on each call, so it describes only the most recent
                // check.
                AccessException = null;

                if (File.Exists(i_filePath))
                {
                    // ファイル属性
                    try
                    {
                        FileAttributes attribute = File.GetAttributes(i_filePath);
                        // ファイル読み取りのみになっている場合は、更新権限は無しのフィルタリングを返す
                        access = DtFileAccessRights.FullAccess;
                        if (attribute.HasFlag(FileAttributes.ReadOnly))
                        {
                            access &= ~DtFileAccessRights.Write;
                        }
                    }
                    catch (OutOfMemoryException oomex)
                    {
                        CDtDefines.Logger.LogErrorException(oomex);
                        // Running out of memory is rethrown, and the finally block still logs the
                        // end of the method.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                        // When GetAttributes fails, access is still None, because FullAccess is
                        // assigned only after that call succeeds. The exception is kept for
                        // callers to inspect.
                        AccessException = ex;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", access);
            }

            return access;
        }
        #endregion
    }
}
