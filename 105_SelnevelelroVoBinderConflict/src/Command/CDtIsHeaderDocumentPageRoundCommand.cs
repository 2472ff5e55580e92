/*
 * Rounds the IsHeaderDocumentPage flag of the header/footer settings. Whenever a document
 * attribute change is rounded down to a chapter or page, any IsHeaderDocumentPage entry there is
 * removed, whichever attribute changed. Chapter and page validity share one private check. That
 * check requires the base IsValidAttribute to pass for the level and the document's
 * UseDocumentHeaderFooter flag to be true.
 */
using System;
using System.Globalization;

using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    using Convert = System.Convert;
    /// <summary>
    /// ヘッダー/フッター設定での、書類総ページ数頁をラウンド処理するためのコマンド
    /// </summary>
    internal class CDtIsHeaderDocumentPageRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// ラウンド対象の属性
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.IsHeaderDocumentPage;
            }
        }

        public CDtIsHeaderDocumentPageRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }

        #region IDtRoundChanger メンバ

        /// <summary>
        /// 章属性変更に伴う章属性値のラウンド
        /// </summary>
        /// <param name="i_changedAttribute">変更された属性の情報</param>
        /// <param name="i_documentPrintSettings">書類印刷属性</param>
        /// <param name="io_chapterPrintSettings">章印刷属性</param>
        public override void RoundChapterValueByDocuemntAttributeModification(CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings)
        {
            // The presence test keeps the removal from running on settings that never held the
            // entry; neither the changed attribute nor the document settings are consulted.
            if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.IsHeaderDocumentPage))
            {
                io_chapterPrintSettings.RemoveAttribute(DtAttribute.IsHeaderDocumentPage);
            }
        }

        /// <summary>
        /// ページ属性変更に伴うページ属性値のラウンド
        /// </summary>
        /// <param name="i_changedAttribute">変更された属性の情報</param>
        /// <param name="i_documentPrintSettings">書類印刷属性</param>
        /// <param name="io_pagePrintSettings">ページ印刷属性</param>
        public override void RoundPageValueByDocuemntAttributeModification(CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_pagePrintSettings)
        {
            // Same removal as for chapters, applied to page-level settings.
            if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsHeaderDocumentPage))
            {
                io_pagePrintSettings.RemoveAttribute(DtAttribute.IsHeaderDocumentPage);
            }
        }

        /// <summary>
        /// 章属性が設定可能か確認する
        /// </summary>
        /// <param name="i_documentPrintSettings">書類印刷属性</param>
        /// <param name="i_chapterPrintSettings">章印刷属性</param>
        /// <returns>設定可能ならtrue、不可能ならfalse</returns>
        public override bool IsValidChapterAttribute(IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_chapterPrintSettings)
        {
            bool returnValue = true;

            // The chapter settings are not consulted; only the target level and the document
            // settings decide.
            returnValue = this.isValidAttribute(DtAttributeTarget.Chapter, i_documentPrintSettings);

            return returnValue;
        }

        /// <summary>
        /// ページ属性が設定可能か確認する
        /// </summary>
        /// <param name="i_documentPrintSettings">書類印刷属性</param>
        /// <param name="i_pagePrintSettings">ページ印刷属性</param>
        /// <returns>設定可能ならtrue、不可能ならfalse</returns>
        public override bool IsValidPageAttribute(IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_pagePrintSettings)
        {
            bool returnValue = true;

            // As for chapters, the page's own settings play no part in the result.
            returnValue = this.isValidAttribute(DtAttributeTarget.Page, i_documentPrintSettings);

            return returnValue;
        }
        #endregion


        /// <summary>
        /// ラウンド対象属性が編集可能か確認する
        /// </summary>
        /// <param name="i_target">ラウンド対象</param>
        /// <param name="i_documentPrintSettings">書類印刷属性</param>
        /// <returns>編集可能ならtrue、不可能ならfalse</returns>
        private bool isValidAttribute(DtAttributeTarget i_target, IDtPrintSettings i_documentPrintSettings)
        {
            // Starts true and is narrowed by each step; once it is false, later steps are skipped.
            bool returnValue = true;

            if (returnValue)
            {
                // The base check runs first, so the document flag is read only when the base check
                // passes.
                returnValue = this.IsValidAttribute(i_target, i_documentPrintSettings);
            }

            if (returnValue)
            {
                // Convert.ToBoolean with the invariant culture turns a null value into false, so a
                // document without the flag makes the attribute invalid.
                bool isAdditionalInsertionFlag = Convert.ToBoolean(i_documentPrintSettings.GetValue(DtAttribute.UseDocumentHeaderFooter), System.Globalization.CultureInfo.InvariantCulture);

                // Example: a passing base check with UseDocumentHeaderFooter false gives false;
                // with both true the result is true.
                if (isAdditionalInsertionFlag == false)
                {
                    returnValue = false;
                }
            }

            return returnValue;
        }
    }
}
