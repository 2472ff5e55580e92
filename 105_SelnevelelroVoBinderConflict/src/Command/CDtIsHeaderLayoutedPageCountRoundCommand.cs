/*
 * Rounds the IsHeaderLayoutedPageCount flag at both chapter and page level, applying the same
 * rules to each. A document attribute change removes the entry from the chapter or page. A change
 * to IsHeaderLayoutedPage resets an existing entry to true when the target still holds an
 * IsHeaderLayoutedPage entry, and removes it otherwise. Both levels share one private validity
 * check that takes the level's own settings. It requires the base check to pass, the document's
 * UseLayoutedHeaderFooter flag to be true, and no IsHeaderLayoutedPage set to true on that level.
 */
using System;
using System.Globalization;

using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    using Convert = System.Convert;
    /// <summary>
    /// ヘッダー/フッター設定での、文書内総ページ数頁、章内総ページ数頁以外の総ページ数頁に関する属性をラウンド処理するためのコマンド
    /// </summary>
    internal class CDtIsHeaderLayoutedPageCountRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// ラウンド対象の属性
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.IsHeaderLayoutedPageCount;
            }
        }

        public CDtIsHeaderLayoutedPageCountRoundCommand(CDtRoundCommandParameter i_parameter)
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
            // Runs for any document attribute change without inspecting which attribute changed;
            // the presence test avoids removing an absent entry.
            if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.IsHeaderLayoutedPageCount))
            {
                io_chapterPrintSettings.RemoveAttribute(DtAttribute.IsHeaderLayoutedPageCount);
            }
        }

        /// <summary>
        /// 他の属性変更に伴う章属性値のラウンド
        /// </summary>
        /// <param name="i_changedAttribute">変更された属性の情報</param>
        /// <param name="i_documentPrintSettings">書類印刷属性</param>
        /// <param name="io_chapterPrintSettings">章印刷属性</param>
        public override void RoundChapterValueByOtherAttributeModification(CDtAttributeAlternativeChapter i_chapterAlternative, CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings)
        {
            // Only a change to IsHeaderLayoutedPage affects the chapter settings; changes to other
            // attributes leave them untouched.
            if (i_changedAttribute.AttributeID == DtAttribute.IsHeaderLayoutedPage)
            {
                // What matters here is whether the IsHeaderLayoutedPage entry is present, not the
                // value it holds.
                if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.IsHeaderLayoutedPage))
                {
                    if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.IsHeaderLayoutedPageCount))
                    {
                        // An existing count entry is reset to true; a missing one is not added.
                        io_chapterPrintSettings.SetValue(DtAttribute.IsHeaderLayoutedPageCount, true);
                    }
                }
                else
                {
                    // When the chapter has no IsHeaderLayoutedPage entry, the count entry that
                    // depends on it is dropped.
                    if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.IsHeaderLayoutedPageCount))
                    {
                        io_chapterPrintSettings.RemoveAttribute(DtAttribute.IsHeaderLayoutedPageCount);
                    }
                }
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
            // Page-level copy of the chapter removal above.
            if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsHeaderLayoutedPageCount))
            {
                io_pagePrintSettings.RemoveAttribute(DtAttribute.IsHeaderLayoutedPageCount);
            }
        }

        /// <summary>
        /// 他の属性変更に伴うページ属性値のラウンド
        /// </summary>
        /// <param name="i_changedAttribute">変更された属性の情報</param>
        /// <param name="i_documentPrintSettings">書類印刷属性</param>
        /// <param name="io_pagePrintSettings">ページ印刷属性</param>
        public override void RoundPageValueByOtherAttributeModification(CDtAttributeAlternativePage i_pageAlternative, CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_pagePrintSettings)
        {
            // Mirrors the chapter handler, with the same presence tests and outcomes applied to
            // page settings.
            if (i_changedAttribute.AttributeID == DtAttribute.IsHeaderLayoutedPage)
            {
                if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsHeaderLayoutedPage))
                {
                    if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsHeaderLayoutedPageCount))
                    {
                        io_pagePrintSettings.SetValue(DtAttribute.IsHeaderLayoutedPageCount, true);
                    }
                }
                else
                {
                    if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsHeaderLayoutedPageCount))
                    {
                        io_pagePrintSettings.RemoveAttribute(DtAttribute.IsHeaderLayoutedPageCount);
                    }
                }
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

            // The chapter's own settings are passed on so the private check can read its
            // IsHeaderLayoutedPage entry.
            returnValue = this.isValidAttribute(DtAttributeTarget.Chapter, i_documentPrintSettings, i_chapterPrintSettings);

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

            // Same check as for chapters, given the page's settings.
            returnValue = this.isValidAttribute(DtAttributeTarget.Page, i_documentPrintSettings, i_pagePrintSettings);

            return returnValue;
        }
        #endregion

        /// <summary>
        /// ラウンド対象属性が編集可能か確認する
        /// </summary>
        /// <param name="i_target">ラウンド対象</param>
        /// <param name="i_documentPrintSettings">書類印刷属性</param>
        /// <returns>編集可能ならtrue、不可能ならfalse</returns>
        private bool isValidAttribute(DtAttributeTarget i_target, IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_targetPrintSettings)
        {
            // Starts true, and each step runs only while it is still true, so the first failing
            // rule fixes the result.
            bool returnValue = true;

            if (returnValue)
            {
                // The base check for the given level runs first; when it fails, no settings value
                // is read.
                returnValue = this.IsValidAttribute(i_target, i_documentPrintSettings);
            }

            if (returnValue)
            {
                // A null flag becomes false under Convert.ToBoolean with the invariant culture, so
                // the attribute is invalid when the document lacks the flag.
                bool isAdditionalInsertionFlag = Convert.ToBoolean(i_documentPrintSettings.GetValue(DtAttribute.UseLayoutedHeaderFooter), System.Globalization.CultureInfo.InvariantCulture);

                if (isAdditionalInsertionFlag == false)
                {
                    returnValue = false;
                }
            }

            if (returnValue)
            {
                // A target without an IsHeaderLayoutedPage entry passes this step.
                if (i_targetPrintSettings.IsExistAttribute(DtAttribute.IsHeaderLayoutedPage))
                {
                    bool isLayoutedPage = Convert.ToBoolean(i_targetPrintSettings.GetValue(DtAttribute.IsHeaderLayoutedPage), System.Globalization.CultureInfo.InvariantCulture);

                    // Example: a passing base check, UseLayoutedHeaderFooter true and target
                    // IsHeaderLayoutedPage true gives false; with that entry false or absent the
                    // result is true.
                    if (isLayoutedPage)
                    {
                        returnValue = false;
                    }
                }
            }

            return returnValue;
        }
    }
}
