/*
 * Reads a cabinet IWZ file whose XML carries property descriptions and cabinet property values.
 * LoadToMemory parses the stream into XmlDoc, caches the first PropertyDescriptions and
 * CabinetProperties elements, and then sets IsLoaded. GetCabinetProperties converts each child of
 * the cached cabinet node into a property with its value. GetPropertyDescriptions converts each
 * child of the description node into a property without its value, adjusts string and list types,
 * and sorts the results into cabinet and document lists. The description node must be cached, by
 * LoadToMemory or InitializePropertyDescriptionNode, before GetPropertyDescriptions runs.
 * getDisplayNames supplies the fixed fax property names.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax;


namespace Selnevel.elroVo.DMS.Fax.IwzToolkit
{
    /// <summary>
    /// <b>Description:</b><br />
    /// 　外部アプリケーションからプロパティ定義と記事情報を設定可能なIWZファイルです。
    /// <br />
    /// <b>History:</b><br />
    /// v4.3.1新規<br />
    /// </summary>
    /// <seealso cref="CDtCabinetIwz"/>
    internal class CDtPropertyDefinableCabinetIwz : CDtCabinetIwz
    {
        /// <summary>
        /// First PropertyDescriptions element of the loaded XML; it stays null until LoadToMemory
        /// or InitializePropertyDescriptionNode sets it.
        /// </summary>
        protected XmlNode m_propertyDescriptionNode;
        /// <summary>
        /// <b>Description:</b><br />
        /// メモリ上に展開済みの場合にtrueです。<br />
        /// </summary>
        internal bool IsLoaded { get; private set; }


        private static CIwLogger s_logger = CIwLogManager.GetLogger( "Selnevel.elroVo.DMS" );

        /// <summary>
        /// <b>Description:</b><br />
        /// オブジェクトを初期化します。<br />
        /// </summary>
        /// <param name="filePath">IWZファイルのパスです。</param>
        /// <param name="templateType">テンプレートファイルの種類です。</param>
        public CDtPropertyDefinableCabinetIwz( string filePath, Type templateType )
            : base( filePath, templateType )
        { IsLoaded = false; }

        /// <summary>
        /// <b>Description:</b><br />
        /// メモリー上に展開することでXMLファイルにアクセス可能にします。<br />
        /// 目次情報および文書情報のロードを行います。<br />
        /// </summary>
        public override void LoadToMemory()
        {
            // A new XmlDocument replaces any earlier one, so a second call reloads from Stream.
            XmlDoc = new XmlDocument();
            try
            {
                XmlDoc.Load( Stream );
            }
            catch ( XmlException e )
            {
                // Parse errors are logged and rethrown unchanged; IsLoaded is not set and the
                // cached nodes are not refreshed.
                s_logger.LogErrorException( e );
                throw;
            }
            // The XmlNodeList indexer returns null when no element has this tag, so a file without
            // it leaves the field null; if several exist, only the first is used.
            m_propertyDescriptionNode = XmlDoc.GetElementsByTagName( "PropertyDescriptions" )[0];
            CabinetPropertiesNode = XmlDoc.GetElementsByTagName( "CabinetProperties" )[0];
            IsLoaded = true;
        }

        /// <summary>
        /// Re-reads the description node from an already loaded XmlDoc; when XmlDoc is null it does
        /// nothing and the old node stays.
        /// </summary>
        public void InitializePropertyDescriptionNode()
        {
            if( XmlDoc != null )
            {
                this.m_propertyDescriptionNode = XmlDoc.GetElementsByTagName( "PropertyDescriptions" )[0];
            }
        }

        /// <summary>
        /// <b>Description:</b><br />
        /// 目次のプロパティの一覧を返します。<br />
        /// </summary>
        /// <returns>目次のプロパティのリストです。</returns>
        public IList<CDtItemProperty> GetCabinetProperties()
        {
            List<CDtItemProperty> propertyList = new List<CDtItemProperty>();
            // The cast uses "as", so a null or non-node value gives an empty list instead of an
            // exception.
            XmlNode cabinetPropertiesNode = CabinetPropertiesNode as XmlNode;
            if( cabinetPropertiesNode == null )
            {
                return propertyList;
            }

            // Every child is cast to XmlElement, so the node is expected to hold only element
            // children.
            foreach( XmlElement node in cabinetPropertiesNode )
            {
                CDtItemProperty prop = ConvertXmlElementToItemProperty( node );
                propertyList.Add( prop );
            }
            return propertyList;
        }

        public virtual CDtCabinetItemPropertyDefinition GetPropertyDescriptions()
        {
            List<CDtItemProperty> cabinetItemPropertyDefinitionList = new List<CDtItemProperty>();
            List<CDtItemProperty> documentItemPropertyDefinitionList = new List<CDtItemProperty>();
            CDtCabinetItemPropertyDefinition itemPropertyDefinition = new CDtCabinetItemPropertyDefinition( cabinetItemPropertyDefinitionList, documentItemPropertyDefinitionList );
            foreach( XmlElement element in m_propertyDescriptionNode )
            {
                CDtItemProperty prop = ConvertXmlElementToItemPropertyWithoutValue( element );

                // 文字列型の場合は、MaxLength,TextTypeを設定し直し
                if( "System.String".Equals( prop.Format.FullName ) )
                {
                    // Any string property is reset to MaxLength 0 and Text type, whatever the file
                    // declared.
                    prop.MaxLength = 0;
                    prop.TextType = DtTextType.Text;
                }
                // プロパティタイプがリスト型の場合、textTypeをComboboxに設定
                else if( prop.Format.FullName.StartsWith( "System.Collections.Generic.IList", StringComparison.OrdinalIgnoreCase ) )
                {
                    prop.TextType = DtTextType.List;
                }

                // Only BASIC_ITEM_PROPERTY entries go to the cabinet list; every other type goes
                // to the document list.
                if( prop.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY )
                {
                    cabinetItemPropertyDefinitionList.Add( prop );
                }
                else
                {
                    documentItemPropertyDefinitionList.Add( prop );
                }
            }
            return itemPropertyDefinition;
        }

        protected override object[] getDisplayNames()
        {
            // Builds a new array of the 17 fax property names on each call, always in this fixed
            // order.
            return new object[] {
				"FaxDocumentName",             // 文書名
				"FaxUserName",                 // 送信ユーザ
				"FaxPrinterName",              // プリンタ名
				"FaxDataCount",                // データ数
				"FaxSendTime",                 // 送信開始日時
				"FaxMachineName",              // 送信機器名
				"FaxSendSettingsLineName",     // 送信回線
				"FaxRecipientProtocol",        // プロトコル
				"FaxRecipientName",            // 宛先名
				"FaxRecipientNumber",          // 宛先番号
				"FaxRecipientCompany",         // 宛先会社
				"FaxRecipientDepartment",      // 宛先部署
				"FaxImageSize",                // 送信データ容量
				"FaxStatus",                   // 状態
				"FaxCompletionTime",           // 送信完了日時
				"FaxSendCount",                // 送信回数
				"FaxCompletedPages"            // 送信完了時点の送信済みページ数
			};
        }
    }
}
