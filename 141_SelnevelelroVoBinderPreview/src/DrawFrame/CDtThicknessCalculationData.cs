/*
 * Carries the inputs of the data-based GetFrameThickness overload. CreateFrom copies them from a
 * CDtImageInformation after checking that the information exists and has at least one layout
 * entry, taking the page size from the first layout rectangle. The properties stay writable
 * afterwards; the frame drawer replaces Scale with its own before computing.
 */
using System;
using System.Globalization;
using System.Windows;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Preview.DrawFrame
{
    /// <summary>
    /// 枠の厚さを計算するための変数を保持するクラス
    /// </summary>
    internal class CDtThicknessCalculationData
    {
        /// <summary>
        /// ログ出力用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtThicknessCalculationData";

        /// <summary>
        /// Plain auto-properties with no validation; a default-constructed instance has Scale 0,
        /// which makes the computed thickness 0, so CreateFrom or the caller must set it.
        /// </summary>
        internal int PaperSize { get; set; }
        internal DtPaperOrient PaperOrient { get; set; }
        internal DtPaperSide PaperSide { get; set; }
        internal DtImageType ImageType { get; set; }
        internal CDtPreviewPrintSettings PrintSettings { get; set; }
        internal Size LayoutedPageSize { get; set; }
        internal double Scale { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtThicknessCalculationData()
        {
        }

        /// <summary>
        /// 指定した描画情報から渡された変数を作成する
        /// </summary>
        /// <param name="i_information"></param>
        /// <returns></returns>
        public static CDtThicknessCalculationData CreateFrom(CDtImageInformation i_information)
        {
            CDtThicknessCalculationData data = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtThicknessCalculationData.CreateFrom", "Argument1 = {0}", i_information);

                // パラメータチェック
                if (i_information == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_information");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // A null or empty list is rejected because the page size is read from entry 0.
                if (i_information.LayoutInformations == null || i_information.LayoutInformations.Count == 0)
                {
                    ArgumentException exception = new ArgumentException("面情報リストが不正です");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // データを作成
                data = new CDtThicknessCalculationData();
                data.ImageType = i_information.ImageType;
                // Only the size of the first layout rectangle is kept, not its position.
                data.LayoutedPageSize = i_information.LayoutInformations[0].Rectangle.Size;
                data.PaperOrient = i_information.PaperOrient;
                data.PaperSide = i_information.PaperSide;
                data.PaperSize = i_information.PaperSize;
                data.PrintSettings = i_information.PrintSettings;
                // Copies the information's own scale; the drawer's parameterless GetFrameThickness
                // overwrites it with the drawer's Scale.
                data.Scale = i_information.Scale;
            }
            finally
            {
                // Logs null when a check throws, since data is assigned only after both checks
                // pass.
                CDtDefines.LOGGER.LogFunctionEnd("CDtThicknessCalculationData.CreateFrom", "Return = {0}", data);
            }

            // 作成した変数を返す
            return data;
        }

        /// <summary>
        /// このクラスのデバッグ文字列を返します
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Debug text for the log traces; formatting follows the current culture.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} PaperSize: {1} PaperOrient: {2} PaperSide: {3} ImageType: {4} PrintSettings: {5} LayoutedPageSize: {6} Scale: {7}",
                        base.ToString(), this.PaperSize, this.PaperOrient, this.PaperSide, this.ImageType, this.PrintSettings, this.LayoutedPageSize, this.Scale);
        }
    }
}
