/*
 * Holds the window handle of a web browser process for preview use. The handle starts as
 * IntPtr.Zero until a caller sets it.
 */
using System;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Webブラウザプロセスのプレビュー情報
    /// </summary>
    public class CDtWebBrowserProcessPreviewData
    {
        #region プロパティ
        // ウインドウが持つハンドル
        public IntPtr WebBrowserWindowHandle
        {
            get;
            set;
        }

        #endregion

        #region 初期化処理
        public CDtWebBrowserProcessPreviewData()
        {
            WebBrowserWindowHandle = IntPtr.Zero;
        }
        #endregion
        
    }
}
