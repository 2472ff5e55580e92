/*
 * Static holder for two WPF Dispatchers, one assigned by the browser window and one by the search
 * window, so that preview code can reach the thread that owns each window. Both start null and
 * keep whatever value was last assigned.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;


using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Integrate.Preview
{
    /// <summary>
    /// PDF Preview で使用する各画面のディスパッチャーを保持するクラスです。
    /// </summary>
    public static class CDtEditorPreviewMain
    {
        #region Implementation

        /// <summary>
        /// ブラウザ画面側から挿入できるようにプロパティを定義
        /// </summary>
        public static Dispatcher DispatcherForBrowserWindowPreview
        {
            get
            {
                // Returns null if the browser side has not assigned a dispatcher yet, so callers
                // must check before invoking on it.
                return s_dispatcherForBrowserWindowPreview;
            }
            set
            {
                s_dispatcherForBrowserWindowPreview = value;
            }
        }

        /// <summary>
        /// 検索画面側から挿入できるようにプロパティを定義
        /// </summary>
        public static Dispatcher DispatcherForSearchWindowPreview
        {
            get
            {
                // Returns null if the search side has not assigned a dispatcher yet.
                return s_dispatcherForSearchWindowPreview;
            }
            set
            {
                s_dispatcherForSearchWindowPreview = value;
            }
        }
        #endregion

        #region Members
        /// <summary>
        /// Browser画面のディスパッチャーを格納
        /// </summary>
        private static Dispatcher s_dispatcherForBrowserWindowPreview = null;

        /// <summary>
        /// Search画面のディスパッチャーを格納
        /// </summary>
        private static Dispatcher s_dispatcherForSearchWindowPreview = null;
        #endregion
    }
}
