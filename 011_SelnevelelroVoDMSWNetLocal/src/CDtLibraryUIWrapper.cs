using System.Collections.Generic;
using System.Windows;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.DMS.WNetLocal
{
    /// <summary>
    /// Wraps CDtMessageBoxHelper In Selnevel.elroVo.Library.UI.
    /// </summary>
    internal static class CDtLibraryUIWrapper
    {
        #region constants
        /// <summary>
        /// Resource file name.
        /// </summary>
        internal const string GLOSSARY_RESOURCE_NAME = "gl_elrovo_plugin_local.xaml";

        /// <summary>
        /// Message file name.
        /// </summary>
        internal const string MESSAGE_RESOURCE_NAME = "ms_elrovo_browser.xml";

        /// <summary>
        /// CaptionIdl.
        /// </summary>
        internal const string CAPTION_ID = "GL_ELROVO_BROWSER_APPNAME_FORLIB";
        #endregion

        #region fields
        /// <summary>
        /// The loaded glossary resource.
        /// </summary>
        internal static ResourceDictionary GlossaryResource = null;

        /// <summary>
        /// Lock object for the message box image map.
        /// </summary>
        private static object s_lockObject = new object();

        /// <summary>
        /// Built lazily under s_lockObject on the first lookup.
        /// </summary>
        private static Dictionary<string, MessageBoxImage> messageBoxImageMap = null;
        #endregion
        /// <summary>
        /// Loads the glossary.
        /// </summary>
        internal static void LoadGlossary()
        {
            // Loaded once per process; later calls keep the first glossary.
            if (GlossaryResource == null)
            {
                GlossaryResource = CDtPluginGlossary.Instance.GetGlossaryResource(
                    CDtLibraryUIWrapper.GLOSSARY_RESOURCE_NAME);
            }
        }

        /// <summary>
        /// Loads the message XML.
        /// </summary>
        internal static void LoadMessageXml()
        {
            // LoadGlossary must run first, because the caption is read from the glossary.
            string caption = GlossaryResource[CAPTION_ID] as string;

            if (caption == null)
            {
                // A missing caption stops message loading, so no message file is loaded without a
                // caption.
                throw CDtDMSException.NewInstance("Glorrary is not loaded or has no Caption-ID.");
            }

            CDtMessageBoxHelper.LoadXml(MESSAGE_RESOURCE_NAME, caption);
        }

        /// <summary>
        /// Gets the message data.
        /// </summary>
        /// <param name="i_key">The i_key.</param>
        /// <param name="i_args">The i_args.</param>
        /// <returns>The message data.</returns>
        internal static CDtMessageData GetMessageData(string i_key, params object[] i_args)
        {
            return CDtMessageBoxHelper.GetMessageData(i_key, i_args);
        }

        /// <summary>
        /// Gets the message box image.
        /// </summary>
        /// <param name="i_imageName">Name of the image.</param>
        /// <returns>The message box image.</returns>
        internal static MessageBoxImage GetMessageBoxImage(string i_imageName)
        {
            lock (s_lockObject)
            {
                if (messageBoxImageMap == null)
                {
                    messageBoxImageMap = new Dictionary<string, MessageBoxImage>();
                    messageBoxImageMap.Add("None", MessageBoxImage.None);
                    // Error, Warning and Information map to the aliases Hand, Exclamation and
                    // Asterisk, which share those members' values.
                    messageBoxImageMap.Add("Error", MessageBoxImage.Hand);
                    messageBoxImageMap.Add("Warning", MessageBoxImage.Exclamation);
                    messageBoxImageMap.Add("Information", MessageBoxImage.Asterisk);
                    messageBoxImageMap.Add("Question", MessageBoxImage.Question);
                }

                // Unknown names give None: TryGetValue resets result to the enum default, which is
                // None.
                MessageBoxImage result = MessageBoxImage.None;
                messageBoxImageMap.TryGetValue(i_imageName, out result);

                return result;
            }
        }
    }
}
