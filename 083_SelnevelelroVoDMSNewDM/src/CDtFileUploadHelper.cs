using System;
using System.IO;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.NewDM
{
	/// <summary>
	/// File Upload Helper class
	/// </summary>
	internal class CDtFileUploadHelper
	{
		#region Fields
		/// <summary>
		/// Holds only the most recent clone. Each new clone replaces the path, and Cleanup deletes
		/// only this one.
		/// </summary>
		private string m_tempFilePath;
		#endregion

		#region Methods (Internal)

		/// <summary>
		///  Get upload source file
		/// </summary>
		/// <param name="i_originalFilePath">original file path</param>
		/// <returns>Upload source file path</returns>
		/// @spec Support for <Accomplish upload within the NewDM DEFACT-098> caused by the changes in the specification of .NET Framework #279
		/// @spec Support for <Supported metadata download function of document to NEWDM> #290
		/// @spec Support of flagship-specific specifications Defact <NewDM-SaaS-1.0-DEFACT-EXE-069> #313
		/// @spec Support of flagship-specific specifications Defact <NewDM-SaaS-1.0-DEFACT-EXE-076> #314
		internal string GetSourceFile(string i_originalFilePath)
		{
			try
			{
				// The file is opened and closed at once only as a probe. If it can be read while
				// others also read it, the original is uploaded directly.
				using (new FileStream(i_originalFilePath, FileMode.Open, FileAccess.Read, FileShare.Read)) { }
				return i_originalFilePath;
			}
			catch (System.Security.SecurityException)
			{
				// No existence check is made here; the copy itself reports a missing file.
				return createCloneTempFile(i_originalFilePath);
			}
			catch (IOException)
			{
				// An IOException may mean the file is missing, so not-found is raised before any
				// copy is tried.
				checkSourceFileExist(i_originalFilePath);
				return createCloneTempFile(i_originalFilePath);
			}
			catch (UnauthorizedAccessException e)
			{
				// Opening a directory path gives UnauthorizedAccessException, so a directory is
				// reported as an argument error.
				if (Directory.Exists(i_originalFilePath))
				{
					throw CDtArgumentException.NewInstance("The specified source path is directory.", e);
				}
				throw CDtUnauthorizedAccessException.NewInstance("UnauthorizedAccessException had ocurred.", e);
			}
		}

		/// <summary>
		///  Delete created temp file
		/// </summary>
		/// @spec Support of flagship-specific specifications Defact <NewDM-SaaS-1.0-DEFACT-EXE-066> #315
		internal void Cleanup()
		{
			if (m_tempFilePath != null && File.Exists(m_tempFilePath))
			{
				FileAttributes currentAttributes = File.GetAttributes(m_tempFilePath);
				FileAttributes unsetReadonlyAttributes = currentAttributes;
				// The XOR clears ReadOnly only when it is set. File.Delete fails on a read-only
				// file.
				unsetReadonlyAttributes ^= (currentAttributes & FileAttributes.ReadOnly) > 0 ? FileAttributes.ReadOnly : 0;
				if (!unsetReadonlyAttributes.Equals(currentAttributes))
				{
					File.SetAttributes(m_tempFilePath, unsetReadonlyAttributes);
				}

				File.Delete(m_tempFilePath);
			}
		}

		#endregion

		#region Methods (Private)

		/// <summary>
		/// Check the target file exists
		/// </summary>
		/// <param name="sourcePath">source path</param>
		/// @spec Support for defact specification <UploadNewVersion> Issue. #269
		/// @spec Support for <Accomplish upload within the NewDM DEFACT-098> caused by the changes in the specification of .NET Framework #279
		private static void checkSourceFileExist(string sourcePath)
		{
			if (!File.Exists(sourcePath))
			{
				throw CDtItemNotFoundException.NewInstance("Source file is not found.");
			}
		}

		/// <summary>
		/// Create clone temp file without additional NTFS attribute.
		/// </summary>
		/// <param name="sourcePath">Orginal file path</param>
		/// <returns>Clone file path</returns>
		/// @spec Support of flagship-specific specifications Defact <NewDM-SaaS-1.0-DEFACT-EXE-066> #315
		/// @spec Support of flagship-specific specifications Defact <NewDM-SaaS-1.0-DEFACT-EXE-069> #313
		/// @spec Support of flagship-specific specifications Defact <NewDM-SaaS-1.0-DEFACT-EXE-076> #314
		private string createCloneTempFile(string sourcePath)
		{
			string tempPath = CIwAppEnvironment.GetTempFileName(Path.GetTempPath(), "dmul", 0);
			// The returned path is removed so that the copy starts with no file at that path.
			File.Delete(tempPath);
			// Recorded before the copy so that Cleanup also removes a partly written copy.
			m_tempFilePath = tempPath;
			// The write time is taken before and after the copy. A newer time afterwards means the
			// source changed during the copy, and CDtDataModifiedException is raised instead of
			// returning the clone.
			DateTime lastWriteTimeUtc = File.GetLastWriteTimeUtc(sourcePath);
			try
			{
				CIwFile.Copy(sourcePath, m_tempFilePath, true);
			}
			catch (UnauthorizedAccessException e)
			{
				throw CDtUnauthorizedAccessException.NewInstance("UnauthorizedAccessException had ocurred.", e);
			}
			DateTime refreshedLastWriteTimeUtc = File.GetLastWriteTimeUtc(sourcePath);
			if (refreshedLastWriteTimeUtc.CompareTo(lastWriteTimeUtc) > 0)
			{
				throw CDtDataModifiedException.NewInstance("Upload file was changed. file=" + sourcePath + ". Expected lastWriteTimeUtc is " + lastWriteTimeUtc + ", but " + refreshedLastWriteTimeUtc);
			}
			return m_tempFilePath;
		}

		#endregion
	}
}
