/*
 * Drives a Word instance over COM to print one document. The constructor starts Word and rejects
 * versions below major 11. Open opens the file read-only, shows or hides Word, turns background
 * printing off and marks the document saved. PrintOut prints in the foreground to an optional
 * printer and then restores the previous printer. CloseFile restores background printing and
 * closes the documents, so Open must precede PrintOut and CloseFile, with m_PrintBackground
 * carrying the option change from Open to CloseFile. Dispose closes whatever is still open, quits
 * Word without saving and releases each COM reference, forcing garbage collections between steps.
 */
namespace Selnevel.elroVo.Common.OfficeInterop
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using Word = Microsoft.Office.Interop.Word;

    /// <summary>
    /// WordPrint
    /// </summary>
    public class CDtPrintManagerWord : IDisposable
    {
        /// <summary>
        /// Word Application オブジェクト
        /// </summary>
        private Word.Application m_WordApp;
        /// <summary>
        /// Documents オブジェクト
        /// </summary>
        private Word.Documents m_Documents;
        /// <summary>
        /// Document オブジェクト
        /// </summary>
        private Word.Document m_Document;
        /// <summary>
        /// バックグランドPrint必要フラグ
        /// </summary>
        private bool m_PrintBackground;
        /// <summary>
        /// Dispose済みフラグ
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPrintManagerWord()
        {
            // Becomes true only once Word is created and passes the version check. If it is still
            // false, the finally block quits and releases Word, because a constructor that throws
            // gives the caller nothing to Dispose.
            bool l_IsOpend = false;// ローカル変数Dispose判定用フラグ
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // アプリケーションオブジェクト生成
                try
                {
                    // Type型作成
                    Type appType = Type.GetTypeFromCLSID(new Guid("000209FF-0000-0000-C000-000000000046"));
                    // Creates the COM server registered under the fixed CLSID as a Word
                    // Application. A FileNotFoundException here leads to one more identical
                    // attempt in the catch below.
                    m_WordApp = (Word.Application)Activator.CreateInstance(appType);
                }
                catch (FileNotFoundException)
                {
                    // Type型作成
                    Type appType = Type.GetTypeFromCLSID(new Guid("000209FF-0000-0000-C000-000000000046"));
                    m_WordApp = (Word.Application)Activator.CreateInstance(appType);
                }

                if (m_WordApp != null)
                {
                    // Only the major part of the version string counts: "16.0" gives 16 and
                    // passes, "10.0" gives 10 and throws.
                    Version l_Vsn = new Version(m_WordApp.Version);
                    if (l_Vsn.Major < 11)
                    {
                        throw new CDtNotSupportOfficeVersionException(); // Exception:サポートしていないOfficeバージョン
                    }
                    l_IsOpend = true;
                }
            }
            catch (CDtNotSupportOfficeVersionException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (FileNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // A FileNotFoundException reaching this point comes from the second creation
                // attempt and is reported as a missing interop assembly.
                throw new CDtPIANotFoundException("PIA NotFound", ex); // Exception:PIA:Primary Interop Assembly
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Any other failure, including COM errors from CreateInstance, becomes a startup
                // error with the original as inner exception.
                throw new CDtStartupException("Word Application can't startup.", ex); // Exception:起動不可
            }
            finally
            {
                // Runs after any catch has rethrown. Word is quit and released, then collections
                // run so its wrapper is finalized. Errors in this cleanup are ignored so the
                // original exception still propagates.
                if (!l_IsOpend)
                {
                    // Passed to Quit as SaveChanges false; Type.Missing fills the optional
                    // OriginalFormat and RouteDocument arguments.
                    object n_Missing = false;
                    object n_MissingValue = Type.Missing;
                    if (m_WordApp != null)
                    {
                        try
                        {
                            m_WordApp.Quit(ref n_Missing, ref n_MissingValue, ref n_MissingValue);
                        }
                        catch (Exception)
                        {
                            // No Catch Action
                        }
                        try
                        {
                            Marshal.ReleaseComObject(m_WordApp);
                        }
                        catch (Exception)
                        {
                            // No Catch Action
                        }
                    }
                    m_WordApp = null;
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                }

                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region 公開メンバ
        /// <summary>
        /// ファイル開く
        /// </summary>
        /// <param name="i_filePath">印刷ファイルパス</param>
        /// <param name="i_isHideApplication">アプリケーション非表示フラグ</param>
        public void Open(string i_filePath, bool i_isHideApplication)
        {
            // Sets m_Documents and m_Document, which PrintOut and CloseFile both require. The
            // document is opened once; the later settings step is retried up to
            // CDtDefines.RETRY_LOOP_MAX times. The constructor must have succeeded, since
            // m_WordApp is used without a null check.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "i_filePath={0}, i_HideApplication={1}", i_filePath, i_isHideApplication);

                // 引数作成
                object n_FileName = i_filePath;
                // Passed as the third Open argument, ReadOnly. Every other optional argument gets
                // Missing.Value so Word applies its own default.
                object n_ReadOnly = true;
                object n_Missing = System.Reflection.Missing.Value;

                if (string.IsNullOrEmpty(i_filePath)) { throw new CDtArgumentException("Argument Null or Empty : i_printerName"); }
                if (!File.Exists(i_filePath)) { throw new CDtFileNotFoundException("File not found"); } // Exception:印刷ファイルが存在しない

                //ファイルオープン
                int i = 0;
                // i is declared outside the loop because it is read after the loop to detect that
                // no attempt succeeded.
                int l_OpenTryCount = CDtDefines.RETRY_LOOP_MAX;
                try
                {
                    m_Documents = m_WordApp.Documents;
                    m_Document = m_Documents.Open(ref n_FileName, ref n_Missing, ref n_ReadOnly, ref
                n_Missing, ref n_Missing, ref n_Missing, ref n_Missing, ref n_Missing, ref n_Missing,
                ref n_Missing, ref n_Missing, ref n_Missing, ref n_Missing, ref n_Missing, ref
                n_Missing, ref n_Missing);
                }
                catch (COMException ex)
                {
                    // A COM failure while opening is wrapped at once and not retried. It then
                    // passes through the CDtOpenException catch below and is logged a second time.
                    CDtDefines.Logger.LogErrorException(ex);
                    throw new CDtOpenException("Document Open Error", ex); // Exception:ファイルオープンエラー
                }

                //印刷画面が全画面で固定されないようにする。
                try
                {
                    // Reading layout is switched off so the document is not held in a full-screen
                    // view. A failure here is only logged and does not stop opening.
                    if (m_Document.ActiveWindow != null && m_Document.ActiveWindow.View != null)
                    {
                        m_Document.ActiveWindow.View.ReadingLayout = false;
                    }
                }
                catch (COMException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }

                // Each pass redoes visibility, background printing and Saved. A COMException is
                // logged, and the thread sleeps RETRY_SLEEP_TIME before the next pass.
                for (i = 0; i < l_OpenTryCount; i++)
                {
                    try
                    {
                        #region アプリケーションの非表示設定
                        // Visible equal to the hide flag means Word is in the opposite state to
                        // the one wanted. Hide true with Visible true sets Visible false; hide
                        // false with Visible false sets it true.
                        if (m_WordApp.Visible == i_isHideApplication)
                        {
                            m_WordApp.Visible = !i_isHideApplication;
                        }
                        #endregion

                        #region WordOption取得
                        Word.Options l_WordOption = m_WordApp.Options;
                        #endregion

                        #region バックグラウンドプリント設定
                        // PrintBackground is an application-wide option, so it is only switched
                        // off when it was on. m_PrintBackground records that CloseFile must turn
                        // it back on.
                        if (l_WordOption.PrintBackground)
                        {
                            l_WordOption.PrintBackground = false; // バックグラウンドプリントoff
                            m_PrintBackground = true;
                        }
                        #endregion

                        #region 印刷時に内容更新しない
                        m_Document.Saved = true; // 印刷後に編集したデータを保存しない
                        break;
                        #endregion
                    }
                    catch (COMException ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                        System.Threading.Thread.Sleep(CDtDefines.RETRY_SLEEP_TIME);
                    }
                }
                // i reaches the limit only when no pass reached break. With a limit of 3 and three
                // failing passes, i ends at 3 and the open fails. With a limit of 0 the loop never
                // runs and this also throws.
                if (i == l_OpenTryCount)
                {
                    throw new CDtOpenException("Document Open Error");
                }
            }
            catch (CDtArgumentException ex)
            {
                // Typed exceptions are logged and rethrown unchanged. Any other failure, for
                // example a null m_WordApp, becomes CDtOpenException.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (CDtStartupException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (CDtOpenException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (CDtFileNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtOpenException("Word Application can't Open.", ex); // Exception:ファイルオープンエラー
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 印刷
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        public void PrintOut(string i_printerName)
        {
            // Requires a successful Open. An empty name prints on whatever printer Word currently
            // has active.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "i_printerName={0}", i_printerName);

                // Only null is rejected; an empty string means keep the current printer.
                if (i_printerName == null) { throw new CDtArgumentException("Argument Null or Empty : i_printerName"); }
                if (m_Document == null) { throw new CDtDocumentNullException("Document is Null"); } // Exception:Documentが取得できない

                // 出力先プリンター設定（空文字は既定のプリンター）
                // ActivePrinter belongs to the whole Word instance, so the printer it had before is
                // put back after printing, as the Excel and PowerPoint managers do.
                string l_beforePrinterName = null;
                // The printer is switched only for a non-empty name that differs from the current
                // one. Otherwise l_beforePrinterName stays null and nothing is restored below.
                if (i_printerName.Length > 0 && m_WordApp.ActivePrinter != i_printerName)
                {
                    l_beforePrinterName = m_WordApp.ActivePrinter;
                    m_WordApp.ActivePrinter = i_printerName;
                }

                // 引数作成
                object n_Missing = false;
                // Missing.Value leaves the optional arguments at Word's defaults. n_Missing
                // (false) fills the 1st, 2nd and 11th positions, Background, Append and
                // PrintToFile, so Word prints in the foreground, does not append, and sends the
                // job to the printer rather than to a file.
                object n_Optional = System.Reflection.Missing.Value;

                #region 印刷実行

                //印刷はDocumentクラスのPrintOutメソッドを呼ばないといけないため引数が多い→18個指定
                m_Document.PrintOut(ref n_Missing, ref n_Missing, ref n_Optional, ref n_Optional,
                    ref n_Optional, ref n_Optional, ref n_Optional, ref n_Optional, ref n_Optional,
                    ref n_Optional, ref n_Missing, ref n_Optional, ref n_Optional, ref n_Optional,
                    ref n_Optional, ref n_Optional, ref n_Optional, ref n_Optional);
                #endregion

                // Puts back the printer that was active before this call. This step is reached
                // only when PrintOut returned without throwing.
                if (!string.IsNullOrEmpty(l_beforePrinterName))
                {
                    m_WordApp.ActivePrinter = l_beforePrinterName;
                }
            }
            catch (CDtArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (CDtDocumentNullException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (CDtNoPrinterException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Anything not listed, such as a COM error from setting ActivePrinter or from
                // printing, is wrapped as CDtPrintException.
                throw new CDtPrintException("Print Error", ex); // Exception:印刷エラー
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ファイル閉じる
        /// </summary>
        public void CloseFile()
        {
            // Throws if Open did not succeed or CloseFile already ran. On success it clears
            // m_Document and m_Documents, so a later Dispose only has to quit Word.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                if (m_Document == null) { throw new CDtDocumentNullException("Document is Null"); } // Exception:Documentが取得できない

                // 引数作成
                object n_Missing = false;
                object n_MissingValue = System.Reflection.Missing.Value;

                #region バックグラウンドプリント解除
                // Background printing is restored before the documents close, undoing Open's
                // change to the application-wide option.
                Word.Options l_WordOption = m_WordApp.Options;
                if (m_PrintBackground)
                {
                    l_WordOption.PrintBackground = true; // バックグラウンドプリントon
                }
                #endregion

                #region Document,Documentsオブジェクトの解放
                if (m_Document != null && m_Documents != null)
                {
                    try
                    {
                        // Forcing Saved to true discards edits made after opening, so the close
                        // does not stop on unsaved changes.
                        if (m_Document.Saved == false)
                        {
                            m_Document.Saved = true; // 修正内容が保存不可なら、修正内容を破棄して終了
                        }
                        // Documents.Close with SaveChanges false closes every document in this
                        // Word instance's collection, not only m_Document. A failure is logged and
                        // the releases below still run.
                        m_Documents.Close(ref n_Missing, ref n_MissingValue,
                            ref n_MissingValue);
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                        CDtDefines.Logger.LogError("m_Document.Close Error");
                    }

                    try
                    {
                        // The document reference is released separately from the collection, since
                        // each is its own COM wrapper.
                        Marshal.ReleaseComObject(m_Document);
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                        CDtDefines.Logger.LogError("m_Document ReleaseComObject Error");
                    }
                }
                if (m_Documents != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(m_Documents);
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                        CDtDefines.Logger.LogError("m_Documents ReleaseComObject Error");
                    }
                }
                #endregion

                // The fields are cleared even when a release failed, so the next Open starts fresh
                // and Dispose skips them.
                m_Document = null;
                m_Documents = null;
                m_PrintBackground = false;
            }
            catch (CDtDocumentNullException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Failures before the release block, such as reading Options, become
                // CDtCloseException and leave the fields set for Dispose.
                throw new CDtCloseException("Close Error", ex); // Exception:クローズエラー
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// リソース解放
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region メンバ
        /// <summary>
        /// Dispose : プロパティのDispose
        /// </summary>
        /// <param name="disposing">disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            // Any error is logged and not rethrown, so Dispose never throws to its caller.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // The guard makes a second Dispose a no-op.
                if (!m_disposed)
                {
                    // With disposing false only the flag is set; COM objects are released only on
                    // an explicit Dispose.
                    if (disposing)
                    {
                        // プロパティをDispose

                        // WORDとドキュメントの始末
                        object n_Missing = false;
                        object n_MissingValue = System.Reflection.Missing.Value;

                        // ドキュメント始末
                        if (m_Document != null)
                        {
                            try
                            {
                                // Runs only when a document is still held, meaning CloseFile was
                                // not called or failed before clearing it. The close goes through
                                // the collection with SaveChanges false, so edits are discarded.
                                m_Documents.Close(ref n_Missing, ref n_MissingValue, ref n_MissingValue);
                            }
                            catch (Exception ex)
                            {
                                CDtDefines.Logger.LogErrorException(ex);
                                CDtDefines.Logger.LogError("m_Document.Close Error");
                            }
                            try
                            {
                                Marshal.ReleaseComObject(m_Document);
                            }
                            catch (Exception ex)
                            {
                                CDtDefines.Logger.LogErrorException(ex);
                                CDtDefines.Logger.LogError("m_Document ReleaseComObject Error");
                            }
                            finally
                            {
                                m_Document = null;
                            }
                        }

                        // The collection is released even when no document was held, for example
                        // when Open failed after reading Documents.
                        if (m_Documents != null)
                        {
                            try
                            {
                                Marshal.ReleaseComObject(m_Documents);
                            }
                            catch (Exception ex)
                            {
                                CDtDefines.Logger.LogErrorException(ex);
                                CDtDefines.Logger.LogError("m_Documents ReleaseComObject Error");
                            }
                            finally
                            {
                                m_Documents = null;
                            }
                        }
                        // This collection round lets finalizers of wrappers that were never
                        // released explicitly, such as the Options objects, run before Word itself
                        // is quit.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        GC.Collect();
                        if (m_WordApp != null)
                        {
                            try
                            {
                                // Quit with SaveChanges false ends Word without saving. A failure
                                // is logged and the reference is still released in the next step.
                                m_WordApp.Quit(ref n_Missing, ref n_MissingValue, ref n_MissingValue);
                            }
                            catch (Exception ex)
                            {
                                CDtDefines.Logger.LogErrorException(ex);
                                CDtDefines.Logger.LogError("m_WordApp Quit Error");
                            }
                            try
                            {
                                Marshal.ReleaseComObject(m_WordApp);
                            }
                            catch (Exception ex)
                            {
                                CDtDefines.Logger.LogErrorException(ex);
                                CDtDefines.Logger.LogError("m_WordApp ReleaseComObject Error");
                            }
                            finally
                            {
                                m_WordApp = null;
                            }
                        }
                        // The second collection round finalizes the application wrapper now that
                        // its reference is gone.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        GC.Collect();
                    }
                    // Set even when disposing is false or a release failed, so no later call
                    // retries the cleanup.
                    m_disposed = true;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
