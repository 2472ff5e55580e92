/*
 * Converts an Excel workbook to a single PDF by printing each sheet through the writer. ConvertPDF
 * checks the source, writer name and target. It opens the workbook with the Excel print manager
 * and CIwDefaultPrinter, then hands the open manager to printOut and closes the file afterwards.
 * printOut prints the printable sheets one at a time. After each sheet it waits with
 * WaitWriterFinished and merges that sheet's PDF into a working document kept under a "wk" path,
 * using combinePDF. At the end it saves the merge and renames it to the target. Failures map to
 * Excel-specific ErrorCode values, and partial output files are deleted.
 */
using System;
using System.IO;
using System.Runtime.Remoting;
using Selnevel.iW.Common.Library.Operation;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.Managed;
using OfficeInterop = Selnevel.elroVo.Common.OfficeInterop;

namespace Selnevel.elroVo.Writer.FileConvert
{
	/// <summary>
	/// エクセル用コンバータ
	/// </summary>
	internal class CDtExcelConverter : CDtApplicationConverter
	{
		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		internal CDtExcelConverter( )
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

			//「Excel」オープン状態
			bool isOpen = false;

			// Kept outside the using block so the finally below can dispose it if an exception
			// skips the normal Dispose at the end of the block.
			CIwDefaultPrinter defaultPrinter = null;

			try
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

				// Runs the inherited disposal check before any input is checked.
				verifyAccessBeforeDispose( );

				//	事前処理チェック

				// Sourceファイルがnullもしくはブランク
				if(string.IsNullOrEmpty(SourceFilePath))
				{
					// Each precondition failure is logged and then thrown. The outer
					// catch(Exception) turns it into Failure with ExcelInitialize.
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

				// Targetファイルがnullもしくはブランク
				if(string.IsNullOrEmpty(TargetFilePath))
				{
					InvalidOperationException exception = new InvalidOperationException("TargetFilePathがNullもしくはEmptyです");
					CDtDefines.LOGGER.LogError("{0}" , exception);
					throw exception;
				}

				// Excelマネージャー
				using(OfficeInterop.CDtPrintManagerExcel excelManager = new OfficeInterop.CDtPrintManagerExcel( ))
				{
					//	基底プリンタをデフォルトプリンタに設定
					defaultPrinter = new CIwDefaultPrinter( 1 );

					//	アプリケーションのオープン
					try
					{
						// An open failure is logged as ExcelOpen and not rethrown; isOpen stays
						// false, so printing is skipped and Failure is returned.
						excelManager.Open(SourceFilePath, IsHideApplication);
						isOpen = true;
					}
					catch(Exception exception)
					{
						//--------------------------
						//	Logging
						//--------------------------
						CDtDefines.LOGGER.LogErrorException(exception);
						result = DtFileConvertResult.Failure;
						ErrorCode = DtFileConvertErrorResult.ExcelOpen;
					}

					// Printing runs only when the workbook opened. CloseFile in the finally runs
					// whether printOut returned or threw.
					if(isOpen)
					{
						try
						{
							//--------------------
							//	印刷
							//--------------------
							result = printOut(excelManager);
						}
						catch(Exception exception)
						{
							//--------------------------
							//	Logging
							//--------------------------
							CDtDefines.LOGGER.LogErrorException(exception);
							result = DtFileConvertResult.Failure;
							ErrorCode = DtFileConvertErrorResult.ExcelPrint;
						}
						finally
						{
							//	アプリケーションのクローズ
							excelManager.CloseFile();
							isOpen = false;
						}
					}

					// Normal disposal inside the using block; setting it to null stops the outer
					// finally from disposing it again.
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
				// An unsupported Office version, thrown anywhere in the try, is reported with its
				// own error code instead of ExcelInitialize.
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
				// A FileNotFoundException is reported as missing Office programming support.
				// Because this catch comes before catch(Exception), it also wins for
				// file-not-found errors from other steps.
				ErrorCode = DtFileConvertErrorResult.DotNetProgrammingSupportIsNotInstalled;
			}
			catch(Exception exception)
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogErrorException(exception);
				result = DtFileConvertResult.Failure;
				// Any other exception, including the precondition failures above, is reported as
				// ExcelInitialize.
				ErrorCode = DtFileConvertErrorResult.ExcelInitialize;
			}
			finally
			{
				// Non-null here only when an exception escaped before the normal Dispose in the
				// using block.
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

		#region プリントアウト

		/// <summary>
		/// プリントアウト
		/// </summary>
		/// <param name="i_excelManager">「Excel」プリントマネージャー</param>
		/// <returns>処理結果</returns>
		private DtFileConvertResult printOut(OfficeInterop.CDtPrintManagerExcel i_excelManager)
		{
			// 処理結果
			DtFileConvertResult result = DtFileConvertResult.Success;

			// 自動制御レジストリキー作成フラグ
			bool isCreateRegistKey = false;

			// 変換先PDFパス
			string destinationPath = null;

			// マージ元PDFファイルパス
			string sourcePath = null;

			// マージ先PDFドキュメント
			CIwDALVINIADocument destinationPDF = null;
			// Tracks whether destinationPDF has an open file, so each cleanup path calls Close
			// only once.
			bool isPDFOpen = false;

			try
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name , "Argument1 = {0}" , i_excelManager );

				//	引き数チェック
				if(null == i_excelManager)
				{
					ArgumentNullException exception = new ArgumentNullException("i_excelManager");
					//--------------------------
					//	Logging
					//--------------------------
					CDtDefines.LOGGER.LogError("{0}" , exception );
					throw exception;
				}

				//	事前処理チェック

				// 基底のWriter名がnull（Socket共有ミニドライバの同意がされていない）
				if(null == WriterName)
				{
					InvalidOperationException exception = new InvalidOperationException("プリンタ名がnullです");
					//--------------------------
					//	Logging
					//--------------------------
					CDtDefines.LOGGER.LogError("{0}" , exception );
					throw exception;
				}

				// Targetファイルがnullもしくはブランク
				if(string.IsNullOrEmpty(TargetFilePath))
				{
					InvalidOperationException exception = new InvalidOperationException("TargetFilePathがNullもしくはEmptyです");
					//--------------------------
					//	Logging
					//--------------------------
					CDtDefines.LOGGER.LogError("{0}" , exception );
					throw exception;
				}

				//	変換先PDFパス
				destinationPath = TargetFilePath;
				// Working copy for the merged PDF. For a target "out.pdf" it is "out.pdfwk", in
				// the same folder.
				sourcePath = destinationPath + "wk";

				//	「Microsoft Excel」プリントフラグ
				bool isPrintOut = false;

				// WorkSheet数分「Microsoft Excel」を印刷する。
				// （「Microsoft Excel」の印刷中にレジストリ書き込み可能状態で強制終了されると、
				// 　出力フォルダにTARGETファイル分、PDFファイルが強制的に作成されるケースがあるので、
				// 　印刷はレジストリ書き込み状態を解除して1WorkSheet毎にTARGETファイルで作成しておき、
				// 　最後にマージして１つのPDFファイルにする。）
				isPrintOut = false;
				// The sheet count is read once, before the loop. Sheets that CanPrintSheet rejects
				// are skipped, but the merge step below still runs for them.
				for (int sheetNo = 0, worksheetCount = i_excelManager.WorkSheetCount; sheetNo < worksheetCount; sheetNo++)
				{
					// The writer environment is registered again before each sheet, not once for
					// the whole workbook.
					if (i_excelManager.CanPrintSheet(sheetNo))
					{
						//	接続先を設定
						isCreateRegistKey = RegistWriterEnvironment();
						if (!isCreateRegistKey)
						{
							//--------------------------
							//	Logging
							//--------------------------
							CDtDefines.LOGGER.LogError("PrintOut RegistWriterEnvironment Error");
							//異常終了戻り値
							result = DtFileConvertResult.Failure;
							ErrorCode = DtFileConvertErrorResult.AccessDeniedRegistry;
							break;
						}

						// １ページ印刷
						try
						{
							// Each sheet is printed to the writer separately, so each one produces
							// its own PDF at TargetFilePath.
							i_excelManager.PrintOut(WriterName, sheetNo);
							isPrintOut = true;

							// A result other than Success, such as Cancel or Timeout, ends the
							// sheet loop at the check below.
							result = WaitWriterFinished();
						}
						catch (Exception exception)
						{
							//--------------------------
							//	Logging
							//--------------------------
							CDtDefines.LOGGER.LogErrorException(exception);
							CDtDefines.LOGGER.LogError("printout error SheetNo={0}", sheetNo);
							// 正常終了してないので、空のPDFファイルを削除しておく
							if (File.Exists(TargetFilePath))
							{
								// The file the writer may have left for the failed sheet is
								// removed before rethrowing. The outer catch(Exception) keeps
								// ExcelPrint, because ErrorCode is already set.
								File.Delete(TargetFilePath);
							}
							//異常終了戻り値
							result = DtFileConvertResult.Failure;
							ErrorCode = DtFileConvertErrorResult.ExcelPrint;
							throw ;
						}
					}

					// For a skipped sheet, result still holds the previous sheet's value, or
					// Success when no sheet has been printed yet.
					if (DtFileConvertResult.Success != result)
					{
						break;
					}

					//最初のファイルの場合は、PDFの初期化を行う

					if (File.Exists(destinationPath))
					{
						//	マージ先PDFが存在しない場合
						if (!File.Exists(sourcePath))
						{
							//	ファイル名を変更して、ページを削除出来るようにする。
							//--------------
							//	Change file name
							//--------------
							try
							{
								// The first sheet's PDF is renamed to the "wk" path and opened as
								// the merge target. Later sheets are appended to it. A failed
								// rename is rethrown with ExcelMerge.
								File.Move(destinationPath, sourcePath);
							}
							catch (Exception)
							{
								ErrorCode = DtFileConvertErrorResult.ExcelMerge;
								throw;
							}

							//--------------
							//	Initialize PDF
							//--------------
							destinationPDF = new CIwDALVINIADocument();
							// The document object is created, then opened from the renamed file.
							// It stays open across loop passes until it is saved or cleaned up.
							destinationPDF.CreateDALVINIADocument();
							destinationPDF.Open(sourcePath, IwPageAcquireMode.AcquireModePage);
							isPDFOpen = true;
						}
						else
						{
							//	PDFの結合
							if (!combinePDF(destinationPDF, destinationPath))
							{
								//--------------------------
								//	Logging
								//--------------------------
								CDtDefines.LOGGER.LogError("CombinePDF error");
								// A merge that returns false ends the loop with ExcelMerge. The
								// else branch below then deletes the partial files.
								ErrorCode = DtFileConvertErrorResult.ExcelMerge;
								result = DtFileConvertResult.Failure;
								break;
							}

							//	PDFの削除
							if (File.Exists(destinationPath))
							{
								// The sheet's PDF is deleted after merging, so the next sheet can
								// be written to the same target path.
								File.Delete(destinationPath);
							}
						}
					}
				}

				// No sheet printed and no earlier error means the workbook had nothing printable.
				// If an error code is already set, the else branch handles the failure instead.
				if (!isPrintOut && DtFileConvertErrorResult.None.Equals(ErrorCode))
				{
					// 印刷対象が0件の場合はエラーにする。
					//--------------------------
					//	Logging
					//--------------------------
					CDtDefines.LOGGER.LogError("printable sheet Count = 0");
					result = DtFileConvertResult.Failure;
					ErrorCode = DtFileConvertErrorResult.ExcelNoSheetsPrintable;
				}
				else
				{
					//結果判定
					if (DtFileConvertResult.Success == result)
					{
						//変換先PDF保存
						destinationPDF.Save(sourcePath, IwSaveFlags.SaveFull);
						destinationPDF.Close();
						isPDFOpen = false;
						destinationPDF.DeleteDALVINIADocument();
						destinationPDF.Dispose();
						destinationPDF = null;

						// 変換先を元のファイル名にリネーム
						try
						{
							// A failed rename is rethrown with ExcelMerge. The outer
							// catch(Exception) keeps that code and deletes the files.
							File.Move(sourcePath, destinationPath);
						}
						catch (Exception)
						{
							//--------------------------
							//	Logging
							//--------------------------
							CDtDefines.LOGGER.LogError("Rename Error={0}", isCreateRegistKey);
							ErrorCode = DtFileConvertErrorResult.ExcelMerge;
							throw;
						}
					}
					else
					{
						//PDFの途中・異常を作成しているため削除しておきます。
						CDtDefines.LOGGER.LogError("PrintOut Error/Cancel file delete");
						// The working document must be closed and released before its file can be
						// deleted.
						if (File.Exists(sourcePath))
						{
							//close to delete.
							if (null != destinationPDF)
							{
								if (isPDFOpen)
								{
									destinationPDF.Close();
									isPDFOpen = false;
								}
								destinationPDF.DeleteDALVINIADocument();
								destinationPDF.Dispose();
								destinationPDF = null;
							}

							File.Delete(sourcePath);
						}
						if (File.Exists(destinationPath))
						{
							File.Delete(destinationPath);
						}
					}
				}
			}
			catch (CIwAPIException exception)
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogErrorException(exception);
				//異常終了戻り値
				result = DtFileConvertResult.Failure;
				// A disk-full library error gets its own code. Every other library error is
				// treated as a merge failure.
				if(IwErrorCode.DalviniaErrorNoSpaceLeftOnDisk.Equals(exception.ErrorCode))
				{
					ErrorCode = DtFileConvertErrorResult.DiskFull;
				}
				else
				{
					ErrorCode = DtFileConvertErrorResult.ExcelMerge;
				}
			}
			catch(ArgumentNullException exception)
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogErrorException(exception);
				//異常終了戻り値
				result = DtFileConvertResult.Failure;
				// Null manager and the printer-name and target checks above are reported as print
				// errors.
				ErrorCode = DtFileConvertErrorResult.ExcelPrint;
			}
			catch(InvalidOperationException exception)
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogErrorException(exception);
				//異常終了戻り値
				result = DtFileConvertResult.Failure;
				ErrorCode = DtFileConvertErrorResult.ExcelPrint;
			}
			catch(Exception exception)
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogErrorException(exception);
				//異常終了戻り値
				result = DtFileConvertResult.Failure;
				// Keeps a code that was set before a rethrow, such as ExcelPrint or ExcelMerge.
				// ExcelMerge is the default only when nothing was recorded.
				if (DtFileConvertErrorResult.None.Equals(ErrorCode))
				{
					ErrorCode = DtFileConvertErrorResult.ExcelMerge;
				}
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogError("Error Code={0}", ErrorCode);
				//PDFの途中・異常を作成しているため削除しておきます。
				if (File.Exists(sourcePath))
				{
					//close to delete.
					if (null != destinationPDF)
					{
						if (isPDFOpen)
						{
							destinationPDF.Close();
							isPDFOpen = false;
						}
						destinationPDF.DeleteDALVINIADocument();
						destinationPDF.Dispose();
						destinationPDF = null;
					}

					File.Delete(sourcePath);
				}
				if (File.Exists(destinationPath))
				{
					File.Delete(destinationPath);
				}
			}
			finally
			{
				// Cleanup that runs on every exit: release the working document, delete the "wk"
				// file, and delete the target unless the result is Success.
				if(null != destinationPDF)
				{
					if(isPDFOpen)
					{
						destinationPDF.Close();
						isPDFOpen = false;
					}
					destinationPDF.DeleteDALVINIADocument();
					destinationPDF.Dispose();
					destinationPDF = null;
				}

				//--------------------------
				//	Delete temporary PDF file
				//--------------------------
				if(!String.IsNullOrEmpty(sourcePath) && File.Exists(sourcePath)) File.Delete(sourcePath);

				//結果判定
				if (!DtFileConvertResult.Success.Equals(result))
				{
					// TARGETファイル失敗でファイルを削除する
					if (!String.IsNullOrEmpty(destinationPath) && File.Exists(destinationPath))
					{
						// On Cancel, Timeout or Failure, no partial target PDF is left behind.
						File.Delete(destinationPath);
					}
				}

				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name , "Return = {0}" , result );
			}

			return result;
		}

		#endregion

		#region PDFの結合

		/// <summary>
		/// PDFの結合
		/// </summary>
		/// <param name="i_destinationDoc">「CIwDALVINIADocument」at the super form.</param>
		/// <param name="i_sourcePath">「CIwDALVINIADocument」it was going to be at the other party becomes unnecessary</param>
		/// <returns>処理結果</returns>
		private bool combinePDF(CIwDALVINIADocument i_destinationDoc, string i_sourcePath)
		{
			// 処理結果
			bool result = false;

			// The sheet PDF is opened as its own document, which the finally releases whether or
			// not the insert succeeds.
			CIwDALVINIADocument sourceDoc = null;
			bool isSourceDocOpen = false;

			try
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name , "Argument1 = {0} : Argument2 = {1}" , i_destinationDoc , i_sourcePath );

				// 引き数チェック
				if(null == i_destinationDoc)
				{
					ArgumentNullException exception = new ArgumentNullException("i_destinationDoc");
					//--------------------------
					//	Logging
					//--------------------------
					CDtDefines.LOGGER.LogError("{0}" , exception );
					throw exception;
				}

				sourceDoc = new CIwDALVINIADocument();
				sourceDoc.CreateDALVINIADocument();
				// i_sourcePath here is the sheet's newly printed PDF, not the "wk" working file.
				sourceDoc.Open(i_sourcePath, IwPageAcquireMode.AcquireModePage);
				isSourceDocOpen = true;

				// A sheet PDF with no pages is skipped but still counts as a successful merge.
				int numPages = sourceDoc.GetNumPages();
				if (numPages > 0)
				{
					// The position passed to InsertPages is one less than the destination's page
					// count. For 3 existing pages it passes 2, the zero-based index of the last
					// page.
					int currentNum = i_destinationDoc.GetNumPages();

					//	挿入
					i_destinationDoc.InsertPages(currentNum - 1, sourceDoc, 0, numPages, false, IwInsertPagesMode.InsertAsIs, null);
				}

				result = true;
			}
			catch(CIwAPIException exception)
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogErrorException(exception);
				// Disk-full is rethrown so printOut can report DiskFull. Other library errors only
				// make combinePDF return false.
				if(IwErrorCode.DalviniaErrorNoSpaceLeftOnDisk.Equals(exception.ErrorCode))
				{
					throw;
				}

				CDtDefines.LOGGER.LogError("CombinePDF Error");
				result = false;
			}
			catch(Exception exception)
			{
				// Only these exception types count as a merge failure here; any other exception is
				// rethrown to printOut.
				if((exception is CIwInitializationException) || (exception is CIwMarshalException) || (exception is CIwTerminationException) || (exception is ArgumentException))
				{
					//--------------------------
					//	Logging
					//--------------------------
					CDtDefines.LOGGER.LogErrorException(exception);
					CDtDefines.LOGGER.LogError("CombinePDF Error");
					result = false;
				}
				else
				{
					throw;
				}
			}
			finally
			{
				// The source document is closed, if it was opened, and released on every path so
				// its file can later be deleted.
				if(null != sourceDoc)
				{
					if(isSourceDocOpen)
					{
						sourceDoc.Close();
						isSourceDocOpen = false;
					}
					sourceDoc.DeleteDALVINIADocument();
					sourceDoc.Dispose();
					sourceDoc = null;
				}
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name , "Return = {0}" , result );
			}

			return result;
		}
		#endregion
		#endregion
	}
}
