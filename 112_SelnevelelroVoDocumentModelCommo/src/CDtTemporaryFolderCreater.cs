/*
 * Creates uniquely numbered folders under a root folder, and deletes folders and files. Create
 * holds a named Mutex, shared by name with other processes. While holding it, it tries numbers
 * from 0 upward and creates the first name that is taken by neither a folder nor a file.
 * DeleteFolder removes the files one by one through DeleteFile, which clears a read-only attribute
 * first, and then deletes the folder tree. Both delete methods log and swallow failures other than
 * OutOfMemoryException, and CreateTempFileName only builds a path without touching the disk.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;


namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    ///     フォルダ作成クラス
    /// </summary>
    public static class CDtTemporaryFolderCreater
    {
        /// <summary>
        ///     フォルダ作成するMutexの名前
        /// </summary>
        private const string CREATE_FOLDER_MUTEX_NAME = "Selnevel.elroVo.DocumentModel.Common.CDtTemporaryFolderCreater.Create";


        /// <summary>
        ///     指定のプレフィックス文字列の一時フォルダを作成する。
        ///     フォルダ名は"プレフィックス文字列 + 5桁の数値"として作成する。
        /// </summary>
        public static string Create(string i_rootFolder, string i_prefix)
        {
            string folderPath = string.Empty;
            uint index = 0;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtTemporaryFolderCreater." + MethodBase.GetCurrentMethod().Name, 
                    "Argument1 = {0} : Argument2 = {1}", i_rootFolder, i_prefix);

                // Mutex発行
                using (Mutex mutex = new Mutex(false, CREATE_FOLDER_MUTEX_NAME))
                {
                    bool hasHandle = true;

                    // WaitOne with no timeout blocks until the mutex is owned. An
                    // AbandonedMutexException also means ownership passed to this thread, so the
                    // work continues.
                    try
                    {
                        // Mutex取得
                        hasHandle = mutex.WaitOne();
                    }
                    catch (AbandonedMutexException)
                    {
                        // 他スレッドでMutexを正当に開放しなかった場合はここを通るため使わなくてはいけない
                        hasHandle = true;
                    }

                    // 排他ロックされている場合
                    if (hasHandle)
                    {
                        try
                        {
                        // For a uint the condition is always true; the loop ends only by break
                        // after a successful create or by a throw.
                        for (index = 0; index <= uint.MaxValue; index++)
                        {
                            // Example: root "C:\tmp", prefix "doc" and index 7 give
                            // "C:\tmp\doc00007". D5 pads to at least five digits, so index 123456
                            // gives "doc123456".
                            folderPath = i_rootFolder + "\\" + string.Format(CultureInfo.CurrentCulture, "{0}{1:D5}", i_prefix, index);

                            // A name already held by a folder or by a file is skipped without
                            // trying to create it.
                            if (!Directory.Exists(folderPath))
                            {
                                if (!File.Exists(folderPath))
                                {
                                    try
                                    {
                                        Directory.CreateDirectory(folderPath);
                                        // Leaving the loop here keeps folderPath set to the folder
                                        // just created, which is the return value.
                                        break;
                                    }
                                    catch (IOException e)
                                    {
                                        // An IOException skips this index and the search goes on
                                        // with the next number, unless the root folder is missing
                                        // or the path is too long.
                                        CDtDefines.LOGGER.LogError(
                                            "Directory.CreateDirectory()でエラーが発生しました : {0}, InnerException : {1}, FolderPath : {2}",
                                            e.Message, e.InnerException, folderPath);
                                        if (e is PathTooLongException || !Directory.Exists(i_rootFolder))
                                        {
                                            throw;
                                        }
                                    }
                                }                               
                            }

                            // Reaching the last uint ends the search with an OverflowException
                            // instead of wrapping around to 0.
                            if (index == uint.MaxValue)
                            {
                                OverflowException oe = new OverflowException("フォルダ数の上限を超えました。フォルダを作成できません。");
                                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", oe.Message, oe.InnerException);
                                throw oe;
                            }
                        }

                        }
                        finally
                        {
                            // Released only on the path where the mutex was acquired, and inside a
                            // finally so a throw during the search does not leave it held.
                            mutex.ReleaseMutex();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Every failure, including the overflow above, is logged here again and rethrown
                // to the caller.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                   "CDtTemporaryFolderCreater." + MethodBase.GetCurrentMethod().Name, 
                   "Return = {0}", folderPath);
            }

            // Debug.Assert runs only in debug builds.
            Debug.Assert(Directory.Exists(folderPath), "フォルダが作成できていません。");
            return folderPath;
        }

        /// <summary>
        ///     フォルダを削除する。
        /// </summary>
        /// <param name="i_folderPath">フォルダパス</param>
        public static void DeleteFolder(string i_folderPath)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtTemporaryFolderCreater." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_folderPath);

				// Each file is deleted first through DeleteFile, so read-only files lose that
				// attribute before the recursive Directory.Delete, which cannot remove read-only
				// files.
				if (Directory.Exists(i_folderPath))
				{
					string [] filePathList = Directory.GetFiles(i_folderPath, "*", SearchOption.AllDirectories);
					foreach (string filePath in filePathList)
					{
						DeleteFile(filePath);
					}
				}

				// Trueを指定して再帰的に削除
				Directory.Delete(i_folderPath, true);
			}
			catch(OutOfMemoryException oe)
			{
				CDtDefines.LOGGER.LogErrorException(oe);
				throw;
			}
			catch (Exception e)
			{
				// Other errors, including a folder that does not exist, are logged and not
				// rethrown, so the caller cannot tell whether the folder is gone.
				CDtDefines.LOGGER.LogErrorException(e);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(
					"CDtTemporaryFolderCreater." + MethodBase.GetCurrentMethod().Name);
			}
        }

		/// <summary>
		///     一時ファイル名を作成する
		///		引数で受け取ったパスに対して
		///		Guidが付与されたパスを生成して返却する
		/// </summary>
		/// <param name="i_originalFilePath">元のファイルパス</param>
		public static string CreateTempFileName(string i_originalFilePath)
		{
			string resultpath = i_originalFilePath;

			// Null or empty input is returned unchanged.
			if (!string.IsNullOrEmpty(i_originalFilePath))
			{
				// ファイル名にGUIDを付与する
				string tmpfilename = Path.GetFileNameWithoutExtension(i_originalFilePath) + "_"
										+ System.Guid.NewGuid().ToString()
										+ Path.GetExtension(i_originalFilePath);

				string folderpath = Path.GetDirectoryName(i_originalFilePath);
				// Example: "C:\work\report.pdf" becomes "C:\work\report_" followed by a new GUID
				// and ".pdf". Only the file name changes; the folder and extension stay the same.
				resultpath = folderpath + Path.DirectorySeparatorChar + tmpfilename;
			}

			return resultpath;
		}

		/// <summary>
        ///     ファイルを削除する。
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        public static void DeleteFile(string i_filePath)
        {
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(
					"CDtTemporaryFolderCreater." + MethodBase.GetCurrentMethod().Name,
					"Argument1 = {0}", i_filePath);

				// A missing file is not an error; the method simply returns.
				if (File.Exists(i_filePath))
				{
					FileInfo tmpFileInfo = new System.IO.FileInfo(i_filePath);

					// 読み取り専用ファイルの場合は標準ファイルに変更する
					if ((tmpFileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
					{
						// Setting Normal clears every other attribute too, not just read-only.
						tmpFileInfo.Attributes = FileAttributes.Normal;
					}

					// 削除
					tmpFileInfo.Delete();
				}
			}
			catch (OutOfMemoryException oe)
			{
				CDtDefines.LOGGER.LogErrorException(oe);
				throw;
			}
			catch (Exception e)
			{
				// Failures other than OutOfMemoryException are logged and swallowed, so a file
				// that could not be deleted stays in place without notice to the caller.
				CDtDefines.LOGGER.LogErrorException(e);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(
					"CDtTemporaryFolderCreater." + MethodBase.GetCurrentMethod().Name);
			}
		}
	}
}
