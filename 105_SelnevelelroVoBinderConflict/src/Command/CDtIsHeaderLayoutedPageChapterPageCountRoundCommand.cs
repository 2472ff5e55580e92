/*
 * Rounds the page-level IsHeaderLayoutedPageChapterPageCount flag and overrides only the
 * page-level hooks. A document attribute change drops the entry from the page. A change to
 * IsHeaderLayoutedPage sets or removes the entry, depending on whether the page holds an
 * IsHeaderLayoutedPage entry. The attribute is valid only when the base check passes, the
 * document's UseLayoutedHeaderFooter flag is true, and the page does not hold IsHeaderLayoutedPage
 * set to true.
 */
using System;
using System.Globalization;

using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    using Convert = System.Convert;
    /// <summary>
    /// ヘッダー/フッター設定での、章総ページ数頁をラウンド処理するためのコマンド
    /// </summary>
    internal class CDtIsHeaderLayoutedPageChapterPageCountRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// ラウンド対象の属性
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.IsHeaderLayoutedPageChapterPageCount;
            }
        }

        public CDtIsHeaderLayoutedPageChapterPageCountRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }

        #region IDtRoundChanger メンバ

        /// <summary>
        /// ページ属性変更に伴うページ属性値のラウンド
        /// </summary>
        /// <param name="i_changedAttribute">変更された属性の情報</param>
        /// <param name="i_documentPrintSettings">書類印刷属性</param>
        /// <param name="io_pagePrintSettings">ページ印刷属性</param>
        public override void RoundPageValueByDocuemntAttributeModification(CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_pagePrintSettings)
        {
            // Runs whichever document attribute changed; the presence test avoids removing an
            // absent entry.
            if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsHeaderLayoutedPageChapterPageCount))
            {
                io_pagePrintSettings.RemoveAttribute(DtAttribute.IsHeaderLayoutedPageChapterPageCount);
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
            // Changes to any other attribute leave the page settings untouched.
            if (i_changedAttribute.AttributeID == DtAttribute.IsHeaderLayoutedPage)
            {
                // Only the presence of IsHeaderLayoutedPage is tested here, not its value.
                if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsHeaderLayoutedPage))
                {
                    if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsHeaderLayoutedPageChapterPageCount))
                    {
                        // An existing entry is reset to true; no entry is created when the page
                        // lacks one.
                        io_pagePrintSettings.SetValue(DtAttribute.IsHeaderLayoutedPageChapterPageCount, true);
                    }
                }
                else
                {
                    // When the page has no IsHeaderLayoutedPage entry, the dependent count entry
                    // is dropped as well.
                    if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsHeaderLayoutedPageChapterPageCount))
                    {
                        io_pagePrintSettings.RemoveAttribute(DtAttribute.IsHeaderLayoutedPageChapterPageCount);
                    }
                }
            }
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

            if (returnValue)
            {
                // Each later step runs only while the result is still true, so the first failing
                // rule decides.
                returnValue = this.IsValidAttribute(DtAttributeTarget.Page, i_documentPrintSettings);
            }

            if (returnValue)
            {
                // A null flag converts to false under Convert.ToBoolean, which makes the attribute
                // invalid.
                bool isAdditionalInsertionFlag = Convert.ToBoolean(i_documentPrintSettings.GetValue(DtAttribute.UseLayoutedHeaderFooter), System.Globalization.CultureInfo.InvariantCulture);

                if (isAdditionalInsertionFlag == false)
                {
                    returnValue = false;
                }
            }

            if (returnValue)
            {
                // A missing IsHeaderLayoutedPage entry does not block the attribute; only an entry
                // that converts to true does.
                if (i_pagePrintSettings.IsExistAttribute(DtAttribute.IsHeaderLayoutedPage))
                {
                    bool isLayoutedPage = Convert.ToBoolean(i_pagePrintSettings.GetValue(DtAttribute.IsHeaderLayoutedPage), System.Globalization.CultureInfo.InvariantCulture);

                    // Example: UseLayoutedHeaderFooter true and page IsHeaderLayoutedPage true
                    // gives false; the same page with the entry false gives true.
                    if (isLayoutedPage)
                    {
                        returnValue = false;
                    }
                }
            }

            return returnValue;
        }
        #endregion
    }
}
