#if DEBUG
#define WITH_LOG
#endif // DEBUG
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer
{
    /// <summary>PreviewPanelのスクロールビュアークラス</summary>
    /// <remarks>PreviewPanelならびに、そのコンテンツであるPreviewPageの共通スクロールビュアー</remarks>
    internal class CDtPreviewScrollViewer : ScrollViewer
    {
        #region Public Properties

        /// <summary>水平キースクロールバー</summary>
        public ScrollBar ImageViewerHorizontalScrollBar
        {
            get
            {
                if (this.m_imageViewerHorizontalScrollBar == null)
                {
                    this.m_imageViewerHorizontalScrollBar = Browser.View.CDtViewGetUtility.GetScrollBar(this, "PART_HorizontalScrollBar");
                }
                return this.m_imageViewerHorizontalScrollBar;
            }
            set { this.m_imageViewerHorizontalScrollBar = value; }
        }

        /// <summary>垂直キースクロールバー</summary>
        public ScrollBar ImageViewerVerticalScrollBar
        {
            get
            {
                if (this.m_imageViewerVerticalScrollBar == null)
                {
                    this.m_imageViewerVerticalScrollBar = Browser.View.CDtViewGetUtility.GetScrollBar(this, "PART_VerticalScrollBar");
                }
                return this.m_imageViewerVerticalScrollBar;
            }
            set { this.m_imageViewerVerticalScrollBar = value; }
        }
        #endregion // Public Properties

        #region Private field(keyboard cursor scroll)
        /// <summary>水平キースクロールバー</summary>
        private ScrollBar m_imageViewerHorizontalScrollBar;
        /// <summary>垂直キースクロールバー</summary>
        private ScrollBar m_imageViewerVerticalScrollBar;
        #endregion // Private field(keyboard cursor scroll)

        #region Public Method

        /// <summary>ScrollViewer情報を文字列で返却する</summary>
        /// <returns>formated string site.</returns>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        /// <summary>親クラスのKeyDownの操作のイベントを、ルートイベントに直接に渡す。</summary>
        /// <param name="e">The RoutedEventArgs.</param>
        public void KeyDownEventRoute(KeyEventArgs e)
        {
#if WITH_LOG
            CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
#endif // WITH_LOG
            try
            {
                /////////////////
                // Process
                /////////////////
                this.OnKeyDown(e);
            }
            finally
            {
#if WITH_LOG
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
#endif // WITH_LOG
            }
        }
        #endregion // Public Method
    }
}
