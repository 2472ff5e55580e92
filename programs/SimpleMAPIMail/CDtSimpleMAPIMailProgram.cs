/*
 * Takes the path of an attachment-list XML from the first argument and collects the non-empty Item
 * paths from it in document order. It hands them to CDtSimpleMapi.SendMail, whose MAPI result
 * becomes the process exit code. A missing or empty argument ends with -1 before any file is read.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.SimpleMAPIMail
{
    /// <summary>
    /// elroVo.Browser.SimpleMAPIMail.exe の起動クラスです。
    /// メール出力 (179 CDtOutputMailManager) が CDtOutputBarCommon.CreateMailConvertFilePathXmlFile で書いた
    /// 添付ファイル一覧XMLのパスを引数に起動し、一覧のファイルを添付したメールを Simple MAPI に渡します。
    /// </summary>
    internal static class CDtSimpleMAPIMailProgram
    {
        #region 定数

        /// <summary>
        /// 引数に添付ファイル一覧XMLのパスがない場合の終了コード
        /// </summary>
        private const int EXIT_CODE_NO_ARGUMENT = -1;

        #endregion

        #region 起動

        /// <summary>
        /// 添付ファイル一覧XMLを読み、メールの作成画面を表示させます。
        /// </summary>
        /// <param name="args">[0]:添付ファイル一覧XMLのパス</param>
        /// <returns>MAPISendMail の戻り値 (0:成功)</returns>
        [STAThread]
        private static int Main(string[] args)
        {
            if (args == null || args.Length < 1 || string.IsNullOrEmpty(args[0]))
            {
                return EXIT_CODE_NO_ARGUMENT;
            }

            IList<string> attachmentFiles = ReadAttachmentFileList(args[0]);

            return CDtSimpleMapi.SendMail(attachmentFiles);
        }

        #endregion

        #region 内部メソッド

        /// <summary>
        /// 添付ファイル一覧XML (MailConvertFileList の Item 要素) から添付ファイルのパスを一覧の順に読み出します。
        /// </summary>
        /// <param name="i_listFilePath">添付ファイル一覧XMLのパス</param>
        /// <returns>添付ファイルのパス</returns>
        internal static IList<string> ReadAttachmentFileList(string i_listFilePath)
        {
            XmlDocument listDocument = new XmlDocument();
            // Errors from Load, such as a missing file or malformed XML, are caught neither here
            // nor in Main.
            listDocument.Load(i_listFilePath);

            List<string> attachmentFiles = new List<string>();
            // The path is absolute, so only Item elements directly under the MailConvertFileList
            // root are taken. When there are none, the list is empty and SendMail is called with
            // no attachments.
            XmlNodeList items = listDocument.SelectNodes(
                "/" + CDtOutputBarCommon.XML_NODE_MAIL_CONVERT_FILE_LIST + "/" + CDtOutputBarCommon.XML_NODE_OUTPUT_ITEM);
            foreach (XmlNode item in items)
            {
                // Items with empty text are skipped; the text is otherwise taken as it is, without
                // trimming.
                if (!string.IsNullOrEmpty(item.InnerText))
                {
                    attachmentFiles.Add(item.InnerText);
                }
            }

            return attachmentFiles;
        }

        #endregion
    }
}
