/*
 * Keeps the borderline attribute away from booklet page layouts at document and chapter level. At
 * document level a booklet layout forces Borderline to None and also makes the attribute invalid
 * for document rounding. At chapter level a document change drops chapter Borderline overrides,
 * and a PageLayout change either forces None for a chapter booklet layout or removes the override.
 * Chapter validity uses the chapter's own PageLayout when it has one, otherwise the document's.
 */
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    internal class CDtBorderlineRoundCommand : CDtRoundCommand
    {
        private const string LOG_CLASS_NAME = "CDtBorderlineRoundCommand";

        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.Borderline;
            }
        }

        public CDtBorderlineRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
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
                bool update = false;
                // Read as an object and null-checked first, so settings without a value skip the
                // whole step instead of failing the enum cast.
                object borderlineObj = io_documentPrintSettings.GetValue(DtAttribute.Borderline);

                if (borderlineObj != null)
                {
                    DtBorderline borderline = ((DtBorderline)borderlineObj);
                    if (borderline != DtBorderline.None)
                    {
                        if (!update)
                        {
                            DtPageLayout pageLayout = (DtPageLayout)io_documentPrintSettings.GetValue(DtAttribute.PageLayout);
                            // A booklet layout turns any border other than None into None; other
                            // layouts leave the border as it is.
                            if (pageLayout == DtPageLayout.Dt_PAGE_LAYOUT_BOOKLET)
                            {
                                borderline = DtBorderline.None;
                                update = true;
                            }
                        }
                    }

                    // Writes only on a change, so a border that is already None, or a layout that
                    // is not booklet, leaves the settings untouched.
                    if (update)
                    {
                        io_documentPrintSettings.SetValue(DtAttribute.Borderline, borderline);
                    }
                }
            }
            finally
            {
            }
        }


        /// <summary>
        /// Handles a document-level change. For PaperSize, the chapter's Borderline is removed only
        /// when the chapter has no PaperSize of its own. For any other changed attribute the
        /// chapter's Borderline is removed whenever it exists.
        /// </summary>
        public override void RoundChapterValueByDocuemntAttributeModification(CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings)
        {
            try
            {
                // 変更属性が用紙サイズの場合
                if (DtAttribute.PaperSize == i_changedAttribute.AttributeID)
                {
                    // A chapter that sets its own paper size keeps its own Borderline after a
                    // document paper size change.
                    if (!io_chapterPrintSettings.IsExistAttribute(DtAttribute.PaperSize))
                    {
                        if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.Borderline))
                        {
                            io_chapterPrintSettings.RemoveAttribute(DtAttribute.Borderline);
                        }
                    }
                }
                else
                {
                    // 章設定に対象属性が存在する場合
                    if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.Borderline))
                    {
                        io_chapterPrintSettings.RemoveAttribute(DtAttribute.Borderline);
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// 章に対する属性値を変更属性丸め処理する
        /// </summary>
        /// <param name="i_chapterAlternative">章規則</param>
        /// <param name="i_changedAttribute">変更属性</param>
        /// <param name="i_documentPrintSettings">ドキュメント印刷設定</param>
        /// <param name="io_chapterPrintSettings">章印刷設定(in/out)</param>
        public override void RoundChapterValueByOtherAttributeModification(CDtAttributeAlternativeChapter i_chapterAlternative, CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings)
        {
            try
            {
                // 変更属性がレイアウトの場合
                if (i_changedAttribute.AttributeID == DtAttribute.PageLayout)
                {
                    // 章設定にレイアウト属性が存在する場合
                    if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PageLayout))
                    {
                        // Only the chapter's own layout decides; the document layout is not read
                        // on this path.
                        DtPageLayout pageLayout = (DtPageLayout)io_chapterPrintSettings.GetValue(DtAttribute.PageLayout);

                        // 排他制約に従って章属性を矯正する
                        if (pageLayout == DtPageLayout.Dt_PAGE_LAYOUT_BOOKLET)
                        {
                            // A chapter layout other than booklet leaves the chapter's Borderline
                            // as it is.
                            io_chapterPrintSettings.SetValue(DtAttribute.Borderline, DtBorderline.None);
                        }
                    }
                    // 章設定に対象属性が存在する場合
                    else if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.Borderline))
                    {
                        // A chapter without its own layout loses any Borderline it carries.
                        io_chapterPrintSettings.RemoveAttribute(DtAttribute.Borderline);
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// ドキュメント印刷設定が丸め処理するドキュメント属性として有効かどうかを返却する
        /// </summary>
        /// <param name="i_documentPrintSettings">ドキュメント印刷設定</param>
        /// <returns>true:ドキュメント印刷設定は丸め処理するドキュメント属性として有効</returns>
        public override bool IsValidDocumentAttribute(IDtPrintSettings i_documentPrintSettings)
        {
            // A booklet document layout excludes Borderline from document rounding, in line with
            // the None forced above.
            bool used = true;
            try
            {
                if (used)
                {
                    used = this.IsValidAttribute(DtAttributeTarget.Document, i_documentPrintSettings);
                }
                if (used)
                {
                    DtPageLayout pagelayout = (DtPageLayout)i_documentPrintSettings.GetValue(DtAttribute.PageLayout);
                    if (pagelayout == DtPageLayout.Dt_PAGE_LAYOUT_BOOKLET)
                    {
                        used = false;
                    }
                }
            }
            finally
            {
            }
            return used;
        }

        /// <summary>
        /// 章印刷設定が丸め処理する章属性として有効かどうかを返却する
        /// </summary>
        /// <param name="i_documentPrintSettings">ドキュメント印刷設定</param>
        /// <param name="i_chapterPrintSettings">章印刷設定</param>
        /// <returns>true:章印刷設定は丸め処理する章属性として有効</returns>
        public override bool IsValidChapterAttribute(IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_chapterPrintSettings)
        {
            // Example: the document layout is booklet and the chapter sets another layout, so the
            // result is valid. If the chapter's layout is booklet, the result is invalid whatever
            // the document says.
            bool used = true;
            try
            {
                if (used)
                {
                    // Uses the Chapter target, but the base check is passed the document settings.
                    used = this.IsValidAttribute(DtAttributeTarget.Chapter, i_documentPrintSettings);
                }
                if (used)
                {
                    DtPageLayout dtPageLayout = (DtPageLayout)i_documentPrintSettings.GetValue(DtAttribute.PageLayout);
                    if (i_chapterPrintSettings.IsExistAttribute(DtAttribute.PageLayout))
                    {
                        dtPageLayout = (DtPageLayout)i_chapterPrintSettings.GetValue(DtAttribute.PageLayout);
                    }
                    if (dtPageLayout == DtPageLayout.Dt_PAGE_LAYOUT_BOOKLET)
                    {
                        used = false;
                    }
                }
            }
            finally
            {
            }
            return used;
        }
    }
}
