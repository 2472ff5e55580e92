/*
 * Holds the tab printing options (whether to print, the font settings and the alignment) and
 * converts them to and from XML. Both serialization directions build the same three-entry help
 * list, pairing each XML element name with a member name, and pass it with this instance to
 * CDtXmlSerializeHelper. Adding a value to the XML therefore means adding a constant and an entry
 * in that list. Clone and Equals cover the same three values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder.Common
{
#region タブ印刷関連クラス

    /// <summary>
    /// タブ印刷の設定を保持するクラス
    /// </summary>
    [Serializable]
    public class CDtTabPrintSettings : IDtXmlSerializable
    {
        #region Private定数
        // XmlSerialize時のElement名
        private const string XML_ELEMENT_NAME_IS_PRINT = "IsPrint";                 // 印刷の有無
        /// <summary>
        /// Each element name is the same string as its property name, and
        /// getXmlSerializeInformationList uses it as both the element name and MemberDataName, so
        /// renaming a property means changing its constant.
        /// </summary>
        private const string XML_ELEMENT_NAME_FONT_SETTINGS = "FontSettings";       // フォント情報
        private const string XML_ELEMENT_NAME_ALIGNMENT = "Alignment";              // アライメント設定
        #endregion

        #region プロパティ
        /// <summary>印刷するか否か</summary>
        public bool IsPrint { get; set; }

        /// <summary>フォント情報</summary>
        public CDtFontSettings FontSettings { get; set; }

        /// <summary>タブ印刷アライメント</summary>
        public DtTabPrintAlignment Alignment { get; set; }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtTabPrintSettings()
        {
            // デフォルトは非印刷
            IsPrint = false;

            // フォントもデフォルトを作る
            FontSettings = new CDtFontSettings();

            // アライメントは左上
            Alignment = DtTabPrintAlignment.LeftTop;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_isPrint">印刷の有無</param>
        /// <param name="i_fontSettings">フォント情報</param>
        /// <param name="i_alignment">アライメント情報</param>
        public CDtTabPrintSettings(bool i_isPrint, CDtFontSettings i_fontSettings, DtTabPrintAlignment i_alignment)
        {
            // The font settings object is stored as passed, not copied, so the caller and this
            // instance share it; null is not rejected here.
            IsPrint = i_isPrint;
            FontSettings = i_fontSettings;
            Alignment = i_alignment;
        }
        #endregion

        #region Object オーバーライド


        /// <summary>
        /// デバッグ用にデータ文字列を返します。
        /// </summary>
        /// <returns>データ文字列。</returns>
        public override string ToString()
        {
            string strData = string.Empty;

            try
            {
                // The result reads like "( IsPrint: False, FontSettings: ..., Alignment: LeftTop
                // )", with FontSettings formatted by its own ToString.
                System.Text.StringBuilder sbData = new System.Text.StringBuilder();

                sbData.AppendFormat(
                    CultureInfo.CurrentCulture, "( ");

                sbData.AppendFormat(
                    CultureInfo.CurrentCulture,
                    "IsPrint: {0}",
                    this.IsPrint);

                sbData.AppendFormat(
                    CultureInfo.CurrentCulture,
                    ", FontSettings: {0}",
                    this.FontSettings);

                sbData.AppendFormat(
                    CultureInfo.CurrentCulture,
                    ", Alignment: {0}",
                    this.Alignment);

                sbData.AppendFormat(
                    CultureInfo.CurrentCulture, " )");

                strData = sbData.ToString();
            }
            catch (Exception)
            {
                strData = string.Empty;
                throw;
            }

            return strData;
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 値のクローンを返します。
        /// </summary>
        /// <returns>値のクローン。</returns>
        public CDtTabPrintSettings Clone()
        {
            CDtTabPrintSettings clone = null;
            try
            {
                clone = new CDtTabPrintSettings();
                clone.IsPrint = this.IsPrint;
                // The font settings are copied through CDtFontSettings.Clone instead of sharing
                // the source's reference; IsPrint and Alignment are assigned directly.
                clone.FontSettings = this.FontSettings.Clone();
                clone.Alignment = this.Alignment;
            }
            finally
            {
            }

            return clone;
        }


        /// <summary>
        /// 値比較を行います。
        /// </summary>
        /// <param name="obj">比較するオブジェクト。</param>
        /// <returns>結果。</returns>
        public override bool Equals(object obj)
        {
            bool result = true;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name,
                   "Argument1 = {0}",
                       obj);

                // A null argument or an object of another type gives false, and the later checks
                // are skipped, so no member of a null reference is touched.
                CDtTabPrintSettings compareTabPrintSettings = obj as CDtTabPrintSettings;
                if (null == compareTabPrintSettings)
                {
                    result = false;
                }

                // The fields are compared in order, and each check runs only while all earlier
                // ones matched; the font comparison uses CDtFontSettings.Equals.
                if (result == true)
                {
                    result = this.IsPrint.Equals(compareTabPrintSettings.IsPrint);
                }

                if (result == true)
                {
                    result = this.FontSettings.Equals(compareTabPrintSettings.FontSettings);
                }

                if (result == true)
                {
                    result = this.Alignment.Equals(compareTabPrintSettings.Alignment);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ハッシュ値を返します。
        /// </summary>
        /// <returns>ハッシュ値。</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// このオブジェクトをXMLにシリアライズします。
        /// </summary>
        /// <returns>シリアライズしたXML文字列</returns>
        public string SerializeXml()
        {
            // A new help list is built on every call and handed to the helper together with this
            // instance.
            List<CDtXmlSerializeHelpInformation> serializeHelpInformation = getXmlSerializeInformationList();

            string result = CDtXmlSerializeHelper.Serialize(this, serializeHelpInformation);

            return result;
        }


        /// <summary>
        /// シリアライズされたXMLを元に、値をデシリアライズします。
        /// </summary>
        /// <param name="i_element">デシリアライズするオブジェクトを保持したXmlNode</param>
        /// <exception cref="ArgumentNullException">
        ///     i_elementがnullです。
        /// </exception>
        public void DeserializeXml(XmlNode i_element)
        {
            // XMLデータ取得
            if (null == i_element)
            {
                // A null node is logged and rejected before the help list is built, so nothing in
                // this instance changes.
                ArgumentNullException argEx = new ArgumentNullException("i_element", "カスタムタブデータとして不正なNodeが指定されました");
                CDtDefines.LOGGER.LogError("{0}", argEx.Message);
                throw argEx;
            }

            // XMLデータから変換情報生成
            List<CDtXmlSerializeHelpInformation> serializeHelpInformation = getXmlSerializeInformationList();

            // XMLデータから展開
            CDtXmlSerializeHelper.Deserialize(i_element, this, serializeHelpInformation);
        }

        /// <summary>
        /// XMLシリアライズに必要な情報リストを返す
        /// </summary>
        private static List<CDtXmlSerializeHelpInformation> getXmlSerializeInformationList()
        {
            // 変換情報生成
            List<CDtXmlSerializeHelpInformation> serializeHelpInformation = new List<CDtXmlSerializeHelpInformation>();

            // Each entry pairs an XML element name with the identical member name; the three
            // entries cover IsPrint, FontSettings and Alignment, in that order.
            CDtXmlSerializeHelpInformation helpInfoIsPrint = new CDtXmlSerializeHelpInformation();
            helpInfoIsPrint.XmlElementName = XML_ELEMENT_NAME_IS_PRINT;
            helpInfoIsPrint.MemberDataName = XML_ELEMENT_NAME_IS_PRINT;
            serializeHelpInformation.Add(helpInfoIsPrint);

            CDtXmlSerializeHelpInformation helpInfoFontSetting = new CDtXmlSerializeHelpInformation();
            helpInfoFontSetting.XmlElementName = XML_ELEMENT_NAME_FONT_SETTINGS;
            helpInfoFontSetting.MemberDataName = XML_ELEMENT_NAME_FONT_SETTINGS;
            serializeHelpInformation.Add(helpInfoFontSetting);

            CDtXmlSerializeHelpInformation helpInfoAlignment = new CDtXmlSerializeHelpInformation();
            helpInfoAlignment.XmlElementName = XML_ELEMENT_NAME_ALIGNMENT;
            helpInfoAlignment.MemberDataName = XML_ELEMENT_NAME_ALIGNMENT;
            serializeHelpInformation.Add(helpInfoAlignment);

            return serializeHelpInformation;
        }
        #endregion
    }

#endregion
}
