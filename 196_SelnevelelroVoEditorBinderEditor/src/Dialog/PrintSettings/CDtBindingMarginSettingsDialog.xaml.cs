/*
 * Runs the binding margin dialog: it reads the current margin width and body adjustment from the
 * document and shows the margin in millimetres or inches, depending on a localized unit resource.
 * The constructor wires the data object's change notifications and the spin box's focus and text
 * events. It then loads the unit before the values, because loading the values picks range, step
 * and precision from that unit. Margin and selection changes enable Apply only when they differ
 * from what the document holds. Apply and OK both validate the spin box first; Apply then calls
 * the handler passed to the constructor, and OK sets DialogResult.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.PrintSettings
{
	/// <summary>
	/// 余白調整設定ダイアログ
	/// </summary>
	public partial class CDtBindingMarginSettingsDialog : Window
	{
		/// <summary>
		/// 余白Max(mm)
		/// </summary>
		private const double BINDING_MARGIN_MAX_FOR_MM = 50.0f;

		/// <summary>
		/// 余白Min(mm)
		/// </summary>
		private const double BINDING_MARGIN_MIN_FOR_MM = 0.0f;

		/// <summary>
		/// 余白Max(inch)
		/// </summary>
		private const double BINDING_MARGIN_MAX_FOR_INCH = 2.0f;

		/// <summary>
		/// 余白Min(inch)
		/// </summary>
		private const double BINDING_MARGIN_MIN_FOR_INCH = 0.0f;

		/// <summary>
		/// 余白を増減する値(inch)
		/// </summary>
		private const double BINDING_MARGIN_INCREMENT_FOR_INCH = 0.01;

		/// <summary>
		/// 小数点以下桁数(inch)
		/// </summary>
		private const uint BINDING_MARGIN_DECIMAL_PLACE_FOR_INCH = 2u;

		/// <summary>
		/// 余白を増減する値(mm)
		/// </summary>
		private const double BINDING_MARGIN_INCREMENT_FOR_MM = 0.1;

		/// <summary>
		/// 小数点以下桁数(mm)
		/// </summary>
		private const uint BINDING_MARGIN_DECIMAL_PLACE_FOR_MM = 1u;

		/// <summary>
		/// ダイアログのコントロールを処理するUtility
		/// </summary>
		private IDtDialogUtility m_dialogUtility;

		/// <summary>
		/// 余白調整設定の単位
		/// </summary>
		private DtLengthUnit _lengthUnit;

		/// <summary>
		/// 余白調整設定のEventHandler
		/// </summary>
		private event EventHandler<EventArgs> BindingMarginSettingsDlgApplyEventHandler;

		/// <summary>
		/// 余白調整設定ダイアログのView用のData
		/// </summary>
		public CDtBindingMarginSettingsData SettingsData {get;set;}

		/// <summary>
		/// 余白設定の単位(Get)
		/// </summary>
		public DtLengthUnit LengthUnit {
			get { return _lengthUnit; }
		}

		/// <summary>
		/// 余白調整設定ダイアログのコンストラクタ
		/// </summary>
		/// <param name="i_dialogUtility">ダイアログのコントロールを処理するUtility</param>
		/// <param name="i_EventMethd">余白調整設定のApply押下時のイベント</param>
		public CDtBindingMarginSettingsDialog(IDtDialogUtility i_dialogUtility, EventHandler i_EventMethd)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_dialogUtility, i_EventMethd);
				// XAML解析
				this.InitializeComponent();
				Icon = CDtUIUtility.GetIcon();
				this.m_dialogUtility = i_dialogUtility;
				//データ領域の初期化
				SettingsData = new CDtBindingMarginSettingsData();
				// Both subscriptions are made before the values are loaded, so the loading in
				// initializeBindingMarginSettings already passes through the handlers that enable
				// Apply. That method switches Apply off again at its end.
				SettingsData.ManuscriptAdjustmentData.PropertyChanged += changeManuscriptAdjustmentEventHandler;
				SettingsData.PropertyChanged += new PropertyChangedEventHandler(this.settingsDataPropertyChangedEventHandler);
				// Order matters: initializeBindingMarginSettings reads _lengthUnit, which keeps
				// its default until initializeLocaleSettings sets it.
				initializeLocaleSettings();
				initializeBindingMarginSettings();
				// ロストフォーカス時のイベントハンドラ追加
				this.BindingMarginDecimalNumericUpDownBox.PreviewLostKeyboardFocus += this.spinBtnLostFocusEventHandler;
				// テキスト変更時のイベントハンドラ追加
				this.BindingMarginDecimalNumericUpDownBox.TextChangedEventHandler += this.textChangedEventHandler;

				// Binding the caller's delegate through Invoke means a null i_EventMethd throws
				// here. Like any failure in this constructor, it is logged by the catch blocks and
				// rethrown to the caller.
				this.BindingMarginSettingsDlgApplyEventHandler += i_EventMethd.Invoke;
				this.BindingMarginDecimalNumericUpDownBox.Focus();
			}
			catch (OutOfMemoryException exception)
			{
				// Both catch blocks log and rethrow with a bare throw, which keeps the original
				// stack trace.
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			catch (Exception exception)
			{
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// 文字列に変換
		/// </summary>
		/// <returns>文字列</returns>
		public override string ToString()
		{
			return string.Format(CultureInfo.CurrentCulture, "Base: {0} SettingsData : {1}", base.ToString(), this.SettingsData);
		}

		/// <summary>
		/// 余白設定の初期化
		/// </summary>
		private void initializeBindingMarginSettings()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

				// Any unit other than Mm, here only Inch, gets the inch step of 0.01 with two
				// decimals; mm uses a step of 0.1 with one decimal.
				if (_lengthUnit == DtLengthUnit.Mm)
				{
					BindingMarginDecimalNumericUpDownBox.Increment = BINDING_MARGIN_INCREMENT_FOR_MM;
					BindingMarginDecimalNumericUpDownBox.DecimalPlace = BINDING_MARGIN_DECIMAL_PLACE_FOR_MM;
				}
				else
				{
					BindingMarginDecimalNumericUpDownBox.Increment = BINDING_MARGIN_INCREMENT_FOR_INCH;
					BindingMarginDecimalNumericUpDownBox.DecimalPlace = BINDING_MARGIN_DECIMAL_PLACE_FOR_INCH;
				}

				// 余白設定の値の取得
				object bindingMarginobject = m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.BindingMarginWidth);
				if (bindingMarginobject != null)
				{
					double bindingMarginMax = 0;
					double bindingMarginMin = 0;
					double bindingMargin = 0;
					if (_lengthUnit == DtLengthUnit.Mm)
					{
						bindingMarginMax = BINDING_MARGIN_MAX_FOR_MM;
						bindingMarginMin = BINDING_MARGIN_MIN_FOR_MM;
						// The stored document value is read as a whole number of points and
						// converted to the display unit.
						bindingMargin = CIwUnitConverter.PtToMm(Convert.ToInt32(bindingMarginobject, CultureInfo.InvariantCulture));
					}
					else
					{
						bindingMarginMax = BINDING_MARGIN_MAX_FOR_INCH;
						bindingMarginMin = BINDING_MARGIN_MIN_FOR_INCH;
						bindingMargin = CIwUnitConverter.PtToInch(Convert.ToInt32(bindingMarginobject, CultureInfo.InvariantCulture));
					}
					// 小数点以下有効桁数+1桁で四捨五入
					bindingMargin = Math.Round(bindingMargin, Convert.ToInt32(this.BindingMarginDecimalNumericUpDownBox.DecimalPlace + 1), MidpointRounding.AwayFromZero);
					SettingsData.BindingMarginMaxValue = bindingMarginMax;
					SettingsData.BindingMarginMinValue = bindingMarginMin;
					// The bounds are assigned before the value, so by the time the value
					// notification fires, SettingsData already holds the matching range.
					SettingsData.BindingMarginValue = bindingMargin;
					this.BindingMarginDecimalNumericUpDownBox.InitiliazeValue = bindingMargin;
				}
				else
				{
					// A missing margin width aborts construction: the exception leaves through the
					// constructor's catch, which logs and rethrows, so no dialog object is
					// produced.
					throw new InvalidOperationException(MethodBase.GetCurrentMethod().Name);
				}
				// 本文の値の取得
				object manuscriptAdjustmentObject = m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.ManuscriptAdjustment);
				if (manuscriptAdjustmentObject != null)
				{
					// The document value is unboxed directly to the enum, so it must be stored as
					// a DtManuscriptAdjustment. Setting SelectedItem can notify
					// changeManuscriptAdjustmentEventHandler.
					SettingsData.ManuscriptAdjustmentData.SelectedItem = (DtManuscriptAdjustment)manuscriptAdjustmentObject;
				}
				else
				{
					throw new InvalidOperationException(MethodBase.GetCurrentMethod().Name);
				}
				// Starts the dialog with Apply disabled, even if notifications raised while
				// loading the values above turned it on.
				ApplyButton.IsEnabled = false;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// OKボタンが押下された時の処理
		/// </summary>
		/// <param name="i_sender">押下されたボタン</param>
		/// <param name="io_e">イベント</param>
		private void okButtonClickHandler(object i_sender, RoutedEventArgs io_e)
		{
			try
			{
				// ログに保存
				CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), string.Empty);
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);
				// On invalid input, validateBindingMarginLimitValue has already warned and
				// refocused the box, so the dialog stays open.
				if (this.validateBindingMarginLimitValue())
				{
					// Writes the box's value back to its text before closing. Setting DialogResult
					// closes a window opened with ShowDialog and returns true to the caller.
					this.BindingMarginDecimalNumericUpDownBox.SetTextByValue();
					this.DialogResult = true;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Applyボタンが押下された時の処理
		/// </summary>
		/// <param name="i_sender">押下されたボタン</param>
		/// <param name="io_e">イベント</param>
		private void applyButtonClickHandler(object i_sender, RoutedEventArgs io_e)
		{
			try
			{
				// ログに保存
				CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), string.Empty);
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);
				if (this.validateBindingMarginLimitValue())
				{
					this.BindingMarginDecimalNumericUpDownBox.SetTextByValue();
					// 余白調整設定のEventを起こす
					BindingMarginSettingsDlgApplyEventHandler(this, null);
					// Apply stays disabled until a later text or property change enables it again.
					this.ApplyButton.IsEnabled = false;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// ダイアログクローズ時の処理
		/// </summary>
		/// <param name="i_sender">押下されたボタン</param>
		/// <param name="i_e">イベント</param>
		private void closingEventHandler(object i_sender, System.ComponentModel.CancelEventArgs i_e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
				// Unhooks the focus check as the window closes, so later focus loss from the box
				// no longer runs validation or shows the warning.
				this.BindingMarginDecimalNumericUpDownBox.PreviewLostKeyboardFocus -= this.spinBtnLostFocusEventHandler;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// ロストフォーカス時のイベントハンドラ
		/// </summary>
		/// <param name="i_sender">ロストフォーカスが発生したオブジェクト</param>
		/// <param name="io_e">イベント情報</param>
		private void spinBtnLostFocusEventHandler(object i_sender, KeyboardFocusChangedEventArgs io_e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);
				// 戻る以外のボタンの場合はロストフォーカス判定を行う
				if (io_e.NewFocus != this.CancelButton
					&& io_e.OldFocus != this.BindingMarginDecimalNumericUpDownBox
					&& io_e.NewFocus != this)
				{
					// 入力値の正常性をチェックする
					if (!this.validateBindingMarginLimitValue())
					{
						// Marking the preview event handled cancels the focus change in WPF,
						// keeping focus in the box with the invalid text selected.
						io_e.Handled = true;
						return;
					}
					// For valid input, the box's text is reset from its value before focus leaves.
					this.BindingMarginDecimalNumericUpDownBox.SetTextByValue();
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// プロパティ 値変更通知イベント
		/// </summary>
		/// <param name="i_sender">SettingsData</param>
		/// <param name="io_e">イベント</param>
		private void settingsDataPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs io_e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

				// 余白設定の通知の場合
				if (io_e.PropertyName == CDtBindingMarginSettingsData.PROPERTY_NAME_BINDING_MARGIN_VALUE)
				{
					// This handler only turns Apply on, never off. The check is skipped when Apply
					// is already enabled, which avoids reading the document again.
					if(!this.ApplyButton.IsEnabled && isChangedSettings())
					{
						this.ApplyButton.IsEnabled = true;
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// 本文の選択が変更された時に、呼び出される
		/// </summary>
		/// <param name="i_sender">SettingsData</param>
		/// <param name="io_e">イベント</param>
		private void changeManuscriptAdjustmentEventHandler(object i_sender, PropertyChangedEventArgs io_e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

				// 本文設定の通知の場合
				if (io_e.PropertyName == CDtSelectableControlData<DtManuscriptAdjustment>.PROPERTY_NAME_SELECTED_ITEM)
				{
					if(!this.ApplyButton.IsEnabled && isChangedSettings())
					{
						this.ApplyButton.IsEnabled = true;
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 余白の入力値の正常性をチェックする
		/// </summary>
		/// <returns>正常性</returns>
		private bool validateBindingMarginLimitValue()
		{
			bool result = false;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

				// Range checking is left to the spin box. On failure the user sees warning
				// MG_BND_0158 with the over-range code; the text is then rounded, and the box is
				// refocused with its text selected for correction.
				result = this.BindingMarginDecimalNumericUpDownBox.ValidateText();

				if (!result)
				{
					CDtMessageBox.ShowMessageBox(this, "MG_BND_0158", CDtMessageBox.FormatWarningCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.BindingMarginOverRangeWarning, CultureInfo.InvariantCulture)));

					this.BindingMarginDecimalNumericUpDownBox.RoundText();
					this.BindingMarginDecimalNumericUpDownBox.Focus();
					this.BindingMarginDecimalNumericUpDownBox.SelectAll();
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
			}

			return result;
		}


		/// <summary>
		/// 余白設定が変更された場合Trueを変更されていない場合Falseを返すチェックメソッド
		/// </summary>
		/// <returns>適応ボタンチェック</returns>
		private bool isChangedSettings()
		{
			bool result = false;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
				//ドキュメント中の受け渡し値の何れかが変更した場合には、適用ボタンの設定を変更します
				object obj = m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.BindingMarginWidth);
				if(obj != null)
				{
					int beforeSetting = 0;
					// If the stored value does not parse as an integer, the margin is treated as
					// unchanged and only the body selection decides.
					if(int.TryParse(obj.ToString(), out beforeSetting))
					{
						int convertedValue = 0;
						if (this.LengthUnit == DtLengthUnit.Mm)
						{
							convertedValue = CIwUnitConverter.MmToPt(SettingsData.BindingMarginValue);
						}
						else
						{
							convertedValue = CIwUnitConverter.InchToPt(SettingsData.BindingMarginValue);
						}
						if(convertedValue != beforeSetting)
						{
							result = true;
						}
					}
				}

				// The body adjustment is read only when the margin matched, so a difference in
				// either one alone yields true.
				if (! result)
				{
					DtManuscriptAdjustment manuscriptAdjustment = (DtManuscriptAdjustment)m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.ManuscriptAdjustment);
					if(manuscriptAdjustment != this.SettingsData.ManuscriptAdjustmentData.SelectedItem)
					{
						result = true;
					}
				}
			}
			catch (Exception exception)
			{
				// Any failure is logged and rethrown, so it propagates out of the property-change
				// handler that called this check.
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// ロケール情報の初期化
		/// </summary>
		private void initializeLocaleSettings()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
				string unitString = this.m_dialogUtility.ResourceManager.FindResource("GL_UNT_0001_0001") as string;

				if (unitString != null)
				{
					// Only the resource text "inch", in any letter case, selects inches. Any other
					// text, a non-string resource or a missing one falls back to millimetres.
					if (StringComparer.OrdinalIgnoreCase.Compare("inch", unitString) == 0)
					{
						this._lengthUnit = DtLengthUnit.Inch;
					}
					else
					{
						this._lengthUnit = DtLengthUnit.Mm;
					}
				}
				else
				{
					this._lengthUnit = DtLengthUnit.Mm;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// テキストが変更された場合に実行される処理
		/// </summary>
		/// <param name="i_sender">イベントを送信したオブジェクト</param>
		/// <param name="i_args">イベント引数</param>
		private void textChangedEventHandler(object i_sender, TextChangedEventArgs i_args)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
				// Compares exact runtime types, so text changes raised from a subclass of
				// CDtDecimalNumericUpDownBox do not enable Apply. Unlike the property handlers,
				// this enables Apply on any text edit without comparing against the document.
				if ((typeof(CDtDecimalNumericUpDownBox) == i_args.Source.GetType()) && !this.ApplyButton.IsEnabled)
				{
					this.ApplyButton.IsEnabled = true;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
	}

}
