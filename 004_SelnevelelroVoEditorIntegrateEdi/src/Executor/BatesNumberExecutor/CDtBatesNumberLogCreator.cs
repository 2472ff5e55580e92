/*
 * Writes a UTF-8 log with one tab-separated line per successfully numbered output file, giving its
 * file name and its first and last number. It checks the path, the list and the target directory
 * before filtering the entries, and writes the file only when at least one entry qualifies. It
 * returns true only when a file was written, and every exception is logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Selnevel.iW.Common.Library.Log;
namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor.BatesNumberExecutor
{
    internal static class CDtBatesNumberLogCreator
	{
		/// <summary>
		/// ログ出力時に使用するクラス名
		/// </summary>
		private const string LOG_CLASS_NAME = "CDtBatesNumberLogCreator";
		/// <summary>
		/// ログファイルのファイル内容を分割する区切り文字
		/// </summary>
		private const Char CHAR_SEPARATOR = '\t';

	    /// <summary>
	    /// 連番付きPDF自動出力ログを出力する処理を行う
	    /// </summary>
	    /// <param name="i_logFilePath">連番付きPDF自動出力ログのパス</param>
	    /// <param name="i_exportResultList">連番付きPDFの出力結果リスト</param>
	    /// <returns>成功していれば、trueを返す</returns>
	    public static Boolean CreateFileExportResultLog(string i_logFilePath, IList<CDtBatesNumberResultFileInformation> i_exportResultList)
		{
		    Boolean result = false;
			string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("CreateFileExportResultLog");
			try
			{
				CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}", i_logFilePath, i_exportResultList);

				// パラメータの null チェック
				if (string.IsNullOrEmpty(i_logFilePath))
				{
					// An empty path also raises ArgumentNullException, not only a null one.
					throw new ArgumentNullException("i_logFilePath");
				}
				else if (i_exportResultList == null)
				{
					throw new ArgumentNullException("i_exportResultList");
				}

				// 出力先ディレクトリの存在チェック
				if (!Directory.Exists(Path.GetDirectoryName(i_logFilePath)))
				{
					// The directory is never created here; a missing one is an argument error.
					throw new ArgumentException("出力先ディレクトリが存在しません.", "i_logFilePath");
				}

				// 出力対象となるPDFファイル情報を抽出
				IList<CDtBatesNumberResultFileInformation> exportTargetList = new List<CDtBatesNumberResultFileInformation>();
				foreach (CDtBatesNumberResultFileInformation exportData in i_exportResultList)
				{
					// An entry qualifies only if it succeeded and has both a start and an end
					// number; a success with an empty end number is left out.
					if ((exportData.ErrorStatus == DtBatesNumberErrorFileStatus.Success) &&
						(!string.IsNullOrEmpty(exportData.StartBatesNumber)) &&
						(!string.IsNullOrEmpty(exportData.EndBatesNumber)))
					{
						exportTargetList.Add(exportData);
					}
				}

				// 出力対象データがある場合のみログファイルの出力処理を行う
				if (exportTargetList.Count > 0)
				{
					// 連番付きPDF自動出力ログを出力する
					using (StreamWriter sw = new StreamWriter(i_logFilePath, false, Encoding.UTF8))
					{
						StringBuilder msgBuilder;
						foreach (CDtBatesNumberResultFileInformation exportData in exportTargetList)
						{
							string outputFileName = exportData.OutputFileName;
							string startBatesNumber = exportData.StartBatesNumber;
							string endBatesNumber = exportData.EndBatesNumber;
							// Each line is the output file name, a tab, the start number, a tab
							// and the end number.
							msgBuilder = new StringBuilder(string.Format(CultureInfo.CurrentCulture, "{0}{1}{2}{3}{4}", outputFileName, CHAR_SEPARATOR, startBatesNumber, CHAR_SEPARATOR, endBatesNumber));
							sw.WriteLine(msgBuilder.ToString());
						}
					}

				    // Set only after the writer is disposed, so a true result means the file was
				    // fully written; an existing file at this path is overwritten.
				    result = true;
				}
			}
			catch (Exception exception)
			{
				// Any validation or I/O exception is logged and rethrown, so the false result is
				// never returned on failure.
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(methodName, "Return = {0}", result);
			}

		    // False means there were no qualifying entries, and in that case no file is opened or
		    // touched.
		    return result;
		}
	}
}
