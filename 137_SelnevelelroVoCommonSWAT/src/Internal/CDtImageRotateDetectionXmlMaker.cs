/*
 * Builds the job part of a rotate-detection ticket from CDtImageJobTicketData through the shared
 * XML assistant. It writes the same job-type, page-range, ImageProcessing and OCR-language
 * elements as the image-correction maker, then the skew and orientation flags and a frame-removal
 * switch with a fixed threshold. Manual rotation, despeckle and the margin settings are not
 * written. The factory picks it for the RotateDetection job type.
 */
using System;
using System.Xml;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.SWAT.Internal
{
    /// <summary>
    /// 回転方向判定ジョブのチケットXmlを作成するためのクラスです。
    /// </summary>
    internal class CDtImageRotateDetectionXmlMaker : IDtJobXmlMaker
    {
        /// <summary>
        /// SWAT関連のログ記録クラス名を示すフォーマットです。
        /// 一度しか使用しないが定数として宣言していた方が記録時にクラス名を使用するための
        /// 定数を宣言していることが分かりやすい。
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtImageRotateDetectionXmlMaker.";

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
        private CDtImageRotateDetectionXmlMaker()
        {
        }

        /// <summary>
        /// パラメータ付きコンストラクタです。
        /// </summary>
        /// <param name="i_xmlAssistant">チケットXml作成アシスタント。</param>
        /// <param name="i_ticketData">チケット生成元データ。</param>
        public CDtImageRotateDetectionXmlMaker(
            CDtTicketXmlAssistant i_xmlAssistant, CDtImageJobTicketData i_ticketData)
        {
            // Start and end entries are logged around the field stores, and the end entry is
            // logged even if anything before it throws.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtImageRotateDetectionXmlMaker.CDtImageRotateDetectionXmlMaker",
                    "Argument1 = {0} : Argument2 = {1}", "i_xmlAssistant", i_ticketData);

                // Nothing is checked here; ValidateParameter, which the factory calls, tests the
                // ticket data.
                this.m_xmlAssistant = i_xmlAssistant;
                this.m_ticketData = i_ticketData;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtImageRotateDetectionXmlMaker.CDtImageRotateDetectionXmlMaker");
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
            if (this.m_ticketData == null)
            {
                // Raised only when no ticket data was given; the assistant and the flag values are
                // not checked.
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
                "RotateDetection");
            // The job-type value is fixed here and does not depend on the ticket's JobType
            // property.
            i_parentElement.AppendChild(jobTypeProperty);

            // ページ範囲をエレメントを追加
            if (0 < this.m_ticketData.ConvertPageRange)
            {
                // Same rule as for image correction: only a range above 0 writes a page-range
                // element.
                var pageRangeElement = this.m_xmlAssistant.CreatePageRangeElement(
                    this.m_ticketData.ConvertPageRange);
                i_parentElement.AppendChild(pageRangeElement);
            }

            // ImageProcessing要素を追加
            var imageProcessing = this.m_xmlAssistant.CreateImageProcessTicketElement();
            i_parentElement.AppendChild(imageProcessing);

            // OCR言語要素を追加
            this.m_xmlAssistant.AppendOCRLanguageElement(imageProcessing,
                this.m_ticketData.OCRLanguageList);

            // DetectCorrectionTarget > SkewCorrection要素追加
            var skewCorrection = this.m_xmlAssistant
                .CreateSkewCorrectionElement(this.m_ticketData.IsSkewCorrection);
            // The ticket's skew flag is written directly; unlike in the correction maker,
            // IsManualRotation has no effect here.
            imageProcessing.AppendChild(skewCorrection);

            // DetectCorrectionTarget > OrientationCorrection要素追加
            var orientationCorrection = this.m_xmlAssistant
                .CreateOrientationCorrectionElement(this.m_ticketData.IsOrientationCorrection);
            imageProcessing.AppendChild(orientationCorrection);

            // フレーム除去処理を行うか判定
            var slant = this.m_xmlAssistant.CreateOnOffSelectiveParamElement(
                "Slant", this.m_ticketData.IsExecuteRemoveFrame);
            // Always present; with IsExecuteRemoveFrame false it has no children.
            imageProcessing.AppendChild(slant);

            // フレーム除去処理を行う場合はしきい値を追加
            if (this.m_ticketData.IsExecuteRemoveFrame)
            {
                // しきい値としてUI初期値の50を設定する
                var slantThershold = this.m_xmlAssistant.CreateValueParamElement(
                    "SlantThreshold",
                    50);
                // Only the threshold of 50 is added; no margin colour or SlantImageCorrection
                // child is written for detection.
                slant.AppendChild(slantThershold);
            }
        }
    }
}
