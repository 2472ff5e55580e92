/*
 * Keeps a checkable control's IsChecked state, an enum-valued selection and a
 * CDtToggleButtonControlData binding target in agreement, using the On value for checked and the
 * Off value for unchecked. The abstract parameter classes carry a value, a command parameter and
 * the attached control, and let each control type read and write its own IsChecked. In the
 * behavior, changes to Value, IsChecked or BindingTarget arrive through static property-changed
 * callbacks. Each callback acts only once the behavior is attached, the control has a DataContext
 * and BindingTarget is set, and then pushes the state to the control and to BindingTarget.
 * ExecuteCommand forwards a parameter object to Command only when its value differs from the
 * current Value.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Globalization;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;

namespace Selnevel.elroVo.Editor.Binder.Editor.Behavior
{
    /// <summary>
    /// 列挙型のチェック情報
    /// </summary>
    public abstract class CDtEnumerationCheckableControlCheckParameter
    {
        #region 定数
        #endregion

        #region メンバ変数
        #endregion

        #region プロパティ

        /// <summary>
        /// 値
        /// </summary>
        internal object Value
        {
            get;
            set;
        }

        /// <summary>
        /// コマンドに渡されるパラメータ値
        /// </summary>
        internal object CommandParameter
        {
            get;
            set;
        }

        /// <summary>
        /// アタッチするオブジェクト
        /// </summary>
        internal DependencyObject AssociatedObject
        {
            get;
            set;
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// 引数付きコンストラクタ
        /// </summary>
        /// <param name="i_value">値</param>
        /// <param name="i_commandParameter">コマンドに渡されるパラメータ値</param>
        /// <param name="i_associatedObject">アタッチするオブジェクト</param>
        public CDtEnumerationCheckableControlCheckParameter(object i_value, object i_commandParameter, DependencyObject i_associatedObject)
        {
            // Stores the arguments as given with no null checks, so a null control only surfaces
            // later, when a subclass accessor such as the RibbonMenuItem one dereferences it.
            Value = i_value;
            CommandParameter = i_commandParameter;
            AssociatedObject = i_associatedObject;
        }
        #endregion

        #region メソッド

        /// <summary>
        /// オブジェクトの文字列表現を返す
        /// </summary>
        /// <returns>オブジェクトの文字列表現</returns>
        public override string ToString()
        {
            // Builds one line from the parent's text followed by each stored value; a formatting
            // exception is rethrown, so partial text is never returned.
            string ret = string.Empty;

            try
            {
                StringBuilder strBuilder = new StringBuilder();

                //親の情報を出力
                strBuilder.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());

                strBuilder.AppendFormat(CultureInfo.CurrentCulture, " Value: {0}", Value);
                strBuilder.AppendFormat(CultureInfo.CurrentCulture, " CommandParameter: {0}", CommandParameter);
                strBuilder.AppendFormat(CultureInfo.CurrentCulture, " AssociatedObject: {0}", AssociatedObject);

                ret = strBuilder.ToString();
            }
            catch (Exception)
            {
                ret = string.Empty;
                throw;
            }

            return ret;
        }

        /// <summary>
        /// AssociatedObjectからIsCheckedプロパティの値を取得する
        /// </summary>
        /// <returns>IsCheckedプロパティの値</returns>
        internal abstract bool? GetAssociatedObjectIsChecked();

        /// <summary>
        /// AssociatedObjectのIsCheckedプロパティに値を設定する
        /// </summary>
        /// <param name="i_isChecked">IsCheckedプロパティの値</param>
        internal abstract void SetAssociatedObjectIsChecked(bool? i_isChecked);
        #endregion
    }

    /// <summary>
    /// 列挙型のチェック情報
    /// </summary>
    /// <typeparam name="T">コントロールの型</typeparam>
    internal abstract class CDtEnumerationCheckableControlCheckParameter<T> : CDtEnumerationCheckableControlCheckParameter
        where T : FrameworkElement
    {
        #region 定数
        #endregion

        #region メンバ変数
        #endregion

        #region プロパティ

        /// <summary>
        /// アタッチするオブジェクト
        /// </summary>
        internal new T AssociatedObject
        {
            get
            {
                // Narrows the stored object with as, so this yields null rather than throwing when
                // the control stored through the base constructor or base setter is not a T.
                return base.AssociatedObject as T;
            }
            set
            {
                // Writes through to the base property, so the typed and untyped views of
                // AssociatedObject share one stored value.
                base.AssociatedObject = value;
            }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// 引数付きコンストラクタ
        /// </summary>
        /// <param name="i_value">値</param>
        /// <param name="i_commandParameter">コマンドに渡されるパラメータ値</param>
        /// <param name="i_associatedObject">アタッチするオブジェクト</param>
        public CDtEnumerationCheckableControlCheckParameter(object i_value, object i_commandParameter, T i_associatedObject)
            : base(i_value, i_commandParameter, i_associatedObject)
        {
        }
        #endregion

        #region メソッド

        /// <summary>
        /// オブジェクトの文字列表現を返す
        /// </summary>
        /// <returns>オブジェクトの文字列表現</returns>
        public override string ToString()
        {
            string ret = string.Empty;

            try
            {
                StringBuilder strBuilder = new StringBuilder();

                //親の情報を出力
                strBuilder.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
                // Appended after the base text, which already lists AssociatedObject, so the
                // control appears twice in the result.
                strBuilder.AppendFormat(CultureInfo.CurrentCulture, " AssociatedObject: {0}", AssociatedObject);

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

    /// <summary>
    /// IsCheckedプロパティをチェックするビヘイビア
    /// </summary>
    /// <typeparam name="T">チェックするコントロールの型</typeparam>
    public abstract class CDtEnumerationCheckableControlCheckBehavior<T> : Behavior<T>
        where T : FrameworkElement
    {
        #region 定数

        /// <summary>ログ出力用のクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtEnumerationCheckableControlCheckBehavior";
        #endregion

        #region メンバ変数

        /// <summary>コマンドを登録するプロパティ</summary>
        public static DependencyProperty CommandProperty = DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(CDtEnumerationCheckableControlCheckBehavior<T>), new UIPropertyMetadata(null));

        /// <summary>バインディングするデータが格納されているCDtToggleButtonControlDataを登録するプロパティ</summary>
        public static DependencyProperty BindingTargetProperty = DependencyProperty.RegisterAttached("BindingTarget", typeof(CDtToggleButtonControlData), typeof(CDtEnumerationCheckableControlCheckBehavior<T>), new UIPropertyMetadata(null, bindingTargetPropertyChangedCallback));

        /// <summary>値を登録するプロパティ</summary>
        public static DependencyProperty ValueProperty = DependencyProperty.RegisterAttached("Value", typeof(object), typeof(CDtEnumerationCheckableControlCheckBehavior<T>), new UIPropertyMetadata(null, valuePropertyChangedCallback));

        /// <summary>IsCheckedプロパティの値を登録するプロパティ</summary>
        public static DependencyProperty IsCheckedProperty = DependencyProperty.RegisterAttached("IsChecked", typeof(bool?), typeof(CDtEnumerationCheckableControlCheckBehavior<T>), new UIPropertyMetadata(null, isCheckedPropertyChangedCallback));

        /// <summary>OnプロパティがTrue時の値を登録するプロパティ</summary>
        public static DependencyProperty OnProperty = DependencyProperty.RegisterAttached("On", typeof(object), typeof(CDtEnumerationCheckableControlCheckBehavior<T>), new UIPropertyMetadata(null));

        /// <summary>OffプロパティがFalse時の値を登録するプロパティ</summary>
        public static DependencyProperty OffProperty = DependencyProperty.RegisterAttached("Off", typeof(object), typeof(CDtEnumerationCheckableControlCheckBehavior<T>), new UIPropertyMetadata(null));

        
        /// <summary>コマンド実行時に渡される値を登録するプロパティ</summary>
        public static DependencyProperty CommandParameterProperty = DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(CDtEnumerationCheckableControlCheckBehavior<T>), new UIPropertyMetadata(null));
        #endregion

        #region プロパティ

        /// <summary>
        /// Commandプロパティ
        /// </summary>
        public ICommand Command
        {
            get
            {
                // Static fields exist separately for each closed generic type, so every T
                // registers its own set of these properties; this getter returns null when
                // nothing, or something that is not an ICommand, is stored.
                return GetValue(CommandProperty) as ICommand;
            }
            set
            {
                SetValue(CommandProperty, value);
            }
        }

        /// <summary>
        /// BindingTargetプロパティ
        /// </summary>
        public CDtToggleButtonControlData BindingTarget
        {
            get
            {
                // BindingTarget is the data side of the synchronization: its SelectedItem and
                // IsChecked are read when it is replaced, and both are written by the two update
                // methods.
                return GetValue(BindingTargetProperty) as CDtToggleButtonControlData;
            }
            set
            {
                SetValue(BindingTargetProperty, value);
            }
        }

        /// <summary>
        /// Valueプロパティ
        /// </summary>
        public object Value
        {
            get
            {
                return GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        /// <summary>
        /// IsCheckedプロパティ
        /// </summary>
        public bool? IsChecked
        {
            get
            {
                // Unboxes with as, so an unset property (registered default null) reads as null,
                // the indeterminate state.
                return GetValue(IsCheckedProperty) as bool?;
            }
            set
            {
                SetValue(IsCheckedProperty, value);
            }
        }

        /// <summary>
        /// Onプロパティ
        /// </summary>
        public object On
        {
            get
            {
                // On is the value that matches a checked control: a selection equal to it maps to
                // true, and true maps back to it.
                return GetValue(OnProperty);
            }
            set
            {
                SetValue(OnProperty, value);
            }
        }

        /// <summary>
        /// Offプロパティ
        /// </summary>
        public object Off
        {
            get
            {
                // Off is the value for an unchecked control; it is tested before On when mapping a
                // selection, and it is returned as the selection for both false and null.
                return GetValue(OffProperty);
            }
            set
            {
                SetValue(OffProperty, value);
            }
        }

        /// <summary>
        /// CommandParameterプロパティ
        /// </summary>
        public object CommandParameter
        {
            get
            {
                return GetValue(CommandParameterProperty);
            }
            set
            {
                SetValue(CommandParameterProperty, value);
            }
        }
        #endregion

        #region コンストラクタ
        #endregion

        #region メソッド

        /// <summary>
        /// オブジェクトの文字列表現を返す
        /// </summary>
        /// <returns>オブジェクトの文字列表現</returns>
        public override string ToString()
        {
            // Lists every bindable setting after the parent's text, formatted with the current
            // culture; an unset value formats as empty text.
            string ret = string.Empty;

            try
            {
                StringBuilder strBuilder = new StringBuilder();

                //親の情報を出力
                strBuilder.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());

                strBuilder.AppendFormat(CultureInfo.CurrentCulture, " Command: {0}", Command);
                strBuilder.AppendFormat(CultureInfo.CurrentCulture, " BindingTarget: {0}", BindingTarget);
                strBuilder.AppendFormat(CultureInfo.CurrentCulture, " Value: {0}", Value);
                strBuilder.AppendFormat(CultureInfo.CurrentCulture, " IsChecked: {0}", IsChecked);
                strBuilder.AppendFormat(CultureInfo.CurrentCulture, " On: {0}", On);
                strBuilder.AppendFormat(CultureInfo.CurrentCulture, " Off: {0}", Off);
                strBuilder.AppendFormat(CultureInfo.CurrentCulture, " CommandParameter: {0}", CommandParameter);

                ret = strBuilder.ToString();
            }
            catch (Exception)
            {
                ret = string.Empty;
                throw;
            }

            return ret;
        }

        /// <summary>
        /// コマンドを実行する
        /// </summary>
        /// <param name="i_parameter">コマンドのパラメータ</param>
        protected virtual void ExecuteCommand(CDtEnumerationCheckableControlCheckParameter i_parameter)
        {
            try
            {
                // Start and end of the call are logged; the end entry is in finally, so it is
                // written even when CanExecute or Execute throws.
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".ExecuteCommand", "Argument1 = {0}", i_parameter);

                //Valueに変更がある場合のみ実行する
                if (Command != null && Object.Equals(Value, i_parameter.Value) == false)
                {
                    //コマンドを実行する
                    if (Command.CanExecute(i_parameter) == true)
                    {
                        // Reached only when a Command is set, the parameter's Value differs from
                        // the behavior's Value, and CanExecute accepts the same parameter object;
                        // Object.Equals treats two nulls as equal, so Value = A with parameter
                        // Value = A, or null with null, skips the command.
                        Command.Execute(i_parameter);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".ExecuteCommand");
            }
        }

        /// <summary>
        /// selectedItemの値をIsCheckedプロパティの型に変換する
        /// </summary>
        /// <param name="i_selectedItem">selectedItemプロパティの値</param>
        /// <param name="i_onValue">OnプロパティのValue</param>
        /// <param name="i_offValue">OffプロパティのValue</param>
        /// <returns>IsCheckedプロパティの値</returns>
        protected static bool? ConvertSelectedItemToIsChecked(object i_selectedItem, object i_onValue, object i_offValue)
        {
            // Off is tested first, so if On and Off are equal the result is false; a null or
            // unmatched selection gives null. Example with On = A and Off = B: B gives false, A
            // gives true, C gives null. Equals is called on On and Off themselves, so a null On or
            // Off never matches anything.
            bool? ret = null;

            if (i_offValue != null && i_offValue.Equals(i_selectedItem))
            {
                ret = false;
            }
            else if (i_onValue != null && i_onValue.Equals(i_selectedItem))
            {
                ret = true;
            }
            else
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// IsCheckedプロパティの値をselectedItemの型に変換する
        /// </summary>
        /// <param name="i_isChecked">IsCheckedプロパティの値</param>
        /// <param name="i_onValue">OnプロパティのValue</param>
        /// <param name="i_offValue">OffプロパティのValue</param>
        /// <returns>selectedItemプロパティの値</returns>
        protected static object ConvertIsCheckedToSelectedItem(bool? i_isChecked, object i_onValue, object i_offValue)
        {
            // Inverse of the mapping above: true gives On, while both false and null give Off, so
            // the indeterminate state is stored as the Off selection.
            object ret = null;

            if (i_isChecked == true)
            {
                ret = i_onValue;
            }
            else
            {
                ret = i_offValue;
            }

            return ret;
        }

        /// <summary>
        /// AssociatedObjectからIsCheckedプロパティの値を取得する
        /// </summary>
        /// <returns>IsCheckedプロパティの値</returns>
        protected abstract bool? GetAssociatedObjectIsChecked();

        /// <summary>
        /// AssociatedObjectのIsCheckedプロパティに値を設定する
        /// </summary>
        protected abstract void SetAssociatedObjectIsChecked(bool? i_isChecked);

        /// <summary>
        /// 値プロパティ変更時のコールバック
        /// </summary>
        /// <param name="io_element">値プロパティが変更されたDependencyObject</param>
        /// <param name="io_args">値プロパティの変更元と変更後の値を格納したDependencyPropertyChangedEventArgs</param>
        /// <exception cref="ArgumentNullException">引数のio_associatedObjectがnullの場合、またはio_args.NewValueがnullの場合にスローされる</exception>
        /// <exception cref="ArgumentException">ビヘイビアにアタッチしたコントロールに対する操作が誤っている場合にスローされる</exception>
        private static void valuePropertyChangedCallback(DependencyObject io_element, DependencyPropertyChangedEventArgs io_args)
        {
            try
            {
                // The callbacks are static because they live in property metadata; io_element is
                // the object the property was set on, and when it is not this behavior type the
                // cast yields null and nothing is updated.
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".valuePropertyChangedCallback", "Argument1 = {0} : Argument2 = {1}", io_element, io_args);

                CDtEnumerationCheckableControlCheckBehavior<T> behavior = io_element as CDtEnumerationCheckableControlCheckBehavior<T>;
                if (behavior != null && behavior.BindingTarget != null && behavior.AssociatedObject != null && behavior.AssociatedObject.DataContext != null)
                {
                    // Applies the new Value as a selection, so the control and
                    // BindingTarget.IsChecked follow from comparing it with On and Off. A change
                    // made before attachment, before a DataContext exists or without a
                    // BindingTarget is dropped here, not queued.
                    behavior.updateFromSelectedItem(io_args.NewValue);
                }
            }
            finally
            {
                // The end entry logs the same two arguments as the start entry and sits in
                // finally, so it is written even if the update throws.
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + ".valuePropertyChangedCallback", "Result1 = {0} : Result2 = {1}", io_element, io_args);
            }
        }

        /// <summary>
        /// ischeckedプロパティ変更時のコールバック
        /// </summary>
        /// <param name="io_element">ischeckedプロパティが変更されたDependencyObject</param>
        /// <param name="io_args">ischeckedプロパティの変更元と変更後の値を格納したDependencyPropertyChangedEventArgs</param>
        /// <exception cref="ArgumentNullException">引数のio_associatedObjectがnullの場合、またはio_args.NewValueがnullの場合にスローされる</exception>
        /// <exception cref="ArgumentException">ビヘイビアにアタッチしたコントロールに対する操作が誤っている場合にスローされる</exception>
        private static void isCheckedPropertyChangedCallback(DependencyObject io_element, DependencyPropertyChangedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".isCheckedPropertyChangedCallback", "Argument1 = {0} : Argument2 = {1}", io_element, io_args);

                CDtEnumerationCheckableControlCheckBehavior<T> behavior = io_element as CDtEnumerationCheckableControlCheckBehavior<T>;
                if (behavior != null && behavior.BindingTarget != null && behavior.AssociatedObject != null && behavior.AssociatedObject.DataContext != null)
                {
                    // Pushes the behavior's IsChecked to the control and turns it into an On or
                    // Off selection on BindingTarget, under the same attachment, DataContext and
                    // BindingTarget guards as the Value callback.
                    behavior.updateFromIsChecked();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + ".isCheckedPropertyChangedCallback", "Result1 = {0} : Result2 = {1}", io_element, io_args);
            }
        }

        /// <summary>
        /// CDtToggleButtonControlDataプロパティ変更時のコールバック
        /// </summary>
        /// <param name="io_element">値プロパティが変更されたDependencyObject</param>
        /// <param name="io_args">値プロパティの変更元と変更後の値を格納したDependencyPropertyChangedEventArgs</param>
        /// <exception cref="ArgumentNullException">引数のio_associatedObjectがnullの場合、またはio_args.NewValueがnullの場合にスローされる</exception>
        /// <exception cref="ArgumentException">ビヘイビアにアタッチしたコントロールに対する操作が誤っている場合にスローされる</exception>
        private static void bindingTargetPropertyChangedCallback(DependencyObject io_element, DependencyPropertyChangedEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".bindingTargetPropertyChangedCallback", "Argument1 = {0} : Argument2 = {1}", io_element, io_args);

                //BindingTargetが更新された時点ではatatchされているか不明なため、AssociatedObjectとDataContextがnullでない場合に更新を行う
                CDtEnumerationCheckableControlCheckBehavior<T> behavior = io_element as CDtEnumerationCheckableControlCheckBehavior<T>;
                // The control and DataContext checks stop the resynchronization until the behavior
                // sits on a control that has data.
                if (behavior != null && behavior.AssociatedObject != null && behavior.AssociatedObject.DataContext != null)
                {
                    if (behavior.BindingTarget != null)
                    {
                        if (behavior.BindingTarget.SelectedItem != null)
                        {
                            // A non-null SelectedItem takes priority: the check state is derived
                            // from it even if BindingTarget.IsChecked also holds a value.
                            Enum selectedItem = behavior.BindingTarget.SelectedItem;
                            behavior.updateFromSelectedItem(selectedItem);
                        }
                        else if (behavior.BindingTarget.IsChecked.HasValue == true)
                        {
                            // The behavior's own IsChecked takes the BindingTarget.IsChecked value
                            // tested above before the control is updated from it.
                            behavior.SetCurrentValue(IsCheckedProperty, behavior.BindingTarget.IsChecked);
                            // If SetCurrentValue changed the value, the IsChecked callback has
                            // already run updateFromIsChecked under the same guards; this call
                            // covers the case where the value was already equal and no callback
                            // fired. SetCurrentValue leaves any binding on IsChecked in place,
                            // unlike SetValue.
                            behavior.updateFromIsChecked();
                        }
                        else
                        {
                            // With neither a selection nor a check state, a null selection is
                            // applied, which maps to a null check state for the control and for
                            // BindingTarget.IsChecked.
                            behavior.updateFromSelectedItem(null);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    LOG_CLASS_NAME + ".bindingTargetPropertyChangedCallback", "Result1 = {0} : Result2 = {1}", io_element, io_args);
            }
        }

        /// <summary>
        /// selectedItemプロパティの値でAssociatedObjectプロパティのIschecked、IsCheckedプロパティを更新する
        /// </summary>
        /// <param name="i_selectedItem">指定するselectedItemプロパティの値</param>
        /// <exception cref="ArgumentNullException">i_selectedItemがnullの場合にスローされる</exception>
        /// <exception cref="ArgumentException">ビヘイビアにアタッチしたコントロールに対する操作が誤っている場合にスローされる</exception>
        private void updateFromSelectedItem(object i_selectedItem)
        {
            // Each target is written only when its current value differs, which avoids redundant
            // property changes on the control and on BindingTarget.
            bool? isChecked = ConvertSelectedItemToIsChecked(i_selectedItem, On, Off);
            bool? associatedObjectIsChecked = GetAssociatedObjectIsChecked();
            if (associatedObjectIsChecked != isChecked)
            {
                SetAssociatedObjectIsChecked(isChecked);
            }
            // BindingTarget is not null-checked here; both callers in this class check it before
            // calling.
            if (BindingTarget.IsChecked != isChecked)
            {
                BindingTarget.IsChecked = isChecked;
            }
        }

        /// <summary>
        /// isCheckedを選択したコントロールに渡すselectedItemプロパティのデータに変換する
        /// </summary>
        /// <exception cref="ArgumentNullException">i_associatedObjectがnullの場合にスローされる</exception>
        /// <exception cref="ArgumentException">ビヘイビアにアタッチしたコントロールに対する操作が誤っている場合にスローされる</exception>
        /// <exception cref="ArgumentException">Valueプロパティ、OnプロパティとOffプロパティに登録した型がそれぞれ異なっている場合にスローされる</exception>
        private void updateFromIsChecked()
        {
            // The behavior's own IsChecked, not BindingTarget.IsChecked, is the source for both
            // the control and the selection.
            bool? isChecked = IsChecked;

            bool? associatedObjectIsChecked = GetAssociatedObjectIsChecked();
            if (associatedObjectIsChecked != isChecked)
            {
                SetAssociatedObjectIsChecked(isChecked);
            }

            object selectedItem = ConvertIsCheckedToSelectedItem(isChecked, On, Off);
            // Re-parses the On or Off value as an enum of its own type, ignoring case, so that
            // value must be an enum member. A null On or Off throws NullReferenceException from
            // GetType, and a non-enum type makes Enum.Parse throw ArgumentException. Example:
            // IsChecked false with Off = Mode.B gives Mode.B.
            Enum selectedItemEnum = (Enum)Enum.Parse(selectedItem.GetType(), selectedItem.ToString(), true);
            if (selectedItemEnum.Equals(BindingTarget.SelectedItem) == false)
            {
                // Assigned only when the parsed value differs from the current SelectedItem;
                // Equals on a boxed enum also treats a different enum type with the same number as
                // different.
                BindingTarget.SelectedItem = selectedItemEnum;
            }
        }
        #endregion
    }
}
