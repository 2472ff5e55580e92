/*
 * Pairs the selected value with the element it came from. Both are set once in the constructor,
 * and ToString formats them for logging.
 */
using System.Globalization;
using System.Text;
using System.Windows;

namespace Selnevel.elroVo.Editor.Binder.Editor.Behavior
{
    /// <summary>
    /// 印刷設定の選択変更コマンドに渡すパラメータ
    /// (CDtControlActivityConverter が選択値と操作元のリボン部品をまとめ、
    ///  CDtPrintSettingsControlDataUtility と CDtPageSettingsElement が取り出す)
    /// </summary>
    internal class CDtPrintSettingsSelectionChangedParameter
    {
        #region プロパティ

        /// <summary>
        /// コマンドに渡された選択値
        /// </summary>
        internal object CommandParameter { get; private set; }

        /// <summary>
        /// 操作元の部品 (リボンメニュー項目以外から作られた場合は null)
        /// </summary>
        internal FrameworkElement AssociatedObject { get; private set; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 引数付きコンストラクタ
        /// </summary>
        /// <param name="i_commandParameter">選択値</param>
        /// <param name="i_associatedObject">操作元の部品</param>
        internal CDtPrintSettingsSelectionChangedParameter(object i_commandParameter, FrameworkElement i_associatedObject)
        {
            // Private setters make both values fixed once the object is built. Either may be null.
            this.CommandParameter = i_commandParameter;
            this.AssociatedObject = i_associatedObject;
        }

        #endregion

        #region メソッド

        /// <summary>
        /// オブジェクトの文字列表現を返す
        /// </summary>
        /// <returns>オブジェクトの文字列表現</returns>
        public override string ToString()
        {
            StringBuilder strBuilder = new StringBuilder();
            // Gives text such as "Base: <full type name> CommandParameter: A4 AssociatedObject: "
            // when the element is null, because null formats as empty.
            strBuilder.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            strBuilder.AppendFormat(CultureInfo.CurrentCulture, " CommandParameter: {0}", this.CommandParameter);
            strBuilder.AppendFormat(CultureInfo.CurrentCulture, " AssociatedObject: {0}", this.AssociatedObject);
            return strBuilder.ToString();
        }

        #endregion
    }
}
