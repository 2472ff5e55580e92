/*
 * Holds a vertical and a horizontal integer offset and supports XML round-tripping, value
 * equality, hashing and cloning. Both XML directions go through CDtXmlSerializeHelper using the
 * same two-entry mapping list, which is rebuilt on each call from the element-name constants.
 * Equals, GetHashCode and Clone all cover exactly the two offsets, so two instances with equal
 * offsets are interchangeable.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// 原稿面中心とページ面中心のオフセットクラス
    /// </summary>
    [Serializable]
    public class CDtManuscriptArrangeOffset : IDtXmlSerializable
    {
        #region 定数/読み取り専用

        /// <summary>
        /// ログクラス
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtManuscriptArrangeOffset";

        /// <summary>
        /// 垂直オフセットのXML要素名称
        /// </summary>
        private const string XML_ELEMENT_NAME_VERTICAL_OFFSET = "VerticalOffset";

        /// <summary>
        /// 水平オフセットのXML要素名称
        /// </summary>
        private const string XML_ELEMENT_NAME_HORIZONTAL_OFFSET = "HorizontalOffset";

        #endregion


        #region フィールド/プロパティ

        /// <summary>垂直オフセット</summary>
        public int VerticalOffset { get; set; }
        /// <summary>水平オフセット</summary>
        public int HorizontalOffset { get; set; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtManuscriptArrangeOffset()
        {
            // Both offsets start at zero, the value used when nothing else is set.
            try
            {
                this.VerticalOffset = 0;
                this.HorizontalOffset = 0;
            }
            finally { }
        }

        #endregion

        #region 実装

        #region IDtXmlSerializer

        /// <summary>
        /// XML要素からオブジェクトへのデシリアライズを行う。
        /// </summary>
        /// <param name="i_element">シリアライズ対象のXML要素</param>
        public void DeserializeXml(System.Xml.XmlNode i_element)
        {
            // A null node is logged and rejected before the helper is called.
            if (i_element == null)
            {
                // ログ出力
                ArgumentNullException exceptionObj = new ArgumentNullException("i_element", "原稿の配置指定として不正なNodeが指定されました");
                CDtDefines.LOGGER.LogError("{0}", new object[] { exceptionObj.Message });

                throw exceptionObj;
            }

            // The same mapping list is used by SerializeXml, which keeps the element names for
            // reading and writing in step.
            List<CDtXmlSerializeHelpInformation> xmlSerializeInfoList = getXmlSerializeInformationList();

            // The helper writes the values it reads directly into this instance's properties.
            CDtXmlSerializeHelper.Deserialize(i_element, this, xmlSerializeInfoList);
        }

        /// <summary>
        /// オブジェクトからXML文字列へのシリアライズを行う。
        /// </summary>
        /// <returns>XML文字列</returns>
        public string SerializeXml()
        {
            // Serialization reuses the same element-to-member mapping as deserialization.
            List<CDtXmlSerializeHelpInformation> xmlSerializeInfoList = getXmlSerializeInformationList();     //シリアライズ情報

            //publicメンバ名とXML要素名が一致しないものをシリアライズ対象とし、保存形式に変換
            string pageXml = CDtXmlSerializeHelper.Serialize(this, xmlSerializeInfoList);

            return pageXml;
        }

        #endregion

        #region Object

        /// <summary>
        /// 参照の同値性の確認した結果を返す。
        /// </summary>
        /// <param name="obj">比較するオブジェクト</param>
        /// <returns> True->同じ<br/> False->異なる</returns>
        public override bool Equals(object obj)
        {
            // Starts as true and is narrowed step by step. Each later comparison runs only while
            // it is still true, so objDt is never dereferenced when it is null.
            bool retVal = true;  //戻り値

            // The as cast turns null and objects of other types into null, and both compare as not
            // equal.
            CDtManuscriptArrangeOffset objDt = obj as CDtManuscriptArrangeOffset;
            if (objDt == null)
            {
                retVal = false;
            }

            // Two instances are equal only when both offsets match.
            if (retVal)
            {
                // Only the vertical offset is compared here. The horizontal offset is compared
                // next, and only if this one matched.
                retVal = (this.VerticalOffset == objDt.VerticalOffset);
            }
            if (retVal)
            {
                retVal = (this.HorizontalOffset == objDt.HorizontalOffset);
            }

            return retVal;
        }

        /// <summary>
        /// このインスタンスのハッシュ値を返す。
        /// </summary>
        /// <returns> ハッシュ値</returns>
        public override int GetHashCode()
        {
            // Uses the same two fields as Equals, so equal instances always get equal hash codes.
            int hashCode = 0;
            // XOR makes the hash independent of field order: for example, offsets (3, 5) and (5,
            // 3) both hash to 6, because an int's hash code is its own value.
            hashCode ^= VerticalOffset.GetHashCode();
            hashCode ^= HorizontalOffset.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// 自分自身のクローンを返す。
        /// </summary>
        /// <returns>自分自身のクローン</returns>
        public CDtManuscriptArrangeOffset Clone()
        {
            // Both fields are plain ints, so this copy is fully independent of the original.
            CDtManuscriptArrangeOffset retVal = new CDtManuscriptArrangeOffset();
            retVal.VerticalOffset = this.VerticalOffset;
            retVal.HorizontalOffset = this.HorizontalOffset;
            return retVal;
        }

        /// <summary>
        /// このインスタンスのデバッグ文字列を返す。(デバッグ用)
        /// </summary>
        /// <returns>デバッグ文字列</returns>
        public override string ToString()
        {
            // The XML element names double as the labels in the debug text.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                                                "Base", base.ToString(),
                                                XML_ELEMENT_NAME_VERTICAL_OFFSET, VerticalOffset,
                                                XML_ELEMENT_NAME_HORIZONTAL_OFFSET, HorizontalOffset);
        }

        #endregion

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// シリアライズヘルパで使用する情報クラスリストを取得する。
        /// </summary>
        /// <returns>シリアライズヘルパで使用する情報クラスリスト</returns>
        private static List<CDtXmlSerializeHelpInformation> getXmlSerializeInformationList()
        {
            // 垂直オフセット
            CDtXmlSerializeHelpInformation verticalInfo = new CDtXmlSerializeHelpInformation();
            // The element name and member name use the same constant, which equals the property
            // name.
            verticalInfo.XmlElementName = XML_ELEMENT_NAME_VERTICAL_OFFSET;
            verticalInfo.MemberDataName = XML_ELEMENT_NAME_VERTICAL_OFFSET;

            // 水平オフセット
            CDtXmlSerializeHelpInformation horizontalInfo = new CDtXmlSerializeHelpInformation();
            horizontalInfo.XmlElementName = XML_ELEMENT_NAME_HORIZONTAL_OFFSET;
            horizontalInfo.MemberDataName = XML_ELEMENT_NAME_HORIZONTAL_OFFSET;

            // Vertical comes first and horizontal second, matching the order of the properties.
            List<CDtXmlSerializeHelpInformation> xmlSerializeInfoList = new List<CDtXmlSerializeHelpInformation>();
            xmlSerializeInfoList.Add(verticalInfo);
            xmlSerializeInfoList.Add(horizontalInfo);
            return xmlSerializeInfoList;
        }
        #endregion
    }
}
