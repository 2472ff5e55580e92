/*
 * Keeps the IsHeaderDocumentPageCount attribute of chapter and page print settings consistent with
 * the document and with IsHeaderDocumentPage, as a CDtRoundCommand. Any document attribute change
 * removes the attribute through the chapter and page DocumentAttributeModification overrides. When
 * IsHeaderDocumentPage is the changed attribute, the OtherAttributeModification overrides set an
 * existing count entry to true if the same settings still carry IsHeaderDocumentPage, or remove it
 * if they do not. Both validity overrides use the private isValidAttribute: the inherited
 * IsValidAttribute, then the document's UseDocumentHeaderFooter, then the target's own
 * IsHeaderDocumentPage. The class keeps no fields; all edits go to the settings object passed by
 * ref.
 */
using System;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Conflict;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    using Convert = System.Convert;
    /// <summary>
    /// Stateless apart from the base constructor argument.
    /// </summary>
    internal class CDtIsHeaderDocumentPageCountRoundCommand : CDtRoundCommand
    {
        /// <summary>属性ID</summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                // The attribute key this command is bound to.
                return DtAttribute.IsHeaderDocumentPageCount;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtIsHeaderDocumentPageCountRoundCommand(CDtRoundCommandParameter i_parameter) : base(i_parameter) { }

        /// <summary>
        /// 章印刷設定値の補正（ドキュメント属性変更時）
        /// </summary>
        /// <param name="i_changedAttribute">変更属性情報</param>
        /// <param name="i_documentPrintSettings">ドキュメント側印刷設定</param>
        /// <param name="io_chapterPrintSettings">章印刷設定</param>
        public override void RoundChapterValueByDocuemntAttributeModification(CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings)
        {
            try
            {
                // The presence check means RemoveAttribute only runs when the chapter has the
                // entry. The ref parameter is not reassigned; only the object's contents change.
                if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.IsHeaderDocumentPageCount))
                {
                    io_chapterPrintSettings.RemoveAttribute(DtAttribute.IsHeaderDocumentPageCount);
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// 章印刷設定値の補正（変更属性がドキュメントの他属性変更の場合）
        /// </summary>
        /// <param name="i_chapterAlternative">章印刷設定代替情報</param>
        /// <param name="i_changedAttribute">変更属性情報</param>
        /// <param name="i_documentPrintSettings">ドキュメント印刷設定</param>
        /// <param name="io_chapterPrintSettings">章印刷設定</param>
        public override void RoundChapterValueByOtherAttributeModification(CDtAttributeAlternativeChapter i_chapterAlternative, CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings)
        {
            // No catch, so exceptions raised by the settings calls propagate to the caller.
            try
            {
                // 変更属性がIsHeaderDocumentPageChapterPageの場合
                if (i_changedAttribute.AttributeID == DtAttribute.IsHeaderDocumentPage)
                {
                    // The changed attribute checked above is IsHeaderDocumentPage, and its
                    // presence on the chapter, not its value, selects the branch. Example: the
                    // chapter has IsHeaderDocumentPage=false and IsHeaderDocumentPageCount=false,
                    // so the count is set to true.
                    if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.IsHeaderDocumentPage))
                    {
                        // A chapter without its own count entry stays without one.
                        if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.IsHeaderDocumentPageCount))
                        {
                            // IsHeaderDocumentPageCount=trueを設定する
                            io_chapterPrintSettings.SetValue(DtAttribute.IsHeaderDocumentPageCount, true);
                        }
                    }
                    else
                    {
                        // The parent flag is absent on the chapter, so a count entry left behind
                        // is removed.
                        if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.IsHeaderDocumentPageCount))
                        {
                            // IsHeaderDocumentPageCountを削除する
                            io_chapterPrintSettings.RemoveAttribute(DtAttribute.IsHeaderDocumentPageCount);
                        }
                    }
                }
            }
            finally
            {
            }
        }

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
                // Page counterpart of the document-change removal, guarded in the same way.
                if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsHeaderDocumentPageCount))
                {
                    io_pagePrintSettings.RemoveAttribute(DtAttribute.IsHeaderDocumentPageCount);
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
            // Mirrors the chapter logic on page settings; changes to any other attribute leave the
            // page as it is.
            try
            {
                // 変更属性がIsHeaderDocumentPageChapterPageの場合
                if (i_changedAttribute.AttributeID == DtAttribute.IsHeaderDocumentPage)
                {
                    // Branches on whether the page itself holds IsHeaderDocumentPage.
                    if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsHeaderDocumentPage))
                    {
                        if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsHeaderDocumentPageCount))
                        {
                            // IsHeaderDocumentPageCount=trueを設定する
                            io_pagePrintSettings.SetValue(DtAttribute.IsHeaderDocumentPageCount, true);
                        }
                    }
                    else
                    {
                        if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsHeaderDocumentPageCount))
                        {
                            // IsHeaderDocumentPageCountを削除する
                            io_pagePrintSettings.RemoveAttribute(DtAttribute.IsHeaderDocumentPageCount);
                        }
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// 章印刷設定項目有効判定
        /// </summary>
        /// <param name="i_documentPrintSettings">ドキュメント側印刷設定</param>
        /// <param name="i_chapterPrintSettings">章印刷設定</param>
        /// <returns>有効(true)か無効(false)か</returns>
        public override bool IsValidChapterAttribute(IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_chapterPrintSettings)
        {
            // Valid unless the helper reports a failing stage.
            bool returnValue = true;
            try
            {
                // The chapter settings supply the IsHeaderDocumentPage flag checked in the last
                // stage.
                returnValue = this.isValidAttribute(DtAttributeTarget.Chapter, i_documentPrintSettings, i_chapterPrintSettings);
            }
            finally
            {
            }
            return returnValue;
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
                // Same helper for pages, with the page target and page settings.
                returnValue = this.isValidAttribute(DtAttributeTarget.Page, i_documentPrintSettings, i_pagePrintSettings);
            }
            finally
            {
            }
            return returnValue;
        }
        /// <summary>
        /// 項目有効判定
        /// </summary>
        /// <param name="i_target">属性の補正先</param>
        /// <param name="i_documentPrintSettings">ドキュメント側印刷設定</param>
        /// <param name="i_targetPrintSettings">印刷設定（IsHeaderDocumentPageを取得する対象）</param>
        /// <returns>有効(true)か無効(false)か</returns>
        private bool isValidAttribute(DtAttributeTarget i_target, IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_targetPrintSettings)
        {
            bool returnValue = true;
            try
            {
                // The first failing stage decides and the later ones are skipped; this stage
                // defers to the inherited IsValidAttribute.
                if (returnValue)
                {
                    returnValue = this.IsValidAttribute(i_target, i_documentPrintSettings);
                }

                // ドキュメント側印刷設定のIsBrokenPageUsedをチェック
                if (returnValue)
                {

                    // Taken from the document settings only. Convert.ToBoolean returns false for
                    // null and parses strings culture-invariantly, so a missing or "False"
                    // UseDocumentHeaderFooter makes the attribute invalid.
                    bool isBrokenPageUsed = Convert.ToBoolean(i_documentPrintSettings.GetValue(DtAttribute.UseDocumentHeaderFooter)
                                                                        , System.Globalization.CultureInfo.InvariantCulture);
                    // ドキュメント側印刷設定のIsBrokenPageUsedがfalseならばfalseを返す
                    if (!isBrokenPageUsed)
                    {
                        returnValue = false;
                    }
                }

                // ドキュメント側に追加されているかどうかをチェック
                if (returnValue)
                {
                    // Absence of IsHeaderDocumentPage on the target lets the attribute remain
                    // valid.
                    if (i_targetPrintSettings.IsExistAttribute(DtAttribute.IsHeaderDocumentPage))
                    {
                        bool isHeaderDocumentPage = Convert.ToBoolean(i_targetPrintSettings.GetValue(DtAttribute.IsHeaderDocumentPage)
                                                                , System.Globalization.CultureInfo.InvariantCulture);

                        // With the first two stages passing: flag true gives false, and flag false
                        // or absent gives true.
                        if (isHeaderDocumentPage)
                        {
                            returnValue = false;
                        }
                    }
                }

            }
            finally
            {
            }
            // True only if none of the three stages set it false.
            return returnValue;
        }
    }
}
