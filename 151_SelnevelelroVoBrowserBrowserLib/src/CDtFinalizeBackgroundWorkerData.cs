/*
 * Carries the arguments of a background worker run, plus a flag for process-monitor start-up, to
 * the handling that follows DoWork. RunWorkerArgument can be set only through
 * setRunWorkerArgument.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace Selnevel.elroVo.Browser.BrowserLib
{
  /// <summary>
  /// BackgroundWorkerのDoWorkの終了後処理に渡すためのデータ。
  /// </summary>
  public class CDtFinalizeBackgroundWorkerData
  {

        /// <summary>
    /// 引数を格納するプロパティ。
    /// </summary>
    public Collection<object> RunWorkerArgument
    {
      get;
      private set;
    }

    /// <summary>
    /// プロセスモニタからの起動かどうかをチェックするプロパティ。
    /// </summary>
    public bool IsProcessMonitorMode
    {
      get;
      set;
    }

    /// <summary>
    /// 引数を設定する。
    /// </summary>
    /// <param name="i_runWorkerArgument">引数オブジェクト</param>
    public void setRunWorkerArgument(Collection<object> i_runWorkerArgument)
    {
        // The collection reference is stored as given, so later changes by the caller are visible
        // here; null is accepted.
        RunWorkerArgument = i_runWorkerArgument;
    }
  }
}
