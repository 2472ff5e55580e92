/*
 * Rounds the IsHeaderLayoutedPage flag itself at chapter and page level. Any document attribute
 * change removes an existing IsHeaderLayoutedPage entry from the chapter or page being rounded,
 * whichever attribute changed. Both levels share one private validity check. That check requires
 * the base IsValidAttribute to pass for the level and the document's UseLayoutedHeaderFooter flag
 * to be true, and it never consults the chapter or page settings.
 */
using System;
using System.Globalization;

using Selnevel.elroVo.Binder.Common;
namespace Selnevel.elroVo.Binder.Conflict.Command
{
    using Convert = System.Convert;
    /// <summary>
    /// ヘッダー/フッター設定での、レイアウト印刷されるページであるか頁をラウンド処理するためのコマンド
    /// </summary>
    internal class CDtIsHeaderLayoutedPageRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// ラウンド対象の属性
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.IsHeaderLayoutedPage;
            }
        }

        public CDtIsHeaderLayoutedPageRoundCommand(CDtRoundCommandParameter i_parameter)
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
            // The presence test keeps the removal from touching settings without the entry; the
            // changed attribute is not inspected.
            if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.IsHeaderLayoutedPage))
            {
                io_chapterPrintSettings.RemoveAttribute(DtAttribute.IsHeaderLayoutedPage);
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
            // Same removal, applied to page-level settings.
            if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsHeaderLayoutedPage))
            {
                io_pagePrintSettings.RemoveAttribute(DtAttribute.IsHeaderLayoutedPage);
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

            // Only the level and the document settings decide; the chapter settings are ignored.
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

            // As for chapters, the page settings play no part in the result.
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
            // Starts true; each later step runs only while it is still true.
            bool returnValue = true;

            if (returnValue)
            {
                // The base check runs first, so the document flag is read only when the base check
                // passes.
                returnValue = this.IsValidAttribute(i_target, i_documentPrintSettings);
            }

            if (returnValue)
            {
                // This reads UseLayoutedHeaderFooter, the same document flag the layouted
                // page-count commands test; a null value converts to false and makes the attribute
                // invalid.
                bool isAdditionalInsertionFlag = Convert.ToBoolean(i_documentPrintSettings.GetValue(DtAttribute.UseLayoutedHeaderFooter), System.Globalization.CultureInfo.InvariantCulture);

                // Example: a passing base check with UseLayoutedHeaderFooter false gives false;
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
