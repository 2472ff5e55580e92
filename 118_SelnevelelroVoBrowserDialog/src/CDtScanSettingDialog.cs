/*
 * Collects the settings for one scan run in a dialog. The caller supplies a CDtScanParameters as
 * element 0 of the dialog data's IndividualData array, and the Loaded handler copies its values
 * into the controls. A TWAIN driver is picked through CDtTwainProcessCommunicator and
 * CDtSelectScanDriver. The file-name and start-number boxes are checked when they lose focus and
 * again on OK, which writes the control states into the output parameters read through
 * ScanParameters. Closing ends the process communication and closes the driver selector, and
 * Dispose releases the communicator.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Threading;
using System.Text.RegularExpressions;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Scan.Twain;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.CommonUI.SettingDialog;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Browser.Resource;


namespace Selnevel.elroVo.Browser.Dialog
{
	/// <summary>
	/// CDtScanSettingDialog.xaml の相互作用ロジック
	/// </summary>
	public sealed partial class CDtScanSettingDialog : CDtDialogBase, IDisposable
	{
		#region private変数宣言

		/// <summary>
		/// Driver name carried into the output on OK. It starts as the input's name and is replaced
		/// only when a driver selection returns a non-empty name.
		/// </summary>
		private string m_twainDriverName = "";
		/// <summary>
		/// Input parameters taken from IndividualData. The detail-setting dialogs write their
		/// accepted results straight into this object.
		/// </summary>
		private CDtScanParameters m_inScanParameters;
		/// <summary>
		/// Assigned at the start of the OK handler, before validation runs, so it stays null if OK
		/// is never pressed.
		/// </summary>
		private CDtScanParameters m_outScanParameters;
		/// <summary>
		/// Set by a right-button release on the file-name box. The next lost-focus handler of
		/// either text box clears it and skips its check once.
		/// </summary>
		private bool m_mouseRightUpTextBox = false;

		/// <summary>
		/// Carries the current driver name and the owner window handle to the driver selector and
		/// returns the chosen name. It is finalized in the Closing handler and disposed in Dispose.
		/// </summary>
		private CDtTwainProcessCommunicator m_communicator;
		private CDtSelectScanDriver m_selectScanDriver;
		/// <summary>
		/// View model bound as DataContext. Its SelectedtStorageFormatType is the format the combo
		/// box shows, and both the OK and Details handlers read it.
		/// </summary>
		private CDtScanSettingDialogViewModel m_settingViewModel;

		#endregion

		#region Constructor

		/// <summary>
		/// The shared resources and the DataContext are set before InitializeComponent so that the
		/// XAML it builds already finds them. The focus and the driver name are set after it,
		/// because they need the named controls.
		/// </summary>
		public CDtScanSettingDialog(CDtDialogData i_dialogData)
			: base(i_dialogData)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(
							System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name +
							"." +
							System.Reflection.MethodBase.GetCurrentMethod().Name);

				//ViewModelのデータバインド先などで必要なWindow内共通設定
				//定型文の登録要求によるBrowserResourceDictionaries.xamlのWindowResources内の直接記述対応のため以下コードを再追加する 2020/07/07
				Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);
				//デフォルトボタンなどでの使用準備作業を行う
				m_settingViewModel = new CDtScanSettingDialogViewModel();

				//WindowのViewModelを紐づける
				DataContext = m_settingViewModel;

				//各コンポーネントの初期化
				InitializeComponent();

				//入力パラメータの取得
				object[] individualData = i_dialogData == null ? null : i_dialogData.IndividualData as object[];
				// Index 0 of the array is read as the parameters. If the data or the array is
				// missing, this block is skipped and m_inScanParameters keeps its default.
				if (null != individualData)
				{
					CDtScanParameters inParam = individualData[0] as CDtScanParameters;
					if (null != inParam)
					{
						m_inScanParameters = inParam;
					}

					//Twain Driver 名称が取得できた場合はOKボタンをFocusさせる
					//Twain Driver 名称が取得できない場合はSelectボタンをFocusさせる
					if (0 != m_inScanParameters.TwainDriverName.Length)
					{
						// The initial focus depends on whether a driver is already known. For
						// example, an empty TwainDriverName puts the focus on the Select button.
						m_okButton.Focus();
					}
					else
					{
						m_selectButton.Focus();
					}
					//タイトルエリア内の選択された装置名の表示用として事前にセットしておく
					m_twainDriverName = m_inScanParameters.TwainDriverName;
				}

				//Scan用設定
				m_communicator = new CDtTwainProcessCommunicator(this);
				m_selectScanDriver = new CDtSelectScanDriver();

				// Registered in code so that the teardown runs however the window closes, whether
				// through OK, Cancel or the window frame.
				Closing += new System.ComponentModel.CancelEventHandler(scanSettingClosingEventHandler);
			}
			finally
			{
				// Runs whether or not the constructor throws, so the start and end log entries
				// stay paired.
				CDtDefines.Logger.LogFunctionEnd(
							System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name +
							"." +
							System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion

		#region プロパティ
		/// <summary>
		/// スキャン設定情報取得
		/// </summary>
		public CDtScanParameters ScanParameters
		{
			// Returns null until OK has been pressed. Callers should read it only after the dialog
			// returns true.
			get { return m_outScanParameters; }
		}

		#endregion

		#region テキストボックスイベント

		/// <summary>
		/// スキャン設定ダイアログ・インターフェース表示時のイベント処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void scanSettingDlgLoadedHandler(object sender, RoutedEventArgs e)
		{
			// Maps every input field onto its control when the window is loaded, after the
			// constructor has run.
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
							System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name +
							"." +
							System.Reflection.MethodBase.GetCurrentMethod().Name);

				//Twain Driver 名称が取得できた場合はドライバ名を表示する
				//Twain Driver 名称が取得できない場合はOKボタンを無効化する
				if (0 != m_inScanParameters.TwainDriverName.Length)
				{
					m_textBlockTwainDriverName.Text = m_inScanParameters.TwainDriverName;
				}
				else
				{
					// OK stays disabled until a driver exists. buttonClickSelectDriverHandler
					// enables it again after a successful selection.
					m_okButton.IsEnabled = false;
				}

				//ファイル作成形式
				if (DtStorageFormatType.DATASOURCE != m_inScanParameters.StorageFormat)
				{
					// Any format other than DATASOURCE is shown as it is. DATASOURCE is shown as
					// PDF, so OK writes PDF back unless the user picks another format.
					m_settingViewModel.SelectedtStorageFormatType = m_inScanParameters.StorageFormat;
				}
				else
				{
					m_settingViewModel.SelectedtStorageFormatType = DtStorageFormatType.PDF;
				}

				//スキャンデータ保存オプション、スキャンデータ保存オプションページ数
				//ドキュメント作成時のみ、選択可能とする。
				if (m_inScanParameters.StorageFormat == DtStorageFormatType.Binder)
				{
					// Each page is enabled only for Binder. MultiPageTiff and all other formats
					// disable it.
					m_radioEachPage.IsEnabled = true;
				}
				else if (m_inScanParameters.StorageFormat == DtStorageFormatType.MultiPageTiff)
				{
					m_radioEachPage.IsEnabled = false;
				}
				else
				{
					m_radioEachPage.IsEnabled = false;
				}

				//ドキュメント名選択
				if (m_inScanParameters.DocumentNameType == DtDocumentNameType.CurrentDate)
				{
					// The date-based name does not use the file-name and start-number boxes. The
					// OK handler reads them only for TextNumber.
					m_radioCurrentDate.IsChecked = true;
					m_textBoxFileName.IsEnabled = false;
					m_textBoxStartNum.IsEnabled = false;
				}
				else
				{
					m_radioTextNumber.IsChecked = true;
					m_textBoxStartNum.IsEnabled = true;
					m_textBoxFileName.IsEnabled = true;
				}
				//ファイル名
				if (0 != m_inScanParameters.FileName.Length)
				{
					m_textBoxFileName.Text = m_inScanParameters.FileName;
				}

				//開始番号
				if (0 != m_inScanParameters.StartNum.Length)
				{
					m_textBoxStartNum.Text = m_inScanParameters.StartNum;
				}

				//ドキュメント順
				if (m_inScanParameters.ImageOrder == DtImageOrderType.FromLast)
				{
					m_radioFromLast.IsChecked = true;
				}
				else
				{
					m_radioFromFirst.IsChecked = true;
				}

				//スキャンデータ保存オプション
				if (m_inScanParameters.SaveOption == DtSaveOptionType.EachPage)
				{
					// Of the three save options, only SpecifiedPage enables the page-count spin
					// button.
					m_radioEachPage.IsChecked = true;
					m_spinButtonPage.IsEnabled = false;
				}
				else if (m_inScanParameters.SaveOption == DtSaveOptionType.SpecifiedPage)
				{
					m_radioSpecifiedPage.IsChecked = true;
					m_spinButtonPage.IsEnabled = true;
				}
				else
				{
					m_radioAllPage.IsChecked = true;
					m_spinButtonPage.IsEnabled = false;
				}

				//ファイル枚数
				int wkPages = 0;
				// The page count is clamped to 2 through 100, and any unusable value falls back to
				// 2. For example, "5" stays 5, while "150", "1" and "abc" all become 2.
				if (int.TryParse(m_inScanParameters.SaveOptionPageNum, out wkPages))
				{
					if (wkPages < 2 || wkPages > 100)
					{
						wkPages = 2;
					}
				}
				else
				{
					wkPages = 2;
				}
				m_spinButtonPage.UpDownNumber = wkPages;
				// The number and its text are both set, formatted with the current culture, so the
				// text box matches the spin value.
				m_spinButtonPage.ValueText.Text = wkPages.ToString(Thread.CurrentThread.CurrentCulture);
				//データバインドでは、親Windowの初期化前だと、サイズ取得できないので、いったん、ここで初期化。
				m_spinButtonPage.OwnerWindow = this;

				//画像回転設定
				m_checkRotate.IsChecked =
					DtImageRotateType.NoRotate != m_inScanParameters.ImageRotate;

			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(
							System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name +
							"." +
							System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// ＴＷＡＩＮドライバ選択ボタン Button_Click の処理
		/// </summary>
		/// <param name="sender">操作対象のＵＩ</param>
		/// <param name="e">イベント発生情報保持ＩＮＳＴＡＮＣＥ</param>
		private void buttonClickSelectDriverHandler(object sender, RoutedEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
							System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name +
							"." +
							System.Reflection.MethodBase.GetCurrentMethod().Name);

				// Returns null when the selection raised a CDtScanException. A null or empty name
				// keeps the previous driver, its display and the state of the OK button.
				string selectDriverName = scanSelect();
				if (string.IsNullOrEmpty(selectDriverName))
				{
					return;
				}
				//ドライバ表示
				m_textBlockTwainDriverName.Text = selectDriverName;

				//スキャンボタン
				m_okButton.IsEnabled = true;

				// Stored separately so that OK writes this name into the output, not the text
				// block's contents.
				m_twainDriverName = selectDriverName;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(
							System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name +
							"." +
							System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// ファイル作成形式選択値、変更完了時のイベント処理
		/// </summary>
		/// <param name="sender">操作対象のＵＩ</param>
		/// <param name="e">イベント発生情報保持ＩＮＳＴＡＮＣＥ</param>
		private void comboBoxSelectionChangedStorageHandler(object sender, SelectionChangedEventArgs e)
		{
			// Guards against the event firing before the named controls are connected, for example
			// while the XAML is still loading.
			if (null != m_radioEachPage)
			{
				// Only Binder allows saving each page as its own file.
				if (DtStorageFormatType.Binder.Equals(m_settingViewModel.SelectedtStorageFormatType))
				{
					m_radioEachPage.IsEnabled = true;
				}
				else
				{
					// Leaving Binder disables Each page. When neither All nor Specified is
					// checked, Each page was the selection, so All is checked so that a disabled
					// option does not stay selected.
					m_radioEachPage.IsEnabled = false;

					//ページ毎のラジオボタンが選択されていたら
					if (m_radioAllPage.IsChecked == false)
					{
						//指定ページのラジオボタンが選択されていなければ、
						if (m_radioSpecifiedPage.IsChecked == false)
						{
							//すべてのラジオボタンを選択状態にする
							m_radioAllPage.IsChecked = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// 詳細なファイル設定ボタンが押されたときの処理
		/// </summary>
		/// <param name="sender">操作対象のＵＩ</param>
		/// <param name="e">イベント発生情報保持ＩＮＳＴＡＮＣＥ</param>
		private void buttonClickShowDetailDialogHandler(object sender, RoutedEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
							System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name +
							"." +
							System.Reflection.MethodBase.GetCurrentMethod().Name);

				// Taken from the view model, so the detail dialog follows the format shown now,
				// not the input StorageFormat.
				DtStorageFormatType storageType = m_settingViewModel.SelectedtStorageFormatType;

				// Details opens a dialog only for SPdf, Word and Excel, and for Word or Excel
				// only when the stored settings are non-null. Results are written into
				// m_inScanParameters only on DialogResult true, so cancelling a detail dialog
				// keeps the earlier settings. OK carries them out through the output parameters.
				if (DtStorageFormatType.SPdf.Equals(storageType))
				{
					CDtSPdfSettingDialog dialog =
						new CDtSPdfSettingDialog(this, m_inScanParameters.SPdfSettingData);
					dialog.ShowDialog();
					if (true == dialog.DialogResult)
					{
						//PDF詳細設定データセット
						m_inScanParameters.SPdfSettingData = dialog.SPdfSettingsData;
					}
				}
				else
				{
					// Stays null for every format other than Word and Excel, and also when their
					// stored data is null. That is how the following null check skips the dialog.
					CDtOOXmlSettingsData oOXmlSettingsData = null;

					if (DtStorageFormatType.Word.Equals(storageType))
					{
						oOXmlSettingsData = m_inScanParameters.WordSettingsData;
					}
					else if (DtStorageFormatType.Excel.Equals(storageType))
					{
						oOXmlSettingsData = m_inScanParameters.ExcelSettingsData;
					}

					//Officeファイルの詳細ダイアログ呼出
					if (null != oOXmlSettingsData)
					{
						CDtOOXmlSettingDialog dialog =
							new CDtOOXmlSettingDialog(this, oOXmlSettingsData);
						dialog.ShowDialog();
						// DialogResult is a nullable bool, so a result of false or null leaves the
						// stored Word or Excel data unchanged.
						if (true == dialog.DialogResult)
						{
							if (DtStorageFormatType.Word.Equals(storageType))
							{
								//Wordの詳細設定データセット
								m_inScanParameters.WordSettingsData = dialog.OOXmlSettingsData;
							}
							else if (DtStorageFormatType.Excel.Equals(storageType))
							{
								//Excelの詳細設定データセット
								m_inScanParameters.ExcelSettingsData = dialog.OOXmlSettingsData;
							}
						}
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(
							System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name +
							"." +
							System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// ページ単位の保存設定時のイベント処理
		/// </summary>
		/// <param name="sender">操作対象のＵＩ</param>
		/// <param name="e">イベント発生情報保持ＩＮＳＴＡＮＣＥ</param>
		private void radioButtonCheckedAllPageHandler(object sender, RoutedEventArgs e)
		{
			// A non-null result from CheckTextBoxFileNum, which checkInputData also treats as a
			// failure, checks Specified again instead of All. The spin box then stays enabled so
			// the invalid count can be corrected.
			if (null != m_spinButtonPage && null != m_spinButtonPage.CheckTextBoxFileNum())
			{
				m_radioSpecifiedPage.IsChecked = true;
			}
			else
			{
				// The spin button is disabled only when All really is the checked option.
				if (true == m_radioAllPage.IsChecked && null != m_spinButtonPage)
				{
					m_spinButtonPage.IsEnabled = false;
				}
			}
		}

		/// <summary>
		/// ページ毎のファイル設定時のイベント処理
		/// </summary>
		/// <param name="sender">操作対象のＵＩ</param>
		/// <param name="e">イベント発生情報保持ＩＮＳＴＡＮＣＥ</param>
		private void radioButtonCheckedEachPageHandler(object sender, RoutedEventArgs e)
		{
			// Each page and All both disable the page-count spin button. Only the Specified
			// handler enables it.
			if (true == m_radioEachPage.IsChecked && null != m_spinButtonPage)
			{
				m_spinButtonPage.IsEnabled = false;
			}
		}

		/// <summary>
		/// スキャンページ指定設定時のイベント処理
		/// </summary>
		/// <param name="sender">操作対象のＵＩ</param>
		/// <param name="e">イベント発生情報保持ＩＮＳＴＡＮＣＥ</param>
		private void radioButtonCheckedSpecifiedPageHandler(object sender, RoutedEventArgs e)
		{
			if (true == m_radioSpecifiedPage.IsChecked && null != m_spinButtonPage)
			{
				m_spinButtonPage.IsEnabled = true;
			}
		}

		/// <summary>
		/// ドキュメント名選択（日付自動）のイベント処理
		/// </summary>
		/// <param name="sender">操作対象のＵＩ</param>
		/// <param name="e">イベント発生情報保持ＩＮＳＴＡＮＣＥ</param>
		private void radioButtonCheckedCurrentDateHandler(object sender, RoutedEventArgs e)
		{
			// Switching to the date-based name while either text box holds an invalid value checks
			// TextNumber again. The boxes stay enabled, so the bad value can still be fixed.
			if (true == m_radioCurrentDate.IsChecked)
			{
				//ダイアログアクティブ時、ファイル名が不正値になっている場合
				if (null != checkTextBoxFileName())
				{
					m_radioTextNumber.IsChecked = true;
					return;
				}
				//ダイアログアクティブ時、開始番号が不正値になっている場合
				if (null != checkTextBoxStartNum())
				{
					m_radioTextNumber.IsChecked = true;
					return;
				}
				// The null checks cover the handler firing during load. Both check methods also
				// return null, meaning pass, while their text box is missing.
				if (null != m_textBoxFileName)
				{
					m_textBoxFileName.IsEnabled = false;
				}

				if (null != m_textBoxStartNum)
				{
					m_textBoxStartNum.IsEnabled = false;
				}
			}
		}

		/// <summary>
		/// テキスト＋番号のイベント処理
		/// </summary>
		/// <param name="sender">操作対象のＵＩ</param>
		/// <param name="e">イベント発生情報保持ＩＮＳＴＡＮＣＥ</param>
		private void radioButtonCheckedTextNumberHandler(object sender, RoutedEventArgs e)
		{
			// Enables both boxes again, because they provide the name pattern and the first number
			// of the sequence.
			if (true == m_radioTextNumber.IsChecked)
			{
				if (null != m_textBoxFileName)
				{
					m_textBoxFileName.IsEnabled = true;
				}

				if (null != m_textBoxStartNum)
				{
					m_textBoxStartNum.IsEnabled = true;
				}
			}
		}

		/// <summary>
		/// スキャン開始処理
		/// </summary>
		/// <param name="sender">操作対象のＵＩ</param>
		/// <param name="e">イベント発生情報保持ＩＮＳＴＡＮＣＥ</param>
		private void okButtonClickHandler(object sender, RoutedEventArgs e)
		{
			// Only the fields set below are written from the controls. Everything else keeps the
			// input value, including the detail settings, FileName and StartNum under CurrentDate,
			// and SaveOptionPageNum unless SpecifiedPage is chosen.
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
							System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name +
							"." +
							System.Reflection.MethodBase.GetCurrentMethod().Name);

				//入力画面での入力データ取得
				//出力データは、入力データをコピーしてから、入力画面で設定された値を設定する。
				m_outScanParameters = m_inScanParameters;

				//選択したドライバ
				//ダイアログ表示前、漏れて変更がされていないものがあるので、OK確定時に強制的に情報に反映させる
				m_outScanParameters.TwainDriverName = m_twainDriverName;
				//ファイル作成形式
				m_outScanParameters.StorageFormat = m_settingViewModel.SelectedtStorageFormatType;

				//ファイル名
				if (true == m_radioCurrentDate.IsChecked)
				{
					//ドキュメント名選択（日付自動）
					m_outScanParameters.DocumentNameType = DtDocumentNameType.CurrentDate;
				}
				else
				{
					//ドキュメント名選択（テキスト＋番号）
					m_outScanParameters.DocumentNameType = DtDocumentNameType.TextNumber;

					//ファイル:パターン
					m_outScanParameters.FileName = m_textBoxFileName.Text;

					//ファイル:連番の開始番号
					m_outScanParameters.StartNum = m_textBoxStartNum.Text;
				}

				//ドキュメント順
				if (true == m_radioFromFirst.IsChecked)
				{
					// Any state other than checked on FromFirst, including null, is stored as
					// FromLast.
					m_outScanParameters.ImageOrder = DtImageOrderType.FromFirst;
				}
				else
				{
					m_outScanParameters.ImageOrder = DtImageOrderType.FromLast;
				}

				//スキャンデータ保存オプション
				if (true == m_radioAllPage.IsChecked)
				{
					// The options are checked in the order All, then Each, then Specified. Only
					// the Specified branch also stores the page-count text.
					m_outScanParameters.SaveOption = DtSaveOptionType.AllPage;
				}
				else if (true == m_radioEachPage.IsChecked)
				{
					m_outScanParameters.SaveOption = DtSaveOptionType.EachPage;
				}
				else
				{
					m_outScanParameters.SaveOption = DtSaveOptionType.SpecifiedPage;

					//枚数入力欄
					m_outScanParameters.SaveOptionPageNum = m_spinButtonPage.ValueText.Text;
				}

				//画像回転設定
				if (true == m_checkRotate.IsChecked)
				{
					// A checked box is always stored as OnceAndOnce. So an input rotate type other
					// than NoRotate or OnceAndOnce comes back as OnceAndOnce.
					m_outScanParameters.ImageRotate = DtImageRotateType.OnceAndOnce;
				}
				else
				{
					m_outScanParameters.ImageRotate = DtImageRotateType.NoRotate;
				}

				//入力チェック結果 NGの場合
				if (checkInputData(m_outScanParameters) == false)
				{
					//OKを押下しても、ダイアログを閉じない。 
					return;
				}

				//ポップアップ画面を閉じる
				//OKを押下時、入力値チェック後に、ダイアログを閉じる。
				DialogResult = true;
				// Reached only when checkInputData passes. DialogResult is set first so the
				// owner's ShowDialog returns true, and Close then raises Closing, which runs
				// scanSettingClosingEventHandler.
				Close();
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(
							System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name +
							"." +
							System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// ダイアログ画面のキャンセル処理
		/// </summary>
		/// <param name="sender">操作対象のＵＩ</param>
		/// <param name="e">イベント発生情報保持ＩＮＳＴＡＮＣＥ</param>
		private void cancelButtonClickHandler(object sender, RoutedEventArgs e)
		{
			// Closes without setting DialogResult, so ShowDialog returns false to the owner.
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
							System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name +
							"." +
							System.Reflection.MethodBase.GetCurrentMethod().Name);

				//ポップアップ画面を閉じる
				Close();
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(
							System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name +
							"." +
							System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		#endregion

		#region ウィンドウイベント

		/// <summary>
		/// 設定ダイアログが終了する時と同時に呼ばれるイベント
		/// 後処理を行う
		/// </summary>
		/// <param name="i_sender">イベント発生源のＵＩ</param>
		/// <param name="i_e">イベント情報保持ＩＮＳＴＡＮＣＥ</param>
		private void scanSettingClosingEventHandler(object i_sender, System.ComponentModel.CancelEventArgs i_e)
		{
			// Runs on every close. It finalizes the communicator with true and moves the focus to
			// Cancel. Its finally block closes the driver selector even if finalizing throws.
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
							System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name +
							"." +
							System.Reflection.MethodBase.GetCurrentMethod().Name);

				//プロセス間通信を終了しておく（プロセスが終了されるため）
				m_communicator.FinalizeProcessCommunicator(true);

				//ダイアログ閉じる際に、キャンセルボタンにフォーカスを設定しておく 
				m_cancelButton.Focus();
			}
			finally
			{
				//本プロセスコードにおいて終了時発動イベント発生源であるControlを解放の為Closeメソッドを呼び出す
				m_selectScanDriver.Close();

				CDtDefines.Logger.LogLocalFunctionEnd(
							System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name +
							"." +
							System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		#endregion

		#region プライベートメソッド

		/// <summary>
		/// スキャンドライバ選択画面表示処理
		/// </summary>
		/// <returns>選択されたドライバ名</returns>
		private string scanSelect()
		{
			// Seeds the communicator with the name shown now, passes the owner handle when one
			// exists, runs the selection and reads the chosen name back from the communicator.
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
							System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name +
							"." +
							System.Reflection.MethodBase.GetCurrentMethod().Name);

				//ドライバの名称を設定
				m_communicator.SelectScanDriverName = m_textBlockTwainDriverName.Text;

				//親WindowのAdhoc値を、WindowHandleに設定する 
				IntPtr wintPtr = new WindowInteropHelper(this).Handle;
				// Before the window has a native handle, the helper returns zero and WindowPtr is
				// left unset.
				if (IntPtr.Zero != wintPtr)
				{
					HwndSource hwndSource = HwndSource.FromHwnd(wintPtr);
					// The handle is passed to the selector as a 32-bit integer.
					m_communicator.WindowPtr = hwndSource.Handle.ToInt32();
				}

				m_selectScanDriver.SelectScanDriver(m_communicator);

				return m_communicator.SelectScanDriverName;
			}
			catch (CDtScanException exception)
			{
				// Only CDtScanException is caught and turned into null. Other exceptions reach the
				// caller.
				CDtDefines.Logger.LogErrorException(exception);
				return null;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(
							System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name +
							"." +
							System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// ファイル名テキストボックスのマウス右ボタンアップイベントハンドラー （指定文字列貼り付けの為の入力チェック制御）
		/// </summary>
		/// <param name="sender">イベント発生源</param>
		/// <param name="e">イベント情報保持ＩＮＳＴＡＮＣＥ</param>
		private void textBoxFileNameMouseRightButtonUpHandler(object sender, MouseButtonEventArgs e)
		{
			// Lets the next lost-focus check be skipped while a paste is made through the context
			// menu.
			m_mouseRightUpTextBox = true;
		}

		/// <summary>
		/// ファイル名テキストボックスのフォーカス制御
		/// </summary>
		/// <param name="sender">イベント発生源</param>
		/// <param name="e">イベント情報保持ＩＮＳＴＡＮＣＥ</param>
		private void textBoxFileNameLostKeyboardFocusHandler(object sender, KeyboardFocusChangedEventArgs e)
		{
			//OKボタンもしくはCancelボタンに移った場合
			if (null == e.NewFocus)
			{
				// A null NewFocus skips validation, so focus leaving the window does not raise a
				// message.
				return;
			}
			// Moving to Cancel skips the check, so the dialog can be cancelled while the box holds
			// an invalid value.
			if (e.NewFocus.Equals(m_cancelButton))
			{
				return;
			}

			//貼り付けによるフォーカス遷移の場合
			if (m_mouseRightUpTextBox)
			{
				// The flag is cleared here, so only the one focus change after a right-button
				// release is skipped.
				m_mouseRightUpTextBox = false;
				return;
			}
			// On failure, the message is shown and the focus and full selection are put back in
			// the box. This keeps the focus there until the value is valid or the user moves to
			// Cancel.
			CDtMessageData messageData = checkTextBoxFileName();
			if (null != messageData)
			{
				CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
				//入力チェックNGの場合
				m_textBoxFileName.Focus();
				m_textBoxFileName.SelectAll();
			}
		}

		/// <summary>
		/// 開始番号テキストボックスのフォーカス制御
		/// </summary>
		/// <param name="sender">イベント発生源</param>
		/// <param name="e">イベント情報保持ＩＮＳＴＡＮＣＥ</param>
		private void textBoxStartNumLostKeyboardFocusHandler(object sender, KeyboardFocusChangedEventArgs e)
		{
			//OKボタンもしくはCancelボタンに移った場合
			if (null == e.NewFocus)
			{
				return;
			}
			if (e.NewFocus.Equals(m_cancelButton))
			{
				return;
			}

			//貼り付けによるフォーカス遷移の場合
			if (m_mouseRightUpTextBox)
			{
				m_mouseRightUpTextBox = false;
				return;
			}
			// Same flow as the file-name box, using the start-number check.
			CDtMessageData messageData = checkTextBoxStartNum();
			if (null != messageData)
			{
				CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
				//入力チェックNGの場合
				m_textBoxStartNum.Focus();
				m_textBoxStartNum.SelectAll();
			}
		}

		/// <summary>
		/// 入力値チェック
		/// </summary>
		/// <param name="i_scanParameters"></param>
		/// <returns></returns>
		private bool checkInputData(CDtScanParameters i_scanParameters)
		{
			//
			//ドキュメント名選択（テキスト＋番号）
			//
			if (i_scanParameters.DocumentNameType == DtDocumentNameType.TextNumber)
			{
				//ファイル名
				CDtMessageData messageData = checkTextBoxFileName();
				// Checks run in order: file name, then start number, then page count. The first
				// failure shows its message, focuses its field and returns false, so at most one
				// message appears. The two text fields are checked only for TextNumber.
				if (null != messageData)
				{
					CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
					//入力チェックNGの場合
					m_textBoxFileName.Focus();
					m_textBoxFileName.SelectAll();

					//ダイアログを閉じない
					return false;
				}
				//開始番号
				messageData = checkTextBoxStartNum();
				if (null != messageData)
				{
					CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
					//入力チェックNGの場合
					m_textBoxStartNum.Focus();
					m_textBoxStartNum.SelectAll();

					//ダイアログを閉じない
					return false;
				}

			}
			//
			//スキャンデータ保存オプション
			//
			if (i_scanParameters.SaveOption == DtSaveOptionType.SpecifiedPage)
			{
				//枚数入力
				CDtMessageData messageDate = m_spinButtonPage.CheckTextBoxFileNum();
				//入力チェックNGの場合
				if (null != messageDate)
				{

					CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageDate);
					//入力チェックNGの場合
					m_spinButtonPage.ValueText.Focus();
					m_spinButtonPage.ValueText.SelectAll();

					// Along with focusing the spin box, this also sets its ValueCheckOK to false.
					m_spinButtonPage.ValueCheckOK = false;

					//ダイアログを閉じない
					return false;
				}
			}

			return true;

		}

		/// <summary>
		/// ファイル名入力値チェック
		/// </summary>
		/// <returns></returns>
		private CDtMessageData checkTextBoxFileName()
		{
			// A missing box counts as valid.
			if (null == m_textBoxFileName)
			{
				return null;
			}

			//エラーメッセージを初期化
			CDtMessageData messageData = null;

			//
			//ファイル:パターンが入力されているかどうかの確認を行う
			//
			if (m_textBoxFileName.Text.Length == 0)
			{
				// Each rule returns at its first failure with its own code, "010" through "015".
				// For example, ".a..b" fails the leading-period rule with "012", not the
				// double-period rule with "013".
				string errorMessage = "MG_SCN_0003";
				string errorCode =
					CDtScanException.GetErrorCode(
						"010",
						DtScanErrorMessageType.ERROR_MESSAGE_FILE_NAME);
				messageData = CDtScanException.GetErrorMessage(errorMessage, errorCode);
				return messageData;
			}

			//
			//先頭が、スペースで始まっていないかどうか
			//
			Regex regex = new Regex("^[ ]");
			// Only a space at the very start is rejected. Spaces later in the name pass this rule.
			if (regex.IsMatch(m_textBoxFileName.Text))
			{
				string errorMessage = "MG_SCN_0002";
				string errorCode =
					CDtScanException.GetErrorCode(
						"011",
						DtScanErrorMessageType.ERROR_MESSAGE_FILE_NAME);
				messageData = CDtScanException.GetErrorMessage(errorMessage, errorCode);
				return messageData;
			}

			//
			//先頭が、ピリオド(.)で始まっていないかどうか。 
			//
			regex = new Regex("^[.]");
			if (regex.IsMatch(m_textBoxFileName.Text))
			{
				string errorMessage = "MG_SCN_0001";
				string errorCode =
					CDtScanException.GetErrorCode(
						"012",
						DtScanErrorMessageType.ERROR_MESSAGE_FILE_NAME);
				messageData = CDtScanException.GetErrorMessage(errorMessage, errorCode);
				return messageData;
			}

			//
			//ピリオド(.)が２つ以上並んでいないかどうか。 
			//
			regex = new Regex(@"[.][.]+");
			// Matches any run of two or more periods anywhere in the name. For example, "a..b"
			// fails with "013", while "a.b.c" passes.
			if (regex.IsMatch(m_textBoxFileName.Text))
			{
				string errorMessage = "MG_SCN_0001";
				string errorCode =
					CDtScanException.GetErrorCode(
						"013",
						DtScanErrorMessageType.ERROR_MESSAGE_FILE_NAME);
				messageData = CDtScanException.GetErrorMessage(errorMessage, errorCode);
				return messageData;
			}

			//
			//禁止文字が入力されていないかどうかの確認を行う
			//
			regex = new Regex(@"[~\""#%&*:<>?/\\{|}\t\n〇]");
			// Rejects any of the listed characters, including tab and newline. For example,
			// "scan:1" fails with "014".
			if (regex.IsMatch(m_textBoxFileName.Text))
			{
				string errorMessage = "MG_SCN_0001";
				string errorCode =
					CDtScanException.GetErrorCode(
						"014",
						DtScanErrorMessageType.ERROR_MESSAGE_FILE_NAME);
				messageData = CDtScanException.GetErrorMessage(errorMessage, errorCode);
				return messageData;
			}

			//ファイル名を指定するフィールド制限のため、バイト数確認を行う
			if (!CDtScanFileEdit.CheckScanFileNameString(m_textBoxFileName.Text))
			{
				string errorMessage = "MG_SCN_0001";
				string errorCode =
					CDtScanException.GetErrorCode(
						"015",
						DtScanErrorMessageType.ERROR_MESSAGE_FILE_NAME);
				messageData = CDtScanException.GetErrorMessage(errorMessage, errorCode);
				return messageData;
			}

			return null;
		}

		/// <summary>
		/// テキスト＋番号の開始番号入力値チェック
		/// </summary>
		/// <returns></returns>
		private CDtMessageData checkTextBoxStartNum()
		{
			// A missing box counts as valid.
			if (null == m_textBoxStartNum)
			{
				return null;
			}

			//エラーメッセージを初期化
			CDtMessageData messageData = null;

			//
			//ファイル:連番の開始番号が入力されているかどうかの確認を行う
			//
			if (m_textBoxStartNum.Text.Length == 0)
			{
				string errorMessage = "MG_SCN_0003";
				string errorCode =
					CDtScanException.GetErrorCode(
						"020",
						DtScanErrorMessageType.ERROR_MESSAGE_FILE_NAME);
				messageData = CDtScanException.GetErrorMessage(errorMessage, errorCode);
				return messageData;
			}

			//
			//半角数字以外が確認できた場合
			//
			Regex regex = new Regex("[^0-9]");
			// Any character other than 0-9 fails, including a sign or a space. For example, "-5"
			// and "12a" both fail with "021", while "007" passes.
			if (regex.IsMatch(m_textBoxStartNum.Text))
			{
				string errorMessage = "MG_SCN_0003";
				string errorCode =
					CDtScanException.GetErrorCode(
						"021",
						DtScanErrorMessageType.ERROR_MESSAGE_FILE_NAME);
				messageData = CDtScanException.GetErrorMessage(errorMessage, errorCode);
				return messageData;
			}

			//半角数字変換後に数字に変換ができない場合（上限を超えている場合）
			int wkStartNum = 0;
			// Digits alone can still exceed int.MaxValue (2147483647). For example, "99999999999"
			// fails here with "022".
			if (!int.TryParse(m_textBoxStartNum.Text, out wkStartNum))
			{
				string errorMessage = "MG_SCN_0004";
				string errorCode =
					CDtScanException.GetErrorCode(
						"022",
						DtScanErrorMessageType.ERROR_MESSAGE_FILE_NAME);
				messageData = CDtScanException.GetErrorMessage(errorMessage, errorCode);
				return messageData;
			}

			return null;
		}

		#endregion

		#region IDisposable メンバ

		/// <summary>
		/// Disposeメソッドの実装
		/// </summary>
		public void Dispose()
		{
			// The only call to Dispose(bool), always with true.
			Dispose(true);
		}

		/// <summary>
		/// Dispose(bool)メソッド
		/// </summary>
		private void Dispose(bool i_disposing)
		{
			if (i_disposing)
			{
				if (null != m_communicator)
				{
					m_communicator.Dispose();
					// Set to null so a second Dispose call skips this block.
					m_communicator = null;
				}
			}
		}

		#endregion
	}
}
