using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.DMS.Local
{
	/// <summary>
	/// Document and folder transfers of the local library (copy, move, upload, download, the
	/// recycle bin's staged moves) over the exception-converting wrappers of
	/// <see cref="CDtDotNetIoApiWrapper"/>.
	/// A document travels with its side file (name + ".iwx") when asked; a copy is written to a
	/// temporary file beside the destination first and moved into place, so the destination only
	/// ever receives a complete file.
	/// </summary>
	/// <remarks>This class is internal class, and not thread-safe.</remarks>
	internal class CDtFileIoApi : CDtDotNetIoApiWrapper
	{
		#region 定数
		/// <summary>Wait in milliseconds before a side file that could not be opened is tried again.</summary>
		protected const int FILENOTFOUND_RETRY_WAIT_TIME = 500;

		/// <summary>Attempts of FileDeleteIgnoreException.</summary>
		private const int DELETE_RETRY_COUNT = 10;

		/// <summary>HRESULT of a sharing violation (the file is open in another process).</summary>
		private const int HR_SHARING_VIOLATION = unchecked((int)0x80070020);
		#endregion

		#region Variables and Properties
		/// <summary>
		/// Longest location a transfer that renames on a name clash may give; 0 for no limit.
		/// </summary>
		protected int m_maxLocationLength;
		#endregion

		/// <summary>
		/// Constructor with no limit on the length of a renamed location.
		/// </summary>
		/// <param name="i_cabinetPath">Cabinet Path</param>
		/// <param name="i_isABox">Boxであるかどうか</param>
		internal CDtFileIoApi(string i_cabinetPath, bool i_isABox)
			: this(i_cabinetPath, i_isABox, 0)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="i_cabinetPath">Cabinet Path</param>
		/// <param name="i_isABox">Boxであるかどうか</param>
		/// <param name="i_maxLocationLength">Longest location a renaming transfer may give; 0 for no limit.</param>
		internal CDtFileIoApi(string i_cabinetPath, bool i_isABox, int i_maxLocationLength)
			: base(i_cabinetPath, i_isABox)
		{
			m_maxLocationLength = i_maxLocationLength;
		}

		#region ファイル補助
		/// <summary>
		/// Opens a new temporary file in the folder of i_fileFullPath (so that moving it into place
		/// stays on one disk).
		/// </summary>
		/// <param name="i_fileFullPath">File path beside which the temporary file is made.</param>
		/// <returns>The open temporary file and its name.</returns>
		protected CIwFileStreamData GetRandomFileStream(string i_fileFullPath)
		{
			if (i_fileFullPath == null) { throw CDtArgumentException.NewInstance("Argument is illegal. i_fileFullPath=(null)"); }

			string dirPath = Path.GetDirectoryName(i_fileFullPath);
			try
			{
				return CIwAppEnvironment.GetTempFileStream(dirPath, string.Empty, 0x00000000);
			}
			catch (UnauthorizedAccessException ex)
			{
				// Only a path inside the cabinet becomes a DMS exception.
				if (CDtFileSystemUtility.IsInnerCabinetPath(i_fileFullPath, m_cabinetPath))
				{
					throw CDtLocalUnauthorizedAccessException.NewInstance("GetRandomFilePath has failed. i_fileFullPath=" + i_fileFullPath, ex, getDestItemCount(i_fileFullPath));
				}
				throw;
			}
			catch (DirectoryNotFoundException ex)
			{
				if (CDtFileSystemUtility.IsInnerCabinetPath(i_fileFullPath, m_cabinetPath))
				{
					throw CDtItemNotFoundException.NewInstance("GetRandomFilePath has failed. i_fileFullPath=" + i_fileFullPath, ex);
				}
				throw;
			}
		}

		/// <summary>
		/// Whether the file exists and can be opened for reading. Throws no exception.
		/// </summary>
		/// <param name="i_path">The file path.</param>
		protected bool FileExists(string i_path)
		{
			if (!FileExistsWrap(i_path))
			{
				return false;
			}
			return FileOpenWrapCheck(i_path, FileAccess.Read, FileShare.ReadWrite);
		}

		/// <summary>Delete the file; an empty path or a missing file counts as deleted.</summary>
		/// <param name="i_filePath">The path of the file</param>
		protected void FileDeleteIgnoreException(string i_filePath)
		{
			if (string.IsNullOrEmpty(i_filePath)) { return; }
			if (!FileExistsWrap(i_filePath)) { return; }

			// Access-denied and locked failures wait 500 ms and retry; an IOException is retried
			// (100 ms) on the first 5 attempts when it is a passing network error.
			for (int retryCount = 0; retryCount < DELETE_RETRY_COUNT; retryCount++)
			{
				try
				{
					FileDeleteWrap(i_filePath);
					return;
				}
				catch (System.Exception ex)
				{
					s_logger.LogError("delete {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
						i_filePath, retryCount, MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message);

					bool last = (retryCount == DELETE_RETRY_COUNT - 1);
					if ((ex is CDtUnauthorizedAccessException || ex is CDtItemLockedException) && !last)
					{
						Thread.Sleep(500);
						continue;
					}
					if (ex is IOException && retryCount < 5 && CDtCommonItemOperation.IsRetryNetworkError(ex))
					{
						Thread.Sleep(100);
						continue;
					}
					throw;
				}
			}
		}

		/// <summary>
		/// Moves a backup file back over the target; nothing is done when there is no backup.
		/// </summary>
		/// <param name="backupFilePath">path of the backup file</param>
		/// <param name="targetFilePath">path the backup goes back to</param>
		/// <param name="bForce">if True, delete forcedly existing file</param>
		protected void FileRepairMoveIgnoreException(string backupFilePath, string targetFilePath, bool bForce)
		{
			if (string.IsNullOrEmpty(backupFilePath)) { return; }
			if (!FileExistsWrap(backupFilePath)) { return; }
			if (string.IsNullOrEmpty(targetFilePath)) { return; }

			if (bForce)
			{
				try
				{
					FileDeleteIgnoreException(targetFilePath);
				}
				catch (System.Exception ex)
				{
					logIgnore(ex);
				}
			}
			FileMoveWrap(backupFilePath, targetFilePath, bForce);
		}
		#endregion

		#region ドキュメント転送
		/// <summary>
		/// Copies or moves a document, checking whether the destination it would replace is open
		/// in another process.
		/// </summary>
		protected void documentTransferTransaction(string i_sourceFilePath, string i_destinationFilePath, bool i_force, bool i_iwz, bool i_isCopy, bool i_ignoreCase)
		{
			documentTransferTransaction(i_sourceFilePath, i_destinationFilePath, i_force, i_iwz, i_isCopy, i_ignoreCase, true);
		}

		/// <summary>
		/// Copies or moves a document. A side file (.iwx, .iwn, .iwu) is never written as a
		/// document.
		/// </summary>
		/// <param name="i_sourceFilePath">Source file path.</param>
		/// <param name="i_destinationFilePath">Destination file path.</param>
		/// <param name="i_force">If true, an existing destination is replaced.</param>
		/// <param name="i_iwz">If true, the document's side file goes with it.</param>
		/// <param name="i_isCopy">If true, copy the file. If false, move the file.</param>
		/// <param name="i_ignoreCase">If false, an existing destination is not taken into account (a rename of the case only).</param>
		/// <param name="i_checkLocked">If true, a destination to be replaced that is open in another process fails with CDtItemLockedException.</param>
		protected void documentTransferTransaction(string i_sourceFilePath, string i_destinationFilePath, bool i_force, bool i_iwz, bool i_isCopy, bool i_ignoreCase, bool i_checkLocked)
		{
			if (isSideFile(i_destinationFilePath))
			{
				throw CDtDMSArgumentException.NewInstance("Not supported file(IWZ/IWZF/IWZC) has specified.", i_destinationFilePath, 2);
			}
			fileTransferTransaction(i_sourceFilePath, i_destinationFilePath, i_force, i_iwz, i_isCopy, i_ignoreCase, false, i_checkLocked);
		}

		/// <summary>
		/// Copies or moves a file; a name clash fails unless i_force.
		/// </summary>
		protected void fileTransferTransaction(string i_sourceFilePath, string i_destinationFilePath, bool i_force, bool i_iwz, bool i_isCopy, bool i_ignoreCase)
		{
			fileTransferTransaction(i_sourceFilePath, i_destinationFilePath, i_force, i_iwz, i_isCopy, i_ignoreCase, false, true);
		}

		/// <summary>
		/// <p>Move/Copy of the file.</p>
		/// <p>This method supports atomicity: on a failure the destination is left as it was and a
		/// moved document is put back.</p>
		/// </summary>
		/// <exception cref="CDtItemNotFoundException">i_sourceFilePath doesn't exist.</exception>
		/// <exception cref="CDtArgumentException">i_sourceFilePath is a folder.</exception>
		/// <exception cref="CDtDuplicatedException">The destination exists and neither i_force nor i_isReadOnlyOperation is set.</exception>
		/// <exception cref="CDtDuplicatedAndRenamedException">In a read-only operation the destination existed, so the file was transferred under a free "name(n)" name (RenamedItemLocation).</exception>
		/// <exception cref="CDtItemLockedException">The destination to be replaced is open in another process.</exception>
		/// <param name="i_sourceFilePath">Source file path.</param>
		/// <param name="i_destinationFilePath">Destination file path.</param>
		/// <param name="i_force">If true, an existing destination is replaced.</param>
		/// <param name="i_iwz">If true, the side file (name + ".iwx") goes with the file.</param>
		/// <param name="i_isCopy">If true, copy the file. If false, move the file.</param>
		/// <param name="i_ignoreCase">If false, an existing destination is not taken into account.</param>
		/// <param name="i_isReadOnlyOperation">If true, an existing destination is never replaced: the file takes a free name instead.</param>
		/// <param name="i_checkLocked">If true, a destination to be replaced is checked for use by another process.</param>
		protected void fileTransferTransaction(string i_sourceFilePath, string i_destinationFilePath, bool i_force, bool i_iwz, bool i_isCopy, bool i_ignoreCase, bool i_isReadOnlyOperation, bool i_checkLocked)
		{
			assertSourceFilePathAtCopyMove(i_sourceFilePath);
			assertDestFilePathAtCopyMove(i_destinationFilePath);

			string destinationFilePath = i_destinationFilePath;
			bool renamed = false;
			bool existDest = i_ignoreCase && File.Exists(destinationFilePath);
			if (existDest && i_isReadOnlyOperation)
			{
				destinationFilePath = makeFreeName(destinationFilePath, false);
				renamed = true;
				existDest = false;
			}
			if (!i_force && existDest)
			{
				throw CDtLocalDuplicatedException.NewInstance("Destination document already exists. i_destinationFilePath=" + destinationFilePath, destinationFilePath);
			}
			if (existDest && i_checkLocked)
			{
				checkNotLocked(destinationFilePath);
			}

			transferOneFile(i_sourceFilePath, destinationFilePath, i_force, i_isCopy);

			if (i_iwz)
			{
				string sourceIwz = makeIwzPathString(i_sourceFilePath);
				if (FileExistsWrap(sourceIwz))
				{
					try
					{
						// The side file belongs to the document just written, so a stale one at
						// the destination is replaced.
						transferOneFile(sourceIwz, makeIwzPathString(destinationFilePath), true, i_isCopy);
					}
					catch (System.Exception)
					{
						// The document goes back to where it was before the error is passed on.
						try
						{
							if (i_isCopy)
							{
								FileDeleteIgnoreException(destinationFilePath);
							}
							else
							{
								FileMoveWrap(destinationFilePath, i_sourceFilePath, false);
							}
						}
						catch (System.Exception ex)
						{
							logIgnore(ex);
						}
						throw;
					}
				}
			}

			if (renamed)
			{
				throw CDtDuplicatedAndRenamedException.NewInstance("The destination existed; the item was transferred under another name.", destinationFilePath, i_destinationFilePath);
			}
		}

		/// <summary>
		/// Copies (through a temporary file beside the destination) or moves one file.
		/// </summary>
		private void transferOneFile(string i_sourceFilePath, string i_destinationFilePath, bool i_force, bool i_isCopy)
		{
			if (!i_isCopy)
			{
				FileMoveWrap(i_sourceFilePath, i_destinationFilePath, i_force);
				return;
			}

			string tempPath = string.Empty;
			try
			{
				checkFreeSpace(i_sourceFilePath, i_destinationFilePath);
				createCopyFile(i_sourceFilePath, i_destinationFilePath, ref tempPath);
				FileMoveWrap(tempPath, i_destinationFilePath, i_force);
				removeHiddenAttribute(i_destinationFilePath);
			}
			catch (System.Exception)
			{
				// Removes the temporary copy; an empty path (no copy made yet) does nothing.
				FileDeleteIgnoreException(tempPath);
				throw;
			}
		}
		#endregion

		#region フォルダ転送
		/// <summary>
		/// Copies or moves a folder; a name clash fails unless i_force.
		/// </summary>
		protected void directoryTransferTransaction(string i_sourcePath, string i_destinationPath, bool i_force, bool i_iwz, bool i_isCopy)
		{
			directoryTransferTransaction(i_sourcePath, i_destinationPath, i_force, i_iwz, i_isCopy, true, false);
		}

		/// <summary>
		/// Copies or moves a folder; with i_ignoreCase false an existing destination is not taken
		/// into account (a rename of the case only).
		/// </summary>
		protected void directoryTransferTransaction(string i_sourcePath, string i_destinationPath, bool i_force, bool i_iwz, bool i_isCopy, bool i_ignoreCase)
		{
			directoryTransferTransaction(i_sourcePath, i_destinationPath, i_force, i_iwz, i_isCopy, i_ignoreCase, false);
		}

		/// <summary>
		/// Copies a folder with everything below it, or moves it.
		/// </summary>
		/// <exception cref="CDtItemNotFoundException">i_sourcePath is no folder.</exception>
		/// <exception cref="CDtDuplicatedException">A file of the destination name exists, or the folder exists and neither i_force nor i_isReadOnlyOperation is set.</exception>
		/// <exception cref="CDtDuplicatedAndRenamedException">In a read-only operation the destination existed, so the folder was transferred under a free "name(n)" name.</exception>
		/// <param name="i_sourcePath">Source folder path.</param>
		/// <param name="i_destinationPath">Destination folder path.</param>
		/// <param name="i_force">If true, files of an existing destination folder are replaced.</param>
		/// <param name="i_iwz">If false, a copy leaves out the side files (dt.iwn, *.iwx).</param>
		/// <param name="i_isCopy">If true, copy the folder. If false, move the folder.</param>
		/// <param name="i_ignoreCase">If false, an existing destination is not taken into account.</param>
		/// <param name="i_isReadOnlyOperation">If true, an existing destination is never merged into: the folder takes a free name instead.</param>
		protected void directoryTransferTransaction(string i_sourcePath, string i_destinationPath, bool i_force, bool i_iwz, bool i_isCopy, bool i_ignoreCase, bool i_isReadOnlyOperation)
		{
			if (!Directory.Exists(i_sourcePath))
			{
				throw CDtItemNotFoundException.NewInstance("Source folder doesn't exist. i_sourcePath=" + i_sourcePath);
			}
			if (File.Exists(i_destinationPath))
			{
				throw CDtLocalDuplicatedException.NewInstance("Destination file already exists. i_destinationPath=" + i_destinationPath, i_destinationPath);
			}

			string destinationPath = i_destinationPath;
			bool renamed = false;
			bool existDest = i_ignoreCase && Directory.Exists(destinationPath);
			if (existDest && i_isReadOnlyOperation)
			{
				destinationPath = makeFreeName(destinationPath, true);
				renamed = true;
				existDest = false;
			}
			if (!i_force && existDest)
			{
				throw CDtLocalDuplicatedException.NewInstance("Destination folder already exists. i_destinationPath=" + destinationPath, destinationPath);
			}

			if (i_isCopy || existDest)
			{
				// A copy, or a forced move onto an existing folder (merged, then the source removed).
				copyDirectory(i_sourcePath, destinationPath, i_force, i_iwz || !i_isCopy);
				if (!i_isCopy)
				{
					DirectoryDeleteWrap(i_sourcePath, true);
				}
			}
			else
			{
				DirectoryMoveWrap(i_sourcePath, destinationPath, i_force);
			}

			if (renamed)
			{
				throw CDtDuplicatedAndRenamedException.NewInstance("The destination existed; the item was transferred under another name.", destinationPath, i_destinationPath);
			}
		}

		/// <summary>
		/// Copies the folder's files and subfolders into i_destinationPath (made when missing).
		/// </summary>
		private void copyDirectory(string i_sourcePath, string i_destinationPath, bool i_force, bool i_iwz)
		{
			if (!Directory.Exists(i_destinationPath))
			{
				DirectoryCreateDirectoryWrap(i_destinationPath);
			}
			foreach (string file in DirectoryGetFilesWrap(i_sourcePath))
			{
				if (!i_iwz && isSideFile(file))
				{
					continue;
				}
				string destFile = Path.Combine(i_destinationPath, Path.GetFileName(file));
				if (File.Exists(destFile) && !i_force)
				{
					throw CDtLocalDuplicatedException.NewInstance("Destination document already exists. destFile=" + destFile, destFile);
				}
				transferOneFile(file, destFile, i_force, true);
			}
			foreach (string directory in DirectoryGetDirectoriesWrap(i_sourcePath))
			{
				copyDirectory(directory, Path.Combine(i_destinationPath, Path.GetFileName(directory)), i_force, i_iwz);
			}
		}
		#endregion

		#region private
		/// <summary>
		/// The first free "name(n).ext" (folders: "name(n)") from n = 2 beside i_path.
		/// </summary>
		private string makeFreeName(string i_path, bool i_isFolder)
		{
			string directory = Path.GetDirectoryName(i_path);
			string extension = i_isFolder ? string.Empty : Path.GetExtension(i_path);
			string name = i_isFolder ? Path.GetFileName(i_path) : Path.GetFileNameWithoutExtension(i_path);
			for (int number = 2; number < int.MaxValue; number++)
			{
				string candidate = Path.Combine(directory, name + "(" + number + ")" + extension);
				if (m_maxLocationLength > 0 && candidate.Length > m_maxLocationLength)
				{
					throw CDtLocalDuplicatedException.NewInstance("Destination already exists and no free name fits. i_path=" + i_path, i_path);
				}
				if (!File.Exists(candidate) && !Directory.Exists(candidate))
				{
					return candidate;
				}
			}
			throw CDtLocalDuplicatedException.NewInstance("Destination already exists and no free name is left. i_path=" + i_path, i_path);
		}

		/// <summary>
		/// The side file of a document: its path with ".iwx" appended (as CDtFileIwz names it).
		/// </summary>
		private static string makeIwzPathString(string i_filePath)
		{
			return i_filePath + ".iwx";
		}

		/// <summary>
		/// Side files of the local library: a document's .iwx, a folder's .iwn, the cabinet's .iwu.
		/// </summary>
		private static bool isSideFile(string i_path)
		{
			return i_path.EndsWith(".iwx", StringComparison.OrdinalIgnoreCase)
				|| i_path.EndsWith(".iwn", StringComparison.OrdinalIgnoreCase)
				|| i_path.EndsWith(".iwu", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Returns or throws: a folder as source is an argument error, a missing file "not found".
		/// </summary>
		private void assertSourceFilePathAtCopyMove(string i_sourceFilePath)
		{
			if (Directory.Exists(i_sourceFilePath))
			{
				throw CDtArgumentException.NewInstance("Source already exists as folder. i_sourceFilePath=" + i_sourceFilePath);
			}
			if (!FileExistsWrap(i_sourceFilePath))
			{
				throw CDtItemNotFoundException.NewInstance("Source document doesn't exist. i_sourceFilePath=" + i_sourceFilePath);
			}
		}

		/// <summary>
		/// Destination checks in order: a nested cabinet file, a folder of the same name, then the
		/// parent folder.
		/// </summary>
		private void assertDestFilePathAtCopyMove(string i_destFilePath)
		{
			if (CDtFileSystemUtility.IsInnerCabinetPath(i_destFilePath, m_cabinetPath))
			{
				CDtArgumentValidator.ValidateNotSupportedFileIwzc(m_cabinetPath, new CDtFileInfo(i_destFilePath));
			}
			if (Directory.Exists(i_destFilePath))
			{
				throw CDtLocalDuplicatedException.NewInstance("Destination folder already exists. i_destinationFilePath=" + i_destFilePath, i_destFilePath);
			}
			string parent = Path.GetDirectoryName(i_destFilePath);
			if (!Directory.Exists(parent))
			{
				if (CDtFileSystemUtility.IsInnerCabinetPath(parent, m_cabinetPath))
				{
					throw CDtItemNotFoundException.NewInstance("i_destinationFilePath argument is illegal.(Directory not found.) i_destinationFilePath=" + i_destFilePath);
				}
				throw new DirectoryNotFoundException("i_destinationFilePath argument is illegal.(Directory not found.) i_destinationFilePath=" + i_destFilePath);
			}
		}

		/// <summary>
		/// Opens the existing destination exclusively: a sharing violation means another process
		/// holds it. Other open failures leave the decision to the transfer itself.
		/// </summary>
		private static void checkNotLocked(string i_destinationFilePath)
		{
			try
			{
				using (File.Open(i_destinationFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
				{
				}
			}
			catch (IOException ioe)
			{
				if (System.Runtime.InteropServices.Marshal.GetHRForException(ioe) == HR_SHARING_VIOLATION)
				{
					throw CDtItemLockedException.NewInstance("It failed in the filesystem operation because the dest file had been used by another process. i_path=" + i_destinationFilePath, ioe);
				}
			}
			catch (UnauthorizedAccessException) { }
			catch (ArgumentException) { }
			catch (NotSupportedException) { }
		}

		private static void checkFreeSpace(string i_sourcePath, string i_destPath)
		{
			FileInfo fileinfo = new FileInfo(i_sourcePath);
			try
			{
				CIwFile.CheckFreeSpace(fileinfo.Length, 1, i_destPath);
			}
			catch (Selnevel.iW.Common.Library.Exception.CIwDiskfullException ex)
			{
				throw CDtDiskFullException.NewInstance("Disk free space not enough.", ex);
			}
		}

		/// <summary>
		/// Copies the source to a new temporary file beside the destination; o_tempPath is set at
		/// once so that the caller can delete it even when the copy fails. A source written to
		/// during the copy fails with CDtDataModifiedException.
		/// </summary>
		private void createCopyFile(string i_sourceFilePath, string i_destinationFilePath, ref string o_tempPath)
		{
			CIwFileStreamData streamData = GetRandomFileStream(i_destinationFilePath);
			string name = streamData.Name;
			o_tempPath = name;

			DateTime createTime = File.GetLastWriteTimeUtc(i_sourceFilePath);
			if (!StreamCopyWrap(i_sourceFilePath, name, streamData.FileStream))
			{
				// The OS copy was used; the stream was not taken over.
				streamData.FileStream.Dispose();
				addHiddenAttribute(name);
			}
			DateTime updateTime = File.GetLastWriteTimeUtc(i_sourceFilePath);
			if (createTime.CompareTo(updateTime) < 0)
			{
				throw CDtDataModifiedException.NewInstance("Upload file was changed. file=" + i_sourceFilePath + ". Expected lastWriteTimeUtc is " + createTime + ", but " + updateTime);
			}
		}

		private void addHiddenAttribute(string targetPath)
		{
			SetAttributesWrap(targetPath, GetAttributesWrap(targetPath) | FileAttributes.Hidden);
		}

		private void removeHiddenAttribute(string targetPath)
		{
			SetAttributesWrap(targetPath, GetAttributesWrap(targetPath) & ~FileAttributes.Hidden);
		}

		private static void logIgnore(System.Exception ignore)
		{
			s_logger.LogComment(2, "Ignore Exception : method={0} : ex={1} : message={2}", MethodBase.GetCurrentMethod().Name, ignore.GetType().Name, ignore.Message);
		}
		#endregion
	}
}
