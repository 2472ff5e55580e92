/*
 * Opens a file in Word or Excel and reports through the caller's handler when it has been closed.
 * The single public method checks the path, the handler, the file's existence, its read-only
 * attribute and whether another process holds it. It then creates the monitor for the requested
 * type, adds it to s_monitorList and calls its Open. The handler given to the monitor removes it
 * from the list and disposes it before calling the caller's handler. If anything fails before Open
 * returns, the monitor is removed and disposed; CIwException types are rethrown unchanged and
 * other exceptions are wrapped in CDtClosedMonitorException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Common.OfficeInterop
{
    /// <summary>
    /// Office アプリケーション (Word / Excel) でファイルを開き、そのファイルが閉じられたことを通知するクラスです。
    /// </summary>
    public static class CDtOfficeApplicationClosedMonitor
    {
        #region メンバー変数
        /// <summary>
        /// 監視中のモニタ (閉じる通知まで参照を保持し、Office からのイベントを受けられるようにする)
        /// </summary>
        private static readonly List<CDtApplicationMonitor> s_monitorList = new List<CDtApplicationMonitor>();
        #endregion

        #region 閉じる監視
        /// <summary>
        /// Office アプリケーションでファイルを開き、閉じる監視を始めます。
        /// ファイルが閉じられて解放されると (監視に失敗したときは例外付きで) i_closedMonitorEvent が呼ばれます。
        /// </summary>
        /// <param name="i_filePath">開くファイルのパス</param>
        /// <param name="i_type">Officeアプリケーション種別 (Word / Excel)</param>
        /// <param name="i_closedMonitorEvent">閉じる監視イベント</param>
        /// <exception cref="CDtArgumentException">引数が不正、または対象外のアプリケーション種別</exception>
        /// <exception cref="CDtFileNotFoundException">ファイルが存在しない</exception>
        /// <exception cref="CDtReadOnlyException">ファイルが読み取り専用</exception>
        /// <exception cref="CDtAlreadyOpenException">ファイルが既に開かれている</exception>
        /// <exception cref="CDtStartupException">アプリケーションが起動できない</exception>
        /// <exception cref="CDtOpenException">ファイルが開けない</exception>
        /// <exception cref="CDtClosedMonitorException">閉じる監視を始められない</exception>
        public static void OfficeApplicationClosedMonitor(string i_filePath, DtOfficeApplicationType i_type, DtClosedMonitorEventHandler i_closedMonitorEvent)
        {
            // Declared outside the try so both catch blocks can hand it to removeMonitor. It stays
            // null when a check fails before a monitor is created.
            CDtApplicationMonitor monitor = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtOfficeApplicationClosedMonitor).Name + "." + MethodBase.GetCurrentMethod().Name, "i_filePath={0}, i_type={1}", i_filePath, i_type);

                // These checks run inside the try, so their exceptions also pass through the catch
                // blocks below, where removeMonitor sees null and returns.
                if (string.IsNullOrEmpty(i_filePath)) { throw new CDtArgumentException("Argument Null or Empty : i_filePath"); }
                if (i_closedMonitorEvent == null) { throw new CDtArgumentException("Argument Null : i_closedMonitorEvent"); }
                if (!File.Exists(i_filePath)) { throw new CDtFileNotFoundException("File not found"); } // Exception:ファイルが存在しない

                // 編集後に保存できないファイル、他で開かれているファイルは監視しない
                if ((File.GetAttributes(i_filePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    throw new CDtReadOnlyException("File is read only");
                }
                // A file that another process has open is refused, as found by the exclusive open
                // in isFileLocked.
                if (isFileLocked(i_filePath))
                {
                    throw new CDtAlreadyOpenException("File is already open");
                }

                // Any type other than Word or Excel is refused here, before anything is added to
                // the list.
                if (i_type == DtOfficeApplicationType.Word)
                {
                    monitor = new CDtWordApplicationMonitor();
                }
                else if (i_type == DtOfficeApplicationType.Excel)
                {
                    monitor = new CDtExcelApplicationMonitor();
                }
                else
                {
                    throw new CDtArgumentException("Not supported application type : " + i_type);
                }

                CDtApplicationMonitor target = monitor;
                // The wrapper runs when the monitor reports. It drops the monitor from the list
                // and disposes it first, so the caller's handler always runs after this monitor
                // has been released.
                monitor.ClosedMonitorEvent = (filePath, exception) =>
                {
                    // 通知したモニタは保持をやめて解放する
                    lock (s_monitorList)
                    {
                        s_monitorList.Remove(target);
                    }
                    target.Dispose();
                    i_closedMonitorEvent(filePath, exception);
                };
                // The monitor is added before Open, so it is held while the Office application
                // starts and raises events. Every access to s_monitorList is made under a lock on
                // the list itself.
                lock (s_monitorList)
                {
                    s_monitorList.Add(monitor);
                }

                // If Open throws, the monitor is already in the list, which is why both catch
                // blocks call removeMonitor.
                monitor.Open(i_filePath);
            }
            catch (CIwException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                removeMonitor(monitor);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                removeMonitor(monitor);
                throw new CDtClosedMonitorException("Closed Monitor Exception.", ex); // Exception:閉じる監視を開始できない
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtOfficeApplicationClosedMonitor).Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// ファイルが他のプロセスに開かれているかを判定します (排他で開けなければ開かれている)。
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>開かれている場合は true</returns>
        private static bool isFileLocked(string i_filePath)
        {
            try
            {
                // Opening with ReadWrite access and FileShare.None fails with an IOException while
                // any other handle to the file is open. The stream is closed again at once.
                using (new FileStream(i_filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Any IOException counts as locked. Other exception types, such as
                // UnauthorizedAccessException, are not caught here; they reach the general catch
                // of the caller, which wraps them in CDtClosedMonitorException.
                return true;
            }
        }

        /// <summary>
        /// 監視を始められなかったモニタの保持をやめて解放します。
        /// </summary>
        /// <param name="i_monitor">モニタ (未生成なら null)</param>
        private static void removeMonitor(CDtApplicationMonitor i_monitor)
        {
            // A null monitor means the failure came before one was created, so there is nothing to
            // remove or dispose.
            if (i_monitor == null)
            {
                return;
            }
            lock (s_monitorList)
            {
                // List.Remove does nothing when the monitor is not in the list.
                s_monitorList.Remove(i_monitor);
            }
            i_monitor.Dispose();
        }
        #endregion
    }
}
