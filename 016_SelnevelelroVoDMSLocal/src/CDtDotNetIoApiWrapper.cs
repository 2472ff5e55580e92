using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using SystemIo = System.IO;
namespace Selnevel.elroVo.DMS.Local
{
	/// <summary>
	/// The class for the .NET IO API.
	/// Include the process to catch the exception of the .NET IO API.
	/// </summary>
	/// <remarks>The class inserted into the file system branch. </remarks>
	internal class CDtDotNetIoApiWrapper
	{
        protected static CIwLogger s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");
        protected string m_cabinetPath;     // Root path of the Cabinet

        // HRESULT values of IOException
        private const int HR_ACCESS_DENIED = unchecked((int)0x80070005);
        private const int HR_SHARING_VIOLATION = unchecked((int)0x80070020);
        private const int HR_IO_ERROR = unchecked((int)0x80131620);

        #region Variables and Properties
        protected bool m_isABox;
        #endregion

        /// <summary>
		/// Class initialization
		/// </summary>
		/// <param name="i_cabinetPath">Cabinet Path</param>
		/// <param name="i_isABox">Boxであるかどうか</param>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSNotFoundException">The exception thrown when the argument was null.</exception>
		/// <remarks></remarks>
		internal CDtDotNetIoApiWrapper(string i_cabinetPath, bool i_isABox)
		{
			// The null check raises the not-found exception type as written. Every cabinet check
			// below compares against m_cabinetPath.
			if (i_cabinetPath == null)
			{
				throw CDtDMSNotFoundException.
					NewInstance("illegal argument cabinet root path:=" + i_cabinetPath);
			}
			m_cabinetPath = i_cabinetPath;
			m_isABox = i_isABox;
		}


        #region 例外処理ラッパメソッド

		/// <summary>
		/// Process to the file system operation of the move.
		/// </summary>
		/// <param name="i_fileSystemSourcePath">File system source path.</param>
		/// <param name="i_fileSystemDestinationPath">File system destination Path.</param>
		/// <param name="i_force">Force the move processing with same name file.</param>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSArgumentException">Be notified when the argument is illegal. </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSDuplicatedException">
		/// Report occurrence of same name conflict by the operation to be performed.<br></br>
		/// At this exception, handling of the original exception has not been performed.
		/// </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtItemInUseException">
		/// Throw when the target file is used by other application.
		/// </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSPathTooLongException">
		/// Throw when PathTooLongException occurred.
		/// </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtUnauthorizedAccessException">It was caught when an exception occurred by other than the above.</exception>
		/// <remarks></remarks>
		internal void DirectoryMoveWrap(string i_fileSystemSourcePath, string i_fileSystemDestinationPath, bool i_force)
		{
			// DirectoryNotFoundException derives from IOException, so its catch must stay above
			// the IOException catch; the compiler rejects the reverse order.
			try
			{
				//Move処理。CDtFileを呼び出しています。
				ExecuteTwinArgumentApi(
					typeof(Selnevel.elroVo.DMS.Utility.CDtFile), "MoveEx",
					new object[] { i_fileSystemSourcePath, i_fileSystemDestinationPath, i_force});
			}
			catch (DirectoryNotFoundException i_dnfex)
			{
				// 不正な引数
				//	Catch block presupposes that the cause of the exception is illigal path by user
				throw CDtDMSArgumentException.
					NewInstance("Argument is illegal. i_fileSystemSourcePath="
					+ i_fileSystemSourcePath + ", destItem.url=" + i_fileSystemDestinationPath, i_dnfex);
			}
			catch (System.IO.IOException i_ioex)
			{
				// 移動先ディレクトリが使用されている
				if (CDtFileSystemUtility.IsInnerCabinetPath(i_fileSystemDestinationPath, m_cabinetPath)) // Boxでのみ有効
				{
					// Only an existing destination directory inside the cabinet is treated as a
					// name clash. Every other IOException is rethrown as is.
					if (Directory.Exists(i_fileSystemDestinationPath)) // 移動先が存在する場合のみ有効
					{
						throw CDtLocalDuplicatedException.NewInstance(
							"It failed in the movement of the directory because the destination directory or file has already existed. i_fileSystemDestinationPath=" +
							i_fileSystemDestinationPath, i_fileSystemDestinationPath, i_ioex);
					}
				}
				throw;
			}
		}

		/// <summary>
		/// Process to the copy operation of the file system.
		/// </summary>
		/// <param name="i_fileSystemSourcePath">File system source path.</param>
		/// <param name="i_fileSystemDestinationPath">File system destination path.</param>
		/// <param name="i_bForce">Force the copy processing with same name file.</param>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSArgumentException">Be notified when the argument is illegal. </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtUnauthorizedAccessException">It was caught when an exception occurred by other than the above.</exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSPathTooLongException">
		/// Throw when PathTooLongException occurred.
		/// </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSDuplicatedException">
		/// Report occurrence of same name conflict by the operation to be performed.<br></br>
		/// At this exception, handling of the original exception has not been performed.
		/// </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtItemNotFoundException">
		/// Report the file is not found when the source does not exist.
		/// </exception>
		/// <remarks>dmsFileCopy FileSystemUrl FileSystemUrl</remarks>
		internal void FileCopyWrap(string i_fileSystemSourcePath,
			string i_fileSystemDestinationPath,
			bool i_bForce)
		{
			// i_bForce is passed as File.Copy's overwrite flag.
			try
			{
				//Copy処理
				ExecuteTwinArgumentApi(typeof(SystemIo.File), "Copy",
					new object[] { i_fileSystemSourcePath, i_fileSystemDestinationPath, i_bForce });
			}
			catch (DirectoryNotFoundException i_dnfex)
			{
				// This call always throws, either a converted exception or the original one.
				throwDirectoryNotFoundException(i_fileSystemSourcePath, i_fileSystemDestinationPath, i_dnfex);
			}
			catch (System.IO.FileNotFoundException i_fnfex)
			{
				// コピー元ファイルが存在しない
				if (CDtFileSystemUtility.IsInnerCabinetPath(i_fileSystemSourcePath, m_cabinetPath)) // Boxでのみ有効
				{
					// File.Copy raises FileNotFoundException for the source. It is mapped only for
					// paths inside the cabinet; other paths keep the original exception.
					throw CDtItemNotFoundException.NewInstance(
						"It failed in the copy of the file because the i_fileSystemSourcePath file didn't exist. i_fileSystemSourcePath=" +
						i_fileSystemSourcePath + ", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, i_fnfex);
				}
				throw;
			}
			catch (System.IO.IOException i_ioex)
			{
				// コピー先ファイル or ディレクトリが使用されている
				bool isCabinet = Directory.Exists(i_fileSystemDestinationPath);
				bool isFiles = File.Exists(i_fileSystemDestinationPath);

				// A destination folder always counts as a clash. An existing file counts only when
				// overwriting was not requested: with i_bForce the copy may replace it, so the
				// failure must have another cause.
				if(isCabinet || (isFiles && !i_bForce))  // 同名ファイルがあり強制上書きでない場合のみ重複とする
				{
					// Boxか判定
					if (CDtFileSystemUtility.IsInnerCabinetPath(i_fileSystemDestinationPath, m_cabinetPath))
					{
						throw CDtLocalDuplicatedException.NewInstance(
							"It failed in the copy of the file because the destination file or directory has already existed. i_fileSystemSourcePath=" +
							i_fileSystemSourcePath + ", i_fileSystemDestinationPath="
							+ i_fileSystemDestinationPath, i_fileSystemDestinationPath, i_ioex);
					}
				}

				throw;
			}
			catch (System.NotSupportedException i_nsex)
			{
				// 不正な引数
				throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_fileSystemSourcePath=" + i_fileSystemSourcePath + ", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, i_nsex);
			}
		}

		/// <summary>
		/// Creates all directories and subdirectories in the specified path unless they already exist.
		/// </summary>
		/// <param name="i_fileSystemPath">File system Path.</param>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSArgumentException">Be notified when the argument is illegal. </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtAccessDeniedException">
		/// Throw when Access is denied because IOException occurred.
		/// </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtUnauthorizedAccessException">It was caught when an exception occurred by other than the above.</exception>
		/// <remarks></remarks>
		internal void DirectoryCreateDirectoryWrap(string i_fileSystemPath)
		{
			try
			{
				//CreateDirectory処理
				ExecuteSingleArgumentApi(typeof(SystemIo.Directory),
					"CreateDirectory", new object[] { i_fileSystemPath });
			}
			catch (DirectoryNotFoundException i_dnfex)
			{
				// 不正な引数
				throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_fileSystemPath=" + i_fileSystemPath, i_dnfex);
			}
			catch (System.IO.IOException i_ioex)
			{
				// すでに同名ファイルが存在する
				if (CDtFileSystemUtility.IsInnerCabinetPath(i_fileSystemPath, m_cabinetPath) && !CDtDMSCommonMethod.IsDiskFullCause(i_ioex)) // Boxでのみ有効
				{
					// Disk-full failures are excluded so they reach the caller as the original
					// IOException rather than as an access error.
					throw CDtAccessDeniedException.
						NewInstance("It failed in the creation of the directory because the destination directory was using. i_fileSystemPath=" + i_fileSystemPath, i_ioex);
				}
				throw;
			}
			catch (NotSupportedException i_nsex)
			{
				// 不正な引数
				throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_fileSystemPath=" + i_fileSystemPath, i_nsex);
			}
		}


		/// <summary>The method to waste the process of System.IO.File.Exists judge only.</summary>
		/// <remarks></remarks>
		protected static bool FileExistsWrap(string i_path)
		{
			return System.IO.File.Exists(i_path);
		}


		/// <summary>
		/// Open the File<br></br>
		/// Check the file existing, and do Close().
		/// </summary>
		/// <param name="i_path">path</param>
		/// <param name="i_access">FileAccess</param>
		/// <param name="i_share">FileShare</param>
		/// <returns>Always true</returns>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSArgumentException">
		/// Be notified when the argument is illegal. 
		/// </exception>
		/// <remarks></remarks>
		internal bool FileOpenWrapCheck(string i_path, SystemIo.FileAccess i_access, SystemIo.FileShare i_share)
		{
			SystemIo.FileStream file = null;
			try
			{
				// FileMode.Open is used only to test access and sharing. Inside the cabinet, an
				// access or sharing failure comes back already converted by
				// ExecuteSingleArgumentApi.
				file = (SystemIo.FileStream)ExecuteSingleArgumentApi(
							typeof(SystemIo.File), "Open", new object[] { i_path, SystemIo.FileMode.Open, i_access, i_share });

			}
			catch (SystemIo.FileNotFoundException) { }
			catch (SystemIo.DirectoryNotFoundException) { }
			catch (NotSupportedException i_nex)
			{
				throw CDtDMSArgumentException.
					NewInstance("Argument is illegal. i_path=" + i_path, i_nex);
			}
			finally
			{
				// 使わないのでClose,Dispose
				if (file != null)
				{
					file.Close();
					file.Dispose();
				}
			}

			// A missing file or folder is swallowed above, so true only means no exception
			// escaped, not that the file exists.
			return true;
		}

		/// <summary>
		/// Open the File
		/// </summary>
		/// <param name="i_path">path</param>
		/// <param name="i_mode">FileMode</param>
		/// <param name="i_access">FileAccess</param>
		/// <param name="i_share">FileShare</param>
		/// <returns>FileStream</returns>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtItemNotFoundException">
		/// Report the file is not found when the source file does not exist.
		/// </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSArgumentException">
		/// Be notified when the argument is illegal. 
		/// </exception>
		/// <remarks></remarks>
		internal SystemIo.FileStream FileOpenWrap(string i_path
										, SystemIo.FileMode i_mode
										, SystemIo.FileAccess i_access
										, SystemIo.FileShare i_share)
		{
			try
			{
				 // The caller owns the returned stream and must dispose it.
				 return (SystemIo.FileStream)ExecuteSingleArgumentApi(
											typeof(SystemIo.File), "Open", new object[] { i_path, i_mode, i_access, i_share });
			}
			catch (SystemIo.FileNotFoundException fnfex)
			{
				// Unlike the other wrappers, a missing file or folder maps to
				// CDtItemNotFoundException whether or not the path is inside the cabinet.
				throw CDtItemNotFoundException.
					NewInstance("argument file not found.", fnfex);
			}
			catch (SystemIo.DirectoryNotFoundException dnfex)
			{
				throw CDtItemNotFoundException.
					NewInstance("argument file not found.", dnfex);
			}
			catch (NotSupportedException nex)
			{
				throw CDtDMSArgumentException.
					NewInstance("Argument is illegal. i_path=" + i_path, nex);
			}
		}

		/// <summary>The method to waste the process of System.IO.Directory.Exists judge only.</summary>
		/// <remarks></remarks>
		protected static bool DirectoryExistsWrap(string i_path)
		{
			return System.IO.Directory.Exists(i_path);
		}
        /// <summary>
        ///ファイル一覧取得処理
        /// </summary>
        /// <param name="i_directoryPath">The full path to list.</param>
        /// <returns>ファイル名の配列</returns>
        /// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSArgumentException">Be notified when the argument is illegal. </exception>
        /// <exception cref="Selnevel.elroVo.DMS.Exception.CDtItemNotFoundException">The argument directory is not found. </exception>
        /// <remarks></remarks>
        internal string[] DirectoryGetFilesWrap(string i_directoryPath)
        {
            try
            {
                // Any IOException still unconverted here becomes an argument error. This includes
                // DirectoryNotFoundException for a path outside the cabinet and the IOException
                // raised when the path names a file.
                return (string[])ExecuteSingleArgumentApiItemNotFoundExceptionThrown(typeof(System.IO.Directory), "GetFiles", new object[] { i_directoryPath });
            }
            catch (IOException ioe)
            {
                // 指定されたパスの形式が無効です。
                throw CDtDMSArgumentException.
                    NewInstance("Argument is illegal. i_directoryPath=" + i_directoryPath, ioe);
            }
        }

        /// <summary>
        ///ディレクトリ一覧取得処理
        /// </summary>
        /// <param name="i_directoryPath">The full path to list.</param>
        /// <returns>フォルダ名の配列</returns>
        /// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSArgumentException">Be notified when the argument is illegal. </exception>
        /// <exception cref="Selnevel.elroVo.DMS.Exception.CDtItemNotFoundException">The argument directory is not found. </exception>
        /// <remarks></remarks>
        internal string[] DirectoryGetDirectoriesWrap(string i_directoryPath)
        {
            try
            {
                // Same rule as the file listing: any IOException left here becomes an argument
                // error.
                return (string[])ExecuteSingleArgumentApiItemNotFoundExceptionThrown(typeof(System.IO.Directory), "GetDirectories", new object[] { i_directoryPath });
            }
            catch (IOException ioe)
            {
                // 指定されたパスの形式が無効です。
                throw CDtDMSArgumentException.
                    NewInstance("Argument is illegal. i_directoryPath=" + i_directoryPath, ioe);
            }
        }

		/// <summary>
		/// ファイル一覧取得処理(配列を"直接"返却している)
		/// </summary>
		/// <param name="i_target">i_target</param>
		/// <returns>CDtFileInfoの配列で返却されます</returns>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtItemNotFoundException">The exception thrown when DirectoryNotFoundException was occurred.</exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtUnauthorizedAccessException">The exception thrown when UnauthorizedAccessException was occurred.</exception>
		/// <remarks></remarks>
		internal CDtFileInfo[] DirectoryInfoGetFilesWrap(CDtDirectoryInfo i_target)
		{
			try
			{
				// This is called directly rather than through reflection, so this method makes the
				// cabinet checks itself.
				return i_target.GetFiles();
			}
			catch (System.IO.DirectoryNotFoundException i_dnfex)
			{
				if (CDtFileSystemUtility.IsInnerCabinetPath(i_target.FullName, m_cabinetPath)) // Boxでのみ有効
				{
					throw CDtItemNotFoundException.NewInstance(
						"It failed in the enumeration of the file because the directory didn't exist. i_directoryPath="
						+ i_target.FullName, i_dnfex);
				}
				throw;
			}
			catch (System.IO.IOException iox)
			{
				// A null result means no conversion applied, and the original IOException is
				// rethrown.
				var dmsException = basicConvertIOException(iox, i_target.FullName);
				if (!Object.ReferenceEquals(dmsException, null))
				{
					throw dmsException;
				}
				throw;
			}
			catch (System.UnauthorizedAccessException)
			{
				if (CDtFileSystemUtility.IsInnerCabinetPath(i_target.FullName, m_cabinetPath)) // Boxでのみ有効
				{
					throw CDtUnauthorizedAccessException.
						NewInstance("UnauthorizedAccessException occured. i_cause=" + i_target.FullName);
				}
				throw;
			}
		}

		/// <summary>
		/// ディレクトリー一覧取得処理(配列を"直接"返却している)
		/// </summary>
		/// <param name="i_target">i_target</param>
		/// <returns>CDtDirectoryInfoの配列で返却されます</returns>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtItemNotFoundException">The exception thrown when DirectoryNotFoundException was occurred.</exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtUnauthorizedAccessException">The exception thrown when UnauthorizedAccessException was occurred.</exception>
		/// <remarks></remarks>
		internal CDtDirectoryInfo[] DirectoryInfoGetDirectoriesWrap(CDtDirectoryInfo i_target)
		{
			try
			{
				return i_target.GetDirectories();
			}
			catch (System.IO.DirectoryNotFoundException i_dnfex)
			{
				if (CDtFileSystemUtility.IsInnerCabinetPath(i_target.FullName, m_cabinetPath)) // Boxでのみ有効
				{
					throw CDtItemNotFoundException.NewInstance(
						"It failed in the enumeration of the file because the directory didn't exist. i_directoryPath="
						+ i_target.FullName, i_dnfex);
				}
				throw;
			}
			catch (System.IO.IOException iox)
			{
				var dmsException = basicConvertIOException(iox, i_target.FullName);
				if (!Object.ReferenceEquals(dmsException, null))
				{
					throw dmsException;
				}
				throw;
			}
			catch (System.UnauthorizedAccessException)
			{
				if (CDtFileSystemUtility.IsInnerCabinetPath(i_target.FullName, m_cabinetPath)) // Boxでのみ有効
				{
					throw CDtUnauthorizedAccessException.
						NewInstance("UnauthorizedAccessException occured. i_cause=" + i_target.FullName);
				}
				throw;
			}
		}





		/// <summary>
		///ファイル名の取得
		/// </summary>
		/// <param name="i_fileSystemPath">i_fileSystemPath</param>
		/// <remarks></remarks>
		internal string PathGetFileNameWrap(string i_fileSystemPath)
		{
			return (string)ExecuteSingleArgumentApi(typeof(System.IO.Path), "GetFileName", new object[] { i_fileSystemPath });
		}

		/// <summary>
		/// 親ディレクトリのフルパスを取得します。
		/// </summary>
		/// <param name="i_fileSystemPath">i_fileSystemPath</param>
		/// <remarks></remarks>
		internal string PathGetDirectoryNameWrap(string i_fileSystemPath)
		{
			return (string)ExecuteSingleArgumentApi(typeof(Path), "GetDirectoryName", new object[] { i_fileSystemPath });
		}

		/// <summary>
		/// ファイルの存在確認
		/// </summary>
		/// <param name="i_itemPath"></param>
		/// <remarks></remarks>
		private static bool fileExists(string i_itemPath)
		{
			string path = Path.GetDirectoryName(i_itemPath);
			string name = Path.GetFileName(i_itemPath);
			IList<string> list = Directory.GetFiles(path, name, SearchOption.TopDirectoryOnly);
			if (list.Count > 0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Process to the file system operation of the move.
		/// </summary>
		/// <param name="i_fileSystemSourcePath">File system source path.</param>
		/// <param name="i_fileSystemDestinationPath">File system destination Path.</param>
		/// <param name="i_force">Force the move processing with same name file.</param>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSArgumentException">Be notified when the argument is illegal. </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSDuplicatedException">
		/// Report occurrence of same name conflict by the operation to be performed.<br></br>
		/// At this exception, handling of the original exception has not been performed.
		/// </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSPathTooLongException">
		/// Throw when PathTooLongException occurred.
		/// </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtUnauthorizedAccessException">It was caught when an exception occurred by other than the above.</exception>
		/// <remarks></remarks>
        internal void FileMoveWrap(string i_fileSystemSourcePath, string i_fileSystemDestinationPath, bool i_force)
        {
            try
            {
				
				// Up to 11 attempts (i = 0 to 10) with a 500 ms pause before each retry, so a move
				// that keeps failing waits about 5 seconds in all before the last error escapes.
				for (int i = 0; i <= 10; i++)
				{
					try
					{
						// Only access failures and missing-file failures are retried. Any other
						// exception leaves the loop at once and goes to the outer handlers.
						ExecuteTwinArgumentApi(
							typeof(Selnevel.elroVo.DMS.Utility.CDtFile), "MoveEx",
							new object[] { i_fileSystemSourcePath, i_fileSystemDestinationPath, i_force });

                        break;
					}
                    catch (CDtUnauthorizedAccessException uex)
					{
						// The failure on the last attempt (i == 10) is rethrown unchanged instead
						// of sleeping again.
						if (i < 10)
						{
							// アクセス不可の場合、リトライする。（NAS対応)
							System.Threading.Thread.Sleep(500);
                            s_logger.LogWarning("file move failed. retry-count={0} : method={1} : ex={2} : message={3}", i,
								System.Reflection.MethodBase.GetCurrentMethod().Name, uex.GetType().Name, uex.Message);
						}
						else
						{
							throw;
						}
                    }
                    catch (System.IO.FileNotFoundException i_fnfex)
					{
						// fileExists lists the parent directory. If that parent is missing, its
						// DirectoryNotFoundException escapes this catch block and is handled by
						// the outer DirectoryNotFoundException clause.
						bool isSrcExists = fileExists(i_fileSystemSourcePath);
						bool isDestExists = fileExists(i_fileSystemDestinationPath);

						if (isSrcExists)
						{
							// If both files are present after a FileNotFoundException, the event
							// is logged and treated as a completed move, and the loop ends without
							// error.
							if (isDestExists)
							{
                                s_logger.LogWarning("file move success. Both SourceFile and DestFile exists. retry-count={0} : method={1} : ex={2} : message={3}", i,
									System.Reflection.MethodBase.GetCurrentMethod().Name, i_fnfex.GetType().Name, i_fnfex.Message);

								// 移動処理が成功してるのでループ抜ける
								break;
							}

							// Not Found(FileNotFoundException) 的なエラーであるが、ファイル存在確認を再度行った結果、NASの遅延によりエラーになっていると判定する
							if (i < 10)
							{
								// NAS遅延対応をおこなう為、リトライする。
								System.Threading.Thread.Sleep(500);
                                s_logger.LogWarning("file move failed. retry-count={0} : method={1} : ex={2} : message={3}", i,
									System.Reflection.MethodBase.GetCurrentMethod().Name, i_fnfex.GetType().Name, i_fnfex.Message);
							}
							else
							{
								// 移動先か移動元にファイルが存在しないケース
								// 不正な引数

								// Boxか判定
								if (CDtFileSystemUtility.IsInnerCabinetPath(i_fileSystemSourcePath, m_cabinetPath)) // Boxでのみ有効
								{
									throw CDtItemNotFoundException.NewInstance(
										"Retry count over. It failed in the movement of the file because the i_fileSystemSourcePath file didn't exist. i_fileSystemSourcePath=" +
										i_fileSystemSourcePath + ", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, i_fnfex);
								}
								// This rethrown FileNotFoundException is an IOException, so the
								// outer IOException clause catches it again. It may still become a
								// duplicate error there if the destination exists.
								throw;
							}
						}
						else
						{
							// Source gone and destination present counts as success even though
							// the move call reported a failure.
							if (isDestExists)
							{
                                s_logger.LogWarning("file move success. DestFile already exists. retry-count={0} : method={1} : ex={2} : message={3}", i,
									System.Reflection.MethodBase.GetCurrentMethod().Name, i_fnfex.GetType().Name, i_fnfex.Message);

								break;
							}

							// 移動先か移動元にファイルが存在しないケース
							// 不正な引数

							// Boxか判定
							if (CDtFileSystemUtility.IsInnerCabinetPath(i_fileSystemSourcePath, m_cabinetPath)) // Boxでのみ有効
							{
								// Neither file exists: this case is not retried and fails on the
								// first attempt.
								throw CDtItemNotFoundException.NewInstance(
									"It failed in the movement of the file because the i_fileSystemSourcePath and i_fileSystemDestinationPath file didn't exist. i_fileSystemSourcePath=" +
									i_fileSystemSourcePath + ", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, i_fnfex);
							}
							throw;
						}
					}
				}
			}
			catch (DirectoryNotFoundException i_dnfex)
			{
				// throwDirectoryNotFoundException never returns normally. It either throws
				// CDtItemNotFoundException or rethrows i_dnfex.
				throwDirectoryNotFoundException(i_fileSystemSourcePath, i_fileSystemDestinationPath, i_dnfex);
			}
			catch( System.IO.IOException i_ioex)
			{
				// すでに同名ファイルが存在する
				if (CDtFileSystemUtility.IsInnerCabinetPath(i_fileSystemDestinationPath, m_cabinetPath)) // Boxでのみ有効
				{
					// Both a file and a folder of the destination name count as a clash. Outside
					// the cabinet, or with no such entry, the original IOException is kept.
					if (File.Exists(i_fileSystemDestinationPath) || Directory.Exists(i_fileSystemDestinationPath))
					{
						// 重複エラー
						throw CDtLocalDuplicatedException.NewInstance(
							"It failed in the movement of the file because the destination file or directory has already existed. i_fileSystemSourcePath=" +
							i_fileSystemSourcePath + ", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, i_fileSystemDestinationPath, i_ioex);
					}
				}
				throw;
			}
			catch (NotSupportedException i_nsex)
			{
				// 不正な引数
				throw CDtDMSArgumentException.NewInstance("Argument was illegal. i_fileSystemSourcePath=" + i_fileSystemSourcePath + ", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, i_nsex);
			}
		}

		/// <summary>
		/// Process to the file system operation of the file delete.
		/// </summary>
		/// <param name="i_fileSystemPath">File system Path.</param>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSArgumentException">Be notified when the argument is illegal. </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtUnauthorizedAccessException">It was caught when an exception occurred by other than the above.</exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSPathTooLongException">
		/// Throw when PathTooLongException occurred.
		/// </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtItemNotFoundException">
		/// Report the file is not found when the source file does not exist.
		/// </exception>
		/// <remarks></remarks>
		internal void FileDeleteWrap(string i_fileSystemPath)
		{
			// The read-only flag is cleared first because File.Delete fails on a read-only file.
			// GetAttributes throws FileNotFoundException for a missing file, so unlike File.Delete
			// this method fails on a missing path, and that exception passes out unconverted.
			try
			{
				// 読み取り専用の属性をクリアしてから削除すること
                RemoveReadonlyAttribute(i_fileSystemPath);

				//Delete処理
				ExecuteSingleArgumentApiItemNotFoundExceptionThrown(typeof(System.IO.File), "Delete",
					new object[] { i_fileSystemPath });

			}
			catch (NotSupportedException nsex)
			{
				// 不正な引数
				throw CDtDMSArgumentException.
					NewInstance("i_fileSystemPath argument was illegal. i_fileSystemPath=" +
					i_fileSystemPath, nsex);
			}
		}

        internal void RemoveReadonlyAttribute(string destinationPath)
        {
            //Readonlyの属性をクリア
            FileAttributes attr = (FileAttributes)
                ExecuteSingleArgumentApiItemNotFoundExceptionThrown(typeof(System.IO.File), "GetAttributes", new object[] { destinationPath });                                                                   
            FileAttributes destAttr = attr;
            // The XOR uses ReadOnly only when that bit is set, so only the read-only bit is
            // cleared and all other bits stay. For example, ReadOnly | Archive (0x21) becomes
            // Archive (0x20). When the bit is not set the XOR uses 0 and nothing changes.
            destAttr = destAttr ^ (((attr & FileAttributes.ReadOnly) > 0) ? FileAttributes.ReadOnly : 0);
            // SetAttributes is skipped when nothing changed, so a file that was not read-only
            // costs only one file-system call.
            if (!destAttr.Equals(attr))
            {
                ExecuteSingleArgumentApiItemNotFoundExceptionThrown(typeof(System.IO.File), "SetAttributes", 
                    new object[] { destinationPath, destAttr });
            }
        }


		/// <summary>
		/// Process to the file system operation of the directory delete.
		/// </summary>
		/// <param name="i_fileSystemPath">File system Path.</param>
		/// <param name="i_recursive">Directory information recursive delete.</param>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSArgumentException">Be notified when the argument is illegal. </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtUnauthorizedAccessException">It was caught when an exception occurred by other than the above.</exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtItemLockedException">
		/// Throw when IOException occurred.
		/// </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSPathTooLongException">
		/// Throw when PathTooLongException occurred.
		/// </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtItemNotFoundException">
		/// Report the file is not found when the source file does not exist.
		/// </exception>
		/// <remarks></remarks>
       [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal void DirectoryDeleteWrap(string i_fileSystemPath, bool i_recursive)
        {
            try
            {
                // The recursive case uses deleteDirectory so every file goes through
                // FileDeleteWrap and loses its read-only flag before removal. The other case
                // passes false to Directory.Delete, which fails on a non-empty folder.
                if (i_recursive)
                {
                   //ディレクトリ配下のサブディレクトリをすべて削除する
                    deleteDirectory(i_fileSystemPath);
                }
                else
                {
                    //Delete処理
                    ExecuteSingleArgumentApiItemNotFoundExceptionThrown(typeof(System.IO.Directory), "Delete", 
                        new object[] { i_fileSystemPath, i_recursive });
                }
            }
            catch (System.IO.IOException i_ioex)
            {
                // 使用されている
                CDtDMSException dmsException = null;
                // Only HR_IO_ERROR inside the cabinet becomes an access error. Every other
                // IOException inside the cabinet is reported as a locked item, and outside it the
                // original is rethrown.
                int hr = Marshal.GetHRForException(i_ioex);
                if (hr == HR_IO_ERROR && CDtFileSystemUtility.IsInnerCabinetPath(i_fileSystemPath, m_cabinetPath)) // Boxでのみ有効
                {
                    dmsException = CDtUnauthorizedAccessException.NewInstance("It failed in the filesystem operation because of access denied error. i_path=" + i_fileSystemPath, i_ioex);
                }

                if (!Object.ReferenceEquals(dmsException, null))
                {
                    throw dmsException;
                }

                // Boxか判定
                if (CDtFileSystemUtility.IsInnerCabinetPath(i_fileSystemPath, m_cabinetPath)) // Boxでのみ有効
                {
                    throw CDtItemLockedException.NewInstance(
                        "It failed in the deletion of the directory because the file was using. i_fileSystemPath=" +
                        i_fileSystemPath, i_ioex);
                }
                throw;
            }
        }

        /// <summary>
        /// ディレクトリ配下のディレクトリを削除（再帰使用)
        /// </summary>
        internal void deleteDirectory(string directoryPath)
        {
            //ディレクトリ配下のすべてのディレクトリを取得
            string[] dirsPath = (string[])ExecuteSingleArgumentApiItemNotFoundExceptionThrown(
                                    typeof(System.IO.Directory), "GetDirectories", new object[] { directoryPath });

            // Subfolders are removed first, then this folder's files, then the folder itself,
            // because the single-argument Directory.Delete only removes an empty folder.
            foreach (string childDirsPath in dirsPath)
            {
                // A junction or symbolic link is removed as a link only; its target is not entered.
                FileAttributes childAttributes = (FileAttributes)ExecuteSingleArgumentApiItemNotFoundExceptionThrown(
                                    typeof(System.IO.File), "GetAttributes", new object[] { childDirsPath });
                if ((childAttributes & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint)
                {
                    ExecuteSingleArgumentApiItemNotFoundExceptionThrown(
                        typeof(System.IO.Directory), "Delete", new object[] { childDirsPath });
                    continue;
                }
                //ディレクトリ配下のすべてのディレクトリを削除
                deleteDirectory(childDirsPath);
            }

            //ファイル削除
            string[] filesPath = (string[])ExecuteSingleArgumentApiItemNotFoundExceptionThrown(
                                    typeof(System.IO.Directory), "GetFiles", new object[] { directoryPath });

            foreach (string filePath in filesPath)
            {
                //ファイル削除
                FileDeleteWrap(filePath);
            }

            //ディレクトリ削除
            ExecuteSingleArgumentApiItemNotFoundExceptionThrown(
                typeof(System.IO.Directory), "Delete", new object[] { directoryPath });
        }

        /// <summary>
        /// Execute the SystemIo static API. Throw the DMSException if the API have to throw the exception.
        /// </summary>
        /// <param name="i_type">Target type.</param>
        /// <param name="i_method">Target method.</param>
        /// <param name="i_args">Argument.</param>
        /// <remarks></remarks>
        protected Object ExecuteSingleArgumentApiItemNotFoundExceptionThrown(Type i_type, String i_method, params Object[] i_args)
        {
            // i_args[0] must be the path string, since it is cast for the cabinet check and the
            // message. DirectoryNotFoundException reaches this catch unchanged because
            // basicConvertIOException does not convert it.
            try
            {
                return ExecuteSingleArgumentApi(i_type, i_method, i_args);
            }
            catch (DirectoryNotFoundException dirnfex)
            {
                // パス名の一部が存在しない場合はCDtItemNotFoundExceptionを吐く
                // Boxか判定
                if (CDtFileSystemUtility.IsInnerCabinetPath((String)i_args[0], m_cabinetPath)) // Boxでのみ有効
                {
                    throw CDtItemNotFoundException.NewInstance(
                        "It failed in the enumeration of the directory because the directory didn't exist. i_directoryPath=" +
                        (String)i_args[0], dirnfex);
                }
                throw;
            }
        }

		/// <summary>
		/// Execute the SystemIo static API. Throw the DMSException if the API have to throw the exception.
		/// </summary>
		/// <param name="i_type">Target type.</param>
		/// <param name="i_method">Target method.</param>
		/// <param name="i_args">Argument.</param>
		/// <remarks></remarks>
		private Object ExecuteSingleArgumentApi(Type i_type, String i_method, params Object[] i_args)
		{
			try
			{
				// Catch order matters: ArgumentNullException must stay above ArgumentException,
				// and PathTooLongException above IOException, because each derives from the later
				// type. FileNotFoundException and DirectoryNotFoundException fall into the
				// IOException clause, carry neither HRESULT constant, and are rethrown unchanged
				// for the caller's own handling.
				return CDtDotNetIoApiWrapper.ExecuteStaticApi(i_type, i_method, i_args);
			}
			catch (UnauthorizedAccessException uaex)
			{
				// Boxか判定
				if (CDtFileSystemUtility.IsInnerCabinetPath((String)i_args[0], m_cabinetPath)) // Boxでのみ有効
				{
					// メッセージはシステムに依存
					throw CDtLocalUnauthorizedAccessException.NewInstance(
						"failed due to the problem of access authority. i_Path=" +
						(String)i_args[0],
						uaex,
						getDestItemCount((String)i_args[0]));
				}
				// Outside the cabinet the raw UnauthorizedAccessException is passed on.
				throw;
			}
			catch (ArgumentNullException anexx)
			{
				// 不正な引数
				throw CDtDMSArgumentException.NewInstance(
					"Argument is illegal. i_Path=" + (String)i_args[0], anexx);
			}
			catch (PathTooLongException ptlex)
			{
				throw CDtDMSArgumentException.NewInstance(
					"Argument is illegal. i_Path=" + (String)i_args[0], ptlex);
			}
			catch (ArgumentException aex)
			{
				// 不正な引数
				throw CDtDMSArgumentException.NewInstance(
					"Argument is illegal. i_Path=" + (String)i_args[0], aex);
			}
			catch (SystemIo.IOException ioex)
			{
				// アクセス拒否原因のExceptionを判別し、対応するCDtDMSExceptionへ変換
				CDtDMSException dmsException = basicConvertIOException(ioex, (String)i_args[0]);
				if (!Object.ReferenceEquals(dmsException, null))
				{
					throw dmsException;
				}
				throw;
			}
		}


        /// <summary>
        /// Execute the SystemIo static API. Throw the DMSException if the API have to throw the exception.
        /// </summary>
        /// <param name="i_type">Target type.</param>
        /// <param name="i_method">Target method.</param>
        /// <param name="i_args">Argument.</param>
        /// <remarks></remarks>
        protected Object ExecuteTwinArgumentApi(Type i_type, String i_method, params Object[] i_args)
        {
            try
            {
                // i_args[0] is the source and i_args[1] the destination; both are cast to string
                // in the handlers below.
                return CDtDotNetIoApiWrapper.ExecuteStaticApi(i_type, i_method, i_args);
            }
            catch (ArgumentNullException anex)
            {
                // 不正な引数
                throw CDtDMSArgumentException.NewInstance(
                    "Argument is null. i_fileSystemSourcePath=" + i_args[0] + ", i_fileSystemDestinationPath=" + i_args[1], anex);
            }
            catch (ArgumentException aex)
            {
                // 不正な引数
                throw CDtDMSArgumentException.NewInstance(
                    "Argument is illegal. i_fileSystemSourcePath=" + i_args[0] + ", i_fileSystemDestinationPath=" + i_args[1], aex);
            }
            catch (UnauthorizedAccessException uaex)
            {
                // 不正な引数か, アクセス拒否
                throwUnauthorizedAccessException(
                    (String)i_args[0], (String)i_args[1], uaex);
                // throwUnauthorizedAccessException returns normally when no cabinet path
                // qualifies, and this then rethrows the original UnauthorizedAccessException.
                throw;
            }
            catch (PathTooLongException ptlex)
            {
                throw CDtDMSArgumentException.NewInstance(
                    "Argument is illegal. i_fileSystemSourcePath=" + i_args[0] + ", i_fileSystemDestinationPath=" + i_args[1], ptlex);
            }
            catch (System.IO.IOException ioex)
            {
                //この場合、どちらでおこったか判定できないので、現在は両方調べている状態
                String causePath = string.Empty;
                // The source is blamed only when the message contains the source path. Otherwise
                // the destination is taken as the cause, including when the message names neither
                // path.
                if (hasPathString(ioex.Message, (String)i_args[0]))
                {
                    causePath = (String)i_args[0];
                }
                else
                {
                    causePath = (String)i_args[1];
                }
                // An access-denied result carries the item count of the destination's parent
                // folder even when the source is the cause.
                CDtDMSException dmsException = basicConvertIOExceptionForTwinArgument(ioex, causePath, (String)i_args[1]);
                if (!Object.ReferenceEquals(dmsException, null))
                {
                    throw dmsException;
                }
                throw;
            }
        }


		/// <summary>
		///  Single argument の API として呼び出す. Exception に対する handling を行うので,
		///  同じ処理を行う場合はこのメソッドを使用する.
		/// </summary>
		/// <param name="i_type">Target type.</param>
		/// <param name="i_method">Target method.</param>
		/// <param name="i_args">Argument.</param>
		/// <remarks></remarks>
		private static Object ExecuteStaticApi(Type i_type, String i_method, params Object[] i_args)
		{
            try
            {
                // The member is invoked by name on a null target, so only public static methods of
                // i_type can bind. The overload is chosen from the count and runtime types of
                // i_args; for example string, string, bool selects File.Copy(string, string,
                // bool).
                return i_type.InvokeMember(i_method, BindingFlags.InvokeMethod, null, null, i_args, System.Globalization.CultureInfo.InvariantCulture);
            }
			catch (TargetInvocationException tiex)
			{
				// Reflection wraps whatever the invoked method throws in
				// TargetInvocationException. Rethrowing the inner exception lets the typed catch
				// clauses in every caller match the real IOException, UnauthorizedAccessException
				// and so on; without it none of them would ever fire.
				throw tiex.InnerException;
			}
		}

		/// <summary>
		/// Process to the get attributes operation of the file.
		/// </summary>
		/// <param name="i_targetPath">File system Path.</param>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSArgumentException">Be notified when the argument is illegal. </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSPathTooLongException">
		/// Throw when PathTooLongException occurred.
		/// </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtItemNotFoundException">
		/// Report the file is not found when the source file does not exist.
		/// </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtUnauthorizedAccessException">It was caught when an exception occurred by other than the above.</exception>
		/// <remarks></remarks>
		internal SystemIo.FileAttributes GetAttributesWrap(string i_targetPath)
		{
			try
			{
				return (SystemIo.FileAttributes)ExecuteSingleArgumentApi(typeof(SystemIo.File), "GetAttributes", new object[] { i_targetPath });
			}
			catch (System.IO.FileNotFoundException fnfex)
			{
				// Boxか判定
				if (CDtFileSystemUtility.IsInnerCabinetPath(
										i_targetPath, m_cabinetPath)) // Boxでのみ有効
				{
					// ファイル不在
					throw CDtItemNotFoundException.NewInstance(
						"It failed in the GetAttributes of the file because the i_targetPath file didn't exist. i_targetPath=" +
						i_targetPath, fnfex);
				}
				throw;
			}
			catch (System.IO.DirectoryNotFoundException dnfex)
			{
				// Boxか判定
				if (CDtFileSystemUtility.IsInnerCabinetPath(
										i_targetPath, m_cabinetPath)) // Boxでのみ有効
				{
					// ファイル不在
					throw CDtItemNotFoundException.NewInstance(
						"It failed in the GetAttributes of the file because the i_targetPath file didn't exist. i_targetPath=" +
						i_targetPath, dnfex);
				}
				throw;
			}
			catch (NotSupportedException nsex)
			{
				throw CDtDMSArgumentException.NewInstance(
					"Argument was illegal. i_targetPath=" + i_targetPath, nsex);
			}
		}

		/// <summary>
		/// Process to the set attributes operation of the file.
		/// </summary>
		/// <param name="i_targetPath">File system Path.</param>
		/// <param name="i_fileAttributes">File attributes</param>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSArgumentException">Be notified when the argument is illegal. </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSPathTooLongException">
		/// Throw when PathTooLongException occurred.
		/// </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtItemNotFoundException">
		/// Report the file is not found when the source file does not exist.
		/// </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtUnauthorizedAccessException">It was caught when an exception occurred by other than the above.</exception>
		/// <remarks></remarks>
		internal void SetAttributesWrap(string i_targetPath, SystemIo.FileAttributes i_fileAttributes)
		{
			try
			{
				ExecuteSingleArgumentApi(typeof(SystemIo.File), "SetAttributes",
					new object[] { i_targetPath, i_fileAttributes });
			}
			catch (System.IO.FileNotFoundException fnfex)
			{
				// Boxか判定
				if (CDtFileSystemUtility.IsInnerCabinetPath(
										i_targetPath, m_cabinetPath)) // Boxでのみ有効
				{
					// ファイル不在
					throw CDtItemNotFoundException.NewInstance(
						"It failed in the SetAttribute of the file because the i_targetPath file didn't exist. i_targetPath=" +
						i_targetPath + ", i_fileAttributes=" + i_fileAttributes, fnfex);
				}
				throw;
			}
			catch (System.IO.DirectoryNotFoundException dnfex)
			{
				// Boxか判定
				if (CDtFileSystemUtility.IsInnerCabinetPath(
										i_targetPath, m_cabinetPath)) // Boxでのみ有効
				{
					// ファイル不在
					throw CDtItemNotFoundException.NewInstance(
						"It failed in the SetAttributes of the file because the i_targetPath file didn't exist. i_targetPath=" +
						i_targetPath + ", i_fileAttributes=" + i_fileAttributes, dnfex);
				}
				throw;
			}
			catch (NotSupportedException nsex)
			{
				throw CDtDMSArgumentException.NewInstance(
					"Argument was illegal. i_targetPath=" + i_targetPath +
					", i_fileAttributes=" + i_fileAttributes, nsex);
			}
		}


		/// <summary>
		/// ファイルのコピー。（コピー元を読み込みモードで開けない場合は、.NET標準のCOPY処理を行う)
		/// </summary>
		/// <param name="i_fileSystemSourcePath">File system source path.</param>
		/// <param name="i_fileSystemDestinationPath">File system destination path.</param>
		/// <param name="i_destFileStream">Destination file Stream(処理終了後はDisposeされます)</param>
		/// <returns>StreamCopy実行=TRUE, .NET標準のCopy実行=False</returns>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSArgumentException">Be notified when the argument is illegal. </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtUnauthorizedAccessException">It was caught when an exception occurred by other than the above.</exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSPathTooLongException">
		/// Throw when PathTooLongException occurred.
		/// </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSDuplicatedException">
		/// Report occurrence of same name conflict by the operation to be performed.<br></br>
		/// At this exception, handling of the original exception has not been performed.
		/// </exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtItemNotFoundException">
		/// Report the file is not found when the source file does not exist.
		/// </exception>
		/// <remarks>dmsFileCopy FileSystemUrl FileSystemUrl</remarks>
		internal bool StreamCopyWrap(string i_fileSystemSourcePath,
									string i_fileSystemDestinationPath,
									System.IO.FileStream i_destFileStream)
		{
			// 読み込みモードでファイルを開けるかどうか判定する
			FileShare fs = tryOpenReadFile(i_fileSystemSourcePath);

			// 開けない場合はStreamコピーを行わない。
			if (fs == FileShare.None)
			{
				if (i_destFileStream != null)
				{
					i_destFileStream.Dispose();
				}
				// FileDeleteWrap throws when the destination is missing, because GetAttributes
				// fails first. Every exception here is therefore ignored, and the copy below
				// overwrites any remaining file.
				try
				{
					// 転送先ファイルを削除する
					FileDeleteWrap(i_fileSystemDestinationPath);
				}
				catch (System.Exception)
				{
					// 転送先ファイルが存在しない場合の対処
				}
				// OSのコピー処理を使う
				FileCopyWrap(i_fileSystemSourcePath, i_fileSystemDestinationPath, true);

				// OSのCopy処理を使ったので、Falseを返します
				return false;
			}

			// i_destFileStream is taken over here: the second using disposes it, so the caller
			// must not use it afterwards. The last write time is copied only after both streams
			// are closed, so the final flush on close cannot change it afterwards.
			try
			{
				// Streamコピーを使う
				using (System.IO.FileStream fsSorce = SystemIo.File.Open(
					i_fileSystemSourcePath, SystemIo.FileMode.Open, SystemIo.FileAccess.Read, fs))
				using (System.IO.FileStream fsDist = i_destFileStream)
				{
					// ファイルのバイトコピーを行う
					byte[] buffer = new byte[32768];
					int received = 0;
					do
					{
						// Read returns 0 only at end of file, and the final zero-byte Write does
						// nothing. A 70,000-byte file is read as 32,768, 32,768, 4,464 and 0
						// bytes.
						received = fsSorce.Read(buffer, 0, buffer.Length);
						fsDist.Write(buffer, 0, received);
					} while (received > 0);
				}

				// 最終更新日時を同期する
				setLastWriteTime(i_fileSystemDestinationPath, File.GetLastWriteTime(i_fileSystemSourcePath));
			}
			catch (ArgumentNullException nulex)
			{
				// 不正な引数
				throw CDtDMSArgumentException.NewInstance(
					"Argument is null. i_fileSystemSourcePath=" + i_fileSystemSourcePath +
					", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, nulex);
			}
			catch (ArgumentException aex)
			{
				// 不正な引数
				throw CDtDMSArgumentException.NewInstance(
					"Argument is illegal. i_fileSystemSourcePath=" + i_fileSystemSourcePath +
					", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, aex);
			}
			catch (UnauthorizedAccessException uaex)
			{
				// 不正な引数か, アクセス拒否
				throwUnauthorizedAccessException(i_fileSystemSourcePath, i_fileSystemDestinationPath, uaex);
				// throwUnauthorizedAccessException returns when no cabinet path qualifies, and the
				// original exception is then rethrown here.
				throw;
			}
			catch (PathTooLongException pex)
			{
				// 不正な引数
				throw CDtDMSArgumentException.NewInstance(
					"Argument is illegal. i_fileSystemSourcePath=" + i_fileSystemSourcePath +
					", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, pex);
			}
			catch (DirectoryNotFoundException i_dnfex)
			{
				// This call always throws, either a converted exception or the original one.
				throwDirectoryNotFoundException(i_fileSystemSourcePath, i_fileSystemDestinationPath, i_dnfex);
			}
			catch (System.IO.FileNotFoundException fex)
			{
				// Boxか判定
				if (CDtFileSystemUtility.IsInnerCabinetPath(i_fileSystemSourcePath, m_cabinetPath)) // Boxでのみ有効
				{
					throw CDtItemNotFoundException.NewInstance(
						"It failed in the copy of the file because the i_fileSystemSourcePath file didn't exist. i_fileSystemSourcePath=" +
						i_fileSystemSourcePath + ", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, fex);
				}
				throw;
			}
			catch (IOException ioex)
			{
				//この場合、どちらでおこったか判定できないので、現在は両方調べている状態
				string causePath = string.Empty;
				// The destination is blamed unless the message names the source.
				// basicConvertIOException is used here rather than the twin variant, so an access
				// error carries no destination item count.
				if (hasPathString(ioex.Message, i_fileSystemSourcePath))
				{
					causePath = i_fileSystemSourcePath;
				}
				else
				{
					causePath = i_fileSystemDestinationPath;
				}

				CDtDMSException dmsException = basicConvertIOException(ioex, causePath);
				if (!Object.ReferenceEquals(dmsException, null))
				{
					throw dmsException;
				}
				throw;
			}
			catch (NotSupportedException nsex)
			{
				// 不正な引数
				throw CDtDMSArgumentException.NewInstance(
					"Argument is illegal. i_fileSystemSourcePath=" + i_fileSystemSourcePath + ", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, nsex);
			}
			// StreamCopyを使ったので、Trueを返します
			return true;
		}

		/// <summary>
		/// ファイルの最終更新日時を同期する
		/// </summary>
		/// <param name="i_fileSystemDestinationPath">File system destination path.</param>
		/// <param name="i_dateTime">最終更新日時</param>
		/// <remarks></remarks>
		private static void setLastWriteTime(
			string i_fileSystemDestinationPath, DateTime i_dateTime)
		{
			// At most three attempts (i = 0 to 2). Only FileNotFoundException is retried, and
			// CDtCommonFunctions.RetryCehck decides whether another attempt follows. The break
			// after a successful call ends the loop.
			for (int i = 0; i <= 2; i++)
			{
				try
				{
					SystemIo.File.SetLastWriteTime(
						i_fileSystemDestinationPath,
						i_dateTime);
				}
				catch (FileNotFoundException)
				{
					// ファイルが見つからない場合はリトライする
					if (CDtCommonFunctions.RetryCehck(i, 2, 1000))
					{
						continue;
					}
					throw;
				}
				break;
			}
		}
		/// <summary>
		/// 指定したファイルを、読み込みモードでオープンし、ありうるシェアモードを返します
		/// </summary>
		/// <param name="i_openFilePath">Open to the read-mode file (Path)</param>
		/// <returns>FileShare</returns>
		/// <remarks></remarks>
		private static System.IO.FileShare tryOpenReadFile(string i_openFilePath)
		{
			// The file is probed with FileShare.Read first, which fails while another handle has
			// write access, then with ReadWrite. A successful probe never yields FileShare.None,
			// so None signals that the file cannot be opened for reading. A missing file is an
			// IOException and also yields None.
			FileShare fileShare = FileShare.None;

			try
			{
				fileShare = System.IO.FileShare.Read;
				using (System.IO.FileStream streamTest
					= new System.IO.FileStream(
						i_openFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, fileShare))
				{
				}
				return fileShare;
			}
			catch (System.Security.SecurityException)
			{
				//セキュリティエラー
			}
			catch (System.UnauthorizedAccessException)
			{
				// アクセス拒否
			}
			catch (System.IO.IOException)
			{
				// 指定のファイルを開くことができませんでした→Readを拒否されている場合
			}

			try
			{
				fileShare = System.IO.FileShare.ReadWrite;
				using (System.IO.FileStream streamTest
					= new System.IO.FileStream(
						i_openFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, fileShare))
				{
				}
				return fileShare;
			}
			catch (System.Security.SecurityException)
			{
				// セキュリティエラー
			}
			catch (System.UnauthorizedAccessException)
			{
				// アクセス拒否
			}
			catch (System.IO.IOException)
			{
				// 指定のファイルを開くことができませんでした→ReadWriteを拒否されている場合
			}

			return System.IO.FileShare.None;
		}





		/// <summary>
		/// Process the UnauthorizedAccessException. Report the argument cause or other access denied cause.
		/// </summary>
		/// <param name="srcPath">source path.</param>
		/// <param name="destPath">destination path.</param>
		/// <param name="i_uaex">exception.</param>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtUnauthorizedAccessException">The access denied error cause may other than argument.</exception>
		/// <remarks></remarks>
		private void throwUnauthorizedAccessException(string srcPath, string destPath, UnauthorizedAccessException i_uaex)
		{
			// Boxか判定
			bool isSrcBox = CDtFileSystemUtility.IsInnerCabinetPath(srcPath, m_cabinetPath);
			bool isDestBox = CDtFileSystemUtility.IsInnerCabinetPath(destPath, m_cabinetPath);

			// If both paths are inside the cabinet, the exception is converted without reading the
			// message. If only one is inside, it is converted only when the message names that
			// path. Otherwise the method returns and the caller rethrows.
			if (isSrcBox && isDestBox)
			{
				// メッセージはシステムに依存
				throw CDtLocalUnauthorizedAccessException.NewInstance(
					"It failed at filesystem operation due to the problem of the access authority. i_fileSystemSourcePath=" +
					srcPath + ", i_fileSystemDestinationPath=" + destPath,
					i_uaex, getDestItemCount(destPath));
			}
			if (isSrcBox || isDestBox)
			{
				if (hasPathString(i_uaex.Message, srcPath) && isSrcBox)
				{
					// メッセージはシステムに依存
					throw CDtLocalUnauthorizedAccessException.NewInstance(
						"It failed at filesystem operation due to the problem of the access authority. i_fileSystemSourcePath=" +
						srcPath + ", i_fileSystemDestinationPath=" + destPath,
						i_uaex, getDestItemCount(destPath));
				}
				if (hasPathString(i_uaex.Message, destPath) && isDestBox)
				{
					// メッセージはシステムに依存
					throw CDtLocalUnauthorizedAccessException.NewInstance(
						"It failed at filesystem operation due to the problem of the access authority. i_fileSystemSourcePath=" +
						srcPath + ", i_fileSystemDestinationPath=" + destPath,
						i_uaex, getDestItemCount(destPath));
				}
			}
		}

		/// <summary>
		/// 宛先の親ディレクトリ内のアイテム数を取得する（取得できない場合は-1）
		/// </summary>
		/// <param name="i_destPath"></param>
		/// <returns></returns>
		/// <remarks></remarks>
		protected static int getDestItemCount(string i_destPath)
		{
			// -1 means the count could not be taken, since any exception is swallowed. The count
			// is the direct files plus folders of the parent of i_destPath; 3 files and 2 folders
			// give 5.
			int count = -1;
			try{
				CDtDirectoryInfo dirInfo = new CDtDirectoryInfo(i_destPath);
				CDtFileInfo[] files = dirInfo.Parent.GetFiles();
				CDtDirectoryInfo[] dynamicDirs = dirInfo.Parent.GetDirectories();
				count = files.Length + dynamicDirs.Length;
			}catch(System.Exception){}
			return count;
		}

		/// <summary>
		/// 指定した例外メッセージに、指定したパス文字列が含まれているかどうか
		/// </summary>
		/// <param name="exceptionMessage"></param>
		/// <param name="targetPathString"></param>
		/// <returns></returns>
		/// <remarks></remarks>
		private static bool hasPathString(string exceptionMessage, string targetPathString)
		{
			// "\"と"/"の区別を吸収する。
			string compPath = CDtCommonFunctions.ReplaceSlashFromEn(targetPathString);
			// This is a case-insensitive ordinal substring search, with separators normalized in
			// both strings.
			if (CDtCommonFunctions.ReplaceSlashFromEn(exceptionMessage).IndexOf(compPath, StringComparison.OrdinalIgnoreCase) == -1)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Process the DirectoryNotFoundException. Report the argument cause or rethrow the original exception.
		/// </summary>
		/// <param name="srcPath">source path.</param>
		/// <param name="destPath">destination path.</param>
		/// <param name="i_dnfex">exception.</param>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtItemNotFoundException">The directory of the argument was not found.</exception>
		/// <remarks></remarks>
		private void throwDirectoryNotFoundException(string srcPath, string destPath, DirectoryNotFoundException i_dnfex)
		{
			// Boxか判定
			bool isSrcBox = CDtFileSystemUtility.IsInnerCabinetPath(srcPath, m_cabinetPath);
			bool isDestBox = CDtFileSystemUtility.IsInnerCabinetPath(destPath, m_cabinetPath);

			// Same three-way rule as throwUnauthorizedAccessException. The difference is that this
			// method ends by rethrowing instead of returning.
			if (isSrcBox && isDestBox)
			{
				// メッセージはシステムに依存
				throw CDtItemNotFoundException.NewInstance(
					"It failed at file io logics because the arguments were illegal. i_fileSystemSourcePath=" +
					srcPath + ", i_fileSystemDestinationPath=" + destPath, i_dnfex);
			}
			if (isSrcBox || isDestBox)
			{
				if (hasPathString(i_dnfex.Message, srcPath) && isSrcBox)
				{
					// メッセージはシステムに依存
					throw CDtItemNotFoundException.NewInstance(
						"It failed at file io logics because the arguments were illegal. i_fileSystemSourcePath=" +
						srcPath + ", i_fileSystemDestinationPath=" + destPath, i_dnfex);
				}
				if (hasPathString(i_dnfex.Message, destPath) && isDestBox)
				{
					// メッセージはシステムに依存
					throw CDtItemNotFoundException.NewInstance(
						"It failed at file io logics because the arguments were illegal. i_fileSystemSourcePath=" +
						srcPath + ", i_fileSystemDestinationPath=" + destPath, i_dnfex);
				}
			}
			// Rethrowing the same object keeps the DirectoryNotFoundException type for paths
			// outside the cabinet or not named in the message.
			throw i_dnfex;
		}

		/// <summary>
        /// Common process to convert the IOException
        /// </summary>
        /// <param name="i_ioex">IOException</param>
        /// <param name="i_causePath">Cause path.</param>
        /// <exception cref="Selnevel.elroVo.DMS.Exception.CDtItemLockedException">Failed in the operation because the file was using.</exception>
        /// <exception cref="Selnevel.elroVo.DMS.Exception.CDtUnauthorizedAccessException">The exception was notified when the call was made after access rights were insufficient error.</exception>
        /// <remarks></remarks>
        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected CDtDMSException basicConvertIOException(System.IO.IOException i_ioex, string i_causePath)
        {
			// Only the access-denied and sharing-violation HRESULTs are recognized, and only for
			// paths inside the cabinet. Null is returned otherwise, and every caller must then
			// rethrow the original.
			CDtDMSException dmsException = null;
			int hr = Marshal.GetHRForException(i_ioex);
            if (hr == HR_ACCESS_DENIED
                && CDtFileSystemUtility.IsInnerCabinetPath(i_causePath, m_cabinetPath))
            {
                dmsException = CDtUnauthorizedAccessException.NewInstance("It failed in the filesystem operation because of access denied error. i_path=" + i_causePath, i_ioex);
            }
            else if (hr == HR_SHARING_VIOLATION)
            {
                if (CDtFileSystemUtility.IsInnerCabinetPath(i_causePath, m_cabinetPath))
                {
                    dmsException = CDtItemLockedException.NewInstance("It failed in the filesystem operation because the source file had been used by another process. i_path=" + i_causePath, i_ioex);
                }
            }
            return dmsException;
        }


		/// <summary>
		/// Common process to convert the IOException(For dual argument api)
		/// </summary>
		/// <param name="i_ioex">IOException</param>
		/// <param name="i_causePath">Cause path.</param>
		/// <param name="i_destPath">Destination path.</param>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtItemLockedException">Failed in the operation because the file was using.</exception>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtUnauthorizedAccessException">The exception was notified when the call was made after access rights were insufficient error.</exception>
		/// <remarks></remarks>
		[SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		private CDtDMSException basicConvertIOExceptionForTwinArgument(System.IO.IOException i_ioex, string i_causePath, string i_destPath)
		{
			CDtDMSException dmsException = null;
			int hr = Marshal.GetHRForException(i_ioex);
			if (hr == HR_ACCESS_DENIED
				&& CDtFileSystemUtility.IsInnerCabinetPath(i_causePath, m_cabinetPath))
			{
				// Unlike the single-path variant, this result carries the item count of the
				// destination's parent folder.
				dmsException = CDtLocalUnauthorizedAccessException.NewInstance(
					"It failed in the filesystem operation because of access denied error. i_path=" + i_causePath, i_ioex, getDestItemCount(i_destPath));
			}
			else if (hr == HR_SHARING_VIOLATION)
			{
				if (CDtFileSystemUtility.IsInnerCabinetPath(i_causePath, m_cabinetPath))
				{
					dmsException = CDtItemLockedException.NewInstance("It failed in the filesystem operation because the source file had been used by another process. i_path=" + i_causePath, i_ioex);
				}
			}
			return dmsException;
		}
		#endregion
	}
}
