/*
 * Fills in and checks the large printable area stored in the document print settings.
 * UpdateDocumentValue reads the document paper size and continues only when that size is a
 * mixed-paper size and the current device is active. It then finds the smaller fixed paper of the
 * mixed configuration and asks the device for that paper's printable area, flipping the
 * orientation first when the small and large papers are not oriented the same. In every other case
 * an empty rectangle is stored. Validation is handed to the base class's large-paper check.
 */
using System;
using System.Drawing;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 【丸め】用紙サイズ(大)に対する、印刷可能領域(大)の有効領域をチェックを行う丸めコマンドクラス
    /// </summary>
    internal class CDtLargePrintableAreaRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 属性ID
        /// </summary>
        protected override DtAttribute AttributeID
        {
            // Ties this command to the LargePrintableArea attribute, which is also the attribute
            // UpdateDocumentValue writes.
            get { return DtAttribute.LargePrintableArea;}
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_parameter">パラメタ</param>
        public CDtLargePrintableAreaRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter) { }

        /// <summary>
        /// 【参照権】丸め処理をする属性値を解釈した結果、丸め処理をする属性値変更を行う。
        /// </summary>
        /// <param name="io_documentPrintSettings">ドキュメントの印刷設定</param>
        public override void UpdateDocumentValue(ref IDtPrintSettings io_documentPrintSettings)
        {  
            try
            {
                // Each branch below reassigns this value, so the initial empty rectangle only
                // matters as a placeholder.
                Rectangle? printableArea = new Rectangle?(Rectangle.Empty);
                // The paper size is unboxed straight to int, so the stored value must be an int or
                // an int-backed value for this cast to succeed.
                int documentInputPaper = (int)io_documentPrintSettings.GetValue(DtAttribute.PaperSize);
                //混載能力チェック
                bool isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(documentInputPaper);

                // Non-mixed paper and an inactive device both end with Rectangle.Empty being
                // written, so a previous area is always overwritten rather than kept.
                if ( isMixedPaper )
                {
                    // デバイスが存在する場合    
                    if ( CurrentDevice.IsActive )
                    {
                        // 自動印刷可能サイズ変換処理で使われる構成上の、小さい用紙サイズIDを取得する
                        int fixedSmallerPaperID = 
                            CDtConflictUtility.GetFixedPaperSizeID(CurrentDevice,
                                                                   documentInputPaper,
                                                                   DtComponentMixedPaper.SmallPaper);
                        // 小さい用紙サイズが見つかった場合
                        if ( CurrentDevice.GetMatchingPaperSize(fixedSmallerPaperID).HasValue )
                        {
                            // 指示書の用紙の配置を取得する
                            DtPaperOrient documentOrient = 
                                (DtPaperOrient)io_documentPrintSettings.GetValue(DtAttribute.PaperOrient);

                            // 混載構成の小、大の用紙の配置が同じでない場合
                            if ( CDtMixedPaperInformation.IsSamePaperOrient(documentInputPaper) == false )
                            {
                                // 指示書の用紙の配置が縦置きの場合
                                if ( DtPaperOrient.Portrait.Equals(documentOrient))
                                {
                                    // When the small and large papers of the mixed configuration
                                    // differ in orientation, the orientation is inverted for the
                                    // small paper; for example, a Portrait document queries the
                                    // small paper as Landscape.
                                    documentOrient = DtPaperOrient.Landscape;
                                }
                                else
                                {
                                    // Any orientation other than Portrait, not only Landscape,
                                    // becomes Portrait here.
                                    documentOrient = DtPaperOrient.Portrait;
                                }
                            }

                            //印刷可能領域を取得する
                            printableArea = CurrentDevice.GetPrintableArea(fixedSmallerPaperID, (int)documentOrient);

                            //印刷可能領域が取得できない場合
                            if ( !printableArea.HasValue ||
                                 Rectangle.Empty.Equals(printableArea) )
                            {
                                //画像サイズ(大)
                                printableArea = new Rectangle(0, 0,
                                                              (int)io_documentPrintSettings.GetValue(DtAttribute.LargePaperWidth),
                                                              (int)io_documentPrintSettings.GetValue(DtAttribute.LargePaperHeight));
                            }
                        }
                        else
                        {
                            // Leaving by this exception skips the SetValue below, so the settings
                            // keep whatever LargePrintableArea they held before the call.
                            throw new InvalidOperationException("混載能力ありで、混載の構成上の小さい用紙サイズが見つかりません.");
                        }
                    }
                    // デバイスが存在しない場合
                    else
                    {
                        //空の行列
                        printableArea = new Rectangle?(Rectangle.Empty);
                    }
                }
                else
                {
                    //空の行列
                    printableArea = new Rectangle?(Rectangle.Empty);
                }

                // When the device returned null or an empty rectangle, the value written is a
                // rectangle at the origin sized from LargePaperWidth and LargePaperHeight.
                io_documentPrintSettings.SetValue(DtAttribute.LargePrintableArea, printableArea);                           
            }
            finally
            {                
            }
        }

        /// <summary>
        /// 【参照権】ドキュメントの属性値が、不当な属性値かどうかを判定する。
        /// </summary>
        /// <param name="i_documentPrintSettings">ドキュメントの印刷設定</param>
        /// <returns>判定の結果、true = 有効, false = 不当</returns>
        public override bool IsValidDocumentAttribute(IDtPrintSettings i_documentPrintSettings)
        {
            // This default is always replaced by the base-class result below.
            bool valid = true;

            try
            {
                // 用紙サイズ(大)に対しての印刷可能領域(大)の検証
                valid = this.IsValidLargePaperAttribute(i_documentPrintSettings);

            }
            finally
            {                
            }

            // True means the large printable area is acceptable for the large paper size.
            return valid;
        }
    }
}
