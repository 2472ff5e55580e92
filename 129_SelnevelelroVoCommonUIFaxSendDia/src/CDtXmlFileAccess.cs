/*
 * Wraps CIwFile loading and saving for the fax dialog's XML setting files and adds start and end
 * logging. Loading always uses backup mode and lets every exception reach the caller. Saving
 * catches the exception types it recognises, logs them, and maps each to a two-digit error number
 * shown in message MG_BSR_0007.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// FAX送信ダイアログの設定XMLファイルの読込み・保存クラス
    /// </summary>
    internal class CDtXmlFileAccess
    {
        #region 定数
        /// <summary>
        /// XMLファイルの保存に失敗したときのメッセージID(エラー番号とファイル名を表示する)
        /// </summary>
        private const string MESSAGE_ID_XML_SAVE_ERROR = "MG_BSR_0007";
        #endregion

        #region メソッド
        /// <summary>
        /// XMLファイルを読み込む
        /// </summary>
        /// <param name="i_xmlDocument">読込み先のXmlDocument</param>
        /// <param name="i_destinationFilePath">読み込むファイルのパス</param>
        /// <param name="i_backup">true:読み込めたファイルをバックアップし、壊れたファイルはバックアップから復元する</param>
        internal static void Load(ref XmlDocument i_xmlDocument, string i_destinationFilePath, bool i_backup)
        {
            // The document is passed by ref, so the caller's variable receives whatever document
            // CIwFile leaves in it.
            CIwFile.Load(ref i_xmlDocument, i_destinationFilePath, i_backup);
        }

        /// <summary>
        /// XMLファイルを読み込む。読込みに失敗した例外は呼出し元に通知する。
        /// </summary>
        /// <param name="i_loadDocument">読込み先のXmlDocument</param>
        /// <param name="i_xmlFileName">読み込むファイルのパス</param>
        internal void LoadXmlFile(ref XmlDocument i_loadDocument, string i_xmlFileName)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "File={0}", Path.GetFileName(i_xmlFileName));

                // Always loads with backup enabled. Exceptions propagate to the caller after the
                // end log is written.
                Load(ref i_loadDocument, i_xmlFileName, true);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// XMLファイルを保存する。失敗はログに出力し、エラー番号を付けてメッセージ表示する。
        /// </summary>
        /// <param name="i_saveDocument">保存するXMLドキュメント</param>
        /// <param name="i_xmlFileName">保存先のパス</param>
        /// <param name="i_showErrorMessage">保存失敗時にメッセージを表示するか(保存するドキュメントがない場合は常に表示する)</param>
        internal void SaveXmlFile(IXPathNavigable i_saveDocument, string i_xmlFileName, bool i_showErrorMessage)
        {
            string xmlName = Path.GetFileName(i_xmlFileName);
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "File={0}", xmlName);

                // The as cast turns a navigable that is not an XmlDocument into null.
                CIwFile.Save(i_saveDocument as XmlDocument, i_xmlFileName);
            }
            catch (Exception e) when (getSaveErrorNumber(e) != 0)
            {
                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Low, "XmlWriteNG:{0}", xmlName);
                CDtDefines.Logger.LogErrorException(e);
                // An ArgumentNullException shows the message even when i_showErrorMessage is
                // false.
                if (i_showErrorMessage || e is ArgumentNullException)
                {
                    // The number is formatted as two digits; for example, 5 becomes "05".
                    CDtMessageBoxHelper.ShowMessageBox(false, MESSAGE_ID_XML_SAVE_ERROR, getSaveErrorNumber(e).ToString("D2", CultureInfo.CurrentCulture), xmlName);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 保存失敗の例外からメッセージに表示するエラー番号を取得する
        /// </summary>
        /// <param name="i_exception">保存時の例外</param>
        /// <returns>エラー番号(保存失敗として扱わない例外は0)</returns>
        private static int getSaveErrorNumber(Exception i_exception)
        {
            // 派生クラスを先に判定する
            if (i_exception is InvalidOperationException) return 1;
            // DirectoryNotFound, FileNotFound and PathTooLong exceptions derive from IOException,
            // so they are tested before it. For example, a missing directory gives 2, not 5.
            if (i_exception is DirectoryNotFoundException) return 2;
            if (i_exception is FileNotFoundException) return 3;
            if (i_exception is PathTooLongException) return 4;
            if (i_exception is IOException) return 5;
            if (i_exception is NotSupportedException) return 6;
            if (i_exception is SecurityException) return 7;
            if (i_exception is UnauthorizedAccessException) return 8;
            if (i_exception is XmlException) return 9;
            // ArgumentNullException derives from ArgumentException, so it is tested first; in the
            // reverse order it would map to 11.
            if (i_exception is ArgumentNullException) return 10;
            if (i_exception is ArgumentException) return 11;
            // Any other type returns 0, which the when filter uses to let the exception propagate.
            return 0;
        }
        #endregion
    }
}
