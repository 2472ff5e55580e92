/*
 * In-memory list of upgrade target components. CDtComponentUpgradeList wraps a collection created
 * in its constructor, and CDtComponentTargetAccessor.Read fills it through Add. CDtComponent holds
 * the three text values read for one component.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Selnevel.elroVo.Common.Configuration.Upgrade
{
    /// <summary>
    /// 対象となるコンポーネントをxmlから抽出したものを格納する
    /// </summary>
    internal class CDtComponentUpgradeList
    {
        #region プロパティ

        private Collection<CDtComponent> m_componentList;

        /// <summary>
        /// 対象コンポーネントの一覧
        /// </summary>
        [XmlArrayItem(typeof(CDtComponent))]
        public Collection<CDtComponent> ComponentList
        {
            // The property has no setter; XmlSerializer fills a get-only collection by adding to
            // the instance created in the constructor.
            get { return this.m_componentList; }
        }


        #endregion

        #region コンストラクタ

        public CDtComponentUpgradeList()
        {
            this.m_componentList = new Collection<CDtComponent>();
        }

        #endregion

        /// <summary>
        /// Null or duplicate entries are accepted without checks.
        /// </summary>
        public void Add(CDtComponent i_app)
        {
            m_componentList.Add(i_app);
        }
    }

    /// <summary>
    /// 保守対象ファイル(UpgradeComponents.xml)のコンポーネント単位の登録部を格納するクラス
    /// </summary>
    internal class CDtComponent
    {

        #region プロパティ

        /// <summary>
        /// ApplicationNameノードの値
        /// </summary>
        public string ApplicationName { get; set; }

        /// <summary>
        /// Moduleノードの値
        /// </summary>
        public string Module { get; set; }

        /// <summary>
        /// NameSpaceノードの値
        /// </summary>
        public string NameSpace { get; set; }

        #endregion

        #region コンストラクタ
        public CDtComponent()
        {
        }
        #endregion
    }



}
