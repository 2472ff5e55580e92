/*
 * Maintains the page-level flag IsFooterDocumentPageChapterPageCount relative to the page's
 * IsFooterDocumentPage flag and the document's UseDocumentHeaderFooter. Any document attribute
 * change removes the page's copy of the flag. A change to IsFooterDocumentPage either sets an
 * existing copy to true or removes it. IsValidPageAttribute limits all of this to documents that
 * use header/footer and to pages where IsFooterDocumentPage is absent or false.
 */
using System;

using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    using Convert = System.Convert;
    /// <summary>
    /// フッター付きか(ドキュメント内の各章枚数)のRoundCommandクラスです
    /// </summary>
    class CDtIsFooterDocumentPageChapterPageCountRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 属性IDを取得します
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.IsFooterDocumentPageChapterPageCount;
            }
        }

        /// <summary>
        /// フッター付きか(ドキュメント内の各章枚数)のコンストラクタ
        /// </summary>
        /// <param name="i_parameter">丸め処理共通パラメータ</param>
        public CDtIsFooterDocumentPageChapterPageCountRoundCommand(CDtRoundCommandParameter i_parameter) : base(i_parameter)
        {
        }

        /// <summary>
        /// ページに対する属性値をドキュメント属性変更により丸め処理する
        /// </summary>
        /// <param name="i_changedAttribute">変更属性</param>
        /// <param name="i_documentPrintSettings">ドキュメント印刷設定</param>
        /// <param name="io_pagePrintSettings">ページ印刷設定(in/out)</param>
        public override void RoundPageValueByDocuemntAttributeModification(CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_pagePrintSettings)
        {
            try
            {
                // ページ設定にフッター付きか(ドキュメント内の各章枚数)属性が存在する場合
                if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsFooterDocumentPageChapterPageCount))
                {
                    // ページ設定から削除する
                    io_pagePrintSettings.RemoveAttribute(DtAttribute.IsFooterDocumentPageChapterPageCount);
                }
            }
            finally
            {
            }
        }
        
        /// <summary>
        /// ページに対する属性値を変更属性丸め処理する
        /// </summary>
        /// <param name="i_pageAlternative">ページ規則</param>
        /// <param name="i_changedAttribute">変更属性</param>
        /// <param name="i_documentPrintSettings">ドキュメント印刷設定</param>
        /// <param name="io_pagePrintSettings">ページ印刷設定(in/out)</param>
        public override void RoundPageValueByOtherAttributeModification(CDtAttributeAlternativePage i_pageAlternative, CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_pagePrintSettings)
        {
            // Only IsFooterDocumentPage changes matter. Example: the page still has
            // IsFooterDocumentPage and also has this flag, so the flag becomes true. If the page
            // no longer has IsFooterDocumentPage, the flag is removed. A page without this flag is
            // never given one here.
            try
            {
                // 変更属性がフッター付きか(章ごと)の場合
                if (i_changedAttribute.AttributeID == DtAttribute.IsFooterDocumentPage)
                {
                    // ページ設定にフッター付きか(章ごと)属性が存在する場合
                    if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsFooterDocumentPage))
                    {
                        // ページ設定にフッター付きか(ドキュメント内の各章枚数)属性が存在する場合
                        if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsFooterDocumentPageChapterPageCount))
                        {
                            // trueを採用する
                            io_pagePrintSettings.SetValue(DtAttribute.IsFooterDocumentPageChapterPageCount, true);
                        }
                    }
                    else
                    {
                        // ページ設定にフッター付きか(ドキュメント内の各章枚数)属性が存在する場合
                        if (io_pagePrintSettings.IsExistAttribute(DtAttribute.IsFooterDocumentPageChapterPageCount))
                        {
                            // ページ設定から削除する
                            io_pagePrintSettings.RemoveAttribute(DtAttribute.IsFooterDocumentPageChapterPageCount);
                        }
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// ページ印刷設定が丸め処理する属性として有効かどうかを返却する
        /// </summary>
        /// <param name="i_documentPrintSettings">ドキュメント印刷設定</param>
        /// <param name="i_pagePrintSettings">ページ印刷設定</param>
        /// <returns>true:ページ印刷設定は丸め処理する属性として有効</returns>
        public override bool IsValidPageAttribute(IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_pagePrintSettings)
        {
            bool used = true;
            try
            {
                if (used)
                {
                    // The base check runs against the document settings with the Page target.
                    used = this.IsValidAttribute(DtAttributeTarget.Page, i_documentPrintSettings);
                }
                if (used)
                {
                    // Convert.ToBoolean with the invariant culture accepts a boxed bool or a
                    // string such as "True". A null value gives false, which makes the attribute
                    // invalid.
                    bool dtIsFooter = Convert.ToBoolean(i_documentPrintSettings.GetValue(DtAttribute.UseDocumentHeaderFooter), System.Globalization.CultureInfo.InvariantCulture);
                    if (dtIsFooter == false)
                    {
                        used = false;
                    }
                }
                if (used)
                {
                    // The page flag is consulted only when present. An explicit true excludes the
                    // attribute; absent or false keeps it valid.
                    if (i_pagePrintSettings.IsExistAttribute(DtAttribute.IsFooterDocumentPage))
                    {
                        bool dtIsFooterChapterPagePageCount = Convert.ToBoolean(i_pagePrintSettings.GetValue(DtAttribute.IsFooterDocumentPage), System.Globalization.CultureInfo.InvariantCulture);
                        if (dtIsFooterChapterPagePageCount == true)
                        {
                            used = false;
                        }
                    }
                }
            }
            finally
            {
            }
            return used;
        }

    }
}
