/*
 * Creates, reads and checks dt.iwu, the settings file kept in a library root folder, and runs the
 * checks made when a library is set up or registered. createSettingFile and updateSettingFile
 * write the file. getItemPropertyValue and getVersion read it back. createLibrarySettings and
 * tryChangeOwner combine these with an annotation prompt and a search-index warning. A second
 * group walks parent and child folders looking for dt.iwu or dtConverter.iwu, and existsInclusive
 * compares a path with the roots of registered SMB libraries. Each file access gets a fresh
 * CDtCabinetIwz from CreateCabinetIwz and closes it in a finally block; the only shared state is
 * the static relaxation mask.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.SampleLibrary.IwzToolkit;
using Selnevel.elroVo.DMS.Utility.IwzToolkit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using System.Text;
using System.IO;
using Selnevel.elroVo.Library.UI;
using System.Windows;
using VarType = System.UInt32;
using System.Windows.Interop;

namespace Selnevel.elroVo.DMS.SampleLibrary
{
    using Exception = System.Exception;
	/// <summary>
	/// Sampleライブラリのユーティリティクラスです。
	/// </summary>
	internal static class CDtAccessInfoUtility
	{
        #region Private Field

        /// <summary>
        /// These two constants build the sample data source path: first the component's common
        /// app-data folder, then the library folder name under it.
        /// </summary>
        private const string SAMPLEDATA_COMPONENT_NAME = "DMS";
        private const string SAMPLEDATA_FOLDER_NAME = "My Library";
        /// <summary>
        /// Read once from CDtLimitBreak("Local") when the class is first used; the flag properties
        /// below each test one bit of this value.
        /// </summary>
        private static VarType s_limitBreak = setLimitBreak();
        /// <summary>
        /// Used by existsInclusive so that a separator is added only when the path lacks one; it
        /// accepts either '/' or '\' as the last character.
        /// </summary>
        private static Predicate<string> s_pathEndWithDelimiter =
           new Predicate<string>(x =>
           {
               return x.EndsWith(System.IO.Path.AltDirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase)
                   || x.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase);
           });

        #endregion

        #region Private Method

        /// <summary>
        /// 設定ファイルを生成する。
        /// </summary>
        /// <param name="target">ライブラリルートパス</param>
        /// <param name="userName">ログイン名(niDomain\\user形式)</param>
        /// <param name="libraryName">メインメニュー表示名</param>
        internal static void createSettingFile(string target, string userName, string libraryName)
        {
            // Every settings operation builds its own instance for "<target>\dt.iwu", so no handle
            // is shared between calls.
            CDtCabinetIwz iwz = CreateCabinetIwz(target);

            // 作成時点で既に存在する場合は削除して作り直す
            // (元の iWu より作成日時が古い、無効な iWu に対し上書き保存時に Write Error が発生することがあるので)
            if (File.Exists(iwz.FilePath))
            {
                CDtCommonItemOperation.DotnetFileDeleteWrapper(iwz.FilePath);
            }

            // updateSettingFile opens its own instance on the same path, so the empty file must be
            // on disk before it runs; on any failure the partly written file is removed and the
            // original exception is rethrown unchanged by the bare throw.
            try
            {
                // 空の設定ファイルを生成する。
                iwz.CreateNewIwz();

                // 設定ファイルを書き換える。
                updateSettingFile(target, userName, libraryName);
            }
            catch (Exception)
            {
                if (File.Exists(iwz.FilePath))
                {
                    CDtCommonItemOperation.DotnetFileDeleteWrapper(iwz.FilePath);
                }

                throw;
            }
            finally
            {
                // Runs on success and on failure, so this instance never keeps the file open after
                // the method returns.
                iwz.CloseFile();
            }
        }

        /// <summary>
        /// 設定ファイルを書き換える。
        /// </summary>
        /// <param name="target">ライブラリルートパス</param>
        /// <param name="userName">ログイン名(niDomain\\user形式)</param>
        /// <param name="libraryName">メインメニュー表示名</param>
        internal static void updateSettingFile(string target, string userName, string libraryName)
        {
            // Works in read, modify, write order: load the whole file, change properties in
            // memory, then reopen for writing and save it all back.
            CDtCabinetIwz iwz = CreateCabinetIwz(target);

            try
            {
                // The read handle is closed before the in-memory change so that the file can be
                // reopened in Write mode at the next step.
                iwz.OpenFile(DtIwzFileOpenMode.Read);
                iwz.LoadToMemory();
                iwz.CloseFile();
                // メインメニューで表示される ライブラリ名 を更新する。
                updateCabinetProperty(iwz, userName, libraryName);
                iwz.OpenFile(DtIwzFileOpenMode.Write);
                iwz.SaveToFile();
            }
            finally
            {
                iwz.CloseFile();
            }
        }

        /// <summary>
        /// EA情報定義の注釈機能禁止の設定を変更する。
        /// </summary>
        /// <param name="accessInfo"></param>
        internal static void confirmDisableAnnotation(CDtLibraryAccessInfo accessInfo)
        {
            // The prompt appears only when dt.iwu is visible; for a hidden file no question is
            // asked and the DisableAnnotation setting stays as it was.
            if (!isIwuHidden(CreateCabinetIwz(accessInfo.LibraryRootPath).FilePath))
            {
                // iWu が非表示の場合は確認しない
                CDtMessageBoxResultData result = CDtMessageBoxHelper.ShowMessageBox(
                    false, "MG_FLV_0156", accessInfo.LibraryRootPath);

                // The library is identified by the cabinet id converted from the local root path,
                // together with the access info's display name, connection flag and add-in tokens.
                CDtLibraryData libraryData = new CDtLibraryData(accessInfo.DisplayName, null, CDtCommonFunctions.ConvertFromLocalPathToCabinetId(accessInfo.LibraryRootPath), accessInfo.CanConnect, accessInfo.ProtocolHandlerAddinToken, accessInfo.ConnectionManagerAddinToken);
                // Only an explicit Yes or No saves a value; any other dialog result leaves the
                // stored configuration untouched.
                if (result.MessageResult.Equals(DtMessageResult.No))
                {
                    /* 注釈機能の利用を許可する */
                    CDtLibraryConfigurationManager.SaveLibraryConfiguration(libraryData, "DisableAnnotation", "false");
                }
                else if (result.MessageResult.Equals(DtMessageResult.Yes))
                {
                    /* 注釈機能の利用を禁止する */
                    CDtLibraryConfigurationManager.SaveLibraryConfiguration(libraryData, "DisableAnnotation", "true");
                }
            }
        }

        /// <summary>
        /// 設定ファイルのキャビネットプロパティ(ライブラリ名)を更新する。
        /// </summary>
        /// <param name="iwz"></param>
        /// <param name="libraryName"></param>
        private static void updateCabinetProperty(CDtCabinetIwz iwz, string userName, string libraryName)
        {
            // ライブラリ名を変更する。
            IList<CDtItemProperty> properties = new List<CDtItemProperty>();
            // One variable is reused for both properties; each object fetched from the file is
            // changed and added to the batch.
            CDtItemProperty property;

            // ユーザー名を変更する
            if (!string.IsNullOrEmpty(userName))
            {
                // The author is written only when a user name is given, so the two-argument
                // updateSettingFile, which passes null, keeps the stored author.
                property = iwz.GetCabinetProperty("Selnevel.elroVo.Author");
                property.Value = userName;
                properties.Add(property);
            }

            // The library name is always written, even when it is empty.
            property = iwz.GetCabinetProperty("Selnevel.elroVo.Name");
            property.Value = libraryName;
            properties.Add(property);

            // Both changed properties are applied in one call to the in-memory document; nothing
            // reaches disk until SaveToFile.
            iwz.SetCabinetProperty(properties);
        }

        /// <summary>
        /// CDtSampleLibraryCabinetIwz インスタンスを生成する。
        /// </summary>
        /// <param name="target">ライブラリルートパス</param>
        /// <returns>CDtSampleLibraryCabinetIwz</returns>
        internal static CDtCabinetIwz CreateCabinetIwz(string target)
        {
            // Only the platform separator is tested; for example "C:\Lib" becomes "C:\Lib\" and
            // the file path is "C:\Lib\dt.iwu", while "C:\Lib\" is used as given.
            if (!target.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                target += Path.DirectorySeparatorChar;
            }

            return new CDtSampleLibraryCabinetIwz(target + "dt.iwu");
        }

        #endregion

        #region Internal Method
        #region SetLimitBreak
        /// <summary>
        /// 制限緩和値設定
        /// </summary>
        /// <returns>制限緩和値</returns>
        private static VarType setLimitBreak()
        {
            // The "Local" source provides the whole bit mask; the individual flags are taken from
            // it by the properties that follow.
            return new CDtLimitBreak("Local").LimitValue;
        }
        #endregion

        #region 制限緩和チェック
        /// <summary>
        /// iwu非表示制限緩和判定
        /// </summary>
        internal static bool IsIwuHiddenBreak
        {
            // True when bit 0x4 is set; createLibrarySettings and the renaming path of
            // tryChangeOwner then skip the annotation question.
            get { return ((s_limitBreak & 0x00000004) == 0x00000004); }
        }

        /// <summary>
        /// ライブラリ所有者チェック制限緩和判定
        /// </summary>
        internal static bool LibraryOwnerCheckBreak
        {
            // True when bit 0x8 is set; tryChangeOwner then goes on without asking when the
            // current user is not the recorded owner.
            get { return ((s_limitBreak & 0x00000008) == 0x00000008); }
        }

        /// <summary>
        /// システム属性・隠し属性存在チェック制限緩和判定
        /// </summary>
        internal static bool SystemFolderCheckBreak
        {
            // True when bit 0x10 is set; existsHiddenOrSystemItems then ignores the System
            // attribute but still reports Hidden.
            get { return ((s_limitBreak & 0x00000010) == 0x00000010); }
        }

        /// <summary>
        /// ライブラリからの相対パス指定可否判定
        /// </summary>
        internal static bool RelativeLibrariesCheckBreak
        {
            get { return ((s_limitBreak & 0x00000020) == 0x00000020); }
        }
        #endregion

        #region Indexing部分サーチ
        /// <summary>
        /// 親ディレクトリ以下のチェック実施
        /// Indexing部分サーチ対象外であればワーニング
        /// </summary>
        /// <param name="i_path">入力パス</param>
        internal static void checkIndexing(string i_path)
        {
            // Every exception raised in this block ends in a warning dialog and never reaches the
            // caller, so library creation goes on whatever the index state is.
            try
            {
                // The controller for the WSearch service is disposed at the end of the block; the
                // index queries themselves go through CDtSearchManagerClass.
                using (ServiceController service = new ServiceController("WSearch"))
                {
                    // システム索引マネージャ取得
                    CDtSearchManagerClass managerClass = new CDtSearchManagerClass();
                    // The scope manager for the "SystemIndex" catalog is fetched before the
                    // version check, so a failure here also lands in the catch blocks below.
                    CDtSearchCrawlScopeManager scopeMange
                        = managerClass.GetCatalog("SystemIndex").GetCrawlScopeManager();

                    // Windows検索Ver確認
                    if (managerClass.GetIndexerVersion() < 4)
                    {
                        // Ver3であればIndexing部分サーチ未対応
                        // ワーニング発報
                        CDtMessageBoxHelper.ShowMessageBox(
                            false, "MG_FLV_0036");
                    }
                    else
                    {
                        // Windows検索Ver4以上であれば部分サーチ対象?
                        if (!scopeMange.IncludedInCrawlScope(
                            CDtCommonFunctions.ConvertFromLocalPathToCabinetId(i_path)))
                        {
                            // 対象外であればIndexing部分サーチ未対応
                            // ワーニング発報
                            CDtMessageBoxHelper.ShowMessageBox(
                                false, "MG_FLV_0033", i_path, "EDMS070009") ;
                        }
                    }
                }
            }
            catch (ArgumentNullException)
            {
                // Windows検索サービスの取得に失敗
                CDtMessageBoxHelper.ShowMessageBox(
                            false, "MG_FLV_0036");
            }
            catch (InvalidOperationException)
            {
                // Indexingサービスがアクセス不能
                // 警告メッセージ発報
                CDtMessageBoxHelper.ShowMessageBox(
                    false, "MG_FLV_0033", i_path ,"EDMS070010");
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // Indexingサービスのapi取得失敗
                CDtMessageBoxHelper.ShowMessageBox(
                    false, "MG_FLV_0033", i_path, "EDMS070011");
            }
            catch (Exception ex)
            {
                // Only this catch-all branch logs the exception; the specific ones just map to a
                // message id with its own detail code.
                CDtLogging.LogErrorException(ex);

                // Windows検索Ver確認にて別例外発生
                // Indexing部分サーチ未対応のため、ワーニング発報
                CDtMessageBoxHelper.ShowMessageBox(
                            false, "MG_FLV_0036");
            }
        }
        #endregion

        #region XMLファイル済アクセス部分
        #region getOwnerName
        /// <summary>
        /// 設定ファイルからライブラリ所有者取得
        /// </summary>
        /// <param name="target">ライブラリルートパス</param>
        /// <returns>ライブラリ所有者名
        /// (<see cref="Environment.UserDomainName"/>"\\"<see cref="Environment.UserName"/>)</returns>
        internal static string getOwnerName(string target)
        {
            // Returns "" when the file has no Author value, and isOwnerLibrary then reports that
            // the current user is not the owner.
            return getItemPropertyValue(target, "Selnevel.elroVo.Author");
        }
        #endregion

        #region getLibraryName
        /// <summary>
        /// 設定ファイルからライブラリ名を取得
        /// </summary>
        /// <param name="target">ライブラリルートパス</param>
        /// <returns>ライブラリ名</returns>
        internal static string getLibraryName(string target)
        {
            // The name compared with the display name in tryChangeOwner; "" when no Name is
            // stored.
            return getItemPropertyValue(target, "Selnevel.elroVo.Name");
        }
        #endregion

        #region getItemPropertyValue
        /// <summary>
        /// 設定ファイルからキャビネットプロパティを取得
        /// </summary>
        /// <param name="target">ライブラリルートパス</param>
        /// <param name="itemDefine">定義キー</param>
        /// <returns>定義値、存在しない場合は""</returns>
        internal static string getItemPropertyValue(string target, string itemDefine)
        {
            // Read-only access; the file is never reopened for writing here.
            CDtCabinetIwz iwz = CreateCabinetIwz(target);

            try
            {
                iwz.OpenFile(DtIwzFileOpenMode.Read);
                iwz.LoadToMemory();
                CDtItemProperty property = iwz.GetCabinetProperty(itemDefine);

                // A missing property and a null value both become "", so callers can compare
                // strings without checking for null.
                return (property == null || property.Value == null) ? "" : property.Value.ToString();
            }
            finally
            {
                iwz.CloseFile();
            }
        }
        #endregion

        #region getVersion
        /// <summary>
        /// 設定ファイルのバージョンを返す。
        /// </summary>
        /// <param name="target">ライブラリルートパス</param>
        internal static string getVersion(string target)
        {
            // "" is returned when dt.iwu is missing, is not hidden, or its attributes cannot be
            // read, so a visible file never reports a version.
            string ret = string.Empty;
            CDtCabinetIwz iwz = CreateCabinetIwz(target);

            // 存在チェック
            if (!File.Exists(iwz.FilePath))
            {
                return ret;
            }

            // 隠し属性チェック(非表示のiWuのみversionを読み取る）
            try
            {
                // A visible file stops here before any parsing; only files with the Hidden
                // attribute go on to be read.
                if ((File.GetAttributes(iwz.FilePath) & FileAttributes.Hidden) == 0)
                {
                    return ret;
                }
            }
            catch (IOException)
            {
                return ret;
            }
            catch (ArgumentException)
            {
                return ret;
            }
            catch (NotSupportedException)
            {
                return ret;
            }

            try
            {
                iwz.OpenFile(DtIwzFileOpenMode.Read);
                iwz.LoadToMemory();

                // r857以前のiWuを読みこんだときに、"1.0"以外を取得する可能性があったため、持ち得る最大バージョンを取得する。
                System.Xml.XmlNodeList nodelist = iwz.XmlDoc.SelectNodes("Root/Iwzc");
                string strVersion;
                // Starts at 0 so that any positive parsed version replaces the "1.0" default; for
                // example Version attributes "1.0", "1.2" and "1.1" return "1.2", and no parsable
                // Version at all returns "1.0".
                double compareVersion = 0;
                double maxVersionValue = 0;

                ret = "1.0";

                foreach (System.Xml.XmlNode node in nodelist)
                {
                    strVersion = node.Attributes["Version"].Value;

                    // A new NumberFormatInfo uses '.' as the decimal separator whatever the
                    // current culture is, so "1.1" parses as 1.1 even where the culture would use
                    // ','.
                    if ((double.TryParse(strVersion, System.Globalization.NumberStyles.Float, new System.Globalization.NumberFormatInfo(), out compareVersion))
                        && (maxVersionValue < compareVersion))
                    {
                        maxVersionValue = compareVersion;
                        // The original attribute text is kept rather than the parsed number, so
                        // "1.10" is returned as "1.10", not "1.1".
                        ret = strVersion;
                    }
                }

                return ret;
            }
            finally
            {
                iwz.CloseFile();
            }
        }
        #endregion

        #region updateSettingFile
        /// <summary>
        /// ライブラリ名を更新
        /// </summary>
        /// <param name="target">ライブラリルートパス</param>
        /// <param name="libraryName">ライブラリ名</param>
        internal static void updateSettingFile(string target, string libraryName)
        {
            // Passing null as the user keeps the stored Author, because updateCabinetProperty
            // skips it for an empty user name.
            updateSettingFile(target, null, libraryName);
        }
        #endregion

        #endregion
        #region AccessInfo作成 共通メソッド
        /// <summary>
        /// AccessInfo作成 共通メソッド
        /// </summary>
        /// <param name="accessInfo">アクセス情報定義情報</param>
        /// <returns></returns>
        internal static bool createLibrarySettings(CDtLibraryAccessInfo accessInfo)
        {
            string target = accessInfo.LibraryRootPath;
            string libraryName = accessInfo.DisplayName;
            string userName = Environment.UserDomainName + @"\" + Environment.UserName;

            // Exceptions from file creation propagate, and the annotation prompt and index check
            // are then not reached.
            createSettingFile(target, userName, libraryName);

            if (!IsIwuHiddenBreak)
            {
                confirmDisableAnnotation(accessInfo);
            }

            // 設定ファイルを書き換えた時Indexingの検索対象から外れないか
            checkIndexing(target);

            // Always true once the steps above complete; failures surface only as exceptions.
            return true;      
        }
        #endregion

        /// <summary>
        /// ライブラリの所有者チェックと、所有者なら所有者の権限でライブラリ名を更新する
        /// </summary>
        /// <param name="accessInfo">アクセス情報定義情報</param>
        /// <returns>true=続行、false=キャンセル</returns>
        internal static bool tryChangeOwner(CDtLibraryAccessInfo accessInfo)
        {
            // Each of these three reads opens and closes its own instance on the same dt.iwu.
            var owner = getOwnerName(accessInfo.LibraryRootPath);
            string currentLibraryName = getLibraryName(accessInfo.LibraryRootPath);
            // "" when dt.iwu is missing or visible; such a value matches neither "1.0" nor "1.1"
            // and takes the renaming branch below.
            var ver = getVersion(accessInfo.LibraryRootPath);

            // 所有者判定
            if (isOwnerLibrary(owner))
            {
                // 所有者である。(同一ユーザ名)
                // 旧バージョンの場合は前方一致させる
                if (ver.StartsWith("1.0", StringComparison.OrdinalIgnoreCase) || ver.StartsWith("1.1", StringComparison.OrdinalIgnoreCase))
                {
                    // Older format: the file is deleted and rebuilt with the current user and the
                    // display name, and only these properties are written into the new file.
                    createLibrarySettings(accessInfo);
                }
                else
                {
                    // Ordinal comparison, so "Lib" and "lib" count as different names and cause a
                    // rewrite.
                    if (currentLibraryName.Equals(accessInfo.DisplayName, StringComparison.Ordinal) == false)
                    {
                        // 表示名が異なる時
                        updateSettingFile(accessInfo.LibraryRootPath, accessInfo.DisplayName);

                        if (!IsIwuHiddenBreak)
                        {
                            confirmDisableAnnotation(accessInfo);
                        }
                    }
                    else
                    {
                        // When the name is unchanged the question is asked whatever
                        // IsIwuHiddenBreak says, though confirmDisableAnnotation still skips it
                        // for a hidden dt.iwu.
                        confirmDisableAnnotation(accessInfo);
                    }

                    // 設定ファイルを書き換えた時Indexingの検索対象から外れないか
                    checkIndexing(accessInfo.LibraryRootPath);
                }

                // The owner path always continues.
                return true;
            }
            else
            {
                // 所有者ではない。(異なるユーザ名)

                if (!LibraryOwnerCheckBreak)
                {
                    // 警告ダイアログ表示
                    CDtMessageBoxResultData messageBoxResultData = CDtMessageBoxHelper.ShowMessageBox(
                        false, "MG_FLV_0029", owner);
    
                    // Only an explicit No cancels; any other result goes on to rebuild the
                    // settings as the current user.
                    if (messageBoxResultData.MessageResult.Equals(DtMessageResult.No))
                    {
                        // 続行しない
                        return false;
                    }
                }

                // 既存ライブラリ設定を所有者権限で更新する。
                createLibrarySettings(accessInfo);
            }
            // Reached after the settings are rebuilt for a non-owner; the file now records the
            // current user as author.
            return true;
        }

        #region MessageBox Helper
        /// <summary>
        /// メッセージボックスを表示する。
        /// </summary>
        /// <param name="i_owner">親ウィンドウ。デフォルトで画面中央に表示される。</param>
        /// <param name="i_messageId">表示するメッセージに対応するメッセージID。</param>
        /// <param name="i_args">表示するメッセージに埋め込まれる引数。</param>
        internal static void ShowMessageBox(object i_owner, string i_messageId, params object[] i_args)
        {
            // An int is taken as a native window handle and wrapped in an IntPtr for the helper's
            // handle overload.
            if (i_owner is int)
            {
                CDtMessageBoxHelper.ShowMessageBox(new IntPtr((int)i_owner), false, i_messageId, i_args);
            }
            else if (i_owner is Window)
            {
                // A WPF Window is passed as the owner, so the box is centred on that window.
                CDtMessageBoxHelper.ShowMessageBox((Window)i_owner, false, i_messageId, i_args);
            }
            else
            {
                // null and any other owner type fall back to the overload without an owner.
                CDtMessageBoxHelper.ShowMessageBox(false, i_messageId, i_args);
            }
        }
        #endregion
        #endregion

        #region iwu対応
        #region 未分類の処理

        #region createSampleData
        /// <summary>
        /// サンプルデータ生成
        /// </summary>
        /// <param name="target">ライブラリルートパス</param>
        internal static void createSampleData(string target)
        {
            // Failures of the copy are reported as CDtDMSException and then swallowed, so a failed
            // sample extraction never stops library setup.
            try
            {
                try
                {
                    copySampleDatas(target);
                }
                catch (SystemException ex)
                {
                    // Only exceptions deriving from SystemException are wrapped this way; other
                    // exception types pass through both catch blocks.
                    throw CDtDMSException.NewInstance("", ex);
                }
            }
            catch (CDtDMSException)
            {
                // サンプルデータの展開のみが失敗した場合でも
                // AccessInfo自体を処理続行不能にはしない
            }
        }

        /// <summary>
        /// サンプルデータを展開する。
        /// </summary>
        /// <param name="target">展開先ライブラリルートパス</param>
        private static void copySampleDatas(string target)
        {
            // 優先的に現在のロケールに対応するフォルダを参照する
            string sampleDatasFolder = new StringBuilder(CIwAppEnvironment.GetCommonAppDataPath(SAMPLEDATA_COMPONENT_NAME, LocaleType.Current))
                    .Append(System.IO.Path.DirectorySeparatorChar)
                    .Append(SAMPLEDATA_FOLDER_NAME)
                    .ToString();

            try
            {
                // A missing source folder makes Directory.GetFiles throw
                // DirectoryNotFoundException, which is an IOException, and this switches to the
                // original-locale folder.
                ExtractPackage(sampleDatasFolder, target);
            }
            catch (IOException)
            {
                // Current Localeのフォルダが存在しない場合、Original Localeに相当するフォルダを参照
                CDtLogging.LogComment("SampleData extract failed (Current Locale). [{0}]", sampleDatasFolder);
                // The fallback path is <common app data root>\DMS\<original locale>\My Library.
                string appDataRootPath = CIwAppEnvironment.GetAppDataRootPath(AppDataType.Common);
                string localeString = CIwAppEnvironment.GetProductInfo().OriginalLocaleString;

                sampleDatasFolder = new StringBuilder(appDataRootPath)
                    .Append(System.IO.Path.DirectorySeparatorChar)
                    .Append(SAMPLEDATA_COMPONENT_NAME)
                    .Append(System.IO.Path.DirectorySeparatorChar)
                    .Append(localeString)
                    .Append(System.IO.Path.DirectorySeparatorChar)
                    .Append(SAMPLEDATA_FOLDER_NAME)
                    .ToString();

                try
                {
                    ExtractPackage(sampleDatasFolder, target);
                }
                catch (IOException)
                {
                    // The second failure is only logged; the library is left without sample data.
                    CDtLogging.LogComment("SampleData extract failed (Original Locale). [{0}]", sampleDatasFolder);
                }
            }
        }

        /// <summary>
        /// フォルダを再帰的に検索してファイルをコピーする。
        /// </summary>
        /// <param name="sampleDatasFolder">コピー元のインストール済みフォルダのパス</param>
        /// <param name="targetDirectoryFullName">コピー先のターゲットとなるフォルダのパス</param>
        private static void ExtractPackage(string sampleDatasFolder, string targetDirectoryFullName)
        {
            // Files are copied to "<target>\<name>", keeping their names.
            string targetFolder = targetDirectoryFullName + Path.DirectorySeparatorChar;

            // ファイルのコピー
            foreach (string originalFile in Directory.GetFiles(sampleDatasFolder))
            {
                try
                {
                    // Existing files are overwritten, and a file that cannot be copied is skipped
                    // without stopping the rest.
                    CIwFile.Copy(originalFile, targetFolder + new FileInfo(originalFile).Name, true);
                }
                catch (IOException)
                {
                    // サンプルデータの展開に失敗しても、諦めて先に進むしかない
                }
                catch (UnauthorizedAccessException)
                {
                    // サンプルデータの展開に失敗しても、諦めて先に進むしかない
                }
            }

            // サブフォルダ内のファイルコピー
            foreach (DirectoryInfo directories in new DirectoryInfo(sampleDatasFolder).GetDirectories())
            {
                try
                {
                    // The target subfolder is created before the recursive call, so each level
                    // finds its destination already in place.
                    Directory.CreateDirectory(targetFolder + directories.Name);
                    // Recursion copies the whole tree depth first; an IO or access error drops the
                    // rest of that subtree only.
                    ExtractPackage(directories.FullName, targetFolder + directories.Name);
                }
                catch (IOException)
                {
                    // サンプルデータの展開に失敗しても、諦めて先に進むしかない
                }
                catch (UnauthorizedAccessException)
                {
                    // サンプルデータの展開に失敗しても、諦めて先に進むしかない
                }
            }
        }
        #endregion
        #endregion

        #region ファイルの存在・属性確認
        #region isIwuHidden
        /// <summary>
        /// 対象iWuが非表示か否かを判断する
        /// </summary>
        /// <param name="target">対象iWu</param>
        /// <returns>true=非表示、false=非表示でない</returns>
        private static bool isIwuHidden(string target)
        {
            FileSystemInfo me = new FileInfo(target);

            // True only when the Hidden bit is set on the file at this path.
            return FileAttributes.Hidden.Equals(me.Attributes & FileAttributes.Hidden);
        }
        #endregion

        #region existsInclusive
        /// <summary>
        /// 指定されたパスの包含関係をチェックする
        /// </summary>
        /// <param name="target">指定するパス</param>
        /// <returns>包含関係にあるライブラリが存在する場合、そのライブラリルートパス。存在しない場合は空文字列。</returns>
        internal static string existsInclusive(string target)
        {
            // Returns the first registered library whose root contains the target or lies inside
            // it, in the order the library manager lists them.
            foreach (CDtLibraryData data in CDtLibraryManager.GetInstance().GetLibraryList())
            {
                // アクセス情報タイプが「SMB」以外の場合は、スルーする
                // ライブラリルートパスが空の場合もスルーする
                if (!string.IsNullOrEmpty((data.LibraryRootPath ?? "").TrimEnd()) && "Selnevel.elroVo.DMS.SMB.CDtAccessInfo".Equals(data.AccessInfoType, StringComparison.OrdinalIgnoreCase))
                {
                    // 区切り文字付きのフルパスで、既存のRootに対し、新しいRootが下位・上位のチェック
                    var dataPath = CDtCommonFunctions.GetLocalUriString(data.LibraryRootPath);
                    // Both sides end with a separator before comparing, so "C:\Lib" and
                    // "C:\Library" give "C:\Lib\" and "C:\Library\" and are not nested, while
                    // "C:\Lib\Sub" starts with "C:\Lib\" and is.
                    var leftPath = target + (s_pathEndWithDelimiter(target) ? "" : "\\");
                    var rightPath = dataPath + (s_pathEndWithDelimiter(dataPath) ? "" : "\\");

                    if (rightPath.StartsWith(leftPath, StringComparison.OrdinalIgnoreCase) || leftPath.StartsWith(rightPath, StringComparison.OrdinalIgnoreCase))
                    {
                        // The registered root is returned as stored, not in its converted
                        // local-URI form.
                        return data.LibraryRootPath;
                    }
                }
            }
            return string.Empty;
        }
        #endregion

        #region existsLibrarySettingsInParent
        /// <summary>
        /// 親ディレクトリの設定ファイル存在チェック
        /// </summary>
        /// <param name="target">ライブラリルートパス</param>
        /// <returns></returns>
        internal static bool existsLibrarySettingsInParent(string target)
        {
            // Walks upward one level per call and checks each parent, so for "C:\A\B" it checks
            // "C:\A" and then "C:\", and stops when the drive root has no parent.
            DirectoryInfo parent = Directory.GetParent(target);

            if (parent == null)
            {
                return false;
            }
            else if (existsLibrarySettings(parent.FullName))
            {
                // The first folder found with dt.iwu is named in the warning, and the search stops
                // there.
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0031", parent.FullName, "EDMS070012");
                return true;
            }

            return existsLibrarySettingsInParent(parent.FullName);
        }

        /// <summary>
        /// アクセス情報登録時における親ディレクトリの設定ファイル存在チェック
        /// </summary>
        /// <param name="target">ライブラリルートパス</param>
        /// <returns></returns>
        internal static bool existsLibrarySettingsInParentForRegist(object i_owner, string target)
        {
            // Same upward walk as existsLibrarySettingsInParent, but the message goes through
            // ShowMessageBox so it can be owned by the registering window.
            DirectoryInfo parent = Directory.GetParent(target);

            if (parent == null)
            {
                return false;
            }
            else if (existsLibrarySettings(parent.FullName))
            {
                ShowMessageBox(i_owner, "MG_FLV_0241", parent.FullName, "EDMS070039");
                return true;
            }

            return existsLibrarySettingsInParentForRegist(i_owner, parent.FullName);
        }
        #endregion

        #region existsLibrarySettingsInChildren
        /// <summary>
        /// 子ディレクトリの設定ファイル存在チェック
        /// </summary>
        /// <param name="target">検索対象</param>
        /// <returns></returns>
        internal static bool existsLibrarySettingsInChildren(string target)
        {
            // Depth-first search of the subfolders; the first one holding dt.iwu is reported and
            // ends the whole search.
            foreach (CDtDirectoryInfo child in new CDtDirectoryInfo(target).GetDirectories())
            {
                try
                {
                    // The name match is ordinal and case sensitive, so only the exact name
                    // "dt.iwu" counts.
                    if (child.GetFiles().Where(x => x.Name.Equals("dt.iwu")).Count() > 0)
                    {
                        CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0030", child.FullName, "EDMS070013");
                        return true;
                    }

                    // A hit found deeper down returns true through every level at once.
                    if (existsLibrarySettingsInChildren(child.FullName)) return true;
                }
                catch (UnauthorizedAccessException)
                {
                    // アクセスできないフォルダはスキップする
                }
            }

            return false;
        }

        /// <summary>
        /// アクセス情報登録時における子ディレクトリの設定ファイル存在チェック
        /// </summary>
        /// <param name="target">検索対象</param>
        /// <returns></returns>
        internal static bool existsLibrarySettingsInChildrenForRegist(object i_owner, string target)
        {
            // Same depth-first search as existsLibrarySettingsInChildren, with the warning owned
            // by the given window.
            foreach (CDtDirectoryInfo child in new CDtDirectoryInfo(target).GetDirectories())
            {
                try
                {
                    if (child.GetFiles().Where(x => x.Name.Equals("dt.iwu")).Count() > 0)
                    {
                        ShowMessageBox(i_owner, "MG_FLV_0241", child.FullName, "EDMS070040");
                        return true;
                    }

                    if (existsLibrarySettingsInChildrenForRegist(i_owner, child.FullName)) return true;
                }
                catch (UnauthorizedAccessException)
                {
                    // アクセスできないフォルダはスキップする
                }
            }

            return false;
        }
        #endregion


        #region ExistsConvertLibraryInParent
        /// <summary>
        /// 親ディレクトリの変換ライブラリ存在チェック
        /// </summary>
        /// <param name="target">ライブラリルートパス</param>
        /// <returns></returns>
        internal static bool ExistsConvertLibraryInParent(string target, ResourceDictionary i_glossaryDic)
        {
            // Unlike the dt.iwu walk, this checks target itself first and then moves up, and it
            // returns false on reaching a folder with no parent, before that folder is checked.
            DirectoryInfo parent = Directory.GetParent(target);

            if (parent == null)
            {
                return false;
            }
            else if (new DirectoryInfo(target).GetFiles().Where(x => x.Name.Equals("dtConverter.iwu")).Count() > 0)
            {
                // 既にライブラリとして登録されている
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0031", target, "EDMS070060");
                // The folder holding dtConverter.iwu is named in the warning, and the walk stops.
                return true;
            }

            // Recursion goes up one level per call until a match is found or there is no parent.
            return ExistsConvertLibraryInParent(parent.FullName, i_glossaryDic);
        }
        #endregion

        #region ExistsConvertLibraryInChildren
        /// <summary>
        /// 子ディレクトリの変換ライブラリ存在チェック
        /// </summary>
        /// <param name="target">検索対象</param>
        /// <returns></returns>
        internal static bool ExistsConvertLibraryInChildren(string target, ResourceDictionary i_glossaryDic)
        {
            // Depth-first search below target for dtConverter.iwu; subfolders that cannot be
            // accessed are skipped.
            foreach (CDtDirectoryInfo child in new CDtDirectoryInfo(target).GetDirectories())
            {
                try
                {
                    if (child.GetFiles().Where(x => x.Name.Equals("dtConverter.iwu")).Count() > 0)
                    {
                        // 他のライブラリ配下の変換ライブラリ
                        CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0030", child.FullName, "EDMS070061");
                        return true;
                    }

                    if (ExistsConvertLibraryInChildren(child.FullName, i_glossaryDic)) return true;
                }
                catch (UnauthorizedAccessException)
                {
                    // アクセスできないフォルダはスキップする
                }
            }

            return false;
        }
        
        
        /// <summary>
        /// アクセス情報登録時における親ディレクトリの変換ライブラリ存在チェック
        /// </summary>
        /// <param name="target">ライブラリルートパス</param>
        /// <returns></returns>
        internal static bool ExistsConvertLibraryInParentForRegist(object i_owner, string target)
        {
            // Same upward walk as ExistsConvertLibraryInParent, with the warning shown through the
            // owner-aware ShowMessageBox.
            DirectoryInfo parent = Directory.GetParent(target);

            if (parent == null)
            {
                return false;
            }
            else if (new DirectoryInfo(target).GetFiles().Where(x => x.Name.Equals("dtConverter.iwu")).Count() > 0)
            {
                // 既にライブラリとして登録されている
                ShowMessageBox(i_owner, "MG_FLV_0241", target, "EDMS070062");
                return true;
            }

            return ExistsConvertLibraryInParentForRegist(i_owner, parent.FullName);
        }
        

        /// <summary>
        /// アクセス情報登録時における子ディレクトリの変換ライブラリ存在チェック
        /// </summary>
        /// <param name="target">検索対象</param>
        /// <returns></returns>
        internal static bool ExistsConvertLibraryInChildrenForRegist(object i_owner, string target)
        {
            // Same downward search as ExistsConvertLibraryInChildren, with an owner-aware warning
            // and its own detail code.
            foreach (CDtDirectoryInfo child in new CDtDirectoryInfo(target).GetDirectories())
            {
                try
                {
                    if (child.GetFiles().Where(x => x.Name.Equals("dtConverter.iwu")).Count() > 0)
                    {
                        // 他のライブラリ配下の変換ライブラリ
                        ShowMessageBox(i_owner, "MG_FLV_0241", child.FullName, "EDMS070063");
                        return true;
                    }

                    if (ExistsConvertLibraryInChildrenForRegist(i_owner, child.FullName)) return true;
                }
                catch (UnauthorizedAccessException)
                {
                    // アクセスできないフォルダはスキップする
                }
            }

            return false;
        }
        #endregion


        #region existsHiddenOrSystemItems
        /// <summary>
        /// 隠し属性・システム属性対象存在チェック
        /// </summary>
        /// <param name="target">ライブラリルートパス</param>
        /// <returns>true=システム・隠し属性存在、false=システム・隠し属性なし</returns>
        internal static bool existsHiddenOrSystemItems(string target)
        {
            // Only the root folder's own attributes are tested; items inside it are not examined.
            FileSystemInfo me = new DirectoryInfo(target);

            // When SystemFolderCheckBreak is on, the System attribute is ignored completely.
            bool isEnableSystemFolder
                = (SystemFolderCheckBreak) ? false : FileAttributes.System.Equals(me.Attributes & FileAttributes.System);

            // The Hidden attribute always counts, whatever the relaxation flags say.
            bool isEnableHiddenFolder = FileAttributes.Hidden.Equals(me.Attributes & FileAttributes.Hidden);

            return isEnableSystemFolder || isEnableHiddenFolder;
        }
        #endregion
        #endregion

        #region 操作・結果
        #region isOwnerLibrary
        /// <summary>
        /// 現在ログインしている所有者存在チェック
        /// </summary>
        /// <param name="i_currentOwnerName">設定ファイルに記録されたライブラリ所有者名</param>
        /// <returns>true=所有者である、false=所有者でない</returns>
        internal static bool isOwnerLibrary(string i_currentOwnerName)
        {
            bool isOwner = ((string.Compare(Environment.UserDomainName + "\\" + Environment.UserName,
                i_currentOwnerName, StringComparison.OrdinalIgnoreCase) == 0) ? true : false);

            CDtLogging.LogComment("isOwner=[{0}]", isOwner);
            return isOwner;
        }
        #endregion

        #region deleteSetting
        /// <summary>
        /// 設定ファイルを削除する。
        /// </summary>
        /// <param name="target">ライブラリルートパス</param>
        internal static void deleteMySettingFile(string target)
        {
            try
            {
                // target arrives as a cabinet id and is turned back into a local root path before
                // the file is located.
                string rootPath = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(target);

                bool isOwner = false;

                try
                {
                    // Ownership is decided from the Author value stored in the same file that
                    // would be deleted.
                    isOwner = isOwnerLibrary(getOwnerName(rootPath));
                }
                catch (System.Xml.XmlException ex)
                {
                    CDtLogging.LogComment("Ignore Exception : method={0} : ex={1} : message={2}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message);
                    CDtLogging.LogComment("iwu is broken. Try delete it.");

                    // iwu が壊れていても消す
                    isOwner = true;
                }

                //ここで所有者かチェックして、所有者だったら削除する。
                if (isOwner)
                {
                    // Only the owner's call deletes dt.iwu, and a file that cannot be parsed is
                    // also deleted so it cannot block later use.
                    CDtCommonItemOperation.DotnetFileDeleteWrapper(rootPath + System.IO.Path.DirectorySeparatorChar + "dt.iwu");
                }
                else
                {
                    CDtLogging.LogComment("dt.iwu did not delete because user is not owner.");
                }
            }
            catch (CDtDMSException ex)
            {
                // Only CDtDMSException is swallowed here; other exception types reach the caller.
                CDtLogging.LogComment("Ignore Exception : method={0} : ex={1} : message={2}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.GetType().Name, ex.Message);
            }
        }
        #endregion

        #region existsLibrarySettings
        /// <summary>
        /// 設定ファイルが存在するかを判定する。
        /// </summary>
        /// <param name="target">判定対象</param>
        /// <returns>判定結果</returns>
        internal static bool existsLibrarySettings(string target)
        {
            // Looks only at files directly in target, with an ordinal, case-sensitive match on
            // "dt.iwu"; DirectoryInfo.GetFiles throws if the folder does not exist.
            return new DirectoryInfo(target).GetFiles().Where(x => x.Name.Equals("dt.iwu")).Count() != 0;
        }
        #endregion
        #endregion
        #endregion
    }
}
