/*
 * Builds the booklet detail dialog, which edits three print settings: whether the manuscript
 * follows the binding margin, the booklet print method, and the sheets per set. The constructor
 * loads these values from the document through the facade agent into SettingsData, then hooks
 * change handlers that compare the edited values with the document's values to decide when the
 * Apply button turns on. OK and Apply both run the sheets range check first; Apply passes the
 * dialog to the callback given at construction and turns itself off again. A focus handler on the
 * sheets spin box runs the same check as the user leaves it, and closing the dialog detaches it.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Controls;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.PrintSettings
{
	/// <summary>
	/// 「製本編集」ダイアログ表示クラス
	/// </summary>
	public partial class CDtBookletDetailDialog : CDtFunctionableDialog, IDeviceSettingChange
	{
		/// <summary>
		/// Holds the callback passed to the constructor; it is raised only from the Apply handler,
		/// after the sheets value passes the range check.
		/// </summary>
		private event EventHandler<EventArgs> BookletDetailDlgApplyEventHandler;
		/// <summary>
		/// Gives access to the facade agent, which reads the document's print settings, and to the
		/// resource manager used for the spin box label.
		/// </summary>
		private IDtDialogUtility m_dialogUtility;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_dialogUtility">ダイアログユーティリティ</param>
		public CDtBookletDetailDialog(IDtDialogUtility i_dialogUtility, EventHandler i_EventMethd)
		{
			try {
				// Each method logs its start and end in the same way; exceptions are logged and
				// rethrown, so a failure while building the dialog still reaches the caller.
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
				"Argument1 = {0} : Argument2 = {1}", i_dialogUtility, i_EventMethd);

				// InitializeComponent must come first because the settings loader below works on
				// the named controls it creates.
				this.InitializeComponent();
				this.Icon = CDtUIUtility.GetIcon();
				m_dialogUtility = i_dialogUtility;
				this.SettingsData = new CDtBookletDetailData();
				// SettingsData is loaded from the document before any change handler is attached,
				// so the assignments made while loading never reach the handlers that turn on
				// Apply.
				this.initializeBookletDetailSettings();
				// The XAML bindings resolve their SettingsData paths against this dialog. SettingsData raises no
				// change of its own, so it is set and loaded before the bindings read it.
				this.DataContext = this;

				// Enables or disables the sets spin box grid and may turn on Apply whenever the
				// user picks another print method.
				this.SettingsData.BookletPrintMethod.PropertyChanged += new PropertyChangedEventHandler(this.changeBookletPrintMethodEventHandler);
				// The preview lost-focus event lets the range check keep focus inside the spin box
				// when its text is out of range.
				this.BookletSheetsnumericUpDownCtrl.PreviewLostKeyboardFocus += new KeyboardFocusChangedEventHandler(SpinBtnLostFocusEventHandler);
				this.BookletDetailDlgApplyEventHandler += new EventHandler<EventArgs>(i_EventMethd.Invoke);
				this.SettingsData.IsBindingMargin.PropertyChanged += new PropertyChangedEventHandler(this.changeIsBindingMarginEventHandler);
				// Listens to every SettingsData property change; the handler itself only reacts to
				// the sheets-per-set property.
				this.SettingsData.PropertyChanged += new PropertyChangedEventHandler(changeBookletSheetsPerSetsEventHandler);

			} catch (Exception e) {
				CDtDefines.Logger.LogErrorException(e);
				throw;

			} finally {
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 設定値を保持するデータ構造を取得・設定する
		/// </summary>
		/// <returns>設定情報</returns>
		public CDtBookletDetailData SettingsData
		{
			get;
			set;
		}

		/// <summary>
		/// デバイス設定変更の通知
		/// </summary>
		public void DeviceSettingChange()
		{
			try {
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

				// Answers the device-setting change notification by clearing the base class flag;
				// nothing else in the dialog is changed here.
				this.IsFunctionable = false;

			} catch (Exception e) {
				CDtDefines.Logger.LogErrorException(e);
				throw;

			} finally {
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// このオブジェクトを文字列に変換する
		/// コンストラクタで生成した文字列を取得する
		/// </summary>
		/// <returns>このオブジェクトを表す文字列</returns>
		public override string ToString()
		{
			return string.Format(CultureInfo.CurrentCulture, "Base: {0} SettingsData: {1}", base.ToString(), this.SettingsData);
		}

		/// <summary>
		/// フォーカスを抜けた際にパーセットの上限を超えているかチェックし、
		/// 超えていれば値を丸める
		/// </summary>
		/// <returns>上限を超過している場合はFalse、超過していなければTrue</returns>
		private bool checkParsetLimitValue()
		{
			bool retValue = false;
			try {
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				// When the spin box text does not validate, the user sees a warning, the text is
				// rounded by the control, and focus and a full selection go back to the box so it
				// can be fixed at once.
				if (!this.BookletSheetsnumericUpDownCtrl.ValidateText()) {
					CDtMessageBox.ShowMessageBox(this, "MG_BND_0140", new string[]{ CDtMessageBox.FormatWarningCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.ParsetOverRangeWarning, CultureInfo.InvariantCulture)) });
					this.BookletSheetsnumericUpDownCtrl.RoundText();
					this.BookletSheetsnumericUpDownCtrl.Focus();
					this.BookletSheetsnumericUpDownCtrl.SelectAll();
					// The false result stops OK from closing the dialog, stops Apply from raising
					// its callback, and makes the focus handler keep focus in the box.
					return retValue;
				}

				retValue = true;
			} finally {
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
				"Return = {0}", retValue);
			}
			return retValue;
		}

		/// <summary>
		/// ClosingEvent時の値範囲チェック
		/// </summary>
		/// <param name="i_sender">送信元</param>
		/// <param name="io_e">イベント引数</param>
		private void ClosingEventHandler(object i_sender, System.ComponentModel.CancelEventArgs io_e)
		{
			try {
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
				"Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

				// Detaching at closing means no range check, and no warning box, can run while the
				// window is being torn down.
				this.BookletSheetsnumericUpDownCtrl.PreviewLostKeyboardFocus -= new KeyboardFocusChangedEventHandler(SpinBtnLostFocusEventHandler);
			} finally {
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// SpinBtnフォーカスロスト時の値範囲チェック
		/// </summary>
		/// <param name="i_sender">送信元</param>
		/// <param name="io_e">イベント引数</param>
		private void SpinBtnLostFocusEventHandler(object i_sender, KeyboardFocusChangedEventArgs io_e)
		{
			try {
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
				"Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

				//キャンセルボタンをクリックした時や、
				//スピンボックス自身からフォーカスが移る際には
				//範囲チェックを実施しない
				if (io_e.NewFocus != this.CancelButton
					&& io_e.OldFocus != this.BookletSheetsnumericUpDownCtrl) {
					if (!checkParsetLimitValue()) {
						// Marking the preview event handled cancels the focus move, so the user
						// stays in the spin box after the warning.
						io_e.Handled = true;
					}
				}
			} finally {
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 「製本方法」設定変更通知
		/// </summary>
		/// <param name="i_ob">送信元</param>
		/// <param name="io_args">イベント引数</param>
		private void changeBookletPrintMethodEventHandler(object i_ob, PropertyChangedEventArgs io_args)
		{
			try {
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
				"Argument1 = {0} : Argument2 = {1}", i_ob, io_args);

				if (io_args.PropertyName == CDtSelectableControlData<DtBookletPrintMethod>.PROPERTY_NAME_SELECTED_ITEM) {
					var type = SettingsData.BookletPrintMethod.SelectedItem;
					SettingsData.BookletPrintMethod.SelectedItem = type;
					// The sheets-per-set spin box only applies to the divide-into-sets method, so
					// its grid is enabled for that method alone.
					if (type == DtBookletPrintMethod.DivideIntoSets) {
						this.BookletPartSpinBtnGrid.IsEnabled = true;
					} else {
						this.BookletPartSpinBtnGrid.IsEnabled = false;
					}

					// Apply is only ever turned on here, never off; once any setting differs from
					// the document it stays enabled until Apply is clicked, even if the user
					// changes the value back.
					if (!ApplicationButton.IsEnabled
						&& isChangedSettings()) {
						ApplicationButton.IsEnabled = true;
					}
				}
				
			} catch (OutOfMemoryException e) {
				CDtDefines.Logger.LogErrorException(e);
				throw;

			} catch (Exception e) {
				CDtDefines.Logger.LogErrorException(e);
				throw;

			} finally {
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// OKボタンクリック時の処理
		/// </summary>
		/// <param name="i_sender">送信元</param>
		/// <param name="io_args">イベント引数</param>
		private void clickOKButtonEventHandler(object i_sender, RoutedEventArgs io_args)
		{
			try {
				CDtDefines.Logger.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("clickOKButtonEventHandler"), string.Empty);
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
				"Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

				// DialogResult is set only after a passing check, so an out-of-range sheets value
				// keeps the dialog open.
				if (checkParsetLimitValue()) {
					this.DialogResult = true;
				}

			} catch (Exception e) {
				CDtDefines.Logger.LogErrorException(e);
				throw;

			} finally {
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 適用ボタンをクリックした時の処理
		/// </summary>
		/// <param name="i_sender">送信元</param>
		/// <param name="io_args">イベント引数</param>
		protected virtual void clickApplicationButtonEventHandler(object i_sender, EventArgs io_args)
		{
			try {
				CDtDefines.Logger.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("clickApplicationButtonEventHandler"), string.Empty);
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
				"Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

				// If the check fails or no callback is attached, nothing is applied and Apply
				// stays enabled.
				if (checkParsetLimitValue()
					&& BookletDetailDlgApplyEventHandler != null) {
					BookletDetailDlgApplyEventHandler.Invoke(this, io_args);
					// Turning Apply off after the callback means a later edit must again differ
					// from the document's values before Apply comes back.
					ApplicationButton.IsEnabled = false;
				}

			} catch (Exception e) {
				CDtDefines.Logger.LogErrorException(e);
				throw;

			} finally {
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// ダイアログのLoaded処理
		/// </summary>
		/// <param name="i_sender">このイベントの送信者</param>
		/// <param name="io_args">Loadedイベントの値</param>
		private void loadedEventHandler(object i_sender, RoutedEventArgs io_args)
		{
			try {
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
				"Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

				// Places the window in relation to its owner once it has loaded.
				CDtCommonUIControlsUtility.SetWindowStartupLocation(this, this.Owner);


			} catch (Exception e) {
				CDtDefines.Logger.LogErrorException(e);
				throw;

			} finally {
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// ダイアログ初期化処理
		/// </summary>
		///<remarks>
		///文書情報から対象値を取得してダイアログの値を初期化する
		///</remarks>
		private void initializeBookletDetailSettings()
		{
			try {
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

				DtPrintMode printMode = m_dialogUtility.GetFacadeAccessAgent().GetPrintMode();
				// In driver mode none of the controls or values are set from the document; they
				// keep their XAML and default state.
				if (!DtPrintMode.DriverMode.Equals(printMode)) {
					CDtFacadeAccessAgent facadeAgent = m_dialogUtility.GetFacadeAccessAgent();
					// The binding-margin check box is only read from the document and enabled when
					// the facade reports the booklet-center approach as available; otherwise it is
					// disabled and left unloaded.
					if (facadeAgent.IsAvailableApproachBookletCenter()) {
						this.setIsBindingMargin();
						SettingsData.IsBindingMargin.IsEnabled = true;
					} else {
						SettingsData.IsBindingMargin.IsEnabled = false;
					}

					string strSpinButtonTitle = null;
					bool ableMinusNum = false;
					int maxNum = facadeAgent.GetMaxFoldingNumber();
					// A maximum folding number above zero means sets can be divided; zero or below
					// disables the sheets controls and shows the label without a count.
					if (maxNum > 0) {
						ableMinusNum = true;
					}
					SettingsData.BookletPrintMethod.IsEnabled = true;
					this.BookletSheetsnumericUpDownCtrl.IsEnabled = true;
					this.BookletAllRadioButton.IsEnabled = true;
					this.BookletPartPanel.IsEnabled = true;
					this.SpinBottanTitle.IsEnabled = true;
					if (ableMinusNum) {
						SettingsData.BookletSheetsPerSetsMax = maxNum;
						// The sheets value starts at the maximum, so it stays there when the
						// document's value is below one; for example, a maximum of 10 and a stored
						// 0 leaves 10.
						SettingsData.BookletSheetsPerSets = maxNum;
						strSpinButtonTitle = string.Format(CultureInfo.CurrentCulture, this.m_dialogUtility.ResourceManager.FindResource("GL_BND_0057_0008") as string, maxNum);
						this.setBookletPrintMethod();
						// The spin box's initial value is taken after the document's values are
						// read, so it shows the clamped document value instead of the default.
						this.BookletSheetsnumericUpDownCtrl.InitiliazeValue = (double)SettingsData.BookletSheetsPerSets;
					} else {
						this.BookletSheetsnumericUpDownCtrl.IsEnabled = false;
						this.BookletPartRadioButton.IsEnabled = false;
						this.SpinBottanTitle.IsEnabled = false;
						this.BookletLabel.IsEnabled = false;
						strSpinButtonTitle = string.Format(CultureInfo.CurrentCulture, this.m_dialogUtility.ResourceManager.FindResource("BOOKLET_DETAIL_DLG_LABEL_COUNT") as string);
					}
					this.SpinBottanTitle.Content = strSpinButtonTitle;
					// The dialog opens with Apply off because the loaded values equal the
					// document's values.
					ApplicationButton.IsEnabled = false;
				}

			} catch (Exception e) {
				CDtDefines.Logger.LogErrorException(e);
				throw;

			} finally {
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 「とじしろにあわせる」データの取得
		/// </summary>
		private void setIsBindingMargin()
		{
			try {
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				object bookletManuscriptAdjustment = m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.BookletManuscriptAdjustment);

				// A missing attribute is treated as an error and thrown rather than defaulted, so
				// the dialog cannot open with an unknown margin setting.
				if (bookletManuscriptAdjustment == null) {
					throw new InvalidOperationException("印刷設定に「とじ位置に合わせる」属性が存在しない");
				} else if ((DtBookletManuscriptAdjustment)bookletManuscriptAdjustment == DtBookletManuscriptAdjustment.MoveToBindingPosition) {
					this.SettingsData.IsBindingMargin.IsChecked = true;
				} else {
					this.SettingsData.IsBindingMargin.IsChecked = false;
				}

			} catch (Exception e) {
				CDtDefines.Logger.LogErrorException(e);
				throw;
			} finally {
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 「製本方法」と「分冊数」のデータの取得
		/// </summary>
		private void setBookletPrintMethod()
		{
			try {
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				object bookletDeviceAdjustment = m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.BookletPrintMethod);

				if (bookletDeviceAdjustment == null) {
					throw new InvalidOperationException("製本の印刷方法の設定が存在しないです。");
				}

				object bookletSheetsPerSets = m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.BookletSheetsPerSet);
				if (bookletSheetsPerSets == null) {
					throw new InvalidOperationException("分冊数の設定が存在しないです。");
				}

				// Both attributes are checked for null before either is applied, so a missing
				// sheets value leaves the print method untouched.
				SettingsData.BookletPrintMethod.SelectedItem = (DtBookletPrintMethod)bookletDeviceAdjustment;
				int getService = (int)bookletSheetsPerSets;
				
				// A stored value below one is ignored and the maximum set earlier is kept; a value
				// at or above the maximum is clamped to it, for example 25 with a maximum of 10
				// gives 10, while 4 stays 4.
				if (getService >= 1) {
					if (SettingsData.BookletSheetsPerSetsMax <= getService) {
						getService = SettingsData.BookletSheetsPerSetsMax;
					}
					SettingsData.BookletSheetsPerSets = getService;
				}

				// The grid state is set here as well because the print-method change handler is
				// not yet attached when this runs during construction.
				if (SettingsData.BookletPrintMethod.SelectedItem == DtBookletPrintMethod.DivideIntoSets) {
					this.BookletPartSpinBtnGrid.IsEnabled = true;
				} else {
					this.BookletPartSpinBtnGrid.IsEnabled = false;
				}

			} catch (Exception e) {
				CDtDefines.Logger.LogErrorException(e);
				throw;
			} finally {
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 製本物パーセット設定に変更があったことを通知
		/// </summary>
		/// <param name="i_sender">送信元</param>
		/// <param name="io_e">イベント引数</param>
		private void changeBookletSheetsPerSetsEventHandler(object i_sender, PropertyChangedEventArgs io_e)
		{
			try {
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
				"Argument1 = {0} : Argument2 = {1}", i_sender, io_e);
				// Only the sheets-per-set property is acted on; other SettingsData notifications
				// raised on the same event are ignored.
				if (io_e.PropertyName == CDtBookletDetailData.PROPERTY_NAME_BOOKLET_SHEETS) {
					if (!ApplicationButton.IsEnabled
						&& isChangedSettings()) {
						ApplicationButton.IsEnabled = true;
					}
				}
			} finally {
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 「とじしろにあわせる」設定に変更があったことを通知
		/// </summary>
		/// <param name="i_ob">送信元</param>
		/// <param name="io_args">イベント引数</param>
		private void changeIsBindingMarginEventHandler(object i_ob, PropertyChangedEventArgs io_args)
		{
			try {
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
				"Argument1 = {0} : Argument2 = {1}", i_ob, io_args);

				// Only a change of the check state counts; other notifications from the check box
				// data, such as its enabled state, do not touch Apply.
				if (io_args.PropertyName == CDtToggleButtonControlData.PROPERTY_NAME_IS_CHECKED
					&& !ApplicationButton.IsEnabled
					&& isChangedSettings()) {
					ApplicationButton.IsEnabled = true;
				}
				
			} catch (OutOfMemoryException e) {
				CDtDefines.Logger.LogErrorException(e);
				throw;

			} catch (Exception e) {
				CDtDefines.Logger.LogErrorException(e);
				throw;

			} finally {
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 設定情報に変更があるか確認（printModeの影響を受けるため、変更がないならApplyボタンをEnabledにできない）
		/// </summary>
		/// <returns>変更があればTrue</returns>
		private bool isChangedSettings()
		{
			bool retBool = false;
			try {
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				// The document's values are read again on every call, so the comparison is always
				// against the current document and not a copy taken when the dialog opened.
				bool IsBindingMargin = Convert.ToBoolean(m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.BookletManuscriptAdjustment), CultureInfo.InvariantCulture);
				if (IsBindingMargin != SettingsData.IsBindingMargin.IsChecked) {
					retBool = true;
				}
				// The checks run in order, margin, then print method, then sheets, and stop at the
				// first difference; for example, if the document holds 3 sheets and the spin box
				// holds 5 with the other two equal, the result is true.
				if (!retBool) {
					DtBookletPrintMethod method = (DtBookletPrintMethod)m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.BookletPrintMethod);
					if (method != SettingsData.BookletPrintMethod.SelectedItem) {
						retBool = true;
					}
				}

				if (!retBool) {
					// The sheets attribute is converted rather than cast, so the value is compared
					// as an int however the document stores it.
					int sheets = Convert.ToInt32(m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.BookletSheetsPerSet), CultureInfo.InvariantCulture);
					if (sheets != SettingsData.BookletSheetsPerSets) {
						retBool = true;
					}
				}
			} catch (Exception e) {
				CDtDefines.Logger.LogErrorException(e);
				throw;
			} finally {
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
				"Return = {0}", retBool);
			}
			return retBool;
		}
	}
}
