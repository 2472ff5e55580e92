/*
 * Checks, creates, reads and removes the dt.iwu library settings file for local folders registered
 * as libraries, and enforces where a library may be placed. Reads and writes go through
 * CDtCabinetIwz objects from CreateCabinetIwz, which are opened, loaded into memory and closed in
 * that order. The placement checks walk ancestor and descendant folders for dt.iwu,
 * dtConverter.iwu or dtFax.iwu and either show a dialog or throw CDtLibraryIncludingException.
 * tryChangeOwner and createLibrarySettings combine these steps, and a bit mask cached once in
 * s_limitBreak lets chosen checks be skipped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using System.Text;
using System.Windows;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Local.IwzToolkit;
using Selnevel.elroVo.DMS.Utility.IwzToolkit;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.DMS.Local
{
	/// <summary>
	/// 情報取得に係る処理を集約したクラスです。
	/// </summary>
	internal static class AccessInfoUtility
	{
		/// <summary>
		/// 制限破りフラグの設定値を取得します。
		/// </summary>
		/// <returns>制限破りフラグに設定された値を返します。</returns>
		private static uint setLimitBreak()
		{
			// Runs once, from the s_limitBreak field initializer, so the "Local" limit-break value
			// is fixed for the life of the class and later changes to the setting are not seen.
			return new CDtLimitBreak("Local").LimitValue;
		}

		/// <summary>
		/// 制限破り レポジトリ隠蔽解除フラグが設定されているかを判定します。
		/// </summary>
		internal static Boolean IsIwuHiddenBreak
		{
			get
			{
				// Each flag property tests one bit of the cached mask: a mask of 12 (4|8) makes
				// this property and LibraryOwnerCheckBreak true and the 16 and 32 flags false.
				// When this one is true, createLibrarySettings and the rename branch of
				// tryChangeOwner skip the annotation question.
				return ((s_limitBreak & 4u) == 4u);
			}
		}

		/// <summary>
		/// 制限破り ライブラリ作成者の整合性解除フラグが設定されているかを判定します。
		/// </summary>
		internal static Boolean LibraryOwnerCheckBreak
		{
			get
			{
				// When bit 8 is set, tryChangeOwner rewrites a library owned by another user
				// without asking first.
				return ((s_limitBreak & 8u) == 8u);
			}
		}

		/// <summary>
		/// 制限破り 無条件でレポジトリ化解除フラグが設定されているかを判定します。
		/// </summary>
		internal static Boolean SystemFolderCheckBreak
		{
			get
			{
				// When bit 16 is set, existsHiddenOrSystemItems ignores the System attribute; the
				// Hidden attribute still counts.
				return ((s_limitBreak & 16u) == 16u);
			}
		}

		/// <summary>
		/// 制限破り 重複チェック解除フラグが設定されているかを判定します。
		/// </summary>
		internal static Boolean RelativeLibrariesCheckBreak
		{
			get
			{
				return ((s_limitBreak & 32u) == 32u);
			}
		}

		/// <summary>
		/// インデックスチェック
		/// </summary>
		/// <param name="i_path">対象フォルダパス。</param>
		internal static void checkIndexing(String i_path)
		{
			// Reports problems only through message boxes and returns nothing, so registration
			// goes on whatever the outcome. An indexer version below 4 shows MG_FLV_0036, and a
			// folder whose cabinet id is outside the SystemIndex crawl scope shows MG_FLV_0033
			// with code EDMS070009.
			try
			{
			    // 検索の起動ステータスチェック
				using (ServiceController devServiceController = new ServiceController("WSearch"))
				{
					CDtSearchManagerClass searchManager = new CDtSearchManagerClass();
					// The crawl-scope manager is fetched before the version test, so a failure
					// while getting it is handled by the catch clauses below, not by the version
					// branch.
					CDtSearchCrawlScopeManager crawlScopeManager = searchManager.GetCatalog("SystemIndex").GetCrawlScopeManager();

					// ライブラリ登録されたCABフォルダがインデックスチェック条件にそぐわない場合
					if (searchManager.GetIndexerVersion() < 4)
					{
						CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0036");
					}
					else if (!crawlScopeManager.IncludedInCrawlScope(
						CDtCommonFunctions.ConvertFromLocalPathToCabinetId(i_path)))
					{
						CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0033", i_path, "EDMS070009");
					}
				}
			}
			catch (ArgumentNullException ane)
			{
				// Each failure kind gets its own dialog: InvalidOperationException gives
				// EDMS070010 and COMException gives EDMS070011. ArgumentNullException and any
				// other exception show the generic MG_FLV_0036, and only that last case is also
				// logged.
				CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0036");
			}
			catch (InvalidOperationException ioe)
			{
				CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0033", i_path, "EDMS070010");
			}
			catch (System.Runtime.InteropServices.COMException ce)
			{
				CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0033", i_path, "EDMS070011");
			}
			catch (System.Exception e)
			{
				CDtLogging.LogErrorException(e);
				CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0036");
			}
		}

		/// <summary>
		/// 指定のデバイスの設定ファイルから、オーナーを読み取ります。
		/// </summary>
		/// <param name="target">読み取り元のデバイス。</param>
		/// <returns>設定ファイルに書かれているオーナー名を返します。コメント要素がない場合は空文字を返します。</returns>
		internal static String getOwnerName(String target)
		{
			// Reads one cabinet property from dt.iwu through getItemPropertyValue. getLibraryName
			// below does the same for the name key.
			return getItemPropertyValue(target, "Selnevel.elroVo.Author");
		}

		/// <summary>
		/// 指定のデバイスの設定ファイルから、ライブラリ名を読み取ります。
		/// </summary>
		/// <param name="target">読み取り元のデバイス。</param>
		/// <returns>設定ファイルに書かれているライブラリ名を返します。ライブラリ要素がない場合は空文字を返します。</returns>
		internal static String getLibraryName(String target)
		{
			return getItemPropertyValue(target, "Selnevel.elroVo.Name");
		}

		/// <summary>
		/// 指定のデバイスの設定ファイルから、指定のアイテムの値を読み取ります。
		/// </summary>
		/// <param name="target">読み取り元のパス。</param>
		/// <param name="itemDefine">読み取りたいアイテムを指定します。</param>
		/// <returns>指定のパスのライブラリ設定ファイルに記述されている
		/// アイテム要素の値を返します。</returns>
		internal static String getItemPropertyValue(String target, String itemDefine)
		{
			// Opens dt.iwu read-only, loads it into memory and reads the named cabinet property. A
			// missing property or a null value gives "". The finally closes the file even when
			// opening or loading throws, and that exception still reaches the caller.
			CDtCabinetIwz iwz = CreateCabinetIwz(target);

			try
			{
				iwz.OpenFile(
					DtIwzFileOpenMode.Read);

				iwz.LoadToMemory();

				CDtItemProperty item = iwz.GetCabinetProperty(itemDefine);
				return item == null || item.Value == null ? "" : item.Value.ToString();
			}
			finally
			{
				iwz.CloseFile();
			}
		}

		/// <summary>
		/// バージョンを取得します。
		/// </summary>
		/// <param name="target">対象パス。</param>
		/// <returns>iwuの配下の「Root\Iwzc」要素のVersion属性から、バージョンを取りだします。
		/// 複数ある場合は、最大のバージョンを返却します。</returns>
		internal static String getVersion(String target)
		{
			// dt.iwzがない場合空文字
			String version = String.Empty;
			// Returns "" in three cases: dt.iwu does not exist, it is not Hidden, or its
			// attributes cannot be read. Only a hidden dt.iwu is parsed, and tryChangeOwner treats
			// "" as a current-format version.
			CDtCabinetIwz iwz = CreateCabinetIwz(target);
			if (!File.Exists(iwz.FilePath)) return version;

			// dt.iwzが隠されていない場合空文字
			try
			{
				if ((File.GetAttributes(iwz.FilePath) & FileAttributes.Hidden) != FileAttributes.Hidden)
					return version;
			}
			catch (ArgumentException ae) { return version; }
			catch (System.IO.IOException ioe) { return version; }
			catch (NotSupportedException nse) { return version; }

			try
			{
				iwz.OpenFile(
					DtIwzFileOpenMode.Read);

				iwz.LoadToMemory();

				// Every Root/Iwzc node is considered, and the largest version that parses wins.
				XmlNodeList iwzcNodeList = iwz.XmlDoc.SelectNodes("Root/Iwzc");

				String readVersionString = String.Empty;
				Double readVersionDouble = 0;
				Double versionDouble = 0;

				// Worked trace with node versions "0", "2.1", "1.5": "0" parses to 0, which is not
				// above the starting 0; "2.1" replaces it; "1.5" is smaller, so "2.1" is returned.
				// If there are no nodes, or all are "0" or unparsable, the result stays "1.0".
				version = "1.0"; // 0と返すマシンで作られたiwzファイルがあるため、0は除外

				foreach (var iwzcNode in iwzcNodeList)
				{
					readVersionString = ((XmlNode)iwzcNode).Attributes["Version"].Value;

					// A new NumberFormatInfo is culture-independent and uses '.' as the decimal
					// separator, so "1.5" parses the same whatever the machine culture is.
					if (Double.TryParse(readVersionString,
						NumberStyles.Float,
						new NumberFormatInfo(),
						out readVersionDouble))
					{
						// 大きい方をセットします
						if (versionDouble < readVersionDouble)
						{
							versionDouble = readVersionDouble;
							// The text as written is kept rather than the double, so "2.10" is
							// returned as "2.10" and not "2.1".
							version = readVersionString;
						}
					}
				}

				return version;
			}
			finally
			{
				iwz.CloseFile();
			}
		}

		/// <summary>
		/// 指定のパスへライブラリ設定ファイルを作成します。
		/// </summary>
		/// <param name="target">生成を行うパス。</param>
		/// <param name="userName">書き込む名前。</param>
		/// <param name="libraryName">ライブラリ名。</param>
		internal static void createSettingFile(String target, String userName, String libraryName)
		{
			// Any existing dt.iwu is deleted first, so the new file never keeps properties from an
			// earlier one.
			CDtCabinetIwz iwz = CreateCabinetIwz(target);

			// 既存があったら古いのは消してしまう
			if (File.Exists(iwz.FilePath))
				CDtCommonItemOperation.DotnetFileDeleteWrapper(iwz.FilePath);

			try
			{
				// CreateNewIwz writes an empty file, then updateSettingFile reopens the same path
				// through its own CDtCabinetIwz to fill in author and name. If either step throws,
				// the partial file is deleted and the exception is rethrown.
				iwz.CreateNewIwz();
				updateSettingFile(target, userName, libraryName);
			}
			catch (System.Exception)
			{
				if (File.Exists(iwz.FilePath))
					CDtCommonItemOperation.DotnetFileDeleteWrapper(iwz.FilePath);
				throw;
			}
			finally
			{
				iwz.CloseFile();
			}
		}

		/// <summary>
		/// 指定のパスのライブラリ設定ファイルを更新します。
		/// </summary>
		/// <param name="target">処理を行うパス。</param>
		/// <param name="userName">書き込む名前。</param>
		/// <param name="libraryName">ライブラリ名。</param>
		internal static void updateSettingFile(String target, String userName, String libraryName)
		{
			// Order is read, close, change in memory, reopen for Write, save. The file is closed
			// after loading so the same object can be reopened in Write mode, and SaveToFile
			// writes the document loaded in the read phase with the new property values.
			CDtCabinetIwz iwz = CreateCabinetIwz(target);

			try
			{
				iwz.OpenFile(
					DtIwzFileOpenMode.Read);
				iwz.LoadToMemory();
				iwz.CloseFile();

				updateCabinetProperty(iwz, userName, libraryName);

				iwz.OpenFile(
					DtIwzFileOpenMode.Write);

				iwz.SaveToFile();
				
			}
			finally
			{
				iwz.CloseFile();
			}
		}

		/// <summary>
		/// 指定のパスのライブラリ設定ファイルのライブラリ名のみを更新します。
		/// </summary>
		/// <param name="target">処理を行うパス。</param>
		/// <param name="libraryName">ライブラリ名。</param>
		internal static void updateSettingFile(String target, String libraryName)
		{
			// Passing null as userName leaves the stored author untouched and replaces only the
			// name.
			updateSettingFile(target, null, libraryName);
		}

		/// <summary>
		/// ライブラリ設定ファイル内のキャビネット要素内の値を更新します。
		/// </summary>
		/// <param name="iwz">ライブラリ設定ファイル。</param>
		/// <param name="userName">ライブラリ作成者。</param>
		/// <param name="libraryName">ライブラリ名。</param>
		private static void updateCabinetProperty(CDtCabinetIwz iwz, String userName, String libraryName)
		{
			// The author is replaced only when userName is non-empty. The name is always replaced,
			// even with null or "". Both values go to the file in a single SetCabinetProperty
			// call.
			IList<CDtItemProperty> cabinetPropertylist = new List<CDtItemProperty>();

			if (!String.IsNullOrEmpty(userName))
			{
				CDtItemProperty authorProperty = iwz.GetCabinetProperty("Selnevel.elroVo.Author");
				authorProperty.Value = userName;
				cabinetPropertylist.Add(authorProperty);
			}

			CDtItemProperty nameProperty = iwz.GetCabinetProperty("Selnevel.elroVo.Name");
			nameProperty.Value = libraryName;
			cabinetPropertylist.Add(nameProperty);

			iwz.SetCabinetProperty(cabinetPropertylist);
		}

		/// <summary>
		/// CDtCabinetIwzの実体を生成します。
		/// </summary>
		/// <param name="i_target">ライフライブラリ設定ファイルを作成するフォルダのパスです。</param>
		/// <returns>CDtCabinetIwzの実体</returns>
		internal static CDtCabinetIwz CreateCabinetIwz(String i_target)
		{
			// Only a trailing backslash is tested: "C:\Lib" and "C:\Lib\" both give
			// "C:\Lib\dt.iwu".
			String targetDirectory = i_target;

			// 最後の文字が"\"じゃない場合は付加します
			if (!targetDirectory.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
				targetDirectory += @"\";

			return new CDtPropertyDefinableCabinetIwz(targetDirectory + "dt.iwu");
		}

		/// <summary>
		/// サンプルデータがマイライブラリ直下にある場合にコピーします。
		/// </summary>
		/// <param name="target">ライフライブラリ設定ファイルを作成するフォルダのパスです。</param>
		internal static void createSampleData(String target)
		{
			// Any SystemException from copying is wrapped in CDtDMSException and then swallowed,
			// so a failed sample copy is never reported to the caller.
			try
			{
				try
				{
					copySampleDatas(target);
				}
				catch (System.SystemException e)
				{
					throw CDtDMSException.NewInstance("", e);
				}
			}
			catch (CDtDMSException) {/* NOP */}
		}

		private static void copySampleDatas(String target)
		{
			// The source is the "My Library" folder under the neutral-locale common application
			// data path for "DMS".
			String fromPath = new StringBuilder(
										CIwAppEnvironment.GetCommonAppDataPath("DMS", LocaleType.Neutral))
										.Append(Path.DirectorySeparatorChar).Append("My Library").ToString();

			// パッケージの展開を実行
			try
			{
				// An IOException here, such as a missing source folder, means nothing is copied
				// and no error is raised.
				ExtractPackage(fromPath, target);
			}
			catch (System.IO.IOException) {/* NOP */}
		}

		/// <summary>
		/// パッケージを展開します。
		/// </summary>
		/// <param name="sampleDatasFolder">サンプルデータがあるフォルダ</param>
		/// <param name="targetDirectoryFullName">展開先ディレクトリのフルパス。</param>
		private static void ExtractPackage(string sampleDatasFolder, string targetDirectoryFullName)
		{
			// Example: a target of "D:\Lib" gives "D:\Lib\", and the file "a.txt" is copied to
			// "D:\Lib\a.txt". Each file is copied on its own, so an I/O or access error skips only
			// that file.
			String path
				= new StringBuilder(targetDirectoryFullName).Append(Path.DirectorySeparatorChar).ToString();

			foreach (String extractingPath in Directory.GetFiles(sampleDatasFolder))
			{
				try
				{
					// コピー先に上書きします
					CIwFile.Copy(extractingPath, path + new FileInfo(extractingPath).Name);
				}
				catch (System.IO.IOException) {/* NOP */}
				catch (System.UnauthorizedAccessException) {/* NOP */}
			}

			// 全ディレクトリに対して再帰処理します。
			foreach (DirectoryInfo di in new DirectoryInfo(sampleDatasFolder).GetDirectories())
			{
				try
				{
					// The destination subfolder is created before recursing into it. A failure
					// skips that whole subtree while its sibling folders are still processed.
					Directory.CreateDirectory(path + di.Name);
					ExtractPackage(di.FullName, path + di.Name);
				}
				catch (System.IO.IOException) {/* NOP */}
				catch (System.UnauthorizedAccessException) {/* NOP */}
			}
		}

		/// <summary>
		/// iwuファイルが隠されていいるかを判定します。
		/// </summary>
		/// <param name="target">iwuファイル。</param>
		/// <returns>隠されていたらtrueを返却します。</returns>
		internal static Boolean isIwuHidden(String target)
		{
			// Tests the Hidden bit of the given file path. Callers pass the dt.iwu path from
			// CreateCabinetIwz.
			FileSystemInfo info = new FileInfo(target);

			return FileAttributes.Hidden == (info.Attributes & FileAttributes.Hidden);
		}

		/// <summary>
		/// パスの親子関係のライブラリ登録の判定を行います。
		/// </summary>
		/// <param name="target">対象のパス。</param>
		/// <returns>包含の関係にライブラリがあったらパスを返却し
		///          ない場合は空文字を返却する。</returns>
		internal static String existsInclusive(String target)
		{
			// Only registered libraries with a non-blank root and the SMB access-info type are
			// compared. All others are skipped.
			foreach (CDtLibraryData library in CDtLibraryManager.GetInstance().GetLibraryList())
			{
				// ライブラリじゃない場合
				if (String.IsNullOrEmpty((library.LibraryRootPath ?? "").TrimEnd()))
					continue;

				String accessInfoType = library.AccessInfoType;

				// ネットワーク以外は判定しない
				if (!"Selnevel.elroVo.DMS.SMB.CDtAccessInfo".Equals(accessInfoType, StringComparison.OrdinalIgnoreCase))
					continue;

				String localPath = CDtCommonFunctions.GetLocalUriString(library.LibraryRootPath);

				// Both paths end in a separator before the prefix test, so "C:\A" matches "C:\A\B"
				// but not "C:\AB". This works because "C:\A\" is a prefix of "C:\A\B\" but not of
				// "C:\AB\".
				String temp
					= target + (s_pathEndWithDelimiter(target) ? "" : @"\");
				String regLib
					= localPath + (s_pathEndWithDelimiter(localPath) ? "" : @"\");

				// The test runs both ways, so a library above or below the target matches, and so
				// does an identical path. The registered root path is returned, not its local
				// form.
				if (regLib.StartsWith(temp, StringComparison.OrdinalIgnoreCase)
				 ||
				 temp.StartsWith(regLib, StringComparison.OrdinalIgnoreCase))
					return library.LibraryRootPath;
			}

			return String.Empty;
		}

		/// <summary>dt.iwuが親フォルダにあるかどうか</summary>
		/// <param name="i_targetPath">対象パス</param>
		/// <param name="i_isShowMessage">ダイアログ表示フラグ</param>
		/// <returns>dt.iwuが存在したかどうか</returns>
		/// <exception cref="CDtLibraryIncludingException">ダイアログを表示しない場合（i_isShowMessage == false）<br />
		/// dt.iwuが存在した時に送出する</exception>
		internal static Boolean ExistsLibrarySettingsInParent(String i_targetPath, Boolean i_isShowMessage)
		{
			// 親フォルダを取得
			DirectoryInfo parentDirectoryInfo = Directory.GetParent(i_targetPath);

			// Only ancestors are checked, never the target folder itself. The recursion climbs one
			// level per call and stops with false at the root, where GetParent returns null.
			if (parentDirectoryInfo == null)
			{
				return false;
			}

			if (existsLibrarySettings(parentDirectoryInfo.FullName))
			{
				if (i_isShowMessage)
				{
					CDtMessageBoxHelper.ShowMessageBox(
						false,
						"MG_FLV_0031",
						parentDirectoryInfo.FullName,
						"EDMS070012");
				}
				else
				{
					// With dialogs off, the nearest ancestor holding dt.iwu is reported through
					// the exception, with the position set to Inside.
					CDtLibraryIncludingException exception = CDtLibraryIncludingException.NewInstance("dt.iwu exists in parent.");
					exception.IncludingFolderPath = parentDirectoryInfo.FullName;
					exception.RegisteringLibraryPosition = DtIncludingPosition.Inside;
					throw exception;
				}
				return true;
			}
			
			// 最上位チェック
			return ExistsLibrarySettingsInParent(parentDirectoryInfo.FullName, i_isShowMessage);
		}

		/// <summary>dt.iwuが子孫フォルダにあるかどうか</summary>
		/// <param name="i_targetPath">対象パス</param>
		/// <param name="i_isShowMessage">ダイアログ表示フラグ</param>
		/// <returns>dt.iwuが存在したかどうか</returns>
		/// <exception cref="CDtLibraryIncludingException">ダイアログを表示しない場合（i_isShowMessage == false）<br />
		/// dt.iwuが存在した時に送出する</exception>
		internal static Boolean ExistsLibrarySettingsInChildren(String i_targetPath, Boolean i_isShowMessage)
		{
			// 子フォルダをループさせる
			foreach (CDtDirectoryInfo directoryInfo in new CDtDirectoryInfo(i_targetPath).GetDirectories())
			{
				// The search is depth-first and stops at the first subfolder that holds a file
				// named exactly "dt.iwu" (case-sensitive). Subfolders that throw
				// UnauthorizedAccessException are skipped together with their subtrees.
				try
				{
					// dt.iwuファイルの存在をチェック
					if (directoryInfo.GetFiles().Where(x => x.Name.Equals("dt.iwu")).Count() > 0)
					{
						if (i_isShowMessage)
						{
							CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0030", directoryInfo.FullName, "EDMS070013");
							return true;
						}
						else
						{
							CDtLibraryIncludingException exception = CDtLibraryIncludingException.NewInstance("dt.iwu exists in children.");
							exception.IncludingFolderPath = directoryInfo.FullName;
							// The subfolder found is reported with the position Outside, meaning
							// the new library would contain it.
							exception.RegisteringLibraryPosition = DtIncludingPosition.Outside;
							throw exception;
						}
					}
					
					// 再帰処理
					if (ExistsLibrarySettingsInChildren(directoryInfo.FullName, i_isShowMessage))
					{
						return true;
					}
				}
				catch (UnauthorizedAccessException)
				{
				}
			}
			return false;
		}

		/// <summary>祖先フォルダに他のライブラリが存在するかどうか</summary>
		/// <param name="target">対象パス</param>
		/// <param name="i_glossaryDic">用語集リソースファイル辞書情報</param>
		/// <param name="i_isShowMessage">ダイアログ表示フラグ</param>
		/// <returns>親フォルダにライブラリが存在したかどうか</returns>
		/// <exception cref="CDtLibraryIncludingException">ダイアログを表示しない場合（i_isShowMessage == false）<br />
		/// 祖先フォルダに他のライブラリが存在するときに送出する</exception>
		internal static Boolean ExistsOtherLibraryInParent(
			String									target,
			ResourceDictionary						i_glossaryDic,
			Boolean									i_isShowMessage)
		{
			// 親フォルダを取得
			DirectoryInfo parentDirectoryInfo = Directory.GetParent(target);

			// Each level checks the files of the folder passed in, then recurses with its parent.
			// A folder with no parent, such as a drive root, returns false before its own files
			// are read.
			if (parentDirectoryInfo == null)
			{
				return false;
			}

			foreach (FileInfo info in new DirectoryInfo(target).GetFiles())
			{
				if (info != null)
				{
					// 音声インバータ
					if (info.Name.Equals("dtConverter.iwu"))
					{
						if (i_isShowMessage)
						{
							// The converter file gives MG_FLV_0031 with EDMS070060. The fax file
							// below gives MG_FHL_0008 with two glossary terms.
							CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0031", target, "EDMS070060");
							return true;
						}
						else
						{
							CDtLibraryIncludingException exception = CDtLibraryIncludingException.NewInstance("dtConverter.iwu exists in parent.");
							exception.IncludingFolderPath = parentDirectoryInfo.FullName;
							exception.RegisteringLibraryPosition = DtIncludingPosition.Inside;
							throw exception;
						}
					}
					// FAX受信箱
					else if (info.Name.Equals("dtFax.iwu"))
					{
						if (i_isShowMessage)
						{
							// メッセージ用の用語を取得
							String message1 = getGlossaryDicValue(i_glossaryDic, "GL_FLV_0018_0020");
							// The glossary lookups are done only when a dialog is shown. When a
							// term is missing, its id is shown instead.
							String message2 = getGlossaryDicValue(i_glossaryDic, "GL_FLV_0018_0009");

							CDtMessageBoxHelper.ShowMessageBox(false, "MG_FHL_0008", message1, message2, target, "DMF070160");
							return true;
						}
						else
						{
							CDtLibraryIncludingException exception = CDtLibraryIncludingException.NewInstance("dtFax.iwu exists in parent.");
							exception.IncludingFolderPath = parentDirectoryInfo.FullName;
							exception.RegisteringLibraryPosition = DtIncludingPosition.Inside;
							throw exception;
						}
					}
				}
			}
			
			// 最上位チェック
			return ExistsOtherLibraryInParent(parentDirectoryInfo.FullName, i_glossaryDic, i_isShowMessage);
		}
		/// <summary>子孫フォルダに他のライブラリが存在するかどうか</summary>
		/// <param name="target">対象パス</param>
		/// <param name="i_glossaryDic">用語集リソースファイル辞書情報</param>
		/// <param name="i_isShowMessage">ダイアログ表示フラグ</param>
		/// <returns>子孫フォルダにライブラリが存在したかどうか</returns>
		/// <exception cref="CDtLibraryIncludingException">ダイアログを表示しない場合（i_isShowMessage == false）<br />
		/// 子孫フォルダに他のライブラリが存在するときに送出する</exception>
		internal static Boolean ExistsOtherLibraryInChildren(
			String									target,
			ResourceDictionary						i_glossaryDic,
			Boolean									i_isShowMessage)
		{
			// 子フォルダをループさせる
			foreach (CDtDirectoryInfo directoryInfo in new CDtDirectoryInfo(target).GetDirectories())
			{
				// Works like ExistsLibrarySettingsInChildren, but looks for dtConverter.iwu and
				// dtFax.iwu, with their own dialog and error codes.
				try
				{
					foreach(CDtFileInfo info in directoryInfo.GetFiles())
					{
						if (info != null)
						{
							// 音声インバータ
							if (info.Name.Equals("dtConverter.iwu"))
							{
								if (i_isShowMessage)
								{
									CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0030", directoryInfo.FullName, "EDMS070061");
									return true;
								}
								else
								{
									CDtLibraryIncludingException exception = CDtLibraryIncludingException.NewInstance("dtConverter.iwu exists in children.");
									exception.IncludingFolderPath = directoryInfo.FullName;
									exception.RegisteringLibraryPosition = DtIncludingPosition.Outside;
									throw exception;
								}
							}
							// FAX受信箱
							else if (info.Name.Equals("dtFax.iwu"))
							{
								if (i_isShowMessage)
								{
									// メッセージ用の用語を取得
									String message1 = getGlossaryDicValue(i_glossaryDic, "GL_FLV_0018_0020");
									String message2 = getGlossaryDicValue(i_glossaryDic, "GL_FLV_0018_0009");

									CDtMessageBoxHelper.ShowMessageBox(false, "MG_FHL_0009", message1, message2, directoryInfo.FullName, "DMF070161");
									return true;
								}
								else
								{
									CDtLibraryIncludingException exception = CDtLibraryIncludingException.NewInstance("dtFax.iwu exists in children.");
									exception.IncludingFolderPath = directoryInfo.FullName;
									exception.RegisteringLibraryPosition = DtIncludingPosition.Outside;
									throw exception;
								}
							}
						}
					}

					// 再帰処理
					if (ExistsOtherLibraryInChildren(directoryInfo.FullName, i_glossaryDic, i_isShowMessage))
					{
						return true;
					}
				}
				catch (UnauthorizedAccessException)
				{
				}
			}
			return false;
		}

		/// <summary>用語集リソースファイルの辞書情報から用語集の値を取得します。</summary>
		/// <param name="i_glossaryResource">用語集リソース情報</param>
		/// <param name="i_glId">取得したい用語のglId</param>
		/// <returns>用語集リソースファイルからの値<br />なければglIdを返す</returns>
		private static String getGlossaryDicValue(ResourceDictionary i_glossaryResource, String i_glId)
		{
			// When the key is missing, the id itself is returned so the dialog still has text. A
			// value that is not a string gives null.
			if (i_glossaryResource[i_glId] == null)
			{
				return i_glId;
			}
			return i_glossaryResource[i_glId] as String;
		}

		/// <summary>
		/// 不可視または隠蔽のアイテムがあるかどうかを判定します.
		/// </summary>
		/// <param name="target">対象パス。</param>
		/// <returns>対象パスに子フォルダ存在する場合、その子フォルダが不可視又は隠蔽の時に<br/>
		/// trueを返却する。</returns>
		internal static Boolean existsHiddenOrSystemItems(String target)
		{
			// Tests the attributes of the target folder itself. The System bit counts only when
			// the limit-break bit 16 is clear, and the Hidden bit always counts.
			FileSystemInfo info = new DirectoryInfo(target);

			// フォルダの属性がシステムの場合
			Boolean canNotDirectorySystemAcquisition = SystemFolderCheckBreak ?
													   false :
											           FileAttributes.System == (info.Attributes & FileAttributes.System);

			// フォルダの属性が隠蔽されている場合
			Boolean canNotDirectoryHiddenAcquisition = FileAttributes.Hidden == (info.Attributes & FileAttributes.Hidden);

			return canNotDirectorySystemAcquisition || canNotDirectoryHiddenAcquisition;
		}

		/// <summary>
		/// ライブラリを作成したユーザーかどうかを判定します.
		/// </summary>
		/// <param name="i_currentOwnerName">所有者名。</param>
		/// <returns>自分なら true。他人なら false。</returns>
		internal static Boolean isOwnerLibrary(String i_currentOwnerName)
		{
			Boolean isOwner = String.Compare(Environment.UserDomainName + @"\" + Environment.UserName, i_currentOwnerName, StringComparison.OrdinalIgnoreCase) == 0;
			CDtLogging.LogComment("isOwner=[{0}]", isOwner);

			return isOwner;
		}

		/// <summary>
		/// iwuを削除します。
		/// </summary>
		/// <param name="target">対象パス配下のdt.iwuを削除します。</param>
		internal static void deleteMySettingFile(String target)
		{
			try
			{
				// target is a cabinet id and is converted to a local folder path before dt.iwu is
				// located.
				String currentPath = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(target);

				Boolean isOwner = false;

				try
				{
					isOwner = isOwnerLibrary(getOwnerName(currentPath));
				}
				catch (XmlException e)
				{
					CDtLogging.LogComment("Ignore Exception : method={0} : ex={1} : message={2}",
						MethodBase.GetCurrentMethod().Name, e.GetType().Name, e.Message);

					// iwu破損は所有者に関係なく削除できるようにする
					CDtLogging.LogComment("iwu is broken. Try delete it.");
					// A dt.iwu that cannot be parsed as XML is deleted whoever owns it, so a
					// broken file can still be removed.
					isOwner = true;
				}

				if (isOwner)
				{
					CDtCommonItemOperation.DotnetFileDeleteWrapper(currentPath + System.IO.Path.DirectorySeparatorChar + "dt.iwu");
				}
				else
				{
					CDtLogging.LogComment("dt.iwu did not delete because user is not owner.");
				}
			}
			catch (CDtDMSException e)
			{
				// Only CDtDMSException is logged and ignored here. Other exceptions reach the
				// caller.
				CDtLogging.LogComment("Ignore Exception : method={0} : ex={1} : message={2}",
					MethodBase.GetCurrentMethod().Name, e.GetType().Name, e.Message);
			}
		}

		/// <summary>
		/// 対象のパスに iwu があるかどうかを判定します。
		/// </summary>
		/// <param name="target">対象パス。</param>
		/// <returns>対象パスにライブラリ設定ファイルが存在した場合にtrueを返却する。</returns>
		internal static Boolean existsLibrarySettings(String target)
		{
			// Matches the name "dt.iwu" exactly, with case. A missing target folder makes GetFiles
			// throw rather than return false.
			return new DirectoryInfo(target).GetFiles().Where(x => x.Name.Equals("dt.iwu")).Count() != 0;
		}

		/// <summary>
		/// ライブラリを生成する PS です。
		/// </summary>
		/// <param name="accessInfo">ライブラリ情報。</param>
		/// <returns>ライブラリ登録に成功したら true。失敗したら false。</returns>
		internal static bool createLibrarySettings(CDtLibraryAccessInfo accessInfo)
		{
			// 所有者を自分にして、新しく作り直します
			String target = accessInfo.LibraryRootPath;
			// The settings are recreated with the current user as owner before the annotation
			// question, because confirmDisableAnnotation asks only when the new dt.iwu is not
			// hidden. The method returns true, or throws if createSettingFile fails.
			String libraryName = accessInfo.DisplayName;
			String userName = Environment.UserDomainName + @"\" + Environment.UserName;
			createSettingFile(target, userName, libraryName);

			// iwu隠蔽を解除していない場合のみ処理
			if (false == IsIwuHiddenBreak)
			{
				// 注釈を無効にするかどうかお伺い
				confirmDisableAnnotation(accessInfo);
			}

			// ライブラリ登録されたCABフォルダがインデックスチェック条件に沿っているか判定
			checkIndexing(target);

			return true;
		}

		/// <summary>
		/// 注釈を無効にするかどうかお伺いを立てます。
		/// </summary>
		/// <param name="accessInfo">ライブラリ情報。</param>
		internal static void confirmDisableAnnotation(CDtLibraryAccessInfo accessInfo)
		{
			// The user is asked only when dt.iwu is not Hidden. "No" saves DisableAnnotation=false
			// and "Yes" saves true; any other result saves nothing.
			if (false == isIwuHidden(CreateCabinetIwz(accessInfo.LibraryRootPath).FilePath))
			{
				CDtMessageBoxResultData mRet
					= CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0156", accessInfo.LibraryRootPath);

				CDtLibraryData library
					= new CDtLibraryData(accessInfo.DisplayName, null, CDtCommonFunctions.ConvertFromLocalPathToCabinetId(accessInfo.LibraryRootPath),
										accessInfo.CanConnect, accessInfo.ProtocolHandlerAddinToken, accessInfo.ConnectionManagerAddinToken);

				// 無効にしない（「いいえ」ボタンクリック）
				if (mRet.MessageResult.Equals(DtMessageResult.No))
				{
					CDtLibraryConfigurationManager.SaveLibraryConfiguration(library, "DisableAnnotation", "false");
				}
				// 無効にする（「はい」ボタンクリック）
				else if (mRet.MessageResult.Equals(DtMessageResult.Yes))
				{
					CDtLibraryConfigurationManager.SaveLibraryConfiguration(library, "DisableAnnotation", "true");
				}
			}
		}

		/// <summary>
		/// 所有者情報等を変更します。
		/// </summary>
		/// <param name="accessInfo">ライブラリ情報。</param>
		/// <returns>成功したらtrueを返却。許可されなかった場合false</returns>
		internal static bool tryChangeOwner(CDtLibraryAccessInfo accessInfo)
		{
			// 現在のライブラリ情報を取得します
			String currentOwnerName  = getOwnerName(accessInfo.LibraryRootPath);
			// Owner, name and version are all read before anything is rewritten, so later branches
			// compare against the file as it was.
			String restoreLibraryName = getLibraryName(accessInfo.LibraryRootPath);
			// If the owner differs, the user is asked unless bit 8 is set, and the settings are
			// then recreated. If the current user is the owner and the version starts with "1.0"
			// or "1.1" (so "1.05" counts, but "1.2" and "" do not), the settings are also
			// recreated. Otherwise only the name is updated when it differs (compared ordinally,
			// with case), followed by the annotation question and the index check.
			String restoreVersion     = getVersion(accessInfo.LibraryRootPath);

			// ライブラリ所有者と現在のユーザーが異なる場合
			if (!isOwnerLibrary(currentOwnerName))
			{
				// ライブラリ作成者の整合性を解除していない場合のみ処理
				if (false == LibraryOwnerCheckBreak)
				{
					CDtMessageBoxResultData mRet =
						CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0029", currentOwnerName);

					// 登録しない（「いいえ」ボタンクリック）
					if (mRet.MessageResult.Equals(DtMessageResult.No))
					{
						// "No" is the only path that returns false. Any other dialog result goes
						// on to recreate the settings with the current user as owner.
						return false;
					}
				}

				// 所有者を自分にして、新しく作り直します。
				createLibrarySettings(accessInfo);
			}
			// ライブラリ作成者がかつバージョンが1.0的なもの(0も含まれる)の場合の場合
			else if (restoreVersion.StartsWith("1.0", StringComparison.OrdinalIgnoreCase) ||
					 restoreVersion.StartsWith("1.1", StringComparison.OrdinalIgnoreCase))
			{
				// 所有者を自分にして、新しく作り直します。
				createLibrarySettings(accessInfo);
			}
			else
			{
				// ライブラリ名が異なる場合
				if (!restoreLibraryName.Equals(accessInfo.DisplayName, StringComparison.Ordinal))
				{
					// 更新します
					updateSettingFile(accessInfo.LibraryRootPath, accessInfo.DisplayName);

					// iwu隠蔽を解除していない場合のみ処理
					if (false == IsIwuHiddenBreak)
					{
						// 注釈を無効にするかどうかお伺い
						confirmDisableAnnotation(accessInfo);
					}
				}
				else
				{
					// ライブラリ情報が既に存在する可能性があるので、注釈無効処理を行う
					// 既に存在済みなら、ここではじく
					confirmDisableAnnotation(accessInfo);
				}

				// ライブラリ登録されたCABフォルダがインデックスチェック条件に沿っているか判定
				checkIndexing(accessInfo.LibraryRootPath);
			}

			// Every path except the declined owner dialog ends here. Both recreate paths get their
			// index check inside createLibrarySettings.
			return true;
		}

		/// <summary>
		/// Accepts either '/' or '\' as a trailing separator. existsInclusive uses it to avoid
		/// adding a second one.
		/// </summary>
		private static Predicate<String> s_pathEndWithDelimiter = (x) => x.EndsWith(Path.AltDirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase) ||
																		 x.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase);

		/// <summary>
		/// Static initializers run in text order, so s_limitBreak is set during class
		/// initialization, before any flag property can read it.
		/// </summary>
		private static uint s_limitBreak = setLimitBreak();
	}
}
