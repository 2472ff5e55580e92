/*
 * Loads the plugin glossary and message table the connector's dialogs use, and maps image names to
 * MessageBoxImage values for logging. LoadGlossary must run before LoadMessageXml, which reads the
 * caption id from the loaded glossary; the connector's constructor calls them in that order. Also
 * defines the silent presenter, which logs message, caption and icon in place of a message box.
 */
using System.Windows;
using System.Windows.Markup;
using System.Collections.Generic;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.DMS.WNet
{
    /// <summary>
    /// スマートブラウザと同じ用語集を使用するためのクラス
    /// 。実際にはスマートブラウザの用語集を読み込みます。
    /// </summary>
    internal static class CDtLibraryUIWrapper
    {
        internal const string GLOSSARY_RESOURCE_NAME = "gl_elrovo_plugin_smb.xaml";
        internal const string MESSAGE_RESOURCE_NAME = "ms_elrovo_browser.xml";
        internal const string CAPTION_ID = "GL_ELROVO_BROWSER_APPNAME_FORLIB"; 


        /// <summary>
        /// Shared across all connector instances; LoadGlossary fills it once and later calls keep
        /// the first dictionary.
        /// </summary>
        internal static ResourceDictionary GlossaryResource = null;

        internal static void LoadGlossary() 
        {
            if (GlossaryResource == null)
            {
                // リソースは一つしか作らないためリソースをstaticで保持する
                GlossaryResource = CDtPluginGlossary.Instance.GetGlossaryResource(GLOSSARY_RESOURCE_NAME);
            }
        }

        internal static void LoadMessageXml()
        {
            // A missing caption entry gives null and is reported as CDtDMSException, which
            // propagates out of the connector's constructor.
            string captionId = GlossaryResource[CAPTION_ID] as string;
            if (captionId == null)
            {
                throw CDtDMSException.NewInstance("Glorrary is not loaded or has no Caption-ID.");
            }

            CDtMessageBoxHelper.LoadXml(MESSAGE_RESOURCE_NAME, captionId);
        }

        internal static CDtMessageData GetMessageData(string i_key, params object[] i_args)
        {
            return CDtMessageBoxHelper.GetMessageData(i_key, i_args);
        }

        private static Dictionary<string, MessageBoxImage> messageBoxImageMap = null;
        private static object s_lockObject = new object();
        /// <summary>
        /// メッセージボックスの表示用イメージを取得する
        /// </summary>
        /// <param name="i_imageName">イメージ名称</param>
        /// <returns>objectイメージ</returns>
        internal static MessageBoxImage GetMessageBoxImage(string i_imageName)
        {
            // The lock serialises the lazy map creation and the lookup across threads.
            lock (s_lockObject)
            {
                if (messageBoxImageMap == null)
                {
                    messageBoxImageMap = new Dictionary<string, MessageBoxImage>();
                    // 全メッセージボックスで実装するときに作成するマップ
                    messageBoxImageMap.Add("None", MessageBoxImage.None);
                    messageBoxImageMap.Add("Error", MessageBoxImage.Hand);
                    messageBoxImageMap.Add("Warning", MessageBoxImage.Exclamation);
                    messageBoxImageMap.Add("Information", MessageBoxImage.Asterisk);
                    messageBoxImageMap.Add("Question", MessageBoxImage.Question);
                }
                MessageBoxImage retValue = MessageBoxImage.None;
                // Keys are case-sensitive; an unknown name such as "error" leaves retValue at
                // MessageBoxImage.None because TryGetValue sets the default when the key is
                // missing.
                messageBoxImageMap.TryGetValue(i_imageName, out retValue);

                return retValue;
            }
        }
    }

    /// <summary>
    /// サイレント処理用のメッセージ表示
    /// </summary>
    internal class CDtSilentPresenter : CDtDialogPresenter
    {
        /// <summary>
        /// Only logs; since tryConnectCore throws after ShowMessage, silent mode hides the message
        /// box but not the failure.
        /// </summary>
        protected override void showMessageBox(CDtMessageData i_msgData)
        {
            string logMessage = "Silent Message is : {0}, \n caption is : {1}, \n icon type is : {2}.";
            CDtConnectorWNet.s_logger.LogComment(
                (byte)CIwLogger.LogLevel.LOG_LEVEL_MESSAGE,
                logMessage,
                i_msgData.Message,
                i_msgData.Caption,
                CDtLibraryUIWrapper.GetMessageBoxImage(i_msgData.ImageName));
        }
    }
}
