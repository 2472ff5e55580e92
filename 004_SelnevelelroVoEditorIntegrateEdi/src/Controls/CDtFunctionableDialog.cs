/*
 * A dialog window base that, when IsFunctionable is set to false, walks its content and disables
 * every element except cancel buttons. The property change callback takes the window's logical
 * children and hands each one to disableWindowElement. That method recurses into panels and sets
 * IsEnabled on the leaves. Only the change to false acts; setting the property back to true
 * re-enables nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Controls
{
    /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtFunctionableDialog"]/overview/*'/>
    public class CDtFunctionableDialog : Window
    {
        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtFunctionableDialog"]/IsFunctionableProperty/*'/>
        public static readonly DependencyProperty IsFunctionableProperty
            = DependencyProperty.Register("IsFunctionable", typeof(bool), typeof(CDtFunctionableDialog),
                new FrameworkPropertyMetadata(true, onChangeIsFunctionableProperty));
        // ランタイムの依存関係プロパティラッパー
        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtFunctionableDialog"]/IsFunctionable_Property/*'/>
        public bool IsFunctionable
        {
            // Bindings and styles call SetValue directly and bypass this wrapper, but they still
            // reach onChangeIsFunctionableProperty because the callback is attached to the
            // registered property itself.
            get { return (bool)GetValue(CDtFunctionableDialog.IsFunctionableProperty); }
            set { SetValue(CDtFunctionableDialog.IsFunctionableProperty, value); }
        }

        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtFunctionableDialog"]/invokeValueChangedIsFunctionbleProperty/*'/>
        private static void onChangeIsFunctionableProperty(DependencyObject i_element, DependencyPropertyChangedEventArgs io_args)
        {
            // パラメータが無効
            if (i_element == null)
            {
                throw new ArgumentNullException("i_element");
            }

            // The default is true, so the first change that runs the callback is a change to
            // false. NewValue can be cast to bool because the property is registered with that
            // type.
            if ((i_element != null)
                && (io_args.NewValue != null))
            {
                bool isFunctionable = (bool)io_args.NewValue;
                // プロパティがfalseの場合
                if (isFunctionable == false)
                {
                    CDtFunctionableDialog window = i_element as CDtFunctionableDialog;
                    if (window != null)
                    {
                        // Windowの直下にあるすべてのLogicalChildren(要素)を列挙
                        System.Collections.IEnumerator enumerator = window.LogicalChildren;
                        // For a Window the logical children are its content, so usually one root
                        // element is visited. Reset places the enumerator before the first child.
                        enumerator.Reset();

                        // Windowの直下にある要素を非活性化する
                        while (enumerator.MoveNext())
                        {
                            if (enumerator.Current != null)
                            {
                                // Null children are skipped here because disableWindowElement
                                // throws ArgumentNullException on null.
                                disableWindowElement(enumerator.Current);
                            }
                        }
                    }
                    else
                    {
                        // Windowが取れなければ、コーディングがおかしいので例外
                        System.InvalidOperationException ex = new System.InvalidOperationException("Windowが取得できませんでした");
                        // Reached when the property changed on an object that is not a
                        // CDtFunctionableDialog.
                        throw ex;
                    }
                }
            }
        }
        /// <include file='XmlComments.xml' path='XmlComments/class[@name="CDtFunctionableDialog"]/disableWindowElement/*'/>
        private static void disableWindowElement(object i_windowElement)
        {
            // 引数が不正
            if (i_windowElement == null)
            {
                System.ArgumentNullException ex = new ArgumentNullException("i_windowElement");
                throw ex;
            }

            // 要素がPanel系なら再帰呼び出し
            if (i_windowElement.GetType().BaseType == typeof(Panel))
            {
                // Only types whose direct base class is Panel, such as Grid or StackPanel, are
                // recursed into. A type that derives from Panel through another class is treated
                // as a leaf and disabled as a whole.
                Panel panelElement = i_windowElement as Panel;

                // 再帰呼出し
                foreach (var childrenElement in panelElement.Children)
                {
                    disableWindowElement(childrenElement);
                }
            }
            else
            {
                // Non-panel elements, such as a Border or other content host, are not looked into.
                // In WPF a disabled parent disables its descendants, so a cancel button inside one
                // ends up disabled too. Children that are not UIElements, such as plain strings,
                // are skipped.
                UIElement uiElement = i_windowElement as UIElement;
                if (uiElement != null)
                {
                    Boolean isEnabled = false;
                    // Cancelボタンなら
                    Button button = uiElement as Button;
                    if (button != null)
                    {
                        // A button with IsCancel set stays enabled so the dialog can still be
                        // dismissed. Every other element, other buttons included, gets IsEnabled
                        // false.
                        if ((button).IsCancel)
                        {
                            isEnabled = true;
                        }
                    }

                    // Cancelボタン以外は非活性化
                    uiElement.IsEnabled = isEnabled;
                }
            }
        }
    }
}
