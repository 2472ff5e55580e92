/*
 * Keeps the IsFooterLayoutedPageCount attribute of chapter and page print settings consistent with
 * the document and with IsFooterLayoutedPage, as a CDtRoundCommand. On a document attribute
 * change, the chapter and page DocumentAttributeModification overrides remove the attribute. When
 * IsFooterLayoutedPage is the changed attribute, the OtherAttributeModification overrides set an
 * existing count entry to true if the same settings still carry IsFooterLayoutedPage, or remove it
 * if not. Both validity overrides go through the private isValidAttribute: the inherited
 * IsValidAttribute, then the document's UseLayoutedHeaderFooter, then the target's own
 * IsFooterLayoutedPage. The class holds no fields; all edits happen on the settings object passed
 * by ref.
 */
using System;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Conflict;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    using Convert = System.Convert;
    /// <summary>
    /// Only the base constructor keeps state, so methods act purely on their arguments.
    /// </summary>
    internal class CDtIsFooterLayoutedPageCountRoundCommand : CDtRoundCommand
    {
        /// <summary>属性ID</summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                // The attribute key this command corrects and validates.
                return DtAttribute.IsFooterLayoutedPageCount;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtIsFooterLayoutedPageCountRoundCommand(CDtRoundCommandParameter i_parameter) : base(i_parameter) { }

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
                // The presence check keeps RemoveAttribute from being called for a chapter that
                // lacks the entry. The ref parameter is never reassigned; only the object's
                // contents change.
                if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.IsFooterLayoutedPageCount))
                {
                    io_chapterPrintSettings.RemoveAttribute(DtAttribute.IsFooterLayoutedPageCount);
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
            // No catch here, so exceptions from the settings object reach the caller.
            try
            {
                // 変更属性がIsFooterLayoutedPageの場合
                if (i_changedAttribute.AttributeID == DtAttribute.IsFooterLayoutedPage)
                {
                    // The count entry follows its parent on the same chapter. Presence of
                    // IsFooterLayoutedPage, not its value, chooses the branch. Example: the
                    // chapter holds IsFooterLayoutedPage=false and
                    // IsFooterLayoutedPageCount=false, so the count is set to true.
                    if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.IsFooterLayoutedPage))
                    {
                        // Only an entry that already exists is updated; a chapter without one
                        // gains nothing.
                        if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.IsFooterLayoutedPageCount))
                        {
                            // IsFooterLayoutedPageCount=trueを設定する
                            io_chapterPrintSettings.SetValue(DtAttribute.IsFooterLayoutedPageCount, true);
                        }
                    }
                    else
                    {
                        // The parent flag is missing on the chapter, so an orphaned count entry is
                        // dropped.
                        if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.IsFooterLayoutedPageCount))
                        {
                            // IsFooterLayoutedPageCountを削除する
                            io_chapterPrintSettings.RemoveAttribute(DtAttribute.IsFooterLayoutedPageCount);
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
                // Page version of the document-change removal, with the same presence guard.
                if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsFooterLayoutedPageCount))
                {
                    io_pagePrintSettings.RemoveAttribute(DtAttribute.IsFooterLayoutedPageCount);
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
            // Same rule as the chapter variant, applied to page settings; any changed attribute
            // other than IsFooterLayoutedPage leaves the page untouched.
            try
            {
                // 変更属性がIsFooterLayoutedPageの場合
                if (i_changedAttribute.AttributeID == DtAttribute.IsFooterLayoutedPage)
                {
                    // The branch depends on whether the page itself carries IsFooterLayoutedPage.
                    if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsFooterLayoutedPage))
                    {
                        if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsFooterLayoutedPageCount))
                        {
                            // IsFooterLayoutedPageCount=trueを設定する
                            io_pagePrintSettings.SetValue(DtAttribute.IsFooterLayoutedPageCount, true);
                        }
                    }
                    else
                    {
                        if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsFooterLayoutedPageCount))
                        {
                            // IsFooterLayoutedPageCountを削除する
                            io_pagePrintSettings.RemoveAttribute(DtAttribute.IsFooterLayoutedPageCount);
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
            // Valid unless the helper finds a failing stage.
            bool returnValue = true;
            try
            {
                // The chapter settings are the object whose IsFooterLayoutedPage decides the last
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
                // Identical path for pages, with the page target and page settings.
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
        /// <param name="i_targetPrintSettings">印刷設定（IsFooterLayoutedPageを取得する対象）</param>
        /// <returns>有効(true)か無効(false)か</returns>
        private bool isValidAttribute(DtAttributeTarget i_target, IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_targetPrintSettings)
        {
            bool returnValue = true;
            try
            {
                // Stages short-circuit: once one sets false, the later ones are skipped. The first
                // stage is the inherited check for the target.
                if (returnValue)
                {
                    returnValue = this.IsValidAttribute(i_target, i_documentPrintSettings);
                }

                // ドキュメント側印刷設定のIsLayoutedPageUsedをチェック
                if (returnValue)
                {

                    // Read from the document settings only. Convert.ToBoolean gives false for null
                    // and parses "True" or "False" culture-invariantly; an unconvertible value
                    // throws rather than returning false.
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
                    // A target without IsFooterLayoutedPage passes; only a value converting to
                    // true fails.
                    if (i_targetPrintSettings.IsExistAttribute(DtAttribute.IsFooterLayoutedPage))
                    {
                        bool isFooterLayoutedPage = Convert.ToBoolean(i_targetPrintSettings.GetValue(DtAttribute.IsFooterLayoutedPage)
                                                                , System.Globalization.CultureInfo.InvariantCulture);

                        // With the earlier stages passing: flag absent gives true, flag false
                        // gives true, and flag true gives false.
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
            // True only when none of the three stages failed.
            return returnValue;
        }
    }
}
