/*
 * Gives a CDtCheckInputSpinBox keyboard access through the key-tip behavior base class. When the
 * base class calls this handler, the spin box is scrolled into view, takes keyboard focus and has
 * its whole content selected. ToString only wraps the base description.
 */
using Selnevel.elroVo.CommonUI.Controls.Common;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Input;
using System.Windows.Markup;

namespace Selnevel.elroVo.Editor.Binder.Editor.Behavior
{
    [ContentProperty("KeyTip")]         // クラスに対応させるコンテントを指定
    internal class CDtCheckInputSpinBoxKeyTipBehavior : CDtKeyTipBehavior<CDtCheckInputSpinBox>
    {
        private const string LOG_CLASS_NAME = "CDtCheckInputSpinBoxKeyTipBehavior";

        /// <summary>
        /// The order matters. BringIntoView runs first so the box is visible, then Keyboard.Focus,
        /// then SelectAll, so the next typed value replaces the current text instead of being
        /// inserted into it.
        /// </summary>
        protected override void associatedObject_addKeyTipAccessedHandler( object sender, RoutedEventArgs e )
        {
            const string LOG_FUNC_NAME = LOG_CLASS_NAME + ".associatedObject_addKeyTipAccessedHandler";

            try
            {
                // The start and end log calls sit in try/finally, so the end entry is written even
                // if focusing or selecting throws.
                CDtDefines.Logger.LogLocalFunctionStart( LOG_FUNC_NAME, "Argument1 = {0} : Argument2 = {1}", sender, e );
                this.AssociatedObject.BringIntoView();
                Keyboard.Focus( AssociatedObject );

                AssociatedObject.SelectAll();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( LOG_FUNC_NAME, null );
            }
        }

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

                // The result is "Base: " followed by the base behavior's own ToString, formatted
                // with the current culture.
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
    }
}
