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
		private static unsafe char* EDITINFOFILE_NAME;

		private static unsafe char* EDOC_DLL_NAME;

		private static unsafe sbyte* EDOC_API_CREATE;

		private static unsafe sbyte* EDOC_API_DELETE;

		private unsafe eDocHandle* m_eDocHandle;

		private unsafe HINSTANCE__* m_eDocModule;

		private string m_extractedFilePath;

		private bool m_isDisposed;

		private unsafe void* m_hEditInfoFile;

		private bool m_isConvertVariableData;

		private bool m_variableDataFileExtracted;

		/// <summary>
		/// Indexed by chapter, then page, then field IDs. Null means not loaded.
		/// </summary>
		private List<List<List<int>>> m_pmVariableDataList;

		/// <summary>
		/// -1 until the first chapter walk.
		/// </summary>
		private int m_cachedChapterCount;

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
				this.m_cachedPageCountList = new Dictionary<int, int>();
				this.m_isConvertVariableData = false;
				this.m_variableDataFileExtracted = false;
				this.m_pmVariableDataList = null;
				// Must come after the dictionary is created, because it calls Clear on it.
				this.clearCachedData();
				// The toolkit is loaded last, once every field has its initial value.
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
				// Marked disposed before release, so a failed release still leaves the instance
				// unusable.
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
				// Supported only when the top byte is zero and the low 24 bits are at least
				// 0x00020700. For example, 0x00020700 and 0x00030000 pass, while 0x000206FF and
				// 0x01020700 fail.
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
				// Returns false without reading the version when the edit-information handle
				// cannot be initialised.
				if (this.initEditInfoFileHandle() == expected)
				{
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
				// Throws unless variable conversion was enabled on this instance.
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
				// The data is loaded once and then served from the cache until a load fails.
				if (this.m_pmVariableDataList == null)
				{
					this.getVariableFieldIDList();
				}
				// Chapter and page indexes are zero-based and checked against the loaded data, not
				// against the page count cache.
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
				// The read-only wrapper shares the cached list, so callers cannot change it.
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
				this.m_extractedFilePath = CIwAppEnvironment.GetLocalTempPath(CDtDefines.COMPONENT_ID) + "\\" + CDtDefines.MODULE_ID;
				// CreateDirectory does nothing when the folder already exists, so repeated calls
				// are harmless.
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
			List<int> result2;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
				result = this.getPageDataList(31407);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
			}
			result2 = result;
			return result2;
		}

		private List<int> getPageDataList(int i_pageAttributeId)
		{
			byte[] array = null;
			List<int> list = null;
			List<int> result = null;
			list = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", new object[]
				{
				i_pageAttributeId
				});
				// No page index is passed to the reads below. Each result matches its chapter or
				// page only through call order: chapter count, then for each chapter its page
				// count, then one value per page.
				this.initEditInfoFileHandle();
				array = this.getEditInfoFileData(31020);
				if (array != null)
				{
					list = new List<int>();
					// Each attribute record must hold at least four bytes. BitConverter reads them
					// in machine byte order.
					int chapterCount = BitConverter.ToInt32(array, 0);
					// -1 marks "not read yet", so only the first walk sets the cached chapter
					// count.
					if (this.m_cachedChapterCount < 0)
					{
						this.m_cachedChapterCount = chapterCount;
					}
					for (int i = 0; i < chapterCount; i++)
					{
						array = this.getEditInfoFileData(31210);
						if (array != null)
						{
							int pageCount = BitConverter.ToInt32(array, 0);
							// Only the first page count seen for a chapter is kept. Later walks
							// never overwrite it.
							if (!this.m_cachedPageCountList.ContainsKey(i))
							{
								this.m_cachedPageCountList.Add(i, pageCount);
							}
							for (int j = 0; j < pageCount; j++)
							{
								array = this.getEditInfoFileData(i_pageAttributeId);
								if (array != null)
								{
									int value = BitConverter.ToInt32(array, 0);
									// The list is flat across chapters. With chapters of 3 and 2
									// pages it has 5 entries, and entry 3 is the first page of the
									// second chapter.
									list.Add(value);
								}
								else
								{
									// One missing page value drops the whole result. Callers get
									// null, never a partial list.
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
			result = list;
			return result;
		}

		private byte[] getEditInfoFileData(int i_attrID)
		{
			byte[] result = null;
			result = null;
			byte[] result2;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", new object[]
				{
				i_attrID
				});
				result = this.getEditInfoFileData(i_attrID, -1);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", new object[]
				{
				result
				});
			}
			result2 = result;
			return result2;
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
				// -1 means the chapter count has not been read yet.
				this.m_cachedChapterCount = -1;
				this.m_cachedPageCountList.Clear();
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtEDocFile." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
			}
		}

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
				// Move method 1 moves relative to the current position. The uint is cast to int,
				// so sizes above 2147483647 become negative and move backward. With no high part,
				// moves are limited to 32 bits.
				uint newPosition = SetFilePointer(this.m_hEditInfoFile, (int)i_sizeToMove, IntPtr.Zero, 1u);
				// 0xFFFFFFFF signals failure when no high part is passed. The last error decides
				// between OutOfMemoryException and CDtEDocException.
				if (newPosition == 4294967295u)
				{
					lastError = Marshal.GetLastWin32Error();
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
			List<int> result2;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
				result = this.getPageDataList(31410);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
			}
			result2 = result;
			return result2;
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
					// The index is the flat page index from getPageDataList and is passed to
					// AcquirePage as the page number.
					for (int i = 0; i < list.Count; i++)
					{
						int divisionInfo = list[i];
						// Only 1 and 2 change a page; any other value leaves it untouched.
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
				if (i_divisionInfo == 1 || i_divisionInfo == 2)
				{
					page = i_targetDocument.AcquirePage(i_pageNo);
					cropBox = this.getPageBoudaryBox(page, IwPdfBoxType.CropBox);
					trimBox = this.getPageBoudaryBox(page, IwPdfBoxType.TrimBox);
					artBox = this.getPageBoudaryBox(page, IwPdfBoxType.ArtBox);
					dividedBox = new CDtPdfBoundaryBox(cropBox);
					if (i_divisionInfo == 1)
					{
						// Value 1 sets the lower edge to half the top coordinate, or the right
						// edge to half the right coordinate when the page is wider than tall.
						// Halving uses the coordinate, not the extent, so the cut is centred only
						// when the crop box starts at 0.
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
						// Value 2 splits the other way. Top 842 gives a top edge of 420 and right
						// 1190 gives a left edge of 596. Together with value 1 (bottom 421, right
						// 595), the two halves never share the middle coordinate. Integer division
						// truncates odd values.
						dividedBox.Top = dividedBox.Top / 2 - 1;
					}
					else
					{
						dividedBox.Left = dividedBox.Right / 2 + 1;
					}
					newTrimBox = new CDtPdfBoundaryBox(trimBox);
					// Intersect is relied on to clip newTrimBox to the divided area. The trim box
					// is written only when the two overlap; otherwise it stays as it was.
					if (newTrimBox.Intersect(dividedBox) == intersected)
					{
						setPageBoundaryBox(page, IwPdfBoxType.TrimBox, newTrimBox);
					}
					newArtBox = new CDtPdfBoundaryBox(artBox);
					if (newArtBox.Intersect(dividedBox) == intersected)
					{
						setPageBoundaryBox(page, IwPdfBoxType.ArtBox, newArtBox);
					}
					// The crop box always takes the divided area, even when neither the trim box
					// nor the art box overlapped it.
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
			CDtPdfBoundaryBox result;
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
				i_targetPage.GetBoundaryBox(i_pdfBoxType, IwCoordinateType.Point, ref left, ref top, ref right, ref bottom);
				boundaryBox = new CDtPdfBoundaryBox((int)left, (int)top, (int)right, (int)bottom);
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", new object[]
				{
				boundaryBox
				});
			}
			result = boundaryBox;
			return result;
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
				i_targetPage.SetBoundaryBox(i_pdfBoxType, IwCoordinateType.Point, left, top, right, bottom);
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
			int[] array2 = null;
			result = null;
			cDtIwdPageObjectManager = null;
			CDtIwdAnnotationConvertResult result2;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[]
				{
				i_targetDocument,
				i_authorName
				});
				string annotationIndexFile = this.GetAnnotationIndexFile();
				string annotationDataFile = this.GetAnnotationDataFile();
				if (!string.IsNullOrEmpty(annotationIndexFile) && !string.IsNullOrEmpty(annotationDataFile))
				{
					bool hasAnnotation = false;
					IList<int[]> list2 = new List<int[]>();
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
							// The result is discarded, but the call stays in the per-page read
							// sequence. Removing it would shift every later read.
							this.getEditInfoFileData(31401);
							list = null;
							array = this.getEditInfoFileData(31413, 31415);
							if (array != null)
							{
								list = new List<int>();
								// Values are 4-byte integers and trailing bytes are ignored. For
								// example, 10 bytes yield 2 values.
								int attrCount = array.Length / 4;
								for (int k = 0; k < attrCount; k++)
								{
									int item = BitConverter.ToInt32(array, k * 4);
									list.Add(item);
								}
							}
							array2 = null;
							if (list != null)
							{
								hasAnnotation = true;
								array2 = new int[list.Count];
								for (int l = 0; l < list.Count; l++)
								{
									array2[l] = list[l];
								}
							}
							// Pages without data get a null entry, so list2 stays aligned with the
							// flat page index.
							list2.Add(array2);
						}
					}
					// The converter is created only when at least one page has data. Otherwise the
					// method returns null.
					if (hasAnnotation == expected)
					{
						cDtIwdPageObjectManager = new CDtIwdPageObjectManager();
						result = cDtIwdPageObjectManager.ConvertIwdAnnotation(i_targetDocument, annotationIndexFile, annotationDataFile, list2, i_authorName);
					}
				}
				else
				{
					CDtDefines.LOGGER.LogWarning("Annotation data file does not exist.", new object[0]);
				}
			}
			finally
			{
				// The converter is disposed even when conversion throws.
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
			result2 = result;
			return result2;
		}

		private void getVariableFieldIDList()
		{
			byte[] array = null;
			List<List<int>> list = null;
			List<int> list2 = null;
			list2 = null;
			Exception ex = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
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
						// The result is discarded, but the call is part of the fixed per-page read
						// order.
						this.getEditInfoFileData(31401);
						list2 = new List<int>();
						array = this.getEditInfoFileData(31414, 31415);
						if (array != null)
						{
							int attrCount = array.Length / 4;
							for (int k = 0; k < attrCount; k++)
							{
								int item = BitConverter.ToInt32(array, k * 4);
								list2.Add(item);
							}
						}
						// Pages without data get an empty list rather than null, so
						// GetVariableFieldIDList never returns null for a valid index.
						list.Add(list2);
					}
					this.m_pmVariableDataList.Add(list);
				}
			}
			catch (Exception ex2)
			{
				ex = ex2;
				CDtDefines.LOGGER.LogErrorException(ex);
				// Resetting to null on failure makes the next GetVariableFieldIDList call reload
				// instead of reading a half-filled list.
				this.m_pmVariableDataList = null;
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, new object[0]);
			}
		}

		/// <summary>
		/// The attribute lets the catch blocks in the release path observe corrupted-state
		/// exceptions raised by native code.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.disposeResources();
				return;
			}
			// The finalizer path releases the toolkit without marking the instance disposed or
			// touching managed objects.
			this.releaseUnmanagedResources();
		}
	}
}
