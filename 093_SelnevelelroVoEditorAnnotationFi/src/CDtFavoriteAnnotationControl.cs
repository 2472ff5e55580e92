/*
 * Keeps a per-user XML file of favourite annotations in step with an in-memory list of its
 * entries, and reads, registers, removes, reorders and renames those entries. The file has an
 * index section and a data section. The index holds the button size plus an ID and optional name
 * per favourite. The data section holds the ID, caret mode, free-insert flag and serialized child
 * annotations, matched to the index by ordinal ID string. Each public method that touches the file
 * first takes a named system mutex and releases it in finally. Most also validate the file against
 * a schema inferred from a freshly built skeleton. Initialize fills the cached list that the ID
 * lookups search, so it should run before them.
 */
using System;
using System.Xml;
using System.IO;
using System.Globalization;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Reflection;
using System.Windows.Media;
using System.Threading;
using System.Text;
using System.Collections.Generic;
using System.Windows;
using System.Xml.XPath;
using System.Linq;
using System.Windows.Controls;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Annotation.FileControl.Common;
using Selnevel.elroVo.Editor.Annotation.FileControl.Favorite;

namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
	/// <summary>
	/// お気に入りアノテーション情報を管理するクラス
	/// </summary>
	public class CDtFavoriteAnnotationControl : IDtFavoriteAnnotationControl
	{
		/// <summary>
		/// お気に入りアノテーション情報のファイル名を定義しています。
		/// </summary>
		private const string					FAVORITEANNOTATION_DATAFILE_NAME = "FavoriteAnnotation.xml";

		/// <summary>
		/// ボタン用画像のファイル名を定義しています。
		/// </summary>
		private const string					FAVORITE_BUTTON_IMAGE_FILE_NAME = "ButtonImage.png";

		/// <summary>
		/// お気に入りアノテーションXMLの名前空間を定義しています。
		/// </summary>
		private const string					XAML_XML_NAMESPACE = "http://schemas.microsoft.com/winfx/2006/xaml";

		/// <summary>
		/// お気に入りアノテーション情報のファイルのMutex名を定義しています。
		/// </summary>
		private string							m_favoriteAnnotationMutexName;

		/// <summary>
		/// Mutex管理用ディクショナリーを定義しています。
		/// </summary>
		private IDictionary<string, Mutex>		m_favoriteAnnotationMutexDictionary;

		/// <summary>
		/// アノテーション情報ファイルのパスを定義しています。
		/// </summary>
		private string							m_favoriteAnnotationDataFilePath;

		/// <summary>
		/// アノテーション情報リストを定義しています。
		/// </summary>
		private IList<CDtFavoriteAnnotationData>			m_favoriteAnnotationDataList;

		/// <summary>
		/// お気に入りアノテーションインデックスのXML情報を取得済みかを示すフラグを定義しています。
		/// </summary>
		private bool							m_isReadFavoriteXMLIndexData;

		/// <summary>
		/// Initializes a new instance of the <see cref="CDtFavoriteAnnotationControl"/> class.
		/// </summary>
		public CDtFavoriteAnnotationControl()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
				// The data file sits directly in the neutral local application data folder. Button
				// images and image sources live per favourite under its Favorite subfolder, as
				// ReadFavoriteAnnotationIndex and makeImageSettingsData build their paths. So only
				// that subfolder is created here; the XML file itself is created later by
				// Initialize when missing.
				var localApplicationDataNeutral = CDtFolderControl.GetFolderPath(FolderControls.LocalApplicationDataNeutral);
				var favoriteAnnotationDataFolder = Path.Combine(localApplicationDataNeutral, "Favorite");
				m_favoriteAnnotationDataFilePath = Path.Combine(localApplicationDataNeutral, FAVORITEANNOTATION_DATAFILE_NAME);
				// The mutex name is just the file name, so every instance using this class, in
				// this or another process, contends on the same named mutex for the same file.
				m_favoriteAnnotationMutexName = FAVORITEANNOTATION_DATAFILE_NAME;

				// Directory.CreateDirectory does nothing when the folder already exists, so the
				// Exists check only saves that call; the folder is never removed by this class.
				if (!Directory.Exists(favoriteAnnotationDataFolder)){
					Directory.CreateDirectory(favoriteAnnotationDataFolder);
				}

				// Starts empty. Initialize fills it only while it is still empty, and
				// HasFavoriteAnnotationIndex, extractFavoriteAnnotationIndexData and
				// GetFavoriteAnnotationIndex all search this list rather than the file.
				m_favoriteAnnotationDataList = new List<CDtFavoriteAnnotationData>();
				// Holds the mutexes this instance currently owns, keyed by name, between
				// getFileExclusiveAccessRights and releaseFileExclusiveAccessRights.
				m_favoriteAnnotationMutexDictionary = new Dictionary<string, Mutex>();
                // Version and button size stay null and Size.Empty until
                // ReadFavoriteAnnotationBaseData reads them from the file.
                FavoriteFileVersion = null;
                FavoriteButtonSize = System.Windows.Size.Empty;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "m_favoriteAnnotationDataFilePath:{0}", m_favoriteAnnotationDataFilePath);
			}
		}

		/// <summary>
		/// 文字列変換
		/// </summary>
		/// <returns>String</returns>
        public override string ToString()
        {
            // The labels are concatenated without separators. The list is formatted through its
            // own ToString, which for a plain List<T> shows the type name rather than the entries.
            return string.Format(CultureInfo.CurrentCulture, "m_favoriteAnnotationDataFilePath:{0}" +
                "m_favoriteAnnotationDataList:{1}" +
                "FavoriteFileVersion:{2}" +
                "FavoriteButtonSize:{3}",
                m_favoriteAnnotationDataFilePath,
                m_favoriteAnnotationDataList,
                FavoriteFileVersion,
                FavoriteButtonSize);
        }

		/// <summary>
		/// Gets お気に入りアノテーションXMLのファイルバージョンを取得する
		/// </summary>
		public string FavoriteFileVersion
		{
			// Assigned only by ReadFavoriteAnnotationBaseData, from the first Version element of
			// the file; null before that call.
			get;
			private set;
		}

		/// <summary>
		/// Gets お気に入りアノテーションのボタンサイズを取得する
		/// </summary>
		public System.Windows.Size FavoriteButtonSize
		{
			// Assigned only by ReadFavoriteAnnotationBaseData, from the ButtonSize element; a
			// freshly built file stores 50.00 for width and height.
			get;
			private set;
		}

		/// <summary>
		/// 表気に入りボタン用画像ファイル名を取得する
		/// </summary>
		/// <returns>お気に入りボタン用画像ファイル名</returns>
		public string GetFavoriteAnnotationButtonImageFileName()
		{
			string favoriteAnnotationButtonImageFileName = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);

				// Returns the fixed file name only. The full image path of a favourite is built in
				// ReadFavoriteAnnotationIndex by combining the neutral local application data
				// folder, Favorite, the favourite ID and this name.
				favoriteAnnotationButtonImageFileName = FAVORITE_BUTTON_IMAGE_FILE_NAME;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "favoriteAnnotationButtonImageFileName:{0}", favoriteAnnotationButtonImageFileName);
			}

			return favoriteAnnotationButtonImageFileName;
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		public void Initialize()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);

				// The mutex is held across creation, validation and the index read, so no other
				// holder can change the file between these steps. The inner finally releases it
				// even when validation throws.
				getFileExclusiveAccessRights(m_favoriteAnnotationMutexName);
				try
				{
					// A missing file is replaced by the skeleton from
					// makeFavoriteAnnotationBaseData. That skeleton has an empty IndexList, an
					// empty FavoriteAnnotationData section and a 50 by 50 button size.
					if (!isFavoriteAnnotationFileExists(m_favoriteAnnotationDataFilePath))
					{
						MakeFavoriteAnnotationDataFile(m_favoriteAnnotationDataFilePath);
					}

					// Throws InvalidDataException from xmlFileValidationEventHandler when the file
					// does not fit the inferred schema. The outer catch logs and rethrows, and the
					// cache stays as it was.
					validateFavoriteAnnotationDataFile(m_favoriteAnnotationDataFilePath);

					// The file is read only while the cache is empty. A list handed in through
					// SetFavoriteAnnotationData, or filled by an earlier call, is kept. A file
					// with no entries leaves the cache empty, so the next call reads the file
					// again.
					if (0 == m_favoriteAnnotationDataList.Count)
					{
						// An empty ID list selects every IndexData element in the file, in file
						// order.
						m_favoriteAnnotationDataList = ReadFavoriteAnnotationIndex(new List<string>(), m_favoriteAnnotationDataFilePath);
						// Marks that the cache came from the file. IsFavoriteIndexDataAvailable
						// relies on this to skip its per-entry re-read of the index.
						m_isReadFavoriteXMLIndexData = true;
						// Tooltip sizes and free-insert flags are written into the cached objects
						// in place after the index read, because ReadFavoriteAnnotationIndex sets
						// neither of them. The return value of readIsFavoriteInsertStyle is not
						// needed for this.
						setFavoriteTooltipSize(m_favoriteAnnotationDataList);
                        readIsFavoriteInsertStyle(m_favoriteAnnotationDataList, m_favoriteAnnotationDataFilePath);
					}
				}
				finally
				{
					releaseFileExclusiveAccessRights(m_favoriteAnnotationMutexName);
				}
			}
			catch (Exception ex)
			{
				CDtDefines.LOGGER.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "m_favoriteAnnotationDataList:{0}", m_favoriteAnnotationDataList);
			}
		}

		/// <summary>
		/// 破損ファイルの修正
		/// </summary>
		public void CheckDamagedFile()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

				// Held so the file cannot be rewritten or deleted by another holder while it is
				// being checked.
				getFileExclusiveAccessRights(m_favoriteAnnotationMutexName);
				try
				{
					var xmlDocument = new XmlDocument();

					try
					{
						// Only an XmlException from the load leads to deletion. A missing file or
						// an access error propagates to the caller unchanged. The loaded document
						// is not used further; the load is only a parse test.
						CIwFile.Load(ref xmlDocument, m_favoriteAnnotationDataFilePath);
					}
					catch (XmlException exception)
					{
						CDtDefines.LOGGER.LogErrorException(exception);

						// XMLファイルのデータが不正の場合は、XMLファイルを削除して
						// 初期化の際にXMLファイルを再作成する。
						deleteFavoriteAnnotationDataFile(m_favoriteAnnotationDataFilePath);
					}
					
					xmlDocument = null;
				}
				finally
				{
					releaseFileExclusiveAccessRights(m_favoriteAnnotationMutexName);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// お気に入りアノテーションの基本情報を読む
		/// </summary>
		public void ReadFavoriteAnnotationBaseData()
		{
			try
			{
				// Reads only the header values, version and button size; the index and data
				// sections are not touched here.
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);

				getFileExclusiveAccessRights(m_favoriteAnnotationMutexName);
				try
				{
					// Validation runs first, so a file that does not match the schema throws
					// before any value is read, and both properties stay unchanged.
					validateFavoriteAnnotationDataFile(m_favoriteAnnotationDataFilePath);

					string favoriteFileVersion = null;
					System.Windows.Size favoriteButtonSize = System.Windows.Size.Empty;

					// The values go through locals and are assigned only after
					// readFavoriteAnnotationBaseData returns. A failed read therefore leaves the
					// previous FavoriteFileVersion and FavoriteButtonSize in place.
					readFavoriteAnnotationBaseData(m_favoriteAnnotationDataFilePath, out favoriteFileVersion, out favoriteButtonSize);
					this.FavoriteFileVersion = favoriteFileVersion;
					this.FavoriteButtonSize = favoriteButtonSize;
				}
				finally
				{
					releaseFileExclusiveAccessRights(m_favoriteAnnotationMutexName);
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "FavoriteFileVersion:{0}, FavoriteButtonSize:{1}", FavoriteFileVersion, FavoriteButtonSize);
			}
		}

		/// <summary>
		/// お気に入りアノテーション情報を設定する。
		/// </summary>
		/// <param name="i_favoriteAnnotationDataList">お気に入りアノテーション情報</param>
		[CLSCompliant(false)]
		public void SetFavoriteAnnotationData(IList<CDtFavoriteAnnotationData> i_favoriteAnnotationDataList)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_favoriteAnnotationIndexList:{0}", i_favoriteAnnotationDataList);

				// Only null is rejected. An empty list is accepted and empties the cache, which
				// lets a later Initialize read the file again.
				if(null == i_favoriteAnnotationDataList)
				{
					var exception = new ArgumentNullException("i_favoriteAnnotationDataList");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				// Stores the caller's list reference without copying it. Later changes to that
				// list are seen by every lookup. Neither the file nor m_isReadFavoriteXMLIndexData
				// is touched, and Initialize will not re-read while the list has entries.
				m_favoriteAnnotationDataList = i_favoriteAnnotationDataList;
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
			}
		}

		/// <summary>
		/// 指定されたインデックスIDがすべてお気に入りアノテーション情報として、使用できるかどうかを判別します。
		/// </summary>
		/// <param name="i_favoriteAnnotationIDList">お気に入りID</param>
		/// <param name="i_favoriteDirectoryCheckOption">お気に入りディレクトリチェックオプション</param>
		/// <returns>使用できるかどうか</returns>
		public bool IsFavoriteIndexDataAvailable(IList<string> i_favoriteAnnotationIDList, bool i_favoriteDirectoryCheckOption)
		{
			// Stays false when the cache is empty, since only the loop below sets it to true.
			bool isAvailable = false;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_favoriteAnnotationIDList:{0}, i_favoriteDirectoryCheckOption:{1}", i_favoriteAnnotationIDList, i_favoriteDirectoryCheckOption);

				if(null == i_favoriteAnnotationIDList)
				{
					var exception = new ArgumentNullException("i_favoriteAnnotationIDList");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				// The mutex guards the file re-read further down; the cached list is also walked
				// while holding it.
				getFileExclusiveAccessRights(m_favoriteAnnotationMutexName);
				try
				{
					// isAvailable is set to true at the start of each pass, and only a failing
					// check breaks out. The result is false at the first failing entry and true
					// otherwise, including when no cached ID matches a requested one. For example,
					// cache [A, B] with IDs [C] returns true. Cache [A] with IDs [A] and the
					// directory check on, but no image file, returns false.
					foreach(var favoriteIndexData in m_favoriteAnnotationDataList)
					{
						isAvailable = true;
						var isIDAvailable = false;

						// An empty ID list means every cached entry is checked.
						if (0 == i_favoriteAnnotationIDList.Count)
						{
							isIDAvailable = true;
						}
						else
						{
							foreach (var favoriteAnnotationID in i_favoriteAnnotationIDList)
							{
								// Ordinal comparison, so IDs must match exactly, including case.
								if (0 == string.CompareOrdinal(favoriteIndexData.FavoriteAnnotationID, favoriteAnnotationID))
								{
									isIDAvailable = true;
									break;
								}
							}
						}

						if (isIDAvailable)
						{
							if(i_favoriteDirectoryCheckOption)
							{
								// Requires both the favourite's image folder and the
								// ButtonImage.png file in it to exist.
								isAvailable = validateFavoriteAnnotationIndexData(favoriteIndexData);
								if(!isAvailable)
								{
									break;
								}
							}

							// Runs only when the cache did not come from Initialize's file read,
							// for instance after SetFavoriteAnnotationData. In that case each
							// matching entry must also have an IndexData element with its ID in
							// the file. One file load happens per matching entry.
							if(!m_isReadFavoriteXMLIndexData)
							{
								var data = ReadFavoriteAnnotationIndex(new List<string>{favoriteIndexData.FavoriteAnnotationID}, m_favoriteAnnotationDataFilePath);
								if(0 == data.Count)
								{
									isAvailable = false;
									break;
								}
							}
						}
					}
				}
				finally
				{
					releaseFileExclusiveAccessRights(m_favoriteAnnotationMutexName);
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "isAvailable:{0}", isAvailable);
			}

			return isAvailable;
		}

		/// <summary>
		/// アノテーションインデックス情報を取得する
		/// お気に入りアノテーション情報からお気に入りアノテーションIDリストで指定されたIDに対応する
		/// インデックス情報のみを返す
		/// </summary>
		/// <param name="i_favoriteAnnotationIDList">お気に入りアノテーションIDリスト</param>
		/// <returns>アノテーションインデックス情報</returns>
		[CLSCompliant(false)]
		public IList<CDtFavoriteAnnotationData> GetFavoriteAnnotationIndex(IList<string> i_favoriteAnnotationIDList)
		{
			IList<CDtFavoriteAnnotationData> annotationIndexList = null;

			try
			{
				// Neither the mutex nor the file is used by this method; it works purely on the
				// cached list.
				if(null == i_favoriteAnnotationIDList)
				{
					var exception = new ArgumentNullException("i_favoriteAnnotationIDList");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				annotationIndexList = new List<CDtFavoriteAnnotationData>();

				if(0 == i_favoriteAnnotationIDList.Count)
				{
					// An empty ID list returns the cached list itself, not a copy, so changes the
					// caller makes to it change the cache.
					annotationIndexList = m_favoriteAnnotationDataList;
				}
				else
				{
					// Results follow the order of the requested IDs. Unknown IDs are skipped, and
					// a repeated ID yields the same cached object twice. An empty or null ID in
					// the list makes HasFavoriteAnnotationIndex throw ArgumentNullException.
					foreach(var favoriteAnnotationID in i_favoriteAnnotationIDList)
					{
						if (HasFavoriteAnnotationIndex(favoriteAnnotationID))
						{
							// The returned items are the cached objects themselves, so filling
							// their children through GetFavoriteAnnotationData also changes what
							// this list shows.
							annotationIndexList.Add(extractFavoriteAnnotationIndexData(favoriteAnnotationID));
						}
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}

			return annotationIndexList;
		}

		/// <summary>
		/// お気に入りアノテーション情報を取得する
		/// 指定されたアノテーション情報IDリストに対応するアノテーション情報を返す
		/// </summary>
		/// <param name="i_favoriteAnnotationIDList">お気に入りアノテーションIDリスト</param>
		/// <returns>お気に入りアノテーション情報</returns>
		[CLSCompliant(false)]
		public IList<CDtFavoriteAnnotationData> GetFavoriteAnnotationData(IList<string> i_favoriteAnnotationIDList)
		{
			IList<CDtFavoriteAnnotationData> favoriteAnnotationList = null;

			try
			{
				if(null == i_favoriteAnnotationIDList)
				{
					var exception = new ArgumentNullException("i_favoriteAnnotationIDList");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				// The mutex covers validation, the data read and the cache replacement, so all
				// three see one version of the file.
				getFileExclusiveAccessRights(m_favoriteAnnotationMutexName);
				try
				{
					// Validation under the mutex means the data read below sees a file that
					// matched the schema.
					validateFavoriteAnnotationDataFile(m_favoriteAnnotationDataFilePath);

					if (0 == i_favoriteAnnotationIDList.Count)
					{
						// With no IDs, every cached entry is loaded, and the cached objects
						// themselves receive the children.
						favoriteAnnotationList = m_favoriteAnnotationDataList;
					}
					else
					{
						favoriteAnnotationList = new List<CDtFavoriteAnnotationData>();
						foreach (var favoriteAnnotationID in i_favoriteAnnotationIDList)
						{
							// Each ID is looked up in m_favoriteAnnotationDataList. Unknown IDs
							// are skipped, as in GetFavoriteAnnotationIndex.
							var indexData = extractFavoriteAnnotationIndexData(favoriteAnnotationID);
							if (null != indexData)
							{
								favoriteAnnotationList.Add(indexData);
							}
						}
					}

					// An empty result, whether from an empty cache or only unknown IDs, skips the
					// file read and leaves the cache as it was.
					if (0 != favoriteAnnotationList.Count)
					{
						// Children are appended to each item's FavoriteAnnotationChildList, so
						// each list is emptied first. Reading the same cached favourite twice
						// leaves its children listed once.
						foreach (var favoriteData in favoriteAnnotationList)
						{
							favoriteData.FavoriteAnnotationChildList.Clear();
						}
						// Fills each entry's child list from the FavoriteAnnotationList block with
						// the same ID. An entry with no data block keeps an empty child list and
						// is not reported as an error.
						ReadFavoriteAnnotationData(favoriteAnnotationList, m_favoriteAnnotationDataFilePath);
						// Deferred query, evaluated when Any and Reverse walk it. It yields one
						// item per unknown child, so an entry with two unknown children appears
						// twice.
						var errantData = from data in favoriteAnnotationList
										 from child in data.FavoriteAnnotationChildList
										 where child.AnnotationSettings.GetType().Equals(typeof(CDtUnknownAnnotationSettings))
										 select data;

						if (null != errantData && errantData.Any())
						{
							// Reverse collects every match before the loop body runs, so clearing
							// a child list does not change a list the query is still walking.
							// Entries that had an unknown child end up with no children at all,
							// while the other entries keep theirs, and the cache is not replaced
							// because the throw comes first.
							foreach (var data in errantData.Reverse())
							{
								data.FavoriteAnnotationChildList.Clear();
							}

							var exception = new InvalidDataException("Annotation informations in XML file are invalid.");
							CDtDefines.LOGGER.LogError("{0}", exception.Message);
							throw exception;
						}

						// The cache is replaced by the result. A call with a subset of IDs
						// therefore leaves only that subset cached, and HasFavoriteAnnotationIndex
						// and later lookups no longer see the other entries.
						m_favoriteAnnotationDataList = favoriteAnnotationList;
					}
				}
				finally
				{
					releaseFileExclusiveAccessRights(m_favoriteAnnotationMutexName);
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}

			return favoriteAnnotationList;
		}


		/// <summary>
		/// お気に入りアノテーションを登録する
		/// 指定されたお気に入りアノテーションをお気に入りアノテーション情報ファイルに登録します
		/// </summary>
		/// <param name="i_favoriteAnnotationDataList">お気に入りアノテーションリスト</param>
		[CLSCompliant(false)]
		public void RegisterFavoriteAnnotation(IList<CDtFavoriteAnnotationData> i_favoriteAnnotationDataList)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_favoriteAnnotationDataList:{0}", i_favoriteAnnotationDataList);

				// An empty list is rejected with the same ArgumentNullException as a null one.
				if(null == i_favoriteAnnotationDataList || 0 == i_favoriteAnnotationDataList.Count)
				{
					var exception = new ArgumentNullException("i_favoriteAnnotationDataList");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				getFileExclusiveAccessRights(m_favoriteAnnotationMutexName);
				try
				{
					// Checked before validation, so a read-only file or a deny-write rule for the
					// current user throws UnauthorizedAccessException without the file being
					// parsed.
					if(!isFavoriteFileAvailableToWrite(m_favoriteAnnotationDataFilePath))
					{
						var exception = new UnauthorizedAccessException("isFavoriteFileAvailableToWrite");
						CDtDefines.LOGGER.LogError("{0}", exception.Message);
						throw exception;
					}

					validateFavoriteAnnotationDataFile(m_favoriteAnnotationDataFilePath);

					foreach(var favoriteAnnotationData in i_favoriteAnnotationDataList)
					{
						// hasIndex looks at the cached list, while hasData looks at the file's
						// FavoriteDataID elements, so the two answers can disagree.
						var hasIndex = HasFavoriteAnnotationIndex(favoriteAnnotationData.FavoriteAnnotationID);
						var hasData = hasFavoriteAnnotationData(favoriteAnnotationData.FavoriteAnnotationID, m_favoriteAnnotationDataFilePath);

						// An ID present in both places counts as a duplicate and stops the whole
						// call. Removals already done for earlier items in the list have been
						// saved to the file by then and stay.
						if (hasIndex & hasData)
						{
							var exception = new ArgumentException("Favorite annotation of same ID exists.", m_favoriteAnnotationDataFilePath);
							CDtDefines.LOGGER.LogError("{0}", exception.Message);
							throw exception;
						}

						// A half-present entry is cleared first, so the append below does not
						// leave a second index or data element for the same ID. With only the
						// cached index, the IndexData element for that ID is removed from the
						// file. With only the data, the FavoriteAnnotationList block is removed.
						if(hasIndex & !hasData)
						{
							var ids = new List<string>();
							ids.Add(favoriteAnnotationData.FavoriteAnnotationID);
							deleteFavoriteAnnotationData(ids, m_favoriteAnnotationDataFilePath, true);
						}
						else if(!hasIndex & hasData)
						{
							var ids = new List<string>();
							ids.Add(favoriteAnnotationData.FavoriteAnnotationID);
							deleteFavoriteAnnotationData(ids, m_favoriteAnnotationDataFilePath, false);
						}
					}

					// Both writes append, index first and then data. Each loads and saves the file
					// on its own, so a failure during the data write leaves the new index entries
					// saved. The cached list is not updated here.
					WriteFavoriteAnnotationIndex(i_favoriteAnnotationDataList, m_favoriteAnnotationDataFilePath);
					WriteFavoriteAnnotationData(i_favoriteAnnotationDataList, m_favoriteAnnotationDataFilePath);
				}
				finally
				{
					releaseFileExclusiveAccessRights(m_favoriteAnnotationMutexName);
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
			}
		}

		/// <summary>
		/// お気に入りアノテーションを登録解除する
		/// 指定されたアノテーション情報IDリストに対応するアノテーション情報をお気に入りアノテーションファイルから削除する
		/// </summary>
		/// <param name="i_favoriteAnnotationIDList">お気に入りアノテーションIDリスト</param>
		public void UnregisterFavoriteAnnotation(IList<string> i_favoriteAnnotationIDList)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_favoriteAnnotationIDList:{0}", i_favoriteAnnotationIDList);

				// Unlike RegisterFavoriteAnnotation, an empty list is accepted; the loop then does
				// nothing and the file is not saved.
				if(null == i_favoriteAnnotationIDList)
				{
					var exception = new ArgumentNullException("i_favoriteAnnotationIDList");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				getFileExclusiveAccessRights(m_favoriteAnnotationMutexName);
				try
				{
					if(!isFavoriteFileAvailableToWrite(m_favoriteAnnotationDataFilePath))
					{
						var exception = new UnauthorizedAccessException("isFavoriteFileAvailableToWrite");
						CDtDefines.LOGGER.LogError("{0}", exception.Message);
						throw exception;
					}

					validateFavoriteAnnotationDataFile(m_favoriteAnnotationDataFilePath);

					// IDs found in neither the cache nor the file are skipped. Every deletion call
					// loads and saves the file separately, so one ID can cause two saves. The
					// cached list keeps the removed entries.
					foreach (var favoriteAnnotationID in i_favoriteAnnotationIDList)
					{
						var hasIndex = HasFavoriteAnnotationIndex(favoriteAnnotationID);
						var hasData = hasFavoriteAnnotationData(favoriteAnnotationID, m_favoriteAnnotationDataFilePath);

						// With both present, the IndexData element and the data block are removed
						// in two separate passes over the file.
						if (hasIndex & hasData)
						{
							var ids = new List<string>();
							ids.Add(favoriteAnnotationID);
							deleteFavoriteAnnotationData(ids, m_favoriteAnnotationDataFilePath, true);
							deleteFavoriteAnnotationData(ids, m_favoriteAnnotationDataFilePath, false);
						}
						else if (hasIndex & !hasData)
						{
							var ids = new List<string>();
							ids.Add(favoriteAnnotationID);
							deleteFavoriteAnnotationData(ids, m_favoriteAnnotationDataFilePath, true);
						}
						else if (!hasIndex & hasData)
						{
							var ids = new List<string>();
							ids.Add(favoriteAnnotationID);
							deleteFavoriteAnnotationData(ids, m_favoriteAnnotationDataFilePath, false);
						}
					}
				}
				finally
				{
					releaseFileExclusiveAccessRights(m_favoriteAnnotationMutexName);
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
			}
		}

		/// <summary>
		/// お気に入りアノテーションインデックス情報のみ削除する
		/// 指定されたアノテーション情報IDリストに対応するアノテーション情報のうち
		/// インデックス情報のみお気に入りアノテーションファイルから削除する
		/// </summary>
		/// <param name="i_favoriteAnnotationIDList">お気に入りアノテーションIDリスト</param>
		public void UnregisterFavoriteAnnotationIndex(IList<string> i_favoriteAnnotationIDList)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_favoriteAnnotationIDList:{0}", i_favoriteAnnotationIDList);

				if(null == i_favoriteAnnotationIDList)
				{
					var exception = new ArgumentNullException("i_favoriteAnnotationIDList");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				getFileExclusiveAccessRights(m_favoriteAnnotationMutexName);
				try
				{
					if(!isFavoriteFileAvailableToWrite(m_favoriteAnnotationDataFilePath))
					{
						var exception = new UnauthorizedAccessException("isFavoriteFileAvailableToWrite");
						CDtDefines.LOGGER.LogError("{0}", exception.Message);
						throw exception;
					}

					validateFavoriteAnnotationDataFile(m_favoriteAnnotationDataFilePath);

					foreach(var favoriteAnnotationID in i_favoriteAnnotationIDList)
					{
						// Only IDs present in the cached list are considered. Their IndexData
						// elements are removed, while the FavoriteAnnotationList blocks with the
						// same ID stay in the file and the cache keeps the entries.
						if(HasFavoriteAnnotationIndex(favoriteAnnotationID))
						{
							var ids = new List<string>();
							ids.Add(favoriteAnnotationID);
							deleteFavoriteAnnotationData(ids, m_favoriteAnnotationDataFilePath, true);
						}
					}
				}
				finally
				{
					releaseFileExclusiveAccessRights(m_favoriteAnnotationMutexName);
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
			}
		}

		/// <summary>
		/// お気に入りアノテーション情報ファイル内のお気に入りアノテーション情報の順位を入れ替える
		/// </summary>
		/// <param name="i_fromIndex">移動する情報のインデックス</param>
		/// <param name="i_toIndex">移動先のインデックス</param>
		public void MoveFavoriteIndexData(int i_fromIndex, int i_toIndex)
		{
			XmlDocument xmlDocument = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("MoveFavoriteIndexData"),
					"Argument1 = " + i_fromIndex + " : " + "Argument2 = " + i_toIndex);

				// Both indices must be zero or more; the upper bound is checked only after the
				// file is loaded, where out-of-range values are silently ignored.
				if (0 > i_fromIndex)
				{
					var exception = new ArgumentException("i_fromIndexに負の値は指定できません", "i_fromIndex");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				if (0 > i_toIndex)
				{
					var exception = new ArgumentException("i_toIndexに負の値は指定できません", "i_toIndex");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				getFileExclusiveAccessRights(m_favoriteAnnotationMutexName);
				try
				{
					if (!isFavoriteFileAvailableToWrite(m_favoriteAnnotationDataFilePath))
					{
						var exception = new UnauthorizedAccessException("isFavoriteFileAvailableToWrite");
						CDtDefines.LOGGER.LogError("{0}", exception.Message);
						throw exception;
					}

					validateFavoriteAnnotationDataFile(m_favoriteAnnotationDataFilePath);

					xmlDocument = new XmlDocument();
					CIwFile.Load(ref xmlDocument, m_favoriteAnnotationDataFilePath);
					// The first IndexList element holds the IndexData children whose order this
					// method changes; the data section is left in its order.
					var indexNode = xmlDocument.DocumentElement.GetElementsByTagName(DtFavoriteAnnotationFileTag.IndexList.ToString())[0];

					// i_toIndex may equal the child count, meaning the end of the list. Any other
					// out-of-range index does nothing, and the file is then not saved.
					if((i_fromIndex < indexNode.ChildNodes.Count) && (i_toIndex <= indexNode.ChildNodes.Count))
					{
						// A deep clone is inserted and the original removed, rather than moving
						// the node itself.
						var fromDataClonedNode = indexNode.ChildNodes[i_fromIndex].CloneNode(true);
						if(i_fromIndex < i_toIndex)
						{
							// Moving forward inserts the clone before the node now at i_toIndex,
							// then removes the original, which still sits at i_fromIndex. With
							// children A B C D, from 0 to 2 gives A B A' C D and then B A' C D, so
							// A lands just before the node that was at 2. From 0 to 4 finds no
							// node at 4, and InsertBefore with a null reference appends, giving B
							// C D A'.
							indexNode.InsertBefore(fromDataClonedNode, indexNode.ChildNodes[i_toIndex]);
							indexNode.RemoveChild(indexNode.ChildNodes[i_fromIndex]);
						}
						else
						{
							// Moving backward removes first, so i_toIndex refers to the shortened
							// list. From 3 to 1 turns A B C D into A B C and then A D B C. With
							// equal indices the node is removed and its clone put back at the same
							// position.
							indexNode.RemoveChild(indexNode.ChildNodes[i_fromIndex]);
							indexNode.InsertBefore(fromDataClonedNode, indexNode.ChildNodes[i_toIndex]);
						}

						CIwFile.Save(xmlDocument, m_favoriteAnnotationDataFilePath);
					}
				}
				finally
				{
					releaseFileExclusiveAccessRights(m_favoriteAnnotationMutexName);
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				xmlDocument = null;
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("MoveFavoriteIndexData"), null);
			}
		}

        /// <summary>
		/// お気に入りアノテーション情報ファイル内のお気に入りアノテーション情報名を変更する
		/// </summary>
		/// <param name="i_favoriteAnnotationID">変更対象のお気に入りID</param>
		/// <param name="i_newFavoriteName">新お気に入り名</param>
		/// <param name="i_newFavoriteID">新お気に入りID</param>
        public void SetFavoriteAnnotationName(string i_favoriteAnnotationID, string i_newFavoriteName, string i_newFavoriteID)
        {
            XmlDocument xmlDocument = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("SetFavoriteAnnotationName"),
                    "Argument1 = " + i_favoriteAnnotationID + " : " + "Argument2 = " + i_newFavoriteName + " : " + "Argument3 = " + i_newFavoriteID);

                // The old and new IDs must be non-empty. The name may be empty, which removes the
                // name element, but it may not be null.
                if (string.IsNullOrEmpty(i_favoriteAnnotationID))
                {
                    var exception = new ArgumentNullException("i_favoriteAnnotationID");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                if (null == i_newFavoriteName)
                {
                    var exception = new ArgumentNullException("i_newFavoriteName");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                if (string.IsNullOrEmpty(i_newFavoriteID))
                {
                    var exception = new ArgumentNullException("i_newFavoriteID");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                getFileExclusiveAccessRights(m_favoriteAnnotationMutexName);
                try
                {
                    if (!isFavoriteFileAvailableToWrite(m_favoriteAnnotationDataFilePath))
                    {
                        var exception = new UnauthorizedAccessException("isFavoriteFileAvailableToWrite");
                        CDtDefines.LOGGER.LogError("{0}", exception.Message);
                        throw exception;
                    }

                    validateFavoriteAnnotationDataFile(m_favoriteAnnotationDataFilePath);

                    // Uniqueness of the new ID is judged by the cache for the index and by the
                    // file for the data; only when both hold it does the call fail. Passing the
                    // current ID as the new ID, for an entry that is cached and in the file,
                    // therefore throws ArgumentException.
                    var hasIndex = this.HasFavoriteAnnotationIndex(i_newFavoriteID);
                    var hasData = this.hasFavoriteAnnotationData(i_newFavoriteID, m_favoriteAnnotationDataFilePath);

                    if (hasIndex && hasData)
                    {
                        var exception = new ArgumentException("Favorite annotation of same ID exists.", m_favoriteAnnotationDataFilePath);
                        CDtDefines.LOGGER.LogError("{0}", new object[] { exception.Message });
                        throw exception;
                    }

                    xmlDocument = new XmlDocument();
                    CIwFile.Load(ref xmlDocument, m_favoriteAnnotationDataFilePath);

                    // マージ対象ファイルのXML情報
                    System.Xml.XmlElement xmlElement = xmlDocument.DocumentElement;

                    // インデックス情報
                    var indexDataNodeLists = xmlElement.GetElementsByTagName(DtFavoriteAnnotationFileTag.IndexList.ToString())[0].ChildNodes;
                    // Only the first IndexData whose ID equals the old ID is changed. If none
                    // matches, the document is still saved, unchanged.
                    foreach (XmlNode indexDataNode in indexDataNodeLists)
                    {
                        var indexIdNode = GetFavoriteAnnotationNode(indexDataNode, DtFavoriteAnnotationFileTag.FavoriteIndexID.ToString());
                        if (indexIdNode != null)
                        {
                            if (0 == string.CompareOrdinal(indexIdNode.InnerText, i_favoriteAnnotationID))
                            {
                                // Renames the ID in the IndexList and, when that succeeded, in the
                                // first matching data block, so index and data keep pointing at
                                // each other. indexIdNode is the same node that gets renamed, so
                                // after this call its text is the new ID.
                                reassignmentFavoriteID(xmlElement, i_favoriteAnnotationID, i_newFavoriteID);
                                // 名前を置き換える
                                var indexFavoriteNameNode = GetFavoriteAnnotationNode(indexDataNode, DtFavoriteAnnotationFileTag.FavoriteName.ToString());
                                // 名前が空文字ならノードを削除
                                if (string.IsNullOrEmpty(i_newFavoriteName))
                                {
                                    // An empty name removes the element instead of storing empty
                                    // text; ReadFavoriteAnnotationIndex then reads the name back
                                    // as an empty string.
                                    if (indexFavoriteNameNode != null)
                                    {
                                        indexDataNode.RemoveChild(indexFavoriteNameNode);
                                    }
                                }
                                else
                                {
                                    if (indexFavoriteNameNode == null)
                                    {
                                        indexFavoriteNameNode = MakeFavoriteAnnotationDocumentNode(xmlDocument, XmlNodeType.Element, DtFavoriteAnnotationFileTag.FavoriteName.ToString());
                                    }
                                    indexFavoriteNameNode.InnerText = i_newFavoriteName;
                                    // AppendChild on a node that is already a child moves it. An
                                    // existing name element therefore ends up as the last child of
                                    // its IndexData instead of being duplicated.
                                    indexDataNode.AppendChild(indexFavoriteNameNode);
                                }
                                break;

                            }
                        }
                    }
                    // The cached list still carries the old ID and name after this save.
                    CIwFile.Save(xmlDocument, m_favoriteAnnotationDataFilePath);
                }
                finally
                {
                    releaseFileExclusiveAccessRights(this.m_favoriteAnnotationMutexName);
                }
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                xmlDocument = null;
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SetFavoriteAnnotationName"), null);
            }
        }

        /// <summary>
        /// お気に入り情報を設定する
        /// </summary>
        /// <param name="i_favoriteAnnotationID">変更対象のお気に入りID</param>
        /// <param name="i_isFreeInsert">フリー配置固定</param>
        /// <param name="i_newFavoriteID">新お気に入りID</param>
        public void SetFavoriteInsertStyle(string i_favoriteAnnotationID, bool i_isFreeInsert, string i_newFavoriteID)
        {
            XmlDocument xmlDocument = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("SetFavoriteInsertStyle"),
                    "Argument1 = " + i_favoriteAnnotationID + " : " + "Argument2 = " + i_isFreeInsert);

                // Both IDs must be non-empty; i_isFreeInsert has no invalid value.
                if (string.IsNullOrEmpty(i_favoriteAnnotationID))
                {
                    var exception = new ArgumentNullException("i_favoriteAnnotationID");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                if (string.IsNullOrEmpty(i_newFavoriteID))
                {
                    var exception = new ArgumentNullException("i_newFavoriteID");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                getFileExclusiveAccessRights(m_favoriteAnnotationMutexName);
                try
                {
                    if (!isFavoriteFileAvailableToWrite(m_favoriteAnnotationDataFilePath))
                    {
                        var exception = new UnauthorizedAccessException("isFavoriteFileAvailableToWrite");
                        CDtDefines.LOGGER.LogError("{0}", exception.Message);
                        throw exception;
                    }

                    validateFavoriteAnnotationDataFile(m_favoriteAnnotationDataFilePath);

                    // Same uniqueness rule as SetFavoriteAnnotationName: the call fails only when
                    // the new ID is both cached and present in the file's data, which includes
                    // passing the current ID again.
                    var hasIndex = this.HasFavoriteAnnotationIndex(i_newFavoriteID);
                    var hasData = this.hasFavoriteAnnotationData(i_newFavoriteID, m_favoriteAnnotationDataFilePath);

                    if (hasIndex && hasData)
                    {
                        var exception = new ArgumentException("Favorite annotation of same ID exists.", m_favoriteAnnotationDataFilePath);
                        CDtDefines.LOGGER.LogError("{0}", new object[] { exception.Message });
                        throw exception;
                    }

                    xmlDocument = new XmlDocument();
                    CIwFile.Load(ref xmlDocument, m_favoriteAnnotationDataFilePath);

                    // マージ対象ファイルのXML情報
                    System.Xml.XmlElement xmlElement = xmlDocument.DocumentElement;

                    // アノテーション情報
                    var annotationDataNodeLists = xmlElement.GetElementsByTagName(DtFavoriteAnnotationFileTag.FavoriteAnnotationData.ToString())[0].ChildNodes;
                    // Searches the children of the FavoriteAnnotationData section, each a
                    // FavoriteAnnotationList block, by FavoriteDataID; only the first match
                    // changes.
                    foreach (XmlNode annotationDataNode in annotationDataNodeLists)
                    {
                        var annotationIdNode = GetFavoriteAnnotationNode(annotationDataNode, DtFavoriteAnnotationFileTag.FavoriteDataID.ToString());
                        if (annotationIdNode != null)
                        {
                            if (0 == string.CompareOrdinal(annotationIdNode.InnerText, i_favoriteAnnotationID))
                            {
                                // The data block's ID is renamed only when an IndexData element
                                // with the old ID exists, because reassignmentFavoriteID starts
                                // from the index. Otherwise only the flag changes and the block
                                // keeps its old ID.
                                reassignmentFavoriteID(xmlElement, i_favoriteAnnotationID, i_newFavoriteID);
                                // 配置方法を置き換える
                                var annotationFavoriteNameNode = GetFavoriteAnnotationNode(annotationDataNode, DtFavoriteAnnotationFileTag.IsFreeInsert.ToString());
                                if (annotationFavoriteNameNode == null)
                                {
                                    annotationFavoriteNameNode = MakeFavoriteAnnotationDocumentNode(xmlDocument, XmlNodeType.Element, DtFavoriteAnnotationFileTag.IsFreeInsert.ToString());
                                }
                                // bool.ToString writes True or False, which Boolean.Parse in
                                // analyzeFavoriteAnnotationXMLData and bool.Parse in
                                // readIsFavoriteInsertStyle read back.
                                annotationFavoriteNameNode.InnerText = i_isFreeInsert.ToString();
                                // Appending moves an existing IsFreeInsert element to the end of
                                // the block instead of duplicating it.
                                annotationDataNode.AppendChild(annotationFavoriteNameNode);
                                break;
                            }
                        }
                    }
                    // Saved even when no block matched; the cached entry's IsFreeInsert is not
                    // updated here.
                    CIwFile.Save(xmlDocument, m_favoriteAnnotationDataFilePath);
                }
                finally
                {
                    releaseFileExclusiveAccessRights(this.m_favoriteAnnotationMutexName);
                }
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                xmlDocument = null;
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SetFavoriteInsertStyle"), null);
            }
        }


        /// <summary>
        /// お気に入りアノテーション情報ファイルを作成する。
        /// </summary>
        /// <param name="i_dataFilePath">
		/// お気に入りアノテーション情報ファイルパス。
		/// </param>
		internal static void MakeFavoriteAnnotationDataFile(string i_dataFilePath)
		{
			try
			{
				if (string.IsNullOrEmpty(i_dataFilePath))
				{
					var exception = new ArgumentNullException("i_dataFilePath");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				// Overwrites whatever is at the path with the empty skeleton; within this class it
				// runs only from Initialize when the file is missing.
				CIwFile.Save(makeFavoriteAnnotationBaseData(), i_dataFilePath);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
			}
		}

		/// <summary>
		/// お気に入りアノテーションXMLドキュメントノードを作成する。
		/// </summary>
		/// <param name="i_xmlDocument">お気に入りアノテーションXMLドキュメント</param>
		/// <param name="i_nodeType">お気に入りアノテーションXMLドキュメントノード種別</param>
		/// <param name="i_nodeName">お気に入りアノテーションXMLドキュメントノード名</param>
		/// <returns>お気に入りアノテーションXMLドキュメントノード</returns>
		internal static XmlNode MakeFavoriteAnnotationDocumentNode(XmlDocument i_xmlDocument, XmlNodeType i_nodeType, string i_nodeName)
		{
			XmlNode documentNode = null;
			try
			{
				if (null == i_xmlDocument)
				{
					var exception = new ArgumentNullException("i_xmlDocument");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				if(string.IsNullOrEmpty(i_nodeName))
				{
					var exception = new ArgumentNullException("i_nodeName");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				// Every element created here is unprefixed and in the XAML namespace. That is why
				// GetFavoriteAnnotationNode binds the prefix x to this namespace, and why
				// ReadFavoriteAnnotationData searches with it. Lookups by name only, such as
				// GetElementsByTagName(name), still match because the elements carry no prefix.
				documentNode = i_xmlDocument.CreateNode(i_nodeType, i_nodeName, XAML_XML_NAMESPACE);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			return documentNode;
		}

		/// <summary>
		/// 指定されたアノテーションIDリストに対応するインデックス情報を取得する
		/// </summary>
		/// <param name="i_favoriteAnnotationIDList">お気に入りアノテーションIDリスト</param>
		/// <param name="i_xmlFilePath">アノテーション情報ファイルへのパス</param>
		/// <returns>お気に入りアノテーション情報リスト</returns>
		internal static IList<CDtFavoriteAnnotationData> ReadFavoriteAnnotationIndex(IList<string> i_favoriteAnnotationIDList, string i_xmlFilePath)
		{
			IList<CDtFavoriteAnnotationData> favoriteAnnotationIndexDataList = null;
			XmlDocument xmlDocument = null;

			try
			{
				if (null == i_favoriteAnnotationIDList)
				{
					var exception = new ArgumentNullException("i_favoriteAnnotationIDList");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				if (string.IsNullOrEmpty(i_xmlFilePath))
				{
					var exception = new ArgumentNullException("i_xmlFilePath");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				favoriteAnnotationIndexDataList = new List<CDtFavoriteAnnotationData>();

				xmlDocument = new XmlDocument();
				// No mutex is taken here; the public callers in this class already hold it when
				// they call this method.
				CIwFile.Load(ref xmlDocument, i_xmlFilePath);

				// アノテーション情報ファイルのXML情報
				var xmlElement = xmlDocument.DocumentElement;

				// インデックス情報群
				var indexDataNodeLists = xmlElement.GetElementsByTagName(DtFavoriteAnnotationFileTag.IndexData.ToString());

				// Every IndexData element in the document is visited in file order, so the results
				// follow the file order, not the order of the requested IDs. An element without
				// FavoriteIndexID is skipped.
				foreach (XmlNode indexDataNode in indexDataNodeLists)
				{
					var indexIdNode = GetFavoriteAnnotationNode(indexDataNode, DtFavoriteAnnotationFileTag.FavoriteIndexID.ToString());

					if (null != indexIdNode)
					{
						var isAddTargetID = false;

						// An empty ID list takes every entry; otherwise an entry is taken when any
						// requested ID is ordinally equal to its ID.
						if (0 == i_favoriteAnnotationIDList.Count)
						{
							isAddTargetID = true;
						}
						else
						{
							foreach (var favoriteAnnotationID in i_favoriteAnnotationIDList)
							{
								if (0 == string.CompareOrdinal(favoriteAnnotationID, indexIdNode.InnerText))
								{
									isAddTargetID = true;
									break;
								}
							}
						}

						if (isAddTargetID)
						{
							var annotationIndexData = new CDtFavoriteAnnotationData();
							annotationIndexData.FavoriteAnnotationID = indexIdNode.InnerText;

							// A missing name element becomes an empty string rather than null.
							var indexFavoriteNameNode = GetFavoriteAnnotationNode(indexDataNode, DtFavoriteAnnotationFileTag.FavoriteName.ToString());
							if (null != indexFavoriteNameNode)
							{
								annotationIndexData.FavoriteName = indexFavoriteNameNode.InnerText;
							}
							else
							{
								annotationIndexData.FavoriteName = string.Empty;
							}
							var localApplicationDataNeutral = CDtFolderControl.GetFolderPath(FolderControls.LocalApplicationDataNeutral);
							// The image path is derived, not read from the file. For ID abc it is
							// the neutral local application data folder combined with Favorite,
							// abc and ButtonImage.png. The file need not exist;
							// setFavoriteTooltipSize and validateFavoriteAnnotationIndexData check
							// that.
							annotationIndexData.FavoriteAnnotationImagePath = Path.Combine(localApplicationDataNeutral, "Favorite", annotationIndexData.FavoriteAnnotationID, FAVORITE_BUTTON_IMAGE_FILE_NAME);
							favoriteAnnotationIndexDataList.Add(annotationIndexData);
						}
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				xmlDocument = null;
			}

			return favoriteAnnotationIndexDataList;
		}

		/// <summary>
		/// アノテーションデータ情報を取得する
		/// </summary>
		/// <param name="io_favoriteAnnotationData">対象アノテーション情報</param>
		/// <param name="i_xmlFilePath">アノテーション情報ファイルへのパス</param>
		internal static void ReadFavoriteAnnotationData(IList<CDtFavoriteAnnotationData> io_favoriteAnnotationData, string i_xmlFilePath)
		{
			XmlDocument xmlDocument = null;

			try
			{
				if(null == io_favoriteAnnotationData)
				{
					var exception = new ArgumentNullException("io_favoriteAnnotationData");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				if (string.IsNullOrEmpty(i_xmlFilePath))
				{
					var exception = new ArgumentNullException("i_xmlFilePath");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				xmlDocument = new XmlDocument();
				CIwFile.Load(ref xmlDocument, i_xmlFilePath);

				// アノテーション情報群
				var annotationDataNodeLists = xmlDocument.GetElementsByTagName(DtFavoriteAnnotationFileTag.FavoriteDataID.ToString(), XAML_XML_NAMESPACE);
				// FavoriteDataID elements are matched by local name and the XAML namespace. Each
				// one's parent FavoriteAnnotationList block is parsed into every list entry whose
				// ID equals its text, so children are appended, never replaced. Entries with no
				// matching block are left as they were, which is why GetFavoriteAnnotationData
				// clears them first.
				foreach (XmlNode annotationDataIdNode in annotationDataNodeLists)
				{
					foreach (var ioFavoriteData in io_favoriteAnnotationData)
					{
						if(0 == string.CompareOrdinal(ioFavoriteData.FavoriteAnnotationID, annotationDataIdNode.InnerText))
						{
							analyzeFavoriteAnnotationXMLData(ioFavoriteData, annotationDataIdNode.ParentNode);
						}
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				xmlDocument = null;
			}
		}

		/// <summary>
		/// アノテーションデータを評価する
		/// </summary>
		/// <param name="i_favoriteData">対象アノテーション</param>
		/// <returns>有効かどうか</returns>
		internal static bool ValidateFavoriteAnnotationData(CDtFavoriteAnnotationData i_favoriteData)
		{
			bool isValid = false;

			try
			{
				if(null == i_favoriteData)
				{
					var exception = new ArgumentNullException("i_favoriteData");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				// 画像ファイルへのパスが有効かどうかを確認する
				if(Directory.Exists(Path.GetDirectoryName(i_favoriteData.FavoriteAnnotationImagePath)))
				{
					// Only the folder of the button image must exist here, not the image itself.
					// validateFavoriteAnnotationIndexData is the check that also requires the
					// file.
					isValid = true;
				}

				// アノテーションの各情報が有効かどうかを確認する
				if (isValid)
				{
					// With the folder present, each child is checked in turn. Missing settings
					// fail. Image and ImageStamp children fail unless their SourceFile exists. All
					// other types pass, and an entry with no children is valid.
					foreach (var favoriteAnnotationChild in i_favoriteData.FavoriteAnnotationChildList)
					{
						if(null != favoriteAnnotationChild.AnnotationSettings)
						{
							if (AnnotationTypes.Image != favoriteAnnotationChild.AnnotationSettings.AnnotationType &&
								AnnotationTypes.ImageStamp != favoriteAnnotationChild.AnnotationSettings.AnnotationType)
							{
								continue;
							}

							// The cast relies on Image and ImageStamp settings being
							// CDtImageAnnotationSettings, as analyzeFavoriteImageAnnotation
							// creates them.
							if (File.Exists((favoriteAnnotationChild.AnnotationSettings as CDtImageAnnotationSettings).SourceFile))
							{
								continue;
							}

							isValid = false;
						}
						else
						{
							isValid = false;
						}

						if (!isValid)
						{
							break;
						}
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}

			return isValid;
		}

		/// <summary>
		/// お気に入りアノテーションインデックスデータを書き込む
		/// </summary>
		/// <param name="i_favoriteAnnotationData">お気に入りアノテーション情報リスト</param>
		/// <param name="i_xmlFilePath">アノテーション情報ファイルへのパス</param>
		internal static void WriteFavoriteAnnotationIndex(IList<CDtFavoriteAnnotationData> i_favoriteAnnotationData, string i_xmlFilePath)
		{
			XmlDocument xmlDocument = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFavoriteAnnotationControl." + CIwLogger.GetMethodName("WriteFavoriteAnnotationIndex"),
					"Argument1 = {0} : Argument2 = {1}", i_favoriteAnnotationData, i_xmlFilePath);

				if(null == i_favoriteAnnotationData)
				{
					var exception = new ArgumentNullException("i_favoriteAnnotationData");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				if (string.IsNullOrEmpty(i_xmlFilePath))
				{
					var exception = new ArgumentNullException("i_xmlFilePath");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				// The file must already exist; this method appends to it and never creates it.
				if(!File.Exists(i_xmlFilePath))
				{
					var exception = new FileNotFoundException("i_xmlFilePath");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				xmlDocument = new XmlDocument();
				CIwFile.Load(ref xmlDocument, i_xmlFilePath);
				// The first IndexList element receives the new entries at its end. Existing
				// entries with the same ID are not looked for here; RegisterFavoriteAnnotation
				// removes them beforehand.
				var indexNode = xmlDocument.DocumentElement.GetElementsByTagName(DtFavoriteAnnotationFileTag.IndexList.ToString())[0];
				foreach (var indexData in i_favoriteAnnotationData)
				{
					XmlNode dataNode = MakeFavoriteAnnotationDocumentNode(xmlDocument, XmlNodeType.Element, DtFavoriteAnnotationFileTag.IndexData.ToString());
					XmlNode idNode = MakeFavoriteAnnotationDocumentNode(xmlDocument, XmlNodeType.Element, DtFavoriteAnnotationFileTag.FavoriteIndexID.ToString());
					idNode.InnerText = indexData.FavoriteAnnotationID;
					dataNode.AppendChild(idNode);
					// An empty or null name writes no FavoriteName element, which
					// ReadFavoriteAnnotationIndex reads back as an empty string.
					if (!string.IsNullOrEmpty(indexData.FavoriteName))
					{
						XmlNode nameNode = MakeFavoriteAnnotationDocumentNode(xmlDocument, XmlNodeType.Element, DtFavoriteAnnotationFileTag.FavoriteName.ToString());
						nameNode.InnerText = indexData.FavoriteName;
						dataNode.AppendChild(nameNode);
					}
					indexNode.AppendChild(dataNode);
				}

				CIwFile.Save(xmlDocument, i_xmlFilePath);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				xmlDocument = null;
				CDtDefines.LOGGER.LogFunctionEnd("CDtFavoriteAnnotationControl." + CIwLogger.GetMethodName("WriteFavoriteAnnotationIndex"), null);
			}
		}

		/// <summary>
		/// お気に入りアノテーションデータを書き込む
		/// </summary>
		/// <param name="i_favoriteAnnotationData">お気に入りアノテーション情報リスト</param>
		/// <param name="i_xmlFilePath">アノテーション情報ファイルへのパス</param>
		internal static void WriteFavoriteAnnotationData(IList<CDtFavoriteAnnotationData> i_favoriteAnnotationData, string i_xmlFilePath)
		{
			XmlDocument xmlDocument = null;
			XmlTextReader textReader = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFavoriteAnnotationControl." + CIwLogger.GetMethodName("WriteFavoriteAnnotationData"),
					"Argument1 = {0} : Argument2 = {1}", i_favoriteAnnotationData, i_xmlFilePath);

				if (null == i_favoriteAnnotationData)
				{
					var exception = new ArgumentNullException("i_favoriteAnnotationData");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				if (string.IsNullOrEmpty(i_xmlFilePath))
				{
					var exception = new ArgumentNullException("i_xmlFilePath");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				if (!File.Exists(i_xmlFilePath))
				{
					var exception = new FileNotFoundException("i_xmlFilePath");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				xmlDocument = new XmlDocument();
				CIwFile.Load(ref xmlDocument, i_xmlFilePath);
				// New blocks are appended at the end of the first FavoriteAnnotationData section.
				var annoataionNode = xmlDocument.DocumentElement.GetElementsByTagName(DtFavoriteAnnotationFileTag.FavoriteAnnotationData.ToString())[0];
				foreach (var annotationData in i_favoriteAnnotationData)
				{
					XmlNode dataNode = MakeFavoriteAnnotationDocumentNode(xmlDocument, XmlNodeType.Element, DtFavoriteAnnotationFileTag.FavoriteAnnotationList.ToString());
					XmlNode idNode = MakeFavoriteAnnotationDocumentNode(xmlDocument, XmlNodeType.Element, DtFavoriteAnnotationFileTag.FavoriteDataID.ToString());
					idNode.InnerText = annotationData.FavoriteAnnotationID;
					dataNode.AppendChild(idNode);
					XmlNode caretModeNode = MakeFavoriteAnnotationDocumentNode(xmlDocument, XmlNodeType.Element, DtFavoriteAnnotationFileTag.CaretMode.ToString());
					// CaretMode and IsFreeInsert are stored with their ToString forms, which
					// Enum.Parse and Boolean.Parse in analyzeFavoriteAnnotationXMLData read back.
					caretModeNode.InnerText = annotationData.CaretMode.ToString();
					dataNode.AppendChild(caretModeNode);
                    XmlNode isFreeInsertNode = MakeFavoriteAnnotationDocumentNode(xmlDocument, XmlNodeType.Element, DtFavoriteAnnotationFileTag.IsFreeInsert.ToString());
                    isFreeInsertNode.InnerText = annotationData.IsFreeInsert.ToString();
                    dataNode.AppendChild(isFreeInsertNode);
					annoataionNode.AppendChild(dataNode);
					foreach (CDtFavoriteAnnotationChildData child in annotationData.FavoriteAnnotationChildList)
					{
						// Each child serializes itself to an XML fragment. The parser context maps
						// the empty prefix to the XAML namespace, so unprefixed elements in the
						// fragment are read into that namespace and match the rest of the file
						// once imported.
						string childData = child.ToXml();
						var xamlNamespaceManager = new XmlNamespaceManager(new NameTable());
						xamlNamespaceManager.AddNamespace(string.Empty, XAML_XML_NAMESPACE);
						var xmlParserContext = new XmlParserContext(null, xamlNamespaceManager, null, XmlSpace.None);
						textReader = new XmlTextReader(childData, XmlNodeType.Element, xmlParserContext);
						
						XmlDocument xdChild = new XmlDocument();
						xdChild.Load(textReader);
						// Only the first FavoriteAnnotationChildData element of the fragment is
						// taken. ImportNode deep-copies it into the target document, because a
						// node created by another XmlDocument cannot be appended directly.
						XmlNode actualNode = xdChild.GetElementsByTagName(Common.FavoriteAnnotationSettingTags.FavoriteAnnotationChildData.ToString())[0];
						XmlNode importedChild = xmlDocument.ImportNode(actualNode, true);

						dataNode.AppendChild(importedChild);
						// The reader is closed after each child; the finally closes a reader left
						// open when an exception interrupts the loop.
						textReader.Close();
						textReader = null;
					}
				}

				CIwFile.Save(xmlDocument, i_xmlFilePath);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				if (null != textReader)
				{
					textReader.Close();
					textReader = null;
				}
				xmlDocument = null;
				CDtDefines.LOGGER.LogFunctionEnd("CDtFavoriteAnnotationControl." + CIwLogger.GetMethodName("WriteFavoriteAnnotationData"), null);
			}
		}

		/// <summary>
		/// 指定されたお気に入りアノテーションインデックスを保持しているかどうかを判断する。
		/// </summary>
		/// <param name="i_favoriteAnnotationID">お気に入りアノテーションID</param>
		/// <returns>お気に入りアノテーションインデックスを保持しているかどうか</returns>
		internal bool HasFavoriteAnnotationIndex(string i_favoriteAnnotationID)
		{
			bool hasIndex = false;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtFavoriteAnnotationControl." + CIwLogger.GetMethodName("HasFavoriteAnnotationIndex"),
					"Argument1 = {0}", i_favoriteAnnotationID);

				if(string.IsNullOrEmpty(i_favoriteAnnotationID))
				{
					var exception = new ArgumentNullException("i_favoriteAnnotationID");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				// Searches the cached list only, never the file. Its answer depends on what
				// Initialize, SetFavoriteAnnotationData or GetFavoriteAnnotationData last stored
				// there.
				foreach(var favoriteData in m_favoriteAnnotationDataList)
				{
					if(0 == string.CompareOrdinal(favoriteData.FavoriteAnnotationID, i_favoriteAnnotationID))
					{
						hasIndex = true;
						break;
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd("CDtFavoriteAnnotationControl." + CIwLogger.GetMethodName("HasFavoriteAnnotationIndex"), "Return = {0}", hasIndex);
			}

			return hasIndex;
		}

		/// <summary>
		/// お気に入りデータノードを取得する
		/// </summary>
		/// <param name="i_parentNode">親ノード</param>
		/// <param name="i_nodeName">取得対象のノード名</param>
		/// <returns>取得ノード</returns>
		internal static XmlNode GetFavoriteAnnotationNode(XmlNode i_parentNode, string i_nodeName)
		{
			XmlNode node = null;
			try
			{
				XmlNamespaceManager favoriteAnnotationNameSpaceManager = new XmlNamespaceManager(new NameTable());
				favoriteAnnotationNameSpaceManager.AddNamespace("x", XAML_XML_NAMESPACE);
				// Selects the first direct child with that local name in the XAML namespace, or
				// returns null. The prefix x exists only in this namespace manager, so the file
				// itself needs no prefix.
				node = i_parentNode.SelectSingleNode("x:" + i_nodeName, favoriteAnnotationNameSpaceManager);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}

			return node;
		}

		/// <summary>
		/// 指定されたお気に入りアノテーションデータを保持しているかどうかを判断する。
		/// </summary>
		/// <param name="i_favoriteAnnotationID">お気に入りアノテーションID</param>
		/// <param name="i_xmlFilePath">アノテーション情報ファイルへのパス</param>
		/// <returns>お気に入りアノテーションデータを保持しているかどうか</returns>
		private bool hasFavoriteAnnotationData(string i_favoriteAnnotationID, string i_xmlFilePath)
		{
			bool hasData = false;
			XmlDocument xmlDocument = null;

			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_favoriteAnnotationID:{0}, i_xmlFilePath{1}", i_favoriteAnnotationID, i_xmlFilePath);

				if (string.IsNullOrEmpty(i_favoriteAnnotationID))
				{
					var exception = new ArgumentNullException("i_favoriteAnnotationID");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				if (string.IsNullOrEmpty(i_xmlFilePath))
				{
					var exception = new ArgumentNullException("i_xmlFilePath");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				xmlDocument = new XmlDocument();
				CIwFile.Load(ref xmlDocument, i_xmlFilePath);

				// Looks at every FavoriteDataID element in the file, wherever it sits, and reports
				// a match on ordinal equality.
				var nodeList = xmlDocument.DocumentElement.GetElementsByTagName(DtFavoriteAnnotationFileTag.FavoriteDataID.ToString());
				if(null != nodeList)
				{
					foreach (XmlNode node in nodeList)
					{
						if (0 == string.CompareOrdinal(i_favoriteAnnotationID, node.InnerText))
						{
							hasData = true;
							break;
						}
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				xmlDocument = null;
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Result:{0}", hasData);
			}

			return hasData;
		}

		/// <summary>
		/// お気に入りアノテーション情報ファイルから基本情報を読む
		/// </summary>
		/// <param name="i_xmlFilePath">お気に入りアノテーション情報ファイルへのパス</param>
		/// <param name="o_favoriteFileVersion">お気に入りアノテーションXMLのファイルバージョン</param>
		/// <param name="o_favoriteButtonSize">お気に入りボタンサイズ</param>
		private static void readFavoriteAnnotationBaseData(string i_xmlFilePath, out string o_favoriteFileVersion, out System.Windows.Size o_favoriteButtonSize)
		{
			XmlDocument xmlDocument = null;
			try
			{
				if (string.IsNullOrEmpty(i_xmlFilePath))
				{
					var exception = new ArgumentNullException("i_xmlFilePath");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				xmlDocument = new XmlDocument();
				CIwFile.Load(ref xmlDocument, i_xmlFilePath);

				System.Xml.XmlElement xmlElement = xmlDocument.DocumentElement;

				// Uses the first Version element. A file without one makes the indexer return null
				// and the dereference throw, which the catch logs and rethrows before either out
				// value is assigned.
				System.Xml.XmlNode fileVersionNode = xmlElement.GetElementsByTagName(DtFavoriteAnnotationFileTag.Version.ToString())[0];
				o_favoriteFileVersion = fileVersionNode.InnerText;

				System.Xml.XmlNode buttonSizeNode = xmlElement.GetElementsByTagName(DtFavoriteAnnotationFileTag.ButtonSize.ToString())[0];
				System.Windows.Size favoriteButtonSize = new Size();
				// Width and Height are parsed with the invariant culture, so 50.00 reads as 50
				// regardless of locale. A missing child leaves that side at 0, and unrecognised
				// children are ignored.
				foreach (XmlNode childNode in buttonSizeNode.ChildNodes)
				{
					if (0 == string.CompareOrdinal(childNode.Name, DtFavoriteAnnotationFileTag.Width.ToString()))
					{
						favoriteButtonSize.Width = Convert.ToDouble(childNode.InnerText, CultureInfo.InvariantCulture);
					}
					else if (0 == string.CompareOrdinal(childNode.Name, DtFavoriteAnnotationFileTag.Height.ToString()))
					{
						favoriteButtonSize.Height = Convert.ToDouble(childNode.InnerText, CultureInfo.InvariantCulture);
					}
				}
				o_favoriteButtonSize = favoriteButtonSize;
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				xmlDocument = null;
			}
		}

		private static bool validateFavoriteAnnotationIndexData(CDtFavoriteAnnotationData i_favoriteIndexData)
		{
			bool isValid = false;
			try
			{
				if(null == i_favoriteIndexData)
				{
					var exception = new ArgumentNullException("i_favoriteIndexData");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				// サムネイルデータが検索できるかどうかを確認する
				if(Directory.Exists(Path.GetDirectoryName(i_favoriteIndexData.FavoriteAnnotationImagePath)))
				{
					// Valid only when both the folder and the image file exist; a missing folder
					// keeps false without checking the file.
					isValid = File.Exists(i_favoriteIndexData.FavoriteAnnotationImagePath);
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}

			return isValid;
		}

		/// <summary>
		/// お気に入りデータファイルからお気に入りデータを削除する
		/// </summary>
		/// <param name="i_favoriteAnnotationIDList">お気に入りアノテーションIDリスト</param>
		/// <param name="i_xmlFilePath">アノテーション情報ファイルへのパス</param>
		/// <param name="i_isIndexData">お気に入りアノテーションインデックス情報かどうか</param>
		private void deleteFavoriteAnnotationData(IList<string> i_favoriteAnnotationIDList, string i_xmlFilePath, bool i_isIndexData)
		{
			XmlDocument xmlDocument = null;

			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_favoriteAnnotationIDList:{0}, i_xmlFilePath:{1}, i_isIndexData:{2}", i_favoriteAnnotationIDList, i_xmlFilePath, i_isIndexData);

				if (null == i_favoriteAnnotationIDList)
				{
					var exception = new ArgumentNullException("i_favoriteAnnotationIDList");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				if (string.IsNullOrEmpty(i_xmlFilePath))
				{
					var exception = new ArgumentNullException("i_xmlFilePath");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				if(!File.Exists(i_xmlFilePath))
				{
					var exception = new FileNotFoundException("i_xmlFilePath");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				string parentDataName = null;
				string idDataName = null;

				// The flag picks the section. True targets the IndexData children of IndexList by
				// FavoriteIndexID; false targets the FavoriteAnnotationList children of
				// FavoriteAnnotationData by FavoriteDataID.
				if(i_isIndexData)
				{
					parentDataName = DtFavoriteAnnotationFileTag.IndexList.ToString();
					idDataName = DtFavoriteAnnotationFileTag.FavoriteIndexID.ToString();
				}
				else
				{
					parentDataName = DtFavoriteAnnotationFileTag.FavoriteAnnotationData.ToString();
					idDataName = DtFavoriteAnnotationFileTag.FavoriteDataID.ToString();
				}

				xmlDocument = new XmlDocument();
				CIwFile.Load(ref xmlDocument, i_xmlFilePath);
				var parentNode = xmlDocument.DocumentElement.GetElementsByTagName(parentDataName)[0];
				var parentChildNodeList = parentNode.ChildNodes;
				// Matches are collected first and removed afterwards, because ChildNodes is a live
				// list and removing inside the foreach would shift the nodes still to be visited.
				var deleteTargetNodeList = new List<XmlNode>();

				foreach (XmlNode parentChildNode in parentChildNodeList)
				{
					var isAddTarget = false;

					foreach (XmlNode parentChildGrandChildNode in parentChildNode.ChildNodes)
					{
						// Grandchildren are compared by qualified name; since the elements are
						// unprefixed, that equals the plain tag name.
						if(0 == string.CompareOrdinal(idDataName, parentChildGrandChildNode.Name))
						{
							foreach (var favoriteAnnotationID in i_favoriteAnnotationIDList)
							{
								if(0 == string.CompareOrdinal(favoriteAnnotationID, parentChildGrandChildNode.InnerText))
								{
									// A block is added at most once: the ID loop breaks on its
									// first match, and isAddTarget ends the scan of that block's
									// children. For IDs [b] and blocks with IDs a, b and b, both b
									// blocks are removed.
									deleteTargetNodeList.Add(parentChildNode);
									isAddTarget = true;
									break;
								}
							}
						}

						if(isAddTarget)
						{
							break;
						}
					}
				}

				foreach (XmlNode deleteTargetNode in deleteTargetNodeList)
				{
					parentNode.RemoveChild(deleteTargetNode);
				}
				// The file is saved even when nothing matched.
				CIwFile.Save(xmlDocument, i_xmlFilePath);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				xmlDocument = null;
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
			}
		}

		/// <summary>
		/// お気に入りアノテーション情報ファイルの有効性を確認し、
		/// 不当だった場合は修正する
		/// </summary>
		/// <param name="i_xmlFilePath">アノテーション情報ファイルへのパス</param>
		private void validateFavoriteAnnotationDataFile(string i_xmlFilePath)
		{
			XmlDocument xmlDocument = null;
			MemoryStream baseDataStream = null;
			System.Xml.XmlReader textReader = null;
			MemoryStream textDataStream = null;
			try
			{
				if (string.IsNullOrEmpty(i_xmlFilePath))
				{
					var exception = new ArgumentNullException("i_xmlFilePath");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				xmlDocument = new XmlDocument();
				baseDataStream = new MemoryStream();
				// The skeleton is written to memory and a schema is inferred from it, so the
				// expected shape follows makeFavoriteAnnotationBaseData.
				makeFavoriteAnnotationDataFile(baseDataStream);
				System.Xml.Schema.XmlSchemaSet schemaSet = makeFavoriteAnnotationSchemaFile(baseDataStream);
				XmlReaderSettings readerSettings = new XmlReaderSettings();
				readerSettings.Schemas.Add(schemaSet);
				// Files built here carry an internal DTD subset, and XmlReaderSettings prohibits
				// DTDs by default, so parsing must be allowed. With XmlResolver null, no external
				// resources are fetched.
				readerSettings.DtdProcessing = DtdProcessing.Parse;
				readerSettings.XmlResolver = null;
				readerSettings.ValidationType = ValidationType.Schema;
				// Schema errors surface as InvalidDataException thrown from this handler, which
				// aborts the load below.
				readerSettings.ValidationEventHandler += xmlFileValidationEventHandler;

				var reviseData = new XmlDocument();

				try
				{
					CIwFile.Load(ref reviseData, i_xmlFilePath);
				}
				catch (XmlException exception)
				{
					// Since the skeleton is validated in place of the unreadable file, this method
					// returns normally in that case and the file on disk stays as it is;
					// CheckDamagedFile is the method that deletes such a file.
					CDtDefines.LOGGER.LogErrorException(exception);

					// XMLファイルのデータが不正の場合は、基本情報を検証対象とする。
					reviseData = makeFavoriteAnnotationBaseData();
				}

				textDataStream = new MemoryStream();
				// The document is saved to memory and read again through the validating reader,
				// because validation happens while reading. The loaded result is discarded, so
				// this method only throws or returns.
				reviseData.Save(textDataStream);
				textDataStream.Seek(0, SeekOrigin.Begin);
				textReader = XmlReader.Create(textDataStream, readerSettings);
				xmlDocument.Load(textReader);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
                if (textReader != null)
                {
                    textReader.Close();
                    textReader = null;
                    textDataStream = null;
                }
                if (textDataStream != null)
                {
                    textDataStream.Close();
                    textDataStream = null;
                }
                if (baseDataStream != null)
                {
                    baseDataStream.Close();
                    baseDataStream = null;
                }
				xmlDocument = null;
			}
		}

		/// <summary>
		/// XMLファイルからのエラーデータ受け取り関数
		/// </summary>
		/// <param name="i_sender">送信元</param>
		/// <param name="i_args">エラーデータ</param>
		private void xmlFileValidationEventHandler(object i_sender, System.Xml.Schema.ValidationEventArgs i_args)
		{
			switch (i_args.Severity)
			{
				case System.Xml.Schema.XmlSeverityType.Error:
					{
						// Throwing from the handler stops the validating read and propagates
						// through XmlDocument.Load to the public caller.
						var exception = new InvalidDataException(i_args.Message);
						CDtDefines.LOGGER.LogError("{0}", exception.Message);
						throw exception;
					}

				case System.Xml.Schema.XmlSeverityType.Warning:
					// Warnings do not stop the read; they are only logged.
					CDtDefines.LOGGER.LogWarning("{0}", i_args.Message);
					break;
			}
		}

		/// <summary>
		/// お気に入りアノテーションXMLデータをCDtFavoriteAnnotationDataに移し替える。
		/// </summary>
		/// <param name="io_favoriteData">移し替え先のデータ情報</param>
		/// <param name="i_favoriteAnnotationChildNode">お気に入りアノテーションXMLデータ情報</param>
		private static void analyzeFavoriteAnnotationXMLData(CDtFavoriteAnnotationData io_favoriteData, XmlNode i_favoriteAnnotationChildNode)
		{
			try
			{
				if (null == io_favoriteData)
				{
					var exception = new ArgumentNullException("io_favoriteData");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				if (null == i_favoriteAnnotationChildNode)
				{
					var exception = new ArgumentNullException("i_favoriteAnnotationChildNode");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				// Walks the children of one FavoriteAnnotationList block. Each
				// FavoriteAnnotationChildData becomes one child entry chosen by its
				// AnnotationType, while CaretMode and IsFreeInsert set the entry's fields.
				// FavoriteDataID and any other element are ignored.
				foreach (System.Xml.XmlNode childNode in i_favoriteAnnotationChildNode.ChildNodes)
				{
					if (0 == string.CompareOrdinal(childNode.Name, DtFavoriteAnnotationFileTag.FavoriteAnnotationChildData.ToString()))
					{
						foreach (XmlNode grandChildNode in childNode.ChildNodes)
						{
							if(0 == string.CompareOrdinal(grandChildNode.Name, DtFavoriteAnnotationFileTag.AnnotationType.ToString()))
							{
								var tagValue = grandChildNode.InnerText;
								AnnotationTypes annotationTypes;
								// Text that Enum.TryParse rejects is mapped to Unknown and so
								// reaches the default branch.
								if (!Enum.TryParse<AnnotationTypes>(tagValue, out annotationTypes))
								{
									annotationTypes = AnnotationTypes.Unknown;
								}

								// The whole FavoriteAnnotationChildData node is passed on, not the
								// type element, because the handlers read its other children.
								switch (annotationTypes)
								{
									case AnnotationTypes.Text:		// 「テキスト」アノテーション
									case AnnotationTypes.Highlight:	// 「ハイライト」アノテーション
									case AnnotationTypes.StickyNoteL:		// 「付箋」アノテーション
									case AnnotationTypes.TextBox:	// 「吹き出し」アノテーション
										analyzeFavoriteTextAnnotation(io_favoriteData, annotationTypes, childNode);
										break;
									case AnnotationTypes.TextMemo:	// 「テキストメモ」アノテーション
										analyzeFavoriteTextMemoAnnotation(io_favoriteData, annotationTypes, childNode);
										break;
									case AnnotationTypes.Line:			// 「直線」アノテーション
									case AnnotationTypes.Arrow:		// 「矢印」アノテーション
										analyzeFavoriteLineAnnotation(io_favoriteData, annotationTypes, childNode);
										break;
									case AnnotationTypes.RectAngle:	// 「四角」アノテーション
									case AnnotationTypes.Ellipse:		// 「円」アノテーション
									case AnnotationTypes.Polygon:		// 「多角形」アノテーション
									case AnnotationTypes.Polyline:	// 「ポリライン」アノテーション
									case AnnotationTypes.Ink:	// 「フリーハンド」アノテーション
									case AnnotationTypes.Marker:	// 「蛍光ペン」アノテーション
									case AnnotationTypes.Squiggly:		// 「波線」アノテーション
										analyzeFavoriteShapeAnnotation(io_favoriteData, annotationTypes, childNode);
										break;
									case AnnotationTypes.Image:		// 「画像」アノテーション
									case AnnotationTypes.ImageStamp:	// 「画像スタンプ」アノテーション
										analyzeFavoriteImageAnnotation(io_favoriteData, annotationTypes, childNode);
										break;
									case AnnotationTypes.HorizontalTextStampV410:		// 「テキストスタンプ」アノテーション
									case AnnotationTypes.VerticalTextStampV410:	// 「カウント」アノテーション
										analyzeFavoriteTextStampAnnotation(io_favoriteData, annotationTypes, childNode);
										break;
									case AnnotationTypes.DateStamp:	// 「日付スタンプ」アノテーション
										analyzeFavoriteDateStampAnnotation(io_favoriteData, annotationTypes, childNode);
										break;
									default:
										// 不明なアノテーションの場合、子アノテーション情報に、不明なアノテーションであることが
										// わかる特殊な情報を追加する
										var childData = new CDtFavoriteAnnotationChildData();
										// CDtUnknownAnnotationSettings is the marker
										// GetFavoriteAnnotationData looks for before rejecting the
										// read with InvalidDataException.
										childData.AnnotationSettings = new CDtUnknownAnnotationSettings(AnnotationTypes.Unknown);
										io_favoriteData.FavoriteAnnotationChildList.Add(childData);
										break;
								}
							}
						}
					}
					else if (0 == string.CompareOrdinal(childNode.Name, DtFavoriteAnnotationFileTag.CaretMode.ToString()))
					{
						// Enum.Parse throws on text that is not a CaretMode name or number, which
						// fails the whole read.
						io_favoriteData.CaretMode = (CaretMode)Enum.Parse(typeof(CaretMode), childNode.InnerText);
					}
                    else if (0 == string.CompareOrdinal(childNode.Name, DtFavoriteAnnotationFileTag.IsFreeInsert.ToString()))
                    {
                        // Boolean.Parse accepts True or False in any letter case and throws on
                        // other text.
                        io_favoriteData.IsFreeInsert = Boolean.Parse(childNode.InnerText);
                    }
                }
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
		}

		/// <summary>
		/// テキストアノテーション情報を解析してxml情報に変換し、お気に入りアノテーションデータ情報に保存する
		/// </summary>
		/// <param name="io_favoriteData">お気に入りアノテーションデータ</param>
		/// <param name="i_favoriteAnnotationType">アノテーションタイプ</param>
		/// <param name="i_favoriteAnnotationChildNode">変換対象のBindingデータ</param>
		private static void analyzeFavoriteTextAnnotation(CDtFavoriteAnnotationData io_favoriteData, AnnotationTypes i_favoriteAnnotationType, XmlNode i_favoriteAnnotationChildNode)
		{
			try
			{
				if (null == io_favoriteData)
				{
					var exception = new ArgumentNullException("io_favoriteData");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				if (null == i_favoriteAnnotationChildNode)
				{
					var exception = new ArgumentNullException("i_favoriteAnnotationChildNode");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				// makeFavoriteChildData first copies the shared double and string values and the
				// paragraph and ink lists from the same node; the loop below then adds the
				// type-specific settings.
				var childData = makeFavoriteChildData(i_favoriteAnnotationChildNode);
				System.Xml.XmlNodeList childPropertyList = i_favoriteAnnotationChildNode.ChildNodes;
				CDtShapePropertySettings shapePropertySettings = null;
				var textSettings = new CDtTextAnnotationSettings(i_favoriteAnnotationType);
				foreach (var childProperty in childPropertyList)
				{
					if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.ShapeSettings.ToString()))
					{
						shapePropertySettings = makeShapePropertySettingsData((XmlNode)childProperty);
					}
					else if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.ColorOpacity.ToString()))
					{
						// makeTextSettingsData builds a temporary settings object that sets only
						// the property named by the element, so only its ColorOpacity is copied.
						// For a ColorOpacity element holding 0.5, that value is 0.5.
						var data = makeTextSettingsData((XmlNode)childProperty, i_favoriteAnnotationType);
						textSettings.ColorOpacity = data.ColorOpacity;
					}
				}
				// Without a ShapeSettings element, ShapeSettings stays null.
				textSettings.ShapeSettings = shapePropertySettings;
				childData.AnnotationSettings = textSettings;
				io_favoriteData.FavoriteAnnotationChildList.Add(childData);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
		}

		/// <summary>
		/// テキストメモアノテーション情報を解析してxml情報に変換し、お気に入りアノテーションデータ情報に保存する
		/// </summary>
		/// <param name="io_favoriteData">お気に入りアノテーションデータ</param>
		/// <param name="i_favoriteAnnotationType">アノテーションタイプ</param>
		/// <param name="i_favoriteAnnotationChildNode">変換対象のBindingデータ</param>
		private static void analyzeFavoriteTextMemoAnnotation(CDtFavoriteAnnotationData io_favoriteData, AnnotationTypes i_favoriteAnnotationType, XmlNode i_favoriteAnnotationChildNode)
		{
			try
			{
				if (null == io_favoriteData)
				{
					var exception = new ArgumentNullException("io_favoriteData");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				if (null == i_favoriteAnnotationChildNode)
				{
					var exception = new ArgumentNullException("i_favoriteAnnotationChildNode");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				var childData = makeFavoriteChildData(i_favoriteAnnotationChildNode);
				System.Xml.XmlNodeList childPropertyList = i_favoriteAnnotationChildNode.ChildNodes;
				CDtShapePropertySettings shapePropertySettings = null;
				CDtLineAnnotationSettings lineSettings = null;
				var textMemoSettings = new CDtTextMemoAnnotationSettings(i_favoriteAnnotationType);
				foreach (var childProperty in childPropertyList)
				{
					if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.ShapeSettings.ToString()))
					{
						shapePropertySettings = makeShapePropertySettingsData((XmlNode)childProperty);
					}
					else if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.LineStartType.ToString()))
					{
						// The line settings built from the LineStartType element supply only that
						// one value.
						lineSettings = makeLineSettingsData((XmlNode)childProperty, i_favoriteAnnotationType);
					}
					else if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.ColorOpacity.ToString()))
					{
						var data = makeTextMemoSettingsData((XmlNode)childProperty, i_favoriteAnnotationType);
						textMemoSettings.ColorOpacity = data.ColorOpacity;
					}
				}

				textMemoSettings.ShapeSettings = shapePropertySettings;
				// lineSettings is dereferenced here, so a text-memo block needs a LineStartType
				// element; without one this throws NullReferenceException, which is logged and
				// rethrown.
				textMemoSettings.LineStartType = lineSettings.LineStartType;
				childData.AnnotationSettings = textMemoSettings;
				io_favoriteData.FavoriteAnnotationChildList.Add(childData);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
		}

		/// <summary>
		/// ラインアノテーション情報を解析してxml情報に変換し、お気に入りアノテーションデータ情報に保存する
		/// </summary>
		/// <param name="io_favoriteData">お気に入りアノテーションデータ</param>
		/// <param name="i_favoriteAnnotationType">アノテーションタイプ</param>
		/// <param name="i_favoriteAnnotationChildNode">変換対象のBindingデータ</param>
		private static void analyzeFavoriteLineAnnotation(CDtFavoriteAnnotationData io_favoriteData, AnnotationTypes i_favoriteAnnotationType, XmlNode i_favoriteAnnotationChildNode)
		{
			try
			{
				if (null == io_favoriteData)
				{
					var exception = new ArgumentNullException("io_favoriteData");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				if (null == i_favoriteAnnotationChildNode)
				{
					var exception = new ArgumentNullException("i_favoriteAnnotationChildNode");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				var childData = makeFavoriteChildData(i_favoriteAnnotationChildNode);
				System.Xml.XmlNodeList childPropertyList = i_favoriteAnnotationChildNode.ChildNodes;
				CDtShapePropertySettings shapePropertySettings = null;
				var lineSettings = new CDtLineAnnotationSettings(i_favoriteAnnotationType);
				foreach (var childProperty in childPropertyList)
				{
					if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.ShapeSettings.ToString()))
					{
						shapePropertySettings = makeShapePropertySettingsData((XmlNode)childProperty);
					}
					else if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.LineStartType.ToString()))
					{
						// Each line element builds its own temporary settings, and only the
						// property that element set is copied: LineStartType, LineEndType or
						// ColorOpacity.
						var data = makeLineSettingsData((XmlNode)childProperty, i_favoriteAnnotationType);
						lineSettings.LineStartType = data.LineStartType;
					}
					else if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.LineEndType.ToString()))
					{
						var data = makeLineSettingsData((XmlNode)childProperty, i_favoriteAnnotationType);
						lineSettings.LineEndType = data.LineEndType;
					}
					else if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.ColorOpacity.ToString()))
					{
						var data = makeLineSettingsData((XmlNode)childProperty, i_favoriteAnnotationType);
						lineSettings.ColorOpacity = data.ColorOpacity;
					}
				}
				// A missing ShapeSettings element leaves ShapeSettings null; the start, end and
				// opacity values keep their constructor defaults when their elements are absent.
				lineSettings.ShapeSettings = shapePropertySettings;
				childData.AnnotationSettings = lineSettings;
				io_favoriteData.FavoriteAnnotationChildList.Add(childData);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
		}

		/// <summary>
		/// シェイプアノテーション情報を解析してxml情報に変換し、お気に入りアノテーションデータ情報に保存する
		/// </summary>
		/// <param name="io_favoriteData">お気に入りアノテーションデータ</param>
		/// <param name="i_favoriteAnnotationType">アノテーションタイプ</param>
		/// <param name="i_favoriteAnnotationChildNode">変換対象のBindingデータ</param>
		private static void analyzeFavoriteShapeAnnotation(CDtFavoriteAnnotationData io_favoriteData, AnnotationTypes i_favoriteAnnotationType, XmlNode i_favoriteAnnotationChildNode)
		{
			try
			{
				if (null == io_favoriteData)
				{
					var exception = new ArgumentNullException("io_favoriteData");
					// Unlike the sibling methods, the argument errors here are logged with the
					// exception object, and the catch below logs them a second time.
					CDtDefines.LOGGER.LogErrorException(exception);
					throw exception;
				}

				if (null == i_favoriteAnnotationChildNode)
				{
					var exception = new ArgumentNullException("i_favoriteAnnotationChildNode");
					CDtDefines.LOGGER.LogErrorException(exception);
					throw exception;
				}

				var childData = makeFavoriteChildData(i_favoriteAnnotationChildNode);
				System.Xml.XmlNodeList childPropertyList = i_favoriteAnnotationChildNode.ChildNodes;
                CDtShapePropertySettings shapePropertySettings = null;
                var shapeSettings = new CDtShapeAnnotationSettings(i_favoriteAnnotationType);
				foreach (var childProperty in childPropertyList)
				{
					if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.ShapeSettings.ToString()))
					{
						shapePropertySettings = makeShapePropertySettingsData((XmlNode)childProperty);
					}
					else if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.ColorOpacity.ToString()))
					{
						// Only ColorOpacity is copied from the temporary settings, which set just
						// the double property named by the element.
						var data = makeShapeSettingsData((XmlNode)childProperty, i_favoriteAnnotationType);
						shapeSettings.ColorOpacity = data.ColorOpacity;
					}
				}
				shapeSettings.ShapeSettings = shapePropertySettings;
				childData.AnnotationSettings = shapeSettings;
				io_favoriteData.FavoriteAnnotationChildList.Add(childData);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
		}

		/// <summary>
		/// 画像アノテーション情報を解析してxml情報に変換し、お気に入りアノテーションデータ情報に保存する
		/// </summary>
		/// <param name="io_favoriteData">お気に入りアノテーションデータ</param>
		/// <param name="i_favoriteAnnotationType">アノテーションタイプ</param>
		/// <param name="i_favoriteAnnotationChildNode">変換対象のBindingデータ</param>
		private static void analyzeFavoriteImageAnnotation(CDtFavoriteAnnotationData io_favoriteData, AnnotationTypes i_favoriteAnnotationType, XmlNode i_favoriteAnnotationChildNode)
		{
			try
			{
				if (null == io_favoriteData)
				{
					var exception = new ArgumentNullException("io_favoriteData");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				if (null == i_favoriteAnnotationChildNode)
				{
					var exception = new ArgumentNullException("i_favoriteAnnotationChildNode");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				var childData = makeFavoriteChildData(i_favoriteAnnotationChildNode);
				XmlNodeList childPropertyList = i_favoriteAnnotationChildNode.ChildNodes;
				CDtShapePropertySettings shapePropertySettings = null;
				var imageSettings = new CDtImageAnnotationSettings(i_favoriteAnnotationType);
				foreach (var childProperty in childPropertyList)
				{
					if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.ShapeSettings.ToString()))
					{
						shapePropertySettings = makeShapePropertySettingsData((XmlNode)childProperty);
					}
					else if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.FileName.ToString()))
					{
						// FileName becomes SourceFile as a full path under the favourite's own
						// folder. With ID abc and text img.png, that is the neutral local
						// application data folder combined with Favorite, abc and img.png.
						var data = makeImageSettingsData((XmlNode)childProperty, io_favoriteData.FavoriteAnnotationID, i_favoriteAnnotationType);
						imageSettings.SourceFile = data.SourceFile;
					}
					else if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.ColorOpacity.ToString()))
					{
						var data = makeImageSettingsData((XmlNode)childProperty, io_favoriteData.FavoriteAnnotationID, i_favoriteAnnotationType);
						imageSettings.ColorOpacity = data.ColorOpacity;
					}
					else if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.StampID.ToString()))
					{
						// StampID is taken verbatim, without conversion.
						imageSettings.StampID = ((XmlNode)childProperty).InnerText;
					}
				}
				imageSettings.ShapeSettings = shapePropertySettings;
				childData.AnnotationSettings = imageSettings;
				io_favoriteData.FavoriteAnnotationChildList.Add(childData);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
		}

		/// <summary>
		/// 日付スタンプアノテーション情報を解析してxml情報に変換し、お気に入りアノテーションデータ情報に保存する
		/// </summary>
		/// <param name="io_favoriteData">お気に入りアノテーションデータ</param>
		/// <param name="i_favoriteAnnotationType">アノテーションタイプ</param>
		/// <param name="i_favoriteAnnotationChildNode">変換対象のBindingデータ</param>
		private static void analyzeFavoriteDateStampAnnotation(CDtFavoriteAnnotationData io_favoriteData, AnnotationTypes i_favoriteAnnotationType, XmlNode i_favoriteAnnotationChildNode)
		{
			try
			{
				if (null == io_favoriteData)
				{
					var exception = new ArgumentNullException("io_favoriteData");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				if (null == i_favoriteAnnotationChildNode)
				{
					var exception = new ArgumentNullException("i_favoriteAnnotationChildNode");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				var childData = makeFavoriteChildData(i_favoriteAnnotationChildNode);
				System.Xml.XmlNodeList childPropertyList = i_favoriteAnnotationChildNode.ChildNodes;
				CDtShapePropertySettings shapePropertySettings = null;
				var stampSettings = new CDtStampAnnotationSettings(i_favoriteAnnotationType);
				foreach (var childProperty in childPropertyList)
				{
					if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.ShapeSettings.ToString()))
					{
						shapePropertySettings = makeShapePropertySettingsData((XmlNode)childProperty);
					}
					else if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.DateSettingsData.ToString()))
					{
						// The date settings are built from all children of DateSettingsData,
						// including the calendar, by makeDateSettingsData.
						stampSettings.DateData = makeDateSettingsData((XmlNode)childProperty);
					}
					else if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.ColorOpacity.ToString()))
					{
						var data = makeDateStampSettingsData((XmlNode)childProperty, i_favoriteAnnotationType);
						stampSettings.ColorOpacity = data.ColorOpacity;
					}
					else if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.BlockDataList.ToString()))
					{
						var data = makeStampBlockSettingList((XmlNode)childProperty);
						// Block settings come as a list; blocks with no text are already dropped
						// by makeStampBlockSettingList.
						stampSettings.SetBlockSettingList(data);
					}
				}
				stampSettings.ShapeSettings = shapePropertySettings;
				childData.AnnotationSettings = stampSettings;
				io_favoriteData.FavoriteAnnotationChildList.Add(childData);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
		}

		/// <summary>
		/// テキストスタンプアノテーション情報を解析してxml情報に変換し、お気に入りアノテーションデータ情報に保存する
		/// </summary>
		/// <param name="io_favoriteData">お気に入りアノテーションデータ</param>
		/// <param name="i_favoriteAnnotationType">アノテーションタイプ</param>
		/// <param name="i_favoriteAnnotationChildNode">変換対象のBindingデータ</param>
		private static void analyzeFavoriteTextStampAnnotation(CDtFavoriteAnnotationData io_favoriteData, AnnotationTypes i_favoriteAnnotationType, XmlNode i_favoriteAnnotationChildNode)
		{
			try
			{
				if (null == io_favoriteData)
				{
					var exception = new ArgumentNullException("io_favoriteData");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				if (null == i_favoriteAnnotationChildNode)
				{
					var exception = new ArgumentNullException("i_favoriteAnnotationChildNode");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				var childData = makeFavoriteChildData(i_favoriteAnnotationChildNode);
				System.Xml.XmlNodeList childPropertyList = i_favoriteAnnotationChildNode.ChildNodes;
				CDtShapePropertySettings shapePropertySettings = null;
				var stampSettings = new CDtTextStampAnnotationSettings(i_favoriteAnnotationType);
				CDtTextStampAnnotationSettings tempData = null;
				// Box width and height are gathered in a local Size and assigned once after the
				// loop; a missing or empty element leaves that side at 0.
				var boxSize = new Size();
				foreach (var childProperty in childPropertyList)
				{
					if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.ShapeSettings.ToString()))
					{
						shapePropertySettings = makeShapePropertySettingsData((XmlNode)childProperty);
					}
					else if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.StampBoxType.ToString()))
					{
						var data = makeTextStampSettingsData((XmlNode)childProperty, i_favoriteAnnotationType);
						stampSettings.StampBoxType = data.StampBoxType;
					}
					else if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.DateSettingsData.ToString()))
					{
						stampSettings.DateData = makeDateSettingsData((XmlNode)childProperty);
					}
					else if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.ColorOpacity.ToString()))
					{
						var data = makeTextStampSettingsData((XmlNode)childProperty, i_favoriteAnnotationType);
						stampSettings.ColorOpacity = data.ColorOpacity;
					}
					else if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.StampID.ToString()))
					{
						stampSettings.StampID = ((XmlNode)childProperty).InnerText;
					}
					else if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.BlockDataList.ToString()))
					{
						var data = makeStampBlockSettingList((XmlNode)childProperty);
						stampSettings.SetBlockSettingList(data);
					}
					else if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.PaddingTopBottom.ToString()))
					{
						tempData = makeTextStampSettingsData((XmlNode)childProperty, i_favoriteAnnotationType);
						// The parsed padding is formatted back with the invariant culture and
						// checked by IsInvalidStampPaddingValue; a value it rejects becomes 0.0.
						if (CDtFileControlCommon.IsInvalidStampPaddingValue(tempData.PaddingTopBottom.ToString((CultureInfo.InvariantCulture))))
						{
							tempData.PaddingTopBottom = 0.0;
						}
						stampSettings.PaddingTopBottom = tempData.PaddingTopBottom;
					}
					else if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.PaddingLeftRight.ToString()))
					{
						tempData = makeTextStampSettingsData((XmlNode)childProperty, i_favoriteAnnotationType);
						if (CDtFileControlCommon.IsInvalidStampPaddingValue(tempData.PaddingLeftRight.ToString((CultureInfo.InvariantCulture))))
						{
							tempData.PaddingLeftRight = 0.0;
						}
						stampSettings.PaddingLeftRight = tempData.PaddingLeftRight;
					}
					else if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.BoxWidth.ToString()))
					{
						if (!string.IsNullOrEmpty(((XmlNode)childProperty).InnerText))
						{
							boxSize.Width = Convert.ToDouble(((XmlNode)childProperty).InnerText, CultureInfo.InvariantCulture);
						}
					}
					else if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.BoxHeight.ToString()))
					{
						if (!string.IsNullOrEmpty(((XmlNode)childProperty).InnerText))
						{
							boxSize.Height = Convert.ToDouble(((XmlNode)childProperty).InnerText, CultureInfo.InvariantCulture);
						}
					}
					else if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.RoundRatio.ToString()))
					{
						tempData = makeTextStampSettingsData((XmlNode)childProperty, i_favoriteAnnotationType);
						// tempData is reused across elements, and each temporary object carries
						// only the one value its element set.
						stampSettings.RoundRatio = tempData.RoundRatio;
					}
					else if (0 == string.CompareOrdinal(((XmlNode)childProperty).Name, FavoriteAnnotationSettingTags.StampType.ToString()))
					{
						tempData = makeTextStampSettingsData((XmlNode)childProperty, i_favoriteAnnotationType);
						stampSettings.StampType = tempData.StampType;
					}
				}
				// Applied after the loop, so Width and Height may appear in any order.
				stampSettings.BoxSize = boxSize;
				stampSettings.ShapeSettings = shapePropertySettings;
				childData.AnnotationSettings = stampSettings;
				io_favoriteData.FavoriteAnnotationChildList.Add(childData);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
		}

		/// <summary>
		/// お気に入りアノテーションチャイルドのデータ(CDtFavoriteAnnotationChildData)を作成する
		/// </summary>
		/// <param name="i_favoriteChildActualDataNode">お気に入りアノテーションチャイルドの実際のデータ(XmlNode)</param>
		/// <returns>お気に入りアノテーションチャイルドの実際のデータ(CDtFavoriteAnnotationChildData)</returns>
		private static CDtFavoriteAnnotationChildData makeFavoriteChildData(XmlNode i_favoriteChildActualDataNode)
		{
			CDtFavoriteAnnotationChildData retData = null;

			try
			{
				if (null == i_favoriteChildActualDataNode)
				{
					var exception = new ArgumentNullException("i_favoriteChildActualDataNode");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}
				retData = new CDtFavoriteAnnotationChildData();

				var retDataType = retData.GetType();
				foreach (XmlNode curFavoriteChild in i_favoriteChildActualDataNode.ChildNodes)
				{
					// ParagraphList is expected as the first child of TextParagraph and
					// PopupTextParagraph; makeParagraphList returns null for any other first
					// child.
					if (0 == string.CompareOrdinal(FavoriteAnnotationSettingTags.TextParagraph.ToString(), curFavoriteChild.Name))
					{
						var textParagraphList = makeParagraphList(curFavoriteChild.FirstChild);
						retData.SetTextParagraphList(textParagraphList);
						continue;
					}
					else if (0 == string.CompareOrdinal(FavoriteAnnotationSettingTags.PopupTextParagraph.ToString(), curFavoriteChild.Name))
					{
						var popupParagraphList = makeParagraphList(curFavoriteChild.FirstChild);
						retData.SetPopupParagraphList(popupParagraphList);
						continue;
					}
					else if (0 == string.CompareOrdinal(FavoriteAnnotationSettingTags.InkStrokeList.ToString(), curFavoriteChild.Name))
					{
						// The whole InkStrokeList element is passed, and each child with text
						// becomes one stroke.
						var inkStrokeList = makeInkStrokeList(curFavoriteChild);
						retData.SetInkStrokeList(inkStrokeList);
						continue;
					}

					// Any other element with text is matched by reflection to a public settable
					// property of the same name. Only double (invariant culture) and string
					// properties are filled, and elements without such a property are skipped. An
					// element named after a double property with text 12.5 sets it to 12.5.
					if (!string.IsNullOrEmpty(curFavoriteChild.InnerText))
					{
						var prop = retDataType.GetProperty(curFavoriteChild.Name);
						MethodInfo propSetMethod = null;
						if (null != prop)
						{
							propSetMethod = prop.GetSetMethod();
						}
						
						if (null != propSetMethod)
						{
							if (typeof(double) == prop.PropertyType)
							{
								prop.SetValue(retData, Convert.ToDouble(curFavoriteChild.InnerText, CultureInfo.InvariantCulture), null);
							}
							else if (typeof(string) == prop.PropertyType)
							{
								prop.SetValue(retData, curFavoriteChild.InnerText, null);
							}
						}
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}


			return retData;
		}

		/// <summary>
		/// ShapePropertyの設定データを作成する
		/// </summary>
		/// <param name="i_favoriteChildActualDataNode">お気に入りアノテーションチャイルドの実際のデータ(XmlNode)</param>
		/// <returns>ShapePropertyの設定データ</returns>
		private static CDtShapePropertySettings makeShapePropertySettingsData(XmlNode i_favoriteChildActualDataNode)
		{
			CDtShapePropertySettings retData = null;

			try
			{
				if (null == i_favoriteChildActualDataNode)
				{
					var exception = new ArgumentNullException("i_favoriteChildActualDataNode");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}
				retData = new CDtShapePropertySettings();

				var retDataType = retData.GetType();
				// Same reflection mapping as makeFavoriteChildData: element name to property name,
				// empty elements skipped, and unknown names ignored.
				foreach (XmlNode curFavoriteChild in i_favoriteChildActualDataNode.ChildNodes)
				{
					if (!string.IsNullOrEmpty(curFavoriteChild.InnerText))
					{
						var prop = retDataType.GetProperty(curFavoriteChild.Name);
						MethodInfo propSetMethod = null;
						if (null != prop)
						{
							propSetMethod = prop.GetSetMethod();
						}

						if (null != propSetMethod)
						{
							if (typeof(LineTypes) == prop.PropertyType)
							{
								var tagValue = curFavoriteChild.InnerText;
								// Enum.Parse is case-sensitive here and throws on an unknown
								// LineTypes name.
								var valueEnum = (LineTypes)Enum.Parse(typeof(LineTypes), tagValue);
								prop.SetValue(retData, valueEnum, null);
							}
							else if (typeof(DoubleCollection) == prop.PropertyType)
							{
								var doubleCollectionConverter = new DoubleCollectionConverter();
								// DoubleCollectionConverter reads space- or comma-separated
								// numbers invariantly; for example 4 2 becomes the collection 4,
								// 2.
								var doubleCollection = (DoubleCollection)doubleCollectionConverter.ConvertFromInvariantString(curFavoriteChild.InnerText);
								prop.SetValue(retData, doubleCollection, null);
							}
							else if (typeof(double) == prop.PropertyType)
							{
								prop.SetValue(retData, Convert.ToDouble(curFavoriteChild.InnerText, CultureInfo.InvariantCulture), null);
							}
							else if (typeof(SolidColorBrush) == prop.PropertyType)
							{
								// ColorConverter accepts color names and hex forms such as
								// #FF0000FF.
								var colorBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(curFavoriteChild.InnerText));
								prop.SetValue(retData, colorBrush, null);
							}
						}
						else if ((null != prop) && (typeof(IList<System.Windows.Point>) == prop.PropertyType))
						{
							var pointCollectionConverter = new PointCollectionConverter();
							var pointCollection = (PointCollection)pointCollectionConverter.ConvertFromInvariantString(curFavoriteChild.InnerText);
							prop.SetValue(retData, pointCollection.ToList(), null);
						}
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}

			return retData;
		}

		/// <summary>
		/// TextPropertyの設定データを作成する
		/// </summary>
		/// <param name="i_favoriteChildActualDataNode">お気に入りアノテーションチャイルドの実際のデータ(XmlNode)</param>
		/// <returns>TextPropertyの設定データ</returns>
		private static CDtTextPropertySettings makeTextPropertySettingsData(XmlNode i_favoriteChildActualDataNode)
		{
			CDtTextPropertySettings retData = null;

			try
			{
				if (null == i_favoriteChildActualDataNode)
				{
					var exception = new ArgumentNullException("i_favoriteChildActualDataNode");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}
				retData = new CDtTextPropertySettings();

				var retDataType = retData.GetType();
				// Same reflection mapping, with the wider set of property types a text style
				// needs.
				foreach (XmlNode curFavoriteChild in i_favoriteChildActualDataNode.ChildNodes)
				{
					if (!string.IsNullOrEmpty(curFavoriteChild.InnerText))
					{
						var prop = retDataType.GetProperty(curFavoriteChild.Name);
						MethodInfo propSetMethod = null;
						if (null != prop)
						{
							propSetMethod = prop.GetSetMethod();
						}

						if (null != propSetMethod)
						{
							if (typeof(bool) == prop.PropertyType)
							{
								// Convert.ToBoolean accepts True or False in any case and throws
								// on other text.
								prop.SetValue(retData, Convert.ToBoolean(curFavoriteChild.InnerText, CultureInfo.InvariantCulture), null);
							}
							else if (typeof(string) == prop.PropertyType)
							{
								prop.SetValue(retData, curFavoriteChild.InnerText, null);
							}
							else if (typeof(double) == prop.PropertyType)
							{
								prop.SetValue(retData, Convert.ToDouble(curFavoriteChild.InnerText, CultureInfo.InvariantCulture), null);
							}
							else if (typeof(FontWeight) == prop.PropertyType)
							{
								var fontWeightConverter = new FontWeightConverter();
								// FontWeightConverter and FontStyleConverter take the WPF names,
								// such as Bold or Italic.
								var fontWeight = (FontWeight)fontWeightConverter.ConvertFromInvariantString(curFavoriteChild.InnerText);
								prop.SetValue(retData, fontWeight, null);
							}
							else if (typeof(FontStyle) == prop.PropertyType)
							{
								var fontStyleConverter = new FontStyleConverter();
								var fontStyle = (FontStyle)fontStyleConverter.ConvertFromInvariantString(curFavoriteChild.InnerText);
								prop.SetValue(retData, fontStyle, null);
							}
							else if (typeof(SolidColorBrush) == prop.PropertyType)
							{
								var colorBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(curFavoriteChild.InnerText));
								prop.SetValue(retData, colorBrush, null);
							}
							else if (typeof(CultureInfo) == prop.PropertyType)
							{
								// The culture is built from its name, such as en-US; an unknown
								// name makes the constructor throw.
								var culture = new CultureInfo(curFavoriteChild.InnerText);
								prop.SetValue(retData, culture, null);
							}
						}
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}

			return retData;
		}

		/// <summary>
		/// DateSettingsDataの設定データを作成する
		/// </summary>
		/// <param name="i_favoriteChildActualDataNode">お気に入りアノテーションチャイルドの実際のデータ(XmlNode)</param>
		/// <returns>DateCalendarの設定データ</returns>
		private static CDtDateSettingsData makeDateSettingsData(XmlNode i_favoriteChildActualDataNode)
		{
			CDtDateSettingsData retData = null;

			try
			{
				if (null == i_favoriteChildActualDataNode)
				{
					var exception = new ArgumentNullException("i_favoriteChildActualDataNode");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}
				retData = new CDtDateSettingsData();

				var retDataType = retData.GetType();
				string name = null;
				string type = null;

				foreach (XmlNode curFavoriteChild in i_favoriteChildActualDataNode.ChildNodes)
				{
					// Unlike the other builders, this one does not skip empty text. An empty
					// element still sets a string property to empty, while an empty numeric or
					// bool element reaches its converter.
					if (null != curFavoriteChild.InnerText)
					{
						// CalendarName and CalendarType are captured for SetCalender below, in
						// addition to any property of the same name.
						if (string.Equals(curFavoriteChild.Name, FavoriteAnnotationSettingTags.CalendarName.ToString()))
						{
							name = curFavoriteChild.InnerText;
						}
						else if (string.Equals(curFavoriteChild.Name, FavoriteAnnotationSettingTags.CalendarType.ToString()))
						{
							type = curFavoriteChild.InnerText;
						}

						var prop = retDataType.GetProperty(curFavoriteChild.Name);
						MethodInfo propSetMethod = null;
						if (null != prop)
						{
							propSetMethod = prop.GetSetMethod();
						}

						if (null != propSetMethod)
						{
							if (typeof(bool) == prop.PropertyType)
							{
								prop.SetValue(retData, Convert.ToBoolean(curFavoriteChild.InnerText, CultureInfo.InvariantCulture), null);
							}
							else if (typeof(string) == prop.PropertyType)
							{
								prop.SetValue(retData, curFavoriteChild.InnerText, null);
							}
							else if (typeof(double) == prop.PropertyType)
							{
								prop.SetValue(retData, Convert.ToDouble(curFavoriteChild.InnerText, CultureInfo.InvariantCulture), null);
							}
							else if (typeof(Nullable<DateTime>) == prop.PropertyType)
							{
								DateTime date;
								// A date that does not parse with the invariant culture leaves the
								// property unset.
								if (DateTime.TryParse(curFavoriteChild.InnerText, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
								{
									prop.SetValue(retData, date, null);
								}
							}
							else if (typeof(Nullable<bool>) == prop.PropertyType)
							{
								var isTemp = false;
								// An unparseable flag sets the nullable property to null.
								if (bool.TryParse(curFavoriteChild.InnerText, out isTemp))
								{
									prop.SetValue(retData, isTemp, null);
								}
								else
								{
									prop.SetValue(retData, null, null);
								}
							}
						}
					}
				}

				// The calendar is applied only after every element is read, because it needs
				// Culture, which may come later. It is skipped when the name or culture is empty,
				// while the type may be null.
				if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(retData.Culture))
				{
					retData.SetCalender(name, type, retData.Culture);
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}

			return retData;
		}

		/// <summary>
		/// テキストアノテーションの設定データを作成する
		/// </summary>
		/// <param name="i_favoriteChildActualDataNode">お気に入りアノテーションチャイルドの実際のデータ(XmlNode)</param>
		/// <param name="i_annotationType">アノテーションタイプ</param>
		/// <returns>テキストアノテーションの設定データ</returns>
		private static CDtTextAnnotationSettings makeTextSettingsData(XmlNode i_favoriteChildActualDataNode, AnnotationTypes i_annotationType)
		{
			CDtTextAnnotationSettings retData = null;

			try
			{
				if (null == i_favoriteChildActualDataNode)
				{
					var exception = new ArgumentNullException("i_favoriteChildActualDataNode");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}
				retData = new CDtTextAnnotationSettings(i_annotationType);

				// The node is a single property element: its name selects the property and its
				// text the value, such as ColorOpacity with 0.5. Only double and nullable
				// TextAlignment properties are filled; anything else leaves the defaults.
				if (!string.IsNullOrEmpty(i_favoriteChildActualDataNode.InnerText))
				{
					var prop = retData.GetType().GetProperty(i_favoriteChildActualDataNode.Name);
					MethodInfo propSetMethod = null;
					if (null != prop)
					{
						propSetMethod = prop.GetSetMethod();
					}

					if (null != propSetMethod)
					{
						if (typeof(double) == prop.PropertyType)
						{
							prop.SetValue(retData, Convert.ToDouble(i_favoriteChildActualDataNode.InnerText, CultureInfo.InvariantCulture), null);
						}
						else if (typeof(Nullable<TextAlignment>) == prop.PropertyType)
						{
							prop.SetValue(retData, Enum.Parse(typeof(TextAlignment), i_favoriteChildActualDataNode.InnerText), null);
						}
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}

			return retData;
		}

		/// <summary>
		/// テキストメモアノテーションの設定データを作成する
		/// </summary>
		/// <param name="i_favoriteChildActualDataNode">お気に入りアノテーションチャイルドの実際のデータ(XmlNode)</param>
		/// <param name="i_annotationType">アノテーションタイプ</param>
		/// <returns>テキストメモアノテーションの設定データ</returns>
		private static CDtTextMemoAnnotationSettings makeTextMemoSettingsData(XmlNode i_favoriteChildActualDataNode, AnnotationTypes i_annotationType)
		{
			CDtTextMemoAnnotationSettings retData = null;

			try
			{
				if (null == i_favoriteChildActualDataNode)
				{
					var exception = new ArgumentNullException("i_favoriteChildActualDataNode");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}
				retData = new CDtTextMemoAnnotationSettings(i_annotationType);

				// Same single-element mapping as makeTextSettingsData, applied to the text-memo
				// settings type.
				if (!string.IsNullOrEmpty(i_favoriteChildActualDataNode.InnerText))
				{
					var prop = retData.GetType().GetProperty(i_favoriteChildActualDataNode.Name);
					MethodInfo propSetMethod = null;
					if (null != prop)
					{
						propSetMethod = prop.GetSetMethod();
					}

					if (null != propSetMethod)
					{
						if (typeof(double) == prop.PropertyType)
						{
							prop.SetValue(retData, Convert.ToDouble(i_favoriteChildActualDataNode.InnerText, CultureInfo.InvariantCulture), null);
						}
						else if (typeof(Nullable<TextAlignment>) == prop.PropertyType)
						{
							prop.SetValue(retData, Enum.Parse(typeof(TextAlignment), i_favoriteChildActualDataNode.InnerText), null);
						}
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}

			return retData;
		}

		/// <summary>
		/// シェイプのアノテーションの設定データを作成する
		/// </summary>
		/// <param name="i_favoriteChildActualDataNode">お気に入りアノテーションチャイルドの実際のデータ(XmlNode)</param>
		/// <param name="i_annotationType">アノテーションタイプ</param>
		/// <returns>シェイプアノテーションの設定データ</returns>
		private static CDtShapeAnnotationSettings makeShapeSettingsData(XmlNode i_favoriteChildActualDataNode, AnnotationTypes i_annotationType)
		{
			CDtShapeAnnotationSettings retData = null;

			try
			{
				if (null == i_favoriteChildActualDataNode)
				{
					var exception = new ArgumentNullException("i_favoriteChildActualDataNode");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}
				retData = new CDtShapeAnnotationSettings(i_annotationType);

				if (!string.IsNullOrEmpty(i_favoriteChildActualDataNode.InnerText))
				{
					var prop = retData.GetType().GetProperty(i_favoriteChildActualDataNode.Name);
					MethodInfo propSetMethod = null;
					if (null != prop)
					{
						propSetMethod = prop.GetSetMethod();
					}

					// Only double properties are filled; an element of any other type returns the
					// defaults.
					if ((null != propSetMethod) && (typeof(double) == prop.PropertyType))
					{
						prop.SetValue(retData, Convert.ToDouble(i_favoriteChildActualDataNode.InnerText, CultureInfo.InvariantCulture), null);
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}

			return retData;
		}

		/// <summary>
		/// 画像アノテーションの設定データを作成する
		/// </summary>
		/// <param name="i_favoriteChildActualDataNode">お気に入りアノテーションチャイルドの実際のデータ(XmlNode)</param>
		/// <param name="i_favoriteID">お気に入りID</param>
		/// <param name="i_annotationTypes">アノテーションタイプ</param>
		/// <returns>画像アノテーションの設定データ</returns>
		private static CDtImageAnnotationSettings makeImageSettingsData(XmlNode i_favoriteChildActualDataNode, string i_favoriteID, AnnotationTypes i_annotationTypes)
		{
			CDtImageAnnotationSettings retData = null;

			try
			{
				if (null == i_favoriteChildActualDataNode)
				{
					var exception = new ArgumentNullException("i_favoriteChildActualDataNode");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				if (string.IsNullOrEmpty(i_favoriteID))
				{
					var exception = new ArgumentNullException("i_favoriteID");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				retData = new CDtImageAnnotationSettings(i_annotationTypes);
				if (!string.IsNullOrEmpty(i_favoriteChildActualDataNode.InnerText))
				{
					var retDataType = retData.GetType();
					// ファイル名に関しては、SourceFileで取得する
					var prop = retDataType.GetProperty(i_favoriteChildActualDataNode.Name);
					// FileName has no property of its own and is redirected to SourceFile.
					if(0 == string.CompareOrdinal(i_favoriteChildActualDataNode.Name, FavoriteAnnotationSettingTags.FileName.ToString()))
					{
						prop = retDataType.GetProperty("SourceFile");
					}

					MethodInfo propSetMethod = null;
					if (null != prop)
					{
						propSetMethod = prop.GetSetMethod();
					}

					if (null != propSetMethod)
					{
						if (typeof(string) == prop.PropertyType)
						{
							var localApplicationDataNeutral = CDtFolderControl.GetFolderPath(FolderControls.LocalApplicationDataNeutral);
							// Every string property chosen here becomes a path under Favorite and
							// the favourite ID, not only SourceFile.
							var sourceFile = Path.Combine(localApplicationDataNeutral, "Favorite", i_favoriteID, i_favoriteChildActualDataNode.InnerText);
							prop.SetValue(retData, sourceFile, null);
						}
						else if (typeof(double) == prop.PropertyType)
						{
							prop.SetValue(retData, Convert.ToDouble(i_favoriteChildActualDataNode.InnerText, CultureInfo.InvariantCulture), null);
						}
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}

			return retData;
		}

		/// <summary>
		/// 日付スタンプアノテーションの設定データを作成する
		/// </summary>
		/// <param name="i_favoriteChildActualDataNode">お気に入りアノテーションチャイルドの実際のデータ(XmlNode)</param>
		/// <param name="i_annotationType">アノテーションタイプ</param>
		/// <returns>日付スタンプアノテーションの設定データ</returns>
		private static CDtStampAnnotationSettings makeDateStampSettingsData(XmlNode i_favoriteChildActualDataNode, AnnotationTypes i_annotationType)
		{
			CDtStampAnnotationSettings retData = null;

			try
			{
				if (null == i_favoriteChildActualDataNode)
				{
					var exception = new ArgumentNullException("i_favoriteChildActualDataNode");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}
				retData = new CDtStampAnnotationSettings(i_annotationType);

				if (!string.IsNullOrEmpty(i_favoriteChildActualDataNode.InnerText))
				{
					var prop = retData.GetType().GetProperty(i_favoriteChildActualDataNode.Name);
					MethodInfo propSetMethod = null;
					if (null != prop)
					{
						propSetMethod = prop.GetSetMethod();
					}

					if (null != propSetMethod)
					{
						// A Brush-typed property receives a SolidColorBrush parsed by
						// ColorConverter.
						if (typeof(Brush) == prop.PropertyType)
						{
							var colorBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(i_favoriteChildActualDataNode.InnerText));
							prop.SetValue(retData, colorBrush, null);
						}
						else if (typeof(double) == prop.PropertyType)
						{
							prop.SetValue(retData, Convert.ToDouble(i_favoriteChildActualDataNode.InnerText, CultureInfo.InvariantCulture), null);
						}
						else if (typeof(int) == prop.PropertyType)
						{
							// Integers are parsed with the invariant culture and throw on
							// non-numeric text.
							prop.SetValue(retData, Convert.ToInt32(i_favoriteChildActualDataNode.InnerText, CultureInfo.InvariantCulture), null);
						}
						else if (typeof(string) == prop.PropertyType)
						{
							prop.SetValue(retData, i_favoriteChildActualDataNode.InnerText, null);
						}
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}

			return retData;
		}

		/// <summary>
		/// テキストスタンプアノテーションの設定データを作成する
		/// </summary>
		/// <param name="i_favoriteChildActualDataNode">お気に入りアノテーションチャイルドの実際のデータ(XmlNode)</param>
		/// <param name="i_annotationType">アノテーションタイプ</param>
		/// <returns>テキストスタンプアノテーションの設定データ</returns>
		private static CDtTextStampAnnotationSettings makeTextStampSettingsData(XmlNode i_favoriteChildActualDataNode, AnnotationTypes i_annotationType)
		{
			CDtTextStampAnnotationSettings retData = null;

			try
			{
				if (null == i_favoriteChildActualDataNode)
				{
					var exception = new ArgumentNullException("i_favoriteChildActualDataNode");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}
				retData = new CDtTextStampAnnotationSettings(i_annotationType);

				// Same single-element mapping, with stamp box type and stamp style parsed as enum
				// names.
				if (!string.IsNullOrEmpty(i_favoriteChildActualDataNode.InnerText))
				{
					var prop = retData.GetType().GetProperty(i_favoriteChildActualDataNode.Name);
					MethodInfo propSetMethod = null;
					if (null != prop)
					{
						propSetMethod = prop.GetSetMethod();
					}

					if (null != propSetMethod)
					{
						if (typeof(Brush) == prop.PropertyType)
						{
							var colorBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(i_favoriteChildActualDataNode.InnerText));
							prop.SetValue(retData, colorBrush, null);
						}
						else if (typeof(StampBoxTypes) == prop.PropertyType)
						{
							var tagValue = i_favoriteChildActualDataNode.InnerText;
							var valueEnum = (StampBoxTypes)Enum.Parse(typeof(StampBoxTypes), tagValue);
							prop.SetValue(retData, valueEnum, null);
						}
						else if (typeof(double) == prop.PropertyType)
						{
							prop.SetValue(retData, Convert.ToDouble(i_favoriteChildActualDataNode.InnerText, CultureInfo.InvariantCulture), null);
						}
						else if (typeof(int) == prop.PropertyType)
						{
							prop.SetValue(retData, Convert.ToInt32(i_favoriteChildActualDataNode.InnerText, CultureInfo.InvariantCulture), null);
						}
						else if (typeof(string) == prop.PropertyType)
						{
							prop.SetValue(retData, i_favoriteChildActualDataNode.InnerText, null);
						}
						else if (typeof(DtStampStyles) == prop.PropertyType)
						{
							var valueEnum = (DtStampStyles)Enum.Parse(typeof(DtStampStyles), i_favoriteChildActualDataNode.InnerText);
							prop.SetValue(retData, valueEnum, null);
						}
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}

			return retData;
		}

		private static IList<CDtStampBlockSetting> makeStampBlockSettingList(XmlNode i_blockDataListNode)
		{
			IList<CDtStampBlockSetting> retData = null;

			try
			{
				if (null == i_blockDataListNode)
				{
					var exception = new ArgumentNullException("i_blockDataListNode");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				retData = new List<CDtStampBlockSetting>();

				// Each child of the list node is one block; blocks whose combined text is empty
				// are dropped entirely.
				foreach (XmlNode tempData in i_blockDataListNode)
				{
					if (!string.IsNullOrEmpty(tempData.InnerText))
					{
						var blockSetting = new CDtStampBlockSetting();
						foreach (XmlNode details in tempData)
						{
							var prop = blockSetting.GetType().GetProperty(details.Name);
							if (0 == string.CompareOrdinal(details.Name, FavoriteAnnotationSettingTags.TextProperty.ToString()))
							{
								// The text style of a block has nested elements, so it is built by
								// makeTextPropertySettingsData.
								var texrProperty = makeTextPropertySettingsData(details);
								blockSetting.TextProperty = texrProperty;
							}
							else if (0 == string.CompareOrdinal(details.Name, FavoriteAnnotationSettingTags.TextStampAlignment.ToString()))
							{
								// TextStampAlignment is stored in the TextAlignment property, a
								// different name, so it is handled before the reflection lookup.
								blockSetting.TextAlignment = (DtTextStampAlignment)Enum.Parse(typeof(DtTextStampAlignment), details.InnerText);
							}
							else
							{
								if ((null != prop) && (null != prop.GetSetMethod()))
								{
									if (typeof(bool) == prop.PropertyType)
									{
										prop.SetValue(blockSetting, Convert.ToBoolean(details.InnerText, CultureInfo.InvariantCulture), null);
									}
									else if (typeof(string) == prop.PropertyType)
									{
										prop.SetValue(blockSetting, Convert.ToString(details.InnerText, CultureInfo.InvariantCulture), null);
									}
									else if (typeof(double) == prop.PropertyType)
									{
										prop.SetValue(blockSetting, Convert.ToDouble(details.InnerText, CultureInfo.InvariantCulture), null);
									}
									else if (typeof(DtBlockType) == prop.PropertyType)
									{
										var tagValue = details.InnerText;
										var valueEnum = (DtBlockType)Enum.Parse(typeof(DtBlockType), tagValue);
										prop.SetValue(blockSetting, valueEnum, null);
									}
								}
							}
						}

						// IsUse is derived from Text after all elements are read, so any IsUse
						// value in the file is overwritten, and a block with empty text is marked
						// unused.
						blockSetting.IsUse = !string.IsNullOrEmpty(blockSetting.Text);
						retData.Add(blockSetting);
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}

			return retData;
		}

		/// <summary>
		/// ラインアノテーションの設定データを作成する
		/// </summary>
		/// <param name="i_favoriteChildActualDataNode">お気に入りアノテーションチャイルドの実際のデータ(XmlNode)</param>
		/// <param name="i_annotationType">アノテーションタイプ</param>
		/// <returns>ラインアノテーションの設定データ</returns>
		private static CDtLineAnnotationSettings makeLineSettingsData(XmlNode i_favoriteChildActualDataNode, AnnotationTypes i_annotationType)
		{
			CDtLineAnnotationSettings retData = null;

			try
			{
				if (null == i_favoriteChildActualDataNode)
				{
					var exception = new ArgumentNullException("i_favoriteChildActualDataNode");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}
				retData = new CDtLineAnnotationSettings(i_annotationType);

				if (!string.IsNullOrEmpty(i_favoriteChildActualDataNode.InnerText))
				{
					var prop = retData.GetType().GetProperty(i_favoriteChildActualDataNode.Name);
					MethodInfo propSetMethod = null;
					if (null != prop)
					{
						propSetMethod = prop.GetSetMethod();
					}

					if (null != propSetMethod)
					{
						// Properties typed LineEndTypes take the enum name, which Enum.Parse
						// matches case-sensitively.
						if (typeof(LineEndTypes) == prop.PropertyType)
						{
							var tagValue = i_favoriteChildActualDataNode.InnerText;
							var valueEnum = (LineEndTypes)Enum.Parse(typeof(LineEndTypes), tagValue);
							prop.SetValue(retData, valueEnum, null);
						}
						else if (typeof(double) == prop.PropertyType)
						{
							prop.SetValue(retData, Convert.ToDouble(i_favoriteChildActualDataNode.InnerText, CultureInfo.InvariantCulture), null);
						}
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}

			return retData;
		}

		/// <summary>
		/// 段落の情報リストを作成する
		/// </summary>
		/// <param name="i_paragraphListNode">段落情報のデータ</param>
		/// <returns>段落の情報リスト</returns>
		private static IList<CDtRichTextParagraphInfo> makeParagraphList(XmlNode i_paragraphListNode)
		{
			IList<CDtRichTextParagraphInfo> paragraphList = null;

			try
			{
				if (null != i_paragraphListNode)
				{
					// Returns null unless the node is a ParagraphList element.
					if (0 == string.CompareOrdinal(i_paragraphListNode.Name, FavoriteAnnotationSettingTags.ParagraphList.ToString()))
					{
						paragraphList = new List<CDtRichTextParagraphInfo>();
						foreach (XmlNode paragraph in i_paragraphListNode)
						{
							// Paragraphs with no text at all are skipped; each remaining paragraph
							// maps its children by name, with RunList handled separately.
							if (!string.IsNullOrEmpty(paragraph.InnerText))
							{
								var paragraphInfo = new CDtRichTextParagraphInfo();

								foreach (XmlNode paragraphData in paragraph)
								{
									var prop = paragraphInfo.GetType().GetProperty(paragraphData.Name);
									if (0 == string.CompareOrdinal(paragraphData.Name, FavoriteAnnotationSettingTags.RunList.ToString()))
									{
										// The run list passes the RunList element's children, one
										// per run.
										var runList = makeRunList(paragraphData.ChildNodes);
										paragraphInfo.SetRunList(runList);
									}
									else if ((null != prop) && (null != prop.GetSetMethod()))
									{
										if (typeof(double) == prop.PropertyType)
										{
											prop.SetValue(paragraphInfo, Convert.ToDouble(paragraphData.InnerText, CultureInfo.InvariantCulture), null);
										}
										else if (typeof(string) == prop.PropertyType)
										{
											prop.SetValue(paragraphInfo, Convert.ToString(paragraphData.InnerText, CultureInfo.InvariantCulture), null);
										}
										else if (typeof(TextAlignment) == prop.PropertyType)
										{
											prop.SetValue(paragraphInfo, Enum.Parse(typeof(TextAlignment), paragraphData.InnerText), null);
										}
									}
								}
								paragraphList.Add(paragraphInfo);
							}
						}
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}

			return paragraphList;
		}

		/// <summary>
		/// ランリストを作成する
		/// </summary>
		/// <param name="i_runNodeList">ランノードリスト</param>
		/// <returns>ランリスト</returns>
		private static IList<CDtRichTextRunInfo> makeRunList(XmlNodeList i_runNodeList)
		{
			IList<CDtRichTextRunInfo> runLists = new List<CDtRichTextRunInfo>();

			try
			{
				foreach (XmlNode runList in i_runNodeList)
				{
					// Each run gets its own new font settings object, so runs never share font
					// values.
					var runInfo = new CDtRichTextRunInfo();
					runInfo.FontSettings = new CDtRichTextFontSettingsInfo();

					foreach (XmlNode runProperty in runList)
					{
						// A property is looked up on the run first and, when the run has no public
						// setter of that name, on its FontSettings. Run and font values therefore
						// share one flat list of elements.
						object target = runInfo;
						var prop = target.GetType().GetProperty(runProperty.Name);
						if (null == prop || null == prop.GetSetMethod())
						{
							target = runInfo.FontSettings;
							prop = target.GetType().GetProperty(runProperty.Name);
						}

						if ((null != prop) && (null != prop.GetSetMethod()))
						{
							if (typeof(string) == prop.PropertyType)
							{
								var text = Convert.ToString(runProperty.InnerText, CultureInfo.InvariantCulture).Replace(Environment.NewLine, "\n");	// 改行文字のみ「\n」を使用するため、変換する
								prop.SetValue(target, text, null);
							}
							else if (typeof(double) == prop.PropertyType)
							{
								prop.SetValue(target, Convert.ToDouble(runProperty.InnerText, CultureInfo.InvariantCulture), null);
							}
							else if (typeof(bool) == prop.PropertyType)
							{
								prop.SetValue(target, Convert.ToBoolean(runProperty.InnerText, CultureInfo.InvariantCulture), null);
							}
							else if (typeof(SolidColorBrush) == prop.PropertyType)
							{
								var colorBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(runProperty.InnerText));
								prop.SetValue(target, colorBrush, null);
							}
						}
					}

					runLists.Add(runInfo);
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}

			return runLists;
		}

		/// <summary>
		/// 線分リストを作成する
		/// </summary>
		/// <param name="i_inkStrokeListNode">線分リストノード</param>
		/// <returns>線分リスト</returns>
		private static IList<CDtInkStroke> makeInkStrokeList(XmlNode i_inkStrokeListNode)
		{
			IList<CDtInkStroke> inkStrokeList = null;

			try
			{
				// Returns null when the node is missing or has no children; otherwise there is one
				// stroke per child with text.
				if (null != i_inkStrokeListNode && i_inkStrokeListNode.HasChildNodes)
				{
					inkStrokeList = new List<CDtInkStroke>();
					foreach (XmlNode inkStroke in i_inkStrokeListNode.ChildNodes)
					{
						if (!string.IsNullOrEmpty(inkStroke.InnerText))
						{
							var inkStrokeInfo = new CDtInkStroke();
							foreach (XmlNode inkStrokeData in inkStroke.ChildNodes)
							{
								var prop = inkStrokeInfo.GetType().GetProperty(inkStrokeData.Name);
								if (null != prop)
								{
									if (typeof(InkTypes) == prop.PropertyType)
									{
										if (null != prop.GetSetMethod())
										{
											// The ink type is set only through a public setter;
											// its name is parsed case-sensitively.
											prop.SetValue(inkStrokeInfo, Enum.Parse(typeof(InkTypes), inkStrokeData.InnerText));
										}
									}
									else if (typeof(IList<System.Windows.Point>) == prop.PropertyType)
									{
										// Points are appended to the list the stroke already holds
										// rather than assigned. PointCollection.Parse reads pairs
										// such as 1,2 3,4, and the as-cast needs the getter to
										// return a List<Point>.
										var pointCollection = System.Windows.Media.PointCollection.Parse(inkStrokeData.InnerText);
										(prop.GetValue(inkStrokeInfo) as List<System.Windows.Point>).AddRange(pointCollection.ToList());
									}
								}
							}
							inkStrokeList.Add(inkStrokeInfo);
						}
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}

			return inkStrokeList;
		}

		/// <summary>
		/// ID再設定処理
		/// </summary>
		/// <param name="i_xmlDocument">お気に入りアノテーション情報</param>
		/// <param name="i_favoriteAnnotationID">置換元のID</param>
		/// <param name="i_newFavoriteAnnotationID">新お気に入りID</param>
		private static void reassignmentFavoriteID(XmlElement i_xmlDocument, string i_favoriteAnnotationID, string i_newFavoriteAnnotationID)
		{
			// お気に入りIDの変更処理
			bool hasIndex = false;
			// Only the first IndexData with the old ID is renamed. The data block is renamed only
			// when that succeeded, and again only its first match, after which the method returns.
			var indexDataNodeLists = i_xmlDocument.GetElementsByTagName(DtFavoriteAnnotationFileTag.IndexList.ToString())[0].ChildNodes;
			foreach (XmlNode indexDataNode in indexDataNodeLists)
			{
				var indexIdNode = GetFavoriteAnnotationNode(indexDataNode, DtFavoriteAnnotationFileTag.FavoriteIndexID.ToString());
				if (indexIdNode != null)
				{
					if (0 == string.CompareOrdinal(indexIdNode.InnerText, i_favoriteAnnotationID))
					{
						indexIdNode.InnerText = i_newFavoriteAnnotationID;
						hasIndex = true;
						break;
					}
				}
			}
			if (hasIndex)
			{
				var annotationDataNodeLists = i_xmlDocument.GetElementsByTagName(DtFavoriteAnnotationFileTag.FavoriteAnnotationList.ToString());
				foreach (XmlNode annotationNode in annotationDataNodeLists)
				{
					var annotationDataIdNode = GetFavoriteAnnotationNode(annotationNode, DtFavoriteAnnotationFileTag.FavoriteDataID.ToString());
					if (null != annotationDataIdNode && 0 == string.CompareOrdinal(annotationDataIdNode.InnerText, i_favoriteAnnotationID))
					{
						annotationDataIdNode.InnerText = i_newFavoriteAnnotationID;
						return;
					}
				}
			}
		}

		/// <summary>
		/// お気に入りアノテーションファイルが存在するかどうかを判断する。
		/// </summary>
		/// <param name="i_filePath">お気に入りアノテーションファイルへのパス</param>
		/// <returns>アノテーションファイルが存在する場合true、しない場合false</returns>
		private static bool isFavoriteAnnotationFileExists(string i_filePath)
		{
			bool isFavoriteAnnotationFileExists = false;

			try
			{
				if (string.IsNullOrEmpty(i_filePath))
				{
					var exception = new ArgumentNullException("i_filePath");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				// A null or empty path throws before File.Exists, which would otherwise just
				// return false.
				isFavoriteAnnotationFileExists = File.Exists(i_filePath);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}

			return isFavoriteAnnotationFileExists;
		}

		/// <summary>
		/// お気に入りアノテーション情報ファイルを作成する。
		/// </summary>
		/// <param name="io_favoriteValidateData">
		/// お気に入りアノテーション情報ファイル。
		/// </param>
		private static void makeFavoriteAnnotationDataFile(MemoryStream io_favoriteValidateData)
		{
			try
			{
				if (null == io_favoriteValidateData)
				{
					var exception = new ArgumentNullException("io_favoriteValidateData");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				XmlDocument xmlDocument = makeFavoriteAnnotationBaseData();
				// Leaves the stream positioned at its end; makeFavoriteAnnotationSchemaFile seeks
				// back to 0 before reading it.
				xmlDocument.Save(io_favoriteValidateData);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
		}

		/// <summary>
		/// お気に入りアノテーション情報ファイルの基本情報を作成する
		/// </summary>
		/// <returns>お気に入りアノテーション情報ファイルの基本情報</returns>
		private static XmlDocument makeFavoriteAnnotationBaseData()
		{
			XmlDocument returnBaseData = null;
			try
			{
				returnBaseData = new XmlDocument();

				// Adds the declaration, the internal DTD and the root in that order, then Version,
				// FavoriteAnnotationIndex and FavoriteAnnotationData, matching the root's content
				// model in the DTD.
				XmlDeclaration declaration = makeFavoriteAnnotationDocumentDecration(returnBaseData);
				returnBaseData.AppendChild(declaration);

				XmlDocumentType documentType = makeFavoriteAnnotationDocumentType(returnBaseData);
				returnBaseData.AppendChild(documentType);

				XmlNode rootNode = MakeFavoriteAnnotationDocumentNode(returnBaseData, XmlNodeType.Element, DtFavoriteAnnotationFileTag.elroVoFavoriteAnnotation.ToString());
				returnBaseData.AppendChild(rootNode);

				XmlNode versionNode = MakeFavoriteAnnotationDocumentNode(returnBaseData, XmlNodeType.Element, DtFavoriteAnnotationFileTag.Version.ToString());
				rootNode.AppendChild(versionNode);
				var productInfo = CIwAppEnvironment.GetProductInfo();
				StringBuilder fileVersion = new StringBuilder();
				// The version is major.minor.revision from the product info; 3, 1 and 0 give
				// 3.1.0.
				fileVersion.Append(productInfo.MajorVersion.ToString(CultureInfo.InvariantCulture));
				fileVersion.Append(".");
				fileVersion.Append(productInfo.MinorVersion.ToString(CultureInfo.InvariantCulture));
				fileVersion.Append(".");
				fileVersion.Append(productInfo.Revision.ToString(CultureInfo.InvariantCulture));
				versionNode.InnerText = fileVersion.ToString();
				productInfo = null;
				fileVersion = null;

				XmlNode indexNode = MakeFavoriteAnnotationDocumentNode(returnBaseData, XmlNodeType.Element, DtFavoriteAnnotationFileTag.FavoriteAnnotationIndex.ToString());
				rootNode.AppendChild(indexNode);
				XmlNode annotationNode = MakeFavoriteAnnotationDocumentNode(returnBaseData, XmlNodeType.Element, DtFavoriteAnnotationFileTag.FavoriteAnnotationData.ToString());
				rootNode.AppendChild(annotationNode);

				XmlNode buttonSizeNode = MakeFavoriteAnnotationDocumentNode(returnBaseData, XmlNodeType.Element, DtFavoriteAnnotationFileTag.ButtonSize.ToString());
				// ButtonSize is appended before IndexList, the order the DTD gives for
				// FavoriteAnnotationIndex.
				indexNode.AppendChild(buttonSizeNode);
				XmlNode indexList = MakeFavoriteAnnotationDocumentNode(returnBaseData, XmlNodeType.Element, DtFavoriteAnnotationFileTag.IndexList.ToString());
				indexNode.AppendChild(indexList);

				XmlNode buttonSizeWidth = MakeFavoriteAnnotationDocumentNode(returnBaseData, XmlNodeType.Element, DtFavoriteAnnotationFileTag.Width.ToString());
				buttonSizeNode.AppendChild(buttonSizeWidth);
				// Format F gives two decimals, so both sides are stored as 50.00.
				buttonSizeWidth.InnerText = 50.0.ToString("F", CultureInfo.InvariantCulture);

				XmlNode buttonSizeHeight = MakeFavoriteAnnotationDocumentNode(returnBaseData, XmlNodeType.Element, DtFavoriteAnnotationFileTag.Height.ToString());
				buttonSizeNode.AppendChild(buttonSizeHeight);
				buttonSizeHeight.InnerText = 50.0.ToString("F", CultureInfo.InvariantCulture);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}

			return returnBaseData;
		}

		/// <summary>
		/// お気に入りアノテーション情報ファイルのスキーマを作成する。
		/// </summary>
		/// <param name="i_favoriteAnnotationBaseData">
		/// お気に入りアノテーション情報ファイルの基本情報
		/// </param>
		/// <returns>お気に入りアノテーション情報ファイルのスキーマ</returns>
		private static System.Xml.Schema.XmlSchemaSet makeFavoriteAnnotationSchemaFile(MemoryStream i_favoriteAnnotationBaseData)
		{
			System.Xml.Schema.XmlSchemaSet returnSchema = null;

			try
			{
				if (null == i_favoriteAnnotationBaseData)
				{
					var exception = new ArgumentNullException("i_favoriteAnnotationBaseData");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				// Rewinds the stream that makeFavoriteAnnotationDataFile left at its end.
				i_favoriteAnnotationBaseData.Seek(0, SeekOrigin.Begin);

				var xmlSchemaInference = new System.Xml.Schema.XmlSchemaInference();
				returnSchema = new System.Xml.Schema.XmlSchemaSet();

				XmlTextReader textReader = new XmlTextReader(i_favoriteAnnotationBaseData);
				// XmlSchemaInference derives the element structure and simple types from this
				// single sample, so the schema describes the skeleton's elements in the XAML
				// namespace. The XmlSchemaSet created above is replaced by the inferred one.
				returnSchema = xmlSchemaInference.InferSchema(textReader);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}

			return returnSchema;
		}

		private static void deleteFavoriteAnnotationDataFile(string i_filePath)
		{
			try
			{
				if (string.IsNullOrEmpty(i_filePath))
				{
					var exception = new ArgumentNullException("i_filePath");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				// Attributes are reset first because File.Delete refuses read-only files.
				File.SetAttributes(i_filePath, FileAttributes.Normal);
				File.Delete(i_filePath);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
		}

		/// <summary>
		/// お気に入りアノテーションデータファイルが、有効な状態かどうかを判別する
		/// </summary>
		/// <param name="i_filePath">お気に入りアノテーションデータファイルパス</param>
		/// <returns>ファイルが有効な状態だった場合にはtrue・それ以外はfalse</returns>
		private static bool isFavoriteFileAvailableToWrite(string i_filePath)
		{
			bool returnPermission = false;

			try
			{
				if (string.IsNullOrEmpty(i_filePath))
				{
					var exception = new ArgumentNullException("i_filePath");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				// A missing file makes GetAttributes throw, which is logged and rethrown.
				FileAttributes fileAttributes = File.GetAttributes(i_filePath);

				var authorizedAcessControl = File.GetAccessControl(i_filePath);
				// Both explicit and inherited rules are read, with identities as SIDs, so they
				// compare with the current user's SID string.
				var rules = authorizedAcessControl.GetAccessRules(true, true, typeof(SecurityIdentifier));

				var isAllow = false;

				var currentSidValue = System.Security.Principal.WindowsIdentity.GetCurrent().User;
				foreach (FileSystemAccessRule rule in rules)
				{
					// Only rules for the user's own SID count; rules for groups the user belongs
					// to are not looked at.
					if (0 == string.CompareOrdinal(currentSidValue.Value, rule.IdentityReference.Value))
					{
						// FileSystemRights.Write combines several write flags, so a rule that
						// denies any of them counts.
						if (0 != (rule.FileSystemRights & FileSystemRights.Write))
						{
							if (AccessControlType.Deny == rule.AccessControlType)
							{
								isAllow = true;
								break;
							}
						}
					}
				}

				// Writable means no ReadOnly attribute and no such deny rule; either one gives
				// false.
				if (0 == ((fileAttributes & FileAttributes.ReadOnly)) && !isAllow)
				{
					returnPermission = true;
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
			}

			return returnPermission;
		}

		/// <summary>
		/// お気に入りアノテーションXMLのドキュメントタイプを作成する。
		/// </summary>
		/// <param name="i_xmlDocument">お気に入りアノテーションXMLドキュメント</param>
		/// <returns>お気に入りアノテーションXMLのドキュメントタイプ</returns>
		private static XmlDocumentType makeFavoriteAnnotationDocumentType(XmlDocument i_xmlDocument)
		{
			XmlDocumentType returnDocumentType = null;
			try
			{
				if (null == i_xmlDocument)
				{
					var exception = new ArgumentNullException("i_xmlDocument");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				// The internal subset fixes the content models. The root holds Version,
				// FavoriteAnnotationIndex and FavoriteAnnotationData, and FavoriteAnnotationIndex
				// holds ButtonSize then IndexList. IndexList and FavoriteAnnotationData hold any
				// number of IndexData and FavoriteAnnotationList. Each FavoriteAnnotationList
				// holds FavoriteDataID, CaretMode and at least one FavoriteAnnotationChildData
				// with any content.
				returnDocumentType = i_xmlDocument.CreateDocumentType(DtFavoriteAnnotationFileTag.elroVoFavoriteAnnotation.ToString(),
					null,
					null,
					"<!ELEMENT " + DtFavoriteAnnotationFileTag.elroVoFavoriteAnnotation.ToString() +
					" (" + DtFavoriteAnnotationFileTag.Version.ToString() + ", " + DtFavoriteAnnotationFileTag.FavoriteAnnotationIndex.ToString() + ", " + 
					DtFavoriteAnnotationFileTag.FavoriteAnnotationData.ToString() +
					") ><!ELEMENT " + DtFavoriteAnnotationFileTag.Version.ToString() + " (#PCDATA) ><!ELEMENT " + DtFavoriteAnnotationFileTag.FavoriteAnnotationIndex.ToString() +
					" (" + DtFavoriteAnnotationFileTag.ButtonSize.ToString() + ", " + DtFavoriteAnnotationFileTag.IndexList.ToString() +
					") ><!ELEMENT " + DtFavoriteAnnotationFileTag.FavoriteAnnotationData.ToString() + " (" + DtFavoriteAnnotationFileTag.FavoriteAnnotationList.ToString() +
					"*) ><!ELEMENT " + DtFavoriteAnnotationFileTag.ButtonSize.ToString() + " (" + DtFavoriteAnnotationFileTag.Width.ToString() + ", " + DtFavoriteAnnotationFileTag.Height.ToString() +
					") ><!ELEMENT " + DtFavoriteAnnotationFileTag.IndexList.ToString() + " (" + DtFavoriteAnnotationFileTag.IndexData.ToString() + "*) ><!ELEMENT " + DtFavoriteAnnotationFileTag.FavoriteAnnotationList.ToString() +
					" (" + DtFavoriteAnnotationFileTag.FavoriteDataID.ToString() + ", " + DtFavoriteAnnotationFileTag.CaretMode.ToString() + ", " + DtFavoriteAnnotationFileTag.FavoriteAnnotationChildData.ToString() + "+) ><!ELEMENT " +
					DtFavoriteAnnotationFileTag.Width.ToString() + " (#PCDATA) ><!ELEMENT " + DtFavoriteAnnotationFileTag.Height.ToString() + " (#PCDATA) ><!ELEMENT " + DtFavoriteAnnotationFileTag.IndexData.ToString() +
					" (" + DtFavoriteAnnotationFileTag.FavoriteIndexID.ToString() + ") ><!ELEMENT " + DtFavoriteAnnotationFileTag.FavoriteDataID.ToString() + " (#PCDATA) ><!ELEMENT " +
					DtFavoriteAnnotationFileTag.CaretMode.ToString() + " (#PCDATA) ><!ELEMENT " + DtFavoriteAnnotationFileTag.FavoriteAnnotationChildData.ToString() + " ANY ><!ELEMENT " +
					DtFavoriteAnnotationFileTag.FavoriteIndexID.ToString() + " (#PCDATA) >");
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}

			return returnDocumentType;
		}

		/// <summary>
		/// お気に入りアノテーションXMLドキュメントDecrationを作成する。
		/// </summary>
		/// <param name="i_xmlDocument">お気に入りアノテーションXMLドキュメント</param>
		/// <returns>お気に入りアノテーションXMLドキュメントDecration</returns>
		private static XmlDeclaration makeFavoriteAnnotationDocumentDecration(XmlDocument i_xmlDocument)
		{
			XmlDeclaration returnDeclaration = null;
			try
			{
				if (null == i_xmlDocument)
				{
					var exception = new ArgumentNullException("i_xmlDocument");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				// Version 1.0 with utf-8 encoding and no standalone attribute.
				returnDeclaration = i_xmlDocument.CreateXmlDeclaration("1.0", "utf-8", null);
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}

			return returnDeclaration;
		}

		/// <summary>
		/// お気に入りアノテーション情報ファイル排他アクセス権を獲得する。
		/// </summary>
		/// <param name="i_mutexName">排他名でMuntexを生成する為の排他名。</param>
		private void getFileExclusiveAccessRights(string i_mutexName)
		{
			Mutex favoriteAnnotationMutex = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_mutexName:{0}", i_mutexName);
				if (string.IsNullOrEmpty(i_mutexName))
				{
					var exception = new ArgumentNullException("i_mutexName");
					CDtDefines.LOGGER.LogError("{0}", exception.Message);
					throw exception;
				}

				bool mutexIsNew = false;
				var mutexAccessRuleController = new MutexSecurity();
				// Full control is granted to the Everyone SID, so processes under other accounts
				// can open the same named mutex.
				var mutexAccessRule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow);
				mutexAccessRuleController.AddAccessRule(mutexAccessRule);

				// initiallyOwned is false, and ownership is taken by WaitOne below. A mutex that
				// already exists with this name is opened instead of created.
				favoriteAnnotationMutex = new Mutex(false, i_mutexName, out mutexIsNew, mutexAccessRuleController);
			}
			catch (ArgumentException exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			catch (IOException exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			catch (UnauthorizedAccessException exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				if (null != favoriteAnnotationMutex)
				{
					// Dictionary.Add throws for a name this instance already holds, so
					// acquisitions do not nest: a second call before
					// releaseFileExclusiveAccessRights fails instead of waiting.
					m_favoriteAnnotationMutexDictionary.Add(i_mutexName, favoriteAnnotationMutex);
					try
					{
						// WaitOne blocks until the mutex is free. An AbandonedMutexException still
						// hands ownership to this thread, so it is ignored and the caller goes on
						// as owner.
						m_favoriteAnnotationMutexDictionary[i_mutexName].WaitOne();
					}
					catch (AbandonedMutexException)
					{
					}
				}

				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "m_favoriteAnnotationMutexDictionary:{0}", m_favoriteAnnotationMutexDictionary);
			}
		}

		/// <summary>
		/// お気に入りアノテーション情報ファイル排他アクセス権を開放する。
		/// </summary>
		/// <param name="i_mutexName">排他名でMuntexを生成する為の排他名。</param>
		private void releaseFileExclusiveAccessRights(string i_mutexName)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_mutexName:{0}", i_mutexName);

				if (string.IsNullOrEmpty(i_mutexName))
				{
					var exception = new ArgumentNullException("i_mutexName");
					CDtDefines.LOGGER.LogErrorException(exception);
					throw exception;
				}

				// A name this instance has not acquired throws KeyNotFoundException. The entry is
				// removed before ReleaseMutex, so a failed release still frees the name for the
				// next acquisition. ReleaseMutex must run on the thread that waited.
				var favoriteAnnotationMutex = m_favoriteAnnotationMutexDictionary[i_mutexName];
				m_favoriteAnnotationMutexDictionary.Remove(i_mutexName);
				favoriteAnnotationMutex.ReleaseMutex();
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty);
			}
		}

		/// <summary>
		/// お気に入りインデックスデータを取得する
		/// </summary>
		/// <param name="i_favoriteAnnotationID">お気に入りアノテーションID</param>
		/// <returns>お気に入りアノテーション情報</returns>
		private CDtFavoriteAnnotationData extractFavoriteAnnotationIndexData(string i_favoriteAnnotationID)
		{
			CDtFavoriteAnnotationData returndata = null;

			try
			{
				// Returns the first cached entry with an ordinally equal ID, or null when there is
				// none.
				foreach (var data in m_favoriteAnnotationDataList)
				{
					if (0 == string.CompareOrdinal(i_favoriteAnnotationID, data.FavoriteAnnotationID))
					{
						returndata = data;
						break;
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}

			return returndata;
		}

		/// <summary>
		/// ツールチップサイズを設定する
		/// </summary>
		/// <param name="i_favoriteAnnotationDataList">お気に入りアノテーションデータリスト</param>
		private static void setFavoriteTooltipSize(IList<CDtFavoriteAnnotationData> i_favoriteAnnotationDataList)
		{
			try
			{
				foreach (var data in i_favoriteAnnotationDataList)
				{
					// Every entry's button image is opened when it exists; a missing image is
					// treated as a small image.
					var imageSize = File.Exists(data.FavoriteAnnotationImagePath) ? getImageSizeFromPNGFile(data.FavoriteAnnotationImagePath) : new Size();
					// An image at least 330 wide or 270 high gets the large 330 by 270 tooltip,
					// and anything smaller gets 165 by 135. For a 400 by 100 image the width
					// decides, giving 330 by 270; a 200 by 200 image gives 165 by 135.
					if ((330.0 <= imageSize.Width) || (270.0 <= imageSize.Height))
					{
						data.FavoriteTooltipSize = new Size(330, 270);
					}
					else
					{
						data.FavoriteTooltipSize = new Size(165, 135);
					}
				}
			}
			catch (Exception exception)
			{
				CDtDefines.LOGGER.LogErrorException(exception);
				throw;
			}
		}

        /// <summary>
		/// 「フリー配置固定」を読む
		/// </summary>
		/// <param name="io_favoriteAnnotationList">お気に入りアノテーション保存リスト</param>
		/// <param name="i_xmlFilePath">アノテーション情報ファイルへのパス</param>
        /// <returns>お気に入りアノテーション情報リスト</returns>
        private static IList<CDtFavoriteAnnotationData> readIsFavoriteInsertStyle(IList<CDtFavoriteAnnotationData> io_favoriteAnnotationList, string i_xmlFilePath)
        {
            IList<CDtFavoriteAnnotationData> favoriteAnnotationIndexDataList = null;
            XmlDocument xmlDocument = null;

            try
            {
                if (null == io_favoriteAnnotationList)
                {
                    var exception = new ArgumentNullException("i_favoriteAnnotationList");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                if (string.IsNullOrEmpty(i_xmlFilePath))
                {
                    var exception = new ArgumentNullException("i_xmlFilePath");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                favoriteAnnotationIndexDataList = new List<CDtFavoriteAnnotationData>();

                xmlDocument = new XmlDocument();
                CIwFile.Load(ref xmlDocument, i_xmlFilePath);

                // アノテーション情報ファイルのXML情報
                var xmlElement = xmlDocument.DocumentElement;

                // お気に入り情報群
                var annotationDataNodeLists = xmlElement.GetElementsByTagName(DtFavoriteAnnotationFileTag.FavoriteAnnotationData.ToString())[0].ChildNodes;

                // For each data block with an ID, every cached entry with the same ID gets
                // IsFreeInsert from the block's IsFreeInsert element, or false when that element
                // is absent. Entries without a block keep their current value.
                foreach (XmlNode annotationDataNode in annotationDataNodeLists)
                {
                    var annotationIdNode = GetFavoriteAnnotationNode(annotationDataNode, DtFavoriteAnnotationFileTag.FavoriteDataID.ToString());

                    if (null != annotationIdNode)
                    {

                        foreach (var favoriteAnnotationInfo in io_favoriteAnnotationList)
                        {
                            if (0 == string.CompareOrdinal(annotationIdNode.InnerText, favoriteAnnotationInfo.FavoriteAnnotationID))
                            {
                                var readNode = GetFavoriteAnnotationNode(annotationDataNode, DtFavoriteAnnotationFileTag.IsFreeInsert.ToString());
                                if (null != readNode)
                                {
                                    // bool.Parse throws on text other than True or False, which
                                    // fails Initialize.
                                    favoriteAnnotationInfo.IsFreeInsert = bool.Parse(readNode.InnerText);
                                }
                                else
                                {
                                    favoriteAnnotationInfo.IsFreeInsert = false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                xmlDocument = null;
            }

            // The returned list is a new empty list; the results are written into the given
            // entries.
            return favoriteAnnotationIndexDataList;
        }

        /// <summary>
		/// PNG画像からサイズを取得する
		/// </summary>
		/// <param name="i_imageFilePath">画像ファイルへのパス</param>
		/// <returns>画像ファイルサイズ</returns>
		private static System.Windows.Size getImageSizeFromPNGFile(string i_imageFilePath)
		{
			var buffer = new byte[8];
			Size size = new Size();
			int readAmount = 0;
			// FileMode.Open throws FileNotFoundException when the button image does not exist.
			// setFavoriteTooltipSize checks for the file before calling this.
			using (var fs = new FileStream(i_imageFilePath, FileMode.Open, FileAccess.Read))
			{
				// In a PNG file the IHDR chunk data starts at byte 16 with width and then height,
				// each a 4-byte big-endian integer, so bytes 16 to 23 hold both.
				fs.Seek(16, SeekOrigin.Begin);
				readAmount = fs.Read(buffer, 0, 8);
			}

			// A read of fewer than 8 bytes leaves the size at 0 by 0, which setFavoriteTooltipSize
			// treats as small.
			if (8 <= readAmount)
			{
				if (BitConverter.IsLittleEndian)
				{
					// Reversing all eight bytes turns both big-endian values little-endian and
					// swaps their places, so width is read at offset 4 and height at 0. Width 330
					// stored as 00 00 01 4A and height 270 as 00 00 01 0E reverse to 0E 01 00 00
					// 4A 01 00 00, read as 270 at 0 and 330 at 4.
					Array.Reverse(buffer);
					size.Width = BitConverter.ToInt32(buffer, 4);
					size.Height = BitConverter.ToInt32(buffer, 0);
				}
				else
				{
					// On a big-endian host the bytes are already in order, so width is at offset 0
					// and height at 4.
					size.Width = BitConverter.ToInt32(buffer, 0);
					size.Height = BitConverter.ToInt32(buffer, 4);
				}
			}

			return size;
		}
	}
}
