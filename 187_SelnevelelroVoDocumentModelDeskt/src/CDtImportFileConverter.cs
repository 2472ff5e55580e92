/*
 * Wraps the import-file conversion calls of CDtBinderAccessor with start and end logging, and adds
 * some logic of its own. ConvertImportFileForImage converts each image file separately and merges
 * all their image paths into the first result. IsNecessaryToImportOriginalFile decides from the
 * file's IsImportOriginalFile setting, and for the expect value also from GetFileType, whether the
 * original file should be imported. Each method logs its return value in a finally block, so the
 * end entry is written even when a call throws.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    using CDtDefines = Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.CDtDefines;

	/// <summary>
	/// ImportFileのConvert処理をまとめたクラス
	/// </summary>
	public static class CDtImportFileConverter
	{
		#region Log定数

		private const string LOG_CLASS_NAME = "CDtImportFileConverter";

		#endregion

		#region publicメソッドリスト

		/// <summary>
		/// インポートファイルに対して、ConvertImportFileを実行する
		/// </summary>
		/// <param name="i_importFile">変換の元データになるImportFile</param>
		/// <param name="i_fileTemporaryFolder">変換結果を出力する一時フォルダ</param>
		/// <param name="i_changeToStamp">スタンプ化するかどうか</param>
		/// <param name="i_authorName">スタンプ化するときの作者名</param>
		/// <param name="i_maxImageSize">画像がImportされる場合に画像を縮小するサイズ。nullの場合は縮小しない</param>
		/// <param name="i_convertToPdf">画像をpdf変換するかどうか</param>
		/// <param name="i_timeoutCallback">タイムアウトイベントコールバック</param>
		/// <returns>変換されたImportFile</returns>
		public static CDtImportFile ConvertImportFile(
			CDtImportFile i_importFile,
			string i_fileTemporaryFolder,
			bool i_changeToStamp,
			string i_authorName,
			Size? i_maxImageSize,
			bool i_convertToPdf,
			ImportTimeoutCallback i_timeoutCallback)
		{
			CDtImportFile result = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtImportFileConverter.ConvertImportFile",
					"Argument1 = {0} : " +
					"Argument2 = {1} : " +
					"Argument3 = {2} : " +
					"Argument4 = {3} : " +
					"Argument5 = {4} : " +
					"Argument6 = {5} : " +
					"Argument7 = {6}",
					i_importFile,
					i_fileTemporaryFolder,
					i_changeToStamp,
					i_authorName,
					i_maxImageSize,
					i_convertToPdf,
					i_timeoutCallback);

				// Every argument is forwarded unchanged; this wrapper does no validation of its
				// own.
				result = CDtBinderAccessor.ConvertImportFile(
					i_importFile,
					i_fileTemporaryFolder,
					i_changeToStamp,
					i_authorName,
					i_maxImageSize,
					i_convertToPdf,
					i_timeoutCallback);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtImportFileConverter.ConvertImportFile", "Return = {0}", result);
			}

			return result;
		}

		/// <summary>
		/// 画像がImportファイルに対して、ConvertImportFileForImageを実行する
		/// </summary>
		/// <param name="i_importFileList">変換の元データになるImportFileリスト</param>
		/// <param name="i_fileTemporaryFolder">変換結果を出力する一時フォルダ</param>
		/// <param name="i_maxImageSize">画像がImportされる場合に画像を縮小するサイズ。nullの場合は縮小しない</param>
		/// <param name="i_convertToPdf">画像をpdf変換するかどうか</param>
		/// <param name="i_filterType">フィルターの種類</param>
		/// <param name="i_qFactor">圧縮率</param>
		/// <returns>変換されたImportFile</returns>
		public static CDtImportFile ConvertImportFileForImage(
			IList<CDtImportFile> i_importFileList,
			string i_fileTemporaryFolder,
			Size? i_maxImageSize,
			bool i_convertToPdf,
			DtPDFFilterType i_filterType,
			int i_qFactor)
		{
			CDtImportFile result = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(
					"CDtImportFileConverter.ConvertImportFileForImage",
					"Argument1 = {0} : " +
					"Argument2 = {1} : " +
					"Argument3 = {2} : " +
					"Argument4 = {3} : " +
					"Argument5 = {4} : " +
					"Argument6 = {5}",
					i_importFileList,
					i_fileTemporaryFolder,
					i_maxImageSize,
					i_convertToPdf,
					i_filterType,
					i_qFactor);
				// Checked after the start log, so the null argument still appears in the log
				// before the exception is thrown.
				if (i_importFileList == null)
				{
					throw new System.ArgumentNullException("i_importFileList");
				}

				bool firstflag = true;
				// Each file is converted separately with the same settings. The first converted
				// file becomes the result, and the image paths of every later file are appended to
				// its SupportedImagePathList. Example: three single-image files yield the first
				// file's result object holding three paths. An empty list leaves the result null.
				foreach (var importFile in i_importFileList)
				{
					var tmpImportFile = CDtBinderAccessor.ConvertImportFileForImage(
						importFile,
						i_fileTemporaryFolder,
						i_maxImageSize,
						i_convertToPdf,
						i_filterType,
						i_qFactor);
					if (firstflag)
					{
						result = tmpImportFile;
						firstflag = false;
					}
					else
					{
						// Relies on ConvertData of both objects being CDtImageFileData. The first
						// result object is changed in place, not copied.
						foreach (var path in (tmpImportFile.ConvertData as CDtImageFileData).SupportedImagePathList)
						{
							(result.ConvertData as CDtImageFileData).SupportedImagePathList.Add(path);
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtImportFileConverter.ConvertImportFileForImage", "Return = {0}", result);
			}

			return result;
		}

		/// <summary>
		/// ImportableFileのインポートページのコンバイン後のページサイズを取得する
		/// </summary>
		/// <param name="i_importFile">インポートファイルパス</param>
		/// <param name="i_cancelToken">キャンセル用トークン</param>
		/// <returns>GetImportablePageSizesでの実行結果</returns>
		public static CDtImportablePageSizesResult GetImportablePageSizes(string i_importFile, CancellationToken i_cancelToken)
		{
			CDtImportablePageSizesResult result = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(
					"CDtImportFileConverter.GetImportablePageSizes",
					"Argument1 = {0} : " +
					"Argument2 = {1}",
					i_importFile,
					i_cancelToken);
				// The cancellation token is handed to the accessor as is; this wrapper never
				// checks it.
				result = CDtBinderAccessor.GetImportablePageSizes(i_importFile, i_cancelToken);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtImportFileConverter.GetImportablePageSizes", "Return = {0}", result);
			}

			return result;
		}

		/// <summary>
		/// インポートできるファイルのファイル形式を取得する
		/// </summary>
		/// <param name="i_filePath">取得したいファイルのパス</param>
		/// <returns>インポートファイルの形式</returns>
		public static DtImportFileType GetFileType(string i_filePath)
		{
			DtImportFileType result = DtImportFileType.Unknown;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(
					"CDtImportFileConverter.GetFileType",
					"Argument1 = {0}",
					i_filePath);

				result = CDtBinderAccessor.GetImportFileType(i_filePath);
			}
			catch (System.Exception exception)
			{
				// Unlike the other methods, this one logs the exception itself before rethrowing;
				// the end log then shows Unknown as the return value.
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtImportFileConverter.GetFileType", "Return = {0}", result);
			}

			return result;
		}

		/// <summary>
		/// ブックマーク情報をバインダーにインポートするかどうか
		/// trueの場合 DocumentModelInternal.Import(IList("ImportFile"), DtImportFormat.PdfBookmarkOnly)
		/// 処理を実行
		/// </summary>
		/// <param name="i_importFile">変換の元データになるImportFile</param>
		/// <returns>インポートファイルの形式</returns>
		public static bool IsNecessaryToImportOriginalFile(CDtImportFile i_importFile)
		{
			bool result = false;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtImportFileConverter.IsNecessaryToImportOriginalFile",
					"Argument1 = {0}", i_importFile);
				// A null import file gives false.
				if (i_importFile != null)
				{
					// IsImportOriginalFileがyes時は true
					if (i_importFile.IsImportOriginalFile == DtIsImportOriginalFile.Yes)
					{
						result = true;
						// Returning here still runs the finally block, which logs true.
						return result;
					}

					// IsImportOriginalFileが expect 且つバインダー以外の場合true
					if (i_importFile.IsImportOriginalFile == DtIsImportOriginalFile.expect &&
						GetFileType(i_importFile.FilePath) != DtImportFileType.IWB)
					{
						// GetFileType is called only in the expect case, and any exception it
						// throws propagates out of this method.
						result = true;
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtImportFileConverter.IsNecessaryToImportOriginalFile", "Return = {0}", result);
			}

			return result;
		}
		#endregion publicメソッドリスト
	}
}
