/*
 * Caches a glossary resource dictionary, loads the message XML with a caption taken from that
 * glossary, passes message lookups through, and maps image names to MessageBoxImage values.
 * LoadGlossary has to run before LoadMessageXml, because the caption is read from
 * GlossaryResource.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using CDtMessageBoxHelper = Selnevel.elroVo.Library.UI.CDtMessageBoxHelper;
using CDtMessageData = Selnevel.elroVo.Library.UI.CDtMessageData;
using CDtDMSException = Selnevel.elroVo.DMS.Exception.CDtDMSException;
using CDtPluginGlossary = Selnevel.elroVo.DMS.Utility.CDtPluginGlossary;

namespace Selnevel.elroVo.DMS.Credential
{
    // UtilityLibraryの各クラスを大問屋で利用しやすくするラッパークラスを集めたもの
    // Credentialプロジェクトの特性上，ここに入っているUtilityLibraryの各機能を使用すると他DLLに依存が増えてしまうので注意．
    // I/Fを整えるという目的を忘れないこと
    // 調子に乗って機能を足さない

    internal static class CDtLibraryUIWrapper
    {
        internal const string GLOSSARY_RESOURCE_NAME = "gl_elrovo_plugin_newdm.xaml";
        internal const string MESSAGE_RESOURCE_NAME = "ms_elrovo_browser.xml";
        /// <summary>
        /// Shared static cache, filled by LoadGlossary and read by LoadMessageXml without any
        /// locking.
        /// </summary>
        internal static ResourceDictionary GlossaryResource = null;
        internal const string CAPTION_ID = "GL_ELROVO_BROWSER_APPNAME_FORLIB";

        internal static void LoadGlossary()
        {
            // The fetch happens only while the cache is null, so a load that returns null is
            // retried on the next call.
            if( null == GlossaryResource )
            {
                GlossaryResource = CDtPluginGlossary.Instance.GetGlossaryResource( GLOSSARY_RESOURCE_NAME );
            }
        }

        internal static void LoadMessageXml()
        {
            // A missing dictionary, a missing key and a non-string value all leave caption null
            // and end in the exception below.
            string caption = null == GlossaryResource ? null : GlossaryResource[CAPTION_ID] as string;
            if( null == caption )
            {
                throw CDtDMSException.NewInstance( "Glorrary is not loaded or has no Caption-ID." );
            }
            
            CDtMessageBoxHelper.LoadXml( MESSAGE_RESOURCE_NAME, caption );
        }

        internal static CDtMessageData GetMessageData( string i_key, params object[] i_args )
        {
            return CDtMessageBoxHelper.GetMessageData( i_key , i_args );
        }

        private static Dictionary<string, MessageBoxImage> messageBoxImageMap = null;
        private static object s_lockObject = new object();
        /// <summary>
        /// The map is built lazily under the lock, so concurrent first calls create it only once.
        /// </summary>
        internal static MessageBoxImage GetMessageBoxImage( string i_imageName )
        {
            lock (s_lockObject)
            {
                if ( null == messageBoxImageMap )
                {
                    messageBoxImageMap = new Dictionary<string, MessageBoxImage>();
                    messageBoxImageMap.Add( "None" , MessageBoxImage.None );
                    messageBoxImageMap.Add( "Error" , MessageBoxImage.Hand );
                    messageBoxImageMap.Add( "Warning" , MessageBoxImage.Exclamation );
                    messageBoxImageMap.Add( "Information" , MessageBoxImage.Asterisk );
                    messageBoxImageMap.Add( "Question" , MessageBoxImage.Question );
                }

                // Lookup is case-sensitive: "Error" gives Hand, but "error" or an unknown name
                // stays None. A null name makes TryGetValue throw ArgumentNullException.
                MessageBoxImage retType = MessageBoxImage.None;
                messageBoxImageMap.TryGetValue( i_imageName, out retType );

                return retType;
            }
        }
    }
}
