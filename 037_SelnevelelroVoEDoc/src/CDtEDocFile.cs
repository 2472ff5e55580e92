/*
 * Wraps a native EDoc toolkit module so that an EDoc file can be opened, its parts taken out into
 * a temporary folder for each open, and the EDoc converted to a PDF. The constructor loads the
 * module and creates a toolkit handle, and Open then takes out the edit information file. The
 * readers scan that file as a forward-only stream of records. Each first calls
 * initEditInfoFileHandle to rewind, then reads a chapter count record and, for each chapter, a
 * page count record followed by that chapter's page records. ExportDocument builds the PDF in page
 * order, cuts divided pages and converts annotations, while variable data is available only when
 * Open was asked for it. Close and disposal delete the taken-out files and release the toolkit.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.Managed;
using Selnevel.iW.Wrapper.CPDFL.Managed.NSCIwDALVINIAPage;
using Selnevel.elroVo.DocumentModel.Common.AnnotationConvert;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Selnevel.elroVo.EDoc
{
	public partial class CDtEDocFile : IDisposable
	{
		/// <summary>
		/// Filled by the static constructor and read back with new string(...) whenever the path of
		/// the taken-out edit information file is built.
		/// </summary>
		private static unsafe char* EDITINFOFILE_NAME;

		/// <summary>
		/// Passed to LoadLibraryW, so it is held as a wide string.
		/// </summary>
		private static unsafe char* EDOC_DLL_NAME;

		/// <summary>
		/// Export names are passed to GetProcAddress as ANSI strings, hence sbyte* for this and the
		/// delete export.
		/// </summary>
		private static unsafe sbyte* EDOC_API_CREATE;

		private static unsafe sbyte* EDOC_API_DELETE;

		/// <summary>
		/// Toolkit handle created by loadEDocTK and deleted by unloadEDocTK; while it is null,
		/// verifyAccessUnmanagedInstance makes every public instance call throw
		/// InvalidOperationException.
		/// </summary>
		private unsafe eDocHandle* m_eDocHandle;

		/// <summary>
		/// Kept so that the delete export can be looked up and the module freed at unload.
		/// </summary>
		private unsafe HINSTANCE__* m_eDocModule;

		/// <summary>
		/// Folder of the open EDoc's taken-out files. An empty value means no EDoc is open:
		/// getExtractedFilePath throws then, and closeEDoc deletes nothing.
		/// </summary>
		private string m_extractedFilePath;

		/// <summary>
		/// Set at the start of Dispose(true) and checked by verifyAccessBeforeDispose on every
		/// public instance call.
		/// </summary>
		private bool m_isDisposed;

		/// <summary>
		/// Win32 handle of the taken-out edit information file, opened lazily by
		/// initEditInfoFileHandle and closed by closeEDoc; its file pointer is the shared read
		/// position of every record reader.
		/// </summary>
		private unsafe void* m_hEditInfoFile;

		/// <summary>
		/// Set only after Open(path, true) succeeds; GetVariableFieldIDList and
		/// ExtractVariableDataFile throw while it is false.
		/// </summary>
		private bool m_isConvertVariableData;

		private bool m_variableDataFileExtracted;

		/// <summary>
		/// Variable field ids by chapter, then by page; built on the first GetVariableFieldIDList
		/// call and dropped by closeEDoc or by a failed build.
		/// </summary>
		private List<List<List<int>>> m_pmVariableDataList;

		/// <summary>
		/// -1 until the first scan of the edit information file stores the chapter count.
		/// </summary>
		private int m_cachedChapterCount;

		/// <summary>
		/// Page count keyed by zero-based chapter index, filled by the first scan that reaches each
		/// chapter.
		/// </summary>
		private Dictionary<int, int> m_cachedPageCountList;

		[SecurityPermission(SecurityAction.LinkDemand, Unrestricted = true)]
		public unsafe CDtEDocFile()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[]
				{
				});
				this.m_eDocModule = null;
				this.m_eDocHandle = null;
				this.m_extractedFilePath = string.Empty;
				this.m_isDisposed = false;
				this.m_hEditInfoFile = null;
				// The dictionary must exist before clearCachedData runs, because that method calls
				// Clear on it.
				this.m_cachedPageCountList = new Dictionary<int, int>();
				this.m_isConvertVariableData = false;
				this.m_variableDataFileExtracted = false;
				this.m_pmVariableDataList = null;
				this.clearCachedData();
				// Loading comes last; on failure it throws CDtInitializationException, so the
				// constructor does not complete.
				this.loadEDocTK();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[]
				{
				});
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void disposeResources()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[]
				{
				});
				// Marked first so that the object refuses further use even if the release below
				// throws.
				this.m_isDisposed = true;
				this.releaseUnmanagedResources();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[]
				{
				});
			}
		}

		[SecurityPermission(SecurityAction.LinkDemand, Unrestricted = true)]
		public void Open(string i_filePath)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : ", new object[]
				{
				i_filePath
				});
				this.verifyAccessBeforeDispose();
				this.verifyAccessUnmanagedInstance();
				// This overload leaves variable data conversion off, so the variable data methods
				// throw InvalidOperationException after it.
				this.Open(i_filePath, false);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + MethodInfo.GetCurrentMethod().Name, null, new object[]
				{
				});
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool IsConvertSupportedVersion(uint i_checkVersion)
		{
			bool isSupported = false;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtEDocFile." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", new object[]
				{
				i_checkVersion
				});
				// Accepted only when the top byte is zero and the lower 24 bits are at least
				// 0x020700. For example, 0x00020800 passes because 0x020800 >= 0x020700,
				// 0x00020600 fails, and 0x01020800 fails on its top byte.
				if ((i_checkVersion & 0xFF000000u) == 0u && 0x00020700u <= (i_checkVersion & 0x00FFFFFFu))
				{
					isSupported = true;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtEDocFile." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", new object[]
				{
				isSupported
				});
			}
			return isSupported;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsConvertSupportedVersion()
		{
			bool expected = true;
			bool result = false;
			byte[] array = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
				this.verifyAccessBeforeDispose();
				this.verifyAccessUnmanagedInstance();
				// Records are read only from an R2-format file; any other format returns false
				// without reading a version.
				if (this.initEditInfoFileHandle() == expected)
				{
					// The first four bytes of record 31002 are taken as the version, in the
					// machine's byte order.
					array = this.getEditInfoFileData(31002);
					uint i_checkVersion = BitConverter.ToUInt32(array, 0);
					result = CDtEDocFile.IsConvertSupportedVersion(i_checkVersion);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", new object[]
				{
				result
				});
			}
			return result;
		}

		public IList<int> GetVariableFieldIDList(int i_chapterIndex, int i_pageIndex)
		{
			IList<int> result = null;
			ArgumentOutOfRangeException ex = null;
			InvalidOperationException ex2 = null;
			ArgumentOutOfRangeException ex3 = null;
			result = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[]
				{
				i_chapterIndex,
				i_pageIndex
				});
				this.verifyAccessBeforeDispose();
				this.verifyAccessUnmanagedInstance();
				if (!this.m_isConvertVariableData)
				{
					ex2 = new InvalidOperationException("バリアブルのコンバートが無効です");
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[]
					{
					ex2.Message,
					ex2.InnerException
					});
					throw ex2;
				}
				// Built lazily on first use; if that build throws, the list is reset to null and
				// the next call tries again.
				if (this.m_pmVariableDataList == null)
				{
					this.getVariableFieldIDList();
				}
				// The chapter index is checked against the list built from the file, so any index
				// at or beyond the chapter count throws ArgumentOutOfRangeException.
				if (i_chapterIndex < 0 || this.m_pmVariableDataList.Count <= i_chapterIndex)
				{
					ex = new ArgumentOutOfRangeException("i_chapterIndex");
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[]
					{
					ex.Message,
					ex.InnerException
					});
					throw ex;
				}
				// The page index is checked against that chapter's page count, as read from its
				// page count record.
				if (i_pageIndex < 0 || this.m_pmVariableDataList[i_chapterIndex].Count <= i_pageIndex)
				{
					ex3 = new ArgumentOutOfRangeException("i_pageIndex");
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[]
					{
					ex3.Message,
					ex3.InnerException
					});
					throw ex3;
				}
				// A read-only view of the cached list, so callers cannot change the cache through
				// it.
				result = this.m_pmVariableDataList[i_chapterIndex][i_pageIndex].AsReadOnly();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", new object[]
				{
				result
				});
			}
			return result;
		}

		private void releaseUnmanagedResources()
		{
			OutOfMemoryException ex = null;
			Exception ex2 = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
				this.unloadEDocTK();
			}
			catch (OutOfMemoryException ex3)
			{
				// OutOfMemoryException passes through unchanged; any other failure is logged and
				// wrapped in CDtTerminationException.
				ex = ex3;
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			catch (Exception ex4)
			{
				ex2 = ex4;
				CDtDefines.LOGGER.LogErrorException(ex2);
				CDtTerminationException ex5 = new CDtTerminationException(ex2);
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[]
				{
				ex5.Message,
				ex5.InnerException
				});
				throw ex5;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
			}
		}

		[SecurityPermission(SecurityAction.LinkDemand, Unrestricted = true)]
		private void createExtractRootFolder()
		{
			OutOfMemoryException ex = null;
			Exception ex2 = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
				// The extract root is the component's local temp path joined with the module id;
				// Open then replaces this value with a random subfolder of it.
				this.m_extractedFilePath = CIwAppEnvironment.GetLocalTempPath(CDtDefines.COMPONENT_ID) + "\\" + CDtDefines.MODULE_ID;
				Directory.CreateDirectory(this.m_extractedFilePath);
			}
			catch (OutOfMemoryException ex3)
			{
				ex = ex3;
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			catch (Exception ex4)
			{
				ex2 = ex4;
				CDtDefines.LOGGER.LogErrorException(ex2);
				// Any failure other than running out of memory reaches the caller as
				// CDtInternalException.
				CDtInternalException ex5 = new CDtInternalException(ex2);
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[]
				{
				ex5.Message,
				ex5.InnerException
				});
				throw ex5;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
			}
		}

		private List<int> getPageOrder()
		{
			List<int> result = null;
			result = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
				// One value per logical page, flat across chapters; ExportDocument uses each value
				// as a zero-based source PDF page.
				result = this.getPageDataList(31407);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
			}
			return result;
		}

		private List<int> getPageDataList(int i_pageAttributeId)
		{
			byte[] array = null;
			List<int> list = null;
			list = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", new object[]
				{
				i_pageAttributeId
				});
				// Rewinds so that the scan starts just after the format byte; the format result is
				// not used here.
				this.initEditInfoFileHandle();
				// Chapter count record; if it is missing, the method returns null.
				array = this.getEditInfoFileData(31020);
				if (array != null)
				{
					list = new List<int>();
					int chapterCount = BitConverter.ToInt32(array, 0);
					// Only the first scan fills the caches; later scans leave them as they are.
					if (this.m_cachedChapterCount < 0)
					{
						this.m_cachedChapterCount = chapterCount;
					}
					for (int i = 0; i < chapterCount; i++)
					{
						// Each chapter's page count record is searched for from the point where
						// the previous chapter's page records ended.
						array = this.getEditInfoFileData(31210);
						if (array != null)
						{
							int pageCount = BitConverter.ToInt32(array, 0);
							if (!this.m_cachedPageCountList.ContainsKey(i))
							{
								this.m_cachedPageCountList.Add(i, pageCount);
							}
							for (int j = 0; j < pageCount; j++)
							{
								// The search starts from the current position, so each page takes
								// its value from the next matching record. For example, two
								// chapters of 3 and 2 pages yield five values, chapter 0's first.
								array = this.getEditInfoFileData(i_pageAttributeId);
								if (array != null)
								{
									int value = BitConverter.ToInt32(array, 0);
									list.Add(value);
								}
								else
								{
									// A missing page value voids the whole list, and the outer
									// loop then stops as well.
									list = null;
									break;
								}
							}
						}
						else
						{
							list = null;
						}
						if (list == null)
						{
							break;
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
			}
			// Null means the file ran out before all values were found, or held no chapter count.
			return list;
		}

		private byte[] getEditInfoFileData(int i_attrID)
		{
			byte[] result = null;
			result = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", new object[]
				{
				i_attrID
				});
				// -1 as the end id means the search runs until the record is found or the file
				// ends, unless a record's own id is -1.
				result = this.getEditInfoFileData(i_attrID, -1);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", new object[]
				{
				result
				});
			}
			return result;
		}

		private void verifyAccessBeforeDispose()
		{
			ObjectDisposedException ex = null;
			Exception ex2 = null;
			string objectName = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "CDtEDocFile." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
				if (this.m_isDisposed)
				{
					// The exception carries the full type name, is logged, and is rethrown by the
					// catch below.
					objectName = GetType().FullName;
					ex = new ObjectDisposedException(objectName);
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[]
					{
					ex.Message,
					ex.InnerException
					});
					throw ex;
				}
			}
			catch (Exception ex3)
			{
				ex2 = ex3;
				CDtDefines.LOGGER.LogErrorException(ex2);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("." + MethodInfo.GetCurrentMethod().Name, null, new object[]
				{
				});
			}
		}

		private unsafe void verifyAccessUnmanagedInstance()
		{
			InvalidOperationException ex = null;
			Exception ex2 = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
				// The handle is null after a failed load or after unloadEDocTK.
				if (this.m_eDocHandle == null)
				{
					ex = new InvalidOperationException();
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[]
					{
					ex.Message,
					ex.InnerException
					});
					throw ex;
				}
			}
			catch (Exception ex3)
			{
				ex2 = ex3;
				CDtDefines.LOGGER.LogErrorException(ex2);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtEDocFile." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
			}
		}

		private void clearCachedData()
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtEDocFile." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
				// -1 marks the chapter count as unknown, so the next scan stores it again.
				this.m_cachedChapterCount = -1;
				this.m_cachedPageCountList.Clear();
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtEDocFile." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
			}
		}

		/// <summary>
		/// Win32 import that returns 0xFFFFFFFF on failure; SetLastError lets
		/// Marshal.GetLastWin32Error read the cause.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern unsafe uint SetFilePointer(void* hFile, int lDistanceToMove, IntPtr lpDistanceToMoveHigh, uint dwMoveMethod);

		private unsafe void moveEditInfoFilePointer(uint i_sizeToMove)
		{
			int lastError;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", new object[]
				{
				i_sizeToMove
				});
				if (this.m_hEditInfoFile == null)
				{
					CDtDefines.LOGGER.LogError("m_hEditInfoFile is NULL.", new object[0]);
					throw new CDtInternalException();
				}
				// Move method 1 is FILE_CURRENT, so this skips a record's data relative to the
				// current position. The distance is passed as a 32-bit signed value with no high
				// part.
				uint newPosition = SetFilePointer(this.m_hEditInfoFile, (int)i_sizeToMove, IntPtr.Zero, 1u);
				// 4294967295 is 0xFFFFFFFF, the failure return of SetFilePointer.
				if (newPosition == 4294967295u)
				{
					lastError = Marshal.GetLastWin32Error();
					// A memory error becomes OutOfMemoryException, and any other cause becomes
					// CDtEDocException.
					if (CDtWin32ApiUtility.IsOutOfMemoryError((uint)lastError))
					{
						CDtDefines.LOGGER.LogError("memory allocate error.", new object[0]);
						throw new OutOfMemoryException();
					}
					CDtDefines.LOGGER.LogError("failed to move the file pointer of the EDITINFOFILE. ErrorCode = {0}", new object[]
					{
					lastError
					});
					throw new CDtEDocException();
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
			}
		}

		private List<int> getPageDivisionInfo()
		{
			List<int> result = null;
			result = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
				// Holds one value per logical page: 1 and 2 mark the two halves of a divided page
				// (see dividePage), and any other value leaves the page whole.
				result = this.getPageDataList(31410);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
			}
			return result;
		}

		private void updateDividedPages(CIwDALVINIADocument i_targetDocument)
		{
			List<int> list = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", new object[]
				{
				i_targetDocument
				});
				list = this.getPageDivisionInfo();
				if (list != null)
				{
					// i is the flat logical page index, used directly as the target page number.
					for (int i = 0; i < list.Count; i++)
					{
						int divisionInfo = list[i];
						if (divisionInfo == 1 || divisionInfo == 2)
						{
							dividePage(i_targetDocument, i, divisionInfo);
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
			}
		}

		private void dividePage(CIwDALVINIADocument i_targetDocument, int i_pageNo, int i_divisionInfo)
		{
			bool intersected = true;
			CDtPdfBoundaryBox dividedBox = null;
			CIwDALVINIAPage page = null;
			CDtPdfBoundaryBox cropBox = null;
			CDtPdfBoundaryBox newTrimBox = null;
			CDtPdfBoundaryBox newArtBox = null;
			CDtPdfBoundaryBox trimBox = null;
			CDtPdfBoundaryBox artBox = null;
			artBox = null;
			dividedBox = null;
			newTrimBox = null;
			newArtBox = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", new object[]
				{
				i_targetDocument,
				i_pageNo,
				i_divisionInfo
				});
				// Checked again here so that a direct call with any other value only logs a
				// warning.
				if (i_divisionInfo == 1 || i_divisionInfo == 2)
				{
					page = i_targetDocument.AcquirePage(i_pageNo);
					cropBox = this.getPageBoudaryBox(page, IwPdfBoxType.CropBox);
					trimBox = this.getPageBoudaryBox(page, IwPdfBoxType.TrimBox);
					artBox = this.getPageBoudaryBox(page, IwPdfBoxType.ArtBox);
					// The divided box starts as a copy of the crop box, and then one edge is moved
					// to the middle.
					dividedBox = new CDtPdfBoundaryBox(cropBox);
					if (i_divisionInfo == 1)
					{
						// Division 1 keeps Top/2 to Top on a portrait page (width <= height), or
						// Left to Right/2 on a landscape page. For example, with a crop box of
						// left 0, top 842, right 595 and bottom 0, Bottom becomes 421.
						if (cropBox.Width <= cropBox.Height)
						{
							dividedBox.Bottom = dividedBox.Top / 2;
						}
						else
						{
							dividedBox.Right = dividedBox.Right / 2;
						}
					}
					else if (cropBox.Width <= cropBox.Height)
					{
						// Division 2 keeps the other half, with its edge one unit short of the
						// middle. On that page Top becomes 842/2 - 1 = 420; on a landscape page
						// with a right edge of 842, Left becomes 842/2 + 1 = 422.
						dividedBox.Top = dividedBox.Top / 2 - 1;
					}
					else
					{
						dividedBox.Left = dividedBox.Right / 2 + 1;
					}
					newTrimBox = new CDtPdfBoundaryBox(trimBox);
					// The trim and art boxes are written back only when Intersect with the divided
					// box returns true; otherwise the page keeps them as they were.
					if (newTrimBox.Intersect(dividedBox) == intersected)
					{
						setPageBoundaryBox(page, IwPdfBoxType.TrimBox, newTrimBox);
					}
					newArtBox = new CDtPdfBoundaryBox(artBox);
					if (newArtBox.Intersect(dividedBox) == intersected)
					{
						setPageBoundaryBox(page, IwPdfBoxType.ArtBox, newArtBox);
					}
					// The crop box is replaced in both division cases, after the trim and art
					// boxes.
					setPageBoundaryBox(page, IwPdfBoxType.CropBox, dividedBox);
				}
				else
				{
					CDtDefines.LOGGER.LogWarning("i_divisionInfo is invalid.", new object[0]);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
			}
		}

		private CDtPdfBoundaryBox getPageBoudaryBox(CIwDALVINIAPage i_targetPage, IwPdfBoxType i_pdfBoxType)
		{
			CDtPdfBoundaryBox boundaryBox = null;
			boundaryBox = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[]
				{
				i_targetPage,
				i_pdfBoxType
				});
				IW_DALVINIA_FIXED left = (IW_DALVINIA_FIXED)0;
				IW_DALVINIA_FIXED top = (IW_DALVINIA_FIXED)0;
				IW_DALVINIA_FIXED right = (IW_DALVINIA_FIXED)0;
				IW_DALVINIA_FIXED bottom = (IW_DALVINIA_FIXED)0;
				// The box is read in PDF user coordinates, and each edge is cast to int for
				// CDtPdfBoundaryBox.
				i_targetPage.GetBoundaryBox(i_pdfBoxType, IwCoordinateType.PdfUserCoordinate, ref left, ref top, ref right, ref bottom);
				boundaryBox = new CDtPdfBoundaryBox((int)left, (int)top, (int)right, (int)bottom);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", new object[]
				{
				boundaryBox
				});
			}
			return boundaryBox;
		}

		private void setPageBoundaryBox(CIwDALVINIAPage i_targetPage, IwPdfBoxType i_pdfBoxType, CDtPdfBoundaryBox i_boundaryBox)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", new object[]
				{
				i_targetPage,
				i_pdfBoxType,
				i_boundaryBox
				});
				IW_DALVINIA_FIXED bottom = (IW_DALVINIA_FIXED)i_boundaryBox.Bottom;
				IW_DALVINIA_FIXED right = (IW_DALVINIA_FIXED)i_boundaryBox.Right;
				IW_DALVINIA_FIXED top = (IW_DALVINIA_FIXED)i_boundaryBox.Top;
				IW_DALVINIA_FIXED left = (IW_DALVINIA_FIXED)i_boundaryBox.Left;
				// The box is written back in the same PDF user coordinates that getPageBoudaryBox
				// reads.
				i_targetPage.SetBoundaryBox(i_pdfBoxType, IwCoordinateType.PdfUserCoordinate, left, top, right, bottom);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
			}
		}

		private CDtIwdAnnotationConvertResult convertAnnotationData(CIwDALVINIADocument i_targetDocument, string i_authorName)
		{
			bool expected = true;
			CDtIwdAnnotationConvertResult result = null;
			CDtIwdPageObjectManager cDtIwdPageObjectManager = null;
			byte[] array = null;
			List<int> list = null;
			int[] pageAnnotationIds = null;
			result = null;
			cDtIwdPageObjectManager = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[]
				{
				i_targetDocument,
				i_authorName
				});
				// Both parts are taken out on first use, and each comes back empty when the EDoc
				// lacks it.
				string annotationIndexFile = this.GetAnnotationIndexFile();
				string annotationDataFile = this.GetAnnotationDataFile();
				// Both annotation parts must exist; otherwise only a warning is logged and null is
				// returned.
				if (!string.IsNullOrEmpty(annotationIndexFile) && !string.IsNullOrEmpty(annotationDataFile))
				{
					bool hasAnnotation = false;
					IList<int[]> annotationIdsPerPage = new List<int[]>();
					// The same scan order as getPageDataList: rewind, read the chapter count, then
					// for each chapter a page count and its page records.
					this.initEditInfoFileHandle();
					array = this.getEditInfoFileData(31020);
					int chapterCount = BitConverter.ToInt32(array, 0);
					if (this.m_cachedChapterCount < 0)
					{
						this.m_cachedChapterCount = chapterCount;
					}
					for (int i = 0; i < chapterCount; i++)
					{
						array = this.getEditInfoFileData(31210);
						int pageCount = BitConverter.ToInt32(array, 0);
						if (!this.m_cachedPageCountList.ContainsKey(i))
						{
							this.m_cachedPageCountList.Add(i, pageCount);
						}
						for (int j = 0; j < pageCount; j++)
						{
							// Advances to the page's 31401 record; its data is discarded, but the
							// position it leaves marks the start of this page's annotation search.
							this.getEditInfoFileData(31401);
							list = null;
							// The search stops at a 31415 record, so a page without 31413 data
							// yields null rather than the next page's ids. The data is read as
							// whole 4-byte ids: 12 bytes give 3 ids, and any 1 to 3 trailing bytes
							// are ignored.
							array = this.getEditInfoFileData(31413, 31415);
							if (array != null)
							{
								list = new List<int>();
								int attrCount = array.Length / 4;
								for (int k = 0; k < attrCount; k++)
								{
									int item = BitConverter.ToInt32(array, k * 4);
									list.Add(item);
								}
							}
							pageAnnotationIds = null;
							if (list != null)
							{
								hasAnnotation = true;
								pageAnnotationIds = new int[list.Count];
								for (int l = 0; l < list.Count; l++)
								{
									pageAnnotationIds[l] = list[l];
								}
							}
							// Pages without data get a null entry, so annotationIdsPerPage stays aligned with the
							// flat page index.
							annotationIdsPerPage.Add(pageAnnotationIds);
						}
					}
					// The converter runs only when at least one page had annotation ids; otherwise
					// the result stays null.
					if (hasAnnotation == expected)
					{
						cDtIwdPageObjectManager = new CDtIwdPageObjectManager();
						result = cDtIwdPageObjectManager.ConvertIwdAnnotation(i_targetDocument, annotationIndexFile, annotationDataFile, annotationIdsPerPage, i_authorName);
					}
				}
				else
				{
					CDtDefines.LOGGER.LogWarning("Annotation data file does not exist.", new object[0]);
				}
			}
			finally
			{
				// The manager is disposed here in finally, so it is released even when conversion
				// throws.
				if (cDtIwdPageObjectManager != null)
				{
					IDisposable disposable = cDtIwdPageObjectManager as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
					cDtIwdPageObjectManager = null;
				}
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", new object[]
				{
				result
				});
			}
			return result;
		}

		private void getVariableFieldIDList()
		{
			byte[] array = null;
			List<List<int>> list = null;
			List<int> pageVariableFieldIds = null;
			pageVariableFieldIds = null;
			Exception ex = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
				// A fresh list is built on each call; the catch below resets it to null so that a
				// half-built list is never kept.
				this.m_pmVariableDataList = new List<List<List<int>>>();
				this.initEditInfoFileHandle();
				array = this.getEditInfoFileData(31020);
				int chapterCount = BitConverter.ToInt32(array, 0);
				for (int i = 0; i < chapterCount; i++)
				{
					array = this.getEditInfoFileData(31210);
					int pageCount = BitConverter.ToInt32(array, 0);
					list = new List<List<int>>();
					for (int j = 0; j < pageCount; j++)
					{
						this.getEditInfoFileData(31401);
						pageVariableFieldIds = new List<int>();
						// The same page scan as for annotations, but for record 31414; a page
						// without it gets an empty list rather than null, so every page index
						// within the chapter is valid.
						array = this.getEditInfoFileData(31414, 31415);
						if (array != null)
						{
							int attrCount = array.Length / 4;
							for (int k = 0; k < attrCount; k++)
							{
								int item = BitConverter.ToInt32(array, k * 4);
								pageVariableFieldIds.Add(item);
							}
						}
						list.Add(pageVariableFieldIds);
					}
					this.m_pmVariableDataList.Add(list);
				}
			}
			catch (Exception ex2)
			{
				ex = ex2;
				CDtDefines.LOGGER.LogErrorException(ex);
				this.m_pmVariableDataList = null;
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Dispose(true) also marks the object disposed, while the false path only releases the
			// toolkit.
			if (disposing)
			{
				this.disposeResources();
				return;
			}
			this.releaseUnmanagedResources();
		}

		#region EDocTK

		/// <summary>File name of the document PDF taken out of the EDoc.</summary>
		private const string DOCUMENT_FILE_NAME = "document.pdf";

		/// <summary>File name of the annotation index file taken out of the EDoc.</summary>
		private const string ANNOTATION_INDEX_FILE_NAME = "annotation.idx";

		/// <summary>File name of the annotation data file taken out of the EDoc.</summary>
		private const string ANNOTATION_DATA_FILE_NAME = "annotation.dat";

		/// <summary>Size of an edit information record header: a 4-byte id, a 1-byte data type and a 4-byte data size.</summary>
		private const int EDITINFO_RECORD_HEADER_SIZE = 9;

		/// <summary>First byte of an edit information file of the R2 format, the only one that holds records.</summary>
		private const byte EDITINFO_FORMAT_R2 = (byte)'!';

		/// <summary>
		/// Win32 CreateFileW arguments: open an existing file for reading only while letting others
		/// read it; FILE_BEGIN is the SetFilePointer origin used to rewind.
		/// </summary>
		private const uint GENERIC_READ = 0x80000000u;

		private const uint FILE_SHARE_READ = 0x00000001u;

		private const uint OPEN_EXISTING = 3u;

		private const uint FILE_ATTRIBUTE_NORMAL = 0x00000080u;

		private const uint FILE_BEGIN = 0u;

		/// <summary>
		/// The toolkit's names: the edit information file as it is taken out, the toolkit module and its two
		/// exports. They live for the whole process, like the native strings they stand for.
		/// </summary>
		static unsafe CDtEDocFile()
		{
			EDITINFOFILE_NAME = (char*)Marshal.StringToHGlobalUni("editinfo");
			EDOC_DLL_NAME = (char*)Marshal.StringToHGlobalUni(EDocModule.MODULE_NAME);
			EDOC_API_CREATE = (sbyte*)Marshal.StringToHGlobalAnsi("CreateEDocHandle");
			EDOC_API_DELETE = (sbyte*)Marshal.StringToHGlobalAnsi("DeleteEDocHandle");
		}

		[SecurityPermission(SecurityAction.LinkDemand, Unrestricted = true)]
		public unsafe void Open(string i_filePath, [MarshalAs(UnmanagedType.U1)] bool i_isConvertVariableData)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[]
				{
				i_filePath,
				i_isConvertVariableData
				});
				this.verifyAccessBeforeDispose();
				this.verifyAccessUnmanagedInstance();
				if (string.IsNullOrEmpty(i_filePath))
				{
					ArgumentNullException ex = new ArgumentNullException("i_filePath");
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[]
					{
					ex.Message,
					ex.InnerException
					});
					throw ex;
				}
				// An EDoc already open is closed first, with its taken-out files.
				this.closeEDoc();
				// Each open takes its files out into a folder of its own under the extract root, so two
				// instances never share them.
				this.createExtractRootFolder();
				// The folder name is random. m_extractedFilePath is emptied before the folder is
				// created, so if CreateDirectory throws, a later closeEDoc does not delete the
				// shared extract root.
				string extractedFolder = Path.Combine(this.m_extractedFilePath, Path.GetRandomFileName());
				this.m_extractedFilePath = string.Empty;
				Directory.CreateDirectory(extractedFolder);
				this.m_extractedFilePath = extractedFolder;
				int result;
				// The path is pinned for the duration of the native call.
				fixed (char* filePath = i_filePath)
				{
					result = eDocHandle.Open(this.m_eDocHandle, filePath);
				}
				if (result == eDocHandle.EDOC_SUCCESS)
				{
					// The edit information is read by every later call, so an EDoc without it cannot be
					// converted.
					result = this.extractPart(eDocHandle.EDOC_PART_EDIT_INFORMATION, this.getExtractedFilePath(new string(EDITINFOFILE_NAME)));
					// A missing edit information part is reported as UNSUPPORTED_EDIT rather than
					// as the toolkit's no-data code.
					if (result == eDocHandle.EDOC_NO_DATA)
					{
						result = (int)DtEDocErrorCode.UNSUPPORTED_EDIT;
					}
				}
				// On any failure, the half-opened EDoc and its folder are closed before the error
				// is thrown, so the object is left closed.
				if (result != eDocHandle.EDOC_SUCCESS)
				{
					this.closeEDoc();
					verifyToolKitResult(result);
				}
				// Set only on success; a failure throws above and leaves the value false, as
				// closeEDoc set it.
				this.m_isConvertVariableData = i_isConvertVariableData;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
			}
		}

		public void Close()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
				this.verifyAccessBeforeDispose();
				this.verifyAccessUnmanagedInstance();
				// closeEDoc logs its own failures instead of throwing, so Close reports only
				// disposed-object or missing-toolkit errors.
				this.closeEDoc();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
			}
		}

		public string GetEditInformationFilePath()
		{
			string filePath = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
				this.verifyAccessBeforeDispose();
				this.verifyAccessUnmanagedInstance();
				// Open has taken the edit information file out already.
				unsafe
				{
					filePath = this.getExtractedFilePath(new string(EDITINFOFILE_NAME));
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", new object[]
				{
				filePath
				});
			}
			return filePath;
		}

		public string GetAnnotationIndexFile()
		{
			string filePath = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
				this.verifyAccessBeforeDispose();
				this.verifyAccessUnmanagedInstance();
				// Taken out on the first call; the result is empty when the EDoc has no annotation
				// index part.
				filePath = this.getPartFilePath(eDocHandle.EDOC_PART_ANNOTATION_INDEX, ANNOTATION_INDEX_FILE_NAME);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", new object[]
				{
				filePath
				});
			}
			return filePath;
		}

		public string GetAnnotationDataFile()
		{
			string filePath = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
				this.verifyAccessBeforeDispose();
				this.verifyAccessUnmanagedInstance();
				filePath = this.getPartFilePath(eDocHandle.EDOC_PART_ANNOTATION_DATA, ANNOTATION_DATA_FILE_NAME);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", new object[]
				{
				filePath
				});
			}
			return filePath;
		}

		/// <summary>
		/// Writes the EDoc as a PDF: one page per logical page in edit order, each the PDF page its record names
		/// (zero-based, so the two halves of a divided page take the same PDF page), then the divided pages are cut
		/// and the annotations converted onto the pages.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Unrestricted = true)]
		public CDtIwdAnnotationConvertResult ExportDocument(string i_pdfFilePath, string i_authorName)
		{
			CDtIwdAnnotationConvertResult result = null;
			CIwDALVINIADocument sourceDocument = null;
			CIwDALVINIADocument targetDocument = null;
			bool isSourceOpened = false;
			bool isTargetOpened = false;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[]
				{
				i_pdfFilePath,
				i_authorName
				});
				this.verifyAccessBeforeDispose();
				this.verifyAccessUnmanagedInstance();
				if (string.IsNullOrEmpty(i_pdfFilePath))
				{
					ArgumentNullException ex = new ArgumentNullException("i_pdfFilePath");
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[]
					{
					ex.Message,
					ex.InnerException
					});
					throw ex;
				}
				// The document PDF part is required; if it is missing, CDtEDocToolKitException is
				// thrown with UNSUPPORTED_EDIT.
				string documentFilePath = this.getPartFilePath(eDocHandle.EDOC_PART_DOCUMENT, DOCUMENT_FILE_NAME);
				if (string.IsNullOrEmpty(documentFilePath))
				{
					verifyToolKitResult((int)DtEDocErrorCode.UNSUPPORTED_EDIT);
				}
				// Read before the PDFs are opened; null means a page record was missing, and the
				// whole PDF is then copied as it is.
				List<int> pageOrder = this.getPageOrder();
				sourceDocument = new CIwDALVINIADocument();
				sourceDocument.CreateDALVINIADocument();
				sourceDocument.Open(documentFilePath, IwPageAcquireMode.AcquireModePage);
				isSourceOpened = true;
				targetDocument = new CIwDALVINIADocument();
				targetDocument.CreateDALVINIADocument();
				targetDocument.Create(IwPageAcquireMode.AcquireModePage);
				isTargetOpened = true;
				if (pageOrder != null)
				{
					for (int i = 0; i < pageOrder.Count; i++)
					{
						// Each pageOrder value picks one source page, and the insertion position
						// is the target's last page index, which is -1 while the target is empty,
						// as in the branch below. For example, the order [0, 0, 1] makes a
						// three-page target from two source pages.
						targetDocument.InsertPages(targetDocument.GetNumPages() - 1, sourceDocument, pageOrder[i], 1, false, IwInsertPagesMode.InsertAsIs, null);
					}
				}
				else
				{
					// Without a page order the PDF is taken as it is.
					int numPages = sourceDocument.GetNumPages();
					if (numPages > 0)
					{
						targetDocument.InsertPages(-1, sourceDocument, 0, numPages, false, IwInsertPagesMode.InsertAsIs, null);
					}
				}
				// Division and annotation conversion work on the assembled target by flat page
				// index, so they must follow page insertion, and saving comes last.
				this.updateDividedPages(targetDocument);
				result = this.convertAnnotationData(targetDocument, i_authorName);
				targetDocument.Save(i_pdfFilePath, IwSaveFlags.SaveFull);
			}
			finally
			{
				// The flags record which documents were opened; every created document is deleted
				// and disposed either way.
				if (targetDocument != null)
				{
					if (isTargetOpened)
					{
						targetDocument.Close();
					}
					targetDocument.DeleteDALVINIADocument();
					targetDocument.Dispose();
				}
				if (sourceDocument != null)
				{
					if (isSourceOpened)
					{
						sourceDocument.Close();
					}
					sourceDocument.DeleteDALVINIADocument();
					sourceDocument.Dispose();
				}
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", new object[]
				{
				result
				});
			}
			return result;
		}

		/// <summary>
		/// Takes the variable data files (control, database and image files) out into a folder, all side by side,
		/// and lists their file names.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Unrestricted = true)]
		public unsafe CDtVariableDataFile ExtractVariableDataFile(string i_outputFolder)
		{
			// Returned only when all three kinds were taken out; a throw leaves the caller with no
			// result.
			CDtVariableDataFile variableDataFile = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", new object[]
				{
				i_outputFolder
				});
				this.verifyAccessBeforeDispose();
				this.verifyAccessUnmanagedInstance();
				if (!this.m_isConvertVariableData)
				{
					InvalidOperationException ex = new InvalidOperationException("バリアブルのコンバートが無効です");
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[]
					{
					ex.Message,
					ex.InnerException
					});
					throw ex;
				}
				if (string.IsNullOrEmpty(i_outputFolder))
				{
					ArgumentNullException ex2 = new ArgumentNullException("i_outputFolder");
					CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[]
					{
					ex2.Message,
					ex2.InnerException
					});
					throw ex2;
				}
				variableDataFile = new CDtVariableDataFile();
				string[] fileNames;
				fixed (char* outputFolder = i_outputFolder)
				{
					// The three kinds are taken out in turn: control, database, then image. A
					// failure throws at once and leaves any files already written in the folder.
					verifyToolKitResult(eDocHandle.ExtractVariableFiles(this.m_eDocHandle, eDocHandle.EDOC_VARIABLE_CONTROL, outputFolder, out fileNames));
					foreach (string fileName in fileNames)
					{
						variableDataFile.AddControlFile(fileName);
					}
					verifyToolKitResult(eDocHandle.ExtractVariableFiles(this.m_eDocHandle, eDocHandle.EDOC_VARIABLE_DATABASE, outputFolder, out fileNames));
					foreach (string fileName in fileNames)
					{
						variableDataFile.AddDataBaseFile(fileName);
					}
					verifyToolKitResult(eDocHandle.ExtractVariableFiles(this.m_eDocHandle, eDocHandle.EDOC_VARIABLE_IMAGE, outputFolder, out fileNames));
					foreach (string fileName in fileNames)
					{
						variableDataFile.AddImageFile(fileName);
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", new object[]
				{
				variableDataFile
				});
			}
			return variableDataFile;
		}

		private unsafe void loadEDocTK()
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
				// A null module means LoadLibraryW could not load the toolkit; its error code is
				// logged.
				this.m_eDocModule = EDocModule.LoadLibraryW(EDOC_DLL_NAME);
				if (this.m_eDocModule == null)
				{
					CDtDefines.LOGGER.LogError("failed to load the EDocTK. ErrorCode = {0}", new object[]
					{
					EDocModule.GetLastError()
					});
					throw new CDtInitializationException();
				}
				IntPtr createApi = EDocModule.GetProcAddress(this.m_eDocModule, EDOC_API_CREATE);
				// A missing create export leaves the handle null, which leads into the failure
				// branch below.
				if (createApi != IntPtr.Zero)
				{
					PFN_EDOC_CREATE create = (PFN_EDOC_CREATE)Marshal.GetDelegateForFunctionPointer(createApi, typeof(PFN_EDOC_CREATE));
					// The create export returns the handle as an IntPtr.
					this.m_eDocHandle = (eDocHandle*)create().ToPointer();
				}
				if (this.m_eDocHandle == null)
				{
					CDtDefines.LOGGER.LogError("failed to create the EDocTK handle. ErrorCode = {0}", new object[]
					{
					EDocModule.GetLastError()
					});
					// The module is let go here, since the constructor that called this does not finish.
					EDocModule.FreeLibrary(this.m_eDocModule);
					this.m_eDocModule = null;
					throw new CDtInitializationException();
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
			}
		}

		private unsafe void unloadEDocTK()
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
				if (this.m_eDocHandle != null)
				{
					// The EDoc and its files are closed before the handle is deleted.
					this.closeEDoc();
					IntPtr deleteApi = EDocModule.GetProcAddress(this.m_eDocModule, EDOC_API_DELETE);
					if (deleteApi == IntPtr.Zero)
					{
						CDtDefines.LOGGER.LogError("failed to get the EDocTK API. ErrorCode = {0}", new object[]
						{
						EDocModule.GetLastError()
						});
						throw new CDtTerminationException();
					}
					PFN_EDOC_DELETE delete = (PFN_EDOC_DELETE)Marshal.GetDelegateForFunctionPointer(deleteApi, typeof(PFN_EDOC_DELETE));
					int result = delete((IntPtr)this.m_eDocHandle);
					// Cleared before the result check, so a failed delete is never retried on the
					// same handle.
					this.m_eDocHandle = null;
					if (result != eDocHandle.EDOC_SUCCESS)
					{
						CDtDefines.LOGGER.LogError("failed to delete the EDocTK handle. Result = {0}", new object[]
						{
						result
						});
						throw new CDtTerminationException();
					}
				}
				if (this.m_eDocModule != null)
				{
					HINSTANCE__* module = this.m_eDocModule;
					// Cleared before FreeLibrary so that a second unload does not free the module
					// again; FreeLibrary returns 0 on failure.
					this.m_eDocModule = null;
					if (EDocModule.FreeLibrary(module) == 0)
					{
						CDtDefines.LOGGER.LogError("failed to free the EDocTK. ErrorCode = {0}", new object[]
						{
						EDocModule.GetLastError()
						});
						throw new CDtTerminationException();
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
			}
		}

		/// <summary>
		/// Closes the open EDoc, if any: the edit information file, the toolkit's EDoc and the files taken out.
		/// </summary>
		private unsafe void closeEDoc()
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
				if (this.m_hEditInfoFile != null)
				{
					// Failures while closing are only logged, so closeEDoc can run from Open,
					// Close and unload without throwing during cleanup.
					if (!CloseHandle(this.m_hEditInfoFile))
					{
						CDtDefines.LOGGER.LogError("failed to close the EDITINFOFILE. ErrorCode = {0}", new object[]
						{
						Marshal.GetLastWin32Error()
						});
					}
					this.m_hEditInfoFile = null;
				}
				// Called even when nothing is open, as Open does before each open; a result other
				// than success is only logged.
				int result = eDocHandle.Close(this.m_eDocHandle);
				if (result != eDocHandle.EDOC_SUCCESS)
				{
					CDtDefines.LOGGER.LogError("failed to close the EDoc. Result = {0}", new object[]
					{
					result
					});
				}
				if (!string.IsNullOrEmpty(this.m_extractedFilePath))
				{
					string extractedFolder = this.m_extractedFilePath;
					// Emptied before the delete, so a failed delete does not leave the object
					// looking open.
					this.m_extractedFilePath = string.Empty;
					try
					{
						Directory.Delete(extractedFolder, true);
					}
					catch (IOException ex)
					{
						CDtDefines.LOGGER.LogErrorException(ex);
					}
					catch (UnauthorizedAccessException ex2)
					{
						CDtDefines.LOGGER.LogErrorException(ex2);
					}
				}
				// The variable data state and the caches belong to the closed EDoc and are reset
				// for the next one.
				this.m_isConvertVariableData = false;
				this.m_pmVariableDataList = null;
				this.clearCachedData();
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
			}
		}

		/// <summary>
		/// Path of a file in the open EDoc's folder of taken-out files.
		/// </summary>
		private string getExtractedFilePath(string i_fileName)
		{
			if (string.IsNullOrEmpty(this.m_extractedFilePath))
			{
				InvalidOperationException ex = new InvalidOperationException("EDoc is not open.");
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[]
				{
				ex.Message,
				ex.InnerException
				});
				throw ex;
			}
			return Path.Combine(this.m_extractedFilePath, i_fileName);
		}

		/// <summary>
		/// Path of a part of the open EDoc, taken out on first use; empty when the EDoc has no such part.
		/// </summary>
		private string getPartFilePath(int i_part, string i_fileName)
		{
			string filePath = this.getExtractedFilePath(i_fileName);
			// The file's presence marks a part already taken out during this open; closeEDoc
			// deletes the folder, so each new open takes the part out again.
			if (!File.Exists(filePath))
			{
				int result = this.extractPart(i_part, filePath);
				// No data becomes an empty path, and any other failure throws.
				if (result == eDocHandle.EDOC_NO_DATA)
				{
					filePath = string.Empty;
				}
				else
				{
					verifyToolKitResult(result);
				}
			}
			return filePath;
		}

		private unsafe int extractPart(int i_part, string i_filePath)
		{
			int result;
			fixed (char* filePath = i_filePath)
			{
				// Returns the toolkit code unchanged, and each caller decides whether no data
				// counts as an error.
				result = eDocHandle.ExtractPart(this.m_eDocHandle, i_part, filePath);
			}
			return result;
		}

		/// <summary>
		/// Throws the toolkit's error as <see cref="CDtEDocToolKitException"/>; success does nothing.
		/// </summary>
		private static void verifyToolKitResult(int i_result)
		{
			if (i_result != eDocHandle.EDOC_SUCCESS)
			{
				CDtEDocToolKitException ex = new CDtEDocToolKitException((DtEDocErrorCode)i_result);
				CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[]
				{
				ex.Message,
				ex.InnerException
				});
				throw ex;
			}
		}

		/// <summary>
		/// Opens the edit information file, or goes back to its start, and reads its format byte. Records follow
		/// only in the R2 format ("!"), for which true is returned.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		private unsafe bool initEditInfoFileHandle()
		{
			bool isFormatR2 = false;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
				if (this.m_hEditInfoFile == null)
				{
					// The first call opens the file for shared reading; later calls rewind the
					// same handle to offset 0.
					void* handle = CreateFileW(this.getExtractedFilePath(new string(EDITINFOFILE_NAME)), GENERIC_READ, FILE_SHARE_READ, IntPtr.Zero, OPEN_EXISTING, FILE_ATTRIBUTE_NORMAL, IntPtr.Zero);
					// CreateFileW returns INVALID_HANDLE_VALUE, -1, on failure.
					if (handle == (void*)-1)
					{
						throwEditInfoFileError("failed to open the EDITINFOFILE. ErrorCode = {0}");
					}
					this.m_hEditInfoFile = handle;
				}
				else if (SetFilePointer(this.m_hEditInfoFile, 0, IntPtr.Zero, FILE_BEGIN) == 4294967295u)
				{
					throwEditInfoFileError("failed to move the file pointer of the EDITINFOFILE. ErrorCode = {0}");
				}
				// The format byte is read on every call, so the file pointer ends just past it,
				// where the first record header starts.
				byte[] format = this.readEditInfoFile(1);
				// An empty file gives null here, and so the result is false.
				isFormatR2 = (format != null && format[0] == EDITINFO_FORMAT_R2);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", new object[]
				{
				isFormatR2
				});
			}
			return isFormatR2;
		}

		/// <summary>
		/// Reads on from the current record to the first record of i_attrID and returns its data. Null when the
		/// file ends first, or when a record of i_endAttrID (-1: none) is passed first.
		/// </summary>
		private byte[] getEditInfoFileData(int i_attrID, int i_endAttrID)
		{
			byte[] data = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[]
				{
				i_attrID,
				i_endAttrID
				});
				bool isFinish = false;
				while (!isFinish)
				{
					// Each record is a 9-byte header followed by dataSize bytes of data.
					byte[] header = this.readEditInfoFile(EDITINFO_RECORD_HEADER_SIZE);
					if (header == null)
					{
						isFinish = true;
					}
					else
					{
						int id = BitConverter.ToInt32(header, 0);
						// Offset 5 skips the 4-byte id and the 1-byte data type, which is not
						// used. For example, when a header holds id 31210 with size 4 and 31210 is
						// wanted, its 4 data bytes are read and returned.
						int dataSize = BitConverter.ToInt32(header, 5);
						if (id == i_attrID)
						{
							data = this.readEditInfoFile(dataSize);
							isFinish = true;
						}
						else
						{
							this.moveEditInfoFilePointer((uint)dataSize);
							// A skipped record with the end id stops the search with null and
							// leaves the pointer after that record.
							isFinish = (id == i_endAttrID);
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", new object[]
				{
				data
				});
			}
			return data;
		}

		/// <summary>
		/// Reads i_size bytes of the edit information file; null when the file ends first.
		/// </summary>
		private unsafe byte[] readEditInfoFile(int i_size)
		{
			// A missing handle means initEditInfoFileHandle has not run; a negative size, such as
			// a negative dataSize read from a header, is refused the same way.
			if (this.m_hEditInfoFile == null || i_size < 0)
			{
				CDtDefines.LOGGER.LogError("EDITINFOFILE read error. Size = {0}", new object[]
				{
				i_size
				});
				throw new CDtInternalException();
			}
			// A size of zero returns an empty array without calling ReadFile.
			byte[] data = new byte[i_size];
			uint readSize = 0u;
			if (i_size > 0)
			{
				fixed (byte* buffer = data)
				{
					if (!ReadFile(this.m_hEditInfoFile, buffer, (uint)i_size, out readSize, IntPtr.Zero))
					{
						throwEditInfoFileError("failed to read the EDITINFOFILE. ErrorCode = {0}");
					}
				}
			}
			// ReadFile succeeds with fewer bytes at the file's end, and that short read returns
			// null. For example, asking for 9 bytes with 4 left gives null.
			return (readSize == (uint)i_size) ? data : null;
		}

		/// <summary>
		/// Throws for a failed Win32 call on the edit information file: OutOfMemoryException for a memory error,
		/// CDtEDocException otherwise.
		/// </summary>
		private static void throwEditInfoFileError(string i_logFormat)
		{
			// Read first, before logging can change the last error; SetLastError on the imports
			// makes it hold the failing call's code.
			int lastError = Marshal.GetLastWin32Error();
			if (CDtWin32ApiUtility.IsOutOfMemoryError((uint)lastError))
			{
				CDtDefines.LOGGER.LogError("memory allocate error.", new object[0]);
				throw new OutOfMemoryException();
			}
			CDtDefines.LOGGER.LogError(i_logFormat, new object[]
			{
			lastError
			});
			throw new CDtEDocException();
		}

		/// <summary>
		/// A Unicode import, so the path reaches CreateFileW as a wide string.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern unsafe void* CreateFileW(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern unsafe bool ReadFile(void* hFile, byte* lpBuffer, uint nNumberOfBytesToRead, out uint lpNumberOfBytesRead, IntPtr lpOverlapped);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern unsafe bool CloseHandle(void* hObject);

		#endregion
	}
}
