using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library.Lock;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DMS.SMB
{
	/// <summary>
	/// The class for the .NET IO API of the network (SMB) library.
	/// Converts the exceptions of the .NET IO API into DMS exceptions for paths inside the
	/// library (cabinet); outside it the original exception is passed on.
	/// </summary>
	/// <remarks>This class is internal class, and not thread-safe.</remarks>
	internal class CDtDotNetIoApiWrapper
	{
		#region 定数
		// HRESULT values of IOException
		private const int HR_ACCESS_DENIED = unchecked((int)0x80070005);
		private const int HR_SHARING_VIOLATION = unchecked((int)0x80070020);
		private const int HR_IO_ERROR = unchecked((int)0x80131620);

		/// <summary>Attempts of FileDeleteWrapWithRetry.</summary>
		private const int DELETE_RETRY_COUNT = 10;

		/// <summary>Wait in milliseconds between two attempts of FileDeleteWrapWithRetry.</summary>
		private const int DELETE_RETRY_WAIT_TIME = 500;

		/// <summary>Resolution of a FAT32 write time, in milliseconds.</summary>
		private const int FAT32_TIME_RESOLUTION = 2000;
		#endregion

		#region Variables and Properties
		/// <summary>Logger.</summary>
		protected static CIwLogger s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");

		/// <summary>Root path of the Cabinet.</summary>
		protected string m_cabinetPath;

		/// <summary>Whether the library's share is a FAT32 volume (write times kept to 2 seconds).</summary>
		protected bool m_isFat32;
		#endregion

		/// <summary>
		/// Class initialization
		/// </summary>
		/// <param name="i_cabinetPath">Cabinet Path</param>
		/// <param name="i_isFat32">Whether the library's share is a FAT32 volume.</param>
		/// <exception cref="Selnevel.elroVo.DMS.Exception.CDtDMSNotFoundException">The exception thrown when the argument was null.</exception>
		internal CDtDotNetIoApiWrapper(string i_cabinetPath, bool i_isFat32)
		{
			if (i_cabinetPath == null)
			{
				throw CDtDMSNotFoundException.NewInstance("illegal argument cabinet root path:=" + i_cabinetPath);
			}
			m_cabinetPath = i_cabinetPath;
			m_isFat32 = i_isFat32;
		}

		#region 存在確認
		/// <summary>The method to waste the process of System.IO.File.Exists judge only.</summary>
		protected static bool FileExistsWrap(string i_path)
		{
			return File.Exists(i_path);
		}

		/// <summary>The method to waste the process of System.IO.Directory.Exists judge only.</summary>
		protected static bool DirectoryExistsWrap(string i_path)
		{
			return Directory.Exists(i_path);
		}

		/// <summary>
		/// Number of files and folders beside i_destPath (in its parent folder); -1 when it cannot
		/// be counted.
		/// </summary>
		protected static int getDestItemCount(string i_destPath)
		{
			int count = -1;
			try
			{
				CDtDirectoryInfo dirInfo = new CDtDirectoryInfo(i_destPath);
				count = dirInfo.Parent.GetFiles().Length + dirInfo.Parent.GetDirectories().Length;
			}
			catch (System.Exception) { }
			return count;
		}
		#endregion

		#region ディレクトリ
		/// <summary>
		/// Creates all directories and subdirectories in the specified path unless they already exist.
		/// </summary>
		/// <param name="i_fileSystemPath">File system Path.</param>
		/// <exception cref="CDtDMSArgumentException">Be notified when the argument is illegal.</exception>
		/// <exception cref="CDtAccessDeniedException">The folder could not be made inside the cabinet.</exception>
		internal void DirectoryCreateDirectoryWrap(string i_fileSystemPath)
		{
			try
			{
				executeSingle(i_fileSystemPath, () => Directory.CreateDirectory(i_fileSystemPath));
			}
			catch (DirectoryNotFoundException i_dnfex)
			{
				throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_fileSystemPath=" + i_fileSystemPath, i_dnfex);
			}
			catch (IOException i_ioex)
			{
				// A disk-full failure reaches the caller as the original IOException.
				if (isInnerCabinetPath(i_fileSystemPath) && !CDtDMSCommonMethod.IsDiskFullCause(i_ioex))
				{
					throw CDtAccessDeniedException.NewInstance("It failed in the creation of the directory because the destination directory was using. i_fileSystemPath=" + i_fileSystemPath, i_ioex);
				}
				throw;
			}
			catch (NotSupportedException i_nsex)
			{
				throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_fileSystemPath=" + i_fileSystemPath, i_nsex);
			}
		}

		/// <summary>
		/// Deletes a folder; with i_recursive everything below it first (read-only files too).
		/// </summary>
		/// <param name="i_fileSystemPath">Folder path.</param>
		/// <param name="i_recursive">Whether the folder's contents are deleted too.</param>
		/// <exception cref="CDtItemLockedException">A file inside the cabinet is in use.</exception>
		internal void DirectoryDeleteWrap(string i_fileSystemPath, bool i_recursive)
		{
			DirectoryDeleteWrap(i_fileSystemPath, i_recursive, null, default(CancellationToken));
		}

		/// <summary>
		/// Deletes a folder; with i_recursive everything below it first, each file's name reported
		/// to i_progress. A cancellation stops before the next file (what is deleted stays deleted).
		/// </summary>
		/// <param name="i_fileSystemPath">Folder path.</param>
		/// <param name="i_recursive">Whether the folder's contents are deleted too.</param>
		/// <param name="i_progress">Receives the name of each file deleted; may be null.</param>
		/// <param name="i_cancellationToken">Cancels the deletion.</param>
		/// <exception cref="CDtOperationCanceledException">The deletion was cancelled.</exception>
		internal void DirectoryDeleteWrap(string i_fileSystemPath, bool i_recursive, IProgress<string> i_progress, CancellationToken i_cancellationToken)
		{
			try
			{
				if (i_recursive)
				{
					deleteDirectory(i_fileSystemPath, i_progress, i_cancellationToken);
				}
				else
				{
					executeSingleItemNotFound(i_fileSystemPath, () => Directory.Delete(i_fileSystemPath, false));
				}
			}
			catch (IOException i_ioex)
			{
				if (isInnerCabinetPath(i_fileSystemPath))
				{
					if (Marshal.GetHRForException(i_ioex) == HR_IO_ERROR)
					{
						throw CDtUnauthorizedAccessException.NewInstance("It failed in the filesystem operation because of access denied error. i_path=" + i_fileSystemPath, i_ioex);
					}
					throw CDtItemLockedException.NewInstance("It failed in the deletion of the directory because the file was using. i_fileSystemPath=" + i_fileSystemPath, i_ioex);
				}
				throw;
			}
		}

		/// <summary>Subfolders first, then the files, then the folder itself.</summary>
		private void deleteDirectory(string i_directoryPath, IProgress<string> i_progress, CancellationToken i_cancellationToken)
		{
			foreach (string childDirectory in DirectoryGetDirectoriesWrap(i_directoryPath))
			{
				// A junction or symbolic link is removed as a link only; its target is not entered.
				if ((GetAttributesWrap(childDirectory) & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint)
				{
					executeSingleItemNotFound(childDirectory, () => Directory.Delete(childDirectory));
					continue;
				}
				deleteDirectory(childDirectory, i_progress, i_cancellationToken);
			}
			foreach (string filePath in DirectoryGetFilesWrap(i_directoryPath))
			{
				if (i_cancellationToken.IsCancellationRequested)
				{
					throw new CDtOperationCanceledException("CancellationRequested!", (int)CDtOperationCanceledException.CancelType.CancelAfterDone);
				}
				if (i_progress != null)
				{
					i_progress.Report(Path.GetFileName(filePath));
				}
				FileDeleteWrap(filePath);
			}
			executeSingleItemNotFound(i_directoryPath, () => Directory.Delete(i_directoryPath));
		}

		/// <summary>
		/// Full paths of the folder's files.
		/// </summary>
		/// <exception cref="CDtDMSArgumentException">The path is no folder (or illegal).</exception>
		/// <exception cref="CDtItemNotFoundException">The folder inside the cabinet is not found.</exception>
		internal string[] DirectoryGetFilesWrap(string i_directoryPath)
		{
			try
			{
				return (string[])executeSingleItemNotFound(i_directoryPath, () => Directory.GetFiles(i_directoryPath));
			}
			catch (IOException ioe)
			{
				throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_directoryPath=" + i_directoryPath, ioe);
			}
		}

		/// <summary>
		/// Full paths of the folder's subfolders.
		/// </summary>
		/// <exception cref="CDtDMSArgumentException">The path is no folder (or illegal).</exception>
		/// <exception cref="CDtItemNotFoundException">The folder inside the cabinet is not found.</exception>
		internal string[] DirectoryGetDirectoriesWrap(string i_directoryPath)
		{
			try
			{
				return (string[])executeSingleItemNotFound(i_directoryPath, () => Directory.GetDirectories(i_directoryPath));
			}
			catch (IOException ioe)
			{
				throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_directoryPath=" + i_directoryPath, ioe);
			}
		}

		/// <summary>
		/// The folder's files.
		/// </summary>
		/// <exception cref="CDtItemNotFoundException">The folder inside the cabinet is not found.</exception>
		/// <exception cref="CDtNetworkUnauthorizedAccessException">Access to the folder inside the cabinet is denied.</exception>
		internal CDtFileInfo[] DirectoryInfoGetFilesWrap(CDtDirectoryInfo i_target)
		{
			return (CDtFileInfo[])listDirectoryInfo(i_target, () => i_target.GetFiles());
		}

		/// <summary>
		/// The folder's subfolders.
		/// </summary>
		/// <exception cref="CDtItemNotFoundException">The folder inside the cabinet is not found.</exception>
		/// <exception cref="CDtNetworkUnauthorizedAccessException">Access to the folder inside the cabinet is denied.</exception>
		internal CDtDirectoryInfo[] DirectoryInfoGetDirectoriesWrap(CDtDirectoryInfo i_target)
		{
			return (CDtDirectoryInfo[])listDirectoryInfo(i_target, () => i_target.GetDirectories());
		}

		private object listDirectoryInfo(CDtDirectoryInfo i_target, Func<object> i_list)
		{
			try
			{
				return i_list();
			}
			catch (DirectoryNotFoundException i_dnfex)
			{
				if (isInnerCabinetPath(i_target.FullName))
				{
					throw CDtItemNotFoundException.NewInstance("It failed in the enumeration of the file because the directory didn't exist. i_directoryPath=" + i_target.FullName, i_dnfex);
				}
				throw;
			}
			catch (IOException iox)
			{
				CDtDMSException dmsException = basicConvertIOException(iox, i_target.FullName, null);
				if (!Object.ReferenceEquals(dmsException, null))
				{
					throw dmsException;
				}
				throw;
			}
			catch (UnauthorizedAccessException uaex)
			{
				if (isInnerCabinetPath(i_target.FullName))
				{
					throw CDtNetworkUnauthorizedAccessException.NewInstance("UnauthorizedAccessException occured. i_cause=" + i_target.FullName, uaex, getDestItemCount(i_target.FullName));
				}
				throw;
			}
		}
		#endregion

		#region ファイル
		/// <summary>
		/// Open the File. The caller owns the returned stream.
		/// </summary>
		/// <exception cref="CDtItemNotFoundException">The file or its folder is not found.</exception>
		/// <exception cref="CDtDMSArgumentException">Be notified when the argument is illegal.</exception>
		internal FileStream FileOpenWrap(string i_path, FileMode i_mode, FileAccess i_access, FileShare i_share)
		{
			try
			{
				return (FileStream)executeSingle(i_path, () => File.Open(i_path, i_mode, i_access, i_share));
			}
			catch (FileNotFoundException fnfex)
			{
				throw CDtItemNotFoundException.NewInstance("argument file not found.", fnfex);
			}
			catch (DirectoryNotFoundException dnfex)
			{
				throw CDtItemNotFoundException.NewInstance("argument file not found.", dnfex);
			}
			catch (NotSupportedException nex)
			{
				throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_path=" + i_path, nex);
			}
		}

		/// <summary>System.IO.Path.GetFileName with the argument errors converted.</summary>
		internal string PathGetFileNameWrap(string i_fileSystemPath)
		{
			return (string)executeSingle(i_fileSystemPath, () => Path.GetFileName(i_fileSystemPath));
		}

		/// <summary>System.IO.Path.GetDirectoryName with the argument errors converted.</summary>
		internal string PathGetDirectoryNameWrap(string i_fileSystemPath)
		{
			return (string)executeSingle(i_fileSystemPath, () => Path.GetDirectoryName(i_fileSystemPath));
		}

		/// <summary>
		/// Deletes a file, clearing its read-only flag first.
		/// </summary>
		/// <exception cref="CDtItemLockedException">The file inside the cabinet is in use.</exception>
		internal void FileDeleteWrap(string i_fileSystemPath)
		{
			try
			{
				FileAttributes attributes = (FileAttributes)executeSingleItemNotFound(i_fileSystemPath, () => File.GetAttributes(i_fileSystemPath));
				if ((attributes & FileAttributes.ReadOnly) != 0)
				{
					executeSingleItemNotFound(i_fileSystemPath, () => File.SetAttributes(i_fileSystemPath, attributes & ~FileAttributes.ReadOnly));
				}
				executeSingleItemNotFound(i_fileSystemPath, () => File.Delete(i_fileSystemPath));
			}
			catch (NotSupportedException nsex)
			{
				throw CDtDMSArgumentException.NewInstance("i_fileSystemPath argument was illegal. i_fileSystemPath=" + i_fileSystemPath, nsex);
			}
		}

		/// <summary>
		/// Deletes a file; a file that is in use or refused (a share's passing state) is tried
		/// again up to 10 times, 500 ms apart. A missing file counts as deleted.
		/// </summary>
		/// <exception cref="CDtItemLockedException">The file stayed in use.</exception>
		internal void FileDeleteWrapWithRetry(string i_fileSystemPath)
		{
			for (int retryCount = 0; ; retryCount++)
			{
				if (!FileExistsWrap(i_fileSystemPath))
				{
					return;
				}
				try
				{
					FileDeleteWrap(i_fileSystemPath);
					return;
				}
				catch (System.Exception ex) when ((ex is CDtItemLockedException || ex is CDtUnauthorizedAccessException) && retryCount < DELETE_RETRY_COUNT - 1)
				{
					s_logger.LogWarning("delete {0} failed. retry-count={1} : ex={2} : message={3}", i_fileSystemPath, retryCount, ex.GetType().Name, ex.Message);
					Thread.Sleep(DELETE_RETRY_WAIT_TIME);
				}
			}
		}

		/// <summary>
		/// Moves a file (a folder too); with i_force a file of the destination name is replaced.
		/// </summary>
		/// <exception cref="CDtDuplicatedException">The destination exists inside the cabinet.</exception>
		/// <exception cref="CDtItemNotFoundException">The source or the destination folder inside the cabinet is not found.</exception>
		internal void FileMoveWrap(string i_fileSystemSourcePath, string i_fileSystemDestinationPath, bool i_force)
		{
			try
			{
				executeTwin(i_fileSystemSourcePath, i_fileSystemDestinationPath, () => CDtFile.MoveEx(i_fileSystemSourcePath, i_fileSystemDestinationPath, i_force));
			}
			catch (FileNotFoundException i_fnfex)
			{
				if (isInnerCabinetPath(i_fileSystemSourcePath))
				{
					throw CDtItemNotFoundException.NewInstance("It failed in the movement of the file because the i_fileSystemSourcePath file didn't exist. i_fileSystemSourcePath=" + i_fileSystemSourcePath + ", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, i_fnfex);
				}
				throw;
			}
			catch (DirectoryNotFoundException i_dnfex)
			{
				if (isInnerCabinetPath(i_fileSystemSourcePath) || isInnerCabinetPath(i_fileSystemDestinationPath))
				{
					throw CDtItemNotFoundException.NewInstance("It failed at file io logics because the arguments were illegal. i_fileSystemSourcePath=" + i_fileSystemSourcePath + ", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, i_dnfex);
				}
				throw;
			}
			catch (IOException i_ioex)
			{
				if (isInnerCabinetPath(i_fileSystemDestinationPath) && (File.Exists(i_fileSystemDestinationPath) || Directory.Exists(i_fileSystemDestinationPath)))
				{
					throw CDtLocalDuplicatedException.NewInstance("It failed in the movement of the file because the destination file or directory has already existed. i_fileSystemSourcePath=" + i_fileSystemSourcePath + ", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, i_fileSystemDestinationPath, i_ioex);
				}
				throw;
			}
			catch (NotSupportedException i_nsex)
			{
				throw CDtDMSArgumentException.NewInstance("Argument was illegal. i_fileSystemSourcePath=" + i_fileSystemSourcePath + ", i_fileSystemDestinationPath=" + i_fileSystemDestinationPath, i_nsex);
			}
		}

		/// <summary>System.IO.File.GetAttributes with the exceptions converted.</summary>
		internal FileAttributes GetAttributesWrap(string i_targetPath)
		{
			return (FileAttributes)executeSingleItemNotFound(i_targetPath, () => File.GetAttributes(i_targetPath));
		}

		/// <summary>System.IO.File.SetAttributes with the exceptions converted.</summary>
		internal void SetAttributesWrap(string i_targetPath, FileAttributes i_fileAttributes)
		{
			executeSingleItemNotFound(i_targetPath, () => File.SetAttributes(i_targetPath, i_fileAttributes));
		}
		#endregion

		#region ロック・コピー確認
		/// <summary>
		/// Takes the item lock of the source (the lock file other clients of the share see) for a
		/// transfer.
		/// </summary>
		/// <param name="io_lockManager">Lock manager of the source; made when null.</param>
		/// <param name="i_sourcePath">Item to lock.</param>
		/// <param name="i_destinationPath">Where the item goes.</param>
		/// <param name="i_recordDestination">Whether the lock records i_destinationPath as the place the item is taken to.</param>
		/// <exception cref="CDtItemLockedException">Another client holds the item.</exception>
		/// <exception cref="CDtItemNotFoundException">The item is not found.</exception>
		internal void ExecuteItemLock(ref CIwLockManagerImpl io_lockManager, string i_sourcePath, string i_destinationPath, bool i_recordDestination)
		{
			if (io_lockManager == null)
			{
				io_lockManager = new CIwLockManagerImpl(i_sourcePath);
			}
			try
			{
				if (i_recordDestination)
				{
					io_lockManager.Lock(i_destinationPath);
				}
				else
				{
					io_lockManager.Lock();
				}
			}
			catch (CIwItemLockedException ex)
			{
				throw CDtItemLockedException.NewInstance("The item is locked by another user. i_sourcePath=" + i_sourcePath, ex);
			}
			catch (CIwItemNotFoundException ex)
			{
				throw CDtItemNotFoundException.NewInstance("The item to lock is not found. i_sourcePath=" + i_sourcePath, ex);
			}
		}

		/// <summary>
		/// Releases a lock taken by ExecuteItemLock. Errors are logged only, so the caller can
		/// dispose the manager right after.
		/// </summary>
		internal void Unlock(CIwLockManagerImpl i_lockManager)
		{
			if (i_lockManager == null)
			{
				return;
			}
			try
			{
				i_lockManager.Unlock();
			}
			catch (System.Exception ex)
			{
				s_logger.LogComment(2, "Ignore Exception : method=Unlock : ex={0} : message={1}", ex.GetType().Name, ex.Message);
			}
		}

		/// <summary>
		/// Whether the source of a copy may be deleted: the copy is at the destination (a file of
		/// the same length and write time, on FAT32 within its 2 seconds; a folder with at least
		/// as many files and subfolders) and the source is not in use.
		/// </summary>
		/// <param name="i_sourcePath">Source of the copy.</param>
		/// <param name="i_destinationPath">Destination of the copy.</param>
		/// <param name="i_itemType">FILE or FOLDER.</param>
		/// <returns>true when the source may be deleted.</returns>
		/// <exception cref="CDtItemLockedException">The source file is in use by another process.</exception>
		internal bool CheckDeleteAfterCopy(string i_sourcePath, string i_destinationPath, DtItemType i_itemType)
		{
			if (i_itemType == DtItemType.FOLDER)
			{
				if (!Directory.Exists(i_sourcePath) || !Directory.Exists(i_destinationPath))
				{
					return false;
				}
				return Directory.GetFileSystemEntries(i_destinationPath).Length >= Directory.GetFileSystemEntries(i_sourcePath).Length;
			}

			FileInfo source = new FileInfo(i_sourcePath);
			FileInfo destination = new FileInfo(i_destinationPath);
			if (!source.Exists || !destination.Exists || source.Length != destination.Length)
			{
				return false;
			}
			double difference = Math.Abs((source.LastWriteTimeUtc - destination.LastWriteTimeUtc).TotalMilliseconds);
			if (difference > (m_isFat32 ? FAT32_TIME_RESOLUTION : 0))
			{
				return false;
			}
			try
			{
				using (File.Open(i_sourcePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
				{
				}
			}
			catch (IOException ioe) when (Marshal.GetHRForException(ioe) == HR_SHARING_VIOLATION)
			{
				throw CDtItemLockedException.NewInstance("The copied source is used by another process. i_sourcePath=" + i_sourcePath, ioe);
			}
			return true;
		}
		#endregion

		#region 例外変換
		/// <summary>Whether the path is inside the library.</summary>
		protected bool isInnerCabinetPath(string i_path)
		{
			return CDtFileSystemUtility.IsInnerCabinetPath(i_path, m_cabinetPath);
		}

		/// <summary>
		/// Runs a one-path call: access, argument and sharing errors inside the cabinet become DMS
		/// exceptions; other IOExceptions are passed on for the caller's own handling.
		/// </summary>
		private object executeSingle(string i_path, Func<object> i_api)
		{
			try
			{
				return i_api();
			}
			catch (UnauthorizedAccessException uaex)
			{
				if (isInnerCabinetPath(i_path))
				{
					throw CDtNetworkUnauthorizedAccessException.NewInstance("failed due to the problem of access authority. i_Path=" + i_path, uaex, getDestItemCount(i_path));
				}
				throw;
			}
			catch (PathTooLongException ptlex)
			{
				throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_Path=" + i_path, ptlex);
			}
			catch (ArgumentException aex)
			{
				throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_Path=" + i_path, aex);
			}
			catch (IOException ioex)
			{
				CDtDMSException dmsException = basicConvertIOException(ioex, i_path, null);
				if (!Object.ReferenceEquals(dmsException, null))
				{
					throw dmsException;
				}
				throw;
			}
		}

		private void executeSingle(string i_path, Action i_api)
		{
			executeSingle(i_path, () => { i_api(); return null; });
		}

		/// <summary>
		/// As executeSingle; a missing folder inside the cabinet becomes CDtItemNotFoundException.
		/// </summary>
		private object executeSingleItemNotFound(string i_path, Func<object> i_api)
		{
			try
			{
				return executeSingle(i_path, i_api);
			}
			catch (DirectoryNotFoundException dirnfex)
			{
				if (isInnerCabinetPath(i_path))
				{
					throw CDtItemNotFoundException.NewInstance("It failed in the enumeration of the directory because the directory didn't exist. i_directoryPath=" + i_path, dirnfex);
				}
				throw;
			}
		}

		private void executeSingleItemNotFound(string i_path, Action i_api)
		{
			executeSingleItemNotFound(i_path, () => { i_api(); return null; });
		}

		/// <summary>
		/// Runs a source/destination call; the path the error names (else the destination) decides
		/// the conversion.
		/// </summary>
		private void executeTwin(string i_sourcePath, string i_destinationPath, Action i_api)
		{
			try
			{
				i_api();
			}
			catch (ArgumentException aex)
			{
				throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_fileSystemSourcePath=" + i_sourcePath + ", i_fileSystemDestinationPath=" + i_destinationPath, aex);
			}
			catch (UnauthorizedAccessException uaex)
			{
				if (isInnerCabinetPath(i_sourcePath) || isInnerCabinetPath(i_destinationPath))
				{
					throw CDtNetworkUnauthorizedAccessException.NewInstance("It failed at filesystem operation due to the problem of the access authority. i_fileSystemSourcePath=" + i_sourcePath + ", i_fileSystemDestinationPath=" + i_destinationPath, uaex, getDestItemCount(i_destinationPath));
				}
				throw;
			}
			catch (PathTooLongException ptlex)
			{
				throw CDtDMSArgumentException.NewInstance("Argument is illegal. i_fileSystemSourcePath=" + i_sourcePath + ", i_fileSystemDestinationPath=" + i_destinationPath, ptlex);
			}
			catch (IOException ioex)
			{
				string causePath = CDtCommonFunctions.ReplaceSlashFromEn(ioex.Message).IndexOf(CDtCommonFunctions.ReplaceSlashFromEn(i_sourcePath), StringComparison.OrdinalIgnoreCase) >= 0
					? i_sourcePath : i_destinationPath;
				CDtDMSException dmsException = basicConvertIOException(ioex, causePath, i_destinationPath);
				if (!Object.ReferenceEquals(dmsException, null))
				{
					throw dmsException;
				}
				throw;
			}
		}

		/// <summary>
		/// Access-denied and sharing-violation errors of a path inside the cabinet as DMS
		/// exceptions; null for any other error (the caller rethrows the original).
		/// </summary>
		/// <param name="i_ioex">The error.</param>
		/// <param name="i_causePath">The path the error concerns.</param>
		/// <param name="i_destPath">Destination of a two-path call (its folder's item count goes with an access error); null for a one-path call.</param>
		protected CDtDMSException basicConvertIOException(IOException i_ioex, string i_causePath, string i_destPath)
		{
			if (!isInnerCabinetPath(i_causePath))
			{
				return null;
			}
			int hr = Marshal.GetHRForException(i_ioex);
			if (hr == HR_ACCESS_DENIED)
			{
				return CDtNetworkUnauthorizedAccessException.NewInstance("It failed in the filesystem operation because of access denied error. i_path=" + i_causePath, i_ioex, getDestItemCount(i_destPath ?? i_causePath));
			}
			if (hr == HR_SHARING_VIOLATION)
			{
				return CDtItemLockedException.NewInstance("It failed in the filesystem operation because the source file had been used by another process. i_path=" + i_causePath, i_ioex);
			}
			return null;
		}
		#endregion
	}
}
