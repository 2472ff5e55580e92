/*
 * Classifies an input file by its extension so the caller can pick a conversion path.
 * GetDocumentType first checks the extension against the not-supported list, then asks
 * CDtRegistryIO for the Office type. IsNotSupportDocument and IsPrintToCommandFile are thin
 * wrappers that pass a CDtCommon extension list to FindExtensions. FindExtensions does the
 * matching and turns every bad input, or any exception, into false.
 */
using System;
using System.IO;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Writer.FileConvert
{
	/// <summary>
	/// ドキュメント種別定義
	/// </summary>
	internal static class CDtDocumentTypes
	{
		#region 定数

		/// <summary>
		/// Word 文書
		/// </summary>
		internal const string DEF_CLASS_NAME_WORD		= "Word.Application";
		/// <summary>
		/// Excel Sheet
		/// </summary>
		internal const string DEF_CLASS_NAME_EXCEL		= "Excel.Application";
		/// <summary>
		/// Powerpoint プレゼンテーション
		/// </summary>
		internal const string DEF_CLASS_NAME_POWERPOINT = "Powerpoint.Application";

		#endregion

		#region 内部メソッド

		#region ドキュメント種別の取得

		/// <summary>
		/// ドキュメント種別の取得
		/// </summary>
		/// <param name="i_filePath">入力ファイル</param>
		/// <returns>ドキュメント種別</returns>
		internal static DtDocumentType GetDocumentType( string i_filePath )
		{
			// A null or empty path skips all checks and returns Other.
			DtDocumentType result = DtDocumentType.Other;

			try
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogLocalFunctionStart( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name , "Argument1 = {0}" , i_filePath );

				//	処理実行
				if(!string.IsNullOrEmpty(i_filePath))
				{
					// 非対応ファイルチェック
					if (IsNotSupportDocument(i_filePath))
					{
						// The not-supported check comes first, so a listed extension is rejected
						// even if the registry knows it.
						result = DtDocumentType.NotSupported;
					}
					else
					{
						// 対応ファイルチェック
						result = CDtRegistryIO.GetOfficeDocumentType(i_filePath);

						// Any file the registry lookup does not report as an Office type is
						// treated as Application. So a non-empty path never returns Other.
						if (result == DtDocumentType.Other)
						{
							result = DtDocumentType.Application;
						}
					}
				}
			}
			finally
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogLocalFunctionEnd( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name , "Return = {0}" , result );
			}

			return result;
		}

		#endregion

		/// <summary>
		/// Returns true only when the file's extension is found in i_extensions. A null or empty
		/// path, a path with no extension, or a null or empty list gives false.
		/// </summary>
		internal static bool FindExtensions(string i_filePath, string[] i_extensions)
		{
			bool result = false;
			try
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_filePath, i_extensions);

				bool notProcess = false;
				string extension = null;

				// notProcess carries each failed precondition down through the later checks, so
				// each check runs only while the earlier ones passed.
				if (String.IsNullOrEmpty(i_filePath))
				{
					// 書式ファイルパスがブランクもしくはnullの場合、「False」を返す。
					notProcess = true;
				}
				else
				{
					// 書式ファイル名から拡張子を取得
					extension = Path.GetExtension(i_filePath);
				}

				if (!notProcess && string.IsNullOrEmpty(extension))
				{
					// 拡張子がブランクもしくはnullの場合、「False」を返す。
					notProcess = true;
				}

				if (!notProcess && null == i_extensions)
				{
					// 判定拡張子のリストがnullの場合、「False」を返す。
					notProcess = true;
				}

				// Reached only when i_extensions is non-null, so reading Length here cannot hit a
				// null list.
				if (!notProcess && i_extensions.Length == 0)
				{
					// 判定拡張子のリストが空の場合、「False」を返す。
					notProcess = true;
				}

				// Path.GetExtension keeps the leading dot. For "report.xlsx" the value compared is
				// ".XLSX", and it must equal a list entry exactly, because Array.IndexOf does not
				// ignore case.
				if (!notProcess)
				{
					// 拡張子を全て大文字に変換
					extension = extension.ToUpper(System.Globalization.CultureInfo.CurrentCulture);

					// 拡張子が判定拡張子リストに含まれているかチェック
					int location = Array.IndexOf(i_extensions, extension);
					// IndexOf returns -1 when there is no match; any index of 0 or more is a hit.
					if (-1 < location)
					{
						result = true;
					}
				}
			}
			catch (Exception exception)
			{
				// 例外は全てキャッチして終了する。
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogErrorException(exception);
				// Any exception during matching is logged and reported as "not found" rather than
				// passed to the caller.
				result = false;
			}
			finally
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
			}
			return result;
		}

		#region Print to Commandファイル判定


		/// <summary>
		/// 「Print to Command」ファイル判定
		/// </summary>
		/// <param name="i_filePath">書式ファイルパス</param>
		/// <returns>判定結果</returns>
		internal static bool IsPrintToCommandFile(string i_filePath)
		{
			// Same matching rules as FindExtensions, using the print-to-command extension list.
			return FindExtensions(i_filePath, CDtCommon.PRINT_TO_COMMAND_EXTENSIONS);
		}
		#endregion

		#region 未対応ファイル判定

		/// <summary>
		/// 未対応ファイル判定
		/// </summary>
		/// <param name="i_filePath">書式ファイルパス</param>
		/// <returns>判別結果</returns>
		internal static bool IsNotSupportDocument(string i_filePath)
		{
			// GetDocumentType uses this before the registry lookup; a true result gives
			// NotSupported.
			return FindExtensions(i_filePath, CDtCommon.NOT_SUPPORT_EXTENSIONS);
		}

		#endregion

		#endregion
	}
}
