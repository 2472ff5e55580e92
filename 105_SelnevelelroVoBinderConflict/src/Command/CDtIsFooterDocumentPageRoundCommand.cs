/*
 * Handles the IsFooterDocumentPage attribute of chapter and page print settings as a
 * CDtRoundCommand. On a document attribute change it removes that attribute from the chapter or
 * page settings passed by ref. Validity for both chapter and page is decided by one private
 * isValidAttribute that looks only at the document settings: the inherited IsValidAttribute must
 * pass and the document's UseDocumentHeaderFooter must convert to true. The chapter and page
 * settings handed to the validity overrides are not read. The OtherAttributeModification methods
 * are not overridden here, so the base class's behaviour applies to them.
 */
using System;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Conflict;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    using Convert = System.Convert;
    /// <summary>
    /// Declares no fields; the base constructor receives the only state.
    /// </summary>
    internal class CDtIsFooterDocumentPageRoundCommand : CDtRoundCommand
    {
        /// <summary>属性ID</summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                // Attribute this command handles; the count commands elsewhere in this namespace
                // react when this attribute changes.
                return DtAttribute.IsFooterDocumentPage;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtIsFooterDocumentPageRoundCommand(CDtRoundCommandParameter i_parameter) : base(i_parameter) { }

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
                // Removal is guarded by a presence check, so a chapter without the attribute is
                // not modified. The settings object is changed in place and the ref reference is
                // not reassigned.
                if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.IsFooterDocumentPage))
                {
                    io_chapterPrintSettings.RemoveAttribute(DtAttribute.IsFooterDocumentPage);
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
                // Page counterpart of the chapter removal, with the same presence guard.
                if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsFooterDocumentPage))
                {
                    io_pagePrintSettings.RemoveAttribute(DtAttribute.IsFooterDocumentPage);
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
                // Only the document settings are forwarded, so the result is the same for every
                // chapter of a given document.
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
                // As with chapters, the page settings play no part in the result.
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
                // The inherited check runs first, and its false result skips the document flag
                // read.
                if (returnValue)
                {
                    returnValue = this.IsValidAttribute(i_target, i_documentPrintSettings);
                }

                // ドキュメント側印刷設定のIsBrokenPageUsedをチェック
                if (returnValue)
                {

                    // Convert.ToBoolean gives false for null and parses strings
                    // culture-invariantly, so a missing or "False" UseDocumentHeaderFooter makes
                    // the attribute invalid. Example: the base check passes and the value is
                    // "True", so the result is true.
                    bool isBrokenPageUsed = Convert.ToBoolean(i_documentPrintSettings.GetValue(DtAttribute.UseDocumentHeaderFooter)
                                                                        , System.Globalization.CultureInfo.InvariantCulture);
                    // ドキュメント側印刷設定のIsBrokenPageUsedがfalseならばfalseを返す
                    if (!isBrokenPageUsed)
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
