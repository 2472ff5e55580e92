/*
 * Builds the job part of an image-correction ticket from CDtImageJobTicketData, using the shared
 * XML assistant to create each element. It adds the job type, an optional page range and an
 * ImageProcessing element holding OCR languages, correction flags, a rotation value, despeckle
 * settings and frame-removal settings. Manual rotation overrides the skew and orientation flags.
 * The factory creates it only for the ImageCorrect job type and calls ValidateParameter before
 * handing it out.
 */
using System;
using System.Xml;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.SWAT.Internal
{
    /// <summary>
    /// 画像補正ジョブのチケットXmlを作成するためのクラスです。
    /// </summary>
    internal class CDtImageCorrectJobXmlMaker : IDtJobXmlMaker
    {
        /// <summary>
        /// SWAT関連のログ記録クラス名を示すフォーマットです。
        /// 一度しか使用しないが定数として宣言していた方が記録時にクラス名を使用するための
        /// 定数を宣言していることが分かりやすい。
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtImageCorrectJobXmlMaker.";

        /// <summary>
        /// チケット作成アシスタントへのアクセス用インスタンス。
        /// </summary>
        private CDtTicketXmlAssistant m_xmlAssistant;

        /// <summary>
        /// チケット生成元データへのアクセス用インスタンス。
        /// </summary>
        private CDtImageJobTicketData m_ticketData;

        /// <summary>
        /// 既定のコンストラクタです。
        /// </summary>
        private CDtImageCorrectJobXmlMaker()
        {
        }

        /// <summary>
        /// パラメータ付きコンストラクタです。
        /// </summary>
        /// <param name="i_xmlAssistant">チケットXml作成アシスタント。</param>
        /// <param name="i_ticketData">チケット生成元データ。</param>
        public CDtImageCorrectJobXmlMaker(
            CDtTicketXmlAssistant i_xmlAssistant, CDtImageJobTicketData i_ticketData)
        {
            // The try/finally makes sure the end entry is logged even if logging the start or
            // storing the fields throws.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtImageCorrectJobXmlMaker.CDtImageCorrectJobXmlMaker",
                    "Argument1 = {0} : Argument2 = {1}", "i_xmlAssistant", i_ticketData);

                // Both references are kept as given and nothing is checked here; that is left to
                // ValidateParameter.
                this.m_xmlAssistant = i_xmlAssistant;
                this.m_ticketData = i_ticketData;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtImageCorrectJobXmlMaker.CDtImageCorrectJobXmlMaker");
            }
        }

        /// <summary>
        /// 現在のオブジェクトの文字列表現を返します。
        /// </summary>
        /// <returns>文字列。</returns>
        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// チケット作成に必要なパラメータのチェックを行います。
        /// </summary>
        public void ValidateParameter()
        {
            // Only the ticket data is checked. The assistant isn't, yet AppendJobElement calls it
            // on every path.
            if (this.m_ticketData == null)
            {
                throw new InvalidOperationException(
                    "チケットデータが設定されていない、またはデータの形式が不正。");
            }
        }

        /// <summary>
        /// リソースエレメントを追加します。
        /// </summary>
        /// <param name="i_parentElement">親エレメント。</param>
        public void AppendResourcesElement(XmlElement i_parentElement)
        {
        }

        /// <summary>
        /// ジョブエレメントを追加します。
        /// </summary>
        /// <param name="i_parentElement">親エレメント。</param>
        public void AppendJobElement(XmlElement i_parentElement)
        {
            // JobTypeのPropertyエレメントを追加
            var jobTypeProperty = this.m_xmlAssistant.CreateJobTypePropertyElement(
                "ImageProcessing");
            // The order of children in the ticket follows the order of the AppendChild calls in
            // this method.
            i_parentElement.AppendChild(jobTypeProperty);

            // ページ範囲をエレメントを追加
            if (0 < this.m_ticketData.ConvertPageRange)
            {
                // A range of 0 or less writes no page-range element: 3 writes one with 3, while 0
                // omits it.
                var pageRangeElement = this.m_xmlAssistant.CreatePageRangeElement(
                    this.m_ticketData.ConvertPageRange);
                i_parentElement.AppendChild(pageRangeElement);
            }

            // ImageProcessing要素を追加
            var imageProcessing = this.m_xmlAssistant.CreateImageProcessTicketElement();
            // All the later image settings go under this element, not under the parent.
            i_parentElement.AppendChild(imageProcessing);

            // OCR言語要素を追加
            this.m_xmlAssistant.AppendOCRLanguageElement(imageProcessing,
                this.m_ticketData.OCRLanguageList);

            // In manual mode the automatic skew and orientation corrections are written as off,
            // and the ticket's own flags for them are ignored.
            if (this.m_ticketData.IsManualRotation)
            {
                // DetectCorrectionTarget > SkewCorrection要素追加
                var skewCorrection = this.m_xmlAssistant
                    .CreateSkewCorrectionElement(false);
                imageProcessing.AppendChild(skewCorrection);

                // DetectCorrectionTarget > OrientationCorrection要素追加
                var orientationCorrection = this.m_xmlAssistant
                    .CreateOrientationCorrectionElement(false);
                imageProcessing.AppendChild(orientationCorrection);

                // ImageProcessing > ImageRotation要素追加
                var roundRotation =
                    Math.Round(this.m_ticketData.ManualRotation, 1);
                // The angle is rounded to one decimal place with Math.Round's default to-even
                // rule: 12.34 gives 12.3 and 12.36 gives 12.4.
                var imageRotation = this.m_xmlAssistant.CreateValueParamElement(
                    "ImageRotation", roundRotation);
                imageProcessing.AppendChild(imageRotation);
            }
            else
            {
                // DetectCorrectionTarget > SkewCorrection要素追加
                var skewCorrection = this.m_xmlAssistant
                    .CreateSkewCorrectionElement(this.m_ticketData.IsSkewCorrection);
                imageProcessing.AppendChild(skewCorrection);

                // DetectCorrectionTarget > OrientationCorrection要素追加
                var orientationCorrection = this.m_xmlAssistant
                    .CreateOrientationCorrectionElement(this.m_ticketData.IsOrientationCorrection);
                imageProcessing.AppendChild(orientationCorrection);

                // Outside manual mode an ImageRotation of 0 is still written, so the element is
                // present in both branches.
                var imageRotation = this.m_xmlAssistant.CreateValueParamElement(
                    "ImageRotation", 0);
                imageProcessing.AppendChild(imageRotation);
            }

            // ImageProcessing > Despeckle要素追加
            var despeckle = this.m_xmlAssistant.CreateOnOffSelectiveParamElement(
                "Despeckle", this.m_ticketData.IsDespeckle);
            // The Despeckle switch is written in both states; when it is off it gets no children.
            imageProcessing.AppendChild(despeckle);

            // 黒い点削除を行う場合のみDespeckle > MaxSize, Dilate要素を追加
            if (this.m_ticketData.IsDespeckle)
            {
                // DespeckleMaxSize and DespeckleDilate are written as given, without range checks.
                var despeckleMaxSize = this.m_xmlAssistant.CreateValueParamElement(
                    "MaxSize", this.m_ticketData.DespeckleMaxSize);
                despeckle.AppendChild(despeckleMaxSize);

                var despeckleDilate = this.m_xmlAssistant.CreateValueParamElement(
                    "Dilate", this.m_ticketData.DespeckleDilate);
                despeckle.AppendChild(despeckleDilate);
            }

            // フレーム除去処理を行うか判定
            var slant = this.m_xmlAssistant.CreateOnOffSelectiveParamElement(
                "Slant", this.m_ticketData.IsExecuteRemoveFrame);
            // The Slant element carries the frame-removal switch and is present whether or not the
            // switch is on.
            imageProcessing.AppendChild(slant);

            // フレーム除去処理を行う場合は追加の設定要素を追加
            if (this.m_ticketData.IsExecuteRemoveFrame)
            {
                // SlantImageCorrection要素追加
                var slantimageCorrection = this.m_xmlAssistant.CreateOnOffSelectiveParamElement(
                    "SlantImageCorrection", true);
                // With frame removal on, three children are added: the correction switch forced
                // on, a margin colour of Black and a threshold of 50. None of these comes from the
                // ticket data.
                slant.AppendChild(slantimageCorrection);

                // UIからの「黒い」という指定のみ行う
                var slantMarginColor = this.m_xmlAssistant.CreateValueParamElement(
                    "SlantMarginColor",
                    "Black");
                slant.AppendChild(slantMarginColor);

                // しきい値としてUI初期値の50を設定する
                var slantThershold = this.m_xmlAssistant.CreateValueParamElement(
                    "SlantThreshold",
                    50);
                slant.AppendChild(slantThershold);
            }
        }
    }
}
