/*
 * Loads a glossary resource dictionary into shared static state, then loads the message XML using
 * a caption read from that glossary, and exposes message lookup and icon-name mapping. Call
 * LoadGlossary before LoadMessageXml, because LoadMessageXml indexes GlossaryResource directly and
 * fails while it is still null. The icon map is built lazily, once, under a lock.
 */
using System.Collections.Generic;
using System.Windows;

using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.DMS.Therefore
{
    /// <summary>
    /// コネクター内でLibraryUIを使用するためのラッパークラス。
    /// </summary>
    static class CDtLibraryUIWrapper
    {
        //
        // データメンバ
        //

        /// <summary>
        /// モジュール内用グロサリのリソースファイル名。
        /// </summary>
        internal const string GLOSSARY_RESOURCE_NAME = "gl_elrovo_plugin_therefore.xaml";

        /// <summary>
        /// モジュール内用メッセージファイルのページ名。
        /// </summary>
        internal const string MESSAGE_RESOURCE_NAME = "ms_elrovo_browser.xml";

        /// <summary>
        /// モジュール用CaptionID。
        /// </summary>
        internal const string CAPTION_ID = "GL_ELROVO_BROWSER_APPNAME_FORLIB";

        /// <summary>
        /// 当メソッドを呼び出すこと。
        /// </summary>
        internal static void LoadGlossary()
        {
            // Only the first successful load is kept, so later calls reuse the same dictionary.
            // This check has no lock, so concurrent first calls may each load it.
            if (GlossaryResource == null)
            {
                GlossaryResource = CDtPluginGlossary.Instance.GetGlossaryResource(GLOSSARY_RESOURCE_NAME);
            }
        }

        /// <summary>
        /// 当メソッドを呼び出すこと。
        /// </summary>
        internal static void LoadMessageXml()
        {
            // The 'as' cast gives null when the stored value is not a string, so a missing or
            // wrongly typed caption falls into the exception below.
            string caption = GlossaryResource[CAPTION_ID] as string;
            if (caption == null)
            {
                throw CDtDMSException.NewInstance("Glorrary is not loaded or has no Caption-ID.");
            }
            // The message file is loaded with the glossary caption, so message boxes built from it
            // show that caption.
            CDtMessageBoxHelper.LoadXml(MESSAGE_RESOURCE_NAME, caption);
        }

        /// <summary>
        /// 静的グロサリリソース。
        /// </summary>
        internal static ResourceDictionary GlossaryResource = null;

        /// <summary>
        /// メッセージデータを取得する。
        /// </summary>
        /// <param name="i_key">取得するメッセージキー</param>
        /// <param name="i_args">可変長引数</param>
        /// <returns>メッセージデータ</returns>
        internal static CDtMessageData GetMessageData(string i_key, params object[] i_args)
        {
            return CDtMessageBoxHelper.GetMessageData(i_key, i_args);
        }

        /// <summary>
        /// 辞書保存用
        /// </summary>
        private static Dictionary<string, MessageBoxImage> messageBoxImageMap = null;

        /// <summary>
        /// 同期用
        /// </summary>
        private static object s_lockObject = new object();

        /// <summary>
        /// MessageBoxImage列挙子の文字列を返す
        /// </summary>
        /// <param name="i_imageName">MessageImage列挙子名</param>
        /// <returns>MessageBoxImage</returns>
        internal static MessageBoxImage GetMessageBoxImage(string i_imageName)
        {
            // The lock ensures the map is filled once even when several threads ask for an image
            // name at the same time.
            lock( s_lockObject )
            {
                if( messageBoxImageMap == null )
                {
                    messageBoxImageMap = new Dictionary<string, MessageBoxImage>();
                    messageBoxImageMap.Add( "None",        MessageBoxImage.None        );
                    messageBoxImageMap.Add( "Error",       MessageBoxImage.Error       );
                    messageBoxImageMap.Add( "Warning",     MessageBoxImage.Warning     );
                    messageBoxImageMap.Add( "Information", MessageBoxImage.Information );
                    messageBoxImageMap.Add( "Question",    MessageBoxImage.Question    );
                }
                MessageBoxImage retVal = MessageBoxImage.None;
                // Lookup is case-sensitive, so "Warning" gives Warning but "warning" gives None.
                // Unknown names leave retVal as None, but a null name makes TryGetValue throw.
                messageBoxImageMap.TryGetValue( i_imageName, out retVal );
                return retVal;
            }
        }
    }
}
