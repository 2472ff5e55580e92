/*
 * Wraps one CDtAccessPDF access object and passes the model's PDF operations through to it:
 * opening with or without a password, saving and PDF/A export, encryption and owner-authority
 * checks, metadata, page geometry, page drawing, text extraction and thumbnails. Most methods
 * follow the same shape. They write a start entry to CDtDefines.LOGGER, call the matching
 * access-object method, log and rethrow failures, and write an end entry with the return value in
 * a finally block, so the end entry appears even when the call throws. The open and
 * owner-authority methods turn engine CIwAPIException codes into the model's password, security
 * and broken-file exceptions, and the save methods hand engine errors to
 * CDtPDFModelCommon.ThrowSaveFaliedException. The class keeps no state besides the access object,
 * so the open file and the page loaded for drawing live there, and GetAllFilePageSize moves that
 * loaded page as it walks the document.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.Thumbnail;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System.Threading;
using System.IO;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// 原PDF開きIF
    /// </summary>
    public class CDtPdfBasicIF : IDisposable
    {
        #region constant fields
        /// <summary>
        /// ログクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPdfBasicIF";
        #endregion constant fields

        /// <summary>
        /// PDFファイルアクセスオブジェクト
        /// </summary>
        private CDtAccessPDF m_originalPdf;

        #region CDtPdfBasicIF
        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="i_orignalPdf">PDFファイルアクセスオブジェクト</param>
        public CDtPdfBasicIF(CDtAccessPDF i_orignalPdf)
        {
            // The access object is stored as given and never replaced. It is not checked for null
            // here, so a null argument only surfaces when a later method dereferences it, which
            // for most methods happens after the start log entry has been written.
            this.m_originalPdf = i_orignalPdf;
        }
        #endregion

        #region Implementation of IDispose

        /// <summary>
        /// Disposeを実施する
        /// </summary>
        public void Dispose()
        {
            // Dispose(bool) is an empty virtual method in this class, so disposing neither calls
            // FileClose nor disposes the access object. Releasing the file goes through Close, and
            // a derived class can override Dispose(bool) to add its own cleanup.
            this.Dispose(true);
            // The class declares no finalizer, so this call matters only for a derived class that
            // adds one; that finalizer will not run after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        #region Dispose(bool)
        /// <summary>
        /// このクライアントで使用しているリソースを解放します。
        /// </summary>
        /// <param name="bDispose">管理対象の終了処理を行う場合はtrue、それ以外はfalse</param>
        protected virtual void Dispose(bool bDispose)
        {
            // do nothing
        }
        #endregion Dispose(bool)

        #endregion Implementation of IDispose

        #region 共通定義

        /// <summary>
        /// PDFファイルを開きます.
        /// </summary>
        /// <param name="i_filePath">原PDFの保管パス</param>
        public void Open(string i_filePath)
        {
            // The start entry records the path in full. Engine failures from FileOpen are mapped
            // to model exceptions by the clauses below, other exception types pass through
            // unchanged, and finally still writes the end entry.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.Open",
                "Argument1 = {0}",
                i_filePath);

                //PDFファイルを開きます 
                this.m_originalPdf.FileOpen(i_filePath);
            }
            catch (CDtNeedPasswordException)
            {
                // A CDtNeedPasswordException raised by the access object is rethrown as is, so
                // callers see the same type whether the need for a password was found there or in
                // the mapping below.
                throw;
            }
            catch (CIwAPIException ex)
            {
                // Only three engine codes are translated. The new exceptions carry the engine
                // message, module id and return code, except the password case, which uses a fixed
                // module tag and number.
                switch (ex.ErrorCode)
                {
                    case IwErrorCode.DalviniaErrorPasswordNeeded: // パスワードが必要
                        // This is the only place in the class that raises
                        // CDtNeedPasswordException. Its fixed pair "DPM", 1 differs from the
                        // "DPM", 2 used for wrong passwords in OpenPassword and
                        // ChangeToOwnerAuthorityDocument.
                        throw new CDtNeedPasswordException("DPM", 1);
                    case IwErrorCode.DalviniaErrorUnsupportedSecurityHandler: // 未知のセキュリティメソッド
                        // The engine details are kept on the new exception, so the message, module
                        // id and return code of the original failure remain available to the
                        // caller.
                        throw new CDtPdfUnsupportedSecurityException(ex.Message, ex._ModuleId, ex._ReturnCode);
                    case IwErrorCode.DalviniaErrorIllegalPdfFile:
                        // Structurally illegal files become CDtBrokenFileException, a type
                        // separate from both password exceptions.
                        throw new CDtBrokenFileException(ex.Message, ex._ModuleId, ex._ReturnCode);
                    default:
                        // Any other engine code is rethrown with its original stack trace, still
                        // typed as CIwAPIException.
                        throw;
                }
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.Open");
            }
        }

        /// <summary>
        /// ファイルを開く
        /// </summary>
        /// <param name="i_filePath">原PDFの保管パス</param>
        /// <param name="i_password"> ユーザパスワード or オーナーパスワードを格納して返却する</param>
        public void OpenPassword(string i_filePath, string i_password)
        {
            // 変数定義
            OpenFileInfo in_fileInfo = OpenFileInfo.CannotChecking;

            // The start entry records only whether a password was supplied, never its text.
            // GetFileOpenInfomation classifies the file against the given password first, and only
            // the three Need states below lead to an actual FileOpenSecure call.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.OpenPassword",
                "Argument1 = {0} : Argument2 = {1}",
                i_filePath,
                i_password == null ? "password==null" : "password!=null");

                // 開くファイルの状態を取得
                in_fileInfo = this.m_originalPdf.GetFileOpenInfomation(i_filePath, i_password);

                // 状態によって開く処理
                switch (in_fileInfo)
                {
                    // The three Need states share one branch; per the branch comment, each means
                    // the file can be opened with the supplied password.
                    case OpenFileInfo.NeedUserAndOwnerPassword:
                    case OpenFileInfo.NeedOwnerPassword:
                    case OpenFileInfo.NeedUserPassword:
                        // 開ける場合
                        this.m_originalPdf.FileOpenSecure(i_filePath, i_password);
                        break;
                    // This exception is thrown inside the try. It is not a CIwAPIException, so it
                    // skips the engine mapping below and reaches the CDtWrongPasswordException
                    // clause, which rethrows it unchanged.
                    case OpenFileInfo.UserPasswordWrong:
                        // パスワードが間違えている
                        throw new CDtWrongPasswordException("DPM", 2);
                    // Every other state, CannotChecking included, ends here.
                    // InvalidOperationException matches neither catch clause below, so it leaves
                    // the method unchanged after the finally entry.
                    default:
                        // エラーの場合
                        throw new InvalidOperationException("password unnecessary");
                }

            }
            catch (CIwAPIException ex)
            {
                // DalviniaErrorDecodeFailed is reported as a wrong password, together with BadPassword and
                // WrongPassword. Engine codes not listed are rethrown unchanged by the default
                // branch.
                switch (ex.ErrorCode)
                {
                    // A password-needed code after a password was supplied counts as a rejected
                    // password here, so it gets the same wrong-password exception as the two codes
                    // after it.
                    case IwErrorCode.DalviniaErrorPasswordNeeded:
                    case IwErrorCode.DalviniaErrorDecodeFailed:
                    case IwErrorCode.DalviniaErrorPasswordWrong: // パスワードが不正
                        throw new CDtWrongPasswordException("DPM", 2); // 共通エラーコードに変換する
                    // The unsupported-security and illegal-file mappings match those in Open, so
                    // both open methods report these failures with the same exception types.
                    case IwErrorCode.DalviniaErrorUnsupportedSecurityHandler: // 未知のセキュリティメソッド
                        throw new CDtPdfUnsupportedSecurityException(ex.Message, ex._ModuleId, ex._ReturnCode);
                    case IwErrorCode.DalviniaErrorIllegalPdfFile:
                        throw new CDtBrokenFileException(ex.Message, ex._ModuleId, ex._ReturnCode);
                    default:
                        throw;
                }
            }
            catch (CDtWrongPasswordException)
            {
                // The wrong-password exception from the UserPasswordWrong branch passes through
                // here unchanged and gets no error log entry.
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.OpenPassword");
            }
        }

        /// <summary>
        /// 原PDF閉じ
        /// </summary>
        public void Close()
        {
            // Close is the only method in this class that calls FileClose. Any failure is logged
            // and rethrown, so the caller still sees it.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.Close");

                // PDFファイルを閉じます 
                this.m_originalPdf.FileClose();
            }
            catch (Exception ex)
            {
                // Logging before the bare throw leaves a record in the error log while keeping the
                // original exception and its stack trace for the caller. The same pair is used by
                // most methods below.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.Close");
            }
        }

        /// <summary>
        /// 原PDFのアクセスオブジェクトを保存する
        /// </summary>
        /// <param name="i_fileName">保存名</param>
        public void FileSave(string i_fileName)
        {
            // Only CIwAPIException is caught here. Other exception types propagate with no error
            // log entry, though the end entry is still written.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.FileSave",
                    "Argument1 = {0}",
                    i_fileName);

                this.m_originalPdf.FileSave(i_fileName);
            }
            catch (CIwAPIException ex)
            {
                // The engine error and the target path go to
                // CDtPDFModelCommon.ThrowSaveFaliedException. The other FileSave overloads and
                // ExportPDFA use the same handler.
                CDtPDFModelCommon.ThrowSaveFaliedException(i_fileName, ex);
            }
            finally
            {
                // 復帰ログ 
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.FileSave");
            }
        }

        /// <summary>
        /// xrefテーブルの状況を含めて原PDFを修正出来る場合のみ修正を行う
        /// </summary>
        /// <returns>
        /// true：修正成功
        /// false：修正失敗
        /// </returns>
        public bool CorrectPdf()
        {
            // 変数定義
            bool in_blResult = false;

            // in_blResult starts as false, so if CorrectPdf throws, the end entry records false
            // before the exception propagates.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.CorrectPdf");

                // The access object decides whether the repair can be done. A false return is a
                // normal outcome here and is not logged as an error.
                in_blResult = this.m_originalPdf.CorrectPdf();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.CorrectPdf",
                    "Return = {0}",
                    in_blResult);
            }
            return in_blResult;
        }

        /// <summary>
        /// 暗号化実行可否判定
        /// </summary>
        /// <returns>判定結果</returns>
        public DtCanEncryptState CanEncryptOperation()
        {
            // 変数定義
            DtCanEncryptState in_Result = DtCanEncryptState.None;

            // None is the value logged at exit if the check throws; on success it is replaced by
            // the access object's verdict.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.CanEncryptOperation");

                // 暗号化実行可否判定結果を取得
                in_Result = this.m_originalPdf.CanEncryptOperation();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.CanEncryptOperation",
                    "Return = {0}",
                    in_Result);
            }
            return in_Result;
        }

        /// <summary>
        /// 暗号化文書かどうかの判定
        /// </summary>
        /// <returns> 
        /// true   : 暗号化文書
        /// false  : 暗号化文書ではない。
        /// </returns>
        public bool IsEncryptionDocument()
        {
            // 暗号化文書かどうかの判定を返却
            bool in_blResult = false;

            // If the query throws, the end entry shows the initial false while the exception
            // itself is rethrown to the caller.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.IsEncryptionDocument");

                // 暗号かどうかを求める
                in_blResult = this.m_originalPdf.IsEncryptionDocument();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.IsEncryptionDocument",
                    "Return = {0}",
                    in_blResult);
            }

            return in_blResult;
        }

        /// <summary>
        /// ownerパスワードによって暗号化された文章であるか確認
        /// </summary>
        /// <returns>
        /// true  : ownerパスワードによって暗号化された文章
        /// false : ownerパスワードによって暗号化された文章ではない
        /// </returns>
        public bool IsOwnerAuthorityDocument()
        {
            // ownerパスワードによって暗号化された文章かどうか
            bool in_blResult = false;

            // in_blResult defaults to false, and that is what the end entry records when the query
            // fails.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.IsOwnerAuthorityDocument");

                // ownerパスワードによって暗号化された文章かどうか
                in_blResult = this.m_originalPdf.IsOwnerAuthorityDocument();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.IsOwnerAuthorityDocument",
                    "Return = {0}",
                    in_blResult);
            }
            return in_blResult;
        }

        /// <summary>
        /// 文書のオーナー権限変更
        /// </summary>
        /// <param name="i_ownerPassword">ownerパス</param>
        public void ChangeToOwnerAuthorityDocument(string i_ownerPassword)
        {
            // The start entry logs string.Empty in place of the owner password, so its text never
            // reaches the log.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.ChangeToOwnerAuthorityDocument",
                    "Argument1 = {0}",
                    string.Empty);

                // 文書のオーナー権限変更
                m_originalPdf.ChangeToOwnerAuthorityDocument(i_ownerPassword);
            }
            catch (CIwAPIException ex)
            {
                // DalviniaErrorDecodeFailed is treated as a wrong password here too. Neither the
                // CDtWrongPasswordException thrown from this clause nor the rethrow in the default
                // branch is handled by the catch (Exception) below, so neither is written to the
                // error log.
                switch (ex.ErrorCode)
                {
                    // All three codes produce the same "DPM", 2 wrong-password exception that
                    // OpenPassword uses, so callers handle a rejected owner password and a
                    // rejected open password the same way.
                    case IwErrorCode.DalviniaErrorPasswordNeeded:
                    case IwErrorCode.DalviniaErrorPasswordWrong:
                    case IwErrorCode.DalviniaErrorDecodeFailed:
                        // PDF不正、もしくはパスワード不正
                        throw new CDtWrongPasswordException("DPM", 2); // 共通エラーコードに変換する
                    // Unlike Open and OpenPassword, the unsupported-security and illegal-file
                    // codes are not translated here; they leave the method as the original
                    // CIwAPIException.
                    default:
                        throw;
                }
            }
            catch (Exception ex)
            {
                // Only exceptions not derived from CIwAPIException reach this clause, because the
                // clause above takes the engine exceptions.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.ChangeToOwnerAuthorityDocument");
            }
        }

        /// <summary>
        /// userパスワードが設定されているかどうかの確認
        /// </summary>
        /// <returns>
        /// true  : userパスワードが設定されているドキュメント
        /// false : userパスワードが設定されいないドキュメント
        /// </returns>
        public bool IsUserPasswordSetUpDocument()
        {
            // ログ用メソッド名（このメソッド名）を取得
            string methodName = "CDtPdfBasicIF." + CIwLogger.GetMethodName("IsUserPasswordSetUpDocument");

            // 返却値を宣言
            bool in_blResult = false;

            // methodName is built once and used for both entries, so the start and end entries
            // carry the same name.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart(methodName);

                // userパスワードが設定されているかどうかを返却
                in_blResult = this.m_originalPdf.IsUserPasswordSetUpDocument();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", in_blResult);
            }
            return in_blResult;
        }

        /// <summary>
        /// ownerパスワードが設定されているかどうかの確認
        /// </summary>
        /// <returns>
        /// true  : ownerパスワードが設定されているドキュメント
        /// false : ownerパスワードが設定されいないドキュメント
        /// </returns>
        public bool IsOwnerPasswordSetUpDocument()
        {
            // ログ用メソッド名（このメソッド名）を取得
            string methodName = "CDtPdfBasicIF." + CIwLogger.GetMethodName("IsOwnerPasswordSetUpDocument");

            // 返却値を宣言
            bool in_blResult = false;

            // The same pattern as IsUserPasswordSetUpDocument: the name is resolved once, and
            // false is logged at exit if the query throws.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart(methodName);

                // ownerパスワードが設定されているかどうかを返却
                in_blResult = this.m_originalPdf.IsOwnerPasswordSetUpDocument();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", in_blResult);
            }
            return in_blResult;
        }

        /// <summary>
        /// 暗号化文書作成
        /// </summary>
        /// <param name="i_encryptionLevel">暗号化レベル</param>
        /// <param name="i_userPassword">userパスワード</param>
        /// <param name="i_ownerPassword">ownerパスワード</param>
        /// <param name="i_permissionValue">PDFのアクセス許可</param>
        public void CreateEncryption(
                                      IwEncryptionLevel i_encryptionLevel,
                                      string i_userPassword,
                                      string i_ownerPassword,
                                      IwPermissionFlag i_permissionValue)
        {
            // Both passwords are logged as string.Empty; only the encryption level and the
            // permission flags appear in the start entry as real values.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.CreateEncryption",
                "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                i_encryptionLevel,
                string.Empty,
                string.Empty,
                i_permissionValue);

                // 暗号化文書作成
                m_originalPdf.CreateEncryption(i_encryptionLevel,
                                               i_userPassword,
                                               i_ownerPassword,
                                               i_permissionValue);
            }
            catch (Exception ex)
            {
                // Every failure, engine errors included, is logged and rethrown unchanged.
                // Encryption failures are not mapped to the model's password exceptions.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.CreateEncryption");
            }
        }

        /// <summary>
        ///暗号化解除
        /// </summary>
        public void RemoveEncryption()
        {
            // There are no arguments to log. Any failure from the access object is logged and
            // rethrown unchanged.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.RemoveEncryption");

                //暗号化解除
                m_originalPdf.RemoveEncryption();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.RemoveEncryption");
            }
        }

        /// <summary>
        /// コンポーネント用ファイルをとして保存する時　上書き禁止{タイマ}
        /// </summary>
        /// <param name="i_filePath">保存先のファイルのパス</param>
        /// <param name="i_saveSettings">保存制御フラグ</param>
        public void FileSave(string i_filePath, IwSaveFlags i_saveSettings)
        {
            try
            {
                // Unlike the one-argument FileSave, this start entry carries no arguments, so
                // neither the path nor the save flags are written to the function log.
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.FileSave");

                // 保存
                this.m_originalPdf.FileSave(i_filePath, i_saveSettings);
            }
            catch (CIwAPIException ex)
            {
                // Engine errors are handled exactly as in the one-argument overload; other
                // exception types pass through with no error entry.
                CDtPDFModelCommon.ThrowSaveFaliedException(i_filePath, ex);
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.FileSave");
            }
        }

        /// <summary>
        /// コンポーネント内のファイルをとして保存する時　上書き禁止{タイマ}
        /// </summary>
        /// <param name="i_filePath">保存先のファイルのパス</param>
        /// <param name="i_saveSettings">保存制御フラグ</param>
        /// <param name="i_imageCompressionSettings">指定画像の圧縮設定</param>
        public void FileSave(string i_filePath, IwSaveFlags i_saveSettings, CIwImageCompressionSettings i_imageCompressionSettings)
        {
            // The compression settings are passed on unchanged so the access object can apply the
            // new image compression while saving. No null check is made on them here.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.FileSave");

                // 画像の圧縮率を再指定し保存
                m_originalPdf.FileSave(i_filePath, i_saveSettings, i_imageCompressionSettings);

            }
            catch (CIwAPIException ex)
            {
                CDtPDFModelCommon.ThrowSaveFaliedException(i_filePath, ex);
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.FileSave");
            }
        }

        /// <summary> 
        /// PDFAに準拠したPDFで保存する { タイマ } 
        /// </summary> 
        /// <param name="i_filePath">保存先のファイルのパス</param> 
        /// <param name="i_saveSettings">保存制御フラグ</param> 
        /// <param name="i_imageCompressionSettings">圧縮設定</param> 
        /// <param name="i_pdfAVersion">PDFAバージョン</param> 
        public void ExportPDFA(string i_filePath, IwSaveFlags i_saveSettings, CIwImageCompressionSettings i_imageCompressionSettings, IwPdfAVersion i_pdfAVersion)
        {
            // The name for both log entries is resolved separately through
            // CIwLogger.GetMethodName.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF." + CIwLogger.GetMethodName("ExportPDFA"));

                // The path check runs after the start entry, so a call with a null or empty path
                // is still logged before it is rejected, and no engine work is done.
                if (string.IsNullOrEmpty(i_filePath))
                {
                    // ArgumentException is not a CIwAPIException, so it skips the save-failure
                    // handler and reaches the caller directly, after the end entry.
                    throw new ArgumentException("保存先パスが設定されていません", "i_filePath");
                }

                // PDFAに準拠したPDFで保存する { タイマ } 
                m_originalPdf.ExportPDFA(i_filePath, i_saveSettings, i_imageCompressionSettings, i_pdfAVersion);
            }
            catch (CIwAPIException ex)
            {
                // Only engine failures during the export reach the shared save-failure handler.
                CDtPDFModelCommon.ThrowSaveFaliedException(i_filePath, ex);
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF." + CIwLogger.GetMethodName("ExportPDFA"));
            }
        }

        /// <summary>
        /// PDF文書情報を記録する{タイマ}
        /// </summary>
        /// <param name="i_infoKey">Information Dictionary Keyに記述するキー文字列</param>
        /// <param name="i_infoValue">設定する文字列データの指定</param>
        public void SetInfo(string i_infoKey, string i_infoValue)
        {
            // Both the key and the value are written to the start entry in full.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.SetInfo",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_infoKey,
                    i_infoValue);

                // 引数チェック
                if (string.IsNullOrEmpty(i_infoKey))
                    throw new ArgumentException("i_infoKey is null or empty.", "i_infoKey");
                // Unlike the key, which must be non-empty, an empty value is accepted; only null
                // is rejected.
                if (i_infoValue == null)
                    throw new ArgumentNullException("i_infoValue");

                // An engine failure here does not fail the call. It is logged as a warning with
                // the key, the value and the exception, and the method returns normally, so
                // callers cannot tell from the call alone that the metadata was not stored.
                try
                {
                    // PDF文書情報を記録する
                    m_originalPdf.SetInfo(i_infoKey, i_infoValue);
                }
                catch (CIwAPIException ex)
                {
                    // The exception is the third format argument, so the engine error text is
                    // included in the warning message.
                    CDtDefines.LOGGER.LogWarning("PDFメタ情報(key={0}, value={1})を設定出来ませんでした.{2}", i_infoKey, i_infoValue, ex);
                }
            }
            catch (Exception ex)
            {
                // This outer clause catches the argument exceptions from the checks above, plus
                // any non-engine failure from SetInfo, logs them as errors and rethrows them.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.SetInfo");
            }
        }

        /// <summary>
        /// PDF文書情報の取得
        /// </summary>
        /// <param name="i_infoKey">Information Dictionary Keyに記述するキー文字列</param>
        /// <returns>要求した文字列情報</returns>
        public string GetInfo(string i_infoKey)
        {
            // 返却値
            string in_strResult = null;

            // There is no catch clause in this method, so failures, including the empty-key check,
            // propagate with no error log entry, and the end entry then records null.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.GetInfo",
                    "Argument1 = {0}",
                    i_infoKey);

                // 引数チェック
                if (string.IsNullOrEmpty(i_infoKey))
                    throw new ArgumentException("i_infoKey is null or empty.", "i_infoKey");

                // PDF文書情報の取得
                in_strResult = this.m_originalPdf.GetInfo(i_infoKey);
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.GetInfo",
                    "Return = {0}",
                    in_strResult);
            }

            // The value is returned exactly as the access object gives it for the key; nothing
            // here converts it or replaces null.
            return in_strResult;
        }
        #endregion 共通定義

        #region 原PDF固有定義

        /// <summary>
        /// PDFページ画像の描画を行う
        /// 取得できない場合はnullが返却される
        /// </summary>
        /// <param name="i_pageIndex">PDFページ番号</param>
        /// <param name="i_pageDrawingInfo">ページ描画情報オブジェクト</param>
        /// <param name="o_imageWarning"> ページ画像描画警告 </param>
        /// <returns>PDFページ画像</returns>
        public MemoryStream GetPageImage(int i_pageIndex, CIwDrawingInfo i_pageDrawingInfo, ref DtPdfPageImageWarning o_imageWarning)
        {
            // 返却値
            MemoryStream in_memImage = null;

            // The warning parameter is logged by name only in the start entry; its actual value is
            // logged at exit.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.GetPageImage",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_pageIndex,
                    i_pageDrawingInfo,
                    "o_imageWarning");

                // o_imageWarning is passed by ref, so the access object writes the drawing warning
                // straight into the caller's variable. The end entry logs that value even when
                // drawing throws.
                in_memImage = this.m_originalPdf.GetPageImage(i_pageIndex, i_pageDrawingInfo, ref o_imageWarning);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.GetPageImage",
                    "Return = {0} : Result1 = {1}",
                    in_memImage,
                    o_imageWarning);
            }

            return in_memImage;
        }

        /// <summary>
        /// PDFページ画像のサムネイル描画を行う
        /// 取得できない場合はnullが返却される
        /// </summary>
        /// <param name="i_pageIndex">PDFページ番号</param>
        /// <param name="i_zoom">ページ描画時の拡大・縮小率</param>
        /// <param name="i_isOutputAnnotation">コメントを描画するか否か</param>
        /// <param name="i_cancellationToken">CancellationToken</param>
        /// <param name="o_imageWarning"> ページ画像描画警告 </param>
        /// <returns>PDFページ画像</returns>
        public MemoryStream GetPageImage(int i_pageIndex, double i_zoom, bool i_isOutputAnnotation, CancellationToken i_cancellationToken, ref DtPdfPageImageWarning o_imageWarning)
        {
            // 返却値
            MemoryStream in_memImage = null;

            // The cancellation token itself is written into the start entry alongside the page
            // index, the zoom and the annotation flag.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.GetPageImage",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_pageIndex,
                    i_zoom,
                    i_isOutputAnnotation,
                    i_cancellationToken,
                    "o_imageWarning");

                // Registering CancelGettingPageImage links the token to the access object's abort
                // call, so cancelling from another thread requests that the drawing in progress
                // stop. If the token is already cancelled, Register runs the callback at once,
                // before drawing starts. Disposing the registration at the end of the using block
                // keeps later cancellations from reaching the access object.
                using (CancellationTokenRegistration tt = i_cancellationToken.Register(this.m_originalPdf.CancelGettingPageImage))
                {
                    // This overload passes the zoom and the annotation flag instead of a
                    // CIwDrawingInfo. For a token that can never be cancelled, such as
                    // CancellationToken.None, the registration above does nothing.
                    in_memImage = this.m_originalPdf.GetPageImage(i_pageIndex, i_zoom, i_isOutputAnnotation, ref o_imageWarning);
                }
            }
            catch (CDtCancelDrawToMemoryException)
            {
                // A cancelled draw is rethrown before the general clause, so cancellation does not
                // produce an error log entry.
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.GetPageImage",
                    "Return = {0} : Result1 = {1}",
                    in_memImage,
                    o_imageWarning);
            }

            return in_memImage;
        }

        /// <summary>
        /// PDF文書の総ページ数の取得
        /// ファイルによって、Trailer.Size`Catalog.Count属性値が異なる場合は Trailer.Size値が返却される
        /// </summary>
        /// <returns>総ページ数</returns>
        public int GetPageCount()
        {
            // 返却値
            int in_intCount = 0;

            // GetAllFilePageSize below calls this method, so the counting rule here decides how
            // many sizes that method returns.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.GetPageCount");

                // When the trailer and catalog values differ, the choice between them is made
                // inside the access object; this wrapper only logs the count and returns it.
                in_intCount = this.m_originalPdf.GetPageCount();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.GetPageCount",
                    "Return = {0}",
                    in_intCount);
            }

            return in_intCount;
        }

        /// <summary>
        /// PDF文書の総ページ数の取得
        /// Trailer.Size `Catalog.Count属性値が異なる場合は大きい値が返却される
        /// </summary>
        /// <returns>総ページ数</returns>
        public int GetAllPageCount()
        {
            // 返却値
            int in_intCount = 0;

            // GetAllFilePageSize does not use this method; that method walks only the pages
            // counted by GetPageCount.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.GetAllPageCount");

                in_intCount = this.m_originalPdf.GetAllPageCount();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.GetAllPageCount",
                    "Return = {0}",
                    in_intCount);
            }

            return in_intCount;
        }

        /// <summary>
        /// 描画処理中断処理
        /// </summary>
        public void CancelGettingPageImage()
        {
            // This is the same access-object call that the cancellable GetPageImage registers on
            // its token; here it is called directly, and any failure is logged and rethrown.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.CancelGettingPageImage");

                this.m_originalPdf.CancelGettingPageImage();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.CancelGettingPageImage");
            }
        }

        /// <summary>
        /// CropBoxの取得 (poit単位)
        /// CropBoxが存在しない場合は、MediaBoxの値が返却される。
        /// CropBox/MediaBoxともに存在しない場合は、アラートを返却する。
        /// </summary>
        /// <param name="i_pageIndex">ページ番号</param>
        /// <returns>CropBox</returns>
        public Rect GetCropBoxPt(int i_pageIndex)
        {
            // 返却値
            Rect in_rcResult = Rect.Empty;

            // The rectangle is in points and starts as Rect.Empty, which is what the end entry
            // shows if the lookup throws.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.GetCropBoxPt",
                "Argument1 = {0}",
                i_pageIndex);

                // The access object's GetCropBoxArea result is returned without any unit
                // conversion.
                in_rcResult = this.m_originalPdf.GetCropBoxArea(i_pageIndex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.GetCropBoxPt",
                "Return = {0}",
                in_rcResult);
            }
            return in_rcResult;
        }

        /// <summary>
        /// ページサイズ (point単位)
        /// </summary>
        /// <param name="i_pageIndex">ページ番号</param>
        /// <returns >ページサイズ (point単位)</returns>
        public System.Windows.Size GetPageSizePt(int i_pageIndex)
        {
            // 返却値
            System.Windows.Size in_szResult = System.Windows.Size.Empty;

            // This returns a System.Windows.Size in points, while GetPageSizeFixed returns an
            // integer System.Drawing.Size in 96 dpi pixels. Both namespaces are imported, so the
            // type names must be fully qualified.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.GetPageSizePt",
                "Argument1 = {0}",
                i_pageIndex);

                // This wrapper does not swap width and height for rotated pages itself, unlike
                // GetAllFilePageSize, which swaps them for 90 and 270.
                in_szResult = this.m_originalPdf.GetPageSize(i_pageIndex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.GetPageSizePt",
                    "Return = {0}",
                    in_szResult);
            }
            return in_szResult;
        }

        /// <summary>
        /// 指定したページ群のページサイズの縦横の値の最大を取得する
        /// </summary>
        /// <param name="i_pageIndexList">ページ番号</param>
        /// <returns>最大値</returns>
        public double GetMaxPageSideLength(IList<int> i_pageIndexList)
        {
            // 返却値
            double desValue = double.NaN;

            // desValue starts as NaN, which the end entry shows if the access object throws. A
            // null or empty list is passed on without any check here.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.GetMaxPageSideLength",
                null, new object[] { i_pageIndexList });

                desValue = this.m_originalPdf.GetMaxPageSideLength(i_pageIndexList);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.GetMaxPageSideLength",
                    "Return = {0}",
                    desValue);
            }
            return desValue;
        }

        /// <summary>
        /// CropBoxの取得(DEVICE_PIXEL(96DPI)単位)
        /// </summary>
        /// <param name="i_pageIndex">ページ番号</param>
        /// <returns>CropBox</returns>
        public System.Drawing.Rectangle GetCropBoxFixed(int i_pageIndex)
        {
            // 返却値
            System.Drawing.Rectangle in_rcResult = Rectangle.Empty;

            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.GetCropBoxFixed",
                "Argument1 = {0}",
                i_pageIndex);

                // The result is an integer Rectangle in 96 dpi device pixels, unlike the
                // point-based Rect from GetCropBoxPt.
                in_rcResult = this.m_originalPdf.GetCropBoxFixed(i_pageIndex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.GetCropBoxFixed",
                    "Return = {0}",
                    in_rcResult);
            }

            return in_rcResult;
        }

        /// <summary>
        /// ページサイズの取得 (DEVICE_PIXEL(96dpi)単位)
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <returns>ページサイズ</returns>
        public System.Drawing.Size GetPageSizeFixed(int i_pageIndex)
        {
            // 返却値
            System.Drawing.Size in_szResult = System.Drawing.Size.Empty;

            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.GetPageSizeFixed",
                "Argument1 = {0}",
                i_pageIndex);

                // The size arrives from the access object already in 96 dpi pixels; this wrapper
                // does no conversion or rounding.
                in_szResult = this.m_originalPdf.GetPageSizeFixed(i_pageIndex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.GetPageSizeFixed",
                    "Return = {0}",
                    in_szResult);
            }
            return in_szResult;
        }

        /// <summary>
        /// ファイル全ページのページサイズを取得する
        /// </summary>
        /// <param name="i_zoom">現在の表示倍率</param>
        /// <returns>ファイル全ページのページサイズのリスト</returns>
        public IList<System.Windows.Size> GetAllFilePageSize(int i_zoom)
        {
            // 返却値
            List<System.Windows.Size> in_Result = new List<System.Windows.Size>();

            try
            {
                // The method walks every page counted by GetPageCount and builds one display size
                // per page in page order, so index i in the result matches page index i.
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.GetAllFilePageSize",
                    "Argument1 = {0}",
                    i_zoom);

                // i_zoom is a percentage. Dividing by 100.0 rather than 100 keeps the fraction:
                // 150 gives 1.5 and 75 gives 0.75, not 1 and 0. A zoom of 0 yields zero-sized
                // entries.
                double l_dZoomRate = i_zoom / 100.0;

                // Calling the public GetPageCount adds its own start and end log entries. An empty
                // document skips the loop and returns an empty list.
                int in_PageCount = this.GetPageCount();
                for (int i = 0; i < in_PageCount; i++)
                {
                    // LoadDrawingPage makes page i the access object's current page, and the two
                    // reads below query that current page, so this call must come first. This
                    // method does not restore the page that was loaded before it ran.
                    this.m_originalPdf.LoadDrawingPage(i);
                    // The crop box is in points. GetNowCropBoxArea reads the loaded page rather
                    // than taking an index, unlike GetCropBoxPt.
                    Rect in_GetRect = this.m_originalPdf.GetNowCropBoxArea();
                    // The rotation is read as a double and compared below for exact equality with
                    // 90 and 270.
                    double in_Angle = this.m_originalPdf.GetRotateCurrentPage();

                    //              pointからdevice pixelへ変換(96dpi) * zoom
                    double in_Width = CDtPDFModelCommon.PointToDevPixel(in_GetRect.Width) * l_dZoomRate;
                    // Both sides go through the same point-to-pixel conversion and the same zoom
                    // factor; at zoom 200, each side is twice its size at 100.
                    double in_Height = CDtPDFModelCommon.PointToDevPixel(in_GetRect.Height) * l_dZoomRate;
                    // Empty is only a placeholder; both branches below assign a real size.
                    System.Windows.Size in_Size = System.Windows.Size.Empty;

                    // ページの回転値が90か270のとき
                    if (in_Angle == 90 || in_Angle == 270)
                    {
                        // 幅と高さを入れ替える

                        in_Size = new System.Windows.Size(in_Height, in_Width);
                    }
                    else
                    {
                        // そのままの幅と高さ

                        in_Size = new System.Windows.Size(in_Width, in_Height);
                    }

                    // The stored size is already swapped for quarter-turn pages, so the list holds
                    // each page as displayed. A 600 × 800 px page rotated 90 is stored as 800 ×
                    // 600; at 0 or 180 it stays 600 × 800, and values such as -90 or 450 are not
                    // swapped.
                    in_Result.Add(in_Size);
                }

            }
            catch (Exception ex)
            {
                // A failure on any page discards the partly built list and rethrows, so callers
                // never receive a shortened list.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.GetAllFilePageSize",
                    "Return = {0}",
                    in_Result);
            }

            // A new List is built on every call and returned as IList, so a caller can change it
            // without affecting later calls.
            return in_Result;
        }

        /// <summary>
        /// ページの回転角度
        /// </summary>
        /// <param name="i_pageIndex">ページ番号</param>
        /// <returns>ページの回転角度</returns>
        public int GetRotatePage(int i_pageIndex)
        {
            // 返却値
            int in_intResult = 0;

            // This takes a page index and returns the rotation as an int, while GetAllFilePageSize
            // reads the rotation of the loaded page as a double.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.GetRotatePage",
                    "Argument1 = {0}",
                    i_pageIndex);

                in_intResult = this.m_originalPdf.GetRotatePage(i_pageIndex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.GetRotatePage",
                    "Return = {0}",
                    in_intResult);
            }

            return in_intResult;
        }

        /// <summary>
        /// サムネイルセットを取得する
        /// </summary>
        /// <param name="i_pageIndex">ページ番号</param>
        /// <param name="i_thumbnailSetType">サムネイルセット種別</param>
        /// <returns>サムネイルセット</returns>
        public CDtPDFThumbnailSet GetPDFThumbnailSet(int i_pageIndex, DtThumbnailSetType i_thumbnailSetType)
        {
            // 返却値
            CDtPDFThumbnailSet in_setResult = null;

            // The set type is passed on to choose which thumbnail set the access object returns;
            // null is the value logged at exit if it throws.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.GetPDFThumbnailSet",
                   "Argument1 = {0} : Argument2 = {1}",
                   i_pageIndex,
                   i_thumbnailSetType);

                //サムネイルセットの取得
                in_setResult = this.m_originalPdf.GetPDFThumbnailSet(i_pageIndex, i_thumbnailSetType);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.GetPDFThumbnailSet",
                    "Return = {0}",
                    in_setResult);
            }
            return in_setResult;
        }

        /// <summary>
        /// Acrobat Reader 専用拡張機能が含まれているかの判定
        /// </summary>
        /// <returns>
        /// true:Acrobat Reader 専用拡張機能が含まれている場合
        /// false:Acrobat Reader 専用拡張機能が含まれていない場合
        /// </returns> 
        public bool HasReaderExtension()
        {
            // 返却値
            bool in_blResult = false;

            // false is the logged result if the check throws, and the exception is rethrown
            // unchanged.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.HasReaderExtension");

                in_blResult = this.m_originalPdf.HasReaderExtension();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.HasReaderExtension",
                    "Return = {0}",
                    in_blResult);
            }

            return in_blResult;
        }

        /// <summary>
        /// Acrobat Reader専用拡張機能の削除
        /// </summary>
        public void RemoveReaderExtension()
        {
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.RemoveReaderExtension");

                //Acrobat Reader 専用拡張機能削除
                this.m_originalPdf.RemoveReaderExtension();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.RemoveReaderExtension");
            }
        }

        /// <summary>
        /// 証明書文書かどうかの判定
        /// </summary>
        /// <returns> 
        /// true   : 証明書文書
        /// false  : 証明書文書ではない。
        /// </returns>
        public bool IsCertificatedDocument()
        {
            // 返却値
            bool in_blResult = false;

            // The check is delegated as is, and false is logged at exit when it fails.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.IsCertificatedDocument");

                in_blResult = this.m_originalPdf.IsCertificatedDocument();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.IsCertificatedDocument",
                    "Return = {0}",
                    in_blResult);
            }

            return in_blResult;
        }

        /// <summary>
        /// 現在使用しているAcrobat ReaderのバージョンがPDF文書の内容にアクセスするために十分であるかどうかの判定
        /// </summary>
        /// <returns>
        /// true   : 上位バージョンのAcrobat Readerが必要
        /// false  : 互換性あり
        /// </returns>
        public bool IsUpperCompatibility()
        {
            // 返却値
            bool in_blResult = false;

            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.IsUpperCompatibility");

                // 互換性バージョンリストを取得する
                string[] in_lstVersion = m_originalPdf.GetCompatibleVersionList();

                // A null list from the access object is treated like an empty one: no version is
                // checked and the result stays false.
                if (in_lstVersion != null)
                {
                    // The loop stops at the first version that is a major or minor step above. If
                    // a list's second entry is a minor step up, only two entries are examined and
                    // the result is true.
                    foreach (string in_strVersion in in_lstVersion)
                    {
                        // メジャーバージョンアップ、もしくはマイナーバージョンアップされていたら、上位バージョンが必要
                        if (CDtVersionDef.IsMajorUpVersion(in_strVersion) || CDtVersionDef.IsMinorUpVersion(in_strVersion))
                        {
                            in_blResult = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.IsUpperCompatibility", "Return = {0}", in_blResult);
            }
            return in_blResult;
        }

        /// <summary>
        /// 文書内にアノテーションが存在するチェック
        /// </summary>
        /// <param name="i_pageIndexList">ページインデックス</param>
        /// <returns>
        /// true  : アノテーション存在する
        /// false : アノテーション存在しない
        /// </returns>
        public bool HasAnnotations(IList<int> i_pageIndexList)
        {
            // 返却値
            bool in_blResult = false;

            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.HasAnnotations",
                    "Argument1 = {0}",
                    i_pageIndexList);

                in_blResult = this.m_originalPdf.HasAnnotations(i_pageIndexList);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.HasAnnotations",
                    "Return = {0}",
                    in_blResult);
            }
            return in_blResult;
        }

        /// <summary>
        /// 文書内の全てのページのレンダリングし
        /// 取得したテキスト文字列をTab文字、改行文字でつなげたテキスト文字列を全て繋げた値を取得する
        /// </summary>
        /// <returns>全て結合した文字列</returns>
        public StringCollection GetTextList()
        {
            // 返却値
            StringCollection in_ccResult = null;

            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.GetTextList");

                //文書内の全てのページのにレンダリングし
                //取得したテキスト文字列をTab文字、改行文字でつなげたテキスト文字列を全て繋げた値の繋げ合わせた文字列リストを返却
                in_ccResult = this.m_originalPdf.GetTextList();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.GetTextList",
                    "Return = {0}",
                    in_ccResult);
            }

            return in_ccResult;
        }

        /// <summary>
        /// 文書内の指定したページを(Mediabox一杯)レンダリングし
        /// 取得したテキスト文字列をTab文字、改行文字でつなげたテキスト文字列を全て繋げた値を取得する
        /// </summary>
        /// <param name="i_pageIndexList">ページ番号リスト</param>
        /// <returns>サーチした文字列リスト</returns>
        public StringCollection GetTextList(IList<int> i_pageIndexList)
        {
            // 返却値
            StringCollection in_ccResult = null;

            // Both log entries use the name with (IList<Int32>), so entries from this overload can
            // be told apart from the parameterless GetTextList.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.GetTextList(IList<Int32>)",
                    "Argument1 = {0}",
                    i_pageIndexList);

                //文書内の指定したページを(Mediabox一杯)にレンダリングし
                //取得したテキスト文字列をTab文字、改行文字でつなげたテキスト文字列を全て繋げた値の繋げ合わせた文字列リストを返却
                in_ccResult = this.m_originalPdf.GetTextList(i_pageIndexList);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.GetTextList(IList<Int32>)",
                    "Return = {0}",
                    in_ccResult);
            }

            return in_ccResult;
        }

        /// <summary>
        /// MediaBoxの取得 (fixed(96dpi)単位)
        /// MediaBoxが存在しない場合は、MediaBoxの値が返却される。
        /// MediaBox/MediaBoxともに存在しない場合は、アラートを返却する。
        /// </summary>
        /// <param name="i_pageIndex">ページ番号</param>
        /// <returns>MediaBox ボトム</returns>
        public IW_DALVINIA_FIXED GetMediaBoxBottomFixed(int i_pageIndex)
        {
            // The initial value is what the end entry records if the access object throws;
            // otherwise it is replaced by the bottom value returned by the engine.
            IW_DALVINIA_FIXED in_rcResult = new IW_DALVINIA_FIXED();

            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.GetCropBoxFixed",
                "Argument1 = {0}",
                i_pageIndex);

                in_rcResult = this.m_originalPdf.GetMediaBoxBottomFixed(i_pageIndex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.GetCropBoxFixed",
                    "Return = {0}",
                    in_rcResult);
            }
            return in_rcResult;
        }

        /// <summary>
        /// MediaBoxの取得 (fixed(96dpi)単位)
        /// MediaBoxが存在しない場合は、MediaBoxの値が返却される。
        /// MediaBox/MediaBoxともに存在しない場合は、アラートを返却する。
        /// </summary>
        /// <param name="i_pageIndex">ページ番号</param>
        /// <returns>MediaBox レフト</returns>
        public IW_DALVINIA_FIXED GetMediaBoxLeftFixed(int i_pageIndex)
        {
            // This is the left-edge counterpart of GetMediaBoxBottomFixed, with the same default
            // value and logging shape.
            IW_DALVINIA_FIXED in_rcResult = new IW_DALVINIA_FIXED();

            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF.GetCropBoxFixed",
                "Argument1 = {0}",
                i_pageIndex);

                in_rcResult = this.m_originalPdf.GetMediaBoxLeftFixed(i_pageIndex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF.GetCropBoxFixed",
                    "Return = {0}",
                    in_rcResult);
            }
            return in_rcResult;
        }

        /// <summary>
        /// フォント情報取得
        /// </summary>
        /// <param name="i_isHorizontal">横か縦か</param>
        /// <returns>フォント名</returns>
        public string GetDefaultFontName(bool i_isHorizontal)
        {
            // There is no logging or catch here, so exceptions from the access object reach the
            // caller with no log entry.
            return m_originalPdf.GetDefaultFont(i_isHorizontal);
        }

        /// <summary>
        /// フォント情報設定
        /// </summary>
        /// <param name="i_isHorizontal">横か縦か</param>
        /// <param name="i_defaultFontName">フォント情報</param>
        public void SetDefaultFontName(bool i_isHorizontal, string i_defaultFontName)
        {
            // i_isHorizontal selects which of the two defaults, horizontal or vertical, is set.
            // Like the getter, this call is not logged and catches nothing.
            m_originalPdf.SetDefaultFont(i_isHorizontal, i_defaultFontName);
        }

        /// <summary> 
        /// pdfA情報を取得する{タイマ}
        /// </summary>
        public IwPdfAVersion GetPdfAVersion()
        {
            // This default is the value held if the query throws. Unlike the other getters, the
            // end entry here does not log the result.
            IwPdfAVersion result = default(IwPdfAVersion);

            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF." + CIwLogger.GetMethodName("GetPdfAVersion"));

                result = m_originalPdf.GetPdfAVersion();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF." + CIwLogger.GetMethodName("GetPdfAVersion"));
            }
            return result;
        }

        /// <summary>
        /// pdfA情報を削除する
        /// </summary>
        public void RemovePDFAInfo()
        {
            // As in ExportPDFA and GetPdfAVersion, the name for both log entries is resolved
            // through CIwLogger.GetMethodName.
            try
            {
                // 引数ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPdfBasicIF." + CIwLogger.GetMethodName("RemovePDFAInfo"));

                m_originalPdf.RemovePDFAInfo();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 復帰ログ
                CDtDefines.LOGGER.LogFunctionEnd("CDtPdfBasicIF." + CIwLogger.GetMethodName("RemovePDFAInfo"));
            }
        }

        /// <summary>
        /// ページ内に画像のみを扱う命令のみが存在するかどうかを判定する
        /// </summary>
        public bool IsImagePage(IList<int> i_pageIndexList)
        {
            // The call is not logged and catches nothing, and the page index list is passed on
            // without any check.
            return m_originalPdf.IsImagePage(i_pageIndexList);
        }
        #endregion 原PDF固有定義
    }
}
