/*
 * Moves a TaskTray user's per-user data from an earlier version's local app data folder into the
 * current version's folder. UpgradeUserData is the single public entry and runs a fixed sequence
 * of steps. The steps are plain copies of log and setting files, a version-gated copy of a temp
 * monitor list and of MonitorConfig.xml, conversion of the old TaskTraySetting.xml into separate
 * document- and printer-monitor settings, and a copy plus image-path rewrite of the Gadget files.
 * Each helper returns None when it skips, OK or NG, and the caller folds these into one overall
 * result and a bitmask error code with one bit per file or step. Every helper first returns None
 * without writing when its source is missing or its destination already exists in the new folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Configuration.Upgrade;
using Selnevel.elroVo.TaskTray.DocumentMonitor;
using Selnevel.elroVo.TaskTray.PrinterMonitor;
using Selnevel.elroVo.TaskTray.Gadget;

namespace Selnevel.elroVo.TaskTray.Upgrade
{
    /// <summary>
    /// IDtComponentUpgrade継承クラス。
    /// TaskTrayアップグレード処理を行います。
    /// </summary>
    public class CDtComponentUpgradeImpl : IDtComponentUpgrade
    {
        /// <summary>
        /// バージョン情報:1.0
        /// </summary>
        private const string VERSION_10 = "1.0";

        /// <summary>
        /// バージョン情報:1.1
        /// </summary>
        private const string VERSION_11 = "1.1";

        /// <summary>
        /// バージョン情報:2.0
        /// </summary>
        private const string VERSION_20 = "2.0";

        /// <summary>
        /// バージョン情報:3.0
        /// </summary>
        private const string VERSION_30 = "3.0";

        /// <summary>
        /// 旧設定ファイル定義情報。<TaskTraySetting.xml>
        /// ルートノード名
        /// </summary>
        private const string MONITORTOOLSETTING_ROOT_NODE = "CDtTaskTraySettingInfo";

        /// <summary>
        /// 旧設定ファイル定義情報。<TaskTraySetting.xml>
        /// 新着Document監視ノード名
        /// </summary>
        private const string SETTING_IS_MONITOR_NEWARRIVAL = "IsMonitorNewArrival";

        /// <summary>
        /// 旧設定ファイル定義情報。<TaskTraySetting.xml>
        /// Documentアイコン表示ノード名
        /// </summary>
        private const string SETTING_IS_DISPLAY_NEWARRIVAL_ICON = "IsDisplayNewArrivalIcon";

        /// <summary>
        /// 旧設定ファイル定義情報。<TaskTraySetting.xml>
        /// Document完了時お知らせノード名
        /// </summary>
        private const string SETTING_IS_NOTIFY_NEWARRIVAL = "IsNotifyNewArrival";

        /// <summary>
        /// 旧設定ファイル定義情報。<TaskTraySetting.xml>
        /// Document Job監視間隔ノード名
        /// </summary>
        private const string SETTING_MONITOR_INTAVAL = "MonitorIntaval";

        /// <summary>
        /// 旧設定ファイル定義情報。<TaskTraySetting.xml>
        /// お知らせウィンドウ表示ノード名
        /// </summary>
        private const string SETTING_IS_NOTIFY_NEWARRIVAL_DOCUMENTS = "IsNotifyNewArrivalDocuments";

        /// <summary>
        /// 旧設定ファイル定義情報。<TaskTraySetting.xml>
        /// プリンタ監視ノード名
        /// </summary>
        private const string SETTING_IS_MONITOR_DEFAULT_PRINTER = "IsMonitorDefaultPrinter";

        /// <summary>
        /// 旧設定ファイル定義情報。<TaskTraySetting.xml>
        /// 接続状態アイコン表示ノード名
        /// </summary>
        private const string SETTING_IS_DISPLAY_JOB_STATUS_ICON = "IsDisplayJobStatusIcon";

        /// <summary>
        /// 旧設定ファイル定義情報。<TaskTraySetting.xml>
        /// ジョブ完了時アイコン表示ノード名
        /// </summary>
        private const string SETTING_IS_DISPLAY_JOB_COMPLETION_ICON = "IsDisplayJobCompletionIcon";

        /// <summary>
        /// 旧設定ファイル定義情報。<TaskTraySetting.xml>
        /// ジョブ完了時お知らせウィンドウ表示ノード名
        /// </summary>
        private const string SETTING_IS_NOTIFY_JOB_COMPLETION = "IsNotifyJobCompletion";

        /// <summary>
        /// 旧設定ファイル定義情報。<TaskTraySetting.xml>
        /// Fax発信番号アイコン表示ノード名
        /// </summary>
        private const string SETTING_IS_DISPLAY_FAX_ADDRESS = "IsDisplayFaxAddress";

        /// <summary>
        /// 旧設定ファイル定義情報。<TaskTraySetting.xml>
        /// Fax受信アイコン表示ノード名
        /// </summary>
        private const string SETTING_IS_DISPLAY_FAX_RECIEVE = "IsDisplayFaxRecieve";

        /// <summary>
        /// 旧設定ファイル定義情報。<TaskTraySetting.xml>
        /// Fax受信時ジョブ完了通知ノード名
        /// </summary>
        private const string SETTING_IS_NOTIFY_FAX_RECIEVE = "IsNotifyFaxRecieve";

        /// <summary>
        /// 旧設定ファイル:<MonitorConfig.xml定義ファイル>
        /// ルートノード名
        /// </summary>
        private const string MONITORCONFIG_ROOT_NODE = "CDtMonitorConfig";

        /// <summary>
        /// 旧設定ファイル:<MonitorConfig.xml定義ファイル>
        /// 最大監視デバイス数
        /// </summary>
        private const string MONITORCONFIG_MAXTARGETS_NODE = "MaxTargets";

        /// <summary>
        /// 旧設定ファイル:<MonitorConfig.xml定義ファイル>
        /// 最大監視デバイス数デフォルト値
        /// </summary>
        private const int OLD_DEFAULT_MAXTARGETS_COUNT = 10;

        /// <summary>
        /// TaskTray アップグレード実施処理。
        /// </summary>
        /// <param name="oldVersion">アップグレード対象バージョン。</param>
        /// <returns>アップグレード結果情報</returns>
        public CDtUpgradeResult UpgradeUserData(string oldVersion)
        {
            //--ログ出力--------------------------------------------------------------------
            m_logger.LogFunctionStart(
                MethodInfo.GetCurrentMethod().Name,
                "oldVersion=[{0}]",
                oldVersion);
            //------------------------------------------------------------------------------
            CDtUpgradeResult result = new CDtUpgradeResult();
            // Exceptions that escape the steps below are caught further down and reported as NG
            // with code 0xFFFF. The finally block logs the final result string on every path,
            // including the early return for an empty version.
            try
            {
                // None means nothing has been done yet. Each step promotes it to OK only from
                // None, while NG overwrites anything and is never reset. The final value is NG if
                // any step failed, OK if at least one succeeded and none failed, and None if every
                // step was skipped.
                result.Result = UpgradeResultKinds.None;

                // Without a version the old folder path cannot be built, so the method returns
                // before touching the file system.
                if (String.IsNullOrEmpty(oldVersion))
                {
                    result.Result = UpgradeResultKinds.NG;
                    // The same 0xFFFF is used for unexpected exceptions, so the code alone does
                    // not tell these two cases apart.
                    result.ErrorCode = "0xFFFF";
                    m_logger.LogWarning("oldVersion is empty. do nothing." + getResultString(result));
                    return result;
                }

                // Passing the version selects the earlier version's folder, and the call without
                // it resolves the current one. File names below start with a backslash because
                // they are appended to these paths by plain concatenation.
                string oldPath = CIwAppEnvironment.GetLocalAppDataPath("TaskTray", LocaleType.Neutral, oldVersion);
                string currentPath = CIwAppEnvironment.GetLocalAppDataPath("TaskTray", LocaleType.Neutral);

                //　各コンフィグファイルをコピー
                int kindCount = 0;
                // Bit n of errorKind is set when the step counted as n fails. The loop gives bits
                // 0 to 13 to the 14 copy-list names in list order and leaves kindCount at 14. The
                // increments before each later step then put the temp monitor list on bit 15,
                // MonitorConfig on 16, the two conversions on 17 and 18, GadgetConfig on 19 and
                // GadgetSettings on 20.
                uint errorKind = 0;
                // TaskTray Monitor log
                for (int i = 0; i < fileNameForCopy.Length; kindCount++, i++)
                {
                    // Each name in the copy list goes from the old folder to the same name in the
                    // new folder. The list includes DocMonitorSetting.xml and
                    // PrinterMonitorSetting.xml, which the conversions below depend on. Example:
                    // if only the third name, FaxSendLog.xml, fails, errorKind becomes 1 << 2 =
                    // 0x4.
                    CdtUpgradeResult ret = copyFile(oldPath + fileNameForCopy[i], currentPath + fileNameForCopy[i]);
                    switch (ret)
                    {
                        case CdtUpgradeResult.OK:
                            if (result.Result == UpgradeResultKinds.None)
                            {
                                result.Result = UpgradeResultKinds.OK;
                            }
                            break;
                        case CdtUpgradeResult.NG:
                            // A failed copy does not stop the loop; the remaining files are still
                            // tried and each failure adds its own bit.
                            result.Result = UpgradeResultKinds.NG;
                            errorKind |= (uint)(1 << kindCount);
                            break;
                        default:
                            break;
                    }
                }

                // Monitoring Target Information
                // ファイル定義情報：<MonitorTargetDefinition.xml>
                // Version2.1のアップグレードでは、既存パスのファイルが無いので処理対象外とする
                kindCount++;
                // The temp monitor list is copied for every earlier version except exactly "1.0".
                // The test is an exact string match, so "1.00" counts as a different version.
                if (oldVersion != VERSION_10)
                {
                    CdtUpgradeResult ret = copyFile(oldPath + TempMonitorFileList[0], currentPath + TempMonitorFileList[0]);
                    switch (ret)
                    {
                        case CdtUpgradeResult.OK:
                            if (result.Result == UpgradeResultKinds.None)
                            {
                                result.Result = UpgradeResultKinds.OK;
                            }
                            break;
                        case CdtUpgradeResult.NG:
                            result.Result = UpgradeResultKinds.NG;
                            errorKind |= (uint)(1 << kindCount);
                            break;
                        default:
                            break;
                    }
                }

                // Monitor Configuration
                // ver1.0以外は、
                // ファイル定義情報：<MonitorConfig.xml定義ファイル>
                // 項目：<MaxTarget>
                // 既定値の10のままで支援ツールでも情報を保持していない場合は、以下の値に置き換わるだけなので、コピー不要とする。
                // ver1.1:5
                // ver2.0:3
                kindCount++;
                // For the four listed versions this step is skipped entirely, and neither the
                // result nor bit 16 is touched.
                if (oldVersion != VERSION_10 && oldVersion != VERSION_11 && oldVersion != VERSION_20 && oldVersion != VERSION_30)
                {
                    // The helper repeats this version test and may still decline the copy when
                    // MaxTargets holds the old default of 10.
                    CdtUpgradeResult ret = updateMonitorConfigXml(oldPath + MonitorConfig[0], currentPath + MonitorConfig[0], oldVersion);
                    switch (ret)
                    {
                        case CdtUpgradeResult.OK:
                            if (result.Result == UpgradeResultKinds.None)
                            {
                                result.Result = UpgradeResultKinds.OK;
                            }
                            break;
                        case CdtUpgradeResult.NG:
                            result.Result = UpgradeResultKinds.NG;
                            errorKind |= (uint)(1 << kindCount);
                            break;
                        default:
                            break;
                    }
                }

                // Convert TaskTray Setting
                kindCount++;
                // Order matters here: the copy loop ran first, so if DocMonitorSetting.xml was
                // already copied from the old folder the destination exists and this conversion
                // returns None. The old-format TaskTraySetting.xml therefore only fills in a
                // settings file that was not copied. Failure sets bit 17, which is 0x20000.
                CdtUpgradeResult convResult = convertToDocumentMoniorSetting(oldPath + sourceFileNameForConvert[0], currentPath + destFileNameForConvert[0]);
                switch (convResult)
                {
                    case CdtUpgradeResult.OK:
                        if (result.Result == UpgradeResultKinds.None)
                        {
                            result.Result = UpgradeResultKinds.OK;
                        }
                        break;
                    case CdtUpgradeResult.NG:
                        result.Result = UpgradeResultKinds.NG;
                        errorKind |= (uint)(1 << kindCount);
                        // The warning prints the mask gathered so far, not only this step's bit.
                        m_logger.LogWarning("DocumentMonitor Convert Error errorcode=[0x{0:X4}]", errorKind);
                        break;
                    default:
                        break;
                }

                kindCount++;
                // Reads the same TaskTraySetting.xml again, this time for
                // PrinterMonitorSetting.xml. The same skip rule applies when the copy loop already
                // produced that file, and failure sets bit 18.
                convResult = convertToPrinterMoniorSetting(oldPath + sourceFileNameForConvert[0], currentPath + destFileNameForConvert[1]);
                switch (convResult)
                {
                    case CdtUpgradeResult.OK:
                        if (result.Result == UpgradeResultKinds.None)
                        {
                            result.Result = UpgradeResultKinds.OK;
                        }
                        break;
                    case CdtUpgradeResult.NG:
                        result.Result = UpgradeResultKinds.NG;
                        errorKind |= (uint)(1 << kindCount);
                        m_logger.LogWarning("PrinterMonitor Convert Error errorcode=[0x{0:X4}]", errorKind);
                        break;
                    default:
                        break;
                }

                // Gadgetフォルダ配下のコンフィグファイルとをコピー
                kindCount++;
                // Gadget files live in their own local app data folder, resolved the same way:
                // with the version for the old folder and without it for the current one.
                string oldGadFolder = CIwAppEnvironment.GetLocalAppDataPath("Gadget", LocaleType.Neutral, oldVersion);
                string newGadFolder = CIwAppEnvironment.GetLocalAppDataPath("Gadget", LocaleType.Neutral);
                // GadgetConfig.xml is a plain copy that folds into the result the same way as the
                // steps above, with failure bit 19.
                CdtUpgradeResult gResult = copyFile(oldGadFolder + gadgetConfigFileName, newGadFolder + gadgetConfigFileName);
                if (gResult == CdtUpgradeResult.OK)
                {
                    if (result.Result == UpgradeResultKinds.None)
                    {
                        result.Result = UpgradeResultKinds.OK;
                    }
                }
                else if (gResult == CdtUpgradeResult.NG)
                {
                    result.Result = UpgradeResultKinds.NG;
                    errorKind |= (uint)(1 << kindCount);
                    m_logger.LogWarning("Copy GadgetConfig Error errorcode=[0x{0:X4}]", errorKind);
                }


                // Gadget setting convert
                kindCount++;
                // GadgetSettings.xml is copied and then has its image paths rewritten; failure
                // sets bit 20, which is 0x100000.
                gResult = convertGadgetSetting(oldGadFolder + gadgetSettingFileName, newGadFolder + gadgetSettingFileName, oldVersion);
                if (gResult == CdtUpgradeResult.OK)
                {
                    if (result.Result == UpgradeResultKinds.None)
                    {
                        result.Result = UpgradeResultKinds.OK;
                    }
                }
                else if (gResult == CdtUpgradeResult.NG)
                {
                    result.Result = UpgradeResultKinds.NG;
                    errorKind |= (uint)(1 << kindCount);
                    m_logger.LogWarning("Convert GadgetSetting Error errorcode=[0x{0:X4}]", errorKind);
                }

                if (result.Result == UpgradeResultKinds.NG)
                {
                    // X4 pads to at least four hex digits but prints more when needed. Examples:
                    // only the first copy failing gives errorKind 1 and "0x0001". Only the gadget
                    // settings step failing gives 1 << 20 and "0x100000", and both together give
                    // "0x100001".
                    result.ErrorCode = "0x" + String.Format(CultureInfo.CurrentCulture, "{0:X4}", errorKind);
                }

                return result;
            }
            catch (Exception ex)
            {
                // Catches exceptions not handled inside the helpers, such as from resolving the
                // folders. Any bits already gathered in errorKind are not reported; the code is
                // always 0xFFFF.
                m_logger.LogErrorException(ex);
                result.Result = UpgradeResultKinds.NG;
                result.ErrorCode = "0xFFFF";
                return result;
            }
            finally
            {
                //--ログ出力-------------------------------------------------------
                m_logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().Name,
                    "{0}",
                    getResultString(result));
                //-----------------------------------------------------------------
            }
        }

        /// <summary>
        /// ファイルコピー
        /// </summary>
        /// <param name="i_oldFileFullPath">旧ファイルフルパス</param>
        /// <param name="i_newFileFullPath">新ファイルフルパス</param>
        /// <returns>コピー結果</returns>
        private CdtUpgradeResult copyFile(string i_oldFileFullPath, string i_newFileFullPath)
        {
            //--ログ出力--------------------------------------------------------------------
            m_logger.LogLocalFunctionStart(
                MethodInfo.GetCurrentMethod().Name,
                " i_oldFileFullPath=[{0}] i_newFileFullPath[{1}]",
                i_oldFileFullPath,
                i_newFileFullPath);
            //------------------------------------------------------------------------------
            CdtUpgradeResult ret = CdtUpgradeResult.None;
            // The skip rules come first: a missing source or an existing destination returns None
            // without writing, so a repeated upgrade does not overwrite files already present in
            // the new folder.
            try
            {
                if (!File.Exists(i_oldFileFullPath))
                {
                    m_logger.LogWarning("no file(" + i_oldFileFullPath + "). do nothing.");
                    return ret;
                }
                if (File.Exists(i_newFileFullPath))
                {
                    m_logger.LogWarning("current version file(" + i_newFileFullPath + ") already exists. do nothing.");
                    return ret;
                }
                // From here on, any exception from creating the folder or reading or writing the
                // file is logged and returned as NG instead of reaching the caller.
                try
                {
                    // The new file's folder is created when missing, including any missing
                    // parents, because both the XML writer and File.Copy need it to exist.
                    if (!Directory.Exists(Path.GetDirectoryName(i_newFileFullPath)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(i_newFileFullPath));
                    }

                    // The branch depends on the environment's previous version, not on the
                    // oldVersion passed to UpgradeUserData. It is parsed with the invariant
                    // culture so that "2.1" reads as 2.1 even where the decimal separator is a
                    // comma. If the text is missing or not a number, the copy fails with NG.
                    double previousVer;
                    if (Double.TryParse(CIwAppEnvironment.GetPreviousVersion(), NumberStyles.Number,
                                        NumberFormatInfo.InvariantInfo, out previousVer))
                    {
                        //　V3.0より前のファイルは宣言上の文字コードが実際の文字コード(UTF-8)と
                        //  不一致のため、UTF-8で保存し直す
                        if (previousVer < 3.0)
                        {
                            // For a previous version below 3.0 the file is parsed as XML and
                            // written back through a UTF-8 writer with indentation, not copied
                            // byte for byte. Any file that is not well-formed XML throws here and
                            // the step reports NG. Example: previous version "2.1" takes this
                            // path, and "3.0" goes to File.Copy.
                            XmlDocument xmlDocument = new XmlDocument();
                            xmlDocument.Load(i_oldFileFullPath);
                            // Disposing the writer at the end of the using block flushes and
                            // closes the new file before OK is returned.
                            using (XmlTextWriter xmlTextWriter = new XmlTextWriter(i_newFileFullPath, Encoding.UTF8))
                            {
                                xmlTextWriter.Formatting = Formatting.Indented;
                                xmlDocument.Save(xmlTextWriter);
                            }
                        }
                        else
                        {
                            // File.Copy without the overwrite flag throws if the destination
                            // appeared after the check above, and the catch then reports NG.
                            File.Copy(i_oldFileFullPath, i_newFileFullPath);
                        }
                        // OK covers both branches, so the caller does not learn whether the file
                        // was rewritten or copied.
                        ret = CdtUpgradeResult.OK;
                        return ret;
                    }
                    else
                    {
                        // Without a readable previous version the method cannot choose between
                        // rewriting and copying, so it writes nothing.
                        m_logger.LogError("not exist previousVersion");
                        ret = CdtUpgradeResult.NG;
                        return ret;
                    }
                }
                catch (Exception ex)
                {
                    m_logger.LogErrorException(ex);
                    ret = CdtUpgradeResult.NG;
                    return ret;
                }
            }
            finally
            {
                //--ログ出力-------------------------------------------------------
                m_logger.LogLocalFunctionEnd(
                    MethodInfo.GetCurrentMethod().Name,
                    " [{0}]",
                    ret);
                //-----------------------------------------------------------------
            }
        }

        /// <summary>
        /// <MonitorConfig.xml>最大監視デバイス数デフォルト値を変更
        /// </summary>
        /// <param name="i_oldFileFullPath">旧ファイルフルパス</param>
        /// <param name="i_newFileFullPath">新ファイルフルパス</param>
        /// <returns>コピー結果</returns>
        private CdtUpgradeResult updateMonitorConfigXml(string i_oldFileFullPath, string i_newFileFullPath, string i_oldVersion)
        {
            //--ログ出力--------------------------------------------------------------------
            m_logger.LogLocalFunctionStart(
                MethodInfo.GetCurrentMethod().Name,
                " i_oldFileFullPath=[{0}] i_newFileFullPath[{1}]",
                i_oldFileFullPath,
                i_newFileFullPath);
            //------------------------------------------------------------------------------
            CdtUpgradeResult ret = CdtUpgradeResult.None;
            try
            {
                // Uses the same skip rules as copyFile before reading anything, so an existing
                // MonitorConfig.xml in the new folder is left as is and None is returned.
                if (!File.Exists(i_oldFileFullPath))
                {
                    m_logger.LogWarning("no file(" + i_oldFileFullPath + "). do nothing.");
                    return ret;
                }
                if (File.Exists(i_newFileFullPath))
                {
                    m_logger.LogWarning("current version file(" + i_newFileFullPath + ") already exists. do nothing.");
                    return ret;
                }

                // Repeats the caller's version test. For "1.0", "1.1", "2.0" and "3.0" the XML is
                // not inspected and the file goes straight to copyFile.
                if (i_oldVersion != VERSION_10 && i_oldVersion != VERSION_11 && i_oldVersion != VERSION_20 && i_oldVersion != VERSION_30)
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.Load(i_oldFileFullPath);
                    XmlElement xmlRootElement = xmlDocument.DocumentElement;
                    if (xmlRootElement != null)
                    {
                        // Only a root named CDtMonitorConfig is searched; any other root, or one
                        // with no MaxTargets child, leads to a normal copy.
                        if (xmlRootElement.Name.Equals(MONITORCONFIG_ROOT_NODE))
                        {
                            if (xmlRootElement.HasChildNodes)
                            {
                                foreach (XmlNode node in xmlRootElement.ChildNodes)
                                {
                                    if (node.Name.Equals(MONITORCONFIG_MAXTARGETS_NODE))
                                    {
                                        int maxTargetNum;
                                        // The value is the element's last child cast to XmlText,
                                        // and TryParse uses the current culture. An empty element
                                        // has no child and a non-text last child fails the cast;
                                        // either exception is caught below as NG. Example:
                                        // <MaxTargets>10</MaxTargets> returns None and nothing is
                                        // copied, while <MaxTargets>20</MaxTargets> or a
                                        // non-numeric value breaks out and copies the file.
                                        if (int.TryParse(((XmlText)node.LastChild).Value, out maxTargetNum)
                                            && maxTargetNum == OLD_DEFAULT_MAXTARGETS_COUNT)
                                        {
                                            // Returning None leaves ret as None for the end log,
                                            // and the caller treats it as a skipped step rather
                                            // than a success.
                                            return CdtUpgradeResult.None;
                                        }
                                        // Only the first MaxTargets child is examined; any later
                                        // ones are ignored.
                                        break;
                                    }
                                }
                            }
                        }
                    }                    
                }

                // copyFile checks source and destination again and applies the same
                // previous-version rewrite, so its OK, NG or None becomes this method's result.
                ret = copyFile(i_oldFileFullPath, i_newFileFullPath);
                return ret;
            }
            catch (Exception ex)
            {
                m_logger.LogErrorException(ex);
                ret = CdtUpgradeResult.NG;
                return ret;
            }
            finally
            {
                //--ログ出力-------------------------------------------------------
                m_logger.LogLocalFunctionEnd(
                    MethodInfo.GetCurrentMethod().Name,
                    " [{0}]",
                    ret);
                //-----------------------------------------------------------------
            }
        }

        /// <summary>
        /// ドキュメント監視設定ファイル変換
        /// </summary>
        /// <param name="i_oldFileFullPath">旧ファイルフルパス</param>
        /// <param name="i_newFileFullPath">新ファイルフルパス</param>
        /// <returns>変換結果</returns>
        private CdtUpgradeResult convertToDocumentMoniorSetting(string i_oldFileFullPath, string i_newFileFullPath)
        {
            //--ログ出力--------------------------------------------------------------------
            m_logger.LogLocalFunctionStart(
                MethodInfo.GetCurrentMethod().Name,
                " i_oldFileFullPath=[{0}] i_newFileFullPath[{1}]",
                i_oldFileFullPath,
                i_newFileFullPath);
            //------------------------------------------------------------------------------
            CdtUpgradeResult ret = CdtUpgradeResult.None;
            try
            {
                // Skips with None when TaskTraySetting.xml is absent in the old folder or
                // DocMonitorSetting.xml already exists in the new one. The destination path is
                // used only for this check and for creating its folder; the settings handler below
                // is not given it.
                if (!File.Exists(i_oldFileFullPath))
                {
                    m_logger.LogWarning("no file(" + i_oldFileFullPath + "). do nothing.");
                    return ret;
                }
                if (File.Exists(i_newFileFullPath))
                {
                    m_logger.LogWarning("current version file(" + i_newFileFullPath + ") already exists. do nothing.");
                    return ret;
                }

                // フォルダ確認
                if (!Directory.Exists(Path.GetDirectoryName(i_newFileFullPath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(i_newFileFullPath));
                }

                // DocumentMonitor設定ファイル作成
                CDtSettigInfoHandler documentMonitorSettingHandler = new CDtSettigInfoHandler();
                // A fresh settings object supplies the value of any key that is missing from the
                // old file or fails to parse, because each key below is applied only when its
                // parse succeeds.
                DocumentMonitor.CDtTaskTraySettingInfo documentMonitorSettingInfo = new DocumentMonitor.CDtTaskTraySettingInfo();

                // TaskTraySetting.xmlから既存の設定ファイルを取得
                XmlDocument oldSetting = new XmlDocument();
                // A malformed old file throws from Load, and the step becomes NG without saving
                // anything.
                oldSetting.Load(i_oldFileFullPath);
                XmlElement rootElement = oldSetting.DocumentElement;
                if (rootElement != null)
                {
                    // When the root is not CDtTaskTraySettingInfo or has no children, nothing is
                    // read. The object is still saved below, so the new settings hold the fresh
                    // object's values and the step reports OK.
                    if (rootElement.Name.Equals(MONITORTOOLSETTING_ROOT_NODE))
                    {
                        if (rootElement.HasChildNodes)
                        {
                            // Each child is matched against the five document-monitor keys and
                            // unknown keys are ignored. If a key occurs more than once, the last
                            // occurrence that parses wins.
                            foreach (XmlNode node in rootElement.ChildNodes)
                            {
                                if (node.Name.Equals(SETTING_IS_MONITOR_NEWARRIVAL))
                                {
                                    // An empty element has no last child, so reading its value
                                    // throws and the whole conversion becomes NG. Boolean.TryParse
                                    // accepts True or False in any letter case.
                                    XmlText value = (XmlText)node.LastChild;
                                    if (Boolean.TryParse(value.Value, out bool parsedFlag))
                                    {
                                        documentMonitorSettingInfo.IsMonitorNewArrival = parsedFlag;
                                    }
                                }
                                if (node.Name.Equals(SETTING_IS_DISPLAY_NEWARRIVAL_ICON))
                                {
                                    XmlText value = (XmlText)node.LastChild;
                                    if (Boolean.TryParse(value.Value, out bool parsedFlag))
                                    {
                                        documentMonitorSettingInfo.IsDisplayNewArrivalIcon = parsedFlag;
                                    }
                                }
                                if (node.Name.Equals(SETTING_IS_NOTIFY_NEWARRIVAL))
                                {
                                    XmlText value = (XmlText)node.LastChild;
                                    if (Boolean.TryParse(value.Value, out bool parsedFlag))
                                    {
                                        documentMonitorSettingInfo.IsNotifyNewArrival = parsedFlag;
                                    }
                                }
                                if (node.Name.Equals(SETTING_MONITOR_INTAVAL))
                                {
                                    XmlText value = (XmlText)node.LastChild;
                                    // The interval is an integer parsed with the current thread
                                    // culture and copied as is, with no range check. A non-numeric
                                    // value leaves the fresh object's interval.
                                    if (Int32.TryParse(value.Value, NumberStyles.Integer, 
                                        Thread.CurrentThread.CurrentCulture, out int parsedInterval))
                                    {
                                        documentMonitorSettingInfo.MonitorIntaval = parsedInterval;
                                    }
                                }
                                if (node.Name.Equals(SETTING_IS_NOTIFY_NEWARRIVAL_DOCUMENTS))
                                {
                                    XmlText value = (XmlText)node.LastChild;
                                    if (Boolean.TryParse(value.Value, out bool parsedFlag))
                                    {
                                        documentMonitorSettingInfo.IsNotifyNewArrivalDocuments = parsedFlag;
                                    }
                                }
                            }
                        }

                    }
                }
                // ドキュメント監視設定ファイル作成
                documentMonitorSettingHandler.SaveSettingInfo(documentMonitorSettingInfo);
                // OK is set only after the save call returns; if saving throws, the catch reports
                // NG instead.
                ret = CdtUpgradeResult.OK;
                return ret;
            }
            catch (Exception ex)
            {
                m_logger.LogErrorException(ex);
                ret = CdtUpgradeResult.NG;
                return ret;
            }
            finally
            {
                //--ログ出力-------------------------------------------------------
                m_logger.LogLocalFunctionEnd(
                    MethodInfo.GetCurrentMethod().Name,
                    " [{0}]",
                    ret);
                //-----------------------------------------------------------------
            }
        }

        /// <summary>
        /// プリンタ監視設定ファイル変換
        /// </summary>
        /// <param name="i_oldFileFullPath">旧ファイルフルパス</param>
        /// <param name="i_newFileFullPath">新ファイルフルパス</param>
        /// <returns>変換結果</returns>
        private CdtUpgradeResult convertToPrinterMoniorSetting(string i_oldFileFullPath, string i_newFileFullPath)
        {
            //--ログ出力--------------------------------------------------------------------
            m_logger.LogLocalFunctionStart(
                MethodInfo.GetCurrentMethod().Name,
                " i_oldFileFullPath=[{0}] i_newFileFullPath[{1}]",
                i_oldFileFullPath,
                i_newFileFullPath);
            //------------------------------------------------------------------------------
            CdtUpgradeResult ret = CdtUpgradeResult.None;
            try
            {
                // Same skip rules as the document conversion, with PrinterMonitorSetting.xml as
                // the destination that must not exist yet.
                if (!File.Exists(i_oldFileFullPath))
                {
                    m_logger.LogWarning("no file(" + i_oldFileFullPath + "). do nothing.");
                    return ret;
                }
                if (File.Exists(i_newFileFullPath))
                {
                    m_logger.LogWarning("current version file(" + i_newFileFullPath + ") already exists. do nothing.");
                    return ret;
                }

                // フォルダ確認
                if (!Directory.Exists(Path.GetDirectoryName(i_newFileFullPath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(i_newFileFullPath));
                }

                // PrinterMonitor設定ファイル作成
                CDtSettingInfoHandler printerMonitorSettingHandler = new CDtSettingInfoHandler();
                PrinterMonitor.CDtTaskTraySettingInfo printerMonitorSettingInfo = new PrinterMonitor.CDtTaskTraySettingInfo();
                // The job and fax flags go into a separate info object that starts null and is
                // created when the first of its five keys parses. If none parses it stays null,
                // and the settings object keeps its own PrinterMonitorInfo.
                Gadget.CDtPrinterMonitorInfo printerInfo = null;

                // TaskTraySetting.xmlから既存の設定ファイルを取得
                XmlDocument oldSetting = new XmlDocument();
                oldSetting.Load(i_oldFileFullPath);
                XmlElement rootElement = oldSetting.DocumentElement;
                if (rootElement != null)
                {
                    if (rootElement.Name.Equals(MONITORTOOLSETTING_ROOT_NODE))
                    {
                        if (rootElement.HasChildNodes)
                        {
                            foreach (XmlNode node in rootElement.ChildNodes)
                            {
                                // IsMonitorDefaultPrinter and IsDisplayFaxAddress are set directly
                                // on the settings object; the five keys after them go into the
                                // printer info instead.
                                if (node.Name.Equals(SETTING_IS_MONITOR_DEFAULT_PRINTER))
                                {
                                    XmlText value = (XmlText)node.LastChild;
                                    if (Boolean.TryParse(value.Value, out bool parsedFlag))
                                    {
                                        printerMonitorSettingInfo.IsMonitorDefaultPrinter = parsedFlag;
                                    }
                                }
                                if (node.Name.Equals(SETTING_IS_DISPLAY_FAX_ADDRESS))
                                {
                                    XmlText value = (XmlText)node.LastChild;
                                    if (Boolean.TryParse(value.Value, out bool parsedFlag))
                                    {
                                        printerMonitorSettingInfo.IsDisplayFaxAddress = parsedFlag;
                                    }
                                }
                                if (node.Name.Equals(SETTING_IS_DISPLAY_JOB_STATUS_ICON))
                                {
                                    XmlText value = (XmlText)node.LastChild;
                                    if (Boolean.TryParse(value.Value, out bool parsedFlag))
                                    {
                                        // The same lazy creation appears in each of the next four
                                        // branches, so whichever key comes first creates the
                                        // object and later keys reuse it. Flags not found keep the
                                        // new object's values.
                                        if (printerInfo == null)
                                        {
                                            printerInfo = new Gadget.CDtPrinterMonitorInfo();
                                        }
                                        printerInfo.IsDisplayJobStatusIcon = parsedFlag;
                                    }
                                }
                                if (node.Name.Equals(SETTING_IS_DISPLAY_JOB_COMPLETION_ICON))
                                {
                                    XmlText value = (XmlText)node.LastChild;
                                    if (Boolean.TryParse(value.Value, out bool parsedFlag))
                                    {
                                        if (printerInfo == null)
                                        {
                                            printerInfo = new Gadget.CDtPrinterMonitorInfo();
                                        }
                                        printerInfo.IsDisplayJobCompletionIcon = parsedFlag;
                                    }
                                }
                                if (node.Name.Equals(SETTING_IS_NOTIFY_JOB_COMPLETION))
                                {
                                    XmlText value = (XmlText)node.LastChild;
                                    if (Boolean.TryParse(value.Value, out bool parsedFlag))
                                    {
                                        if (printerInfo == null)
                                        {
                                            printerInfo = new Gadget.CDtPrinterMonitorInfo();
                                        }
                                        printerInfo.IsNotifyJobCompletion = parsedFlag;
                                    }
                                }
                                if (node.Name.Equals(SETTING_IS_DISPLAY_FAX_RECIEVE))
                                {
                                    XmlText value = (XmlText)node.LastChild;
                                    if (Boolean.TryParse(value.Value, out bool parsedFlag))
                                    {
                                        if (printerInfo == null)
                                        {
                                            printerInfo = new Gadget.CDtPrinterMonitorInfo();
                                        }
                                        printerInfo.IsDisplayFaxRecieveIcon = parsedFlag;
                                    }
                                }
                                if (node.Name.Equals(SETTING_IS_NOTIFY_FAX_RECIEVE))
                                {
                                    XmlText value = (XmlText)node.LastChild;
                                    if (Boolean.TryParse(value.Value, out bool parsedFlag))
                                    {
                                        if (printerInfo == null)
                                        {
                                            printerInfo = new Gadget.CDtPrinterMonitorInfo();
                                        }
                                        printerInfo.IsNotifyFaxRecieve = parsedFlag;
                                    }
                                }

                            }
                            // The info is assigned only when at least one flag was read, and only
                            // inside the child-node branch. An old file without such keys
                            // therefore does not replace the settings object's PrinterMonitorInfo.
                            if (printerInfo != null)
                            {
                                printerMonitorSettingInfo.PrinterMonitorInfo = printerInfo;
                            }
                        }

                    }
                }
                // プリンタ設定ファイル作成
                printerMonitorSettingHandler.SaveSettingInfo(printerMonitorSettingInfo, true);
                // As in the document conversion, the settings are saved even when nothing was
                // read, and OK follows only if saving does not throw.
                ret = CdtUpgradeResult.OK;
                return ret;
            }
            catch (Exception ex)
            {
                m_logger.LogErrorException(ex);
                ret = CdtUpgradeResult.NG;
                return ret;
            }
            finally
            {
                //--ログ出力-------------------------------------------------------
                m_logger.LogLocalFunctionEnd(
                    MethodInfo.GetCurrentMethod().Name,
                    " [{0}]",
                    ret);
                //-----------------------------------------------------------------
            }
        }

        /// <summary>
        /// Gadget設定ファイル変換
        /// </summary>
        /// <param name="i_oldFileFullPath">旧ファイルフルパス</param>
        /// <param name="i_newFileFullPath">新ファイルフルパス</param>
        /// <param name="i_oldVersion">旧バージョン</param>
        /// <returns>変換結果</returns>
        private CdtUpgradeResult convertGadgetSetting(
            string i_oldFileFullPath,
            string i_newFileFullPath,
            string i_oldVersion)
        {
            //--ログ出力--------------------------------------------------------------------
            m_logger.LogLocalFunctionStart(
                MethodInfo.GetCurrentMethod().Name,
                " i_oldFileFullPath=[{0}] i_newFileFullPath[{1}]",
                i_oldFileFullPath,
                i_newFileFullPath);
            //------------------------------------------------------------------------------
            CdtUpgradeResult ret = CdtUpgradeResult.None;
            try
            {
                // Skips with None on a missing source or an existing destination before copyFile
                // is called. Because those checks have just passed, copyFile here can only return
                // OK or NG unless the files change in between.
                if (!File.Exists(i_oldFileFullPath))
                {
                    m_logger.LogWarning("no file(" + i_oldFileFullPath + "). do nothing.");
                    return ret;
                }
                if (File.Exists(i_newFileFullPath))
                {
                    m_logger.LogWarning("current version file(" + i_newFileFullPath + ") already exists. do nothing.");
                    return ret;
                }

                // フォルダ確認
                if (!Directory.Exists(Path.GetDirectoryName(i_newFileFullPath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(i_newFileFullPath));
                }

                // Gadget設定ファイルをコピー
                if (CdtUpgradeResult.NG == copyFile(i_oldFileFullPath, i_newFileFullPath))
                {
                    // A failed copy ends the step before any path rewriting.
                    ret = CdtUpgradeResult.NG;
                    return ret;
                }

                // ImageFilePathの修正

                // ImageFilePathで指定されているFolderPath
                string commonOldFolderPath = CIwAppEnvironment.GetCommonAppDataPath("Gadget", LocaleType.Neutral,
                                                                                    i_oldVersion) + @"\DeviceImages\";
                // Image paths are moved from the old version's common app data DeviceImages folder
                // to the current one. Both strings end with a backslash, so the StartsWith test
                // below matches only paths inside that folder and a file name can be appended
                // directly.
                string commonNewFolderPath = CIwAppEnvironment.GetCommonAppDataPath("Gadget", LocaleType.Neutral) +
                                             @"\DeviceImages\";

                // Gadget設定ファイルを開く
                XmlDocument gadgetSettinsXmlDoc = new XmlDocument();
                // If the load, the rewriting or the save throws, the step is NG. The copied
                // GadgetSettings.xml stays in the new folder, so a later run would skip it through
                // the existence check.
                try
                {
                    // The copy in the new folder is the file that gets edited; the old file is
                    // only read by copyFile.
                    CIwFile.Load(ref gadgetSettinsXmlDoc, i_newFileFullPath);
                    // Gadget情報のリストを取得
                    if (gadgetSettinsXmlDoc.DocumentElement != null)
                    {
                        // Only a GadgetList root is processed; any other root is saved back
                        // unchanged.
                        if (gadgetSettinsXmlDoc.DocumentElement.Name.Equals("GadgetList"))
                        {
                            if (gadgetSettinsXmlDoc.DocumentElement.HasChildNodes)
                            {
                                if (gadgetSettinsXmlDoc.DocumentElement != null)
                                {
                                    foreach (XmlNode gadgetNode in gadgetSettinsXmlDoc.DocumentElement.ChildNodes)
                                    {
                                        // Gadget1つずつ
                                        if (gadgetNode != null)
                                        {
                                            if (gadgetNode.Name.Equals("Gadget"))
                                            {
                                                XmlElement gadgetXmlElement = gadgetNode as XmlElement;
                                                if (gadgetXmlElement != null && gadgetXmlElement.HasChildNodes)
                                                {
                                                    // Every ImageFilePath child of each Gadget element
                                                    // is checked; other children and non-Gadget nodes
                                                    // are left alone.
                                                    foreach (XmlNode node in gadgetXmlElement.ChildNodes)
                                                    {
                                                        if (node.Name.Equals("ImageFilePath"))
                                                        {
                                                            // Empty paths and paths outside the old DeviceImages
                                                            // folder are kept, and the folder test ignores
                                                            // letter case.
                                                            if (!string.IsNullOrEmpty(node.InnerText))
                                                            {
                                                                //　Image のフォルダパスは変更が必要か
                                                                if (node.InnerText.StartsWith(commonOldFolderPath,
                                                                    StringComparison.OrdinalIgnoreCase))
                                                                {

                                                                    // Only the file name is kept, so any subfolder below
                                                                    // DeviceImages in the old path is not carried into
                                                                    // the new one.
                                                                    string orgFileName = Path.GetFileName(node.InnerText);

                                                                    // 変換対象の画像ファイル名を変換
                                                                    foreach (string fileNameKey in m_converFileNameTable.Keys)
                                                                    {
                                                                        // The rename table is scanned with a
                                                                        // case-insensitive compare and stops at the first
                                                                        // match. Example: "IR1133.PNG" matches the key
                                                                        // "iR1133.png" and becomes "iR image01.png", while a
                                                                        // name not in the table is kept.
                                                                        if (orgFileName.Equals(fileNameKey,
                                                                            StringComparison.OrdinalIgnoreCase))
                                                                        {
                                                                            orgFileName = m_converFileNameTable[fileNameKey];
                                                                            break;
                                                                        }
                                                                    }

                                                                    // The joined path is normalized, and the node is
                                                                    // changed only when that image exists in the new
                                                                    // folder; otherwise it keeps its old path. Example:
                                                                    // <old>\DeviceImages\iR1133.png becomes
                                                                    // <new>\DeviceImages\iR image01.png when that file
                                                                    // exists.
                                                                    string newFilePath = Path.GetFullPath(commonNewFolderPath + orgFileName);
                                                                    if (File.Exists(newFilePath))
                                                                    {
                                                                        node.InnerText = newFilePath;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Gadget設定ファイルを保存する
                    CIwFile.Save(gadgetSettinsXmlDoc, i_newFileFullPath);
                }
                catch (Exception ex)
                {
                    // Covers the load, the rewriting and the save of the copied file.
                    m_logger.LogErrorException(ex);
                    ret = CdtUpgradeResult.NG;
                    return ret;
                }

                // OK is returned whether or not any path was actually changed.
                ret = CdtUpgradeResult.OK;
                return ret;
            }
            catch (Exception ex)
            {
                m_logger.LogErrorException(ex);
                ret = CdtUpgradeResult.NG;
                return ret;
            }
            finally
            {
                //--ログ出力-------------------------------------------------------
                m_logger.LogLocalFunctionEnd(
                    MethodInfo.GetCurrentMethod().Name,
                    " [{0}]",
                    ret);
                //-----------------------------------------------------------------
            }
        }

        /// <summary>
        /// UpgradeResult情報を文字列として取得します。
        /// </summary>
        /// <param name="i_result">アップグレード結果情報。</param>
        /// <returns>アップグレード結果情報を示す文字列。</returns>
        private static string getResultString(CDtUpgradeResult i_result)
        {
            // Builds a one-line log summary such as "[CDtUpgradeResult
            // =(.Result=NG)(.ErrorCode=0x0004)]", or "[CDtUpgradeResult =null]" for a null
            // argument. 128 is only the starting capacity.
            StringBuilder str = new StringBuilder(128);
            str.Append("[CDtUpgradeResult =");
            if (i_result == null)
            {
                str.Append("null");
            }
            else
            {
                str.Append("(.Result=").Append(i_result.Result)
                    .Append(")");
                str.Append("(.ErrorCode=").Append(i_result.ErrorCode)
                    .Append(")");
            }
            str.Append("]");

            return str.ToString();
        }

        /// <summary>
        /// ログ出力オブジェクト。
        /// </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("Upg.Monitor");

        /// <summary>
        /// copy用ファイル一覧
        /// DocumentMonitorと共通化
        /// </summary>
        private readonly string[] fileNameForCopy = new[]{
            @"\NewDocLog.xml",  //ドキュメント監視ログ
            @"\PrintLog.xml",   //ドキュメント監視ログ
            @"\FaxSendLog.xml", //ドキュメント監視ログ
            @"\FaxReceiveLog.xml", //ドキュメント監視ログ
            @"\MonitorTargetDefinition.xml",
            @"\DocMonitorSetting.xml",  //ドキュメント監視設定
            @"\ImportLog.xml",  //ドキュメント監視ログ
            @"\PrinterMonitorSetting.xml",  //プリンタ監視設定
            @"\JobInfo.xml",    //ジョブモニタリング ジョブ情報
            @"\MonitorSetupPrinterList.ini",    //監視設定プリンタ 一覧
            @"\MonitorSetupHistory.ini",    //監視設定 接続履歴
            @"\AutoExecutionFolderList.xml",    // 指定ファイル取得
            @"\AutoExecutionFileList.xml",      // 指定ファイル取得
            @"\AutoExecutionLog.xml"            // 指定ファイル取得
        };

        /// <summary>
        /// Copy temp Monitor file list
        /// </summary>
        private readonly string[] TempMonitorFileList = new[]{
            @"\TempMonitorFileList.xml" //ドキュメント監視設定
        };

        /// <summary>
        /// TaskTray Monitor Config file
        /// </summary>
        private readonly string[] MonitorConfig = new[]{
            @"\MonitorConfig.xml" //ドキュメント監視設定
        };
        /// <summary>
        /// copy用ファイル（Convert専用：以降バージョンでは使用されない
        /// </summary>
        private readonly string[] sourceFileNameForConvert = new[]
        {
            @"\TaskTraySetting.xml" //設定
        };
        /// <summary>
        /// convert出力先ファイル
        /// </summary>
        private readonly string[] destFileNameForConvert = new[]
        {
            @"\DocMonitorSetting.xml", //ドキュメント監視設定
            @"\PrinterMonitorSetting.xml" //プリンタ監視設定
        };

        /// <summary>
        /// Gadgetフォルダのconfigファイル名
        /// </summary>
        private readonly string gadgetConfigFileName = @"\GadgetConfig.xml";

        /// <summary>
        /// gadget設定ファイル
        /// </summary>
        private readonly string gadgetSettingFileName = @"\GadgetSettings.xml";

        /// <summary>
        /// convert時のファイル名変換リスト
        /// key:変換前のファイル名
        /// value:変換後のファイル名
        /// （モデル追加のタイミングで手動で登録を行うようにする）
        /// </summary>
        private Dictionary<string, string> m_converFileNameTable = 
            new Dictionary<string, string>()
            {
                // 　iR版のV2.1のデータDBではiR1133.pngではなく、iR image01.png を指定していた
                { "iR1133.png", "iR image01.png" }
            };

        #region Inner Classes

        /// <summary>
        /// Upgrade結果
        /// </summary>
        private enum CdtUpgradeResult
        {
            /// <summary>
            /// UpgradeUserData leaves its overall result unchanged for this value, so a step with
            /// nothing to do counts neither as success nor as failure.
            /// </summary>
            None = 0,       //未実施
            OK,             //成功
            NG              //失敗
        };

        #endregion
    }
}
