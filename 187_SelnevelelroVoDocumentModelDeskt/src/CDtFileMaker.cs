/*
 * Provides static entry points that build binders, export PDF, Word, Excel, TIFF and JPEG output,
 * and convert piece information in a file into PDF annotations. Most methods are thin wrappers.
 * Each logs its arguments and starts a performance timer, forwards to CDtBinderAccessorFileMaker,
 * then stops the timer and logs the return value in a finally block. Because of that finally
 * block, the pair of log entries is written even when the call throws.
 * ConvertPieceInfoToPDFAnnotation is the one method with logic of its own: it opens the file in a
 * CDtDesktopDocumentModel, loops through password prompts until edit rights are granted, runs the
 * conversion and saves only on success.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    using CDtDefines = Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.CDtDefines;

	/// <summary>
	/// DtBinderAccessorのImportExport機能三部作(CanConvert,MakeBinder,MakePdf)を隠蔽してしまうクラス
	/// VisualImporterにImportExport機能三部作のみを提供して、それ以外は提供しない
	/// </summary>
	public static class CDtFileMaker
	{
		#region ---LogConstant

		private const string LOG_CLASS_NAME = "CDtFileMaker";

		#endregion

		/// <summary>
		/// targetFileの変換の可否をチェックする
		/// </summary>
		/// <param name="i_filePath">変換対象ファイルのパス</param>
		/// <returns>変換可能な場合はtrue</returns>
		public static bool CanConvertFile(string i_filePath)
		{
			// Passes straight through to CDtBinderAccessor, without the start and end logging that
			// the other entry points write.
			return CDtBinderAccessor.CanConvertFile(i_filePath);
		}

		/// <summary>
		/// Binderを作成する
		/// </summary>
		/// <param name="i_outputBinderFilePath">作成するバインダーファイルパス</param>
		/// <param name="i_importFileList">作成するバインダーファイルの元データになるファイルの一覧</param>
		/// <param name="i_reduceLargePaperSize">縮小する場合大きいサイズを優先するため使用するサイズ</param>
		/// <param name="i_timeoutEventHandler">タイムアウト時のイベントハンドラ</param>
		/// <param name="i_authorName">作者名</param>
		/// <param name="o_errorImportFileList">インポートに失敗したファイルのリスト</param>
		/// <returns>成功時はYES</returns>
		/// <exception cref="CDtTimeoutException">バインダーインポートのタイムアウト</exception>
		/// <exception cref="CDtCancelException">バインダーインポートのキャンセル</exception>
		/// <exception cref="CDtBinderLibraryException">バインダーライブラリエラー</exception>
		public static bool MakeBinder(string i_outputBinderFilePath, CDtReadOnlyImportFileList i_importFileList, Size i_reduceLargePaperSize, EventHandler<CDtTimeoutEventArgs> i_timeoutEventHandler, string i_authorName, Collection<CDtImportFile> o_errorImportFileList)
		{
			// Starts as true, so if the accessor throws, the end log in the finally block records
			// true even though no value is returned.
			var result = true;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileMaker.MakeBinder", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}", i_outputBinderFilePath, i_importFileList, i_reduceLargePaperSize, i_timeoutEventHandler, i_authorName, o_errorImportFileList);
				CDtDefines.LOGGER.LogPerformanceStart("CDtFileMaker.MakeBinder");
				// o_errorImportFileList is handed on as given; this wrapper neither clears nor
				// reads it.
				result = CDtBinderAccessorFileMaker.MakeBinder(i_outputBinderFilePath, i_importFileList, i_reduceLargePaperSize, i_timeoutEventHandler, i_authorName, o_errorImportFileList);
			}
			finally
			{
				CDtDefines.LOGGER.LogPerformanceEnd("CDtFileMaker.MakeBinder");
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileMaker.MakeBinder", "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// MakePdfを行う
		/// </summary>
		/// <param name="i_makePdfSettings">Pdf作成に必要な情報</param>
		/// <returns>DtMakePdfResult</returns>
		/// <exception cref="CDtCancelException">キャンセル</exception>
		/// <exception cref="CDtInvalidOperationException">バインダーライブラリ等が呼び出しで入るまえに実行されている</exception>
		/// <exception cref="CDtAppendBindersDifferenceEncryptionException">結合を行う両方のBinderで暗号化の有無が一致していない</exception>
		/// <exception cref="CDtArgumentException">引数が不正</exception>
		/// <exception cref="CDtIOException">IOエラー</exception>
		public static CDtMakePdfResult MakePdf(CDtMakePdfSettings i_makePdfSettings)
		{
			// This empty result is only what the end log shows if the accessor throws; on success
			// it is replaced by the accessor's own result object.
			var result = new CDtMakePdfResult();
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileMaker.MakePdf", "Argument1 = {0}", i_makePdfSettings);
				CDtDefines.LOGGER.LogPerformanceStart("CDtFileMaker.MakePdf");
				result = CDtBinderAccessorFileMaker.MakePdf(i_makePdfSettings);
			}
			finally
			{
				CDtDefines.LOGGER.LogPerformanceEnd("CDtFileMaker.MakePdf");
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileMaker.MakePdf", "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// MakeWordを行う
		/// </summary>
		/// <param name="i_makeWordSettings">MakeWordに必要なパラメータ</param>
		/// <returns>DtMakeWordResult</returns>
		/// <exception cref="CDtCancelException">キャンセル</exception>
		/// <exception cref="CDtInvalidOperationException">バインダーライブラリ等が呼び出しで入るまえに実行されている</exception>
		/// <exception cref="CDtArgumentException">引数が不正</exception>
		/// <exception cref="CDtIOException">IOエラー</exception>
		public static CDtMakeWordResult MakeWord(CDtMakeWordSettings i_makeWordSettings)
		{
			// As in MakePdf, this placeholder is replaced by the accessor's result and only
			// survives into the end log when the call throws.
			var result = new CDtMakeWordResult();
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileMaker.MakeWord", "Argument1 = {0}", i_makeWordSettings);
				CDtDefines.LOGGER.LogPerformanceStart("CDtFileMaker.MakeWord");
				result = CDtBinderAccessorFileMaker.MakeWord(i_makeWordSettings);
			}
			finally
			{
				CDtDefines.LOGGER.LogPerformanceEnd("CDtFileMaker.MakeWord");
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileMaker.MakeWord", "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// MakeExcelを行う
		/// </summary>
		/// <param name="i_makeExcelSettings">MakeExcelに必要なパラメータ</param>
		/// <returns>実行結果</returns>
		/// <exception cref="CDtCancelException">実行をキャンセルしました。</exception>
		/// <exception cref="CDtArgumentException">引数が不正</exception>
		/// <exception cref="CDtIOException">IOエラー</exception>
		/// <exception cref="CDtInvalidOperationException">バインダーライブラリ等が呼び出しで入るまえに実行されている</exception>
		public static CDtMakeExcelResult MakeExcel(CDtMakeExcelSettings i_makeExcelSettings)
		{
			// The log name is the class prefix plus whatever CIwLogger.GetMethodName returns for
			// this method, and this one string is passed to every log call below so the start and
			// end entries share a name.
			string methodeName = "CDtFileMaker." + CIwLogger.GetMethodName("MakeExcel");
			var result = new CDtMakeExcelResult();
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(methodeName, "Argument1 = {0}", i_makeExcelSettings);
				CDtDefines.LOGGER.LogPerformanceStart(methodeName);
				result = CDtBinderAccessorFileMaker.MakeExcel(i_makeExcelSettings);
			}
			finally
			{
				CDtDefines.LOGGER.LogPerformanceEnd(methodeName);
				CDtDefines.LOGGER.LogFunctionEnd(methodeName, "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// ConvertMultiPageTiffToPdfを行う
		/// </summary>
		/// <param name="i_tiffPath">Tiffのパス</param>
		/// <param name="i_excludePageList">省略するページ一覧</param>
		/// <param name="i_pdfPath">pdf保存先パス</param>
		/// <exception cref="CDtCancelException">実行をキャンセルしました。</exception>
		/// <exception cref="CDtArgumentException">引数が不正</exception>
		/// <exception cref="CDtIOException">IOエラー</exception>
		/// <exception cref="CDtInvalidOperationException">バインダーライブラリ等が呼び出しで入るまえに実行されている</exception>
		public static void ConvertMultiPageTiffToPdf(string i_pdfPath, string i_tiffPath, IList<int> i_excludePageList)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileMaker.ConvertMultiPageTiffToPdf", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pdfPath, i_tiffPath, i_excludePageList);
				CDtDefines.LOGGER.LogPerformanceStart("CDtFileMaker.ConvertMultiPageTiffToPdf");

				// Arguments go in this method's own order: output PDF path first, then source TIFF
				// path, then the pages to skip.
				CDtBinderAccessorFileMaker.ConvertMultiPageTiffToPdf(i_pdfPath, i_tiffPath, i_excludePageList);
			}
			finally
			{
				CDtDefines.LOGGER.LogPerformanceEnd("CDtFileMaker.ConvertMultiPageTiffToPdf");
				// There is no return value, so the end log gets null instead of a format string.
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileMaker.ConvertMultiPageTiffToPdf", null);
			}
		}

		/// <summary>
		/// MakeTiffを行う
		/// </summary>
		/// <param name="i_makeTiffSettings">Tiff作成に必要な設定情報</param>
		/// <returns>DtMakeTiffResult</returns>
		/// <exception cref="CDtInvalidOperationException">キャンセル</exception>
		/// <exception cref="CDtIOException">IOエラー</exception>
		/// <exception cref="CDtImageLibraryException">ImageLib起因のExceptionをWrapして送出</exception>
		/// <exception cref="CDtArgumentException">引数が不正</exception>
		public static CDtMakeTiffResult MakeTiff(CDtMakeTiffSettings i_makeTiffSettings)
		{
			string methodeName = "CDtFileMaker." + CIwLogger.GetMethodName("MakeTiff");
			// Starts as null rather than as an empty result object, so a throwing MakeTiff is
			// logged with a null return.
			CDtMakeTiffResult result = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(methodeName, "Argument1 = {0}", i_makeTiffSettings);
				CDtDefines.LOGGER.LogPerformanceStart(methodeName);
				result = CDtBinderAccessorFileMaker.MakeTiff(i_makeTiffSettings);
			}
			finally
			{
				CDtDefines.LOGGER.LogPerformanceEnd(methodeName);
				CDtDefines.LOGGER.LogFunctionEnd(methodeName, "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// MakeTiffでサポートしている画像のの形式を取得する
		/// </summary>
		/// <returns>MakeTiffでサポートしている画像形式</returns>
		/// <exception cref="CDtImageLibraryException">ImageLib起因のExceptionをWrapして送出</exception>
		public static IList<DtImageColorMode> EnumSupportTiffColorModes()
		{
			IList<DtImageColorMode> result = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileMaker.EnumSupportTiffColorModes", null);
				CDtDefines.LOGGER.LogPerformanceStart("CDtFileMaker.EnumSupportTiffColorModes");
				result = CDtBinderAccessorFileMaker.EnumSupportTiffColorModes();
			}
			finally
			{
				CDtDefines.LOGGER.LogPerformanceEnd("CDtFileMaker.EnumSupportTiffColorModes");
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileMaker.EnumSupportTiffColorModes", "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// 引数で指定した画像形式でMakeTiffがサポートしている圧縮方式を取得する
		/// </summary>
		/// <param name="i_colorMode">取得したい圧縮方式</param>
		/// <returns>引数で指定した画像形式でMakeTiffがサポートしている圧縮方法の一覧。引数で指定した画像形式がサポートされていない場合はnullが返る</returns>
		/// <exception cref="CDtImageLibraryException">ImageLib起因のExceptionをWrapして送出</exception>
		public static IList<DtTiffCopmpressionFormat> EnumSupportTiffCopmpressionFormats(DtImageColorMode i_colorMode)
		{
			// Stays null in the end log if the lookup throws.
			IList<DtTiffCopmpressionFormat> result = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFileMaker.EnumSupportTiffCopmpressionFormats", "Argument1 = {0}", i_colorMode);
				CDtDefines.LOGGER.LogPerformanceStart("CDtFileMaker.EnumSupportTiffCopmpressionFormats");
				result = CDtBinderAccessorFileMaker.EnumSupportTiffCopmpressionFormats(i_colorMode);
			}
			finally
			{
				CDtDefines.LOGGER.LogPerformanceEnd("CDtFileMaker.EnumSupportTiffCopmpressionFormats");
				CDtDefines.LOGGER.LogFunctionEnd("CDtFileMaker.EnumSupportTiffCopmpressionFormats", "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// MakeJpegを行う
		/// </summary>
		/// <param name="i_makeJpegSettings">Jpeg作成に必要な設定情報</param>
		/// <returns>DtMakeJpegResult</returns>
		/// <exception cref="CDtInvalidOperationException">キャンセル</exception>
		/// <exception cref="CDtIOException">IOエラー</exception>
		/// <exception cref="CDtImageLibraryException">ImageLib起因のExceptionをWrapして送出</exception>
		/// <exception cref="CDtArgumentException">引数が不正</exception>
		public static CDtMakeJpegResult MakeJpeg(CDtMakeJpegSettings i_makeJpegSettings)
		{
			string methodeName = "CDtFileMaker." + CIwLogger.GetMethodName("MakeJpeg");
			// Like MakeTiff, the result starts as null and keeps that value in the end log when
			// the accessor throws.
			CDtMakeJpegResult result = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(methodeName, "Argument1 = {0}", i_makeJpegSettings);
				CDtDefines.LOGGER.LogPerformanceStart(methodeName);
				result = CDtBinderAccessorFileMaker.MakeJpeg(i_makeJpegSettings);
			}
			finally
			{
				CDtDefines.LOGGER.LogPerformanceEnd(methodeName);
				CDtDefines.LOGGER.LogFunctionEnd(methodeName, "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// ピース情報をPDF注釈へ変換する
		/// </summary>
		/// <param name="i_convertFilePath">変換ファイルパス</param>
		/// <param name="i_authorName">著者名</param>
		/// <param name="i_isConvertContinue">変換を続けるかどうか</param>
		/// <param name="i_isUseNeedPasswordExceptionHandler">NeedPasswordExceptionHandlerを使用するかどうか</param>
		/// <param name="i_needPasswordExceptionHandler">NeedPasswordExceptionHandler</param>
		/// <returns>変換結果</returns>
		/// <exception cref="CDtCancelException">キャンセル</exception>
		/// <exception cref="CDtArgumentException">引数が不正</exception>
		/// <exception cref="CDtIOException">IOエラー</exception>
		/// <exception cref="CDtInvalidOperationException">バインダーライブラリ等が呼び出しで入るまえに実行されている</exception>
		/// <exception cref="CDtPdfAuthenticationException">認証処理失敗</exception>
		/// <exception cref="CDtUnSuppordImageExpetion">サポート対象外の画像を検出しました。</exception>
		public static DtConvertPieceInfoResult ConvertPieceInfoToPDFAnnotation(string i_convertFilePath, string i_authorName, bool i_isConvertContinue, bool i_isUseNeedPasswordExceptionHandler, NeedPasswordExceptionHandler i_needPasswordExceptionHandler)
		{
			// Cancel is the value logged when anything below throws, including a declined password
			// prompt or the null-handler check.
			var result = DtConvertPieceInfoResult.Cancel;
			string methodName = "CDtFileMaker.ConvertPieceInfoToPDFAnnotation";
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_convertFilePath, i_authorName, i_isConvertContinue, i_isUseNeedPasswordExceptionHandler, i_needPasswordExceptionHandler);
				CDtDefines.LOGGER.LogPerformanceStart(methodName);

				// The handler is required even when i_isUseNeedPasswordExceptionHandler is false,
				// because this check runs before that flag is looked at.
				if (i_needPasswordExceptionHandler == null)
				{
					throw new ArgumentNullException("i_needPasswordExceptionHandler", "NeedPasswordExceptionHandlerがnullです");
				}

				// The using block disposes the document model on every exit path, including the
				// rethrows inside the password loop and the return after saving.
				using (var dtDDM = new CDtDesktopDocumentModel())
				{
					var openPdfFile = false;
					var reOpenPdfFile = false;
					string password = null;
					// Each pass either opens the file or, once it is already open, tries to raise
					// its authority with the latest password. The loop ends when edit rights are
					// granted or an exception escapes. Example: Open succeeds with a null password
					// but grants no Edit flag, so a need-password exception is raised and caught
					// below. reOpenPdfFile is already true, so the next pass calls
					// PromoteAuthorityState with the entered password instead of opening again.
					while (!openPdfFile)
					{
						try
						{
							if (!reOpenPdfFile)
							{
								// On the first pass the password is null. If Open itself throws,
								// reOpenPdfFile stays false and the next pass opens again with the
								// entered password.
								dtDDM.Open(i_convertFilePath, password);
								reOpenPdfFile = true;

								// Opening alone is not enough because the file is saved after
								// conversion. Without the Edit flag, a password is requested so
								// the rights can be raised.
								if (dtDDM.OpenState.AuthorityState.HasFlag(DtAuthorityState.Edit))
								{
									openPdfFile = true;
								}
								else
								{
									// Thrown here to reach the catch below, which prompts for a
									// password and lets the loop run again.
									throw new CDtNeedPasswordException("DDM", 4);
								}
							}
							else
							{
								dtDDM.PromoteAuthorityState(password);
								openPdfFile = true;
							}
						}
						catch (CDtNeedPasswordException)
						{
							// パスワード聞いて再トライ
							var inquireResult = passwordInquireHandler(i_isUseNeedPasswordExceptionHandler, i_needPasswordExceptionHandler);
							if (inquireResult != null)
							{
								// A declined prompt, a failed prompt or a disabled handler
								// rethrows the original exception, which ends the conversion.
								if (!inquireResult.InquireResult)
								{
									// パスワード入力が不要で NeedPasswordExceptionが発生した場合は
									// 変換を中断する
									throw;
								}
								else
								{
									// The next pass uses this password, either for Open or for
									// PromoteAuthorityState depending on reOpenPdfFile.
									password = inquireResult.Password;
								}
							}
						}
						catch (CDtWrongPasswordException)
						{
							// パスワード聞いて再トライ
							var inquireResult = passwordInquireHandler(i_isUseNeedPasswordExceptionHandler, i_needPasswordExceptionHandler);
							if (inquireResult != null)
							{
								// A wrong password is handled like a missing one: the user is
								// asked again, and the loop repeats until a working password is
								// given or the prompt is declined.
								if (!inquireResult.InquireResult)
								{
									// パスワード再入力で WrongPasswordExceptionが発生した場合は
									// 変換を中断する
									throw;
								}
								else
								{
									password = inquireResult.Password;
								}
							}
						}
						catch
						{
							// Any other exception leaves the loop and the method unchanged.
							throw;
						}
					}

					// Both stay null when i_isConvertContinue is true, so in that mode the
					// conversion runs without handlers.
					CreateTextExceptionHandler textExceptionHandler = null;
					ExportImageExceptionHandler imageExceptionHandler = null;

					if (i_isConvertContinue)
					{
						// Only in continue mode are the Reader extension and PDF/A information
						// removed before converting; the other mode leaves them as they are and
						// installs handlers instead.
						if (dtDDM.HasPdfReaderExtension())
						{
							dtDDM.RemoveReaderExtension();
						}

						if (dtDDM.IsCompliantWithPdfA())
						{
							dtDDM.RemovePDFAInfo();
						}
					}
					else
					{
						// Both handlers return false for every exception, which by their
						// documented contract lets the default action go on for text and image
						// errors.
						textExceptionHandler = new CreateTextExceptionHandler(createTextExceptionHandler);
						imageExceptionHandler = new ExportImageExceptionHandler(createImageExceptionHandler);
					}

					result = dtDDM.ConvertPieceInfoToPDFAnnotation(i_authorName, textExceptionHandler, imageExceptionHandler);

					// Save is called only on Success; any other result is returned without saving.
					if (result == DtConvertPieceInfoResult.Success)
					{
						dtDDM.Save(DtSaveMode.Normal);
					}

					// Returning inside the using and try blocks first disposes the document model
					// and then runs the finally logging with this result.
					return result;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogPerformanceEnd(methodName);
				CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", result);
			}
		}

		/// <summary>
		/// パスワード入力要求を行う
		/// </summary>
		/// <param name="i_isUseNeedPasswordExceptionHandler">NeedPasswordExceptionHandlerを使用するか</param>
		/// <param name="i_needPasswordExceptionHandler">入力要求デリゲート</param>
		/// <returns>パスワードの入力結果</returns>
		private static CDtPasswordInputResult passwordInquireHandler(bool i_isUseNeedPasswordExceptionHandler, NeedPasswordExceptionHandler i_needPasswordExceptionHandler)
		{
			string password = null;
			bool inquireResult = true;

			// The result is never null. When the handler is enabled, it is called with a null
			// password by ref and may fill it in; any outcome other than Success discards the
			// password and reports false. When the handler is disabled, false is reported without
			// calling it, so the caller rethrows on the first password error.
			if (i_isUseNeedPasswordExceptionHandler)
			{
				DtPasswordInputResult passwordInputResult = i_needPasswordExceptionHandler(ref password);
				if (passwordInputResult != DtPasswordInputResult.Success)
				{
					password = null;
					inquireResult = false;
				}
			}
			else
			{
				password = null;
				inquireResult = false;
			}

			return new CDtPasswordInputResult(password, inquireResult);
		}

		/// <summary>
		/// テキストは継続で処理する
		/// </summary>
		/// <param name="i_ex">発生した例外</param>
		/// <returns>
		/// 渡された例外を処理中止し、システムの既定のアクションを続行するにはfalse。
		/// 渡された例外を処理中止し、システムの既定のアクションをキャンセルするにはtrue。
		/// </returns>
		private static bool createTextExceptionHandler(Exception i_ex)
		{
			// Returns false for every exception without inspecting it.
			return false;
		}

		/// <summary>
		/// 画像の変換エラーは無視して処理する
		/// </summary>
		/// <param name="i_ex">発生した例外</param>
		/// <returns>
		/// 渡された例外を処理中止し、システムの既定のアクションを続行するにはfalse。
		/// 渡された例外を処理中止し、システムの既定のアクションをキャンセルするにはtrue。
		/// </returns>
		private static bool createImageExceptionHandler(Exception i_ex)
		{
			// Works the same way as the text handler: every image error gets false.
			return false;
		}

		/// <summary>パスワード入力結果</summary>
		private class CDtPasswordInputResult
		{
			/// <summary>パスワード文字列</summary>
			public string Password { get; private set; }

			/// <summary>パスワード入力結果</summary>
			public bool InquireResult { get; private set; }

			/// <summary>
			/// Initializes a new instance of the <see cref="CDtPasswordInputResult"/> class.
			/// </summary>
			/// <param name="i_password">パスワード文字列</param>
			/// <param name="i_inquireResult">パスワード入力結果</param>
			public CDtPasswordInputResult(string i_password, bool i_inquireResult)
			{
				// Both properties are set only here and have private setters, so each prompt
				// yields a fresh pair that outside code cannot change.
				Password = i_password;
				InquireResult = i_inquireResult;
			}
		}
	}
}
