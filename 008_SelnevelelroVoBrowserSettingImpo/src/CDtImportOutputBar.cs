/*
 * Imports user-defined output bar buttons from a work folder into the current user's XML files,
 * along with the optional mail PDF setting, custom glossary and work icon files. Each run first
 * loads the source files into root-node fields and any existing target documents. It then drops
 * source buttons that already match target buttons, checks the button count limit, and asks the
 * user about overwriting mail and glossary settings. Finally it writes the merged documents back.
 * ImportUserData does this in one call; the ribbon path splits it into Check, which records
 * old-to-new ID mappings and keeps the loaded state on the instance, and Update, which writes
 * using that state. ImportUserData and Update clear the shared fields in their finally blocks but
 * Check does not, so Check must precede Update on the same instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Configuration.Import;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;
using Selnevel.elroVo.Library.UI;
using System.Windows;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Browser.SettingImport
{
    /// <summary>
    /// 出力バーベースのインポート処理クラスです。
    /// </summary>
    public class CDtImportOutputBar
    {
        #region 定数宣言

        #endregion

        #region フィールド
        #region 読込XML
        /// <summary>
        /// ユーザー定義出力バー一覧XMLのインポート元ルートノード
        /// アクション一覧XMLのインポート元ルートノード
        /// </summary>
        private XmlNode m_sourceUserOutputBarRootNode;
        /// <summary>
        /// ユーザー定義出力バー一覧XMLの複製元ルートノード
        /// アクション一覧XMLの複製元ルートノード
        /// </summary>
        private XmlNode m_cloneSourceUserOutputBarRootNode;
        /// <summary>
        /// メールPDF変換設定XMLのインポート元ルートノード
        /// </summary>
        private XmlNode m_sourceMailPdfSettingRootNode;
        /// <summary>
        /// カスタム用語集XMLのインポート元ルートノード
        /// </summary>
        private XmlNode m_sourceCustomGlossaryRootNode;
        /// <summary>
        /// 作業アイコン一覧XMLのインポート元ルートノード
        /// </summary>
        private XmlNode m_sourceWorkIconListRootNode;
        #endregion

        #region 書込XML
        /// <summary>
        /// ユーザー定義出力バー一覧の書込先ファイルパス
        /// </summary>
        private string m_targetUserOutputBarListXmlPath;
        /// <summary>
        /// メールPDF変換設定XMLの書込先ファイルパス
        /// </summary>
        private string m_targetMailPdfSettingXmlPath;
        /// <summary>
        /// カスタム用語集XMLの書込先ファイルパス
        /// </summary>
        private string m_targetCustomGlossaryXmlPath;
        /// <summary>
        /// 作業アイコン一覧XMLの書込先ファイルパス
        /// </summary>
        private string m_targetWorkIconListXmlPath;
        /// <summary>
        /// ユーザー定義出力バー一覧書込XML
        /// </summary>
        private XmlDocument m_targetUserOutputBarListXml;
        /// <summary>
        /// メールPDF変換設定XML
        /// </summary>
        private XmlDocument m_targetMailPdfSettingXml;
        /// <summary>
        /// カスタム用語集XML
        /// </summary>
        private XmlDocument m_targetCustomGlossaryXml;
        /// <summary>
        /// 作業アイコン一覧XML
        /// </summary>
        private XmlDocument m_targetWorkIconListXml;
        #endregion

        #region フラグ・変数
        /// <summary>
        /// ユーザー定義出力バー一覧XMLファイルのバージョン値
        /// </summary>
        private string m_userOutputBarListXmlVersion = string.Empty;
        /// <summary>
        /// メールPDF変換設定XMLファイルのバージョン値
        /// </summary>
        private string m_mailPdfSettingXmlVersion = string.Empty;
        /// <summary>
        /// Mailのみ上書きを確認したかどうかを表すフラグ
        /// </summary>
        private bool m_isConfirmedOverwriteMail;
        /// <summary>
        /// メール用作業アイコンを更新したかどうかを表すフラグ
        /// </summary>
        private bool m_isUpdatedWorkIconMail;
        #endregion
        #endregion

        #region コンストラクタ

        #endregion

        #region 入力支援バインドオブジェクトクラス

        #endregion

        #region デリゲート

        #endregion

        #region 入力支援

        #endregion

        #region 表示ラベル

        #endregion

        #region フィールドアクセサ

        #endregion

        #region プロパティ

        #endregion

        #region publicメソッド
        /// <summary>
        /// ユーザー定義データのインポート処理を行います。
        /// </summary>
        /// <param name="i_workFolderPath">インポート対象のファイルが格納されているディレクトリの絶対パス</param>
        /// <param name="i_ownerWindow">メッセージボックスのオーナーウィンドウ</param>
        /// <returns>結果情報</returns>
        internal CDtImportResult ImportUserData(string i_workFolderPath, Window i_ownerWindow)
        {
            // The result starts as NG, and every early return leaves it NG with Error and
            // MessageData set by the failing step. Only the assignment after a successful write
            // makes it OK. Because the result is created as the base type, the as cast in
            // checkDuplicatedAndRemove yields null, so the plain duplicate handling runs instead
            // of the ribbon branch.
            CDtImportResultEx result = new CDtImportResultEx(DtImportResultKinds.NG);

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0}", i_workFolderPath);

                // インポート元のXMLファイルをロードします。
                if (!this.setSourceXmlRootNode(ref result, i_workFolderPath))
                {
                    // A missing UserOutputBarList.xml, or an unsupported version of any loaded
                    // file, ends the import here. The finally block still clears state and shows
                    // the message that setSourceXmlRootNode stored.
                    return result;
                }

                // インポート先のXMLファイルをロードします。
                this.setTargetXml();

                // 同じ内容の出力ボタンが存在する場合は取り込み対象から除外します。
                if (!this.checkDuplicatedAndRemove(ref result, i_ownerWindow))
                {
                    // Reached when the user answers No to the Mail overwrite question. Error is
                    // Cancel, so the finally block shows no further message box.
                    return result;
                }

                // 個数制限チェック
                if (!this.checkMaxCount(ref result))
                {
                    // The remaining source buttons plus the existing target buttons exceed the
                    // configured maximum. No file has been written at this point.
                    return result;
                }

                // 関連ファイルの有無チェック
                if (!this.checkRelatedXml(ref result, i_ownerWindow))
                {
                    // Either confirmation in checkRelatedXml was answered No. Like the other early
                    // returns, this happens before any target file is saved, so nothing on disk
                    // changes.
                    return result;
                }

                // インポート先のXMLファイルへ書き込みます。
                this.updateTargetXml(i_ownerWindow);

                // Reached only after updateTargetXml returned without throwing.
                // updateTargetXml(Window) passes a null check result, so every imported button
                // received a newly generated ID.
                result.Result = DtImportResultKinds.OK;
            }
            catch (IOException e)
            {
                // IOException is caught before the general handler so that file access problems
                // get IOError and their own error code property. Files saved by updateTargetXml
                // before the exception stay saved, because each file is written as its step
                // finishes.
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtImportResultKinds.NG;
                result.Error = DtImportErrorType.IOError;
                result.MessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SIE_0015",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("091"));
            }
            catch (Exception e)
            {
                // Every other exception is reported as Failed, with a different error code
                // property than the IO case.
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtImportResultKinds.NG;
                result.Error = DtImportErrorType.Failed;
                result.MessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SIE_0015",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
            }
            finally
            {
                // Clearing the loaded nodes, documents and both flags lets the same instance run
                // another import without stale state. The path and version string fields are not
                // cleared here; they are set again on the next load.
                this.m_sourceUserOutputBarRootNode = null;
                this.m_cloneSourceUserOutputBarRootNode = null;
                this.m_sourceMailPdfSettingRootNode = null;
                this.m_sourceCustomGlossaryRootNode = null;
                this.m_sourceWorkIconListRootNode = null;
                this.m_targetMailPdfSettingXml = null;
                this.m_targetUserOutputBarListXml = null;
                this.m_targetCustomGlossaryXml = null;
                this.m_targetWorkIconListXml = null;
                this.m_isConfirmedOverwriteMail = false;
                this.m_isUpdatedWorkIconMail = false;

                // Cancel is excluded because the user has already answered a question. Every other
                // NG outcome produces exactly one error message box here.
                if (result.Result == DtImportResultKinds.NG &&
                    result.Error != DtImportErrorType.Cancel)
                {
                    // Covers a step that returned NG without setting MessageData, so the user
                    // still gets a message and the result carries Failed.
                    if (result.MessageData == null)
                    {
                        CDtDefines.Logger.LogError("Unexpected error.");
                        result.Error = DtImportErrorType.Failed;
                        result.MessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SIE_0015",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("111"));
                    }

                    // インポートを失敗したら、エラーメッセージを表示する
                    CDtComponentImportImpl.ShowMessageBox(i_ownerWindow, result.MessageData);
                }

                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(),
                    "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ユーザー定義データのインポートの実行可否を判定します。
        /// </summary>
        /// <param name="i_idList">元のID値リスト</param>
        /// <param name="i_workFolderPath">インポート対象のファイルが格納されているディレクトリの絶対パス</param>
        /// <param name="i_ownerWindow">メッセージボックスのオーナーウィンドウ</param>
        /// <returns>結果情報</returns>
        [CLSCompliant(false)]
        public CDtImportResultExForOutputBar Check(IList<string> i_idList, string i_workFolderPath, Window i_ownerWindow)
        {
            // The null check runs before the try block, so this exception reaches the caller
            // without being logged and without a message box.
            if (i_idList == null)
            {
                throw new ArgumentNullException("i_idList");
            }

            // The result keeps i_idList as OriginalIdList and collects the mapping from each
            // selected source ID to the ID it will have in the target list. Update reads that
            // mapping later through GetId.
            CDtImportResultExForOutputBar result = new CDtImportResultExForOutputBar(DtImportResultKinds.NG, i_idList);

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1}", i_idList.Count, i_workFolderPath);

                // setResult refers to the same object as result; it exists only because the
                // private steps take the base type by ref. Since its runtime type is
                // CDtImportResultExForOutputBar, checkDuplicatedAndRemove takes the ribbon branch.
                CDtImportResultEx setResult = result;

                // インポート元のXMLファイルをロードします。
                if (!this.setSourceXmlRootNode(ref setResult, i_workFolderPath))
                {
                    // Check never writes files. Returning here leaves whatever fields were loaded
                    // so far on the instance, because Check's finally block does not reset them.
                    return result;
                }

                // インポート先のXMLファイルをロードします。
                this.setTargetXml();

                // 同じ内容の出力ボタンが存在する場合は取り込み対象から除外します。
                if (!this.checkDuplicatedAndRemove(ref setResult, i_ownerWindow))
                {
                    return result;
                }

                // 個数制限チェック
                if (!this.checkMaxCount(ref setResult))
                {
                    return result;
                }

                // 関連ファイルの有無チェック
                if (!this.checkRelatedXml(ref setResult, i_ownerWindow))
                {
                    return result;
                }

                // Success deliberately leaves the source and target state loaded on this instance.
                // EqualsOutputButton and Update read that state, so Update must be called on this
                // same instance after Check returns OK.
                result.Result = DtImportResultKinds.OK;
            }
            catch (IOException e)
            {
                // Same error split as ImportUserData, but with its own error code properties, so
                // Check failures can be told apart from import failures.
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtImportResultKinds.NG;
                result.Error = DtImportErrorType.IOError;
                result.MessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SIE_0015",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("191"));
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtImportResultKinds.NG;
                result.Error = DtImportErrorType.Failed;
                result.MessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SIE_0015",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("201"));
            }
            finally
            {
                // Unlike the other two public methods, this block resets no state. A failed Check
                // keeps its fields populated until ImportUserData or Update clears them.
                if (result.Result == DtImportResultKinds.NG &&
                    result.Error != DtImportErrorType.Cancel)
                {
                    if (result.MessageData == null)
                    {
                        CDtDefines.Logger.LogError("Unexpected error.");
                        result.Error = DtImportErrorType.Failed;
                        result.MessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SIE_0015",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("211"));
                    }

                    // 判別処理を失敗したら、エラーメッセージを表示する
                    CDtComponentImportImpl.ShowMessageBox(i_ownerWindow, result.MessageData);
                }

                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(),
                    "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 出力ボタンデータの一致判定を行います。
        /// </summary>
        /// <param name="i_sourceId">元のID値</param>
        /// <param name="i_targetId">先のID値</param>
        /// <returns></returns>
        public bool EqualsOutputButton(string i_sourceId, string i_targetId)
        {
            // Compares one source button with one target button by ID, using the same rules as
            // duplicate detection. Both lookups depend on the nodes loaded by Check. Before Check,
            // or after ImportUserData or Update has cleared them, the lookups return null and the
            // answer is false.
            bool result = false;

            // The as cast yields null for a node that is not an element, which is treated the same
            // as a missing button.
            XmlElement sourceButton = this.getSourceButtonNode(i_sourceId) as XmlElement;
            XmlNode targetButtonNode = this.getTargetButtonNode(i_targetId);

            if (sourceButton != null && targetButtonNode != null)
            {
                string sourceButtonFunctionName = sourceButton.GetAttribute("functionName");
                // The source function name selects the comparison rules: Display is ignored only
                // for Mail, and EditProperty matches properties by name. Unlike
                // getEqualsTargetOutputButtonNode, this method does not compare the two function
                // names.
                result = CDtImportOutputBar.equalsOutputButtonNode(sourceButton, sourceButtonFunctionName, targetButtonNode);
            }

            return result;
        }
        /// <summary>
        /// ユーザー定義データのインポートの実行処理を行います。
        /// </summary>
        /// <param name="i_checkResult">Check結果</param>
        /// <param name="i_ownerWindow">メッセージボックスのオーナーウィンドウ</param>
        /// <returns>結果情報</returns>
        [CLSCompliant(false)]
        public CDtImportResult Update(CDtImportResultExForOutputBar i_checkResult, Window i_ownerWindow)
        {
            // Update does no loading or checking of its own. It writes using the source and target
            // fields and the ID mapping that a preceding successful Check left behind.
            CDtImportResultEx result = new CDtImportResultEx(DtImportResultKinds.NG);

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1}", i_checkResult);

                // インポート先のXMLファイルへ書き込みます。
                this.updateTargetXml(i_checkResult, i_ownerWindow);

                // OK means every target write finished. The finally block below then clears the
                // state that Check had kept.
                result.Result = DtImportResultKinds.OK;
            }
            catch (IOException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtImportResultKinds.NG;
                result.Error = DtImportErrorType.IOError;
                result.MessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SIE_0015",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("291"));
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtImportResultKinds.NG;
                result.Error = DtImportErrorType.Failed;
                result.MessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SIE_0015",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("301"));
            }
            finally
            {
                // Same reset as in ImportUserData, so a later Check on this instance starts from
                // empty fields.
                this.m_sourceUserOutputBarRootNode = null;
                this.m_cloneSourceUserOutputBarRootNode = null;
                this.m_sourceMailPdfSettingRootNode = null;
                this.m_sourceCustomGlossaryRootNode = null;
                this.m_sourceWorkIconListRootNode = null;
                this.m_targetMailPdfSettingXml = null;
                this.m_targetUserOutputBarListXml = null;
                this.m_targetCustomGlossaryXml = null;
                this.m_targetWorkIconListXml = null;
                this.m_isConfirmedOverwriteMail = false;
                this.m_isUpdatedWorkIconMail = false;

                if (result.Result == DtImportResultKinds.NG &&
                    result.Error != DtImportErrorType.Cancel)
                {
                    if (result.MessageData == null)
                    {
                        CDtDefines.Logger.LogError("Unexpected error.");
                        result.Error = DtImportErrorType.Failed;
                        result.MessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SIE_0015",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("311"));
                    }

                    // インポートを失敗したら、エラーメッセージを表示する
                    CDtComponentImportImpl.ShowMessageBox(i_ownerWindow, result.MessageData);
                }

                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(),
                    "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region privateメソッド
        /// <summary>
        /// インポート元のXMLファイルをロードします。
        /// </summary>
        /// <param name="o_importResult"> 処理の可否</param>
        /// <param name="i_workFolderPath"> 一時作業フォルダ</param>
        /// <returns>処理成否</returns>
        private bool setSourceXmlRootNode(ref CDtImportResultEx o_importResult, string i_workFolderPath)
        {
            // The user output bar list is the only required input. Each other source file below is
            // optional, and its root field stays null when the file is absent.
            string userOutputBarListXmlPath = Path.Combine(i_workFolderPath, "UserOutputBarList.xml");
            if (!File.Exists(userOutputBarListXmlPath))
            {
                CDtDefines.Logger.LogError("Import xml not exists. xml={0}", userOutputBarListXmlPath);
                o_importResult.Result = DtImportResultKinds.NG;
                o_importResult.Error = DtImportErrorType.Failed;
                o_importResult.MessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SIE_0015",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                // Missing-file failures are reported as Failed, while version problems below are
                // reported as VersionError with a different message id.
                return false;
            }

            XmlDocument userOutputBarListXmlDocument = new XmlDocument();
            CDtComponentImportImpl.LoadXml(ref userOutputBarListXmlDocument, userOutputBarListXmlPath, false);
            // The version field is preset to the current version and passed by ref to
            // GetImportSourceRootNode. Whatever value it holds afterwards is the one the failure
            // log reports.
            this.m_userOutputBarListXmlVersion = CDtSettingImportExportConstants.USER_OUTPUTBAR_LIST_XML_VERSION_NOW;
            this.m_sourceUserOutputBarRootNode = CDtCompatibleUtility.GetImportSourceRootNode(userOutputBarListXmlDocument,
                CDtSettingImportExportConstants.UserOutputBarListXmlVersionList,
                ref this.m_userOutputBarListXmlVersion) as XmlNode;

            // A null root means the document was not accepted against the supported version list.
            // The import stops before any other file is read.
            if (this.m_sourceUserOutputBarRootNode == null)
            {
                CDtDefines.Logger.LogError(
                    "Not supported version. xml={0} value={1}",
                    "UserOutputBarList.xml",
                    this.m_userOutputBarListXmlVersion);
                o_importResult.Result = DtImportResultKinds.NG;
                o_importResult.Error = DtImportErrorType.VersionError;
                o_importResult.MessageData =
                    CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_SIE_0014",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                return false;
            }

            // インポートファイルの元のXmlNode情報をコピー
            this.m_cloneSourceUserOutputBarRootNode = this.m_sourceUserOutputBarRootNode.Clone();

            // メールPDF変換設定XMLの本体ファイルをロードします。
            string mailPdfSettingXmlPath = Path.Combine(i_workFolderPath,
                CDtBrowserDataFileConstants.USER_SETTINGS_MAIL_PDF_XML_FILE_NAME);
            // The mail PDF setting file is optional. When present, it goes through the same
            // version-list check as the button list, using its own version field.
            if (File.Exists(mailPdfSettingXmlPath))
            {
                XmlDocument mailPdfSettingXmlDocument = new XmlDocument();
                CDtComponentImportImpl.LoadXml(ref mailPdfSettingXmlDocument, mailPdfSettingXmlPath, false);
                this.m_mailPdfSettingXmlVersion = CDtSettingImportExportConstants.MAIL_PDF_SETTING_XML_VERSION_NOW;
                this.m_sourceMailPdfSettingRootNode = CDtCompatibleUtility.GetImportSourceRootNode(mailPdfSettingXmlDocument,
                    CDtSettingImportExportConstants.MailPdfSettingXmlVersionList,
                    ref this.m_mailPdfSettingXmlVersion) as XmlNode;

                if (this.m_sourceMailPdfSettingRootNode == null)
                {
                    CDtDefines.Logger.LogError(
                        "Not supported version. xml={0} value={1}",
                        CDtBrowserDataFileConstants.USER_SETTINGS_MAIL_PDF_XML_FILE_NAME,
                        this.m_mailPdfSettingXmlVersion);
                    o_importResult.Result = DtImportResultKinds.NG;
                    o_importResult.Error = DtImportErrorType.VersionError;
                    o_importResult.MessageData =
                        CDtBrowserMessageBoxHelper.GetMessageData(
                            "MG_SIE_0014",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
                    return false;
                }
            }

            // The glossary and work icon files are checked against the fixed version "1.0" rather
            // than a version list, and their failure logs report that constant.
            string customGlossaryXmlPath = Path.Combine(i_workFolderPath,
                CDtBrowserDataFileConstants.USER_SETTINGS_CUSTOM_GLOSSARY_XML_FILE_NAME);

            // カスタム用語集XMLの本体ファイルをロードします。
            if (File.Exists(customGlossaryXmlPath))
            {
                XmlDocument customGlossaryXmlDocument = new XmlDocument();
                CDtComponentImportImpl.LoadXml(ref customGlossaryXmlDocument, customGlossaryXmlPath, false);
                this.m_sourceCustomGlossaryRootNode = CDtCompatibleUtility.GetImportSourceRootNode(
                    customGlossaryXmlDocument, "1.0") as XmlNode;

                if (this.m_sourceCustomGlossaryRootNode == null)
                {
                    CDtDefines.Logger.LogError(
                        "Not supported version. xml={0} value={1}",
                        CDtBrowserDataFileConstants.USER_SETTINGS_CUSTOM_GLOSSARY_XML_FILE_NAME,
                        "1.0");
                    o_importResult.Result = DtImportResultKinds.NG;
                    o_importResult.Error = DtImportErrorType.VersionError;
                    o_importResult.MessageData =
                        CDtBrowserMessageBoxHelper.GetMessageData(
                            "MG_SIE_0014",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
                    return false;
                }
            }

            // WorkIconList.xml holds the work icon buttons that getSourceButtonNode searches for
            // any ID that IsWorkIcon accepts.
            string workIconListXmlPath = Path.Combine(i_workFolderPath, "WorkIconList.xml");

            // 作業アイコン一覧XMLの本体ファイルをロードします。
            if (File.Exists(workIconListXmlPath))
            {
                XmlDocument workIconListXmlDocument = new XmlDocument();
                CDtComponentImportImpl.LoadXml(ref workIconListXmlDocument, workIconListXmlPath, false);
                this.m_sourceWorkIconListRootNode = CDtCompatibleUtility.GetImportSourceRootNode(
                    workIconListXmlDocument, "1.0") as XmlNode;

                if (this.m_sourceWorkIconListRootNode == null)
                {
                    CDtDefines.Logger.LogError(
                        "Not supported version. xml={0} value={1}",
                        "WorkIconList.xml",
                        "1.0");
                    o_importResult.Result = DtImportResultKinds.NG;
                    o_importResult.Error = DtImportErrorType.VersionError;
                    o_importResult.MessageData =
                        CDtBrowserMessageBoxHelper.GetMessageData(
                            "MG_SIE_0014",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
                    return false;
                }
            }

            // At this point the button list root and its clone are set. Each optional root is set
            // exactly when its file existed and passed the version check.
            return true;
        }

        /// <summary>
        /// インポート先のXMLファイルをロードします。
        /// </summary>
        private void setTargetXml()
        {
            // A target document stays null when its file does not exist. Later steps treat a null
            // target as empty, and updateTargetXml builds a new document in its place.
            this.m_targetUserOutputBarListXmlPath = Path.Combine(CDtOutputBarCommon.GetUserOutputBarDataFolderPath(),
                "UserOutputBarList.xml");

            // ユーザー定義出力バー一覧XMLの本体ファイルをロードします。
            if (File.Exists(this.m_targetUserOutputBarListXmlPath))
            {
                this.m_targetUserOutputBarListXml = new XmlDocument();
                CDtComponentImportImpl.LoadXml(ref this.m_targetUserOutputBarListXml, this.m_targetUserOutputBarListXmlPath, true);
            }

            // The mail PDF and glossary targets are resolved only when a matching source was
            // loaded; otherwise their path fields are not reassigned. The button list and work
            // icon targets are always resolved.
            if (this.m_sourceMailPdfSettingRootNode != null)
            {
                this.m_targetMailPdfSettingXmlPath = Path.Combine(
                    CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath,
                    CDtBrowserDataFileConstants.USER_SETTINGS_MAIL_PDF_XML_FILE_PATH);

                // メールPDF変換設定XMLの本体ファイルをロードします。
                if (File.Exists(this.m_targetMailPdfSettingXmlPath))
                {
                    this.m_targetMailPdfSettingXml = new XmlDocument();
                    CDtComponentImportImpl.LoadXml(ref this.m_targetMailPdfSettingXml, this.m_targetMailPdfSettingXmlPath, true);
                }
            }

            if (this.m_sourceCustomGlossaryRootNode != null)
            {
                this.m_targetCustomGlossaryXmlPath = Path.Combine(
                    CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath,
                    CDtBrowserDataFileConstants.USER_SETTINGS_CUSTOM_GLOSSARY_XML_FILE_PATH);

                // カスタム用語集XMLの本体ファイルをロードします。
                if (File.Exists(this.m_targetCustomGlossaryXmlPath))
                {
                    this.m_targetCustomGlossaryXml = new XmlDocument();
                    CDtComponentImportImpl.LoadXml(ref this.m_targetCustomGlossaryXml, this.m_targetCustomGlossaryXmlPath, true);
                }
            }

            // The work icon target lives in the same output bar data folder as the button list.
            this.m_targetWorkIconListXmlPath = Path.Combine(CDtOutputBarCommon.GetUserOutputBarDataFolderPath(),
                "WorkIconList.xml");

            // 作業アイコン一覧XMLの本体ファイルをロードします。
            if (File.Exists(this.m_targetWorkIconListXmlPath))
            {
                this.m_targetWorkIconListXml = new XmlDocument();
                CDtComponentImportImpl.LoadXml(ref this.m_targetWorkIconListXml, this.m_targetWorkIconListXmlPath, true);
            }
        }

        /// <summary>
        /// Routes an ID to the work icon source, or otherwise to the clone of the button list
        /// source. Ribbon lookups by ID therefore read the clone, not the working root that
        /// checkDuplicatedAndRemoveForRibbon empties and refills.
        /// </summary>
        private XmlNode getSourceButtonNode(string i_id)
        {
            if (CDtOutputBarCheckCommon.IsWorkIcon(i_id))
            {
                return CDtImportOutputBar.getOutputButtonNode(this.m_sourceWorkIconListRootNode, false, i_id);
            }

            return CDtImportOutputBar.getOutputButtonNode(this.m_cloneSourceUserOutputBarRootNode, false, i_id);
        }

        /// <summary>
        /// Same routing for the targets. These are whole documents, so getOutputButtonNode is told
        /// to use an absolute path.
        /// </summary>
        private XmlNode getTargetButtonNode(string i_id)
        {
            if (CDtOutputBarCheckCommon.IsWorkIcon(i_id))
            {
                return CDtImportOutputBar.getOutputButtonNode(this.m_targetWorkIconListXml, true, i_id);
            }

            return CDtImportOutputBar.getOutputButtonNode(this.m_targetUserOutputBarListXml, true, i_id);
        }

        /// <summary>
        /// Finds the ID element whose text equals i_id and returns its parent, the OutputButton.
        /// With a root node the path is relative (OutputButton/ID[...]); with a document it is
        /// prefixed by /OutputButtons/. A null container, as when a file was not loaded, gives null
        /// instead of an exception.
        /// </summary>
        private static XmlNode getOutputButtonNode(XmlNode i_xmlNode, bool i_isAbsolute, string i_id)
        {
            if (i_xmlNode == null)
            {
                return null;
            }

            // IDで検索したノードを返却する
            string xpath = "OutputButton/ID[text()=" + CDtImportOutputBar.toXPathLiteral(i_id) + "]";
            if (i_isAbsolute)
            {
                xpath = "/OutputButtons/" + xpath;
            }

            // SelectSingleNode returns only the first match, so when two buttons share an ID, the
            // earlier one in document order wins.
            XmlNode idNode = i_xmlNode.SelectSingleNode(xpath);
            if (idNode != null)
            {
                return idNode.ParentNode;
            }

            return null;
        }

        /// <summary>
        /// 文字列をXPathの文字列リテラルに変換します。
        /// </summary>
        /// <param name="i_value"></param>
        /// <returns></returns>
        private static string toXPathLiteral(string i_value)
        {
            // Builds an XPath string literal for any input. Null becomes the empty literal. A
            // value without apostrophes is wrapped in apostrophes, and one without double quotes
            // is wrapped in double quotes. A value containing both is split with concat; for
            // example, a'b"c becomes concat('a', "'", 'b"c').
            if (i_value == null)
            {
                return "''";
            }

            if (!i_value.Contains("'"))
            {
                return "'" + i_value + "'";
            }

            if (!i_value.Contains("\""))
            {
                return "\"" + i_value + "\"";
            }

            return "concat('" + i_value.Replace("'", "', \"'\", '") + "')";
        }

        /// <summary>
        /// The mode is chosen by the runtime type of the result. The ribbon result maps IDs and
        /// rebuilds the source list from the selected IDs. The plain result removes every source
        /// button that already has an identical target button. Both modes set mailAlert when a
        /// differing Mail button would meet an existing one.
        /// </summary>
        private bool checkDuplicatedAndRemove(ref CDtImportResultEx o_importResult, Window i_ownerWindow)
        {
            bool mailAlert = false;

            CDtImportResultExForOutputBar checkResult = o_importResult as CDtImportResultExForOutputBar;
            if (checkResult != null)
            {
                mailAlert = this.checkDuplicatedAndRemoveForRibbon(ref checkResult);
            }
            else
            {
                // Matches are collected and removed after the loop, because removing children
                // while enumerating ChildNodes would disturb the enumeration.
                IList<XmlNode> removeSourceNodes = new Collection<XmlNode>();

                foreach (XmlNode sourceButtonNode in this.m_sourceUserOutputBarRootNode.ChildNodes)
                {
                    string sourceFunctionName = (sourceButtonNode as XmlElement).GetAttribute("functionName");

                    // A matching target button makes the source button redundant. Only a
                    // non-matching Mail button can raise the alert, and only when the target list
                    // already has a Mail button.
                    if (getEqualsTargetOutputButtonNode(sourceButtonNode, sourceFunctionName) != null)
                    {
                        // 一致しているので飛ばす
                        removeSourceNodes.Add(sourceButtonNode);
                    }
                    else if (sourceFunctionName == "Mail" && CDtImportOutputBar.existsMailButtonNode(this.m_targetUserOutputBarListXml))
                    {
                        // 違うMailを上書きしようとしている場合メッセージを表示。
                        mailAlert = true;
                    }
                }

                // ループ後に削除する
                foreach (XmlNode removeSourceNode in removeSourceNodes)
                {
                    this.m_sourceUserOutputBarRootNode.RemoveChild(removeSourceNode);
                }
            }

            // The question is shown once, however many buttons set the flag. Answering No cancels
            // with Error Cancel, so no error box follows. Any other answer records the
            // confirmation, which later lowers the count in checkMaxCount and skips the mail PDF
            // question.
            if (mailAlert)
            {
                CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_BSR_0029");
                if (CDtComponentImportImpl.ShowMessageBox(i_ownerWindow, messageData).MessageResult == DtMessageResult.No)
                {
                    CDtDefines.Logger.LogWarning("User Cancelled.");
                    o_importResult.Result = DtImportResultKinds.NG;
                    o_importResult.Error = DtImportErrorType.Cancel;
                    return false;
                }

                this.m_isConfirmedOverwriteMail = true;
            }

            return true;
        }

        /// <summary>
        /// Walks the caller's selected IDs and fills the ID mapping in io_exResult. A button
        /// matching a target button keeps that target's ID; a Mail that meets an existing Mail
        /// takes the existing Mail's ID; every other selected button gets a fresh GUID. Only the
        /// last two kinds stay in the source root for writing.
        /// </summary>
        private bool checkDuplicatedAndRemoveForRibbon(ref CDtImportResultExForOutputBar io_exResult)
        {
            bool mailAlert = false;

            IList<XmlNode> createSourceNodes = new Collection<XmlNode>();

            // These flags record whether the selection includes anything that needs the mail PDF
            // or glossary file. If not, those sources are dropped after the loop, as if they had
            // never been provided.
            bool isExistsMail = false;  // Mail未選択と同じ扱いにするためのフラグ
            bool isExistsActionFolder = false;  // ActionFolder未選択と同じ扱いにするためのフラグ

            foreach (string id in io_exResult.OriginalIdList)
            {
                // Work icon IDs get no mapping and are never added to the button list. For the
                // fixed IDs shown they only set the two flags; the work icons themselves are
                // written later from OriginalIdList in updateTargetXml.
                if (CDtOutputBarCheckCommon.IsWorkIcon(id))
                {
                    // Mail未選択と同じ扱いにするためのフラグ
                    if (id == "FAX_RIBBONTAB_MAIL_BUTTON")
                    {
                        isExistsMail = true;
                        continue;
                    }

                    // ActionFolder未選択と同じ扱いにするためのフラグ
                    if (id == "FAX_RIBBONTAB_MOVE_CHARGE_BUTTON" || id == "FAX_RIBBONTAB_MOVE_PROCESSED_BUTTON")
                    {
                        isExistsActionFolder = true;
                        continue;
                    }

                    continue;
                }

                // An ID with no button in the source clone is skipped silently and gets no
                // mapping.
                XmlElement sourceButtonNode = this.getSourceButtonNode(id) as XmlElement;
                if (sourceButtonNode != null)
                {
                    string sourceFunctionName = sourceButtonNode.GetAttribute("functionName");

                    // Mail未選択と同じ扱いにするためのフラグ
                    if (sourceFunctionName == "Mail")
                    {
                        isExistsMail = true;
                    }

                    // ActionFolder未選択と同じ扱いにするためのフラグ
                    if (sourceFunctionName == "ActionFolder")
                    {
                        isExistsActionFolder = true;
                    }

                    XmlNode targetButtonNode = this.getEqualsTargetOutputButtonNode(sourceButtonNode, sourceFunctionName);
                    // An identical target button already exists, so the source button is not kept.
                    // Its ID is mapped to the target's ID so the ribbon can refer to the existing
                    // button.
                    if (targetButtonNode != null)
                    {
                        // 一致しているので飛ばす
                        this.updateIdForRibbon(ref io_exResult, id, targetButtonNode);
                        continue;
                    }

                    // The node is added before the Mail test, so a Mail that meets an existing
                    // Mail is still written. updateUserOutputBarXml later merges it into the
                    // existing Mail instead of appending it.
                    createSourceNodes.Add(sourceButtonNode);
                    bool createId = true;

                    if (sourceFunctionName == "Mail")
                    {
                        XmlNode targetMailButtonNode = getMailButtonNode(this.m_targetUserOutputBarListXml);
                        if (targetMailButtonNode != null)
                        {
                            // 違うMailを上書きしようとしている場合メッセージを表示。
                            mailAlert = true;
                            this.updateIdForRibbon(ref io_exResult, id, targetMailButtonNode);
                            createId = false;
                        }
                    }

                    // The new ID is chosen now so that Update writes the button under the same ID
                    // that Check reported. createId only avoids IDs already present in the target
                    // document.
                    if (createId)
                    {
                        // 同じIDが存在しない場合は、登録処理を行うので、新規IDを設定する(所謂新規)
                        // 後凸処理で新規IDを指定しないと、元データと出力される結果が違ってしまうため先読みしておく。
                        string newId = CDtImportOutputBar.createId(this.m_targetUserOutputBarListXml);
                        io_exResult.SetId(id, newId);
                    }
                }
            }

            // ループ後に削除する
            this.m_sourceUserOutputBarRootNode.RemoveAll();
            // The working root is emptied and refilled with the kept nodes. RemoveAll also drops
            // the root element's attributes. The kept nodes come from the clone, so AppendChild
            // moves them out of the clone tree and into the working root.
            foreach (XmlNode createSourceNode in createSourceNodes)
            {
                this.m_sourceUserOutputBarRootNode.AppendChild(createSourceNode);
            }

            // Mail未選択と同じ扱いにするためのフラグ
            if (!isExistsMail)
            {
                // The root is dropped after setTargetXml has already run, so the target document
                // may still be loaded. checkRelatedXml and updateTargetXml test the source root
                // first, so they skip it.
                this.m_sourceMailPdfSettingRootNode = null;
            }

            // ActionFolder未選択と同じ扱いにするためのフラグ
            if (!isExistsActionFolder)
            {
                this.m_sourceCustomGlossaryRootNode = null;
            }

            // The returned flag is handled by checkDuplicatedAndRemove, which asks the Mail
            // overwrite question once for the whole selection.
            return mailAlert;
        }

        /// <summary>
        /// 一致しているので飛ばす
        /// </summary>
        /// <param name="io_exResult"></param>
        /// <param name="i_sourceId"></param>
        /// <param name="i_targetNode"></param>
        private void updateIdForRibbon(ref CDtImportResultExForOutputBar io_exResult, string i_sourceId, XmlNode i_targetNode)
        {
            // Maps the source ID to the target button's ID. A target button without an ID element
            // gets a new GUID written into it in memory, which reaches disk only if the target
            // list is saved later.
            string targetId = CDtImportOutputBar.getNodeValue(i_targetNode, "ID");
            if (targetId != null)
            {
                // ターゲットにIDが存在しているので設定しておく
                io_exResult.SetId(i_sourceId, targetId);
            }
            else
            {
                // ターゲットにIDが存在していない場合は、新規IDを採番
                string newId = CDtImportOutputBar.createId(this.m_targetUserOutputBarListXml);
                CDtImportOutputBar.updateNodeValue(i_targetNode, this.m_targetUserOutputBarListXml, "ID", newId);
                io_exResult.SetId(i_sourceId, newId);
            }
        }

        /// <summary>
        /// 一致しているターゲットの出力ボタンノードを取得
        /// </summary>
        /// <param name="i_sourceNode"></param>
        /// <param name="i_sourceFunctionName"></param>
        /// <returns></returns>
        private XmlNode getEqualsTargetOutputButtonNode(XmlNode i_sourceNode, string i_sourceFunctionName)
        {
            // With no target list nothing can match. Function names are compared
            // case-insensitively, and the first matching target in document order is returned. The
            // foreach expects every child of the target document element to be an element.
            if (this.m_targetUserOutputBarListXml == null)
            {
                return null;
            }

            foreach (XmlElement targetButtonNode in this.m_targetUserOutputBarListXml.DocumentElement.ChildNodes)
            {
                // 機能名称で検索
                string targetFunctionName = targetButtonNode.GetAttribute("functionName");

                // 大文字小文字を区別しない
                if (i_sourceFunctionName.Equals(targetFunctionName, StringComparison.OrdinalIgnoreCase) &&
                    CDtImportOutputBar.equalsOutputButtonNode(i_sourceNode, i_sourceFunctionName, targetButtonNode))
                {
                    return targetButtonNode;
                }
            }
            return null;
        }

        /// <summary>
        /// ソースの出力のXMLとターゲットの出力のXML一致しているか判定します
        /// </summary>
        /// <param name="i_sourceNode"></param>
        /// <param name="i_sourceFunctionName"></param>
        /// <param name="i_targetNode"></param>
        /// <returns></returns>
        private static bool equalsOutputButtonNode(XmlNode i_sourceNode, string i_sourceFunctionName, XmlNode i_targetNode)
        {
            // Returns true only when every child of the source matches. Because of the early break
            // and the LastChild test, a source button with no children never matches. Extra
            // children on the target side are not examined, so a target with more elements can
            // still count as equal.
            foreach (XmlNode sourceChildNode in i_sourceNode.ChildNodes)
            {
                bool isEquals = CDtImportOutputBar.equalsOutputButtonChildNode(sourceChildNode, i_sourceFunctionName, i_targetNode);
                if (!isEquals)
                {
                    // ターゲットと一致していなかったら抜ける
                    break;
                }

                if (i_sourceNode.LastChild == sourceChildNode && isEquals)
                {
                    // 最後まで一致したら一致している
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// ソースの出力のXMLとターゲットの出力のXML(分解途中の子ノード)一致しているか判定します
        /// </summary>
        /// <param name="i_sourceChildNode"></param>
        /// <param name="i_sourceFunctionName"></param>
        /// <param name="i_targetNode"></param>
        /// <returns></returns>
        private static bool equalsOutputButtonChildNode(XmlNode i_sourceChildNode, string i_sourceFunctionName, XmlNode i_targetNode)
        {
            // ID and the image paths are always ignored, and Display is ignored for Mail. So two
            // Mail buttons that differ only in Display text and image count as duplicates.
            if (i_sourceChildNode.Name == "ID" ||
                i_sourceChildNode.Name == "UserImageFilePath" ||
                i_sourceChildNode.Name == "ImagePath" ||
                (i_sourceFunctionName == "Mail" && i_sourceChildNode.Name == "Display"))
            {
                // この項目は値が違っていても一致しているものとして扱う
                return true;
            }

            XmlNode targetSubNode = null;

            // EditProperty properties are matched by their Name rather than by position. Every
            // other function compares against the first target child with the same element name.
            if (i_sourceFunctionName == "EditProperty")
            {
                targetSubNode = CDtImportOutputBar.getEditPropertyTargetNode(i_sourceChildNode, i_targetNode);
            }
            else
            {
                targetSubNode = i_targetNode.SelectSingleNode(i_sourceChildNode.Name);
            }

            if (targetSubNode == null)
            {
                return false;
            }

            // Whether a node is a leaf is judged on the target side. A target child holding
            // exactly one text node is compared by InnerText, ordinal and case-sensitive.
            // Otherwise only the source's element children are compared recursively, so attributes
            // on child elements and stray text in the source do not affect the result.
            if (targetSubNode.HasChildNodes && targetSubNode.ChildNodes.Count == 1 &&
                targetSubNode.ChildNodes[0] is XmlText)
            {
                // テキストノードを持っている場合はテキストノードの値で判定
                if (!(targetSubNode != null && targetSubNode.InnerText.Equals(i_sourceChildNode.InnerText, StringComparison.Ordinal)))
                {
                    return false;
                }
            }
            else
            {
                // 末端ノードでない場合、さらにノードを分解して再帰的に比較する
                foreach (XmlNode subChildNode in i_sourceChildNode.ChildNodes)
                {
                    if (subChildNode is XmlElement)
                    {
                        // 対象はXmlElementのみ
                        if (!CDtImportOutputBar.equalsOutputButtonChildNode(subChildNode, i_sourceFunctionName, targetSubNode))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// 比較対象のターゲットノードを取得します
        /// </summary>
        /// <param name="i_sourceChildNode"></param>
        /// <param name="i_targetNode"></param>
        /// <returns></returns>
        private static XmlNode getEditPropertyTargetNode(XmlNode i_sourceChildNode, XmlNode i_targetNode)
        {
            // Returns the target node to compare a source child with under EditProperty rules, or
            // null for a mismatch. Trace for a source with PresetProperties/Property(Name=A,
            // Value=1): PresetProperties checks that both sides have the same number of Property
            // elements and yields the target PresetProperties. Property then finds the target
            // Property whose Name is A, and Name and Value resolve inside that Property.
            XmlNode result = i_targetNode;

            if (i_sourceChildNode.Name == "PresetProperties")
            {
                // ノードの数だけはチェックしておく
                XmlNodeList sourcePropertyList = i_sourceChildNode.SelectNodes("Property");
                XmlNodeList targetPropertyList = i_targetNode.SelectNodes("PresetProperties/Property");
                // A differing Property count is an immediate mismatch, so a target with an extra
                // preset property is never treated as equal.
                if (sourcePropertyList.Count != targetPropertyList.Count)
                {
                    // 個数が違う時は一致していない
                    return null;
                }
            }
            else if (i_sourceChildNode.Name == "Property")
            {
                // 名前が一致するプロパティノードを取得する
                XmlNode sourceNameNode = i_sourceChildNode.SelectSingleNode("Name");
                // For Property, the matched target Property itself is returned, not a child named
                // Property. The caller passes the target PresetProperties here, and the next
                // recursion needs the property element.
                XmlNode targetNameNode = i_targetNode.SelectSingleNode(
                    "Property/Name" + "[text()=" + CDtImportOutputBar.toXPathLiteral(sourceNameNode != null ? sourceNameNode.InnerText : null) + "]");

                if (targetNameNode != null && targetNameNode.ParentNode != null)
                {
                    return targetNameNode.ParentNode;
                }
                else
                {
                    return null;
                }
            }
            else if (i_sourceChildNode.ParentNode != null && i_sourceChildNode.ParentNode.Name == "Property")
            {
                // 名前が一致するプロパティノードを比較対象にする
                XmlNode sourceNameNode = i_sourceChildNode.ParentNode.SelectSingleNode("Name");
                // For a child of a Property, i_targetNode is the target Property. Finding its Name
                // element with the same text confirms the name, and the child is then selected by
                // element name inside that Property.
                XmlNode targetNameNode = i_targetNode.SelectSingleNode(
                    "Name" + "[text()=" + CDtImportOutputBar.toXPathLiteral(sourceNameNode != null ? sourceNameNode.InnerText : null) + "]");

                if (targetNameNode != null && targetNameNode.ParentNode != null)
                {
                    result = targetNameNode.ParentNode;
                }
                else
                {
                    return null;
                }
            }

            // Any other child, such as a top-level element, is compared with the first target
            // child of the same name.
            return result.SelectSingleNode(i_sourceChildNode.Name);
        }

        private static XmlNode getMailButtonNode(XmlDocument i_targetXml)
        {
            if (i_targetXml == null)
            {
                return null;
            }

            // Matches only functionName exactly equal to Mail, case-sensitively, unlike the
            // case-insensitive function-name test in getEqualsTargetOutputButtonNode.
            return i_targetXml.SelectSingleNode("/OutputButtons/OutputButton[@functionName='Mail']");
        }

        private static bool existsMailButtonNode(XmlDocument i_targetXml)
        {
            return CDtImportOutputBar.getMailButtonNode(i_targetXml) != null;
        }

        /// <summary>
        /// Counts what the target list would hold after the import: remaining source buttons plus
        /// existing target buttons. A confirmed Mail overwrite merges into an existing button, so
        /// one is subtracted. Example: with a maximum of 20, 3 source and 18 target buttons give 21
        /// and fail; with a confirmed overwrite the total is 20, which passes because only a total
        /// above the maximum is rejected.
        /// </summary>
        private bool checkMaxCount(ref CDtImportResultEx o_importResult)
        {
            int maxCount = CDtOutputBarData.GetInstance().GetNumericData(DtOutputBarNumericData.MaxIconCount);
            int allCount = this.m_sourceUserOutputBarRootNode.ChildNodes.Count +
                (this.m_targetUserOutputBarListXml != null ? this.m_targetUserOutputBarListXml.DocumentElement.ChildNodes.Count : 0);

            if (this.m_isConfirmedOverwriteMail)
            {
                // 上書きを確認した場合は、一つ減らす
                allCount--;
            }

            if (maxCount < allCount)
            {
                // 個数オーバー
                CDtDefines.Logger.LogError("MaxCount check NG.");
                o_importResult.Result = DtImportResultKinds.NG;
                o_importResult.Error = DtImportErrorType.Failed;
                o_importResult.MessageData =
                    CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_BSR_0026",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// 関連ファイルの有無のチェックを行います
        /// </summary>
        /// <param name="o_importResult"></param>
        /// <param name="i_ownerWindow"></param>
        /// <returns></returns>
        private bool checkRelatedXml(ref CDtImportResultEx o_importResult, Window i_ownerWindow)
        {
            // メールPDF変換設定XMLの確認を行います。
            if (!this.checkMailPdfSettingXml(ref o_importResult, i_ownerWindow))
            {
                // The mail PDF check runs first. A No there stops the import before the glossary
                // question is shown.
                CDtDefines.Logger.LogWarning("MailPdfSetting.xml check NG.");
                return false;
            }

            // カスタム用語集XMLの確認を行います。
            if (!this.checkCustomGlossaryXml(ref o_importResult, i_ownerWindow))
            {
                CDtDefines.Logger.LogWarning("CustomGlossary.xml check NG.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// メールPDF変換設定XMLの確認を行います
        /// </summary>
        /// <param name="o_importResult"></param>
        /// <param name="i_ownerWindow"></param>
        /// <returns></returns>
        private bool checkMailPdfSettingXml(ref CDtImportResultEx o_importResult, Window i_ownerWindow)
        {
            // The question is asked only when a source and an existing target file are both
            // present, their settings differ, and the Mail overwrite was not already confirmed.
            // The user therefore sees at most one mail question per run.
            if (this.m_sourceMailPdfSettingRootNode != null && this.m_targetMailPdfSettingXml != null &&
                !this.m_isConfirmedOverwriteMail)
            {
                // Both sides become sorted dictionaries keyed by property, so SequenceEqual
                // compares key and value pairs regardless of element order in the files.
                IDictionary<string, string> sourceMailPdfSettingDictionary =
                    CDtImportOutputBar.createMailPdfSettingDictionary(this.m_sourceMailPdfSettingRootNode);
                IDictionary<string, string> targetMailPdfSettingDictionary =
                    CDtImportOutputBar.createMailPdfSettingDictionary(this.m_targetMailPdfSettingXml.DocumentElement);

                // メールPDF変換設定の変更確認
                if (!sourceMailPdfSettingDictionary.SequenceEqual(targetMailPdfSettingDictionary))
                {
                    CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_BSR_0029");
                    if (CDtComponentImportImpl.ShowMessageBox(i_ownerWindow, messageData).MessageResult == DtMessageResult.No)
                    {
                        o_importResult.Result = DtImportResultKinds.NG;
                        o_importResult.Error = DtImportErrorType.Cancel;
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 引数のメールPDF変換設定XmlからDictionaryを生成する
        /// </summary>
        /// <param name="i_documentNode"></param>
        /// <returns></returns>
        private static IDictionary<string, string> createMailPdfSettingDictionary(XmlNode i_documentNode)
        {
            // Each child element contributes its property and value attributes, and a missing
            // attribute reads as the empty string. Two children with the same property make Add
            // throw, which the public methods report as Failed.
            SortedDictionary<string, string> result = new SortedDictionary<string, string>();
            foreach (XmlElement optionNode in i_documentNode.ChildNodes)
            {
                result.Add(optionNode.GetAttribute("property"), optionNode.GetAttribute("value"));
            }
            return result;
        }

        /// <summary>
        /// カスタム用語集XMLの確認を行います
        /// </summary>
        /// <param name="o_importResult"></param>
        /// <param name="i_ownerWindow"></param>
        /// <returns></returns>
        private bool checkCustomGlossaryXml(ref CDtImportResultEx o_importResult, Window i_ownerWindow)
        {
            // The question is triggered only when both sides have a default entry, meaning one
            // without an ID child. Entry contents are not compared, and entries with IDs never
            // cause a prompt.
            if (this.m_sourceCustomGlossaryRootNode != null && this.m_targetCustomGlossaryXml != null)
            {
                XmlNode sourceDefaultCustomGlossaryNode = CDtImportOutputBar.getCustomGlossaryNode(this.m_sourceCustomGlossaryRootNode, null);
                XmlNode targetDefaultCustomGlossaryNode = CDtImportOutputBar.getCustomGlossaryNode(this.m_targetCustomGlossaryXml.DocumentElement, null);

                // 置換ファイルの変更確認
                if (sourceDefaultCustomGlossaryNode != null && targetDefaultCustomGlossaryNode != null)
                {
                    CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_BSR_0030");
                    if (CDtComponentImportImpl.ShowMessageBox(i_ownerWindow, messageData).MessageResult == DtMessageResult.No)
                    {
                        o_importResult.Result = DtImportResultKinds.NG;
                        o_importResult.Error = DtImportErrorType.Cancel;
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// With a null i_id, returns the first child that has no ID element. Otherwise returns the
        /// first child whose ID text equals i_id exactly; children without an ID are never returned
        /// in that case.
        /// </summary>
        private static XmlNode getCustomGlossaryNode(XmlNode i_rootNode, string i_id)
        {
            foreach (XmlNode customNode in i_rootNode.ChildNodes)
            {
                XmlNode idNode = customNode.SelectSingleNode("ID");
                if (i_id == null)
                {
                    if (idNode == null)
                    {
                        return customNode;
                    }
                }
                else
                {
                    if (idNode != null && idNode.InnerText == i_id)
                    {
                        return customNode;
                    }
                }
            }
            return null;
        }

        private void updateTargetXml(Window i_ownerWindow)
        {
            // The plain import path has no ID mapping, so it passes null. That makes
            // updateUserOutputBarXml generate new IDs and makes the work icon step treat every
            // source icon as a normal import.
            updateTargetXml(null, i_ownerWindow);
        }

        /// <summary>
        /// インポート先のXmlファイルを更新します
        /// </summary>
        private void updateTargetXml(CDtImportResultExForOutputBar i_checkResult, Window i_ownerWindow)
        {
            // The button list must be written first. It rewrites the IDs of glossary entries that
            // belong to imported ActionFolder buttons and sets m_isUpdatedWorkIconMail; the
            // glossary and work icon steps below depend on both.
            this.updateUserOutputBarXml(i_checkResult, i_ownerWindow);

            if (this.m_sourceMailPdfSettingRootNode != null)
            {
                // An existing mail PDF document has its root replaced wholesale by the imported
                // source root. Settings present only in the target are lost, while the existing
                // declaration is kept.
                if (this.m_targetMailPdfSettingXml != null)
                {
                    // Xmlを全て書き換えてしまう
                    this.m_targetMailPdfSettingXml.RemoveChild(this.m_targetMailPdfSettingXml.DocumentElement);
                    XmlNode importMailPdfSettingRootNode = this.m_targetMailPdfSettingXml.ImportNode(
                        this.m_sourceMailPdfSettingRootNode, true);
                    this.m_targetMailPdfSettingXml.AppendChild(importMailPdfSettingRootNode);
                }
                else
                {
                    // Xml全部提供
                    this.m_targetMailPdfSettingXml = new XmlDocument();
                    // Without an existing file, a new document with a UTF-8 declaration is built.
                    // Its path comes from setTargetXml, which sets it whenever the source root was
                    // loaded.
                    XmlDeclaration declare = this.m_targetMailPdfSettingXml.CreateXmlDeclaration("1.0", "utf-8", null);
                    this.m_targetMailPdfSettingXml.AppendChild(declare);
                    XmlNode importMailPdfSettingRootNode = this.m_targetMailPdfSettingXml.ImportNode(
                        this.m_sourceMailPdfSettingRootNode, true);
                    this.m_targetMailPdfSettingXml.AppendChild(importMailPdfSettingRootNode);
                }

                // ファイルの上書き処理
                CDtComponentImportImpl.SaveXml(this.m_targetMailPdfSettingXml, this.m_targetMailPdfSettingXmlPath);
            }

            // カスタム用語集XMLを更新します。
            if (this.m_sourceCustomGlossaryRootNode != null)
            {
                if (this.m_targetCustomGlossaryXml != null)
                {
                    // A source entry is taken if it is a default entry (missing or empty ID) or if
                    // its ID now names a button in the target lists. This works because
                    // updateUserOutputBarXml has already rewritten those IDs to the imported
                    // buttons' new IDs. Entries for buttons that were not imported are skipped.
                    foreach (XmlNode customGlossaryNode in this.m_sourceCustomGlossaryRootNode.ChildNodes)
                    {
                        string id = CDtImportOutputBar.getNodeValue(customGlossaryNode, "ID");
                        bool isDefaultErrorMessageNode = string.IsNullOrEmpty(id);

                        // IDノードが空、またはユーザー定義出力バーにIDが存在する場合取り込み
                        if (isDefaultErrorMessageNode || this.getTargetButtonNode(id) != null)
                        {
                            // 削除からの挿入
                            XmlNode targetNode = CDtImportOutputBar.getCustomGlossaryNode(this.m_targetCustomGlossaryXml.DocumentElement, id);
                            // The existing entry with the same key is removed first, so each ID
                            // appears only once. A null id finds the entry without an ID element,
                            // while an empty-string id matches an entry whose ID text is empty.
                            if (targetNode != null)
                            {
                                this.m_targetCustomGlossaryXml.DocumentElement.RemoveChild(targetNode);
                            }

                            XmlNode importNode = this.m_targetCustomGlossaryXml.ImportNode(customGlossaryNode, true);
                            // IDを持たない標準のメッセージは先頭に、それ以外は末尾に追加する
                            if (isDefaultErrorMessageNode)
                            {
                                // IDノードが空の場合
                                this.m_targetCustomGlossaryXml.DocumentElement.PrependChild(importNode);
                            }
                            else
                            {
                                // Default entries are prepended and all others appended, so a
                                // replaced entry moves to the start or end rather than keeping its
                                // old position.
                                this.m_targetCustomGlossaryXml.DocumentElement.AppendChild(importNode);
                            }
                        }
                    }
                }
                else
                {
                    // Xml全部提供
                    this.m_targetCustomGlossaryXml = new XmlDocument();
                    // Without an existing glossary file, the whole source root is copied,
                    // including entries whose buttons were not imported.
                    XmlDeclaration declare = this.m_targetCustomGlossaryXml.CreateXmlDeclaration("1.0", "utf-8", null);
                    this.m_targetCustomGlossaryXml.AppendChild(declare);
                    XmlNode importMailPdfSettingRootNode = this.m_targetCustomGlossaryXml.ImportNode(
                        this.m_sourceCustomGlossaryRootNode, true);
                    this.m_targetCustomGlossaryXml.AppendChild(importMailPdfSettingRootNode);
                }

                // ファイルの上書き処理
                CDtComponentImportImpl.SaveXml(this.m_targetCustomGlossaryXml, this.m_targetCustomGlossaryXmlPath);
            }

            // 作業アイコン一覧XMLを更新します。
            if (this.m_sourceWorkIconListRootNode != null || this.m_isUpdatedWorkIconMail)
            {
                // Runs when a work icon source was loaded or the Mail merge changed the work icon
                // list. With an existing target on the plain path nothing is merged here, but the
                // document is still saved, which persists any Mail merge done in
                // updateUserOutputBarXml.
                if (this.m_targetWorkIconListXml != null)
                {
                    if (i_checkResult != null)
                    {
                        // リボンインポート処理
                        foreach (string originalId in i_checkResult.OriginalIdList)
                        {
                            // 作業アイコンのIDはユーザー指定不可の指定されたIDのみ
                            if (CDtOutputBarCheckCommon.IsWorkIcon(originalId))
                            {
                                // インポートする作業アイコンの取得
                                XmlNode sourceButtonNode = this.getSourceButtonNode(originalId);
                                // For each selected work icon found in the source, any target icon
                                // with that ID is removed and a deep copy of the source icon is
                                // appended at the end.
                                if (sourceButtonNode != null)
                                {
                                    // もともと作業アイコンにインポートする作業アイコンが存在する場合は削除
                                    XmlNode sourceNode = this.getTargetButtonNode(originalId);
                                    if (sourceNode != null)
                                    {
                                        this.m_targetWorkIconListXml.DocumentElement.RemoveChild(sourceNode);
                                    }

                                    // 削除からの挿入
                                    XmlNode importNode = this.m_targetWorkIconListXml.ImportNode(sourceButtonNode, true);
                                    this.m_targetWorkIconListXml.DocumentElement.AppendChild(importNode);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Xml全部提供
                    this.m_targetWorkIconListXml = new XmlDocument();
                    XmlDeclaration declare = this.m_targetWorkIconListXml.CreateXmlDeclaration("1.0", "utf-8", null);
                    this.m_targetWorkIconListXml.AppendChild(declare);
                    XmlElement outputButtonsNode = this.m_targetWorkIconListXml.CreateElement("OutputButtons");
                    this.m_targetWorkIconListXml.AppendChild(outputButtonsNode);

                    foreach (XmlNode sourceButtonNode in this.m_sourceWorkIconListRootNode)
                    {
                        string id = CDtImportOutputBar.getNodeValue(sourceButtonNode, "ID");
                        // Icons selected on the ribbon path are copied deeply. Every other icon,
                        // including all icons on the plain path, becomes a shallow copy carrying
                        // only its attributes, isDefaultWork set to True, and its ID element.
                        if (i_checkResult != null && i_checkResult.OriginalIdList.Contains(id))
                        {
                            // リボンインポート処理
                            // インポートする作業アイコンを取得
                            XmlNode importNode = this.m_targetWorkIconListXml.ImportNode(sourceButtonNode, true);

                            // 用意しているファイルを挿入
                            this.m_targetWorkIconListXml.DocumentElement.AppendChild(importNode);
                        }
                        else
                        {
                            // 通常インポート処理
                            XmlElement importNode = this.m_targetWorkIconListXml.ImportNode(sourceButtonNode, false) as XmlElement;
                            if (importNode != null)
                            {
                                // 作業アイコンとして表示する属性を付与します。
                                importNode.SetAttribute("isDefaultWork", bool.TrueString);
                                XmlNode idSourceNode = sourceButtonNode.SelectSingleNode("ID");
                                XmlNode idImportNode = this.m_targetWorkIconListXml.ImportNode(idSourceNode, true);
                                importNode.AppendChild(idImportNode);
                                this.m_targetWorkIconListXml.DocumentElement.AppendChild(importNode);
                            }
                        }
                    }
                }

                // ファイルの上書き処理
                CDtComponentImportImpl.SaveXml(this.m_targetWorkIconListXml, this.m_targetWorkIconListXmlPath);
            }
        }

        /// <summary>
        /// ユーザー定義出力バーを更新します。
        /// </summary>
        /// <param name="i_checkResult"></param>
        private void updateUserOutputBarXml(CDtImportResultExForOutputBar i_checkResult, Window i_ownerWindow)
        {
            // Nothing is written when no source buttons remain, for example when every one matched
            // a target button. The list file is then left untouched and no shortcut message is
            // shown.
            if (this.m_sourceUserOutputBarRootNode != null &&
                this.m_sourceUserOutputBarRootNode.ChildNodes.Count > 0)
            {
                bool changeShortcutKey = false;
                // A missing target list is created in memory with an empty OutputButtons root, so
                // the loop below and createId can work on it before it is first saved.
                if (this.m_targetUserOutputBarListXml == null)
                {
                    // 読み込んだターゲットのユーザー定義出力バー一覧XMLが存在しない(nullの)場合はターゲットの作業用XMLファイルを作る
                    this.m_targetUserOutputBarListXml = new XmlDocument();
                    XmlDeclaration declare = this.m_targetUserOutputBarListXml.CreateXmlDeclaration("1.0", "utf-8", null);
                    this.m_targetUserOutputBarListXml.AppendChild(declare);
                    XmlElement outputButtonsNode = this.m_targetUserOutputBarListXml.CreateElement("OutputButtons");
                    this.m_targetUserOutputBarListXml.AppendChild(outputButtonsNode);
                }

                // ターゲットのショートカットキー一覧を取得する
                IList<string> targetShortcutkeyList = this.getTargetShortcutkeyList();

                // The foreach expects every child of the source root to be an element, since
                // sourceButtonElement is used without a null check.
                foreach (XmlNode sourceButtonNode in this.m_sourceUserOutputBarRootNode.ChildNodes)
                {
                    XmlElement sourceButtonElement = sourceButtonNode as XmlElement;
                    string sourceFunctionName = sourceButtonElement.GetAttribute("functionName");

                    XmlNode sourceCustomGlossaryNode = null;

                    if (sourceFunctionName == "Mail")
                    {
                        // For Mail, the existing target Mail absorbs the source values and the
                        // source button is skipped, so the list never gets a second Mail. The same
                        // merge is tried on the work icon list, which sets the flag that makes
                        // updateTargetXml save it. When the target list has no Mail, the source
                        // button loses Display and UserImageFilePath and is appended.
                        bool updateTargetMail = updateMailButtonNode(this.m_targetUserOutputBarListXml, sourceButtonElement);
                        if (this.m_targetWorkIconListXml != null)
                        {
                            // メール用作業アイコンにもマージできるものは適用する。
                            if (updateMailButtonNode(this.m_targetWorkIconListXml, sourceButtonElement))
                            {
                                this.m_isUpdatedWorkIconMail = true;
                            }
                        }

                        if (updateTargetMail)
                        {
                            // とりあえずスルー
                            continue;
                        }
                    }
                    else if (sourceFunctionName == "ActionFolder" && this.m_sourceCustomGlossaryRootNode != null)
                    {
                        // The glossary entry linked to this ActionFolder is looked up by the
                        // button's source ID before that ID is replaced, so the entry can be given
                        // the new ID below.
                        XmlNode sourceActionFolderIdNode = sourceButtonNode.SelectSingleNode("ID");
                        if (sourceActionFolderIdNode != null)
                        {
                            string id = sourceActionFolderIdNode.InnerText;
                            sourceCustomGlossaryNode = CDtImportOutputBar.getCustomGlossaryNode(this.m_sourceCustomGlossaryRootNode, id);
                        }
                    }

                    if (sourceFunctionName == "ActionFolder" || sourceFunctionName == "EditProperty")
                    {
                        // ActionFolder and EditProperty shortcuts that collide, ignoring case,
                        // with a key already in the target before this import are cleared on the
                        // source node. Collisions between buttons imported in the same run are not
                        // detected, because the key list is built once before the loop.
                        string shortcutKey = CDtImportOutputBar.getNodeValue(sourceButtonNode, "ShortcutKey");
                        if (!string.IsNullOrEmpty(shortcutKey) &&
                            targetShortcutkeyList.Any(x => x.Equals(shortcutKey, StringComparison.OrdinalIgnoreCase)))
                        {
                            // Passing a null document means only an existing ShortcutKey element
                            // is blanked; no new element is created.
                            CDtImportOutputBar.updateNodeValue(sourceButtonNode, null, "ShortcutKey", string.Empty);
                            changeShortcutKey = true;
                        }
                    }

                    // インポートするボタン情報を取り込む
                    XmlNode importNode = this.m_targetUserOutputBarListXml.ImportNode(sourceButtonNode, true);

                    // -------------------------------------------
                    // IDの特定
                    // -------------------------------------------
                    string newId = null;
                    // On the ribbon path the ID comes from the mapping Check built, keyed by the
                    // button's original ID. On the plain path each button gets a fresh GUID that
                    // is not yet in the target list.
                    if (i_checkResult != null)
                    {
                        // リボンから出力バーへのインポート処理
                        // 新しいIDを取得
                        string originalId = CDtImportOutputBar.getNodeValue(importNode, "ID");
                        newId = i_checkResult.GetId(originalId);
                    }
                    else
                    {
                        // 通常処理なので、新しいIDを採番する
                        newId = CDtImportOutputBar.createId(this.m_targetUserOutputBarListXml);
                    }

                    // ID割り当てを新規にしておいて append しているので
                    CDtImportOutputBar.updateNodeValue(importNode, this.m_targetUserOutputBarListXml, "ID", newId);
                    // Rewriting the source glossary entry's ID keeps it linked to the button under
                    // its new ID. With a null document, updateNodeValue changes only an existing
                    // ID element.
                    if (sourceCustomGlossaryNode != null)
                    {
                        CDtImportOutputBar.updateNodeValue(sourceCustomGlossaryNode, null, "ID", newId);
                    }

                    // インポートするボタン情報を追加する
                    this.m_targetUserOutputBarListXml.DocumentElement.AppendChild(importNode);
                }

                // ファイルの上書き処理
                CDtComponentImportImpl.SaveXml(this.m_targetUserOutputBarListXml, this.m_targetUserOutputBarListXmlPath);

                // The shortcut notice is shown after the list is saved. It is information only and
                // does not change the result.
                if (changeShortcutKey)
                {
                    CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_BSR_0032",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("401"));
                    CDtComponentImportImpl.ShowMessageBox(i_ownerWindow, messageData);
                }
            }
        }

        /// <summary>
        /// Mail用出力ボタンノードを更新します
        /// </summary>
        /// <param name="i_targetXml"></param>
        /// <param name="i_sourceButtonNode"></param>
        private static bool updateMailButtonNode(XmlDocument i_targetXml, XmlNode i_sourceButtonNode)
        {
            // Mailのみ上書きする処理を行う
            XmlNode targetButtonNode = CDtImportOutputBar.getMailButtonNode(i_targetXml);
            // The existing target Mail keeps its ID, Display and UserImageFilePath. Every other
            // child that also exists in the source receives the source's InnerText. Children
            // present only in the source are not added, and nested content is flattened to text.
            if (targetButtonNode != null)
            {
                foreach (XmlNode targetChildNode in targetButtonNode.ChildNodes)
                {
                    if (targetChildNode.Name == "ID" ||
                        targetChildNode.Name == "Display" ||
                        targetChildNode.Name == "UserImageFilePath")
                    {
                        // 保持情報
                        continue;
                    }

                    XmlNode sourceButtonChildNode = i_sourceButtonNode.SelectSingleNode(targetChildNode.Name);
                    if (sourceButtonChildNode != null)
                    {
                        CDtImportOutputBar.updateNodeValue(targetButtonNode, i_targetXml, targetChildNode.Name, sourceButtonChildNode.InnerText);
                    }
                }

                // Mailの場合は更新された GUI的には見えないけど上書き
                return true;
            }

            // ターゲットにMailが無いので、表示名と画像パスをソースから削除する
            XmlNode displayNode = i_sourceButtonNode.SelectSingleNode("Display");
            if (displayNode != null)
            {
                i_sourceButtonNode.RemoveChild(displayNode);
            }
            displayNode = i_sourceButtonNode.SelectSingleNode("UserImageFilePath");
            if (displayNode != null)
            {
                i_sourceButtonNode.RemoveChild(displayNode);
            }

            return false;
        }

        private IList<string> getTargetShortcutkeyList()
        {
            // Collects the non-empty ShortcutKey texts of the target list as it stood before any
            // imported button was appended.
            IList<string> result = new Collection<string>();
            if (this.m_targetUserOutputBarListXml != null)
            {
                foreach (XmlNode node in this.m_targetUserOutputBarListXml.SelectNodes(
                    "/OutputButtons/OutputButton/ShortcutKey"))
                {
                    if (!string.IsNullOrEmpty(node.InnerText))
                    {
                        result.Add(node.InnerText);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// ボタンIDを作成する
        /// </summary>
        /// <param name="i_targetXml"></param>
        /// <returns></returns>
        private static string createId(XmlDocument i_targetXml)
        {
            // Draws GUIDs until one is not already used as an OutputButton ID in the target
            // document; with no document, the first GUID is returned. GUID text contains no
            // apostrophes, so plain apostrophe quoting in the XPath is enough.
            bool createSuccess = false;
            string newId = string.Empty;
            while (!createSuccess)
            {
                newId = Guid.NewGuid().ToString();
                createSuccess = true;

                if (i_targetXml == null)
                {
                    break;
                }

                XmlNodeList nodeList = i_targetXml.SelectNodes(
                    "/OutputButtons/OutputButton/ID" + "[text()='" + newId + "']");

                if (nodeList != null && nodeList.Count > 0)
                {
                    createSuccess = false;
                }
            }

            return newId;
        }

        /// <summary>
        /// XMLNodeを更新
        /// </summary>
        /// <param name="io_targetNode"></param>
        /// <param name="i_targetXml"></param>
        /// <param name="i_nodeName"></param>
        /// <param name="i_newValue"></param>
        private static void updateNodeValue(XmlNode io_targetNode, XmlDocument i_targetXml, string i_nodeName, string i_newValue)
        {
            // Sets the text of the first child named i_nodeName. A missing child is created and
            // appended only when a document is given; with a null document the call does nothing
            // in that case.
            XmlNode node = io_targetNode.SelectSingleNode(i_nodeName);
            if (node != null)
            {
                node.InnerText = i_newValue;
            }
            else
            {
                if (i_targetXml != null)
                {
                    XmlElement element = i_targetXml.CreateElement(i_nodeName);
                    element.InnerText = i_newValue;
                    io_targetNode.AppendChild(element);
                }
            }
        }

        private static string getNodeValue(XmlNode i_targetNode, string i_nodeName)
        {
            // Returns the first named child's InnerText, or null when it is absent. Callers use
            // null to tell a missing element from an empty one.
            XmlNode valueNode = i_targetNode.SelectSingleNode(i_nodeName);
            if (valueNode != null)
            {
                return valueNode.InnerText;
            }

            return null;
        }
        #endregion
    }
}
