using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common
{
	/// <summary>
	/// Interaction logic for DecimalNumericUpDownBox.xaml
	/// </summary>
	public partial class CDtDecimalNumericUpDownBox : UserControl
	{
		/// <summary>
		/// Class private constant.
		/// </summary>
		private const int RETRYCOUNTS = 10;
		private const int RETRYDELAY = 100;
		/// <summary>
		/// Value, MinValue and MaxValue all default to 0, so the range is 0 to 0 until the bounds
		/// are set.
		/// </summary>
		private const double DEFAULT_MAX_VALUE = 0.0;
		private const double DEFAULT_MIN_VALUE = 0.0;
		private const string NUMERIC_TEXTBOX_NAME = "numericTextBox";
		private const string TEXT_FORMAT_SPECIFIER = "f";

		/// <summary>
		/// Class private members.
		/// </summary>
		private TextBox m_textBox;
		private string m_textFormat = string.Empty;

		public event EventHandler<TextChangedEventArgs> TextChangedEventHandler;

		/// <summary>
		/// Gets whether the template is applied or not.
		/// </summary>
		public bool IsAppliedTemplate { get; private set; }
		#region Dependency property
		// Using a DependencyProperty as the backing store for Value.
		public static readonly DependencyProperty ValueProperty =
			DependencyProperty.Register(
										"Value",
										typeof(double),
										typeof(CDtDecimalNumericUpDownBox),
										new FrameworkPropertyMetadata(DEFAULT_MAX_VALUE, onValueChanged));

		public static readonly DependencyProperty MaximumProperty =
			DependencyProperty.Register(
										"MaxValue",
										typeof(double),
										typeof(CDtDecimalNumericUpDownBox),
										new FrameworkPropertyMetadata(DEFAULT_MAX_VALUE, onMaximumChanged));

		// Using a DependencyProperty as the backing store for Minimum.
		public static readonly DependencyProperty MinimumProperty =
			DependencyProperty.Register(
										"MinValue",
										typeof(double),
										typeof(CDtDecimalNumericUpDownBox),
										new FrameworkPropertyMetadata(DEFAULT_MIN_VALUE, onMinimumChanged));

		// Using a DependencyProperty as the backing store for Increment.
		public static readonly DependencyProperty IncrementProperty =
			DependencyProperty.Register(
										"Increment",
										typeof(double),
										typeof(CDtDecimalNumericUpDownBox));


		//   <param name="i_decimalPlace">Setting Decimal Place Value.
		public static readonly DependencyProperty DecimalPlaceProperty =
			DependencyProperty.Register(
										"DecimalPlace",
										typeof(uint),
										typeof(CDtDecimalNumericUpDownBox),
										new FrameworkPropertyMetadata(onDecimalPlaceChanged));

		//   <param name="i_uintDefault">Setting Initialize Digit Value.
		public static readonly DependencyProperty InitiliazeValueProperty =
			DependencyProperty.Register(
										"InitiliazeValue",
										typeof(double),
										typeof(CDtDecimalNumericUpDownBox));
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the value used when the text cannot be rounded.
		/// </summary>
		public double InitiliazeValue
		{
			// RoundText uses this value as-is when the text is empty or unparseable.
			get { return (double)this.GetValue(InitiliazeValueProperty); }
			set { this.SetValue(InitiliazeValueProperty, value); }
		}

		/// <summary>
		/// Gets or sets the increment.
		/// </summary>
		public double Increment
		{
			// Increment has no registered default, so it is 0 until set, and a step then leaves an
			// in-range value unchanged.
			get { return (double)this.GetValue(IncrementProperty); }
			set { this.SetValue(IncrementProperty, value); }
		}

		/// <summary>
		/// Gets or sets the minimum value.
		/// </summary>
		public double MinValue
		{
			get { return (double)this.GetValue(MinimumProperty); }
			set { this.SetValue(MinimumProperty, value); }
		}

		/// <summary>
		/// Gets or sets the maximum value.
		/// </summary>
		public double MaxValue
		{
			get { return (double)this.GetValue(MaximumProperty); }
			set { this.SetValue(MaximumProperty, value); }
		}

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		public double Value
		{
			get { return (double)this.GetValue(ValueProperty); }
			set { this.SetValue(ValueProperty, value); }
		}

		/// <summary>
		/// Gets or sets the decimal place.
		/// </summary>
		[CLSCompliant(false)]
		public uint DecimalPlace
		{
			get { return (uint)this.GetValue(DecimalPlaceProperty); }
			set
			{
				this.SetValue(DecimalPlaceProperty, value);
				this.m_textFormat = createTextFormat(value);
			}
		}
		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		public CDtDecimalNumericUpDownBox()
		{
			// DecimalPlace has no registered default, so it starts at 0 and the format is "f0"
			// until it is set.
			this.m_textFormat = createTextFormat(this.DecimalPlace);
			this.InitializeComponent();
		}

		#region Public Method
		/// <summary>
		/// Gets the text box from the template and initializes it.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			this.m_textBox =
				this.Template.FindName(NUMERIC_TEXTBOX_NAME, this) as TextBox;

			#region Initialize Value if value is less than minValue or greater than maxValue.
			// m_textBox is assigned first so that setting Value below also updates the text
			// through onValueChanged. With the default range of 0 to 0, any nonzero Value is
			// clamped to 0.
			if (Value < MinValue)
			{
				this.m_textBox.Text = MinValue.ToString(m_textFormat, CultureInfo.CurrentCulture);
				this.Value = MinValue;
			}
			else if (Value > MaxValue)
			{
				this.m_textBox.Text = MaxValue.ToString(m_textFormat, CultureInfo.CurrentCulture);
				this.Value = MaxValue;
			}
			else
			{
				this.m_textBox.Text = this.Value.ToString(m_textFormat, CultureInfo.CurrentCulture);
			}
			#endregion

			// Set the text box's maximum length.
			int minLength = this.MinValue.ToString(m_textFormat, CultureInfo.CurrentCulture).Length;
			int maxLength = this.MaxValue.ToString(m_textFormat, CultureInfo.CurrentCulture).Length;
			// The limit is the longer of the two formatted bounds. With Min -10, Max 100 and 2
			// places, "-10.00" and "100.00" are both 6 characters, so MaxLength is 6.
			this.m_textBox.MaxLength = Math.Max(minLength, maxLength);

			#region Add Event
			this.m_textBox.PreviewKeyDown +=
				new KeyEventHandler(textBoxPreviewKeyDown);
			this.m_textBox.PreviewTextInput +=
				new TextCompositionEventHandler(textBoxPreviewTextInput);
			this.m_textBox.PreviewMouseWheel +=
				new MouseWheelEventHandler(textBoxPreviewMouseWheel);
			this.m_textBox.ContextMenuOpening +=
				new ContextMenuEventHandler(textBoxContextMenuOpening);
			#endregion

			#region textbox copy and paste
			CommandBinding pasteCmdBinding =
				new CommandBinding(
					ApplicationCommands.Paste,
					new ExecutedRoutedEventHandler(pasteCmdExecuted));
			// A binding on the TextBox instance is found before the TextBox's own class binding
			// for Paste, so every paste gesture goes through pasteCmdExecuted.
			m_textBox.CommandBindings.Add(pasteCmdBinding);
			#endregion

			// TabIndex is copied only once, when the template is applied.
			this.m_textBox.TabIndex = this.TabIndex;

			// This is set last, after the handlers and the paste binding are attached.
			this.IsAppliedTemplate = true;
		}

		/// <summary>
		/// Checks whether the set value is corrected or not.
		/// </summary>
		/// <returns>If the set value is corrected, value is <c>true</c>; otherwise, <c>false</c>.</returns>
		public bool ValidateText()
		{
			bool blnIsCorrected = false;

			// Checks if text format ia correct or not.
			if (this.isCorrectFormat(this.m_textBox.Text))
			{
				// Checks if the value is minor or greater than min value and max value.
				double outValue = double.Parse(this.m_textBox.Text, CultureInfo.CurrentCulture);
				if (this.MinValue <= outValue && outValue <= this.MaxValue)
				{
					blnIsCorrected = true;
				}
			}

			return blnIsCorrected;
		}

		/// <summary>
		/// double.TryParse with default styles also accepts group separators and exponents, so
		/// these checks can pass for text that the step handlers refuse to parse.
		/// </summary>
		public bool IsNumeric()
		{
			bool blnIsNumeric = false;

			double outValue = 0;
			// Check textbox value is numeric or not.
			if (double.TryParse(this.m_textBox.Text, out outValue))
			{
				blnIsNumeric = true;
			}

			return blnIsNumeric;
		}

		public bool IsSmallerThanMinimum()
		{
			bool blnIsSmallerThanMinimum = false;

			double outValue = 0;
			// Check textbox value is numeric or not.
			if (double.TryParse(this.m_textBox.Text, out outValue))
			{
				if (outValue < this.MinValue)
				{
					blnIsSmallerThanMinimum = true;
				}
			}

			return blnIsSmallerThanMinimum;
		}

		public bool IsLargerThanMaximum()
		{
			bool blnIsLargerThanMaximum = false;

			double outValue = 0;
			// Check textbox value is numeric or not.
			if (double.TryParse(this.m_textBox.Text, out outValue))
			{
				if (this.MaxValue < outValue)
				{
					blnIsLargerThanMaximum = true;
				}
			}

			return blnIsLargerThanMaximum;
		}

		/// <summary>
		/// Selects text.
		/// </summary>
		public void SelectAll()
		{
			this.m_textBox.SelectAll();
		}

		/// <summary>
		/// Sets value from text.
		/// </summary>
		public void SetTextByValue()
		{
			double outValue = 0;
			// No clamping is done here. Unparseable text leaves both the text and Value unchanged.
			if (double.TryParse(this.m_textBox.Text, out outValue))
			{
				this.Value = outValue;
				this.m_textBox.Text =
					this.Value.ToString(m_textFormat, CultureInfo.CurrentCulture);
			}
		}

		/// <summary>
		/// Rounds the set value.
		/// </summary>
		public void RoundText()
		{
			string roundValue = null;

			// Create rounded value if text is not empty.
			double roundedValue;
			// Empty or unparseable text falls back to InitiliazeValue, which is not clamped to the
			// range. Parsed text is clamped first.
			if (!string.IsNullOrEmpty(this.m_textBox.Text)
				&& double.TryParse(this.m_textBox.Text, out roundedValue))
			{
				if (roundedValue < this.MinValue)
				{
					roundedValue = this.MinValue;
				}
				else if (roundedValue > this.MaxValue)
				{
					roundedValue = this.MaxValue;
				}

				roundValue = roundedValue.ToString(m_textFormat, CultureInfo.CurrentCulture);
			}

			// Initialize text if roundValue is null.
			if (roundValue == null)
			{
				roundValue = this.InitiliazeValue.ToString(m_textFormat, CultureInfo.CurrentCulture);
			}

			this.m_textBox.Text = roundValue;
			// Value is parsed from the formatted string, so it holds the rounded number. With
			// "f2", 1.236 becomes 1.24.
			this.Value = double.Parse(roundValue, CultureInfo.CurrentCulture);
		}
		#endregion

		#region Dependency property Event
		/// <summary>
		/// Use when the value is changed.
		/// </summary>
		//   <param name="sender">Sender Object.
		//   <param name="e">Event data.
		private static void onValueChanged(DependencyObject io_element,
										 DependencyPropertyChangedEventArgs io_args)
		{
			var cntrl = io_element as CDtDecimalNumericUpDownBox;

			// Before the template is applied there is no TextBox. OnApplyTemplate writes the text
			// and clamps it then.
			if (cntrl.m_textBox != null)
			{
				double newValue = Convert.ToDouble(io_args.NewValue, CultureInfo.CurrentCulture);
				cntrl.m_textBox.Text = newValue.ToString(cntrl.m_textFormat, CultureInfo.CurrentCulture);
			}
		}

		/// <summary>
		/// Use when the Maximum is changed.
		/// </summary>
		//   <param name="sender">Sender Object.
		//   <param name="e">Event data.
		private static void onMaximumChanged(DependencyObject io_element,
										   DependencyPropertyChangedEventArgs io_args)
		{
			var cntrl = io_element as CDtDecimalNumericUpDownBox;
			if (cntrl.m_textBox != null)
			{
				double newValue = Convert.ToDouble(io_args.NewValue, CultureInfo.CurrentCulture);
				// Only the displayed text is clamped. Value keeps its old number until a step or
				// RoundText writes it.
				if (cntrl.Value > newValue)
				{
					cntrl.m_textBox.Text = newValue.ToString(cntrl.m_textFormat, CultureInfo.CurrentCulture);
				}
				resetMaxLength(cntrl);
			}
		}

		/// <summary>
		/// Use when the Minimum is changed.
		/// </summary>
		//   <param name="sender">Sender Object.
		//   <param name="e">Event data.
		private static void onMinimumChanged(DependencyObject io_element,
										   DependencyPropertyChangedEventArgs io_args)
		{
			var cntrl = io_element as CDtDecimalNumericUpDownBox;
			if (cntrl.m_textBox != null)
			{
				double newValue = Convert.ToDouble(io_args.NewValue, CultureInfo.CurrentCulture);
				if (cntrl.Value < newValue)
				{
					cntrl.m_textBox.Text = newValue.ToString(cntrl.m_textFormat, CultureInfo.CurrentCulture);
				}
				resetMaxLength(cntrl);
			}
		}

		/// <summary>
		/// Use when the decimal place is changed.
		/// </summary>
		//   <param name="sender">Sender Object.
		//   <param name="e">Event data.
		private static void onDecimalPlaceChanged(DependencyObject io_element,
												DependencyPropertyChangedEventArgs io_args)
		{
			var cntrl = io_element as CDtDecimalNumericUpDownBox;
			if (cntrl != null)
			{
				// Bindings, styles and XAML set the property without the CLR setter, so the format
				// is rebuilt here as well.
				cntrl.m_textFormat = createTextFormat(cntrl.DecimalPlace);
				if (cntrl.m_textBox != null)
				{
					resetMaxLength(cntrl);

					// Set decimal place to text box.
					cntrl.m_textBox.Text = cntrl.Value.ToString(cntrl.m_textFormat, CultureInfo.CurrentCulture);
				}
			}
		}
		#endregion

		#region Private Method
		/// <summary>
		/// Creates text value from current <c>DecimalPlace</c>.
		/// </summary>
		/// <returns>Created text value.</returns>
		private static string createTextFormat(uint i_decimalPlace)
		{
			if (i_decimalPlace < 0)
			{
				throw new ArgumentOutOfRangeException("i_decimalPlace");
			}
			// Builds a fixed-point format string. For 2 places it is "f2", which formats 3.14159
			// as "3.14" using the current culture's separator.
			string createdTextFormat =
				string.Format(
							CultureInfo.CurrentCulture,
							"{0}{1}",
							TEXT_FORMAT_SPECIFIER,
							i_decimalPlace);
			return createdTextFormat;
		}

		/// <summary>
		/// Resets text box max length.
		/// </summary>
		//   <param name="i_control">Control.
		private static void resetMaxLength(CDtDecimalNumericUpDownBox i_control)
		{
			if (i_control != null)
			{
			int minLength = i_control.MinValue.ToString(i_control.m_textFormat, CultureInfo.CurrentCulture).Length;
			int maxLength = i_control.MaxValue.ToString(i_control.m_textFormat, CultureInfo.CurrentCulture).Length;
			i_control.m_textBox.MaxLength = Math.Max(minLength, maxLength);
			}
		}

		/// <summary>
		/// Checks if it is type.
		/// </summary>
		//   <param name="i_checkString">Check string.
		//   <param name="i_isCheckLimit"></param>
		private bool typeCheck(string i_checkString, bool i_isCheckLimit)
		{
			#region Check sign and decimal place
			bool blnIsCheckSign = false;

			// Checncorrectt set DecimalPlace.
			if ((0 < this.DecimalPlace)
				&& (i_checkString.Equals(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)))
			{
				blnIsCheckSign = true;
			}
			// Correct set Minimum and Check sign.
			else if ((this.MinValue < 0) && (i_checkString.Equals("-")))
			{
				blnIsCheckSign = true;
			}

			double outDigit = 0;

			// Check value is digit or not.
			if (double.TryParse(i_checkString, out outDigit))
			{
				// Check digit is within a defined range.
				if (i_isCheckLimit)
				{
					// Digit correct.
					if (outDigit >= this.MinValue
						|| outDigit <= this.MaxValue)
					{
						blnIsCheckSign = true;
					}
				}
				else
				{
					blnIsCheckSign = true;
				}
			}
			#endregion
			return blnIsCheckSign;
		}

		/// <summary>
		/// Use when getting keyboard forcus.
		/// </summary>
		//   <param name="sender">Sender Object.
		//   <param name="e">Event data.
		private void gotKeyboardFocus(object i_sender,
										 KeyboardFocusChangedEventArgs io_e)
		{
			CDtDefines.Logger.LogCommand(
				this.GetType().FullName + "." + CIwLogger.GetMethodName(),
				string.Empty);

			// Focus is handed to the inner TextBox. previewLostKeyboardFocus cancels the move back
			// to this control, so focus does not bounce between the two.
			this.m_textBox.Focus();
			this.m_textBox.Select(0, 0);
			// Deferred to the dispatcher so it runs after the current focus or mouse input has
			// been processed. Selecting here directly would be replaced by the caret placement.
			this.Dispatcher.BeginInvoke(new Action(this.SelectAll));
		}

		/// <summary>
		/// Use when typing a text in the text box.
		/// </summary>
		//   <param name="sender">Sender Object.
		//   <param name="e">Event data.
		private void textBoxPreviewTextInput(object i_sender,
									TextCompositionEventArgs io_e)
		{
			CDtDefines.Logger.LogCommand(
				this.GetType().FullName + "." + CIwLogger.GetMethodName(),
				string.Empty);

			// Each typed fragment is checked alone. Digits pass. The decimal separator passes only
			// when DecimalPlace > 0, and "-" only when MinValue < 0. The position of the fragment
			// is not checked.
			if (!typeCheck(io_e.Text, false))
			{
				// Prevent event from being passed to text box.
				io_e.Handled = true;
			}
		}

		/// <summary>
		/// Checks whether text format is corrected or not.
		/// </summary>
		//   <param name="inputText">Input Text.
		//   <returns>If correct, value is <c>true</c>; otherwise, <c>false</c>.</returns>
		private bool isCorrectFormat(string i_inputText)
		{
			bool blnIsCorrectFormat = false;

			// Create regular expressions.
			StringBuilder regularExpression = new StringBuilder();
			// The integer digit count comes from the ceiling of MaxValue or the floor of MinValue,
			// whichever is longer. With MaxValue 99.5, the ceiling is 100, so up to 3 integer
			// digits are allowed.
			int maxDigits = Math.Max(
				Math.Ceiling(this.MaxValue).ToString(CultureInfo.CurrentCulture).Length,
				Math.Abs(Math.Floor(this.MinValue)).ToString(CultureInfo.CurrentCulture).Length);

			if (0 > this.MinValue)
			{
				// Regular expressions for positive or negative number and integer part.
				regularExpression.Append(@"^(-|)[0-9]{0," + maxDigits.ToString(CultureInfo.CurrentCulture) + "}");
			}
			else
			{
				// Regular expression for positive number to integer part.
				regularExpression.Append(@"^[0-9]{0," + maxDigits.ToString(CultureInfo.CurrentCulture) + "}");
			}

			// The separator is escaped inside a character class because it may be a regex
			// metacharacter such as ".".
			if (0 < this.DecimalPlace)
			{
				// Regular expressions for numbers of decimal place.
				regularExpression.Append(
					@"[\" + CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator + @"]{0,1}[0-9]{0," + this.DecimalPlace.ToString(CultureInfo.CurrentCulture) + "}");
			}

			// Add end symbol.
			regularExpression.Append("$");

			Regex regex = new Regex(regularExpression.ToString());

			// Formats text.
			double outDigit = 0;
			// The text is reformatted with m_textFormat before matching. With "f2", "5" is tested
			// as "5.00", so the decimal part always has exactly DecimalPlace digits.
			if (double.TryParse(i_inputText, out outDigit))
			{
				string formattedText = outDigit.ToString(this.m_textFormat, CultureInfo.CurrentCulture);
				blnIsCorrectFormat = regex.IsMatch(formattedText);
			}

			return blnIsCorrectFormat;
		}

		/// <summary>
		/// Use when wheel is moved.
		/// </summary>
		//   <param name="sender">Sender Object.
		//   <param name="e">Event data.
		private void textBoxPreviewMouseWheel(object i_sender,
											 MouseWheelEventArgs io_e)
		{
			CDtDefines.Logger.LogCommand(
				this.GetType().FullName + "." + CIwLogger.GetMethodName(),
				string.Empty);

			// Checks wheel direction.
			if (0 < io_e.Delta)
			{
				// Up button to set value.
				upButtonClick(i_sender, io_e);
			}
			else
			{
				// Down button to set value.
				downButtonClick(i_sender, io_e);
			}

			m_textBox.Select(0, 0);
		}

		/// <summary>
		/// Use when key is pressed.
		/// </summary>
		//   <param name="sender">Sender Object.
		//   <param name="e">Event data.
		private void textBoxPreviewKeyDown(object i_sender,
										 KeyEventArgs io_e)
		{
			// Up button to set value.
			if (Key.Up == io_e.Key)
			{
				upButtonClick(i_sender, io_e);
			}
			// Down button to set value.
			else if (Key.Down == io_e.Key)
			{
				downButtonClick(i_sender, io_e);
				m_textBox.Select(0, 0);
			}
			// Blank check (can't handle Space).
			else if (Key.Space == io_e.Key)
			{
				// A TextBox handles Space without raising PreviewTextInput, so it must be blocked
				// here.
				io_e.Handled = true;
			}
		}

		/// <summary>
		/// Use when up button is clicked.
		/// </summary>
		//   <param name="sender">Sender Object.
		//   <param name="e">Event data.
		private void upButtonClick(object i_sender,
								  RoutedEventArgs io_e)
		{
			CDtDefines.Logger.LogCommand(
				this.GetType().FullName + "." + CIwLogger.GetMethodName(),
				string.Empty);

			this.m_textBox.Focus();

			// Get current value.
			double currentValue = 0;
			if (0 == m_textBox.Text.Length)
			{
				currentValue = this.MinValue;
			}
			else if (!double.TryParse(m_textBox.Text,
				NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign,
				CultureInfo.CurrentCulture, out currentValue))
			{
				return;
			}

			// Empty text counts as MinValue, so Up on an empty box gives MinValue + Increment. A
			// value equal to MaxValue matches no branch and stays as it is. With Max 10, Increment
			// 0.5 and text "9.8", the sum 10.3 is clamped to 10.
			if (currentValue < this.MaxValue
				&& MinValue <= currentValue)
			{
				if (currentValue + this.Increment > this.MaxValue)
				{
					currentValue = this.MaxValue;
					m_textBox.Text =
						MaxValue.ToString(m_textFormat, CultureInfo.CurrentCulture);
				}
				else
				{
					currentValue = currentValue + this.Increment;
					m_textBox.Text =
						currentValue.ToString(m_textFormat, CultureInfo.CurrentCulture);
				}
			}
			// In case less than minimum, results in one MinValue's value.
			else if (currentValue < this.MinValue)
			{
				// Below the minimum, the step starts from MinValue rather than the typed number.
				// With Min 1 and Increment 0.5, "-3" becomes 1.5.
				if (this.MinValue + this.Increment > this.MaxValue)
				{
					currentValue = this.MaxValue;
					this.m_textBox.Text =
						this.MaxValue.ToString(m_textFormat, CultureInfo.CurrentCulture);
				}
				else
				{
					currentValue = this.MinValue + this.Increment;
					m_textBox.Text =
						currentValue.ToString(m_textFormat, CultureInfo.CurrentCulture);
				}
			}
			else if (this.MaxValue < currentValue)
			{
				currentValue = this.MaxValue;
				m_textBox.Text =
					MaxValue.ToString(m_textFormat, CultureInfo.CurrentCulture);
			}

			// Value is assigned after the text. onValueChanged fires only when the number changes,
			// and then writes the same formatted string.
			this.Value = currentValue;

			this.Dispatcher.BeginInvoke(new Action(this.SelectAll));
		}

		/// <summary>
		/// Use when down button is clicked.
		/// </summary>
		//   <param name="sender">Sender Object.
		//   <param name="e">Event data.
		private void downButtonClick(object i_sender,
									RoutedEventArgs io_e)
		{
			CDtDefines.Logger.LogCommand(
				this.GetType().FullName + "." + CIwLogger.GetMethodName(),
				string.Empty);

			m_textBox.Focus();

			// Get current value.
			double currentValue = 0;
			if (0 == m_textBox.Text.Length)
			{
				currentValue = this.MinValue;
			}
			else if (!double.TryParse(m_textBox.Text,
				NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign,
				CultureInfo.CurrentCulture,
				out currentValue))
			{
				return;
			}

			// Empty text counts as MinValue and matches no branch, so Value becomes MinValue
			// unchanged. At MinValue the value stays put.
			if (this.MinValue < currentValue
				&& currentValue <= this.MaxValue)
			{
				if (currentValue - this.Increment < this.MinValue)
				{
					currentValue = this.MinValue;
					this.m_textBox.Text =
						this.MinValue.ToString(m_textFormat, CultureInfo.CurrentCulture);
				}
				else
				{
					currentValue = currentValue - this.Increment;
					m_textBox.Text =
						currentValue.ToString(m_textFormat, CultureInfo.CurrentCulture);
				}
			}
			// In case greater than maximum, results in one MaxValue's value.
			else if (this.MaxValue < currentValue)
			{
				// Above the maximum, the step starts from MaxValue. With Max 10 and Increment 3,
				// "50" becomes 7.
				if (this.MaxValue - this.Increment < this.MinValue)
				{
					currentValue = this.MinValue;
					m_textBox.Text =
						MinValue.ToString(m_textFormat, CultureInfo.CurrentCulture);
				}
				else
				{
					currentValue = this.MaxValue - this.Increment;
					m_textBox.Text =
						currentValue.ToString(m_textFormat, CultureInfo.CurrentCulture);
				}
			}
			else if (currentValue < this.MinValue)
			{
				currentValue = this.MinValue;
				m_textBox.Text =
					MinValue.ToString(m_textFormat, CultureInfo.CurrentCulture);
			}

			this.Value = currentValue;

			this.Dispatcher.BeginInvoke(new Action(this.SelectAll));
		}

		/// <summary>
		/// Use when paste.
		/// </summary>
		//   <param name="sender">Sender Object.
		//   <param name="e">Event data.
		private void pasteCmdExecuted(object i_sender,
									 ExecutedRoutedEventArgs io_e)
		{
			CDtDefines.Logger.LogCommand(
				this.GetType().FullName + "." + CIwLogger.GetMethodName(),
				string.Empty);

			int processCount = 0;
			// Clipboard.GetText throws ExternalException while another process holds the
			// clipboard, so the read is retried. The give-up check runs before the counter is
			// incremented: 11 attempts and up to 10 sleeps of 100 ms (about 1 s) before the error
			// is logged and rethrown.
			while (true)
			{
				try
				{
					string clipboardString = Clipboard.GetText();
					// The pasted text is cut to the box's MaxLength before it is checked, so only
					// that prefix is validated.
					if (clipboardString.Length > m_textBox.MaxLength)
					{
						clipboardString =
							clipboardString.Substring(0, m_textBox.MaxLength);
					}

					// Validate the copied string.
					if (this.typeCheck(clipboardString, false))
					{
						string tempStr = m_textBox.Text;
						// TextBox.Paste is called directly rather than through
						// ApplicationCommands.Paste, so this handler is not re-entered. The old
						// text is kept first so it can be restored.
						m_textBox.Paste();

						// Remove + sign if exists.
						double outDigit = 0;
						// The clipboard string can parse on its own yet break the number once it
						// is inserted mid-text, so the combined text is parsed again.
						if (!double.TryParse(m_textBox.Text, out outDigit))
						{
							m_textBox.Text = tempStr;
						}
						else if (0 ==
							m_textBox.Text.IndexOf(
							CultureInfo.CurrentCulture.NumberFormat.PositiveSign, StringComparison.OrdinalIgnoreCase))
						{
							m_textBox.Text =
								m_textBox.Text.Remove(0, 1);
						}
					}
					break;
				}
				catch (ExternalException ex)
				{
					// Retry the limited number of times.
					if (processCount >= RETRYCOUNTS)
					{
						CDtDefines.Logger.LogErrorException(ex);
						throw;
					}

					Thread.Sleep(RETRYDELAY);
					processCount++;
				}
			}
		}

		private void textBoxContextMenuOpening(object i_sender,
											  ContextMenuEventArgs io_e)
		{
			// Suppressing the context menu leaves the keyboard gesture as the only way to paste.
			io_e.Handled = true;
		}

		/// <summary>
		/// Keeps focus on the TextBox when focus moves from it to this control.
		/// </summary>
		/// <param name="i_sender">Sender Object.</param>
		/// <param name="io_e">Event data.</param>
		private void previewLostKeyboardFocus(object i_sender,
										   KeyboardFocusChangedEventArgs io_e)
		{
			// Cancel the focus change from TextBox to this control.
			if ((this == io_e.NewFocus)
				&& (m_textBox == io_e.OldFocus))
			{
				io_e.Handled = true;
			}
		}

		/// <summary>
		/// Use when Textmener text is changed.
		/// </summary>
		//   <param name="sender">Sender Object.
		//   <param name="i_args">Event data.
		private void textChanged(object i_sender,
									TextChangedEventArgs i_args)
		{
			var textBox = i_sender as TextBox;
			// Forwarded only while the TextBox has keyboard focus, so text written by code while
			// unfocused raises no event. The step handlers call Focus first, so their writes are
			// forwarded.
			if (null != textBox && textBox.IsKeyboardFocused)
			{
				if (null != TextChangedEventHandler)
				{
					// Change the event source for EventHandler.
					var args = new TextChangedEventArgs(
						i_args.RoutedEvent,
						i_args.UndoAction);
					args.Source = this;

					//Invoke delegate.
					TextChangedEventHandler(this, args);
					// The original event is marked handled only when a subscriber received the
					// re-sourced copy.
					i_args.Handled = true;
				}
			}
		}
		#endregion
	}
}
