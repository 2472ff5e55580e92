/*
 * Decides whether a right-click or keyboard context-menu request on the work pane canvas may open
 * its menu, and blocks it otherwise by marking the event handled. The menu is allowed when pages
 * are selected and the request came from the keyboard or from a manuscript page, and it is also
 * allowed when the request came from a scroll bar. Entry and exit are logged around the whole
 * check.
 */
using System;
using System.Windows;
using System.Windows.Controls;


using Selnevel.elroVo.Editor.Binder.Editor.View.WorkPane;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.CommonUI.Controls;


using System.Windows.Controls.Primitives;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
{
	/// <summary>
	/// ワークペインのサブ処理支援クラス
	/// </summary>
	internal static class CDtWorkPaneSubAssistant
	{
		private const string LOG_CLASS_NAME = "CDtWorkPaneSubAssistant";

		/// <summary>
		/// キャンバス上で右クリックした時。
		/// </summary>
		/// <param name="i_binderStatusViewModel">ViewModel</param>
		/// <param name="i_parameter">パラメータ</param>
		internal static void ContextMenuOpeningCommandExecute(CDtBinderStatusViewModel i_binderStatusViewModel, Object i_parameter)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
					"CDtWorkPaneSubAssistant.ContextMenuOpeningCommandExecute",
					"Argument1 = {0} : Argument2 = {1}",
					i_binderStatusViewModel, i_parameter);

				ContextMenuEventArgs contextMenuEventArgs = null;
				// If the parameter is not a CDtTriggerActionCommandArgs, or its event args are not
				// ContextMenuEventArgs, contextMenuEventArgs stays null and nothing is changed.
				CDtTriggerActionCommandArgs commandArgs = i_parameter as CDtTriggerActionCommandArgs;
				if (commandArgs != null)
				{
					contextMenuEventArgs = commandArgs.EventArgs as ContextMenuEventArgs;
				}

				Boolean isOpenWorksheetContextMenu = false;
				// An event that something else has already handled is left alone.
				if ((contextMenuEventArgs != null) &&
					(contextMenuEventArgs.Handled == false))
				{
					// Only with at least one selected page can the worksheet menu be allowed here.
					// A keyboard request (menu key or Shift+F10) reports cursor coordinates of -1,
					// -1, and is allowed without a hit test.
					if (i_binderStatusViewModel.GetWorkPaneSelectedIndexes().Count > 0)
					{
						//印面選択している場合
						// [キーボードのメニューキー or Shift + F10]押下でコンテクストメニューを開かせるための処理

						if ((contextMenuEventArgs.CursorLeft == -1) &&
							(contextMenuEventArgs.CursorTop == -1))
						{
							//キーボードによる表示 あり
							isOpenWorksheetContextMenu = true;
						}
						else
						{
							//上記以外なら原稿画像の上か？
							DependencyObject ddd = CDtCommonUIControlsUtility.FindDependencyObjectFromParent(contextMenuEventArgs.OriginalSource as DependencyObject, typeof(CDtManuscriptPage));
							// For a mouse request, the method walks up from the original source
							// and allows the menu only if a CDtManuscriptPage encloses it.
							if (ddd is CDtManuscriptPage)
							{
								isOpenWorksheetContextMenu = true;
							}
						}
					}

					if (isOpenWorksheetContextMenu == false)
					{
						//スクロールバー上マウスカーソルを置いた状態で右クリックするとイベントの通知が行われてしまわないために
						DependencyObject depObj = CDtCommonUIControlsUtility.FindDependencyObjectFromParent(contextMenuEventArgs.OriginalSource as DependencyObject, typeof(ScrollBar));
						// A request whose source sits inside a ScrollBar is let through here, so
						// the scroll bar's own menu can appear.
						if (depObj is ScrollBar)
						{
							isOpenWorksheetContextMenu = true;
						}
					}

					if (isOpenWorksheetContextMenu == false)
					{
						// Marking ContextMenuOpening handled stops WPF from opening the context
						// menu.
						contextMenuEventArgs.Handled = true;
					}
				}
			}
			finally
			{
				// Runs even when the check throws, so every logged start has a matching end.
				CDtDefines.Logger.LogLocalFunctionEnd(
					"CDtWorkPaneSubAssistant.ContextMenuOpeningCommandExecute");
			}
		}
	}
}
