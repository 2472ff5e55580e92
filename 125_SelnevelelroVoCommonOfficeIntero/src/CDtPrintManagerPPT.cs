/*
 * Drives a PowerPoint instance over COM to print one presentation. The constructor starts the
 * application and rejects versions below major 11. Open either reuses an already-open presentation
 * whose full path matches or opens the file read-only. PrintOut prints it in the foreground to an
 * optionally named printer. CloseFile closes the presentation only if Open opened it itself. The
 * flags m_ClosePresent, m_IsAlreadyOpened and m_PrintBackground carry that state between calls, so
 * Open must run before PrintOut and CloseFile, and Dispose releases the COM references in
 * child-to-parent order through releaseComObjects.
 */
namespace Selnevel.elroVo.Common.OfficeInterop
{
    using Microsoft.Office.Core;
    using System;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using PPT = Microsoft.Office.Interop.PowerPoint;

    /// <summary>
    /// PowerPointPrint
    /// </summary>
    public class CDtPrintManagerPPT : IDisposable
    {

        /// <summary>
        /// PowerPoint Application オブジェクト
        /// </summary>
        private PPT.Application m_PowerPointApp;
        /// <summary>
        /// Presentations オブジェクト
        /// </summary>
        private PPT.Presentations m_Presentations;
        /// <summary>
        /// Presentation オブジェクト
        /// </summary>
        private PPT.Presentation m_Presentation;
        /// <summary>
        /// バックグランドPrint必要フラグ
        /// </summary>
        private bool m_PrintBackground;
        /// <summary>
        /// クローズ必要フラグ
        /// </summary>
        private bool m_ClosePresent;
        /// <summary>
        /// 既にオープン済みログフラグ
        /// </summary>
        private bool m_IsAlreadyOpened;
        /// <summary>
        /// Dispose済みフラグ
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPrintManagerPPT()
        {
            // Set only after the application is created and passes the version check. The finally
            // block reads it to decide whether the half-built instance must be released, because a
            // constructor that throws leaves no object the caller could Dispose.
            bool l_IsOpend = false;// ローカル変数Dispose判定用フラグ
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // アプリケーションオブジェクト生成
                try
                {
                    // Type型作成
                    Type appType = Type.GetTypeFromCLSID(new Guid("91493441-5A91-11CF-8700-00AA0060263B"));
                    // Creates the COM server registered under the fixed CLSID and casts it to the
                    // PowerPoint Application interface. A FileNotFoundException from this line is
                    // caught just below and the same creation is attempted once more.
                    m_PowerPointApp = (PPT.Application)Activator.CreateInstance(appType);
                }
                catch (FileNotFoundException)
                {
                    // Type型作成
                    Type appType = Type.GetTypeFromCLSID(new Guid("91493441-5A91-11CF-8700-00AA0060263B"));
                    m_PowerPointApp = (PPT.Application)Activator.CreateInstance(appType);
                }

                if (m_PowerPointApp != null)
                {
                    // Version is a string such as "16.0", and only its major part is compared:
                    // "16.0" gives 16 and passes, while "10.0" gives 10 and throws.
                    Version l_Vsn = new Version(m_PowerPointApp.Version);
                    if (l_Vsn.Major < 11)
                    {
                        throw new CDtNotSupportOfficeVersionException(); // Exception:サポートしていないOfficeバージョン
                    }
                    l_IsOpend = true;
                }
            }
            catch (CDtNotSupportOfficeVersionException ex)
            {
                // Rethrown unchanged, so callers can tell an unsupported version apart from a
                // general startup failure.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (FileNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // A FileNotFoundException that reaches this point comes from the second creation
                // attempt and is wrapped as a missing interop assembly error.
                throw new CDtPIANotFoundException("PIA NotFound", ex); // Exception:PIA:Primary Interop Assembly
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Every other failure, including COM errors from CreateInstance or from reading
                // Version, becomes a startup error that keeps the original as its inner exception.
                throw new CDtStartupException("PowerPoint Application can't startup.", ex); // Exception:起動不可
            }

            finally
            {
                // Runs after any catch above has rethrown, so a failed constructor still releases
                // the application object it created before the exception leaves.
                if (!l_IsOpend)
                {
                    if (m_PowerPointApp != null)
                    {
                        releaseComObjects();
                    }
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
            // Leaves m_Presentation set to the presentation to print and records in m_ClosePresent
            // whether this call opened it; CloseFile and Dispose use that to decide whether to
            // close it. m_PowerPointApp is used without a null check, so the constructor must have
            // succeeded.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "i_filePath={0}, i_isHideApplication={1}",
                    i_filePath, i_isHideApplication);

                if (string.IsNullOrEmpty(i_filePath)) { throw new CDtArgumentException("Argument Null or Empty : i_printerName"); } // Exception:引数エラー
                if (!File.Exists(i_filePath)) { throw new CDtFileNotFoundException("File not found"); } // Exception:印刷ファイルが存在しない

                // Presentations オブジェクト作成
                m_Presentations = m_PowerPointApp.Presentations;

                // アプリケーション表示状態取得
                bool l_IsApplicationHiden = false;
                // Visible is a tri-state. Only msoTrue and msoFalse are mapped, and any other
                // value leaves the local at false.
                if (this.m_PowerPointApp.Visible == MsoTriState.msoTrue)
                {
                    l_IsApplicationHiden = true;
                }
                else if (this.m_PowerPointApp.Visible == MsoTriState.msoFalse)
                {
                    l_IsApplicationHiden = false;
                }

                // アプリケーション表示状態変更
                if ((l_IsApplicationHiden == i_isHideApplication) && (!l_IsApplicationHiden))
                {
                    // アプリケーションを非表示の場合は何もしない、一瞬しか見えないため。
                    try
                    {
                        // Reached only when the local is false and i_isHideApplication is false,
                        // that is when PowerPoint reported msoFalse (or neither tri-state value)
                        // and the caller wants it shown. A failure to change visibility is logged
                        // and opening continues.
                        this.m_PowerPointApp.Visible = MsoTriState.msoTrue;
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                        CDtDefines.Logger.LogError("Visible={0}", !i_isHideApplication);
                    }
                }

                // Both flags are reset on every call so values from an earlier Open do not carry
                // into this one.
                m_IsAlreadyOpened = false;
                m_ClosePresent = false;
                // Count is read once before the loop. The collection is 1-based, hence the i + 1
                // index below.
                int l_PresentCount = m_Presentations.Count; // プレゼンテーションオブジェクトのカウンタチェック対応 

                // 表示中のPowerPointで同じファイルを開いているか確認する
                for (int i = 0; i < l_PresentCount; i++)
                {
                    try
                    {
                        m_Presentation = m_Presentations[i + 1];
                        // string.Equals on two strings is an ordinal, case-sensitive comparison,
                        // so the path must match FullName exactly, letter case included, for an
                        // open presentation to be reused. m_ClosePresent stays false so CloseFile
                        // leaves that presentation open.
                        if (string.Equals(i_filePath, m_Presentation.FullName))
                        {
                            //見つかった場合はそのオブジェクトを使用
                            m_ClosePresent = false;
                            break;
                        }
                        // Cleared on a miss so that, if the loop ends without a match, the null
                        // check below opens the file.
                        m_Presentation = null;
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                        m_Presentation = null;
                        // An entry that cannot be read is logged and skipped. It also sets
                        // m_IsAlreadyOpened, which stops CloseFile and Dispose from closing
                        // whichever presentation Open ends up with.
                        m_IsAlreadyOpened = true;
                    }
                }
                //見つからない場合はファイルを開く
                if (m_Presentation == null)
                {
                    MsoTriState l_WithWindow = MsoTriState.msoFalse;// ウインドウを表示するかどうかを 示します。
                    if (!i_isHideApplication)
                    {
                        l_WithWindow = MsoTriState.msoTrue;
                    }

                    // Arguments are the file name, ReadOnly msoTrue, Untitled msoFalse and
                    // WithWindow. The file is therefore opened read-only and gets a window only
                    // when the application is not meant to be hidden.
                    m_Presentation = m_Presentations.Open(i_filePath, MsoTriState.msoTrue, MsoTriState.msoFalse, l_WithWindow);
                    if (m_Presentation != null)
                    {
                        // Marks the presentation as opened by this object, so CloseFile and
                        // Dispose will close it.
                        m_ClosePresent = true;
                        m_Presentation.Saved = MsoTriState.msoTrue; // 印刷後に編集したデータを保存しない
                    }
                }
            }
            catch (CDtArgumentException ex)
            {
                // The typed exceptions are logged and rethrown as they are. Anything else, such as
                // a COM error from Presentations.Open, is wrapped in CDtOpenException below.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (CDtStartupException ex)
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
                throw new CDtOpenException("PowerPoint Application can't Open.", ex); // Exception:ファイルオープンエラー
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 印刷処理
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        public void PrintOut(string i_printerName)
        {
            // Requires a prior successful Open. An empty printer name prints on the current
            // ActivePrinter. A non-empty name is set on the presentation's PrintOptions for this
            // print; only for a presentation that was already open is the previous printer put
            // back afterwards.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "i_printerName={0}", i_printerName);

                // Only null is rejected. An empty string is accepted and means keep the current
                // printer.
                if (i_printerName == null) { throw new CDtArgumentException("Argument Null or Empty : i_printerName"); }
                if (m_Presentation == null) { throw new CDtDocumentNullException("Document is Null"); } // Exception:Documentが取得できない

                #region 印刷プリンタ設定
                // PowerPointプリントオプション情報取得
                PPT.PrintOptions l_PrintOptions = m_Presentation.PrintOptions;
                string l_printerName = "";
                if (!m_ClosePresent)
                {
                    // The current printer is captured only for a reused presentation
                    // (m_ClosePresent false), because only that case restores it below.
                    l_printerName = l_PrintOptions.ActivePrinter;
                }
                if (!string.IsNullOrEmpty(i_printerName))
                {
                    l_PrintOptions.ActivePrinter = i_printerName;// 印刷プリンタを指定する
                }
                #endregion

                #region バックグラウンドプリント設定

                if (m_Presentation != null)
                {
                    m_PrintBackground = false;
                    // Any value other than msoFalse counts as on. It is switched off so the print
                    // runs in the foreground, and m_PrintBackground remembers to switch it back on
                    // afterwards.
                    if (l_PrintOptions.PrintInBackground != MsoTriState.msoFalse)
                    {
                        l_PrintOptions.PrintInBackground = MsoTriState.msoFalse;
                        m_PrintBackground = true;
                    }
                }
                #endregion

                // 印刷
                // Printメソッドで印刷が出来ないため、PrintOutメソッドで印刷する。

                m_Presentation.PrintOut(1, -1, null, 1, MsoTriState.msoFalse);

                #region バックグラウンドプリント解除

                // After PrintOut (From 1, To -1, no output file, one copy, Collate msoFalse)
                // returns, background printing is switched back on only if this call turned it
                // off.
                if (m_PrintBackground)
                {
                    l_PrintOptions.PrintInBackground = MsoTriState.msoTrue;
                }
                #endregion

                // Restoring happens only when a printer was passed and the presentation was
                // reused. Example: with "A" active, a call with "B" prints to B, then "A" is set
                // back. If the captured name was empty it cannot be restored, and this is only
                // logged.
                if (!string.IsNullOrEmpty(i_printerName) && !m_ClosePresent)
                {
                    //プレゼンが新規作成している場合以外は印刷プリンタの設定を戻す
                    if (!string.IsNullOrEmpty(l_printerName))
                    {
                        l_PrintOptions.ActivePrinter = l_printerName;
                    }
                    else
                    {
                        CDtDefines.Logger.LogError(@"ActivePrinter can't irreversible bacause ActivePrinterName is empty");
                    }
                }
            }
            catch (CDtArgumentException ex)
            {
                // Typed errors are rethrown unchanged. Any other failure, including COM errors
                // from setting ActivePrinter or from printing, becomes CDtPrintException.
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
                throw new CDtPrintException("Print Error", ex); // Exception:印刷エラー
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ファイル閉じる
        /// </summary>
        public void CloseFile()
        {
            // Throws when no presentation is held. This includes a second call after a successful
            // close, since the reference is cleared here.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                if (m_Presentation == null) { throw new CDtDocumentNullException("Document is Null"); } // Exception:Documentが取得できない

                // Only a presentation that Open opened itself, with no unreadable entry seen
                // during the search, is closed. Otherwise the method does nothing and keeps
                // m_Presentation, which Dispose later releases without closing.
                if (m_ClosePresent && !m_IsAlreadyOpened)
                {
                    if (m_Presentation.Saved == MsoTriState.msoFalse)// 「印刷」を押下する場合、保存不要。印刷後にも編集データを保存しない
                    {
                        m_Presentation.Saved = MsoTriState.msoTrue; // 修正内容が保存不可なら、修正内容を破棄して終了
                    }
                    m_Presentation.Close();
                    try
                    {
                        // The reference is released after Close and nulled in finally even if the
                        // release throws, so Dispose will not release it a second time.
                        Marshal.ReleaseComObject(m_Presentation);
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        m_Presentation = null;
                    }
                    // The flags are reset so a following Open starts from a clean state.
                    m_PrintBackground = false;
                    m_IsAlreadyOpened = false;
                    m_ClosePresent = false;
                }
            }
            catch (CDtDocumentNullException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // A failure in Close or in reading Saved is wrapped as CDtCloseException. In that
                // case m_Presentation stays set for Dispose.
                throw new CDtCloseException("Close Error", ex); // Exception:クローズエラー
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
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
            // Errors are logged and swallowed, so Dispose never throws to its caller.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // The guard makes a second Dispose a no-op.
                if (!m_disposed)
                {
                    // With disposing false only the flag is set; COM objects are touched only on
                    // an explicit Dispose.
                    if (disposing)
                    {
                        // プロパティをDispose

                        // PowerPointとドキュメントの始末
                        if (m_Presentation != null)
                        {
                            try
                            {
                                // Same ownership rule as CloseFile: a reused presentation stays
                                // open in PowerPoint, and only this object's reference is released
                                // below.
                                if (m_ClosePresent && !m_IsAlreadyOpened)
                                {
                                    m_Presentation.Close();
                                }
                            }
                            catch (Exception ex)
                            {
                                CDtDefines.Logger.LogErrorException(ex);
                            }
                        }

                        releaseComObjects();
                    }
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

        /// <summary>
        /// プロパティReleaseCcomObject
        /// </summary>
        private void releaseComObjects()
        {
            //Presentationオブジェクトを解放する
            if (m_Presentation != null)
            {
                // Releases in child-to-parent order: presentation, then the collection, then the
                // application. Each field is nulled in finally even if its release throws, so a
                // repeated call skips it.
                try
                {
                    Marshal.ReleaseComObject(m_Presentation);
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                finally
                {
                    m_Presentation = null;
                }
            }

            #region Presentationsオブジェクトを解放する
            if (m_Presentations != null)
            {
                try
                {
                    Marshal.ReleaseComObject(m_Presentations);
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                finally
                {
                    m_Presentations = null;
                }
            }

            // Collect, wait for finalizers, then collect again. This lets the finalizers of
            // runtime callable wrappers that were never released explicitly, such as the
            // PrintOptions obtained in PrintOut, run before the application reference is dropped.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            #endregion

            #region PowerPointを終了する

            if (m_PowerPointApp != null)
            {
                try
                {
                    // Only the reference is released here; Quit is not called on PowerPoint.
                    Marshal.ReleaseComObject(m_PowerPointApp);
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                finally
                {
                    m_PowerPointApp = null;
                }
            }

            // The second collection round runs finalizers for anything still held, now that the
            // application wrapper has been released too.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            #endregion
        }
        #endregion
    }
}
