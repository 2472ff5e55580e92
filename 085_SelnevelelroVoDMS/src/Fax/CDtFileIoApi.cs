using System;
using System.IO;
using System.Reflection;
using System.Threading;

using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.DMS.Fax
{
	////////////////////////////////////////
	/// <summary>
	/// <p>	CDtFileIoApi class is a class to wrap 'File' Apis of .Net Framework.
	/// It implements file I/O apis such as File.Copy, File.Open since the .Net Framework
	/// don't have such as api. To embody, it wrap the Apis of .Net Framework. </p>
	/// <p nosyncnote="noninherit">This class is internal class, and not thread-safe.</p>
	/// </summary>
	internal class CDtFileIoApi : CDtDotNetIoApiWrapper
	{
		/// <summary>Object to exec SYSIO transfer.</summary>
		protected CDtItemTransfer m_itemTransfer = new CDtItemTransfer();

		/// <summary>
		/// Constructor of CDtFileIoApi class.
		/// </summary>
		protected CDtFileIoApi ( CDtLibrarySettings i_cabinetEnvironment )
	: base( i_cabinetEnvironment )
		{
		}	/* end of void CDtFileIoApi() */


		/// <summary>
		/// Get random File name for Application use folder.
		/// </summary>
		/// <exception cref="CDtAccessDeniedException">
		///   <para>Thrown when a process has no authority to file/folder access.</para>
		///   <para>Only when i_sourcePath indicates a file in a disk or in the computer.</para>
		/// </exception>
		/// <exception cref="CDtBadAccessException">
		///   <para>Thrown when a process has no authority to file/folder access, and it is not
		/// CDtAccessDeniedException.</para>
		///   <para>Only when i_sourcePath indicates a file in a disk or in the computer.</para>
		/// </exception>
		/// <exception cref="CDtItemNotFoundException">
		///   <para>Thrown when i_fileFullPath is not correspond to any existing item.</para>
		/// </exception>
		/// <exception cref="CDtArgumentException">
		///   <para>Thrown when i_fileFullPath is null.</para>
		/// </exception>
		/// <param name="i_fileFullPath">File path to get random FileStream.</param>
		protected CIwFileStreamData GetRandomFileStream ( string i_fileFullPath )
		{
			// Checked first because Path.GetDirectoryName(null) returns null, which would leave no
			// folder to create the temporary stream in.
			if ( i_fileFullPath == null )	{ throw CDtArgumentException.NewInstance("Argument is illegal. i_fileFullPath=(null)"); }

			//directory of i_fileFullPath
			string dirPath = Path.GetDirectoryName(i_fileFullPath);

			//file stream to return
			CIwFileStreamData fileStream = null;

			// Access and missing-folder errors become DMS exceptions only for paths inside the
			// cabinet; for any other path the original .NET exception is rethrown unchanged.
			try
			{
				// The temporary stream is opened in the destination's own folder, so the later
				// move into place stays on the same disk.
				fileStream = CIwAppEnvironment.GetTempFileStream(dirPath, string.Empty, 0x00000000);
			}
			catch ( UnauthorizedAccessException ex )
			{
				//Is the path of inner cabinet?
				if ( CDtItemTransfer.IsInnerCabinetPath(i_fileFullPath, this.m_libSetting) )
				{
					throw CDtLocalUnauthorizedAccessException.NewInstance("GetRandomFilePath has failed. i_fileFullPath="+i_fileFullPath, ex, GetDestItemCount(i_fileFullPath));
				}
				else
				{
					throw;	//rethrow
				}
			}
			catch ( DirectoryNotFoundException ex )
			{
				//Is the path of inner cabinet?
				if ( CDtItemTransfer.IsInnerCabinetPath(i_fileFullPath, this.m_libSetting) )
				{
					throw CDtItemNotFoundException.NewInstance("GetRandomFilePath has failed. i_fileFullPath="+i_fileFullPath, ex);
				}
				else
				{
					throw;	//rethrow
				}
			}
			return fileStream;
		}


		//// Doc Management Methods



		/// <summary>
		/// Checks whether the file path has an *.iwf(l/u) extension.
		/// </summary>
		/// <param name="filePath">File path to check.</param>
		/// <returns>true if the file path ends with .iwf, .iwfl or .iwfu (case-insensitive).</returns>
		private static bool isIwzFile( string filePath )
		{
			// Case-insensitive suffix match: "a.IWFL" matches, "a.iwfz" does not.
			return filePath.EndsWith(".iwf", StringComparison.OrdinalIgnoreCase)
				|| filePath.EndsWith(".iwfl", StringComparison.OrdinalIgnoreCase)
				|| filePath.EndsWith(".iwfu", StringComparison.OrdinalIgnoreCase);
		}



		/// <summary>
		/// Returns true or throws, never false. The folder test runs first, so a folder given as
		/// source is an argument error, not "not found".
		/// </summary>
		private bool assertSourceFilePathAtCopyMove(string i_sourceFilePath)
		{
			if ( Directory.Exists(i_sourceFilePath) )
			{
				throw CDtArgumentException.NewInstance("Source already exists as folder. i_sourceFilePath=" + i_sourceFilePath);
			}

			// FileExists also runs a read-open check, so this covers files that exist but cannot
			// be opened.
			if (!FileExists(i_sourceFilePath) )
			{
				throw CDtItemNotFoundException.NewInstance("Source document doesn't exist. i_sourceFilePath=" + i_sourceFilePath);
			}

			return true;
		}



		private bool assertDestFilePathAtCopyMove(string i_destFilePath)
		{
			// Destination checks in order: unsupported file type, a folder with the same name,
			// then the parent folder.
			CDtArgumentValidator.ValidateNotSupportedFileIwzc(this.m_libSetting, new CDtFileInfo(i_destFilePath));

			if ( Directory.Exists(i_destFilePath) )
			{
				throw CDtLocalDuplicatedException.NewInstance("Destination folder already exists. i_destinationFilePath=" + i_destFilePath, i_destFilePath);
			}

			string parent = Path.GetDirectoryName(i_destFilePath);
			// A missing parent is a DMS not-found error inside the cabinet and a plain
			// DirectoryNotFoundException outside it.
			if ( !Directory.Exists( parent ) )
			{
				if ( CDtItemTransfer.IsInnerCabinetPath(parent, this.m_libSetting))
				{
					throw CDtItemNotFoundException.NewInstance("i_destinationFilePath argument is illegal.(Directory not found.) i_destinationFilePath=" + i_destFilePath);
				}
				else
				{
					throw new DirectoryNotFoundException("i_destinationFilePath argument is illegal.(Directory not found.) i_destinationFilePath=" + i_destFilePath);
				}
			}

			return true;
		}


		/// <summary>Delete the file. An exception is not thrown even if the attempt fails.</summary>
		/// <param name="i_filePath">The path of the file</param>
		protected void FileDeleteIgnoreException(string i_filePath)
		{
			// An empty path or an already absent file counts as deleted.
			if ( string.IsNullOrEmpty(i_filePath) ) { return; }
			if ( !FileExistsWrap(i_filePath) ) { return; }

			// Up to 10 attempts. Access-denied and locked failures wait 500 ms and retry. An
			// IOException is retried only on the first 5 attempts, only when
			// CDtFaxIwz.IsRetryNetworkError accepts it, and with a 100 ms pause. Any other
			// exception is logged and rethrown.
			for ( int retryCount = 0; retryCount < 10; retryCount++ )
			{
				try
				{
					FileDeleteWrap(i_filePath);
				}
				catch ( CDtUnauthorizedAccessException ex )
				{
					s_logger.LogError("delete {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
						i_filePath, retryCount, MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message);

					//retry if possible
					if ( retryCount < 10 )
					{
						Thread.Sleep(500);
					}
					else
					{
						throw;
					}
					continue;
				}
				catch ( CDtItemLockedException ex )
				{
					s_logger.LogError("delete {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
						i_filePath, retryCount, MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message);

					//retry if possible
					if ( retryCount < 10 )
					{
						Thread.Sleep(500);
					}
					else
					{
						throw;
					}
					continue;
				}
				catch ( IOException ex )
				{
					// The log records whether the file is still there after the failed delete.
					bool exist = FileExistsWrap(i_filePath);
					s_logger.LogError("delete {0} failed. retry-count={1} : method={2} : ex={3} : message={4}, isExist={5}",
						i_filePath, retryCount, MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message, exist);

					//retry if it had been temporary Network error
					if ( retryCount < 5 && CDtFaxIwz.IsRetryNetworkError(ex) )
					{
						Thread.Sleep(100);
						continue;
					}
					else
					{
						throw;
					}
				}
				catch ( System.Exception ex )
				{
					s_logger.LogError("delete {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
						i_filePath, retryCount, MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message);
					throw;
				}
				// Reached only after a delete that did not throw, and it ends the retry loop.
				break;
			}
		}

		/// <summary>
		/// This executes move of the file.
		/// </summary>
		/// <param name="backupFilePath">path of the file</param>
		/// <param name="targetFilePath">path that set backup file</param>
		/// <param name="bForce">if True, delete forcedly existing file </param>
		protected void FileRepairMoveIgnoreException(string backupFilePath, string targetFilePath, bool bForce)
		{
			// There is nothing to restore when the backup path is empty or the backup file is
			// gone. An empty target also skips the move.
			if ( string.IsNullOrEmpty(backupFilePath) ) { return; }
			if ( !FileExistsWrap(backupFilePath) ) { return; }
			if ( string.IsNullOrEmpty(targetFilePath) ) { return; }

			try
			{
				// A failed forced pre-delete is only logged. The move still runs and also gets
				// bForce.
				if ( bForce )
				{
					FileDeleteIgnoreException(targetFilePath);
				}
			}
			catch ( System.Exception ex )
			{
				CDtItemListClient.LogIgnoreException(ex);
			}

			FileMoveExWrap(backupFilePath, targetFilePath, bForce);
		}


		/// <summary>
		/// Defaults i_ignoreCase to true, so an existing destination is taken into account.
		/// </summary>
		protected void documentTransferTransaction( string i_sourceFilePath, string i_destinationFilePath, bool i_force, bool i_isCopy )
		{
			documentTransferTransaction( i_sourceFilePath, i_destinationFilePath, i_force, i_isCopy, true );
		}

		protected void documentTransferTransaction( string i_sourceFilePath, string i_destinationFilePath, bool i_force, bool i_isCopy, bool i_ignoreCase )
		{
			// Destinations ending in .iwf, .iwfl or .iwfu are never written. The call returns
			// without copying, moving or raising an error.
			if ( isIwzFile( i_destinationFilePath ) )
			{
				// iwzファイルを上書きして破壊しちゃだめよ
				return;
			}

			//Call the method to document transfer since the destination is Windows file system.
			///Document transfer
			fileTransferTransaction( i_sourceFilePath, i_destinationFilePath, i_force, i_isCopy, i_ignoreCase );
		}




		////////////////////////////////////////
		/// <summary>
		/// <p>Move/Copy of the file.</p>
		///
		/// <p>This method supports atomicity.</p>
		/// </summary>
		/// <exception cref="CDtItemNotFoundException">
		/// 	<para>Thrown when i_sourcePath doesn't exist.</para>
		/// </exception>
		/// <exception cref="CDtArgumentException">
		///   <para>Thrown when i_destinationFilePath indicates a folder.</para>
		/// </exception>
		/// <exception cref="CDtItemOpenedException">
		/// 	<para>DtItemOpenedException is thrown
		/// when 1)If the path of the source file is the file in DT and the file is opened by
		/// another application. See about CDtDotNetIoApiWrapper class.
		/// When 2)If the path of the file that throws the exception is a file in the drive,
		/// and the file is opened by another application.</para>
		/// </exception>
		///
		/// <param name="i_sourceFilePath">Source file path.</param>
		/// <param name="i_destinationFilePath">Destination file path.</param>
		/// <param name="i_force">If true, move/copy regardless of the existence of i_destinationFilePath file.</param>
		/// <param name="i_isCopy">If true, copy the file. If false, move the file.</param>
		/// <param name="i_ignoreCase">If false, an existing destination file is not taken into account.</param>
		protected void fileTransferTransaction( string i_sourceFilePath, string i_destinationFilePath, bool i_force, bool i_isCopy, bool i_ignoreCase )
		{
			//Assert
			try
			{
				// A locked source is tolerated for a move but rethrown for a copy.
				assertSourceFilePathAtCopyMove(i_sourceFilePath);
			}
			catch ( CDtItemLockedException )
			{
				//Move can transfer a locked item.
				if ( i_isCopy ) { throw; }
			}

			assertDestFilePathAtCopyMove(i_destinationFilePath);

			bool existDest = File.Exists(i_destinationFilePath);	//Is there no special exception of File.Exists?? (If it is, that should be embody in CDtDotNetIoApiWrapper.)
			// When i_ignoreCase is false an existing destination is treated as absent, so the
			// duplicate check below never fires.
			if ( !i_ignoreCase ) { existDest = false; }

			// Without i_force, an existing destination is rejected before anything on disk is
			// touched.
			if ( !i_force  &  existDest )	{ throw CDtLocalDuplicatedException.NewInstance("Destination document already exists. i_destinationFilePath=" + i_destinationFilePath, i_destinationFilePath); }

			//String creation for backing up destination document.
			string backupFilePath	= string.Empty;
			string movetarget = string.Empty;

			try
			{
				///If i_isCopy == true, create temporary copy file in the same disk as the destination file and move it to the destination if succeed.
				///If false, move a file at one time.
				movetarget = i_sourceFilePath;
				if ( i_isCopy )
				{
					// Space is checked before the temporary copy is written, using the source
					// file's length against the destination path.
					checkFreeSpace(i_sourcePath: i_sourceFilePath, i_destPath: i_destinationFilePath);
					// The copy goes to a temporary file beside the destination and is then moved
					// into place, so the destination only ever receives a complete file.
					// backupFilePath receives the temporary name for cleanup.
					createCopyFile(i_sourceFilePath, i_destinationFilePath, ref backupFilePath);
					movetarget = backupFilePath;
				}

				// IOServiceProvider.dll の BUG 対応
				// コピー・移動先が所定の名前のファイルの場合に、 IOException( 0x8007001F, データを使用しての処理は行えません。 )で異常終了するのを防ぐ
				if ( existDest )
				{
					try
					{
						// Opening the existing destination exclusively detects a file held by
						// another process before the move. Only that HRESULT becomes
						// CDtItemLockedException; the other open failures caught below are ignored
						// and the move proceeds.
						using ( File.Open( i_destinationFilePath, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None ) )
						{
						}
					}
					catch ( System.IO.IOException ioe )
					{
						if ( System.Runtime.InteropServices.Marshal.GetHRForException(ioe) == -2147024864 )
						{
							throw CDtItemLockedException.NewInstance( "It failed in the filesystem operation because the dest file had been used by another process. i_path=" + i_destinationFilePath, ioe );
						}
					}
					catch ( System.UnauthorizedAccessException )	{}
					catch ( System.ArgumentException )				{}
					catch ( System.NotSupportedException )			{}
				}


				/// Call private methods for document transfer (common processing between CDtFileItemIo.Move/Copy method and CDtFolderItemIo.Move/Copy method.)
				documentTransfer(i_destinationFilePath, movetarget, i_force);

				if (i_isCopy)
				{
					// Clears Hidden, which the temporary copy may carry, so the final file is
					// visible.
					removeHiddenAttribute(i_destinationFilePath);
				}
			}
			catch ( System.Exception )
			{
				//Delete the temporary file if the Exception occurs.
				if ( i_isCopy )
				{
					// Removes the temporary copy on any failure. When the failure came before the
					// temporary file existed, the path is still empty and the delete does nothing.
					FileDeleteIgnoreException(backupFilePath);
				}

				throw;
			}
		}	/* end of public void fileTransferTransaction() */


		private static void checkFreeSpace(string i_sourcePath, string i_destPath)
		{
			var fileinfo = new FileInfo(i_sourcePath);
			// The library's disk-full exception is rethrown as CDtDiskFullException, with the
			// original kept as inner exception.
			try
			{
				CIwFile.CheckFreeSpace(fileinfo.Length, 1, i_destPath);
			}
			catch ( Selnevel.iW.Common.Library.Exception.CIwDiskfullException ex )
			{
				throw CDtDiskFullException.NewInstance("Disk free space not enough.", ex);
			}
		}

		private void documentTransfer(string i_destinationFilePath, string movetarget, bool i_force)
		{
			/// If i_force == true, delete the destination file (foreed) and move the source file.
			FileMoveExWrap(movetarget, i_destinationFilePath, i_force);
		}

		private void createCopyFile(string i_sourceFilePath, string i_destinationFilePath, ref string o_tempPath)
		{
			// The temporary name is handed back at once, so the caller can delete the file even if
			// the copy below throws.
			CIwFileStreamData streamData = GetRandomFileStream(i_destinationFilePath);
			string name = streamData.Name;
			o_tempPath = name;

			// The source write time is read before and after the copy. If it moved forward, the
			// source changed during the copy and the copy is rejected with
			// CDtDataModifiedException.
			DateTime createTime = File.GetLastWriteTimeUtc(i_sourceFilePath);

			/// Copy the source file as a temporary copy file
			if ( !StreamCopyWrap(i_sourceFilePath, name, streamData.FileStream) )
			{
				//not added time, only if exceeded limit
				addHiddenAttribute(name);
			}

			DateTime updateTime = File.GetLastWriteTimeUtc(i_sourceFilePath);
			if ( createTime.CompareTo(updateTime) < 0 )
			{
				throw CDtDataModifiedException.NewInstance("Upload file was changed. file=" + i_sourceFilePath + ". Expected lastWriteTimeUtc is " + createTime + ", but " + updateTime);
			}
		}

		private void addHiddenAttribute(string targetPath)
		{
			FileAttributes fileAttributes = GetAttributesWrap(targetPath);
			fileAttributes = fileAttributes | FileAttributes.Hidden;
			SetAttributesWrap(targetPath, fileAttributes);
		}

		private void removeHiddenAttribute(string targetPath)
		{
			FileAttributes fileAttributes = GetAttributesWrap(targetPath);
			fileAttributes = fileAttributes & ~(FileAttributes.Hidden);
			SetAttributesWrap(targetPath, fileAttributes);
		}

		////////////////////////////////////////
		/// <summary>
		/// Check whether the file exists and can be opened.
		/// </summary>
		/// <remarks>
		/// <p>This method is using .NET File.Exists method internally, so exceptions are not thrown from this method.
		/// And, this method returns false if Unauthorized exception thrown.</p>
		/// </remarks>
		/// <param name="i_path">The file path to be checked the existence.
		/// <c>iWarp://(Cabinet)/(File full path)</c> and file system path are net effective.</param>
		protected bool FileExists(string i_path)
		{
			// Existence is checked first, and only an existing file gets the read-open check.
			bool re = FileExistsWrap(i_path);
			if ( re == false )
			{
				///File open check for advance i_path by character string of lower file record in network environment
				return re;
			}
			return FileOpenWrapCheck(i_path, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
		}
	}
}
