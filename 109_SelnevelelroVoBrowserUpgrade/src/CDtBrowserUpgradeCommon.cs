/*
 * Static helpers for upgrading stored user data. They load an XML document, delete a file with
 * retries, check free disk space before copying a folder or file, copy a folder tree, and turn a
 * stored version string into a number. CheckPreviousVersion produces the double that callers pass
 * as the old version to CopyAllDirectory or CopyDirectory, where it decides whether metadata and
 * error XML files are reformatted instead of copied. The space checks size a folder with the
 * recursive getDirectorySize. The file and folder methods log the I/O exceptions they catch
 * through the shared logger and report failure as false instead of throwing, and DeleteFile just
 * logs and returns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using System.Threading;
using System.Xml.XPath;

namespace Selnevel.elroVo.Browser.Upgrade
{
	/// <summary>
	/// Common methods for upgrade.
	/// </summary>
	public static class CDtBrowserUpgradeCommon
	{
		#region private static fields
		/// <summary>For logging outputs.</summary>
		internal static CIwLogger s_logger = CIwLogManager.GetLogger(CDtBrowserUpgradeConstants.MODULE_SHORT_ID_UPGRADE_BROWSER);

		/// <summary>waiting time for retry</summary>
		private const int WAIT_TIME_RETRY = 1000;

		#endregion

		#region public constants
		/// <summary>Version 3.0, compared with the result of CheckPreviousVersion.</summary>
		public const double V300_VERION = 3.0;

		/// <summary>Version 4.4.0 (the working folder left the local application data), compared with the result of CheckPreviousVersion.</summary>
		public const double V440_VERION = 4.4;
		#endregion

		#region public methods
		/// <summary>
		/// Load XmlDocument XML Object
		/// </summary>
		/// <param name="io_xmlDocument">the XmlDocument object</param>
		/// <param name="i_filePath">the file path to load</param>
		/// <returns>false if cannot load file</returns>
		public static bool LoadXml(ref XmlDocument io_xmlDocument, string i_filePath)
		{
			if (io_xmlDocument == null)
			{
				io_xmlDocument = CDtBrowserUtility.ValidateArgument<XmlDocument>(io_xmlDocument, "io_xmlDocument");
			}

			try
			{
				// A missing file is not an error: the document is left as it was and true is
				// returned, so the result does not tell a caller whether anything was loaded.
				if (File.Exists(i_filePath))
				{
					CDtXmlFileAccess.Load(ref io_xmlDocument, i_filePath, false);
				}

				return true;
			}
			catch (ArgumentException ex)
			{
				s_logger.LogErrorException(ex);
				return false;
			}
			catch (IOException ex)
			{
				s_logger.LogErrorException(ex); //上位で系固有エラーIDに変換。
				return false;
			}
			catch (NotSupportedException ex)
			{
				s_logger.LogErrorException(ex);
				return false;
			}
			catch (System.Security.SecurityException ex)
			{
				s_logger.LogErrorException(ex);
				return false;
			}
			catch (UnauthorizedAccessException ex)
			{
				s_logger.LogErrorException(ex);
				return false;
			}
			catch (XmlException ex)
			{
				s_logger.LogErrorException(ex);
				return false;
			}
		}

		/// <summary>
		/// ファイルの削除
		/// </summary>
		/// <param name="i_filePath">削除ファイルパス</param>
		public static void DeleteFile(string i_filePath)
		{
			// ファイルの存在確認
			if (File.Exists(i_filePath) == true)
			{
				// ファイルの削除
				uint i_retryNumber = 0;
				// Up to three attempts, with the counter at 0, 1 and 2. After a failed attempt
				// other than the last, the loop waits WAIT_TIME_RETRY (1000 ms) and tries again.
				// On the third failure the exception is logged and the loop ends without throwing,
				// so the worst case sleeps about 2 seconds.
				while (i_retryNumber < 3)
				{
					try
					{
                        // This line runs on every attempt, so a file that needs retries is logged
                        // more than once.
                        s_logger.LogComment(15u, "DeleteFile:{0} at {1}", i_filePath, string.Concat(nameof(CDtBrowserUpgradeCommon), ".", CIwLogger.GetMethodName()));
						File.Delete(i_filePath);
					}
					catch (ArgumentException ex)
					{
						if (i_retryNumber == 2)
						{
							s_logger.LogErrorException(ex);
							break;
						}
						i_retryNumber++;
						Thread.Sleep(WAIT_TIME_RETRY);
						continue;
					}
					catch (IOException ex)
					{
						if (i_retryNumber == 2)
						{
							s_logger.LogErrorException(ex);
							break;
						}
						i_retryNumber++;
						Thread.Sleep(WAIT_TIME_RETRY);
						continue;
					}
					catch (NotSupportedException ex)
					{
						if (i_retryNumber == 2)
						{
							s_logger.LogErrorException(ex);
							break;
						}
						i_retryNumber++;
						Thread.Sleep(WAIT_TIME_RETRY);
						continue;
					}
					catch (UnauthorizedAccessException ex)
					{
						if (i_retryNumber == 2)
						{
							s_logger.LogErrorException(ex);
							break;
						}
						i_retryNumber++;
						Thread.Sleep(WAIT_TIME_RETRY);
						continue;
					}
					// Reached only when File.Delete did not throw, because every catch block
					// either breaks or continues; this ends the loop on success.
					break;
				}
			}
		}

		/// <summary>
		/// フォルダパスの空き容量チェック
		/// </summary>
		/// <param name="i_folderPath">対象フォルダパス</param>
		/// <returns>足りるならTrue</returns>
		public static bool CheckFolderCopySpace(string i_folderPath)
		{
			try
			{
				// A folder that does not exist counts as having enough space, so the method
				// returns true.
				if (Directory.Exists(i_folderPath) == true)
				{
					//コピー元ドライブの空き容量を取得
					DriveInfo l_dInfo = new DriveInfo(Path.GetPathRoot(i_folderPath));

					//ディレクトリ容量を取得し比較
					long l_dectorySize = getDirectorySize(new DirectoryInfo(i_folderPath));
					// Free space is compared with the summed length of every file in the tree. For
					// example, 500 MB free against a 600 MB folder returns false.
					if (l_dInfo.TotalFreeSpace < l_dectorySize)
					{
						return false;
					}
				}

				return true;
			}
			catch (ArgumentException ex)
			{
				s_logger.LogErrorException(ex);
				return false;
			}
			catch (IOException ex)
			{
				s_logger.LogErrorException(ex);
				return false;
			}
			catch (System.Security.SecurityException ex)
			{
				s_logger.LogErrorException(ex);
				return false;
			}
		}

		/// <summary>
		/// フォルダパスの空き容量チェック
		/// </summary>
		/// <param name="i_folderPath">対象フォルダパス</param>
		/// <param name="i_dstPath">対象ドライブパス</param>
		/// <returns>足りるならTrue</returns>
		public static bool CheckFolderCopySpace(string i_folderPath, string i_dstPath)
		{
			try
			{
				if (Directory.Exists(i_folderPath) == true)
				{
					//コピー先ドライブの空き容量を取得
					DriveInfo l_dInfo = new DriveInfo(Path.GetPathRoot(i_dstPath));
					// DriveInfo.Name is the drive root, such as "C:\". If that root is not an
					// existing directory, the method returns false before free space is read.
					if (!Directory.Exists(l_dInfo.Name))
					{
						return false;
					}

					//ディレクトリ容量を取得し比較
					long l_dectorySize = getDirectorySize(new DirectoryInfo(i_folderPath));
					if (l_dInfo.TotalFreeSpace < l_dectorySize)
					{
						return false;
					}
				}

				return true;
			}
			catch (ArgumentException ex)
			{
				s_logger.LogErrorException(ex);
				return false;
			}
			catch (IOException ex)
			{
				s_logger.LogErrorException(ex);
				return false;
			}
			catch (System.Security.SecurityException ex)
			{
				s_logger.LogErrorException(ex);
				return false;
			}
		}

		/// <summary>
		/// ファイルパスの空き容量チェック
		/// </summary>
		/// <param name="i_fileName">対象ファイル</param>
		/// <returns>足りるならTrue</returns>
		public static bool CheckFileCopySpace(string i_fileName)
		{
			// The file's own path doubles as the destination, so the check runs against the drive
			// the file is on.
			return CheckFileCopySpace(i_fileName, i_fileName);
		}

		/// <summary>
		/// ファイルパスの空き容量チェック
		/// </summary>
		/// <param name="i_fileName">対象ファイル</param>
		/// <param name="i_dstPath">対象ドライブパス</param>
		/// <returns>足りるならTrue</returns>
		public static bool CheckFileCopySpace(string i_fileName, string i_dstPath)
		{
			try
			{
				if (File.Exists(i_fileName) == true)
				{
					//コピー先ドライブの空き容量を取得
					DriveInfo l_dInfo = new DriveInfo(Path.GetPathRoot(i_dstPath));
					if (!Directory.Exists(l_dInfo.Name))
					{
						return false;
					}

					//ファイルサイズを取得し比較
					FileInfo m_fInfo = new FileInfo(i_fileName);
					// At least twice the file length must be free. For example, a 300 MB file
					// needs 600 MB or more, and 599 MB returns false.
					if (l_dInfo.TotalFreeSpace < (m_fInfo.Length * 2))
					{
						return false;
					}
				}

				return true;
			}
			catch (ArgumentException ex)
			{
				s_logger.LogErrorException(ex);
				return false;
			}
			catch (IOException ex)
			{
				s_logger.LogErrorException(ex);
				return false;
			}
			catch (NotSupportedException ex)
			{
				s_logger.LogErrorException(ex);
				return false;
			}
			catch (UnauthorizedAccessException ex)
			{
				s_logger.LogErrorException(ex);
				return false;
			}
			catch (System.Security.SecurityException ex)
			{
				s_logger.LogErrorException(ex);
				return false;
			}
		}

		/// <summary>
		/// フォルダ以下のファイルを全てコピーする
		/// </summary>
		/// <param name="i_srcFolder">コピー元</param>
		/// <param name="i_dstFolder">コピー先</param>
		/// <param name="i_oldVersion">古いバージョン</param>
		/// <returns>成功ならTrue</returns>
		public static bool CopyAllDirectory(string i_srcFolder, string i_dstFolder, double i_oldVersion)
		{
			return CopyAllDirectory(i_srcFolder, i_dstFolder, i_oldVersion, false); //ファイル日時情報はコピーしない
		}

		/// <summary>
		/// フォルダ以下のファイルを全てコピーする
		/// </summary>
		/// <param name="i_srcFolder">コピー元</param>
		/// <param name="i_dstFolder">コピー先</param>
		/// <param name="i_oldVersion">古いバージョン</param>
		/// <param name="i_isCopyFileDateTime">ファイル日時情報をコピーするかどうか</param>
		/// <returns>成功ならTrue</returns>
		public static bool CopyAllDirectory(string i_srcFolder, string i_dstFolder, double i_oldVersion, bool i_isCopyFileDateTime)
		{
			// Both subfolders and files are copied. Recursion in CopyDirectory always goes back
			// through this method, so nested folders are copied in full even when the top-level
			// call turned one of them off.
			return CopyDirectory(i_srcFolder, i_dstFolder, true, true, i_oldVersion, i_isCopyFileDateTime);
		}

		/// <summary>
		/// フォルダ以下のファイルをコピーする
		/// </summary>
		/// <param name="i_srcFolder">コピー元</param>
		/// <param name="i_dstFolder">コピー先</param>
		/// <param name="i_isCopySubDirectory">サブディレクトリをコピーするかどうか</param>
		/// <param name="i_isCopyFile">ファイルをコピーするかどうか</param>
		/// <param name="i_oldVersion">古いバージョン</param>
		/// <param name="i_isCopyFileDateTime">ファイル日時情報をコピーするかどうか</param>
		/// <returns>成功ならTrue</returns>
		public static bool CopyDirectory(string i_srcFolder, string i_dstFolder, bool i_isCopySubDirectory, bool i_isCopyFile, double i_oldVersion, bool i_isCopyFileDateTime)
		{
			List<string> l_entries = new List<string>();

			try
			{
				//コピー先のディレクトリがなければ作成する
				if (Directory.Exists(i_dstFolder) == false)
				{
                    s_logger.LogComment(15u, "CreateDirectory:{0} at {1}", i_dstFolder, string.Concat(nameof(CDtBrowserUpgradeCommon), ".", CIwLogger.GetMethodName()));
					// How the destination is created depends on its kind. A checkout folder path
					// gets a trailing separator and goes to CreateCheckoutFolder, a working folder
					// path goes to CreateWorkingFolder, and any other path uses
					// Directory.CreateDirectory.
					if (CDtCheckoutFolderConstants.IsCheckoutFolderPath(i_dstFolder) == true)
					{
						CDtCheckoutFolderConstants.CreateCheckoutFolder(CDtBrowserPathUtility.ConcatSeparator(i_dstFolder, Path.DirectorySeparatorChar.ToString()));
					}
					else if (CDtWorkingFolderConstants.IsWorkingFolderPath(i_dstFolder, false) == true)
					{
						CDtWorkingFolderConstants.CreateWorkingFolder(i_dstFolder);
					}
					else
					{
						Directory.CreateDirectory(i_dstFolder);
					}
				}

                // The source entries are listed once, before any copying. Files and folders come
                // back together and are told apart below with Directory.Exists.
                l_entries.AddRange(Directory.GetFileSystemEntries(i_srcFolder));

				foreach (string i_file in l_entries)
				{
					//対象がディレクトリなら再帰的に呼ぶ
					if (Directory.Exists(i_file))
					{
						if (i_isCopySubDirectory == true)
						{
							// A failed subfolder copy stops the whole copy and returns false;
							// files already copied are left at the destination.
							if (CopyAllDirectory(i_file, Path.Combine(i_dstFolder, Path.GetFileName(i_file)), i_oldVersion, i_isCopyFileDateTime) == false)
							{
								return false;
							}
						}
					}
					//ファイルならコピー処理
					else
					{
						if (i_isCopyFile == true)
						{
							// Despite its name, this holds the destination path: the source file's
							// name placed under i_dstFolder. Its extension is therefore the source
							// file's extension.
							string l_srcFilePath = Path.Combine(i_dstFolder, Path.GetFileName(i_file));
							string l_ext = Path.GetExtension(l_srcFilePath);
							// Old versions below 3.0 take this branch. These are 1.0, 1.1 and 2.0
							// from CheckPreviousVersion, and also 0, which CheckPreviousVersion
							// returns for any unrecognised string. So an unknown version like
							// "4.4" parses to 0, and its .iwc and .err files are rewritten here.
							if (i_oldVersion < double.Parse(CDtBrowserUpgradeConstants.VERSION_30, CultureInfo.InvariantCulture))
							{
								if ((CDtBrowserUpgradeConstants.METADATA_EXTENSION.Equals(l_ext, StringComparison.OrdinalIgnoreCase) == true) || (CDtBrowserUpgradeConstants.ERROR_EXTENSION.Equals(l_ext, StringComparison.OrdinalIgnoreCase) == true))
								{
									//パターン2)XMLファイルのコピー処理
									//XMLファイルをロードして、整形して保存することにより、3.0以前のInputPdfFrame.cs行１６５１のメタファイル保存タイミングの問題を吸収する
									XmlDocument l_xmlDoc = new XmlDocument();
									// Matching .iwc and .err files are parsed and saved again as
									// indented UTF-8 instead of being copied byte for byte. A file
									// that cannot be parsed raises an XmlException, which is
									// caught below and makes the whole copy return false.
									CDtXmlFileAccess.Load(ref l_xmlDoc, i_file, false);
									using (XmlTextWriter l_xmlTextWriter = new XmlTextWriter(l_srcFilePath, Encoding.UTF8))
									{
										l_xmlTextWriter.Formatting = Formatting.Indented;
										l_xmlDoc.Save(l_xmlTextWriter);
									}
								}
								else
								{
									CIwFile.Copy(i_file, l_srcFilePath, true);
								}
							}
							else
							{
								//バージョン3.0以降はコピー
								CIwFile.Copy(i_file, l_srcFilePath, true);
							}

							//ファイル日時情報のコピー
							if (i_isCopyFileDateTime == true)
							{
								// Times and attributes are read from the source after the copy and
								// then applied to the destination copy.
								DateTime l_creationDateTime = File.GetCreationTime(i_file);
								DateTime l_lastWriteDateTime = File.GetLastWriteTime(i_file);
								DateTime l_lastAccessDateTime = File.GetLastAccessTime(i_file);
								FileAttributes l_attribute = File.GetAttributes(i_file);

								//読み取り専用属性はここで削除しておく（属性情報としてコピーする前に）
								CDtBrowserUtility.RemoveReadonlyAttribute(l_srcFilePath);
								File.SetCreationTime(l_srcFilePath, l_creationDateTime);
								File.SetLastWriteTime(l_srcFilePath, l_lastWriteDateTime);
								File.SetLastAccessTime(l_srcFilePath, l_lastAccessDateTime);
								// Attributes are set last, so a read-only flag carried over from
								// the source takes effect only after all three timestamps have
								// been written.
								File.SetAttributes(l_srcFilePath, l_attribute);
							}
						}
					}
				}
				return true;
			}
			catch (ArgumentException ex)
			{
				s_logger.LogErrorException(ex);
				return false;
			}
			catch (IOException ex)
			{
				s_logger.LogErrorException(ex); //上位で系固有エラーIDに変換。
				return false;
			}
			catch (NotSupportedException ex)
			{
				s_logger.LogErrorException(ex);
				return false;
			}
			catch (UnauthorizedAccessException ex)
			{
				s_logger.LogErrorException(ex);
				return false;
			}
			catch (System.Security.SecurityException ex)
			{
				s_logger.LogErrorException(ex);
				return false;
			}
			catch (XmlException ex)
			{
				s_logger.LogErrorException(ex);
				return false;
			}
		}

		/// <summary>
		/// バージョンチェック
		/// </summary>
		/// <param name="i_previousVersion">格納されたバージョン</param>
		/// <returns>古いバージョン情報</returns>
		public static double CheckPreviousVersion(string i_previousVersion)
		{
			double l_oldVersion = 0;
			// Only the ten known strings, 1.0 through 4.3, are accepted, and they are compared
			// ignoring case. Anything else, including null, an empty string or "4.4", leaves the
			// result at 0.
			if (CDtBrowserUpgradeConstants.VERSION_10.Equals(i_previousVersion, StringComparison.OrdinalIgnoreCase)
				|| CDtBrowserUpgradeConstants.VERSION_11.Equals(i_previousVersion, StringComparison.OrdinalIgnoreCase)
				|| CDtBrowserUpgradeConstants.VERSION_20.Equals(i_previousVersion, StringComparison.OrdinalIgnoreCase)
				|| CDtBrowserUpgradeConstants.VERSION_30.Equals(i_previousVersion, StringComparison.OrdinalIgnoreCase)
				|| CDtBrowserUpgradeConstants.VERSION_31.Equals(i_previousVersion, StringComparison.OrdinalIgnoreCase)
				|| CDtBrowserUpgradeConstants.VERSION_32.Equals(i_previousVersion, StringComparison.OrdinalIgnoreCase)
				|| CDtBrowserUpgradeConstants.VERSION_40.Equals(i_previousVersion, StringComparison.OrdinalIgnoreCase)
				|| CDtBrowserUpgradeConstants.VERSION_41.Equals(i_previousVersion, StringComparison.OrdinalIgnoreCase)
				|| CDtBrowserUpgradeConstants.VERSION_42.Equals(i_previousVersion, StringComparison.OrdinalIgnoreCase)
				|| CDtBrowserUpgradeConstants.VERSION_43.Equals(i_previousVersion, StringComparison.OrdinalIgnoreCase))
			{
				// Parsing uses the invariant culture, so "3.1" becomes 3.1 whatever decimal
				// separator the machine uses. For example, "4.2" yields 4.2, which is at least 3.0
				// and so skips the XML rewrite in CopyDirectory.
				l_oldVersion = double.Parse(i_previousVersion, CultureInfo.InvariantCulture);
			}
			return l_oldVersion;
		}

		#endregion

		#region private methods
		/// <summary>
		/// ディレクトリの容量を取得する
		/// </summary>
		/// <param name="i_directoryInfo">ディレクトリインフォ</param>
		/// <returns>ディレクトリの容量</returns>
		private static long getDirectorySize(DirectoryInfo i_directoryInfo)
		{
			// Adds up the lengths of the files directly in the folder, then recurses into each
			// subfolder. Folders themselves add nothing, so an empty tree gives 0. Exceptions from
			// listing a folder are not caught here and pass up to the calling
			// CheckFolderCopySpace.
			long i_size = 0;

			//直下のファイルサイズを取得
			foreach (FileInfo l_fInfo in i_directoryInfo.GetFiles())
			{
				i_size += l_fInfo.Length;
			}

			//サブディレクトリ分取得
			foreach (DirectoryInfo l_dInfo in i_directoryInfo.GetDirectories())
			{
				i_size += getDirectorySize(l_dInfo);
			}
			return i_size;
		}
		#endregion
	}
}
