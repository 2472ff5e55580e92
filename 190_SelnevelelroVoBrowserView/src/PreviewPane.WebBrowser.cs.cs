/*
 * Shows the previewed file in the pane's WebBrowser control and reports the outcome as a
 * CDtResultData. GetPreviewData checks for cancellation and looks up an associated executable
 * through NativeMethods.FindExecutable. It then runs webBrowserPreview on the window's dispatcher
 * with Invoke and takes that return value as its result, checking for cancellation once more
 * afterwards.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Selnevel.elroVo.Browser.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.View
{
	/// <summary>
	/// Webブラウザプレビュークラス
	/// </summary>
	public class CDtWebBrowserPreview
	{
		/// <summary>
		/// プレビューペインオブジェクト
		/// </summary>
		private CDtPreviewPane m_previewPane;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_previewPane">プレビューペイン</param>
		public CDtWebBrowserPreview(CDtPreviewPane i_previewPane)
		{
			this.m_previewPane = i_previewPane;
		}

		/// <summary>
		/// プレビュー処理を実行します。
		/// </summary>
		/// <returns>プレビュー結果情報</returns>
		public CDtResultData GetPreviewData()
		{
			CDtResultData resultInfo = new CDtResultData();
			resultInfo.Result = DtResultType.None;
			try
			{
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("GetPreviewData"));
				// A cancel raised before any work starts returns Cancel without touching the UI.
				if (this.m_previewPane.PreviewInfo.IsCanceling)
				{
					resultInfo.Result = DtResultType.Cancel;
					return resultInfo;
				}

				// 拡張子でプレビューウィンドウが起動できるかどうか調べる
				int findResult = ((IntPtr)NativeMethods.FindExecutable(this.m_previewPane.PreviewInfo.FilePath, null, new StringBuilder(255))).ToInt32();
				// The result is read as an integer. A value of 31 or below is taken as no
				// associated application. In that case the message display is disabled at Render
				// priority, and the result is Success, not Error.
				if (findResult <= 31)
				{
					// 紐付いているアプリケーションがないため表示を抑止する。
					this.m_previewPane.ControlData.Window.Dispatcher.Invoke(DispatcherPriority.Render, (DisableMessageDisplayHandlerDelegate)this.m_previewPane.PreviewDisplayMessageCommon.DisableMessageDisplayHandler);
					resultInfo.Result = DtResultType.Success;
				}
				else
				{
					// Invoke waits until webBrowserPreview has run at Background priority and
					// returns its boxed DtResultType, which is cast back here.
					resultInfo.Result = (DtResultType)this.m_previewPane.ControlData.Window.Dispatcher.Invoke(DispatcherPriority.Background, (WebBrowserDisplayHandlerDelegate)this.webBrowserPreview);

					// A cancel raised while the browser was being prepared overrides that result.
					if (this.m_previewPane.PreviewInfo.IsCanceling)
					{
						resultInfo.Result = DtResultType.Cancel;
					}
				}
				return resultInfo;
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				// Any exception is logged and reported as Error, and the finally block still logs
				// the end.
				resultInfo.Result = DtResultType.Error;
				return resultInfo;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("GetPreviewData"));
			}
		}

		/// <summary>
		/// Webブラウザプレビューを行います。
		/// </summary>
		/// <returns>プレビュー結果情報</returns>
		private DtResultType webBrowserPreview()
		{
			DtResultType resultInfo = DtResultType.None;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("webBrowserPreview"));
				if (this.m_previewPane.PreviewInfo.IsCanceling)
				{
					resultInfo = DtResultType.Cancel;
					return resultInfo;
				}

				// ウィンドウにキーボードフォーカスがある場合
				if (this.m_previewPane.ControlData.Window.IsKeyboardFocusWithin)
				{
					// フォーカス移動でブラウザ処理
					this.m_previewPane.IsWebBrowserLoadCompleted = false;
					// The pane is disabled and the load flag cleared before Navigate. On this path
					// the result stays None.
					this.m_previewPane.IsEnabled = false;
					this.m_previewPane.WebBrowser.Navigate(new Uri(this.m_previewPane.PreviewInfo.FilePath));

					// プレビュー用ＷＥＢブラウザの表示を始めます
					this.m_previewPane.m_loading.Visibility = Visibility.Collapsed;
					this.m_previewPane.WebBrowser.Visibility = Visibility.Visible;
				}
				else
				{
					// フォーカスがない場合はメッセージ表示を抑止する。
					this.m_previewPane.PreviewDisplayMessageCommon.DisableMessageDisplayHandler();
					resultInfo = DtResultType.Success;
				}
				return resultInfo;
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				resultInfo = DtResultType.Error;
				return resultInfo;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("webBrowserPreview"));
			}
		}
	}
}
