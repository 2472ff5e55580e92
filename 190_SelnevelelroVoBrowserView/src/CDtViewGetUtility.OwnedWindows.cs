using System.Windows;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Finds windows owned by a browser window.
    /// </summary>
    public static partial class CDtViewGetUtility
    {
        #region 公開メソッド
        /// <summary>
        /// オーナーウィンドウが所有するウィンドウのうち、検索ウィンドウ以外で最後に開かれたウィンドウを取得します。
        /// そのウィンドウがさらにウィンドウを所有している場合は、所有されているウィンドウをたどって最も手前のものを返します
        /// (例: メインウィンドウ → 設定ダイアログ → 確認ダイアログ の場合は確認ダイアログ)。
        /// </summary>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <param name="i_depth">たどった階層の深さ (呼び出し元は 0)</param>
        /// <param name="i_exceptWindow">除外するウィンドウ (呼び出し元の検索ウィンドウ)</param>
        /// <returns>該当するウィンドウ。ない場合は null</returns>
        public static Window GetWindowExceptSearchInOwnedWindows(Window i_ownerWindow, int i_depth, Window i_exceptWindow)
        {
            if (i_ownerWindow == null)
            {
                return null;
            }

            Window foundWindow = null;
            // OwnedWindows lists the windows in the order they were given this owner, so the last
            // match is the most recently opened one.
            foreach (Window ownedWindow in i_ownerWindow.OwnedWindows)
            {
                if (ownedWindow == i_exceptWindow)
                {
                    continue;
                }

                IDtBrowserWindow browserWindow = ownedWindow as IDtBrowserWindow;
                if (browserWindow != null && DtBrowserType.Search.Equals(browserWindow.Type))
                {
                    continue;
                }

                Window innerWindow = GetWindowExceptSearchInOwnedWindows(ownedWindow, i_depth + 1, i_exceptWindow);
                foundWindow = innerWindow ?? ownedWindow;
            }

            return foundWindow;
        }
        #endregion
    }
}
