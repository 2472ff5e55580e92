using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Lock;

namespace Selnevel.elroVo.DMS.SMB
{
	/// <summary>
	/// Document and folder transfers of the network (SMB) library (copy, move, copy-and-delete,
	/// upload, download, the recycle bin's staged moves) over the exception-converting wrappers
	/// of <see cref="CDtDotNetIoApiWrapper"/>.
	/// A copy is written to a temporary file beside the destination first and moved into place,
	/// so the destination only ever receives a complete file.
	/// </summary>
	/// <remarks>This class is internal class, and not thread-safe.</remarks>
	internal class CDtFileIoApi : CDtDotNetIoApiWrapper
	{
		#region 列挙
		/// <summary>What a transfer does with the source.</summary>
		internal enum DtTransferOperation
		{
			/// <summary>The source stays.</summary>
			Copy,
			/// <summary>The source is moved (renamed) to the destination.</summary>
			Move,
			/// <summary>The source is copied, then deleted (a move across shares).</summary>
			CopyDelete,
		}

		/// <summary>What a transfer does with an item the library does not show (hidden, system, reparse point).</summary>
		internal enum DtHiddenItemOperation
		{
			/// <summary>Transferred like any other item.</summary>
			Normal,
			/// <summary>The transfer fails with CDtNotVisibleItemFoundException.</summary>
			ThrowException,
		}
		#endregion

		#region 定数
		/// <summary>Attempts of FileDeleteIgnoreException.</summary>
		private const int DELETE_RETRY_COUNT = 10;
		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="i_cabinetPath">Cabinet Path</param>
		/// <param name="i_isFat32">Whether the library's share is a FAT32 volume.</param>
		internal CDtFileIoApi(string i_cabinetPath, bool i_isFat32)
			: base(i_cabinetPath, i_isFat32)
		{
		}

		#region ファイル補助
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
		#endregion

		#region ドキュメント転送
		/// <summary>
		/// Transfers a document without the item-lock check; the source of a CopyDelete is deleted
		/// once the copy is confirmed.
		/// </summary>
		internal void documentTransferTransaction(string i_sourceFilePath, string i_destinationFilePath, bool i_force, DtTransferOperation i_operation, DtHiddenItemOperation i_hiddenOperation, bool i_ignoreCase, bool i_noLocationCheck)
		{
			documentTransferTransaction(i_sourceFilePath, i_destinationFilePath, i_force, i_operation, i_hiddenOperation, i_ignoreCase, i_noLocationCheck, false, true);
		}

		/// <summary>
		/// Transfers a document; the source of a CopyDelete is deleted once the copy is confirmed.
		/// </summary>
		internal void documentTransferTransaction(string i_sourceFilePath, string i_destinationFilePath, bool i_force, DtTransferOperation i_operation, DtHiddenItemOperation i_hiddenOperation, bool i_ignoreCase, bool i_noLocationCheck, bool i_isLock)
		{
			documentTransferTransaction(i_sourceFilePath, i_destinationFilePath, i_force, i_operation, i_hiddenOperation, i_ignoreCase, i_noLocationCheck, i_isLock, true);
		}

		/// <summary>
		/// Copies, moves or copies-and-deletes a document.
		/// </summary>
		/// <exception cref="CDtItemNotFoundException">i_sourceFilePath doesn't exist.</exception>
		/// <exception cref="CDtNotVisibleItemFoundException">The source is an item the library does not show and i_hiddenOperation is ThrowException.</exception>
		/// <exception cref="CDtPathTooLongException">The destination is longer than the library's location limit.</exception>
		/// <exception cref="CDtDuplicatedException">The destination exists and i_force is not set.</exception>
		/// <exception cref="CDtItemLockedException">Another client holds the source's item lock, or the destination to be replaced is open.</exception>
		/// <param name="i_sourceFilePath">Source file path.</param>
		/// <param name="i_destinationFilePath">Destination file path.</param>
		/// <param name="i_force">If true, an existing destination is replaced.</param>
		/// <param name="i_operation">Copy, Move or CopyDelete.</param>
		/// <param name="i_hiddenOperation">What is done with a source the library does not show.</param>
		/// <param name="i_ignoreCase">If false, an existing destination is not taken into account (a rename of the case only).</param>
		/// <param name="i_noLocationCheck">If true, the destination is not held to the library's location length (NameRestrict.xml url/length.max).</param>
		/// <param name="i_isLock">If true, the transfer fails while another client holds the source's item lock.</param>
		/// <param name="i_checkDeleteAfterCopy">If true, the source of a CopyDelete is deleted only when CheckDeleteAfterCopy confirms the copy.</param>
		internal void documentTransferTransaction(string i_sourceFilePath, string i_destinationFilePath, bool i_force, DtTransferOperation i_operation, DtHiddenItemOperation i_hiddenOperation, bool i_ignoreCase, bool i_noLocationCheck, bool i_isLock, bool i_checkDeleteAfterCopy)
		{
			if (i_hiddenOperation == DtHiddenItemOperation.ThrowException && FileExistsWrap(i_sourceFilePath)
				&& !CDtFileAccessRightsSMB.EnableAttributes((int)GetAttributesWrap(i_sourceFilePath)))
			{
				throw CDtNotVisibleItemFoundException.NewInstance("The source document is not shown in the library. i_sourceFilePath=" + i_sourceFilePath);
			}
			if (!i_noLocationCheck)
			{
				checkLocationLength(i_destinationFilePath);
			}
			transferFile(i_sourceFilePath, i_destinationFilePath, i_force, i_operation, i_ignoreCase, i_isLock, i_checkDeleteAfterCopy);
		}

		/// <summary>
		/// Copies or moves one file, with no visibility or location check (the recycle bin's own
		/// staged moves).
		/// </summary>
		/// <param name="i_sourceFilePath">Source file path.</param>
		/// <param name="i_destinationFilePath">Destination file path.</param>
		/// <param name="i_force">If true, an existing destination is replaced.</param>
		/// <param name="i_operation">Copy, Move or CopyDelete.</param>
		/// <param name="i_hiddenOperation">What is done with a source the library does not show.</param>
		/// <param name="i_ignoreCase">If false, an existing destination is not taken into account.</param>
		/// <param name="i_isLock">If true, the transfer fails while another client holds the source's item lock.</param>
		protected void fileTransferTransaction(string i_sourceFilePath, string i_destinationFilePath, bool i_force, DtTransferOperation i_operation, DtHiddenItemOperation i_hiddenOperation, bool i_ignoreCase, bool i_isLock)
		{
			documentTransferTransaction(i_sourceFilePath, i_destinationFilePath, i_force, i_operation, i_hiddenOperation, i_ignoreCase, true, i_isLock, true);
		}

		/// <summary>
		/// The file transfer itself: checks, then the copy through a temporary file or the move.
		/// </summary>
		private void transferFile(string i_sourceFilePath, string i_destinationFilePath, bool i_force, DtTransferOperation i_operation, bool i_ignoreCase, bool i_isLock, bool i_checkDeleteAfterCopy)
		{
			assertSourceFilePathAtCopyMove(i_sourceFilePath);
			assertDestFilePathAtCopyMove(i_destinationFilePath);
			if (i_isLock)
			{
				checkItemLock(i_sourceFilePath);
			}

			bool existDest = i_ignoreCase && File.Exists(i_destinationFilePath);
			if (!i_force && existDest)
			{
				throw CDtLocalDuplicatedException.NewInstance("Destination document already exists. i_destinationFilePath=" + i_destinationFilePath, i_destinationFilePath);
			}
			if (existDest)
			{
				checkNotOpened(i_destinationFilePath);
			}

			if (i_operation == DtTransferOperation.Move)
			{
				FileMoveWrap(i_sourceFilePath, i_destinationFilePath, i_force);
				return;
			}

			string tempPath = string.Empty;
			try
			{
				checkFreeSpace(i_sourceFilePath, i_destinationFilePath);
				createCopyFile(i_sourceFilePath, ref tempPath, i_destinationFilePath);
				FileMoveWrap(tempPath, i_destinationFilePath, i_force);
			}
			catch (System.Exception)
			{
				// Removes the temporary copy; an empty path (no copy made yet) does nothing.
				FileDeleteIgnoreException(tempPath);
				throw;
			}

			if (i_operation == DtTransferOperation.CopyDelete
				&& (!i_checkDeleteAfterCopy || CheckDeleteAfterCopy(i_sourceFilePath, i_destinationFilePath, DtItemType.FILE)))
			{
				FileDeleteIgnoreException(i_sourceFilePath);
			}
		}
		#endregion

		#region フォルダ転送
		/// <summary>
		/// Copies or moves a folder, held to the library's location length; a name clash fails
		/// unless i_force.
		/// </summary>
		internal void directoryTransferTransaction(string i_sourcePath, string i_destinationPath, bool i_force, DtTransferOperation i_operation, DtHiddenItemOperation i_hiddenOperation)
		{
			directoryTransferTransaction(i_sourcePath, i_destinationPath, i_force, i_operation, i_hiddenOperation, true, false, false, true, null, default(CancellationToken));
		}

		/// <summary>
		/// Copies a folder with everything below it, moves it, or copies it and then deletes the
		/// source.
		/// </summary>
		/// <exception cref="CDtItemNotFoundException">i_sourcePath is no folder.</exception>
		/// <exception cref="CDtNotVisibleItemFoundException">An item below the source is not shown in the library and i_hiddenOperation is ThrowException.</exception>
		/// <exception cref="CDtPathTooLongException">A destination location is longer than the library's limit.</exception>
		/// <exception cref="CDtDuplicatedException">A file of the destination name exists, or the folder exists and i_force is not set.</exception>
		/// <exception cref="CDtOperationCanceledException">The transfer was cancelled (what is done stays done).</exception>
		/// <param name="i_sourcePath">Source folder path.</param>
		/// <param name="i_destinationPath">Destination folder path.</param>
		/// <param name="i_force">If true, files of an existing destination folder are replaced.</param>
		/// <param name="i_operation">Copy, Move or CopyDelete.</param>
		/// <param name="i_hiddenOperation">What is done with items the library does not show.</param>
		/// <param name="i_ignoreCase">If false, an existing destination is not taken into account.</param>
		/// <param name="i_noLocationCheck">If true, the destinations are not held to the library's location length.</param>
		/// <param name="i_isLock">If true, the transfer fails while another client holds the item lock of a file below the source.</param>
		/// <param name="i_checkDeleteAfterCopy">If true, the source of a CopyDelete is deleted only when CheckDeleteAfterCopy confirms the copy.</param>
		/// <param name="i_progress">Receives the name of each file transferred; may be null.</param>
		/// <param name="i_cancellationToken">Cancels the transfer before the next file.</param>
		internal void directoryTransferTransaction(string i_sourcePath, string i_destinationPath, bool i_force, DtTransferOperation i_operation, DtHiddenItemOperation i_hiddenOperation, bool i_ignoreCase, bool i_noLocationCheck, bool i_isLock, bool i_checkDeleteAfterCopy, IProgress<string> i_progress, CancellationToken i_cancellationToken)
		{
			if (!Directory.Exists(i_sourcePath))
			{
				throw CDtItemNotFoundException.NewInstance("Source folder doesn't exist. i_sourcePath=" + i_sourcePath);
			}
			if (File.Exists(i_destinationPath))
			{
				throw CDtLocalDuplicatedException.NewInstance("Destination file already exists. i_destinationPath=" + i_destinationPath, i_destinationPath);
			}
			bool existDest = i_ignoreCase && Directory.Exists(i_destinationPath);
			if (!i_force && existDest)
			{
				throw CDtLocalDuplicatedException.NewInstance("Destination folder already exists. i_destinationPath=" + i_destinationPath, i_destinationPath);
			}
			checkDirectory(i_sourcePath, i_destinationPath, i_hiddenOperation, i_noLocationCheck, i_isLock);

			if (i_operation == DtTransferOperation.Move && !existDest)
			{
				FileMoveWrap(i_sourcePath, i_destinationPath, i_force);
				return;
			}

			// A copy, a copy-and-delete, or a forced move onto an existing folder (merged, then the
			// source removed).
			copyDirectory(i_sourcePath, i_destinationPath, i_force, i_progress, i_cancellationToken);
			if (i_operation != DtTransferOperation.Copy
				&& (!i_checkDeleteAfterCopy || CheckDeleteAfterCopy(i_sourcePath, i_destinationPath, DtItemType.FOLDER)))
			{
				DirectoryDeleteWrap(i_sourcePath, true);
			}
		}

		/// <summary>
		/// Walks the source before anything is written: visibility, location length and item locks.
		/// </summary>
		private void checkDirectory(string i_sourcePath, string i_destinationPath, DtHiddenItemOperation i_hiddenOperation, bool i_noLocationCheck, bool i_isLock)
		{
			if (!i_noLocationCheck)
			{
				checkLocationLength(i_destinationPath);
			}
			foreach (CDtFileInfo file in DirectoryInfoGetFilesWrap(new CDtDirectoryInfo(i_sourcePath)))
			{
				if (i_hiddenOperation == DtHiddenItemOperation.ThrowException && !CDtFileAccessRightsSMB.EnableAttributes(file))
				{
					throw CDtNotVisibleItemFoundException.NewInstance("A document not shown in the library is in the folder. path=" + file.FullName);
				}
				if (!i_noLocationCheck)
				{
					checkLocationLength(Path.Combine(i_destinationPath, file.Name));
				}
				if (i_isLock)
				{
					checkItemLock(file.FullName);
				}
			}
			foreach (CDtDirectoryInfo directory in DirectoryInfoGetDirectoriesWrap(new CDtDirectoryInfo(i_sourcePath)))
			{
				if (i_hiddenOperation == DtHiddenItemOperation.ThrowException && !CDtDirectoryAccessRightsSMB.EnableAttributes(directory))
				{
					throw CDtNotVisibleItemFoundException.NewInstance("A folder not shown in the library is in the folder. path=" + directory.FullName);
				}
				checkDirectory(directory.FullName, Path.Combine(i_destinationPath, directory.Name), i_hiddenOperation, i_noLocationCheck, i_isLock);
			}
		}

		/// <summary>
		/// Copies the folder's files and subfolders into i_destinationPath (made when missing).
		/// </summary>
		private void copyDirectory(string i_sourcePath, string i_destinationPath, bool i_force, IProgress<string> i_progress, CancellationToken i_cancellationToken)
		{
			if (!Directory.Exists(i_destinationPath))
			{
				DirectoryCreateDirectoryWrap(i_destinationPath);
			}
			foreach (string file in DirectoryGetFilesWrap(i_sourcePath))
			{
				if (i_cancellationToken.IsCancellationRequested)
				{
					throw new CDtOperationCanceledException("CancellationRequested!", (int)CDtOperationCanceledException.CancelType.CancelAfterDone);
				}
				if (i_progress != null)
				{
					i_progress.Report(Path.GetFileName(file));
				}
				transferFile(file, Path.Combine(i_destinationPath, Path.GetFileName(file)), i_force, DtTransferOperation.Copy, true, false, false);
			}
			foreach (string directory in DirectoryGetDirectoriesWrap(i_sourcePath))
			{
				copyDirectory(directory, Path.Combine(i_destinationPath, Path.GetFileName(directory)), i_force, i_progress, i_cancellationToken);
			}
		}
		#endregion

		#region private
		/// <summary>
		/// A location longer than the library's limit (NameRestrict.xml url/length.max) is refused.
		/// </summary>
		private static void checkLocationLength(string i_path)
		{
			if (i_path.Length > CDtNameRestricts.LocationMaxLength)
			{
				throw CDtPathTooLongException.NewInstance("The location is longer than " + CDtNameRestricts.LocationMaxLength + ". path=" + i_path);
			}
		}

		/// <summary>
		/// Fails while another client holds the item lock of the file (its ".~lock" file).
		/// </summary>
		private static void checkItemLock(string i_filePath)
		{
			using (CIwLockManagerImpl lockManager = new CIwLockManagerImpl(i_filePath))
			{
				try
				{
					if (!lockManager.CanLock())
					{
						throw CDtItemLockedException.NewInstance("The item is locked by another user. i_filePath=" + i_filePath);
					}
				}
				catch (CIwItemLockedException ex)
				{
					throw CDtItemLockedException.NewInstance("The item is locked by another user. i_filePath=" + i_filePath, ex);
				}
				catch (CIwItemNotFoundException ex)
				{
					throw CDtItemNotFoundException.NewInstance("Source document doesn't exist. i_filePath=" + i_filePath, ex);
				}
			}
		}

		/// <summary>
		/// Returns or throws: a folder as source is an argument error, a missing file "not found".
		/// </summary>
		private static void assertSourceFilePathAtCopyMove(string i_sourceFilePath)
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
		/// Destination checks in order: a folder of the same name, then the parent folder.
		/// </summary>
		private void assertDestFilePathAtCopyMove(string i_destFilePath)
		{
			if (Directory.Exists(i_destFilePath))
			{
				throw CDtLocalDuplicatedException.NewInstance("Destination folder already exists. i_destinationFilePath=" + i_destFilePath, i_destFilePath);
			}
			string parent = Path.GetDirectoryName(i_destFilePath);
			if (!Directory.Exists(parent))
			{
				if (isInnerCabinetPath(parent))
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
		private static void checkNotOpened(string i_destinationFilePath)
		{
			try
			{
				using (File.Open(i_destinationFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
				{
				}
			}
			catch (IOException ioe)
			{
				if (System.Runtime.InteropServices.Marshal.GetHRForException(ioe) == unchecked((int)0x80070020))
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
			catch (CIwDiskfullException ex)
			{
				throw CDtDiskFullException.NewInstance("Disk free space not enough.", ex);
			}
		}

		/// <summary>
		/// Copies the source to a new temporary file beside the destination, with the
		/// source's write time; o_tempPath is set at once so that the caller can delete it even
		/// when the copy fails. A source written to during the copy fails with
		/// CDtDataModifiedException.
		/// </summary>
		private void createCopyFile(string i_sourceFilePath, ref string o_tempPath, string i_destinationFilePath)
		{
			CIwFileStreamData streamData;
			try
			{
				streamData = CIwAppEnvironment.GetTempFileStream(Path.GetDirectoryName(i_destinationFilePath), string.Empty, 0x00000000);
			}
			catch (UnauthorizedAccessException ex)
			{
				if (isInnerCabinetPath(i_destinationFilePath))
				{
					throw CDtNetworkUnauthorizedAccessException.NewInstance("GetRandomFilePath has failed. i_fileFullPath=" + i_destinationFilePath, ex, getDestItemCount(i_destinationFilePath));
				}
				throw;
			}
			o_tempPath = streamData.Name;

			DateTime createTime = File.GetLastWriteTimeUtc(i_sourceFilePath);
			using (FileStream destination = streamData.FileStream)
			using (FileStream source = FileOpenWrap(i_sourceFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				source.CopyTo(destination);
			}
			File.SetLastWriteTimeUtc(o_tempPath, createTime);
			DateTime updateTime = File.GetLastWriteTimeUtc(i_sourceFilePath);
			if (createTime.CompareTo(updateTime) < 0)
			{
				throw CDtDataModifiedException.NewInstance("Upload file was changed. file=" + i_sourceFilePath + ". Expected lastWriteTimeUtc is " + createTime + ", but " + updateTime);
			}
		}
		#endregion
	}
}
