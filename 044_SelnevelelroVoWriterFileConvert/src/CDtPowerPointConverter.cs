/*
 * Converts a PowerPoint file to PDF by printing the whole presentation to the writer in one job.
 * ConvertPDF checks the source path and writer name, opens the file with the PowerPoint print
 * manager, and registers the writer environment. It then prints to WriterName and waits with
 * WaitWriterFinished. The file is closed whether printing succeeds or fails. Open, registry, print
 * and setup failures each set a PowerPoint-specific ErrorCode, and the result is returned to the
 * caller.
 */
using System;
using System.IO;
using System.Runtime.Remoting;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Operation;
using OfficeInterop = Selnevel.elroVo.Common.OfficeInterop;

namespace Selnevel.elroVo.Writer.FileConvert
{
	/// <summary>
	/// パワーポイント用コンバータ
	/// </summary>
	internal class CDtPowerPointConverter : CDtApplicationConverter
	{
		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		internal CDtPowerPointConverter()
		{
			try
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
			finally
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		#endregion

		#region 内部メソッド

		#region CDtApplicationConverter メソッド

		/// <summary>
		/// PDFの作成
		/// </summary>
		/// <returns>処理結果</returns>
		internal override DtFileConvertResult ConvertPDF()
		{
			// 処理結果
			DtFileConvertResult result = DtFileConvertResult.Failure;

			//「PowerPoint」オープン状態
			bool isOpen = false;

			// Kept outside the using block so the finally below can dispose it if an exception
			// skips the normal Dispose.
			CIwDefaultPrinter defaultPrinter = null;

			try
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

				// Runs the inherited disposal check before any input is checked. Unlike the Excel
				// converter, TargetFilePath is not checked here.
				verifyAccessBeforeDispose();

				//	事前処理チェック

				// Sourceファイルがnullもしくはブランク
				if(string.IsNullOrEmpty(SourceFilePath))
				{
					// Precondition failures are thrown and end up in the outer catch(Exception)
					// with PowerPointInitialize.
					InvalidOperationException exception = new InvalidOperationException("SourceFilePathがNullもしくはEmptyです");
					CDtDefines.LOGGER.LogError("{0}" , exception);
					throw exception;
				}

				// 基底のWriter名がnull（Socket共有ミニドライバの同意がされていない）
				if(null == WriterName)
				{
					InvalidOperationException exception = new InvalidOperationException("プリンタ名がnullです");
					CDtDefines.LOGGER.LogError("{0}" , exception);
					throw exception;
				}

				// パワーポイントマネージャー
				using(OfficeInterop.CDtPrintManagerPPT powerPointManager = new OfficeInterop.CDtPrintManagerPPT( ))
				{
					//	基底プリンタをデフォルトプリンタに設定
					defaultPrinter = new CIwDefaultPrinter(1);

					//	アプリケーションのオープン
					try
					{
						// An open failure is logged as PowerPointOpen and not rethrown; isOpen
						// stays false and nothing is printed.
						powerPointManager.Open(SourceFilePath, IsHideApplication);
						isOpen = true;
					}
					catch(Exception exception)
					{
						//--------------------------
						//	Logging
						//--------------------------
						CDtDefines.LOGGER.LogErrorException(exception);
						result = DtFileConvertResult.Failure;
						ErrorCode = DtFileConvertErrorResult.PowerPointOpen;
					}

					// The writer environment is registered only after the file opened. If
					// registration fails, the open file is not closed by CloseFile on that path.
					if(isOpen)
					{
						//	接続先を設定
						bool isCreateRegistKey = RegistWriterEnvironment();
						// Registration failure gives Failure with AccessDeniedRegistry, and no
						// print job is sent.
						if(!isCreateRegistKey)
						{
							//--------------------------
							//	Logging
							//--------------------------
							CDtDefines.LOGGER.LogError("PrintOut RegistWriterEnvironment Error");
							result = DtFileConvertResult.Failure;
							ErrorCode = DtFileConvertErrorResult.AccessDeniedRegistry;
						}
						else
						{
							try
							{
								//--------------------
								//	印刷
								//--------------------
								powerPointManager.PrintOut(WriterName);

								// The writer's final state is the method's result: Success,
								// Cancel, Timeout, or the controller's recorded result.
								result = WaitWriterFinished();
							}
							catch(Exception exception)
							{
								//--------------------------
								//	Logging
								//--------------------------
								CDtDefines.LOGGER.LogErrorException(exception);
								result = DtFileConvertResult.Failure;
								ErrorCode = DtFileConvertErrorResult.PowerPointPrint;
							}
							finally
							{
								//	アプリケーションのクローズ
								powerPointManager.CloseFile();
								isOpen = false;
							}
						}
					}

					// Normal disposal inside the using block; null stops the outer finally from
					// disposing it again.
					defaultPrinter.Dispose();
					defaultPrinter = null;
				}
			}
			catch(OfficeInterop.CDtNotSupportOfficeVersionException exception)
			{
				// Microsoft Officeインストール処理
				result = DtFileConvertResult.Failure;
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogErrorException(exception);
				// An unsupported Office version gets its own error code.
				ErrorCode = DtFileConvertErrorResult.NotSupportOfficeVersion;
			}
			catch(FileNotFoundException exception)
			{
				// Microsoft Office Primary Interop Assemblies再配布可能パッケージ未インストール
				result = DtFileConvertResult.Failure;
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogErrorException(exception);
				// A FileNotFoundException from any step is reported as missing Office programming
				// support.
				ErrorCode = DtFileConvertErrorResult.DotNetProgrammingSupportIsNotInstalled;
			}
			catch(Exception exception)
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogErrorException(exception);
				// Only ErrorCode is set here; result keeps the value it had when the exception was
				// thrown.
				ErrorCode = DtFileConvertErrorResult.PowerPointInitialize;
			}
			finally
			{
				// Non-null only when an exception escaped before the normal Dispose.
				if(null != defaultPrinter)
				{
					defaultPrinter.Dispose();
					defaultPrinter = null;
				}

				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name , "Return = {0} : Result1 = {1}" , result , ErrorCode );
			}

			return result;
		}

		#endregion

		#endregion
	}
}
