using System;
using System.Windows;

namespace Selnevel.elroVo.CommonUI.Controls
{
    /// <summary>
    /// 入力テキストを数値に変換できなかったときの TextParseError ルーティングイベントのデータ。
    /// ハンドラが Handled を true にすると、発生元は独自のエラー処理を省きます。
    /// </summary>
    public class CDtTextParseErrorEventArgs : RoutedEventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// Initializes a new instance of the CDtTextParseErrorEventArgs class.
        /// </summary>
        /// <param name="i_exception">変換で発生した例外</param>
        /// <param name="i_text">変換しようとしたテキスト</param>
        public CDtTextParseErrorEventArgs(Exception i_exception, string i_text)
        {
            this.Exception = i_exception;
            this.Text = i_text;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 変換で発生した例外
        /// </summary>
        public Exception Exception { get; private set; }

        /// <summary>
        /// 変換しようとしたテキスト
        /// </summary>
        public string Text { get; private set; }
        #endregion
    }
}
