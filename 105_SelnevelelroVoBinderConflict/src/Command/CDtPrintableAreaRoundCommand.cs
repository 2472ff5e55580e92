/*
 * Computes the printable-area rectangle for the document and its chapters from paper size,
 * orientation and custom width and height. A paper size of 0 gives an empty rectangle, and a mixed
 * paper size is first replaced by the device's fixed small-paper size ID. Other sizes go through
 * getPrintableArea, which asks the active device and falls back to a rectangle built from the
 * custom width and height. A chapter without its own paper size loses its printable area, and any
 * document attribute change drops the chapter value. Chapter validity is decided by the base
 * small-paper check.
 */
using System;
using System.Drawing;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 印刷可能領域系の属性を想定する有効成果物を取得するクラス
    /// </summary>
    internal class CDtPrintableAreaRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 属性IDを取得します。
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.PrintableArea;
            }
        }

        /// <summary>
        /// 初期化したデータを指定して、本クラスのインスタンスを初期化する。
        /// </summary>
        /// <param name="i_parameter">初期化データ</param>
        public CDtPrintableAreaRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }

        #region 各インタフェースの実装
        /// <summary>
        /// 章に対して、値が指定属性の変更値に依存する有効成果物を返却する。
        /// </summary>
        /// <param name="i_changedAttribute">依存元の、設定された属性</param>
        /// <param name="i_documentPrintSettings">文書の設定値</param>
        /// <param name="io_chapterPrintSettings">有効成果物取得元の値（章の設定値）</param>
        public override void RoundChapterValueByDocuemntAttributeModification(CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings)
        {
            try
            {
                // Any change of a document attribute removes the chapter's own printable area
                // without reading the changed attribute.
                if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PrintableArea))
                {
                    io_chapterPrintSettings.RemoveAttribute(DtAttribute.PrintableArea);
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// 文書の設定情報を参照して、章の設定値が有効かどうかを返却する。
        /// </summary>
        /// <param name="i_documentPrintSettings">文書の設定値</param>
        /// <param name="i_chapterPrintSettings">章の設定値</param>
        /// <returns>
        /// true: 有効（設定値からの削除対象ではない）
        /// false: 無効（設定値からの削除対象）
        /// </returns>
        public override bool IsValidChapterAttribute(IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_chapterPrintSettings)
        {
            bool result = true;
            try
            {
                // Only the document settings decide the result, and the chapter settings are not
                // examined.
                result = this.IsValidChapterSmallPaperAttribute(i_documentPrintSettings);
            }
            finally
            {
            }

            return result;
        }

        /// <summary>
        /// 文書に対して、文書の値を有効成果物として返却する。(遷移先は「章」内部に統制属性名が変わった場合)
        /// </summary>
        /// <param name="io_documentPrintSettings">有効成果物取得元の値（設定値）</param>
        public override void UpdateDocumentValue(ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                // The empty default is replaced in both branches below.
                Rectangle? printableArea = new Rectangle?(Rectangle.Empty);

                int paperSizeId = (int)io_documentPrintSettings.GetValue(DtAttribute.PaperSize);

                // 用紙指定ありの場合
                if (paperSizeId != 0)
                {
                    int targetPaperSizeId = paperSizeId;

                    // For a mixed paper size, the area is computed for the fixed small-paper size
                    // that the utility returns for the device.
                    if (CDtMixedPaperInformation.IsMixedPaper(paperSizeId))
                    {
                        targetPaperSizeId = CDtConflictUtility.GetFixedPaperSizeID(CurrentDevice, paperSizeId, DtComponentMixedPaper.SmallPaper);
                    }

                    DtPaperOrient paperOrientation = (DtPaperOrient)io_documentPrintSettings.GetValue(DtAttribute.PaperOrient);
                    // The custom width and height must be present as ints even for named sizes,
                    // because getPrintableArea uses them as the fallback.
                    int customPaperHeight = (int)io_documentPrintSettings.GetValue(DtAttribute.PaperHeight);
                    int customPaperWidht = (int)io_documentPrintSettings.GetValue(DtAttribute.PaperWidth);
                    printableArea = this.getPrintableArea(targetPaperSizeId, paperOrientation, customPaperWidht, customPaperHeight);
                }
                else
                {
                    printableArea = new Rectangle?(Rectangle.Empty);
                }

                // getPrintableArea never returns null, since each of its paths ends in a rectangle
                // or an exception, so .Value does not throw here.
                io_documentPrintSettings.SetValue(DtAttribute.PrintableArea, printableArea.Value);
            }
            finally
            {
            }
        }

        /// <summary>
        /// 章の遷移先に対して、章の値を有効成果物として返却する。（遷移先は「章」内部に統制属性名が変わった場合）
        /// </summary>
        /// <param name="i_documentPrintSettings">文書の設定値</param>
        /// <param name="io_chapterPrintSettings">有効成果物取得元の値（設定値）</param>
        public override void UpdateChapterValue(IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings)
        {
            try
            {
                // Without its own paper size, the chapter's printable area is removed rather than
                // recomputed.
                if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PaperSize))
                {
                    Rectangle? printableArea = new Rectangle?(Rectangle.Empty);

                    int paperSizeId = (int)io_chapterPrintSettings.GetValue(DtAttribute.PaperSize);

                    // 用紙指定ありの場合
                    if (paperSizeId != 0)
                    {
                        // Orientation falls back to the document value when the chapter has none.
                        // A null from both would fail the cast further down.
                        object paperOrientation = io_chapterPrintSettings.GetValue(DtAttribute.PaperOrient);
                        if (paperOrientation == null)
                        {
                            paperOrientation = i_documentPrintSettings.GetValue(DtAttribute.PaperOrient);
                        }

                        // A mixed paper ID is computed for its fixed small paper ID, as for the
                        // document.
                        int targetPaperSizeId = paperSizeId;
                        if (CDtMixedPaperInformation.IsMixedPaper(paperSizeId))
                        {
                            targetPaperSizeId = CDtConflictUtility.GetFixedPaperSizeID(CurrentDevice, paperSizeId, DtComponentMixedPaper.SmallPaper);
                        }

                        // Width and height are taken only from the chapter settings, with no
                        // fallback to the document.
                        int customPaperWidht = (int)io_chapterPrintSettings.GetValue(DtAttribute.PaperWidth);
                        int customPaperHeight = (int)io_chapterPrintSettings.GetValue(DtAttribute.PaperHeight);
                        printableArea = this.getPrintableArea(targetPaperSizeId, (DtPaperOrient)paperOrientation, customPaperWidht, customPaperHeight);
                    }
                    else
                    {
                        printableArea = new Rectangle?(Rectangle.Empty);
                    }

                    io_chapterPrintSettings.SetValue(DtAttribute.PrintableArea, printableArea.Value);
                }
                else
                {
                    io_chapterPrintSettings.RemoveAttribute(DtAttribute.PrintableArea);
                }
            }
            finally
            {
            }
        }
        #endregion

        #region 印刷可能領域の取得
        /// <summary>
        /// 用紙サイズ、用紙向き、用紙幅、用紙高より、印刷可能領域を返却する
        /// </summary>
        /// <param name="i_paperSize">用紙サイズID</param>
        /// <param name="i_paperOrient">用紙向き</param>
        /// <param name="i_paperWidht">用紙幅</param>
        /// <param name="i_paperHeight">用紙高</param>
        /// <returns>印刷可能領域</returns>
        private Rectangle? getPrintableArea(int i_paperSize, DtPaperOrient i_paperOrient, int i_paperWidht, int i_paperHeight)
        {
            Rectangle? printableArea = new Rectangle?(Rectangle.Empty);
            // An inactive device is never queried, and the custom size alone gives the rectangle.
            // For example, width 2100 and height 2970 give Rectangle(0, 0, 2100, 2970).
            if (this.CurrentDevice.IsActive)
            {
                // 用紙指定が、「指定用紙名」、「従来用紙指定」、「用紙幅/高入力」のどれにも当てはまらない場合
                bool valid = this.CurrentDevice.GetMatchingPaperSize(i_paperSize).HasValue;
                // A size the device cannot match throws InvalidOperationException instead of
                // falling back to the custom size.
                if (valid)
                {
                    printableArea = CurrentDevice.GetPrintableArea(i_paperSize, (int)i_paperOrient);
                    // A null result and an empty rectangle from the device both lead to the
                    // custom-size fallback and a logged warning.
                    if ((printableArea == null) || (Rectangle.Empty.Equals(printableArea)))
                    {
                        printableArea = new Rectangle(0, 0, i_paperWidht, i_paperHeight);

                        CDtDefines.LOGGER.LogWarning("デバイスから有効印字を取得できなかったため、指定用紙の幅/高さ");
                    }
                }
                else
                {
                    throw new InvalidOperationException("混載能力ありで、混載の構成上の小さい用紙サイズが見つかりません.");
                }
            }
            else
            {
                printableArea = new Rectangle(0, 0, i_paperWidht, i_paperHeight);
            }

            return printableArea;
        }
        #endregion
    }
}
