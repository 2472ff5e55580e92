/*
 * Runs an action on a new STA thread and blocks the caller until it completes. Any exception the
 * action raised is rethrown on the calling thread.
 */
using System;
using System.Threading;

namespace Selnevel.elroVo.Editor.Binder.SettingsImportExport
{
    /// <summary>
    /// SIE モデルにアクセスする為のスレッド処理。
    /// </summary>
    static class CDtSIEModelThread
    {
        /// <summary>
        /// SIE モデルのスレッドにジョブを入れる。
        /// ※この関数は、System.Threading.ThreadStart に対する戻り値を返却することが出来ない。
        /// </summary>
        /// <param name="i_action">SIE インスタンスの所属するスレッドに実行させるジョブ。</param>
        internal static void Run(ThreadStart i_action)
        {
            Exception eex = null;
            // Set in the worker's finally, so the waiting caller is released even when the action
            // throws.
            var aewtResetEvent = new ManualResetEvent(false);
            var th = new Thread(new ThreadStart(() =>
            {
                try
                {
                    i_action();
                }
                catch (Exception e)
                {
                    eex = e;
                }
                finally
                {
                    aewtResetEvent.Set();
                }
            }));
            // Must be set before Start; each call creates a fresh STA thread, and none is reused.
            th.SetApartmentState(ApartmentState.STA);
            th.Start();
            // Because the caller waits here, eex is written before Set and read only after WaitOne
            // returns.
            aewtResetEvent.WaitOne();
            if (eex != null)
            {
                throw eex;
            }
        }
    }
}
