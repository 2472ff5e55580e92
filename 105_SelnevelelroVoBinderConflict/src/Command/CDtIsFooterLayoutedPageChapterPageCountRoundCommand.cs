/*
 * Maintains the page-level IsFooterLayoutedPageChapterPageCount attribute as a CDtRoundCommand
 * that overrides only the page variants. A document attribute change removes the attribute from
 * the page settings. A change of IsFooterLayoutedPage makes an existing entry follow that flag on
 * the same page: set to true while the flag is present, removed when it is absent.
 * IsValidPageAttribute chains three checks inline: the inherited IsValidAttribute for pages, the
 * document's UseLayoutedHeaderFooter, and the page's own IsFooterLayoutedPage, which must not be
 * true. Chapter methods are left to the base class.
 */
using System;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Conflict;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    using Convert = System.Convert;
    /// <summary>
    /// No fields of its own; page settings are passed into each call and edited in place.
    /// </summary>
    internal class CDtIsFooterLayoutedPageChapterPageCountRoundCommand : CDtRoundCommand
    {
        /// <summary>属性ID</summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                // Attribute key this command is responsible for.
                return DtAttribute.IsFooterLayoutedPageChapterPageCount;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtIsFooterLayoutedPageChapterPageCountRoundCommand(CDtRoundCommandParameter i_parameter) : base(i_parameter) { }

        /// <summary>
        /// ページ印刷設定値の補正（ドキュメント属性変更時）
        /// </summary>
        /// <param name="i_changedAttribute">変更属性情報</param>
        /// <param name="i_documentPrintSettings">ドキュメント側印刷設定</param>
        /// <param name="io_pagePrintSettings">ページ印刷設定</param>
        public override void RoundPageValueByDocuemntAttributeModification(CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_pagePrintSettings)
        {
            try
            {
                // Clears the page entry on any document attribute change, and does nothing when
                // the page has none.
                if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsFooterLayoutedPageChapterPageCount))
                {
                    io_pagePrintSettings.RemoveAttribute(DtAttribute.IsFooterLayoutedPageChapterPageCount);
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// ページ印刷設定値の補正（変更属性がドキュメントの他属性変更の場合）
        /// </summary>
        /// <param name="i_pageAlternative">ページ印刷設定代替情報</param>
        /// <param name="i_changedAttribute">変更属性情報</param>
        /// <param name="i_documentPrintSettings">ドキュメント印刷設定</param>
        /// <param name="io_pagePrintSettings">ページ印刷設定</param>
        public override void RoundPageValueByOtherAttributeModification(CDtAttributeAlternativePage i_pageAlternative, CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_pagePrintSettings)
        {
            try
            {
                // 変更属性がIsFooterLayoutedPageの場合
                if (i_changedAttribute.AttributeID == DtAttribute.IsFooterLayoutedPage)
                {
                    // Presence, not value, of IsFooterLayoutedPage on the page picks the branch.
                    // Example: the page has IsFooterLayoutedPage=false and the count entry false,
                    // so the count becomes true.
                    if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsFooterLayoutedPage))
                    {
                        // A page without the count entry is left without it; this method never
                        // adds the attribute.
                        if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsFooterLayoutedPageChapterPageCount))
                        {
                            // IsFooterLayoutedPageCount=trueを設定する
                            io_pagePrintSettings.SetValue(DtAttribute.IsFooterLayoutedPageChapterPageCount, true);
                        }
                    }
                    else
                    {
                        // With the parent flag gone from the page, any count entry is removed so
                        // it does not remain on its own. Changes to attributes other than
                        // IsFooterLayoutedPage skip this whole block.
                        if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsFooterLayoutedPageChapterPageCount))
                        {
                            // IsFooterLayoutedPageCountを削除する
                            io_pagePrintSettings.RemoveAttribute(DtAttribute.IsFooterLayoutedPageChapterPageCount);
                        }
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// ページ印刷設定項目有効判定
        /// </summary>
        /// <param name="i_documentPrintSettings">ドキュメント側印刷設定</param>
        /// <param name="i_pagePrintSettings">ページ印刷設定</param>
        /// <returns>有効(true)か無効(false)か</returns>
        public override bool IsValidPageAttribute(IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_pagePrintSettings)
        {
            bool returnValue = true;
            try
            {
                // Stages run in order and stop contributing once one fails. This one uses the
                // inherited check with the page target.
                if (returnValue)
                {
                    returnValue = this.IsValidAttribute(DtAttributeTarget.Page, i_documentPrintSettings);
                }

                // ドキュメント側印刷設定のIsLayoutedPageUsedをチェック
                if (returnValue)
                {

                    // Taken from the document settings. Convert.ToBoolean turns null into false,
                    // so a document lacking a usable UseLayoutedHeaderFooter value makes the
                    // attribute invalid; a value that cannot be converted throws.
                    bool isLayoutedPageUsed = Convert.ToBoolean(i_documentPrintSettings.GetValue(DtAttribute.UseLayoutedHeaderFooter)
                                                                        , System.Globalization.CultureInfo.InvariantCulture);
                    // ドキュメント側印刷設定のIsLayoutedPageUsedがfalseならばfalseを返す
                    if (!isLayoutedPageUsed)
                    {
                        returnValue = false;
                    }
                }

                // ドキュメント側に追加されているかどうかをチェック
                if (returnValue)
                {
                    // An absent IsFooterLayoutedPage on the page lets the attribute stay valid.
                    if (i_pagePrintSettings.IsExistAttribute(DtAttribute.IsFooterLayoutedPage))
                    {
                        bool isFooterLayoutedPage = Convert.ToBoolean(i_pagePrintSettings.GetValue(DtAttribute.IsFooterLayoutedPage)
                                                                , System.Globalization.CultureInfo.InvariantCulture);

                        // Example with the first two stages passing: IsFooterLayoutedPage=true on
                        // the page gives false, and IsFooterLayoutedPage=false gives true.
                        if (isFooterLayoutedPage)
                        {
                            returnValue = false;
                        }
                    }
                }
            }
            finally
            {
            }
            return returnValue;
        }
    }
}
