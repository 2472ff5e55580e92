/*
 * Keeps a document's book opening consistent with its paper orientation and, for booklet print
 * style, with the device's allowed choices. Both public paths call the private helper
 * tryRoundBookOpening and write its out value only when it returns true. Plain rounding also
 * requires the base document-level validity check. Modification rounding runs for any changed
 * attribute and does not read which one changed.
 */
using System.Collections.Generic;
using System.Linq;

using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 開き方のRoundCommandクラスです
    /// </summary>
    class CDtBookOpeningRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 属性IDを取得します
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.BookOpening;
            }
        }

        /// <summary>
        /// 開き方のコンストラクタ
        /// </summary>
        /// <param name="i_parameter">丸め処理共通パラメータ</param>
        public CDtBookOpeningRoundCommand(CDtRoundCommandParameter i_parameter) : base(i_parameter)
        {
        }

        /// <summary>
        /// ドキュメントに対する属性値を通常丸め処理する
        /// </summary>
        /// <param name="i_documentAlternative">ドキュメントの属性選択肢</param>
        /// <param name="io_documentPrintSettings">ドキュメントの印刷設定(in/out)</param>
        public override void RoundDocumentValueByNonDeviceCapability(CDtAttributeAlternativeDocument i_documentAlternative, ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                if (this.IsValidAttribute(DtAttributeTarget.Document, io_documentPrintSettings))
                {
                    // This initial value is always replaced through the out parameter before it is
                    // used.
                    DtBookOpening dtBookOpening = DtBookOpening.Dt_BOOK_OPENING_NOT_SPECIFIED;
                    // 開き方の丸め処理
                    if (this.tryRoundBookOpening(i_documentAlternative, io_documentPrintSettings, out dtBookOpening))
                    {
                        // 開き方を更新する
                        io_documentPrintSettings.SetValue(DtAttribute.BookOpening, dtBookOpening);
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// ドキュメントに対する属性値を変更属性丸め処理する
        /// </summary>
        /// <param name="i_documentAlternative">ドキュメント規則</param>
        /// <param name="i_changedAttribute">変更属性</param>
        /// <param name="io_documentPrintSettings">ドキュメント印刷設定(in/out)</param>
        public override void RoundDocumentValueByOtherAttributeModification(CDtAttributeAlternativeDocument i_documentAlternative, CDtAttributeData i_changedAttribute, ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                DtBookOpening dtBookOpening = DtBookOpening.Dt_BOOK_OPENING_NOT_SPECIFIED;
                // 開き方の丸め処理
                if (this.tryRoundBookOpening(i_documentAlternative, io_documentPrintSettings, out dtBookOpening))
                {
                    // 開き方を更新する
                    io_documentPrintSettings.SetValue(DtAttribute.BookOpening, dtBookOpening);
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// 開き方の丸め処理メソッド
        /// </summary>
        /// <param name="i_documentAlternative">ドキュメントの属性の選択肢</param>
        /// <param name="i_documentPrintSettings">ドキュメントの印刷設定</param>
        /// <param name="o_bookOpening">開き方</param>
        /// <returns>true: 丸め処理が実施された</returns>
        private bool tryRoundBookOpening(CDtAttributeAlternativeDocument i_documentAlternative, IDtPrintSettings i_documentPrintSettings, out DtBookOpening o_bookOpening)
        {
            // Works on a local copy in two steps. First the orientation remaps the opening; then,
            // for Booklet print style only, the remapped value is checked against the
            // alternatives. Either step can set the result to true.
            bool isExecuted = false;

            // Assigned up front to satisfy the out contract; the final assignment below overwrites
            // it.
            o_bookOpening = DtBookOpening.Dt_BOOK_OPENING_NOT_SPECIFIED;

            // 「用紙方向」を取得する
            DtPaperOrient paperOrient = (DtPaperOrient)
                                            i_documentPrintSettings.GetValue(DtAttribute.PaperOrient);
            // 開き方を取得する
            DtBookOpening dtOriginBookOpening = (DtBookOpening)
                                            i_documentPrintSettings.GetValue(DtAttribute.BookOpening);

            // 用紙方向が横の場合
            if (paperOrient == DtPaperOrient.Landscape)
            {
                // Landscape maps OPENING_LEFT to OPENING_TOP and OPENING_RIGHT to OPENING_BOTTOM.
                // TOP, BOTTOM and any other value stay unchanged here.
                switch (dtOriginBookOpening)
                {
                    // 「縦開き」の場合
                    case DtBookOpening.OPENING_LEFT:
                        {
                            // 「横開き」ボタン状態を更新するフラグ
                            isExecuted = true;
                            dtOriginBookOpening = DtBookOpening.OPENING_TOP;
                            break;
                        }
                    // 「右縦開き」の場合
                    case DtBookOpening.OPENING_RIGHT:
                        {
                            // 「横開き」ボタン状態を更新するフラグ
                            isExecuted = true;
                            dtOriginBookOpening = DtBookOpening.OPENING_BOTTOM;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            // 用紙方向がその他の場合
            else
            {
                // Any orientation other than Landscape does the reverse: TOP becomes LEFT and
                // BOTTOM becomes RIGHT. Example: a portrait document with OPENING_BOTTOM yields
                // OPENING_RIGHT and true.
                switch (dtOriginBookOpening)
                {
                    // 「横開き」の場合
                    case DtBookOpening.OPENING_TOP:
                        {
                            // 「縦開き」ボタン状態を更新するフラグ
                            isExecuted = true;
                            dtOriginBookOpening = DtBookOpening.OPENING_LEFT;
                            break;
                        }
                    // 「右横開き」の場合
                    case DtBookOpening.OPENING_BOTTOM:
                        {
                            // 「縦開き」ボタン状態を更新するフラグ
                            isExecuted = true;
                            dtOriginBookOpening = DtBookOpening.OPENING_RIGHT;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }

            // 「印刷スタイル」を取得する
            DtPrintStyle dtPrintStyle = (DtPrintStyle)
                                            i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);

            // 印刷スタイルがフォトモードの場合
            if (dtPrintStyle == DtPrintStyle.Booklet)
            {
                // Checks the value after remapping, so a booklet is subject to both steps. These
                // alternatives depend on the device and the settings, not on the print mode.
                IList<CDtAlternativeItem> dtBookOpeningAlternativeList = i_documentAlternative.GetBookOpeningAlternative(this.CurrentDevice, i_documentPrintSettings);

                if (!HasAlternativeItem((int)dtOriginBookOpening, dtBookOpeningAlternativeList))
                {
                    // A value absent from the list is replaced by the list's first item and
                    // counted as a change.
                    dtOriginBookOpening = (DtBookOpening)dtBookOpeningAlternativeList.First().ID;
                    isExecuted = true;
                }
            }

            // The out value is the local copy in every case, so when false is returned it equals
            // the stored opening.
            o_bookOpening = dtOriginBookOpening;

            return isExecuted;
        }
    }
}
