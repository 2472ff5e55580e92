/*
 * Base argument object for sub-steps of Bates number printing, extended by the color and folder
 * argument classes. It holds a cancel flag, a parent window for any dialog, and untyped Argument
 * and Result slots that callers must cast themselves. All four are plain settable properties with
 * no checks. ToString reports IsCancel, writes the fixed text "Owner" in place of the window, and
 * leaves Argument and Result out.
 */
using System.Globalization;
using System.Windows;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog {

    /// <summary>
    /// Bates番号印刷処理のサブ処理実行のための引数クラス
    /// </summary>
    public class CDtBatesNumberSubprocessingArgs {

        /// <summary>
        /// キャンセル時処理中断のための値
        /// </summary>
        public bool IsCancel {
            get;
            set;
        }

        /// <summary>
        /// ダイアログ表示する際の親ウィンドウ
        /// </summary>
        public Window Owner {
            get;
            set;
        }

        /// <summary>
        /// サブ処理に渡す引数
        /// </summary>
        public object Argument {
            get;
            set;
        }

        /// <summary>
        /// サブ処理の結果
        /// </summary>
        public object Result {
            get;
            set;
        }

        #region "コンストラクタ"

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtBatesNumberSubprocessingArgs() {
        }

        #endregion
        #region "publicメソッド"

        /// <summary>
        /// クラスの表示文字列を返す
        /// </summary>
        /// <returns>クラスの表示文字列</returns>
        public override string ToString() {
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                    "Owner", "Owner",
                    "IsCancel", IsCancel
                );
        }

        #endregion
    }
}
