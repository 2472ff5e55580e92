/*
 * Holds the application's list of header/footer favorite settings, backed by an XML file and an
 * image root folder with one subfolder per setting ID, both under the local application data path.
 * One shared instance comes from GetInstance, and operations on the list take m_memberLock. Add,
 * Delete and ImportFile change only memory until Save writes the list back. ExportFile writes
 * chosen entries and their per-ID image folders into a target folder, and ImportFile reads that
 * same layout back, renaming clashing names, giving renamed entries new IDs and copying their
 * images into the store. GetHeaderFooterCustomSettingsList reloads from disk, which replaces
 * unsaved changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Binder.Common
{
	/// <summary>
	/// ヘッダーフッターのお気に入りの設定マネージャのクラスです.
	/// </summary>
	public class CDtHeaderFooterCustomSettingsManager
	{
		#region 内部メンバ変数
		/// <summary>
		/// ヘッダーフッターのお気に入りの設定の登録上限数
		/// </summary>
		private const int HEADER_FOOTER_CUSTOM_SETTINGS_REGISTRATION_MAX_COUNT = 10;
		/// <summary>
		/// ヘッダーフッターのお気に入りの設定の名称の最大長
		/// </summary>
		private const int HEADER_FOOTER_CUSTOM_SETTINGS_NAME_MAX_LENGTH = 31;
		/// <summary>
		/// ヘッダーフッターのお気に入りの設定の画像を格納しているディレクトリのパス
		/// </summary>
		private const string HEADER_FOOTER_CUSTOM_SETTINGS_IMAGE_DIRECTORY_PATH = "HeaderFooterImages";
		/// <summary>
		/// ヘッダーフッターのお気に入りの設定ファイルの名称
		/// </summary>
		private const string HEADER_FOOTER_CUSTOM_SETTINGS_FILE_NAME = "HeaderFooterCustomSettings.xml";
		#endregion
		#region インスタンス生成
		/// <summary>
		/// メンバの初期化処理を行います.
		/// </summary>
		public CDtHeaderFooterCustomSettingsManager()
		{
			// ヘッダーフッターのお気に入りの設定情報を読み込む.
			this.ReadHeaderFooterCustomSettingsFile();

			// The image root is made once the manager is built. Add and ImportFile place
			// per-setting subfolders under it.
			string _headerFooterCustomSettingsImageDirectoryPath = getHeaderFooterCustomSettingsImageDirectoryPath();
			// ヘッダーフッターのお気に入りの設定画像格納先フォルダが存在しないか?
			if (Directory.Exists(_headerFooterCustomSettingsImageDirectoryPath) == false)
			{
				// 存在しない場合は作成する.
				Directory.CreateDirectory(_headerFooterCustomSettingsImageDirectoryPath);
			}
		}
		#endregion
		#region メンバプロパティ
		/// <summary>
		/// インスタンスを取得します
		/// </summary>
		public static CDtHeaderFooterCustomSettingsManager GetInstance()
		{
			// The lock ensures only one manager is built when several threads make the first call
			// together. The constructor's file read and folder creation run inside it.
			lock (s_getInstanceLock)
			{
				if (s_headerFooterCustomSettingsManager == null)
				{
					s_headerFooterCustomSettingsManager = new CDtHeaderFooterCustomSettingsManager();
				}
			}

			return s_headerFooterCustomSettingsManager;
		}

		/// <summary>
		/// ヘッダーフッターのお気に入りの設定の登録上限数を取得します
		/// </summary>
		public static int GetHeaderFooterCustomSettingsRegistrationMaxCount()
		{
			return HEADER_FOOTER_CUSTOM_SETTINGS_REGISTRATION_MAX_COUNT;
		}
		/// <summary>
		/// ヘッダーフッターのお気に入りの設定の名称の入力可能な最大文字数を取得します
		/// </summary>
		public static int GetHeaderFooterCustomSettingsNameMaxLength()
		{
			return HEADER_FOOTER_CUSTOM_SETTINGS_NAME_MAX_LENGTH;
		}
		#endregion
		#region メンバ関数
		/// <summary>
		/// 保持しているヘッダーフッターのお気に入りの設定の情報リストを取得します
		/// </summary>
		public IList<CDtHeaderFooterCustomSettings> GetHeaderFooterCustomSettingsList()
		{
			List<CDtHeaderFooterCustomSettings> _returnValue = null;

			lock (this.m_memberLock)
			{
				// Reloading before copying means the result shows what was last saved. Entries
				// added, removed or imported in memory since the last Save are also dropped from
				// the held list.
				this.ReadHeaderFooterCustomSettingsFile();
				// A copy is returned, so callers can change it without touching the held list; the
				// entries themselves are shared.
				_returnValue = new List<CDtHeaderFooterCustomSettings>(this.m_headerFooterCustomSettingsList);
			}
			return _returnValue;
		}
		/// <summary>
		/// 指定したヘッダーフッターのお気に入りの設定の名称が、一意であるかどうかを確認します.
		/// </summary>
		/// <param name="i_headerFooterCustomSettingsName">ヘッダーフッターのお気に入りの設定の名称</param>
		public bool IsUniqueHeaderFooterCustomSettingsName(string i_headerFooterCustomSettingsName)
		{
			if (i_headerFooterCustomSettingsName == null)
			{
				throw new ArgumentNullException("i_headerFooterCustomSettingsName");
			}
			// Null was rejected above, so this only catches the empty string.
			if (string.IsNullOrEmpty(i_headerFooterCustomSettingsName))
			{
				throw new ArgumentException("ヘッダーフッターのお気に入りの設定名称には何かしらの値を設定する必要があります.", "i_headerFooterCustomSettingsName");
			}

			bool _returnValue = true;
			lock (this.m_memberLock)
			{
				foreach (CDtHeaderFooterCustomSettings _currentHeaderFooterCustomSettings in this.m_headerFooterCustomSettingsList)
				{
					// string.Equals on two strings is ordinal and case-sensitive, so names
					// differing only in case count as distinct.
					if (string.Equals(i_headerFooterCustomSettingsName, _currentHeaderFooterCustomSettings.CustomSettingsName))
					{
						_returnValue = false;
						break;
					}
				}
			}
			return _returnValue;
		}
		/// <summary>
		/// 指定したヘッダーフッターのお気に入りの設定の名称を元に、空いている最初の番号表記の名称を生成します.
		/// (1) , (2)...と名称が被らないように最小の番号の名称を生成します.
		/// </summary>
		public string CreateUniqueName(string i_baseHeaderFooterCustomSettingsName)
		{
			if (string.IsNullOrEmpty(i_baseHeaderFooterCustomSettingsName))
			{
				throw new ArgumentException("ベースとするヘッダーフッターのお気に入りの設定名称が指定されていません.", "i_baseHeaderFooterCustomSettingsName");
			}

			int _checkIndex = 1;
			// The base name is tried first, so a free name comes back unchanged.
			string _returnValue = string.Copy(i_baseHeaderFooterCustomSettingsName);

			lock (this.m_memberLock)
			{
				// Example: with "A" and "A(1)" held, "A" fails, then "A(1)" fails, and "A(2)" is
				// returned. The number is always appended to the base, not to the last try. No
				// length limit applies, so ImportFile checks the length afterwards. The nested
				// call re-enters m_memberLock, which Monitor allows on the same thread.
				while (this.IsUniqueHeaderFooterCustomSettingsName(_returnValue) == false)
				{
					_returnValue = createIndexHeaderFooterCustomSettingsName(i_baseHeaderFooterCustomSettingsName, _checkIndex);
					// checked makes the counter throw OverflowException instead of wrapping to a
					// negative index.
					checked
					{
						++_checkIndex;
					}
				}
			}

			return _returnValue;
		}
		/// <summary>
		/// 指定された情報を元に、ヘッダーフッターのお気に入りの設定を追加します.
		/// </summary>
		/// <param name="i_layoutedPageHeaderFooter">差込済みページ通番のヘッダーフッター情報</param>
		/// <param name="i_documentPageHeaderFooter">文書ページ通番のヘッダーフッター情報</param>
		/// <param name="i_headerFooterCustomSettingsName">ヘッダーフッターのお気に入りの設定の名称</param>
		public Guid AddHeaderFooterCustomSettings(
			CDtHeaderFooter i_layoutedPageHeaderFooter,
			bool i_isLayoutedPageHeaderFooter,
			CDtHeaderFooter i_documentPageHeaderFooter,
			bool i_isDocumentPageHeaderFooter,
			string i_headerFooterCustomSettingsName)
		{
			if (i_layoutedPageHeaderFooter == null)
			{
				throw new ArgumentNullException("i_layoutedPageHeaderFooter");
			}
			if (i_documentPageHeaderFooter == null)
			{
				throw new ArgumentNullException("i_documentPageHeaderFooter");
			}
			if (i_headerFooterCustomSettingsName == null)
			{
				throw new ArgumentNullException("i_headerFooterCustomSettingsName");
			}
			// A name of exactly 31 characters is accepted. Uniqueness and the limit of 10 entries
			// are not checked in this method.
			if (i_headerFooterCustomSettingsName.Length > HEADER_FOOTER_CUSTOM_SETTINGS_NAME_MAX_LENGTH)
			{
				throw new CDtHeaderFooterCustomSettingsNameOverLengthException(
					"ヘッダーフッターのお気に入りの設定の名称が長すぎます.");
			}

			CDtHeaderFooterCustomSettings _headerFooterCustomSettings = null;
			lock (this.m_memberLock)
			{
				// The new ID also names the image subfolder, which ties the stored images to this
				// entry.
				Guid _generatedId = Guid.NewGuid();
				// Clones are stored, so later changes to the caller's header/footer objects do not
				// alter the stored setting.
				_headerFooterCustomSettings = new CDtHeaderFooterCustomSettings(
						i_headerFooterCustomSettingsName,
						_generatedId,
						i_layoutedPageHeaderFooter.Clone(),
						i_isLayoutedPageHeaderFooter,
						i_documentPageHeaderFooter.Clone(),
						i_isDocumentPageHeaderFooter);

				// The image paths are read from the caller's objects, while the copy below works
				// on the stored clones.
				IList<string> _imagePaths = CDtHeaderFooterImageCoordinator.GetHeaderFooterImageFilePath(i_layoutedPageHeaderFooter, i_documentPageHeaderFooter);

				// An entry without images gets no subfolder.
				if (_imagePaths.Count > 0)
				{
					string _createDirectoryPath = System.IO.Path.Combine(getHeaderFooterCustomSettingsImageDirectoryPath(), _generatedId.ToString());
					if (Directory.Exists(_createDirectoryPath) == false)
					{
						Directory.CreateDirectory(_createDirectoryPath);
					}

					CDtHeaderFooterImageCoordinator.CopyHeaderFooterImage(_createDirectoryPath,
							_headerFooterCustomSettings.LayoutedPageHeaderFooter,
							_headerFooterCustomSettings.DocumentPageHeaderFooter);

				}

				// This changes only memory; the file is written by Save.
				this.m_headerFooterCustomSettingsList.Add(_headerFooterCustomSettings);
			}
			return _headerFooterCustomSettings.CustomSettingsId;
		}
		/// <summary>
		/// 指定されたIDのヘッダーフッターのお気に入りの設定を削除します.
		/// </summary>
		/// <param name="i_targetHeaderFooterCustomSettingsIdList">削除対象のヘッダーフッターのお気に入りの設定のIDリスト</param>
		public void DeleteHeaderFooterCustomSettings(IList<Guid> i_targetHeaderFooterCustomSettingsIdList)
		{
			lock (this.m_memberLock)
			{
				if (i_targetHeaderFooterCustomSettingsIdList == null)
				{
					throw new ArgumentNullException("i_targetHeaderFooterCustomSettingsIdList");
				}

				// Every ID is checked before anything is removed. One unknown ID therefore throws
				// and leaves the list and image folders untouched.
				foreach (Guid _targetHeaderFooterCustomSettingsId in i_targetHeaderFooterCustomSettingsIdList)
				{
					bool _isExist = false;
					foreach (CDtHeaderFooterCustomSettings _headerFooterCustomSettings in this.m_headerFooterCustomSettingsList)
					{
						if (_headerFooterCustomSettings.CustomSettingsId.Equals(_targetHeaderFooterCustomSettingsId))
						{
							_isExist = true;
							break;
						}
					}
					if (_isExist == false)
					{
						throw new ArgumentException(
								"存在しないヘッダーフッターのお気に入りの設定の削除要求がありました.",
								"i_targetHeaderFooterCustomSettingsIdList");
					}
				}

				foreach (Guid _targetHeaderFooterCustomSettingsId in i_targetHeaderFooterCustomSettingsIdList)
				{
					foreach (CDtHeaderFooterCustomSettings _headerFooterCustomSettings in this.m_headerFooterCustomSettingsList)
					{
						if (_headerFooterCustomSettings.CustomSettingsId.Equals(_targetHeaderFooterCustomSettingsId))
						{
							IList<string> _imagePaths = CDtHeaderFooterImageCoordinator.GetHeaderFooterImageFilePath(
									_headerFooterCustomSettings.LayoutedPageHeaderFooter,
									_headerFooterCustomSettings.DocumentPageHeaderFooter);

							if (_imagePaths.Count > 0)
							{
								// The folder of the first image is taken as the entry's image
								// folder and is deleted with everything in it.
								string _removeDirectoryPath = Path.GetDirectoryName(_imagePaths[0]);
								if (Directory.Exists(_removeDirectoryPath))
								{
									Directory.Delete(_removeDirectoryPath, true);
								}
							}


							// Removing inside the foreach works only because of the break that
							// follows; enumerating the changed list further would throw
							// InvalidOperationException. A repeated ID finds nothing on its second
							// pass and is skipped.
							this.m_headerFooterCustomSettingsList.Remove(_headerFooterCustomSettings);
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// 指定された抽出先のヘッダーフッターのお気に入りの設定ファイルに、ヘッダーフッターのお気に入りの設定を出力します.
		/// </summary>
		/// <param name="i_exportFolderPath">抽出先パス</param>
		/// <param name="i_exportHeaderFooterCustomSettingsIdList">抽出対象のヘッダーフッターのお気に入りの設定のIDリスト</param>
		public void ExportFile(string i_exportFolderPath, IList<Guid> i_exportHeaderFooterCustomSettingsIdList)
		{
			if (i_exportFolderPath == null)
			{
				throw new ArgumentNullException("i_exportFolderPath");
			}
			if (i_exportHeaderFooterCustomSettingsIdList == null)
			{
				throw new ArgumentNullException("i_exportHeaderFooterCustomSettingsIdList");
			}

			lock (this.m_memberLock)
			{
				// 抽出対象となるヘッダーフッターのお気に入りの設定情報の一覧を作る.
				List<CDtHeaderFooterCustomSettings> _exportHeaderFooterCustomSettingsList =
						new List<CDtHeaderFooterCustomSettings>(i_exportHeaderFooterCustomSettingsIdList.Count);
				// Entries are gathered in the order of the ID list, and an unknown ID throws
				// before any file is written. A repeated ID is exported twice.
				foreach (Guid _id in i_exportHeaderFooterCustomSettingsIdList)
				{
					bool _isExist = false;
					foreach (CDtHeaderFooterCustomSettings _currentHeaderFooterCustomSettings in this.m_headerFooterCustomSettingsList)
					{
						if (_id.Equals(_currentHeaderFooterCustomSettings.CustomSettingsId))
						{
							_exportHeaderFooterCustomSettingsList.Add(_currentHeaderFooterCustomSettings);
							_isExist = true;
							break;
						}
					}
					if (_isExist == false)
					{
						throw new ArgumentException(
								"存在しないヘッダーフッターのお気に入りの設定が指定されています.",
								"i_exportHeaderFooterCustomSettingsIdList");
					}
				}

				// 抽出先に設定ファイルを作る
				string _headerFooterCustomSettingsFilePath = Path.Combine(i_exportFolderPath, HEADER_FOOTER_CUSTOM_SETTINGS_FILE_NAME);

				CDtHeaderFooterCustomSettingsFile _headerFooterCustomSettingsFile = new CDtHeaderFooterCustomSettingsFile();
				// The XML file takes the same name that ImportFile looks for in a folder.
				_headerFooterCustomSettingsFile.WriteFile(_headerFooterCustomSettingsFilePath, _exportHeaderFooterCustomSettingsList);

				foreach (CDtHeaderFooterCustomSettings targetHeaderFooterCustomSettings in _exportHeaderFooterCustomSettingsList)
				{
					// Each entry's images go into a subfolder named by its ID. ImportFile finds
					// them again through the ID stored in the XML.
					CDtHeaderFooterImageCoordinator.CopyHeaderFooterImage(
							Path.Combine(i_exportFolderPath, targetHeaderFooterCustomSettings.CustomSettingsId.ToString()),
							targetHeaderFooterCustomSettings.LayoutedPageHeaderFooter,
							targetHeaderFooterCustomSettings.DocumentPageHeaderFooter);
				}
			}
		}
		/// <summary>
		/// 指定されたインポート対象のヘッダーフッターのお気に入りの設定ファイルから、ヘッダーフッターのお気に入りの設定を取り込みます.
		/// </summary>
		/// <param name="i_importFolderPath">インポート先パス</param>
		public CDtHeaderFooterCustomSettingsImportResult ImportFile(string i_importFolderPath)
		{
			CDtHeaderFooterCustomSettingsImportResult _returnValue = null;

			lock (this.m_memberLock)
			{
				// An empty path is also reported as ArgumentNullException.
				if (string.IsNullOrEmpty(i_importFolderPath))
				{
					throw new ArgumentNullException("i_importFolderPath");
				}
				if (Directory.Exists(i_importFolderPath) == false)
				{
					throw new ArgumentException("インポート対象のヘッダーフッターのお気に入りの設定ファイルが存在しません.", "i_importFolderPath");
				}

				// インポート対象のパスにあるヘッダーフッターのお気に入りの設定ファイルパスを取得.
				string _importFilePath = Path.Combine(i_importFolderPath, HEADER_FOOTER_CUSTOM_SETTINGS_FILE_NAME);
				if (File.Exists(_importFilePath) == false)
				{
					throw new FileNotFoundException("importHeaderFooterCustomSettingsFilePath");
				}

				// インポート対象のファイルから情報を取得.
				CDtHeaderFooterCustomSettingsFileReadResult _importReadResult = null;
				CDtHeaderFooterCustomSettingsFile _headerFooterCustomSettingsFile = new CDtHeaderFooterCustomSettingsFile();
				// Only IsUpperMajorVersion and the list of this read result are used below.
				// IsUpperMinorVersion is not consulted.
				_importReadResult = _headerFooterCustomSettingsFile.ReadFile(_importFilePath);

				bool _isSuccess = true;
				bool _isUpperMajorVersion = false;
				bool _isNotExistCanImportData = false;
				bool _isUpperLimitDataCount = false;
				bool _isEmptyExportFile = false;
				bool _isOverHeaderFooterCustomSettingsNameMaxLength = false;


				// A file from a newer major version is refused as a whole.
				if (_importReadResult.IsUpperMajorVersion)
				{
					_isUpperMajorVersion = true;
					_isSuccess = false;
				}

				// An empty file sets both the empty flag and the no-data flag.
				if (_importReadResult.HeaderFooterCustomSettingsList.Count == 0)
				{
					_isEmptyExportFile = true;
					_isNotExistCanImportData = true;
					_isSuccess = false;
				}

				List<Guid> _importedDataIds = new List<Guid>();

				if (_isSuccess)
				{
					// まずはすでに存在しているかの確認をしてインポートできそうか見る.
					// Item1 : インポート前のファイル内部でのID
					// Item2 : インポートするデータ
					List<Tuple<Guid, CDtHeaderFooterCustomSettings>> _importTargetDataInfoList = new List<Tuple<Guid, CDtHeaderFooterCustomSettings>>();
					foreach (CDtHeaderFooterCustomSettings _currentHeaderFooterCustomSettings in _importReadResult.HeaderFooterCustomSettingsList)
					{
						// canImport drops an entry whose content is already held under its name,
						// or under a numbered name the rename below would pass through.
						bool _canImport = this.canImport(_currentHeaderFooterCustomSettings, false);
						if (_canImport)
						{
							// Working on a clone keeps the read entry intact, so Item1 still gives
							// the file's ID, which names the source image folder.
							CDtHeaderFooterCustomSettings _importData = _currentHeaderFooterCustomSettings.Clone();
							if (this.IsUniqueHeaderFooterCustomSettingsName(_importData.CustomSettingsName) == false)
							{
								// ヘッダーフッターのお気に入りの設定名が被っている場合は、名前を変更してインポートする.
								_importData.CustomSettingsName = this.CreateUniqueName(_importData.CustomSettingsName);

								// Example: a clashing name of 30 characters gains "(1)" and
								// reaches 33, which is over the limit of 31, so the entry is
								// dropped and the flag set.
								if (_importData.CustomSettingsName.Length > HEADER_FOOTER_CUSTOM_SETTINGS_NAME_MAX_LENGTH)
								{
									// ヘッダーフッターのお気に入りの設定IDを変更しない場合は、
									// ヘッダーフッター画像が上書きされてしまう場合があるので注意.
									_canImport = false;
									_isOverHeaderFooterCustomSettingsNameMaxLength = true;
								}
								else
								{
									_importData.CustomSettingsId = Guid.NewGuid();
								}
							}
							if (_canImport)
							{
								_importTargetDataInfoList.Add(new Tuple<Guid, CDtHeaderFooterCustomSettings>(_currentHeaderFooterCustomSettings.CustomSettingsId, _importData));
							}
						}
					}

					// The branches are exclusive and tested in order: no candidates, then the
					// count limit, then the length flag. Example: 8 held plus 3 candidates gives
					// 11, over 10, so IsUpperLimitDataCount is set; 8 plus 2 gives 10, which is
					// allowed. If any entry was dropped for its length, nothing is imported, even
					// when other entries qualified.
					if (_importTargetDataInfoList.Count == 0)
					{
						// まったくインポート可能なものがない場合はエラーとして終了.
						_isNotExistCanImportData = true;
					}
					else if (checked(this.m_headerFooterCustomSettingsList.Count + _importTargetDataInfoList.Count) > HEADER_FOOTER_CUSTOM_SETTINGS_REGISTRATION_MAX_COUNT)
					{
						// 登録可能な数も超えていたら.
						_isUpperLimitDataCount = true;
					}
					else if (_isOverHeaderFooterCustomSettingsNameMaxLength == false)
					{
						// 問題なくインポートできそうならば、お気に入りの設定情報を上書きする.
						List<CDtHeaderFooterCustomSettings> _importedHeaderFooterCustomSettingsList =
								new List<CDtHeaderFooterCustomSettings>(this.m_headerFooterCustomSettingsList);
						foreach (Tuple<Guid, CDtHeaderFooterCustomSettings> _importTargetDataInfo in _importTargetDataInfoList)
						{
							_importedHeaderFooterCustomSettingsList.Add(_importTargetDataInfo.Item2);
							_importedDataIds.Add(_importTargetDataInfo.Item2.CustomSettingsId);

							// 画像ファイルの保存先のフォルダをインポート前のフォルダからコピー先のパスに変更.
							string _copyBeforeDirectoryPath = Path.Combine(i_importFolderPath, _importTargetDataInfo.Item1.ToString());
							CDtHeaderFooter _layoutedPageHeaderFooterDup = null;
							CDtHeaderFooter _documentPageHeaderFooterDup = null;
							try
							{
								// Disposable clones carry the source paths for the copy, so the
								// entry kept in the list is never pointed at the import folder.
								// The finally block disposes them even if a copy throws.
								_layoutedPageHeaderFooterDup = _importTargetDataInfo.Item2.LayoutedPageHeaderFooter.Clone();
								_documentPageHeaderFooterDup = _importTargetDataInfo.Item2.DocumentPageHeaderFooter.Clone();

								CDtHeaderFooterImageCoordinator.UpdateHeaderFooterImageFileDirectoryPath(_copyBeforeDirectoryPath, _layoutedPageHeaderFooterDup, _documentPageHeaderFooterDup);
								CDtHeaderFooterImageCoordinator.CopyHeaderFooterImage(
								Path.Combine(getHeaderFooterCustomSettingsImageDirectoryPath(), _importTargetDataInfo.Item2.CustomSettingsId.ToString()),
								_layoutedPageHeaderFooterDup,
								_documentPageHeaderFooterDup);

							}
							finally
							{
								if (null != _layoutedPageHeaderFooterDup)
								{
									_layoutedPageHeaderFooterDup.Dispose();
									_layoutedPageHeaderFooterDup = null;
								}
								if (null != _documentPageHeaderFooterDup)
								{
									_documentPageHeaderFooterDup.Dispose();
									_documentPageHeaderFooterDup = null;
								}
							}

							// When the ID changed, the stored entry's image paths are pointed at
							// its new store subfolder. An entry that kept its ID keeps the paths
							// read from the file.
							if (object.Equals(_importTargetDataInfo.Item1, _importTargetDataInfo.Item2.CustomSettingsId) == false)
							{
								string _copyAfterDirectoryPath = Path.Combine(getHeaderFooterCustomSettingsImageDirectoryPath(), _importTargetDataInfo.Item2.CustomSettingsId.ToString());
								CDtHeaderFooterImageCoordinator.UpdateHeaderFooterImageFileDirectoryPath(_copyAfterDirectoryPath, _importTargetDataInfo.Item2.LayoutedPageHeaderFooter, _importTargetDataInfo.Item2.DocumentPageHeaderFooter);
							}
						}
						// The held list is replaced only after every entry's images were copied.
						// An exception in the loop therefore leaves the held list as it was.
						this.m_headerFooterCustomSettingsList = _importedHeaderFooterCustomSettingsList;
					}
				}

				// This result is built in every run that does not throw. ImportedDataIds is an
				// empty list, not null, when nothing was imported.
				_returnValue = new CDtHeaderFooterCustomSettingsImportResult();
				_returnValue.IsUpperMajorVersion = _isUpperMajorVersion;
				_returnValue.IsNotExistCanImportData = _isNotExistCanImportData;
				_returnValue.IsUpperLimitDataCount = _isUpperLimitDataCount;
				_returnValue.IsEmptyExportFile = _isEmptyExportFile;
				_returnValue.IsOverHeaderFooterCustomSettingsNameMaxLength = _isOverHeaderFooterCustomSettingsNameMaxLength;
				_returnValue.ImportedDataIds = _importedDataIds;
			}

			return _returnValue;

		}
		/// <summary>
		/// 保持している情報を適切な場所に保存します.
		/// </summary>
		public void Save()
		{
			string _headerFooterCustomSettingsFilePath = getHeaderFooterCustomSettingsFilePath();

			string _directoryPath = Path.GetDirectoryName(_headerFooterCustomSettingsFilePath);

			// The local data folder is created first, so the file write has a folder to go into.
			if (Directory.Exists(_directoryPath) == false)
			{
				Directory.CreateDirectory(_directoryPath);
			}

			lock (this.m_memberLock)
			{
				CDtHeaderFooterCustomSettingsFile _headerFooterCustomSettingsFile = new CDtHeaderFooterCustomSettingsFile();
				_headerFooterCustomSettingsFile.WriteFile(_headerFooterCustomSettingsFilePath, this.m_headerFooterCustomSettingsList);
			}
		}
		/// <summary>
		/// ブランクのヘッダーフッターのお気に入りの設定IDを取得します.
		/// </summary>
		public static Guid GetBlankId()
		{
			return Guid.Empty;
		}

		/// <summary>
		/// ヘッダーフッターのお気に入りの設定画像の保存先のディレクトリのパスを取得します.
		/// </summary>
		public static string GetHeaderFooterCustomSettingsImageDirectoryPath()
		{
			return getHeaderFooterCustomSettingsImageDirectoryPath();
		}
		#endregion
		#region 内部メンバ関数
		/// <summary>
		/// ヘッダーフッターのお気に入りの設定情報が宣言されている保存先のパスから設定ファイルを読み込みます.
		/// </summary>
		public void ReadHeaderFooterCustomSettingsFile()
		{
			string _headerFooterCustomSettingsFilePath = getHeaderFooterCustomSettingsFilePath();
			lock (this.m_memberLock)
			{
				// A missing file means no settings yet, so the held list becomes empty rather than
				// keeping its old content. The version flags of the read result are ignored here.
				if (File.Exists(_headerFooterCustomSettingsFilePath))
				{
					CDtHeaderFooterCustomSettingsFile _headerFooterCustomSettingsFile = new CDtHeaderFooterCustomSettingsFile();
					CDtHeaderFooterCustomSettingsFileReadResult _readResult = _headerFooterCustomSettingsFile.ReadFile(_headerFooterCustomSettingsFilePath);

					// Copying the read list gives the manager its own List instance, which Add,
					// Delete and ImportFile then change.
					this.m_headerFooterCustomSettingsList = new List<CDtHeaderFooterCustomSettings>(_readResult.HeaderFooterCustomSettingsList);
				}
				else
				{
					this.m_headerFooterCustomSettingsList = new List<CDtHeaderFooterCustomSettings>();
				}
			}
		}

		/// <summary>
		/// ヘッダーフッターのお気に入りの設定情報の保存先ファイルのパスを取得します.
		/// </summary>
		private static string getHeaderFooterCustomSettingsFilePath()
		{
			// The settings file and the image root share one base folder from
			// CIwAppEnvironment.GetLocalAppDataPath.
			string _environmentFolderPath = CIwAppEnvironment.GetLocalAppDataPath("BinderLib",
					LocaleType.Neutral);
		
			return System.IO.Path.Combine(_environmentFolderPath, HEADER_FOOTER_CUSTOM_SETTINGS_FILE_NAME);
		}

		/// <summary>
		/// ヘッダーフッターのお気に入りの設定の画像を格納しているディレクトリのパスを取得します
		/// </summary>
		private static string getHeaderFooterCustomSettingsImageDirectoryPath()
		{
			string _environmentFolderPath = CIwAppEnvironment.GetLocalAppDataPath("BinderLib",
					LocaleType.Neutral);

			return System.IO.Path.Combine(_environmentFolderPath, HEADER_FOOTER_CUSTOM_SETTINGS_IMAGE_DIRECTORY_PATH);
		}
		/// <summary>
		/// 指定したヘッダーフッターのお気に入りの設定の名称に、指定した数値を付加した名称を生成します
		/// </summary>
		private static string createIndexHeaderFooterCustomSettingsName(string i_baseHeaderFooterCustomSettingsName, int i_index)
		{
			// Example: base "A" with index 2 gives "A(2)", with no space between. The index is
			// formatted with the current culture.
			string _returnValue = string.Format(
					System.Globalization.CultureInfo.CurrentCulture,
					"{0}({1})",
					i_baseHeaderFooterCustomSettingsName,
					i_index);

			return _returnValue;
		}

		/// <summary>
		/// 指定したヘッダーフッターのお気に入りの設定は、
		/// すでに保持しているヘッダーフッターのお気に入りの設定の情報と比較して、
		/// インポート可能かを判定します.
		/// </summary>
		/// <param name="i_checkHeaderFooterCustomSettings">チェックしたいヘッダーフッターのお気に入りの設定</param>
		/// <param name="i_recurrence">再帰判定フラグ</param>
		private bool canImport(CDtHeaderFooterCustomSettings i_checkHeaderFooterCustomSettings, bool i_recurrence)
		{
			// The result starts as importable and the loop stops at the first held entry that
			// rules it out. Only held entries with the same content (IsSameSettingsData) count, so
			// content not held at all is always importable.
			bool _returnValue = true;

			// 保持しているお気に入り設定と比較
			foreach (CDtHeaderFooterCustomSettings _holdHeaderFooterCustomSettings in this.m_headerFooterCustomSettingsList)
			{
				if (_holdHeaderFooterCustomSettings.IsSameSettingsData(i_checkHeaderFooterCustomSettings))
				{
					// 設定内容部分が一緒のものを保持している場合.

					// 名称も一緒ならインポート不可
					if (_holdHeaderFooterCustomSettings.CustomSettingsName.Equals(i_checkHeaderFooterCustomSettings.CustomSettingsName))
					{
						_returnValue = false;
					}
					else
					{
						// 設定の名称が一意でないならば、以下のように番号を付けた名称を順に確認する.
						// Aを重複してインポートしようとしている場合の動作 :
						// A
						// ↓
						// A(1)
						// ↓
						// A(2)
						// ↓
						// A(3)
						// ↓
						// A(4)...
						// 番号を付けた名称での判定中はさらに再帰しないよう、再帰での呼び出しは1段までとする
						if (this.IsUniqueHeaderFooterCustomSettingsName(i_checkHeaderFooterCustomSettings.CustomSettingsName) == false)
						{
							// Example: "A" is held with content X and "A(1)" with content Y, and
							// "A" arrives with content Y. "A" is taken, so "A(1)" is tried, and
							// the nested call finds Y already held as "A(1)" and refuses. Without
							// this check, CreateUniqueName would store Y a second time as "A(2)".
							if (i_recurrence == false)
							{
								int checkIndex = 1;
								CDtHeaderFooterCustomSettings _dupChkData = i_checkHeaderFooterCustomSettings.Clone();
								_dupChkData.CustomSettingsName = createIndexHeaderFooterCustomSettingsName(i_checkHeaderFooterCustomSettings.CustomSettingsName, checkIndex);
								// The loop ends at the first free numbered name, the same place
								// CreateUniqueName stops, so only names the rename would pass
								// through are checked. If the incoming name is free, no rename
								// happens, and the same content under another name is accepted.
								while (this.IsUniqueHeaderFooterCustomSettingsName(_dupChkData.CustomSettingsName) == false)
								{
									_returnValue = canImport(_dupChkData, true);
									if (_returnValue == false)
									{
										break;
									}
									// checked turns counter overflow into an OverflowException.
									checkIndex = checked(checkIndex + 1);
									_dupChkData.CustomSettingsName = createIndexHeaderFooterCustomSettingsName(i_checkHeaderFooterCustomSettings.CustomSettingsName, checkIndex);
								}
							}
						}
					}
				}

				if (_returnValue == false)
				{
					break;
				}
			}
			return _returnValue;
		}
		#endregion
		#region メンバ変数
		/// <summary>
		/// ヘッダーフッターのお気に入りの設定マネージャのインスタンス
		/// </summary>
		private static CDtHeaderFooterCustomSettingsManager s_headerFooterCustomSettingsManager = null;

		/// <summary>
		/// ヘッダーフッターのお気に入りの設定マネージャのインスタンス化の排他制御用オブジェクト
		/// </summary>
		private static object s_getInstanceLock = new object();
		/// <summary>
		/// 自分自身のメンバ変数の排他制御用オブジェクト
		/// </summary>
		private object m_memberLock = new object();
		/// <summary>
		/// ヘッダーフッターのお気に入りの設定情報リスト
		/// </summary>
		private List<CDtHeaderFooterCustomSettings> m_headerFooterCustomSettingsList = null;
		#endregion
	}
}
