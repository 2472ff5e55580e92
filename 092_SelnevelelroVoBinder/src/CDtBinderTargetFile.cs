/*
 * Abstract base for objects that each move one kind of data between a binder and files in a
 * per-instance temporary folder. Subclasses follow one lifecycle: MakeTemporaryFolderName, then
 * Load or Complement to read, Save to write, then Close and Dispose. The protected helpers are
 * shared. setFile replaces a stored entry with a local file. DoThrowableFileFunction turns I/O
 * failures into IOException with a caller message. DoThrowableBinderTKFunction maps BinderTK
 * return codes carried by CIwException to standard .NET exceptions. m_disposed is set by
 * subclasses in Dispose(bool) and checked by their public operations.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Selnevel.elroVo.Editor.Variable.VariableLib;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Common.BinderTK;
using System;
using System.Globalization;
using System.IO;

using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;


namespace Selnevel.elroVo.Binder
{
    /// <summary>
    ///  Binderファイルアクセスオブジェクト
    /// </summary>
    internal abstract class CDtBinderTargetFile : IDisposable
    {
        /// <summary>
        /// Disposeメソッドが呼ばれたかどうか
        /// </summary>
        protected bool m_disposed = false;

        // BinderTKの戻り値コード
        private const int BINDER_INVALID_USE_OF_BINARYTK_OR_FILE_SAVING_ERROR = 1;
        private const int BINDER_CANNOT_ACCESS_FILE = 2;
        private const int BINDER_NOT_FOUND_FILENAME = 3;
        private const int BINDER_ERROR_DISK_FULL = 5;
        private const int BINDER_INSUFFICIENT_MEMORY = 6;
        private const int BINDER_INVALID_PARAMETER = 7;
        private const int BINDER_ERROR_NONBINDER = 8;
        private const int BINDER_FILE_NOT_EXIST = 10;
        private const int BINDER_BINDER_ENCRYPTION_ARCHITECT_NG = 16;
        private const int BINDER_ERROR_OPEN = 18;
        private const int BINDER_INVALID_AREA_INFO = 20;
        private const int BINDER_BINDER_ENCRYPTION_BINDER_PASSWORD_NG = 86;


        /// <summary>
        /// テンポラリフォルダ名の作成
        /// </summary>
        /// <param name="i_instanceTemporaryFolder">インスタンステンポラリフォルダ名</param>
        internal abstract void MakeTemporaryFolderName(string i_instanceTemporaryFolder);

        /// <summary>
        /// テンポラリフォルダ名の破棄
        /// </summary>
        internal abstract void ClearTemporaryFolderName();

        /// <summary>
        /// 保存パスとローカルパスの指定でファイルの読み込みを行う
        /// </summary>
        /// <param name="i_binder">Binderモジュール</param>
        /// <param name="i_pdf">所持電子原稿（空なら読み込まない）</param>
        internal abstract void Load(CDtBinder i_binder, CDtPDFModelAccessor i_pdf);

        /// <summary>
        /// 状態情報を保存する
        /// </summary>
        /// <param name="io_binder">保存対象のBinder</param>
        /// <param name="i_editor">設定内容を反映したPDF情報を保持するエディタ</param>
        /// <param name="i_device">Binderが出力されたデバイス情報</param>
        internal abstract void Save(CDtBinder io_binder, CDtDocumentStructureEditor i_editor, CDtDevice i_device);

        /// <summary>
        /// 作成中のBinderからEditorの状態情報を補完する
        /// </summary>
        /// <param name="i_binder">補完するBinder</param>
        /// <param name="io_editor">補完先のCDtDocumentStructureEditor</param>
        internal abstract void Complement(CDtBinder i_binder, CDtDocumentStructureEditor io_editor);

        /// <summary>
        /// 使用終了処理
        /// </summary>
        internal abstract void Close();

        /// <summary>
        /// リソースの破棄
        /// </summary>
        /// <param name="i_disposing">明示的な破棄か否か（デストラクタからの破棄呼び出しでは、マネージリソースの破棄に失敗するため）</param>
        internal abstract void Dispose(bool i_disposing);


        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtBinderTargetFile()
        {
        }

        /// <summary>
        /// リソースを破棄する
        /// </summary>
        public void Dispose()
        {
            // Subclass cleanup runs through the explicit-disposal branch.
            Dispose(true);
            // Stops the GC from finalizing an object that has already been cleaned up.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 文字列表現を取得する
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // Subclasses wrap this output under their own "Base" key.
            return iW.Common.Library.Log.CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString());
        }

        /// <summary>
        /// ファイルを保存する
        /// </summary>
        /// <param name="io_binder">書き出し先のBinder</param>
        /// <param name="i_storedFilePath">Binderに保存されたファイルパス</param>
        /// <param name="i_sourceFilePath">Binderに保存するファイルのパス</param>
        protected static void setFile(
            CDtBinder io_binder,
            string i_storedFilePath,
            string i_sourceFilePath)
        {
            // Catch clauses of one try do not catch each other's throws. So a CIwException
            // rethrown below is not logged by the general handler.
            try
            {
                // An existing entry is deleted before SetFile, so the result is a replacement and
                // not a second entry at the same path.
                if (io_binder.GetStoredFileInfo(i_storedFilePath) != null)
                {
                    io_binder.DeleteStoredFile(i_storedFilePath);
                }

                // Copies the local file, which the caller must have written already, into the
                // binder.
                io_binder.SetFile(i_storedFilePath, i_sourceFilePath);
            }
            catch (CIwException exception)
            {
                // Only the memory return code is converted. Other CIwException codes pass through
                // unchanged.
                if (exception._ReturnCode == BINDER_INSUFFICIENT_MEMORY)
                {
                    // メモリ不足例外
                    throw new OutOfMemoryException("BinderTKでメモリ不足が発生しました", exception);
                }

                // Rethrows the original CIwException with its stack intact.
                throw;
            }
            catch (Exception exception)
            {
                // Logs and rethrows exceptions that are not CIwException.
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
        }

        /// <summary>
        /// IOの関係する関数を呼び出し、例外をIOExceptionに変換する
        /// </summary>
        /// <param name="i_generalErrorMessage">IO系の一般的な例外が発生したときのエラーメッセージ（nullのとき変換せず再スロー）</param>
        /// <param name="i_function">IO 系の関数実行</param>
        protected static void DoThrowableFileFunction(string i_generalErrorMessage, Func<Exception> i_function)
        {
            // The function can also return an Exception instead of throwing it. That exception is
            // thrown here and handled by the same catches.
            try
            {
                // Returning null means success.
                Exception resultException = i_function();
                if (resultException != null)
                {
                    // Thrown inside the try, so it is wrapped like any other failure.
                    throw resultException;
                }
            }
            catch (OutOfMemoryException)
            {
                // Note: OutOfMemoryExceptionは変換せずにスローする
                throw;
            }
            catch (Exception exception)
            {
                // With a message, each failure other than out-of-memory becomes
                // IOException(message, original). Example: a FileNotFoundException from a missing
                // temp file leaves as IOException with the read-failure text and the original as
                // InnerException.
                if (i_generalErrorMessage != null)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    IOException newException = new IOException(i_generalErrorMessage, exception);
                    CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", newException.Message, newException.InnerException);
                    throw newException;
                }

                // With a null message, the original exception is rethrown unwrapped.
                throw;
            }
        }

        /// <summary>
        /// BinderTKの関数を呼び出し、例外をIOExceptionに変換する。
        /// </summary>
        /// <param name="i_function">BinderTKの関数実行</param>
        /// <returns>戻り値の型</returns>
        /// <exception cref="iW.Common.Exception.CIwException">CIwException</exception>
        /// <exception cref="System.ArgumentException">ArgumentException</exception>
        /// <exception cref="System.InvalidOperationException">InvalidOperationException</exception>
        /// <exception cref="System.UnauthorizedAccessException">UnauthorizedAccessException</exception>
        /// <exception cref="System.Security.SecurityException">SecurityException</exception>
        protected static bool DoThrowableBinderTKFunction(Func<bool> i_function)
        {
            // Stays false when the function fails with CDtNotSupportedVersionException.
            bool ret = false;

            // Exceptions thrown from the CIwException handler skip the final general catch, so
            // each mapped exception is logged once, after the original.
            try
            {
                // Also returns false when the function itself returns false.
                ret = i_function();
            }
            catch (CDtNotSupportedVersionException exception)
            {
                // 古いバージョンでは未対応の処理が実行された場合は失敗として扱う
                CDtDefines.LOGGER.LogErrorException(exception);
                // Treated as a plain failed result, not an exception.
                ret = false;
            }
            catch (CIwException exception)
            {
                // The original is logged before being mapped.
                CDtDefines.LOGGER.LogErrorException(exception);
                Exception newE = null;

                // Every branch, including default, assigns an exception, so each CIwException ends
                // as one of these .NET types with the original as InnerException.
                switch (exception._ReturnCode)
                {
                    // Memory exhaustion becomes OutOfMemoryException.
                    case BINDER_INSUFFICIENT_MEMORY:
                        newE = new OutOfMemoryException("BinderTKでメモリ不足が発生しました", exception);
                        break;
                    // Open errors become IOException.
                    case BINDER_ERROR_OPEN:
                        newE = new IOException("Binderのオープンに失敗しました", exception);
                        break;
                    // Both codes become InvalidOperationException.
                    case BINDER_INVALID_USE_OF_BINARYTK_OR_FILE_SAVING_ERROR:
                    case BINDER_INVALID_AREA_INFO:
                        newE = new InvalidOperationException("不正な使用方法です", exception);
                        break;
                    // Parameter errors become ArgumentException.
                    case BINDER_INVALID_PARAMETER:
                        newE = new ArgumentException("引数が不正です", exception);
                        break;
                    // Both not-found codes become FileNotFoundException.
                    case BINDER_NOT_FOUND_FILENAME:
                    case BINDER_FILE_NOT_EXIST:
                        newE = new FileNotFoundException("Binderが見つかりません", exception);
                        break;
                    // Both encryption and password codes become SecurityException.
                    case BINDER_BINDER_ENCRYPTION_ARCHITECT_NG:
                    case BINDER_BINDER_ENCRYPTION_BINDER_PASSWORD_NG:
                        newE = new System.Security.SecurityException("Binderが暗号化されています。または、パスワードが間違っています", exception);
                        break;
                    // Access errors become UnauthorizedAccessException.
                    case BINDER_CANNOT_ACCESS_FILE:
                        newE = new UnauthorizedAccessException("Binderを開く権限がありません", exception);
                        break;
                    // A file that is not a binder becomes IOException.
                    case BINDER_ERROR_NONBINDER:
                        newE = new IOException("Binderが壊れています", exception);
                        break;
                    case BINDER_ERROR_DISK_FULL:
                        // Keeps the module id and return code of the original.
                        newE = new CDtDiskNoSpaceException("HDの空き容量が足りません", exception, exception._ModuleId, exception._ReturnCode);
                        break;
                    default:
                        // Any code not listed above is reported as an open failure.
                        newE = new IOException("Binderのオープンに失敗しました", exception);
                        break;
                }

                if (newE != null)
                {
                    // Logs the new message and the wrapped original before throwing.
                    CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", newE.Message, newE.InnerException);
                    throw newE;
                }
            }
            catch (Exception exception)
            {
                // Other exceptions are logged and rethrown as they are.
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }

            // Reached only on success or after a CDtNotSupportedVersionException.
            return ret;
        }
    }
}
