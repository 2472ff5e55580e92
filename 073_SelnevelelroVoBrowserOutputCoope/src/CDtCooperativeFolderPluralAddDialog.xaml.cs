/*
 * A dialog that lets the user pick several immediate subfolders of one folder and register them
 * together. The constructor takes the existing icon view models and the current icon count from
 * the dialog data. Typing an existing path and pressing the list button, or browsing, calls
 * setFolderList, which fills the list box with checkbox rows for subfolders that pass
 * IsOtherReceiveFolder and are not yet registered. The OK button is enabled only while at least
 * one row is checked. Pressing OK rebuilds full paths from the last listed folder and each checked
 * row's Tag, enforces the icon limit, and closes with DialogResult true so the caller can read
 * AddFolderPathList.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Output.CooperativeFolder
{
	/// <summary>
	/// 協働フォルダ複数追加ダイアログクラスです。
	/// </summary>
	public partial class CDtCooperativeFolderPluralAddDialog : CDtDialogBase
	{
		#region メンバ変数

		/// <summary>
		/// 追加されるフォルダのパスの格納
		/// </summary>
		private IList<string> m_addFolderPathList = new List<string>();

		/// <summary>
		/// リスト表示したフォルダのパス
		/// </summary>
		private string m_listedFolderPath = String.Empty;

		/// <summary>
		/// 協働フォルダリスト
		/// </summary>
		private IList<CDtCooperativeFolderIconViewModel> m_coopFolderButtonList;

		/// <summary>
		/// ロガー
		/// </summary>
		private CIwLogger m_logger = CIwLogManager.GetLogger("MOO");

		#endregion

		#region 公開プロパティ

		/// <summary>
		/// 追加するフォルダリストを取得します。
		/// </summary>
		public IList<string> AddFolderPathList
		{
			get
			{
				// This is the live list, not a copy. It stays empty until the OK handler fills it.
				return m_addFolderPathList;
			}
		}

		/// <summary>
		/// プロパティ：アイコン数
		/// 現在のアイコン数を取得、設定します。
		/// </summary>
		public int IconCount
		{
			// Set from param[1] in the constructor, it is subtracted from the maximum in the OK
			// limit check.
			get;
			set;
		}

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_dialogData">ダイアログ操作用データ</param>
		public CDtCooperativeFolderPluralAddDialog(CDtDialogData i_dialogData)
			: base(i_dialogData)
		{
			//共有Dictionaryのマージ
			Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);

			// The shared dictionary is merged first so the markup loaded here can use its
			// resources. Named controls such as m_referenceButton exist only after this call.
			InitializeComponent();
			// フォーカス設定
			m_referenceButton.Focus();

			if (i_dialogData != null)
			{
				// The expected layout is object[] { icon list, int count }, as built by the
				// plug-in's plural-add branch.
				object[] param = i_dialogData.IndividualData as object[];
				if (param != null)
				{
					// アイコンリスト取得
					IList<CDtCooperativeFolderIconViewModel> list = param[0] as IList<CDtCooperativeFolderIconViewModel>;
					if (list != null)
					{
						// アイコンリストを設定する
						m_coopFolderButtonList = list;
					}

					// アイコン数取得
					IconCount = (int)param[1];
				}
			}
		}

		#endregion

		#region プライベートメソッド

		/// <summary>
		/// ウィンドウが表示された際のイベント
		/// </summary>
		/// <param name="sender">呼び出し元オブジェクト</param>
		/// <param name="e">引数</param>
		private void windowContentRenderedHandler(object sender, EventArgs e)
		{
			// Setting an explicit Width equal to the rendered width keeps the list box from
			// resizing when rows with long folder names are added later.
			m_folderListBox.Width = m_folderListBox.ActualWidth;
		}

		/// <summary>
		/// パステキストボックスの文字が変更された時のイベントです。
		/// </summary>
		/// <param name="sender">呼び出し元オブジェクト</param>
		/// <param name="e">引数</param>
		private void pathTextBoxTextChangedHandler(object sender, TextChangedEventArgs e)
		{
			// テキストボックスの入力された内容でフォルダが存在する場合「リスト表示」を押下可能にする
			if (Directory.Exists(m_pathTextBox.Text.Trim()))
			{
				// This runs on every text change, so the list button is enabled only while the
				// trimmed text names an existing directory.
				m_viewFolderListButton.IsEnabled = true;
			}
			else
			{
				m_viewFolderListButton.IsEnabled = false;
			}
		}

		/// <summary>
		/// テキストボックスにフォーカスされたイベント
		/// </summary>
		/// <param name="sender">呼び出し元オブジェクト</param>
		/// <param name="e">引数</param>
		private void pathTextBoxGotFocusHandler(object sender, RoutedEventArgs e)
		{
			// OKボタンはフォーカスを外す
			m_okButton.IsDefault = false;
			// リスト表示ボタンにフォーカスを当てる
			m_viewFolderListButton.IsDefault = true;
		}

		/// <summary>
		/// テキストボックスのフォーカスが外れたイベント
		/// </summary>
		/// <param name="sender">呼び出し元オブジェクト</param>
		/// <param name="e">引数</param>
		private void pathTextBoxLostFocusHandler(object sender, RoutedEventArgs e)
		{
			// リスト表示ボタンはフォーカスを外す
			m_viewFolderListButton.IsDefault = false;
			// OKボタンにフォーカスを当てる
			m_okButton.IsDefault = true;
		}

		/// <summary>
		/// 共有フォルダ参照ボタンのクリックイベント
		/// </summary>
		/// <param name="sender">呼び出し元オブジェクト</param>
		/// <param name="e">引数</param>
		private void referenceButtonClickHandler(object sender, RoutedEventArgs e)
		{
			try
			{
				// The finally block below writes the end log line even if the browser dialog
				// throws.
				m_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

				CDtFormsFolderBrowserDialogHelper helper = CDtFormsFolderBrowserDialogHelper.GetInstance();
				CDtFormsFolderBrowserDialogInfo info = new CDtFormsFolderBrowserDialogInfo(m_pathTextBox.Text.Trim());
				// The folder browser opens rooted at the network-places special folder. It starts
				// from the current text, e.g. "D:\share".
				info.RootFolder = DtCsIdl.CSIDL_NETHOOD;
				if (helper.ShowDialog(info) == System.Windows.Forms.DialogResult.OK)
				{
					// Setting the text also fires the text-changed handler, so the list button
					// state follows the chosen folder.
					m_pathTextBox.Text = info.SelectedFolder;
					// フォルダリストを設定する
					setFolderList(info.SelectedFolder);
				}

				// フォーカス設定
				m_referenceButton.Focus();
			}
			finally
			{
				m_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// リスト表示ボタンのクリックイベント
		/// </summary>
		/// <param name="sender">呼び出し元オブジェクト</param>
		/// <param name="e">引数</param>
		private void viewFolderListButtonClickHandler(object sender, RoutedEventArgs e)
		{
			// フォルダリストを設定する
			setFolderList(m_pathTextBox.Text.Trim());
		}

		/// <summary>
		/// 全て選択ボタンのクリックイベント
		/// </summary>
		/// <param name="sender">呼び出し元オブジェクト</param>
		/// <param name="e">引数</param>
		private void allSelectButtonClickHandler(object sender, RoutedEventArgs e)
		{
			// Every row's box is set to checked, and OK is enabled directly without rescanning.
			foreach (var item in m_folderListBox.Items)
			{
				// アイテムのチェックボックスにチェック状態を設定する
				updateCheck((ListBoxItem)item, true);
			}
			// OKボタンを活性状態にする
			m_okButton.IsEnabled = true;
		}

		/// <summary>
		/// 全て解除ボタンのクリックイベント
		/// </summary>
		/// <param name="sender">呼び出し元オブジェクト</param>
		/// <param name="e">引数</param>
		private void allClearButtonClickHandler(object sender, RoutedEventArgs e)
		{
			// Unchecking every row means no path can be collected, so OK is disabled directly.
			foreach (var item in m_folderListBox.Items)
			{
				// アイテムのチェックボックスのチェック状態を解除する
				updateCheck((ListBoxItem)item, false);
			}
			// OKボタンを非活性状態にする
			m_okButton.IsEnabled = false;
		}

		/// <summary>
		/// OKボタンのクリックイベント
		/// </summary>
		/// <param name="sender">呼び出し元オブジェクト</param>
		/// <param name="e">引数</param>
		private void okButtonClickHandler(object sender, RoutedEventArgs e)
		{
			try
			{
				// The path list is rebuilt from the checkboxes before the limit check, so a
				// rejected OK still leaves it filled.
				this.m_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

				// 追加フォルダパスリストを取得する
				getAddFolderPathList();

				// アイコン最大数-既存アイコン数 < 登録しようとしているアイコン数の場合、
				// アイコン数上限オーバーエラーのメッセージボックスを表示する
				CDtOutputBarData outputBarData = CDtOutputBarData.GetInstance();
				// The number of free slots is the maximum minus IconCount. With a maximum of 20
				// and 17 icons, 4 checked folders exceed 3, so MG_OTB_0107 is shown and the dialog
				// stays open.
				if (m_addFolderPathList.Count > (outputBarData.GetNumericData(DtOutputBarNumericData.MaxIconCount) - IconCount))
				{
					string errorCode = CDtOutputBarException.GetErrorCode("001");
					CDtMessageData messageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0107", errorCode);
					CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);

					return;
				}

				// True is what the plug-in checks before passing AddFolderPathList to AddIcons.
				DialogResult = true;
				Close();
			}
			finally
			{
				this.m_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Cancelボタンのクリックイベント
		/// </summary>
		/// <param name="sender">呼び出し元オブジェクト</param>
		/// <param name="e">引数</param>
		private void cencelButtonClickHandler(object sender, RoutedEventArgs e)
		{
			// The plug-in treats false like cancel and adds nothing.
			this.DialogResult = false;
			this.Close();
		}

		/// <summary>
		/// フォルダリストのチェックボックスのクリックイベント
		/// </summary>
		/// <param name="sender">呼び出し元オブジェクト</param>
		/// <param name="e">引数</param>
		private void clickItemHandler(object sender, RoutedEventArgs e)
		{
			// OKボタンの活性化・非活性化を設定する
			updateOkButtonIsEnabled();
		}

		/// <summary>
		/// フォルダリストボックスにキーを押下したイベント
		/// </summary>
		/// <param name="sender">呼び出し元オブジェクト</param>
		/// <param name="e">引数</param>
		private void previewKeyDownFolderListBoxHandler(object sender, KeyEventArgs e)
		{
			// SPACEキーの場合
			if (e.Key.Equals(Key.Space))
			{
				// The handler is attached to each row's KeyDown, so sender is the row itself.
				// Space flips that row's checkbox, and the OK state is then updated.
				ListBoxItem item = sender as ListBoxItem;

				// アイテムがnullでない場合
				if (item != null)
				{
					if (isChecked(item))
					{
						// 対象行のチェックボックスのチェックを解除する
						updateCheck(item, false);
					}
					else
					{
						// 対象行のチェックボックスにチェックを行う
						updateCheck(item, true);
					}

					// OKボタンの活性化・非活性化を設定する
					updateOkButtonIsEnabled();
				}
			}
		}

		/// <summary>
		/// フォルダリストを画面に表示する処理を行います。
		/// </summary>
		/// <param name="i_shareFolderPath">検索対象フォルダパス</param>
		private void setFolderList(string i_shareFolderPath)
		{
			try
			{
				this.m_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "ShareFolderPath={0}", i_shareFolderPath);

				// The list is cleared and the path remembered before the checks below. Later paths
				// are built from this listed folder, not from whatever the text box holds when OK
				// is pressed.
				m_folderListBox.Items.Clear();
				m_listedFolderPath = i_shareFolderPath;
				// OKボタンを非活性状態にする
				m_okButton.IsEnabled = false;

				if (Directory.Exists(i_shareFolderPath))
				{
					// Only direct children are listed; nested subfolders are not searched.
					string[] list = Directory.GetDirectories(i_shareFolderPath, "*",  SearchOption.TopDirectoryOnly);

					List<string> folderList = new List<string>();
					foreach(var l in list)
					{
						// 論理的受信フォルダでない、現在使用していない協働フォルダは省きます。
						if(CDtHotFolderConstants.IsOtherReceiveFolder(l) &&
						   !hasAlreadyRegisteredFolder(l))
						{
							folderList.Add(l);
						}
					}

					if (folderList != null && folderList.Count > 0)
					{
						// リストのアイテムを作成する
						setItems(folderList);

						// 全て選択・全て解除ボタンを活性状態にする
						m_allSelectButton.IsEnabled = true;
						m_allClearButton.IsEnabled = true;
					}
					else
					{
						// 全て選択・全て解除ボタンを非活性状態にする
						m_allSelectButton.IsEnabled = false;
						m_allClearButton.IsEnabled = false;
					}
				}
				// The return sits inside the try, so the finally still writes the end log.
				return;
			}
			catch (IOException ex)
			{
				// If enumeration fails, the error is logged and the list stays empty with OK
				// disabled.
				m_logger.LogErrorException(ex);
			}
			catch (ArgumentException ex)
			{
				m_logger.LogErrorException(ex);
			}
			catch (UnauthorizedAccessException ex)
			{
				m_logger.LogErrorException(ex);
			}
			finally
			{
				this.m_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// フォルダリストを生成する処理を行います。
		/// </summary>
		/// <param name="i_folderList">フォルダリスト</param>
		private void setItems(IList<string> i_folderList)
		{
			foreach (string folderPath in i_folderList)
			{
				// フォルダ名を取得する
				string folderName = Path.GetFileName(folderPath);

				// フォルダ名表示用の行を生成する
				ListBoxItem item = createFolderNameItem(folderName);

				m_folderListBox.Items.Add(item);
			}
		}

		/// <summary>
		/// フォルダ名表示用の行を生成します。
		/// </summary>
		/// <param name="i_folderName">フォルダ名</param>
		/// <returns>生成したリスト行</returns>
		private ListBoxItem createFolderNameItem(string i_folderName)
		{
			TextBlock item = new TextBlock();
			// Trailing spaces are trimmed only for display. The Tag keeps the untrimmed name, so
			// the rebuilt path still matches the real folder.
			item.Text = i_folderName == null ? String.Empty : i_folderName.TrimEnd();
			item.VerticalAlignment = System.Windows.VerticalAlignment.Center;

			CheckBox chkBox = new CheckBox();
			chkBox.Padding = new Thickness(0, 0, 4, 0);
			// The checkbox cannot take focus, so keyboard focus stays on the row and Space is
			// handled by the row's KeyDown handler.
			chkBox.Focusable = false;
			chkBox.VerticalAlignment = System.Windows.VerticalAlignment.Center;
			chkBox.Click += new RoutedEventHandler(clickItemHandler);
			// The Tag is the only place the folder name is kept for building the final path.
			chkBox.Tag = i_folderName;

			StackPanel panel = new StackPanel();
			panel.Orientation = System.Windows.Controls.Orientation.Horizontal;
			// The checkbox must stay the first child, because getCheckBox reads Children[0].
			panel.Children.Add(chkBox);
			panel.Children.Add(item);

			ListBoxItem listItem = new ListBoxItem { Padding = new Thickness(2, 2, 0, 2), Content = panel };
			listItem.KeyDown += new KeyEventHandler(previewKeyDownFolderListBoxHandler);

			return listItem;
		}

		/// <summary>
		/// 行の対象チェックボックスがチェックされているかどうかを取得します。
		/// </summary>
		/// <param name="targetItem">対象行</param>
		/// <returns>true：チェックされている　false：チェックされていない</returns>
		static private bool isChecked(ListBoxItem targetItem)
		{
			// A row with no usable checkbox counts as unchecked.
			bool retVal = false;
			CheckBox target = getCheckBox(targetItem);
			if (target != null)
			{
				if (target.IsChecked != null)
				{
					retVal = (Boolean)target.IsChecked;
				}
			}
			return retVal;
		}

		/// <summary>
		/// 対象行のチェックボックスのチェック状態を設定する
		/// </summary>
		/// <param name="targetItem">対象行</param>
		/// <param name="i_checked">true:チェック　false:チェック解除</param>
		static private void updateCheck(ListBoxItem targetItem, bool i_checked)
		{
			CheckBox target = getCheckBox(targetItem);
			if (target != null)
			{
				// The box is changed only when its state is not null. A null (indeterminate) box
				// is left as it is.
				if (target.IsChecked != null)
				{
					target.IsChecked = i_checked;
				}
			}
		}

		/// <summary>
		/// 追加フォルダパスリストを取得します。
		/// </summary>
		private void getAddFolderPathList()
		{
			// The list is rebuilt from scratch on each OK, so entries from an earlier rejected OK
			// do not pile up.
			m_addFolderPathList.Clear();

			string basePath = m_listedFolderPath;

			foreach (var item in m_folderListBox.Items)
			{
				CheckBox target = getCheckBox((ListBoxItem)item);
				if (target != null)
				{
					if (target.IsChecked != null)
					{
						if ((Boolean)target.IsChecked == true)
						{
							string targetPath = target.Tag as string;
							// The path is rebuilt from the listed folder and the row's Tag. For
							// example, "D:\share" and "A" give "D:\share\A".
							m_addFolderPathList.Add(basePath + System.IO.Path.DirectorySeparatorChar + targetPath);
						}
					}
				}
			}
		}

		/// <summary>
		/// 既に登録済みかどうかを判定します。
		/// </summary>
		/// <param name="i_folder">対象フォルダ</param>
		/// <returns>true:既に登録済み false:まだ未登録</returns>
		private bool hasAlreadyRegisteredFolder(string i_folder)
		{
			// The check is linear over the icons passed in by the plug-in, so it reflects the
			// icons that existed when the dialog opened.
			foreach (CDtCooperativeFolderIconViewModel fivm in m_coopFolderButtonList)
			{
				CDtCooperativeFolderIconInfo iconInfo = fivm.IconInfo;
				// The comparison ignores case, so "d:\share\a" counts as already registered when
				// an icon holds "D:\Share\A".
				if (i_folder.Equals(iconInfo.FolderPath, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 行に含まれるチェックボックスを取得します。
		/// </summary>
		/// <param name="targetItem">対象行</param>
		/// <returns>行から参照したチェックボックス</returns>
		private static CheckBox getCheckBox(ListBoxItem targetItem)
		{
			CheckBox retVal = null;
			StackPanel panel = targetItem.Content as StackPanel;
			// The row must hold a StackPanel with at least one child. Any other content yields
			// null.
			if (panel != null && panel.Children != null && panel.Children.Count > 0)
			{
				CheckBox target = panel.Children[0] as CheckBox;
				if (target != null)
				{
					// A checkbox whose IsChecked is null is returned as null, so every caller
					// skips it.
					if (target.IsChecked != null)
					{
						retVal = target;
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// OKボタンの活性状態を変更します。
		/// </summary>
		private void updateOkButtonIsEnabled()
		{
			// Scanning stops at the first checked row. Only a list with no checked rows disables
			// OK.
			foreach (var item in m_folderListBox.Items)
			{
				if (isChecked((ListBoxItem)item))
				{
					// 1行でもチェックされていたらOKボタン活性化
					m_okButton.IsEnabled = true;
					return;
				}
			}
			// 1行もチェックされていなかったらOKボタン非活性化
			m_okButton.IsEnabled = false;
		}

		#endregion
	}
}
