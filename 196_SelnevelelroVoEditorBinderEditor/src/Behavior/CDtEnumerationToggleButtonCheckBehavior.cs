/*
 * Connects a CheckBox's on/off state to a command through the shared enumeration check behavior
 * base. OnAttached subscribes one handler to both Checked and Unchecked. Each such change converts
 * IsChecked to On or Off, wraps it with CommandParameter and the CheckBox in a
 * CDtEnumerationToggleButtonCheckParameter, and executes the command. The get and set overrides
 * let the base class read and write IsChecked, nullable value included, and OnDetaching removes
 * the subscriptions.
 */
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Binder.Editor.Behavior
{
    using System;
    using System.Globalization;
    using System.Text;
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// CheckBox や ToggleButton で 二択の ON/OFF を 本 Behavior 経由で処理します。
    /// </summary>
    public class CDtEnumerationToggleButtonCheckBehavior : CDtEnumerationCheckableControlCheckBehavior<CheckBox>
    {
        private const string LOG_CLASS_NAME = "CDtEnumerationToggleButtonCheckBehavior";

        #region Overrides

        /// <summary>
        /// インスタンスの情報を文字列に変換して返します。
        /// </summary>
        /// <returns>文字列。</returns>
        public override string ToString()
        {
            string strReturn = string.Empty;
            try
            {
                StringBuilder sb = new StringBuilder();

                // The result is "Base: " followed by the base behavior's ToString, formatted with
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

        /// <summary>
        /// One handler for both events means every switch between checked and unchecked executes
        /// the command exactly once.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            this.AssociatedObject.Checked += this.associatedObject_Checked;
            this.AssociatedObject.Unchecked += this.associatedObject_Checked;
        }


        /// <summary>
        /// This must remove the same two handlers added in OnAttached. Otherwise the CheckBox keeps
        /// this behavior alive and still fires the command after detach.
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();

            this.AssociatedObject.Checked -= this.associatedObject_Checked;
            this.AssociatedObject.Unchecked -= this.associatedObject_Checked;
        }

        /// <summary>
        /// アタッチ対象の IsChecked を取得します。
        /// </summary>
        /// <returns>アタッチ対象の IsChecked の値。</returns>
        protected override bool? GetAssociatedObjectIsChecked()
        {
            // This can return null when the CheckBox is in its indeterminate state.
            return this.AssociatedObject.IsChecked;
        }

        /// <summary>
        /// アタッチ対象の IsChecked を設定します。
        /// </summary>
        /// <param name="i_isChecked">IsChecked に設定すべき値。</param>
        protected override void SetAssociatedObjectIsChecked(bool? i_isChecked)
        {
            // Null is written through and puts the CheckBox into its indeterminate state. That
            // change raises neither Checked nor Unchecked, so no command runs for it. A change to
            // true or false reaches associatedObject_Checked and executes the command.
            this.AssociatedObject.IsChecked = i_isChecked;
        }

        #endregion

        #region event handler
        
        /// <summary>
        /// Checked / Unchecked イベントのハンドラです。
        /// </summary>
        /// <param name="sender">イベント送り主です。</param>
        /// <param name="e">イベント引数です。</param>
        private void associatedObject_Checked(object sender, RoutedEventArgs e)
        {
            const string LOG_FUNC_NAME = LOG_CLASS_NAME + ".associatedObject_Checked";

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_FUNC_NAME, "Argument1 = {0} : Argument2 = {1}", sender, e);

                // The converted On/Off value comes first, then the bound CommandParameter, then
                // the CheckBox itself, so the command gets both the new value and the control it
                // came from.
                CDtEnumerationToggleButtonCheckParameter newParam = new CDtEnumerationToggleButtonCheckParameter
                (
                    //Convert
                    ConvertIsCheckedToSelectedItem(this.AssociatedObject.IsChecked, On, Off),
                    //ToggleButton.CommandParameter
                    CommandParameter,
                    //Attach object
                    this.AssociatedObject
                );

                //「引数がICommandと関係ある入力パラメーター」でコマンドを実行する
                this.ExecuteCommand(newParam);
            }
            finally
            {
                // The end entry is written in finally, so it is logged even when the command
                // throws.
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_FUNC_NAME, null);
            }
        }

        #endregion
    }
}
