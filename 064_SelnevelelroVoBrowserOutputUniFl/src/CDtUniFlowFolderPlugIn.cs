/*
 * Plugs UniFlow folder icons into the output bar and routes the host's icon commands to
 * CDtUniFlowFolderManager and the icon view models. Initialize must run first: it stores the logic
 * view model, creates the icon list and returns the supported command ids. GetIcon (at load) and
 * AddIcon build icon info from the shared basic XML and record each new view model in m_iconList.
 * Execute later finds the icon's view model in that list. A settings failure is kept in
 * m_getIconException, so later add commands can rethrow it. Shutdown empties the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.XPath;
using System.Security;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.Dialog;

namespace Selnevel.elroVo.Browser.Output.UniFlowFolder
{
	//	UniFlowフォルダのアイコン追加時の処理
	public enum DtUniFlowActionType
	{
		None = 0,
		Move = 1
	}


	/// <summary>
	/// 出力用のプラグイン
	/// </summary>
	/// <remarks>
	/// $Revision: 131 $
	/// </remarks>
	public class CDtUniFlowFolderPlugIn : IDtOutputBarPlugIn
	{
		#region メンバ変数

		/// <summary>
		/// ロジックのビュー
		/// </summary>
		private CDtLogicViewModel m_logicVM;

		/// <summary>
		/// UniFlowフォルダ用管理クラス
		/// </summary>
		private CDtUniFlowFolderManager m_manager;

		/// <summary>
		/// 発行可能なコマンドのリスト
		/// </summary>
		private IList<DtCommandId> m_commandList;

		/// <summary>
		/// アイコンのリスト
		/// </summary>
		private IList<CDtUniFlowFolderIconViewModel> m_iconList;

		/// <summary>
		/// 例外オブジェクト
		/// </summary>
		/// <remarks>
		/// $Revision: 131 $
		/// 初回開始時にアイコンが存在しない場合、例外を設定する。<br />
		/// ロード時、コマンドが発生したとき、このオブジェクトがnullでない場合、例外をスローする必要がある。<br />
		/// </remarks>
		private CDtOutputBarException m_getIconException;

		#endregion メンバ変数

		#region プロパティ

		/// <summary>
		/// 1フォルダパスの長さ
		/// </summary>
		public const int UNIFLOW_FOLDER_MAX_LENGTH = 247;

		#endregion プロパティ

		/// <summary>
		/// ロガー
		/// </summary>
		private CIwLogger m_logger = CIwLogManager.GetLogger("MOU");

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtUniFlowFolderPlugIn()
		{
            // The start and end log calls sit in try/finally, so the end entry is written even if
            // obtaining the manager throws.
            try {
				m_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
				//インスタンス生成
                m_manager = CDtUniFlowFolderManager.GetInstance();

			} finally {
				m_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
			}
		}

        #region IDtOutputPlugIn メンバ

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="i_logicVM"></param>
		/// <returns></returns>
		public IList<DtCommandId> Initialize(
				object i_logicVM)
		{
			// The argument must be a CDtLogicViewModel; any other type leaves the field null, and
			// GetIcon and AddIcon then fail when they read m_logicVM.Agent.
			m_logicVM = i_logicVM as CDtLogicViewModel;
			//リストインスタンス化
			m_iconList = new Collection<CDtUniFlowFolderIconViewModel>();
			
			// 発行可能なコマンドを生成して返す
			IList<DtCommandId> commandList = new Collection<DtCommandId>
					{
							DtCommandId.OutputIconDrop,//UniFlowフォルダ並び順送信コマンド
							DtCommandId.OutputIconExecute,//コマンド実行コマンド
							DtCommandId.OutputIconOpenFolder,//フォルダを開くコマンド
							DtCommandId.OutputIconAdd,//UniFlowフォルダ追加コマンド
							DtCommandId.OutputIconRemove,//アイコン削除コマンド
							DtCommandId.OutputIconColorEdit//色を変更
					};

			m_commandList = commandList;
			return commandList;
		}
		
		/// <summary>
		/// アイコン情報の取得
		/// </summary>
		/// <remarks>
		/// $Revision: 131 $
		/// ロード時の呼び出し<br />
		/// もし、指定されたパスの共有フォルダが取得できない場合は、例外を出して解放処理を行わせる。<br /></remarks>
		/// <param name="io_userXmlNode"></param>
		/// <param name="i_basicXmlNode"></param>
		/// <returns></returns>
		public object GetIcon(
				IXPathNavigable io_userXmlNode,
				IXPathNavigable i_basicXmlNode)
		{
			CDtUniFlowFolderIconInfo iconInfo = null;
            try
            {
				// The folder setting comes from the basic XML node, not the user node, so the
				// shared setting is what decides whether the icon can be built.
				iconInfo = m_manager.CreateIconInfo(i_basicXmlNode, m_logicVM.Agent.OwnerWindow);
			}
			catch (CDtOutputBarException e)
			{
				// The exception is logged and kept rather than rethrown, so iconInfo stays null
				// and the check below throws a new CDtOutputBarException(true) instead. The kept
				// exception is rethrown by AddIcon later.
				m_logger.LogErrorException(e);
				// CreateIconInfoの例外を保持し、後のコマンド時にスローする
				m_getIconException = e;
			}
			
			// 作成に失敗した場合はnullが返ってくるので、
			// 解放処理側を終了させるために例外を発生させる
			if (iconInfo == null)
			{
				//UniFlowフォルダ設定が間違っていることを知らせる
				throw new CDtOutputBarException(true);
			}
			
			// CreateIcon reads the icon from the user XML. When its folder path differs from the
			// basic one, the basic value wins. For example, if the user node holds path A and the
			// basic node holds B, output becomes the B info and EditIcon writes B back into the
			// user XML.
			CDtUniFlowFolderIconInfo output = m_manager.CreateIcon(io_userXmlNode, i_basicXmlNode) as CDtUniFlowFolderIconInfo;
			//ユーザー設定ファイルに格納されているフォルダの値と、共通設定ファイルの値が違えば、ユーザー設定ファイルを書き換える。
			if (!output.FolderPath.Equals(iconInfo.FolderPath))
			{
				output = iconInfo;
				m_manager.EditIcon(output, io_userXmlNode);
			}                
			// アイコンビューモデルを生成する
			CDtUniFlowFolderIconViewModel iconViewModel = getIconViewModel(output);			
			
			// Registering the view model here lets Execute find it later through
			// CDtOutputIconHelper.GetIcon; an icon that was never registered cannot be executed.
			CDtOutputIconHelper.SetIcon(m_iconList, iconViewModel);
			return iconViewModel;
		}

		/// <summary>
		/// アイコンを追加
		/// </summary>
		/// <param name="io_userXmlNode"></param>
		/// <param name="i_basicXmlNode"></param>
		/// <param name="i_fileName"></param>
		/// <param name="i_commandId"></param>
		/// <returns></returns>
		[SecurityCritical]
		public object AddIcon(
				IXPathNavigable io_userXmlNode,
				IXPathNavigable i_basicXmlNode,
				string i_fileName,
				DtCommandId i_commandId)
		{
			// コマンドの種類
            if (i_commandId == DtCommandId.OutputIconAdd)
            {

				// エラーチェック
				if (m_getIconException != null)
				{
					// Once a load or an earlier add has failed, every later add command fails at
					// once with that same exception, because nothing in this class resets the
					// field.
					throw m_getIconException;
				}
				// アイコン情報オブジェクトを生成する
				CDtUniFlowFolderIconInfo iconInfo = null;
				try
				{
					iconInfo = m_manager.CreateIconInfo(i_basicXmlNode, m_logicVM.Agent.OwnerWindow);
				}
				catch (CDtOutputBarException e)
				{
					// 現在の処理は例外発生時、アイコンが追加できない。
					// よって、CreateIconInfoの例外をそのまま処理させるようにする。
					m_logger.LogErrorException(e);
					// Storing the exception here also makes every later add command fail at the
					// check above.
					m_getIconException = e;
				}
				// アイコン作成に失敗した場合は例外をスローする
				if (m_getIconException != null)
				{
					// Rethrowing the stored exception, rather than returning null, makes the host
					// see the original settings error.
					throw m_getIconException;
				}
				// If CreateIconInfo returns null without throwing, execution falls through to
				// return null, the same result as for a command this method does not handle.
				if (iconInfo != null)
				{
					// 作成に成功した場合
					// アイコンファイル設定(XMLノード)情報を更新する
					m_manager.AddIcon(iconInfo, io_userXmlNode, i_basicXmlNode);
					// アイコンビューモデルを生成する
					CDtUniFlowFolderIconViewModel iconViewModel = new CDtUniFlowFolderIconViewModel(m_logicVM, iconInfo);
					//アイコンリストに追加
					m_iconList.Add(iconViewModel);
					// アイコンのビューモデルをここで返す
					return iconViewModel;
				}
            }
			// 処理しないアイコンがドロップされた場合、nullを返す
			return null;
		}

		/// <summary>
		/// アイコン編集
		/// </summary>
		/// <remarks>
		/// $Revision: 131 $
		/// 編集メニューを押されたとき、単一アイコン削除のとき、および他のアイコンへのドロップ時に呼ばれます。<br />
		/// プラグインご自身でユーザー設定ファイル書き込み、アイコンファイルの更新を行ってください。<br />
		/// </remarks>
		/// <param name="io_iconInfo"></param>
		/// <param name="i_userXmlNode"></param>
		/// <param name="i_commandId"></param>
		/// <returns></returns>
		[SecurityCritical]
		public bool EditIcon(
				object io_iconInfo,
				IXPathNavigable i_userXmlNode,
				DtCommandId i_commandId)
		{
			// アイコンファイル情報を読み込む
			CDtOutputIconInfo iconInfo = io_iconInfo as CDtOutputIconInfo;
			// The edit branch passes the user node to the manager, which rewrites the icon's
			// settings. Success returns true, and a CDtOutputBarException returns false.
			if (i_commandId == DtCommandId.OutputIconEdit)
			{
				try {
					// UniFlowフォルダ用アイコンの編集を行う為の処理
					// アイコンファイル設定(XMLノード)情報を更新する
					m_manager.EditIcon(iconInfo, i_userXmlNode);
				}
				catch (CDtOutputBarException)
				{
					// キャンセルの時やエラーの時はfalse
					return false;
				}
				// True is reached only when the manager's EditIcon completed without throwing.
				return true;
		    } else if (i_commandId == DtCommandId.OutputIconColorEdit)
		    {
				//モーダルダイアログ
				//アイコンの表示色を設定/変更します
				return CDtOutputIconColorEditor.Edit(iconInfo, i_userXmlNode, m_manager, m_logicVM.Agent.OwnerWindow);
			}
            // Any other command id returns false without touching the user settings.
            return false;
		}

		/// <summary>
		/// アイコンを削除
		/// </summary>
		/// <remarks>$Revision: 131 $<br />
		/// 複数アイコン(プラグイン内アイコンを含む)削除のとき呼ばれます。<br /></remarks>
		/// <param name="io_iconInfo"></param>
		/// <param name="i_commandId"></param>
		/// <returns></returns>
		public bool RemoveIcon(
				object io_iconInfo,
				DtCommandId i_commandId)
		{
            // Only the remove command is approved. The icon is not taken out of m_iconList here;
            // the return value just signals consent.
            if (i_commandId == DtCommandId.OutputIconRemove)
            {
				// 削除OKにしておく
				// ユーザー設定はこの後一括で削除される
				return true;
            }
			// 削除しない
			return false;
		}

		/// <summary>
		/// アイコンに対する、ボタン押下、ダブルクリック、ドロップ時の処理
		/// </summary>
		[SecurityCritical]
		public DtOutputExecuteCommandResult Execute(
				object i_iconInfo,
				IList<IDtViewItemInfo> i_targetItems,
				DtCommandId i_commandId,
				IXPathNavigable io_userXmlNode)
        {
            // A drop onto the icon and a direct execution share one path; both run the view model
            // against the target items.
            if (i_commandId == DtCommandId.OutputIconDrop || i_commandId == DtCommandId.OutputIconExecute)
			{
				//処理するアイコン情報をiWDTのアイコン情報から取得する
				CDtUniFlowFolderIconViewModel iconViewModel = CDtOutputIconHelper.GetIcon(m_iconList, i_iconInfo as CDtOutputIconInfo);
                // Both checks must pass: the icon must be registered in m_iconList and the targets
                // must be acceptable. Otherwise the result is NotExecuted.
                if (iconViewModel != null && CDtUniFlowFolderIconViewModel.CanExecute(i_targetItems))
                {
					iconViewModel.Execute(i_targetItems);
					return DtOutputExecuteCommandResult.Success;
				}                
			}

			// それ以外は処理しない
			return DtOutputExecuteCommandResult.NotExecuted;
		}

		/// <summary>
		/// 実行可能かどうか調べる
		/// </summary>
		/// <param name="i_iconInfo"></param>
		/// <param name="i_targetItems"></param> 
		/// <param name="i_commandId"></param>
		/// <returns></returns>
		[SecurityCritical]
		public bool CanExecute(
				object i_iconInfo,
				IList<IDtViewItemInfo> i_targetItems,
				DtCommandId i_commandId)
		{
            // Only the command id and the targets are checked here, not whether the icon is
            // registered. So this can return true where Execute still returns NotExecuted for an
            // unknown icon.
            return ((i_commandId == DtCommandId.OutputIconDrop) || (i_commandId == DtCommandId.OutputIconExecute))
                   && CDtUniFlowFolderIconViewModel.CanExecute(i_targetItems);	
		}

		/// <summary>
		/// アイコンのリソースを解放する
		/// </summary>
		public void PreSuspend()
		{
		}

		/// <summary>
		/// PreSuspendメソッド呼び出し後に行う解放処理を記述する
		/// </summary>
        public void PreResume()
        {
        }
		/// <summary>
		/// シャットダウンイベントで行う解放処理を記述する
		/// </summary>
		public void Shutdown()
		{
			// 設定情報をクリア
			m_iconList.Clear();
		}

		#endregion IDtOutputPlugIn メンバ


		/// <summary>
		/// アイコンビューモデルを生成する
		/// </summary>
		/// <param name="i_iconInfo"></param>
		/// <returns></returns>
		private CDtUniFlowFolderIconViewModel getIconViewModel(
			CDtUniFlowFolderIconInfo i_iconInfo)
		{
			// The view model is built with the same constructor AddIcon uses, sharing the logic
			// view model across all icons.
			return new CDtUniFlowFolderIconViewModel(m_logicVM, i_iconInfo);
		}
	}
}
