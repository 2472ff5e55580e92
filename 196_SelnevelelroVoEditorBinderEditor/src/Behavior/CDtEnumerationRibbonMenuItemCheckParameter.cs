/*
 * Specializes the generic check parameter for RibbonMenuItem, so command handlers can read and set
 * the menu item's checked state through the base class's abstract accessors. The constructor only
 * logs its arguments after passing them to the base constructor.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Ribbon;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Binder.Editor.Behavior
{
    /// <summary>
    /// 列挙型のチェック情報
    /// </summary>
    internal class CDtEnumerationRibbonMenuItemCheckParameter : CDtEnumerationCheckableControlCheckParameter<RibbonMenuItem>
    {
        #region 定数

        /// <summary>ログ出力用のクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtEnumerationRibbonMenuItemCheckParameter";

        #endregion

        #region メンバ変数
        #endregion

        #region プロパティ
        #endregion

        #region コンストラクタ

        /// <summary>
        /// 引数付きコンストラクタ
        /// </summary>
        /// <param name="i_value">値</param>
        /// <param name="i_commandParameter">コマンドに渡されるパラメータ値</param>
        /// <param name="i_associatedObject">アタッチするオブジェクト</param>
        /// <exception cref="ArgumentNullException">引数のi_associatedObjectがnullの場合にスローされる例外オブジェクト</exception>
        public CDtEnumerationRibbonMenuItemCheckParameter(object i_value, object i_commandParameter, RibbonMenuItem i_associatedObject)
            : base(i_value, i_commandParameter, i_associatedObject)
        {
            try
            {
                // Logging is the only work done here; the end entry is in finally, so it is
                // written even if formatting the start entry fails.
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + ".ctor",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_value, i_commandParameter, i_associatedObject);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".ctor");
            }
        }
        #endregion

        #region メソッド

        /// <summary>
        /// AssociatedObjectからIsCheckedプロパティの値を取得する
        /// </summary>
        /// <returns>IsCheckedプロパティの値</returns>
        internal override bool? GetAssociatedObjectIsChecked()
        {
            // The menu item's bool widens to bool?, so this never returns null; it throws
            // NullReferenceException when AssociatedObject is null, which includes a stored
            // control that is not a RibbonMenuItem.
            return AssociatedObject.IsChecked;
        }

        /// <summary>
        /// AssociatedObjectのIsCheckedプロパティに値を設定する
        /// </summary>
        /// <param name="i_isChecked">IsCheckedプロパティの値</param>
        internal override void SetAssociatedObjectIsChecked(bool? i_isChecked)
        {
            // RibbonMenuItem.IsChecked is a plain bool, so a null (indeterminate) request is
            // ignored and the item keeps its current state; only true and false are applied.
            if (i_isChecked.HasValue == true)
            {
                bool isChecked = i_isChecked.Value;
                AssociatedObject.IsChecked = isChecked;
            }
        }

        /// <summary>
        /// オブジェクトの文字列表現を返す
        /// </summary>
        /// <returns>オブジェクトの文字列表現</returns>
        public override string ToString()
        {
            string ret = string.Empty;

            try
            {
                // Adds nothing of its own, so the result is the generic base text wrapped once
                // more in a Base prefix.
                StringBuilder strBuilder = new StringBuilder();

                //親の情報を出力
                strBuilder.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());

                ret = strBuilder.ToString();
            }
            catch (Exception)
            {
                ret = string.Empty;
                throw;
            }

            return ret;
        }
        #endregion
    }
}
