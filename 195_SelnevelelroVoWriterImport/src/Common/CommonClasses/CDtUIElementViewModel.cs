/*
 * A base view model that adds two things to CDtViewModelBase: a property-change notification that
 * may be raised from any thread, and Enter/Leave hooks for transition animations.
 * OnPropertyChangedForThreadSafe moves itself onto the WPF application's dispatcher when it is
 * called off the UI thread, then raises OnPropertyChanged there. Enter and Leave wrap the virtual
 * OnEnter and OnLeave with start and end log entries. Derived classes override the On methods,
 * which do nothing by default.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Selnevel.elroVo.Writer.Import.Common.Utilities;

namespace Selnevel.elroVo.Writer.Import.Common.CommonClasses
{
    /// <summary>
    /// UI要素用のベースViewModelクラス
    /// </summary>
    public class CDtUIElementViewModel : CDtViewModelBase
    {
        #region Method

        /// <summary>
        /// プロパティ変更通知
        /// </summary>
        /// <param name="propertyName">変更プロパティ名 </param>
        protected void OnPropertyChangedForThreadSafe(string propertyName)
        {
            //スレッドをチェックし対象のスレッドでない場合は
            //対象のスレッドにもう一度呼ばれるように設定する
            try
            {
                //Note:!Application.Current.Dispatcher.CheckAccess()だと条件式が成立した際にAPPが異常終了したため
                //回避用にnullチェックが必要
                if (Application.Current != null)
                {
                    // CheckAccess is false on any thread other than the dispatcher's own, which is
                    // the only case that needs marshalling.
                    if (!Application.Current.Dispatcher.CheckAccess())
                    {
                        // Invoke is synchronous, so the caller waits while this same method runs
                        // again on the UI thread. There CheckAccess is true, so the re-entry stops
                        // after one hop.
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                            new Action<string>(OnPropertyChangedForThreadSafe),
                            propertyName);

                        // Returning here keeps the notification from being raised a second time on
                        // the calling thread.
                        return;
                    }
                }
                // Reached on the UI thread, or when no Application exists; in that case the
                // notification is raised on the caller's own thread.
                OnPropertyChanged(propertyName);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 遷移アニメーション開始時に呼ばれる遷移ハンドラ
        /// </summary>
        public void Enter()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // The end log entry is written even if the override throws, and the exception
                // still reaches the caller.
                this.OnEnter();
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 遷移アニメーション開始時に呼ばれる動作を実装するメソッド
        /// </summary>
        protected virtual void OnEnter()
        {
        }

        /// <summary>
        /// 遷移アニメーション開始時に呼ばれる遷移ハンドラ
        /// </summary>
        public void Leave()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Same pattern as Enter: logging brackets the virtual hook, and the finally runs
                // on failure.
                this.OnLeave();
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 遷移アニメーション開始時に呼ばれる動作を実装するメソッド
        /// </summary>
        protected virtual void OnLeave()
        {
        }
        #endregion
    }
}
