/*
 * Asks the user to confirm checking in a file, with Yes, All Yes, No and Cancel results. The
 * constructor reads four values from the dialog data and builds the attention text from the file
 * name. Yes and All Yes also copy the check box state into the system setting IsCheckInDialog, and
 * save the settings file when that value changed. No, Cancel and closing by the window button
 * leave the setting alone.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;

namespace Selnevel.elroVo.Browser.Dialog
{
	/// <summary>
	/// Interaction logic for CDtCabinetFileCheckInConfirmDialog.xaml
	/// </summary>
	public sealed partial class CDtCabinetFileCheckInConfirmDialog : CDtDialogBase
	{
		#region Constant, Field

		private String m_fileName;
		private bool m_isPropertyUpdate;

		#endregion

		#region Property

		/// <summary>
		/// ファイル名を取得/設定する.
		/// </summary>
		public String FileName
		{
			get
			{
				return this.m_fileName;
			}
			private set
			{
				this.m_fileName = value;
				// The text depends on m_isPropertyUpdate, so that flag must be set before
				// FileName; the constructor sets it first.
				if (this.m_isPropertyUpdate)
				{
					this.m_textAttention.Text = CDtCabinetLocalizeData.GetPropertyFromResourceDictionary(this, "GL_FLV_0007_0007", this.m_fileName);
				}
				else
				{
					this.m_textAttention.Text = CDtCabinetLocalizeData.GetPropertyFromResourceDictionary(this, "GL_FLV_0007_0001", this.m_fileName);
				}
			}
		}

		#endregion

		#region コンストラクタ (1)
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="i_dialogData">表示に必要となる情報</param>
		public CDtCabinetFileCheckInConfirmDialog(CDtDialogData i_dialogData) : base(i_dialogData)
		{
			// 共有ディクショナリをマージする.
			Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);
			InitializeComponent();
			this.m_yesButton.Focus();

			// ダイアログ表示に必要な情報をセットする.
			Object[] parameters = i_dialogData != null ? i_dialogData.IndividualData as Object[] : null;
			// Entries are read as: property-update flag, file name, All Yes enabled, Cancel
			// enabled. An entry of another type, or an empty name, leaves its default in place,
			// and an array of another length skips all four.
			if (parameters != null && parameters.Length == 4)
			{
				Boolean? isPropertyUpdate = parameters[0] as Boolean?;
				if (isPropertyUpdate.HasValue)
				{
					this.m_isPropertyUpdate = isPropertyUpdate.Value;
				}
				String fileName = parameters[1] as String;
				if (!String.IsNullOrEmpty(fileName))
				{
					this.FileName = fileName;
				}

				Boolean? isEnabled = parameters[2] as Boolean?;
				if (isEnabled.HasValue)
				{
					this.m_allYesButton.IsEnabled = isEnabled.Value;
				}

				Boolean? isCancelEnable = parameters[3] as Boolean?;
				if (isCancelEnable.HasValue)
				{
					this.m_cancelButton.IsEnabled = isCancelEnable.Value;
				}
			}

			// 画像生成処理
			try
			{
				// Any failure loading the image is logged and raised as
				// CDtCreateInstanceException, so the dialog is not created.
				CDtBrowserImageUtility.CreateDirectImage(this.m_checkInConfirmImage, "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/checkout_checkin-l.png");
			}
			catch (Exception exception)
			{
				CDtDefines.Logger.LogErrorException(exception);
				throw new CDtCreateInstanceException("インスタンスの生成に失敗しました。");
			}
		}
		#endregion

		#region イベントハンドラ実装 (Yes Button)
		private void yesButtonClickEventHandler(object sender, RoutedEventArgs e)
		{
			// Only Yes and All Yes store the check box state.
			this.updateCheckInDialogVisibility();

			this.Result = DtBrowserDialogResult.Yes;
			this.Close();
		}
		#endregion

		#region イベントハンドラ実装 (AllYes Button)
		private void allYesButtonClickEventHandler(object sender, RoutedEventArgs e)
		{
			this.updateCheckInDialogVisibility();

			this.Result = DtBrowserDialogResult.AllYes;
			this.Close();
		}
		#endregion

		#region イベントハンドラ実装 (No Button)
		private void noButtonClickEventHandler(object sender, RoutedEventArgs e)
		{
			this.Result = DtBrowserDialogResult.No;
			this.Close();
		}
		#endregion

		#region イベントハンドラ実装 (Cancel Button)
		private void cancelButtonClickEventHandler(object sender, RoutedEventArgs e)
		{
			this.Result = DtBrowserDialogResult.Cancel;
			this.Close();
		}
		#endregion

		#region イベントハンドラ実装 (Window Closing)
		/// <summary>
		/// Closing by the window button gives No instead of Cancel when the Cancel button is
		/// disabled, so the result is always one the user could have chosen.
		/// </summary>
		private void windowClosingEventHandler(object sender, CancelEventArgs e)
		{
			// [×]ボタン以外でインスタンスを破棄するような処理内容の場合は削除する.
			this.judgeCloseButtonClicked();
		}
		#endregion

        #region judgeCloseButtonClicked
        /// <summary>
        /// [×]ボタンを押下された際の処理.<br/>
        /// </summary>
        private void judgeCloseButtonClicked()
        {
            // [×]ボタンが押下された場合.
            if (DtBrowserDialogResult.None == this.Result)
            {
                // Cancelボタンが押下可能の場合.
                if (this.m_cancelButton.IsEnabled)
                {
                    // Cancelを設定.
                    this.Result = DtBrowserDialogResult.Cancel;
                }
                else
                {
                    // Noを設定.
                    this.Result = DtBrowserDialogResult.No;
                }
            }
        }
        #endregion

        #region メソッド実装 (updateCheckInDialogVisibility)
        /// <summary>
        /// check in確認ダイアログ抑止指示チェックボックスの状態を反映する.
        /// </summary>
        private void updateCheckInDialogVisibility()
        {
			// USDない変更を判断する.
			bool isChanged = false;
            // An indeterminate check box counts as unchecked. The stored flag is set to the check
            // box state, and the settings file is written only if that changed the value. A
            // CDtBrowserXmlSaveException from the save is caught, so the dialog still closes with
            // its result.
            if (this.m_checkBox.IsChecked == true)
            {
                if (!CDtUserSettings.SystemSettingXmlDocument.IsCheckInDialog)
                {
					// USDない変更あり.
                    isChanged = true;
                }
                CDtUserSettings.SystemSettingXmlDocument.IsCheckInDialog = true;
            }
            else
            {
				if (CDtUserSettings.SystemSettingXmlDocument.IsCheckInDialog)
				{
					// USDない変更あり.
					isChanged = true;
				}
				CDtUserSettings.SystemSettingXmlDocument.IsCheckInDialog = false;
            }

			// USDない変更あり.
			if (isChanged)
			{
				// USDを保存する.
				try
				{
					// システム設定情報の保存
					CDtUserSettings.SaveSystemSettingSettingFile();
				}
				catch (CDtBrowserXmlSaveException)
				{
				}
			}
        }
        #endregion
    }
}
