/*
 * Unwraps the CDtTriggerActionCommandArgs passed to trigger actions, giving typed access to the
 * associated element, the original event arguments and the command parameter, and setting its
 * continuation switch. Each method accepts any object and yields null, default or no change when
 * the argument is not that wrapper type. GetSelectionChangedHelper combines the element and event
 * lookups into a CDtSelectionChangedHelper for Selector controls.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common {
    internal static class CDtTriggerActionUtility {

        /// <summary>
        /// トリガーアクション引数(System.EventArgs)からアソシエートオブジェクトを取得する。
        /// </summary>
        /// <typeparam name="TObject">取得するトリガーアクションのタイプ。</typeparam>
        /// <param name="i_args">トリガーアクション引数にキャストするSystem.EventArgs。</param>
        /// <returns>型変換の結果NULLになるとか、システムエラーが起きない限りは取得できている筈である。</returns>
        internal static TObject GetAssociatedObject<TObject>(object i_args) where TObject : FrameworkElement {
            TObject l_associatedObject = null;
            CDtTriggerActionCommandArgs l_triggerActionArgs = i_args as CDtTriggerActionCommandArgs;
            if (l_triggerActionArgs != null) {
                // A wrong element type gives null rather than throwing, because the conversion
                // uses "as".
                l_associatedObject = l_triggerActionArgs.AssociatedObject as TObject;
            }
            return l_associatedObject;
        }

        internal static TEvent GetEventArgs<TEvent>(object i_args) where TEvent : EventArgs {
            TEvent l_eventArgs = null;
            CDtTriggerActionCommandArgs l_triggerActionArgs = i_args as CDtTriggerActionCommandArgs;
            if (l_triggerActionArgs != null) {
                l_eventArgs = l_triggerActionArgs.EventArgs as TEvent;
            }
            return l_eventArgs;
        }

        /// <summary>
        /// 各アクション実行呼び出し時に受け取るEventArgsの拡張引数からUI操作パラメータを取得する。
        /// </summary>
        /// <typeparam name="TParam">取得したいパラメータ。</typeparam>
        /// <param name="i_args">EventArgs引数にキャストする前のもの。</param>
        /// <returns>パラメータ</returns>
        internal static TParam GetParameter<TParam>(object i_args) {
            TParam l_param = default(TParam);

            CDtTriggerActionCommandArgs l_triggerActionArgs = i_args as CDtTriggerActionCommandArgs;
            if (l_triggerActionArgs != null) {
                // Unlike the other getters this is a hard cast: a parameter of another type throws
                // InvalidCastException, and a null parameter with a value-type TParam throws
                // NullReferenceException on unboxing.
                l_param = (TParam)(object)l_triggerActionArgs.CommandParameter;
            }

            return l_param;
        }

        internal static CDtSelectionChangedHelper GetSelectionChangedHelper(object i_args) {
            CDtSelectionChangedHelper l_info = null;

            System.Windows.Controls.Primitives.Selector l_dragSelect = CDtTriggerActionUtility.GetAssociatedObject<System.Windows.Controls.Primitives.Selector>(i_args);
            System.Windows.Controls.SelectionChangedEventArgs l_args = CDtTriggerActionUtility.GetEventArgs<System.Windows.Controls.SelectionChangedEventArgs>(i_args);
            // The helper is created only when the associated element is a Selector; the event
            // arguments may still be null, which the helper handles by returning null from
            // GetNewSelectedItem.
            if (l_dragSelect != null) {
                l_info = new CDtSelectionChangedHelper(l_dragSelect, l_args);
            }
            return l_info;
        }

        internal static void SetContinuingActionFlag(object i_args, bool i_isContinuingActionFlag) {
            CDtTriggerActionCommandArgs l_triggerActionArgs = i_args as CDtTriggerActionCommandArgs;
            if (l_triggerActionArgs != null) {
                // Non-wrapper arguments are ignored silently, so the flag is set only when the
                // caller passes the wrapper itself.
                l_triggerActionArgs.ContinuingActionSwitch = i_isContinuingActionFlag;
            }
        }
    }
}
