/*
 * Shows a modal dialog for entering a new fax recipient or editing an existing one, and writes the
 * accepted values into a CDtFaxAddress that callers read through TargetAddress. The constructor
 * unpacks a six-element data array, tags and filters the two combo boxes, and fills the fields
 * when an address is passed in. Each input event recomputes which controls are enabled through the
 * shared setEnable helpers. OK and Next both run setAddAddressData, which validates the fields in
 * a fixed order and copies them into the address. OK then closes the dialog, while Next passes the
 * address to the Recipient list through a delegate and clears the form for another entry.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
/// <summary>
/// FaxSendAddDialog.xaml の相互作用ロジック
/// </summary>
public sealed partial class CDtFaxSendAddDialog : Window
{
	#region Proterties

	/// <summary>
	/// Returns the address that was passed in, or the one setAddAddressData created. A passed-in
	/// address is updated in place, so after OK the caller's own object already holds the edited
	/// values.
	/// </summary>
	internal CDtFaxAddress TargetAddress
	{
		get{ return m_targetAddress; }
	}

	/// <summary>
	/// This declaration hides the property that Window itself has, so assigning it here never
	/// closes the window, and each handler calls Close explicitly. The constructor sets it to
	/// false, OK sets it to true, and Next sets it to true only while the recipient delegate runs.
	/// </summary>
	public Nullable<bool> DialogResult{ get; set;}

	#endregion
	#region Private Fields

	// ファックスナンバー確認入力欄の利用可否フラグ
	private Boolean m_faxNumberConfirmEnabled = true;

	/// <summary>
	/// Stays null for a new recipient until the first successful setAddAddressData. Every later
	/// Next reuses the same instance.
	/// </summary>
	private CDtFaxAddress m_targetAddress = null;

	/// <summary>
	/// A bit mask of the communication modes the device allows, read by
	/// checkEnableCommunicationModeItems. The cast from the data array unboxes, so element 3 must
	/// be a boxed Int16.
	/// </summary>
	private Int16 m_communicationMode = 0;

	/// <summary>
	/// Copied from the ISDN device flag. When it is false, setEnableISDNSubAddress leaves the ISDN
	/// check box untouched.
	/// </summary>
	private Boolean m_isdnSubAddressEnabled = false;

	// [Recipient]タブの追加処理実行のためのデリゲート
	private Delegate m_updateRecipientListDelegate = null;

	#endregion
	#region Constructors
	/// <summary>
	/// 送信先アドレスの追加ダイアログを初期化する
	/// </summary>
	/// <param name="i_ownerWindow">親ダイアログへの参照</param>
	/// <param name="i_title">ダイアログのタイトル</param>
	/// <param name="i_individualData">ダイアログ個有に渡されるデータ配列</param>

	public CDtFaxSendAddDialog(Window i_ownerWindow, String i_title , params Object[] i_individualData)
	{
		// The finally block writes the end-of-function log even if setup throws.
		try
		{
			CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name
				+ "." + MethodBase.GetCurrentMethod().Name);

			// The controls must exist before any of the m_ fields below are touched.
			InitializeComponent();

			DialogResult = false;

			CDtFaxSendDialogCommon.InitializeDialogProperty(this, i_ownerWindow, i_title, null);

			// Setup runs only when exactly six elements arrive. Any other count leaves every
			// control as the markup defines it, with no combo box tags set.
			if ((i_individualData != null) && (i_individualData.Length == 6))
			{
				// FコードＰＤＬ使用可否フラグ
				Boolean? fCodePdlEnable = i_individualData[0] as Boolean?;
				// 対象アドレス
				m_targetAddress = i_individualData[1] as CDtFaxAddress;
				// ISDN サブアドレス機器使用可否フラグ
				Boolean? isdnSubAddressDeviceEnable = i_individualData[2] as Boolean?;
				// 機器設定の設定項目１
				m_communicationMode = (Int16)i_individualData[3];
				// [Recipient]タブの送信先アドレス追加処理実行のためのデリゲート
				m_updateRecipientListDelegate = i_individualData[4] as Delegate;
				// ファックスナンバー確認入力欄の使用可否フラグ
				Boolean? faxNumberConfirmEnabled = i_individualData[5] as Boolean?;

				// コンボボックスの必要な項目設定
				setComboBoxItemsData();

				// OKボタン、次へボタンを非活性にする
				m_okButton.IsEnabled = false;
				// Both buttons start disabled; setEnableOkAndNextButton turns them on once all
				// required fields have values.
				m_nextButton.IsEnabled = false;

				// ファックス番号確認欄を非活性にする
				m_confirmBox.IsEnabled = false;

				// 送信先アドレス入力ボックスにフォーカスを当てる
				m_nameBox.Focus();

				// A null flag keeps the default of true, so the confirm field stays in use.
				if(faxNumberConfirmEnabled != null)
				{
					m_faxNumberConfirmEnabled = (Boolean)faxNumberConfirmEnabled;

					// ファックスナンバー確認入力欄を非活性にする
					if (!m_faxNumberConfirmEnabled)
					{
						// Only the label is disabled here. The confirm box itself stays disabled
						// because textBoxTextChangedHandler never enables it while this flag is
						// false.
						m_confirmLabel.IsEnabled = false;
					}
				}

				// ＦコードＰＤＬ使用可否があればチェック
				if (fCodePdlEnable != null
					&& fCodePdlEnable == false)
				{
					// A null PDL flag is treated like true and leaves the F-code check box usable.
					m_fcodeCheckBox.IsEnabled = false;
				}

				// ｉＳＤＮサブアドレス機器使用可否があればチェック
				if (isdnSubAddressDeviceEnable != null)
				{
					if (isdnSubAddressDeviceEnable == false)
					{
						m_isdnSubAddressCheckBox.IsEnabled = false;
					}
					// The ISDN flag is stored only when it is non-null, so a null flag keeps
					// m_isdnSubAddressEnabled false.
					m_isdnSubAddressEnabled = (Boolean)isdnSubAddressDeviceEnable;
				}

				// 送信先アドレスに対象アドレスが指定されている場合
				if (m_targetAddress != null)
				{
					// ダイアログに各値を設定と共に、Next ボタンを非表示にする。
					m_nameBox.Text = m_targetAddress.FaxSendToName;
					m_faxNumberBox.Text = m_targetAddress.FaxNumber;

					// With confirmation turned off, the confirm text is emptied so that
					// isErrorConfirm and the button rule do not depend on it.
					if (m_faxNumberConfirmEnabled)
					{
						m_confirmBox.Text = m_targetAddress.FaxNumber;
					}
					else
					{
						m_confirmBox.Text = string.Empty;
					}

					// An F-code counts as present only when the string is non-empty; an empty or
					// null FCode clears both boxes.
					Boolean hasFCode = false;
					if (!string.IsNullOrEmpty(m_targetAddress.FCode))
					{
						hasFCode = true;
						m_fcodeBox.Text = m_targetAddress.FCode;
						m_fcodePasswordBox.Password = m_targetAddress.FCodePassword;
					}
					else
					{
						m_fcodeBox.Text = String.Empty;
						m_fcodePasswordBox.Password = String.Empty;
					}

					// A PDL flag of false wins over a stored F-code: the box stays unchecked and
					// disabled even though the text fields were filled.
					if (fCodePdlEnable == false)
					{
						m_fcodeCheckBox.IsEnabled = fCodePdlEnable.Value;
					}
					else if (hasFCode)
					{
						m_fcodeCheckBox.IsChecked = true;
					}
					// The stored mode doubles as the combo index. It is restored only when it
					// falls inside the item range and that item was left visible by
					// setComboBoxItemsData. Otherwise the selection stays where
					// setComboBoxItemsData put it, either the G3/G4 fallback or none.
					if (m_targetAddress.CommunicationMode != (Int16)DtCommunicationMode.Undefined)
					{
						if ((m_targetAddress.CommunicationMode >= 0)
							&& (m_targetAddress.CommunicationMode < m_communicationModeComboBox.Items.Count)
							&& (((ComboBoxItem)m_communicationModeComboBox.Items.GetItemAt(m_targetAddress.CommunicationMode)).Visibility == Visibility.Visible))
						{
							m_communicationModeComboBox.SelectedIndex = m_targetAddress.CommunicationMode;
						}
					}
					else
					{
						// An undefined stored mode clears the selection, so OK stays disabled
						// until the user picks a mode.
						m_communicationModeComboBox.SelectedIndex = -1;
					}

					// Example: a stored IP dial type with a stored G3/G4 mode shows Normal,
					// because the IP entry is only meaningful for the IP-FAX mode.
					if (m_targetAddress.DialNumberType != (Int16)DtDialNumberType.Undefined)
					{
						// 電話番号種別設定が指定されていて（ただし電話番号はIP）
						// かつ通信種別を変更した場合 ⇒ 初期表示は一般とする
						if ((m_targetAddress.DialNumberType == (Int16)DtDialNumberType.Ip)
							 && (m_communicationModeComboBox.SelectedIndex != (Int16)DtCommunicationModeSelectedIndex.IpFaxOnly))
						{
							m_dialNumberTypeComboBox.SelectedIndex = (Int16)DtDialNumberType.Normal;
						}
						else
						{
							m_dialNumberTypeComboBox.SelectedIndex = m_targetAddress.DialNumberType;
						}
					}
					else
					{
						m_dialNumberTypeComboBox.SelectedIndex = -1;
					}

					// As with the F-code, a device flag of false overrides a stored subaddress and
					// keeps the box unchecked.
					if (isdnSubAddressDeviceEnable == false)
					{
						m_isdnSubAddressCheckBox.IsEnabled = false;
					}
					else if (!string.IsNullOrEmpty(m_targetAddress.ISDNSubAddress))
					{
						m_isdnSubAddressCheckBox.IsChecked = true;
					}

					// The subaddress text is copied even when the check box stays unchecked or
					// disabled.
					m_isdnSubAddressBox.Text = m_targetAddress.ISDNSubAddress;
					// Next is hidden when editing, because it only makes sense for adding several
					// new recipients in a row.
					m_nextButton.Visibility = Visibility.Collapsed;
				}
				// The order matters: the dial-type entries depend on the mode selection, the label
				// depends on the dial-type selection that the previous call may have changed, and
				// ISDN enablement depends on the mode.
				setEnableDialNumberTypeItems();

				setFaxNumberLabel();

				setEnableISDNSubAddress();
			}
		}
		finally
		{
			CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
				+ "." + MethodBase.GetCurrentMethod().Name);
		}
	}

	#endregion

	#region EventHandler
	/// <summary>
	/// コマンドコントロールの Click イベントハンドラ
	/// </summary>
	/// <param name="sender">イベント発生元</param>
	/// <param name="e">イベント発生元</param>
	private void okButtonClickHandler(Object sender, RoutedEventArgs e)
	{
		try
		{
			// On a validation failure the dialog stays open; the failing validator has already
			// shown its message and moved focus to the field.
			CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name
				+ "." + MethodBase.GetCurrentMethod().Name);

			// 入力ボックスのデータを取得し、送信先アドレスを設定する。
			if (setAddAddressData())
			{
				DialogResult = true;
				Close();
			}
		}
		finally
		{
			CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
				+ "." + MethodBase.GetCurrentMethod().Name);
		}
	}
	/// <summary>
	/// コマンドコントロールの Click イベントハンドラ
	/// </summary>
	/// <param name="sender">イベント発生元</param>
	/// <param name="e">イベント発生元</param>
	private void cancelButtonClickHandler(Object sender, RoutedEventArgs e)
	{
		// Cancel closes without validating, and leaves TargetAddress as it was.
		DialogResult = false;
		Close();
	}

	/// <summary>
	/// Adds the current entry without closing the dialog. The delegate runs synchronously on the
	/// dispatcher with no arguments and must return a Boolean that is true when the recipient list
	/// is full. Because the next entry writes into the same m_targetAddress, the delegate has to
	/// take what it needs during this call.
	/// </summary>
	private void nextButtonClickHandler(Object sender, RoutedEventArgs e)
	{
		try
		{
			CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name
				+ "." + MethodBase.GetCurrentMethod().Name);

			// 入力ボックスのデータを取得し、送信先アドレスを設定する。
			if (setAddAddressData())
			{
				DialogResult = true;

				// [Recipient]タブに送信先アドレスを追加する。
				// [Recipient]タブの送信先リストが満杯の場合はtrueとなる。
				Boolean isFull = false;
				if (m_updateRecipientListDelegate != null)
				{
					// [Recipient]タブの送信先アドレス追加処理実行
					isFull = (Boolean)this.Dispatcher.Invoke(m_updateRecipientListDelegate);
				}

				// [Recipient]タブの送信先リストに空きがある場合
				if (!isFull)
				{
					// The fields are cleared only when the list still has room. When it is full,
					// the values stay on screen and the dialog stays open.
					m_nameBox.Text = string.Empty;
					m_faxNumberBox.Text = string.Empty;
					m_confirmBox.Text = string.Empty;
					m_fcodeCheckBox.IsChecked = false;
					m_fcodeBox.Text = string.Empty;
					m_fcodePasswordBox.Password = string.Empty;
					m_isdnSubAddressCheckBox.IsChecked = false;
					m_isdnSubAddressBox.Text = string.Empty;
					m_okButton.IsEnabled = false;
					m_nextButton.IsEnabled = false;
					m_confirmBox.IsEnabled = false;
					m_nameBox.Focus();
				}
			}

			// Reset on every path, including a failed validation, so the dialog's result is true
			// only while the delegate runs.
			DialogResult = false;
		}
		finally
		{
			CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
				+ "." + MethodBase.GetCurrentMethod().Name);
		}
	}
	/// <summary>
	/// コマンドコントロールの TextChanged イベントハンドラ
	/// </summary>
	/// <param name="sender">イベント発生元</param>
	/// <param name="e">イベント発生元</param>
	private void textBoxTextChangedHandler(Object sender, TextChangedEventArgs e)
	{
		// The button rule runs first; the confirm box below becomes enabled only when a fax number
		// exists and confirmation is in use.
		setEnableOkAndNextButton();

		// [FaxNumber]の入力値がなければ [Confirm] を入力不可に
		if (m_faxNumberBox.Text.Length == 0)
		{
			m_confirmBox.IsEnabled = false;

		}
		else if(m_faxNumberConfirmEnabled)
		{
			m_confirmBox.IsEnabled = true;
		}
		else
		{
			m_confirmBox.IsEnabled = false;
		}
	}

	/// <summary>
	/// コマンドコントロールの Checked イベントハンドラ
	/// </summary>
	/// <param name="sender">イベント発生元</param>
	/// <param name="e">イベント発生元</param>
	private void fcodeCheckBoxCheckedHandler(Object sender, RoutedEventArgs e)
	{
		setEnableOkAndNextButton();

		// Reads the current state rather than the event kind, so the same handler serves both
		// checking and unchecking.
		m_fcodeLabel.IsEnabled = m_fcodeCheckBox.IsChecked.Value;
		m_fcodeBox.IsEnabled = m_fcodeCheckBox.IsChecked.Value;
		m_fcodePasswordLabel.IsEnabled = m_fcodeCheckBox.IsChecked.Value;
		m_fcodePasswordBox.IsEnabled = m_fcodeCheckBox.IsChecked.Value;
	}
	/// <summary>
	/// コマンドコントロールの Checked イベントハンドラ
	/// </summary>
	/// <param name="sender">イベント発生元</param>
	/// <param name="e">イベント発生元</param>
	private void isdnSubAddressCheckBoxCheckedHandler(Object sender, RoutedEventArgs e)
	{
		setEnableOkAndNextButton();

		// Same pattern as the F-code handler: the label and the text box follow the check box
		// state.
		m_isdnSubAddressLabel.IsEnabled = m_isdnSubAddressCheckBox.IsChecked.Value;
		m_isdnSubAddressBox.IsEnabled = m_isdnSubAddressCheckBox.IsChecked.Value;
	}
	/// <summary>
	/// コマンドコントロールの SelectionChanged イベントハンドラ
	/// </summary>
	/// <param name="sender">イベント発生元</param>
	/// <param name="e">イベント発生元</param>
	private void communicationModeSelectionChangedEventHandler(Object sender, SelectionChangedEventArgs e)
	{
		setEnableOkAndNextButton();
		// The dial-type refresh may change the dial-type selection, and the ISDN refresh may
		// uncheck its box; both in turn affect the button rule computed above.
		setEnableDialNumberTypeItems();
		setEnableISDNSubAddress();
	}
	/// <summary>
	/// コマンドコントロールの SelectionChanged イベントハンドラ
	/// </summary>
	/// <param name="sender">イベント発生元</param>
	/// <param name="e">イベント発生元</param>
	private void dialNumberTypeSelectionChangedEventHandler(Object sender, SelectionChangedEventArgs e)
	{
		setEnableOkAndNextButton();
		// The label text follows the newly selected dial type.
		setFaxNumberLabel();
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// ダイアログを表示する。
	/// </summary>
	/// <returns>ボタン コントロールの結果　True/False/nullのいずれか</returns>
	public Nullable<Boolean> ShowDialog()
	{
		Nullable<Boolean> dialogResult = null;
		try
		{
			CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name
				+ "." + MethodBase.GetCurrentMethod().Name);

			// The returned value comes from the base window and can differ from this class's
			// DialogResult property, so both are logged.
			dialogResult = base.ShowDialog();
		}
		finally
		{
			// DialogResult クラスのプロパティは ShowDialog の戻り値と異なるので、戻り値は元値で表示する
			CDtDefines.Logger.LogCommand(false, this.ToString(), "DialogResult[{0}]",  DialogResult);
			CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
				+ "." + MethodBase.GetCurrentMethod().Name, "dialogResult[{0}]", dialogResult);
		}
		return dialogResult;
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// 名称欄に入力された値のバイト数が規定値を超えていないかをチェックする。
	/// </summary>
	/// <returns>エラー有無</returns>
	private Boolean isErrorName()
	{
		// 名称欄が空の場合はチェックしない
		if (string.IsNullOrEmpty(m_nameBox.Text))
		{
			// An empty name passes, because setAddAddressData then stores the fax number as the
			// name.
			return false;
		}

		// The limit is 85 bytes as counted by IsByteCountOver. The same limit is used when the fax
		// number is cut down to serve as the name.
		if (CDtFaxSendDialogCommon.IsByteCountOver(m_nameBox.Text, 85))
		{
			String resType = "UFX10002";
			CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(
												"MG_OTB_0048", new Object[] { resType });
			CDtMessageBoxHelper.ShowMessageBox((Window)this, messageData);
			
			// 対象オブジェクトへフォーカスを当てる
			Keyboard.Focus(m_nameBox);
			return true;
		}
		return false;
	}

	/// <summary>
	/// ファックスナンバー欄に入力された値のバイト数が規定値を超えていないかをチェックする。
	/// </summary>
	/// <param name="i_isIPFax">IP-FAX通信かどうか</param>
	/// <param name="i_dialNumberType">電話番号種別</param>
	/// <returns>エラー有無</returns>
	private Boolean isErrorFaxNumber(Boolean i_isIPFax, Int16 i_dialNumberType)
	{
		// The IP-FAX path allows up to 120 bytes, but it reports an error only for the Normal or
		// IP dial types; any other type passes this length check.
		if (i_isIPFax)
		{
			// ＩＰによるファックス送信の場合

			if (CDtFaxSendDialogCommon.IsByteCountOver(m_faxNumberBox.Text, 120))
			{
				if (i_dialNumberType == (Int16)DtDialNumberType.Normal)
				{
					String resType = "UFX10012";
					CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(
														"MG_OTB_0138", new Object[] { resType });
					CDtMessageBoxHelper.ShowMessageBox((Window)this, messageData);

					// 対象オブジェクトへフォーカスを当てる
					Keyboard.Focus(m_faxNumberBox);
					return true;
				}
				else if (i_dialNumberType == (Int16)DtDialNumberType.Ip)
				{
					String resType = "UFX10013";
					CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(
														"MG_OTB_0139", new Object[] { resType });
					CDtMessageBoxHelper.ShowMessageBox((Window)this, messageData);

					// 対象オブジェクトへフォーカスを当てる
					Keyboard.Focus(m_faxNumberBox);
					return true;
				}
			}
		}
		else
		{
			// G3/G4 によるファックス送信の場合

			Boolean existsError = false;

			// ISDNサブアドレスが利用可能で、ISDNサブアドレスが入力されている場合
			Boolean isIsdn = false;
			String faxNumber = m_faxNumberBox.Text ;

			// Subaddress rules apply only when the ISDN check box is enabled, checked, and
			// non-empty. In that case the number and the subaddress are measured together.
			if (m_isdnSubAddressCheckBox.IsEnabled)
			{
				if (m_isdnSubAddressCheckBox.IsChecked.Value
					&& !string.IsNullOrEmpty(m_isdnSubAddressBox.Text))
				{
					isIsdn = true;

					faxNumber += m_isdnSubAddressBox.Text;

					// Two limits apply: 44 bytes for the raw concatenation, then 37 after
					// ReplaceFaxNumber. Example: a 40-byte number plus a 5-byte subaddress is 45
					// bytes and fails the first limit.
					existsError = CDtFaxSendDialogCommon.IsByteCountOver(faxNumber, 44);
					if(!existsError)
					{
						existsError = CDtFaxSendDialogCommon.IsByteCountOver(CDtFaxSendDialogCommon.ReplaceFaxNumber(faxNumber), 37);
					}
					if (existsError)
					{
						String resType = "UFX10014";
						CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(
															"MG_OTB_0137", new Object[] { resType });
						CDtMessageBoxHelper.ShowMessageBox((Window)this, messageData);

						// 対象オブジェクトへフォーカスを当てる
						Keyboard.Focus(m_faxNumberBox);
						return true;
					}
				}
			}

			// Without a subaddress, the number alone gets one byte more on each limit: 45 raw and
			// 38 after ReplaceFaxNumber.
			if (!isIsdn)
			{
				existsError = CDtFaxSendDialogCommon.IsByteCountOver(m_faxNumberBox.Text, 45);
				if(!existsError)
				{
					existsError = CDtFaxSendDialogCommon.IsByteCountOver(
						CDtFaxSendDialogCommon.ReplaceFaxNumber(m_faxNumberBox.Text), 38);
				}
				if (existsError)
				{
					String resType = "UFX10004";
					CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(
														"MG_OTB_0050", new Object[] { resType });
					CDtMessageBoxHelper.ShowMessageBox((Window)this, messageData);

					// 対象オブジェクトへフォーカスを当てる
					Keyboard.Focus(m_faxNumberBox);
					return true;
				}
			}
		}

		// The non-ASCII check runs for both the IP-FAX and G3/G4 paths after the length checks
		// pass. Only the message differs, one text for the IP dial type on IP-FAX and another for
		// everything else.
		if (!CDtFaxSendDialogCommon.IsValueOfAscII(m_faxNumberBox.Text))
		{
			if (i_isIPFax && (i_dialNumberType == (Int16)DtDialNumberType.Ip))
			{
				String resType = "UFX10015";
				CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(
													"MG_OTB_0140", new Object[] { resType });
				CDtMessageBoxHelper.ShowMessageBox((Window)this, messageData);
			}
			else
			{
				String resType = "UFX10005";
				CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(
													"MG_OTB_0051", new Object[] { resType });
				CDtMessageBoxHelper.ShowMessageBox((Window)this, messageData);
			}
			// 対象オブジェクトへフォーカスを当てる
			Keyboard.Focus(m_faxNumberBox);
			return true;
		}

		return false;
	}

	/// <summary>
	/// ファックスナンバー確認欄に入力された値がファックスナンバー欄と一致するかを
	/// チェックする。
	/// </summary>
	/// <param name="i_dialNumberType">電話番号種別</param>
	/// <returns>エラー有無</returns>
	private Boolean isErrorConfirm(Int16 i_dialNumberType)
	{
		// ファックスナンバー確認欄の使用不可時はチェックしない
		if (!m_faxNumberConfirmEnabled)
		{
			// With confirmation turned off there is nothing to compare, since the constructor
			// emptied the confirm box.
			return false;
		}

		// An exact, case-sensitive string comparison. As with the length checks, a mismatch is
		// reported only for the Normal or IP dial types.
		if (m_faxNumberBox.Text != m_confirmBox.Text)
		{
			if (i_dialNumberType == (Int16)DtDialNumberType.Normal)
			{
				String resType = "UFX10001";
				CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(
													"MG_OTB_0044", new Object[] { resType });
				CDtMessageBoxHelper.ShowMessageBox((Window)this, messageData);

				// 対象オブジェクトへフォーカスを当てる
				Keyboard.Focus(m_confirmBox);
				return true;
			}
			else if (i_dialNumberType == (Int16)DtDialNumberType.Ip)
			{
				String resType = "UFX10016";
				CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(
													"MG_OTB_0136", new Object[] { resType });
				CDtMessageBoxHelper.ShowMessageBox((Window)this, messageData);

				// 対象オブジェクトへフォーカスを当てる
				Keyboard.Focus(m_confirmBox);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// F コードの入力欄に入力された値のバイト数が規定値を超えていないかをチェックする。
	/// </summary>
	/// <returns>エラー有無</returns>
	private Boolean isErrorFCode()
	{
		// The checks run in this order: 20-byte limit, then leading space, then the
		// allowed-character set. Only the first failure is reported.
		if (CDtFaxSendDialogCommon.IsByteCountOver(m_fcodeBox.Text, 20))
		{
			String resType = "UFX10006";
			CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(
												"MG_OTB_0103", new Object[] { resType });
			CDtMessageBoxHelper.ShowMessageBox((Window)this, messageData);

			// 対象オブジェクトへフォーカスを当てる
			Keyboard.Focus(m_fcodeBox);
			return true;
		}
		else if (CDtFaxSendDialogCommon.IsValueOfHeadSpace(m_fcodeBox.Text))
		{
			String resType = "UFX10017";
			CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(
												"MG_OTB_0146", new Object[] { resType });
			CDtMessageBoxHelper.ShowMessageBox((Window)this, messageData);

			// 対象オブジェクトへフォーカスを当てる
			Keyboard.Focus(m_fcodeBox);
			return true;
		}
		else if (!CDtFaxSendDialogCommon.IsValueOfNumberAndSymbolAndSpace(m_fcodeBox.Text, true))
		{
			String resType = "UFX10007";
			CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(
												"MG_OTB_0104", new Object[] { resType });
			CDtMessageBoxHelper.ShowMessageBox((Window)this, messageData);

			// 対象オブジェクトへフォーカスを当てる
			Keyboard.Focus(m_fcodeBox);
			return true;
		}
		return false;
	}

	/// <summary>
	/// F コードパスワードの入力欄に入力された値のバイト数が規定値を超えていないか
	/// チェックする。
	/// </summary>
	/// <returns>エラー有無</returns>
	private Boolean isErrorFCodePassword()
	{
		// Same three checks and limit as the F-code itself, reusing the same message IDs but with
		// different resource types.
		if (CDtFaxSendDialogCommon.IsByteCountOver(m_fcodePasswordBox.Password, 20))
		{
			String resType = "UFX10008";
			CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(
													"MG_OTB_0103", new Object[] { resType });
			CDtMessageBoxHelper.ShowMessageBox((Window)this, messageData);

			// 対象オブジェクトへフォーカスを当てる
			Keyboard.Focus(m_fcodePasswordBox);
			return true;
		}
		else if (CDtFaxSendDialogCommon.IsValueOfHeadSpace(m_fcodePasswordBox.Password))
		{
			String resType = "UFX10018";
			CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(
													"MG_OTB_0146", new Object[] { resType });
			CDtMessageBoxHelper.ShowMessageBox((Window)this, messageData);

			// 対象オブジェクトへフォーカスを当てる
			Keyboard.Focus(m_fcodePasswordBox);
			return true;
		}
		else if (!CDtFaxSendDialogCommon.IsValueOfNumberAndSymbolAndSpace(m_fcodePasswordBox.Password, true))
		{
			String resType = "UFX10009";
			CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(
													"MG_OTB_0104", new Object[] { resType });
			CDtMessageBoxHelper.ShowMessageBox((Window)this, messageData);

			// 対象オブジェクトへフォーカスを当てる
			Keyboard.Focus(m_fcodePasswordBox);
			return true;
		}
		return false;
	}

	/// <summary>
	/// ISDN サブアドレスの入力欄に入力された値のバイト数が
	/// 規定値を超えていないかをチェックする。
	/// </summary>
	/// <returns>エラー有無</returns>
	private Boolean isErrorISDNSubAddress()
	{
		// The subaddress allows 19 bytes. Its character check passes false where the F-code checks
		// pass true.
		if (CDtFaxSendDialogCommon.IsByteCountOver(m_isdnSubAddressBox.Text, 19))
		{
			String resType = "UFX10010";
			CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(
													"MG_OTB_0141", new Object[] { resType });
			CDtMessageBoxHelper.ShowMessageBox((Window)this, messageData);

			// 対象オブジェクトへフォーカスを当てる
			Keyboard.Focus(m_isdnSubAddressBox);
			return true;
		}
		else if (!CDtFaxSendDialogCommon.IsValueOfNumberAndSymbolAndSpace(m_isdnSubAddressBox.Text, false))
		{
			String resType = "UFX10011";
			CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(
													"MG_OTB_0142", new Object[] { resType });
			CDtMessageBoxHelper.ShowMessageBox((Window)this, messageData);

			// 対象オブジェクトへフォーカスを当てる
			Keyboard.Focus(m_isdnSubAddressBox);
			return true;
		}
		return false;
	}

	/// <summary>
	/// 必須項目の入力値に応じて OK ボタン、次へボタンの有効/無効を設定する
	/// </summary>
	private void setEnableOkAndNextButton()
	{
		// The guard allows this method to run before both buttons exist.
		if ((m_okButton != null) && (m_nextButton != null))
		{
			// All conditions must hold together: a fax number; a confirm value unless confirmation
			// is off; F-code text if its box is checked; subaddress text if its box is checked;
			// and a selection in both combo boxes.
			if (m_faxNumberBox.Text.Length != 0
				// Confirm 入力欄無効の場合は無条件に条件クリア
				&& (m_confirmBox.Text.Length != 0 || m_faxNumberConfirmEnabled == false)
				// F コード利用があり、入力値が無ければ OK ボタン無効
				&& ((m_fcodeCheckBox.IsChecked != true) || (m_fcodeBox.Text.Length != 0))
				// ISDN サブアドレス利用があり、入力値が無ければ OK ボタン無効
				&& ((m_isdnSubAddressCheckBox.IsChecked != true) || (m_isdnSubAddressBox.Text.Length != 0))
				// 通信種別が選択されていない、または、電話番号種別が選択されていない場合は
				// OK ボタン無効
				&& ((m_communicationModeComboBox.SelectedIndex != -1)
				&& (m_dialNumberTypeComboBox.SelectedIndex != -1)))
			{
				m_okButton.IsEnabled = true;
				m_nextButton.IsEnabled = true;
			}
			else
			{
				m_okButton.IsEnabled = false;
				m_nextButton.IsEnabled = false;
			}
		}
	}

	/// <summary>
	/// ファクス番号、ファクス番号確認のラベルの名称を電話番号種別によって設定する。
	/// </summary>
	private void setFaxNumberLabel()
	{
		if((m_dialNumberTypeComboBox != null) && (m_faxNumberLabel != null))
		{
			ComboBoxItem selectItem = (ComboBoxItem)m_dialNumberTypeComboBox.SelectedItem;
			// Only the Normal tag gets the first label pair. The IP tag, and also an empty
			// selection, get the second pair.
			if(selectItem != null && selectItem.Tag != null && ((Int16)selectItem.Tag == (Int16)DtDialNumberType.Normal))
			{
				m_faxNumberLabel.Content = (String)FindResource("GL_OTB_0011_0003");
				m_confirmLabel.Content = (String)FindResource("GL_OTB_0011_0004");
			}
			else
			{
				m_faxNumberLabel.Content = (String)FindResource("GL_OTB_0011_0011");
				m_confirmLabel.Content = (String)FindResource("GL_OTB_0011_0012");
			}
		}
	}

	/// <summary>
	/// 通信種別によって、電話番号の種別設定の有効•無効を設定する
	///   「IP-FAX 通信」の場合は有効で、電話番号IPを表示する
	///   それ以外の場合は無効で、電話番号IPを表示しない
	/// </summary>
	private void setEnableDialNumberTypeItems()
	{
		// The method relies on exactly two dial-type entries, with entry 1 tagged as the IP type
		// by setComboBoxItemsData.
		if ((m_dialNumberTypeComboBox != null)
		 && (m_dialNumberTypeComboBox.Items.Count == 2))
		{
			ComboBoxItem comboBoxItem =  (ComboBoxItem)m_dialNumberTypeComboBox.Items.GetItemAt(1);
			if (comboBoxItem != null)
			{
				ComboBoxItem selectItem = (ComboBoxItem)m_communicationModeComboBox.SelectedItem;
				if((selectItem != null) && (selectItem.Tag != null)
				&& ((Int16)selectItem.Tag == (Int16)DtCommunicationModeSelectedIndex.IpFaxOnly))
				{
					// Only the IP-FAX mode lets the user choose a dial type and makes the IP entry
					// visible.
					m_dialNumberTypeComboBox.IsEnabled = true;
					comboBoxItem.Visibility = Visibility.Visible;
				}
				else
				{
					// For every other mode, including no selection, the IP entry is hidden, an IP
					// or empty selection is moved to the Normal index, and the combo is locked.
					comboBoxItem.Visibility = Visibility.Collapsed;
					selectItem = (ComboBoxItem)m_dialNumberTypeComboBox.SelectedItem;
					if((selectItem != null) && (selectItem.Tag != null)
						&& ((Int16)selectItem.Tag == (Int16)DtDialNumberType.Ip))
					{
						m_dialNumberTypeComboBox.SelectedIndex = (Int16)DtDialNumberType.Normal;
					}
					if (m_dialNumberTypeComboBox.SelectedIndex == (Int16)DtDialNumberTypeSelectedIndex.NoSelected)
					{
						m_dialNumberTypeComboBox.SelectedIndex = (Int16)DtDialNumberType.Normal;
					}
					m_dialNumberTypeComboBox.IsEnabled = false;
				}
			}
		}
	}

	/// <summary>
	///  送信先ポップアップ（ファックス登録/変更）画面が表示された時のファクス通信種別、
	///  番号種別の初期値を設定する
	/// </summary>
	private void setComboBoxItemsData()
	{
		// ファクス通信種別コンボボックスのパラメータ値設定
		if((m_communicationModeComboBox != null)
			&& (m_communicationModeComboBox.Items != null)
			&& (m_communicationModeComboBox.Items.Count == 5))
		{
			// Becomes true only if one of the four non-G3/G4 modes is allowed. G3/G4 visibility
			// alone never makes it true.
			Boolean existsEnableItems = false;
			ComboBoxItem comboBoxItem = null;
			comboBoxItem = (ComboBoxItem)m_communicationModeComboBox.Items.GetItemAt((Int32)DtCommunicationModeSelectedIndex.T30Only);
			// Each item's Tag is set to its own index. Later code compares Tags rather than
			// positions, and the index is the value stored as CommunicationMode.
			comboBoxItem.Tag = (Int16)DtCommunicationModeSelectedIndex.T30Only;
			comboBoxItem.Visibility = checkEnableCommunicationModeItems(DtCommunicationMode.G3G4);

			comboBoxItem = (ComboBoxItem)m_communicationModeComboBox.Items.GetItemAt((Int32)DtCommunicationModeSelectedIndex.IpFaxOnly);
			comboBoxItem.Tag = (Int16)DtCommunicationModeSelectedIndex.IpFaxOnly;
			comboBoxItem.Visibility = checkEnableCommunicationModeItems(DtCommunicationMode.Intranet);
			if (comboBoxItem.Visibility == Visibility.Visible)
			{
				existsEnableItems = true;
			}

			comboBoxItem = (ComboBoxItem)m_communicationModeComboBox.Items.GetItemAt((Int32)DtCommunicationModeSelectedIndex.NgnFlet);
			comboBoxItem.Tag = (Int16)DtCommunicationModeSelectedIndex.NgnFlet;
			comboBoxItem.Visibility = checkEnableCommunicationModeItems(DtCommunicationMode.Ngn);
			if (comboBoxItem.Visibility == Visibility.Visible)
			{
				existsEnableItems = true;
			}

			comboBoxItem = (ComboBoxItem)m_communicationModeComboBox.Items.GetItemAt((Int32)DtCommunicationModeSelectedIndex.NgnFletMyL);
			comboBoxItem.Tag = (Int16)DtCommunicationModeSelectedIndex.NgnFletMyL;
			comboBoxItem.Visibility = checkEnableCommunicationModeItems(DtCommunicationMode.NgnMynumber);
			if (comboBoxItem.Visibility == Visibility.Visible)
			{
				existsEnableItems = true;
			}

			comboBoxItem = (ComboBoxItem)m_communicationModeComboBox.Items.GetItemAt((Int32)DtCommunicationModeSelectedIndex.VoipGateway);
			comboBoxItem.Tag = (Int16)DtCommunicationModeSelectedIndex.VoipGateway;
			comboBoxItem.Visibility = checkEnableCommunicationModeItems(DtCommunicationMode.VoipGateway);
			if(comboBoxItem.Visibility == Visibility.Visible)
			{
				existsEnableItems = true;
			}

			// 一つもアイテムが有効にならなかった場合はG3/G4FAXを有効とする
			if(!existsEnableItems && (m_communicationModeComboBox.SelectedIndex == -1))
			{
				m_communicationModeComboBox.SelectedIndex = (Int32)DtCommunicationModeSelectedIndex.T30Only;
			}

			// The mode combo is disabled whenever only G3/G4 is possible, even if an edited
			// address pre-selected something else.
			m_communicationModeComboBox.IsEnabled = existsEnableItems;
		}

		// ダイアル番号種別コンボボックスのパラメータ値設定
		if((m_dialNumberTypeComboBox != null)
			&& (m_dialNumberTypeComboBox.Items != null)
			&& (m_dialNumberTypeComboBox.Items.Count == 2))
		{
			((ComboBoxItem)m_dialNumberTypeComboBox.Items.GetItemAt(0)).Tag = (Int16)DtDialNumberType.Normal;
			((ComboBoxItem)m_dialNumberTypeComboBox.Items.GetItemAt(1)).Tag = (Int16)DtDialNumberType.Ip;
		}

	}
	/// <summary>
	///  ファクス通信種別コンボボックスの項目の表示チェックを行う
	/// </summary>
	/// <param name="i_dtCommunicationMode">判定するファクス通信種別</param>
	/// <returns>表示・非表示の判定結果</returns>
	private Visibility checkEnableCommunicationModeItems(DtCommunicationMode i_dtCommunicationMode)
	{
		// The test requires every bit of the mode flag to be set in the mask. Example: a flag of 4
		// against a mask of 5 gives 5 & 4 = 4, so the item is Visible; against a mask of 3 it
		// gives 0, so the item is Collapsed.
		if((Int16)i_dtCommunicationMode == (m_communicationMode & (Int16)i_dtCommunicationMode))
		{
			return Visibility.Visible;
		}
		return Visibility.Collapsed;
	}

	/// <summary>
	/// 通信種別によって、ISDN サブアドレスの有効•無効を設定する
	///   「G3/G4FAX」以外の場合は無効
	///   「G3/G4FAX」の場合は有効
	/// </summary>
	private void setEnableISDNSubAddress()
	{
		// [ISDN サブアドレス機器設定]が有効な場合
		if(m_isdnSubAddressEnabled)
		{
			// With no mode selected, the check box keeps whatever state it had.
			ComboBoxItem item = (ComboBoxItem)m_communicationModeComboBox.SelectedItem;
			if(item != null)
			{
				// [通信オプション]が「G3/G4FAX」の場合
				if ((item.Tag != null)
					&& ((Int16)item.Tag == (Int16)DtCommunicationModeSelectedIndex.T30Only))
				{
					// 有効
					m_isdnSubAddressCheckBox.IsEnabled = true;
				}
				else
				{
					// Leaving G3/G4 unchecks the box before disabling it, so setAddAddressData
					// then stores no subaddress.
					m_isdnSubAddressCheckBox.IsChecked = false;
					m_isdnSubAddressCheckBox.IsEnabled = false;
				}
			}
		}
	}

	/// <summary>
	/// ダイアログの入力内容で引数を設定する
	/// </summary>
	/// <returns>設定成否</returns>
	private Boolean setAddAddressData()
	{
		try
		{
			CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name
				+ "." + MethodBase.GetCurrentMethod().Name);

			// IP-FAX通信かどうかを判定するフラグ
			Boolean isIPFax = false;
			Int16 communicationMode = (Int16)DtCommunicationMode.Undefined;

			// ファクス通信種別の値を作成
			ComboBoxItem comboBoxItem = (ComboBoxItem)m_communicationModeComboBox.SelectedItem;
			// With no selection, the method returns false without a message; the OK and Next
			// buttons are normally disabled in that state anyway.
			if (comboBoxItem != null)
			{
				communicationMode = (Int16)comboBoxItem.Tag;
			}
			else
			{
				return false;
			}

			// 番号種別の値を作成
			Int16 dialNumberType = (Int16)DtDialNumberType.Undefined;
			comboBoxItem = (ComboBoxItem)m_dialNumberTypeComboBox.SelectedItem;
			if (comboBoxItem != null)
			{
				dialNumberType = (Int16)comboBoxItem.Tag;
			}
			else
			{
				return false;
			}

			// 通信種別 ≠ 「G3/G4FAX」の場合、IP-FAXとみなす
			if ((communicationMode != (Int16)DtCommunicationMode.Undefined)
				&& (communicationMode != (Int16)DtCommunicationModeSelectedIndex.T30Only))
			{
				// Any mode other than G3/G4 counts as IP-FAX for the fax number limits.
				isIPFax = true;
			}

			// 各入力チェック
			if (isErrorName() || isErrorFaxNumber(isIPFax, dialNumberType) || isErrorConfirm(dialNumberType))
			{
				// The short-circuit stops at the first failing check, so only one message box
				// appears. No field of m_targetAddress changes unless every check passes.
				return false;
			}

			// Ｆコード使用のチェック
			if (m_fcodeCheckBox.IsChecked.Value)
			{
				// The F-code and password are checked only when the F-code box is ticked, and the
				// subaddress only when its box is ticked.
				if (isErrorFCode() || isErrorFCodePassword())
				{
					return false;
				}
			}

			// ＩＳＤＮサブアドレス使用のチェック
			if (m_isdnSubAddressCheckBox.IsChecked.Value && isErrorISDNSubAddress())
			{
				return false;
			}

			if (m_targetAddress == null)
			{
				m_targetAddress = new CDtFaxAddress();
			}

			// 名称欄が空であればファックス番号を登録する。
			if (string.IsNullOrEmpty(m_nameBox.Text))
			{
				String targetAddress = m_faxNumberBox.Text;
				// Example: a 100-byte fax number used as the name is cut to 85 bytes by
				// ByteCutString, while FaxNumber below keeps all 100 bytes.
				if (CDtFaxSendDialogCommon.IsByteCountOver(targetAddress, 85))
				{
					targetAddress = CDtFaxSendDialogCommon.ByteCutString(targetAddress, 85);
				}
				m_targetAddress.FaxSendToName = targetAddress;
			}
			else
			{
				m_targetAddress.FaxSendToName = m_nameBox.Text;
			}
			m_targetAddress.FaxNumber = m_faxNumberBox.Text;
			m_targetAddress.CommunicationMode = communicationMode;
			m_targetAddress.DialNumberType = dialNumberType;

			// When the F-code box is disabled, the address's existing FCode and FCodePassword are
			// left unchanged rather than cleared.
			if (m_fcodeCheckBox.IsEnabled)
			{
				if (m_fcodeCheckBox.IsChecked.Value)
				{
					m_targetAddress.FCode = m_fcodeBox.Text;
					m_targetAddress.FCodePassword = m_fcodePasswordBox.Password;
				}
				else
				{
					m_targetAddress.FCode = null;
					m_targetAddress.FCodePassword = null;
				}
			}

			// Unlike the F-code, the subaddress is cleared whenever its box is disabled or
			// unchecked.
			if (m_isdnSubAddressCheckBox.IsEnabled)
			{
				if (m_isdnSubAddressCheckBox.IsChecked.Value)
				{
					m_targetAddress.ISDNSubAddress = m_isdnSubAddressBox.Text;
				}
				else
				{
					m_targetAddress.ISDNSubAddress = null;
				}
			}
			else
			{
				m_targetAddress.ISDNSubAddress = null;
			}

		}
		finally
		{
			CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
				+ "." + MethodBase.GetCurrentMethod().Name);
		}
		// Reached only after the finally block has logged; the early returns of false inside the
		// try also pass through that logging.
		return true;
	}

	#endregion

}
}
