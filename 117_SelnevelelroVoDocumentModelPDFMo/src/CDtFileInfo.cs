/*
 * Describes a file to be opened as a document: its path, whether it existed when the path was set,
 * passwords, an optional already-open document instance, and read/write rights. Besides the
 * constructor argument, ReadOnly is forced to true by the private CertificateMode and AccessRights
 * setters when certificate mode is on or write rights are absent. RefrectAccessRights recomputes
 * the rights from file attributes and the current Windows user's access rules, keeping any failure
 * in AccessException. IsOpened and IsExternalInstance report whether the document was supplied
 * already open.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System.Windows;


namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// ファイル情報
    /// </summary>
    public class CDtFileInfo
    {
        #region member

        /// <summary>
        /// パス
        /// </summary>
        private string _filePath;

        /// <summary>
        /// 存在しているか
        /// </summary>
        private bool _exists;

        /// <summary>
        /// ドキュメント管理情報
        /// </summary>
        private object _documentInstance;

        /// <summary>
        /// 認証モード
        /// </summary>
        private bool _certificateMode;

        /// <summary>
        /// ファイルオープン情報
        /// </summary>
        private OpenFileInfo _openInfo;

        /// <summary>
        /// ファイルアクセス権限
        /// </summary>
        private DtFileAccessRights _accessRights;

        #endregion member

        #region Public Methods

        /// <summary>
        /// ファイルパス
        /// </summary>
        public string FilePath
        {
            get
            {
                return _filePath;
            }

            private set
            {
                _filePath = value;
                // Existence is checked only here and _exists is never refreshed, so IsExists and
                // IsOpened report the state at the moment the path was assigned. File.Exists
                // returns false rather than throwing for an empty or invalid path.
                _exists = File.Exists(_filePath);

                // Path.GetFileName can throw on a path with illegal characters; the display name
                // then falls back to an empty string and construction continues.
                try
                {
                    FileDisplayName = Path.GetFileName(_filePath);
                }
                catch
                {
                    FileDisplayName = string.Empty;
                }
            }
        }

        /// <summary>
        /// ファイルの表示名
        /// </summary>
        /// <remarks>ファイル名をパスから取得し、指定されている場合は言語変換もしている</remarks>
        public string FileDisplayName { get; set; }

        /// <summary>
        /// ユーザー・パスワード
        /// </summary>
        public string UserPassword { get; set; }

        /// <summary>
        /// オーナー・パスワード
        /// </summary>
        public string OwnerPassword { get; set; }

        /// <summary>
        /// ドキュメント管理情報
        /// </summary>
        public object DocumentInstance { get; set; }

        /// <summary>
        /// READ ONLY
        /// </summary>
        public bool ReadOnly { get; private set; }

        /// <summary>
        /// 認証モード
        /// </summary>
        public bool CertificateMode 
        { 
            get
            {
                return _certificateMode;
            }
            
            private set
            {
                // The helper runs before the field is stored and can only raise ReadOnly, never
                // clear it, so turning certificate mode off leaves ReadOnly as it was.
                changeCertificateMode(value);
                _certificateMode = value;
            }
        }
        
        /// <summary>
        /// ファイルオープン情報
        /// </summary>
        public OpenFileInfo OpenInfo
        {
            get
            {
                return _openInfo;
            }
            
            set
            {
                _openInfo = value;
            }
        }

        /// <summary>
        /// アクセス権限
        /// </summary>
        public DtFileAccessRights AccessRights 
        { 
            get
            {
                return _accessRights;
            }
            
            private set
            {
                // Any rights value without the Write flag makes ReadOnly true; regaining Write
                // later does not reset it.
                changeAccessRights(value);
                _accessRights = value;
            }
        }

        /// <summary>
        /// ファイル権限チェック時例外情報
        /// </summary>
        public Exception AccessException { get; private set; }

        /// <summary>
        /// ファイルパス情報のコンストラクタ
        /// </summary>
        private CDtFileInfo()
        {
            FilePath = string.Empty;
            AccessRights = DtFileAccessRights.None;
            AccessException = null;
            UserPassword = null;
            OwnerPassword = null;
            // Assigning AccessRights above may already have set ReadOnly through
            // changeAccessRights, so it is cleared here afterwards; moving this line above that
            // assignment could leave a new object read-only.
            ReadOnly = false;
            CertificateMode = false;
            DocumentInstance = null;
            _openInfo = OpenFileInfo.CannotChecking;
        }

        /// <summary>
        /// ファイルパス情報のコンストラクタ
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_isReadOnly">読み取りモード</param>
        public CDtFileInfo(string i_filePath, bool i_isReadOnly) : this()
        {
            // ReadOnly is set before FilePath. Neither the path setter nor this constructor checks
            // access rights, so AccessRights keeps its initial value until RefrectAccessRights is
            // called.
            ReadOnly = i_isReadOnly;
            FilePath = i_filePath;
        }

        /// <summary>
        /// ドキュメント管理オープン済み
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_isReadOnly">読み取りモード</param>
        /// <param name="i_openInfo">OpenFileInfo</param>
        /// <param name="i_instance">ドキュメント管理情報</param>
        public CDtFileInfo(string i_filePath, bool i_isReadOnly, OpenFileInfo i_openInfo, object i_instance)
            : this()
        {
            ReadOnly = i_isReadOnly;
            FilePath = i_filePath;
            // The instance is kept in both the private field and the public property, so
            // IsExternalInstance can later tell whether the property still holds this same object.
            _documentInstance = i_instance;
            DocumentInstance = i_instance;
            OpenInfo = i_openInfo;
        }
        /// <summary>
        /// 文字列表記
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            // Both passwords are replaced by fixed asterisks, so their values never appear in the
            // formatted text.
            return string.Format(
                CultureInfo.CurrentCulture,
                "FilePath: {0}, AccessRights: {1}, UserPassword: {2}, OwnerPassword: {3}, ReadOnly: {4}, CertifiedMode: {5}, OpenInfo: {6}, DocumentInstance: {7}",
                FilePath, AccessRights, "***", "***", ReadOnly, CertificateMode, OpenInfo, DocumentInstance);
        }

        /// <summary>
        /// 存在確認
        /// </summary>
        /// <returns>存在しているか</returns>
        public bool IsExists()
        {
            return _exists;
        }

        /// <summary>
        /// オープン確認
        /// </summary>
        /// <returns>オープンしているか</returns>
        public bool IsOpened()
        {
            bool state = false;

            // Returns true only when the file existed at path assignment, a document instance is
            // present, and OpenInfo equals default(OpenFileInfo). An object made with the
            // two-argument constructor keeps the CannotChecking value from the private constructor
            // unless OpenInfo is set.
            if (_exists && DocumentInstance != null)
            {
                if (default(OpenFileInfo) == OpenInfo)
                {
                    state = true;
                }
            }

            return state;
        }

        /// <summary>
        /// インスタンス確認
        /// </summary>
        public bool IsExternalInstance()
        {
            bool state = false;

            // This is a reference comparison. It is true only for objects built with the
            // four-argument constructor and a non-null instance, and only while DocumentInstance
            // has not been replaced with a different object.
            if (_documentInstance != null && _documentInstance == DocumentInstance)
            {
                state = true;
            }

            return state;
        }

        /// <summary>
        ///アクセス権限情報を更新する 
        /// </summary>
        public void RefrectAccessRights()
        {
            // Rights are read for the stored path and assigned through the AccessRights setter, so
            // a result without Write also makes ReadOnly true.
            AccessRights = getAccessRights(_filePath);
        }
        #endregion

        #region Private Method
        /// <summary>
        /// 認証モード切り替え
        /// </summary>
        /// <param name="i_newMode">認証モード</param>
        private void changeCertificateMode(bool i_newMode)
        {
            if (i_newMode == true)
            {
                ReadOnly = true;
            }
        }

        /// <summary>
        /// アクセス権限を変更する
        /// </summary>
        /// <param name="i_newRights">新しい権限情報</param>
        private void changeAccessRights(DtFileAccessRights i_newRights)
        {
            if (!i_newRights.HasFlag(DtFileAccessRights.Write))
            {
                ReadOnly = true;
            }
        }


        /// <summary>
        /// ファイルパラメータを取得する
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>ファイルパラメータ</returns>
        private DtFileAccessRights getAccessRights(string i_filePath)
        {
            DtFileAccessRights results = DtFileAccessRights.None;
            AccessException = null;

            // A missing file returns None without touching attributes or access rules, and
            // AccessException stays null.
            if (File.Exists(i_filePath))
            {
                try
                {
                    FileAttributes fileAttributes = File.GetAttributes(i_filePath);
                    // Read and Write start granted, and the ReadOnly attribute can remove only
                    // Write; ReadSecurity and WriteSecurity are added only by the access-rule
                    // checks below.
                    results = DtFileAccessRights.Read | DtFileAccessRights.Write;

                    // ReadOnly属性のクリア
                    if (fileAttributes.HasFlag(FileAttributes.ReadOnly))
                    {
                        results &= ~(DtFileAccessRights.Write);
                    }

                    try
                    {
                        // Read,Write認証のための情報取得
                        // 認証情報の確認は過剰なセキュリティをスローするものがあるためtryCatchする
                        AuthorizationRuleCollection accessList = File.GetAccessControl(i_filePath).GetAccessRules(true, true, typeof(SecurityIdentifier));
                        FileSystemRights accessAllow = 0;
                        FileSystemRights accessDeny = 0;
                        FileSystemRights accessCombined = 0;
                        WindowsIdentity current = WindowsIdentity.GetCurrent();

                        // Rules for the current user's SID or any of its group SIDs are collected,
                        // explicit and inherited alike, with allow and deny masks accumulated
                        // separately.
                        foreach (FileSystemAccessRule rule in accessList)
                        {
                            if (current.User.Equals(rule.IdentityReference) || current.Groups.Contains(rule.IdentityReference))
                            {
                                if (AccessControlType.Allow == rule.AccessControlType)
                                {
                                    accessAllow |= rule.FileSystemRights;
                                }
                                else if (AccessControlType.Deny == rule.AccessControlType)
                                {
                                    accessDeny |= rule.FileSystemRights;
                                }
                            }
                        }

                        // Deny wins over allow, and HasFlag needs every bit of the composite Read
                        // or Write right. For example, allow FullControl with deny Write leaves
                        // Read intact but not Write, so only ReadSecurity is added.
                        accessCombined = (accessAllow & ~accessDeny);
                        if (accessCombined.HasFlag(FileSystemRights.Read))
                        {
                            results |= DtFileAccessRights.ReadSecurity;
                        }
                        if (accessCombined.HasFlag(FileSystemRights.Write))
                        {
                            results |= DtFileAccessRights.WriteSecurity;
                        }

                    }
                    catch (SecurityException ex)
                    {
                        // When the access rules cannot be read, real opens are tried instead. A
                        // read open adds ReadSecurity, and a read-write open is tried only if
                        // Write survived the attribute check. If either open throws, the outer
                        // catch records the exception and the flags gathered so far are kept.
                        CDtDefines.LOGGER.LogErrorException(ex);

                        // 過剰な権限を所有している場合
                        // 共有アクセス情報などのセキュリティ情報にアクセスできないので、読み書きアクセス権限で実験する
                        using (FileStream read = new FileStream(i_filePath, FileMode.Open, FileAccess.Read))
                        {
                            results |= DtFileAccessRights.ReadSecurity;
                        }
                        if (results.HasFlag(DtFileAccessRights.Write))
                        {
                            using (FileStream write = new FileStream(i_filePath, FileMode.Open, FileAccess.ReadWrite))
                            {
                                results |= DtFileAccessRights.WriteSecurity;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any other failure ends here, including an exception other than
                    // SecurityException from the rule check. It is logged and kept in
                    // AccessException, and the method returns whatever flags were set before the
                    // failure.
                    CDtDefines.LOGGER.LogErrorException(ex);
                    AccessException = ex;
                }
            }
            return results;
        }
        #endregion
    }
}
