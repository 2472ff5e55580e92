/*
 * Holds the compression parameters for one color mode: output resolutions, the minimum resolution
 * the setting applies from, filter type, quality and sampling kind. It reads and writes them as
 * XML through IDtXmlSerializable. SerializeXml writes a Version element and then each property.
 * DeserializeXml reads them back only when the stored major version is not newer than this
 * class's. CDtPdfCompressionSettings holds one of these for each of color, gray and mono, and
 * ConvertCompressionSettings turns each into a wrapper compression state.
 */
using System;
using System.Globalization;
using System.Xml;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// カラーモード毎のPDF圧縮設定クラス
    /// </summary>
    public class CDtPdfCompressionSetting : IDtXmlSerializable
    {
        #region 定数
        /// <summary>
        /// Written into every serialized setting and used as the upper bound when reading, so only
        /// data whose major version is at most 1 is loaded.
        /// </summary>
        private const string VERSION = "1.0";

        /// <summary>
        /// Element names shared by SerializeXml and DeserializeXml. Renaming one stops existing XML
        /// from loading that value.
        /// </summary>
        private const string XML_ELEMENTNAME_VERSION = "Version";
        private const string XML_ELEMENTNAME_RESOLUTIONX = "ResolutionX";
        private const string XML_ELEMENTNAME_RESOLUTIONY = "ResolutionY";
        private const string XML_ELEMENTNAME_MINRESOLUTION = "MinResolution";
        private const string XML_ELEMENTNAME_FILTERTYPE = "FilterType";
        private const string XML_ELEMENTNAME_IMAGEQUALITY = "ImageQuality";
        private const string XML_ELEMENTNAME_IMAGESAMPLINGSTATEFLAG = "ImageSamplingStateFlag";
        #endregion

        #region プロパティ
        /// <summary>
        /// X方向の出力解像度を取得します
        /// </summary>
        public double ResolutionX { get; set; }

        /// <summary>
        /// Y方向の出力解像度を取得します
        /// </summary>
        public double ResolutionY { get; set; }

        /// <summary>
        /// この設定を適用する最小の解像度を取得します
        /// </summary>
        public double MinResolution { get; set; }

        /// <summary>
        /// 画像圧縮スキームを取得します
        /// </summary>
        public IwFilterType FilterType { get; set; }

        /// <summary>
        /// 画像圧縮の品質を取得します
        /// </summary>
        [CLSCompliant(false)]
        public UInt32 ImageQuality { get; set; }

        /// <summary>
        /// 画像のサンプリング種別を取得します
        /// </summary>
        public IwImageSamplingStateFlag ImageSamplingStateFlag { get; set; }
        #endregion プロパティ

        #region コンストラクタ
        /// <summary>
        /// カラーモード毎のPDF圧縮設定クラスのインスタンスを初期化します
        /// </summary>
        public CDtPdfCompressionSetting()
        {
        }
        #endregion コンストラクタ

        #region IDtXmlSerializableメンバ

        /// <summary>
        /// このオブジェクトの情報をXML文字列に変換します
        /// </summary>
        /// <returns>このオブジェクトのXML文字列</returns>
        public string SerializeXml()
        {
            // Version comes first, then each property in a fixed order. The pieces are joined by
            // plain string concatenation, and CDtXmlSerializer.ToXml decides the form of each
            // element.
            string ret = string.Empty;
            ret += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_VERSION, VERSION);
            ret += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_RESOLUTIONX, this.ResolutionX);
            ret += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_RESOLUTIONY, this.ResolutionY);
            ret += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_MINRESOLUTION, this.MinResolution);
            ret += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_FILTERTYPE, this.FilterType);
            ret += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_IMAGEQUALITY, this.ImageQuality);
            ret += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_IMAGESAMPLINGSTATEFLAG, this.ImageSamplingStateFlag);
            return ret;
        }

        /// <summary>
        /// XML要素から自身のメンバを初期化する
        /// </summary>
        /// <param name="i_element">XML要素</param>
        public void DeserializeXml(XmlNode i_element)
        {
            // With no Version element no property is read at all, and every property keeps its
            // current value.
            object l_obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_VERSION);
            if (l_obj != null)
            {
                // System.Version throws if the stored text is not a valid version string.
                System.Version l_version = new System.Version((string)l_obj);
                System.Version l_versionSelf = new System.Version(VERSION);
                // Only the major part is compared. "1.5" is read because 1 ≤ 1, while "2.0" is
                // newer and all its data is skipped.
                if (l_version.Major <= l_versionSelf.Major)
                {
                    // Each element is optional. When ToObject returns null for one, that property
                    // keeps its value.
                    l_obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_RESOLUTIONX);
                    if (l_obj != null)
                    {
                        // Unboxing needs the object to be a boxed double exactly. Any other boxed
                        // type, even a numeric one, throws InvalidCastException.
                        this.ResolutionX = (double)l_obj;
                    }

                    l_obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_RESOLUTIONY);
                    if (l_obj != null)
                    {
                        this.ResolutionY = (double)l_obj;
                    }

                    l_obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_MINRESOLUTION);
                    if (l_obj != null)
                    {
                        this.MinResolution = (double)l_obj;
                    }

                    l_obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_FILTERTYPE);
                    if (l_obj != null)
                    {
                        this.FilterType = (IwFilterType)l_obj;
                    }

                    l_obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_IMAGEQUALITY);
                    if (l_obj != null)
                    {
                        // Same exact-type rule: the value must come back as a boxed UInt32.
                        this.ImageQuality = (UInt32)l_obj;
                    }

                    l_obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_IMAGESAMPLINGSTATEFLAG);
                    if (l_obj != null)
                    {
                        this.ImageSamplingStateFlag = (IwImageSamplingStateFlag)l_obj;
                    }
                }
            }
        }
        #endregion IDtXmlSerializableメンバ

        #region Objectメソッド

        /// <summary>
        /// 固有の書式設定を実行します
        /// </summary>
        /// <returns>固有の書式設定</returns>
        public override string ToString()
        {
            // Prints all six properties under the current culture, so the resolutions use that
            // culture's decimal separator.
            return string.Format(CultureInfo.CurrentCulture, "ResolutionX: {0} ResolutionY: {1} MinResolution: {2} FilterType: {3} ImageQuality: {4} ImageSamplingStateFlag: {5}",
                ResolutionX, ResolutionY, MinResolution, FilterType, ImageQuality, ImageSamplingStateFlag);
        }
        #endregion Objectメソッド
    }
}
