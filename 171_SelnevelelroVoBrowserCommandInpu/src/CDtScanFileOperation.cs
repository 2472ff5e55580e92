/*
 * Turns a batch of scanned page image files into finished documents in the configured work folder.
 * ScannedFileConvert runs three stages in a fixed order. First the pages are optionally reversed
 * and copied to temporary names. Next they are re-encoded as single or multi-page TIFF, or bound
 * into a binder, PDF, searchable PDF, Word or Excel file through CDtFileMaker. Last they are
 * copied to their document names. Each stage deletes the files it has consumed, and the scan
 * parameters, the cancellation token source and one date stamp are shared by all stages.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Scan.Twain;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common;

namespace Selnevel.elroVo.Browser.Command.Input
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Drawing;
	using System.IO;
	using System.Drawing.Imaging;
	using System.Reflection;
    using System.Security.Permissions;
    using System.Threading;
    using System.Globalization;

	using Selnevel.iW.Common.Library.IO;

	using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
	using Selnevel.elroVo.DocumentModel.Common.Import;
	using Selnevel.elroVo.DocumentModel.Common.OutputSettings;

	/// <summary>
	/// Holds one scan job's settings and callbacks. Each instance keeps its own date stamp, so a
	/// stamp taken during temporary naming is reused when final names are built. ScannedFileConvert
	/// is the only public method; every other member is a private stage or helper that it reaches.
	/// </summary>
	public class CDtScanFileOperation
	{
		/// <summary>
		/// Settings for the whole job, checked by the constructor. Storage format, save option,
		/// image order, rotation, naming type, work folder, file name, start number and page count
		/// are all read from here during conversion.
		/// </summary>
		private CDtScanParameters m_scanParameters = null;
		/// <summary>
		/// Callback invoked once after text-number final naming finishes. It receives a new
		/// CDtScanParameters whose StartNum is set to the number that follows the last one used.
		/// </summary>
		private ScanParametersHandler m_deleGetScanParameters = null;
		/// <summary>
		/// Progress handler. progressChanged raises it directly for Binder, PDF and Tiff output,
		/// while searchable PDF, Word and Excel conversions hand it to CDtFileMaker inside their
		/// settings objects.
		/// </summary>
		private EventHandler<CDtProgressChangedArgs> m_progressChanged = null;
        /// <summary>
        /// File Name ScanDate Use
        /// </summary>
        private string m_fileNameScanDate = "";
        /// <summary>
        /// キャンセル制御クラス
        /// </summary>
        CancellationTokenSource m_cancellationTokenSource = null;

		/// <summary>
		/// Validates every argument before storing any of them, so a failed construction leaves no
		/// partly initialised object. Each missing value raises a CDtScanException with its own
		/// code, from 010 to 016, and entry and exit are logged in every case.
		/// </summary>
		public CDtScanFileOperation(CDtScanParameters i_scanParameters, ScanParametersHandler i_getScanParameters, EventHandler<CDtProgressChangedArgs> i_progressChanged, CancellationTokenSource i_cancellationTokenSource)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

				// The null checks on the shared references come first. The format-specific checks
				// below dereference i_scanParameters and would otherwise fail with a
				// NullReferenceException instead of a coded scan error.
				if (i_scanParameters == null)
				{
					CDtDefines.Logger.LogError("i_scanParameters = {0}", i_scanParameters);
					string l_Code = CDtScanException.GetErrorCode("010", DtScanErrorMessageType.Error);
					throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code),
											CDtScanException.GetModuleId(l_Code), l_Code);
				}

				if (i_getScanParameters == null)
				{
					CDtDefines.Logger.LogError("i_getScanParameters = {0}", i_getScanParameters);
					string l_Code = CDtScanException.GetErrorCode("011", DtScanErrorMessageType.Error);
					throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code),
											CDtScanException.GetModuleId(l_Code), l_Code);
				}

				if (i_progressChanged == null)
				{
					CDtDefines.Logger.LogError("i_progressChanged = {0}", i_progressChanged);
					string l_Code = CDtScanException.GetErrorCode("012", DtScanErrorMessageType.Error);
					throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code),
											CDtScanException.GetModuleId(l_Code), l_Code);
				}
                if (i_cancellationTokenSource == null)
                {
                    CDtDefines.Logger.LogError("i_cancellationTokenSource = {0}", i_cancellationTokenSource);
                    string l_Code = CDtScanException.GetErrorCode("013", DtScanErrorMessageType.Error);
                    throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code),
                                            CDtScanException.GetModuleId(l_Code), l_Code);
                }
                // convertWord and convertExcel read their settings objects without null checks,
                // and convertPdf builds searchable-PDF options only when its settings object
                // exists. A missing object for the selected format is therefore rejected here, and
                // other formats need none of these objects.
                if (DtStorageFormatType.SPdf.Equals(i_scanParameters.StorageFormat)
					&& (i_scanParameters.SPdfSettingData == null))
				{
					CDtDefines.Logger.LogError("i_scanParameters.SPdfSettingData = {0}", i_scanParameters.SPdfSettingData);
					string l_Code = CDtScanException.GetErrorCode("014", DtScanErrorMessageType.Error);
					throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code),
											CDtScanException.GetModuleId(l_Code), l_Code);
				}
                if (DtStorageFormatType.Word.Equals(i_scanParameters.StorageFormat)
                    && (i_scanParameters.WordSettingsData == null))
                {
                    CDtDefines.Logger.LogError("i_scanParameters.WordSettingsData = {0}", i_scanParameters.WordSettingsData);
                    string l_Code = CDtScanException.GetErrorCode("015", DtScanErrorMessageType.Error);
                    throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code),
                                            CDtScanException.GetModuleId(l_Code), l_Code);
                }
                if (DtStorageFormatType.Excel.Equals(i_scanParameters.StorageFormat)
                    && (i_scanParameters.ExcelSettingsData == null))
                {
                    CDtDefines.Logger.LogError("i_scanParameters.ExcelSettingsData = {0}", i_scanParameters.ExcelSettingsData);
                    string l_Code = CDtScanException.GetErrorCode("016", DtScanErrorMessageType.Error);
                    throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code),
                                            CDtScanException.GetModuleId(l_Code), l_Code);
                }

                m_scanParameters = i_scanParameters;
				m_deleGetScanParameters = i_getScanParameters;
				m_progressChanged = i_progressChanged;
                m_cancellationTokenSource = i_cancellationTokenSource;
            }
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Runs the whole job on the list of scanned page files and returns the final document
		/// paths. The list is changed in place when pages are reversed, and its files are consumed,
		/// because on success they have been moved away under new names. A cancellation seen after
		/// conversion produces an empty list instead of an exception.
		/// </summary>
		public ArrayList ScannedFileConvert(ArrayList i_scannedFiles)
		{
            ArrayList l_orderFiles = null;
            ArrayList l_saveFiles = null;
            ArrayList l_scanedFiles = null;

            try
			{
				CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                // A null or empty batch is rejected with code 020 or 021 before any file is
                // touched.
                if (i_scannedFiles == null)
                {
                    CDtDefines.Logger.LogComment(15u, "ScannedFiles={0}", i_scannedFiles);
                    string l_Code = CDtScanException.GetErrorCode("020", DtScanErrorMessageType.Error);
                    throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code),
                                               CDtScanException.GetModuleId(l_Code), l_Code);
                }

                if (i_scannedFiles.Count == 0)
                {
                    CDtDefines.Logger.LogError("ScannedFiles.Count=0");
                    string l_Code = CDtScanException.GetErrorCode("021", DtScanErrorMessageType.Error);
                    throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code),
                                               CDtScanException.GetModuleId(l_Code), l_Code);
                }
                
                // The stages must run in this order. Ordering renames the raw files into the work
                // folder, conversion consumes those renamed files, and naming consumes the
                // converted ones. Each stage returns a new list, and by then the files of the
                // previous list have normally been deleted.
                l_orderFiles = this.scannedImageOrder(i_scannedFiles);

				l_saveFiles = this.scanSaveImage(l_orderFiles);

                // User Cancel Execution End
                if (this.isCancellationRequested())
                {
                    // After a cancelled binder-style conversion, the temporary copies that were
                    // never converted are still on disk, so they are deleted here. Entries that
                    // were already consumed are skipped by fileDelete because their files no
                    // longer exist.
                    fileListDelete(l_orderFiles);
                    return new ArrayList();
                }
                
                // Final naming copies each converted file to its document name in the work folder
                // and deletes the converted copy.
                l_scanedFiles = this.scanDocumentName(l_saveFiles);

				return l_scanedFiles;
			}
			catch (CDtScanException ex)
			{
                // Only a CDtScanException triggers this cleanup. Every list is deleted, including
                // the caller's input, because the failing stage may have left files from any of
                // them, and fileDelete ignores paths that are already gone. Any other exception
                // type propagates without this cleanup.
                fileListDelete(i_scannedFiles);
                fileListDelete(l_orderFiles);
                fileListDelete(l_saveFiles);
                fileListDelete(l_scanedFiles);

                CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Puts the pages in output order and copies them to temporary names under the work folder,
		/// choosing the naming scheme from DocumentNameType. The returned list replaces the input
		/// for all later stages. File-system exceptions raised during renaming are mapped to codes
		/// 030 to 036, while a CDtScanException from the helpers passes through unchanged.
		/// </summary>
		private ArrayList scannedImageOrder(ArrayList i_scannedFiles)
		{
			Boolean l_flag = false;
			String l_bindFile = "";
			ArrayList l_orderFiles = null;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

				// FromLast reverses the caller's list in place. The first page handed to renaming
				// is then the last one scanned, and the caller also sees the reversed order
				// afterwards.
				if (m_scanParameters.ImageOrder == DtImageOrderType.FromLast)
				{
					imageOrderReverse(i_scannedFiles);
				}

				l_orderFiles = new ArrayList();
                // Any DocumentNameType other than TextNumber falls through to date-based names.
                // That path also sets the date stamp that final naming reuses later.
                if (m_scanParameters.DocumentNameType == DtDocumentNameType.TextNumber)
                {
                    l_orderFiles = changeTempNameTextNumber(i_scannedFiles);
                }
                else
                {
                    l_orderFiles = changeTempNameCurrentDate(i_scannedFiles);
                }

				return l_orderFiles;
			}
			catch (UnauthorizedAccessException ex)
			{
				l_flag = true;
                CDtDefines.Logger.LogErrorException(ex);
                string l_Code = CDtScanException.GetErrorCode("030", DtScanErrorMessageType.Error);
                throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
                                           CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (FileNotFoundException ex)
			{
				l_flag = true;
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("031", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (PathTooLongException ex)
			{
				l_flag = true;
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("032", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (DirectoryNotFoundException ex)
			{
				l_flag = true;
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("033", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (IOException ex)
			{
				// IOException is caught after its derived types FileNotFoundException,
				// PathTooLongException and DirectoryNotFoundException, because C# requires derived
				// catches to come first. Keep that order when adding handlers so that each type
				// keeps its own code.
				l_flag = true;
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("034", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (NotSupportedException ex)
			{
				l_flag = true;
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("035", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (System.Security.SecurityException ex)
			{
				l_flag = true;
                CDtDefines.Logger.LogErrorException(ex);
                string l_Code = CDtScanException.GetErrorCode("036", DtScanErrorMessageType.Error);
                throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			finally
			{
				// On a mapped failure the partial list is deleted. The renaming helpers also
				// delete their own partial output before rethrowing, and fileDelete tolerates
				// paths that are already gone.
				if (l_flag)
				{
					fileDelete(l_bindFile);
                    fileListDelete(l_orderFiles);
				}

				CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Reverses the list in place. ArrayList.Reverse throws NotSupportedException for a
		/// read-only list, and that is reported as code 040.
		/// </summary>
		private static void imageOrderReverse(ArrayList i_scannedFiles)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

				i_scannedFiles.Reverse();

				return;
			}
			catch (NotSupportedException ex)
			{
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("040", DtScanErrorMessageType.Error);
                throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Binder, PDF, searchable PDF, Word and Excel all take the binder path, which first
		/// re-encodes the pages and then hands them to CDtFileMaker. Any other storage format, such
		/// as Tiff, is written directly as TIFF.
		/// </summary>
		private ArrayList scanSaveImage(ArrayList i_scannedFiles)
		{
			ArrayList l_saveFiles = new ArrayList();

			if (m_scanParameters.StorageFormat == DtStorageFormatType.Binder
				|| m_scanParameters.StorageFormat == DtStorageFormatType.PDF
                || m_scanParameters.StorageFormat == DtStorageFormatType.SPdf
                || m_scanParameters.StorageFormat == DtStorageFormatType.Word
                || m_scanParameters.StorageFormat == DtStorageFormatType.Excel)
			{
				l_saveFiles = this.scanSaveImageBinder(i_scannedFiles);
			}
			else
			{
				l_saveFiles = this.scanSaveImageTiff(i_scannedFiles);
			}

			return l_saveFiles;
		}

		/// <summary>
		/// AllPage writes every page into one multi-page TIFF. SpecifiedPage writes one multi-page
		/// TIFF for each group of SaveOptionPageNum pages. Any other save option writes one
		/// single-page TIFF per page.
		/// </summary>
		private ArrayList scanSaveImageTiff(ArrayList i_scannedFiles)
		{
			ArrayList l_saveFiles = null;

			if (m_scanParameters.SaveOption == DtSaveOptionType.AllPage)
			{
				l_saveFiles = this.scanSaveImageMultiTiffAllPage(i_scannedFiles);
			}
			else if (m_scanParameters.SaveOption == DtSaveOptionType.SpecifiedPage)
			{
				l_saveFiles = this.scanSaveImageMultiTiffSpecifiedPage(i_scannedFiles);
			}
			else
			{
				l_saveFiles = this.scanSaveImageSingleTiff(i_scannedFiles);
			}

			return l_saveFiles;
		}

		/// <summary>
		/// Produces a one-element list that holds the single multi-page TIFF. If saveMultiTiff
		/// fails, the list is still empty, because the path is added only after the file is
		/// complete.
		/// </summary>
		private ArrayList scanSaveImageMultiTiffAllPage(ArrayList i_scannedFiles)
		{
			Boolean l_flag = false;
			ArrayList l_saveFiles = null;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

				l_saveFiles = new ArrayList();

				// Progress is raised once for the whole file, not once per page.
				this.progressChanged();

				String l_saveFile = this.saveMultiTiff(i_scannedFiles);

				l_saveFiles.Add(l_saveFile);

				return l_saveFiles;
			}
			catch (CDtScanException)
			{
				l_flag = true;
				throw;
			}
			catch (NotSupportedException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("050", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			finally
			{
				if (l_flag)
				{
					fileListDelete(l_saveFiles);
				}

				CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Splits the pages into consecutive groups and writes each group as a multi-page TIFF,
		/// returning one path per group in order. SaveOptionPageNum is parsed with the current
		/// culture on every page, so a non-numeric or out-of-range value fails on the first page as
		/// code 061 or 062.
		/// </summary>
		private ArrayList scanSaveImageMultiTiffSpecifiedPage(ArrayList i_scannedFiles)
		{
			Boolean l_flag = false;
			ArrayList l_saveFiles = null;
			ArrayList l_scanedOneFile = null;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

				l_saveFiles = new ArrayList();
				l_scanedOneFile = new ArrayList();

				// l_save counts the pages not yet visited, including the current one. It therefore
				// reaches 1 exactly on the last page and forces the final, possibly short, group
				// to be written.
				Int32 l_save = i_scannedFiles.Count;

				foreach (String l_scannedFile in i_scannedFiles)
				{
					l_scanedOneFile.Add(l_scannedFile);

					//前からのページ数分saveMultiTiffを実行
					if (l_scanedOneFile.Count == Int32.Parse(m_scanParameters.SaveOptionPageNum, Thread.CurrentThread.CurrentCulture) || l_save == 1)
					{
						// Reached when the group is full or on the last page. For example, seven
						// pages with a page count of 3 give groups of 3, 3 and 1, so three files.
						// A page count of 0 or a negative value never equals the group size after
						// an Add, so only the last-page test fires and all pages land in one file.
						this.progressChanged();

						String l_saveFile = this.saveMultiTiff(l_scanedOneFile);

						l_saveFiles.Add(l_saveFile);

						// The same list object is reused for the next group, so it is cleared only
						// after saveMultiTiff has finished reading it.
						l_scanedOneFile.Clear();
					}
					l_save = l_save - 1;
				}

				return l_saveFiles;
			}
			catch (CDtScanException)
			{
				l_flag = true;
				throw;
			}
			catch (NotSupportedException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("060", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (FormatException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("061", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (OverflowException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("062", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			finally
			{
				// On failure, the TIFFs already written for earlier groups are deleted.
				// saveMultiTiff removes its own half-written file.
				if (l_flag)
				{
					fileListDelete(l_saveFiles);
				}

				CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Writes the given pages into one multi-page TIFF and returns its path. The first page's
		/// Bitmap stays open as the frame container for the whole loop, later pages are appended
		/// with SaveAdd, and a final Flush closes the file. Every source page is deleted once it
		/// has been written. The first source is deleted only after its Bitmap is disposed in the
		/// finally block.
		/// </summary>
		private String saveMultiTiff(ArrayList i_scannedFiles)
		{
			Boolean l_flag = false;
			String l_saveFile = "";
			Bitmap l_scannedImage = null;
			String l_scannedImageFile = "";

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

				Int32 l_scannedImageCount = 0;
				
				foreach (String l_scannedImageFileIn in i_scannedFiles)
				{
					CDtDefines.Logger.LogComment(15u, "ScannedImageFile={0}", l_scannedImageFileIn);
					l_scannedImageCount = l_scannedImageCount + 1;
					// The first page opens the output file. Its Bitmap is kept in l_scannedImage
					// and is never rotated, because OnceAndOnce turns only even-numbered pages.
					if (l_scannedImageCount == 1)
					{
						l_scannedImageFile = l_scannedImageFileIn;
						// The output is the first page's path with the extension changed to tiff,
						// so a group starting at S_4.x is written to S_4.tiff.
						l_saveFile = System.IO.Path.ChangeExtension(l_scannedImageFileIn, "tiff");
						l_scannedImage = new Bitmap(l_scannedImageFileIn);
						using (EncoderParameters l_tiffParams = new EncoderParameters(2))
						{
							ImageCodecInfo l_tiffCodecInfo = GetEncoderInfo("image/tiff");
							EncoderValue l_compressionMethod;
							// Two palette entries mark a bilevel image, which is encoded with
							// CCITT Group 4. Anything else, including images without a palette,
							// uses LZW. The choice is made per frame, so one file can mix both
							// compressions.
							if (l_scannedImage.Palette.Entries.Length == 2)
							{
								l_compressionMethod = EncoderValue.CompressionCCITT4;
							}
							else
							{
								l_compressionMethod = EncoderValue.CompressionLZW;
							}
							
							// SaveFlag MultiFrame on the first Save tells GDI+ that more frames
							// will follow, which keeps the file open for SaveAdd.
							EncoderParameter l_saveParam = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.MultiFrame);
							l_tiffParams.Param[0] = l_saveParam;
							
							EncoderParameter l_compressionParam = new EncoderParameter(Encoder.Compression, (long)l_compressionMethod);
							l_tiffParams.Param[1] = l_compressionParam;
							
							l_scannedImage.Save(l_saveFile, l_tiffCodecInfo, l_tiffParams);
						}
					}
					else
					{
						using (Bitmap l_saveImage = new Bitmap(l_scannedImageFileIn))
						{
							// The page count used for this test starts at 1 in every call. When
							// the method is called once per SpecifiedPage group, the even-page
							// rotation therefore restarts with each group.
							if (m_scanParameters.ImageRotate == DtImageRotateType.OnceAndOnce
								&& (l_scannedImageCount % 2) == 0)
							{
								l_saveImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
							}

							using (EncoderParameters l_tiffParams = new EncoderParameters(2))
							{
								EncoderValue l_compressionMethod;
								if (l_saveImage.Palette.Entries.Length == 2)
								{
									l_compressionMethod = EncoderValue.CompressionCCITT4;
								}
								else
								{
									l_compressionMethod = EncoderValue.CompressionLZW;
								}
								
								// FrameDimensionPage appends the page as a new frame of the open
								// TIFF held by the first Bitmap.
								EncoderParameter l_saveAddParam = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage);
								l_tiffParams.Param[0] = l_saveAddParam;
								
								EncoderParameter l_compressionParam = new EncoderParameter(Encoder.Compression, (long)(l_compressionMethod));
								l_tiffParams.Param[1] = l_compressionParam;
								
								l_scannedImage.SaveAdd(l_saveImage, l_tiffParams);
							}
						}
						// The appended source is deleted right away, because its Bitmap has
						// already been disposed by the using block.
						fileDelete(l_scannedImageFileIn);
					}
				}
				// Flush completes the multi-frame TIFF and closes it. The file is finished only
				// once this call has run.
				using (EncoderParameters l_tiffParams = new EncoderParameters(1))
				{
					EncoderParameter l_saveCloseParam = new EncoderParameter(Encoder.SaveFlag, (long)(EncoderValue.Flush));
					l_tiffParams.Param[0] = l_saveCloseParam;
					l_scannedImage.SaveAdd(l_tiffParams);
				}

				return l_saveFile;
			}
			catch (CDtScanException)
			{
				l_flag = true;
				throw;
			}
			catch (System.Runtime.InteropServices.ExternalException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("070", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			finally
			{
				// On failure, the container Bitmap is disposed before the first source and the
				// partial TIFF are deleted, because an open Bitmap may still hold those files. The
				// Bitmap is then set to null so that the success branch below does not repeat the
				// work.
				if (l_flag)
				{
					if (l_scannedImage != null)
					{
						l_scannedImage.Dispose();
						fileDelete(l_scannedImageFile);
						l_scannedImage = null;
					}
					fileDelete(l_saveFile);
				}
				// On success, the first source page can only be removed now, after its Bitmap is
				// disposed, because a Bitmap built from a file keeps that file locked while it is
				// alive.
				if (l_scannedImage != null)
				{
					l_scannedImage.Dispose();
					fileDelete(l_scannedImageFile);
				}
				CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Writes each page as its own TIFF next to the source, with the extension changed, and
		/// raises progress once per page. If a later page fails with code 080 or 081, the TIFFs
		/// already written are deleted.
		/// </summary>
		private ArrayList scanSaveImageSingleTiff(ArrayList i_scannedFiles)
		{
			Boolean l_flag = false;
			ArrayList l_saveFiles = null;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

				l_saveFiles = new ArrayList();

				Int32 l_scannedImageCount = 0;

				foreach (String l_scannedImageFile in i_scannedFiles)
				{
					CDtDefines.Logger.LogComment(15u, "ScannedImageFile={0}", l_scannedImageFile);
					this.progressChanged();

					String l_saveTiffTmp = "";
					l_scannedImageCount = l_scannedImageCount + 1;

					using (Bitmap l_scannedImage = new Bitmap(l_scannedImageFile))
					{
						// Under OnceAndOnce the second, fourth and other even-numbered pages of
						// this list are turned 180 degrees.
						if (m_scanParameters.ImageRotate == DtImageRotateType.OnceAndOnce
							&& (l_scannedImageCount % 2) == 0)
						{
							l_scannedImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
						}

						// The TIFF is written next to the source with only the extension changed,
						// so S_3.x becomes S_3.tiff.
						l_saveTiffTmp = System.IO.Path.ChangeExtension(l_scannedImageFile, "tiff");

						EncoderValue l_compressionMethod;
						if (l_scannedImage.Palette.Entries.Length == 2)
						{
							l_compressionMethod = EncoderValue.CompressionCCITT4;
						}
						else
						{
							l_compressionMethod = EncoderValue.CompressionLZW;
						}

						using (EncoderParameters l_Params = new EncoderParameters(1))
						{
							ImageCodecInfo l_CodecInfo = GetEncoderInfo("image/tiff");

							EncoderParameter l_Param = new EncoderParameter(Encoder.Compression, (long)l_compressionMethod);
							l_Params.Param[0] = l_Param;

							l_scannedImage.Save(l_saveTiffTmp, l_CodecInfo, l_Params);
						}
					}
					l_saveFiles.Add(l_saveTiffTmp);

					// The source is deleted only after the using block has disposed its Bitmap,
					// which releases the lock on the file.
					fileDelete(l_scannedImageFile);
				}

				return l_saveFiles;
			}
			catch (CDtScanException)
			{
				l_flag = true;
				throw;
			}
			catch (System.Runtime.InteropServices.ExternalException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("080", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (NotSupportedException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("081", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			finally
			{
				if (l_flag)
				{
					fileListDelete(l_saveFiles);
				}

				CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// AllPage binds every page into one output document. Any other save option, including
		/// per-page saving, goes through the grouped path, which parses SaveOptionPageNum.
		/// </summary>
		private ArrayList scanSaveImageBinder(ArrayList i_scannedFiles)
		{
			ArrayList l_saveFiles = null;

			if (m_scanParameters.SaveOption == DtSaveOptionType.AllPage)
			{
				// convert Binder File(Document Model Call); 
				l_saveFiles = this.scanSaveImageBinderAllPage(i_scannedFiles);
			}
			else
			{
				// convert Binder File(Document Model Call); 
				l_saveFiles = this.scanSaveImageBinderSpecifiedPage(i_scannedFiles);
			}
			return l_saveFiles;
		}

        /// <summary>
        /// Passed to CDtFileMaker as its timeout callback, it answers every timeout with Continue.
        /// </summary>
        private void TimeOutHandler(Object sender, CDtTimeoutEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                e.TimeoutPostProcessing = DtTimeoutPostProcessing.Continue;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Converts one group of re-encoded pages into the output document for the configured
        /// storage format and returns its path. Exceptions other than CDtScanException are mapped
        /// to 092 for argument errors, 093 for access errors and 094 for anything else, so every
        /// failure leaves this method as a CDtScanException.
        /// </summary>
        [EnvironmentPermission(SecurityAction.Demand, Unrestricted = true)]
		private String bindScannedFile(ArrayList i_imageFileNameList)
		{
			Boolean l_flag = false;
			String l_binder = "";
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

				// PDF and searchable PDF both reach convertPdf through the final else branch, and
				// convertPdf tells them apart by storage format.
				if (m_scanParameters.StorageFormat == DtStorageFormatType.Binder)
				{
					l_binder = this.convertBinder(i_imageFileNameList);
				}
                else if (m_scanParameters.StorageFormat == DtStorageFormatType.Word)
                {
                    l_binder = this.convertWord(i_imageFileNameList);
                }
                else if (m_scanParameters.StorageFormat == DtStorageFormatType.Excel)
                {
                    l_binder = this.convertExcel(i_imageFileNameList);
                }
                else
				{
					l_binder = this.convertPdf(i_imageFileNameList);
				}

				return l_binder;
			}
			catch (CDtScanException)
			{
				l_flag = true;
				throw;
			}
			catch (ArgumentException ex)
			{
				// ArgumentOutOfRangeException derives from ArgumentException. An empty page list,
				// which fails when a converter reads element 0, is therefore reported here as 092.
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("092", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (UnauthorizedAccessException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("093", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (Exception ex)
			{
				// This catch-all comes after the specific handlers and turns any remaining
				// exception into code 094.
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("094", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			finally
			{
				if (l_flag)
				{
					fileDelete(l_binder);
				}
				CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Convert Binder
		/// </summary>
		private String convertBinder(ArrayList i_imageFileNameList)
		{
			// Builds a binder file from all pages in list order and returns its path. Success
			// needs MakeBinder to return true and to leave the error list empty. Otherwise each
			// rejected input is logged and code 090 is thrown.
			String l_convertFileName = "";
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

				// The output sits next to the first page file with the extension iwb, so pages
				// a.jpeg and b.tiff produce a.iwb.
				l_convertFileName = i_imageFileNameList[0] as String;

				l_convertFileName = System.IO.Path.ChangeExtension(l_convertFileName, "iwb");

				// Each page path becomes a CDtImportFile. These are copied into a
				// CDtImportFileList and wrapped read-only, which is the form MakeBinder takes.
				IList<CDtImportFile> l_ImageCollection = new CDtImportFile[i_imageFileNameList.Count];
				Int32 l_wkIndex = 0;
				foreach (String l_ImageFileName in i_imageFileNameList)
				{
					CDtDefines.Logger.LogComment(15u, "CDtFileMaker:MakeBinder Source={0} at {1}", l_ImageFileName, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
					CDtImportFile l_ImportFile = new CDtImportFile(l_ImageFileName);
					l_ImageCollection[l_wkIndex] = l_ImportFile;
					l_wkIndex = l_wkIndex + 1;
				}
				EventHandler<CDtTimeoutEventArgs> l_delegateTimeOut = new EventHandler<CDtTimeoutEventArgs>(TimeOutHandler);
				Collection<CDtImportFile> l_errorInputFileList = new Collection<CDtImportFile>();
				CDtDefines.Logger.LogComment(15u, "CDtFileMaker:MakeBinder {0} SourceCount={1} at {2}", l_convertFileName, l_ImageCollection.Count, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
				CDtImportFileList l_iFileList = new CDtImportFileList();
				foreach (CDtImportFile l_ImageFileName in l_ImageCollection)
				{
					l_iFileList.Add(l_ImageFileName);
				}
				CDtReadOnlyImportFileList l_iReadOnlyFileList = new CDtReadOnlyImportFileList(l_iFileList);

				// MakeBinder also receives the reduce-large-paper-size setting, the timeout
				// handler, the annotation author name and l_errorInputFileList, which it fills
				// with the inputs it could not use.
				if (CDtFileMaker.MakeBinder(l_convertFileName,
											l_iReadOnlyFileList,
											CDtLogicViewModelUtility.GetReduceLargePaperSize(),
											l_delegateTimeOut,
                                            CDtAnnotationSystemSettingsManager.GetAnnotationAuthorName(),
											l_errorInputFileList))
				{
					// A true result that still has rejected inputs counts as a failure and falls
					// through to the throw.
					if (l_errorInputFileList.Count == 0)
					{
						//Return when success
                        return l_convertFileName;
					}
				}

				CDtDefines.Logger.LogError("CDtFileMaker:MakeBinder NG");

				//Failed Case
				foreach (CDtImportFile l_ErrorInputFile in l_errorInputFileList)
				{
					CDtDefines.Logger.LogComment(15u, "CDtFileMaker:MakeBinderError {0}", l_ErrorInputFile.FilePath);
				}
				{
					string l_Code = CDtScanException.GetErrorCode("090", DtScanErrorMessageType.Error);
					throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code),
											CDtScanException.GetModuleId(l_Code), l_Code);
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// convert PDF
		/// </summary>
		private String convertPdf(ArrayList i_imageFileNameList)
		{
			// Builds a PDF named after the first page with a pdf extension and returns its path. A
			// searchable PDF gets OCR and compression settings plus the progress handler, and a
			// plain PDF gets neither. A cancelled conversion also returns the path, and the caller
			// deletes the file when it sees the cancellation.
			String l_convertFileName = "";
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

				l_convertFileName = i_imageFileNameList[0] as String;

				l_convertFileName = System.IO.Path.ChangeExtension(l_convertFileName, "pdf");

				String[] l_ImageCollection = new String[i_imageFileNameList.Count];
				Int32 l_wkIndex = 0;
				foreach (String l_ImageFileName in i_imageFileNameList)
				{
					CDtDefines.Logger.LogComment(15u, "CDtFileMaker:MakePdf Source={0} at {1}", l_ImageFileName, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
					l_ImageCollection[l_wkIndex] = l_ImageFileName;
					l_wkIndex = l_wkIndex + 1;
				}
				EventHandler<CDtTimeoutEventArgs> l_delegateTimeOut = new EventHandler<CDtTimeoutEventArgs>(TimeOutHandler);
				CDtDefines.Logger.LogComment(15u, "CDtFileMaker:MakePdf {0} SourceCount={1} at {2}", l_convertFileName, l_ImageCollection.Length, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                CDtMakePdfSettings l_outputParam = null;
                // When this check holds, the OCR language list carries only the one selected
                // language. The constructor has already ensured that the settings object exists
                // for this format.
                if (DtStorageFormatType.SPdf.Equals(m_scanParameters.StorageFormat)
                    && (m_scanParameters.SPdfSettingData != null)){
                    
                     List<DtOCRLanguage> l_selectedOcrLanguageList = new List<DtOCRLanguage>() { m_scanParameters.SPdfSettingData.SelectedOCRLanguage };

                     // Only this branch passes m_progressChanged. progressChanged does not fire
                     // for searchable PDF output, so this is where that output's progress comes
                     // from.
                     l_outputParam = new CDtMakePdfSettings(l_convertFileName, l_ImageCollection, l_delegateTimeOut, this.m_progressChanged, m_cancellationTokenSource.Token);
                     // The colour mode, the fixed 200 and true arguments, the language list, and
                     // the orientation and skew correction flags from the settings configure the
                     // image-to-PDF step.
                     l_outputParam.ImagePdfCreationSettings = new CDtImagePdfCreationSettings(
                            DtImageColorMode.AutoColor,
                            (Double)200,
                            true,
                            l_selectedOcrLanguageList,
                            m_scanParameters.SPdfSettingData.IsOrientationCorrection,
                            m_scanParameters.SPdfSettingData.IsSkewCorrection);

                     // Compression favours file size for searchable PDF only. The plain branch
                     // sets PdfCreationSettings to null.
                     l_outputParam.PdfCreationSettings = new CDtPdfCreationSettings();
                     l_outputParam.PdfCreationSettings.CompressionSettings = CDtPdfCompressionSettings.FavorFileSize;
                }
                else
                {
                    // A plain PDF passes the cancellation token but no progress handler.
                    l_outputParam = new CDtMakePdfSettings(l_convertFileName, l_ImageCollection, l_delegateTimeOut, m_cancellationTokenSource.Token);
                    l_outputParam.PdfCreationSettings = null;
                }
                // The author name and the reduce-large-paper-size setting are applied in both
                // branches, after the split.
                l_outputParam.AnnotaionAuthorName = CDtAnnotationSystemSettingsManager.GetAnnotationAuthorName();
				l_outputParam.ReduceLargePaperSize = CDtLogicViewModelUtility.GetReduceLargePaperSize();
				CDtMakePdfResult l_makePdfResult = CDtFileMaker.MakePdf(l_outputParam);
				// Success also requires an empty ErrorInputFiles list. A success result that still
				// names rejected inputs is treated as a failure.
				if (l_makePdfResult.MakeResult == DtMakeFileResult.Success &&
					l_makePdfResult.ErrorInputFiles.Count == 0)
				{
					//Return when success
					return l_convertFileName;
				}

				// Cancel is not treated as an error here. The path is returned, and the grouping
				// caller deletes the file in its finally block when it sees that cancellation was
				// requested.
				if (l_makePdfResult.MakeResult == DtMakeFileResult.Cancel)
				{
					//Convert Cancel
					return l_convertFileName;
				}

				// Every rejected input is logged before code 091 is thrown, so the log names the
				// pages that broke the conversion.
				CDtDefines.Logger.LogError("CDtFileMaker:MakePdf NG");

				//Failed Case
				foreach (CDtImportFile l_ErrorInputFile in l_makePdfResult.ErrorInputFiles)
				{
					CDtDefines.Logger.LogComment(15u, "CDtFileMaker:MakePdfError {0}", l_ErrorInputFile.FilePath);
				}
				{
					string l_Code = CDtScanException.GetErrorCode("091", DtScanErrorMessageType.Error);
					throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code),
											CDtScanException.GetModuleId(l_Code), l_Code);
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}

       
        /// <summary>
        /// convert Word
        /// </summary>
        private String convertWord(ArrayList i_imageFileNameList)
        {
            // Builds a docx from all pages, named after the first page, and returns its path. It
            // uses the Word settings that the constructor guaranteed are present. Result handling
            // matches convertPdf: success needs no rejected inputs, Cancel returns the path for
            // the caller to delete, and any other outcome logs the rejected inputs and throws code
            // 101.
            String l_convertFileName = "";
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                l_convertFileName = i_imageFileNameList[0] as String;

                l_convertFileName = System.IO.Path.ChangeExtension(l_convertFileName, "docx");

                String[] l_ImageCollection = new String[i_imageFileNameList.Count];
                Int32 l_wkIndex = 0;
                foreach (String l_ImageFileName in i_imageFileNameList)
                {
                    CDtDefines.Logger.LogComment(15u, "CDtFileMaker:MakeWord Source={0} at {1}", l_ImageFileName, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                    l_ImageCollection[l_wkIndex] = l_ImageFileName;
                    l_wkIndex = l_wkIndex + 1;
                }
                EventHandler<CDtTimeoutEventArgs> l_delegateTimeOut = new EventHandler<CDtTimeoutEventArgs>(TimeOutHandler);
                CDtDefines.Logger.LogComment(15u, "CDtFileMaker:MakeWord {0} SourceCount={1} at {2}", l_convertFileName, l_ImageCollection.Length, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                // Unlike PDF, the reduce-large-paper-size setting goes into the constructor here,
                // together with the timeout handler, the progress handler and the cancellation
                // token.
                CDtMakeWordSettings l_outputParam = new CDtMakeWordSettings(l_convertFileName,
                                                                            l_ImageCollection,
                                                                            CDtLogicViewModelUtility.GetReduceLargePaperSize(),
                                                                            l_delegateTimeOut,
                                                                            m_progressChanged,
                                                                            m_cancellationTokenSource.Token);

                // Colour, resolution, OCR language, and orientation and skew correction are copied
                // straight from WordSettingsData. convertExcel sets the same properties from its
                // own settings.
                l_outputParam.ColorMode = m_scanParameters.WordSettingsData.Color;
                l_outputParam.Resolution = m_scanParameters.WordSettingsData.Resolution;
                l_outputParam.SetOCRLanguage(new List<DtOCRLanguage>() { m_scanParameters.WordSettingsData.SelectedOCRLanguage });
                l_outputParam.OrientaionCorrection = m_scanParameters.WordSettingsData.IsOrientationCorrection;
                l_outputParam.SkewCorrection = m_scanParameters.WordSettingsData.IsSkewCorrection;

                //Only Word
                l_outputParam.IsUseColumns = m_scanParameters.WordSettingsData.IsUseColumnsInsteadFrame;
                l_outputParam.IsUseBackgroundImage = m_scanParameters.WordSettingsData.IsAddImageAsPageBackground;

                CDtMakeWordResult l_makeWordResult = CDtFileMaker.MakeWord(l_outputParam);
                if (l_makeWordResult.MakeResult == DtMakeFileResult.Success &&
                    l_makeWordResult.ErrorInputFiles.Count == 0)
                {
                    //Return when success
                    return l_convertFileName;
                }

                if (l_makeWordResult.MakeResult == DtMakeFileResult.Cancel)
                {
                    //Convert Cancel
                    return l_convertFileName;
                }

                CDtDefines.Logger.LogError("CDtFileMaker:MakeWord NG");

                //Failed Case
                foreach (CDtImportFile l_ErrorInputFile in l_makeWordResult.ErrorInputFiles)
                {
                    CDtDefines.Logger.LogComment(15u, "CDtFileMaker:MakeWord {0}", l_ErrorInputFile.FilePath);
                }
                {
                    string l_Code = CDtScanException.GetErrorCode("101", DtScanErrorMessageType.Error);
                    throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code),
                                            CDtScanException.GetModuleId(l_Code), l_Code);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// convert Excel
        /// </summary>
        private String convertExcel(ArrayList i_imageFileNameList)
        {
            // Builds an xlsx from all pages in the same way as convertWord. ExcelSettingsData
            // supplies the OCR options and there are no layout options. An unusable result throws
            // code 111.
            String l_convertFileName = "";
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                l_convertFileName = i_imageFileNameList[0] as String;

                l_convertFileName = System.IO.Path.ChangeExtension(l_convertFileName, "xlsx");

                String[] l_ImageCollection = new String[i_imageFileNameList.Count];
                Int32 l_wkIndex = 0;
                foreach (String l_ImageFileName in i_imageFileNameList)
                {
                    CDtDefines.Logger.LogComment(15u, "CDtFileMaker:MakeExcel Source={0} at {1}", l_ImageFileName, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                    l_ImageCollection[l_wkIndex] = l_ImageFileName;
                    l_wkIndex = l_wkIndex + 1;
                }
                EventHandler<CDtTimeoutEventArgs> l_delegateTimeOut = new EventHandler<CDtTimeoutEventArgs>(TimeOutHandler);
                CDtDefines.Logger.LogComment(15u, "CDtFileMaker:MakeExcel {0} SourceCount={1} at {2}", l_convertFileName, l_ImageCollection.Length, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                CDtMakeExcelSettings l_outputParam = new CDtMakeExcelSettings(l_convertFileName,
                                                                              l_ImageCollection,
                                                                              CDtLogicViewModelUtility.GetReduceLargePaperSize(),
                                                                              l_delegateTimeOut,
                                                                              m_progressChanged,
                                                                              m_cancellationTokenSource.Token);

                l_outputParam.ColorMode = m_scanParameters.ExcelSettingsData.Color;
                l_outputParam.Resolution = m_scanParameters.ExcelSettingsData.Resolution;
                l_outputParam.SetOCRLanguage(new List<DtOCRLanguage>() { m_scanParameters.ExcelSettingsData.SelectedOCRLanguage });
                l_outputParam.OrientaionCorrection = m_scanParameters.ExcelSettingsData.IsOrientationCorrection;
                l_outputParam.SkewCorrection = m_scanParameters.ExcelSettingsData.IsSkewCorrection;


                // Cancel returns the path, as in the other converters, so that the grouping caller
                // can delete the file.
                CDtMakeExcelResult l_makeExcelResult = CDtFileMaker.MakeExcel(l_outputParam);
                if (l_makeExcelResult.MakeResult == DtMakeFileResult.Success &&
                    l_makeExcelResult.ErrorInputFiles.Count == 0)
                {
                    //Return when success
                    return l_convertFileName;
                }

                if (l_makeExcelResult.MakeResult == DtMakeFileResult.Cancel)
                {
                    //Convert Cancel
                    return l_convertFileName;
                }

                CDtDefines.Logger.LogError("CDtFileMaker:MakeExcel NG");

                //Failed Case
                foreach (CDtImportFile l_ErrorInputFile in l_makeExcelResult.ErrorInputFiles)
                {
                    CDtDefines.Logger.LogComment(15u, "CDtFileMaker:MakeExcel {0}", l_ErrorInputFile.FilePath);
                }
                {
                    string l_Code = CDtScanException.GetErrorCode("111", DtScanErrorMessageType.Error);
                    throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code),
                                            CDtScanException.GetModuleId(l_Code), l_Code);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

		/// <summary>
		/// Convert Binder AllPage (Call scanSaveImageTiffJpeg)
		/// </summary>
		private ArrayList scanSaveImageBinderAllPage(ArrayList i_scannedFiles)
		{
			// Converts all pages into one bound document and returns a one-element list. The pages
			// are first re-encoded into TIFF or JPEG intermediates. The finally block deletes
			// those intermediates whether binding succeeds, fails or is cancelled.
			Boolean l_flag = false;
			ArrayList l_saveFiles = null;
			ArrayList l_tiffJpegFiles = null;
			String l_saveBinderFile = null;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

				l_saveFiles = new ArrayList();

                // User Cancel Execution End
                if (this.isCancellationRequested())
                {
                    // Cancelled before anything is written. An empty list is returned, and the
                    // untouched temporary pages are left for ScannedFileConvert to delete.
                    return l_saveFiles;
                }

				// Progress fires once for the whole document.
				this.progressChanged();

				l_tiffJpegFiles = this.scanSaveImageTiffJpeg(i_scannedFiles);
				// If bindScannedFile throws, l_saveBinderFile stays null and only the
				// intermediates are cleaned up.
				l_saveBinderFile = this.bindScannedFile(l_tiffJpegFiles);
				l_saveFiles.Add(l_saveBinderFile);

				return l_saveFiles;
			}
			catch (CDtScanException)
			{
				l_flag = true;
				throw;
			}
			catch (NotSupportedException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("100", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			finally
			{
				// Cancellation is checked again here because a cancelled conversion still returns
				// a real path. Both that path and the list holding it are deleted, and the list is
				// still returned with the deleted path in it.
				if (l_flag || this.isCancellationRequested())
				{
					fileDelete(l_saveBinderFile);
					fileListDelete(l_saveFiles);
				}
				fileListDelete(l_tiffJpegFiles);
				CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Convert Binder SpecifiedPage (Call scanSaveImageTiffJpeg)
		/// </summary>
		private ArrayList scanSaveImageBinderSpecifiedPage(ArrayList i_scannedFiles)
		{
			// Groups the pages exactly as the multi-page TIFF path does and binds each group into
			// its own document, returning the documents in group order. Cancellation is checked
			// before each group, and a cancelled run deletes every document already bound.
			Boolean l_flag = false;
			ArrayList l_saveFiles = null;
			ArrayList l_scantmp = null;
			ArrayList l_tiffJpegFiles = null;
			String l_saveBinderFile = null;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

				l_saveFiles = new ArrayList();
				l_scantmp = new ArrayList();

				// As in the TIFF grouping, l_save reaches 1 on the last page, so a short final
				// group is still bound. Seven pages with a page count of 3 give three documents.
				Int32 l_save = i_scannedFiles.Count;

				foreach (String l_scannedFile in i_scannedFiles)
				{
					l_scantmp.Add(l_scannedFile);

					//Convert before
					if (l_scantmp.Count == Int32.Parse(m_scanParameters.SaveOptionPageNum, Thread.CurrentThread.CurrentCulture) || l_save == 1)
					{
						// User Cancel Execution End
						if (this.isCancellationRequested())
						{
							// Stopping here leaves the current group's pages and all later pages
							// on disk. ScannedFileConvert removes them when it sees the
							// cancellation.
							break;
						}

						this.progressChanged();

						// The group is re-encoded first. The group list can be cleared right
						// after, because scanSaveImageTiffJpeg has already returned its own list
						// of intermediate paths.
						l_tiffJpegFiles = this.scanSaveImageTiffJpeg(l_scantmp);
						//reset
						l_scantmp.Clear();
						// If binding fails, l_tiffJpegFiles still holds this group's
						// intermediates, and the finally block deletes them.
						l_saveBinderFile = this.bindScannedFile(l_tiffJpegFiles);

						l_saveFiles.Add(l_saveBinderFile);

						// Once the document is in l_saveFiles, the single-path variable is cleared
						// so that a later failure does not delete the document twice. The group's
						// intermediates are also deleted and the variable cleared, so the finally
						// block only ever sees the current group's intermediates.
						l_saveBinderFile = null;
						fileListDelete(l_tiffJpegFiles);
						l_tiffJpegFiles = null;
					}
					l_save = l_save - 1;
				}

				return l_saveFiles;
			}
			catch (CDtScanException)
			{
				l_flag = true;
				throw;
			}
			catch (NotSupportedException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("110", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (FormatException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("111", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (OverflowException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("112", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			finally
			{
				// Cancellation deletes every bound document, as in the all-page path. At this
				// point l_tiffJpegFiles is non-null only when binding of the current group failed.
				if (l_flag || this.isCancellationRequested())
				{
					fileDelete(l_saveBinderFile);
					fileListDelete(l_saveFiles);
				}

				fileListDelete(l_tiffJpegFiles);
				CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Save in JPEG or TIFF file (Use when Binder input)
		/// </summary>
		private ArrayList scanSaveImageTiffJpeg(ArrayList i_scannedFiles)
		{
			// Re-encodes each page for binding. Bilevel pages become CCITT Group 4 TIFFs and all
			// other pages become JPEGs, each written next to its source with the extension
			// changed. Each source is deleted once its Bitmap is disposed. If any page fails, the
			// intermediates already written are deleted and a code from 120 to 123 is thrown.
			Boolean l_flag = false;
			ArrayList l_saveFiles = null;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

				l_saveFiles = new ArrayList();

				Int32 l_scannedImageCount = 0;

				foreach (String l_scannedImageFile in i_scannedFiles)
				{
					CDtDefines.Logger.LogComment(15u, "ScannedImageFile={0}", l_scannedImageFile);
					String l_saveTiffTmp = "";
					l_scannedImageCount = l_scannedImageCount + 1;

					using (Bitmap l_scannedImage = new Bitmap(l_scannedImageFile))
					{
						// OnceAndOnce turns the even-numbered pages of this list, so in grouped
						// binding the count restarts with each group.
						if (m_scanParameters.ImageRotate == DtImageRotateType.OnceAndOnce
							&& (l_scannedImageCount % 2) == 0)
						{
							l_scannedImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
						}
						
						if (l_scannedImage.Palette.Entries.Length == 2)
						{
							l_saveTiffTmp = System.IO.Path.ChangeExtension(l_scannedImageFile, "tiff");

							using (EncoderParameters l_Params = new EncoderParameters(1))
							{
								ImageCodecInfo l_CodecInfo = GetEncoderInfo("image/tiff");

								EncoderParameter l_Param = new EncoderParameter(Encoder.Compression, (long)EncoderValue.CompressionCCITT4);
								l_Params.Param[0] = l_Param;

								l_scannedImage.Save(l_saveTiffTmp, l_CodecInfo, l_Params);
							}
						}
						else
						{
							l_saveTiffTmp = System.IO.Path.ChangeExtension(l_scannedImageFile, "jpeg");

							using (EncoderParameters l_Params = new EncoderParameters(1))
							{
								ImageCodecInfo l_CodecInfo = GetEncoderInfo("image/jpeg");

								// Quality is the standard JPEG encoder parameter on a scale of 0
								// to 100.
								EncoderParameter l_Param = new EncoderParameter(Encoder.Quality, (long)75);
								l_Params.Param[0] = l_Param;

								l_scannedImage.Save(l_saveTiffTmp, l_CodecInfo, l_Params);
							}
						}
					}
					l_saveFiles.Add(l_saveTiffTmp);

					fileDelete(l_scannedImageFile);
				}

				return l_saveFiles;
			}
			catch (System.Runtime.InteropServices.ExternalException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("120", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (NotSupportedException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("121", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (FileNotFoundException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("122", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (ArgumentException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("123", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			finally
			{
				if (l_flag)
				{
					fileListDelete(l_saveFiles);
				}
				CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Finds the installed GDI+ encoder for a MIME type by a linear search of
		/// ImageCodecInfo.GetImageEncoders, taking the first match. It is called once for every
		/// image saved. When nothing matches it throws code 130, and the TIFF and binder callers
		/// pass that exception on unchanged.
		/// </summary>
		private static ImageCodecInfo GetEncoderInfo(String mimeType)
		{
			ImageCodecInfo l_info = null;

			ImageCodecInfo[] l_codecs = ImageCodecInfo.GetImageEncoders();

			for (Int32 j = 0; j < l_codecs.Length; j++)
			{
				if (l_codecs[j].MimeType == mimeType)
				{
					l_info = l_codecs[j];
					break;
				}
			}

			if (l_info == null)
			{
				CDtDefines.Logger.LogError("EncoderInfo Find Error at {0}", System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
				string l_Code = CDtScanException.GetErrorCode("130", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code),
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}

			return l_info;
		}

		/// <summary>
		/// Chooses final names for the converted files and returns them. An empty list returns an
		/// empty result without touching the work folder.
		/// </summary>
		private ArrayList scanDocumentName(ArrayList i_scanImageFiles)
		{
			ArrayList l_documentFileList = null;
            if (this.isCancellationRequested() && (i_scanImageFiles != null) && (i_scanImageFiles.Count > 0))
            {
                Int32 l_index = i_scanImageFiles.Count - 1;
                String l_scanImageFile = i_scanImageFiles[l_index] as String;
                // Under cancellation, the last conversion may have returned a path whose file was
                // deleted or never written. Only that last entry is checked and dropped.
                if (String.IsNullOrEmpty(l_scanImageFile) || !File.Exists(l_scanImageFile))
                {
                    // キャンセル時にファイル保存できない場合は無視
                    i_scanImageFiles.RemoveAt(l_index);
                }
            }
            // i_scanImageFilesが空の場合は処理実施せず終了
            if (i_scanImageFiles.Count == 0)
            {
                return new ArrayList();
            }
            // Final names follow the same DocumentNameType choice as the temporary names, so
            // date-based naming reuses the stamp that was set then.
            if (m_scanParameters.DocumentNameType == DtDocumentNameType.TextNumber)
            {
                l_documentFileList = this.scanDocumentNameTextNumber(i_scanImageFiles);
            }
            else
            {
                l_documentFileList = this.scanDocumentNameCurrentDate(i_scanImageFiles);
            }

			return l_documentFileList;
		}

		/// <summary>
		/// Copies each converted file to a name built from the job's date stamp, adding a number in
		/// parentheses from the second file on. Each source is deleted after it is copied. A
		/// failure deletes the copies made so far and throws a code from 140 to 145.
		/// </summary>
		private ArrayList scanDocumentNameCurrentDate(ArrayList i_scanImageFiles)
		{
			Boolean l_flag = false;
			ArrayList l_documentFileList = null;

			try
			{
				l_documentFileList = new ArrayList();

				// The base name takes its extension from the first file, and every later name is
				// derived from the base, so all outputs share that extension.
				String l_documentFileName = createFileNameCurrentDate(i_scanImageFiles[0] as String);
				Int32 l_count = 0;
				String l_chageFileName = "";

				foreach (String l_scanImageFile in i_scanImageFiles)
				{
					l_count = l_count + 1;

					if (l_count == 1)
					{
						l_chageFileName = l_documentFileName;
					}
					else
					{
						// With stamp S and extension pdf, the files become S.pdf, S (2).pdf, S
						// (3).pdf and so on.
						l_chageFileName = createFileNameAddNumber(l_documentFileName, l_count);
					}

					// Copy overwrites any existing file with the same name. The converted file is
					// then deleted, so the two steps together act as a move.
					CIwFile.Copy(l_scanImageFile, l_chageFileName, true);
					fileDelete(l_scanImageFile);

					l_documentFileList.Add(l_chageFileName);
				}

				return l_documentFileList;
			}
			catch (CDtScanException)
			{
				l_flag = true;
				throw;
			}
			catch (UnauthorizedAccessException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
                string l_Code = CDtScanException.GetErrorCode("140", DtScanErrorMessageType.Error);
                throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (PathTooLongException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
                string l_Code = CDtScanException.GetErrorCode("141", DtScanErrorMessageType.Error);
                throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (DirectoryNotFoundException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("142", DtScanErrorMessageType.Error);
                throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (FileNotFoundException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
                string l_Code = CDtScanException.GetErrorCode("143", DtScanErrorMessageType.Error);
                throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (IOException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("144", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (NotSupportedException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("145", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			finally
			{
				if (l_flag)
				{
					fileListDelete(l_documentFileList);
				}
			}
		}

		/// <summary>
		/// Returns the date-stamped base path plus the extension of i_fileName, creating the work
		/// folder first if it is missing. The stamp is taken once per instance and then reused, so
		/// every name built from it refers to the same moment.
		/// </summary>
		private String createFileNameCurrentDate(String i_fileName)
		{
			try
			{
				// WorkFolderPath is joined by plain concatenation. It must end with a directory
				// separator for the stamp to become a file name inside the folder.
				String l_workFolder = m_scanParameters.WorkFolderPath;

				if (!Directory.Exists(l_workFolder))
				{
					CDtDefines.Logger.LogComment(15u, "CreateDirectory:{0} at {1}", l_workFolder, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
					Directory.CreateDirectory(l_workFolder);
				}

				String l_ExtensionName = Path.GetExtension(i_fileName);

				// In the date-naming flow, changeTempNameCurrentDate has normally set the stamp
				// already. A fresh stamp is taken only when none exists.
				if (String.IsNullOrEmpty(this.m_fileNameScanDate))
				{
					DateTime l_dt = DateTime.Now;
					// The year-month-day_hour-minute-second pattern uses only digits, hyphens and
					// an underscore, with fixed-width fields.
					String l_dateString = l_dt.ToString("yyyy-MM-dd_HH-mm-ss", Thread.CurrentThread.CurrentCulture);

					//Use the date and time when the file is loaded
					this.m_fileNameScanDate = l_workFolder + l_dateString;
				}

				return this.m_fileNameScanDate + l_ExtensionName;
			}
			catch (PathTooLongException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("150", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (DirectoryNotFoundException ex)
			{
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("151", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (IOException ex)
			{
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("152", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (UnauthorizedAccessException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("153", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (NotSupportedException ex)
			{
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("154", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (FormatException ex)
			{
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("155", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
		}

		/// <summary>
		/// Inserts a number in parentheses before the extension, so base X.pdf with number 2 gives
		/// X (2).pdf. The last case-insensitive occurrence of the extension is cut off, and an
		/// ArgumentOutOfRangeException from that cut is reported as code 160.
		/// </summary>
		private static String createFileNameAddNumber(String i_fileName, Int32 Number)
		{
			try
			{
				String l_ExtensionName = System.IO.Path.GetExtension(i_fileName);
				String l_ChangeFile = i_fileName.Remove(i_fileName.LastIndexOf(l_ExtensionName, StringComparison.OrdinalIgnoreCase));
				return l_ChangeFile + " (" + Number.ToString(Thread.CurrentThread.CurrentCulture) + ")" + l_ExtensionName;
			}
			catch (ArgumentOutOfRangeException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
                string l_Code = CDtScanException.GetErrorCode("160", DtScanErrorMessageType.Error);
                throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0003", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
		}

		/// <summary>
		/// Names each converted file from the work folder, the file name cut to 100 text elements,
		/// a running number and the file's own extension, moving each file by copy then delete.
		/// Numbering starts at StartNum. Once all files are named, the next unused number is
		/// reported through m_deleGetScanParameters.
		/// </summary>
		private ArrayList scanDocumentNameTextNumber(ArrayList i_scanImageFiles)
		{
			Boolean l_flag = false;
			ArrayList l_scannDocumentFileList = null;
			try
			{
                l_scannDocumentFileList = new ArrayList();

                String l_writeFileName = m_scanParameters.FileName;
				// StringInfo counts text elements, so a character made of several code units, such
				// as a surrogate pair, counts as one and is never split by the 100 limit.
				var l_fileNameTextElement = new StringInfo(l_writeFileName);	// For System.Globalization need.
				if (l_fileNameTextElement.LengthInTextElements > 100)
				{
					l_writeFileName = l_fileNameTextElement.SubstringByTextElements(0, 100);
				}

				String l_startNum = m_scanParameters.StartNum;
				var l_fileNum = new StringInfo(l_startNum);	// For System.Globalization need.
				// The width taken from StartNum keeps its leading zeros, so StartNum 0098 gives a
				// width of 4.
				Int32 l_next = Int32.Parse(l_startNum, Thread.CurrentThread.CurrentCulture);
				Int32 l_fileNumLen = l_fileNum.LengthInTextElements;

				String l_scanImage = i_scanImageFiles[0] as String;

				String l_workFolder = m_scanParameters.WorkFolderPath;

				if (!Directory.Exists(l_workFolder))
				{
					CDtDefines.Logger.LogComment(15u, "CreateDirectory:{0} at {1}", l_workFolder, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
					Directory.CreateDirectory(l_workFolder);
				}

				String l_extension = Path.GetExtension(l_scanImage);
				String l_writeFilePath = "";
				String l_numberDigits = "";

				foreach (String l_scan in i_scanImageFiles)
				{
					// The number is zero-padded to that width while it fits and printed plainly
					// once it has more digits. With StartNum 9, which gives width 1, two files get
					// the numbers 9 and 10.
					if (l_fileNumLen >= l_next.ToString(Thread.CurrentThread.CurrentCulture).Length)
					{
						l_numberDigits = "D" + l_fileNumLen.ToString(Thread.CurrentThread.CurrentCulture);
					}
					else
					{
						l_numberDigits = "D";
					}

					// For example, file name Scan, StartNum 0098 and three PDFs give Scan0098.pdf,
					// Scan0099.pdf and Scan0100.pdf, and the next number is 101.
					l_writeFilePath = l_workFolder + l_writeFileName + l_next.ToString(l_numberDigits, Thread.CurrentThread.CurrentCulture) + l_extension;

					//if max remake
					if (l_next == Int32.MaxValue)
					{
						// After Int32.MaxValue the counter wraps to 1 with width 0, so the numbers
						// that follow are printed without padding.
						l_next = 1;
						l_fileNumLen = 0;
						l_numberDigits = "D";
					}
					else
					{
						l_next = l_next + 1;
					}

					// Copy overwrites any existing document with the same name, and the converted
					// file is then deleted.
					CIwFile.Copy(l_scan, l_writeFilePath, true);
					fileDelete(l_scan);

					l_scannDocumentFileList.Add(l_writeFilePath);
				}

				// The reported StartNum uses the format of the last file's number. In the example
				// above that format is D4, so StartNum 0101 is reported.
				CDtScanParameters l_scanParameter = new CDtScanParameters();

				l_scanParameter.StartNum = l_next.ToString(l_numberDigits, Thread.CurrentThread.CurrentCulture);
				// The delegate receives a fresh parameter object with StartNum set, not the job's
				// m_scanParameters.
				m_deleGetScanParameters(l_scanParameter);

				return l_scannDocumentFileList;
			}
			catch (CDtScanException)
			{
				l_flag = true;
				throw;
			}
			catch (FormatException ex)
			{
				l_flag = true;
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("170", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (OverflowException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
                string l_Code = CDtScanException.GetErrorCode("171", DtScanErrorMessageType.Error);
                throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (UnauthorizedAccessException ex)
			{
				l_flag = true;
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("172", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (PathTooLongException ex)
			{
				l_flag = true;
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("173", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (DirectoryNotFoundException ex)
			{
				l_flag = true;
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("174", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (FileNotFoundException ex)
			{
				l_flag = true;
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("175", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (IOException ex)
			{
				l_flag = true;
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("176", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (NotSupportedException ex)
			{
				l_flag = true;
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("177", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			finally
			{
				if (l_flag)
				{
					fileListDelete(l_scannDocumentFileList);
				}
			}
		}

		/// <summary>
		/// Moves each scanned page to a temporary name built from a date stamp plus a page suffix
		/// that depends on SaveOption. The stamp is taken now and kept in m_fileNameScanDate for
		/// final naming. Copies overwrite existing files and each source is deleted after its copy.
		/// A failure deletes the copies made so far and throws a code from 180 to 185.
		/// </summary>
		private ArrayList changeTempNameCurrentDate(ArrayList i_scanImageFiles)
		{
			Boolean l_flag = false;
			ArrayList l_orderFiles = null;
			try
			{
				l_orderFiles = new ArrayList();

				DateTime l_dt = DateTime.Now;
				this.m_fileNameScanDate = m_scanParameters.WorkFolderPath + l_dt.ToString("yyyy-MM-dd_HH-mm-ss", Thread.CurrentThread.CurrentCulture);

				// This is the digit count of the page total. Twelve pages give 2, so the AllPage
				// suffixes run from _01 to _12.
				Int32 l_AllPage = i_scanImageFiles.Count.ToString(Thread.CurrentThread.CurrentCulture).Length;
				String l_numberDigitsAll = "";
				// The SpecifiedPage suffix width is the character length of SaveOptionPageNum, so
				// a page count of 10 pads page numbers to two digits.
				Int32 l_SpecifiedPage = m_scanParameters.SaveOptionPageNum.Length;
				String l_numberDigitsSpecified = "";
				Int32 l_count = 1;
				Int32 l_big = 1;
				String l_movename = "";

				foreach (String l_scannedImage in i_scanImageFiles)
				{
					String l_extensionName = System.IO.Path.GetExtension(l_scannedImage);

					if (m_scanParameters.SaveOption == DtSaveOptionType.AllPage)
					{
						if (l_AllPage >= l_big.ToString(Thread.CurrentThread.CurrentCulture).Length)
						{
							l_numberDigitsAll = "D" + l_AllPage.ToString(Thread.CurrentThread.CurrentCulture);
						}
						else
						{
							l_numberDigitsAll = "D";
						}

						l_movename = this.m_fileNameScanDate + '_' + l_big.ToString(l_numberDigitsAll, Thread.CurrentThread.CurrentCulture) + l_extensionName;

						l_big = l_big + 1;
					}
					else if (m_scanParameters.SaveOption == DtSaveOptionType.SpecifiedPage)
					{
						// Once the page number passes the page count, a new group starts: the
						// group number rises and page numbering restarts at 1. With page count 3
						// and seven pages, the names are S_1, S_2, S_3, S (2)_1, S (2)_2, S (2)_3
						// and S (3)_1.
						if (l_big > Int32.Parse(m_scanParameters.SaveOptionPageNum, CultureInfo.CurrentCulture))
						{
							l_count = l_count + 1;
							l_big = 1;
						}

						if (l_SpecifiedPage >= l_big.ToString(Thread.CurrentThread.CurrentCulture).Length)
						{
							l_numberDigitsSpecified = "D" + l_SpecifiedPage.ToString(Thread.CurrentThread.CurrentCulture);
						}
						else
						{
							l_numberDigitsSpecified = "D";
						}

						if (l_count == 1)
						{
							l_movename = this.m_fileNameScanDate + '_' + l_big.ToString(l_numberDigitsSpecified, Thread.CurrentThread.CurrentCulture) + l_extensionName;
						}
						else
						{
							l_movename = this.m_fileNameScanDate + " (" + l_count.ToString(Thread.CurrentThread.CurrentCulture) + ")" + '_' + l_big.ToString(l_numberDigitsSpecified, Thread.CurrentThread.CurrentCulture) + l_extensionName;
						}

						l_big = l_big + 1;
					}
					else
					{
						// Any other save option numbers the pages plainly from 1 with l_count,
						// giving S_1, S_2 and so on.
						l_movename = this.m_fileNameScanDate + '_' + l_count.ToString(Thread.CurrentThread.CurrentCulture) + l_extensionName;
						l_count = l_count + 1;
					}
					// Copy with overwrite followed by fileDelete moves the page, and the new path
					// is recorded in the same order as the input.
					CIwFile.Copy(l_scannedImage, l_movename, true);
					fileDelete(l_scannedImage);

					l_orderFiles.Add(l_movename);

					l_movename = "";
				}

				return l_orderFiles;
			}
			catch (CDtScanException)
			{
				l_flag = true;
				throw;
			}
			catch (UnauthorizedAccessException ex)
			{
				l_flag = true;
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("180", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (PathTooLongException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("181", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (DirectoryNotFoundException ex)
			{
				l_flag = true;
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("182", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (FileNotFoundException ex)
			{
				l_flag = true;
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("183", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (IOException ex)
			{
				l_flag = true;
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("184", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (NotSupportedException ex)
			{
				l_flag = true;
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("185", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			finally
			{
				if (l_flag)
				{
					fileListDelete(l_orderFiles);
				}
			}
		}

		/// <summary>
		/// Moves each page to a temporary name made of the work folder, the file name cut to 100
		/// text elements, a document number starting at StartNum, an underscore and a page number.
		/// StartNum is only read here; scanDocumentNameTextNumber advances and reports the sequence
		/// later. A failure deletes the copies made so far and throws a code from 190 to 197.
		/// </summary>
		private ArrayList changeTempNameTextNumber(ArrayList i_scanImageFiles)
		{
			Boolean l_flag = false;
			ArrayList l_orderFiles = null;
			try
			{
				l_orderFiles = new ArrayList();

				String l_workFolder = m_scanParameters.WorkFolderPath;

				String l_writeFileName = m_scanParameters.FileName;
				var l_fileNameTextElement = new StringInfo(l_writeFileName);	// For System.Globalization need.
				if (l_fileNameTextElement.LengthInTextElements > 100)
				{
					l_writeFileName = l_fileNameTextElement.SubstringByTextElements(0, 100);
				}

				String l_startNum = m_scanParameters.StartNum;

				var l_fileNum = new StringInfo(l_startNum);	// For System.Globalization need.
				Int32 l_next = Int32.Parse(l_startNum, Thread.CurrentThread.CurrentCulture);
				Int32 l_fileNumLen = l_fileNum.LengthInTextElements;
				// The page-number width is the digit count of the page total for AllPage and the
				// length of SaveOptionPageNum for SpecifiedPage, as in the date-based naming.
				Int32 l_AllPage = i_scanImageFiles.Count.ToString(Thread.CurrentThread.CurrentCulture).Length;
				String l_numberDigitsAll = "";
				Int32 l_SpecifiedPage = m_scanParameters.SaveOptionPageNum.Length;
				String l_numberDigitsSpecified = "";
				Int32 l_count = 1;
				String l_writeFilePath = "";
				String l_numberDigits = "";

				foreach (String l_scannedImage in i_scanImageFiles)
				{
					String l_extensionName = System.IO.Path.GetExtension(l_scannedImage);

					//Time name setting/saving
					if (m_scanParameters.SaveOption == DtSaveOptionType.AllPage)
					{
						if (l_fileNumLen >= l_next.ToString(Thread.CurrentThread.CurrentCulture).Length)
						{
							l_numberDigits = "D" + l_fileNumLen.ToString(Thread.CurrentThread.CurrentCulture);
						}
						else
						{
							l_numberDigits = "D";
						}

						if (l_AllPage >= l_count.ToString(Thread.CurrentThread.CurrentCulture).Length)
						{
							l_numberDigitsAll = "D" + l_AllPage.ToString(Thread.CurrentThread.CurrentCulture);
						}
						else
						{
							l_numberDigitsAll = "D";
						}

						// AllPage keeps one document number for every page and only the page
						// number grows. File name Scan, StartNum 01 and three pages give Scan01_1,
						// Scan01_2 and Scan01_3, each followed by its extension.
						l_writeFilePath = l_workFolder + l_writeFileName + l_next.ToString(l_numberDigits, Thread.CurrentThread.CurrentCulture) + '_' + l_count.ToString(l_numberDigitsAll, Thread.CurrentThread.CurrentCulture) + l_extensionName;

						l_count = l_count + 1;
					}
					else if (m_scanParameters.SaveOption == DtSaveOptionType.SpecifiedPage)
					{
						// When the running page index passes the page count, the document number
						// moves on. After Int32.MaxValue it wraps to 1 with no padding.
						if (l_count > Int32.Parse(m_scanParameters.SaveOptionPageNum, CultureInfo.CurrentCulture))
						{
							//Create a new file number because it proceeds to the next file
							if (l_next == Int32.MaxValue)
							{
								l_next = 1;
								l_fileNumLen = 0;
								l_numberDigits = "D";
							}
							else
							{
								l_next = l_next + 1;
							}
						}

						if (l_fileNumLen >= l_next.ToString(Thread.CurrentThread.CurrentCulture).Length)
						{
							l_numberDigits = "D" + l_fileNumLen.ToString(Thread.CurrentThread.CurrentCulture);
						}
						else
						{
							l_numberDigits = "D";
						}

						if (l_SpecifiedPage >= l_count.ToString(Thread.CurrentThread.CurrentCulture).Length)
						{
							l_numberDigitsSpecified = "D" + l_SpecifiedPage.ToString(Thread.CurrentThread.CurrentCulture);
						}
						else
						{
							l_numberDigitsSpecified = "D";
						}

						l_writeFilePath = l_workFolder + l_writeFileName + l_next.ToString(l_numberDigits, Thread.CurrentThread.CurrentCulture) + '_' + l_count.ToString(l_numberDigitsSpecified, Thread.CurrentThread.CurrentCulture) + l_extensionName;

						l_count = l_count + 1;
					}
					else
					{
						if (l_fileNumLen >= l_next.ToString(Thread.CurrentThread.CurrentCulture).Length)
						{
							l_numberDigits = "D" + l_fileNumLen.ToString(Thread.CurrentThread.CurrentCulture);
						}
						else
						{
							l_numberDigits = "D";
						}
						// Per-page saving gives every page its own document number. The page
						// number is always 1, because l_count is not advanced in this branch and
						// the empty format string prints it plainly. StartNum 01 gives Scan01_1,
						// Scan02_1 and so on.
						l_writeFilePath = l_workFolder + l_writeFileName + l_next.ToString(l_numberDigits, Thread.CurrentThread.CurrentCulture) + '_' + l_count.ToString(l_numberDigitsSpecified, Thread.CurrentThread.CurrentCulture) + l_extensionName;

						//if max remake
						if (l_next == Int32.MaxValue)
						{
							l_next = 1;
							l_fileNumLen = 0;
							l_numberDigits = "D";
						}
						else
						{
							l_next = l_next + 1;
						}
					}
					// Copy with overwrite followed by deletion of the source moves the page, and
					// the new path is kept in input order.
					CIwFile.Copy(l_scannedImage, l_writeFilePath, true);
					fileDelete(l_scannedImage);

					l_orderFiles.Add(l_writeFilePath);

					l_writeFilePath = "";
				}
				return l_orderFiles;
			}
			catch (CDtScanException)
			{
				l_flag = true;
				throw;
			}
			catch (FormatException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("190", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (OverflowException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("191", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (UnauthorizedAccessException ex)
			{
				l_flag = true;
				CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("192", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (PathTooLongException ex)
			{
				l_flag = true;
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("193", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (DirectoryNotFoundException ex)
			{
				l_flag = true;
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("194", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (FileNotFoundException ex)
			{
				l_flag = true;
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("195", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (IOException ex)
			{
				l_flag = true;
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("196", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			catch (NotSupportedException ex)
			{
				l_flag = true;
                CDtDefines.Logger.LogErrorException(ex);
				string l_Code = CDtScanException.GetErrorCode("197", DtScanErrorMessageType.Error);
				throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0004", l_Code), ex,
										   CDtScanException.GetModuleId(l_Code), l_Code);
			}
			finally
			{
				if (l_flag)
				{
					fileListDelete(l_orderFiles);
				}
			}
		}

		/// <summary>
		/// Deletes on a best-effort basis. A null, empty or missing path is ignored, and any
		/// exception from File.Delete is logged and swallowed. Cleanup code can therefore call it
		/// on lists whose files may already be gone without hiding the original error.
		/// </summary>
		private static void fileDelete(String i_deleteFileName)
		{
			if (!String.IsNullOrEmpty(i_deleteFileName) &&
				File.Exists(i_deleteFileName))
			{
				try
				{
					CDtDefines.Logger.LogComment(15u, "DeleteFile:{0} at {1}", i_deleteFileName, System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
					File.Delete(i_deleteFileName);
				}
				catch (DirectoryNotFoundException ex)
				{
					CDtDefines.Logger.LogComment(15u, "DeleteError:{0}", i_deleteFileName);
					CDtDefines.Logger.LogErrorException(ex);
				}
				catch (PathTooLongException ex)
				{
					CDtDefines.Logger.LogComment(15u, "DeleteError:{0}", i_deleteFileName);
					CDtDefines.Logger.LogErrorException(ex);
				}
				catch (IOException ex)
				{
					CDtDefines.Logger.LogComment(15u, "DeleteError:{0}", i_deleteFileName);
					CDtDefines.Logger.LogErrorException(ex);
				}
				catch (NotSupportedException ex)
				{
					CDtDefines.Logger.LogComment(15u, "DeleteError:{0}", i_deleteFileName);
					CDtDefines.Logger.LogErrorException(ex);
				}
				catch (UnauthorizedAccessException ex)
				{
					CDtDefines.Logger.LogComment(15u, "DeleteError:{0}", i_deleteFileName);
					CDtDefines.Logger.LogErrorException(ex);
				}
				catch (Exception ex)
				{
					// This final catch-all means no exception of any type from File.Delete leaves
					// the method.
					CDtDefines.Logger.LogComment(15u, "DeleteError:{0}", i_deleteFileName);
					CDtDefines.Logger.LogErrorException(ex);
				}
			}
		}

		/// <summary>
		/// Deletes every path in the list through fileDelete. A null list is ignored, which lets
		/// cleanup blocks pass lists that were never created.
		/// </summary>
		private static void fileListDelete(ArrayList i_deleteFileList)
		{
			if (i_deleteFileList != null)
			{
				foreach (Object l_deleteFile in i_deleteFileList)
				{
					fileDelete((String)l_deleteFile);
				}
			}
		}

		/// <summary>
		/// Raises one progress notification, only for Binder, PDF and Tiff output, always with
		/// Progress 0 and a null sender.
		/// </summary>
		private void progressChanged()
		{
			if (m_scanParameters.StorageFormat == DtStorageFormatType.Binder ||
				m_scanParameters.StorageFormat == DtStorageFormatType.PDF ||
				m_scanParameters.StorageFormat == DtStorageFormatType.Tiff)
			{
				CDtProgressChangedArgs l_args = new CDtProgressChangedArgs();
				l_args.Progress = 0;
				// BeginInvoke queues the handler asynchronously, so the scan does not wait for it
				// to run.
				m_progressChanged.BeginInvoke(null, l_args, null, null);
			}
		}
        /// <summary>
        /// User Cancel Execution Check
        /// </summary>
        private Boolean isCancellationRequested()
        {
            // Checks the shared token source, guarding against null even though the constructor
            // rejects null. Each call reads the live state, so two checks in one run can differ if
            // cancellation arrives between them.
            if ((m_cancellationTokenSource != null) && m_cancellationTokenSource.IsCancellationRequested)
            {
                return true;
            }
            return false;
        }
	}
}
