/*
 * Opens one file for editing in a new, visible Word instance and watches for that document being
 * closed. Open refuses files that the base compatibility check flags, creates Word from its class
 * ID and hooks DocumentBeforeClose. It then opens the document writable and shows Word. When the
 * watched document is about to close, the handler calls the base CloseCheckStart, and OnAfterClose
 * later removes the hook and releases the COM objects. A failed open writes the base error report,
 * quits the still hidden Word without saving and throws CDtOpenException.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Word = Microsoft.Office.Interop.Word;

namespace Selnevel.elroVo.Common.OfficeInterop
{
    /// <summary>
    /// Word で開いた文書の終了監視クラスです。
    /// Word で文書を開き、その文書が閉じられようとしたときにファイルの解放の確認 (閉じるチェック) を始めます。
    /// </summary>
    internal class CDtWordApplicationMonitor : CDtApplicationMonitor
    {
        #region 定数
        /// <summary>Word.Application の CLSID</summary>
        private const string WORD_APPLICATION_CLSID = "000209FF-0000-0000-C000-000000000046";
        #endregion

        #region メンバー変数
        /// <summary>Word Application オブジェクト</summary>
        private Word.Application m_WordApp;

        /// <summary>監視している Document オブジェクト</summary>
        private Word.Document m_Document;
        #endregion

        #region ファイルを開く
        /// <summary>
        /// Word を起動してファイルを開き、閉じる監視を始めます。
        /// </summary>
        /// <param name="i_filePath">開くファイルのパス</param>
        internal override void Open(string i_filePath)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "i_filePath={0}", i_filePath);

                // Only IsCompatibilityPackError is consulted here, while the Excel monitor also
                // checks IsUseCompatibilityPack. A true result refuses the file before Word
                // starts.
                if (IsCompatibilityPackError(i_filePath, DtOfficeApplicationType.Word))
                {
                    throw new CDtOpenException("Compatibility pack is not installed.");
                }

                // The path is stored before the document opens, because onDocumentBeforeClose
                // compares every closing document with m_FilePath.
                m_FilePath = i_filePath;

                // アプリケーションオブジェクト生成
                try
                {
                    // The COM type is looked up by class ID and then created with
                    // Activator.CreateInstance. A failure in either step becomes
                    // CDtStartupException, with the cause kept as the inner exception.
                    Type appType = Type.GetTypeFromCLSID(new Guid(WORD_APPLICATION_CLSID));
                    m_WordApp = (Word.Application)Activator.CreateInstance(appType);
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    throw new CDtStartupException("Word Application can't startup.", ex); // Exception:起動不可
                }

                // ファイルオープン (編集するので読み取り専用にしない)
                try
                {
                    // Word's Open takes every argument by reference as object, so the path, the
                    // flag and Missing.Value are boxed into locals first. n_Missing is reused for
                    // every option left to Word.
                    object n_FileName = i_filePath;
                    object n_ReadOnly = false;
                    object n_Missing = Missing.Value;

                    // The handler is hooked before the document is opened and before Word is
                    // shown, so the user cannot close it before it is watched.
                    m_WordApp.DocumentBeforeClose += new Word.ApplicationEvents4_DocumentBeforeCloseEventHandler(onDocumentBeforeClose);
                    // The third argument is ReadOnly, here false, so the document opens for
                    // editing and can be saved over the same file.
                    m_Document = m_WordApp.Documents.Open(ref n_FileName, ref n_Missing, ref n_ReadOnly, ref n_Missing,
                        ref n_Missing, ref n_Missing, ref n_Missing, ref n_Missing, ref n_Missing, ref n_Missing,
                        ref n_Missing, ref n_Missing, ref n_Missing, ref n_Missing, ref n_Missing, ref n_Missing);
                    m_WordApp.Visible = true;
                }
                catch (COMException ex)
                {
                    // Only COMException is handled; it covers a failed hook, a failed
                    // Documents.Open and a failure while showing Word.
                    CDtDefines.Logger.LogErrorException(ex);
                    WriteOpenErrorRptFile(ex);
                    // Quitting before throwing ends the hidden Word instance this call started and
                    // releases its COM objects.
                    quitApplication();
                    throw new CDtOpenException("Document Open Error", ex); // Exception:ファイルオープンエラー
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region ファイルを閉じた後の処理
        /// <summary>
        /// ファイルを閉じた後の処理 (Word のオブジェクトを解放します)
        /// </summary>
        protected override void OnAfterClose()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Releasing here also removes the event hook, so no later close in that Word
                // instance reaches this monitor.
                releaseComObjects();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region イベント
        /// <summary>
        /// 文書を閉じる前のイベント: 監視している文書なら閉じるチェックを始めます。
        /// </summary>
        /// <param name="i_document">閉じる文書</param>
        /// <param name="io_cancel">閉じるのを取り消すか</param>
        private void onDocumentBeforeClose(Word.Document i_document, ref bool io_cancel)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Word raises this event for every document closing in the instance. Only the one
                // whose FullName equals the opened path, compared ignoring case, starts the close
                // check. io_cancel is never changed, so the close goes ahead.
                if (i_document != null && string.Equals(i_document.FullName, m_FilePath, StringComparison.OrdinalIgnoreCase))
                {
                    CloseCheckStart();
                }
            }
            catch (Exception ex)
            {
                // Word の呼出し元へ例外を返さない
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // Exceptions are caught above and only logged, so nothing thrown here returns into
                // Word's event call.
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region COMオブジェクト解放
        /// <summary>
        /// 文書を開けなかったとき、起動した (まだ表示していない) Word を保存せずに終了し、解放します。
        /// </summary>
        private void quitApplication()
        {
            try
            {
                if (m_WordApp != null)
                {
                    // SaveChanges false makes Quit close without saving. The other two Quit
                    // options are left to Word through Missing.Value.
                    object n_SaveChanges = false;
                    object n_Missing = Missing.Value;
                    m_WordApp.Quit(ref n_SaveChanges, ref n_Missing, ref n_Missing);
                }
            }
            catch (COMException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            // The release runs whether or not Quit succeeded, so the references this object holds
            // are always dropped.
            releaseComObjects();
        }

        /// <summary>
        /// イベントの登録を解除し、Word のオブジェクトを解放します。
        /// </summary>
        private void releaseComObjects()
        {
            try
            {
                if (m_WordApp != null)
                {
                    // The unsubscribe builds a new delegate for the same method on the same
                    // instance, which delegate equality matches to the one added in Open. A
                    // COMException from a Word that has already ended is logged, and the release
                    // continues.
                    m_WordApp.DocumentBeforeClose -= new Word.ApplicationEvents4_DocumentBeforeCloseEventHandler(onDocumentBeforeClose);
                }
            }
            catch (COMException ex)
            {
                // 終了済みの Word からは解除できないので、解放だけ行う
                CDtDefines.Logger.LogErrorException(ex);
            }
            // The document is released before the application. Each field is set to null, so a
            // repeated call skips objects already released.
            if (m_Document != null)
            {
                Marshal.ReleaseComObject(m_Document);
                m_Document = null;
            }
            if (m_WordApp != null)
            {
                Marshal.ReleaseComObject(m_WordApp);
                m_WordApp = null;
            }
        }
        #endregion
    }
}
