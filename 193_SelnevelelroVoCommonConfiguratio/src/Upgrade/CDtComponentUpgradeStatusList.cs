/*
 * Serialization model of the upgrade status file read by CDtComponentStatusAccessor. The root has
 * Version and Locale as XML attributes and a ComponentList of CDtComponentStatus entries. Each
 * entry holds a module name, an UpgradeResultKinds result and an error code.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Selnevel.elroVo.Common.Configuration.Upgrade
{
    /// <summary>
    /// 　保守用結果ファイル(TempComponentUpgradeStatus.xml)を管理するクラス
    /// </summary>
    public class CDtComponentUpgradeStatusList
    {
        #region プロパティ

        /// <summary>
        /// Version属性のプロパティ
        /// </summary>
        [XmlAttribute]
        public string Version { get; set; }

        /// <summary>
        /// Locale属性のプロパティ
        /// </summary>
        [XmlAttribute]
        public string Locale { get; set; }

        /// <summary>
        /// コンポーネントごとの結果一覧
        /// </summary>
        [XmlArrayItem(typeof(CDtComponentStatus))]
        public Collection<CDtComponentStatus> ComponentList
        {
            get
            {
                // The property has no setter; XmlSerializer adds deserialized items to the
                // collection created in the constructor.
                return this.m_appList;
            }
        }

        private Collection<CDtComponentStatus> m_appList;

        #endregion

        #region コンストラクタ

        public CDtComponentUpgradeStatusList()
        {
            // Created here so ComponentList is never null, even for a file with no ComponentList
            // element.
            this.m_appList = new Collection<CDtComponentStatus>();
        }

        #endregion

        public void Add(CDtComponentStatus i_app)
        {
            // Null or duplicate entries are accepted without checks.
            m_appList.Add(i_app);
        }
    }


    /// <summary>
    /// 保守用結果ファイルのモジュール単位での結果を格納するクラス
    /// </summary>
    public class CDtComponentStatus
    {
        #region プロパティ

        /// <summary>
        /// モジュール名
        /// </summary>
        public string Module { get; set; }

        /// <summary>
        /// アップグレード結果
        /// </summary>
        public UpgradeResultKinds Result { get; set; }

        /// <summary>
        /// エラーコード
        /// </summary>
        public string ErrorCode { get; set; }


        #endregion

        #region コンストラクタ
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create each entry; Result is
        /// written as the enum member's name.
        /// </summary>
        public CDtComponentStatus()
        {
        }
        #endregion
    }
}
