/*
 * A trigger action that closes the window containing its associated element with a positive dialog
 * result, but only while ApplyClose is true. A binding can therefore decide whether a firing
 * trigger actually closes anything. Invoke ignores its parameter.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Interactivity;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.SettingImportExport;

namespace Selnevel.elroVo.CommonUI.SettingImportExport
{
    /// <summary>
    /// Window閉じるアクション
    /// </summary>
    public class CDtWindowCloseAction : TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// 閉じる指示プロパティを取得します。
        /// </summary>
        public bool ApplyClose
        {
            // Registered without metadata, so the default is false and the action does nothing
            // until ApplyClose is set or bound to true.
            get { return (bool)GetValue(ApplyCloseProperty); }
            set { SetValue(ApplyCloseProperty, value); }
        }

        /// <summary>
        /// 閉じる指示のDependencyPropertyを取得します。
        /// </summary>
        public static readonly DependencyProperty ApplyCloseProperty =
                DependencyProperty.Register("ApplyClose", typeof(bool), typeof(CDtWindowCloseAction));

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtWindowCloseAction()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(nameof(CDtWindowCloseAction) + "." + CIwLogger.GetMethodName());
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(nameof(CDtWindowCloseAction) + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// オブジェクトの状態をまとめた文字列
        /// </summary>
        /// <returns>オブジェクトの状態</returns>
        public override string ToString()
        {
            // Appends the current ApplyClose value after the base text.
            return ((FormattableString)$"Base:{base.ToString()} {nameof(this.ApplyClose)}:{this.ApplyClose}").ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// 普通のウィンドウ閉じる実装を行います。
        /// </summary>
        /// <param name="parameter">未使用</param>
        protected override void Invoke(object parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(nameof(CDtWindowCloseAction) + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", parameter);
                if (this.ApplyClose)
                {
                    // The associated element has to sit inside a Window; Window.GetWindow walks up
                    // the tree to find it.
                    Window parentWindow = Window.GetWindow(base.AssociatedObject);
                    // A hidden or already closed window is skipped. Setting DialogResult requires
                    // a window shown with ShowDialog, as WPF throws InvalidOperationException
                    // otherwise.
                    if (parentWindow.IsVisible)
                    {
                        parentWindow.DialogResult = true;
                        parentWindow.Close();
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(nameof(CDtWindowCloseAction) + "." + CIwLogger.GetMethodName());
            }
        }
    }
}
