/*
 * Keeps a local file cache in which each remote folder address maps to a randomly numbered
 * subfolder under the cache root. An XML index of CacheFolders/CacheFolder/CacheFile elements,
 * with name, address, tempAddress, updateDate and fileSize attributes, records which files each
 * subfolder holds. Every public method that reads or changes the index first takes the named mutex
 * CacheManageMutex and releases it in a finally block. Because a Mutex belongs to one thread and
 * can be re-entered, these methods can call one another without blocking, as WriteFileToManageXml
 * does with SaveCacheManageXml. Lookups first call reloadCacheManageXml, which reloads the index
 * whenever the file's last write time differs from the time recorded at the last load or save, so
 * writes by other processes are picked up. ClearCache removes files by last access time and then
 * brings the index in line with the disk; a separate settings XML supplies the removal interval
 * and a list of cacheable extensions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Controls;
using System.Xml;
using System.Xml.XPath;

using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;


namespace Selnevel.elroVo.Browser.Common
{
	/// <summary>
	///  ファイルキャッシュ情報を管理するクラス
	/// </summary>
	public sealed class CDtFileCacheManager : IDisposable
	{
		#region フィールド
		/// <summary>
		/// キャッシュフォルダ管理用XMLのファイルパス
		/// </summary>
		private static string s_cacheManageXmlPath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath + Path.DirectorySeparatorChar + CACHE_FOLDER_NAME + Path.DirectorySeparatorChar + "CacheManage.xml";


		/// <summary>
		/// キャッシュフォルダのパス
		/// </summary>
		private static string s_cacheFolderPath = CDtBrowserDataFileConstants.LOCAL_TEMPORARY_FOLDER_PATH + "cache";

		/// <summary>
		/// キャッシュフォルダ管理用XMLを格納しているXmlDocumentのID
		/// </summary>
		private static System.Xml.XmlDocument s_cacheManageXml = initializeCacheManageXml();

		/// <summary>
		/// キャッシュ登録範囲設定XML読み込み結果
		/// </summary>
		private static bool s_isReadCacheSettingFile = false;


		/// <summary>
		/// キャッシュ登録範囲設定XML読み込み用ロックオブジェクト
		/// </summary>
		private static object s_cacheSettingLock = new object();

		/// <summary>
		/// 不要キャッシュの削除間隔
		/// </summary>
		private static double s_removeIntervalDay = DEFAULT_REMOVE_INTERVAL_DAY;

		/// <summary>
		/// キャッシュに登録する拡張子リスト
		/// </summary>
		private static System.Collections.Generic.IList<string> s_cacheFileExtensionList = new System.Collections.Generic.List<string>();

		/// <summary>
		/// キャッシュフォルダ管理用XMLの最終更新時刻
		/// </summary>
		private static DateTime s_cacheManageXmlUpdateTime = DateTime.MinValue;

		/// <summary>
		/// キャッシュ操作用のミューテックス
		/// </summary>
		private static Mutex s_cacheManageMutex = null;
		#endregion

		#region 定数
		/// <summary>
		/// キャッシュフォルダのフォルダ名
		/// </summary>
		private const string CACHE_FOLDER_NAME = "Cache";

		/// <summary>
		/// D&amp;Dダウンロード用（D&amp;Dターゲットで使用）のキャッシュフォルダ識別名
		/// </summary>
		private const string CACHE_DRAGDROP_FOLDER_IDENTIFIER = "D";

		/// <summary>
		/// 不要キャッシュの削除間隔の初期値
		/// </summary>
		private const Double DEFAULT_REMOVE_INTERVAL_DAY = 1.0d;

		/// <summary>
		/// キャッシュフォルダ管理用XMLのルートノード名
		/// </summary>
		private const string CACHE_MANAGE_XML_ROOT_NODE = "CacheFolders";

		/// <summary>
		/// キャッシュフォルダ管理用XMLのフォルダノード名
		/// </summary>
		private const string CACHE_MANAGE_XML_FOLDER_NODE = "CacheFolder";

		/// <summary>
		/// キャッシュフォルダ管理用XMLのファイルノード名
		/// </summary>
		private const string CACHE_MANAGE_XML_FILE_NODE = "CacheFile";

		/// <summary>
		/// キャッシュフォルダ管理用XMLの名前属性名
		/// </summary>
		private const string CACHE_MANAGE_XML_ATTR_NAME = "name";

		/// <summary>
		/// キャッシュフォルダ管理用XMLのフォルダパス属性名
		/// </summary>
		private const string CACHE_MANAGE_XML_ATTR_ADDRESS = "address";

		/// <summary>
		/// キャッシュフォルダ管理用XMLのTempフォルダパス属性名
		/// </summary>
		private const string CACHE_MANAGE_XML_ATTR_TEMP_ADDRESS = "tempAddress";
		/// <summary>
		/// キャッシュフォルダ管理用XMLの更新日時属性名
		/// </summary>
		private const string CACHE_MANAGE_XML_ATTR_UPDATE_DATE = "updateDate";

		/// <summary>
		/// キャッシュフォルダ管理用XMLのサイズ属性名
		/// </summary>
		private const string CACHE_MANAGE_XML_ATTR_FILE_SIZE = "fileSize";

		/// <summary>
		/// キャッシュ登録範囲設定XMLのルートノード名
		/// </summary>
		private const string CACHE_SETTING_XML_ROOT_NODE = "Cache";

		/// <summary>
		/// キャッシュ登録範囲設定XMLのキャッシュ削除間隔ノード名
		/// </summary>
		private const string CACHE_SETTING_XML_REMOVE_INTERVAL_NODE = "RemoveIntervalDay";

		/// <summary>
		/// キャッシュ登録外ファイル拡張子設定ノード名
		/// </summary>
		private const string CACHE_SETTING_XML_CACHE_EXCEPTIONS_NODE = "NetworkLibraryCacheExtensions";

		/// <summary>
		/// キャッシュ登録範囲設定XMLのキャッシュ範囲ファイル拡張子の子ノード
		/// </summary>
		private const string CACHE_SETTING_XML_ITEM_NODE = "Item";

		/// <summary>
		/// キャッシュ登録範囲設定XMLのキャッシュ範囲ファイル拡張子の拡張子属性
		/// </summary>
		private const string CACHE_SETTING_XML_EXTENSION_ATTRIBUTE = "extension";

		/// <summary>
		/// キャッシュ操作用ミューテックスの名前
		/// </summary>
		private const string MUTEX_NAME = "CacheManageMutex";

		/// <summary>
		/// 更新日時のミリ秒付き書式
		/// </summary>
		internal const string DATE_TIME_MILLISECOND_FORMAT = "MM/dd/yyyy HH:mm:ss.FFF";

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		private CDtFileCacheManager()
		{
		}
		#endregion

		#region プロパティ

		/// <summary>
		/// Cacheのフォルダパス
		/// </summary>
		public static string CacheFolderPath
		{
			get
			{
				return s_cacheFolderPath;
			}
		}
		#endregion

		#region メソッド

		/// <summary>
		/// キャッシュファイル一時格納用フォルダの取得
		/// </summary>
		/// <param name="i_folderAddress">対象フォルダのアドレス</param>
		/// <param name="i_isCreate">対象フォルダが無かった場合、ユニークフォルダを作成するかどうか(作成する場合はtrue)</param>
		/// <returns>キャッシュファイル一時格納用フォルダ</returns>
		public static DirectoryInfo GetFileCacheFolder(string i_folderAddress, bool i_isCreate)
		{
			// The mutex is taken here and released in the finally. A nested call to
			// GetFileCacheFolder or CreateUniqueFolder takes it again on the same thread, which a
			// Mutex allows, and each of those acquisitions is matched by its own release.
			try
			{
				//ミューテックス確定
				getCacheFileMutex();

				//該当するアドレスのフォルダあるか
				XmlElement folderNode = getTargetFolderNode(i_folderAddress, null) as XmlElement;
				// getTargetFolderNode matches the address attribute with an ordinal,
				// case-sensitive comparison. The address must therefore be passed in the same form
				// it was registered with.
				if (folderNode != null)
				{
					string folderName = folderNode.GetAttribute(CACHE_MANAGE_XML_ATTR_NAME);

					// The physical folder is the cache root joined with the numeric name
					// attribute, for example <cache root>\123456789.
					string compFolderPath = s_cacheFolderPath
                        + Path.DirectorySeparatorChar
                        + folderName;
					if (Directory.Exists(compFolderPath))
					{
						return new DirectoryInfo(compFolderPath);
					}
					else
					{
						//なかったら、作成する。
						try
						{
							// An index entry whose folder is gone is dropped, and the method calls
							// itself with i_isCreate forced to true, so a stale entry yields a
							// fresh folder even when the caller passed false. With the entry
							// removed, the recursive lookup finds nothing and falls through to
							// CreateUniqueFolder, which saves the index.
							s_cacheManageXml.DocumentElement.RemoveChild(folderNode);
							return GetFileCacheFolder(i_folderAddress, true);
						}
						catch (ArgumentException argumentException)
						{
							// RemoveChild throws ArgumentException when the node is not a direct
							// child of the root, which can happen because the lookup also finds
							// nested folder elements. The error is logged and control falls to the
							// i_isCreate branch below.
							CDtDefines.Logger.LogErrorException(argumentException);
						}
					}
				}
				//Createオプションあったら、フォルダを作成する
				if (i_isCreate)
				{
					// Reached when no entry exists, or when removing a stale nested entry failed.
					return CreateUniqueFolder(i_folderAddress);
				}
				else
				{
					// Without the create flag a missing entry is reported as null, which
					// ClearCacheFolder uses to skip its work.
					return null;
				}

			}
			finally
			{
				//ミューテックス開放
				releaseCacheFileMutex();
			}
		}

		/// <summary>
		/// ユニークなファイルパスを作成し、フォルダを作成する
		/// </summary>
		/// <param name="i_address">フォルダのアドレス</param>
		/// <returns>作成したフォルダの情報</returns>
		public static DirectoryInfo CreateUniqueFolder(string i_address)
		{
			// Registers the new folder under i_address with no tempAddress attribute.
			return createUniqueFolderCore(i_address, null);
		}

		/// <summary>
		/// ユニークな一時フォルダのパスを作成し、フォルダを作成する
		/// </summary>
		/// <param name="i_tempAddress">フォルダのアドレス</param>
		/// <returns>作成したフォルダの情報</returns>
		public static DirectoryInfo CreateUniqueTempFolder(string i_tempAddress)
		{
			// Registers the folder under the fixed address "Temp" and keeps the real address in
			// tempAddress; GetCacheFolderLibraryAddress recognises that marker and returns
			// tempAddress instead. Since many folders can share the address "Temp", an address
			// lookup through getTargetFolderNode returns the first of them.
			return createUniqueFolderCore("Temp", i_tempAddress);
		}

		/// <summary>
		/// ユニークなファイルパスを作成し、フォルダを作成する
		/// </summary>
		/// <param name="i_address">フォルダのアドレス</param>
		/// <param name="i_tempAddress">フォルダのTempアドレス</param>
		/// <returns>作成したフォルダの情報</returns>
		private static DirectoryInfo createUniqueFolderCore(string i_address, string i_tempAddress)
		{
			try
			{
                CDtDefines.Logger.LogFunctionStart(
                    "CDtFileCacheManager." + CIwLogger.GetMethodName(),
                    null);

				//ミューテックス確定
				getCacheFileMutex();

				DirectoryInfo returnValue = null;
				string folderName = null;

				string compFolderPath = null;
				bool isMatch = false;

				//既存のフォルダにマッチしない名前が作成されるまで繰り返す
				Random rnd = new Random();
				// Names are drawn until one has no existing directory; only the disk is checked,
				// not the index. Random.Next(999999999) yields 0 to 999999998, formatted with the
				// invariant culture, so names are plain digit strings of up to nine characters
				// such as 48213.
				while (!isMatch)
				{
					folderName = rnd.Next(999999999).ToString(CultureInfo.InvariantCulture);

					compFolderPath = s_cacheFolderPath
                        + Path.DirectorySeparatorChar
                        + folderName;

					isMatch = !Directory.Exists(compFolderPath);
				}

				//新規フォルダ作成
				try
				{
                    CDtDefines.Logger.LogComment(
                        15,
                        "CreateDirectory:{0} at {1}",
                        compFolderPath,
                        "CDtFileCacheManager." + CIwLogger.GetMethodName());
					// The directory is created before its index entry is written, so a failure
					// here leaves the index unchanged.
					returnValue = Directory.CreateDirectory(compFolderPath);
				}
				catch (IOException ioException)
				{
					CDtDefines.Logger.LogErrorException(ioException);

					//空き領域不足のとき、キャッシュクリアを行う
					try
					{

						// Only this one HRESULT triggers ClearCache. Any error from ClearCache is
						// swallowed, and the original IOException is rethrown to the caller either
						// way.
						if (Marshal.GetHRForException(ioException) == -2147024814)
						{
							ClearCache();
						}
						else
						{
							//なにもしない
						}
					}
					catch (Exception)
					{
						//何もしない
					}

					// throw; keeps the original stack trace, and the outer finally still releases
					// the mutex.
					throw;
				}
				catch (UnauthorizedAccessException unauthorizedAccessException)
				{
					CDtDefines.Logger.LogErrorException(unauthorizedAccessException);
					throw;
				}
				catch (NotSupportedException notSupportedException)
				{
					CDtDefines.Logger.LogErrorException(notSupportedException);
					throw;
				}

				// Registration happens under the same mutex as the name search and the creation,
				// so no other caller of these methods can register an entry between those steps.
				writeUniqueFolderToManageXml(i_address, folderName, i_tempAddress);

				return returnValue;

			}

			finally
			{
				//ミューテックス開放
				releaseCacheFileMutex();

                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFileCacheManager." + CIwLogger.GetMethodName(),
                    null);
			}
		}

		/// <summary>
		/// ライブラリ・ネットワークライブリ・ドキュメントファイルに対するキャッシュデータを取得する
		/// </summary>
		/// <param name="i_folderAddress">対象ファイルのフォルダアドレス</param>
		/// <param name="i_fileName">対象ファイル名</param>
		/// <param name="i_isThereforeLibrary">ライブラリのキャッシュデータならtrue</param>
		/// <returns>キャッシュ情報</returns>
        public static CDtFileCacheData GetFileCacheData(string i_folderAddress, string i_fileName, bool i_isThereforeLibrary)
		{
			// The default result reports not cached, an empty folder name, the caller's address
			// and name, the current time as update date and -1 as size. Every early return hands
			// back this object as far as it has been filled in.
			CDtFileCacheData returnValue = new CDtFileCacheData(false, string.Empty, i_folderAddress, i_fileName, DateTime.Now, -1);

			// Only FormatException and OverflowException from the attributes are handled in this
			// overload; any other exception reaches the caller after the mutex is released.
			try
			{

				//ミューテックス確定
				getCacheFileMutex();

				//アドレスの正規化
				i_folderAddress = CDtBrowserPathUtility.RemoveLastSeparator(i_folderAddress);

				//該当するフォルダノード取得
				XmlElement folderNode = getTargetFolderNode(i_folderAddress, null) as XmlElement;

				//フォルダが見つからなかったらキャッシュディレクトリなし
				if (folderNode == null)
				{
					// No entry for the address means IsFileCached false with an empty
					// CacheFolderName.
					return returnValue;
				}

				//返却データの成型
                returnValue.CacheFolderName = folderNode.GetAttribute(CACHE_MANAGE_XML_ATTR_NAME);

				//フォルダ内のファイル
				if (folderNode != null && folderNode.HasChildNodes)
				{
					// Only CacheFile elements are considered; comments, text and other non-element
					// children are skipped by the as-cast.
					foreach (XmlNode childNode in folderNode.ChildNodes)
					{
						//バグ対応 071: Fault Tolerance
						XmlElement childNodeXmlElement = childNode as XmlElement;

                        if (childNodeXmlElement != null && CACHE_MANAGE_XML_FILE_NODE.Equals(childNode.Name))
						{
							//属性取り出し
							string childFileName = childNodeXmlElement.GetAttribute(CACHE_MANAGE_XML_ATTR_NAME);

							//ライブラリかどうかで、規約が違う
							if (i_isThereforeLibrary)
							{
								//ライブラリの場合は、フォルダに1ファイルでなければ存在しないと考える
								if (folderNode.ChildNodes.Count != 1)
								{
									// For a library folder the entry counts only when the folder
									// element has exactly one child node of any kind. With two
									// files, or one file plus a whitespace or comment node, the
									// method reports not cached without reading any attributes.
									return returnValue;
								}
							}
							else
							{
								//ネットワークライブラリ、ドキュメントの場合は、ファイル名で判定
                                if (!childFileName.Equals(i_fileName, StringComparison.Ordinal))
								{
									// Network library and document lookups need an exact,
									// case-sensitive name match; non-matching entries are skipped
									// and the search goes on.
									continue;
								}
							}

							//存在判定ができた場合、格納されているデータは見つかっているのでキャッシュファイル自体は存在しているものとする
							try
							{
								//UpdateDate(更新日時)属性
								string updateDateStr = childNodeXmlElement.GetAttribute(CACHE_MANAGE_XML_ATTR_UPDATE_DATE);
                                if (!string.IsNullOrEmpty(updateDateStr))
								{															
									  // A missing updateDate keeps the DateTime.Now default.
									  // convertToDateTime accepts the stored invariant format or a
									  // general pattern, and may throw FormatException.
									  returnValue.UpdateDate = convertToDateTime(updateDateStr);
								}

								//FileSize(サイズ)属性
								string fileSizeStr = childNodeXmlElement.GetAttribute(CACHE_MANAGE_XML_ATTR_FILE_SIZE);
                                if (!string.IsNullOrEmpty(fileSizeStr))
								{
									// Sizes are stored as invariant decimal text; a value outside
									// the long range raises OverflowException, which is caught
									// below.
									returnValue.FileSize = Int64.Parse(fileSizeStr, CultureInfo.InvariantCulture);
								}

								//ライブラリの場合はファイル名も返却する
								if (i_isThereforeLibrary)
								{
									string name = childNodeXmlElement.GetAttribute(CACHE_MANAGE_XML_ATTR_NAME);
									if (!string.IsNullOrEmpty(name))
									{
										// For libraries the stored name replaces the caller's,
										// because the match did not depend on the name.
										returnValue.FileName = name;
									}
								}

								//成型
								returnValue.IsFileCached = true;
								// Returning inside try still runs the finally, so the mutex is
								// released.
								return returnValue;

							}
							catch (FormatException formatException)
							{
								CDtDefines.Logger.LogErrorException(formatException);

								// A malformed attribute ends the search. The result keeps
								// IsFileCached false but already carries CacheFolderName.
								break;
							}
							catch (OverflowException overflowException)
							{
								CDtDefines.Logger.LogErrorException(overflowException);

								break;
							}

						}
					}
				}

			}
			finally
			{
				//ミューテックス開放
				releaseCacheFileMutex();
			}
			return returnValue;
		}

		/// <summary>
		/// リポジトリ設計対応 ライブラリ・ネットワークライブリ・ドキュメントファイルに対するキャッシュデータを取得する
		/// </summary>
		/// <param name="i_fileAddresse">対象ファイルアドレス</param>
		/// <param name="i_isThereforeLibrary">ライブラリのキャッシュデータならtrue</param>
		/// <param name="i_cabinetAddress">対象ファイルのキャビネットアドレス</param>
		/// <returns>キャッシュ情報</returns>
		public static CDtFileCacheData GetFileCacheData(string i_fileAddresse, bool i_isThereforeLibrary, string i_cabinetAddress)
		{
			// Unlike the other overload, the defaults use an empty address and name and
			// DateTime.MinValue, and the folder address and file name are derived from
			// i_fileAddresse.
			CDtFileCacheData returnValue = new CDtFileCacheData(false, string.Empty, string.Empty, string.Empty, DateTime.MinValue, -1);
			
			try
			{
				//ミューテックス確定
				getCacheFileMutex();

				// An empty address returns the defaults; this check comes after the mutex is
				// taken, so the release in the finally has a matching acquire.
				if (string.IsNullOrEmpty(i_fileAddresse))
				{
					return returnValue;
				}

				string folderAddress = null;
				string fileName = null;

				//ライブラリの場合、キャビネットアドレスとファイル情報から、キャッシュフォルダアドレスとファイル名を作製する
				if (i_isThereforeLibrary)
				{
					// For libraries the cache folder address is built from the cabinet address and
					// the file item. The file name is left empty because the single-child rule
					// below identifies the file.
					folderAddress = CDtCommonDataUtility.CreateCategoryFileIdLocation(i_cabinetAddress, CDtCommonDataUtility.CreateFileItem(i_fileAddresse));
					fileName = string.Empty;
				}
				else
				//ネットワークライブラリ・ドキュメントの場合、ファイルのフルパスからキャッシュフォルダアドレスとファイル名を作製する
				{
					// The text after the last '/' becomes the file name and the text before it the
					// folder address, so a/b/c.txt gives folder a/b and file c.txt. With no '/' at
					// all, Substring(0) returns the whole string and Remove(-1) throws
					// ArgumentOutOfRangeException. The catch below logs that, and the defaults are
					// returned.
					folderAddress = CDtBrowserPathUtility.RemoveLastSeparator(i_fileAddresse);
					const string separator = "/";
					int lastIndexOf = folderAddress.LastIndexOf(separator, StringComparison.OrdinalIgnoreCase);
					fileName = folderAddress.Substring(lastIndexOf + 1);
					folderAddress = folderAddress.Remove(folderAddress.LastIndexOf(separator, StringComparison.OrdinalIgnoreCase));
				}

				//該当するフォルダノード取得
				XmlElement folderNode = getTargetFolderNode(folderAddress, null) as XmlElement;

				//フォルダが見つからなかったらキャッシュディレクトリなし
				if (folderNode == null)
				{
					return returnValue;
				}

				//返却データの成型
				returnValue.CacheFolderName = folderNode.GetAttribute(CACHE_MANAGE_XML_ATTR_NAME);
				// Folder address and file name are filled in as soon as an entry exists, so
				// callers see them even when no file matched.
				returnValue.CacheFolderAddress = folderAddress;
				returnValue.FileName = fileName;

				//フォルダ内のファイル
				if (folderNode != null && folderNode.HasChildNodes)
				{
					foreach (XmlNode childNode in folderNode.ChildNodes)
					{
						//バグ対応 071: Fault Tolerance
						XmlElement childNodeXmlElement = childNode as XmlElement;

						if (childNodeXmlElement != null && CACHE_MANAGE_XML_FILE_NODE.Equals(childNode.Name))
						{
							//属性取り出し
							string childFileName = childNodeXmlElement.GetAttribute(CACHE_MANAGE_XML_ATTR_NAME);

							//ライブラリかどうかで、規約が違う
							if (i_isThereforeLibrary)
							{
								//ライブラリの場合は、フォルダに1ファイルでなければ存在しないと考える
								if (folderNode.ChildNodes.Count != 1)
								{
									// This is the same single-child rule as in the other overload:
									// any other child count reports not cached.
									return returnValue;
								}
							}
							else
							{
								//ネットワークライブラリ、ドキュメントの場合は、ファイル名で判定
								if (!childFileName.Equals(fileName, StringComparison.Ordinal))
								{
									continue;
								}
							}

							//存在判定ができた場合、格納されているデータは見つかっているのでキャッシュファイル自体は存在しているものとする
							try
							{
								//UpdateDate(更新日時)属性
								string updateDateStr = childNodeXmlElement.GetAttribute(CACHE_MANAGE_XML_ATTR_UPDATE_DATE);
								if (!string.IsNullOrEmpty(updateDateStr))
								{
									returnValue.UpdateDate = convertToDateTime(updateDateStr);
								}

								//FileSize(サイズ)属性
								string fileSizeStr = childNodeXmlElement.GetAttribute(CACHE_MANAGE_XML_ATTR_FILE_SIZE);
								if (!string.IsNullOrEmpty(fileSizeStr))
								{
									returnValue.FileSize = Int64.Parse(fileSizeStr, CultureInfo.InvariantCulture);
								}

								//ライブラリの場合は、デジタルドキュメントのファイル名で返却する
								if (i_isThereforeLibrary)
								{
									string digitalDocName = childNodeXmlElement.GetAttribute(CACHE_MANAGE_XML_ATTR_NAME);
									if (!string.IsNullOrEmpty(digitalDocName))
									{
										returnValue.FileName = digitalDocName;
									}
								}

								//成型
								returnValue.IsFileCached = true;
								return returnValue;

							}
							catch (FormatException formatException)
							{
								CDtDefines.Logger.LogErrorException(formatException);

								break;
							}
							catch (OverflowException overflowException)
							{
								CDtDefines.Logger.LogErrorException(overflowException);

								break;
							}

						}
					}
				}
			}
			catch (IOException ex)
			{
				//参照不可能なため、なにもしない
				CDtDefines.Logger.LogErrorException(ex);
			}
            catch (ArgumentOutOfRangeException ex)
            {
                //0 文字以上、および文字列の長さから start を引いた値以下である必要があります。
                //なにもしない
                CDtDefines.Logger.LogErrorException(ex);
            }
			catch (ArgumentException ex)
			{
				//なにもしない
				CDtDefines.Logger.LogErrorException(ex);
			}
			finally
			{
				//ミューテックス開放
				releaseCacheFileMutex();
			}

			// Reached after a caught IO or argument error, or when no CacheFile matched; the
			// result keeps IsFileCached false.
			return returnValue;
		}

		/// <summary>
		/// 指定フォルダアドレス直下のキャッシュフォルダ一覧を取得する
		/// </summary>
		/// <param name="i_folderAddress">指定フォルダアドレス</param>
		/// <returns>指定フォルダアドレス直下のキャッシュフォルダ一覧</returns>
		public static System.Collections.Generic.IList<string> GetCacheSubFolderList(string i_folderAddress)
		{

			//ミューテックス確定
			try
			{
				getCacheFileMutex();

				// Returns the addresses of top-level folder entries lying below i_folderAddress,
				// in a freshly built list that may be empty.
				return getTargetSubFolderNode(i_folderAddress);
			}
			finally
			{
				//ミューテックス開放
				releaseCacheFileMutex();
			}

		}

		/// <summary>
		/// キャッシュファイルのパスから、フォルダのライブラリアドレスを返却する
		/// </summary>
		/// <param name="i_cacheFilePath">キャッシュファイルのパス</param>
		/// <returns>キャッシュファイルのライブラリアドレス</returns>
		public static string GetCacheFolderLibraryAddress(string i_cacheFilePath)
		{
			try
			{
				if (string.IsNullOrEmpty(i_cacheFilePath))
				{
					return null;
				}

				// The cache folder is the parent of the file path once trailing separators are
				// stripped. For example, <cache root>\123456789\report.pdf gives <cache
				// root>\123456789, which the one-argument getTargetFolderNode matches by folder
				// name.
				string folderPath = Path.GetDirectoryName(CDtBrowserPathUtility.RemoveLastSeparatorChars(i_cacheFilePath));

				//ミューテックス確定
				getCacheFileMutex();

				//該当するフォルダノード取得
				XmlElement folderNode = getTargetFolderNode(folderPath) as XmlElement;

				//フォルダが見つからなかったら空を返却
				if (folderNode == null)
				{
					return null;
				}

				string libraryAddress = folderNode.GetAttribute(CACHE_MANAGE_XML_ATTR_ADDRESS);
                // "Temp" is the address CreateUniqueTempFolder writes, and for those entries the
                // real address sits in tempAddress. The comparison ignores case.
                if ("Temp".Equals(libraryAddress, StringComparison.OrdinalIgnoreCase))
				{
					// temp フォルダの場合は true 
					// 本来のアドレスは、tempAddress に格納されているので、正規のアドレスを取得する
					libraryAddress = folderNode.GetAttribute(CACHE_MANAGE_XML_ATTR_TEMP_ADDRESS);
				}

				return libraryAddress;
			}
			catch (Exception ex)
			{
				// Any exception, including one from path parsing, is logged and turned into null.
				CDtDefines.Logger.LogErrorException(ex);

				return null;
			}
			finally
			{
				//ミューテックス開放
				releaseCacheFileMutex();
			}
		}
		/// <summary>
		/// 新しく作成したユニークフォルダをキャッシュフォルダ管理用XMLに新規登録する
		/// </summary>
		/// <param name="i_folderAddress">今回追加するファイルのフォルダアドレス</param>
		/// <param name="i_folderName">今回追加するファイルのフォルダ名</param>
		/// <param name="i_tempAddress">今回追加するファイルのTempフォルダアドレス</param>
		private static void writeUniqueFolderToManageXml(string i_folderAddress, string i_folderName, string i_tempAddress)
		{

			// When the index failed to load there is nothing to register into, and the new
			// directory stays unrecorded.
			if (s_cacheManageXml != null)
			{
				//他スレッドからの参照のためのキャッシュ調整
				reloadCacheManageXml();

				// The reload above may replace s_cacheManageXml, so the root and the new element
				// are both taken from the current document. An element created by one XmlDocument
				// cannot be appended to another.
				XmlElement rootNode = s_cacheManageXml.DocumentElement;

				XmlElement folderNode = s_cacheManageXml.CreateElement(CACHE_MANAGE_XML_FOLDER_NODE);

				/********************
				 * 属性情報を付加する
				 ********************/
				try
				{
					//アドレス属性
                    folderNode.SetAttribute(CACHE_MANAGE_XML_ATTR_NAME, i_folderName);
					// The name attribute ties the entry to its physical folder, and address ties
					// it to the remote location; tempAddress is written only when given.
					folderNode.SetAttribute(CACHE_MANAGE_XML_ATTR_ADDRESS, i_folderAddress);

					if (!string.IsNullOrEmpty(i_tempAddress))
					{
						folderNode.SetAttribute(CACHE_MANAGE_XML_ATTR_TEMP_ADDRESS, i_tempAddress);
					}

					//フォルダをルートノードに追加
					rootNode.AppendChild(folderNode);

					//Manage.xmlの保存
					SaveCacheManageXml();
				}
				catch (XmlException xmlException)
				{
					// Errors while building or saving the entry are logged and not rethrown, so
					// createUniqueFolderCore still returns the created directory.
					CDtDefines.Logger.LogErrorException(xmlException);
				}
				catch (ArgumentException argumentException)
				{
					CDtDefines.Logger.LogErrorException(argumentException);
				}
				catch (InvalidOperationException invalidOperationException)
				{
					CDtDefines.Logger.LogErrorException(invalidOperationException);
				}
			}
		}

		/// <summary>
		/// 指定フォルダ配下キャッシュフォルダにファイルを新規で書き込む(XML)
		/// </summary>
		/// <param name="i_folderAddress">今回追加するファイルのフォルダアドレス</param>
		/// <param name="i_fileName">今回追加するファイルのファイル名</param>
		/// <param name="i_updateDate">今回追加するファイルの更新日時</param>
		/// <param name="i_fileSize">今回追加するファイルのサイズ</param>
		/// <param name="i_isThereforeLibrary">今回追加するファイルがライブラリのものかどうか</param>
		public static void WriteFileToManageXml(string i_folderAddress, string i_fileName, DateTime i_updateDate, long i_fileSize, bool i_isThereforeLibrary)
		{
			try
			{
				getCacheFileMutex();

				if (i_fileName == null)
				{
					i_fileName = CDtBrowserUtility.ValidateArgument<string>(i_fileName, "i_fileName");
				}

				//他スレッドからの参照のためのキャッシュ調整
				reloadCacheManageXml();

				//該当するフォルダを取得する
				XmlElement folderNode = getTargetFolderNode(i_folderAddress, null) as XmlElement;

				// Nothing is written when the folder has no index entry, so a file can only be
				// recorded in a folder registered beforehand, as createUniqueFolderCore does.
				if (folderNode != null && s_cacheManageXml != null)
				{
					//2回目以降必ず存在するファイルを更新する場合の処理
					//削除と新規作成では、下記の処理が「作成日時」にそのまま反映されてしまう
					try
					{
						//フォルダ配下のファイルをチェックし、一致したファイルが存在すればそれをそのまま更新して返却する
						if (folderNode.HasChildNodes)
						{
							foreach (XmlNode childNode in folderNode.ChildNodes)
							{
								// The name match here is ordinal and case-sensitive, while
								// RemoveFileToManageXml matches ignoring case.
								if (childNode.Name.Equals(CACHE_MANAGE_XML_FILE_NODE))
								{
									//バグ対応 071: Fault Tolerance
									XmlElement fileNode = childNode as XmlElement;
									if (fileNode != null)
									{
										string childFileName = fileNode.GetAttribute(CACHE_MANAGE_XML_ATTR_NAME);
                                        if (i_fileName.Equals(childFileName, StringComparison.Ordinal))
										{
											//そのまま更新して返却
											fileNode.SetAttribute(CACHE_MANAGE_XML_ATTR_UPDATE_DATE, i_updateDate.ToString(DATE_TIME_MILLISECOND_FORMAT, DateTimeFormatInfo.InvariantInfo));
											fileNode.SetAttribute(CACHE_MANAGE_XML_ATTR_FILE_SIZE, i_fileSize.ToString(CultureInfo.InvariantCulture));

											//ライブラリの場合は、アップデートする引数以外の情報を削除する
											if (i_isThereforeLibrary)
											{
												// For a library folder every other element is
												// removed, so the folder holds just this file,
												// matching the single-child rule in
												// GetFileCacheData.
												removeAllFolderChildNode(folderNode, fileNode);
											}

											//Manage.xmlの保存
											SaveCacheManageXml();


											// The method returns straight after changing the
											// folder's children, so the enumeration of ChildNodes
											// never continues over the changed collection.
											return;

										}
									}
								}
							}
						}

						//ライブラリの場合は、フォルダ以下の情報を削除してからファイル情報を追加する
						if (i_isThereforeLibrary)
						{
							// Library folders are emptied before the new entry is appended, which
							// leaves exactly one CacheFile element.
							removeAllFolderChildNode(folderNode, null);
						}

						//フォルダになかった場合はファイルノードを新規追加して
						XmlElement ifFileNode = s_cacheManageXml.CreateElement(CACHE_MANAGE_XML_FILE_NODE);
						ifFileNode.SetAttribute(CACHE_MANAGE_XML_ATTR_NAME, i_fileName);
						ifFileNode.SetAttribute(CACHE_MANAGE_XML_ATTR_UPDATE_DATE, i_updateDate.ToString(DATE_TIME_MILLISECOND_FORMAT, DateTimeFormatInfo.InvariantInfo));
						ifFileNode.SetAttribute(CACHE_MANAGE_XML_ATTR_FILE_SIZE, i_fileSize.ToString(CultureInfo.InvariantCulture));
						// The new element is appended last, so entries stay in the order in which
						// files were first recorded.
						folderNode.AppendChild(ifFileNode);

						//Manage.xmlの保存
						SaveCacheManageXml();

						return;
					}
					catch (XmlException xmlException)
					{
						CDtDefines.Logger.LogErrorException(xmlException);
					}
					catch (ArgumentException argumentException)
					{
						CDtDefines.Logger.LogErrorException(argumentException);
					}
					catch (InvalidOperationException invalidOperationException)
					{
						CDtDefines.Logger.LogErrorException(invalidOperationException);
					}
				}
			}
			finally
			{
				//ミューテックス開放
				releaseCacheFileMutex();
			}
		}

		/// <summary>
		/// 指定フォルダ配下キャッシュフォルダの全ファイルを削除する(XML)
		/// </summary>
		/// <param name="folderNode">対象の親フォルダノード</param>
		/// <param name="i_notRemoveNode">削除しないノード</param>
		private static void removeAllFolderChildNode(XmlElement folderNode, XmlElement i_notRemoveNode)
		{
			try
			{
				//foreachを最中に削除を行うのを防ぐため、一旦Nodeを格納してる
				System.Collections.Generic.IList<XmlNode> removeNodes = new System.Collections.Generic.List<XmlNode>();

				// Only element children are collected; text and comment nodes are left in place.
				foreach (object childNode in folderNode.ChildNodes)
				{
					//バグ対応 071: Fault Tolerance
					XmlElement xmlElement = childNode as XmlElement;
					if (xmlElement != null)
					{
						if (i_notRemoveNode != null)
						{
							// When an element to keep is given, elements whose name attribute
							// matches it by ordinal comparison are skipped. GetAttribute returns
							// an empty string for a missing attribute, so two unnamed elements
							// also count as a match.
							string notRemoveName = i_notRemoveNode.GetAttribute(CACHE_MANAGE_XML_ATTR_NAME);
							string removeNodeName = xmlElement.GetAttribute(CACHE_MANAGE_XML_ATTR_NAME);
							if (removeNodeName != null
								&& notRemoveName != null
                                && notRemoveName.Equals(removeNodeName, StringComparison.Ordinal))
							{
								continue;
							}
						}

						removeNodes.Add(xmlElement);
					}
				}

				foreach (XmlNode removeNode in removeNodes)
				{
					//削除
					folderNode.RemoveChild(removeNode);
				}
			}
			catch (Exception ex)
			{
				// Failures are only logged; the caller goes on to append or save regardless.
				CDtDefines.Logger.LogErrorException(ex);
			}
		}

		/// <summary>
		/// キャッシュフォルダ管理用XMLを保存する
		/// </summary>
		public static void SaveCacheManageXml()
		{
			try
			{
				// Saving takes the mutex itself so it can be called on its own; inside other
				// methods it re-enters the mutex this thread already holds.
				getCacheFileMutex();

				CDtXmlFileAccess xmlAccess = new CDtXmlFileAccess();

				xmlAccess.SaveXmlFile(s_cacheManageXml, s_cacheManageXmlPath);

				//他スレッドからの参照データを最新の状態に保つため、更新日時を比較するタイミングで比較対象変数を更新しておく
				s_cacheManageXmlUpdateTime = new FileInfo(s_cacheManageXmlPath).LastWriteTime;
			}
			catch (XmlException xmlException)
			{
				// Only XmlException is handled here; IO errors from saving reach the caller after
				// the mutex is released.
				CDtDefines.Logger.LogErrorException(xmlException);
			}
			finally
			{
				releaseCacheFileMutex();
			}
		}

		/// <summary>
		/// キャッシュを初期化する（削除間隔以上アクセスされていないファイルは削除する）
		/// </summary>
		public static void ClearCache()
		{
			try
			{
                CDtDefines.Logger.LogFunctionStart(
                    "CDtFileCacheManager." + CIwLogger.GetMethodName(),
                    null);

				//ミューテックス確定
				getCacheFileMutex();

				try
				{
					//キャッシュの削除の単位(0:情報取得タイミングで削除,1以上:n日間以上アクセスのないものを削除)
					double removeIntervalDay = getRemoveIntervalDay();

					//無ければ以下の処理行かない
					if (Directory.Exists(s_cacheFolderPath))
					{
						DirectoryInfo cacheRootFolderinfo = new DirectoryInfo(s_cacheFolderPath);

						// Each subfolder of the cache root is judged only by the files directly
						// inside it; deeper subfolders are not inspected.
						DirectoryInfo[] folderinfos = cacheRootFolderinfo.GetDirectories();
						if (folderinfos != null)
						{
							foreach (DirectoryInfo folderInfo in folderinfos)
							{
								//フォルダ削除判定
								bool isRemoveFolder = false;

								//ファイル情報取り出し
								FileInfo[] fileInfos = folderInfo.GetFiles();

								//キャッシュファイルが含まれている
								if (fileInfos != null && fileInfos.Length > 0)
								{

									//ファイル情報に対して探索
									foreach (FileInfo fileInfo in fileInfos)
									{
										//削除判定行う
										DateTime removeDate = fileInfo.LastAccessTime.Date.AddDays(removeIntervalDay);
										// A file is deleted once today reaches the day of its last
										// access plus the interval. With interval 1 and a last
										// access yesterday at 15:00, removeDate is today at 00:00,
										// so the file goes. Interval 0 deletes every file, since
										// each last access date is today or earlier. Interval 0.5
										// puts removeDate at noon of the access day, so the file
										// goes from the next day on.
										if (DateTime.Today.CompareTo(removeDate) >= 0)
										{
											//削除
											try
											{
												// Each failed deletion is logged and the loop moves
												// on to the next file.
												CIwFile.Delete(fileInfo.FullName, true);
											}
											catch (IOException ioException)
											{
												CDtDefines.Logger.LogErrorException(ioException);
											}
											catch (UnauthorizedAccessException unauthorizedAccessException)
											{
												CDtDefines.Logger.LogErrorException(unauthorizedAccessException);
											}
											catch (NotSupportedException notSupportedException)
											{
												CDtDefines.Logger.LogErrorException(notSupportedException);
											}

										}
									}

									//再度、ファイル情報取り出し
									fileInfos = folderInfo.GetFiles();

									//ファイルが空の場合、キャッシュを削除
									//バグ対応 047: Design
									if ((fileInfos == null || fileInfos.Length == 0))
									{
										isRemoveFolder = true;
									}
								}
								//キャッシュファイルが含まれてない
								else
								{
									isRemoveFolder = true;
								}

								// Folders emptied by this pass are removed, as are folders that
								// held no files to begin with.
								if (isRemoveFolder)
								{
									//削除行うフォルダをキャッシュフォルダから抜き出して、空フォルダ削除を依頼する
									CDtBrowserUtility.DeleteTempFolder(folderInfo.FullName);
								}
							}
						}
					}

					// Returning here still runs both finally blocks, so the index is brought in
					// line with the disk and the drag-and-drop folders are cleared on every path,
					// including after a caught IO error.
					return;
				}
				catch (IOException ioException)
				{
					CDtDefines.Logger.LogErrorException(ioException);
				}
				catch (UnauthorizedAccessException unauthorizedAccessException)
				{
					CDtDefines.Logger.LogErrorException(unauthorizedAccessException);
				}

				finally
				{
					//キャッシュの管理ファイルを更新する。
					updateCacheManageXml();

					// DragDrop subfolders are cleared on every cache clear, whatever their age.
					DeleteDragDropTempFolder();
				}
			}
			finally
			{
				//ミューテックス開放
				releaseCacheFileMutex();

                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFileCacheManager." + CIwLogger.GetMethodName(),
                    null);
			}
		}

		/// <summary>
		/// 指定フォルダ配下のキャッシュフォルダを削除する
		/// </summary>
		/// <param name="i_folderAddress">削除するキャッシュのフォルダアドレス</param>
		public static void ClearCacheFolder(string i_folderAddress)
		{
			try
			{
                CDtDefines.Logger.LogFunctionStart(
                    "CDtFileCacheManager." + CIwLogger.GetMethodName(),
                    null);

				if (string.IsNullOrEmpty(i_folderAddress))
				{
					//空データ削除しない
					return;
				}

				//ミューテックス確定
				getCacheFileMutex();

				try
				{
					// Passing false returns null when no entry exists. For an entry whose
					// directory is missing, however, GetFileCacheFolder creates and registers a
					// new empty folder, which this method then deletes again because it holds no
					// files.
					DirectoryInfo targetFolderInfo = GetFileCacheFolder(i_folderAddress, false);

					if (targetFolderInfo != null)
					{
						//フォルダ削除判定
						bool isRemoveFolder = false;

						//ファイル情報取り出し
						FileInfo[] fileInfos = targetFolderInfo.GetFiles();

						//キャッシュファイルが含まれている
						if (fileInfos != null && fileInfos.Length > 0)
						{

							//ファイル情報に対して探索
							foreach (FileInfo fileInfo in fileInfos)
							{
								//削除
								Mutex deleteMutex = null;

								try
								{
									// デジタルドキュメントを非共有でオープンしているとクラッシュ時に
									// 排他が解除されない問題があるので、mutexを利用して排他を行う
									// MUTEXの名前が長すぎると例外が発生するため、名前の長さを制限する
									string mutexIdentify = i_folderAddress + "/" + fileInfo.Name;
									// Each file is deleted only while holding a named mutex keyed
									// on the folder address and file name, such as a/b/report.pdf,
									// so deletion waits for any holder of the same name.
									// Identities of 260 or more characters are cut to their first
									// 258, and two long names sharing those characters then share
									// one mutex.
									string filterIdentify = mutexIdentify;
									const int mutexParameterMaximumValue = 260;
									if (mutexIdentify.Length >= mutexParameterMaximumValue)
									{
										// 2文字分をバッファとして扱う
										filterIdentify = mutexIdentify.Substring(0, (mutexParameterMaximumValue - 2));
									}
									deleteMutex = new Mutex(false, filterIdentify);
									// WaitOne blocks without a timeout until the mutex is free.
									deleteMutex.WaitOne();

									//ファイルの削除
									CIwFile.Delete(fileInfo.FullName, true);
								}
								catch (IOException ioException)
								{
									CDtDefines.Logger.LogErrorException(ioException);
								}
								catch (UnauthorizedAccessException unauthorizedAccessException)
								{
									CDtDefines.Logger.LogErrorException(unauthorizedAccessException);
								}
								catch (NotSupportedException notSupportedException)
								{
									CDtDefines.Logger.LogErrorException(notSupportedException);
								}
								finally
								{
									// 取りあえずは、各ステップで例外が発生しても、次のファイルの処理に移行させるため
									// 排他の解除に失敗しても特別な処理はしない
									if (deleteMutex != null)
									{
										try
										{
											// ReleaseMutex throws if this thread does not own the
											// mutex. That is ignored so the loop can go on, and
											// Close frees the handle either way.
											deleteMutex.ReleaseMutex();
										}
										catch (Exception)
										{
											// なにもしない
										}

										deleteMutex.Close();
									}
								}
							}

							//再度、ファイル情報取り出し
							fileInfos = targetFolderInfo.GetFiles();

							//ファイルが空の場合、キャッシュを削除
							//バグ対応 047: Design
							if ((fileInfos == null || fileInfos.Length == 0))
							{
								isRemoveFolder = true;
							}
						}
						//キャッシュファイルが含まれてない
						else
						{
							isRemoveFolder = true;
						}

						if (isRemoveFolder)
						{
							//削除行うフォルダをキャッシュフォルダから抜き出して、空フォルダ削除を依頼する
							CDtBrowserUtility.DeleteTempFolder(targetFolderInfo.FullName);
						}

						//キャッシュ管理XMLからフォルダを削除する
						XmlElement folderNode = getTargetFolderNode(i_folderAddress, null) as XmlElement;

						// The index entry is removed whether or not the directory itself was
						// deleted above; a nested entry makes RemoveChild throw ArgumentException,
						// which is logged below.
						if (folderNode != null)
						{
							s_cacheManageXml.DocumentElement.RemoveChild(folderNode);

							//Manage.xmlの保存
							SaveCacheManageXml();
						}
					}

					return;
				}
				catch (IOException ioException)
				{
					CDtDefines.Logger.LogErrorException(ioException);
				}
				catch (UnauthorizedAccessException unauthorizedAccessException)
				{
					CDtDefines.Logger.LogErrorException(unauthorizedAccessException);
				}
				catch (NotSupportedException notSupportedException)
				{
					CDtDefines.Logger.LogErrorException(notSupportedException);
				}
				catch (XmlException xmlException)
				{
					CDtDefines.Logger.LogErrorException(xmlException);
				}
				catch (ArgumentException argumentException)
				{
					CDtDefines.Logger.LogErrorException(argumentException);
				}
				catch (InvalidOperationException invalidOperationException)
				{
					CDtDefines.Logger.LogErrorException(invalidOperationException);
				}
			}
			finally
			{
				//ミューテックス開放
				releaseCacheFileMutex();

                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFileCacheManager." + CIwLogger.GetMethodName(),
                    null);
			}
		}

		/// <summary>
		/// 指定フォルダ配下キャッシュフォルダに保存したファイルを削除する
		/// </summary>
		/// <param name="i_folderAddress">対象キャッシュフォルダのライブラリアドレス</param>
		/// <param name="i_fileName">削除対象のファイル名</param>
		public static void RemoveFileToManageXml(string i_folderAddress, string i_fileName)
		{
			try
			{
				getCacheFileMutex();

				if (i_fileName == null)
				{
					i_fileName = CDtBrowserUtility.ValidateArgument<string>(i_fileName, "fileName");
				}

				//他スレッドからの参照のためのキャッシュ調整
				reloadCacheManageXml();

				//該当するフォルダを取得する
				XmlElement folderNode = getTargetFolderNode(i_folderAddress, null) as XmlElement;

				if (folderNode != null && s_cacheManageXml != null)
				{
					try
					{
						//フォルダ配下のファイルをチェックし、一致したファイルが存在すれば削除する
						if (folderNode.HasChildNodes)
						{
							foreach (XmlNode childNode in folderNode.ChildNodes)
							{
								if (childNode.Name.Equals(CACHE_MANAGE_XML_FILE_NODE))
								{
									//バグ対応 071: Fault Tolerance
									XmlElement fileNode = childNode as XmlElement;
									if (fileNode != null)
									{
										string childFileName = fileNode.GetAttribute(CACHE_MANAGE_XML_ATTR_NAME);
                                        // Names are compared ignoring case, so report.PDF removes
                                        // an entry recorded as report.pdf. Only the index record
                                        // goes; the file itself is not touched.
                                        if (i_fileName.Equals(childFileName, StringComparison.OrdinalIgnoreCase))
										{
											//削除
											folderNode.RemoveChild(childNode);

											//Manage.xmlの保存
											SaveCacheManageXml();

											// Returning straight after RemoveChild keeps the
											// foreach over ChildNodes from continuing on a changed
											// collection.
											return;
										}
									}
								}
							}
						}
						// An unknown file name or folder is not an error; the method just returns.
						return;
					}
					catch (XmlException xmlException)
					{
						CDtDefines.Logger.LogErrorException(xmlException);
					}
					catch (ArgumentException argumentException)
					{
						CDtDefines.Logger.LogErrorException(argumentException);
					}
					catch (InvalidOperationException invalidOperationException)
					{
						CDtDefines.Logger.LogErrorException(invalidOperationException);
					}
				}
			}
			finally
			{
				//ミューテックス開放
				releaseCacheFileMutex();
			}

			return;
		}

		/// <summary>
		/// キャッシュフォルダからドラッグアンドドロップ用フォルダにパスを変換して返す。
		/// </summary>
		/// <param name="i_cacheFolderPath">キャッシュフォルダのパス。</param>
		/// <param name="i_fileFolderName">ファイル名かもしくはフォルダ名。</param>
		/// <param name="i_isDeleteSameNameFolderExist">同名のフォルダが存在する場合は先に削除する。</param>
		/// <param name="i_isFolder">フォルダの場合にtrue</param>
		/// <returns>変換したドラッグアンドドロップ用のフォルダのパス。</returns>
		public static string ConvertToDragDropPath(string i_cacheFolderPath, string i_fileFolderName, bool i_isDeleteSameNameFolderExist, bool i_isFolder)
		{
			if (i_cacheFolderPath == null)
			{
				i_cacheFolderPath = CDtBrowserUtility.ValidateArgument<string>(i_cacheFolderPath, "i_cacheFolderPath");
			}

			StringBuilder dragDropPath = new StringBuilder();

			dragDropPath.Append(i_cacheFolderPath);
            // The last occurrence of "cache", found ignoring case, is replaced by "DragDrop". For
            // <temp>cache\123456789 and the name report.pdf the result is
            // <temp>DragDrop\123456789\report.pdf. With i_isFolder, the identifier D is appended
            // to the folder first, giving <temp>DragDrop\123456789D\report.pdf.
            dragDropPath.Replace("cache", "DragDrop", i_cacheFolderPath.LastIndexOf("cache", StringComparison.OrdinalIgnoreCase), "cache".Length);
			if (i_isFolder)
			{
				dragDropPath.Append(CACHE_DRAGDROP_FOLDER_IDENTIFIER);
			}
			dragDropPath.Append(Path.DirectorySeparatorChar);
			dragDropPath.Append(i_fileFolderName);

			//フォルダの場合は同名のフォルダを削除する。
			string dragDropFolderPath = dragDropPath.ToString();
			// The folder is deleted only when both flags are true; the single & evaluates both
			// operands, with the same outcome as &&. Any failure is logged and the path is
			// returned anyway.
			if (i_isDeleteSameNameFolderExist & i_isFolder)
			{
				try
				{
					// Directoryクラスの静的メソッドDeleteは"Path.GetTempPath+フォルダ名"以外は作れないようです
					DirectoryInfo dragDropFolderInfo = new DirectoryInfo(dragDropFolderPath);
					if (dragDropFolderInfo.Exists)
					{
						// Delete(true) removes the folder together with everything inside it.
						dragDropFolderInfo.Delete(true);
					}
				}
				catch (IOException ioException)
				{
					CDtDefines.Logger.LogErrorException(ioException);
				}
				catch (System.Security.SecurityException securityException)
				{
					CDtDefines.Logger.LogErrorException(securityException);
				}
				catch (ArgumentException argumentException)
				{
					CDtDefines.Logger.LogErrorException(argumentException);
				}
				catch (UnauthorizedAccessException unauthorizedAccessException)
				{
					CDtDefines.Logger.LogErrorException(unauthorizedAccessException);
				}
				catch (NotSupportedException notSupportedException)
				{
					CDtDefines.Logger.LogErrorException(notSupportedException);
				}
			}

			return dragDropFolderPath;
		}

		/// <summary>
		/// D&amp;Dダウンロードのターゲット用の一意のフォルダを作成する。
		/// </summary>
		/// <returns>作成した一意のフォルダのパス。作成できなかった場合は空文字列。</returns>
		public static string CreateDragDropTempFolder()
		{
			string dragDropTempFolderPath = string.Empty;
			try
			{
                CDtDefines.Logger.LogFunctionStart(
                    "CDtFileCacheManager." + CIwLogger.GetMethodName(),
                    null);

				// The folder goes under the DragDrop root beside the cache folder;
				// DeleteDragDropTempFolder, which ClearCache calls, removes it again.
				dragDropTempFolderPath = CDtOutputBarCommon.CreateUniqueFolder(CDtBrowserDataFileConstants.LOCAL_TEMPORARY_FOLDER_PATH + "DragDrop");
			}
			finally
			{
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFileCacheManager." + CIwLogger.GetMethodName(),
                    "Return = {0}",
                    dragDropTempFolderPath);
			}
			return dragDropTempFolderPath;
		}

		/// <summary>
		/// D&amp;Dダウンロードのターゲット用のが格納されているフォルダを削除する。
		/// </summary>
		public static void DeleteDragDropTempFolder()
		{
			try
			{
                CDtDefines.Logger.LogFunctionStart(
                    "CDtFileCacheManager." + CIwLogger.GetMethodName(),
                    null);

				// D&amp;Dダウンロードのフォルダ作成
				// 例：[ドキュメントと設定]xxxxx\ローカル設定\Temp\DragDrop\D{用途を示す数値}
				//               ~~~~~          ~~~~~~~~  ~~~~     ~~~~~~~~
				string dragDropTempFolderRootPath = CDtBrowserDataFileConstants.LOCAL_TEMPORARY_FOLDER_PATH + "DragDrop";
				// No DragDrop root means there is nothing to clear.
				if (!Directory.Exists(dragDropTempFolderRootPath))
				{
					return;
				}

				// 一時フォルダ(上の例でD{用途を示す数値})削除
				try
				{
					// Only the direct subfolders are passed to DeleteTempFolder; the DragDrop root
					// itself is kept.
					string[] targetDirs = Directory.GetDirectories(dragDropTempFolderRootPath);
					if (targetDirs != null)
					{
						foreach (string targetDir in targetDirs)
						{
							CDtBrowserUtility.DeleteTempFolder(targetDir);
						}
					}
				}
				catch (IOException ioException)
				{
					CDtDefines.Logger.LogErrorException(ioException);
				}
				catch (UnauthorizedAccessException unauthorizedAccessException)
				{
					CDtDefines.Logger.LogErrorException(unauthorizedAccessException);
				}
				return;
			}
			finally
			{
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFileCacheManager." + CIwLogger.GetMethodName(),
                    null);
			}
		}

		/// <summary>
		/// キャッシュに登録する拡張子リストを取得する
		/// </summary>
		/// <remarks>キャッシュ登録範囲設定XMLが正常に読込めない場合は、空リストを返却する</remarks>
		public static System.Collections.Generic.IList<string> GetCacheExtensionList()
		{
			// The lock lets only one thread read the settings file at a time. The flag becomes
			// true only after a successful load, so a failed load is retried on the next call.
			lock (s_cacheSettingLock)
			{
				if (!s_isReadCacheSettingFile)
				{
					readCacheSettingXml();
				}
			}

			// The shared list itself is returned, and it may be empty when no valid extensions
			// were read.
			return s_cacheFileExtensionList;
		}

		#region プライベートメソッド

		/// <summary>
		/// キャッシュフォルダ管理用XMLを作って返す
		/// </summary>
		/// <returns>作成したキャッシュフォルダ管理用XMLを格納しているXmlDocument</returns>
		private static System.Xml.XmlDocument initializeCacheManageXml()
		{
			try
			{
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtFileCacheManager." + CIwLogger.GetMethodName(),
                    null);

				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

				// This is the folder holding CacheManage.xml, separate from s_cacheFolderPath,
				// where the numbered cache folders live.
				string cacheFolderPath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                    + Path.DirectorySeparatorChar
                    + CACHE_FOLDER_NAME
                    + Path.DirectorySeparatorChar;

				// An existing index is loaded; otherwise an empty CacheFolders document is built
				// in memory and reaches disk only on the first save.
				if (File.Exists(s_cacheManageXmlPath))
				{
					//キャッシュフォルダ管理用XMLを読み込む
					try
					{
						CDtXmlFileAccess access = new CDtXmlFileAccess();
						// When this load call returns true the method returns null and
						// s_cacheManageXml stays null, so methods that check it for null skip
						// their index work.
						if (access.LoadXmlFileWithoutMessageShowing(ref doc, s_cacheManageXmlPath))
						{
							return null;
						}

						//他スレッドからの参照データを最新の状態に保つため、更新日時を記録しておく
						s_cacheManageXmlUpdateTime = new FileInfo(s_cacheManageXmlPath).LastWriteTime;
					}
					catch (IOException ioException)
					{
						CDtDefines.Logger.LogErrorException(ioException);

						return null;
					}
					catch (XmlException xmlException)
					{
						CDtDefines.Logger.LogErrorException(xmlException);

						return null;
					}
					catch (UnauthorizedAccessException unauthorizedAccessException)
					{
						CDtDefines.Logger.LogErrorException(unauthorizedAccessException);

						return null;
					}
					catch (NotSupportedException notSupportedException)
					{
						CDtDefines.Logger.LogErrorException(notSupportedException);

						return null;
					}
					catch (System.Security.SecurityException securityException)
					{
						CDtDefines.Logger.LogErrorException(securityException);

						return null;
					}
				}
				else
				{
					//キャッシュフォルダ管理用XMLが無かった場合は、ルートノードのXmlノードを作って格納する
					XmlElement rootNode = doc.CreateElement(CACHE_MANAGE_XML_ROOT_NODE);

					// The root element is appended so that DocumentElement is not null for later
					// lookups.
					doc.AppendChild(rootNode);

					//キャッシュフォルダ管理用XMLの格納フォルダを作成する
					try
					{
                        CDtDefines.Logger.LogComment(
                            15,
                            "CreateDirectory:{0} at {1}",
                            cacheFolderPath,
                            "CDtFileCacheManager." + CIwLogger.GetMethodName());
						Directory.CreateDirectory(cacheFolderPath);
					}
					catch (IOException ioException)
					{
						CDtDefines.Logger.LogErrorException(ioException);

						return null;
					}
					catch (UnauthorizedAccessException unauthorizedAccessException)
					{
						CDtDefines.Logger.LogErrorException(unauthorizedAccessException);

						return null;
					}
					catch (NotSupportedException notSupportedException)
					{
						CDtDefines.Logger.LogErrorException(notSupportedException);

						return null;
					}
				}

                //キャッシュフォルダが無かったらキャッシュフォルダ自体を作成する
                if (!Directory.Exists(s_cacheFolderPath))
                {
                    // The cache root is created here as well, so numbered folders can be made
                    // beneath it. A failure makes the whole load return null even though the
                    // document was built.
                    try
                    {
                        CDtDefines.Logger.LogComment(
                            15,
                            "CreateDirectory:{0} at {1}",
                            s_cacheFolderPath,
                            "CDtFileCacheManager." + CIwLogger.GetMethodName());
                        Directory.CreateDirectory(s_cacheFolderPath);
                    }
                    catch (IOException ioException)
                    {
                        CDtDefines.Logger.LogErrorException(ioException);

                        return null;
                    }
                    catch (UnauthorizedAccessException unauthorizedAccessException)
                    {
                        CDtDefines.Logger.LogErrorException(unauthorizedAccessException);

                        return null;
                    }
                }

                return doc;
			}
			finally
			{
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtFileCacheManager." + CIwLogger.GetMethodName(),
                    null);
			}
		}

		/// <summary>
		/// 不要キャッシュの削除間隔を返す
		/// </summary>
		/// <returns>不要キャッシュの削除間隔</returns>
		private static double getRemoveIntervalDay()
		{
			//削除判定にかかわる変数を取り出し
			lock (s_cacheSettingLock)
			{
				if (!s_isReadCacheSettingFile)
				{
					readCacheSettingXml();
				}
			}

			// Returns the default of 1.0 days when the settings could not be read or hold no valid
			// interval.
			return s_removeIntervalDay;
		}

		/// <summary>
		/// キャッシュ登録範囲設定XMLを読込み、必要なデータを格納する(XML)
		/// </summary>
		private static void readCacheSettingXml()
		{
			// Settings come from CacheSetting.xml in the neutral XML data folder. The expected
			// shape is a Cache root containing a RemoveIntervalDay text element and a
			// NetworkLibraryCacheExtensions element with Item children that carry an extension
			// attribute.
			string settingXmlFilePath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "CacheSetting.xml";
			XmlDocument doc = new XmlDocument();
			try
			{
				// XMLファイル取り出し
				// 失敗したら、からっぽ
                CDtXmlFileAccess access = new CDtXmlFileAccess();
				access.LoadXmlFile(ref doc, settingXmlFilePath);
				// The flag is set as soon as loading succeeds, before parsing, so bad content in
				// the nodes below is not read again on later calls.
				s_isReadCacheSettingFile = true;
			}
			catch (IOException ioException)
			{
				CDtDefines.Logger.LogErrorException(ioException);

				return;
			}
			catch (XmlException xmlException)
			{
				CDtDefines.Logger.LogErrorException(xmlException);

				return;
			}
			catch (UnauthorizedAccessException unauthorizedAccessException)
			{
				CDtDefines.Logger.LogErrorException(unauthorizedAccessException);

				return;
			}
			catch (NotSupportedException notSupportedException)
			{
				CDtDefines.Logger.LogErrorException(notSupportedException);

				return;
			}
			catch (System.Security.SecurityException securityException)
			{
				CDtDefines.Logger.LogErrorException(securityException);

				return;
			}

			XmlElement rootNode = doc.DocumentElement;

			//最低限XML読込み失敗がわかるもの
			if (rootNode != null)
			{
				// Any other root name is silently ignored, and the defaults stay in place.
				if (rootNode.Name.Equals(CACHE_SETTING_XML_ROOT_NODE))
				{
					//子ノード取り出し
					if (rootNode.HasChildNodes)
					{
						foreach (XmlNode childNode in rootNode.ChildNodes)
						{
							//削除間隔ノード
							if (childNode.Name.Equals(CACHE_SETTING_XML_REMOVE_INTERVAL_NODE))
							{
								// The interval is taken from the last child when it is text,
								// parsed with the invariant culture: 0.5 means half a day and 7 a
								// week. A parse failure is logged and the previous value is kept.
								if (childNode.HasChildNodes && childNode.LastChild is XmlText)
								{
									//Value要素
									XmlText valueTextNode = childNode.LastChild as XmlText;

									try
									{
										//キャッシュ削除の単位(0:情報取得タイミングで削除,1以上:n日間以上アクセスのないものを削除)
										s_removeIntervalDay = double.Parse(valueTextNode.Value, CultureInfo.InvariantCulture);
									}
									catch (ArgumentException argumentException)
									{
										CDtDefines.Logger.LogErrorException(argumentException);
									}
									catch (FormatException formatException)
									{
										CDtDefines.Logger.LogErrorException(formatException);
									}
									catch (OverflowException overflowException)
									{
										CDtDefines.Logger.LogErrorException(overflowException);
									}
								}
							}
							//拡張子ノード
							else if (childNode.Name.Equals(CACHE_SETTING_XML_CACHE_EXCEPTIONS_NODE))
							{
								try
								{
									// SelectNodes with a bare element name returns only the direct
									// Item children.
									foreach (XmlNode node in childNode.SelectNodes(CACHE_SETTING_XML_ITEM_NODE))
									{
										XmlNode extensionAttribute = node.Attributes.GetNamedItem(CACHE_SETTING_XML_EXTENSION_ATTRIBUTE);

										if (extensionAttribute == null)
										{
											// A missing attribute aborts the whole list. The
											// FormatException is caught below, where the list is
											// replaced with an empty one, dropping any extensions
											// already added.
											throw new FormatException(string.Format(CultureInfo.InvariantCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "extension Attribute don't exist."));
										}

										//取得
										string extension = extensionAttribute.Value;

										//拡張子（空文字含む)取得
										if (!string.IsNullOrEmpty(extension))
										{
											// Extensions are trimmed and lower-cased, then must be
											// a dot followed by ASCII letters or digits. ' .PDF '
											// becomes '.pdf' and is kept, while 'pdf', '.tar.gz'
											// and '.' are rejected. An extension that is a
											// duplicate after normalising is added once.
											extension = extension.Trim().ToLower(CultureInfo.InvariantCulture);

											//拡張子としての表記が正式で、リストに入ってない時は追加
											if (!string.IsNullOrEmpty(extension) &&
												!s_cacheFileExtensionList.Contains(extension) &&
												Regex.Match(extension, @"^[.][0-9a-zA-Z]+$").Success)
											{
												s_cacheFileExtensionList.Add(extension);
											}
										}
									}
								}
								catch (ArgumentException argumentException)
								{
									CDtDefines.Logger.LogErrorException(argumentException);

									// Replacing the list rather than clearing it means a list
									// returned earlier by GetCacheExtensionList keeps its old
									// contents.
									s_cacheFileExtensionList = new System.Collections.Generic.List<string>();
								}
								catch (NotSupportedException notSupportedException)
								{
									CDtDefines.Logger.LogErrorException(notSupportedException);

									s_cacheFileExtensionList = new System.Collections.Generic.List<string>();
								}
								catch (InvalidOperationException invalidOperationException)
								{
									CDtDefines.Logger.LogErrorException(invalidOperationException);

									s_cacheFileExtensionList = new System.Collections.Generic.List<string>();
								}
								catch (System.Xml.XPath.XPathException xPathException)
								{
									CDtDefines.Logger.LogErrorException(xPathException);

									s_cacheFileExtensionList = new System.Collections.Generic.List<string>();
								}
								catch (FormatException formatException)
								{
									CDtDefines.Logger.LogErrorException(formatException);

									s_cacheFileExtensionList = new System.Collections.Generic.List<string>();
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// キャッシュファイルから削除対象となったものを削除し、関連付けられているキャッシュフォルダ管理用XMLの管理情報を整合を取る
		/// </summary>
		private static void updateCacheManageXml()
		{
			// Called from the finally in ClearCache after files were deleted, so the index matches
			// what is left on disk.
			if (s_cacheManageXml != null)
			{
				//他スレッドからの参照のためのキャッシュ調整
				reloadCacheManageXml();

				// This try has only a finally: an exception propagates to ClearCache, but the save
				// runs first, so the changes made so far are written.
				try
				{
					XmlElement rootNode = s_cacheManageXml.DocumentElement;

					if (rootNode.HasChildNodes)
					{
						// Removals are collected first and applied after each loop, so the node
						// lists are not changed while they are being enumerated.
						System.Collections.ArrayList removeInfos = new System.Collections.ArrayList();

						foreach (object childNode in rootNode.ChildNodes)
						{
							//バグ対応 071: Fault Tolerance
							XmlElement folderNode = childNode as XmlElement;

							if (folderNode != null)
							{
								string cachefolderName = folderNode.GetAttribute(CACHE_MANAGE_XML_ATTR_NAME);

								//キャッシュフォルダなかったら、管理情報も削除が必要
								if (!Directory.Exists(s_cacheFolderPath
                                    + Path.DirectorySeparatorChar + cachefolderName))
								{
									//成型

									try
									{
										// A folder entry whose directory is gone is marked for
										// removal together with all its file entries.
										removeInfos.Add(folderNode);
										continue;
									}
									catch (NotSupportedException notSupportedException)
									{
										CDtDefines.Logger.LogErrorException(notSupportedException);
										continue;
									}
								}

								//フォルダ内をみる
								if (folderNode.HasChildNodes)
								{
									System.Collections.ArrayList removeFileInfos = new System.Collections.ArrayList();

									foreach (object cacheFileNode in folderNode.ChildNodes)
									{
										//バグ対応 071: Fault Tolerance
										XmlElement fileNode = cacheFileNode as XmlElement;

										if (fileNode != null)
										{
											string cachefileName = fileNode.GetAttribute(CACHE_MANAGE_XML_ATTR_NAME);

											//ファイルなかったら、管理情報も削除が必要
											if (!File.Exists(s_cacheFolderPath
												+ Path.DirectorySeparatorChar + cachefolderName
												+ Path.DirectorySeparatorChar + cachefileName))
											{
												//成型
												try
												{
													removeFileInfos.Add(fileNode);
												}
												catch (NotSupportedException notSupportedException)
												{
													CDtDefines.Logger.LogErrorException(notSupportedException);
												}
											}
										}
									}

									//ファイル情報を削除する
									foreach (XmlNode removeFileInfo in removeFileInfos)
									{
										try
										{
											folderNode.RemoveChild(removeFileInfo);
										}

										catch (ArgumentException argumentException)
										{
											CDtDefines.Logger.LogErrorException(argumentException);
										}
									}

									//子ノードから0になった場合、削除する要素
									if (!folderNode.HasChildNodes)
									{
										try
										{
											// A folder left with no child nodes once its missing
											// files are removed is dropped too; an entry that had
											// no children at the start is kept if its directory
											// exists.
											removeInfos.Add(folderNode);
										}
										catch (NotSupportedException notSupportedException)
										{
											CDtDefines.Logger.LogErrorException(notSupportedException);
										}
									}
								}
							}
						}

						//Trimの要素を削除
						foreach (XmlNode removeInfo in removeInfos)
						{
							try
							{
								rootNode.RemoveChild(removeInfo);
							}
							catch (ArgumentException argumentException)
							{
								CDtDefines.Logger.LogErrorException(argumentException);
							}
						}
					}
				}

				finally
				{
					//Manage.xmlの保存
					SaveCacheManageXml();
				}
			}
		}

		/// <summary>
		/// Cacheを探してくる
		/// </summary>
		/// <param name="address">アドレス名</param>
		/// <param name="parent">探索ノード（Removeに渡す際に必要）</param>
		/// <returns>対象のフォルダノード</returns>
		private static IXPathNavigable getTargetFolderNode(string address, IXPathNavigable parent)
		{
			// Returns null when the index did not load, when the root has no children or when
			// nothing matches.
			if (s_cacheManageXml != null)
			{
				//他スレッドからの参照のためのキャッシュ調整
				reloadCacheManageXml();

				//次に検索するノード
				XmlElement searchNode = parent as XmlElement;
				// A null parent starts the search at the root. Recursive calls pass each folder
				// element, so nested CacheFolder elements are searched depth first and the first
				// match in document order is returned.
				if (searchNode == null)
				{
					searchNode = s_cacheManageXml.DocumentElement;
				}

				//対象のノードを取り出してくる
				if (searchNode.HasChildNodes)
				{
					foreach (object childNode in searchNode.ChildNodes)
					{
						XmlElement cacheFolderNode = childNode as XmlElement;

						//バグ対応 071: Fault Tolerance
						if (cacheFolderNode != null
							&& CACHE_MANAGE_XML_FOLDER_NODE.Equals(cacheFolderNode.Name))
						{
							//アドレスの確認
							string addressValue = cacheFolderNode.GetAttribute(CACHE_MANAGE_XML_ATTR_ADDRESS);
                            // The address must match exactly under ordinal, case-sensitive
                            // comparison. An entry with an empty address is never matched, but its
                            // children are still searched.
                            if (!string.IsNullOrEmpty(addressValue) && address.Equals(addressValue, StringComparison.Ordinal))
							{
								return cacheFolderNode;
							}

							//子ノードを見る
							XmlElement childrenFolderNode = getTargetFolderNode(address, cacheFolderNode) as XmlElement;

							if (childrenFolderNode != null)
							{
								return childrenFolderNode;
							}
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// 指定フォルダアドレス配下のフォルダノードをアドレス文字列のリストで取得する
		/// </summary>
		/// <param name="i_parentFolderAddress">親となるフォルダのパス</param>
		/// <returns>指定フォルダアドレス配下のフォルダアドレスのリスト</returns>
		private static System.Collections.Generic.IList<string> getTargetSubFolderNode(string i_parentFolderAddress)
		{
			System.Collections.Generic.IList<string> subFolders = new System.Collections.Generic.List<string>();
			if (s_cacheManageXml != null)
			{
				//他スレッドからの参照のためのキャッシュ調整
				reloadCacheManageXml();

				//精査対象フォルダノード
				XmlElement searchNode = s_cacheManageXml.DocumentElement;

				if (searchNode != null && searchNode.HasChildNodes)
				{
					//精査対象の親フォルダパスのセパレータ確保
					string searchFolderAddress = CDtBrowserPathUtility.ConcatSeparator(i_parentFolderAddress);

					//対象のノードを取り出してくる
					foreach (object childNode in searchNode.ChildNodes)
					{
						XmlElement cacheChildFolderNode = childNode as XmlElement;

						//精査対象ノードかどうか
						if (cacheChildFolderNode != null
							&& CACHE_MANAGE_XML_FOLDER_NODE.Equals(cacheChildFolderNode.Name))
						{
							//アドレス取り出し
							string folderAddress = cacheChildFolderNode.GetAttribute(CACHE_MANAGE_XML_ATTR_ADDRESS);

							if (!string.IsNullOrEmpty(folderAddress))
							{
								//配下にフォルダがあるかどうかを確認する。（末尾にスラッシュを加える）
								string targetFolderAddress = CDtBrowserPathUtility.ConcatSeparator(folderAddress);

                                // With a trailing separator on both sides, a sibling with a longer
                                // name is not taken for a child. For the parent a/b, the entry
                                // a/b/c is included but a/bc is not, and a/b itself is excluded by
                                // the equality test; the comparison ignores case.
                                if (!targetFolderAddress.Equals(searchFolderAddress, StringComparison.OrdinalIgnoreCase)
                                    && targetFolderAddress.StartsWith(searchFolderAddress, StringComparison.OrdinalIgnoreCase))
								{
									//処理対象
									subFolders.Add(folderAddress);
								}
							}
						}
					}
				}
			}

			return subFolders;
		}

		/// <summary>
		/// 指定フォルダのユニークパスから、キャッシュフォルダ管理ファイル用のフォルダノードを取得する
		/// </summary>
		/// <param name="i_uniquePath">検索対象のフォルダのユニークパス</param>
		/// <returns>対象項目がなければnull</returns>
		private static IXPathNavigable getTargetFolderNode(string i_uniquePath)
		{

            // 対象が存在しない場合はnull
		    if (string.IsNullOrEmpty(i_uniquePath))
            {
                return null;
            }

            // Cache以外は除外
            if (!i_uniquePath.StartsWith(s_cacheFolderPath + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
            {
                // Paths outside the cache root, compared ignoring case, never match, even when
                // their last segment equals a folder name.
                return null;
            }

            // フォルダ名が取得できなければnull
		    string folderName = Path.GetFileName(CDtBrowserPathUtility.RemoveLastSeparatorChars(i_uniquePath));
            // The last path segment is the numbered folder name: <cache root>\123456789\ gives
            // 123456789 once the trailing separator is stripped.
            if (string.IsNullOrEmpty(folderName))
            {
                return null;
            }
			if (s_cacheManageXml != null)
			{
				//他スレッドからの参照のためのキャッシュ調整
				reloadCacheManageXml();


                XmlElement rootNode = s_cacheManageXml.DocumentElement;
				//対象のノードを取り出してくる
                if (rootNode != null && rootNode.HasChildNodes) 
                {
                    foreach (object childNode in rootNode.ChildNodes)
                    {
                        XmlElement cacheFolderNode = childNode as XmlElement;

                        //フォルダノードと合致したら返す
                        if (cacheFolderNode != null
                            && CACHE_MANAGE_XML_FOLDER_NODE.Equals(cacheFolderNode.Name))
                        {
                            // 名前属性があったら返す
                            string folderNameValue = cacheFolderNode.GetAttribute(CACHE_MANAGE_XML_ATTR_NAME);
                            // Folders are matched by name attribute, ignoring case, and only among
                            // the direct children of the root.
                            if (!string.IsNullOrEmpty(folderNameValue)
                                && folderNameValue.Equals(folderName, StringComparison.OrdinalIgnoreCase))
                            {
                                return cacheFolderNode;
                            }
                        }
                    }
                }
			}
			return null;
		}


		/// <summary>
		/// キャッシュフォルダ管理用XMLを作りなおす
		/// </summary>
		private static void reloadCacheManageXml()
		{
			//更新日時変更したへの更新が発生したら、リロード
            DateTime writeTime = new FileInfo(s_cacheManageXmlPath).LastWriteTime;
            // Any difference in last write time, earlier or later, triggers a full reload that
            // replaces s_cacheManageXml. In-memory changes not yet saved are dropped, and elements
            // a caller holds then belong to the old document. The update-time field's initializer
            // runs after s_cacheManageXml's in declaration order, so the time recorded during the
            // first load is reset to MinValue and the first call here loads again.
            if (!s_cacheManageXmlUpdateTime.Equals(writeTime))
			{
				s_cacheManageXml = initializeCacheManageXml();
			}
		}

		/// <summary>
		/// キャッシュ操作用のミューテックスを獲得する
		/// </summary>
		private static void getCacheFileMutex()
		{
			try
			{
				//ミューテックス確定
				if (s_cacheManageMutex == null)
				{
					// The mutex is created once per process and shared by all its threads. Its
					// access rule grants full control to the Everyone group, so processes running
					// under other accounts can open the same named mutex.
					bool createNew = false;
					MutexSecurity mutexSecurity = new MutexSecurity();
					MutexAccessRule mutexAccessRule = new MutexAccessRule(
						new SecurityIdentifier(
							WellKnownSidType.WorldSid, null),
						MutexRights.FullControl,
						AccessControlType.Allow);
					mutexSecurity.AddAccessRule(mutexAccessRule);

					s_cacheManageMutex = new Mutex(
						false,
						MUTEX_NAME,
						out createNew,
						mutexSecurity);
				}

				// WaitOne blocks with no timeout. A Mutex belongs to the thread that acquired it
				// and counts repeated acquisitions, so nested calls on one thread pass through,
				// and each needs its own ReleaseMutex.
				s_cacheManageMutex.WaitOne();
			}
			catch (AbandonedMutexException e)
			{
				// When the previous owner ended without releasing, this thread still acquires the
				// mutex as the exception is raised, so the method logs it and carries on as the
				// owner.
				CDtDefines.Logger.LogErrorException(e);
			}
		}

		/// <summary>
		/// キャッシュ操作用のミューテックスを開放する
		/// </summary>
		private static void releaseCacheFileMutex()
		{
			try
			{
				if (s_cacheManageMutex != null)
				{
					// ReleaseMutex throws when the calling thread does not own the mutex. That is
					// logged rather than rethrown so that the finally blocks complete.
					s_cacheManageMutex.ReleaseMutex();
				}
			}
			catch (Exception e)
			{
				CDtDefines.Logger.LogErrorException(e);
			}
		}

		/// <summary>
		/// サーバー側から取得したキャッシュファイルの更新日時をDateTimeで取得する
		/// </summary>
		/// <param name="i_serverTimeStr">サーバー側から取得した更新日時文字列</param>
		/// <returns>更新日時</returns>
		private static DateTime convertToDateTime(string i_serverTimeStr)
		{
			DateTime retDateTime;

			//正式なフォーマットで変換不できない場合は
			//ジャストフォーマットで再度変換調整
			//バグ対応 0231: Web Interface
			if (!DateTime.TryParseExact(
					   i_serverTimeStr,
					   new string[] { "G", DATE_TIME_MILLISECOND_FORMAT },
					   DateTimeFormatInfo.InvariantInfo,
					   DateTimeStyles.None,
					   out retDateTime))
			{
				//バグ対応 048: Investigation
				retDateTime = DateTime.Parse(i_serverTimeStr, CultureInfo.InvariantCulture);
			}

			return retDateTime;
		}
		#endregion

		#endregion

		#region IDisposableメンバ

		/// <summary>
		/// 破棄処理実行
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		#region IDisposable実装

		/// <summary>
		/// 破棄処理済みフラグ
		/// </summary>
		private static bool s_disposed = false;

		/// <summary>
		/// 破棄処理
		/// </summary>
		/// <param name="i_disposeManaged">資源解放フラグ</param>
		private void Dispose(bool i_disposeManaged)
		{
			// The disposed flag is static, so once any instance has been disposed, later Dispose
			// calls do nothing.
			lock (this)
			{ // スレッドロック（s_disposed参照の為）

				// 破棄処理済みであれば終了
				if (s_disposed)
				{
					return;
				}

				if (i_disposeManaged)
				{
					if (s_cacheManageMutex != null)
					{
						// Closing drops this process's handle. Setting the field to null makes a
						// later getCacheFileMutex create a new mutex.
						s_cacheManageMutex.Close();
						s_cacheManageMutex = null;
					}
				}

				// 破棄処理済フラグに成功をセット
				s_disposed = true;
			} // スレッドロックここまで
		}
		#endregion IDisposable実装
	}
}
