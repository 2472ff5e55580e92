/*
 * Prints a source document through its associated application to the writer printer, and maps the
 * outcome to a conversion result. ConvertPDF picks one of three ways to launch. Print-to-command
 * documents run an executable read from the registry with a -pt argument string. Other documents
 * use the printto shell verb with the writer name, or the plain print verb after making the writer
 * the default printer. After registering the writer environment it launches with ShellExecuteEx
 * and waits for the writer to finish. It then gives the launched process 60 seconds to exit, after
 * which closeExecutedProcess posts WM_CLOSE to its unowned top-level window. The returned value is
 * derived from the ErrorCode property left after the wait.
 */
using System;
using Selnevel.iW.Common.Library.Operation;
using Selnevel.elroVo.Common.OfficeInterop;
using Selnevel.elroVo.Common.Utility;
using Microsoft.Win32;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Selnevel.elroVo.Writer.FileConvert
{
    /// <summary>
    /// アプリケーションを印刷して変換を行うクラス。
    /// </summary>
    internal class CDtApplicationConverter : CDtConverter
    {
        #region 変数

        /// <summary>
        /// Chosen print method, None from the parameterless constructor; ConvertPDF checks only for
        /// DtPrintMethod.Print, which skips the printto probe.
        /// </summary>
        private DtPrintMethod m_printMethod;

        #endregion 変数

        #region コンストラクタ

        /// <summary>
        /// クラスのコンストラクタです
        /// </summary>
        internal CDtApplicationConverter() : base()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                m_printMethod = DtPrintMethod.None;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// クラスのコンストラクタです
        /// </summary>
        /// <param name="i_printMethod">印刷方法</param>
        internal CDtApplicationConverter(DtPrintMethod i_printMethod):base()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name
                    , "Argument1 = {0}", i_printMethod);
                m_printMethod = i_printMethod;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion コンストラクタ

        #region パブリックメソッド

        /// <summary>
        /// PDF ファイルの変換を行う。
        /// </summary>
        /// <returns>処理結果</returns>
        internal override DtFileConvertResult ConvertPDF()
        {
            // Starts as Failure so paths that never reach the ErrorCode switch, such as a failed
            // registry write or a failed launch, report Failure.
            DtFileConvertResult result = DtFileConvertResult.Failure;
            // Declared outside the try so the outer finally can restore the default printer even
            // when launching or waiting throws.
            CIwDefaultPrinter defaultPrinter = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Disposeされていないかの確認
                verifyAccessBeforeDispose();

                string sourceFilePath;
                sourceFilePath = SourceFilePath;
                string writerName = WriterName;
                string printExe = "";
                string fileName = "";
                // SW_HIDE when IsHideApplication is set, otherwise SW_SHOWNORMAL; used as the show
                // state of the launched application's window.
                int nShow = IsHideApplication ? NativeMethods.SW_HIDE : NativeMethods.SW_SHOWNORMAL;
                // Set only in the plain print branch; tells the later step to switch the default
                // printer to the writer before launching.
                bool isChangePrinter = false;
                NativeMethods.SHELLEXECUTEINFO sei = new NativeMethods.SHELLEXECUTEINFO();

                // 拡張可能な印刷コマンドかどうかの判定
                if (CDtDocumentTypes.IsPrintToCommandFile(sourceFilePath))
                {
                    // For print-to-command documents the executable comes from the registry; an
                    // empty or null result means no application was found.
                    printExe = GetPrintExecutableFromRegistry(sourceFilePath);
                    if (!string.IsNullOrEmpty(printExe))
                    {
                        // Builds the parameters as -pt, the quoted writer name, then the quoted
                        // source path, e.g. -pt "W" "C:\a.sxw" for writer W.
                        fileName = "-pt \"" + writerName + "\" \"" + sourceFilePath + "\"";
                        sei.cbSize = Marshal.SizeOf(sei);
                        // SEE_MASK_NOCLOSEPROCESS makes ShellExecuteEx return the process handle
                        // in hProcess, which the timeout wait and window closing need and the
                        // inner finally closes.
                        sei.fMask = NativeMethods.SEE_MASK_NOCLOSEPROCESS;
                        sei.hwnd = GetWatcherWindow();
                        // A null verb runs the executable's default action, so the -pt parameters
                        // are what make it print.
                        sei.lpVerb = null;
                        sei.lpFile = printExe;
                        sei.lpParameters = fileName;
                        sei.nShow = nShow;
                    }
                    else
                    {
                        this.ErrorCode = DtFileConvertErrorResult.ApplicationNotFound;
                        CDtCommon.LogDtFcnvConvertError(this.ErrorCode, "PushDFindPrintExecutableFromRegefalutPrinter");
                    }
                }
                else
                {
                    bool isAvailableVerb = false;
                    
                    // With Print the printto probe is skipped, so the document always goes through
                    // the default-printer switch below.
                    if (m_printMethod == DtPrintMethod.Print)
                    {
                        // 印刷方法がPrintの場合はprinttoを使用しない
                        isAvailableVerb = false;
                    }
                    else
                    {
                        // printtoが利用可能か判定する
                        isAvailableVerb = CDtCommon.IsAvailableVerb(sourceFilePath, CDtCommon.VERB_PRINTTO);
                    }
             
                    // printto takes the printer name as its parameter, so the writer is targeted
                    // without changing the default printer.
                    if (isAvailableVerb)
                    {
                        fileName = "\"" + writerName + "\"";
                        sei.cbSize = Marshal.SizeOf(sei);
                        sei.fMask = NativeMethods.SEE_MASK_NOCLOSEPROCESS;
                        sei.hwnd = GetWatcherWindow();
                        sei.lpVerb = CDtCommon.VERB_PRINTTO;
                        sei.lpFile = sourceFilePath;
                        sei.lpParameters = fileName;
                        sei.nShow = nShow;
                    }
                    else
                    {
                        // 既定のプリンタを変更して印刷する
                        sei.cbSize = Marshal.SizeOf(sei);
                        sei.fMask = NativeMethods.SEE_MASK_NOCLOSEPROCESS;
                        sei.hwnd = GetWatcherWindow();
                        sei.lpVerb = CDtCommon.VERB_PRINT;
                        sei.lpFile = sourceFilePath;
                        sei.nShow = nShow;
                        // The print verb has no printer argument, so the writer has to be made the
                        // default printer before launch.
                        isChangePrinter = true;
                    }
                }

                // The writer environment is registered before anything is launched; if this fails
                // nothing is launched and ErrorCode becomes AccessDeniedRegistry.
                bool retResult = RegistWriterEnvironment();

                if (retResult)
                {
                    // 印刷しているアプリケーションがユーザのPC上の既定のプリンタを予期しない値として扱われてしまいます対策
                    defaultPrinter = new CIwDefaultPrinter(1);
                    // CIwDefaultPrinter is created on every launch, but the default printer is
                    // changed only for the print verb; disposing the object is what restores it.
                    if (isChangePrinter)
                    {
                        defaultPrinter.SetDefaultPrinter(writerName);
                    }
                    
                    try
                    {
                        if (NativeMethods.ShellExecuteEx(ref sei))
                        {
                            // Blocks until the writer is reported finished; this result is
                            // provisional because the ErrorCode switch below overwrites it.
                            result = WaitWriterFinished();

                            // 既定のプリンタを元に戻す
                            if (defaultPrinter != null)
                            {
                                // Restored as soon as the writer finishes rather than after the
                                // 60-second wait, and nulled so the outer finally does not dispose
                                // it twice.
                                defaultPrinter.Dispose();
                                defaultPrinter = null;
                            }

                            // Gives the launched application up to 60000 ms (60 s) to exit by
                            // itself; only on WAIT_TIMEOUT are its windows asked to close.
                            if (NativeMethods.WaitForSingleObject(sei.hProcess, 60000) == CDtCommon.WAIT_TIMEOUT)
                            {
                                uint targetProcessId = NativeMethods.GetProcessId(sei.hProcess);
                                // A zero id is only logged; window enumeration still runs with
                                // that value.
                                if (targetProcessId == 0)
                                {
                                    CDtDefines.LOGGER.LogError("GetProcessId Error");
                                }

                                GCHandle gch = new GCHandle();
                                try
                                {
                                    // The process id is boxed into a GCHandle so it can pass
                                    // through EnumWindows' IntPtr parameter to the static
                                    // callback, which reads it back with GCHandle.FromIntPtr.
                                    gch = GCHandle.Alloc(targetProcessId);
                                    // EnumWindows calls closeExecutedProcess for each top-level
                                    // window before returning, so the handle can be freed right
                                    // afterwards.
                                    NativeMethods.EnumWindows(new NativeMethods.EnumWindowsProc(closeExecutedProcess), GCHandle.ToIntPtr(gch));
                                }
                                finally
                                {
                                    // If Alloc threw, the default GCHandle is unallocated, and
                                    // IsAllocated keeps Free from being called on it.
                                    if (gch.IsAllocated)
                                    {
                                        gch.Free();
                                    }
                                }
                            }

                            // Cancel and Retry pass through, and Retry makes the base class's
                            // print loop call ConvertPDF again; None becomes Success, and any
                            // other code is logged and becomes Failure.
                            switch (ErrorCode)
                            {
                                case DtFileConvertErrorResult.Cancel:
                                    result = DtFileConvertResult.Cancel;
                                    break;

                                case DtFileConvertErrorResult.Retry:
                                    result = DtFileConvertResult.Retry;
                                    break;

                                case DtFileConvertErrorResult.None:
                                    result = DtFileConvertResult.Success;
                                    break;

                                default:
                                    result = DtFileConvertResult.Failure;
                                    CDtCommon.LogDtFcnvConvertError(ErrorCode, "ShellExecuteEx");
                                    break;
                            }
                        }
                        else
                        {
                            // A false return from ShellExecuteEx is reported as
                            // ApplicationNotFound whatever the underlying cause.
                            this.ErrorCode = DtFileConvertErrorResult.ApplicationNotFound;
                            CDtCommon.LogDtFcnvConvertError(this.ErrorCode, "");
                        }
                    }
                    finally
                    {
                        // hProcess is non-zero only when the launch produced a process handle;
                        // closing it in this finally covers both normal and throwing paths.
                        if (sei.hProcess != IntPtr.Zero)
                        {
                            NativeMethods.CloseHandle(sei.hProcess);
                        }
                    }
                }
                else
                {
                    this.ErrorCode = DtFileConvertErrorResult.AccessDeniedRegistry;
                    CDtCommon.LogDtFcnvConvertError(this.ErrorCode, "");
                }
            }
            finally
            {
                // Restores the default printer when an exception escapes before the Dispose that
                // follows the wait.
                if (defaultPrinter != null)
                {
                    defaultPrinter.Dispose();
                    defaultPrinter = null;
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name
                    , "Return = {0}", result);
            }
            return result;
        }

        #endregion パブリックメソッド

        #region プライベートメソッド

        /// <summary>
        /// EnumWindows callback: for an unowned top-level window whose process id matches the id in
        /// the GCHandle, it posts WM_CLOSE and returns false to stop enumeration. Every other
        /// window returns true so enumeration continues, so at most one window is closed per
        /// EnumWindows call.
        /// </summary>
        private static bool closeExecutedProcess(IntPtr i_hWnd, IntPtr i_param)
        {
            bool result = true;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                    , "Argument1 = {0} : Argument2 = {1}", i_hWnd, i_param);

                // Windows that have an owner are skipped; only unowned top-level windows are
                // candidates for closing.
                IntPtr hWndOwner = NativeMethods.GetWindow(i_hWnd, NativeMethods.GetWindow_Cmd.GW_OWNER);
                IntPtr IntPtrZero = IntPtr.Zero;
                if (IntPtrZero.Equals(hWndOwner))
                {
                    // 親ウィンドウなしの場合
                    uint id = 0;
                    // GetWindowThreadProcessId returns zero on failure, and such a window is
                    // skipped.
                    if (NativeMethods.GetWindowThreadProcessId(i_hWnd, out id) != 0)
                    {
                        GCHandle gch = GCHandle.FromIntPtr(i_param);
                        uint targetProcessId = (uint)gch.Target;

                        if (id == targetProcessId)
                        {
                            // PostMessage queues WM_CLOSE without waiting for the application to
                            // handle it.
                            NativeMethods.PostMessage(new HandleRef(i_hWnd, i_hWnd), CDtCommon.WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                            result = false;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                                                        , "Return = {0}", result);
            }
            return result;
        }

        #endregion プライベートメソッド
    }
}
