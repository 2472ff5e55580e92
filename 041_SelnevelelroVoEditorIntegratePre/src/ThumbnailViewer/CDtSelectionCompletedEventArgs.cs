#if DEBUG
#define WITH_LOG
#endif // DEBUG
using System;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer
{
    /// <summary>ページ選択完了後のイベント Args</summary>
    public class CDtSelectionCompletedEventArgs : EventArgs
    {
        #region Public Method

        /// <summary>Constructor.</summary>
        /// <remarks>Perform initialization of CDtSelectionCompletedEventArgs.</remarks>
        public CDtSelectionCompletedEventArgs()
        {
        }

        /// <summary>イベント Args 情報を文字列で返却する</summary>
        /// <remarks>イベント Args 情報をフォーマットして文字列で返却する。</remarks>
        /// <returns>イベント Args 情報をフォーマットした文字列</returns>
        public override string ToString()
        {
            return base.ToString();
        }
        #endregion // Public Method
    }
}
