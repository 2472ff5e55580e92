/*
 * Trims paper-source settings at document, chapter and page level against the current device and
 * the document's other settings. A document value other than Auto is passed, with the document's
 * paper-source alternatives, to the base rounding helper. A change of any other document attribute
 * resets the document value to Auto and removes chapter and page values outright. In the
 * non-device pass, a chapter or page value is removed when the base target check allows that level
 * and the value matches no feed ID among the device's paper bins. The validity checks also reject
 * chapter and page values when the document prints both sides or has output rotation set to True.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 給紙源系の属性を想定する有効成果物を取得するクラス
    /// </summary>
    internal class CDtPaperSourceRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 属性IDを取得します。
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.PaperSource;
            }
        }

        /// <summary>
        /// 初期化したデータを指定して、本クラスのインスタンスを初期化する。
        /// </summary>
        /// <param name="i_parameter">初期化データ</param>
        public CDtPaperSourceRoundCommand(CDtRoundCommandParameter i_parameter)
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
                // The cast needs the document settings to hold a paper-source value, since a
                // missing value cannot be unboxed to the enum. Auto is never compared with the
                // alternatives.
                DtPaperSource documentPaperSource = (DtPaperSource)io_documentPrintSettings.GetValue(DtAttribute.PaperSource);
                if (documentPaperSource != DtPaperSource.Auto)
                {
                    // The alternatives are requested for the current device and for the document
                    // settings as they stand at this call.
                    IList<CDtAlternativeItem> paperSourceAlternatives = i_documentAlternative.GetPaperSourceAlternative(this.CurrentDevice, io_documentPrintSettings);

                    // The settings are passed by ref, so the base helper may change or replace
                    // them from the alternatives. This method does no further check on the result.
                    TryRoundFirstElementInElements(paperSourceAlternatives, ref io_documentPrintSettings);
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
                // The flag starts true, so the first check always runs. Each later step runs only
                // while the flag is still true.
                bool isTargetAvailable = true;

                if (isTargetAvailable)
                {
                    // The base check decides from the document settings alone whether a chapter
                    // may carry its own value. When it fails, the chapter settings are left
                    // exactly as they are.
                    isTargetAvailable = this.IsValidAttribute(DtAttributeTarget.Chapter, i_documentPrintSettings);
                }

                if (isTargetAvailable)
                {
                    // A chapter without its own paper source needs no device check and is left
                    // unchanged.
                    if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PaperSource))
                    {
                        // hasPaperSource is true only when the value matches a feed ID of one of
                        // the device's bins, or equals Auto when the device reports no bins.
                        bool isExistPaperSource = this.hasPaperSource(io_chapterPrintSettings);
                        if (!isExistPaperSource)
                        {
                            // Removing the attribute leaves the chapter without a source of its
                            // own, instead of naming a bin the device does not report.
                            io_chapterPrintSettings.RemoveAttribute(DtAttribute.PaperSource);
                        }
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// ページに対して、デバイス能力によらない有効な成果物を返却する。
        /// </summary>
        /// <param name="i_pageAlternative">評価で利用する遷移先</param>
        /// <param name="i_documentPrintSettings">文書の設定値</param>
        /// <param name="io_pagePrintSettings">有効成果物取得元の値（設定値）</param>
        public override void RoundPageValueByNonDeviceCapability(CDtAttributeAlternativePage i_pageAlternative, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_pagePrintSettings)
        {
            try
            {
                bool isTargetAvailable = true;

                if (isTargetAvailable)
                {
                    // The page pass follows the same sequence as the chapter pass, but the base
                    // check is asked about the page target.
                    isTargetAvailable = this.IsValidAttribute(DtAttributeTarget.Page, i_documentPrintSettings);
                }

                if (isTargetAvailable)
                {
                    if (io_pagePrintSettings.IsExistAttribute(DtAttribute.PaperSource))
                    {
                        // Only a page value that the device cannot feed is removed. A matching
                        // value stays on the page.
                        bool isExistPaperSource = this.hasPaperSource(io_pagePrintSettings);
                        if (!isExistPaperSource)
                        {
                            io_pagePrintSettings.RemoveAttribute(DtAttribute.PaperSource);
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
                // The document source is reset to Auto whatever attribute changed. Neither the
                // alternatives nor the changed attribute are consulted.
                io_documentPrintSettings.SetValue(DtAttribute.PaperSource, DtPaperSource.Auto);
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
                // Any change of a document attribute drops the chapter's own paper source. The
                // document settings and the changed attribute are not read.
                if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PaperSource))
                {
                    io_chapterPrintSettings.RemoveAttribute(DtAttribute.PaperSource);
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// ページに対して、値が指定属性の変更値に依存する有効成果物を返却する。
        /// </summary>
        /// <param name="i_changedAttribute">依存元の設定属性（文書に設定された属性）</param>
        /// <param name="i_documentPrintSettings">文書の設定値</param>
        /// <param name="io_pagePrintSettings">有効成果物取得元の値（ページの設定値）</param>
        public override void RoundPageValueByDocuemntAttributeModification(CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_pagePrintSettings)
        {
            try
            {
                // Any change of a document attribute drops the page's own paper source, in the
                // same way as for chapters.
                if (io_pagePrintSettings.IsExistAttribute(DtAttribute.PaperSource))
                {
                    io_pagePrintSettings.RemoveAttribute(DtAttribute.PaperSource);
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
            // The checks run in order and stop at the first failure, so PrintStyle and
            // OutputRotate are read only when the earlier checks pass. Both must then be present
            // in the document settings for their casts to succeed.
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
                    // Two-sided printing on the document makes any chapter paper source invalid.
                    if (printStyle == DtPrintStyle.BothSides)
                    {
                        result = false;
                    }
                }

                if (result)
                {
                    DtOutputRotate outputRotate = (DtOutputRotate)i_documentPrintSettings.GetValue(DtAttribute.OutputRotate);
                    // Output rotation set to True also invalidates it. For example, PrintStyle
                    // OneSide with OutputRotate True gives false at this step.
                    if (outputRotate == DtOutputRotate.True)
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

        /// <summary>
        /// 文書の設定情報を参照して、ページの設定値が有効かどうかを返却する。
        /// </summary>
        /// <param name="i_documentPrintSettings">文書の設定値</param>
        /// <param name="i_pagePrintSettings">ページの設定値</param>
        /// <returns>
        /// true: 有効（設定値からの削除対象ではない）
        /// false: 無効（設定値からの削除対象）
        /// </returns>
        public override bool IsValidPageAttribute(IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_pagePrintSettings)
        {
            bool result = true;
            try
            {
                if (result)
                {
                    // The page check runs the same three steps as the chapter check, with the page
                    // target in the base check.
                    result = this.IsValidAttribute(DtAttributeTarget.Page, i_documentPrintSettings);
                }

                if (result)
                {
                    DtPrintStyle printStyle = (DtPrintStyle)i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                    if (printStyle == DtPrintStyle.BothSides)
                    {
                        result = false;
                    }
                }

                if (result)
                {
                    DtOutputRotate outputRotate = (DtOutputRotate)i_documentPrintSettings.GetValue(DtAttribute.OutputRotate);
                    if (outputRotate == DtOutputRotate.True)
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

        #region private methods.
        /// <summary>
        /// 該当の印刷設定に給紙源が設定されているかを返送する。
        /// </summary>
        /// <param name="i_printSettings">印刷設定値</param>
        /// <returns>
        /// true; 指定した印刷設定値に給紙源の設定が存在する
        /// false; 指定した印刷設定値に給紙源の設定が存在しない</returns>
        private bool hasPaperSource(IDtPrintSettings i_printSettings)
        {
            // The result starts false, so settings with no paper source count as having none.
            bool result = false;
            if (i_printSettings.IsExistAttribute(DtAttribute.PaperSource))
            {
                // The enum value is compared as an int against the feed IDs that the device
                // reports.
                int paperSource = (int)i_printSettings.GetValue(DtAttribute.PaperSource);

                // 給紙トレイ情報を取得する
                ReadOnlyCollection<DT_PAPERBININFO> paperBinInfos = this.CurrentDevice.GetPaperBinInfo();
                // With bins reported, the value must equal one bin's FeedID. For example, feed IDs
                // 1, 2 and 7 accept 7 and reject 3. The loop stops at the first match, so
                // duplicate IDs change nothing.
                if (paperBinInfos.Count > 0)
                {
                    foreach (DT_PAPERBININFO binInfo in paperBinInfos)
                    {
                        // 各トレイの給紙口IDをチェックする
                        if (binInfo.FeedID == paperSource)
                        {
                            result = true;
                            break;
                        }
                    }
                }
                else // 給紙トレイが取得できない場合はAutoの給紙口IDのみ有効とする
                {
                    // With no bins reported, only Auto is accepted and any explicit source is
                    // rejected.
                    result = paperSource == (int)DtPaperSource.Auto;
                }
            }

            return result;
        }
        #endregion
    }
}
