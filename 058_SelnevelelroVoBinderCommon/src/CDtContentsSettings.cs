/*
 * Holds the options for creating a contents page: paper orientation, header sign, page numbering,
 * lead line, insert position and font settings. It moves them to and from XML element text.
 * Defaults come from DefaultContentsSettings.xml in the common application data folder.
 * readDeafultSettings parses that file under a lock into the static _defaultSettings cache, and
 * setDeafultSettings copies the cache into a target instance. CreateInstance returns a new
 * instance with those defaults applied. DeserializeXml applies the defaults first and then
 * overlays whatever the given element supplies. SerializeXml writes a Version element followed by
 * one element per property.
 */
using System.Globalization;
using System.Reflection;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// 目次作成設定クラス
    /// <para>
    /// 目次ページ作成ダイアログの設定値を管理する。
    /// </para>
    /// </summary>
    public class CDtContentsSettings : IDtXmlSerializable
    {
        #region Constants

        /// <summary>
        /// SerializeXml writes this as the Version element. On reading, only the major part is
        /// compared against it, so a stored "1.x" is accepted and "2.0" or higher is skipped.
        /// </summary>
        private const string VERSION = "1.0";
        /// <summary>
        /// readDeafultSettings joins this name with a backslash to the BinderLib common application
        /// data folder.
        /// </summary>
        private const string DEFAULT_FILENAME = "DefaultContentsSettings.xml";

        // エレメント名：目次作成設定
        private const string XML_ELEMENTNAME_CONTENTSSETTINGS = "ContentsSettings";

        // エレメント名：Member
        private const string XML_ELEMENTNAME_VERSION = "Version";
        /// <summary>
        /// SerializeXml and deserializeXmlImpliment both use these names, so changing one breaks
        /// the match between files already written and what the reader looks for.
        /// </summary>
        private const string XML_ELEMENTNAME_PAPERORIENT = "PaperOrient";
        private const string XML_ELEMENTNAME_HEADERSIGN = "HeaderSign";
        private const string XML_ELEMENTNAME_PAGENUMBERING = "PageNumbering";
        private const string XML_ELEMENTNAME_LEADLINE = "LeadLine";
        private const string XML_ELEMENTNAME_FONTSETTINGS = "FontSettings";
        private const string XML_ELEMENTNAME_INSERTPOSITION = "InsertPosition";

        #endregion

        #region Instance Member

        /// <summary>
        /// 用紙方向
        /// </summary>
        public DtPaperOrient PaperOrient
        {
            get;
            set;
        }

        /// <summary>
        /// ヘッダーサイン
        /// </summary>
        public DtContentsHeaderSign HeaderSign
        {
            get;
            set;
        }

        /// <summary>
        /// ページ番号
        /// </summary>
        public DtContentsPageNumbering PageNumbering
        {
            get;
            set;
        }

        /// <summary>
        /// リードライン
        /// </summary>
        public DtContentsLeadLine LeadLine
        {
            get;
            set;
        }

        /// <summary>
        /// 挿入位置
        /// </summary>
        public DtContentsInsertion InsertPosition
        {
            get;
            set;
        }

        /// <summary>
        /// 文字情報設定情報
        /// </summary>
        public CDtFontSettings FontSettings
        {
            get;
            set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtContentsSettings()
        {
            // Every instance starts with its own CDtFontSettings, so Copy and SerializeXml have a
            // font object even when no defaults file exists. A failure here is logged and rethrown
            // with its original stack.
            try
            {
                FontSettings = new CDtFontSettings();
            }
            catch ( System.Exception e )
            {
                CDtDefines.LOGGER.LogErrorException( e );
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// 文字列に変換する。
        /// </summary>
        /// <returns>変換後の文字列</returns>
        public override string ToString()
        {
            return string.Format( CultureInfo.CurrentCulture, "PaperOrient:{0}, FontSettings:{1}, HeaderSign:{2}, PageNumbering:{3}, LeadLine:{4}, InsertPosition:{5}", PaperOrient, FontSettings, HeaderSign, PageNumbering, LeadLine, InsertPosition );
        }

        /// <summary>
        /// 現在のオブジェクトをコピーして、新たなオブジェクトを生成する。
        /// </summary>
        /// <returns>コピーされたオブジェクト</returns>
        public CDtContentsSettings Copy()
        {
            // The constructor of this new instance already builds a FontSettings object, which is
            // replaced below.
            CDtContentsSettings contentsSettings = new CDtContentsSettings();

            contentsSettings.PaperOrient = this.PaperOrient;
            contentsSettings.HeaderSign = this.HeaderSign;
            contentsSettings.PageNumbering = this.PageNumbering;
            contentsSettings.LeadLine = this.LeadLine;
            contentsSettings.InsertPosition = this.InsertPosition;

            // The font settings are rebuilt from Font, Size and Color into a new CDtFontSettings,
            // so the copy does not share that object with the source. The other five properties
            // are assigned directly.
            contentsSettings.FontSettings = new CDtFontSettings( this.FontSettings.Font, this.FontSettings.Size, this.FontSettings.Color );

            return contentsSettings;
        }

        #endregion

        #region Class member

        /// <summary>
        /// 目次作成設定クラスを作成する。
        /// </summary>
        /// <returns>目次作成設定クラス</returns>
        public static CDtContentsSettings CreateInstance()
        {
            // Stays null if the constructor throws, so the finally block then logs a null return
            // value.
            CDtContentsSettings contentsSettings = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

                contentsSettings = new CDtContentsSettings();

                // If no defaults file could be opened, the properties keep their type defaults and
                // FontSettings keeps the object built by the constructor.
                setDeafultSettings( contentsSettings );
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", contentsSettings );
            }
            return contentsSettings;
        }

        /// <summary>
        /// デフォルト設定値を読み込む
        /// </summary>
        private static void readDeafultSettings()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

                // The lock serialises the null check and the load, so concurrent first callers
                // open the file only once.
                lock( s_lockObject )
                {
                    // Once the cache is set, it is never reloaded. While it is still null, for
                    // instance because CDtXmlSerializer.Open gave null, every call tries the file
                    // again.
                    if( _defaultSettings == null )
                    {
                        string path = string.Format( CultureInfo.InvariantCulture, "{0}\\{1}", CIwAppEnvironment.GetCommonAppDataPath( "BinderLib", LocaleType.Neutral ), DEFAULT_FILENAME );

                        XmlNode appNode = CDtXmlSerializer.Open( path );
                        if( appNode != null )
                        {
                            // The instance is placed in the cache before its values are read. If
                            // deserializeXmlImpliment throws, the cache still keeps an instance
                            // holding only its constructor values.
                            _defaultSettings = new CDtContentsSettings();

                            // Reads the ContentsSettings child of the file's root node.
                            // SerializeXml does not write this wrapping element; it produces only
                            // the inner elements.
                            _defaultSettings.deserializeXmlImpliment( CDtXmlSerializer.GetChild( appNode, XML_ELEMENTNAME_CONTENTSSETTINGS ) );
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// デフォルト値を取り込む
        /// </summary>
        /// <param name="i_dest">目次作成設定クラス</param>
        private static void setDeafultSettings( CDtContentsSettings i_dest )
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_dest );

                readDeafultSettings();

                // When no defaults are cached, i_dest is left exactly as it was.
                if( _defaultSettings != null )
                {
                    i_dest.PaperOrient = _defaultSettings.PaperOrient;
                    i_dest.PageNumbering = _defaultSettings.PageNumbering;
                    i_dest.HeaderSign = _defaultSettings.HeaderSign;
                    i_dest.LeadLine = _defaultSettings.LeadLine;
                    i_dest.InsertPosition = _defaultSettings.InsertPosition;
                    // FontSettings goes through Clone, while the other properties are assigned as
                    // they are.
                    i_dest.FontSettings = _defaultSettings.FontSettings.Clone();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }
        #endregion

        #region IDtXmlSerializable メンバ

        /// <summary>
        /// Deserialize XMLに基づいてオブジェクトを初期化します。
        /// </summary>
        /// <param name="i_element">エレメント</param>
        private void deserializeXmlImpliment( XmlNode i_element )
        {
            try
            {
                #region Version

                // Version is checked first because nothing after it is applied when the element is
                // missing or its major part is too high.
                object obj = CDtXmlSerializer.ToObject( i_element, XML_ELEMENTNAME_VERSION );
                if( obj != null )
                {
                    // メジャーバージョンアップされた場合は読み込まない。
                    var rd = new System.Version( (string)obj );
                    var nd = new System.Version( VERSION );
                    // Example: a stored "1.3" gives major 1, which is not above the current 1, so
                    // the values are read. A stored "2.0" gives 2 and the method returns with the
                    // properties untouched. A string System.Version cannot parse, such as "1" with
                    // a single part, throws out of this method.
                    if( rd.Major <= nd.Major )
                    {
                        // nop.
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // Without a Version element, no property is taken from the XML.
                    return;
                }
                #endregion

                // Each property is assigned only when ToObject gives a non-null value; otherwise
                // it keeps what it had, which in DeserializeXml is the default.
                obj = CDtXmlSerializer.ToObject( i_element, XML_ELEMENTNAME_PAPERORIENT );
                if( obj != null )
                {
                    PaperOrient = (DtPaperOrient)obj;
                }
                obj = CDtXmlSerializer.ToObject( i_element, XML_ELEMENTNAME_HEADERSIGN );
                if( obj != null )
                {
                    HeaderSign = (DtContentsHeaderSign)obj;
                }
                obj = CDtXmlSerializer.ToObject( i_element, XML_ELEMENTNAME_PAGENUMBERING );
                if( obj != null )
                {
                    PageNumbering = (DtContentsPageNumbering)obj;
                }
                obj = CDtXmlSerializer.ToObject( i_element, XML_ELEMENTNAME_LEADLINE );
                if( obj != null )
                {
                    LeadLine = (DtContentsLeadLine)obj;
                }
                obj = CDtXmlSerializer.ToObject( i_element, XML_ELEMENTNAME_INSERTPOSITION );
                if( obj != null )
                {
                    InsertPosition = (DtContentsInsertion)obj;
                }
                obj = CDtXmlSerializer.ToObject( i_element, XML_ELEMENTNAME_FONTSETTINGS );
                if( obj != null )
                {
                    FontSettings = obj as CDtFontSettings;
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Serialize XMLを出力します。
        /// </summary>
        /// <returns>XML文字列</returns>
        public string SerializeXml()
        {
            // The elements are concatenated into one string with no enclosing ContentsSettings
            // element around them.
            string output = string.Empty;

            try
            {
                output += CDtXmlSerializer.ToXml( XML_ELEMENTNAME_VERSION, VERSION );
                output += CDtXmlSerializer.ToXml( XML_ELEMENTNAME_PAPERORIENT, PaperOrient );
                output += CDtXmlSerializer.ToXml( XML_ELEMENTNAME_HEADERSIGN, HeaderSign );
                output += CDtXmlSerializer.ToXml( XML_ELEMENTNAME_PAGENUMBERING, PageNumbering );
                output += CDtXmlSerializer.ToXml( XML_ELEMENTNAME_LEADLINE, LeadLine );
                output += CDtXmlSerializer.ToXml( XML_ELEMENTNAME_INSERTPOSITION, InsertPosition );
                output += CDtXmlSerializer.ToXml( XML_ELEMENTNAME_FONTSETTINGS, FontSettings );
            }
            finally
            {
            }
            return output;
        }

        /// <summary>
        /// Deserialize XMLに基づいてオブジェクトを初期化します。
        /// </summary>
        /// <param name="i_element">エレメント</param>
        public void DeserializeXml( XmlNode i_element )
        {
            try
            {
                // Defaults go in first. Any property the XML lacks, or every property when the
                // version check rejects the element, then ends up with the cached default, if one
                // exists, instead of its previous value.
                setDeafultSettings( this );

                deserializeXmlImpliment( i_element );
            }
            finally
            {
            }
        }
        #endregion

        #region Member

        /// <summary>
        /// Shared by all instances. It stays null until a defaults file has been opened.
        /// </summary>
        private static CDtContentsSettings _defaultSettings = null;
        /// <summary>
        /// Guards the load of _defaultSettings.
        /// </summary>
        private static object s_lockObject = new object();
        #endregion
    }
}
