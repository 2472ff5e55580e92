/*
 * Reads an XML settings file into a list of filter settings, then turns each setting's plug-in
 * entries into live plug-in objects. ReadSettingFile checks the root element and hands each
 * FilterSetting child to loadFilterSetting, which fills in the key property name and value, the
 * library path and a list of CDtPluginProperty entries. LoadPlugIn is a separate step that must be
 * called afterwards on each setting. It loads every listed assembly and sorts instances of the
 * matching types into the pre and post lists. Those lists stay null until the first plug-in of
 * that order is added.
 */
using Selnevel.iW.Common.Library.IO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security;
using System.Xml;

namespace Selnevel.elroVo.JobManager.Import
{
    public class CDtFilterSetting
    {
        /// <summary>
        /// Entries parsed from FilterPlugIns. The field stays null unless SetPluginProperties is
        /// called, which loadFilterSetting does only when a FilterPlugIns element is present.
        /// </summary>
        private IList<CDtPluginProperty> m_plugInProperties;

        /// <summary>
        /// Instances whose entry has order Pre, filled by LoadPlugIn. The field is null while none
        /// has been added, so readers must check for null rather than for an empty list.
        /// </summary>
        private IList<IDtFilterPlugIn> m_prePlugIns;

        /// <summary>
        /// Instances whose entry has order Post; it is created lazily in the same way as the pre
        /// list.
        /// </summary>
        private IList<IDtFilterPlugIn> m_postPlugIns;

        #region "定数定義"
        /// <summary>
        /// \<FilterSettings\>
        /// </summary>
        public const string NODE_FILTER_SETTINGS = "FilterSettings";

        /// <summary>
        /// \<FilterSetting\>
        /// </summary>
        public const string NODE_FILTER_SETTING = "FilterSetting";

        /// <summary>
        /// \<KeyPropertyName\>
        /// </summary>
        public const string NODE_KEY_PROPERTY_NAME = "KeyPropertyName";
        /// <summary>
        /// \<KeyPropertyValue\>
        /// </summary>
        public const string NODE_KEY_PROPERTY_VALUE = "KeyPropertyValue";

        /// <summary>
        /// \<LibraryPath\>
        /// </summary>
        public const string NODE_LIBRARY_PATH = "LibraryPath";

        /// <summary>
        /// \<FilterPlugins\>
        /// </summary>
        public const string NODE_FILTER_PLUGINS = "FilterPlugIns";

        /// <summary>
        /// \<FilterPlugin\>
        /// </summary>
        public const string NODE_FILTER_PLUGIN = "FilterPlugIn";

        /// <summary>
        /// PlugInタイプ(Pre/Post)の属性名称
        /// </summary>
        public const string NODE_PLUGIN_ORDER_TYPE = "OrderType";

        /// <summary>
        /// PlugIn DLLファイルパスの属性名称
        /// </summary>
        public const string NODE_PLUGIN_PATH = "Path";
        #endregion

        #region "プロパティ"
        /// <summary>
        /// キープロパティ名称を取得/設定する
        /// </summary>
        public string KeyPropertyName { get; set; }

        /// <summary>
        /// キープロパティの値を取得/設定する
        /// </summary>
        public string KeyPropertyValue { get; set; }

        /// <summary>
        /// FaxLibraryフォルダパスを取得/設定する
        /// </summary>
        public string LibraryPath { get; set; }

        /// <summary>
        /// PlugInプロパティを取得する
        /// </summary>
        public IList<CDtPluginProperty> PlugInProperties
        {
            get { return this.m_plugInProperties; }
        }

        /// <summary>
        /// PlugInプロパティを格納する
        /// </summary>
        /// <param name="i_plugInProperties">PlugInプロパティ</param>
        public void SetPluginProperties(IList<CDtPluginProperty> i_plugInProperties)
        {
            // Keeps the list reference passed in, so LoadPlugIn sees any entries added to that
            // list before it runs.
            this.m_plugInProperties = i_plugInProperties;
        }

        /// <summary>
        /// PrePlugInリストを取得する
        /// </summary>
        [CLSCompliant(false)]
        public IList<IDtFilterPlugIn> PrePlugIns
        {
            get { return m_prePlugIns; }
        }

        /// <summary>
        /// PostPlugInリストを取得する
        /// </summary>
        [CLSCompliant(false)]
        public IList<IDtFilterPlugIn> PostPlugIns
        {
            get { return m_postPlugIns; }
        }
        #endregion

        #region "公開メソッド"
        /// <summary>
        /// 設定ファイルから取得したPlugInプロパティに基づき、PlugIn DLLのロードとクラスのインスタンス化を行います。
        /// </summary>
        public void LoadPlugIn()
        {
            // With no parsed entries nothing happens, and both plug-in lists stay null. The lists
            // are never cleared, so a second call appends a second set of instances.
            if ((this.m_plugInProperties != null) && (this.m_plugInProperties.Count > 0))
            {
                foreach (CDtPluginProperty prop in this.m_plugInProperties)
                {
                    // Entries without a Path attribute are skipped without logging.
                    if (!string.IsNullOrEmpty(prop.PluginPath))
                    {
                        // Nothing here catches exceptions. A missing or unloadable file throws out
                        // of LoadPlugIn, and entries after it are not processed.
                        Assembly dll = Assembly.LoadFrom(prop.PluginPath);

                        foreach (Type type in dll.GetTypes())
                        {
                            // Every public concrete class in the assembly is examined. One DLL can
                            // therefore contribute several instances, all with the order given on
                            // this entry.
                            if (type.IsClass && type.IsPublic && !type.IsAbstract)
                            {
                                // The interface is looked up by its full name on each candidate
                                // type.
                                if (type.GetInterface(typeof(IDtFilterPlugIn).FullName) != null)
                                {
                                    // Assembly.CreateInstance with only a type name uses the
                                    // type's parameterless constructor.
                                    IDtFilterPlugIn instance = dll.CreateInstance(type.FullName) as IDtFilterPlugIn;
                                    // Only Pre and Post lead to an add. An entry whose OrderType
                                    // was missing or failed to parse keeps the property's default
                                    // Order, and its instance is added only if that default is one
                                    // of the two.
                                    if (prop.Order == DtOrderType.Pre)
                                    {
                                        if (this.m_prePlugIns == null)
                                        {
                                            this.m_prePlugIns = new List<IDtFilterPlugIn>();
                                        }
                                        this.m_prePlugIns.Add(instance);
                                    }
                                    else if (prop.Order == DtOrderType.Post)
                                    {
                                        if (this.m_postPlugIns == null)
                                        {
                                            this.m_postPlugIns = new List<IDtFilterPlugIn>();
                                        }
                                        this.m_postPlugIns.Add(instance);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region "公開クラスメソッド"
        /// <summary>
        /// 設定を格納するファイルを読み込みます。
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>設定オブジェクトのリスト</returns>
        /// <exception cref="XmlException">XMLリーダー処理内でエラーが発生しました</exception>
        /// <exception cref="IOException">I/Oエラーが発生しました</exception>
        /// <exception cref="UnauthorizedAccessException">アクセス権限の不足 または 読み取り専用ファイルを開いた</exception>
        /// <exception cref="NotSupportedException">サポートされていないファイル形式です</exception>
        /// <exception cref="SecurityException">セキュリティエラーが検出されました</exception>
        public static IList<CDtFilterSetting> ReadSettingFile(string i_filePath)
        {
            try
            {
                // The finally block below writes the end log line on every exit path, including a
                // rethrown exception.
                CDtImporterConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                XmlDocument doc = new XmlDocument();
                CIwFile.Load(ref doc, i_filePath, false);

                // The root name is compared case-sensitively, whereas FilterSetting children below
                // are matched ignoring case.
                if ((doc.DocumentElement == null) || (doc.DocumentElement.Name.Equals(CDtFilterSetting.NODE_FILTER_SETTINGS) == false))
                {// サポートされてない
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Not Support:[{0}]", doc.DocumentElement.Name));
                }

                IList<CDtFilterSetting> result = new List<CDtFilterSetting>();
                if (doc.DocumentElement.HasChildNodes)
                {
                    foreach (XmlNode childNode in doc.DocumentElement.ChildNodes)
                    {
                        // Children with any other name, such as comment nodes, are ignored.
                        if (childNode.Name.Equals(NODE_FILTER_SETTING, StringComparison.OrdinalIgnoreCase))
                        { // <FilterSetting>
                            // A matching node that is not an element casts to null.
                            // loadFilterSetting then returns null, and the check below drops it.
                            CDtFilterSetting filterSetting = loadFilterSetting(childNode as XmlElement);
                            if (filterSetting != null)
                            {
                                result.Add(filterSetting);
                            }
                        }
                    }
                }
                // A root with no FilterSetting children yields an empty list, not null.
                return result;
            }
            catch (XmlException ex)
            {
                // Each listed exception type is logged and rethrown unchanged. Any other exception
                // type passes out without being logged here.
                CDtImporterConstants.Logger.LogErrorException(ex);
                throw;
            }
            catch (IOException ex)
            {
                CDtImporterConstants.Logger.LogErrorException(ex);
                throw;
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtImporterConstants.Logger.LogErrorException(ex);
                throw;
            }
            catch (NotSupportedException ex)
            {
                CDtImporterConstants.Logger.LogErrorException(ex);
                throw;
            }
            catch (SecurityException ex)
            {
                CDtImporterConstants.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtImporterConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 個別の設定ファイルエレメントを解析して、設定オブジェクトを生成します。
        /// </summary>
        /// <param name="i_element">設定ファイルエレメント[FilterSetting]</param>
        /// <returns>設定オブジェインス</returns>
        private static CDtFilterSetting loadFilterSetting(XmlElement i_element)
        {
            // Null comes back only for a null element. Otherwise a setting is returned even if no
            // child matched, with its properties left null.
            CDtFilterSetting filterSetting = null;
            if (i_element != null)
            {
                filterSetting = new CDtFilterSetting();
                // One list serves every FilterPlugIns child, and each such child re-sets the same
                // list. Entries from several FilterPlugIns elements therefore accumulate into one
                // list.
                IList<CDtPluginProperty> pluginProperties = new List<CDtPluginProperty>();

                foreach (XmlNode childNode in i_element.ChildNodes)
                {
                    // Child names are compared case-sensitively here. A repeated element
                    // overwrites the value taken from an earlier one.
                    if (childNode.Name.Equals(NODE_KEY_PROPERTY_NAME))
                    { // <KeyPropertyName>
                        filterSetting.KeyPropertyName = childNode.InnerText;
                    }
                    else if (childNode.Name.Equals(NODE_KEY_PROPERTY_VALUE))
                    { // <KeyPropertyValue>
                        filterSetting.KeyPropertyValue = childNode.InnerText;
                    }
                    else if (childNode.Name.Equals(NODE_LIBRARY_PATH))
                    { // <LibraryPath>
                        filterSetting.LibraryPath = childNode.InnerText;
                    }
                    else if (childNode.Name.Equals(NODE_FILTER_PLUGINS))
                    { // <FilterPlugins>
                        foreach (XmlNode pluginNode in childNode.ChildNodes)
                        {
                            if (pluginNode.Name.Equals(NODE_FILTER_PLUGIN))
                            { // <FilterPlugin>
                                CDtPluginProperty pluginProperty = new CDtPluginProperty();

                                // Attributes is null only for non-element nodes; in that case the
                                // entry keeps its defaults.
                                if (pluginNode.Attributes != null)
                                {
                                    XmlNode orderAttribute = pluginNode.Attributes.GetNamedItem(NODE_PLUGIN_ORDER_TYPE);
                                    DtOrderType orderType;
                                    // Parsing ignores case, so "pre" and "PRE" both give Pre.
                                    // Enum.TryParse also accepts numeric strings, and a failed
                                    // parse leaves Order unchanged.
                                    if ((orderAttribute != null) && Enum.TryParse<DtOrderType>(orderAttribute.InnerText, true, out orderType))
                                    {
                                        pluginProperty.Order = orderType;
                                    }
                                    XmlNode pathAttribute = pluginNode.Attributes.GetNamedItem(NODE_PLUGIN_PATH);
                                    if (pathAttribute != null)
                                    {
                                        pluginProperty.PluginPath = pathAttribute.InnerText;
                                    }
                                }
                                // The entry is added even with no attributes. LoadPlugIn later
                                // skips it because its path is empty.
                                pluginProperties.Add(pluginProperty);
                            }
                        }
                        filterSetting.SetPluginProperties(pluginProperties);
                    }
                }
            }
            return filterSetting;
        }

        #endregion
    }
}
