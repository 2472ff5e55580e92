/*
 * Static helpers that load the plugin's glossary and message XML and expose message lookup and
 * icon mapping to the connector and presenters. LoadGlossary fills GlossaryResource, which
 * LoadMessageXml then needs to find the caption entry, so the two must be called in that order, as
 * the connector's constructor does. GetMessageData and GetMessageBoxImage are thin lookups used
 * when a connection failure is reported.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Exception;
using System.IO;

namespace Selnevel.elroVo.DMS.DMConvert
{
    /// <summary>
    /// CDtCommonUIにあるMessageManager、MessageBoxを利用するために必要と思われるユーティリティ関数。<br />
    /// </summary>
    internal static class CDtLibraryUIWrapper
    {

        #region リソースファイル

        /// <summary>
        /// Glossaryを読み込むための情報。<br />
        /// </summary>
        internal const string GLOSSARY_RESOURCE_NAME = "gl_elrovo_plugin_convert.xaml";

        /// <summary>
        /// Glossaryを読み込むための情報。<br />
        /// </summary>
        internal static ResourceDictionary GlossaryResource = null;

        /// <summary>
        /// Messageを読み込むための情報。<br />
        /// </summary>
        internal const string MESSAGE_RESOURCE_NAME = "ms_elrovo_browser.xml";

        /// <summary>
        /// 以下はGlossaryの設定箇所で定義した値を一致させることが条件。
        /// キャプションのグロッサリーキー
        /// </summary>
        internal const string CAPTION_ID = "GL_ELROVO_BROWSER_APPNAME_FORLIB";

        #endregion

        #region Glossary

        /// <summary>
        /// GlossaryをGlossary.xamlファイルからロードする処理。<br />
        /// </summary>
        /// <exception cref="System.IO.FileNotFoundException">
        /// <para>GlossaryPath.Resourceに記載されているファイルが見つからないため読み込めない場合</para>
        /// <para>詳しくは<see cref="CDtGlossaryLoader.GetGlossaryResource(string)" />と</para>
        /// <para>MSDNの例外の説明を参照してください</para>
        /// </exception>
        /// <exception cref="System.Xaml.XamlObjectWriterException">
        /// <para>Glossary.xamlのルート要素がResourceDictionaryではないため読み込めない場合</para>
        /// </exception>
        internal static void LoadGlossary()
        {
            // Loads only while the cached dictionary is null, so repeated construction reuses it;
            // this check takes no lock.
            if (GlossaryResource == null)
            {
                GlossaryResource = CDtPluginGlossary.Instance.GetGlossaryResource(GLOSSARY_RESOURCE_NAME);
            }
        }

        #endregion

        #region Message

        /// <summary>
        /// MessageXMLをロードする処理。<br />
        /// LoadXmlで読み込まれた最後のMessageXMLを使用してGetMessageDataデータを使用できる。<br />
        /// </summary>
        /// <exception cref="CDtDMSException">
        /// <para>GlossaryにキャプションIDが無い場合</para>
        /// </exception>
        internal static void LoadMessageXml()
        {
            // The glossary string stored under CAPTION_ID becomes the second argument to LoadXml.
            // A null GlossaryResource makes the indexer throw before this check, and a missing or
            // non-string entry throws CDtDMSException.
            String messageXMLName = GlossaryResource[CAPTION_ID] as String;
            if (messageXMLName == null)
            {
                throw CDtDMSException.NewInstance("Glorrary is not loaded or has no Caption-ID.");
            }

            CDtMessageBoxHelper.LoadXml(MESSAGE_RESOURCE_NAME, messageXMLName);
        }

        private static object s_lockObject = new object();

        /// <summary>
        /// MessageXMLをデータとして生成。<br />
        /// </summary>
        /// <param name="i_key">MessageXMLのキー。</param>
        /// <param name="i_args">XMLの置き換え文字列を埋め込む引数。</param>
        /// <returns>MessageのデータをまとめたCDtMessageData。</returns>
        internal static CDtMessageData GetMessageData(string i_key, params Object[] i_args)
        {
            // The arguments fill the message's replacement placeholders; the lookup relies on
            // LoadMessageXml having run.
            return CDtMessageBoxHelper.GetMessageData(i_key, i_args);
        }

        #endregion


        /// <summary>
        /// メッセージボックスの文字列から、XAMLのアイコンデータに変換する。<br />
        /// </summary>
        /// <param name="i_imageName"></param>
        /// <returns />
        internal static MessageBoxImage GetMessageBoxImage(string i_imageName)
        {
            // The lock covers both the lazy creation of messageBoxImageMap and its reads; the map
            // is built on first use with five names.
            lock (s_lockObject)
            {
                // MessageBoxImageのマップが未生成であれば、MessageBoxImageのマップを生成。
                if (messageBoxImageMap == null)
                {
                    messageBoxImageMap = new Dictionary<string, MessageBoxImage>();
                    messageBoxImageMap.Add("None", MessageBoxImage.None);
                    messageBoxImageMap.Add("Error", MessageBoxImage.Error);
                    messageBoxImageMap.Add("Warning", MessageBoxImage.Warning);
                    messageBoxImageMap.Add("Information", MessageBoxImage.Information);
                    messageBoxImageMap.Add("Question", MessageBoxImage.Question);
                }

                // i_imageName　に対応したMessageBoxImage値を返却する。
                // i_imageName　には「Information」、「Error」、「Warning」、「Question」、「None」が設定される。
                MessageBoxImage imageType = MessageBoxImage.None;
                // The lookup is case-sensitive with the default comparer. An unknown name leaves
                // imageType at its default, MessageBoxImage.None, and a null name throws
                // ArgumentNullException.
                messageBoxImageMap.TryGetValue(i_imageName, out imageType);
                return imageType;
            }
        }

        private static Dictionary<string, MessageBoxImage> messageBoxImageMap = null;
    }
}
