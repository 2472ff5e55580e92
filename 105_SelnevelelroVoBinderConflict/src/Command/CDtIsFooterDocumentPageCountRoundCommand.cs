/*
 * Keeps the IsFooterDocumentPageCount attribute of chapter and page print settings in line with
 * the document-level settings, as a CDtRoundCommand specialised for that one attribute. When a
 * document attribute changes, the two DocumentAttributeModification overrides drop the attribute
 * from the chapter or page settings. When some other attribute changes, the two
 * OtherAttributeModification overrides make it follow IsFooterDocumentPage on the same settings
 * object: an existing entry is set to true or removed, and it is never added.
 * IsValidChapterAttribute and IsValidPageAttribute both funnel into the private isValidAttribute,
 * which chains the inherited IsValidAttribute, the document's UseDocumentHeaderFooter flag and the
 * target's own IsFooterDocumentPage flag. The class declares no fields; every change is made in
 * place on the IDtPrintSettings the caller passes in.
 */
using System;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Conflict;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    using Convert = System.Convert;
    /// <summary>
    /// Stateless apart from what the base constructor receives, so one instance can serve any
    /// chapter or page settings object handed to its methods.
    /// </summary>
    internal class CDtIsFooterDocumentPageCountRoundCommand : CDtRoundCommand
    {
        /// <summary>属性ID</summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                // Identifies which attribute this command handles; the base class can use it to
                // route this command to IsFooterDocumentPageCount.
                return DtAttribute.IsFooterDocumentPageCount;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtIsFooterDocumentPageCountRoundCommand(CDtRoundCommandParameter i_parameter) : base(i_parameter) { }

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
                // The presence check means RemoveAttribute is only called for an entry that is
                // actually there, so a chapter without the attribute is left untouched. Although
                // the settings are passed by ref, the reference is never reassigned; only the
                // object's contents change.
                if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.IsFooterDocumentPageCount))
                {
                    io_chapterPrintSettings.RemoveAttribute(DtAttribute.IsFooterDocumentPageCount);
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
            // There is no catch, so any exception from the settings calls reaches the caller
            // unchanged.
            try
            {
                // 変更属性がIsFooterDocumentPageの場合
                if (i_changedAttribute.AttributeID == DtAttribute.IsFooterDocumentPage)
                {
                    // The count entry follows its parent flag on the same chapter settings. If the
                    // chapter carries IsFooterDocumentPage in any form, an existing count entry
                    // becomes true. If the parent flag is absent, the count entry is dropped.
                    // Example: a chapter holding IsFooterDocumentPage=false and
                    // IsFooterDocumentPageCount=false ends with the count set to true, because
                    // only the presence of the parent is tested, not its value.
                    if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.IsFooterDocumentPage))
                    {
                        // A chapter that has no count entry of its own stays without one, so this
                        // method never introduces the attribute.
                        if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.IsFooterDocumentPageCount))
                        {
                            // IsFooterDocumentPageCount=trueを設定する
                            io_chapterPrintSettings.SetValue(DtAttribute.IsFooterDocumentPageCount, true);
                        }
                    }
                    else
                    {
                        // Here the parent flag is missing from the chapter settings, so a leftover
                        // count entry is removed instead of being kept on its own.
                        if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.IsFooterDocumentPageCount))
                        {
                            // IsFooterDocumentPageCountを削除する
                            io_chapterPrintSettings.RemoveAttribute(DtAttribute.IsFooterDocumentPageCount);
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
                // Page-level counterpart of the chapter removal: a document attribute change
                // clears any page-level IsFooterDocumentPageCount, and does nothing if the page
                // has none.
                if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsFooterDocumentPageCount))
                {
                    io_pagePrintSettings.RemoveAttribute(DtAttribute.IsFooterDocumentPageCount);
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
            // Same rule as the chapter version, applied to page settings. Only a change of
            // IsFooterDocumentPage triggers it, and any other changed attribute leaves the page
            // settings as they are.
            try
            {
                // 変更属性がIsFooterDocumentPageの場合
                if (i_changedAttribute.AttributeID == DtAttribute.IsFooterDocumentPage)
                {
                    // Presence of IsFooterDocumentPage on the page decides the branch; its stored
                    // value is not read here.
                    if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsFooterDocumentPage))
                    {
                        if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsFooterDocumentPageCount))
                        {
                            // IsFooterDocumentPageCount=trueを設定する
                            io_pagePrintSettings.SetValue(DtAttribute.IsFooterDocumentPageCount, true);
                        }
                    }
                    else
                    {
                        if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsFooterDocumentPageCount))
                        {
                            // IsFooterDocumentPageCountを削除する
                            io_pagePrintSettings.RemoveAttribute(DtAttribute.IsFooterDocumentPageCount);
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
            // Starts as valid; only the helper's result can turn it false.
            bool returnValue = true;
            try
            {
                // Passes the chapter settings as the object whose own IsFooterDocumentPage is
                // checked in the last stage.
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
                // Same helper as the chapter check, with the page target and the page settings.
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
        /// <param name="i_targetPrintSettings">印刷設定（IsFooterDocumentPageを取得する対象）</param>
        /// <returns>有効(true)か無効(false)か</returns>
        private bool isValidAttribute(DtAttributeTarget i_target, IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_targetPrintSettings)
        {
            bool returnValue = true;
            try
            {
                // Each stage runs only while the result is still true, so the first failing stage
                // decides and later settings are not read. This first stage defers to the
                // inherited IsValidAttribute for the given target.
                if (returnValue)
                {
                    returnValue = this.IsValidAttribute(i_target, i_documentPrintSettings);
                }

                // ドキュメント側印刷設定のIsBrokenPageUsedをチェック
                if (returnValue)
                {

                    // Reads UseDocumentHeaderFooter from the document settings, never from the
                    // target. Convert.ToBoolean turns null into false and parses strings such as
                    // "True" without regard to the current culture; a value it cannot convert
                    // throws. So a document with no usable value for this flag makes the count
                    // attribute invalid.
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
                    // A target without IsFooterDocumentPage passes this stage. Only an entry that
                    // converts to true fails it.
                    if (i_targetPrintSettings.IsExistAttribute(DtAttribute.IsFooterDocumentPage))
                    {
                        bool isFooterDocumentPage = Convert.ToBoolean(i_targetPrintSettings.GetValue(DtAttribute.IsFooterDocumentPage)
                                                                , System.Globalization.CultureInfo.InvariantCulture);

                        // Worked cases, assuming the first two stages pass: IsFooterDocumentPage
                        // absent gives true, IsFooterDocumentPage=false gives true, and
                        // IsFooterDocumentPage=true gives false.
                        if (isFooterDocumentPage)
                        {
                            returnValue = false;
                        }
                    }
                }
            }
            finally
            {
            }
            // Result of the first failing stage, or true if all three pass.
            return returnValue;
        }
    }
}
