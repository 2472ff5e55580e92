/*
 * Event data that carries one int, the current page index within the selected pages. The
 * parameterless constructor chains to the int constructor with -1, so every instance passes
 * through the same logged assignment. The finally block writes the end log even if the assignment
 * or start log throws.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Selection
{
    using System;
    using System.Text;

    /// <summary>
    /// ドキュメントツリーの選択変更終了イベントクラス
    /// </summary>
    internal class CDtSelectionChangeCompletedEventArgs : EventArgs
    {
        // ログクラス名
        private const string LOG_CLASS_NAME = "CDtSelectionChangeCompletedEventArgs";

        // プロパティ -----------------------------------------------------------------------------

        /// <summary>
        /// 現在ページインデックス（選択しているページ中のインデックス）
        /// </summary>
        internal int CurrentPageIndexWithinSelectedPage { get; set; }

        // コンストラクタ -------------------------------------------------------------------------

        /// <summary>
        /// <see cref="CDtSelectionChangeCompletedEventArgs"/> クラスのインスタンスを初期化します。
        /// </summary>
        public CDtSelectionChangeCompletedEventArgs()
            : this(-1)
        {
        }

        /// <summary>
        /// <see cref="CDtSelectionChangeCompletedEventArgs"/> クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="i_currentPageIndexWithinSelectedPage">現在ページインデックス（選択しているページ中のインデックス）</param>
        public CDtSelectionChangeCompletedEventArgs(int i_currentPageIndexWithinSelectedPage)
        {
            try
            {
                // The start log records the incoming index, so a -1 in the log shows the
                // parameterless constructor was used.
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + "CDtSelectionChangeCompletedEventArgs", "Argument1 = {0}", i_currentPageIndexWithinSelectedPage);

                this.CurrentPageIndexWithinSelectedPage = i_currentPageIndexWithinSelectedPage;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + "CDtSelectionChangeCompletedEventArgs", null);
            }
        }

        // メソッド -------------------------------------------------------------------------------

        public override string ToString()
        {
            StringBuilder d__ = new StringBuilder();

            // EventArgs does not override ToString, so base.ToString() gives the full type name.
            d__.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            // Both format calls use the current culture, so the number's text form follows the
            // user's locale.
            d__.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", CurrentPageIndexWithinSelectedPage: {0}", CurrentPageIndexWithinSelectedPage);

            return d__.ToString();
        }
    }
}
