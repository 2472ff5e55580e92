/*
 * Loads an XML file and returns the inner text of one node selected by XPath. GetInnerText asks
 * getDocument for the document, which is null when the file does not exist. A missing file
 * therefore yields an empty string, while an existing file without the node throws.
 */
using System;
using System.IO;
using System.Xml;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.Upgrade
{
    /// <summary>
    /// XML操作用ユーティリティーを定義。
    /// </summary>
    static class CDtXmlUtility
    {
        #region 定数定義 （ログ出力に関して）

        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtXmlUtility";

        #endregion
        #region メソッド定義

        /// <summary>
        /// xPath表現を基にしたノードから要素情報（InnerText）を抽出。
        /// </summary>
        /// <param name="i_xPath">抽出対象へのXPath文字列（指定したノードのInnerTextを取得）。</param>
        /// <param name="i_filePath">抽出対象ファイルのフルパス文字列。</param>
        /// <param name="i_backup">破損時にバックアップを読み込む場合はtrue、それ以外はfalse</param>
        /// <returns>抽出した文字列。何かしら読み込めなかった場合は空文字を返却</returns>
        public static string GetInnerText(string i_xPath, string i_filePath, bool i_backup)
        {
            string result = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtXmlUtility.GetInnerText",
                  "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_xPath, i_filePath, i_backup);

                // Null here only means the file was not found. Any exception from CIwFile.Load is
                // not caught in this class and reaches the caller.
                XmlDocument doc = getDocument(i_filePath, i_backup);
                if (doc != null)
                {
                    XmlNode node = doc.SelectSingleNode(i_xPath);
                    if (node == null)
                    {
                        // A present file with no matching node is treated as an error rather than
                        // an empty result, so callers cannot read a missing element as empty text.
                        throw new ArgumentException(  "i_xPathが間違っている可能性があります.", "i_xPath");
                    }

                    // InnerText joins the text of all descendants, so <a>x<b>y</b></a> gives "xy".
                    // SelectSingleNode supplies the first match in document order.
                    result = node.InnerText;
                }
                else
                {
                    //ドキュメントの取得に失敗した場合は何もしない
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtXmlUtility.GetInnerText",
                  "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// XMLファイルのドキュメント情報を取得。
        /// </summary>
        /// <param name="i_xmlPath">XMLファイルのフルパス。</param>
        /// <param name="i_backup">ファイル破損時にバックアップファイルから復元する場合true</param>
        /// <returns>取得したドキュメント</returns>
        private static XmlDocument getDocument(string i_xmlPath, bool i_backup)
        {
            // Stays null when the file is absent; that null is the only case GetInnerText checks
            // for.
            XmlDocument result = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtXmlUtility.getDocument",
                  "Argument1 = {0} : Argument2 = {1}", i_xmlPath, i_backup);

                // ファイルの存在チェック
                if (File.Exists(i_xmlPath))
                {
                    // The document is created only after the existence check passes. CIwFile.Load
                    // fills it through the ref parameter, with i_backup passed along unchanged.
                    result = new XmlDocument();

                    // XML読み込み
                    CIwFile.Load(ref result, i_xmlPath, i_backup);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtXmlUtility.getDocument",
                  "Return = {0}", result);
            }

            return result;
        }
        #endregion
    }
}
