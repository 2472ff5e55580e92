/*
 * Connects a RibbonMenuItem's two-state check to a command through the shared enumeration check
 * behavior base. OnAttached subscribes one handler to both Checked and Unchecked. Each state
 * change converts IsChecked to the On or Off value, packs it with CommandParameter and the menu
 * item, and executes the command. The get and set overrides let the base class read and write the
 * check state, and OnDetaching removes the same subscriptions.
 */
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls.Ribbon;

namespace Selnevel.elroVo.Editor.Binder.Editor.Behavior
{
    /// <summary>
    /// RibbonMenuItem で二択の Check / UnCheck を行います。 
    /// </summary>
    internal class CDtEnumerationRibbonMenuItemCheckBehavior : CDtEnumerationCheckableControlCheckBehavior <RibbonMenuItem>
    {
        private const string LOG_CLASS_NAME = "CDtEnumerationRibbonMenuItemCheckBehavior";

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
        /// The same handler serves Checked and Unchecked, so each toggle runs the command once with
        /// the new state.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            this.AssociatedObject.Checked += this.associatedObjectChecked;
            this.AssociatedObject.Unchecked += this.associatedObjectChecked;
        }

        /// <summary>
        /// This must remove exactly the handlers added in OnAttached. Otherwise the menu item keeps
        /// a reference to this behavior and keeps firing the command after detach.
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();

            this.AssociatedObject.Checked -= this.associatedObjectChecked;
            this.AssociatedObject.Unchecked -= this.associatedObjectChecked;
        }

        /// <summary>
        /// RibbonMenuItem.IsChecked is a plain bool, so the value returned here is never null.
        /// </summary>
        protected override bool? GetAssociatedObjectIsChecked()
        {
            return this.AssociatedObject.IsChecked;
        }

        /// <summary>
        /// A null request leaves the item unchanged, since RibbonMenuItem.IsChecked cannot hold
        /// null. Setting a different true or false value raises Checked or Unchecked, which reaches
        /// associatedObjectChecked and runs the command.
        /// </summary>
        protected override void SetAssociatedObjectIsChecked(bool? i_isChecked)
        {
            if (i_isChecked.HasValue)
            {
                var newIsChecked = i_isChecked.Value;
                this.AssociatedObject.IsChecked = newIsChecked;
            }
        }
        #endregion

        private void associatedObjectChecked(object sender, RoutedEventArgs e)
        {
            const string LOG_FUNC_NAME = LOG_CLASS_NAME + ".associatedObjectChecked";
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_FUNC_NAME, "Argument1 = {0} : Argument2 = {1}", sender, e);

                // ConvertIsCheckedToSelectedItem maps the current IsChecked to On or Off. The
                // parameter also carries the bound CommandParameter and the menu item, so the
                // command receives the new value together with its source.
                CDtEnumerationRibbonMenuItemCheckParameter newParam = new CDtEnumerationRibbonMenuItemCheckParameter
                (
                    //Convert
                    ConvertIsCheckedToSelectedItem(this.AssociatedObject.IsChecked, On, Off),
                    //RibbonMenuItem.CommandParameter
                    CommandParameter,
                    //RibbonMenuItem Attach object
                    this.AssociatedObject
                );

                //「引数がICommandと関係ある入力パラメーター」でコマンドを実行する
                this.ExecuteCommand(newParam);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_FUNC_NAME, null, null);
            }
        }
    }
}
