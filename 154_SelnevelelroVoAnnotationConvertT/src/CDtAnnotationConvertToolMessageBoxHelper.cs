using System;
using System.Windows;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.AnnotationConvertTool
{
    /// <summary>
    /// Message boxes of the annotation convert tool. Its texts (GL_ACT_*) and messages (MG_ACT_*)
    /// are in the browser's glossary and message file.
    /// </summary>
    public static class CDtAnnotationConvertToolMessageBoxHelper
    {
        #region Constant Values

        /// <summary>
        /// Glossary of the tool's texts.
        /// </summary>
        private const string GLOSSARY_FILE_NAME = "gl_elrovo_browser.xaml";

        /// <summary>
        /// Common glossary (company and product names).
        /// </summary>
        private const string COMMON_GLOSSARY_FILE_NAME = "gl_elrovo_common.xaml";

        /// <summary>
        /// Message file of the tool's messages.
        /// </summary>
        private const string MESSAGE_FILE_NAME = "ms_elrovo_browser.xml";

        /// <summary>
        /// Name of the tool (message box caption and window title).
        /// </summary>
        private const string TOOL_NAME_KEY = "GL_ACT_0001_0001";

        #endregion

        #region Method

        /// <summary>
        /// Merges the glossaries into the application's resources and registers the message file.
        /// </summary>
        public static void ReadGlossaryAndMessage()
        {
            CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, COMMON_GLOSSARY_FILE_NAME);
            CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, GLOSSARY_FILE_NAME);

            string caption = Application.Current.TryFindResource(TOOL_NAME_KEY) as string;
            CDtMessageBoxHelper.LoadXml(MESSAGE_FILE_NAME, caption);

            // The browser's helper, which shows the tool's boxes, finds its files loaded.
            CDtBrowserMessageBoxHelper.IsLoadedGlossary = true;
        }

        /// <summary>
        /// Gets a message.
        /// </summary>
        /// <param name="i_key">message id</param>
        /// <param name="args">parameters of the text (the error code last)</param>
        /// <returns>message</returns>
        public static CDtMessageData GetMessageData(string i_key, params object[] args)
        {
            return CDtBrowserMessageBoxHelper.GetMessageData(i_key, args);
        }

        /// <summary>
        /// Gets a message for an exception (a library's own text where its exception carries one).
        /// </summary>
        /// <param name="i_exception">exception</param>
        /// <param name="i_key">message id</param>
        /// <param name="args">parameters of the text (the error code last)</param>
        /// <returns>message</returns>
        public static CDtMessageData GetMessageData(Exception i_exception, string i_key, params object[] args)
        {
            return CDtMessageDataCommon.CreateBrowserMessageData(i_exception, i_key, args);
        }

        /// <summary>
        /// Shows a message box with no owner.
        /// </summary>
        /// <param name="i_messageData">message</param>
        /// <returns>result</returns>
        public static CDtMessageBoxResultData ShowMessageBox(CDtMessageData i_messageData)
        {
            return CDtBrowserMessageBoxHelper.ShowMessageBox(i_messageData);
        }

        /// <summary>
        /// Shows a message box over a window.
        /// </summary>
        /// <param name="i_ownerWindow">owner window</param>
        /// <param name="i_messageData">message</param>
        /// <returns>result</returns>
        public static CDtMessageBoxResultData ShowMessageBox(Window i_ownerWindow, CDtMessageData i_messageData)
        {
            return CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, i_messageData);
        }

        #endregion
    }
}
