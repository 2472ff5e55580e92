/*
 * Lets the user turn folders into cooperative-folder icons on the output bar, and add, edit,
 * recolour, remove and run them. Initialize stores the logic view model and creates the icon list,
 * so it has to run before any other member that uses them. GetIcon and AddIcon build a
 * CDtCooperativeFolderIconViewModel for each icon and keep it in m_iconList. Execute and
 * RemoveIcon look icons up in that list, and the plural-add dialog uses it to hide folders that
 * are already registered. Saving to the user and basic XML nodes goes through the manager
 * singleton, and Shutdown empties the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Xml.XPath;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Common.Utility;

namespace Selnevel.elroVo.Browser.Output.CooperativeFolder
{
	/// <summary>
	/// 協働フォルダPlug-Inクラスです。
	/// </summary>
	public class CDtCooperativeFolderPlugIn : IDtOutputBarPlugIn
	{
		/// <summary>
		/// 論理ビューモデル
		/// </summary>
		private CDtLogicViewModel m_logicVM;

		/// <summary>
		/// 協働フォルダマネージャ
		/// </summary>
		private CDtCooperativeFolderManager m_manager;

		/// <summary>
		/// 所有するDT−Plugin固有のコマンド情報のリスト
		/// </summary>
		private IList<DtCommandId> m_commandList;

		/// <summary>
		/// アイコン情報のリスト
		/// </summary>
		private IList<CDtCooperativeFolderIconViewModel> m_iconList;

		/// <summary>
		/// プラグイン名
		/// </summary>
		public const string PLUGIN_NAME = "CooperativeFolder";

		/// <summary>
		/// 協働フォルダのパスの最大文字数
		/// </summary>
		public const int COOPERATIVE_FOLDER_MAX_LENGTH = 190;

		/// <summary>
		/// ロガー
		/// </summary>
		private CIwLogger m_logger = CIwLogManager.GetLogger("MOO");

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtCooperativeFolderPlugIn()
		{
			// The try/finally writes the end log line even if GetInstance throws.
			try
			{
				this.m_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

				// The manager comes from GetInstance rather than a constructor, and every create,
				// add and edit call below goes through it.
				this.m_manager = CDtCooperativeFolderManager.GetInstance();
			}
			finally
			{
				this.m_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
			}
		}

		#region IDtOutputBarPlugIn メンバ

		/// <summary>
		/// 所有するDT−Plugin固有のコマンド情報のリストを返します。
		/// </summary>
		/// <param name="i_logicVM">論理ビューモデル</param>
		/// <returns>所有するDT−Plugin固有のコマンド情報のリスト</returns>
		public IList<DtCommandId> Initialize(object i_logicVM)
		{
			// 論理ビューモデルの格納
			m_logicVM = i_logicVM as CDtLogicViewModel;

			// A new collection is made on each call, so calling Initialize again drops any view
			// models created before it.
			m_iconList = new Collection<CDtCooperativeFolderIconViewModel>();

			// These nine ids are the command list returned to the caller. EditIcon also branches
			// on ApplyIcon and CreateNewNameIcon, which are not in this list.
			m_commandList = new Collection<DtCommandId> { 
				DtCommandId.OutputIconExecute,
				DtCommandId.OutputIconDrop, 
				DtCommandId.AddFileIcon, 
				DtCommandId.OutputIconAdd, 
				DtCommandId.OutputIconEdit, 
				DtCommandId.OutputIconRemove, 
				DtCommandId.OutputIconPluralAdd,
				DtCommandId.CooperativeFolder_ChkDir, 
				DtCommandId.OutputIconColorEdit
			};
			// The same collection instance is returned and also kept in m_commandList.
			return m_commandList;
		}

		/// <summary>
		/// Allows you to obtain the icon information related to the menu item.
		/// </summary>
		/// <param name="io_userXmlNode">The user's xml node</param>
		/// <param name="i_basicXmlNode">The base xml node</param>
		/// <returns>icon information</returns>
		public object GetIcon(IXPathNavigable io_userXmlNode, IXPathNavigable i_basicXmlNode)
		{
			// アイコン情報
			CDtCooperativeFolderIconInfo iconInfo =	m_manager.CreateIcon(io_userXmlNode, i_basicXmlNode) as CDtCooperativeFolderIconInfo;

			// アイコン情報からアイコンビューモデルを返します。
			CDtCooperativeFolderIconViewModel iconVm = getIconViewModel(iconInfo);
			// The helper receives both the shared list and the new view model. The view model is
			// returned afterwards so the caller can show it.
			CDtOutputIconHelper.SetIcon<CDtCooperativeFolderIconViewModel>(m_iconList, iconVm);

			return iconVm;
		}

		/// <summary>
		/// 追加アイコンの情報を返します。
		/// </summary>
		/// <param name="io_userXmlNode">ユーザー情報XMLノード</param>
		/// <param name="i_basicXmlNode">基本情報XMLノード</param>
		/// <param name="i_fileName">ファイル名</param>
		/// <param name="i_commandId">コマンドID</param>
		/// <returns>アイコンのビューモデル</returns>
		[System.Security.SecurityCritical]
		public object AddIcon(IXPathNavigable io_userXmlNode, IXPathNavigable i_basicXmlNode, string i_fileName, DtCommandId i_commandId)
		{
			// 1つ追加
			if (i_commandId == DtCommandId.OutputIconAdd)
			{
				// 共用フォルダ情報を新規作成します。
				CDtDialogData dialogData = new CDtDialogData(m_logicVM.Agent.OwnerWindow, null, null, new object[] { m_manager.CreateIconInfo(null, i_basicXmlNode), true });

				// The dialog's individual data holds a blank icon info from CreateIconInfo(null,
				// ...) and the flag true. EditIcon passes the existing info with false.
				CDtCooperativeFolderSetDialog setDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCooperativeFolderSetDialog), dialogData) as CDtCooperativeFolderSetDialog;
				setDialog.ShowDialog();

				// Only a confirmed dialog saves anything. A cancelled dialog falls through to the
				// final return null.
				if ((Boolean)setDialog.DialogResult)
				{
					// The icon info is written into the user node first. The view model and list
					// entry are added only after that call returns.
					m_manager.AddIcon(setDialog.IconInfo, io_userXmlNode, i_basicXmlNode);

					// アイコンビューモデルを起動します。
					CDtCooperativeFolderIconViewModel iconVm = new CDtCooperativeFolderIconViewModel(m_logicVM, setDialog.IconInfo);
					m_iconList.Add(iconVm);

					return iconVm;
				}
			}
			// 複数追加
			else if (i_commandId == DtCommandId.OutputIconPluralAdd)
			{
				// アイコン最大数を超えている場合はエラーを返します。
				if (m_logicVM.OutputBarManager.Controller.GetIconCount() >= CDtOutputBarData.GetInstance().GetNumericData(DtOutputBarNumericData.MaxIconCount))
				{
					// The check uses >=, so the dialog never opens when the bar is already full.
					// For example, with a maximum of 20 and 20 icons this throws MG_OTB_0002 with
					// code 011.
					string errorCode = CDtOutputBarException.GetErrorCode("011");
					throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0002", errorCode), errorCode);
				}

				// The plural-add dialog constructor reads these by position: [0] is the icon list,
				// [1] is the current icon count.
				object[] param = { m_iconList, m_logicVM.OutputBarManager.Controller.GetIconCount() };
				CDtDialogData dialogData = new CDtDialogData(m_logicVM.Agent.OwnerWindow, null, null, param);

				CDtCooperativeFolderPluralAddDialog setDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCooperativeFolderPluralAddDialog), dialogData) as CDtCooperativeFolderPluralAddDialog;
				setDialog.ShowDialog();

				// A dialog closed without OK or Cancel leaves DialogResult null and ends at the
				// final return null.
				if (setDialog.DialogResult != null)
				{
					if ((Boolean)setDialog.DialogResult)
					{
						if (setDialog.AddFolderPathList != null && setDialog.AddFolderPathList.Count > 0)
						{
							string[] files = new string[setDialog.AddFolderPathList.Count];
							int index = 0;
							foreach (string folderPath in setDialog.AddFolderPathList)
							{
								files[index] = folderPath;
								index++;
							}
							// The chosen paths are not registered here. They go back to the
							// controller under AddFileIcon, the command id this method
							// handles one path at a time below. After a confirmed dialog this
							// branch always returns null.
							m_logicVM.OutputBarManager.Controller.AddIcons(files, DtCommandId.AddFileIcon);
						}

						// This path never creates a view model here and never returns one.
						return null;
					}
				}
			}
			// 選択したフォルダ、ファイル、ショートカットファイルからアイコンを登録
			else if ((i_commandId == DtCommandId.AddFileIcon) && i_fileName != null)
			{
				// Each branch below either sets folderPath, returns null, or throws.
				string folderPath = null;
				// ディレクトリの場合
				if (Directory.Exists(i_fileName))
				{
					// An existing directory is used exactly as given.
					folderPath = i_fileName;
				}
				// ショートカットファイルの場合
				else if (CDtBrowserCheckUtility.IsLnk(i_fileName))
				{
					try
					{
						// A shortcut is replaced by the path it points to, and that path goes
						// through the same file and folder checks.
						folderPath = CDtCooperativeFolderManager.GetLinkTargetPath(i_fileName);
					}
					catch (CDtOutputBarException obe)
					{
						// The manager's exception is rethrown as the same object. Its code and
						// message are rewritten to MG_OTB_0004 so the shortcut failure is reported
						// in this context.
						obe.ErrorCode = CDtOutputBarException.GetErrorCode(obe);
						obe.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0004", obe.ErrorCode);
						throw;
					}

					// A target counts as a file if it exists as one or merely has an extension. So
					// a missing "C:\docs\a.txt" is ignored silently rather than treated as an
					// error.
					if (File.Exists(folderPath) || Path.HasExtension(folderPath))
					{
						// ファイルへのショートカットファイルの場合は、何もせず終了します
						return null;
					}
					else if (!Directory.Exists(folderPath))
					{
						// フォルダが存在しない場合はエラー
						string errorCode = CDtOutputBarException.GetErrorCode("001");
						throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0005", errorCode), errorCode);
					}
				}
				else
				{
					// 前記からディレクトリ、ショートカットでなければ、最後にファイルと一致するか否かを判定
					if (File.Exists(i_fileName) || Path.HasExtension(i_fileName))
					{
						// ファイルの場合は、何もせず終了します
						return null;
					}

					// フォルダ、ファイル、ショートカットファイルとどれでもなかった場合は、エラーを返します。
					string errorCode = CDtOutputBarException.GetErrorCode("002");
					throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0094", errorCode), errorCode);
				}

				// フォルダの場合は以下の処理を行う
				if(folderPath != null)
				{
					// 共用フォルダ情報を新規作成します。
					CDtCooperativeFolderIconInfo iconInfo = m_manager.CreateIconInfo(folderPath, i_basicXmlNode);
					// If CreateIconInfo returns null, nothing is saved and the method ends with
					// null.
					if(iconInfo != null)
					{
						m_manager.AddIcon(iconInfo, io_userXmlNode, i_basicXmlNode);

						// アイコンビューモデルを起動します。
						CDtCooperativeFolderIconViewModel iconVm = new CDtCooperativeFolderIconViewModel(m_logicVM, iconInfo);
						m_iconList.Add(iconVm);
						return iconVm;
					}
				}
			}

			// Unhandled command ids, cancelled dialogs and ignored files all end here.
			return null;
		}

		/// <summary>
		/// アイコン情報の編集処理
		/// </summary>
		/// <param name="io_iconInfo">アイコン情報</param>
		/// <param name="i_userXmlNode">ユーザーXMLノード</param>
		/// <param name="i_commandId">コマンドID</param>
		/// <returns>true:成功　false:失敗</returns>
		[System.Security.SecurityCritical]
		public bool EditIcon(object io_iconInfo, IXPathNavigable i_userXmlNode, DtCommandId i_commandId)
		{
			// The cast gives null for any object that is not a CDtOutputIconInfo. Each branch
			// below receives it as is.
			CDtOutputIconInfo iconInfo = io_iconInfo as CDtOutputIconInfo;
			// フォルダ設定変更
			if (i_commandId == DtCommandId.OutputIconEdit)
			{
				// プロパティダイアログの編集を行います。
				CDtDialogData dialogData = new CDtDialogData(m_logicVM.Agent.OwnerWindow, null, null, new object[] { iconInfo as CDtCooperativeFolderIconInfo, false });

				// The flag false puts the dialog in edit mode, the opposite of the true passed by
				// AddIcon.
				CDtCooperativeFolderSetDialog setDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCooperativeFolderSetDialog), dialogData) as CDtCooperativeFolderSetDialog;
				setDialog.ShowDialog();

				if ((Boolean)setDialog.DialogResult)
				{
					try
					{
						// The dialog's IconInfo is saved, not io_iconInfo, so any edits made in
						// the dialog are what get written.
						m_manager.EditIcon(setDialog.IconInfo, i_userXmlNode);
					}
					catch (CDtOutputBarException)
					{
						// A manager failure is reported to the caller as false instead of being
						// propagated.
						return false;
					}

					return true;
				}
			}
			// プロパティ
			else if (i_commandId == DtCommandId.ApplyIcon || i_commandId == DtCommandId.CreateNewNameIcon)
			{
				try
				{
					// These two commands save the passed info directly, without a dialog.
					m_manager.EditIcon(iconInfo, i_userXmlNode);
				}
				catch (CDtOutputBarException)
				{
					return false;
				}

				return true;
			}
			// アイコンの色編集
			else if (i_commandId == DtCommandId.OutputIconColorEdit)
			{
				// Colour editing is handed to a shared editor along with this plug-in's manager
				// and owner window, and its result is returned unchanged.
				return CDtOutputIconColorEditor.Edit(iconInfo, i_userXmlNode, m_manager, m_logicVM.Agent.OwnerWindow);
			}

			return false;
		}

		/// <summary>
		/// 選択したアイコンを削除する処理を行います。
		/// </summary>
		/// <param name="io_iconInfo">アイコン情報</param>
		/// <param name="i_commandId">コマンドID</param>
		/// <returns>true:削除成功　false:削除失敗</returns>
		public bool RemoveIcon(object io_iconInfo, DtCommandId i_commandId)
		{
			if (i_commandId == DtCommandId.OutputIconRemove)
			{
				// Removal only touches m_iconList through the helper. This method makes no manager
				// call.
				return CDtOutputIconHelper.RemoveIcon<CDtCooperativeFolderIconViewModel>(m_iconList, io_iconInfo as CDtOutputIconInfo);
			}

			return false;
		}

		/// <summary>
		/// コマンドが実行できるかどうかの判定処理を行います。
		/// </summary>
		/// <param name="i_iconInfo">アイコン情報</param>
		/// <param name="i_targetItems">対象となるアイテムの情報リスト</param>
		/// <param name="i_commandId">コマンドID</param>
		/// <returns>実行可否</returns>
		[System.Security.SecurityCritical]
		public DtOutputExecuteCommandResult Execute(Object i_iconInfo, IList<IDtViewItemInfo> i_targetItems, DtCommandId i_commandId, IXPathNavigable io_userXmlNode)
		{
			// For an info of another type iconInfo is null. The ChkDir branch still reads
			// iconInfo.Tag from it.
			CDtOutputIconInfo iconInfo = i_iconInfo as CDtOutputIconInfo;

			if (i_commandId == DtCommandId.OutputIconExecute || i_commandId == DtCommandId.OutputIconDrop)
			{
				CDtCooperativeFolderIconViewModel iconVM = CDtOutputIconHelper.GetIcon<CDtCooperativeFolderIconViewModel>(m_iconList, iconInfo);
				// Success is returned only when a matching view model exists and the targets pass
				// CanExecute. Otherwise execution falls through to Process.
				if (iconVM != null && CDtCooperativeFolderIconViewModel.CanExecute(i_targetItems))
				{
					iconVM.Execute(i_targetItems);

					// DtOutputExecuteCommandResult.Success:非アクティブ　それ以外:アクティブ
					return DtOutputExecuteCommandResult.Success;
				}
			}
			// 階層上書き・統合で使用
			else if (i_commandId == DtCommandId.CooperativeFolder_ChkDir)
			{
				// The Tag is used only when it is a string. Null, empty or non-string tags fall
				// through to Process.
				string optionPath = iconInfo.Tag as string;

				if (!string.IsNullOrEmpty(optionPath))
				{
					/// 不正な引数が渡された時.
					string specifyPath = optionPath;
					try
					{
						// Normalising lets differently written paths match. For example,
						// "C:\share\..\share\A" becomes "C:\share\A". If one of the four caught
						// exceptions is thrown, it is logged and the raw Tag string is compared
						// instead.
						specifyPath = Path.GetFullPath(optionPath);
					}
					catch (IOException ex)
					{
						m_logger.LogErrorException(ex);
					}
					catch (NotSupportedException ex)
					{
						m_logger.LogErrorException(ex);
					}
					catch (System.Security.SecurityException ex)
					{
						m_logger.LogErrorException(ex);
					}
					catch (ArgumentException ex)
					{
						m_logger.LogErrorException(ex);
					}

					foreach (CDtCooperativeFolderIconViewModel fivm in m_iconList)
					{
						CDtCooperativeFolderIconInfo mineIconInfo = fivm.IconInfo;
						// The comparison ignores case, so "c:\share\a" matches a registered
						// "C:\Share\A" and returns Invalid.
						if (specifyPath.Equals(mineIconInfo.FolderPath, StringComparison.OrdinalIgnoreCase))
						{
							// 階層上書き・統合の場合、メニューから開かせない
							return DtOutputExecuteCommandResult.Invalid;
						}
					}

					// 階層上書き・統合の場合、メニューから開かせる
					// DtOutputExecuteCommandResult.Success:非アクティブ　それ以外:アクティブ
					return DtOutputExecuteCommandResult.Success;
				}
			}

			// 基本アクティブ
			return DtOutputExecuteCommandResult.Process;
		}

		/// <summary>
		/// ターゲットに対して、コマンドが有効であるかどうかの判定処理を行います。
		/// </summary>
		/// <param name="i_iconInfo">アイコン</param>
		/// <param name="i_targetItems">対象アイテム</param>
		/// <param name="i_commandId">コマンドID</param>
		/// <returns>true：使用可　false：使用不可</returns>
		[System.Security.SecurityCritical]
		public bool CanExecute(Object i_iconInfo, IList<IDtViewItemInfo> i_targetItems, DtCommandId i_commandId)
		{
			// アイテムの個数チェック
			// アプリ関連付きで開く、エクスプローラで開く
			if( i_commandId == DtCommandId.OutputIconExecute ||
				i_commandId == DtCommandId.OutputIconDrop )
			{
				// Open and drop share the view model's static target-count check.
				return CDtCooperativeFolderIconViewModel.CanExecute(i_targetItems);
			}
			// 1つ追加、複数追加
			else if(
				i_commandId == DtCommandId.OutputIconPluralAdd ||
				i_commandId == DtCommandId.OutputIconAdd)
			{
				// Adding is always allowed. The icon limit is checked later, inside AddIcon.
				return true;
			}

			// Edit, remove and every other command are reported as unusable here.
			return false;
		}

		/// <summary>
		/// プレスベンド時の前処理
		/// </summary>
		public void PreSuspend()
		{
		}

		/// <summary>
		/// レジューム時の前処理
		/// </summary>
		public void PreResume()
		{
		}

		/// <summary>
		/// シャットダウン処理
		/// </summary>
		public void Shutdown()
		{
			// Only the in-memory view models are cleared. Nothing saved through the manager is
			// removed.
			m_iconList.Clear();

			return;
		}

		#endregion

		#region プライベートメソッド

		/// <summary>
		/// アイコンビューモデルのリストを返します。
		/// </summary>
		/// <param name="i_iconInfo">アイコン情報</param>
		/// <returns>アイコンビューモデルのリスト</returns>
		private CDtCooperativeFolderIconViewModel getIconViewModel(CDtCooperativeFolderIconInfo i_iconInfo)
		{
			// Each call builds a new view model, so GetIcon never reuses an earlier instance for
			// the same info.
			return new CDtCooperativeFolderIconViewModel(m_logicVM, i_iconInfo);
		}

		#endregion
	}
}
