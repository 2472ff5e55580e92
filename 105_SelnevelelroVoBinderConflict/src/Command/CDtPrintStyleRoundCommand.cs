/*
 * Rounds the print-style setting for documents and chapters against the device, the print mode and
 * related document attributes. A document value other than OneSide is passed, with alternatives
 * built for the device and print mode, to the base rounding helper. When another document
 * attribute changes, the document style is forced to OneSide unless that attribute's checks let it
 * stand, and any chapter value is dropped. The chapter pass removes a two-sided chapter value that
 * the device cannot print, and any chapter value while the document is not two-sided. The validity
 * check accepts a chapter style only when the document prints both sides.
 */
using System.Collections.Generic;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// レイアウト印刷系の属性を想定する有効成果物を取得するクラス
    /// </summary>
    internal class CDtPrintStyleRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 属性IDを取得します。
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.PrintStyle;
            }
        }

        /// <summary>
        /// 初期化したデータを指定して、本クラスのインスタンスを初期化する。
        /// </summary>
        /// <param name="i_parameter">初期化データ</param>
        public CDtPrintStyleRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }

        #region 各インタフェースの実装
        /// <summary>
        /// 文書に対して、デバイス能力によらない有効な成果物を返却する。
        /// </summary>
        /// <param name="i_documentAlternative">評価で利用する遷移先情報</param>
        /// <param name="io_documentPrintSettings">有効成果物取得元の値（設定値）</param>
        public override void RoundDocumentValueByNonDeviceCapability(CDtAttributeAlternativeDocument i_documentAlternative, ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                // A missing print style would fail this cast. A OneSide value is never compared
                // with the alternatives.
                DtPrintStyle documentPrintStyle = (DtPrintStyle)io_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                if (documentPrintStyle != DtPrintStyle.OneSide)
                {
                    // Unlike the paper-source command, this call also passes the print mode, so
                    // the alternatives can differ between modes.
                    IList<CDtAlternativeItem> printStyleAlternatives = i_documentAlternative.GetPrintStyleAlternative(this.CurrentDevice, this.PrintMode, io_documentPrintSettings);

                    // The settings go by ref, so the base helper may change or replace them from
                    // the alternatives.
                    TryRoundFirstElementInElements(printStyleAlternatives, ref io_documentPrintSettings);
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// 章に対して、デバイス能力によらない有効な成果物を返却する。
        /// </summary>
        /// <param name="i_chapterAlternative">評価で利用する遷移先</param>
        /// <param name="i_documentPrintSettings">文書の設定値</param>
        /// <param name="io_chapterPrintSettings">有効成果物取得元の値（設定値）</param>
        public override void RoundChapterValueByNonDeviceCapability(CDtAttributeAlternativeChapter i_chapterAlternative, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings)
        {
            try
            {
                bool isTargetAvailable = true;

                if (isTargetAvailable)
                {
                    // When the base check rejects the chapter target, both removal steps below are
                    // skipped.
                    isTargetAvailable = this.IsValidAttribute(DtAttributeTarget.Chapter, i_documentPrintSettings);
                }

                if (isTargetAvailable)
                {
                    // GetValue is expected to return null when the chapter has no style. In that
                    // case the device check is skipped.
                    object chapterPrintStyle = io_chapterPrintSettings.GetValue(DtAttribute.PrintStyle);

                    // 章設定がパラメータ設定で、デバイスケーパビリティパラメータ設定能力がない場合、
                    // その設定値は削除する
                    if (chapterPrintStyle != null)
                    {
                        if ((DtPrintStyle)chapterPrintStyle == DtPrintStyle.BothSides)
                        {
                            // A two-sided chapter style survives this step only if the device
                            // reports the two-sided capability. A one-sided chapter value is not
                            // checked against the device here.
                            if (!this.CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.TwoSidedPrint))
                            {
                                io_chapterPrintSettings.RemoveAttribute(DtAttribute.PrintStyle);
                            }
                        }
                    }
                }

                if (isTargetAvailable)
                {
                    // 文書属性がパラメータ設定でない場合は、章の設定値を削除する
                    if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PrintStyle))
                    {
                        object documentPrintStyle = i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                        // Any document style other than BothSides drops the chapter value, even a
                        // one-sided value that passed the device check.
                        if ((DtPrintStyle)documentPrintStyle != DtPrintStyle.BothSides)
                        {
                            io_chapterPrintSettings.RemoveAttribute(DtAttribute.PrintStyle);
                        }
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// 文書に対して、値が指定属性の変更値に依存する有効成果物を返却する。
        /// </summary>
        /// <param name="i_documentAlternative">評価で利用する文書の遷移先</param>
        /// <param name="i_changedAttribute">依存元の設定属性（文書に設定された属性）</param>
        /// <param name="io_documentPrintSettings">有効成果物取得元の値（文書設定値）</param>
        public override void RoundDocumentValueByOtherAttributeModification(CDtAttributeAlternativeDocument i_documentAlternative, CDtAttributeData i_changedAttribute, ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                // The flag marks that a new style was chosen. Each check below runs only while the
                // flag is false, and the settings are written only once it is set.
                bool isSetDocumentPrintStyleIsStandard = false;

                DtPrintStyle documentPrintStyle = (DtPrintStyle)io_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                // All four values are read before the switch, so PrintStyle, PaperSize,
                // PaperOrient and BindingLocation must all be present even when some other
                // attribute changed.
                int paperSizeId = (int)io_documentPrintSettings.GetValue(DtAttribute.PaperSize);
                DtPaperOrient paperOrient = (DtPaperOrient)io_documentPrintSettings.GetValue(DtAttribute.PaperOrient);
                DtBindingLocation bindingLocation = (DtBindingLocation)io_documentPrintSettings.GetValue(DtAttribute.BindingLocation);

                switch (i_changedAttribute.AttributeID)
                {
                    // The paper-size checks run in order, and the first one that matches forces
                    // OneSide. A size of 0 forces OneSide at once. A nonzero size with style
                    // OneSide is set to OneSide again and written. A BothSides style on a mixed,
                    // unsupported or long size becomes OneSide. A BothSides style that passes
                    // every check is kept, and nothing is written.
                    case DtAttribute.PaperSize:
                        // 用紙サイズが「指定なし」ならば、フォース変更
                        if (!isSetDocumentPrintStyleIsStandard)
                        {
                            if (paperSizeId == 0)
                            {
                                documentPrintStyle = DtPrintStyle.OneSide;
                                isSetDocumentPrintStyleIsStandard = true;
                            }
                        }

                        // レイアウト印刷がNアップ以外ならば、フォース変更
                        if (!isSetDocumentPrintStyleIsStandard)
                        {
                            // Any style other than BothSides is set to OneSide here, which also
                            // marks it for writing.
                            if (documentPrintStyle != DtPrintStyle.BothSides)
                            {
                                documentPrintStyle = DtPrintStyle.OneSide;
                                isSetDocumentPrintStyleIsStandard = true;
                            }
                        }

                        // 混載ならばフォース変更
                        if (!isSetDocumentPrintStyleIsStandard)
                        {
                            bool isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(paperSizeId);
                            if (isMixedPaper)
                            {
                                documentPrintStyle = DtPrintStyle.OneSide;
                                isSetDocumentPrintStyleIsStandard = true;
                            }
                        }

                        // デバイスケーパビリティの能力がないならば、フォース変更
                        if (!isSetDocumentPrintStyleIsStandard)
                        {
                            // The capability is asked for this particular paper size, not for the
                            // device in general.
                            bool isAvailableDeviceCapability = CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.TwoSidedPrint, paperSizeId);
                            if (!isAvailableDeviceCapability)
                            {
                                documentPrintStyle = DtPrintStyle.OneSide;
                                isSetDocumentPrintStyleIsStandard = true;
                            }
                        }

                        // 用紙長さの矛盾チェック
                        if (!isSetDocumentPrintStyleIsStandard)
                        {
                            bool isLongPaperSize = CDtConflictUtility.IsLongPaperSize(this.CurrentDevice, paperSizeId);
                            if (isLongPaperSize)
                            {
                                documentPrintStyle = DtPrintStyle.OneSide;
                                isSetDocumentPrintStyleIsStandard = true;
                            }
                        }

                        break;

                    case DtAttribute.PrintStyle:
                        // A changed print style is reconsidered only in mobile mode and only when
                        // it is BothSides. Otherwise nothing is written.
                        if (this.PrintMode == DtPrintMode.kPrintMode_Mobile)
                        {
                            if (documentPrintStyle == DtPrintStyle.BothSides)
                            {
                                // The check runs on the object returned by Clone after
                                // ResetDevMode, and that object is disposed once the answer is
                                // taken.
                                CDtDevice device = this.CurrentDevice.Clone();
                                device.ResetDevMode();
                                DtPrintStyle availablePrintStyle = device.CheckPrintStyleChanged(paperSizeId, documentPrintStyle, paperOrient, bindingLocation);
                                // The style is written only when the device returns a different
                                // style. An equal answer leaves the flag false.
                                if (documentPrintStyle != availablePrintStyle)
                                {
                                    documentPrintStyle = availablePrintStyle;
                                    isSetDocumentPrintStyleIsStandard = true;
                                }

                                device.Dispose();
                            }
                        }

                        break;
                    // Any other changed attribute forces OneSide unconditionally.
                    default:
                        documentPrintStyle = DtPrintStyle.OneSide;
                        isSetDocumentPrintStyleIsStandard = true;
                        break;
                }

                if (isSetDocumentPrintStyleIsStandard)
                {
                    io_documentPrintSettings.SetValue(DtAttribute.PrintStyle, documentPrintStyle);
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// 章に対して、値が指定属性の変更値に依存する有効成果物を返却する。
        /// </summary>
        /// <param name="i_changedAttribute">依存元の設定属性（文書に設定された属性）</param>
        /// <param name="i_documentPrintSettings">文書の設定値</param>
        /// <param name="io_chapterPrintSettings">有効成果物取得元の値（章の設定値）</param>
        public override void RoundChapterValueByDocuemntAttributeModification(CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings)
        {
            try
            {
                // Any change of a document attribute drops the chapter's own style, whatever
                // attribute it was.
                if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PrintStyle))
                {
                    io_chapterPrintSettings.RemoveAttribute(DtAttribute.PrintStyle);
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
                if (result)
                {
                    result = this.IsValidAttribute(DtAttributeTarget.Chapter, i_documentPrintSettings);
                }

                if (result)
                {
                    DtPrintStyle printStyle = (DtPrintStyle)i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                    // A chapter style is valid only when the base check passes and the document
                    // prints both sides, which is the reverse of the paper-source rule.
                    if (printStyle != DtPrintStyle.BothSides)
                    {
                        result = false;
                    }
                }
            }
            finally
            {
            }

            return result;
        }
        #endregion
    }
}
