/*
 * Loads item-property definitions from an XML resource embedded in the assembly and sorts them
 * into basic, extension and cabinet lists plus one boolean setting. All four getters take the same
 * lock, and the first one called runs ReadSettingFile. That method clears the stored state, loads
 * the document, runs the three readers and only then marks the instance initialized. Each list
 * entry comes from CDtItemPropertyNewDMXmlConverter turning one ItemProperty element into a
 * property without a value. The getters return the stored lists themselves, so every caller shares
 * the same list instances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// Schemaファイルを読み込み、DMS用の項目定義オブジェクトにするクラス
    /// </summary>
    internal class CDtItemPropertyNewDMSettingFile
    {
        #region メンバ変数

        /// <summary>
        /// 基本項目プロパティディレクトリ
        /// </summary>
        protected List<Selnevel.elroVo.Common.Data.CDtItemProperty> m_basicItemProperties = new List<Selnevel.elroVo.Common.Data.CDtItemProperty>();

        /// <summary>
        /// 拡張項目プロパティディレクトリ
        /// </summary>
        protected List<Selnevel.elroVo.Common.Data.CDtItemProperty> m_extensionItemProperties = new List<Selnevel.elroVo.Common.Data.CDtItemProperty>();

        /// <summary>
        /// キャビネットプロパティディレクトリ
        /// </summary>
        protected List<Selnevel.elroVo.Common.Data.CDtItemProperty> m_cabinetProperties = new List<Selnevel.elroVo.Common.Data.CDtItemProperty>();

        /// <summary>
        /// 排他制御用オブジェクト
        /// </summary>
        private object m_thisLock = new object();

        /// <summary>
        /// ベネヴェント判定フラグ
        /// </summary>
        protected bool m_IsBenevenutoLibraryCheck = false;

        //▼▼▼1.0対応 2010.07.30 商用オンライン医局文献取得対応
        #region 定数

        /// <summary>
        /// NewDMのItemPropertyDefine 属性情報説明のXpath
        /// </summary>
        protected const string xmlPathPropertyDescriptions = "/SettingRoot/PropertyDescriptions/ItemProperty";

        /// <summary>
        /// NewDMのItemPropertyDefine キャビネット情報説明のXpath
        /// </summary>
        protected const string xmlPathCabinetProperty = "/SettingRoot/CabinetProperties/ItemProperty";

        /// <summary>
        /// NewDMのItemPropertyDefine その他情報説明のXpath
        /// </summary>
        protected const string xmlPathCheckBenevenutoLibrary = "/SettingRoot/EtcSetting/CheckBenevenutoLibrary";

        #endregion
        //▲▲▲1.0対応 2010.07.30 商用オンライン医局文献取得対応


        /// <summary>
        /// 初期化したか
        /// </summary>
        protected bool IsInitialized { get; set; }

        /// <summary>
        /// プロパティ定義を全てリストで返す
        /// </summary>
        /// <remarks>
        /// プロパティ一覧ファイルが読み込まれていない場合は読み込んでから返す
        /// </remarks>
        public IList<Selnevel.elroVo.Common.Data.CDtItemProperty> BasicItemProperties
        {
            // Lazy load under m_thisLock: whichever of the four getters runs first reads the whole
            // file, and later calls return the stored data.
            get
            {

                lock (m_thisLock)
                {

                    // If the read throws, IsInitialized stays false, so the next access clears the
                    // lists and repeats the whole read.
                    if (!IsInitialized)

                        ReadSettingFile();

                    // The stored list itself is handed out, not a copy, so changes made by one
                    // caller are seen by all others.
                    return m_basicItemProperties;
                }
            }
        }

        /// <summary>
        /// プロパティ定義を全てリストで返す
        /// </summary>
        /// <remarks>
        /// プロパティ一覧ファイルが読み込まれていない場合は読み込んでから返す
        /// </remarks>
        public IList<Selnevel.elroVo.Common.Data.CDtItemProperty> ExtensionItemProperties
        {
            get
            {

                lock (m_thisLock)
                {

                    if (!IsInitialized)

                        ReadSettingFile();

                    return m_extensionItemProperties;
                }
            }
        }

        /// <summary>
        /// プロパティ定義を全てリストで返す
        /// </summary>
        /// <remarks>
        /// プロパティ一覧ファイルが読み込まれていない場合は読み込んでから返す
        /// </remarks>
        public IList<Selnevel.elroVo.Common.Data.CDtItemProperty> CabinetProperties
        {
            get
            {

                lock (m_thisLock)
                {

                    if (!IsInitialized)

                        ReadSettingFile();

                    return m_cabinetProperties;

                }

            }
        }


        /// <summary>
        /// ベネヴェント判定を行うかどうか？を指定する。
        /// </summary>
        public bool IsBenevenutoLibraryCheck
        {
            // Reading this flag triggers the same full load, so the three lists are filled as a
            // side effect.
            get
            {

                lock (m_thisLock)
                {

                    if (!IsInitialized)

                        ReadSettingFile();

                    return m_IsBenevenutoLibraryCheck;

                }

            }
        }


        #endregion

        #region 公開メソッド

        /// <summary>
        /// 設定ファイルを読み込む
        /// </summary>
        private void ReadSettingFile()
        {
            // Clearing first keeps a retry after a failed read from appending duplicates to
            // entries added before the failure.
            SettingInitialize();

            XmlDocument doc = GetDefine();
            ReadItemPropDefine(doc);
            ReadCabinetPropDefine(doc);
            ReadOtherDefine(doc);

            // This is set only after all three readers finish, so a failure anywhere leaves the
            // instance unloaded.
            IsInitialized = true;
        }

        #endregion

        #region 非公開メソッド


        /// <summary>
        /// ItemPropertyDescriptions/ItemProperty/property箇所のreadメソッド
        /// </summary>
        /// <param name="defineDoc">定義ドキュメント</param>
        /// <remarks>他の項目定義read処理のような形にコードを整えるためだけのメソッド。</remarks>
        protected virtual void ReadItemPropDefine(XmlDocument defineDoc)
        {
            // ItemPropertyDescriptions/ItemProperty/property
            //▼▼▼1.0対応 2010.07.30 商用オンライン医局文献取得対応
            foreach (XmlNode tmpNode in defineDoc.SelectNodes(xmlPathPropertyDescriptions))
            {

                // The cast to XmlElement holds for every match, because the XPath ends in an
                // element name and can only select elements.
                Selnevel.elroVo.Common.Data.CDtItemProperty prop =

                    CDtItemPropertyNewDMXmlConverter.ConvertXmlElementToItemPropertyWithoutValue((XmlElement)tmpNode);

                // 下記項目はiWDT検索結果画面で特別に扱う項目などなので、
                // NewDM切替では取得対象から取り除く
                if ("Selnevel.elroVo.HasAnnotation".Equals(prop.Item, StringComparison.OrdinalIgnoreCase)
                    || "Selnevel.elroVo.Memo".Equals(prop.Item, StringComparison.OrdinalIgnoreCase)
                    || "Selnevel.elroVo.MemoColor".Equals(prop.Item, StringComparison.OrdinalIgnoreCase)
                    || "Selnevel.elroVo.HasMemo".Equals(prop.Item, StringComparison.OrdinalIgnoreCase)
                    || "Selnevel.elroVo.TotalPages".Equals(prop.Item, StringComparison.OrdinalIgnoreCase))
                {
                    // These five names are dropped whatever their letter case, so neither the
                    // basic list nor the extension list ever contains them.
                    continue;
                }

                // Only BASIC_ITEM_PROPERTY items count as basic. Every other value of ItemProprtyTypeELROVO
                // goes to the extension list.
                if (prop.ItemProprtyTypeELROVO == Selnevel.elroVo.Common.Data.DtItemProprtyType.BASIC_ITEM_PROPERTY)
                {
                    // Entries keep the document order of the ItemProperty elements within each
                    // list.
                    m_basicItemProperties.Add(prop);
                }
                else
                {
                    m_extensionItemProperties.Add(prop);
                }
            }
            //▲▲▲1.0対応 2010.07.30 商用オンライン医局文献取得対応
        }


        /// <summary>
        /// CabinetPropertiesのreadメソッド
        /// </summary>
        /// <param name="defineDoc">定義ドキュメント</param>
        /// <remarks>他の項目定義read処理のような形にコードを整えるためだけのメソッド。</remarks>
        private void ReadCabinetPropDefine(XmlDocument defineDoc)
        {
            //▼▼▼1.0対応 2010.07.30 商用オンライン医局文献取得対応
            foreach (XmlNode tmpNode in defineDoc.SelectNodes(xmlPathCabinetProperty))
            {
                // Cabinet entries use the same conversion but skip the name filter and the
                // basic/extension split, so every match is kept.
                Selnevel.elroVo.Common.Data.CDtItemProperty prop =
                    CDtItemPropertyNewDMXmlConverter.ConvertXmlElementToItemPropertyWithoutValue((XmlElement)tmpNode);

                m_cabinetProperties.Add(prop);
            }
            //▲▲▲1.0対応 2010.07.30 商用オンライン医局文献取得対応
        }

        /// <summary>
        /// 定義ファイルからその他情報を読み込む
        /// </summary>
        /// <param name="defineDoc"></param>
        private void ReadOtherDefine(XmlDocument defineDoc)
        {
            //▼▼▼1.0対応 2010.07.30 商用オンライン医局文献取得対応
            XmlNodeList xmlNodeList = defineDoc.SelectNodes(xmlPathCheckBenevenutoLibrary);
            //▲▲▲1.0対応 2010.07.30 商用オンライン医局文献取得対応

            if (xmlNodeList.Count > 0)
            {

                // bool型に、非FALSE(FALSE以外ならTrueでなくても設定してよい）の場合のみ
                // trueを設定
                if ("FALSE".Equals(xmlNodeList[0].InnerText, StringComparison.OrdinalIgnoreCase))
                {

                    // Only the first matching node counts. The text FALSE in any case, e.g.
                    // "false", turns the check off.
                    m_IsBenevenutoLibraryCheck = false;
                }
                else
                {

                    // Any other text, e.g. "TRUE" or "0", turns it on. When the element is absent,
                    // the false set by SettingInitialize stays.
                    m_IsBenevenutoLibraryCheck = true;
                }

            }

        }

        /// <summary>
        /// 項目情報を初期化する。
        /// </summary>
        private void SettingInitialize()
        {
            // The lists are cleared in place, so references handed out earlier are emptied as
            // well.
            m_basicItemProperties.Clear();
            m_cabinetProperties.Clear();
            m_extensionItemProperties.Clear();
            // 規定値はfalseにしておく
            m_IsBenevenutoLibraryCheck = false;
        }

        /// <summary>
        /// 定義ファイルを読み込んで、System.Xml.XmlDocumentを返す
        /// </summary>
        /// <returns>定義情報が記されているドキュメント</returns>
        private static System.Xml.XmlDocument GetDefine()
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            
            // The definition is read from the embedded resource with this name, not from a file on
            // disk. GetManifestResourceStream returns null when no resource has that name.
            using(Stream stream = typeof(CDtItemPropertyNewDMSettingFile).Assembly.GetManifestResourceStream("Selnevel.elroVo.DMS.NewDM.Define.ItemProperties.xml"))
            {
                doc.Load(stream);
                stream.Close();
            }

            return doc;
        }

        #endregion
    }
}
