/*
 * Describes the layout of a sheet of custom tab paper: the paper format and ID, the rectangle of
 * the first tab and its text area, the distance used to place each following tab, and the number
 * of tabs. Serialization is table-driven. getXmlSerializeInformationList builds a fresh list
 * pairing each XML element name with a member name. SerializeXml and DeserializeXml hand that list
 * to CDtXmlSerializeHelper together with this instance. Equals and GetHashCode use the same six
 * properties, so equal instances always hash alike.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Globalization;
using System.Xml;

using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder.Common
{

    /// <summary>
    /// <para>機能：カスタムタブを表すデータクラス</para>
    /// <para>備考：</para>
    /// </summary>
    [Serializable]
    public class CDtTabShape : IDtXmlSerializable
    {
        #region Serializer用のXMLタグ名リスト

        /// <summary>
        /// <para>機能：紙の書式ラベル</para>
        /// <para>備考：</para>
        /// </summary>
        private const string XML_ELEMENT_NAME_TAB_FORMAT = "TabFormat";

        /// <summary>
        /// <para>機能：紙の用紙ID</para>
        /// <para>備考：</para>
        /// </summary>
        private const string XML_ELEMENT_NAME_TAB_PAPER_ID = "PaperID";

        /// <summary>
        /// <para>機能：1枚目のタブの領域(四角形)</para>
        /// <para>備考：</para>
        /// </summary>
        private const string XML_ELEMENT_NAME_TAB_FIRST_TAB_RECTANGULAR_COORDINATE = "FirstTabRectangularCoordinate";

        /// <summary>
        /// <para>機能：1枚目のタブの文字列描画領域</para>
        /// <para>備考：</para>
        /// </summary>
        private const string XML_ELEMENT_NAME_TAB_FIRST_TAB_STRING_DRAWING_AREA = "FirstTabStringDrawingArea";

        /// <summary>
        /// <para>機能：タブの領域の上端を基準にして、次のタブの領域の上端を基準に配置するまでの距離(pt)</para>
        /// <para>備考：</para>
        /// </summary>
        private const string XML_ELEMENT_NAME_TAB_NEXT_TAB_DISTANCE = "NextTabDistance";

        /// <summary>
        /// <para>機能：タブの枚数</para>
        /// <para>備考：</para>
        /// </summary>
        private const string XML_ELEMENT_NAME_TAB_COUNT = "TabCount";

        #endregion

        /// <summary>
        /// <para>機能：紙の書式ラベル</para>
        /// <para>備考：</para>
        /// </summary>
        public DtTabPaperFormat TabFormat
        {
            get;
            set;
        }

        /// <summary>
        /// <para>機能：紙の用紙ID</para>
        /// <para>備考：</para>
        /// </summary>
        public int PaperID
        {
            get;
            set;
        }

        /// <summary>
        /// <para>機能：1枚目のタブの領域(四角形)</para>
        /// <para>備考：</para>
        /// </summary>
        public Rectangle FirstTabRectangularCoordinate
        {
            get;
            set;
        }

        /// <summary>
        /// <para>機能：1枚目のタブの文字列描画領域</para>
        /// <para>備考：</para>
        /// </summary>
        public Rectangle FirstTabStringDrawingArea
        {
            get;
            set;
        }

        /// <summary>
        /// <para>機能：2枚目以降のタブの左上の頂点の位置を決める要素(pt)</para>
        /// <para>備考：1枚目より下に配置していくので上側の座標値を表す値となるが、
        ///             下に配置する場合は負の値になることもある</para>
        /// </summary>
        public int NextTabDistance
        {
            get;
            set;
        }

        /// <summary>
        /// <para>機能：タブの枚数</para>
        /// <para>備考：</para>
        /// </summary>
        public int TabCount
        {
            get;
            set;
        }

        /// <summary>
        /// <para>機能：コンストラクタ</para>
        /// <para>備考：</para>
        /// </summary>
        public CDtTabShape()
        {
            // A new instance defaults to the FiveTab format, with paper ID 0, empty rectangles,
            // zero distance and zero tabs.
            TabFormat = DtTabPaperFormat.FiveTab;
            PaperID = 0;
            FirstTabRectangularCoordinate = Rectangle.Empty;
            FirstTabStringDrawingArea = Rectangle.Empty;
            NextTabDistance = 0;
            TabCount = 0;
        }

        /// <summary>
        /// <para>機能：データ構造に保持している情報を表す文字列値を返す</para>
        /// <para>備考：</para>
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder l_builder = new StringBuilder();

            // base.ToString() is object's ToString, which gives the full type name, so the string
            // starts with the type before the property values.
            l_builder.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            l_builder.AppendFormat(CultureInfo.CurrentCulture, ", TabFormat: {0}", TabFormat);
            l_builder.AppendFormat(CultureInfo.CurrentCulture, ", PaperID: {0}", PaperID);
            l_builder.AppendFormat(CultureInfo.CurrentCulture, ", FirstTabRectangularCoordinate: {0}", FirstTabRectangularCoordinate);
            l_builder.AppendFormat(CultureInfo.CurrentCulture, ", FirstTabStringDrawingArea: {0}", FirstTabStringDrawingArea);
            l_builder.AppendFormat(CultureInfo.CurrentCulture, ", NextTabDistance: {0}", NextTabDistance);
            l_builder.AppendFormat(CultureInfo.CurrentCulture, ", TabCount: {0}", TabCount);

            return l_builder.ToString();
        }

        /// <summary>
        /// <para>機能：クラスの比較</para>
        /// <para>備考：同値なら真</para>
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            bool isEquals = true;

            // A null argument or an object of another type gives false. Otherwise the properties
            // are compared in turn, and the first difference ends the comparison.
            CDtTabShape l_other = obj as CDtTabShape;
            if (l_other == null)
            {
                isEquals = false;
            }
            if (isEquals)
            {
                isEquals = TabFormat.Equals(l_other.TabFormat);
            }
            if (isEquals)
            {
                isEquals = PaperID == l_other.PaperID;
            }
            if (isEquals)
            {
                // Rectangle equality compares X, Y, Width and Height, so two rectangles built
                // separately with the same four values are equal.
                isEquals = FirstTabRectangularCoordinate.Equals(l_other.FirstTabRectangularCoordinate);
            }
            if (isEquals)
            {
                isEquals = FirstTabStringDrawingArea.Equals(l_other.FirstTabStringDrawingArea);
            }
            if (isEquals)
            {
                isEquals = NextTabDistance == l_other.NextTabDistance;
            }
            if (isEquals)
            {
                isEquals = TabCount == l_other.TabCount;
            }

            return isEquals;
        }

        /// <summary>
        /// <para>機能：ハッシュ値を返す</para>
        /// <para>戻り値：値が大きいのと大小関係に意味はない</para>
        /// <para>備考：オブジェクトをハッシュベースのコレクション内の鍵として使うときに有用</para>
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            int result = 0;

            // The result is an XOR of the six member hashes. An int's hash is its own value, so
            // equal ints cancel: PaperID 5 and TabCount 5 together contribute 5 ^ 5 = 0, the same
            // as both being 0. Hashes stay consistent with Equals because exactly the compared
            // properties are combined.
            result ^= TabFormat.GetHashCode();
            result ^= PaperID.GetHashCode();
            result ^= FirstTabRectangularCoordinate.GetHashCode();
            result ^= FirstTabStringDrawingArea.GetHashCode();
            result ^= NextTabDistance.GetHashCode();
            result ^= TabCount.GetHashCode();

            return result;
        }

        /// <summary>
        /// <para>機能：ディープコピーを行う</para>
        /// <para>備考：</para>
        /// </summary>
        /// <returns></returns>
        public CDtTabShape Clone()
        {
            CDtTabShape element = new CDtTabShape();

            element.TabFormat = TabFormat;
            element.PaperID = PaperID;
            // Building a new Rectangle from Location and Size yields a value with the same X, Y,
            // Width and Height, so a clone compares equal to this instance.
            element.FirstTabRectangularCoordinate = new Rectangle(FirstTabRectangularCoordinate.Location, FirstTabRectangularCoordinate.Size);
            element.FirstTabStringDrawingArea = new Rectangle(FirstTabStringDrawingArea.Location, FirstTabStringDrawingArea.Size);
            element.NextTabDistance = NextTabDistance;
            element.TabCount = TabCount;

            return element;
        }

        #region IDtXmlSerializable メンバ

        /// <summary>
        /// <para>機能：カスタムタブ情報をXML化する</para>
        /// <para>戻り値：XML形式の文字列</para>
        /// <para>備考：</para>
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:パブリック メソッドのパラメータを null にしないことを検証", Justification = "<保留中>")]
        public string SerializeXml()
        {
            // The mapping list is rebuilt on every call. SerializeXml and DeserializeXml take it
            // from the same method, so the element names written and read always match.
            List<CDtXmlSerializeHelpInformation> l_infos = getXmlSerializeInformationList();

            string result = CDtXmlSerializeHelper.Serialize(this, l_infos);

            return result;
        }

        /// <summary>
        /// <para>機能：XMLのNodeから情報を読み込む</para>
        /// <para>備考：</para>
        /// </summary>
        /// <param name="i_element"></param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:パブリック メソッドのパラメータを null にしないことを検証", Justification = "<保留中>")]
        public void DeserializeXml(System.Xml.XmlNode i_element)
        {
            // A null node is logged as an error and rejected with ArgumentNullException before the
            // helper is called, so this instance is left unchanged.
            if (i_element == null)
            {
                ArgumentNullException e = new ArgumentNullException("i_element", "カスタムタブデータとして不正なNodeが指定されました");

                CDtDefines.LOGGER.LogError("{0}", e.Message);

                throw e;
            }
            List<CDtXmlSerializeHelpInformation> l_infos = getXmlSerializeInformationList();

            // The helper receives this instance and the same mapping that SerializeXml writes
            // with, so the fields it reads correspond to the elements produced by serialization.
            CDtXmlSerializeHelper.Deserialize(i_element, this, l_infos);
        }

        /// <summary>
        /// <para>機能：XMLタグ名とシリアライズ対象のメンバ変数名のマッピング情報を得る。</para>
        /// <para>戻り値：マッピング情報を含んだオブジェクトのリスト</para>
        /// <para>備考：</para>
        /// </summary>
        private static List<CDtXmlSerializeHelpInformation> getXmlSerializeInformationList()
        {
            List<CDtXmlSerializeHelpInformation> l_infos = new List<CDtXmlSerializeHelpInformation>();

            CDtXmlSerializeHelpInformation l_TabFormat = new CDtXmlSerializeHelpInformation();
            // The element name and the member name are set to the same string, which also equals
            // the matching property's name. Renaming a property or its constant changes that
            // pairing, and so what is written and read.
            l_TabFormat.XmlElementName = XML_ELEMENT_NAME_TAB_FORMAT;
            l_TabFormat.MemberDataName = XML_ELEMENT_NAME_TAB_FORMAT;
            l_infos.Add(l_TabFormat);

            CDtXmlSerializeHelpInformation l_paperId = new CDtXmlSerializeHelpInformation();
            l_paperId.XmlElementName = XML_ELEMENT_NAME_TAB_PAPER_ID;
            l_paperId.MemberDataName = XML_ELEMENT_NAME_TAB_PAPER_ID;
            l_infos.Add(l_paperId);

            CDtXmlSerializeHelpInformation l_firstTabRectangularCoordinate = new CDtXmlSerializeHelpInformation();
            l_firstTabRectangularCoordinate.XmlElementName = XML_ELEMENT_NAME_TAB_FIRST_TAB_RECTANGULAR_COORDINATE;
            l_firstTabRectangularCoordinate.MemberDataName = XML_ELEMENT_NAME_TAB_FIRST_TAB_RECTANGULAR_COORDINATE;
            l_infos.Add(l_firstTabRectangularCoordinate);

            CDtXmlSerializeHelpInformation l_firstTabStringDrawingArea = new CDtXmlSerializeHelpInformation();
            l_firstTabStringDrawingArea.XmlElementName = XML_ELEMENT_NAME_TAB_FIRST_TAB_STRING_DRAWING_AREA;
            l_firstTabStringDrawingArea.MemberDataName = XML_ELEMENT_NAME_TAB_FIRST_TAB_STRING_DRAWING_AREA;
            l_infos.Add(l_firstTabStringDrawingArea);

            CDtXmlSerializeHelpInformation l_nextTabDistance = new CDtXmlSerializeHelpInformation();
            l_nextTabDistance.XmlElementName = XML_ELEMENT_NAME_TAB_NEXT_TAB_DISTANCE;
            l_nextTabDistance.MemberDataName = XML_ELEMENT_NAME_TAB_NEXT_TAB_DISTANCE;
            l_infos.Add(l_nextTabDistance);

            CDtXmlSerializeHelpInformation l_tabCount = new CDtXmlSerializeHelpInformation();
            l_tabCount.XmlElementName = XML_ELEMENT_NAME_TAB_COUNT;
            l_tabCount.MemberDataName = XML_ELEMENT_NAME_TAB_COUNT;
            // Six entries are added in the order the properties are declared. A property with no
            // entry here is not named in the mapping passed to CDtXmlSerializeHelper.
            l_infos.Add(l_tabCount);

            return l_infos;
        }
        #endregion

    }
}
