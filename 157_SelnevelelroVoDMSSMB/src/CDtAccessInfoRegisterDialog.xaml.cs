/*
 * This is a WPF dialog for registering a library by its SMB or local folder path and a display
 * name, with optional connect and disconnect icons. Edits to either text box keep the OK and
 * connection-test buttons enabled only while both boxes hold text. Browse fills the path and
 * derives a name, either from an existing settings file or from the last folder segment. OK
 * validates the name, the path and the recycle-bin warnings, then builds AccessInformation and
 * sets DialogResult to true only if that succeeds. The two icon fields are shared state: null
 * means a default icon chosen from the two checkboxes, and non-null means an imported image that
 * is saved on OK. The caller must set LibraryValidator and ConnectionManager before OK or the
 * connection test is used, because those handlers call them without null checks.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Ink;
using System.Windows.Media.Imaging;
using System.Xml;
using Selnevel.elroVo.DMS;
using System.Windows.Controls;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.IwzToolkit;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.SMB.IwzToolkit;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Library.UI;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.SMB
{
	/// <summary>
	/// アクセスパス設定ダイアログクラスです。
	/// </summary>
	public sealed partial class CDtAccessInfoRegisterDialog : Window
    {
		#region メンバ変数
		/// <summary>
		/// 接続アイコンです。
		/// </summary>
		private BitmapImage m_iconImage_ON;

		/// <summary>
		/// 切断アイコンです。
		/// </summary>
		private BitmapImage m_iconImage_OFF;

		/// <summary>
		/// 最後に開いたディレクトリです。
		/// </summary>
		private string m_initialDirectory_originalImage;

		/// <summary>
		/// 用語リソース辞書です。
		/// </summary>
		private ResourceDictionary m_glossaryResourceDic;

		/// <summary>
		/// 警告メッセージを表示しないかどうかです。
		/// </summary>
		private bool m_isRecyclerAccessRightAndDeleteTimeWarningMessages;

		/// <summary>
		/// アイコンの幅です。
		/// </summary>
		private const int RESOLUTION_X = 16;

		/// <summary>
		/// アイコンの高さです。
		/// </summary>
		private const int RESOLUTION_Y = 16;
		#endregion

		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_glResourceDic">リソース辞書です。</param>
		public CDtAccessInfoRegisterDialog(ResourceDictionary i_glResourceDic)
		{
			// 引数のパラメータがnullの場合
			if (i_glResourceDic == null)
			{
				// Rejecting a null dictionary here keeps the later merge and the glossary lookups
				// in the import handlers from failing far from the cause.
				throw CDtDMSException.NewInstance("CDtAccessInfoRegisterDialog:Argument parameter is null");
			}

			// コンポーネントを初期化します。
			InitializeComponent();

			// メンバ変数に格納します。
			this.m_glossaryResourceDic = i_glResourceDic;

			// 用語辞書をマージします。
			this.Resources.MergedDictionaries.Add(this.m_glossaryResourceDic);

			// フォーカス移動
			this.ButtonBrowse.Focus();

			// OKボタン変更
			this.ChangeOKButtonEnabled();

			//接続確認ボタンの変更
			this.changeTestConnectButtonEnable();

		    // Null means no icon folder has been chosen yet, so the first import dialog opens
		    // wherever CreateScaledImage starts when given null; both import buttons then share
		    // the last folder used.
		    this.m_initialDirectory_originalImage = null;
		    
		}
#endregion

#region プロパティ
		/// <summary>
		/// 詳細ライブラリアクセス情報を取得します。
		/// </summary>
		public CDtLibraryAccessInfo AccessInformation { get; private set; }

		/// <summary>
		/// デフォルトライブラリアクセス情報を設定・取得します。
		/// </summary>
		public CDtLibraryAccessInfo DefaultAccessInformation
		{
			get
			{
				// Each read builds a new object from the raw, untrimmed box texts, so later edits
				// to the boxes are not reflected in an object already returned.
				return new CDtLibraryAccessInfo() { LibraryRootPath = this.TextBoxCabinetLocation.Text, DisplayName = this.TextBoxCabinetName.Text };
			}
			set
			{
				// A null value is ignored and leaves both boxes as they are; any non-null value
				// overwrites both boxes, even with null or empty members.
				if (value != null)
				{
					this.TextBoxCabinetLocation.Text = value.LibraryRootPath;
					this.TextBoxCabinetName.Text = value.DisplayName;
				}
			}
		}

		/// <summary>
		/// ライブラリパスバリデートです。
		/// </summary>
		internal CDtLibraryValidator LibraryValidator { get; set; }

		/// <summary>
		/// 外部接続管理者です。
		/// </summary>
		internal IDtConnectionManager ConnectionManager { get; set; }

		/// <summary>
		/// 接続アイコンです。
		/// </summary>
		internal BitmapImage IconImage_ON
		{
			set
			{
				// This setter only stores the image and does not change ImageConnect; a non-null
				// value makes createLibraryAccessInfo save this image as a user icon instead of
				// choosing a default.
				this.m_iconImage_ON = value;
			}
		}

		/// <summary>
		/// 切断アイコンです。
		/// </summary>
		internal BitmapImage IconImage_OFF
		{
			set
			{
				// Same as the connect icon: a non-null value is saved as the disconnect user icon
				// on OK, and the displayed image stays unchanged.
				this.m_iconImage_OFF = value;
			}
		}

		/// <summary>
		/// 選択されたフォルダのパスを設定・取得します。
		/// </summary>
		internal string SelectedPath { get; set; }

        /// <summary>
        ///データ削除保証期間と.Recycle Bin のアクセス権限付与に関する警告メッセージを表示するかどうかを取得する
        /// </summary>
	    public bool IsRecyclerAccessRightAndDeleteTimeWarningMessages
	    {
	        // True suppresses the MG_FLV_0356 warning during OK; the dialog sets it itself when
	        // the user confirms that message with its checkbox ticked, so a caller can read it
	        // after closing and pass it to the next dialog.
	        get { return m_isRecyclerAccessRightAndDeleteTimeWarningMessages; }
	        set { m_isRecyclerAccessRightAndDeleteTimeWarningMessages = value; }
	    }
#endregion
#region メソッド
		/// <summary>
		/// OKボタンが押下された時、呼び出されます。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			CDtLogging.LogFunctionStart(
					MethodBase.GetCurrentMethod().Name,
			"Operated dialog = [{0}], Input SMB Library Path = [{1}], LibraryName = [{2}]",
			this.Title, this.TextBoxCabinetLocation.Text, this.TextBoxCabinetName.Text);
			try
			{
				// Both values are trimmed here, although the enable checks look at the untrimmed
				// text, so a name of only spaces can enable OK and is then judged by
				// IsValidLibraryName.
				string smbLibraryName = this.TextBoxCabinetName.Text.Trim();
				string smbPath = this.TextBoxCabinetLocation.Text.Trim();
				// The location is normalised before either validation, so both the validator and
				// DirectoryInfo see the same full path form.
				smbPath = CDtLibraryValidator.LocationToPathFullName(smbPath);

				// ライブラリ名のバリデート
				if (!CDtLibraryValidator.IsValidLibraryName(smbLibraryName))
				{
					// Returning without Close keeps the dialog open so the user can correct the
					// input; any message is left to the validator.
					return;
				}

				// CIFSパスのバリデート
				if (!this.LibraryValidator.IsValidLibraryPath(smbPath, this))
				{
					// The instance validator receives this window as owner, and LibraryValidator
					// must have been set by the caller.
					return;
				}
                
				// 削除データ保存設定判定
			    if(checkShowUsedRecycleBinMessegeResult()) return;

			    // CIFSパスの絶対パス変更
				smbPath = new DirectoryInfo(smbPath).FullName;

				// ライブラリアクセス情報の作成
				if (createLibraryAccessInfo(smbPath, smbLibraryName))
				{
					// Only this path sets DialogResult to true; a failed creation still reaches
					// Close below, so the dialog closes with no true result.
					this.DialogResult = true;
				}
				else
				{
					// groupExDic is non-null only if the icon group also implements
					// IDictionary<string, CDtIconData>; otherwise no user icon is removed.
					IDictionary<string, CDtIconData> groupExDic = (IDictionary<string, object>)this.AccessInformation.IconGroupEx as IDictionary<string, CDtIconData>;
					if (groupExDic != null)
					{
						// 作成に失敗した場合はユーザアイコンを削除
						if (groupExDic.ContainsKey("on") && groupExDic["on"].IsUserIcon)
						{
							// Only entries flagged IsUserIcon are files saved by SaveScaledImage
							// during this attempt; default icon paths are shared and are never
							// removed.
							CDtIconManager.RemoveUserIcon(groupExDic["on"].Path);
						}

						if (groupExDic.ContainsKey("off") && groupExDic["off"].IsUserIcon)
						{
							CDtIconManager.RemoveUserIcon(groupExDic["off"].Path);
						}
					}
				}
				// Reached after both success and failure of createLibraryAccessInfo; validation
				// failures and a cancelled recycle-bin warning return earlier and leave the dialog
				// open.
				this.Close();
			}
			finally
			{
				CDtLogging.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "Operated dialog = [{0}]", this.Title);
			}
		}
		/// <summary>
		/// Cancelボタンが押下された時、呼び出されます。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
			CDtLogging.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", this.Title);
			// Closing without setting DialogResult leaves the caller's ShowDialog result false,
			// and AccessInformation stays unset.
			this.Close();
			CDtLogging.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", this.Title);
		}

		/// <summary>
		/// Browseボタンが押下された時、呼び出されます。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonBrowse_Click(object sender, RoutedEventArgs e)
		{
			CDtLogging.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", this.Title);
			try
			{
				CDtFormsFolderBrowserDialogHelper fbdHelper = CDtFormsFolderBrowserDialogHelper.GetInstance();
				// The folder browser starts in the user's documents folder unless the path box
				// holds text. For example, "\\srv\share" typed in the box becomes the start
				// folder.
				string defaultDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				string inputTextBox = this.TextBoxCabinetLocation.Text.Trim();
				if (false == string.IsNullOrEmpty(inputTextBox))
				{
					defaultDirectory = inputTextBox;
				}
				CDtFormsFolderBrowserDialogInfo info = new CDtFormsFolderBrowserDialogInfo(defaultDirectory);
				// Any result other than OK counts as cancel and leaves the path, the name and
				// SelectedPath unchanged.
				if (fbdHelper.ShowDialog(info) != System.Windows.Forms.DialogResult.OK)
				{
					CDtLogging.LogOperationComment("FolderBrowserDialog is canceled.");
					return;
				}
				CDtLogging.LogOperationComment("Selected Folder Path = [{0}].", info.SelectedFolder);
				// SelectedPath is kept so callers can read the last browsed folder after the
				// dialog closes.
				this.SelectedPath = info.SelectedFolder;
				defaultDirectory = this.SelectedPath;

				// updateTextBox writes the path, refreshes both buttons and may replace the
				// display name.
				this.updateTextBox(this.SelectedPath);
			}
			finally
			{
				CDtLogging.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", this.Title);
			}
		}

		/// <summary>
		/// ConnectImageのImportボタンが押下された時、呼び出されます。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonConnectImageImport_Click(object sender, RoutedEventArgs e)
		{
			CDtLogging.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", this.Title);

			try
			{
				CDtBitmapImage bitmapImage = new CDtBitmapImage();

				// アイコンのサイズを作成します。
				bitmapImage = CDtIconManager.CreateScaledImage(
					RESOLUTION_X,
					RESOLUTION_Y,
					this.Resources.MergedDictionaries[0]["GL_LIB_0003_0001"].ToString(),
					this.Resources.MergedDictionaries[0]["GL_LIB_0003_0003"].ToString(),
					this.m_initialDirectory_originalImage);

				// A null result leaves the current icon, the shown image and the last folder
				// unchanged.
				if (bitmapImage == null)
				{
					return;
				}

				//最後に開いたディレクトリを更新する
				this.m_initialDirectory_originalImage = bitmapImage.initialDirectory;
				// Storing the image marks the connect icon as user-chosen, so checkbox changes no
				// longer replace it and OK saves it as a user icon.
				this.m_iconImage_ON = bitmapImage.bitmapImage;

				// アイコンを表示
				this.ImageConnect.Source = this.m_iconImage_ON;
			}
			catch (CDtInvalidOperationException ex)
			{
				// Each failure kind shows its own message with its own error code; none of them
				// changes the current icon.
				CDtLogging.LogErrorException(ex);
				// 指定した拡張子でオブジェクトの生成に失敗
				CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0215", "ESMB070050");
			}
			catch (CDtPathTooLongException ex)
			{
				// ファイルパスが長すぎる
				CDtLogging.LogErrorException(ex);
				CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0216", "ESMB070051");
			}
			catch (CDtItemNotFoundException ex)
			{
				// ファイルが読み込めない
				CDtLogging.LogErrorException(ex);
				CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0217", "ESMB070052");
			}
			catch (CDtDMSException ex)
			{
				CDtLogging.LogErrorException(ex);
				// それ以外の失敗
				CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0218", "ESMB070053");
			}
			finally
			{
				CDtLogging.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", this.Title);
			}
		}

		/// <summary>
		/// ConnectImage [デフォルト]ボタンが押下された時、呼び出されます。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonDefaultConnectImage_Click(object sender, RoutedEventArgs e)
		{
			CDtLogging.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", this.Title);
			try
			{
				// チェック状態に応じてデフォルトアイコン表示
				if (this.CheckBoxUsedDataBase.IsChecked.HasValue)
				{
					// Default icon table, which is also used by the disconnect button,
					// checkBox_Checked and createLibraryAccessInfo: both boxes checked gives
					// ACTIVE_LIB_RECYCLEBIN, database only gives ACTIVE_LIB, recycle bin only
					// gives RECYCLEBIN, and neither gives DEFAULT. An indeterminate (null) state
					// counts as unchecked. Keep all four copies in step.
					if (this.CheckBoxUsedDataBase.IsChecked.Value)
					{
						if (this.CheckBoxUsedRecycleBin.IsChecked.HasValue)
						{
							if (this.CheckBoxUsedRecycleBin.IsChecked.Value)
							{
								this.ImageConnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_ACTIVE_LIB_RECYCLEBIN_ICON_PATH_ON, RESOLUTION_X, RESOLUTION_Y);
							}
							else
							{
								this.ImageConnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_ACTIVE_LIB_ICON_PATH_ON, RESOLUTION_X, RESOLUTION_Y);
							}
						}
						else
						{
							this.ImageConnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_ACTIVE_LIB_ICON_PATH_ON, RESOLUTION_X, RESOLUTION_Y);
						}
					}
					else
					{
						if (this.CheckBoxUsedRecycleBin.IsChecked.HasValue)
						{
							if (this.CheckBoxUsedRecycleBin.IsChecked.Value)
							{
								this.ImageConnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_RECYCLEBIN_ICON_PATH_ON, RESOLUTION_X, RESOLUTION_Y);
							}
							else
							{
								this.ImageConnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_ICON_PATH_ON, RESOLUTION_X, RESOLUTION_Y);
							}
						}
						else
						{
							this.ImageConnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_ICON_PATH_ON, RESOLUTION_X, RESOLUTION_Y);
						}
					}
				}
				else
				{
					if (this.CheckBoxUsedRecycleBin.IsChecked.HasValue)
					{
						if (this.CheckBoxUsedRecycleBin.IsChecked.Value)
						{
							this.ImageConnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_RECYCLEBIN_ICON_PATH_ON, RESOLUTION_X, RESOLUTION_Y);
						}
						else
						{
							this.ImageConnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_ICON_PATH_ON, RESOLUTION_X, RESOLUTION_Y);
						}
					}
					else
					{
						this.ImageConnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_ICON_PATH_ON, RESOLUTION_X, RESOLUTION_Y);
					}
				}
				// Clearing the field marks the connect icon as a default again, so checkbox
				// changes update it and OK stores a default path rather than saving an image.
				this.m_iconImage_ON = null;
			}
			finally
			{
				CDtLogging.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", this.Title);
			}
		}

		/// <summary>
		/// DisconnectImageのImportボタンが押下された時、呼び出されます。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonDisconnectImageImport_Click(object sender, RoutedEventArgs e)
		{
			CDtLogging.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", this.Title);

			try
			{
				CDtBitmapImage bitmapImage = new CDtBitmapImage();

				// アイコンのサイズを作成します。
				bitmapImage = CDtIconManager.CreateScaledImage(
					RESOLUTION_X,
					RESOLUTION_Y,
					this.Resources.MergedDictionaries[0]["GL_LIB_0003_0002"].ToString(),
					this.Resources.MergedDictionaries[0]["GL_LIB_0003_0003"].ToString(),
					this.m_initialDirectory_originalImage);

				if (bitmapImage == null)
				{
					return;
				}

				//最後に開いたディレクトリを更新する
				this.m_initialDirectory_originalImage = bitmapImage.initialDirectory;
				this.m_iconImage_OFF = bitmapImage.bitmapImage;

				// アイコンを表示
				this.ImageDisconnect.Source = this.m_iconImage_OFF;
			}
			catch (CDtInvalidOperationException ex)
			{
				CDtLogging.LogErrorException(ex);
				// 指定した拡張子でオブジェクトの生成に失敗
				CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0215", "ESMB070060");
			}
			catch (CDtPathTooLongException ex)
			{
				// ファイルパスが長すぎる
				CDtLogging.LogErrorException(ex);
				CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0216", "ESMB070061");
			}
			catch (CDtItemNotFoundException ex)
			{
				// ファイルが読み込めない
				CDtLogging.LogErrorException(ex);
				CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0217", "ESMB070062");
			}
			catch (CDtDMSException ex)
			{
				CDtLogging.LogErrorException(ex);
				// それ以外の失敗
				CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0218", "ESMB070063");
			}
			finally
			{
				CDtLogging.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", this.Title);
			}
		}

		/// <summary>
		/// DisconnectImage [デフォルト]ボタンが押下された時、呼び出されます。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonDefaultDisconnectImage_Click(object sender, RoutedEventArgs e)
		{
			CDtLogging.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", this.Title);
			try
			{
				// チェック状態に応じてデフォルトアイコン表示
				if (this.CheckBoxUsedDataBase.IsChecked.HasValue)
				{
					if (this.CheckBoxUsedDataBase.IsChecked.Value)
					{
						if (this.CheckBoxUsedRecycleBin.IsChecked.HasValue)
						{
							if (this.CheckBoxUsedRecycleBin.IsChecked.Value)
							{
								this.ImageDisconnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_ACTIVE_LIB_RECYCLEBIN_ICON_PATH_OFF, RESOLUTION_X, RESOLUTION_Y);
							}
							else
							{
								this.ImageDisconnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_ACTIVE_LIB_ICON_PATH_OFF, RESOLUTION_X, RESOLUTION_Y);
							}
						}
						else
						{
							this.ImageDisconnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_ACTIVE_LIB_ICON_PATH_OFF, RESOLUTION_X, RESOLUTION_Y);
						}
					}
					else
					{
						if (this.CheckBoxUsedRecycleBin.IsChecked.HasValue)
						{
							if (this.CheckBoxUsedRecycleBin.IsChecked.Value)
							{
								this.ImageDisconnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_RECYCLEBIN_ICON_PATH_OFF, RESOLUTION_X, RESOLUTION_Y);
							}
							else
							{
								this.ImageDisconnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_ICON_PATH_OFF, RESOLUTION_X, RESOLUTION_Y);
							}
						}
						else
						{
							this.ImageDisconnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_ICON_PATH_OFF, RESOLUTION_X, RESOLUTION_Y);
						}
					}
				}
				else
				{
					if (this.CheckBoxUsedRecycleBin.IsChecked.HasValue)
					{
						if (this.CheckBoxUsedRecycleBin.IsChecked.Value)
						{
							this.ImageDisconnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_RECYCLEBIN_ICON_PATH_OFF, RESOLUTION_X, RESOLUTION_Y);
						}
						else
						{
							this.ImageDisconnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_ICON_PATH_OFF, RESOLUTION_X, RESOLUTION_Y);
						}
					}
					else
					{
						this.ImageDisconnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_ICON_PATH_OFF, RESOLUTION_X, RESOLUTION_Y);
					}
				}
				// Marks the disconnect icon as a default again so later checkbox changes and OK
				// pick it from the table.
				this.m_iconImage_OFF = null;
			}
			finally
			{
				CDtLogging.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", this.Title);
			}
		}

		/// <summary>
		/// 接続確認ボタンが押下された時、呼び出されます。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonTestConnect_Click(object sender, RoutedEventArgs e)
		{
			CDtLogging.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Operated dialog = [{0}]", this.Title);
			CDtLogging.LogOperationComment("Connection Test Path = [{0}], LibraryName = [{1}]", this.TextBoxCabinetLocation.Text, this.TextBoxCabinetName.Text);
			// 今のところはSMBのパス
			string rootShareUri = null;
			// TestConnectの前のCabinetUriのバックアップ
			string oldCabinetPath = null;
			try
			{
				// The test uses the same normalised path and the same validator as OK, but it does
				// not check the name or the recycle-bin settings.
				string smbPath = CDtLibraryValidator.LocationToPathFullName(this.TextBoxCabinetLocation.Text.Trim());

				// CIFSパスのバリデート
				if (!this.LibraryValidator.IsValidLibraryPath(smbPath, this))
				{
					return;
				}

				// ライブラリアクセス情報を作成
				CDtLibraryAccessInfo testConnectAccessInfo = new CDtLibraryAccessInfo();
				// This temporary access info is used only to resolve the share root; it is never
				// stored in AccessInformation.
				testConnectAccessInfo.LibraryRootPath = smbPath;
				testConnectAccessInfo.DisplayName = this.TextBoxCabinetName.Text.Trim();
				// 疑似接続フラグを格納します。
				CDtAccessInfoUtility.IsTrialConnection = true;
				// 共有ディレクトリを取得します。
				rootShareUri = CDtAccessInfoUtility.GetLibRoot(testConnectAccessInfo, this.Resources);

				// 共有ディレクトリが取得できないならば、ここで終了
				if (string.IsNullOrEmpty(rootShareUri))
				{
					// 疑似接続処理でキャンセルされた場合
					return;
				}

				// 以前のCabinetPathをバックアップして、一時的にTestConnect用のCabinetPathを設定する。
				oldCabinetPath = this.ConnectionManager.ProtocolHandler.CabinetPath;
				this.ConnectionManager.ProtocolHandler.CabinetPath = rootShareUri;

				// 接続を試みる
				if (!this.ConnectionManager.TryConnect(this))
				{
					CDtLogging.LogOperationComment("Connect test is canceled.");
					return;
				}

				CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0130", "ESMB070070");
			}
			catch (CDtPlugInNotFoundException)
			{
				// A missing plug-in gets its own message; every other exception ends the test
				// without any message, and finally still cleans up.
				CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0163", "ESMB070071");
				return;
			}
			catch
			{
				return;
			}
			finally
			{
				// 接続開放
				if (this.ConnectionManager != null)
				{
                    // Disconnect runs on every exit path, including validation failures before any
                    // connection was attempted.
                    this.ConnectionManager.Disconnect(DtDisconnectReason.TestConnect);
				}

				// CabinetPathを、TestConnect用のCabinetPathから戻しておく。
				if (!string.IsNullOrEmpty(rootShareUri))
				{
					// Restores the saved path and deletes the settings file created for the share
					// root. This runs only once rootShareUri was resolved, which is the point
					// after which the swap can happen.
					this.ConnectionManager.ProtocolHandler.CabinetPath = oldCabinetPath;
					CDtAccessInfoUtility.deleteSettingFile(CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(rootShareUri));
				}

				// 疑似接続フラグを格納します。
				if (CDtAccessInfoUtility.IsTrialConnection)
				{
					CDtAccessInfoUtility.IsTrialConnection = false;
				}

				CDtLogging.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Operated dialog = [{0}]", this.Title);
			}
		}

		/// <summary>
		/// Checkboxのチェック状態が変更されたときに、呼び出されます。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void checkBox_Checked(object sender, RoutedEventArgs e)
		{
			CDtLogging.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", this.Title);

			try
			{
				// A null (indeterminate) IsChecked counts as unchecked, the same as in the
				// default-icon table.
				bool isCheckBoxDataBase = false;
				if (CheckBoxUsedDataBase.IsChecked.HasValue)
				{
					if (CheckBoxUsedDataBase.IsChecked.Value)
					{
						isCheckBoxDataBase = true;
					}
				}

				bool isCheckBoxRecycleBin = false;
				if (CheckBoxUsedRecycleBin.IsChecked.HasValue)
				{
					if (CheckBoxUsedRecycleBin.IsChecked.Value)
					{
						isCheckBoxRecycleBin = true;
					}
				}

				// 接続アイコン変更
				if (this.m_iconImage_ON == null)
				{
					if (isCheckBoxDataBase)
					{
						if (isCheckBoxRecycleBin)
						{
							this.ImageConnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_ACTIVE_LIB_RECYCLEBIN_ICON_PATH_ON, RESOLUTION_X, RESOLUTION_Y);
						}
						else
						{
							this.ImageConnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_ACTIVE_LIB_ICON_PATH_ON, RESOLUTION_X, RESOLUTION_Y);
						}
					}
					else
					{
						if (isCheckBoxRecycleBin)
						{
							this.ImageConnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_RECYCLEBIN_ICON_PATH_ON, RESOLUTION_X, RESOLUTION_Y);
						}
						else
						{
							this.ImageConnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_ICON_PATH_ON, RESOLUTION_X, RESOLUTION_Y);
						}
					}
					this.m_iconImage_ON = null;
				}
				// 切断アイコン変更
				if (this.m_iconImage_OFF == null)
				{
					if (isCheckBoxDataBase)
					{
						if (isCheckBoxRecycleBin)
						{
							this.ImageDisconnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_ACTIVE_LIB_RECYCLEBIN_ICON_PATH_OFF, RESOLUTION_X, RESOLUTION_Y);
						}
						else
						{
							this.ImageDisconnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_ACTIVE_LIB_ICON_PATH_OFF, RESOLUTION_X, RESOLUTION_Y);
						}
					}
					else
					{
						if (isCheckBoxRecycleBin)
						{
							this.ImageDisconnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_RECYCLEBIN_ICON_PATH_OFF, RESOLUTION_X, RESOLUTION_Y);
						}
						else
						{
							this.ImageDisconnect.Source = CDtIconManager.LoadIcon(CDtAccessInfo.DEFAULT_ICON_PATH_OFF, RESOLUTION_X, RESOLUTION_Y);
						}
					}
					this.m_iconImage_OFF = null;
				}
			}
			finally
			{
				CDtLogging.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "Operated Dialog = [{0}]", this.Title);
			}
		}

		/// <summary>
		/// 表示名をSMBのパスに入力された値に、変更します。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>       
		private void TextBoxCabinetLocation_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// 表示名が空白の場合は、SMBのパスに入力された値を表示名にかえる
			if (string.IsNullOrEmpty(this.TextBoxCabinetName.Text))
			{
				// Fills an empty name from the last path segment, for example "\\srv\share\docs"
				// gives "docs"; a name the user already typed is never overwritten here.
				this.TextBoxCabinetName.Text = getLibraryNameFrom(this.TextBoxCabinetLocation.Text);
			}
		}

		/// <summary>
		/// [Browse]ボタンが押下されて場合に各値を反映
		/// </summary>
		/// <param name="selectedPath"></param>
		private void updateTextBox(string selectedPath)
		{
			// Setting Text may also raise the TextChanged handlers; the explicit refresh calls
			// keep both buttons correct in any case.
			this.TextBoxCabinetLocation.Text = selectedPath;
			this.ChangeOKButtonEnabled();
			this.changeTestConnectButtonEnable();

			string cabinetName = null;
			try
			{
				// getLibraryName returns the name stored in the library's settings file, or an
				// empty string if no such file exists.
				cabinetName = getLibraryName(this.TextBoxCabinetLocation.Text).Trim();
			}
			catch (UriFormatException)
			{
				// 想定しているファイルパスのフォーマットと異なる場合は何もしない
				return;
			}
			catch (System.Xml.XmlException ex)
			{
				// An unreadable settings file is only logged; cabinetName stays null, so the
				// fallback below applies.
				CDtLogging.LogErrorException(ex);
			}
			if (false == string.IsNullOrEmpty(cabinetName))
			{
				// A name from an existing settings file replaces whatever the user typed, so the
				// registration matches the stored library.
				this.TextBoxCabinetName.Text = cabinetName;
			}
			else
			{
				if (string.IsNullOrEmpty(this.TextBoxCabinetName.Text.Trim()))
				{
					// Without a stored name, the last folder segment is used, but only while the
					// name box is blank.
					this.TextBoxCabinetName.Text = getLibraryNameFrom(this.TextBoxCabinetLocation.Text);
				}
			}
		}

		/// <summary>
		/// テキストボックスの内容が変更されるとき、呼び出されます。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			// OKボタン変更
			this.ChangeOKButtonEnabled();

			//接続確認ボタンの変更
			this.changeTestConnectButtonEnable();
		}

		/// <summary>
		/// SMBパスのテキストボックスの内容が変更されるとき、呼び出されます。
		/// </summary>
		private void TextBoxCabinetLocation_TextChanged(object sender, TextChangedEventArgs e)
		{
			// OKボタン変更
			this.ChangeOKButtonEnabled();

			//接続確認ボタンの変更
			this.changeTestConnectButtonEnable();
		}

		/// <summary>
		/// OKボタンの活性非活性を変更する
		/// </summary>
		private void ChangeOKButtonEnabled()
		{
			// Both checks use the untrimmed text, so whitespace alone counts as input; trimming
			// and real validation happen in buttonOK_Click.
			bool bPathIsEmpty = string.IsNullOrEmpty(this.TextBoxCabinetLocation.Text);
			bool bnameIsEmpty = string.IsNullOrEmpty(this.TextBoxCabinetName.Text);
			if (bPathIsEmpty || bnameIsEmpty)
			{
				this.ButtonOK.IsEnabled = false;
			}
			else
			{
				this.ButtonOK.IsEnabled = true;
			}
		}

		/// <summary>
		/// TestConnectボタンの活性非活性を変更する
		/// </summary>
		private void changeTestConnectButtonEnable()
		{
			// Uses the same rule as the OK button: the connection test needs both a path and a
			// name.
			bool bPathIsEmpty = string.IsNullOrEmpty(this.TextBoxCabinetLocation.Text);
			bool bnameIsEmpty = string.IsNullOrEmpty(this.TextBoxCabinetName.Text);
			if (bPathIsEmpty || bnameIsEmpty)
			{
				this.ButtonTestConnect.IsEnabled = false;
			}
			else
			{
				this.ButtonTestConnect.IsEnabled = true;
			}
		}

		/// <summary>
		/// ライブラリアクセス情報を作成します。
		/// </summary>
		/// <param name="i_libraryPath">ライブラリパス</param>
		/// <param name="i_libraryName">ライブラリ名</param>
		/// <returns></returns>
		private bool createLibraryAccessInfo(string i_libraryPath, string i_libraryName)
		{
			try
			{
				try
				{
					// new Uri throws UriFormatException, which derives from FormatException rather
					// than ArgumentException. Both catches are needed to turn these errors into
					// CDtArgumentException and reach the MG_FLV_0019 message below.
					this.AccessInformation = createCabinetAccessInfomation(new Uri(i_libraryPath), i_libraryName);
				}
				catch (ArgumentException ex)
				{
					throw CDtArgumentException.NewInstance("i_libraryPath path is ArgumentException.", ex);
				}
				catch (UriFormatException ex)
				{
					throw CDtArgumentException.NewInstance("i_libraryPath path is UriFormatException.", ex);
				}

				// アイコン
				// アクセス可能
				if (this.m_iconImage_ON != null)
				{
					// The imported image is written out by SaveScaledImage, and the icon data is
					// built from what it returns. IsUserIcon lets buttonOK_Click remove that saved
					// file if creation later fails.
					CDtIconData iconDataOn = new CDtIconData(CDtIconManager.SaveScaledImage(this.m_iconImage_ON));
					iconDataOn.IsUserIcon = true;
					((IDictionary<string, object>)this.AccessInformation.IconGroupEx)["on"] = iconDataOn;
				}
				// アイコンが指定されていなかった場合の<デフォルト>
				else
				{
					// Same table as the default buttons, built in steps: start from DEFAULT,
					// switch to RECYCLEBIN if that box is checked, then let a checked database box
					// override it with the matching ACTIVE_LIB path.
					string defaultIconPathOn = CDtAccessInfo.DEFAULT_ICON_PATH_ON;

					if (this.CheckBoxUsedRecycleBin.IsChecked.HasValue)
					{
						if (this.CheckBoxUsedRecycleBin.IsChecked.Value)
						{
							defaultIconPathOn = CDtAccessInfo.DEFAULT_RECYCLEBIN_ICON_PATH_ON;
						}
					}

					if (this.CheckBoxUsedDataBase.IsChecked.HasValue)
					{
						if (this.CheckBoxUsedDataBase.IsChecked.Value)
						{
							if (this.CheckBoxUsedRecycleBin.IsChecked.HasValue)
							{
								if (this.CheckBoxUsedRecycleBin.IsChecked.Value)
								{
									defaultIconPathOn = CDtAccessInfo.DEFAULT_ACTIVE_LIB_RECYCLEBIN_ICON_PATH_ON;
								}
								else
								{
									defaultIconPathOn = CDtAccessInfo.DEFAULT_ACTIVE_LIB_ICON_PATH_ON;
								}
							}
							else
							{
								defaultIconPathOn = CDtAccessInfo.DEFAULT_ACTIVE_LIB_ICON_PATH_ON;
							}
						}
					}

					CDtIconData iconDataOn = new CDtIconData(defaultIconPathOn);
					// Default paths are flagged as not user icons, so the failure cleanup in
					// buttonOK_Click never deletes them.
					iconDataOn.IsUserIcon = false;
					((IDictionary<string, object>)this.AccessInformation.IconGroupEx)["on"] = iconDataOn;
				}

				// アクセス不可
				if (this.m_iconImage_OFF != null)
				{
					// Same handling as the connect icon, written under the "off" key.
					CDtIconData iconDataOff = new CDtIconData(CDtIconManager.SaveScaledImage(this.m_iconImage_OFF));
					iconDataOff.IsUserIcon = true;
					((IDictionary<string, object>)this.AccessInformation.IconGroupEx)["off"] = iconDataOff;
				}
				// アイコンが指定されていなかった場合の<デフォルト>
				else
				{
					string defaultIconPathOff = CDtAccessInfo.DEFAULT_ICON_PATH_OFF;

					if (this.CheckBoxUsedRecycleBin.IsChecked.HasValue)
					{
						if (this.CheckBoxUsedRecycleBin.IsChecked.Value)
						{
							defaultIconPathOff = CDtAccessInfo.DEFAULT_RECYCLEBIN_ICON_PATH_OFF;
						}
					}

					if (this.CheckBoxUsedDataBase.IsChecked.HasValue)
					{
						if (this.CheckBoxUsedDataBase.IsChecked.Value)
						{
							if (this.CheckBoxUsedRecycleBin.IsChecked.HasValue)
							{
								if (this.CheckBoxUsedRecycleBin.IsChecked.Value)
								{
									defaultIconPathOff = CDtAccessInfo.DEFAULT_ACTIVE_LIB_RECYCLEBIN_ICON_PATH_OFF;
								}
								else
								{
									defaultIconPathOff = CDtAccessInfo.DEFAULT_ACTIVE_LIB_ICON_PATH_OFF;
								}
							}
							else
							{
								defaultIconPathOff = CDtAccessInfo.DEFAULT_ACTIVE_LIB_ICON_PATH_OFF;
							}
						}
					}

					CDtIconData iconDataOff = new CDtIconData(defaultIconPathOff);
					iconDataOff.IsUserIcon = false;
					((IDictionary<string, object>)this.AccessInformation.IconGroupEx)["off"] = iconDataOff;
				}

				// True is returned only after AccessInformation and both icon entries are set.
				return true;
			}
			catch (CDtUnauthorizedAccessException ex)
			{
				// Every handled failure logs the error and shows one message, then falls through
				// to return false, so the caller decides whether to clean up.
				CDtLogging.LogErrorException(ex);
				// アクセスパス情報ファイルの作成に失敗
				CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0220", "ESMB070040");
			}
			catch (CDtDiskFullException ex)
			{
				CDtLogging.LogErrorException(ex);
				// ディスクの領域不足でアクセスパス情報ファイルの作成に失敗
				CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0213", "ESMB070041");
			}
			catch (CDtDMSException ex)
			{
				CDtLogging.LogErrorException(ex);
				// 上記以外の失敗
				CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0214", "ESMB070042");
			}
			catch (CDtArgumentException ex)
			{
				CDtLogging.LogErrorException(ex);
				CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0019", "ESMB070043");
			}
			return false;
		}

		/// <summary>
		/// 削除データ保存ライブラリと.Recycle Binのアクセス権限の警告メッセージ表示判定
		/// </summary>
		/// <returns></returns>
        private bool checkShowUsedRecycleBinMessegeResult()
        {
            //削除データ保存ライブラリ作成の場合
            if (this.CheckBoxUsedRecycleBin.IsChecked.HasValue)
            {
                // The warnings apply only when the recycle-bin checkbox is ticked; in all other
                // cases the method returns false and OK continues.
                if (this.CheckBoxUsedRecycleBin.IsChecked.Value)
                {
                    // Browserのアプリデータ配下のRecyclebinフォルダ
                    string rootPath = string.Empty;
                    // Builds the all-users app-data path for Browser with a trailing Recyclebin
                    // folder and separator, whose subfolders are counted below.
                    rootPath = CIwAppEnvironment.GetAppDataAllPath("Browser") + Path.DirectorySeparatorChar + "Recyclebin" + Path.DirectorySeparatorChar;

                    //Recyclebinの削除データ保存設定が有効の場合
                    var detailData = CDtDBManagerUtility.GetDetailData();
                    // Warnings are shown only when the stored setting selects local recycle-bin
                    // use.
                    if(DtNetworkRecycleMode.UseLocal.Equals((DtNetworkRecycleMode)detailData.RecycleBinUsed))
                    {
                        // 各メッセージグループの共有変数です。
                        CDtMessageBoxResultData messageResult = new CDtMessageBoxResultData();

                        // ③.Recycle Bin の配下に　65535 件のフォルダがある場合　→　ワーニングメッセージ表示
                        // メッセージ：MG_FLV_0358
                        if (Directory.Exists(rootPath) && Directory.GetDirectories(rootPath).Length >= 65535)
                        {
                            messageResult = CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0358");

                            // Noの場合には削除データ保存設定をOFFに変更する
                            if (messageResult.MessageResult.Equals(DtMessageResult.No))
                            {
                                this.CheckBoxUsedRecycleBin.IsChecked = false;
                            }
                            // それ以外の場合、処理をキャンセルする
                            else
                            {
                                return true;
                            }
                        }

                        // ④.Recycle Bin の配下に　65535 件未満のフォルダがある場合　→　ワーニングメッセージ表示
                        // メッセージ：MG_FLV_0356
                        if (messageResult.MessageResult.Equals(DtMessageResult.Yes))
                        {
                            //「アクセス権限付与」、「Recycle Bin」の警告メッセージを表示しない場合ならメッセージを表示する
                            if (this.IsRecyclerAccessRightAndDeleteTimeWarningMessages.Equals(false))
                            {
                                messageResult = CDtMessageBoxHelper.ShowMessageBox(this, false, "MG_FLV_0356");
                                // OKかつチェックありの場合
                                if (messageResult.MessageResult.Equals(DtMessageResult.OK) && messageResult.CheckBoxResult)
                                {
                                    // 「.Recycle Bin」の警告メッセージを表示しない
                                    this.m_isRecyclerAccessRightAndDeleteTimeWarningMessages = true;
                                }
                            }

                            // Cancelの場合、処理をキャンセルする
                            if (messageResult.MessageResult.Equals(DtMessageResult.Cancel))
                            {
                                // True tells buttonOK_Click to return and keep the dialog open; it
                                // is checked even when the warning was suppressed, in which case
                                // the earlier Yes stays in place.
                                return true;
                            }
                        }
                    }
                }
            }
            // False means no warning cancelled the operation, though the recycle-bin checkbox may
            // have been cleared above.
            return false;
        }

	    /// <summary>
		/// ライブラリの位置からライブラリの表示名を取得します。
		/// </summary>
		/// <param name="i_targetPath">ライブラリの位置</param>
		/// <returns>ライブラリの表示名。設定ファイルが存在しない場合は空文字列を返します。</returns>
		internal string getLibraryName(string i_targetPath)
		{
			// 対象パスをUri形式の文字列に変換する。
			Uri targetUri = new Uri(i_targetPath, UriKind.Absolute);
			string targetUriString = CDtCommonFunctions.ReplaceSlashFromEn(targetUri.AbsoluteUri);
			if (!targetUriString.EndsWith(":/", StringComparison.OrdinalIgnoreCase))
			{
				targetUriString = targetUriString.TrimEnd('/');
			}//if

			// ライブラリ設定ファイルのパスを作成します。
			string iwzFilePath = CIwAppEnvironment.GetLocalAppDataPath("Plugin\\SMB", LocaleType.Current);
			// The settings file name is the hash code of the upper-cased URI string plus ".iwu",
			// in the SMB plug-in folder of local app data, so paths differing only in letter case
			// map to the same file.
			iwzFilePath = iwzFilePath + "\\" + targetUriString.ToUpper(CultureInfo.CurrentCulture).GetHashCode() + ".iwu";

            CDtCabinetIwz iwz = null;
            
            // A checked database box uses the single-argument constructor; unchecked or
            // indeterminate passes false.
            if(this.CheckBoxUsedDataBase.IsChecked.HasValue)
            {
                if(this.CheckBoxUsedDataBase.IsChecked.Value)
                {
                    iwz = new CDtCabinetIwz(iwzFilePath);
                }
                else
                {
                    iwz = new CDtCabinetIwz(iwzFilePath, false);
                }
            }
            else
            {
                iwz = new CDtCabinetIwz(iwzFilePath, false);
            }

			try
			{
				// 設定ファイルが無ければ取得できません。
				try
				{
					// A missing file is signalled by CDtDMSNotFoundException and turned into an
					// empty name; the finally block still closes the file.
					iwz.IsIwzFileExist();
				}
				catch (CDtDMSNotFoundException)
				{
					// ファイルが見つからなかった
					return string.Empty;
				}

				// ファイルの読み込み
				iwz.OpenFile(DtIwzFileOpenMode.Read);
				// The file must be opened and loaded into memory before the property is read,
				// because GetCabinetProperty reads from what LoadToMemory loaded.
				iwz.LoadToMemory();

				// ライブラリの表示名を取得します。
				return iwz.GetCabinetProperty("Selnevel.elroVo.Name").Value.ToString();
			}
			finally
			{
				//ファイルの解放
				iwz.CloseFile();
			}
		}

		/// <summary>
		/// キャビネットの詳細アクセスパス情報を生成します
		/// 
		/// i_uriはローカルのUri
		/// 例）ガイド表記	内部Uri表記
        /// ○ローカルアプリ	　　　　　　　　　　　　　　　
        ///   ＞http://servera/browser/path1/path2/	　　　　　　　⇒ http://servera/browser/path1/path2
        ///   　http://servera/browser/path1	⇒ http://servera/browser/path1
        ///   　http://servera/browser	⇒ http://servera/browser
        /// 
        /// ○SMB	　　　　　　　　　　　　　　　　
        ///   ＞\\192.168.0.10\path1\	　　　　　　　⇒ file:///192.168.0.10/path1
        ///   　\\192.168.0.10\	　　　　　　　　　⇒ file:///192.168.0.10
        ///   　c:\path1	　　　　　　　　　⇒ file:///c:/path1
        ///   　c:\	　　　　　　　　　⇒ file:///c:
		/// </summary>
		/// <param name="i_uri">キャビネットのアクセスパス</param>
		/// <param name="i_name">表示名</param>
		/// <returns>詳細情報</returns>
		internal static CDtLibraryAccessInfo createCabinetAccessInfomation(Uri i_uri, string i_name)
		{
			CDtLibraryAccessInfo accessInformation = new CDtLibraryAccessInfo();

            // CIFSのときは、絶対パスに変換しない
			string cabinetRootPath = CDtCommonFunctions.GetLocalUriString(i_uri);
		    // 行末の、スラッシュ全てを、トリムする。
		    cabinetRootPath = Regex.Replace(cabinetRootPath, @"[\\/]+$", string.Empty, RegexOptions.IgnoreCase);
		    // ドライブ名のみの場合は末尾に\を付加する
		    if (Regex.IsMatch(cabinetRootPath, @"^[a-zA-Z]{1}:$", RegexOptions.IgnoreCase))
		    {
		        // A bare drive such as "C:" gets its backslash back, giving "C:\". Other paths
		        // keep no trailing separator, for example "\\srv\share\" ends as "\\srv\share".
		        cabinetRootPath = cabinetRootPath + "\\";
            }
		    accessInformation.LibraryRootPath = cabinetRootPath;
            accessInformation.DisplayName = i_name;

			return accessInformation;
		}

	    /// <summary>
		/// UNC形式の共有フォルダ名からライブラリ名を割り出します。
		/// </summary>
		/// <param name="i_uncPath">UNC形式の共有フォルダ名</param>
		/// <returns>ライブラリ名</returns>
		/// <exception cref="ArgumentNullException">i_uncPathがnullの時に発生します</exception>　
		internal static string getLibraryNameFrom(string i_uncPath)
		{
			if (i_uncPath == null)
			{
				// Callers pass TextBox.Text, which WPF returns as an empty string rather than
				// null, so this throw only guards other callers.
				throw new ArgumentNullException("i_uncPath", "Argument i_uncPath is null.");
			}

			// ドライブのルート（「ドライブ名:\」）の場合は、ドライブ名をそのまま返します。
			string driveRegexStr = @"([a-zA-Z]{1}:[\\/]{1})[ ]*$";
			// The pattern matches a drive root at the end of the input, allowing trailing spaces.
			// For "D:\ " group 1 is "D:\", which is returned as the name unchanged.
			Match match = Regex.Match(i_uncPath, driveRegexStr);
			if (match.Groups.Count > 1)
			{
				string path = match.Groups[1].Value;
				if (i_uncPath.IndexOf(match.Groups[1].Value, StringComparison.OrdinalIgnoreCase) >= 0)
				{
					return path;
				}
			}

			// Spaces and both separator kinds are trimmed from both ends before the last segment
			// is taken. For example, "\\srv\share\docs\" becomes "srv\share\docs", and the result
			// is "docs".
			char[] trimChars = { ' ', Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
			char[] splitChars = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };

			// 末尾のフォルダ名をライブラリ名にします。
			string pathTrimed = i_uncPath.Trim(trimChars);
			// With no separator, LastIndexOfAny gives -1, so Substring(0) returns the whole
			// trimmed text; for example "docs" stays "docs".
			return pathTrimed.Substring(pathTrimed.LastIndexOfAny(splitChars) + 1).Trim();
		}
#endregion
    }
}
