/*
 * Pumps the calling thread's dispatcher queue so that pending work can run while that thread sits
 * in a wait loop; DoEvents(n) repeats one pump n times, sleeping 5 ms after each.
 */
using System.Windows;
using System.Windows.Threading;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel {
    /// <summary>
    /// Dispatcher utility
    /// </summary>
    public static class DispatcherUtil {
        /// <summary>
        /// do events
        /// </summary>
        /// <param name="i_count">loop count</param>
        public static void DoEvents(int i_count) {
            for (int i = 0; i < i_count; i++) {
                DoEvents();
                System.Threading.Thread.Sleep(5);
            }
        }
        /// <summary>
        /// PreventFreezeUI
        /// </summary>
        public static void DoEvents() {
            DispatcherFrame frame = new DispatcherFrame();
            // ExitFrame is queued at Background priority, so it runs only after higher-priority
            // items already in the queue; it then ends the nested frame and lets PushFrame return.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrame), frame);
            try {
                Dispatcher.PushFrame(frame);
            } catch (System.InvalidOperationException) { //Dispatcher処理中
                // A failed PushFrame is swallowed and replaced by a 100 ms sleep, so the caller's
                // wait loop keeps going instead of throwing.
                System.Threading.Thread.Sleep(100);
            } catch (System.Exception) {
                System.Threading.Thread.Sleep(100);
            }
        }
        /// <summary>
        /// Exit frame
        /// </summary>
        /// <param name="frame">frame</param>
        /// <returns>null</returns>
        static object ExitFrame(object frame) {
            ((DispatcherFrame)frame).Continue = false;
            return null;
        }
    }
}
