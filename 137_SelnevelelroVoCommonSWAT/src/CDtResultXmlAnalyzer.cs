/*
 * Loads a result XML file once in the constructor and reads numbers from fixed paths under
 * Root/Analysis: skew, orientation, and a slant angle with source and destination rectangles.
 * Every getter goes through getDoubleValue or getIntValue. These throw CDtSwatException with
 * InvalidResultXml when a path has no node, and return 0 when the node's text doesn't parse.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;

using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.Common.SWAT
{
    /// <summary>
    /// 解析結果xmlの解析を行います。
    /// </summary>
    public class CDtResultXmlAnalyzer
    {
        /// <summary>
        /// XMLドキュメント。
        /// </summary>
        private XmlDocument m_xmlDocument;

        /// <summary>
        /// 既定のコンストラクタです。
        /// </summary>
        private CDtResultXmlAnalyzer()
        {
        }

        /// <summary>
        /// 引数付きのコンストラクタです。
        /// </summary>
        /// <param name="i_xmlFilePath">解析対象のXMLファイルパス。</param>
        public CDtResultXmlAnalyzer(string i_xmlFilePath)
        {
            // File.Exists also returns false for a null or empty path, so these end in
            // ArgumentException before any load is tried.
            if (!File.Exists(i_xmlFilePath))
            {
                throw new ArgumentException("解析対象のXMLファイルが見つからない。", "i_xmlFilePath");
            }

            this.m_xmlDocument = new XmlDocument();
            // The document is passed by ref, so the loader may replace the instance created on the
            // line above.
            CIwFile.Load(ref m_xmlDocument, i_xmlFilePath);
        }

        /// <summary>
        /// 傾き補正情報を取得します。
        /// </summary>
        /// <returns>傾き補正情報。</returns>
        public double GetRotateDetectionSkew()
        {
            return this.getDoubleValue("Root/Analysis/Skew");
        }

        /// <summary>
        /// 上下回転補正情報を取得します。
        /// </summary>
        /// <returns>上下回転補正情報。</returns>
        public double GetRotateDetectionOrientation()
        {
            return this.getDoubleValue("Root/Analysis/Orientation");
        }

        /// <summary>
        /// 傾き情報を取得します。
        /// </summary>
        /// <returns>傾き情報。</returns>
        public CDtSlantResultData GetSlantInformation()
        {
            // The nested initializers set properties on the two coordinate objects that the
            // CDtSlantResultData constructor already created, rather than on new ones. They are
            // evaluated in order, and the first missing tag throws, so no partial result is
            // returned.
            return new CDtSlantResultData()
            {
                Angle = this.getDoubleValue("Root/Analysis/Slant/Angle"),
                SourceCoordinate =
                {
                    X = this.getIntValue("Root/Analysis/Slant/SrcImage/X"),
                    Y = this.getIntValue("Root/Analysis/Slant/SrcImage/Y"),
                    Width = this.getIntValue("Root/Analysis/Slant/SrcImage/Width"),
                    Height = this.getIntValue("Root/Analysis/Slant/SrcImage/Height"),
                    CenterX = this.getIntValue("Root/Analysis/Slant/SrcImage/CenterX"),
                    CenterY = this.getIntValue("Root/Analysis/Slant/SrcImage/CenterY"),
                },
                DestinationCoordinate =
                {
                    X = this.getIntValue("Root/Analysis/Slant/DstImage/X"),
                    Y = this.getIntValue("Root/Analysis/Slant/DstImage/Y"),
                    Width = this.getIntValue("Root/Analysis/Slant/DstImage/Width"),
                    Height = this.getIntValue("Root/Analysis/Slant/DstImage/Height"),
                    CenterX = this.getIntValue("Root/Analysis/Slant/DstImage/CenterX"),
                    CenterY = this.getIntValue("Root/Analysis/Slant/DstImage/CenterY"),
                },
            };
        }

        /// <summary>
        /// doubleの値をxmlから取得します。
        /// </summary>
        /// <param name="i_xpath">値を取得するためのXPath。</param>
        /// <returns>XPath先の実数値。</returns>
        private double getDoubleValue(string i_xpath)
        {
            var returnValue = 0.0;
            // The path is evaluated from the document node, so its first step must match the root
            // element's name.
            var tagNode = this.m_xmlDocument.SelectSingleNode(i_xpath);
            if (tagNode != null)
            {
                double numValue = 0.0;
                // Only a leading sign and a decimal point are allowed, with the invariant culture:
                // "-1.25" gives -1.25, while " 1.25", "1,000" or "1e3" fail and leave 0.0.
                if (double.TryParse(tagNode.InnerText,
                    NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
                    CultureInfo.InvariantCulture, out numValue))
                {
                    returnValue = numValue;
                }
            }
            else
            {
                // A missing tag is a hard error, unlike a present tag with unparsable text, which
                // quietly yields 0.
                throw new CDtSwatException(string.Format(CultureInfo.CurrentCulture,
                    "解析結果XMLの{0}タグが見つかりません。", i_xpath), DtSwatResult.InvalidResultXml);
            }

            return returnValue;
        }

        /// <summary>
        /// intの値をxmlから取得します。
        /// </summary>
        /// <param name="i_xpath">値を取得するためのXPath。</param>
        /// <returns>XPath先の整数値。</returns>
        private int getIntValue(string i_xpath)
        {
            var returnValue = 0;
            var tagNode = this.m_xmlDocument.SelectSingleNode(i_xpath);
            if (tagNode != null)
            {
                var numValue = 0;
                // This overload uses integer styles and the current culture: "42" and " -7 "
                // parse, but "12.0" fails and leaves 0.
                if (int.TryParse(tagNode.InnerText, out numValue))
                {
                    returnValue = numValue;
                }
            }
            else
            {
                throw new CDtSwatException(string.Format(CultureInfo.CurrentCulture,
                    "解析結果XMLの{0}タグが見つかりません。", i_xpath), DtSwatResult.InvalidResultXml);
            }

            return returnValue;
        }
    }
}
