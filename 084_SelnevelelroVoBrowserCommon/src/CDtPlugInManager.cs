/*
 * Reads plug-in definitions from PlugInDataSet.xml on construction and turns them into
 * CDtPlugInInfo records, each tagged with a folder and a host interface type. Each
 * Get...PlugInPointManager method holds one shared lock while it works. If a point manager of that
 * kind is cached it is returned; otherwise one is created, given clones of the matching records
 * through ActiveAllPlugIns, and cached. Cached managers are matched by exact runtime type, so a
 * CDtPlugInManager holds at most one manager of each kind.
 */
namespace Selnevel.elroVo.Browser.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Threading;
    using System.Xml;

    /// <summary>
    /// プラグインを制御するクラスです。
    /// </summary>
    public class CDtPlugInManager
    {
        /// <summary>
        /// 各プラグイン属性値
        /// </summary>
        private static readonly string[] PLUGIN_ROOT_FOLDER_PATH = new string[] { string.Empty, "Preview", "Output", "Output" };

        /// <summary>
        /// 各プラグイン実装インタフェイス属性値
        /// </summary>
        private static readonly Type[] HOST_VIEW_TYPE_LIST = new Type[] { typeof(IDtNavigationPanePlugIn), typeof(IDtPreviewPlugIn), typeof(IDtOutputBarPlugIn), typeof(IDtOuterOutputBarPlugIn) };

        /// <summary>
        /// ロックオブジェクト
        /// </summary>
        private object m_lockObject;

        /// <summary>
        /// プラグインファイル情報
        /// </summary>
        private Collection<CDtPlugInInfo> m_plugInInfos;

        /// <summary>
        /// プラグイン周知ポイント管理インスタンス
        /// </summary>
        private Collection<IDtPlugInPointManager> m_plugInPointManagerList;

        /// <summary>
        /// 初期化及びメンバ変数を設定
        /// </summary>
        public CDtPlugInManager()
        {
            // The lock object and both collections are created before createPlugInInfo runs,
            // because createPlugInInfo fills m_plugInInfos. A null or non-XmlNode load result, a
            // missing attribute or an unparsable IsLoaded value makes the constructor throw
            // FormatException.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"));

                this.m_lockObject = new object();
                this.m_plugInPointManagerList = new Collection<IDtPlugInPointManager>();
                this.m_plugInInfos = new Collection<CDtPlugInInfo>();

                this.createPlugInInfo();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// <summary>
        /// NavigationPanePlugInPointManagerを取得する
        /// </summary>
        /// <returns>NavigationPanePlugInPointManagerインスタンス</returns>
        public CDtNavigationPanePlugInPointManager GetNavigationPanePlugInPointManager()
        {
            // The lock turns the search and the create-and-add into a single step, so two threads
            // cannot both create a Navigation manager.
            lock (this.m_lockObject)
            {
                // 対象プラグインポイント管理インスタンス
                IDtPlugInPointManager pluginPointManager;

                // NaviプラグインPoint管理インスタンスが存在する場合、取得して返す
                foreach (IDtPlugInPointManager pm in this.m_plugInPointManagerList)
                {
                    // Exact type equality is used rather than a type test, so only an instance
                    // whose runtime type is exactly CDtNavigationPanePlugInPointManager matches.
                    if (pm.GetType().Equals(typeof(CDtNavigationPanePlugInPointManager)))
                    {
                        return pm as CDtNavigationPanePlugInPointManager;
                    }
                }

                // NaviプラグインPoint管理インスタンスが存在しない場合、
                // 作成する
                pluginPointManager = new CDtNavigationPanePlugInPointManager();

                // 対象プラグイン情報を取得
                Collection<CDtPlugInInfo> planPlugInInfoCollection = this.getTargetPlugInInfos(typeof(IDtNavigationPanePlugIn));

                // プラグインインスタンスリストを初期化
                pluginPointManager.ActiveAllPlugIns(planPlugInInfoCollection);

                // 取得したNavigationプラグインポイント管理をリストに保存する
                this.m_plugInPointManagerList.Add(pluginPointManager);

                return pluginPointManager as CDtNavigationPanePlugInPointManager;
            }
        }

        /// <summary>
        /// PreviewPlugInPointManagerを取得する
        /// </summary>
        /// <returns>PreviewPlugInPointManagerインスタンス</returns>
        public CDtPreviewPlugInPointManager GetPreviewPlugInPointManager()
        {
            // Follows the same lookup-or-create pattern as the Navigation method, with the records
            // filtered on IDtPreviewPlugIn.
            lock (this.m_lockObject)
            {
                // 対象プラグインポイント管理インスタンス
                IDtPlugInPointManager pluginPointManager;

                // Preview Point管理インスタンスが存在する場合、取得して返す
                foreach (IDtPlugInPointManager pm in this.m_plugInPointManagerList)
                {
                    if (pm.GetType().Equals(typeof(CDtPreviewPlugInPointManager)))
                    {
                        return pm as CDtPreviewPlugInPointManager;
                    }
                }

                // Preview Point管理インスタンスが存在しない場合、
                // 作成する
                pluginPointManager = new CDtPreviewPlugInPointManager();

                // 対象プラグイン情報を取得
                Collection<CDtPlugInInfo> planPlugInInfoCollection = this.getTargetPlugInInfos(typeof(IDtPreviewPlugIn));

                // プラグインインスタンスリストを初期化
                pluginPointManager.ActiveAllPlugIns(planPlugInInfoCollection);

                // 取得したPreviewポイント管理をリストに保存する
                this.m_plugInPointManagerList.Add(pluginPointManager);

                return pluginPointManager as CDtPreviewPlugInPointManager;
            }
        }

        /// <summary>
        /// OutputBarPlugInPointManagerを取得する
        /// </summary>
        /// <param name="i_isOuter">外部連携か否か</param>
        /// <returns>OutputBarPlugInPointManagerインスタンス</returns>
        public CDtOutputBarPlugInPointManager GetOutputBarPlugInPointManager(bool i_isOuter)
        {
            // The cache is keyed only by type, so the first call's i_isOuter decides whether outer
            // or ordinary plug-ins are loaded. Later calls get that same manager whatever flag
            // they pass.
            lock (this.m_lockObject)
            {
                // 対象プラグインポイント管理インスタンス
                IDtPlugInPointManager pluginPointManager;

                // Output Point管理インスタンスが存在する場合、取得して返す
                foreach (IDtPlugInPointManager pm in this.m_plugInPointManagerList)
                {
                    if (pm.GetType().Equals(typeof(CDtOutputBarPlugInPointManager)))
                    {
                        return pm as CDtOutputBarPlugInPointManager;
                    }
                }

                // Output Point管理インスタンスが存在しない場合、
                // 作成する
                pluginPointManager = new CDtOutputBarPlugInPointManager();

                // 対象プラグイン情報を取得
                Collection<CDtPlugInInfo> planPlugInInfoCollection = null; 
                // Outer plug-ins are registered with host type IDtOuterOutputBarPlugIn, but the
                // point manager stores instances as IDtOutputBarPlugIn. An outer plug-in therefore
                // has to implement both interfaces, or it is stored as null.
                if (i_isOuter)
                {
                    planPlugInInfoCollection = this.getTargetPlugInInfos(typeof(IDtOuterOutputBarPlugIn));
                }
                else
                {
                    planPlugInInfoCollection = this.getTargetPlugInInfos(typeof(IDtOutputBarPlugIn));
                }

                // プラグインインスタンスリストを初期化
                pluginPointManager.ActiveAllPlugIns(planPlugInInfoCollection);

                // 取得したOutputBarポイント管理をリストに保存する
                this.m_plugInPointManagerList.Add(pluginPointManager);

                return pluginPointManager as CDtOutputBarPlugInPointManager;
            }
        }

        /// <summary>
        /// 指定プラグイン情報を取得する
        /// </summary>
        /// <param name="i_targetHostViewType">対象プラグイン情報</param>
        /// <returns>プラグイン情報コレクション</returns>
        private Collection<CDtPlugInInfo> getTargetPlugInInfos(Type i_targetHostViewType)
        {
            // Returns a new collection of Clone() results for the records whose HostViewType
            // equals the given type exactly. With no match the collection is empty, and
            // m_plugInInfos itself is left unchanged.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("getTargetPlugInInfos"));
                Collection<CDtPlugInInfo> pluginInfoCollection = new Collection<CDtPlugInInfo>();

                foreach (CDtPlugInInfo pluginInfo in this.m_plugInInfos)
                {
                    // 対象プラグイン情報の場合
                    if (pluginInfo.HostViewType.Equals(i_targetHostViewType))
                    {
                        pluginInfoCollection.Add(pluginInfo.Clone() as CDtPlugInInfo);
                    }
                }

                return pluginInfoCollection;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("getTargetPlugInInfos"));
            }
        }

        /// <summary>
        /// プラグインインスタンリストを生成する
        /// </summary>
        private void createPlugInInfo()
        {
            // Each child of the loaded node becomes one record. The element name picks typeId,
            // which indexes the parallel arrays PLUGIN_ROOT_FOLDER_PATH and HOST_VIEW_TYPE_LIST.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("createPlugInInfo"));

                // プラグインファイル情報を取得する
                XmlNode plugInInfoNode = CDtXmlFileAccess.GetProgramData("PlugInDataSet.xml") as XmlNode;
                if (plugInInfoNode == null)
                {
                    throw new FormatException(string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "XML data don't exist."));
                }

                CDtPlugInInfo planInfo = null;

                foreach (XmlNode targetNode in plugInInfoNode.ChildNodes)
                {
                    // Pluginインスタンス生成に必要な情報を取得する
                    string targetPluginName = getAttributeNode(targetNode, "PlugInName").Value;
                    // All four attributes are required; getAttributeNode throws FormatException
                    // naming the element and the attribute when one is absent.
                    string targetPluginAssembly = getAttributeNode(targetNode, "Assembly").Value;
                    string targetPluginClass = getAttributeNode(targetNode, "Class").Value;
                    string targetPluginIsLoaded = getAttributeNode(targetNode, "IsLoaded").Value;
                    // No constructor parameters are read from the XML, so the assembly data always
                    // gets a null parameter array.
                    object[] targetPluginParam = null;
                    // typeId starts at 0, so an element name other than the four recognised ones
                    // (compared case-insensitively) is treated as Navigation, with the empty
                    // folder and IDtNavigationPanePlugIn.
                    int typeId = 0;

                    // Navigation
                    if (targetNode.Name.Equals("Navigation", StringComparison.OrdinalIgnoreCase))
                    {
                        typeId = 0;
                    }

                    // Preview
                    else if (targetNode.Name.Equals("Preview", StringComparison.OrdinalIgnoreCase))
                    {
                        typeId = 1;
                    }

                    // OutputBar
                    else if (targetNode.Name.Equals("OutputBar", StringComparison.OrdinalIgnoreCase))
                    {
                        typeId = 2;
                    }

                    // OuterOutputBar
                    else if (targetNode.Name.Equals("OuterOutputBar", StringComparison.OrdinalIgnoreCase))
                    {
                        // Example: an OuterOutputBar element gives typeId 3, so its record gets
                        // folder Output and host type IDtOuterOutputBarPlugIn. OutputBar (typeId
                        // 2) shares the same folder but uses IDtOutputBarPlugIn.
                        typeId = 3;
                    }

                    // プラグインアセンブリ(dll)生成に必要な情報を取得する
                    planInfo = new CDtPlugInInfo(
                                        new CDtAssemblyManageData(PLUGIN_ROOT_FOLDER_PATH[typeId], targetPluginAssembly, targetPluginClass, targetPluginParam, targetPluginName),
                                        bool.Parse(targetPluginIsLoaded),
                                        HOST_VIEW_TYPE_LIST[typeId]);

                    // IsLoaded is parsed with bool.Parse, which accepts True or False in any
                    // letter case and throws FormatException for anything else. Records are added
                    // in document order.
                    this.m_plugInInfos.Add(planInfo);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("createPlugInInfo"));
            }
        }

        /// <summary>
        /// タグの情報を取得する
        /// </summary>
        /// <param name="i_rootNode">ルートノード</param>
        /// <param name="i_attributeName">属性名</param>
        /// <returns>XmlNode情報</returns>
        private static XmlNode getAttributeNode(XmlNode i_rootNode, string i_attributeName)
        {
            // GetNamedItem returns null for an absent attribute, and that case is turned into a
            // FormatException so that no caller dereferences null.
            XmlNode attributeNode = i_rootNode.Attributes.GetNamedItem(i_attributeName);
            if (attributeNode == null)
            {
                throw new FormatException(string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "次の属性が指定されたタグに存在しません。 タグ：{0}  属性：{1}", i_rootNode.Name, i_attributeName));
            }

            return attributeNode;
        }
    }
}
