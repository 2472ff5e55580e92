/*
 * Switches the preview pane between its overlay messages (error, no selection, editor running,
 * same file, loading) and sets the matching preview item status. Each public handler shows one
 * message through SetDisplayMessage and then updates the status through the pane's PreviewCommon.
 * Exceptions in the handlers are logged and not passed on. The pane given to the constructor is
 * the only state.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using System;

namespace Selnevel.elroVo.Browser.View
{
	/// <summary>
	/// プレビューペインの表示メッセージタイプハンドラー
	/// </summary>
	public class CDtPreviewDisplayMessageCommon
	{
		#region メンバ変数

		/// <summary>
		/// プレビューペインのインスタンス変数宣言
		/// </summary>
		private CDtPreviewPane m_previewPane;
		#endregion

		#region メソッド

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_previewPane">プレビューペイン</param>
		public CDtPreviewDisplayMessageCommon(CDtPreviewPane i_previewPane)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

				if (i_previewPane == null)
				{
					i_previewPane = CDtBrowserUtility.ValidateArgument<CDtPreviewPane>(i_previewPane, "i_previewPane");
				}

				this.m_previewPane = i_previewPane;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
			}
		}

		/// <summary>
		/// プレビューペイン及びプレビューメニュー表示無効ハンドラー
		/// </summary>
		public void DisableMessageDisplayHandler()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("DisableMessageDisplayHandler"));

				//プレビューペイン無効メッセージを表示する
				this.SetDisplayMessage(DtDisplayMessageType.Disable);

				//プレビューペイン及びプレビューメニュー表示無効ハンドラー
				this.m_previewPane.PreviewCommon.SetPreviewItemStatus(DtPreviewItemStatus.Other);
			}
			catch (Exception exp)
			{
				//エラーログ
				CDtDefines.Logger.LogErrorException(exp);
				// A failure is logged and not rethrown. If it happens during the status update,
				// the new message is already visible.
				return;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("DisableMessageDisplayHandler"));
			}
		}

		/// <summary>
		/// プレビューペイン及びプレビューメニュー動作中ハンドラー
		/// </summary>
		public void EditorRunningMessageDisplayHandler()
		{
			// The steps run in a fixed order: the running message is shown first, then the editor
			// preview information is reset, and only then is the status set to EditorStart.
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("EditorRunningMessageDisplayHandler"));

				//プレビューペイン動作中メッセージを表示する
				this.SetDisplayMessage(DtDisplayMessageType.EditorRunning);

				//プレビューペインのプレビュー情報を初期化する
				this.m_previewPane.PreviewCommon.InitializeEditorPreviewInformation();

				//プレビューペインを非選択時の状態にする
				this.m_previewPane.PreviewCommon.SetPreviewItemStatus(DtPreviewItemStatus.EditorStart);
			}
			catch (Exception exp)
			{
				//エラーログ
				CDtDefines.Logger.LogErrorException(exp);
				return;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("EditorRunningMessageDisplayHandler"));
			}
		}

		/// <summary>
		/// プレビューペイン及びプレビューメニュー表示抑止ハンドラー
		/// </summary>
		public void SameFileMessageDisplayHandler()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("SameFileMessageDisplayHandler"));

				//プレビューペイン抑止メッセージを表示する
				this.SetDisplayMessage(DtDisplayMessageType.SameFile);

				//プレビューペイン及びプレビューメニューを抑止中の状態にする
				this.m_previewPane.PreviewCommon.SetPreviewItemStatus(DtPreviewItemStatus.EditorHashCache);
			}
			catch (Exception exp)
			{
				//エラーログ
				CDtDefines.Logger.LogErrorException(exp);
				return;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("SameFileMessageDisplayHandler"));
			}
		}

		/// <summary>
		/// プレビューペイン及びプレビューメニュー表示無効ハンドラー
		/// </summary>
		public void SelectMessageDisplayHandler()
		{
			try
			{
				// The error overlay appears instead of the no-selection overlay when more than one
				// item is selected in the main window's file list. Without a main window or file
				// list pane the no-selection overlay is used. Both cases end with status Other.
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("SelectMessageDisplayHandler"));

				// 複数の画像ファイルが選択されている場合、プレビューの表示を変更する
				if ((this.m_previewPane.ControlData.MainWindow != null)
				&& (this.m_previewPane.ControlData.MainWindow.FileListViewPane != null)
				&& (this.m_previewPane.ControlData.MainWindow.FileListViewPane.ListView.SelectedItems.Count > 1))
				{
					//プレビューペイン複数ファイルが選択された際のメッセージを表示する
					this.SetDisplayMessage(DtDisplayMessageType.Error);
				}
				else
				{
					//プレビューペイン未選択メッセージを表示する
					this.SetDisplayMessage(DtDisplayMessageType.NoSelect);
				}

				//プレビューペイン及びプレビューメニュー表示無効ハンドラー
				this.m_previewPane.PreviewCommon.SetPreviewItemStatus(DtPreviewItemStatus.Other);
			}
			catch (Exception exp)
			{
				//エラーログ
				CDtDefines.Logger.LogErrorException(exp);
				return;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("SelectMessageDisplayHandler"));
			}
		}

		#endregion

		#region メソッド

		/// <summary>
		/// オーバーレイする表示の切り替えを行う
		/// </summary>
		public void SetDisplayMessage(DtDisplayMessageType i_viewerType)
		{
			// Error and Disable share m_errorText, so they show the same overlay element. Every
			// element is hidden for the types it does not match, so one call leaves at most one of
			// the five visible, and a type matching none hides them all.
			this.m_previewPane.m_errorText.Visibility = i_viewerType.Equals(DtDisplayMessageType.Error) ||
														i_viewerType.Equals(DtDisplayMessageType.Disable) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
			this.m_previewPane.m_selectText.Visibility = i_viewerType.Equals(DtDisplayMessageType.NoSelect) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
			this.m_previewPane.m_editorRunningText.Visibility = i_viewerType.Equals(DtDisplayMessageType.EditorRunning) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
			this.m_previewPane.m_sameFileText.Visibility = i_viewerType.Equals(DtDisplayMessageType.SameFile) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
			// When not loading, the loading indicator is set to Hidden rather than Collapsed. It
			// therefore keeps its layout space, while the text overlays give theirs up.
			this.m_previewPane.m_loading.Visibility = i_viewerType.Equals(DtDisplayMessageType.Loading) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
		}
		#endregion
	}
}
