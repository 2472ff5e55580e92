/*
 * Holds six page margin lengths as integer points: left, right, top, bottom, outside and inside.
 * It also converts them to and from XML. DeserializeXml and SerializeXml both build the same name
 * mapping from getXmlSerializeInformationList and pass it, with this instance, to
 * CDtXmlSerializeHelper, so the XML element names and the properties are paired in one place.
 * Equals, GetHashCode, Clone and ToString each read all six properties by hand. A property added
 * later must therefore be added to each of them, and to the mapping list, before it takes part in
 * comparison, copying, text output and XML.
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
    /// 余白付加用の情報を格納するクラスです.
    /// </summary>
    [Serializable]
    public class CDtMarginArea : IDtXmlSerializable
    {
        #region Constants

        /// <summary>
        /// ログのクラス名に使用する文字列を表します.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtMarginArea";

        #region XML要素名の文字列

        /// <summary>
        /// 左余白量を表すXML要素名
        /// </summary>
        private const string XML_ELEMENT_NAME_LEFT_MARGIN = "LeftMargin";

        /// <summary>
        /// 右余白量を表すXML要素名
        /// </summary>
        private const string XML_ELEMENT_NAME_RIGHT_MARGIN = "RightMargin";

        /// <summary>
        /// 上余白量を表すXML要素名
        /// </summary>
        private const string XML_ELEMENT_NAME_TOP_MARGIN = "TopMargin";

        /// <summary>
        /// 下余白量を表すXML要素名
        /// </summary>
        private const string XML_ELEMENT_NAME_BOTTOM_MARGIN = "BottomMargin";

        /// <summary>
        /// 外側余白量を表すXML要素名
        /// </summary>
        private const string XML_ELEMENT_NAME_OUTSIDE_MARGIN = "OutSideMargin";

        /// <summary>
        /// 内側余白量を表すXML要素名
        /// </summary>
        private const string XML_ELEMENT_NAME_INSIDE_MARGIN = "InSideMargin";

        #endregion XML要素名の文字列

        #endregion Constants

        #region Properties

        /// <summary>
        /// 用紙左側に付加する余白の長さを、単位ptにて設定または取得します.
        /// </summary>
        /// <value><b>int</b>: 用紙左端に付加する余白の長さ.</value>
        public int LeftMargin { get; set; }

        /// <summary>
        /// 用紙右側に付加する余白の長さを、単位ptにて設定または取得します.
        /// </summary>
        /// <value><b>int</b>: 用紙右端に付加する余白の長さ.</value>
        public int RightMargin { get; set; }

        /// <summary>
        /// 用紙上側に付加する余白の長さを、単位ptにて設定または取得します.
        /// </summary>
        /// <value><b>int</b>: 用紙上端に付加する余白の長さ.</value>
        public int TopMargin { get; set; }

        /// <summary>
        /// 用紙下側に付加する余白の長さを、単位ptにて設定または取得します.
        /// </summary>
        /// <value><b>int</b>: 用紙下端に付加する余白の長さ.</value>
        public int BottomMargin { get; set; }

        /// <summary>
        /// 用紙の外側余白の長さを、単位ptにて設定または取得します.
        /// </summary>
        /// <value><b>int</b>: 用紙外側に付加する余白の長さ.</value>
        public int OutSideMargin { get; set; }

        /// <summary>
        /// 用紙の内側余白の長さを、単位ptにて設定または取得します.
        /// </summary>
        /// <value><b>int</b>: 用紙内側に付加する余白の長さ.</value>
        public int InSideMargin { get; set; }
        #endregion Properties

        #region Methods

        /// <summary>
        /// <see cref="CDtMarginArea"/>クラスのインスタンスを生成します.
        /// </summary>
        /// <remarks>
        /// パブリックプロパティの初期化を行います.
        /// </remarks>
        public CDtMarginArea()
        {
            try
            {
                // Every margin starts at 0, the same as the int default, so a new instance adds no
                // margin on any side until a setter or DeserializeXml changes it.
                this.LeftMargin = 0;
                this.RightMargin = 0;
                this.TopMargin = 0;
                this.BottomMargin = 0;
                this.OutSideMargin = 0;
                this.InSideMargin = 0;
            }
            finally
            {
                //処理なし
            }
        }
        #region IDtXmlSerializable メンバー

        /// <summary>
        /// XMLから初期化を行います。
        /// </summary>
        /// <remarks>
        /// メンバは以下に対応づけます。
        /// <c>LeftMargin</c>,<c>RightMargin</c>,<c>TopMargin</c>,<c>BottomMargin</c>,
        /// <c>OutSideMargin</c>,<c>InSideMargin</c>
        /// </remarks>
        /// <param name="i_element">内部プロパティの情報が格納されている <see cref="XmlNode"/></param>
        public void DeserializeXml(XmlNode i_element)
        {
            // A null node is rejected before the helper is called. The error is first logged
            // through CDtDefines.LOGGER with the exception's message, and then that same
            // ArgumentNullException is thrown, so the caller sees the parameter name i_element.
            if (i_element == null)
            {
                ArgumentNullException exception = new ArgumentNullException("i_element",
                                                                            "余白の設定として不正なNodeが指定されました");
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }

            // 各パブリックメンバーとXML要素名の対応付け
            List<CDtXmlSerializeHelpInformation> xmlSerializeInformationList = getXmlSerializeInformationList();
            // The helper receives the node, this instance and the mapping list, and reads the
            // values into this instance. What happens with a missing or non-numeric element is
            // decided inside CDtXmlSerializeHelper, not here.
            CDtXmlSerializeHelper.Deserialize(i_element, this, xmlSerializeInformationList);
        }

        /// <summary>
        /// 自身が持つ情報をXML要素に整形して返します。
        /// </summary>
        /// <remarks>
        /// メンバは以下に対応づけます。
        /// <c>LeftMargin</c>,<c>RightMargin</c>,<c>TopMargin</c>,<c>BottomMargin</c>,
        /// <c>OutSideMargin</c>,<c>InSideMargin</c>
        /// </remarks>
        /// <returns>このインスタンスが保持する情報から構成される、XMLデータ</returns>
        public string SerializeXml()
        {
            // 各パブリックメンバーとXML要素名の対応付け
            List<CDtXmlSerializeHelpInformation> xmlSerializeInformationList = getXmlSerializeInformationList();

            // SerializeしてXML文字列を返します
            return CDtXmlSerializeHelper.Serialize(this, xmlSerializeInformationList);
        }

        #endregion IDtXmlSerializable メンバー

        /// <summary>
        /// 指定されたオブジェクトがこのインスタンスと等しいかどうかを調べます。
        /// </summary>
        /// <param name="obj">指定オブジェクト。</param>
        /// <returns>指定オブジェクトが<see cref="CDtMarginArea"/>と等しければ<b>true</b>、それ以外であれば<b>false</b>。</returns>
        public override bool Equals(object obj)
        {
            // retVal starts true, and each later check runs only while it is still true, so the
            // first mismatch ends the comparison and the remaining checks are skipped.
            bool retVal = true;
            // The as cast yields null both for a null argument and for an object of another type,
            // and both cases end in false. An instance of a derived class passes the cast and is
            // compared on the six margins only.
            CDtMarginArea otherMarginArea = obj as CDtMarginArea;

            // パラメータのチェック
            if (otherMarginArea == null)
            {
                retVal = false;
            }

            // 各プロパティーの比較を行います
            if (retVal)
            {
                // Margins are compared as plain integers in a fixed order: left, right, top,
                // bottom, outside, inside. For example, two instances that differ only in
                // InSideMargin pass the first five checks and fail at the last one.
                retVal = this.LeftMargin == otherMarginArea.LeftMargin;
            }
            if (retVal)
            {
                retVal = this.RightMargin == otherMarginArea.RightMargin;
            }
            if (retVal)
            {
                retVal = this.TopMargin == otherMarginArea.TopMargin;
            }
            if (retVal)
            {
                retVal = this.BottomMargin == otherMarginArea.BottomMargin;
            }
            if (retVal)
            {
                retVal = this.OutSideMargin == otherMarginArea.OutSideMargin;
            }
            if (retVal)
            {
                retVal = this.InSideMargin == otherMarginArea.InSideMargin;
            }

            return retVal;

        }

        /// <summary>
        /// 対象プロパティの値からハッシュ値を算出します.
        /// </summary>
        /// <returns>ハッシュ値に使用する値を返します.</returns>
        public override int GetHashCode()
        {
            // The hash is the XOR of the six margins' hash codes, and Int32.GetHashCode returns
            // the value itself, so the result is the XOR of the raw margins. Equal instances
            // always hash alike, but equal values cancel each other out: LeftMargin 10 and
            // RightMargin 10, with the rest 0, give 10 ^ 10 = 0, the same hash as an all-zero
            // instance.
            int hashCode = 0;
            // 各プロパティーのハッシュ値を算出
            hashCode ^= this.LeftMargin.GetHashCode();
            hashCode ^= this.RightMargin.GetHashCode();
            hashCode ^= this.TopMargin.GetHashCode();
            hashCode ^= this.BottomMargin.GetHashCode();
            hashCode ^= this.OutSideMargin.GetHashCode();
            hashCode ^= this.InSideMargin.GetHashCode();

            return hashCode;
        }

        /// <summary>
        /// クローンを作成し、clone先に自身のプロパティをコピーします。
        /// </summary>
        /// <returns>自身のクローン</returns>
        public CDtMarginArea Clone()
        {
            // 複製を宣言、生成
            CDtMarginArea clone = new CDtMarginArea();

            // fieldのコピー
            clone.LeftMargin = this.LeftMargin;
            // All six properties are int values, so the clone shares no state with this instance,
            // later changes to either one do not affect the other, and the new instance compares
            // Equal to this one.
            clone.RightMargin = this.RightMargin;
            clone.TopMargin = this.TopMargin;
            clone.BottomMargin = this.BottomMargin;
            clone.OutSideMargin = this.OutSideMargin;
            clone.InSideMargin = this.InSideMargin;

            return clone;
        }

        /// <summary>
        /// このインスタンスの文字列表現を返します.
        /// </summary>
        /// <returns>このインスタンスを表した文字列</returns>
        public override string ToString()
        {
            // The labels reuse the XML element name constants, so each value appears under the
            // same name it has in the XML, after the base object text labelled Base. The current
            // culture is passed to the formatter for the values.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                                               "Base", base.ToString(),
                                               XML_ELEMENT_NAME_LEFT_MARGIN, this.LeftMargin,
                                               XML_ELEMENT_NAME_RIGHT_MARGIN, this.RightMargin,
                                               XML_ELEMENT_NAME_TOP_MARGIN, this.TopMargin,
                                               XML_ELEMENT_NAME_BOTTOM_MARGIN, this.BottomMargin,
                                               XML_ELEMENT_NAME_OUTSIDE_MARGIN, this.OutSideMargin,
                                               XML_ELEMENT_NAME_INSIDE_MARGIN, this.InSideMargin);
        }
        /// <summary>
        /// メンバ変数を XML 要素に対応づけるための <see cref="CDtXmlSerializeHelpInformation"/> のリストを取得します。
        /// </summary>
        /// <returns>メンバ変数を XML 要素に対応づけるための <see cref="CDtXmlSerializeHelpInformation"/> のリスト</returns>
        private static List<CDtXmlSerializeHelpInformation> getXmlSerializeInformationList()
        {
            // A new list is built on every call, so a caller may keep or change the returned list
            // without affecting any other call.
            List<CDtXmlSerializeHelpInformation> xmlSerializeInformationList = new List<CDtXmlSerializeHelpInformation>();

            {
                // MemberDataName is given the same constant as XmlElementName, so each XML element
                // is paired with the property of the same spelling. The pairing relies on the
                // constant and the property name staying identical.
                CDtXmlSerializeHelpInformation xmlSerializeInformation = new CDtXmlSerializeHelpInformation();
                xmlSerializeInformation.XmlElementName = CDtMarginArea.XML_ELEMENT_NAME_LEFT_MARGIN;
                xmlSerializeInformation.MemberDataName = CDtMarginArea.XML_ELEMENT_NAME_LEFT_MARGIN;
                xmlSerializeInformationList.Add(xmlSerializeInformation);
            }
            {
                CDtXmlSerializeHelpInformation xmlSerializeInformation = new CDtXmlSerializeHelpInformation();
                xmlSerializeInformation.XmlElementName = CDtMarginArea.XML_ELEMENT_NAME_RIGHT_MARGIN;
                xmlSerializeInformation.MemberDataName = CDtMarginArea.XML_ELEMENT_NAME_RIGHT_MARGIN;
                xmlSerializeInformationList.Add(xmlSerializeInformation);
            }
            {
                CDtXmlSerializeHelpInformation xmlSerializeInformation = new CDtXmlSerializeHelpInformation();
                xmlSerializeInformation.XmlElementName = CDtMarginArea.XML_ELEMENT_NAME_TOP_MARGIN;
                xmlSerializeInformation.MemberDataName = CDtMarginArea.XML_ELEMENT_NAME_TOP_MARGIN;
                xmlSerializeInformationList.Add(xmlSerializeInformation);
            }
            {
                CDtXmlSerializeHelpInformation xmlSerializeInformation = new CDtXmlSerializeHelpInformation();
                xmlSerializeInformation.XmlElementName = CDtMarginArea.XML_ELEMENT_NAME_BOTTOM_MARGIN;
                xmlSerializeInformation.MemberDataName = CDtMarginArea.XML_ELEMENT_NAME_BOTTOM_MARGIN;
                xmlSerializeInformationList.Add(xmlSerializeInformation);
            }
            {
                CDtXmlSerializeHelpInformation xmlSerializeInformation = new CDtXmlSerializeHelpInformation();
                xmlSerializeInformation.XmlElementName = CDtMarginArea.XML_ELEMENT_NAME_OUTSIDE_MARGIN;
                xmlSerializeInformation.MemberDataName = CDtMarginArea.XML_ELEMENT_NAME_OUTSIDE_MARGIN;
                xmlSerializeInformationList.Add(xmlSerializeInformation);
            }
            {
                CDtXmlSerializeHelpInformation xmlSerializeInformation = new CDtXmlSerializeHelpInformation();
                xmlSerializeInformation.XmlElementName = CDtMarginArea.XML_ELEMENT_NAME_INSIDE_MARGIN;
                xmlSerializeInformation.MemberDataName = CDtMarginArea.XML_ELEMENT_NAME_INSIDE_MARGIN;
                xmlSerializeInformationList.Add(xmlSerializeInformation);
            }


            // The list holds six entries in the order left, right, top, bottom, outside, inside,
            // and reading and writing both use this same list.
            return xmlSerializeInformationList;
        }


        #endregion Methods
    }
}
