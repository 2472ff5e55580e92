/*
 * Runs a print or fax job requested at application start-up, either by opening an existing file or
 * by importing into a new document. CommandLineOutput checks the startup information, sets the fax
 * and silent flags, creates the printing dialog and starts a BackgroundWorker. It then shows the
 * dialog and reads its result to pass a cancel on to the import processor or to the running
 * output. The worker goes through commandLinePrint or commandLineImportAndOutput, and both end in
 * output, which calls DocumentOutputFacade.Print. The worker thread sets m_isImporting,
 * m_isPrinting, m_isSilentCanceled and m_jobName, and the dialog thread and the base-class
 * callbacks read them. The document is always closed and the temporary and startup files are
 * deleted at the end.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;

using Selnevel.elroVo.Common.Data;

using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Internal;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog;
using Selnevel.elroVo.Editor.Integrate.DocumentImport;

using Selnevel.iW.Common.Exception;

using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Integrate.DocumentOutput
{
	#region class...CDtCommandLineOutputProcessor(コマンドライン印刷制御クラス)

	/// <summary>
	/// iWDTデスクトップ印刷時のデータ出力処理を行います。
	/// </summary>
	class CDtCommandLineOutputProcessor : CDtPrintBaseProcessor
	{
		#region フィールド (Private)

		/// <summary>
		/// Prefix for the function name in every log entry, for example
		/// "CDtCommandLineOutputProcessor.output".
		/// </summary>
		private const string LOG_CLASS_NAME = "CDtCommandLineOutputProcessor";

		/// <summary>
		/// Subfolder, under "IntegrateEditor\" in the local temp path, that copyOutputTempFile
		/// copies .iwb files into when they cannot be opened for writing.
		/// </summary>
		private const string TEMPORARY_FOLDER_COMMANDLINEOUTPUT = "CommandLineOutput";

		/// <summary>
		/// Dispose実行済みフラグ
		/// </summary>
		private bool m_disposed = false;

		/// <summary>
		/// Filled from the constructor's i_canLaunchEditor. outputConflict uses it to choose
		/// between message MG_ITE_0089, whose Yes answer gives ShowBinderEditor, and MG_ITE_0090,
		/// which only offers to continue or cancel.
		/// </summary>
		private bool m_isValidLicence;

		/// <summary>
		/// 新規文書名生成オブジェクト
		/// </summary>
		private CDtDocumentNameCreator m_documentNameCreator;
	
		/// <summary>
		/// ファックス送信ダイアログを表示する必要があるかどうか
		/// </summary>
		private bool m_isNecessaryShowFaxSendDialog;
		
		/// <summary>
		/// テンポラリ展開インフォメーションファイルへのファイルパス
		/// </summary>
		private string m_devmodeFilePath = string.Empty;

		/// <summary>
		/// (出力データ属性ファイルがあれば)テンポラリ先にコピーしたファイルへのファイルパス
		/// </summary>
		private string m_outputTempPath = null;
		
		/// <summary>
		/// サイレント印刷でのアプリケーション起動かどうか
		/// </summary>
		private bool m_isSilentPrintMode = false;

		/// <summary>
		/// サイレント印刷で印刷制御が取消されたかどうか
		/// </summary>
		private bool m_isSilentCanceled = false;

		/// <summary>
		/// import途中かどうか
		/// </summary>
		private bool m_isImporting = false;
		#endregion


		#region コンストラクタ

		/// <summary>
		/// CDtCommandLineOutputProcessor クラスのデフォルトコンストラクタをPrivateアクセス指定で上書きします。
		/// </summary>
		private CDtCommandLineOutputProcessor()
		{
		}

		#endregion


		#region コンストラクタ

		/// <summary>
		/// CDtCommandLineOutputProcessor クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="i_mainWindow">メインウィンドウハンドル</param>
		/// <param name="i_desktopDocumentModel">編集ドキュメントモデルオブジェクト</param>
		/// <param name="i_documentNameCreator">新規文書名生成オブジェクト</param>
		/// <param name="i_canLaunchEditor">エディタ起動可能かどうか</param>
		public CDtCommandLineOutputProcessor(Window i_mainWindow, CDtDesktopDocumentModel i_desktopDocumentModel, CDtDocumentNameCreator i_documentNameCreator, bool i_canLaunchEditor ) : base(i_mainWindow, i_desktopDocumentModel)
		{
			// Only commandLineImportAndOutput uses this, to name the new document. That method
			// throws InvalidOperationException once Dispose has cleared it.
			m_documentNameCreator = i_documentNameCreator;
			m_isValidLicence = i_canLaunchEditor;
		}

		#endregion


		#region メソッド (System.IDisposable メンバー)

		/// <summary>
		/// アンマネージドリソースの解放を行います。
		/// </summary>
		/// <param name="i_disposing">Dispose時:true/ファイナライザ時:false</param>
		protected override void Dispose(bool i_disposing)
		{
			// The finally block makes base.Dispose and the end log run even if the local cleanup
			// throws.
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".Dispose" ,"Argument1 = {0}", i_disposing);

				// Because of this guard the local cleanup runs once, while base.Dispose is still
				// called on every Dispose call.
				if (!m_disposed)
				{
					if (i_disposing)
					{
						if (m_documentNameCreator != null)
						{
							// The creator is only dereferenced here and not disposed, so its
							// lifetime stays with whoever passed it in.
							m_documentNameCreator = null;
						}
					}
					m_disposed = true;
				}
			}
			finally
			{
				base.Dispose(i_disposing);

				CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".Dispose");
			}
			
		}

		#endregion


		#region メソッド (CDtCommandLineOutputProcessor)

		/// <summary>
		/// コマンドライン起動での印刷を行います。
		/// </summary>
		/// <param name="i_startupInformation">起動時情報</param>
		/// <param name="i_importProcessor">インポートプロセッサのオブジェクト</param>
		/// <param name="i_printOption">印刷オプション情報</param>
		/// <returns>印刷処理結果</returns>
		public DtCommandLineOutputResult CommandLineOutput(CDtStartupInformation i_startupInformation, CDtBaseImportProcessor i_importProcessor,  CDtPrintOption i_printOption)
		{
			DtCommandLineOutputResult result = DtCommandLineOutputResult.None;
			// Declared outside the try so the finally block can dispose the worker on every path,
			// including when an exception is thrown after it was created.
			BackgroundWorker worker = null;
			try
			{
				CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CommandLineOutput", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_startupInformation, i_importProcessor, i_printOption);
			
				// Both argument checks throw into the general Exception catch below, which is why
				// that catch tests i_startupInformation for null before it reads IsSilentPrint.
				if (i_startupInformation == null)
				{
					throw new ArgumentNullException("i_startupInformation");
				}

				if (i_printOption == null)
				{
					throw new ArgumentNullException("i_printOption");
				}

				CDtPrintingDialog.DtDisplayMode displayMode = CDtPrintingDialog.DtDisplayMode.Outputting;
				// The command type fixes the fax flag and silent mode before any UI exists.
				// ImportAndFax never sets m_isSilentPrintMode, so for it confirmContinueOutput and
				// checkContinueEventHandler take their interactive branches. The dialog choice
				// further down still follows IsSilentPrint.
				switch ( i_startupInformation.CommandType )
				{
					case DtCommandType.Print:
					case DtCommandType.PrintTo:
						displayMode = CDtPrintingDialog.DtDisplayMode.Outputting;
						m_isFaxDevice = false;
						if( !string.IsNullOrEmpty(i_startupInformation.PrintTemplateName) )
						{
							throw new ArgumentException("Open印刷時にテンプレートの指定はできません.");
						}
						if ( i_startupInformation.IsSilentPrint )
						{
							m_isSilentPrintMode = true;
						}
						break;
					case DtCommandType.ImportAndFax:
						displayMode = CDtPrintingDialog.DtDisplayMode.Outputting;
						m_isFaxDevice = true;
						break;
					case DtCommandType.ImportAndPrint:
						displayMode = CDtPrintingDialog.DtDisplayMode.Outputting;
						m_isFaxDevice = false;
						if ( i_startupInformation.IsSilentPrint )
						{
							m_isSilentPrintMode = true;
						}
						break;
					// Any other command type becomes InvalidOperationException, which the general
					// catch turns into GeneralError.
					default:
						throw new InvalidOperationException("予期しない起動タイプが指定されています。i_startupInformation.CommandType");
				}
				

				// The dialog has to exist before the worker starts, because the worker passes
				// GetPrintingDialogInstance() to the open and import processors and shows its
				// messages through the dialog's dispatcher.
				CreatePrintingDialog(null);
				ChangePrintingDialogMode(displayMode, m_isFaxDevice);

				
				// One object carries the inputs to the worker and brings back PrintProcessCode and
				// MessageCodeString. This method reads it directly after the dialog, and the
				// completed handler gets the same instance through e.Result.
				CDtCommandLineOutputArgs args = new CDtCommandLineOutputArgs(i_startupInformation, i_importProcessor, i_printOption);
				worker = new BackgroundWorker();
				
				worker.DoWork                       += new DoWorkEventHandler(commandLineOutputWorker);
				worker.RunWorkerCompleted           += new RunWorkerCompletedEventHandler(commandLineOutputWorkerCompleted);

				// The worker is never asked to cancel. A cancel goes through
				// i_importProcessor.Cancel and the output cancel methods, chosen by the
				// m_isImporting and m_isPrinting flags.
				worker.WorkerSupportsCancellation   = true;

				// RunWorkerCompleted is raised on the synchronization context captured by this
				// call, and that is where commandLineOutputWorkerCompleted shows messages and
				// closes the dialog.
				worker.RunWorkerAsync(args);

				if(i_startupInformation.IsSilentPrint)
				{
					showPrintingDialogForSilentPrint(i_startupInformation.SilentPrintCancelEventName);

					//キャンセルされているかどうかをチェック
					if (GetPrintingDialogResult() == true)
					{
						// A true dialog result counts as a user cancel. The worker thread sets and
						// clears m_isImporting and m_isPrinting, so which cancel is sent depends
						// on how far the worker has got. m_isSilentCanceled makes
						// commandLineImportAndOutput turn its result into Cancel after the import
						// returns.
						if(m_isImporting)
						{
							//インポート処理に対してキャンセルを伝える
							i_importProcessor.Cancel();

							//キャンセルされたことを設定
							m_isSilentCanceled = true;
						}
						
						if(m_isPrinting)
						{
							cancelOutputProcessForSilentPrint();
						}
						
						// Writing Cancel here makes toCommandLineOutputResult report a cancel
						// whatever code the worker had stored.
						args.PrintProcessCode = DtPrintProcessCode.Cancel;
					}
				}
				else
				{
					// In interactive mode a cancel is passed on only while output is running.
					// During import nothing is sent and args is left alone, so the worker's own
					// code decides the result.
					ShowPrintingDialog();

					if (GetPrintingDialogResult() == true)
					{
						if(m_isPrinting)
						{
							cancelOutputProcess(m_isFaxDevice);
						}
					}
				}

				// toCommandLineOutputResult, from the base class, converts the internal process
				// code into the value returned to the command line.
				result = toCommandLineOutputResult(args.PrintProcessCode);

				return result;
			}
			catch (OutOfMemoryException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				// In silent runs errors are only logged. Every catch returns GeneralError whatever
				// the exception type.
				if (!i_startupInformation.IsSilentPrint)
				{
					ShowErrorMessage(null, "MG_ITE_0015", CDtDefines.DtErrorCode.PrintError);
				}
				result = DtCommandLineOutputResult.GeneralError;
				return result;
			}
			catch (CIwException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				if (!i_startupInformation.IsSilentPrint)
				{
					// The message shows the exception's module id and return code formatted by
					// FormatErrorCode.
					ShowMessage(null, "MG_ITE_0029", new string[] { FormatErrorCode(ex._ModuleId, ex._ReturnCode) });
				}
				result = DtCommandLineOutputResult.GeneralError;
				return result;
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				if ((i_startupInformation == null) || (i_startupInformation.IsSilentPrint == false))
				{
					ShowErrorMessage(null, "MG_ITE_0029", CDtDefines.DtErrorCode.PrintError);
				}
				result = DtCommandLineOutputResult.GeneralError;
				return result;
			}
			finally
			{
				// The nested try/finally disposes the worker even if closing the dialog throws.
				try
				{
					closePrintingDialog();
				}
				finally
				{
					if (worker != null)
					{
						worker.Dispose();
						worker = null;
					}
				}

				// These steps run on every path, success and error alike.
				// deleteCommandLineOutputInfoFile accepts a null startup information and then only
				// removes the temporary copy.
				DocumentOutputFacade.CloseDocument();
				deleteCommandLineOutputInfoFile(i_startupInformation);
				CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".CommandLineOutput", "Return = {0}", result);
			}
		}

		/// <summary>
		/// オブジェクト情報の文字列表記を返します。
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return base.ToString();
		}
		#endregion


		#region メソッド(CDtPrintBaseProcessor)
		/// <summary>
		/// 出力データ詳細を表示するかどうかを確認して印刷を続行するか判断します。
		/// </summary>
		/// <param name="io_outputSettingEventArgs">destinationDocumentModelの現在の出力設定を入力、destinationDocumentModelに設定する各種出力設定を返します。</param>
		protected override void confirmContinueOutput(CDtOutputSettingEventArgs io_outputSettingEventArgs)
		{
			// result starts as false and is written into Continue in the finally block. An
			// unexpected setting type, which only logs, or an exception inside the switch
			// therefore stops the output.
			bool result = false;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".confirmContinueOutput", "Argument1 = {0}", io_outputSettingEventArgs);
				switch (io_outputSettingEventArgs.OutputSettingType)
				{
					case DtOutputSettingType.ShowPrintSettingForCommandLine:
						// Only this case hands over the devmode file path.
						// outputFaxWithDevmodeFile sets it before output, so on other paths it
						// still holds its initial empty string.
						io_outputSettingEventArgs.DevmodeFilePath = m_devmodeFilePath;
						result = true;
						break;
					case DtOutputSettingType.OutputDetailInformation:
						result = true;
						break;
					// Output stops in both modes. The silent branch shows nothing but sets
					// m_isSilentCanceled, which makes output return PrintProcessError after Print
					// returns.
					case DtOutputSettingType.OllinInsufficient:
						{
							if (!m_isSilentPrintMode)
							{
								ShowPrintingWarningMessage("MG_ITE_0040", CDtDefines.DtErrorCode.PaperCountOutOfBookletFoldingLimitError );
							}
							else
							{
								m_isSilentCanceled = true;       	
							}
							result = false;
							break;
						}
					case DtOutputSettingType.BookPrintOutputWarning:
					case DtOutputSettingType.BookPrintOutputConfirm:
						result = true;
						break;
					case DtOutputSettingType.BookletEditorToPrintLabel:
						result = true;
						break;
					case DtOutputSettingType.BookletEditorToScreen:
						result = true;
						break;
					case DtOutputSettingType.Confirm:
						{
							// Without the fax flag this continues straight away. With it, the fax
							// send dialog may change m_jobName through ref, and a false return
							// from the dialog stops the output. On continue, m_jobName is written
							// back as the job name.
							if (m_isNecessaryShowFaxSendDialog == false ||
							   (m_isNecessaryShowFaxSendDialog == true && showFaxSendSetDialog(m_printerName, io_outputSettingEventArgs.DevMode, ref m_jobName)))
							{
								io_outputSettingEventArgs.JobName = m_jobName;
								result = true;
								break;
							}
							else
							{
								result = false;
								break;
							}
						}
					// Same handling as the OllinInsufficient case, but with message MG_ITE_0218: a
					// warning in interactive mode, the silent-cancel flag otherwise, and the
					// output always stops.
					case DtOutputSettingType.SubsetFinishingWarning:
						{
							if (!m_isSilentPrintMode)
							{
								ShowPrintingWarningMessage("MG_ITE_0218", CDtDefines.DtErrorCode.PrintSubsetStapleAndTabPaperWithOneCopiesError);
							}
							else
							{
								m_isSilentCanceled = true;
							}
							result = false;
							break;
						}
					default:
						CDtDefines.Logger.LogError("OutputSettingTypeに想定外の値が設定されました。io_outputSettingEventArgs.OutputSettingType = {0}",
							io_outputSettingEventArgs.OutputSettingType);
						break;
				}
			}
			finally
			{
				io_outputSettingEventArgs.Continue = result;
				CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".confirmContinueOutput", "Result1 = {0}", io_outputSettingEventArgs);
			}

		}

		/// <summary>
		/// 印刷中止を伝達するメッセージを表示するか？
		/// </summary>
		/// <param name="i_result">印刷リザルトコード</param>
		/// <returns>判定結果（true=伝達する、false=伝達しない）</returns>
		protected override bool isShowCancelMessage(DtOutputResultCode i_result)
		{
			// Every other result code, error codes included, returns false, so the base class
			// shows no cancel message for it.
			var result = false;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".isShowCancelMessage", "Argument1 = {0}", i_result);
				// Only Cancel and Success show the cancel message.
				if (i_result == DtOutputResultCode.Cancel ||
					i_result == DtOutputResultCode.Success)
				{
					result = true;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".isShowCancelMessage", "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// アウトプットプロセスが動作中に実行するか確認する。
		/// </summary>
		/// <param name="i_sender">オブジェクト名</param>
		/// <param name="io_outputEventArgs">IDOからのフィードバック情報</param>
		protected override void checkContinueEventHandler(object i_sender, CDtOutputEventArgs io_outputEventArgs)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".isShowCancelMessage", "Argument1 = {0} : Argument2 = {1}", i_sender, io_outputEventArgs);
				
				// In silent mode the base handler, which can show UI, is skipped. The four listed
				// codes only raise m_isSilentCanceled, which output later turns into
				// PrintProcessError. Other codes are ignored, and io_outputEventArgs is not
				// changed.
				if ( m_isSilentPrintMode )
				{
					if (io_outputEventArgs.Result == DtOutputResultCode.Cancel ||
						io_outputEventArgs.Result == DtOutputResultCode.AddFromDtdFileOutOfRange ||
						io_outputEventArgs.Result == DtOutputResultCode.UpdateTemplateNumberOutOfRange ||
						io_outputEventArgs.Result == DtOutputResultCode.PrintProcessFrequencyError)
					{
						m_isSilentCanceled = true;
					}
				}
				else
				{
					base.checkContinueEventHandler( i_sender, io_outputEventArgs );
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".isShowCancelMessage", "Result1 = {0}", io_outputEventArgs);
			}
		}
		#endregion


		#region メソッド (private)

		/// <summary>
		/// iWDTデスクトップ印刷の印刷社コマンドを実行する。
		/// </summary>
		/// <param name="i_sender"></param>
		/// <param name="i_eventArgs"></param>
		private void commandLineOutputWorker(object i_sender, DoWorkEventArgs i_eventArgs)
		{
			// Runs on the worker thread. Every exception is caught here, so RunWorkerCompleted
			// never carries an Error, and reading its Result does not throw.
			CDtCommandLineOutputArgs args = null;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".commandLineOutputWorker", "Argument1 = {0} : Argument2 = {1}", i_sender, i_eventArgs);

				args = i_eventArgs.Argument as CDtCommandLineOutputArgs;

				// Result is set before any work so that the completed handler receives args, with
				// its process code, on every path, including the caught exceptions below.
				i_eventArgs.Result = args;

				// The printer is checked only when a name was given. An invalid one raises a
				// CIwException with return code 38, and the CIwException catch below maps that
				// code to InvalidPrinterError.
				if (!string.IsNullOrEmpty(args.StartupInformation.PrinterName))
				{
					//変化していないか(消されていないか？)のチェックを行います
					if (CDtDeviceUtility.IsInvalidPrinter(args.StartupInformation.PrinterName))
					{
						CIwException ex = new CIwException("無効なプリンタが指定された。", "IDO", 38);
						CDtDefines.Logger.LogError("{0}", ex.Message);
						throw ex;
					}
				}

				// This seeds m_jobName from the command line. outputOpen and the import fill it
				// only when it is still empty, so a job name given at start-up wins.
				m_jobName = args.StartupInformation.JobName;
				
				//印刷実行コマンドによって印刷処理を分ける
				switch (args.StartupInformation.CommandType)
				{
					// No default case is needed here, because CommandLineOutput has already
					// rejected other command types. Any other type would leave PrintProcessCode at
					// None.
					case DtCommandType.Print:
					case DtCommandType.PrintTo:
						args.PrintProcessCode = commandLinePrint(args.StartupInformation, args.PrintOption);
						break;
					case DtCommandType.ImportAndFax:
					case DtCommandType.ImportAndPrint:
						args.PrintProcessCode = commandLineImportAndOutput(args.StartupInformation, args.ImportProcessor, args.PrintOption);
						break;
				}
				return;
			}
			catch (OutOfMemoryException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				if (args != null)
				{
					args.PrintProcessCode = DtPrintProcessCode.OutOfMemoryError;
				}
				return;
			}
			catch (CDtCannotReadTemplateException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				if (args != null)
				{
					args.PrintProcessCode = DtPrintProcessCode.CannotReadTemplateError;
					args.MessageCodeString = FormatErrorCode(ex._ModuleId, ex._ReturnCode);
				}
				return;
			}
			catch (CIwException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				if (args != null)
				{
					args.MessageCodeString = FormatErrorCode(ex._ModuleId, ex._ReturnCode);
					// 38 is the return code thrown above for an invalid printer. Any other
					// CIwException, including the initialization failure in output, becomes
					// PrintProcessError.
					if (ex._ReturnCode == 38)
					{
						args.PrintProcessCode = DtPrintProcessCode.InvalidPrinterError;
					}
					else
					{
						args.PrintProcessCode = DtPrintProcessCode.PrintProcessError;
					}
				}
				return;
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				args.PrintProcessCode = DtPrintProcessCode.PrintProcessError;
				return;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".commandLineOutputWorker");
			}
		}

		/// <summary>
		/// iWDTデスクトップ印刷の印刷社コマンドを実行する。(完了処理）
		/// </summary>
		/// <param name="i_sender"></param>
		/// <param name="i_completed"></param>
		private void commandLineOutputWorkerCompleted(object i_sender, RunWorkerCompletedEventArgs i_completed)
		{
			CDtCommandLineOutputArgs args = null;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".commandLineOutputWorkerCompleted", "Argument1 = {0} : Argument2 = {1}", i_sender, i_completed);


				// args is the object the worker stored in DoWorkEventArgs.Result, the same
				// instance CommandLineOutput reads afterwards.
				args = i_completed.Result as CDtCommandLineOutputArgs;

				// Messages are shown only while the dialog is still visible. If a cancel already
				// closed it, the code is kept but nothing is displayed.
				if (args != null && IsVisiblePrintingDialog())
				{
					if (args.StartupInformation.IsSilentPrint == false)
					{
						string messageCode = string.Empty;

						switch (args.PrintProcessCode)
						{
							case DtPrintProcessCode.PrintProcessError:
								messageCode = "MG_ITE_0029";
								break;
							case DtPrintProcessCode.InvalidPrinterError:
								messageCode = "MG_ITE_0085";
								break;
							case DtPrintProcessCode.CannotReadTemplateError:
								messageCode = "MG_ITE_0086";
								break;
							case DtPrintProcessCode.ContainsInvalidFont:
								messageCode = "MG_ITE_0047";
								// The font case shows MG_ITE_0047 and then turns into Success, so
								// the command-line result reports success. For example, Print
								// returning PdfIndexFileNotFound gives ContainsInvalidFont in
								// output, then this message, then Success.
								args.PrintProcessCode = DtPrintProcessCode.Success;
								break;
							case DtPrintProcessCode.OutOfMemoryError:
								messageCode = "MG_ITE_0015";
								// Sets the text to the same formatted "IDO"/15 value the args
								// constructor starts with, so the out-of-memory message shows it
								// even if something else was stored.
								args.MessageCodeString = FormatErrorCode("IDO", 15);
								break;
						}

						if (!string.IsNullOrEmpty(messageCode))
						{
							ShowPrintingMessage(messageCode, args.MessageCodeString);
						}
					}
					// The dialog is closed here after any message. CommandLineOutput's finally
					// block calls closePrintingDialog again.
					closePrintingDialog();
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".commandLineOutputWorkerCompleted");
			}
		}

		/// <summary>
		/// iWDTデスクトップ印刷のPrint実行処理。
		/// </summary>
		private CDtPrintBaseProcessor.DtPrintProcessCode commandLinePrint(CDtStartupInformation i_startupInformation,  CDtPrintOption i_printOption)
		{
			// None means "nothing decided yet". Each later step runs only while the result is
			// still None, or Success for the print step.
			var result = DtPrintProcessCode.None;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".commandLinePrint", "Argument1 = {0} : Argument2 = {1}", i_startupInformation, i_printOption);

				//開く
				if (!outputOpen(i_startupInformation.OpenFilePath, i_printOption.IsOutputAnnotation))
				{
					// 1.パスワード入力でキャンセル
					// 2.書込み可能ファイル以外で書込保留属性がある場合
					// 3.警告メッセージでキャンセル選択
					// 4.CIwException
					result = DtPrintProcessCode.Cancel;
				}

				//印刷プリンタ自動切り替え
				bool isNeedOverrideOutputPrinter = false;
				// Printer selection and the template conflict check run only after a successful
				// open. A non-empty template name asks DecideOutputPrinter to override the
				// printer.
				if (result == DtPrintProcessCode.None)
				{
					if (!string.IsNullOrEmpty(i_startupInformation.PrintTemplateName))
					{
						isNeedOverrideOutputPrinter = true;
					}

					DocumentOutputFacade.DecideOutputPrinter(i_startupInformation.PrinterName, isNeedOverrideOutputPrinter);
					// The fax flag is taken again from the chosen printer, replacing the false set
					// in CommandLineOutput, so a fax printer named on a Print command goes through
					// the fax dialog path.
					m_isFaxDevice = DocumentOutputFacade.IsFax();
					// outputConflict returns Success when no conflict applies, so printing goes
					// ahead. ShowBinderEditor or Cancel skip printing and are returned unchanged.
					result = outputConflict( i_startupInformation.PrintTemplateName );
				}
				
				//印刷
				if (result == DtPrintProcessCode.None || result == DtPrintProcessCode.Success)
				{
					if (m_isFaxDevice == false)
					{
						result = outputPrint(i_startupInformation.Copies, i_printOption);
					}
					else
					{
						result = outputFaxWithFaxDialog(i_startupInformation.DefaultFaxAddressFilePath, i_startupInformation.FaxAddressFilePath, i_printOption);
					}
				}
				
				return result;
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				// Rethrown after logging, so the worker's catch blocks turn the exception into a
				// process code.
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".commandLinePrint", "Return = {0}", result);
			}
		}

		/// <summary>
		/// iWDTデスクトップ印刷のImport及びPrint実行処理。
		/// </summary>
		private CDtPrintBaseProcessor.DtPrintProcessCode commandLineImportAndOutput(CDtStartupInformation i_startupInformation, CDtBaseImportProcessor i_importProcessor, CDtPrintOption i_printOption)
		{
			var result = CDtPrintBaseProcessor.DtPrintProcessCode.None;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".commandLineImportAndOutput", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_startupInformation, i_importProcessor, i_printOption);

				//未印刷確認フラグを見て「インポートしたIWB(インポート対象IWBが1つなら)の可変初期値を印刷しますか?」を実行する	
				i_importProcessor.Initialize(m_desktopDocumentModel, GetPrintingDialogInstance());
				// The variable-value check and the template conflict run only for ImportAndPrint.
				// ImportAndFax skips both.
				if (i_startupInformation.CommandType == DtCommandType.ImportAndPrint)
				{
					if (!checkVariablePrintAndConfirmContinue(i_importProcessor, i_startupInformation.IsSilentPrint))
					{
						// A silent run reports the refusal as SilentPrintCancelByTemplateConflict
						// and not Cancel, so the command-line result can tell the two apart.
						result = i_startupInformation.IsSilentPrint ? DtPrintProcessCode.SilentPrintCancelByTemplateConflict : DtPrintProcessCode.Cancel;
					}
				}
				
				if (result == DtPrintProcessCode.None)
				{
					//新規文書名を作成して、その文書名でインポート先文書を開く。
					if (m_documentNameCreator == null)
					{
						// The creator is null after Dispose, and the worker turns this exception
						// into PrintProcessError.
						throw new InvalidOperationException("m_newDocumentNameCreatorがnull");
					}
					
					string docName = m_documentNameCreator.GetNewDocumentName();
					
					// The target document is created under the new name before the printer is
					// chosen and before the import fills it.
					DocumentOutputFacade.CreateDocument(docName);

					
					//印刷プリンタ自動切り替え
					bool isNeedOverrideOutputPrinter = false;
					if (string.IsNullOrEmpty(i_startupInformation.PrintTemplateName) == false)
					{
						isNeedOverrideOutputPrinter = true;
					}

					DocumentOutputFacade.DecideOutputPrinter(i_startupInformation.PrinterName, isNeedOverrideOutputPrinter);
					m_isFaxDevice = DocumentOutputFacade.IsFax();


					if (i_startupInformation.CommandType == DtCommandType.ImportAndPrint)
					{
						// Only ImportAndPrint runs the conflict check. For ImportAndFax the result
						// stays None and the import goes ahead.
						result = outputConflict(i_startupInformation.PrintTemplateName, i_startupInformation.IsSilentPrint);
					}
				}
				
				if (result == DtPrintProcessCode.None || result == DtPrintProcessCode.Success)
				{
					// While this flag is true, a cancel from the dialog in CommandLineOutput goes
					// to the import processor and not to the output.
					m_isImporting = true;
					CDtImportBySilentSyncResult importResult = i_importProcessor.ImportFromImportInformationFileBySilentSync((string)null, false, i_printOption.DefaultImportImageSize, i_printOption.AuthorName, i_startupInformation.IsSilentPrint);
					m_isImporting = false;

					// 印刷可否の判断結果を取得します。
					if (i_startupInformation.IsSilentPrint)
					{
						// A silent run cannot ask questions, so import warnings become specific
						// silent-cancel codes. A dialog cancel during the import, recorded in
						// m_isSilentCanceled, still replaces them with Cancel.
						result = convertImportResultToSilentPrintProcessCode(importResult, i_printOption.IsOutputAnnotation);
						
						//silent印刷ではConvert中にダイアログ表示の介入が起きることでキャンセルボタンが押されることがあり
						//そのキャンセル状態を判断するためフラグを見るようにする.
						if(m_isSilentCanceled)
						{
							result = DtPrintProcessCode.Cancel;
						}
					}
					else
					{
						// Interactive runs ask the user through checkImportResultInfo, and a false
						// return stops before output.
						if (checkImportResultInfo(importResult.ImportResultInfo, i_printOption.IsOutputAnnotation) == false)
						{
							result = DtPrintProcessCode.Cancel;
						}
					}

					if (result == DtPrintProcessCode.None || result == DtPrintProcessCode.Success)
					{
						// The import's job name is used only when neither the command line nor an
						// earlier step supplied one.
						if(string.IsNullOrEmpty(m_jobName))
						{
							m_jobName = importResult.JobName;
						}
					}
				}

				//印刷になったばあいのみ続行
				if (result == DtPrintProcessCode.None || result == DtPrintProcessCode.Success)
				{
					// ImportAndPrint prints or faxes with the dialog depending on the device.
					// ImportAndFax always faxes from the devmode file.
					if (i_startupInformation.CommandType == DtCommandType.ImportAndPrint)
					{
						// ImportAndPrint follows the printer type chosen above, using the given
						// copies for a printer or a single copy with the fax dialog.
						if (m_isFaxDevice == false)
						{
							result = outputPrint(i_startupInformation.Copies, i_printOption);
						}
						else
						{
							//部数は1固定で送信する。
							result = outputFaxWithFaxDialog(i_startupInformation.DefaultFaxAddressFilePath, i_startupInformation.FaxAddressFilePath, i_printOption);
						}
					}
					else
					{
						// ImportAndFax always sends from the devmode file without the fax dialog,
						// and asks output to reset the layout.
						result = outputFaxWithDevmodeFile(i_startupInformation.DevmodeFilePath, i_printOption);
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".commandLineImportAndOutput", "Return = {0}", result);
			}

			return result;
		}

		/// <summary>
		/// DtOpenResultに対しての対処
		/// (残り)
		/// ・ファイル権限エラー(READ ONLY)
		/// ・ファイル権限エラー(STHDN RONLY)
		/// ・ファイル権限エラー(ACCESS CTRL)
		/// </summary>
		/// <param name="i_openFilePath"></param>
		/// <param name="i_isPrintAnnotation"></param>
		/// <returns></returns>
		private bool outputOpen(string i_openFilePath, bool i_isPrintAnnotation)
		{
			bool result = false;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".outputOpen", "Argument1 = {0} : Argument2 = {1}", i_openFilePath, i_isPrintAnnotation);

				// A non-writable .iwb is copied to the temp folder and the copy is opened, leaving
				// the original as it is. deleteCommandLineOutputInfoFile removes the copy at the
				// end.
				string openFilePath = i_openFilePath;
				if (isNecessaryCopyOutputFile(i_openFilePath))
				{
					// Argument1の書込保留属性のファイルをテンポラリ領域に移動する。
					copyOutputTempFile(i_openFilePath);
					openFilePath = m_outputTempPath;
				}

				// ファイルを開く処理を呼び出す。
				CDtOpenResult openResult = CDtFileOpenProcessor.Open(m_desktopDocumentModel
															  , openFilePath
															  , GetPrintingDialogInstance()
															  , true, false, true, false
															  , ReaderExtensionHandleEventHandler
															  , PDFAHandleEventHandler
															  , IsConvertVersionEventHandler
															  , null
															  , null);

				// A failed open returns false straight away. commandLinePrint then reports Cancel.
				result = openResult.Success;
				if (result == true)
				{
					DtMessageResult msgResult = DtMessageResult.Yes;
					//iWD1.0に無い可否機能追加
					if (openResult.HasOldAnnotation && i_isPrintAnnotation == true)
					{
						// The question runs on the printing dialog's dispatcher, because this
						// method runs on the worker thread. msgResult is read just after the call,
						// which relies on PrintingDispatcherInvoke running the lambda before it
						// returns.
						PrintingDispatcherInvoke(() =>
						{
							msgResult = ShowPrintingMessage("MG_ITE_0149");
						});

						// Only an explicit No stops the output. Any other answer keeps result
						// true.
						if (msgResult == DtMessageResult.No)
						{
							result = false;
						}
					}

					// The document's own job name is used only when none was given on the command
					// line.
					if (result == true &&
						string.IsNullOrEmpty(m_jobName))
					{
						//印刷ジョブ名の取得
						m_jobName = DocumentOutputFacade.GetPrintJobName(false);
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".outputOpen", "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// 印刷を行う。
		/// </summary>
		/// <param name="i_copies">部数</param>
		/// <param name="i_printOption">印刷オプション情報</param>
		/// <returns>印刷処理結果</returns>
		private CDtPrintBaseProcessor.DtPrintProcessCode outputPrint(int i_copies, CDtPrintOption i_printOption)
		{
			var result = CDtPrintBaseProcessor.DtPrintProcessCode.None;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".outputPrint", "Argument1 = {0} : Argument2 = {1}", i_copies, i_printOption);
				// The copy count comes from the command line, and the layout is not reset.
				result = output(i_copies, false, i_printOption);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".outputPrint", "Return = {0}", result);
			}

			return result;
		}

		/// <summary>
		/// ファックス送信ダイアログ付きでファックス送信を行う。
		/// </summary>
		/// <param name="i_defaultFaxAddressFilePath">デフォルトファックス情報ファイルパス</param>
		/// <param name="i_faxAddressFilePath">ファックス情報ファイルパス</param>
		/// <param name="i_printOption">印刷オプション情報</param>
		/// <returns>印刷処理結果</returns>
		private CDtPrintBaseProcessor.DtPrintProcessCode outputFaxWithFaxDialog(string i_defaultFaxAddressFilePath, string i_faxAddressFilePath, CDtPrintOption i_printOption)
		{
			var result = CDtPrintBaseProcessor.DtPrintProcessCode.None;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".outputFaxWithFaxDialog", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_defaultFaxAddressFilePath, i_faxAddressFilePath, i_printOption);
				
				//ファックス送信ダイアログを必ず表示する。
				m_isNecessaryShowFaxSendDialog = true;

				// These base-class fields are stored for the fax send dialog that
				// confirmContinueOutput opens. Fax always goes out as one copy.
				m_defaultFaxAddressPath = i_defaultFaxAddressFilePath;
				m_faxAddressPath = i_faxAddressFilePath;

				result = output(1, false, i_printOption);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".outputFaxWithFaxDialog", "Return = {0}", result);
			}

			return result;
		}

		/// <summary>
		/// 展開インフォメーションのファイルパスで指定されたデータを元にファックス送信を行う。
		/// </summary>
		/// <param name="i_devmodeFilePath">テンポラリ展開インフォメーションファイルパス</param>
		/// <param name="i_printOption">印刷オプション情報</param>
		/// <returns>印刷処理結果</returns>
		private CDtPrintBaseProcessor.DtPrintProcessCode outputFaxWithDevmodeFile(string i_devmodeFilePath, CDtPrintOption i_printOption)
		{
			var result = CDtPrintBaseProcessor.DtPrintProcessCode.None;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".outputFaxWithDevmodeFile", "Argument1 = {0} : Argument2 = {1}", i_devmodeFilePath, i_printOption);
				
				// Stored for confirmContinueOutput, which hands it over in the
				// ShowPrintSettingForCommandLine case. Passing true resets the layout for this fax
				// path only.
				m_devmodeFilePath = i_devmodeFilePath;
				
				result = output(1, true, i_printOption);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".outputFaxWithDevmodeFile", "Return = {0}", result);
			}

			return result;
		}

		/// <summary>
		/// 印刷を行う。
		/// </summary>
		/// <param name="i_copies">部数</param>
		/// <param name="i_resetLayout">印刷未印刷属性リセットフラグ</param>
		/// <param name="i_printOption">印刷オプション情報</param>
		/// <returns>印刷処理結果</returns>
		private CDtPrintBaseProcessor.DtPrintProcessCode output(int i_copies, bool i_resetLayout, CDtPrintOption i_printOption)
		{
			var result = CDtPrintBaseProcessor.DtPrintProcessCode.None;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".output", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_copies, i_resetLayout, i_printOption);
				
				// Failure becomes a CIwException with return code 15. That code is not 38, so the
				// worker reports PrintProcessError. FinalizePrint still runs because the throw
				// happens inside the try.
				var initializePrintResult = DocumentOutputFacade.InitializePrint(i_resetLayout, false, true);
								
				if (initializePrintResult.Result != DtOutputInitializeResult.Success)
				{
					CIwException ex = new CIwException("印刷初期化処理に失敗", "IDO", 15);
					CDtDefines.Logger.LogError("{0}", ex.Message);
					throw ex;
				}

				//プリンタ名の取得
				m_printerName = DocumentOutputFacade.GetPrinterName();

				int resolution = i_printOption.GetImageResolution(DocumentOutputFacade);
				// The whole document is output. Convert.ToInt16 throws OverflowException for a
				// copy count above 32767, and the worker's general catch reports that as
				// PrintProcessError. The cancel event name ends with the model id, so each model
				// gets its own name.
				CDtPrintProcessInfo printInfo = new CDtPrintProcessInfo(new CDtOutputRange(DtOutputRangeMode.DtAll),
					Convert.ToInt16(i_copies),
					i_printOption.IsOutputAnnotation,
					i_printOption.IsPrintOutsidePageAnnotation,
					resolution,
					"IDOPrintDocumentCancelEvent" + DocumentOutputFacade.ModelId,
					DtOutputSettingCheckType.CommandLine,
					outputSettingEventHandler,
					checkContinueEventHandler);

				// While this is true, a cancel from the dialog thread goes to the output cancel
				// methods. The finally block clears it again in case Print throws.
				m_isPrinting = true;
		
				if(IsVisiblePrintingDialog())
				{
					ChangePrintingDialogMode(CDtPrintingDialog.DtDisplayMode.Outputting, m_isFaxDevice);
				}

				
				// Print blocks, and outputSettingEventHandler and checkContinueEventHandler are
				// called back during it, so the silent-cancel flag may be set by the time it
				// returns.
				m_outputResult = DocumentOutputFacade.Print(printInfo);
				
				m_isPrinting = false;

				// A null result leaves None, which callers treat as a result that continues.
				if (m_outputResult != null)
				{
					// A silent cancel raised during Print wins over whatever Print returned, for
					// example a Success becomes PrintProcessError.
					if (m_isSilentCanceled)
					{
						result = DtPrintProcessCode.PrintProcessError;
					}
					else
					{
						// Four codes map to process codes. Any other result throws a CIwException
						// with the result's module id and return code, which the worker reports as
						// InvalidPrinterError when that return code is 38 and as PrintProcessError
						// otherwise.
						switch (m_outputResult.Result)
						{
							case DtOutputResultCode.Success:
								result = DtPrintProcessCode.Success;
								break;
							case DtOutputResultCode.Cancel:
								result = DtPrintProcessCode.Cancel;
								break;
							case DtOutputResultCode.PdfIndexFileNotFound:
								result = DtPrintProcessCode.ContainsInvalidFont;
								break;
							case DtOutputResultCode.AddPieceInfo:
								result = DtPrintProcessCode.OutOfMemoryError;
								break;
							default:
								throw new CIwException("CDtCommandLineOutputProcessor.output", m_outputResult.ModuleId, m_outputResult.ReturnCode);
						}
					}
				}
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				// The fax send dialog is shut down with the error flag unless Print returned
				// Success or Cancel. This includes when no result was obtained.
				if (m_outputResult != null &&
					(m_outputResult.Result == DtOutputResultCode.Success || m_outputResult.Result == DtOutputResultCode.Cancel))
				{
					//正常終了時でも通信エラーが発生する場合もあるので設定する
					shutDownFaxSendSetDialog(false);
				}
				else
				{
					//異常終了時でも通信エラーが発生する場合もあるので設定する
					shutDownFaxSendSetDialog(true);
				}

				if (m_cancelDialog != null)
				{
					// The cancel dialog is closed through its own dispatcher, because this runs on
					// the worker thread.
					m_cancelDialog.Dispatcher.Invoke(new Action(closeCancelDialog));
				}

				m_isPrinting = false;
				
				// Pairs with InitializePrint and runs on every path out of this method, including
				// a failed initialization.
				DocumentOutputFacade.FinalizePrint();


				CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".output", "Return = {0}", result);
			}

			return result;
		}
		/// <summary>
		/// Handles a template conflict for the current document and its return value decides
		/// whether printing goes ahead. It returns Success when ApplyOutputPrintConflict reports no
		/// conflict or the template name is empty. A silent run gets
		/// SilentPrintCancelByTemplateConflict. With a licence, Yes gives ShowBinderEditor, No
		/// gives Success and Cancel gives Cancel. Without one, Yes gives Success and No gives
		/// Cancel. Any other answer keeps Success.
		/// </summary>
		private CDtPrintBaseProcessor.DtPrintProcessCode outputConflict(string i_printTemplateName, bool i_isSilentPrint = false)
		{
			CDtPrintBaseProcessor.DtPrintProcessCode result = CDtPrintBaseProcessor.DtPrintProcessCode.Success;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".outputConflict","Argument1 = {0}", i_printTemplateName);

				
				// ApplyOutputPrintConflict is called even with an empty template name. The name is
				// checked only after the call returns true.
				if( DocumentOutputFacade.ApplyOutputPrintConflict( i_printTemplateName ) )
				{
					if (string.IsNullOrEmpty(i_printTemplateName) == false)
					{
						if( i_isSilentPrint )
						{
							result = DtPrintProcessCode.SilentPrintCancelByTemplateConflict;
						}
						else if (m_isValidLicence)
						{
							DtMessageResult messageResult = DtMessageResult.None;
							PrintingDispatcherInvoke(() =>
							{
								messageResult = ShowPrintingMessage("MG_ITE_0089", string.Empty);
							});
							if (messageResult == DtMessageResult.Yes)
							{
								result = CDtPrintBaseProcessor.DtPrintProcessCode.ShowBinderEditor;
							}
							else if (messageResult == DtMessageResult.No)
							{
								result = CDtPrintBaseProcessor.DtPrintProcessCode.Success;
							}
							else if (messageResult == DtMessageResult.Cancel)
							{
								result = CDtPrintBaseProcessor.DtPrintProcessCode.Cancel;
							}
						}
						else
						{
							DtMessageResult messageResult = DtMessageResult.None;
							PrintingDispatcherInvoke(() =>
							{
								messageResult = ShowPrintingMessage("MG_ITE_0090", string.Empty);
							});
							if (messageResult == DtMessageResult.Yes)
							{
								result = CDtPrintBaseProcessor.DtPrintProcessCode.Success;
							}
							else if (messageResult == DtMessageResult.No)
							{
								result = CDtPrintBaseProcessor.DtPrintProcessCode.Cancel;
							}
						}
					}

				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".outputConflict", "Return = {0}", result);
			}

			return result;
		}

		/// <summary>
		/// インポートするiwbに対して、可変初期値を印刷するか確認を行います。
		/// </summary>
		/// <param name="i_importProcessor">IDIインポートプロセッサ</param>
		/// <returns>trueの場合、印刷を継続する。 falseの場合、印刷を継続しない。</returns>
		private bool checkVariablePrintAndConfirmContinue(CDtBaseImportProcessor i_importProcessor,bool i_isSilentPrint=false)
		{
			// Only an answer of No stops the run, and a silent run counts as No without asking. If
			// no single .iwb name comes back or the file has no variable field, messageResult
			// stays None and the run continues.
			bool continuable = true;
			DtMessageResult messageResult = DtMessageResult.None;
			string iwbFile = i_importProcessor.GetOneIwbFileName();

			if (!string.IsNullOrEmpty(iwbFile))
			{
				if (DocumentOutputFacade.HasVariableDBFeild(iwbFile) == true)
				{
					//サイレントの場合は確認せずに中止
					if( i_isSilentPrint )
					{
						messageResult = DtMessageResult.No;
					}
					else
					{
						PrintingDispatcherInvoke(() =>
						{
							messageResult = ShowPrintingMessage("MG_ITE_0093", string.Empty);
						});
					}
				}
			}

			if (messageResult == DtMessageResult.No)
			{
				continuable = false;
			}

			return continuable;
		}

		/// <summary>
		/// インポート先文書に設定されているインポート結果情報から必要なメッセージ表示を行います。
		/// </summary>
		/// <param name="i_importResultInfo">インポート結果情報</param>
		/// <param name="i_isPrintAnnotation">注釈印刷するか</param>
		/// <returns>印刷を続行するか</returns>
		private bool checkImportResultInfo(DtImportResultInfo i_importResultInfo, bool i_isPrintAnnotation)
		{
			// The checks run in order, and each one runs only while result is still true. Import
			// failure stops without a message, while the version and annotation warnings continue
			// only on Yes.
			bool result = true;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".checkImportResultInfo", "Argument1 = {0} : Argument2 = {1}", i_importResultInfo, i_isPrintAnnotation);

				DtMessageResult messageResult = DtMessageResult.None;

				// 全件取り込み中断判定
				if (result == true &&
				   i_importResultInfo.HasFlag(DtImportResultInfo.Fail))
				{
					result = false;
				}

				// バージョン判定
				if (result == true &&
				   i_importResultInfo.HasFlag(DtImportResultInfo.Version))
				{
					PrintingDispatcherInvoke(() =>
					{
						messageResult = ShowPrintingWarningMessage("MG_ITE_0092", CDtDefines.DtErrorCode.PrintError);
					});

					if (messageResult == DtMessageResult.Yes)
					{
						result = true;
					}
					else
					{
						result = false;
					}
				}

				// 注釈データ異常
				if (result == true &&
				   i_importResultInfo.HasFlag(DtImportResultInfo.AnnotationResultError))
				{
					PrintingDispatcherInvoke(() =>
					{
						messageResult = ShowPrintingWarningMessage("MG_ITE_0091", CDtDefines.DtErrorCode.PrintError);
					});

					if (messageResult == DtMessageResult.Yes)
					{
						result = true;
					}
					else
					{
						result = false;
					}
				}

				// The piece-info conversion question is asked only when annotations are to be
				// printed, and anything but Yes stops the output.
				if (result &&
					i_isPrintAnnotation &&
					DocumentOutputFacade.IsNeedPieceInfoConversion())
				{
					PrintingDispatcherInvoke(() =>
					{
						messageResult = ShowPrintingMessage("MG_ITE_0149");
					});
					result = (messageResult == DtMessageResult.Yes);
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".checkImportResultInfo", "Return = {0}", result);
			}

			return result;
		}

		/// <summary>
		/// Converts import flags into one silent-print code, checked in a fixed order. If both
		/// Version and Fail are set, the result is SilentPrintCancelByUnsupportedVersionIwd. With
		/// no flags set it returns Success, so the import goes on to output. NeedPassword is
		/// checked before Fail.
		/// </summary>
		private DtPrintProcessCode convertImportResultToSilentPrintProcessCode(CDtImportBySilentSyncResult i_importResult, bool i_isPrintAnnotation)
		{
			DtPrintProcessCode outputResult = DtPrintProcessCode.Success;

			if( i_importResult.ImportResultInfo.HasFlag(DtImportResultInfo.Version))
			{
				outputResult = DtPrintProcessCode.SilentPrintCancelByUnsupportedVersionIwd;
			}
			else if (i_importResult.ImportResultInfo.HasFlag(DtImportResultInfo.AnnotationResultError))
			{
				outputResult = DtPrintProcessCode.SilentPrintCancelByUnsupportedAnnData;
			}
			else if (i_isPrintAnnotation && DocumentOutputFacade.IsNeedPieceInfoConversion())
			{
				outputResult = DtPrintProcessCode.SilentPrintCancelByNeedPieceInfoConversion;
			}
			else if (i_importResult.ImportResultInfo.HasFlag(DtImportResultInfo.NeedPassword))
			{
				outputResult = DtPrintProcessCode.SilentPrintCancelByPassword;
			}
			else if (
				i_importResult.ImportResultInfo.HasFlag(DtImportResultInfo.Fail))
			{
				// FirstErrorResult is read only when Fail is set. Any error not listed becomes
				// SilentPrintImportErrorByFailed.
				switch (i_importResult.FirstErrorResult)
				{
					// 一時フォルダに権限がなかった
					case DtImportResult.FailureUnauthorizedAccessError:
						outputResult = DtPrintProcessCode.SilentPrintImportErrorByUnautorizedAccess;
						break;
					// 一時ファイルオープンに失敗した
					case DtImportResult.ERROR_FILE_NOT_FOUND:
						outputResult = DtPrintProcessCode.SilentPrintImportErrorByFileNotFound;
						break;
					// 非対応拡張子
					case DtImportResult.ERROR_INVALID_FORMAT:
						outputResult = DtPrintProcessCode.SilentPrintImportErrorByNotSupported;
						break;
					// preview処理に失敗
					case DtImportResult.ConvertFileError:
						outputResult = DtPrintProcessCode.SilentPrintImportErrorByFailed;
						break;
					// レンダリングプロセスが無い。
					case DtImportResult.FailureApplicationNotInstalled:
						outputResult = DtPrintProcessCode.SilentPrintImportErrorByWriterNotFound;
						break;
					// レンダリングプロセスが処理中
					case DtImportResult.FailureApplicationIsBusy:
						outputResult = DtPrintProcessCode.SilentPrintImportErrorByBusyWriter;
						break;
					// 対処するプリビューファイルのオープンに失敗
					case DtImportResult.FailureAlreadyOpenedDocFile:
						outputResult = DtPrintProcessCode.SilentPrintImportErrorByAlreadyOpened;
						break;
					// ファイル名がMAXパス長をこえている
					case DtImportResult.FailurePathTooLong:
						outputResult = DtPrintProcessCode.SilentPrintImportErrorByOverMaxPath;
						break;
					// 頁数上限エラー
					case DtImportResult.FailureObjectNumberTooLarge:
						outputResult = DtPrintProcessCode.SilentPrintImportErrorByObjectOver;
						break;
					// セキュリティを含んだ情報
					case DtImportResult.WarningSecurity:
						outputResult = DtPrintProcessCode.SilentPrintImportErrorByUnsupportedSecurityPdf;
						break;
					// ページサイズ上限エラー(危険なファイル)
					case DtImportResult.SPdfLimitPageSizeError:
						outputResult = DtPrintProcessCode.SilentPrintImportErrorByOverMaxPageSize;
						break;
					// ドットネットプログラミング環境
					case DtImportResult.ModuleMissing:
						outputResult = DtPrintProcessCode.SilentPrintImportErrorByDotNetProgrammingSupportIsNotInstalled;
						break;
					// ファイルアクセス失敗(中断ボタン押下時の再ログを抑止するのが目的)
					case DtImportResult.WriteError:
						outputResult = DtPrintProcessCode.SilentPrintImportErrorByFileAccessFailed;
						break;
					default:
						outputResult = DtPrintProcessCode.SilentPrintImportErrorByFailed;
						break;
				}
			}

			return outputResult;
		}


		private void closePrintingDialog()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".closePrintingDialog");
				// Adds logging around the base-class ClosePrintingDialog.
				ClosePrintingDialog();
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".closePrintingDialog");
			}
		}

		/// <summary>
		/// iWDTデスクトップ印刷の起動情報ファイルを削除する。
		/// </summary>
		/// <param name="i_startupInfo">起動時情報</param>
		private void deleteCommandLineOutputInfoFile(CDtStartupInformation i_startupInfo)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".deleteCommandLineOutputInfoFile" , "Argument1 = {0}", i_startupInfo);

				// The devmode file and both fax address files from the startup information are
				// deleted, and empty paths are skipped. The temporary copy is deleted even when
				// the startup information is null.
				if (i_startupInfo != null)
				{
					// 各ファイルを削除
					string[] deleteFilePaths = new string[] { i_startupInfo.DevmodeFilePath, 
                        i_startupInfo.DefaultFaxAddressFilePath, i_startupInfo.FaxAddressFilePath};
					foreach (string deleteFilePath in deleteFilePaths)
					{
						if (string.IsNullOrEmpty(deleteFilePath) == false)
						{
							CDtTemporaryFolderCreater.DeleteFile(deleteFilePath);
						}
					}
				}

				// (出力データ属性ファイルがあれば)テンポラリ先にコピーしたファイルを削除
				deleteOutputTempFile();
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".deleteCommandLineOutputInfoFile");
			}
		}

		/// <summary>
		/// 指定ファイルをテンポラリにコピーする必要があるかを判定する
		/// </summary>
		/// <param name="i_targetFilePath">コピー要否判定対象ファイルへのパス</param>
		/// <returns>コピー要否判定結果</returns>
		private static bool isNecessaryCopyOutputFile(string i_targetFilePath)
		{
			bool result = false;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".isNecessaryCopyOutputFile", "Argument1 = {0}", i_targetFilePath);

				// 引数チェック
				if (string.IsNullOrEmpty(i_targetFilePath) || File.Exists(i_targetFilePath) == false)
				{
					throw new ArgumentException("ファイルパスが不正", "i_targetFilePath");
				}

				// Only files with the .iwb extension, compared ignoring case, can need a copy. Any
				// other file returns false.
				if (string.Compare(Path.GetExtension(i_targetFilePath), ".iwb", true, CultureInfo.CurrentCulture) == 0)
				{
					// ファイルを書き込み属性でオープンできるか確認
					try
					{
						// The file is opened for writing and closed at once, without writing. An
						// IOException or UnauthorizedAccessException means the file cannot be
						// opened for writing, and the copy is needed.
						using (File.OpenWrite(i_targetFilePath))
						{
						}
					}
					catch (IOException ex)
					{
						CDtDefines.Logger.LogErrorException(ex);
						result = true;
					}
					catch (UnauthorizedAccessException ex)
					{
						CDtDefines.Logger.LogErrorException(ex);
						result = true;
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".isNecessaryCopyOutputFile", "Return = {0}", result);
			}

			return result;
		}

		/// <summary>
		/// 与えられたファイルをテンポラリにコピーし、読み取り専用属性を解除する。
		/// </summary>
		/// <param name="i_targetFilePath">テンポラリにコピーするファイルへのパス</param>
		private void copyOutputTempFile(string i_targetFilePath)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".copyOutputTempFile", "Argument1 = {0}", i_targetFilePath);

				// Creates the temp subfolder if needed and returns its path.
				string tempFolderPath = CDtUtility.GetLocalTempPathAndCreateFolder( "IntegrateEditor\\" + TEMPORARY_FOLDER_COMMANDLINEOUTPUT );

				m_outputTempPath = Path.Combine(tempFolderPath, Path.GetFileName(i_targetFilePath));
				// The copy keeps the original file name. File.Copy without overwrite throws
				// IOException if a file of that name is already in the folder.
				File.Copy(i_targetFilePath, m_outputTempPath);

				FileAttributes attributes = File.GetAttributes(m_outputTempPath);
				// Only the read-only bit is cleared. The other attributes of the copy are kept.
				if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
				{
					File.SetAttributes(m_outputTempPath, attributes & ~FileAttributes.ReadOnly);
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".copyOutputTempFile");
			}
		}

		/// <summary>
		/// (出力データ属性ファイルがあれば)テンポラリ先にコピーしたファイルを削除
		/// </summary>
		private void deleteOutputTempFile()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".deleteOutputTempFile");

				// The path is cleared after deletion, so later calls do nothing until a new copy
				// is made.
				if (string.IsNullOrEmpty(m_outputTempPath) == false)
				{
					File.Delete(m_outputTempPath);
					m_outputTempPath = null;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".deleteOutputTempFile");
			}
		}

		/// <summary>
		/// Readerエクステンションリンク要求イベントを処理する。
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="documentType"></param>
		/// <returns></returns>
		private DtReaderExtensionHandleResult ReaderExtensionHandleEventHandler(Window owner, DtDocumentType documentType)
		{
			// Reader extension requests are always ignored, so opening never stops to ask.
			return DtReaderExtensionHandleResult.Ignore;
		}

		/// <summary>
		/// pdf/a警告イベントを処理する。
		/// </summary>
		/// <param name="owner"></param>
		/// <returns></returns>
		private DtPDFAHandleResult PDFAHandleEventHandler(Window owner)
		{
			// PDF/A warnings are always ignored while opening.
			return DtPDFAHandleResult.Ignore;
		}

		/// <summary>
		/// 書式変換の要求を行う場合イベントを処理する。
		/// </summary>
		/// <returns></returns>
		private bool IsConvertVersionEventHandler()
		{
			// Always agrees to format conversion, so an older file is converted without a prompt.
			return true;
		}
		#endregion


		#region クラス...CDtCommandLineOutputArgs(コマンドライン印刷用引数情報)

		/// <summary>
		/// BackgroundWorkerに渡す引数を定義したクラス。
		/// </summary>
		private class CDtCommandLineOutputArgs
		{
			private CDtCommandLineOutputArgs()
			{
				this.StartupInformation = null;
				this.ImportProcessor = null;
				this.PrintOption = null;
				this.PrintProcessCode = DtPrintProcessCode.None;
				this.MessageCodeString = CDtCommonMessageBox.FormatErrorCode("IDO", 15);
			}

			/// <summary>
			/// CDtCommandLineOutputArgs クラスのインスタンスを初期化します。
			/// </summary>
			/// <param name="i_starupInformation">起動時情報</param>
			/// <param name="i_importProcessor">インポートプロセッサのオブジェクト</param>
			/// <param name="i_printOption">印刷オプション情報</param>
			public CDtCommandLineOutputArgs(CDtStartupInformation i_starupInformation, CDtBaseImportProcessor i_importProcessor, CDtPrintOption i_printOption)
			{
				this.StartupInformation = i_starupInformation;
				this.ImportProcessor = i_importProcessor;
				this.PrintOption = i_printOption;
				this.PrintProcessCode = DtPrintProcessCode.None;
				// MessageCodeString starts as the formatted "IDO"/15 value, and the completed
				// handler shows it with any message whose error path did not set its own.
				this.MessageCodeString = CDtCommonMessageBox.FormatErrorCode("IDO", 15);
			}

			/// <summary>
			/// 起動時情報
			/// </summary>
			public CDtStartupInformation StartupInformation { get; private set; }

			/// <summary>
			/// インポートプロセッサ
			/// </summary>
			public CDtBaseImportProcessor ImportProcessor { get; private set; }

			/// <summary>
			/// 印刷オプション情報
			/// </summary>
			public CDtPrintOption PrintOption { get; private set; }

			/// <summary>
			/// 処理結果
			/// </summary>
			public DtPrintProcessCode PrintProcessCode { get; set; }

			/// <summary>
			/// エラー情報にて出力するエラーコード情報
			/// </summary>
			public string MessageCodeString { get; set; }
		}

		#endregion
	}

	#endregion
}
