/*
 * Handles the IsFooterLayoutedPage attribute of chapter and page print settings as a
 * CDtRoundCommand. A document attribute change removes it from the chapter or page settings passed
 * by ref. Chapter and page validity share one private isValidAttribute that reads only the
 * document settings: the inherited IsValidAttribute must pass and the document's
 * UseLayoutedHeaderFooter must convert to true. The chapter or page settings given to the validity
 * overrides are not consulted. The OtherAttributeModification methods are not overridden, so base
 * behaviour applies there.
 */
using System;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Conflict;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    using Convert = System.Convert;
    /// <summary>
    /// Declares no fields; instances carry only what the base constructor stores.
    /// </summary>
    internal class CDtIsFooterLayoutedPageRoundCommand : CDtRoundCommand
    {
        /// <summary>属性ID</summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                // The attribute whose changes drive the layouted count commands in this namespace.
                return DtAttribute.IsFooterLayoutedPage;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtIsFooterLayoutedPageRoundCommand(CDtRoundCommandParameter i_parameter) : base(i_parameter) { }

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
                // Guarded removal: a chapter without the entry is not touched. Edits go to the
                // referenced object, and the ref variable itself stays the same.
                if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.IsFooterLayoutedPage))
                {
                    io_chapterPrintSettings.RemoveAttribute(DtAttribute.IsFooterLayoutedPage);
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
                // Page-level counterpart of the chapter removal, with the same guard.
                if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsFooterLayoutedPage))
                {
                    io_pagePrintSettings.RemoveAttribute(DtAttribute.IsFooterLayoutedPage);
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
            bool returnValue = true;
            try
            {
                // Only document settings are forwarded, so every chapter of a document gets the
                // same answer.
                returnValue = this.isValidAttribute(DtAttributeTarget.Chapter, i_documentPrintSettings);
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
                // The page settings do not affect the result.
                returnValue = this.isValidAttribute(DtAttributeTarget.Page, i_documentPrintSettings);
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
        /// <returns>有効(true)か無効(false)か</returns>
        private bool isValidAttribute(DtAttributeTarget i_target, IDtPrintSettings i_documentPrintSettings)
        {
            bool returnValue = true;
            try
            {
                // The inherited check runs first; if it fails, the document flag is not read.
                if (returnValue)
                {
                    returnValue = this.IsValidAttribute(i_target, i_documentPrintSettings);
                }

                // ドキュメント側印刷設定のIsLayoutedPageUsedをチェック
                if (returnValue)
                {

                    // Convert.ToBoolean yields false for null and parses strings
                    // culture-invariantly, so a missing or "False" UseLayoutedHeaderFooter makes
                    // this attribute invalid. Example: the base check passes and the value is
                    // true, so the result is true.
                    bool isLayoutedPageUsed = Convert.ToBoolean(i_documentPrintSettings.GetValue(DtAttribute.UseLayoutedHeaderFooter)
                                                                        , System.Globalization.CultureInfo.InvariantCulture);
                    // ドキュメント側印刷設定のIsLayoutedPageUsedがfalseならばfalseを返す
                    if (!isLayoutedPageUsed)
                    {
                        returnValue = false;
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
