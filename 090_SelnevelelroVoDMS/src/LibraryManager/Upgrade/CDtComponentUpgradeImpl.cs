/*
 * Carries a user's library settings over from an earlier installed version into the current
 * version's local application-data folders. UpgradeUserData runs two independent passes, one for
 * Cabinets.xml and one for FaxCabinets.xml, and merges their hexadecimal failure codes with a
 * bitwise OR. The Cabinets.xml pass loads the old file into the shared field m_convertedCabinets
 * and feeds it through a cascade of version-to-version converters. Each block runs either because
 * the old version matches it or because an earlier block left a document in the field. The last
 * block saves the result and then copies sample data, .iwu plugin files, DetailConfig.xml and
 * LibraryConfiguration.xml. The fax pass uses a local document and one converter, and old and
 * current folder paths are resolved once and cached in fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml;
using System.Windows.Documents;

using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Common.Configuration.Upgrade;

using System.Globalization;

using System.Text;


namespace Selnevel.elroVo.DMS.LibraryManager.Upgrade
{
    /// <summary>
    /// IDtComponentUpgradeのLibraryManager用実装のクラスです。
    /// </summary>
    public class CDtComponentUpgradeImpl : IDtComponentUpgrade
    {
        #region 定数
        /// <summary>
        /// 正常終了を示すエラーコード文字列
        /// </summary>
        private const string OK = "0x00000000";

        /// <summary>
        /// アップグレード実行時に Cabinets.xmlファイルの編集に失敗した場合のエラーコード文字列
        /// </summary>
        private const string NG_UPGRADE_CABINETSFILE = "0x08000000";

        /// <summary>
        /// アップグレード実行時に FaxCabinets.xmlファイルの編集に失敗した場合のエラーコード文字列
        /// </summary>
        private const string NG_UPGRADE_FAXCABINETSFILE = "0x10000000";

        /// <summary>
        /// iwuファイルが格納されているフォルダ名を表します。
        /// </summary>
        private const string PLUGIN_FOLDER = "Plugin\\SMB";

        /// <summary>
        /// テンプレートファイル
        /// </summary>
        private const string TEMPLATE_FILE = "dt.iwu.template";
        
        /// <summary>
        /// 設定ファイルの相対パスを表します。
        /// </summary>
        private const string LIBRARYCONFIGURATION_PATH = "\\Cabinets\\LibraryConfiguration.xml";

        /// <summary>
        /// サンプルデータ指定コンポーネント名(iWDOC DMS)
        /// </summary>
        private const string SAMPLEDATA_COMPONENT_NAME = "DMS";

        /// <summary>
        /// サンプルデータフォルダ名(My Library)
        /// </summary>
        private const string SAMPLEDATA_FOLDER_NAME = "My Library";

        /// <summary>
        /// SMBプラグイン名(SMB)
        /// </summary>
        private const string SMB_PLUGIN_NAME = "SMB";

        /// <summary>
        /// Plugin
        /// </summary>
        private const string STR_PLUGIN = "Plugin";

        /// <summary>
        /// サポートバージョンのリスト
        /// </summary>
        private IList<string> m_supportVersionList = new List<string>() { "1.0", "1.1", "2.0", "3.0", "3.1", "3.2", "4.0", "4.1", "4.2", "4.3" };
        #endregion

        #region メンバ変数
        /// <summary>
        /// 最新バージョンを表現するディレクトリの名称
        /// </summary>
        private string m_currentVersion = null;

        /// <summary>
        /// 旧バージョンBrowser を表現するディレクトリの名称
        /// </summary>
        private string m_oldVersionBrowser = null;
        
        /// <summary>
        /// 旧バージョンDMS を表現するディレクトリの名称
        /// </summary>
        private string m_oldVersionDMS = null;

        /// <summary>
        /// データ変換したCabinets.xml(基本形)を格納するエリア
        /// </summary>
        private XmlDocument m_convertedCabinets = null;

        /// <summary>
        /// DBManager/DBMgrLibraries.xmlのXmlDocument
        /// </summary>
        private XmlDocument m_dbMgrLibrariesXmlDocument = null;

        /// <summary>
        /// ログ出力用
        /// </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("Upg.LibManager");

        #endregion

        #region メソッド

        /// <summary>
        /// 旧バージョンの製品インストール時に作成したユーザデータからユーザデータを構築する。
        /// </summary>
        /// <param name="oldVersion">アップグレード前バージョン</param>
        /// <returns>結果</returns>
        /// <remarks>
        /// 本メソッドは製品DVD からのアップグレード時に実行されます。
        /// したがって、上位バージョンからインストールすることはありません。
        /// </remarks>
        public CDtUpgradeResult UpgradeUserData(string oldVersion)
        {
            // The finally block below writes the matching exit log on every return path, including
            // the exception path.
            m_logger.LogFunctionStart(CIwLogger.GetMethodName("UpgradeUserData"), "oldVersion=[{0}]", oldVersion);
            // 戻り値
            CDtUpgradeResult upgradeResult = new CDtUpgradeResult();
            // Starts as OK and can only be lowered to NG by a failing pass; nothing sets it back
            // to OK.
            upgradeResult.Result = UpgradeResultKinds.OK;
            // Collects failure bits from both passes: a Cabinets.xml failure alone yields
            // 0x08000000, a fax failure alone 0x10000000, and both together 0x18000000.
            uint errCodeInt32 = 0;

            try
            {
                // oldVersionの種類、妥当性のチェック
                if (string.IsNullOrEmpty(oldVersion))
                {
                    // The throw is caught by this method's own catch, so an empty or null version
                    // is reported as a failure of both files and does not escape to the caller.
                    throw new ArgumentException("oldVersion is empty. do nothing.");
                }

                // Cabinets.xml, FaxCabinets.xmlのチェックをする対象
                Collection<string> cabinetsFileNames = new Collection<string>();
                // The order is fixed: Cabinets.xml is processed before FaxCabinets.xml, and a
                // failure in the first does not stop the second.
                cabinetsFileNames.Add("Cabinets.xml");
                cabinetsFileNames.Add("FaxCabinets.xml");

                // ファイル名毎にアップグレードを実施。
                foreach (string cabinetsFileName in cabinetsFileNames)
                {
                    // Only the two names added above can appear, so each branch runs exactly once.
                    if (cabinetsFileName.Equals("Cabinets.xml"))
                    {
                        CDtUpgradeResult cabinetsResult = upgradeCabinetsXml(oldVersion);
                        if (cabinetsResult.Result == UpgradeResultKinds.NG)
                        {
                            upgradeResult.Result = UpgradeResultKinds.NG;
                            // Convert.ToUInt32 with base 16 accepts the leading 0x of the code
                            // strings, so "0x08000000" becomes 134217728 and is OR-ed into the
                            // running value.
                            errCodeInt32 |= Convert.ToUInt32(cabinetsResult.ErrorCode, 16);
                        }
                    }
                    else if (cabinetsFileName.Equals("FaxCabinets.xml"))
                    {
                        // Runs whatever the Cabinets.xml outcome was; its failure code uses a
                        // different bit, so both failures stay distinguishable in the combined
                        // code.
                        CDtUpgradeResult faxCabinetsResult = upgradeFaxCabinetsXml(oldVersion);
                        if (faxCabinetsResult.Result == UpgradeResultKinds.NG)
                        {
                            upgradeResult.Result = UpgradeResultKinds.NG;
                            errCodeInt32 |= Convert.ToUInt32(faxCabinetsResult.ErrorCode, 16);
                        }
                    }
                }
                // Formats as 0x plus eight lowercase hex digits; with no failures this is
                // 0x00000000, the same text as the OK constant.
                upgradeResult.ErrorCode = "0x" + errCodeInt32.ToString("x8", CultureInfo.InvariantCulture);
                return upgradeResult;
            }
            catch (System.Exception ex)
            {
                // Any exception from either pass, including the empty-version ArgumentException,
                // is logged here and mapped to one fixed answer.
                m_logger.LogErrorException(ex);

                // 例外発生時には両方のファイルのチェック結果が失敗したので
                upgradeResult.Result = UpgradeResultKinds.NG;

                // Cabinets.xmlとFaxCabinets.xmlのチェック結果
                errCodeInt32 = Convert.ToUInt32(NG_UPGRADE_CABINETSFILE, 16) | Convert.ToUInt32(NG_UPGRADE_FAXCABINETSFILE, 16);

                // The exception path always reports both bits, 0x08000000 | 0x10000000 =
                // 0x18000000, whichever stage actually threw.
                upgradeResult.ErrorCode = "0x" + errCodeInt32.ToString("x8", CultureInfo.InvariantCulture);
                return upgradeResult;
            }
            finally
            {
                m_logger.LogFunctionEnd(CIwLogger.GetMethodName("UpgradeUserData"), "oldVersion=[{0}]", oldVersion);
            }
        }

        /// <summary>
        /// oldVersionからCabinets.xmlのアップグレードを実施します。
        /// </summary>
        /// <param name="i_oldVersion">旧バージョン番号</param>
        /// <returns>
        /// 実施結果
        /// [正常系] OK
        /// [異常系] NG_UPGRADE_CABINETSFILE
        /// </returns>
        private CDtUpgradeResult upgradeCabinetsXml(string i_oldVersion)
        {
            // 戻り値
            CDtUpgradeResult upgradeResult = new CDtUpgradeResult();
            // None, not OK, marks a pass that did nothing; UpgradeUserData checks only for NG, so
            // None with ErrorCode OK counts as success. The shared document is cleared next so
            // that every block's null test starts from a known state.
            upgradeResult.Result = UpgradeResultKinds.None;
            // あまり変わらないけどクリアしておく。
            m_convertedCabinets = null;

            // 新しいバージョンのCabinets.xmlが存在するかの判定
            string newCabinetsFileFullPath = getCurrentVersionDMSPath() + "\\Cabinets\\Cabinets.xml"; // PKGCD
            // If a current-version Cabinets.xml already exists it is left untouched, and the whole
            // cascade, including the follow-up copying in saveCabinetsXml, is skipped.
            if (File.Exists(newCabinetsFileFullPath))
            {
                // すでに存在するので、特に何もしない。
                upgradeResult.ErrorCode = OK;
                m_logger.LogComment(1, "current version file(" + newCabinetsFileFullPath + ") already exists. do nothing." + getResultString(upgradeResult));
                return upgradeResult;
            }

            // 前バージョンを確認する必要がある。
            double previousVersion = checkPreviousVersion(i_oldVersion);

            // 旧バージョンをもとにCabinets.xmlをアップグレードしてm_convertedCabinetsに格納していく。
            if (previousVersion == 1.0)
            {
                // Browser cabinetsファイルのパスを作成する
                string browserCabinetsFileFullPath = getOldVersionBrowserPath(i_oldVersion) + "\\Cabinets\\Cabinets.xml"; // PKGCD
                // Version 1.0 keeps its Cabinets.xml under the Browser folder rather than the DMS
                // folder; when that file is missing the pass ends with None and OK, so the upgrade
                // goes on as if there were no old data.
                if (!File.Exists(browserCabinetsFileFullPath))
                {
                    upgradeResult.ErrorCode = OK;
                    m_logger.LogComment(1, "no file(" + browserCabinetsFileFullPath + "). do nothing." + getResultString(upgradeResult));
                    // DMS,Browserに共に存在しない場合はiwuの作成) 再インストールとして処理する
                    return upgradeResult;
                } 

                // v1.0[Ver.1.0.0, Ver.1.0.1]からのデータ更新を行います。
                try
                {
                    // Loads the Browser file into m_convertedCabinets and converts it to the 1.1
                    // layout; a non-null document afterwards is what makes every later block run
                    // in turn.
                    upgradeResult = doUpgradeFrom10to11(browserCabinetsFileFullPath);
                    if (upgradeResult.Result == UpgradeResultKinds.NG)
                    {
                        // An NG conversion is tagged with the Cabinets code for UpgradeUserData,
                        // but execution does not return here and continues into the later blocks.
                        upgradeResult.ErrorCode = NG_UPGRADE_CABINETSFILE;
                        m_logger.LogComment(1, "error occured. upgrading from ["
                            + browserCabinetsFileFullPath + "] to v1.1." + getResultString(upgradeResult));
                    }
                }
                catch (System.Exception ex)
                {
                    // Unlike an NG result, an exception ends the Cabinets.xml pass at once, before
                    // any later block and before anything is saved.
                    upgradeResult.Result = UpgradeResultKinds.NG;
                    upgradeResult.ErrorCode = NG_UPGRADE_CABINETSFILE;
                    m_logger.LogComment(1, "error occured. upgrading from ["
                        + browserCabinetsFileFullPath + "] to v1.1." + getResultString(upgradeResult));
                    m_logger.LogErrorException(ex);
                    return upgradeResult;
                }
            }
            //追加 v1.1[Ver. 1.1.0]
            if (previousVersion == 1.1 || m_convertedCabinets != null)
            {
                // v1.1からのデータ更新を行います。
                try
                {
                    // The 1.1 block has no converter of its own: with a document carried from 1.0
                    // it passes straight on, and for an old 1.1 installation it only loads the
                    // file so that the 2.0 block's Convert20into30 converts it.
                    if (m_convertedCabinets == null)
                    {
                        string targetOldCabinetsFileFullPath = null;
                        // DMS cabinetsファイルのパスを作成する
                        if ((i_oldVersion.StartsWith("1.0", StringComparison.OrdinalIgnoreCase))) // Ver.1.0.* は、Browserにデータはあるがdmsフォルダは作成されていない
                        {
                            // Version strings starting with 1.0 read from the Browser folder and
                            // all others from the DMS folder; both path helpers cache their first
                            // result.
                            targetOldCabinetsFileFullPath = getOldVersionBrowserPath(i_oldVersion) + "\\Cabinets\\Cabinets.xml";
                        }
                        else // Ver.1.1.* からはdms配下に保存されている
                        {
                            targetOldCabinetsFileFullPath = getOldVersionDMSPath(i_oldVersion) + "\\Cabinets\\Cabinets.xml";
                        }// PKGCD
                        // A missing old file ends the pass with ErrorCode OK and the result still
                        // None, which UpgradeUserData counts as success.
                        if (!File.Exists(targetOldCabinetsFileFullPath))
                        {
                            upgradeResult.ErrorCode = OK;
                            m_logger.LogComment(1, "error occured. upgrading from ["
                                + targetOldCabinetsFileFullPath + "] to v1.1." + getResultString(upgradeResult));
                            // Ver.1.1.* アップグレードで『Cabinets.xmlは存在しているが、対象が存在しない』場合はNG(エラーコード[OK])
                            return upgradeResult;
                        }
                        // From this load on, the later blocks see a non-null document and apply
                        // their converters one after another.
                        m_convertedCabinets = new XmlDocument();
                        CIwFile.Load(ref m_convertedCabinets, targetOldCabinetsFileFullPath, false);
                    }
                }
                catch (System.Exception ex)
                {
                    // A failure while locating or loading the file ends the pass with the Cabinets
                    // code; nothing is saved.
                    upgradeResult.Result = UpgradeResultKinds.NG;
                    upgradeResult.ErrorCode = NG_UPGRADE_CABINETSFILE;
                    m_logger.LogComment(1, "error occured. upgrading from v1.0 to v1.1." + getResultString(upgradeResult));
                    m_logger.LogErrorException(ex);
                    return upgradeResult;
                }
            }

            // v2.0[Ver. 2.0.0]
            if (previousVersion == 2.0 || m_convertedCabinets != null)
            {   // v2.0からのデータ更新を行います。
                // Entered for an old 2.0 version, or with the document carried from 1.0 or 1.1;
                // the file is read from the DMS folder only in the first case.
                try
                {
                    if (m_convertedCabinets == null)
                    {
                        // DMS cabinetsファイルのパスを作成する PKGCD
                        string targetOldCabinetsFileFullPath = getOldVersionDMSPath(i_oldVersion) + "\\Cabinets\\Cabinets.xml";
                        if (!File.Exists(targetOldCabinetsFileFullPath))
                        {
                            upgradeResult.ErrorCode = OK;
                            m_logger.LogComment(1, "error occured. upgrading from ["
                                + targetOldCabinetsFileFullPath + "] to v2.0." + getResultString(upgradeResult));
                            // Ver.1.0 アップグレードで『Cabinets.xmlは存在しているが、対象が存在しない』場合はNG(エラーコード[OK])
                            return upgradeResult;
                        }
                        m_convertedCabinets = new XmlDocument();
                        CIwFile.Load(ref m_convertedCabinets, targetOldCabinetsFileFullPath, false);
                    }
                    // Convert20into30 replaces the shared document; a null return yields None and
                    // stops the carrying, since later blocks then run only on an exact version
                    // match.
                    upgradeResult = doUpgradeFrom20to30();
                }
                catch (System.Exception ex)
                {
                    // Exceptions from loading or from Convert20into30 end the pass here with the
                    // Cabinets code.
                    upgradeResult.Result = UpgradeResultKinds.NG;
                    upgradeResult.ErrorCode = NG_UPGRADE_CABINETSFILE;
                    m_logger.LogComment(1, "error occured. upgrading from v1.0 to v1.1." + getResultString(upgradeResult));
                    m_logger.LogErrorException(ex);
                    return upgradeResult;
                }
            }

            // v3.0[Ver. 3.0.0]
            if (previousVersion == 3.0 || m_convertedCabinets != null)
            {
                // v3.0[Ver. 3.0.0]からのデータ更新を行います。
                try
                {
                    // Same pattern as the 2.0 block: load from the DMS folder only when the old
                    // version is exactly 3.0, otherwise reuse the carried document.
                    if (m_convertedCabinets == null)
                    {
                        string targetOldCabinetsFileFullPath = getOldVersionDMSPath(i_oldVersion) + "\\Cabinets\\Cabinets.xml"; // PKGCD
                        if (!File.Exists(targetOldCabinetsFileFullPath))
                        {
                            upgradeResult.ErrorCode = OK;
                            m_logger.LogComment(1, "error occured. upgrading from ["
                                + targetOldCabinetsFileFullPath + "] to v3.1." + getResultString(upgradeResult));
                            // Ver.1.0 アップグレードで『Cabinets.xmlは存在しているが、対象が存在しない』場合はNG(エラーコード[OK])
                            return upgradeResult;
                        }
                        m_convertedCabinets = new XmlDocument();
                        CIwFile.Load(ref m_convertedCabinets, targetOldCabinetsFileFullPath, false);
                    }
                    // Convert30into31 moves the document one step forward, built on the same
                    // access-info list as the 1.0 and 2.0 steps.
                    upgradeResult = doUpgradeFrom30to31();
                }
                catch (System.Exception ex)
                {
                    // Exceptions from loading or converting end the pass with the Cabinets code
                    // before anything is saved.
                    upgradeResult.Result = UpgradeResultKinds.NG;
                    upgradeResult.ErrorCode = NG_UPGRADE_CABINETSFILE;
                    m_logger.LogComment(1, "error occured. upgrading from v3.0 to v3.1." + getResultString(upgradeResult));
                    m_logger.LogErrorException(ex);
                    return upgradeResult;
                }
            }

            // v3.1[Ver. 3.1.0]
            if (previousVersion == 3.1 || m_convertedCabinets != null)
            {
                // v3.1[Ver. 3.1.0]からのデータ更新を行います。
                try
                {
                    // Old 3.1 data is loaded here; documents from earlier versions arrive already
                    // converted.
                    if (m_convertedCabinets == null)
                    {
                        string targetOldCabinetsFileFullPath = getOldVersionDMSPath(i_oldVersion) + "\\Cabinets\\Cabinets.xml"; // PKGCD
                        if (!File.Exists(targetOldCabinetsFileFullPath))
                        {
                            upgradeResult.ErrorCode = OK;
                            m_logger.LogComment(1, "error occured. upgrading from ["
                                + targetOldCabinetsFileFullPath + "] to v3.2." + getResultString(upgradeResult));
                            // Ver.1.0 アップグレードで『Cabinets.xmlは存在しているが、対象が存在しない』場合はNG(エラーコード[OK])
                            return upgradeResult;
                        }
                        m_convertedCabinets = new XmlDocument();
                        CIwFile.Load(ref m_convertedCabinets, targetOldCabinetsFileFullPath, false);
                    }
                    // From this step on the converter is built with GetAccessInfoDataAllList
                    // instead of GetAccessInfoDataList.
                    upgradeResult = doUpgradeFrom31to32();

                    // Ver 3.1を旧バージョンにしてデータ取得した場合は、Cabinetsの更新を行います
                    if (upgradeResult.Result == UpgradeResultKinds.OK && previousVersion == 3.1)
                    {
                        // Only a document read directly from a 3.1 installation gets the SMB Mode
                        // and icon rewrite based on the old DBManager settings; documents
                        // converted from earlier versions skip it.
                        upgradeResult = doUpdateCabinetXmlFrom31(i_oldVersion);
                    }
                }
                catch (System.Exception ex)
                {
                    // Exceptions from the 3.1 conversion or the SMB rewrite end the pass with the
                    // Cabinets code.
                    upgradeResult.Result = UpgradeResultKinds.NG;
                    upgradeResult.ErrorCode = NG_UPGRADE_CABINETSFILE;
                    m_logger.LogComment(1, "error occured. upgrading from v3.1 to v3.2." + getResultString(upgradeResult));
                    m_logger.LogErrorException(ex);
                    return upgradeResult;
                }
            }

            //v3.2 and later[Ver. 3.2.0 and later]
            if (previousVersion >= 3.2 || m_convertedCabinets != null)
            {
                //v3.2 and later[Ver. 3.2.0 and later]からのデータ更新を行います。
                try
                {
                    // Final block: entered directly for 3.2, 4.0, 4.1, 4.2 and 4.3, or with a
                    // document carried from any earlier supported version; it is the only block
                    // that saves.
                    if (m_convertedCabinets == null)
                    {
                        // DMSのCabinets.xmlファイルのパスを作成する PKGCD
                        string targetOldCabinetsFileFullPath = getOldVersionDMSPath(i_oldVersion) + "\\Cabinets\\Cabinets.xml";
                        if (!File.Exists(targetOldCabinetsFileFullPath))
                        {
                            upgradeResult.ErrorCode = OK;
                            m_logger.LogComment(1, "error occured. upgrading from ["
                                + targetOldCabinetsFileFullPath + "] to " + i_oldVersion + "." + getResultString(upgradeResult));
                            // Ver.1.0 アップグレードで『Cabinets.xmlは存在しているが、対象が存在しない』場合はNG(エラーコード[OK])
                            return upgradeResult;
                        }
                        m_convertedCabinets = new XmlDocument();
                        CIwFile.Load(ref m_convertedCabinets, targetOldCabinetsFileFullPath, false);
                    }
                    // Convert32Later brings the document to the current layout, using the full
                    // access-info list plus the SMB mode entry.
                    upgradeResult = doUpgradeFrom32Later();

                    // Writes the new Cabinets.xml and then performs the follow-up copies;
                    // saveCabinetsXml does nothing when the result is NG.
                    saveCabinetsXml(upgradeResult, newCabinetsFileFullPath, i_oldVersion);

                    // newCabinetsFileFullPathが存在するので、処理終了
                    return upgradeResult;
                }
                catch (System.Exception ex)
                {
                    // Also catches exceptions rethrown by doUpgradeDetailConfig inside
                    // saveCabinetsXml; by then the new Cabinets.xml has been written, so a later
                    // run would find it and skip this pass.
                    upgradeResult.Result = UpgradeResultKinds.NG;
                    upgradeResult.ErrorCode = NG_UPGRADE_CABINETSFILE;
                    m_logger.LogComment(1, "error occured. upgrading from " + i_oldVersion + " to v4.3." + getResultString(upgradeResult));
                    m_logger.LogErrorException(ex);
                    return upgradeResult;
                }
            }
            else 
            {
                // 旧バージョンCabinetファイルのパスを作成する PKGCD
                string oldCabinetsFileFullPath = getOldVersionDMSPath(i_oldVersion) + "\\Cabinets\\Cabinets.xml";
                // Reached when the version is not in the supported list (checkPreviousVersion gave
                // 0.0), and also when an earlier conversion returned null so no document was
                // carried forward.
                if (!File.Exists(oldCabinetsFileFullPath))
                {   //ファイルが存在しなければ 何もしない。
                    // No old DMS Cabinets.xml means there is nothing to migrate, which counts as
                    // success.
                    upgradeResult.ErrorCode = OK;
                    m_logger.LogComment(1, "no  file(" + oldCabinetsFileFullPath + "). do nothing." + getResultString(upgradeResult));
                    return upgradeResult;
                }
                //ファイルが存在すれば サポート外のバージョンとしてエラー
                upgradeResult.Result = UpgradeResultKinds.NG;
                // An existing old file that no block handled makes the pass fail with the Cabinets
                // code; the file is neither copied nor converted.
                upgradeResult.ErrorCode = NG_UPGRADE_CABINETSFILE;
                m_logger.LogComment(1, "Not Supported version. copy [" + oldCabinetsFileFullPath + "] to [" + newCabinetsFileFullPath + "]." + getResultString(upgradeResult));
                return upgradeResult;
            }
        }

        /// <summary>
        /// 変換ツールのxmlデータをファイルに保存
        /// </summary>
        /// <param name="i_result">アップグレード結果</param>
        /// <param name="i_newCabinetsFileFullPath">新バージョンのCabinets.xmlファイル名（パス含む）</param>
        /// <param name="i_oldVersion">旧バージョン番号</param>
        private void saveCabinetsXml(CDtUpgradeResult i_result, string i_newCabinetsFileFullPath, string i_oldVersion)
        {
            // Everything here, saving included, is skipped for NG; None and OK both proceed.
            if (i_result.Result != UpgradeResultKinds.NG)
            {   // i_convertedListを元に新しいファイルを作成する。
                // The converted document is written first; the sample library path from the
                // manager is then looked up in this same document. A matching cabinet whose access
                // type is the SampleLibrary or Local type gets the bundled sample files copied
                // into its folder, a matching cabinet of another type is left alone, and no match
                // creates a fresh sample library.
                CDtCommonFunctions.SaveXmlFile(m_convertedCabinets, i_newCabinetsFileFullPath);
                
                //サンプルライブラリを確認
                try
                {
                    //サンプルライブラリのローカルパスを取得(上書きの可能性があるため)
                    string samplePath = CDtLibraryManager.GetInstance().GetSampleLibraryLocalPath();
                    //pathが取得できた場合
                    if (samplePath != null)
                    {
                        //サンプルライブラリのアクセス方法
                        string accessInfoType = null;
                        //サンプルデータ存在チェック(basic,dms,lite,premium,professional)
                        if (isExistSampleLibrary(samplePath, ref accessInfoType))
                        {
                            //パスと一致するデータかつサンプルデータのアクセス方法（BBのSampleLibrary or localの Local）の場合
                            if ((accessInfoType != null) && ("Selnevel.elroVo.DMS.SampleLibrary.CDtAccessInfo".Equals(accessInfoType, StringComparison.OrdinalIgnoreCase) || "Selnevel.elroVo.DMS.Local.CDtAccessInfo".Equals(accessInfoType, StringComparison.OrdinalIgnoreCase)))
                            {                            
                                //内部のサンプルデータをサンプルライブラリのパスにコピーする
                                copySampleDatas(samplePath);
                            }
                        }
                        else
                        {//取得できていない場合                        
                            //サンプルデータを新規作成(上記では登録されていないため)
                            CDtLibraryManager.GetInstance().CreateSampleLibrary(null);
                        }
                    }
                }
                catch(System.Exception exp)
                {
                    // Sample-library problems are only logged and never change the upgrade result.
                    // The steps below then run in fixed order: .iwu files, DetailConfig.xml (whose
                    // exceptions propagate out of this method), LibraryConfiguration.xml, and the
                    // extension plugin settings.
                    m_logger.LogErrorException(exp);
                }

                // アイコンデータをプラグインに渡す
                doUpgradeIwu(i_oldVersion);

                // 詳細設定ファイルのコピー
                doUpgradeDetailConfig(i_oldVersion);

                // LibraryConfiguration.xmlのコピー
                doUpgradeLibraryConfiguration(i_oldVersion);

                // 拡張プラグイン情報設定
                CDtLibraryManager.GetInstance().upgradeExPlugin();
            }
        }

        /// <summary>
        /// サンプルライブラリの有無を確認
        /// サンプルデータの上書きがあるため、パスで確認
        /// </summary>
        /// <param name="i_sampleLibraryPath">サンプルライブラリのローカルパス</param>
        /// <param name="o_accessInfoType">アクセス方法</param>
        /// <returns>
        /// true：パスに一致するCabinetIdが存在する
        /// false：パスに一致するCabinetIdが無い
        /// </returns>
        private bool isExistSampleLibrary(string i_sampleLibraryPath, ref string o_accessInfoType)
        {
            // Maps the local sample path to a cabinet id and compares it exactly with each
            // Cabinet's LibraryRootPath in m_convertedCabinets, which must already hold the
            // converted data. The first match returns true and fills o_accessInfoType only when
            // that cabinet has an AccessInfoType attribute.
            string cabinetId = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(i_sampleLibraryPath);
            // A null id skips the search and reports no sample library, which makes
            // saveCabinetsXml create a new one.
            if (cabinetId != null)
            {
                //cabinet情報のリストを取得 (CabinetのXmlから取得)
                XmlNodeList cabinetsData = m_convertedCabinets.SelectNodes(@"Cabinets/Cabinet");

                //取得したデータをループ
                foreach (XmlNode node in cabinetsData)
                {
                    //パスを取得
                    XmlNode path = node.Attributes.GetNamedItem("LibraryRootPath");
                    //パスがある場合
                    if (path != null)
                    {
                        //固有情報のパスと比較
                        if (cabinetId.Equals(path.Value))
                        {
                            //アクセス方法を取得
                            XmlNode accessInfo = node.Attributes.GetNamedItem("AccessInfoType");

                            //アクセス方法がある場合
                            if (accessInfo != null)
                            {
                                //取得
                                o_accessInfoType = accessInfo.Value;
                            }
                            //一致した場合
                            return true;
                        }
                    }
                }
            }

            //一致しない場合（サンプルデータなし）
            return false;
        }

        /// <summary>
        /// サンプルデータのコピー(フォルダ格納方式)
        /// </summary>
        /// <param name="target">サンプルライブラリのパス</param>
        private static void copySampleDatas(string target)
        {
            // コピー元：指定ロケール内の DMS の Data\My Library に格納されているサンプルデータ
            var source = new StringBuilder(CIwAppEnvironment.GetCommonAppDataPath(SAMPLEDATA_COMPONENT_NAME, LocaleType.Neutral))
                .Append(Path.DirectorySeparatorChar)
                .Append(SAMPLEDATA_FOLDER_NAME)
                .ToString();

            // First attempt copies from the locale-neutral DMS common data folder plus My Library;
            // an IOException, which includes DirectoryNotFoundException for a missing source,
            // triggers the second attempt.
            try
            {
                ExtractPackage(source, target);
            }
            catch (IOException)
            {
                // Logged through CDtLogging because this static method cannot reach the instance
                // field m_logger.
                CDtLogging.LogComment("SampleData extract failed (Current Locale). [{0}]", source);

                // The fallback source is built from the common application-data root, then DMS,
                // the product's original locale string, and My Library.
                string productInfo = CIwAppEnvironment.GetAppDataRootPath(AppDataType.Common);
                string originalLocaleString = CIwAppEnvironment.GetProductInfo().OriginalLocaleString;

                // 各製品の製品共通データ格納場所は、ロケールID に依存しない形式でアスキー で格納
                // <イニシャルドライブ>:\Users<USERNAME>\AppData\Local\<PRODUCTINFO>\Data
                //   <PRODUCTINFO>
                //     +DMS
                //        +<OriginalLocaleString>   （例：ja、en）
                //           +My Library
                source = new StringBuilder(productInfo)
                    .Append(Path.DirectorySeparatorChar)
                    .Append(SAMPLEDATA_COMPONENT_NAME)
                    .Append(Path.DirectorySeparatorChar)
                    .Append(originalLocaleString)
                    .Append(Path.DirectorySeparatorChar)
                    .Append(SAMPLEDATA_FOLDER_NAME)
                    .ToString();

                try
                {
                    ExtractPackage(source, target);
                }
                catch (IOException)
                {
                    // A second failure is only logged; files copied before the failure stay in the
                    // target folder.
                    CDtLogging.LogComment("SampleData extract failed (Original Locale). [{0}]", source);
                }
            }
        }
#endregion

#region 旧バージョンからCabinets.xmlをアップグレードする処理
        /// <summary>
        /// 指定フォルダからtargetDirectoyrに解凍
        /// カレントにフォルダがあった場合はそのフォルダを作成し再帰的に解凍を行う
        /// </summary>
        /// <param name="sampleDatasFolder"></param>
        /// <param name="targetDirectoryFullName"></param>
        private static void ExtractPackage(string sampleDatasFolder, string targetDirectoryFullName)
        {
            // A trailing separator lets file and subfolder names be appended directly. Listing the
            // source folder is not guarded, so a missing source leaves this method as an
            // IOException for copySampleDatas to handle.
            var targetDirectory = targetDirectoryFullName + Path.DirectorySeparatorChar;

            // 指定フォルダ作成
            try
            {
                // CreateDirectory does nothing when the folder already exists; a permission
                // failure is only logged and copying is still attempted.
                Directory.CreateDirectory(targetDirectory);
            }
            catch (UnauthorizedAccessException)
            {
                CDtLogging.LogComment("ExtractPackage createDirectory failed (targetDirectory). [{0}]", targetDirectory);
            }

            // ファイルのコピー
            foreach (var i in Directory.GetFiles(sampleDatasFolder))
            {
                // Each file is copied with overwrite enabled; a file failing with an I/O or
                // permission error is skipped silently and the rest continue.
                try
                {
                    CIwFile.Copy(i, targetDirectory + new FileInfo(i).Name, true);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }

            // ディレクトリが残っていれば、再帰的にファイル取得
            foreach (var directory in new DirectoryInfo(sampleDatasFolder).GetDirectories())
            {
                // Each subfolder is created and filled by a recursive call; an I/O or permission
                // error escaping that call abandons only the rest of that subfolder.
                try
                {
                    Directory.CreateDirectory(targetDirectory + directory.Name);
                    ExtractPackage(directory.FullName, targetDirectory + directory.Name);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }

        /// <summary>
        /// 環境フォルダにあるiWUファイルのコピーを行う
        /// </summary>
        /// <param name="i_oldVersion"></param>
        private void doUpgradeIwu(string i_oldVersion)
        {
            // This result object only feeds the log messages and stays None; the method reports
            // nothing to its caller.
            CDtUpgradeResult upgradeResult = new CDtUpgradeResult();
            upgradeResult.Result = UpgradeResultKinds.None;

            //旧バージョンPluginのフォルダパス
            string oldPluginSmbFolderPath = CIwAppEnvironment.GetLocalAppDataPath(PLUGIN_FOLDER, LocaleType.Current, i_oldVersion);
            //新バージョンPluginのフォルダパス
            string newpluginSmbFolderPath = CIwAppEnvironment.GetLocalAppDataPath(PLUGIN_FOLDER, LocaleType.Current);

            //旧Pluginのフォルダが存在しない
            if (!System.IO.Directory.Exists(oldPluginSmbFolderPath))
            {//何もしない。
                // Without an old plugin folder there is nothing to carry over.
                m_logger.LogComment(1, "no Directory(" + oldPluginSmbFolderPath + "). do nothing." + getResultString(upgradeResult));
                return;
            }

            //ダウングレードで判定。戻った場合はアイコンコピーを行わない
            if(checkPreviousVersion(i_oldVersion) <= 4.1)
            {
                // Versions up to 4.1, and unsupported strings mapped to 0.0, leave the current
                // .iwu files untouched. Example: "4.2" gives 4.2 and continues, while "4.1"
                // returns here.
                m_logger.LogComment(1, "Refresh iwu files." + getResultString(upgradeResult));
                return;
            }

            //旧フォルダ内のファイル一覧を取得
            String[] fileList = System.IO.Directory.GetFiles(oldPluginSmbFolderPath);

            // 変換対象のiwuファイルがひとつでもあかった場合
            if ((0 != fileList.Length) && (false == System.IO.Directory.Exists(newpluginSmbFolderPath)))
            {//新製品のフォルダが存在しない場合は作成
                // The destination folder is created when the old folder holds at least one file,
                // even if none of them ends in .iwu.
                System.IO.Directory.CreateDirectory(newpluginSmbFolderPath);
            }

            // Only .iwu files are migrated, matched on the extension ignoring case; each file is
            // handled on its own, so one failure is logged and the loop moves on.
            foreach (string filePathName in fileList)
            {
                //iwuファイルを取得
                if (filePathName.EndsWith(".iwu", StringComparison.OrdinalIgnoreCase))
                {
                    string destFile = null;

                    try
                    {
                        //PluginManagerで使用しているiwuファイルパスを作成
                        destFile = newpluginSmbFolderPath + "\\" + System.IO.Path.GetFileName(filePathName);

                        //pluginのテンプレートファイル
                        XmlDocument pluginDoc = new XmlDocument();
                        //旧ファイルをオブジェクトに格納
                        pluginDoc.Load(filePathName);

                        // If the document starts with an XML declaration its encoding is set to
                        // utf-8; XmlDocument.Save to a stream writes in the encoding the
                        // declaration names.
                        XmlDeclaration xmlDecl = (pluginDoc.FirstChild as XmlDeclaration);
                        if (xmlDecl != null)
                        {
                            xmlDecl.Encoding = "utf-8";
                        }

                        // XmlDocumentをStreamへ
                        var tempdir = Path.GetDirectoryName(destFile);
                        CIwFileStreamData namefile = null;
                        try
                        {
                            // The document is first written to a temporary file created in the
                            // destination folder, and only after that file is closed is it handed
                            // to CIwFile.Replace for the destination path.
                            namefile = CIwAppEnvironment.GetTempFileStream(tempdir, string.Empty, 0);
                            pluginDoc.Save(namefile.FileStream);
                        }
                        finally
                        {
                            // The stream must be closed before Replace uses the temporary file;
                            // the null checks cover GetTempFileStream throwing before namefile is
                            // set.
                            if ((namefile != null) && (namefile.FileStream != null))
                            {
                                namefile.FileStream.Close();
                            }
                        }

                        //コピー
                        CIwFile.Replace(namefile.Name, destFile);
                    }
                    catch (IOException exp)
                    {
                        // The four catches log the same message and differ only in exception type;
                        // other exception types propagate through saveCabinetsXml to
                        // upgradeCabinetsXml's catch, which reports NG.
                        m_logger.LogComment(1, "error occured. copy [" + filePathName + "] to [" + destFile + "]." + getResultString(upgradeResult));
                        m_logger.LogErrorException(exp);
                    }
                    catch (NotSupportedException exp)
                    {
                        m_logger.LogComment(1, "error occured. copy [" + filePathName + "] to [" + destFile + "]." + getResultString(upgradeResult));
                        m_logger.LogErrorException(exp);
                    }
                    catch (UnauthorizedAccessException exp)
                    {
                        m_logger.LogComment(1, "error occured. copy [" + filePathName + "] to [" + destFile + "]." + getResultString(upgradeResult));
                        m_logger.LogErrorException(exp);
                    }
                    catch (XmlException exp)
                    {
                        m_logger.LogComment(1, "error occured. copy [" + filePathName + "] to [" + destFile + "]." + getResultString(upgradeResult));
                        m_logger.LogErrorException(exp);
                    }
                }
            }
        }

        /// <summary>
        /// 環境フォルダにあるコンフィグファイルのコピーを行う
        /// </summary>
        /// <param name="oldVersion"></param>
        /// <returns></returns>
        private CDtUpgradeResult doUpgradeDetailConfig(string oldVersion)
        {
            // The result stays None on every path, and saveCabinetsXml ignores the return value.
            CDtUpgradeResult upgradeResult = new CDtUpgradeResult();
            upgradeResult.Result = UpgradeResultKinds.None;

            //旧pluginのフォルダパス
            string oldPluginSmbFolderPath = CIwAppEnvironment.GetLocalAppDataPath(PLUGIN_FOLDER, LocaleType.Current, oldVersion);
            //新pluginのフォルダパス
            string newpluginSmbFolderPath = CIwAppEnvironment.GetLocalAppDataPath(PLUGIN_FOLDER, LocaleType.Current);
            // A missing old plugin folder means there is nothing to copy.
            if (!System.IO.Directory.Exists(oldPluginSmbFolderPath))
            {//旧Pluginのフォルダが存在しない場合
                //何もしない。
                m_logger.LogComment(1, "no Directory(" + oldPluginSmbFolderPath + "). do nothing." + getResultString(upgradeResult));
                return upgradeResult;
            }
            //旧フォルダのコンフィグのファイルパスの作成
            string oldConfigPath = oldPluginSmbFolderPath + "\\DetailConfig.xml";

            // Only DetailConfig.xml is carried over, and only when it exists in the old plugin
            // folder; unlike doUpgradeIwu there is no version check here.
            if (System.IO.File.Exists(oldConfigPath))
            {//旧ファイルのみコピーを行う
                string destFile = null;
                try
                {// 新のコンフィグパスの作成
                    destFile = newpluginSmbFolderPath + "\\" + System.IO.Path.GetFileName(oldConfigPath);

                    // 旧ファイルのオブジェクトを作成
                    XmlDocument pluginDoc = new XmlDocument();
                    //旧ファイルを格納
                    pluginDoc.Load(oldConfigPath);

                    // XmlDocumentをStreamへ
                    var tempdir = Path.GetDirectoryName(destFile);
                    CIwFileStreamData namefile = null;
                    try
                    {
                        // The destination folder is created here when missing, since doUpgradeIwu
                        // returns before creating it for versions up to 4.1 or when the old folder
                        // is empty.
                        if (!Directory.Exists(tempdir))
                        {
                            Directory.CreateDirectory(tempdir);
                        }
                        // Same temporary-file-then-Replace sequence as for .iwu files, except that
                        // the XML declaration is saved as loaded.
                        namefile = CIwAppEnvironment.GetTempFileStream(tempdir, string.Empty, 0);

                        pluginDoc.Save(namefile.FileStream);
                    }
                    finally
                    {
                        if ((namefile != null) && (namefile.FileStream != null))
                        {
                            namefile.FileStream.Close();
                        }
                    }
                    //コピー
                    CIwFile.Replace(namefile.Name, destFile);
                }
                catch (IOException exp)
                {
                    // Each failure is logged and rethrown, so a DetailConfig.xml problem
                    // propagates through saveCabinetsXml and turns the whole Cabinets.xml pass
                    // into NG after the new Cabinets.xml was already written.
                    m_logger.LogComment(1, "error occured. copy [" + oldConfigPath + "] to [" + destFile + "]." + getResultString(upgradeResult));
                    m_logger.LogErrorException(exp);
                    //処理をスキップする
                    throw;
                }
                catch (NotSupportedException exp)
                {
                    m_logger.LogComment(1, "error occured. copy [" + oldConfigPath + "] to [" + destFile + "]." + getResultString(upgradeResult));
                    m_logger.LogErrorException(exp);
                    //処理をスキップする
                    throw;
                }
                catch (UnauthorizedAccessException exp)
                {
                    m_logger.LogComment(1, "error occured. copy [" + oldConfigPath + "] to [" + destFile + "]." + getResultString(upgradeResult));
                    m_logger.LogErrorException(exp);
                    //処理をスキップする
                    throw;
                }
                catch (XmlException exp)
                {
                    m_logger.LogComment(1, "error occured. copy [" + oldConfigPath + "] to [" + destFile + "]." + getResultString(upgradeResult));
                    m_logger.LogErrorException(exp);
                    //処理をスキップする
                    throw;
                }
            }

            return upgradeResult;
        }

        /// <summary>
        /// Cabinetsファイル変換後の新しいファイルに変換
        /// </summary>
        /// <param name="oldVersion"></param>
        private void doUpgradeLibraryConfiguration(string oldVersion)
        {
            // 旧バージョンの LibraryConfiguration.xml のパスを作成する
            string oldFileFullPath = getOldVersionDMSPath(oldVersion) + LIBRARYCONFIGURATION_PATH;

            // 新バージョンの LibraryConfiguration.xml のパスを作成する
            string newFileFullPath = getCurrentVersionDMSPath() + LIBRARYCONFIGURATION_PATH;

            // 旧バージョンの LibraryConfiguration.xmlの存在チェック
            if (!File.Exists(oldFileFullPath))
            {
                // 旧バージョンの LibraryConfiguration.xmlが見つからない場合はログを残して終了
                m_logger.LogComment(1, "LibraryConfiguration upgrade failed. (" + oldFileFullPath + ") is not found.");
                // A missing old LibraryConfiguration.xml is only logged; the Cabinets.xml result
                // is unaffected.
                return;
            }

            // 旧バージョンのLibraryConfiguration.xmlから情報を取得して新しいファイルに書きだす
            try
            {
                // The file is parsed and written anew through SaveXmlFile rather than copied byte
                // for byte; failures of the four caught kinds are logged and swallowed.
                XmlDocument doc = new XmlDocument();
                CIwFile.Load(ref doc, oldFileFullPath, false);
                CDtCommonFunctions.SaveXmlFile(doc, newFileFullPath);
            }
            catch (IOException exp)
            {
                m_logger.LogComment(1, "LibraryConfiguration upgrade failed. [" + oldFileFullPath + "] to [" + newFileFullPath + "].");
                m_logger.LogErrorException(exp);
            }
            catch (NotSupportedException exp)
            {
                m_logger.LogComment(1, "LibraryConfiguration upgrade failed. [" + oldFileFullPath + "] to [" + newFileFullPath + "].");
                m_logger.LogErrorException(exp);
            }
            catch (UnauthorizedAccessException exp)
            {
                m_logger.LogComment(1, "LibraryConfiguration upgrade failed. [" + oldFileFullPath + "] to [" + newFileFullPath + "].");
                m_logger.LogErrorException(exp);
            }
            catch (XmlException exp)
            {
                m_logger.LogComment(1, "LibraryConfiguration upgrade failed. [" + oldFileFullPath + "] to [" + newFileFullPath + "].");
                m_logger.LogErrorException(exp);
            }
        }

        /// <summary>
        /// oldFileFullPathからCabinets.xmlの基本形(v1.1)へのアップグレードを実施します。
        /// </summary>
        /// <param name="oldFileFullPath">リネーム後のパスを含めたCabinets.xmlファイル名</param>
        /// <returns>実施結果</returns>
        /// <remarks>
        /// 旧バージョンv1.0[Ver.1.0.0, Ver.1.0.1]からv1.1[Ver. 1.1.0]へのパス名、クラス名をフルネームに変更することを行います。
        /// </remarks>
        private CDtUpgradeResult doUpgradeFrom10to11(string oldFileFullPath)
        {
            CDtUpgradeResult upgradeResult = new CDtUpgradeResult();
            upgradeResult.Result = UpgradeResultKinds.NG;

            // oldFileFullPathをファイルをm_convertedCabinets(データ変換したCabinets.xmlファイル)に格納する
            if (m_convertedCabinets == null)
            {
                // upgradeCabinetsXml clears m_convertedCabinets before calling this, so the
                // Browser file is loaded here.
                m_convertedCabinets = new XmlDocument();
                CIwFile.Load(ref m_convertedCabinets, oldFileFullPath, false);
            }

            // データ落ち防止のため変換はコピーした状態にて実施する
            CDtLibraryDataConvertor dataConvertor = new CDtLibraryDataConvertor(CDtLibraryManager.GetInstance().GetAccessInfoDataList());
            // The converter's return value replaces the shared document; a null return means the
            // source had nothing to convert.
            m_convertedCabinets = dataConvertor.Convert10into11(m_convertedCabinets);

            // Null is not a failure: None with OK is returned, and for an old 1.0 version no later
            // block then runs, leaving the final else branch of upgradeCabinetsXml to decide.
            if (m_convertedCabinets == null)
            {
                // 変換後のデータがnull、つまり、対象ファイルが空である場合
                // 正常であるが、無視する旨表示して終了。
                upgradeResult.Result = UpgradeResultKinds.None;
                upgradeResult.ErrorCode = OK;
                return upgradeResult;
            }

            // 変換後のデータがnullでないので、変換が成功した。
            upgradeResult.Result = UpgradeResultKinds.OK;
            upgradeResult.ErrorCode = OK;
            return upgradeResult;
        }

        /// <summary>
        /// v1.1からのアップグレードを実施します。
        /// </summary>
        /// <returns>実施結果</returns>
        /// <remarks>
        /// 1.1からのバージョンでは以下を行う。
        /// 1.x系では「プロキシ設定」の変更が必要
        /// 2.0へアップグレード以下を行う
        /// ・各ライブラリ未接続状態
        /// ・Webライブラリはライブラリ内部にフォルダ作成して再配置
        /// ・DBMGRのクラス名パスなどを直下に配置
        /// </remarks>
        private CDtUpgradeResult doUpgradeFrom20to30()
        {
            // Same contract as the other converter wrappers: OK with a non-null document, None
            // with ErrorCode OK when the converter returns null.
            CDtUpgradeResult upgradeResult = new CDtUpgradeResult();
            upgradeResult.Result = UpgradeResultKinds.NG;

            CDtLibraryDataConvertor dataConvertor = new CDtLibraryDataConvertor(CDtLibraryManager.GetInstance().GetAccessInfoDataList());
            // The converted document replaces m_convertedCabinets, which the 3.0 block then reads.
            m_convertedCabinets = dataConvertor.Convert20into30(m_convertedCabinets);

            if (m_convertedCabinets == null)
            {
                // 変換後のデータがnull、つまり、対象ファイルが空である場合
                // 正常であるが、無視する旨表示して終了。
                upgradeResult.Result = UpgradeResultKinds.None;
                upgradeResult.ErrorCode = OK;
                return upgradeResult;
            }

            // 変換後のデータがnullでないので、変換が成功した。
            upgradeResult.Result = UpgradeResultKinds.OK;
            upgradeResult.ErrorCode = OK;
            return upgradeResult;

        }

        /// <summary>
        /// v3.0からのアップグレードを実施します。
        /// </summary>
        /// <returns>実施結果</returns>
        private CDtUpgradeResult doUpgradeFrom30to31()
        {
            CDtUpgradeResult upgradeResult = new CDtUpgradeResult();
            upgradeResult.Result = UpgradeResultKinds.NG;

            CDtLibraryDataConvertor dataConvertor = new CDtLibraryDataConvertor(CDtLibraryManager.GetInstance().GetAccessInfoDataList());
            // Output replaces the shared document and is picked up by the 3.1 block.
            m_convertedCabinets = dataConvertor.Convert30into31(m_convertedCabinets);

            if (m_convertedCabinets == null)
            {
                // 変換後のデータがnull、つまり、対象ファイルが空である場合
                // 正常であるが、無視する旨表示して終了。
                upgradeResult.Result = UpgradeResultKinds.None;
                upgradeResult.ErrorCode = OK;
                return upgradeResult;
            }

            // 変換後のデータがnullでないので、変換が成功した。
            upgradeResult.Result = UpgradeResultKinds.OK;
            upgradeResult.ErrorCode = OK;
            return upgradeResult;
        }

        /// <summary>
        /// v3.1からのアップグレードを実施します。
        /// </summary>
        /// <returns>実施結果</returns>
        private CDtUpgradeResult doUpgradeFrom31to32()
        {
            CDtUpgradeResult upgradeResult = new CDtUpgradeResult();
            upgradeResult.Result = UpgradeResultKinds.NG;

            // This step switches to the manager's full access-info list, GetAccessInfoDataAllList.
            CDtLibraryDataConvertor dataConvertor = new CDtLibraryDataConvertor(CDtLibraryManager.GetInstance().GetAccessInfoDataAllList());
            m_convertedCabinets = dataConvertor.Convert31into32(m_convertedCabinets);

            if (m_convertedCabinets == null)
            {
                // 変換後のデータがnull、つまり、対象ファイルが空である場合
                // 正常であるが、無視する旨表示して終了。
                upgradeResult.Result = UpgradeResultKinds.None;
                upgradeResult.ErrorCode = OK;
                return upgradeResult;
            }

            // 変換後のデータがnullでないので、変換が成功した。
            upgradeResult.Result = UpgradeResultKinds.OK;
            upgradeResult.ErrorCode = OK;
            return upgradeResult;
        }

        /// <summary>
        /// v3.2及びそれ以降からのアップグレードを実施します。
        /// </summary>
        /// <returns>実施結果</returns>
        private CDtUpgradeResult doUpgradeFrom32Later()
        {
            CDtUpgradeResult upgradeResult = new CDtUpgradeResult();
            upgradeResult.Result = UpgradeResultKinds.NG;

            // v3.2を旧バージョンにしてデータ取得した時、SMBは情報が取得できないので追加
            IList<CDtAccessInfoData> accessInfoDataList = CDtLibraryManager.GetInstance().GetAccessInfoDataAllList();
            // The SMB mode entry is appended to the list handed to the converter, so
            // Convert32Later receives one more access-info item than GetAccessInfoDataAllList
            // returned.
            CDtAccessInfoData smbAccsessInfoData = CDtLibraryManager.GetInstance().GetLibraryModeData(SMB_PLUGIN_NAME, true, false);
            accessInfoDataList.Add(smbAccsessInfoData);

            CDtLibraryDataConvertor dataConvertor = new CDtLibraryDataConvertor(accessInfoDataList);
            // Convert32Later is the last Cabinets.xml converter; its output is what
            // saveCabinetsXml writes.
            m_convertedCabinets = dataConvertor.Convert32Later(m_convertedCabinets);

            // A null result leaves m_convertedCabinets null, yet saveCabinetsXml still runs
            // because None is not NG.
            if (m_convertedCabinets == null)
            {
                // 変換後のデータがnull、つまり、対象ファイルが空である場合
                // 正常であるが、無視する旨表示して終了。
                upgradeResult.Result = UpgradeResultKinds.None;
                upgradeResult.ErrorCode = OK;
                return upgradeResult;
            }

            // 変換後のデータがnullでないので、変換が成功した。
            upgradeResult.Result = UpgradeResultKinds.OK;
            upgradeResult.ErrorCode = OK;
            return upgradeResult;
        }
#endregion

#region 旧バージョンからFaxCabinets.xmlをアップグレードする処理
        /// <summary>
        /// oldVersionからFaxCabinets.xmlのアップグレードを実施します。
        /// </summary>
        /// <param name="i_oldVersion">旧バージョン番号</param>
        /// <returns>
        /// 実施結果
        /// [正常系] OK
        /// [異常系] NG_UPGRADE_FAXCABINETSFILE
        /// </returns>
        private CDtUpgradeResult upgradeFaxCabinetsXml(string i_oldVersion)
        {
            // 戻り値
            CDtUpgradeResult upgradeResult = new CDtUpgradeResult();
            // あまり変わらないけどクリアしておく。
            XmlDocument convertedFaxCabinets = null;

            // 新しいバージョンのFaxCabinets.xmlが存在するかの判定
            string newCabinetsFileFullPath = getCurrentVersionDMSPath() + "\\Cabinets\\FaxCabinets.xml"; // PKGCD
            // Fax data is migrated only from 3.1 and later, using a local document independent of
            // the Cabinets pass. An existing current-version FaxCabinets.xml is left untouched.
            if (File.Exists(newCabinetsFileFullPath))
            {
                // すでに存在するので、特に何もしない。
                upgradeResult.ErrorCode = OK;
                m_logger.LogComment(1, "current version file(" + newCabinetsFileFullPath + ") already exists. do nothing." + getResultString(upgradeResult));
                return upgradeResult;
            }

            // 前バージョンを確認する必要がある。
            double previousVersion = checkPreviousVersion(i_oldVersion);

            // 旧バージョンをもとにFaxCabinets.xmlをアップグレードしてconvertedFaxCabinetsに格納していく。
            if (previousVersion == 3.1)
            {
                // v3.1からのデータ更新を行います。
                try
                {
                    // DMS cabinetsファイルのパスを作成する PKGCD
                    string targetOldCabinetsFileFullPath = getOldVersionDMSPath(i_oldVersion) + "\\Cabinets\\FaxCabinets.xml";
                    // A 3.1 installation without FaxCabinets.xml returns with ErrorCode OK and the
                    // result's kind left as constructed, which UpgradeUserData does not treat as
                    // NG.
                    if (!File.Exists(targetOldCabinetsFileFullPath))
                    {
                        upgradeResult.ErrorCode = OK;
                        m_logger.LogComment(1, "error occured. upgrading from ["
                            + targetOldCabinetsFileFullPath + "] to v3.2." + getResultString(upgradeResult));
                        // Ver.1.0 アップグレードで『FaxCabinets.xmlは存在しているが、対象が存在しない』場合はNG(エラーコード[OK])
                        return upgradeResult;
                    }
                    // Loaded here so that the 3.2-and-later block below sees a non-null document
                    // and only saves it. doUpgradeFaxFrom31Later assigns the converted document
                    // only to its own parameter, so convertedFaxCabinets keeps referring to the
                    // document loaded here.
                    convertedFaxCabinets = new XmlDocument();
                    CIwFile.Load(ref convertedFaxCabinets, targetOldCabinetsFileFullPath, false);

                    // doUpgradeFrom31to32()よりもそのままバージョンを上げる (3.2以降も使用)
                    upgradeResult = doUpgradeFaxFrom31Later(convertedFaxCabinets);
                }
                catch (System.Exception ex)
                {
                    // Fax failures carry only the fax code 0x10000000, keeping them separate from
                    // Cabinets failures in the combined result.
                    upgradeResult.Result = UpgradeResultKinds.NG;
                    upgradeResult.ErrorCode = NG_UPGRADE_FAXCABINETSFILE;
                    m_logger.LogComment(1, "error occured. upgrading from v3.1 to v3.2." + getResultString(upgradeResult));
                    m_logger.LogErrorException(ex);
                    return upgradeResult;
                }
            }

            //v3.2 and later[Ver. 3.2.0 and later]
            if (previousVersion >= 3.2 || convertedFaxCabinets != null)
            {
                //v3.2 and later[Ver. 3.2.0 and later]からのデータ更新を行います。
                try
                {
                    // DMSのFaxCabinets.xmlファイルのパスを作成する PKGCD
                    string targetOldCabinetsFileFullPath = getOldVersionDMSPath(i_oldVersion) + "\\Cabinets\\FaxCabinets.xml";
                    // The old file is checked again even after the 3.1 path loaded it; for 3.2
                    // through 4.3 this is the first check.
                    if (!File.Exists(targetOldCabinetsFileFullPath))
                    {
                        upgradeResult.ErrorCode = OK;
                        m_logger.LogComment(1, "error occured. upgrading from ["
                            + targetOldCabinetsFileFullPath + "] to " + i_oldVersion + "." + getResultString(upgradeResult));
                        // Ver.1.0 アップグレードで『FaxCabinets.xmlは存在しているが、対象が存在しない』場合はNG(エラーコード[OK])
                        return upgradeResult;
                    }

                    // Only a direct 3.2-or-later upgrade loads and converts here; the 3.1 path
                    // arrives with the document and its result already set.
                    if (convertedFaxCabinets == null)
                    {
                        convertedFaxCabinets = new XmlDocument();
                        CIwFile.Load(ref convertedFaxCabinets, targetOldCabinetsFileFullPath, false);

                        upgradeResult = doUpgradeFaxFrom31Later(convertedFaxCabinets);
                    }

                    // None and OK both save; only NG prevents writing the new FaxCabinets.xml.
                    if (upgradeResult.Result != UpgradeResultKinds.NG)
                    {   // FaxCabinetsConvertedを元に新しいファイルを作成する。
                        CDtCommonFunctions.SaveXmlFile(convertedFaxCabinets, newCabinetsFileFullPath);
                    }

                    // newCabinetsFileFullPathが存在するので、処理終了
                    return upgradeResult;
                }
                catch (System.Exception ex)
                {
                    // Any exception in loading, converting or saving ends the fax pass with the
                    // fax code.
                    upgradeResult.Result = UpgradeResultKinds.NG;
                    upgradeResult.ErrorCode = NG_UPGRADE_FAXCABINETSFILE;
                    m_logger.LogComment(1, "error occured. upgrading from " + i_oldVersion + " to v4.3." + getResultString(upgradeResult));
                    m_logger.LogErrorException(ex);
                    return upgradeResult;
                }
            }
            else
            {
                // 旧バージョンFaxCabinetsファイルのパスを作成する PKGCD
                string oldCabinetsFileFullPath = getOldVersionDMSPath(i_oldVersion) + "\\Cabinets\\FaxCabinets.xml";
                // Versions below 3.1 and unsupported strings end here: with no old FaxCabinets.xml
                // the pass succeeds, otherwise it fails. Example: "2.0" with an old file present
                // gives NG and 0x10000000.
                if (!File.Exists(oldCabinetsFileFullPath))
                {   //ファイルが存在しなければ 何もしない。
                    upgradeResult.ErrorCode = OK;
                    m_logger.LogComment(1, "no  file(" + oldCabinetsFileFullPath + "). do nothing." + getResultString(upgradeResult));
                    return upgradeResult;
                }
                //ファイルが存在すれば サポート外のバージョンとしてエラー
                upgradeResult.Result = UpgradeResultKinds.NG;
                upgradeResult.ErrorCode = NG_UPGRADE_FAXCABINETSFILE;
                m_logger.LogComment(1, "Not Supported version. copy [" + oldCabinetsFileFullPath + "] to [" + newCabinetsFileFullPath + "]." + getResultString(upgradeResult));
                return upgradeResult;
            }
        }

        /// <summary>
        /// v3.1からのアップグレードを実施します。
        /// </summary>
        /// <param name="i_convertedFaxCabinets"></param>
        /// <returns></returns>
        private static CDtUpgradeResult doUpgradeFaxFrom31Later(XmlDocument i_convertedFaxCabinets)
        {
            CDtUpgradeResult upgradeResult = new CDtUpgradeResult();
            upgradeResult.Result = UpgradeResultKinds.NG;

            // Uses the fax manager's full access-info list and the same 3.1-to-3.2 conversion as
            // Cabinets.xml, for every fax source version from 3.1 on.
            CDtLibraryDataConvertor dataConvertor = new CDtLibraryDataConvertor(CDtFaxLibraryManager.GetFaxInstance().GetAccessInfoDataAllList());
            // Reassigning the parameter does not reach the caller; here the returned document only
            // feeds the null check below.
            i_convertedFaxCabinets = dataConvertor.Convert31into32(i_convertedFaxCabinets);

            // A null conversion result counts as None with ErrorCode OK, so the caller still
            // saves.
            if (i_convertedFaxCabinets == null)
            {
                // 変換後のデータがnull、つまり、対象ファイルが空である場合
                // 正常であるが、無視する旨表示して終了。
                upgradeResult.Result = UpgradeResultKinds.None;
                upgradeResult.ErrorCode = OK;
                return upgradeResult;
            }

            // 変換後のデータがnullでないので、変換が成功した。
            upgradeResult.Result = UpgradeResultKinds.OK;
            upgradeResult.ErrorCode = OK;
            return upgradeResult;
        }
#endregion

#region パス取得,翻訳
        /// <summary>
        /// 最新バージョンを表現する環境フォルダのパスを返します。
        /// なお、PKGCDではDMSフォルダが追加されています
        /// </summary>
        /// <returns>フォルダ名を含めたパス</returns>
        private string getCurrentVersionDMSPath()
        {
            // Resolved once and cached; every later call returns the same current DMS path.
            if (m_currentVersion == null)
            {
                m_currentVersion = CIwAppEnvironment.GetLocalAppDataPath(SAMPLEDATA_COMPONENT_NAME, LocaleType.Current);
            }
            return m_currentVersion;
        }

        /// <summary>
        /// 旧バージョンでのBrowser用を表すフォルダの名前を返します。
        /// </summary>
        /// <returns>フォルダ名を含めたパス</returns>
        private string getOldVersionBrowserPath(string oldVersion)
        {
            if (m_oldVersionBrowser == null)
            {
                // The first oldVersion passed fixes the cached Browser path for the life of this
                // instance; later calls with another version return the cached value.
                m_oldVersionBrowser = CIwAppEnvironment.GetLocalAppDataPath("Browser", LocaleType.Current, oldVersion);
            }
            return m_oldVersionBrowser;
        }

        /// <summary>
        /// 旧バージョンでのDMS用を表すフォルダの名前を返します。
        /// </summary>
        /// <returns>フォルダ名を含めたパス</returns>
        private string getOldVersionDMSPath(string oldVersion)
        {
            if (m_oldVersionDMS == null)
            {
                // Cached the same way: the first oldVersion decides the DMS path returned by every
                // later call on this instance.
                m_oldVersionDMS = CIwAppEnvironment.GetLocalAppDataPath(SAMPLEDATA_COMPONENT_NAME, LocaleType.Current, oldVersion);
            }
            return m_oldVersionDMS;
        }

        /// <summary>
        /// デバック用にアップグレード結果を文字列で返す。
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        private static string getResultString(CDtUpgradeResult result)
        {
            // Produces log text such as [CDtUpgradeResult =(.Result=OK)(.ErrorCode=0x00000000)]; a
            // null result prints null instead.
            StringBuilder message = new StringBuilder("[CDtUpgradeResult =");
            if (result == null)
            {
                message.Append("null");
            }
            else
            {
                message.Append("(.Result=").Append(result.Result).Append(")");
                message.Append("(.ErrorCode=").Append(result.ErrorCode).Append(")");
            }
            return message.Append("]").ToString();
        }

        /// <summary>
        /// 前バージョン(過去バージョンの旧)と現在のバージョンを比較し、前バージョンの妥当性確認を行うメソッド
        /// </summary>
        /// <param name="i_previousVersion">旧バージョン</param>
        /// <returns>double 1:1.0.1.3, 1.1:1.0.2.0</returns>
        private double checkPreviousVersion(string i_previousVersion)
        {
            double convertedVersion = 0.0;

            // Only exact strings from m_supportVersionList are accepted: "3.1" gives 3.1, while
            // "3.1.0" or "5.0" give 0.0, which matches no version block.
            if (m_supportVersionList.Contains(i_previousVersion))
            {
                // The invariant culture keeps the dot as decimal separator, and parsing the same
                // text as the literals in the callers makes their == tests exact; "3.1" parses to
                // the same double as the literal 3.1.
                convertedVersion = double.Parse(i_previousVersion, CultureInfo.InvariantCulture);
            }

            // 0.0 signals an unsupported version; callers reach it through their >= 3.2, <= 4.1
            // and equality tests.
            return convertedVersion;
        }
#endregion

#region CabinetsXmlの修正
        /// <summary>
        /// v3.1のSMBライブラリ情報をv3.2向けに更新
        /// </summary>
        /// <param name="i_oldVersion">旧バージョン番号</param>
        private CDtUpgradeResult doUpdateCabinetXmlFrom31(string i_oldVersion)
        {
            // Rewrites SMB cabinets in m_convertedCabinets in place: each gets a Mode attribute
            // derived from the old DBManager crawl setting, and crawled ones also get default
            // icons and a new display name. The result becomes OK only after every cabinet was
            // processed.
            CDtUpgradeResult result = new CDtUpgradeResult();
            result.Result = UpgradeResultKinds.NG;

            try
            {
                // Cabinets.xmlデータをもとに対象情報から一覧を取得
                string modPath = CIwAppEnvironment.GetLocalAppDataPath("DBManager", LocaleType.Current, i_oldVersion);
                // DBMgrLibraries.xml is read from the old version's DBManager folder; when it is
                // absent every SMB cabinet gets Mode 0.
                string path = modPath + Path.DirectorySeparatorChar + "DBMgrLibraries.xml";

                // Every Cabinet is visited, but only those whose AccessInfoType equals the SMB
                // access-info type name, ignoring case, are changed.
                foreach (XmlNode nd in m_convertedCabinets.SelectNodes(@"Cabinets/Cabinet"))
                {
                    // AccessIfoTypeからSMBのみを対象とする
                    XmlNode accessType = nd.Attributes.GetNamedItem("AccessInfoType");
                    // A Cabinet without AccessInfoType makes accessType null; the resulting
                    // exception reaches the catch, returning NG while changes made to earlier
                    // cabinets remain.
                    if ("Selnevel.elroVo.DMS.SMB.CDtAccessInfo".Equals(accessType.Value, StringComparison.OrdinalIgnoreCase))
                    {
                        // ネットワークライブラリ 取得
                        String net = Path.GetFullPath(CDtCommonItemOperation.LocationToPathFullName(nd.Attributes.GetNamedItem("LibraryRootPath").Value));

                        // DBMgrLibrariesファイルを読み込んで複数対応
                        // DBMgrLibraries と 各ライブラリ情報を比較確認
                        int to32 = 0;
                        // The library root was normalized with Path.GetFullPath so it can be
                        // compared with the equally normalized Path of each DBManager library.
                        if (File.Exists(path))
                        {
                            // ファイルが存在確認
                            if (m_dbMgrLibrariesXmlDocument == null)
                            {
                                // Loaded for the first SMB cabinet and cached in
                                // m_dbMgrLibrariesXmlDocument, so later cabinets reuse the same
                                // parsed file.
                                m_dbMgrLibrariesXmlDocument = new XmlDocument();
                                CIwFile.Load(ref m_dbMgrLibrariesXmlDocument, path, false);
                            }
                            // Scans the children of the Libraries element; the first library whose
                            // full path equals the cabinet's decides the mode and ends the scan.
                            foreach (XmlNode ndLib in m_dbMgrLibrariesXmlDocument.DocumentElement.SelectSingleNode("Libraries").ChildNodes)
                            {
                                String libPath = Path.GetFullPath(ndLib.Attributes.GetNamedItem("Path").Value);
                                // The comparison is culture-sensitive and case-sensitive, so paths
                                // differing only in letter case do not match and leave Mode at 0.
                                if (net.Equals(libPath, StringComparison.CurrentCulture))
                                {
                                    // 一致した場合 crawl 確認
                                    XmlNode crawl = ndLib.SelectSingleNode("Crawl");
                                    if (crawl != null)
                                    {   // crawl項目を確認
                                        // Convert.ToBoolean accepts True or False in any letter
                                        // case and throws FormatException for other text, which
                                        // the catch turns into NG.
                                        if (Convert.ToBoolean(crawl.InnerText, CultureInfo.InvariantCulture))
                                        {   // crawlをチェックしている場合
                                            // Example: a matching library with <Crawl>true</Crawl>
                                            // gives Mode 1, with false Mode 0, and with no Crawl
                                            // element Mode 1.
                                            to32 = 1; // チェックをしているを3.2ではmode=1
                                            break;
                                        }
                                        else
                                        {   // crawlをチェックしていない場合
                                            break; // チェックをしていないを3.2ではmode=0 デフォルトが0ので処理終了
                                        }
                                    }
                                    else
                                    {
                                        // A matching library without a Crawl element is treated as
                                        // crawled.
                                        to32 = 1; // チェックをしているを3.2ではmode=1
                                        break;
                                    }
                                }
                            }
                        }
                        // 3.2向けに改修
                        XmlAttribute mode = m_convertedCabinets.CreateAttribute("Mode");
                        // Mode is written as "0" or "1" with invariant formatting and appended to
                        // the cabinet's attributes.
                        mode.Value = to32.ToString(CultureInfo.InvariantCulture); // crawlのある場合 mode=1  / 無い場合 mode=0
                        nd.Attributes.Append(mode);

                        // iconをv3.2向けに改修
                        // ModeLib情報
                        if (to32 == 1)
                        {
                            // The SMB mode data supplies the replacement icons, looked up by the
                            // keys on and off, and the display-name glossary id.
                            CDtAccessInfoData modLibrary = CDtLibraryManager.GetInstance().GetLibraryModeData(SMB_PLUGIN_NAME, true, false);
                            IDictionary<string, string> groups = modLibrary.IconGroup;
                            // The cabinet's first child is expected to hold the icon entries: its
                            // first child is the expand entry and that entry's next sibling the
                            // unexpand entry.
                            XmlNode node = nd.FirstChild;
                            // expand設定取得
                            node = node.FirstChild;
                            // IconGroupに無いものをUpgrade対象とする
                            XmlNode keyAttribute = node.Attributes.GetNamedItem("key");
                            // An entry without a key attribute keeps its text; with key on it
                            // takes groups["on"], with any other key groups["off"].
                            if (keyAttribute != null)
                            {
                                if ("on".Equals(keyAttribute.Value, StringComparison.OrdinalIgnoreCase))
                                {// onの場合
                                    XmlNode isUserIcon = node.Attributes.GetNamedItem("IsUserIcon");
                                    // Only icons whose IsUserIcon is False are replaced, so
                                    // user-chosen icons survive; a missing IsUserIcon attribute
                                    // throws and ends in NG.
                                    if("False".Equals(isUserIcon.Value, StringComparison.OrdinalIgnoreCase))
                                    {// ユーザーアイコンの設定を使用していない場合は上書き
                                        node.InnerText = groups["on"];
                                    }
                                }
                                else
                                {//onでない場合は、off
                                    XmlNode isUserIcon = node.Attributes.GetNamedItem("IsUserIcon");
                                    if("False".Equals(isUserIcon.Value, StringComparison.OrdinalIgnoreCase))
                                    {//ユーザーアイコンの設定を使用していない場合は上書き
                                        node.InnerText = groups["off"];
                                    }
                                }
                            }
                            // unexpand設定取得
                            node = node.NextSibling;
                            // IconGroupに無いものをUpgrade対象とする
                            XmlNode valueAttribute = node.Attributes.GetNamedItem("key");
                            // Same rule for the unexpand entry; the variable name differs, but it
                            // still reads the key attribute.
                            if (valueAttribute != null)
                            {
                                if ("on".Equals(valueAttribute.Value, StringComparison.OrdinalIgnoreCase))
                                {// onの場合
                                    XmlNode isUserIcon = node.Attributes.GetNamedItem("IsUserIcon");
                                    if("False".Equals(isUserIcon.Value, StringComparison.OrdinalIgnoreCase))
                                    {// ユーザーアイコンの設定を使用していない場合は上書き
                                        node.InnerText = groups["on"];
                                    }
                                }
                                else
                                {//onでない場合は、off
                                    XmlNode isUserIcon = node.Attributes.GetNamedItem("IsUserIcon");
                                    if("False".Equals(isUserIcon.Value, StringComparison.OrdinalIgnoreCase))
                                    {// ユーザーアイコンの設定を使用していない場合は上書き
                                        node.InnerText = groups["off"];
                                    }
                                }
                            }
                            // Display name, like the icons, is replaced only for crawled cabinets
                            // with Mode 1; Mode 0 cabinets keep their old values.
                            nd.Attributes.GetNamedItem("AccessInfoDisplayName").Value = modLibrary.DisplayNameGlossaryId;
                        }
                    }
                }

                // Reached only when every Cabinet was processed without an exception.
                result.Result = UpgradeResultKinds.OK;
                result.ErrorCode = OK;
            }
            catch (System.Exception ex)
            {
                // Any exception leaves the changes already made in m_convertedCabinets and reports
                // NG with the Cabinets code.
                m_logger.LogErrorException(ex);
                result.Result = UpgradeResultKinds.NG;
                result.ErrorCode = NG_UPGRADE_CABINETSFILE;
            }
            return result;
        }
#endregion
    }
}
