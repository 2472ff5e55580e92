/*
 * Holds a field's position, size, inner margins and rotation angle for a WPF editor view, with all
 * lengths kept in device pixels, and converts them to and from a CDtFieldPositionSetting in points
 * or a Rect. Text boxes commit edits through KeyDownCommand when Return is down and through
 * LostFocusCommand unless IsCanceling is set, and both route to DecideValue with an object array
 * of the routed event args and the text box. DecideValue reads the text as inches or millimetres
 * depending on a window resource, checks its digits and range with IsValidFigure, converts it to
 * pixels and writes a clamped result through the Update method chosen by the text box's Name.
 * Rejected input re-raises the property notification, shows a message, brings the text box's tab
 * forward and marks the event handled. The X, Y and margin NOTIFY_ constants serve both as
 * notification names and as the text box names that the switches match.
 */
namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Wrapper.CPDFL.Common;
    using Selnevel.elroVo.CommonUI.MVVMToolKit;
    using Selnevel.elroVo.Editor.Integrate.Editor.Common;
    using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
    using Selnevel.elroVo.Editor.Variable.VariableEditor.Converter;
    using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.Data;
    using Selnevel.elroVo.Editor.Variable.VariableLib.Field;

    /// <summary>
    /// FieldPadding has no backing field of its own; it is rebuilt from the four margin fields on
    /// every read, so it always reflects them.
    /// </summary>
    public class CDtFieldPropertySizePositionViewModel : CDtViewModelBase
    {
        #region 変数・定数

        /// <summary>
        /// Raised only by SetFieldPropertySizePositionVMProperty, after the per-property
        /// notifications, and only when at least one value differed from the source.
        /// </summary>
        internal const string NOTIFY_FIELD_PROPERTY_SIZE_POSITION = "FieldPropertySizePosition";
        /// <summary>
        /// Besides naming notifications, the position and margin constants are the text box Name
        /// values that SetDoubleValue and ResetValue switch on; the width and height boxes are
        /// matched by the literals "FieldWidth" and "FieldHeight" instead of these constants.
        /// </summary>
        internal const string NOTIFY_FIELD_POSITION_X = "PositionX";
        internal const string NOTIFY_FIELD_POSITION_Y = "PositionY";
        internal const string NOTIFY_FIELD_WIDTH = "Width";
        internal const string NOTIFY_FIELD_HEIGHT = "Height";
        internal const string NOTIFY_MARGIN_TOP = "MarginTop";
        internal const string NOTIFY_MARGIN_BOTTOM = "MarginBottom";
        internal const string NOTIFY_MARGIN_RIGHT = "MarginRight";
        internal const string NOTIFY_MARGIN_LEFT = "MarginLeft";
        internal const string NOTIFY_FIELD_PADDING = "FieldPadding";
        internal const string NOTIFY_FIELD_ANGLE = "FieldAngle";

        // MessageID
        private const string MessageID = "MG_VRE_0021";

        /// <summary>
        /// These backing fields hold device pixels, except the angle. The Update methods below
        /// write them directly, bypassing the setters' change checks.
        /// </summary>
        private double _positionX = 0;
        private double _positionY = 0;
        private double _width = 0;
        private double _height = 0;
        private double _marginTop = 0;
        private double _marginBottom = 0;
        private double _marginRight = 0;
        private double _marginLeft = 0;
        private double _fieldAngle = 0;

        // Loaded時のFocus処理制御FLG
        private bool _isCanceling = false;

        /// <summary>
        /// Both command fields stay null until their property is first read.
        /// </summary>
        private CDtIntegrateRelayCommand _keyDownCommand;

        private CDtIntegrateRelayCommand _lostFocusCommand;

        #endregion

        #region プロパティ

        /// <summary>
        /// The plain setters here notify only when the new value differs under exact double
        /// comparison. They do no clamping, unlike the text box path through DecideValue.
        /// </summary>
        public double PositionX
        {
            get
            {
                return _positionX;
            }

            set
            {
                if (_positionX != value)
                {
                    _positionX = value;

                    NotifyPropertyChanged(NOTIFY_FIELD_POSITION_X);
                }
            }
        }

        public double PositionY
        {
            get
            {
                return _positionY;
            }

            set
            {
                if (_positionY != value)
                {
                    _positionY = value;

                    NotifyPropertyChanged(NOTIFY_FIELD_POSITION_Y);
                }
            }
        }

        public double Width
        {
            get
            {
                return _width;
            }

            set
            {
                if (_width != value)
                {
                    _width = value;

                    NotifyPropertyChanged(NOTIFY_FIELD_WIDTH);
                }
            }
        }

        public double Height
        {
            get
            {
                return _height;
            }

            set
            {
                if (_height != value)
                {
                    _height = value;

                    NotifyPropertyChanged(NOTIFY_FIELD_HEIGHT);
                }
            }
        }

        public double MarginTop
        {
            get
            {
                return _marginTop;
            }

            set
            {
                if (_marginTop != value)
                {
                    _marginTop = value;
                    NotifyPropertyChanged(NOTIFY_MARGIN_TOP);
                }
            }
        }

        public double MarginBottom
        {
            get
            {
                return _marginBottom;
            }

            set
            {
                if (_marginBottom != value)
                {
                    _marginBottom = value;

                    NotifyPropertyChanged(NOTIFY_MARGIN_BOTTOM);
                }
            }
        }

        public double MarginRight
        {
            get
            {
                return _marginRight;
            }

            set
            {
                if (_marginRight != value)
                {
                    _marginRight = value;

                    NotifyPropertyChanged(NOTIFY_MARGIN_RIGHT);
                }
            }
        }

        public double MarginLeft
        {
            get
            {
                return _marginLeft;
            }

            set
            {
                if (_marginLeft != value)
                {
                    _marginLeft = value;

                    NotifyPropertyChanged(NOTIFY_MARGIN_LEFT);
                }
            }
        }

        public Thickness FieldPadding
        {
            get
            {
                // Thickness takes left, top, right and bottom in that order, which differs from
                // the order in which the margin fields are declared.
                return new Thickness( _marginLeft, _marginTop, _marginRight, _marginBottom );
            }

            set
            {
                // Each margin assignment below raises its own notification if that margin changed.
                // A change therefore yields up to four margin notifications followed by one
                // FieldPadding notification. Direct writes to a margin field in the Update methods
                // raise only that margin's notification, never FieldPadding's.
                if (MarginTop != value.Top ||
                    MarginBottom != value.Bottom ||
                    MarginRight != value.Right ||
                    MarginLeft != value.Left)
                {
                    MarginTop = value.Top;
                    MarginBottom = value.Bottom;
                    MarginRight = value.Right;
                    MarginLeft = value.Left;

                    NotifyPropertyChanged(NOTIFY_FIELD_PADDING);
                }
            }
        }

        public double FieldAngle
        {
            get
            {
                return _fieldAngle;
            }
            set
            {
                // The comparison uses the raw incoming value. The stored value is clamped to
                // FIELD_ANGLE_MIN..FIELD_ANGLE_MAX and then truncated toward zero by the int cast.
                // For example, if the bounds allow it, 45.7 is stored as 45 and -12.9 as -12.
                // Assigning 45.7 again then still compares unequal to the stored 45 and notifies
                // again.
                if (_fieldAngle != value)
                {
                    double setAngle = Math.Max(CDtVariableEditorDefines.FIELD_ANGLE_MIN, Math.Min(CDtVariableEditorDefines.FIELD_ANGLE_MAX, value));
                    _fieldAngle = (int)setAngle;
                    NotifyPropertyChanged(NOTIFY_FIELD_ANGLE);
                }
            }
        }

        public bool IsCanceling
        {
            get
            {
                return _isCanceling;
            }
            // Unlike the other setters, this one notifies on every assignment, even when the value
            // is unchanged. While it is true, lostFocusExecute skips DecideValue, so losing focus
            // commits nothing.
            set
            {
                _isCanceling = value;
                NotifyPropertyChanged("IsCanceling");
            }
        }

        public ICommand KeyDownCommand
        {
            get
            {
                // The command is built on first read and then reused, so every binding gets the
                // same instance.
                if (_keyDownCommand == null)
                {
                    _keyDownCommand = new CDtIntegrateRelayCommand(keyDownExecute);
                }

                return _keyDownCommand;
            }
        }

        private void keyDownExecute(object parameter)
        {
            try
            {
                // ログ前処理
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                                                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                                                "Argument1 = {0}", parameter);

                // This checks the live keyboard state for Return. For other keys the command only
                // logs and returns.
                if (Keyboard.IsKeyDown(Key.Return))
                {
                    DecideValue(parameter);
                }
            }
            finally
            {
                // ログ後処理
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                                                              MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        public ICommand LostFocusCommand
        {
            get
            {
                if (_lostFocusCommand == null)
                {
                    _lostFocusCommand = new CDtIntegrateRelayCommand(lostFocusExecute);
                }

                return _lostFocusCommand;
            }
        }

        private void lostFocusExecute(object parameter)
        {
            try
            {
                // ログ前処理
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                                                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                                                "Argument1 = {0}", parameter);

                // Focus loss commits the typed value the same way Return does, unless a cancel is
                // in progress.
                if (IsCanceling == false)
                {
                    DecideValue(parameter);
                }
            }
            finally
            {
                // ログ後処理
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                                                              MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region パブリック メソッド

        /// <summary>
        /// The fields are reset directly, so no notification fires except the one from the
        /// IsCanceling setter, which always notifies.
        /// </summary>
        public CDtFieldPropertySizePositionViewModel()
        {
            try
            {
                // ログ前処理
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                                                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // フィールド プロパティを初期化する
                _positionX = 0;
                _positionY = 0;
                _width = 0;
                _height = 0;
                _marginLeft = 0;
                _marginTop = 0;
                _marginRight = 0;
                _marginBottom = 0;
                _fieldAngle = 0;
                IsCanceling = false;
            }
            finally
            {
                // ログ後処理
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                                                              MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Copies every value from i_vm. i_vm must not be null, because its members are read
        /// without a check.
        /// </summary>
        internal void SetFieldPropertySizePositionVMProperty( CDtFieldPropertySizePositionViewModel i_vm )
        {
            try
            {
                // ログ前処理
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                                                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                                                "Argument1 = {0}", i_vm);
                var isUpdated = false;
                // This difference test has to run before the copy. Afterwards every pair would
                // compare equal, and the aggregate notification could never fire.
                if (PositionX != i_vm.PositionX ||
                    PositionY != i_vm.PositionY ||
                    Width != i_vm.Width ||
                    Height != i_vm.Height ||
                    MarginTop != i_vm.MarginTop ||
                    MarginBottom != i_vm.MarginBottom ||
                    MarginLeft != i_vm.MarginLeft ||
                    MarginRight != i_vm.MarginRight ||
                    FieldAngle != i_vm.FieldAngle)
                {
                    isUpdated = true;
                }

                // The values go through the setters, so each changed one raises its own
                // notification first. FieldPadding copies all four margins in one assignment, and
                // FieldAngle applies its clamping again.
                PositionX = i_vm.PositionX;
                PositionY = i_vm.PositionY;
                Width = i_vm.Width;
                Height = i_vm.Height;
                FieldPadding = i_vm.FieldPadding;
                FieldAngle = i_vm.FieldAngle;

                if (isUpdated)
                {
                    NotifyPropertyChanged(NOTIFY_FIELD_PROPERTY_SIZE_POSITION);
                }
            }
            finally
            {
                // ログ後処理
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                                                              MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Turns a stored setting in points into device pixels. Each value is cast to int first, so
        /// PtToDevPixel always receives a whole number of points.
        /// </summary>
        internal void SetFieldPositionSetting(CDtFieldPositionSetting i_positionSetting)
        {
            try
            {
                // ログ前処理
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                                                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                                                "Argument1 = {0}", i_positionSetting);

                PositionX = CIwUnitConverter.PtToDevPixel((int)i_positionSetting.Left);
                PositionY = CIwUnitConverter.PtToDevPixel((int)i_positionSetting.Top);
                Width = CIwUnitConverter.PtToDevPixel((int)i_positionSetting.Width);
                Height = CIwUnitConverter.PtToDevPixel((int)i_positionSetting.Height);

                var left = CIwUnitConverter.PtToDevPixel((int)i_positionSetting.Padding.Left);
                var top = CIwUnitConverter.PtToDevPixel((int)i_positionSetting.Padding.Top);
                var right = CIwUnitConverter.PtToDevPixel((int)i_positionSetting.Padding.Right);
                var bottom = CIwUnitConverter.PtToDevPixel((int)i_positionSetting.Padding.Bottom);
                // The padding is assigned through FieldPadding in left, top, right, bottom order.
                // Each changed margin notifies, and then FieldPadding notifies once.
                FieldPadding = new Thickness(left, top, right, bottom);
                // The angle needs no unit conversion and passes through the clamping setter.
                FieldAngle = i_positionSetting.Angle;
            }
            finally
            {
                // ログ後処理
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                                                              MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Filedのプロパティを取得する
        /// </summary>
        public CDtFieldPositionSetting GetFieldPositionSetting()
        {
            // Starts as null so that the finally block logs null if construction or conversion
            // throws.
            CDtFieldPositionSetting result = null;
            try
            {
                // ログ前処理
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                                                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                result = new CDtFieldPositionSetting();

                // This is the inverse of SetFieldPositionSetting. Pixel values go back to points
                // and are cast to IW_DALVINIA_FIXED, and the angle is copied unchanged.
                result.Left = (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(PositionX);
                result.Top = (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(PositionY);
                result.Width = (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(Width);
                result.Height = (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(Height);

                result.Padding.Left = (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(MarginLeft);
                result.Padding.Top = (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(MarginTop);
                result.Padding.Right = (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(MarginRight);
                result.Padding.Bottom = (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(MarginBottom);

                result.Angle = FieldAngle;

                return result;
            }
            finally
            {
                // ログ後処理
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                                                              MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, 
                                                              "Return = {0}", result);
            }
        }

        /// <summary>
        /// FieldPositionRectを設定する
        /// </summary>
        public void SetFieldPositionRect(Rect i_rect)
        {
            try
            {
                // ログ前処理
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                                                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                                                "Argument1 = {0}", i_rect);

                // The Rect is taken as device pixels with no unit conversion. Margins and angle
                // keep their values, and each setter notifies only if its value changed.
                PositionX = i_rect.Left;
                PositionY = i_rect.Top;
                Width = i_rect.Width;
                Height = i_rect.Height;
            }
            finally
            {
                // ログ後処理
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                                                              MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// FieldPositionRectを取得する
        /// </summary>
        public Rect GetFieldPositionRect()
        {
            // Rect.Empty is only what the finally block logs if the Rect constructor below throws.
            Rect result = Rect.Empty;
            try
            {
                // ログ前処理
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                                                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // WPF's Rect constructor throws ArgumentException when width or height is
                // negative. The Width and Height setters themselves accept negative values.
                result = new Rect(PositionX, PositionY, Width, Height);
                return result;
            }
            finally
            {
                // ログ後処理
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                                                              MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, 
                                                              "Return = {0}", result);
            }
        }

        /// <summary>
        /// 引数のプロパティと自分のプロパティが同一であるかどうかを判定します
        /// </summary>
        /// <param name="i_property">プロパティ</param>
        /// <returns>true：同一。false：相違。</returns>
        internal bool IsSameProperty( CDtFieldPropertySizePositionViewModel i_property )
        {
            bool result = false;
            try
            {
                // ログ前処理
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                                                                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                                                "Argument1 = {0}", i_property);

                // A null argument is treated as different, so the method returns false.
                if (i_property == null) return result;

                // Every value is compared with exact double equality, so a difference of any size
                // makes the result false.
                if (_positionX == i_property.PositionX &&
                    _positionY == i_property.PositionY &&
                    _width == i_property.Width &&
                    _height == i_property.Height &&
                    _marginLeft == i_property.MarginLeft &&
                    _marginTop == i_property.MarginTop &&
                    _marginRight == i_property.MarginRight &&
                    _marginBottom == i_property.MarginBottom &&
                    _fieldAngle == i_property.FieldAngle)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }

                return result;
            }
            finally
            {
                // ログ後処理
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                                                              MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, 
                                                              "Return = {0}", result);
            }
        }
        #endregion

        #region プライベート メソッド

        private void DecideValue(object parameter)
        {
            // parameter must be an object array holding the routed event args at index 0 and the
            // text box at index 1. Any other shape makes these casts or the indexing throw. A
            // non-TextBox at index 1 makes the method return without doing anything.
            var argParameter = (object[])parameter;
            var rArg = (RoutedEventArgs)argParameter[0];
            var textBox = argParameter[1] as TextBox;
            if (textBox == null)
            {
                return;
            }

            // The converter is used only to format the current stored value, so the Update methods
            // can tell whether the text was actually edited.
            CDtDoubleStringConverter converter = new CDtDoubleStringConverter();

            bool isErrorInputed = false;
            double doubleValue;
            // double.TryParse uses the current culture, which is the same culture IsValidFigure
            // formats with. Input passes only if it parses, is written in plain form with at most
            // two decimals, and is within the converted maximum. A negative number can still pass
            // here; the Update methods decide what to do with it.
            if (double.TryParse(textBox.Text, out doubleValue) && IsValidFigure(doubleValue, textBox.Text))
            {
                var resourceDic = CDtViewProperties.WindowResourceDictionary;
                // When this window resource equals "1", the typed number is read as inches;
                // otherwise it is read as millimetres. Either way it is turned into points and
                // then into device pixels, the unit every length field stores.
                if ((string)resourceDic["GL_VRE_1002_0001"] == "1")
                {
                    doubleValue = CIwUnitConverter.PtToDevPixel(CIwUnitConverter.InchToPt(doubleValue));
                }
                else
                {
                    doubleValue = CIwUnitConverter.PtToDevPixel(CIwUnitConverter.MmToPt(doubleValue));
                }
                // isErrorInputed is false at this point, so an Update method writes only if the
                // text differs from the current formatted value. The flag comes back true when the
                // value falls below that field's minimum, such as a negative margin.
                isErrorInputed = SetDoubleValue(textBox, converter, isErrorInputed, doubleValue);
            }
            else
            {
                // ResetValue re-raises the property's notification so that a binding on it can
                // re-read the stored value. CheckAndCorrectValue still stores a clamped value if
                // the text parses but failed IsValidFigure. Text that does not parse gets only the
                // reset. In every case here the input counts as an error.
                ResetValue(textBox);
                CheckAndCorrectValue(textBox);
                isErrorInputed = true;
            }

            if (isErrorInputed)
            {
                // The message ID is shown with the text returned by GetMessageID as its argument.
                CDtShowMessageBox.ShowMessageBox(MessageID, new string[] { CDtVariableEditorDefines.GetMessageID(MessageID) });
                // Both ancestors are found through the logical tree. If either is missing, the
                // message box is the only reaction, and the routed event is not marked handled.
                var tabItem = UIUtility.FindFrameworkElementFromLogicalParent(textBox, typeof(TabItem)) as TabItem;
                var tabControl = UIUtility.FindFrameworkElementFromLogicalParent(textBox, typeof(TabControl)) as TabControl;
                if (tabItem == null || tabControl == null)
                {
                    return;
                }

                // 消えてしまうのでTabControlからFocusを当てるFrameworkElementを保持しておく。
                if (tabControl.SelectedItem != tabItem)
                {

                    (tabControl.DataContext as CDtFieldDetailSettingDialogViewModel).ToFocusUIElement = textBox;
                    // The tab control's DataContext is cast to
                    // CDtFieldDetailSettingDialogViewModel, and the rejected text box is stored on
                    // it before the selected tab changes.
                    tabControl.SelectedItem = tabItem;
                }
                else
                {
                    // The tab is already showing, so focus goes straight back to the rejected box.
                    textBox.Focus();
                }

                // Marking the event handled stops further routing of the key or focus event that
                // triggered the commit.
                rArg.Handled = true;
            }
        }

        /// <summary>
        /// 受け取ったdouble値が入力値として適正かを判定する
        /// </summary>
        /// <param name="i_double">入力値</param>
        /// <param name="i_string">入力文字列</param>
        /// <returns>true：適正。false：不正。</returns>
        private static bool IsValidFigure(double i_double, string i_string)
        {
            // The text must equal the parsed number formatted with two, one or no decimals in the
            // current culture. With '.' as the separator, "1.5", "1.50" and "2" match. "1.234",
            // "01" and "1.50000" match none of the three forms and are rejected.
            if (i_double.ToString("0.00", CultureInfo.CurrentCulture) == i_string
                || i_double.ToString("0.0", CultureInfo.CurrentCulture) == i_string
                || i_double.ToString("0", CultureInfo.CurrentCulture) == i_string)
            {
                var resourceDic = CDtViewProperties.WindowResourceDictionary;

                double convertedMaximum;
                if ((string)resourceDic["GL_VRE_1002_0001"] == "1")
                {
                    // The maximum is defined in pixels, so it is converted to the display unit,
                    // inches or millimetres, to compare with the typed number. The check uses the
                    // absolute value, so a negative entry of the same size also passes.
                    convertedMaximum = CIwUnitConverter.PtToInch(CIwUnitConverter.DevPixelToPt(CDtVariableEditorDefines.FIELD_SIZE_POSITIOM_MAX));
                }
                else
                {
                    convertedMaximum = CIwUnitConverter.PtToMm(CIwUnitConverter.DevPixelToPt(CDtVariableEditorDefines.FIELD_SIZE_POSITIOM_MAX));
                }

                if (Math.Abs(i_double) <= convertedMaximum)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        private bool SetDoubleValue(TextBox textBox, CDtDoubleStringConverter converter, bool isErrorInputed, double doubleValue)
        {
            // Dispatches on the text box Name. An unknown Name stores nothing and returns the flag
            // unchanged. Position entries never change the flag, because their Update methods
            // return nothing.
            switch (textBox.Name)
            {
                case NOTIFY_FIELD_POSITION_X:
                    UpdatePositionX(textBox, converter, isErrorInputed, doubleValue);
                    break;
                case NOTIFY_FIELD_POSITION_Y:
                    UpdatePositionY(textBox, converter, isErrorInputed, doubleValue);
                    break;
                case "FieldWidth":
                    isErrorInputed = UpdateFieldWidth(textBox, converter, isErrorInputed, doubleValue);
                    break;
                case "FieldHeight":
                    isErrorInputed = UpdateFieldHeight(textBox, converter, isErrorInputed, doubleValue);
                    break;
                case NOTIFY_MARGIN_TOP:
                    isErrorInputed = UpdateMarginTop(textBox, converter, isErrorInputed, doubleValue);
                    break;
                case NOTIFY_MARGIN_BOTTOM:
                    isErrorInputed = UpdateMarginBottom(textBox, converter, isErrorInputed, doubleValue);
                    break;
                case NOTIFY_MARGIN_LEFT:
                    isErrorInputed = UpdateMarginLeft(textBox, converter, isErrorInputed, doubleValue);
                    break;
                case NOTIFY_MARGIN_RIGHT:
                    isErrorInputed = UpdateMarginRight(textBox, converter, isErrorInputed, doubleValue);
                    break;
            }

            return isErrorInputed;
        }

        /// <summary>
        /// Writes only when the text differs from the current value as the converter formats it, or
        /// when the caller forces the write by passing isErrorInputed as true. The value is clamped
        /// to 0..10000 and written straight to the field. A notification fires only when clamping
        /// changed the value, so the box can show the corrected number. For example, -5 is stored
        /// as 0, notifies and sets the error flag, while 20000 is stored as 10000 and notifies
        /// without an error.
        /// </summary>
        private bool UpdateMarginRight(TextBox textBox, CDtDoubleStringConverter converter, bool isErrorInputed, double doubleValue)
        {
            if (textBox.Text != (string)converter.Convert(MarginRight, null, null, null) || isErrorInputed)
            {
                _marginRight = Math.Min(Math.Max(doubleValue, 0), 10000);
                if (_marginRight != doubleValue)
                {
                    NotifyPropertyChanged(NOTIFY_MARGIN_RIGHT);
                }
                if (doubleValue < 0)
                {
                    isErrorInputed = true;
                }
            }

            return isErrorInputed;
        }

        /// <summary>
        /// Same pattern as UpdateMarginRight, applied to the left margin.
        /// </summary>
        private bool UpdateMarginLeft(TextBox textBox, CDtDoubleStringConverter converter, bool isErrorInputed, double doubleValue)
        {
            if (textBox.Text != (string)converter.Convert(MarginLeft, null, null, null) || isErrorInputed)
            {
                _marginLeft = Math.Min(Math.Max(doubleValue, 0), 10000);
                if (_marginLeft != doubleValue)
                {
                    NotifyPropertyChanged(NOTIFY_MARGIN_LEFT);
                }
                if (doubleValue < 0)
                {
                    isErrorInputed = true;
                }
            }

            return isErrorInputed;
        }

        /// <summary>
        /// Same pattern as UpdateMarginRight, applied to the bottom margin.
        /// </summary>
        private bool UpdateMarginBottom(TextBox textBox, CDtDoubleStringConverter converter, bool isErrorInputed, double doubleValue)
        {
            if (textBox.Text != (string)converter.Convert(MarginBottom, null, null, null) || isErrorInputed)
            {
                _marginBottom = Math.Min(Math.Max(doubleValue, 0), 10000);
                if (_marginBottom != doubleValue)
                {
                    NotifyPropertyChanged(NOTIFY_MARGIN_BOTTOM);
                }
                if (doubleValue < 0)
                {
                    isErrorInputed = true;
                }
            }

            return isErrorInputed;
        }

        /// <summary>
        /// Same pattern as UpdateMarginRight, applied to the top margin.
        /// </summary>
        private bool UpdateMarginTop(TextBox textBox, CDtDoubleStringConverter converter, bool isErrorInputed, double doubleValue)
        {
            if (textBox.Text != (string)converter.Convert(MarginTop, null, null, null) || isErrorInputed)
            {
                _marginTop = Math.Min(Math.Max(doubleValue, 0), 10000);
                if (_marginTop != doubleValue)
                {
                    NotifyPropertyChanged(NOTIFY_MARGIN_TOP);
                }
                if (doubleValue < 0)
                {
                    isErrorInputed = true;
                }
            }

            return isErrorInputed;
        }

        /// <summary>
        /// Clamped to FIELD_HEIGHT_MIN..FIELD_SIZE_POSITIOM_MAX. Only input below the minimum sets
        /// the error flag; input above the maximum is clamped without one. The notification fires
        /// only when clamping changed the value.
        /// </summary>
        private bool UpdateFieldHeight(TextBox textBox, CDtDoubleStringConverter converter, bool isErrorInputed, double doubleValue)
        {
            if (textBox.Text != (string)converter.Convert(Height, null, null, null) || isErrorInputed)
            {
                _height = Math.Min(Math.Max(doubleValue, CDtVariableEditorDefines.FIELD_HEIGHT_MIN), CDtVariableEditorDefines.FIELD_SIZE_POSITIOM_MAX);
                if (_height != doubleValue)
                {
                    NotifyPropertyChanged(NOTIFY_FIELD_HEIGHT);
                }
                if (doubleValue < CDtVariableEditorDefines.FIELD_HEIGHT_MIN)
                {
                    isErrorInputed = true;
                }
            }

            return isErrorInputed;
        }

        /// <summary>
        /// Same rule as UpdateFieldHeight, using FIELD_WIDTH_MIN as the lower bound.
        /// </summary>
        private bool UpdateFieldWidth(TextBox textBox, CDtDoubleStringConverter converter, bool isErrorInputed, double doubleValue)
        {
            if (textBox.Text != (string)converter.Convert(Width, null, null, null) || isErrorInputed)
            {
                _width = Math.Min(Math.Max(doubleValue, CDtVariableEditorDefines.FIELD_WIDTH_MIN), CDtVariableEditorDefines.FIELD_SIZE_POSITIOM_MAX);
                if (_width != doubleValue)
                {
                    NotifyPropertyChanged(NOTIFY_FIELD_WIDTH);
                }
                if (doubleValue < CDtVariableEditorDefines.FIELD_WIDTH_MIN)
                {
                    isErrorInputed = true;
                }
            }

            return isErrorInputed;
        }

        /// <summary>
        /// Clamped to plus or minus FIELD_SIZE_POSITIOM_MAX. The flag is taken by value and never
        /// returned, so a position entry is never reported as an error from here.
        /// </summary>
        private void UpdatePositionY(TextBox textBox, CDtDoubleStringConverter converter, bool isErrorInputed, double doubleValue)
        {
            if (textBox.Text != (string)converter.Convert(PositionY, null, null, null) || isErrorInputed)
            {
                _positionY = Math.Min(Math.Max(doubleValue, -CDtVariableEditorDefines.FIELD_SIZE_POSITIOM_MAX), CDtVariableEditorDefines.FIELD_SIZE_POSITIOM_MAX);
                if (_positionY != doubleValue)
                {
                    NotifyPropertyChanged(NOTIFY_FIELD_POSITION_Y);
                }
            }
        }

        /// <summary>
        /// Same clamping as UpdatePositionY, applied to the X coordinate.
        /// </summary>
        private void UpdatePositionX(TextBox textBox, CDtDoubleStringConverter converter, bool isErrorInputed, double doubleValue)
        {
            if (textBox.Text != (string)converter.Convert(PositionX, null, null, null) || isErrorInputed)
            {
                _positionX = Math.Min(Math.Max(doubleValue, -CDtVariableEditorDefines.FIELD_SIZE_POSITIOM_MAX), CDtVariableEditorDefines.FIELD_SIZE_POSITIOM_MAX);
                if (_positionX != doubleValue)
                {
                    NotifyPropertyChanged(NOTIFY_FIELD_POSITION_X);
                }
            }
        }

        /// <summary>
        /// Changes no value. It only raises the notification for the property that the named box
        /// edits, so a binding can refresh the box from the stored value.
        /// </summary>
        private void ResetValue(TextBox textBox)
        {
            switch (textBox.Name)
            {
                case NOTIFY_FIELD_POSITION_X:
                    NotifyPropertyChanged(NOTIFY_FIELD_POSITION_X);
                    break;
                case NOTIFY_FIELD_POSITION_Y:
                    NotifyPropertyChanged(NOTIFY_FIELD_POSITION_Y);
                    break;
                case "FieldWidth":
                    NotifyPropertyChanged(NOTIFY_FIELD_WIDTH);
                    break;
                case "FieldHeight":
                    NotifyPropertyChanged(NOTIFY_FIELD_HEIGHT);
                    break;
                case NOTIFY_MARGIN_TOP:
                    NotifyPropertyChanged(NOTIFY_MARGIN_TOP);
                    break;
                case NOTIFY_MARGIN_BOTTOM:
                    NotifyPropertyChanged(NOTIFY_MARGIN_BOTTOM);
                    break;
                case NOTIFY_MARGIN_LEFT:
                    NotifyPropertyChanged(NOTIFY_MARGIN_LEFT);
                    break;
                case NOTIFY_MARGIN_RIGHT:
                    NotifyPropertyChanged(NOTIFY_MARGIN_RIGHT);
                    break;
            }
        }

        /// <summary>
        /// Acts only when the text parses but fails IsValidFigure, for example too many decimals or
        /// a size beyond the maximum. isErrorInputed starts as true to get past the text-equality
        /// guard in the Update methods. Their returned flag is discarded, because DecideValue
        /// already treats this input as an error. For example, "12.345" passes TryParse, fails the
        /// format check, and is converted and stored within the field's range.
        /// </summary>
        private void CheckAndCorrectValue(TextBox textBox)
        {
            double doubleValue;
            if (double.TryParse(textBox.Text, out doubleValue) &&  !IsValidFigure(doubleValue, textBox.Text))
            {
                var resourceDic = CDtViewProperties.WindowResourceDictionary;
                if ((string)resourceDic["GL_VRE_1002_0001"] == "1")
                {
                    doubleValue = CIwUnitConverter.PtToDevPixel(CIwUnitConverter.InchToPt(doubleValue));
                }
                else
                {
                    doubleValue = CIwUnitConverter.PtToDevPixel(CIwUnitConverter.MmToPt(doubleValue));
                }
                CDtDoubleStringConverter converter = new CDtDoubleStringConverter();
                bool isErrorInputed = true;

                SetDoubleValue(textBox, converter, isErrorInputed, doubleValue);
            }
        }

        #endregion
    }
}
