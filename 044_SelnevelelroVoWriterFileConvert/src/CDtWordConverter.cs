/*
 * Converts a Word document to PDF by printing it to the writer in one job. ConvertPDF checks the
 * source path and writer name, then sets WriterName as the default printer through
 * CIwDefaultPrinter before opening the document with the Word print manager. After the writer
 * environment is registered, the document is printed with an empty printer name, so the print goes
 * to the default printer just set, and WaitWriterFinished waits for the result. Open, registry,
 * print and setup failures each set a Word-specific ErrorCode.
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
	/// ワードコンバータ
	/// </summary>
	internal class CDtWordConverter : CDtApplicationConverter
	{
		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		internal CDtWordConverter( )
		{
			try
			{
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

			//「Word」オープン状態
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

				// Runs the inherited disposal check first. TargetFilePath is not checked in this
				// converter.
				verifyAccessBeforeDispose( );

				//	事前処理チェック

				// Sourceファイルがnullもしくはブランク
				if(string.IsNullOrEmpty(SourceFilePath))
				{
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

				// Wordマネージャー
				using(OfficeInterop.CDtPrintManagerWord wordManager = new OfficeInterop.CDtPrintManagerWord())
				{
					//	基底プリンタをデフォルトプリンタに設定
					defaultPrinter = new CIwDefaultPrinter(1);

					//	基底プリンタをデフォルトプリンタに設定
					defaultPrinter.SetDefaultPrinter(WriterName);

					//	アプリケーションのオープン
					try
					{
						// Opening happens after the default printer is switched to WriterName. An
						// open failure is logged as WordOpen and printing is skipped.
						wordManager.Open(SourceFilePath, IsHideApplication);
						isOpen = true;
					}
					catch(Exception exception)
					{
						//--------------------------
						//	Logging
						//--------------------------
						CDtDefines.LOGGER.LogErrorException(exception);
						result = DtFileConvertResult.Failure;
						ErrorCode = DtFileConvertErrorResult.WordOpen;
					}

					if(isOpen)
					{
						//	接続先を設定
						bool isCreateRegistKey = RegistWriterEnvironment();
						// Registration failure gives Failure with AccessDeniedRegistry. No print
						// is sent, and the open document is not closed by CloseFile on this path.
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
								wordManager.PrintOut("");
								
								// The print call just before this passes an empty printer name, so
								// it relies on the default printer set to WriterName above. This
								// call then waits for that job's outcome.
								result = WaitWriterFinished();
							}
							catch(Exception exception)
							{
								//--------------------------
								//	Logging
								//--------------------------
								CDtDefines.LOGGER.LogErrorException(exception);
								result = DtFileConvertResult.Failure;
								ErrorCode = DtFileConvertErrorResult.WordPrint;
							}
							finally
							{
								//	アプリケーションのクローズ
								wordManager.CloseFile();
								// CloseFile runs whether the print succeeded or threw.
								isOpen = false;
							}
						}
					}

					// Disposed inside the using block; null stops the outer finally from disposing
					// it a second time.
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
				result = DtFileConvertResult.Failure;
				// Any other exception, including the precondition failures above, gives Failure
				// with WordInitialize.
				ErrorCode = DtFileConvertErrorResult.WordInitialize;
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
