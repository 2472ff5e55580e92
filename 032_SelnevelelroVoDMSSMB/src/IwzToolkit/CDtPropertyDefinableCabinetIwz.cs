/*
 * Extends the library control file with a PropertyDescriptions element that defines the library's
 * properties. LoadToMemory parses the file, keeps both the PropertyDescriptions and
 * CabinetProperties nodes, logs the definitions and sets IsLoaded. GetCabinetProperties and
 * GetPropertyDescriptions read those nodes, so they need a successful load first. Property
 * definitions are split into basic ones and all other types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.IO.Compression;
using System.Security.Cryptography;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.SMB.IwzToolkit
{
	class CDtPropertyDefinableCabinetIwz : CDtCabinetIwz
	{
		/// <summary>
		/// プロパティ定義ＸＭＬノード
		/// </summary>
		private XmlNode m_propertyDescriptionNode;	

		/// <summary>
		/// コンストラク
		/// </summary>
		/// <remarks>
		/// IWUファイルを新規作成する。
		/// </remarks>
		/// <param name="filePath">ライブラリーコントロールファイルのパス</param>
		public CDtPropertyDefinableCabinetIwz(string filePath)
			: base(filePath)
		{
			// Stays false until LoadToMemory completes, so callers can tell whether the
			// definitions are available.
			IsLoaded = false;
		}

		/// <summary>
		/// コンストラク
		/// </summary>
		/// <remarks>
		/// IWUファイルを新規作成する。
		/// </remarks>
		/// <param name="filePath">ライブラリーコントロールファイルのパス</param>
		/// <param name="isUsedCrawl">テンプレート用リソースファイルのクロールトークン（true:「クロール表示属性を利用するテンプレートを参照する」false:「クロール表示属性を利用しないテンプレートを参照する」）</param>
		public CDtPropertyDefinableCabinetIwz(string filePath, bool isUsedCrawl)
			: base(filePath, isUsedCrawl)
		{
			IsLoaded = false;
		}

		/// <summary>
		/// ファイルからXmlDocumentにiwu情報を読みだす
		/// </summary>
		/// <exception cref="XmlException">XMLドキュメントが正しくない場合の例外</exception>
		public override void LoadToMemory()
		{
			this.XmlDoc = new XmlDocument();
			this.XmlDoc.XmlResolver = null;
			try {
				this.XmlDoc.Load(this.Stream);
			} catch (XmlException ex) {
				// Parse errors are logged here before being rethrown.
				s_logger.LogErrorException(ex);
				throw;
			}

			// Either node is null when its element is missing; only a missing description node is
			// logged.
			m_propertyDescriptionNode = this.XmlDoc.GetElementsByTagName(XMLNODE_PROPERTY_DESCRIPTIONS)[0];
			m_cabinetPropertiesNode = this.XmlDoc.GetElementsByTagName(XMLNODENAME_CABINET_PROPERTIES)[0];
			if (m_propertyDescriptionNode == null) {
				s_logger.LogComment(2, "Method=[{0}], m_propertyDescriptionNode is null.", System.Reflection.MethodBase.GetCurrentMethod().Name);
			}else{
				s_logger.LogComment(2, "Method=[{0}], m_propertyDescriptionNode=[{1}]", System.Reflection.MethodBase.GetCurrentMethod().Name, m_propertyDescriptionNode.InnerXml);
			}
			// Set only after parsing and the node lookups succeed; a thrown XmlException leaves it
			// false.
			IsLoaded = true;
		}


		/// <summary>
		/// キャビネットプロパティを取得する。
		///  iwu格納
		/// </summary>
		/// <returns>キャビネットプロパティ</returns>
		public IList<CDtItemProperty> GetCabinetProperties()
		{
			List<CDtItemProperty> returnList = new List<CDtItemProperty>();
			CDtItemProperty itemProperty;
			//プロパティノードを1列走査
			foreach (object obj in m_cabinetPropertiesNode) {
				// Each child must be an element. It becomes a property with its value parsed, and
				// string properties are marked as Note with no length limit.
				itemProperty = ConvertXmlElementToItemProperty((XmlElement)obj);
				returnList.Add(itemProperty);
			}
			return returnList;
		}

		/// <summary>
		/// プロパティ定義を取得する。
		///  iwu格納
		/// </summary>
		/// <returns>プロパティ定義</returns>
		public CDtCabinetItemPropertyDefinition GetPropertyDescriptions()
		{
			List<CDtItemProperty> propertyDescriptions = new List<CDtItemProperty>();
			List<CDtItemProperty> propertyDescriptionsELROVO = new List<CDtItemProperty>();
			CDtCabinetItemPropertyDefinition returnValue = new CDtCabinetItemPropertyDefinition(propertyDescriptions, propertyDescriptionsELROVO);
			CDtItemProperty libraryPropertyDefine;
			//プロパティノードを1列走査
			foreach (object obj in m_propertyDescriptionNode) {
				// Definitions are read without values; only the attributes matter here.
				libraryPropertyDefine = CDtItemPropertyXmlConverter.ConvertXmlElementToItemPropertyWithoutValue((XmlElement)obj);
				
				//Ver0.0.0.22では_MAX_SIZE_0_で程度で制限。10MB以上の文字列は登録できない。10MB以上を登録できるように拡張したいがDBが10MB以下のexternファイルは取り扱えない
				if ("System.String".Equals(libraryPropertyDefine.Format.FullName)) {
					// String definitions take STRING_MAX_LENGTH, not the no-limit value used for
					// cabinet property values. Their text type depends on the item-name prefix,
					// compared without regard to case.
					libraryPropertyDefine.MaxLength = STRING_MAX_LENGTH;
					if (libraryPropertyDefine.Item.StartsWith("Selnevel.elroVo.Annotation", StringComparison.OrdinalIgnoreCase)) {
						libraryPropertyDefine.TextType = DtTextType.Annotation;
					}else{
						libraryPropertyDefine.TextType = DtTextType.Text;
					}
				}

				// BASIC_ITEM_PROPERTY definitions go to the first list, and every other type goes
				// to the second.
				if (libraryPropertyDefine.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY) {
					propertyDescriptions.Add(libraryPropertyDefine);
				}else{
					propertyDescriptionsELROVO.Add(libraryPropertyDefine);
				}

			}
			return returnValue;
		}

		/// <summary>
		/// ライブラリのプロパティ定義がロードされているかを示す
		/// </summary>
		internal bool IsLoaded { get; private set; }
	}
}
