/*
 * Watches one registry key for value changes on a dedicated background thread and raises
 * RegChanged with the kind of change. StartAsync creates the stop event and the thread. monitor
 * snapshots the values with readValues, then opens the key (or its nearest existing ancestor,
 * watching that ancestor's subtree) and arms RegNotifyChangeKeyValue. It waits for either the stop
 * event or the change event. After each change it re-reads the values, lets compareValues classify
 * the difference against the previous snapshot, and keeps the new snapshot as the baseline.
 * Dispose sets the stop event and joins the thread unless the caller is the monitor thread itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Threading;
using Selnevel.iW.Common.Library.Log;
using Microsoft.Win32;

namespace Selnevel.elroVo.JobManager.Import
{
    /// <summary>
    /// レジストリキーの値の変更を監視します。
    /// </summary>
    /// <remarks>
    /// 監視スレッドで RegNotifyChangeKeyValue の通知を待ち、通知ごとにキーの値を前回と比べて、
    /// 変更があれば RegChanged を監視スレッドから通知します。キーがまだ無いときは、存在する最も近い親キーを
    /// サブツリーごと監視し、キーが作成されたら Add を通知します。
    /// </remarks>
    internal class CDtRegistryMonitor : IDisposable
    {
        //-----------------------------------------------------------
        // field
        //-----------------------------------------------------------
        /// <summary>
        /// ロガー (取り込み処理と同じ分類)
        /// </summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger("JMI");

        /// <summary>
        /// KEY_QUERY_VALUE | KEY_NOTIFY
        /// </summary>
        private const int KEY_QUERY_VALUE_NOTIFY = 0x0001 | 0x0010;

        /// <summary>
        /// 監視スレッド名
        /// </summary>
        private const string THREAD_NAME = "ImporterRegistryMonitorThread";

        /// <summary>
        /// The root hive; its enum value is also passed to RegOpenKeyEx as the predefined root
        /// handle.
        /// </summary>
        private readonly RegistryHive m_hive;
        private readonly string m_subKey;
        private Thread m_thread = null;
        /// <summary>
        /// Manual reset, so once Dispose sets it, it stays signalled and ends the next wait even if
        /// the thread is busy in a handler.
        /// </summary>
        private ManualResetEvent m_stopEvent = null;
        /// <summary>
        /// Set by Dispose; StartAsync checks it, so a disposed monitor never starts a thread.
        /// </summary>
        private bool m_disposed = false;

        //-----------------------------------------------------------
        // event
        //-----------------------------------------------------------
        /// <summary>
        /// 監視しているキーの値が変わったときに、監視スレッドから通知されます。
        /// </summary>
        public event EventHandler<CDtRegistryChangedArgs> RegChanged;

        //-----------------------------------------------------------
        // constructor
        //-----------------------------------------------------------
        /// <summary>
        /// 監視するキーを指定して初期化します。
        /// </summary>
        /// <param name="i_hive">ルートキー</param>
        /// <param name="i_subKey">ルートキーからのサブキーのパス</param>
        public CDtRegistryMonitor(RegistryHive i_hive, string i_subKey)
        {
            m_hive = i_hive;
            m_subKey = i_subKey;
        }

        //-----------------------------------------------------------
        // executer
        //-----------------------------------------------------------
        /// <summary>
        /// 監視スレッドを起動します。起動済みの場合は何もしません。
        /// </summary>
        public void StartAsync()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "key=[{0}\\{1}]", m_hive, m_subKey);

            // Only the first call starts a thread. m_thread stays set afterwards, so later calls
            // do nothing even if the thread has ended.
            if (!m_disposed && m_thread == null)
            {
                m_stopEvent = new ManualResetEvent(false);
                m_thread = new Thread(monitor);
                m_thread.Name = THREAD_NAME;
                // Runs as a background thread, so a running monitor does not keep the process
                // alive.
                m_thread.IsBackground = true;
                m_thread.Start();
            }

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 監視スレッドの処理です。停止されるか監視に失敗するまで、変更の通知を待ちます。
        /// </summary>
        private void monitor()
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                // The baseline snapshot, taken before the first wait; it is null if the key does
                // not exist yet.
                Dictionary<string, string> before = readValues();
                using (AutoResetEvent changedEvent = new AutoResetEvent(false))
                {
                    // Order matters: WaitAny returns index 0 for the stop event and 1 for a
                    // change.
                    WaitHandle[] waitHandles = new WaitHandle[] { m_stopEvent, changedEvent };
                    while (true)
                    {
                        // キーが無い間は、存在する最も近い親キーをサブツリーごと監視する
                        bool watchSubtree = false;
                        // The search restarts from the full key on every pass, so once the key
                        // appears it is watched directly, without its subtree.
                        string watchKey = m_subKey;
                        IntPtr hKey;
                        int ret = NativeMethods.RegOpenKeyEx(new IntPtr((int)m_hive), watchKey, 0, KEY_QUERY_VALUE_NOTIFY, out hKey);
                        // Example: for Software\A\B where only Software exists, the loop tries
                        // Software\A and then Software, and watches Software with its subtree. If
                        // the path runs out, the last attempt opens with a null subkey.
                        while (ret != 0 && !string.IsNullOrEmpty(watchKey))
                        {
                            watchSubtree = true;
                            int separator = watchKey.LastIndexOf('\\');
                            watchKey = (separator < 0) ? null : watchKey.Substring(0, separator);
                            ret = NativeMethods.RegOpenKeyEx(new IntPtr((int)m_hive), watchKey, 0, KEY_QUERY_VALUE_NOTIFY, out hKey);
                        }
                        if (ret != 0)
                        {
                            // Failing to open anything ends the thread through the catch below.
                            throw new Win32Exception(ret);
                        }

                        int signaled;
                        try
                        {
                            // Watches subkey name changes and value writes. With the last argument
                            // true the call returns at once and signals changedEvent later; the
                            // registration fires once, so it is renewed on each pass.
                            ret = NativeMethods.RegNotifyChangeKeyValue(hKey, watchSubtree, REG_NOTIFY_CHANGE.NAME | REG_NOTIFY_CHANGE.LAST_SET, changedEvent.SafeWaitHandle.DangerousGetHandle(), true);
                            if (ret != 0)
                            {
                                throw new Win32Exception(ret);
                            }
                            signaled = WaitHandle.WaitAny(waitHandles);
                        }
                        finally
                        {
                            // The handle is closed on every pass, including when registration or
                            // the wait throws, and is reopened at the top of the loop.
                            NativeMethods.RegCloseKey(hKey);
                        }

                        // 停止要求
                        if (signaled == 0)
                        {
                            // Stopping leaves the loop, and the using block then disposes
                            // changedEvent.
                            break;
                        }

                        // 前回の値と比べて変更の種別を判定する
                        Dictionary<string, string> after = readValues();
                        DtRegistryChangedType changedType = compareValues(before, after);
                        // The new snapshot becomes the baseline even when no event is raised.
                        before = after;

                        s_logger.LogComment(2, "registry changed. type=[{0}]", changedType);
                        if (changedType != DtRegistryChangedType.None && RegChanged != null)
                        {
                            // Handlers run on the monitor thread, so the next registration waits
                            // until they return. Changes made meanwhile are not signalled on their
                            // own; they appear in the comparison after a later notification.
                            RegChanged(this, new CDtRegistryChangedArgs(changedType));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including an exception thrown by a handler, is logged and ends
                // monitoring; no event reports it.
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 監視するキーの値を読み込みます。
        /// </summary>
        /// <returns>値の名前と値の文字列。キーが無い場合は null</returns>
        private Dictionary<string, string> readValues()
        {
            // RegistryView.Default follows the process bitness for keys that the system redirects.
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(m_hive, RegistryView.Default))
            using (RegistryKey key = baseKey.OpenSubKey(m_subKey))
            {
                if (key == null)
                {
                    // Null marks a missing key, which compareValues treats differently from a key
                    // that has no values.
                    return null;
                }

                // Value names are compared ignoring case, matching how the registry looks up
                // names.
                Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (string name in key.GetValueNames())
                {
                    // Expandable strings are kept unexpanded, so only the stored text is compared.
                    object value = key.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
                    byte[] bytes = value as byte[];
                    string[] strings = value as string[];
                    if (bytes != null)
                    {
                        // Binary data becomes hyphenated hex text; for example, the bytes 01 0A
                        // become "01-0A".
                        values[name] = BitConverter.ToString(bytes);
                    }
                    else if (strings != null)
                    {
                        // Multi-string entries are joined with NUL, so element boundaries survive
                        // the comparison.
                        values[name] = string.Join("\0", strings);
                    }
                    else
                    {
                        // Numbers and strings are formatted with the invariant culture, so the
                        // text does not vary with the thread culture.
                        values[name] = Convert.ToString(value, CultureInfo.InvariantCulture);
                    }
                }
                return values;
            }
        }

        /// <summary>
        /// 変更前と変更後の値から変更の種別を判定します。
        /// </summary>
        /// <param name="i_before">変更前の値 (キーが無い場合は null)</param>
        /// <param name="i_after">変更後の値 (キーが無い場合は null)</param>
        /// <returns>キーか値が増えた場合は Add、減った場合は Remove、値が変わった場合は Modified、変わらない場合は None</returns>
        private static DtRegistryChangedType compareValues(Dictionary<string, string> i_before, Dictionary<string, string> i_after)
        {
            // Key creation is Add and key deletion is Remove, whatever values the key holds.
            if (i_before == null)
            {
                return (i_after == null) ? DtRegistryChangedType.None : DtRegistryChangedType.Add;
            }
            if (i_after == null)
            {
                return DtRegistryChangedType.Remove;
            }

            bool isModified = false;
            foreach (KeyValuePair<string, string> pair in i_after)
            {
                string beforeValue;
                if (!i_before.TryGetValue(pair.Key, out beforeValue))
                {
                    // A new name takes priority: before {A=1} and after {A=2, B=x} returns Add,
                    // not Modified.
                    return DtRegistryChangedType.Add;
                }
                if (!string.Equals(beforeValue, pair.Value, StringComparison.Ordinal))
                {
                    isModified = true;
                }
            }
            foreach (string name in i_before.Keys)
            {
                if (!i_after.ContainsKey(name))
                {
                    // This is reached only if no name was added. Before {A=1, B=x} and after {A=1}
                    // returns Remove, while a rename returns Add.
                    return DtRegistryChangedType.Remove;
                }
            }
            return isModified ? DtRegistryChangedType.Modified : DtRegistryChangedType.None;
        }

        //-----------------------------------------------------------
        // dispose
        //-----------------------------------------------------------
        /// <summary>
        /// <para>監視を停止し、このクラスにより保持されているリソースを解放します。</para>
        /// </summary>
        /// <remarks>リソースの解放は既に行われている場合は、この処理を行いません。</remarks>
        protected virtual void Dispose(bool disposing)
        {
            // Calls after the first do nothing.
            if (!m_disposed)
            {
                m_disposed = true;

                if (disposing && m_thread != null)
                {
                    // The event stays set, so the thread leaves at its next wait even if it is
                    // running a handler at this moment.
                    m_stopEvent.Set();
                    // RegChanged のハンドラから呼ばれた場合は、自スレッドを待たない
                    if (m_thread != Thread.CurrentThread)
                    {
                        // Joining waits until the current comparison and its handlers have
                        // finished.
                        m_thread.Join();
                        m_stopEvent.Dispose();
                    }
                    m_thread = null;
                }
            }
        }

        /// <summary>
        /// <para>監視を停止し、このクラスにより保持されているリソースを解放します。</para>
        /// </summary>
        public void Dispose()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            Dispose(true);
            GC.SuppressFinalize(this);

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }
    }
}
