/*
 * Carries what a CheckBox-based enumeration check command receives: the converted value, the
 * command parameter and the CheckBox itself, all handed to the base parameter class. The overrides
 * read and write IsChecked on that CheckBox, so anything holding the parameter can inspect or
 * change the check state through it. The constructor adds only logging around the base
 * construction.
 */
using System;
using System.Text;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Selnevel.elroVo.Editor.Binder.Editor.Behavior
{
    /// <summary>
    /// CDtEnumerationToggleButtonCheckBehavior で利用されるパラメータです。
    /// </summary>
    internal class CDtEnumerationToggleButtonCheckParameter : CDtEnumerationCheckableControlCheckParameter<CheckBox>
    {
        private const string LOG_CLASS_NAME = "CDtEnumerationToggleButtonCheckParameter";

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="i_value">値です。</param>
        /// <param name="i_commandParameter">コマンドに入力するパラメータです。</param>
        /// <param name="i_associatedObject">付加対象のCheckBox オブジェクトです。</param>
        public CDtEnumerationToggleButtonCheckParameter(object i_value, object i_commandParameter, CheckBox i_associatedObject)
            : base(i_value, i_commandParameter, i_associatedObject)
        {
            // Logging runs after the base constructor has taken the arguments, and try/finally
            // pairs the start entry with an end entry.
            const string LOG_FUNC_NAME = "CDtEnumerationToggleButtonCheckParameter.ctor";

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_FUNC_NAME, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_value, i_commandParameter, i_associatedObject);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_FUNC_NAME, null, null);
            }
        }

        #region Overrides

        /// <summary>
        /// 付加対象の IsChecked を取得します。
        /// </summary>
        /// <returns>付加対象の IsChecked の値。</returns>
        internal override bool? GetAssociatedObjectIsChecked()
        {
            // This returns null when the CheckBox is indeterminate.
            return this.AssociatedObject.IsChecked;
        }

        /// <summary>
        /// 付加対象の IsChecked を設定します。
        /// </summary>
        /// <param name="i_isChecked">IsChecked に設定すべき値。</param>
        internal override void SetAssociatedObjectIsChecked(bool? i_isChecked)
        {
            // Null is passed through unchanged and makes the CheckBox indeterminate. A change to
            // true or false raises Checked or Unchecked on it, which a
            // CDtEnumerationToggleButtonCheckBehavior attached to the same CheckBox turns into a
            // command execution.
            this.AssociatedObject.IsChecked = i_isChecked;
        }

        /// <summary>
        /// 文字列に変換します。
        /// </summary>
        /// <returns>クラスの文字表現</returns>
        public override string ToString()
        {
            string strReturn = string.Empty;
            try
            {
                StringBuilder sb = new StringBuilder();

                // The result is "Base: " followed by the base parameter's ToString, formatted with
                // the current culture.
                sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());

                strReturn = sb.ToString();
            }
            // catch省略不可
            catch (Exception)
            {
                strReturn = string.Empty;
                throw;
            }
            return strReturn;
        }
        #endregion
    }
}
