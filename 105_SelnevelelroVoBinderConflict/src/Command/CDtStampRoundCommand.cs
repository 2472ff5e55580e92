/*
 * Keeps the Stamp flag consistent with the stamp list and with chapter and page overrides.
 * UpdateDocumentValue derives the document-level Stamp flag from the StampSetting manager; the
 * flag is true only when at least one stamp is in the Valid state. UpdateChapterValue and
 * UpdatePageValue strip a Stamp entry from chapter or page settings whenever that document flag is
 * false. The chapter and page validity checks require both the base IsValidAttribute test and a
 * true document flag. Those per-level methods unbox the document Stamp value as a bool, so the
 * document settings must already hold one, such as the value UpdateDocumentValue writes.
 */
using System.Linq;
using Selnevel.elroVo.Binder.Common;
namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 「割り込みスタンプ印刷」属性用の補正コマンド
    /// </summary>
    internal class CDtStampRoundCommand : CDtRoundCommand
    {

        /// <summary>
        /// 自クラスが制御する属性IDを取得する。
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                // CDtStampSettingsRoundCommand owns the StampSetting attribute, which
                // UpdateDocumentValue reads to derive this one.
                return DtAttribute.Stamp;
            }
        }



        public CDtStampRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {

        }

        /// <summary>
        /// 印刷データ全体の値を更新する。
        /// </summary>
        /// <param name="io_documentPrintSettings">印刷設定（更新対象）</param>
        override public void UpdateDocumentValue(ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                bool isTrue = false;
                // The as-cast yields null when StampSetting holds something other than a
                // CDtStampManager. In that case isTrue stays false, and Stamp is written as false
                // rather than skipped.
                CDtStampManager dtStampManager = io_documentPrintSettings.GetValue(DtAttribute.StampSetting) as CDtStampManager;
                if (null != dtStampManager)
                {
                    // Any single Valid stamp is enough. For example, one Valid stamp among three
                    // gives true, while an empty list gives false because Any returns false on no
                    // elements.
                    bool isExist = dtStampManager.StampList.Any(element => element.State == DtStampState.Valid);
                    if (isExist)
                    {
                        isTrue = true;
                    }
                }
                // Stamp is written on every path and boxed explicitly, so the attribute holds a
                // bool after this call whichever branch ran.
                io_documentPrintSettings.SetValue(DtAttribute.Stamp, (object)isTrue);
            }
            finally
            {
            }

        }

        /// <summary>
        /// 章出力データ全体の値を更新する。
        /// </summary>
        /// <param name="i_documentPrintSettings">印刷データ全体</param>
        /// <param name="io_chapterPrintSettings">章単位の印刷設定（更新対象）</param>
        override public void UpdateChapterValue(IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings)
        {
            try
            {
                // Chapter and page share updateStamp because the rule is the same at both levels:
                // an override is dropped when the document has stamping off.
                updateStamp(i_documentPrintSettings, ref io_chapterPrintSettings);
            }
            finally
            {
            }

        }

        /// <summary>
        /// 指定したページの出力データ全体の値を更新する。
        /// </summary>
        /// <param name="i_documentPrintSettings">印刷データ全体</param>
        /// <param name="io_pagePrintSettings">ページ単位の印刷設定（更新対象）</param>
        override public void UpdatePageValue(IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_pagePrintSettings)
        {
            try
            {
                // Same rule as for chapters, applied to one page's settings.
                updateStamp(i_documentPrintSettings, ref io_pagePrintSettings);
            }
            finally
            {
            }

        }

        /// <summary>
        /// 章単位に保持する場合に、指定した章の章出力データが有効となる属性かを判定する。
        /// </summary>
        /// <param name="i_documentPrintSettings">印刷設定</param>
        /// <param name="i_chapterPrintSettings">対象の章データ全体の印刷設定</param>
        /// <returns>章出力として指定するのが妥当か。</returns>
        override public bool IsValidChapterAttribute(IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_chapterPrintSettings)
        {
            bool ret = true;

            try
            {
                // The chapter settings argument is not consulted. Validity depends only on the
                // document settings.
                ret = isValidAttribute(DtAttributeTarget.Chapter, i_documentPrintSettings);

            }
            finally
            {
            }

            return ret;
        }

        /// <summary>
        /// ページ単位に保持する場合に、指定したページの出力データが有効となる属性かを判定する。
        /// </summary>
        /// <param name="i_documentPrintSettings">印刷設定</param>
        /// <param name="i_pagePrintSettings">対象のページの印刷設定</param>
        /// <returns>ページ出力として指定するのが妥当か。</returns>
        override public bool IsValidPageAttribute(IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_pagePrintSettings)
        {
            bool ret = true;

            try
            {
                // As for chapters, the page settings argument is ignored and only the document
                // settings decide.
                ret = isValidAttribute(DtAttributeTarget.Page, i_documentPrintSettings);
            }
            finally
            {
            }

            return ret;
        }

        #region Private
        /// <summary>
        /// スタンプの値を更新する。
        /// </summary>
        /// <param name="i_documentPrintSettings">ドキュメント印刷設定</param>
        /// <param name="io_printSettings">追加印刷設定</param>
        static private void updateStamp(IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_printSettings)
        {
            try
            {
                // This is a direct unbox, so the document must hold a boxed bool under Stamp. A
                // null or a value of another type throws instead of counting as off.
                bool isStampPrinting = (bool)i_documentPrintSettings.GetValue(DtAttribute.Stamp);
                if (false == isStampPrinting)
                {
                    // Existence is checked first, so RemoveAttribute is only called for an
                    // attribute that is actually present.
                    if (io_printSettings.IsExistAttribute(DtAttribute.Stamp))
                    {
                        io_printSettings.RemoveAttribute(DtAttribute.Stamp);
                    }
                }
            }
            finally
            {
            }

        }
        /// <summary>
        /// スタンプが有効な属性か判定する。
        /// </summary>
        /// <param name="i_attributeTarget">判定対象の適用範囲</param>
        /// <param name="i_documentPrintSettings">ドキュメント印刷設定</param>
        /// <returns>スタンプが有効な属性の場合にtrueを返す。</returns>
        private bool isValidAttribute(DtAttributeTarget i_attributeTarget, IDtPrintSettings i_documentPrintSettings)
        {
            bool ret = true;

            try
            {
                if (true == ret)
                {
                    // Each step runs only while ret is still true, so a failed base range check
                    // skips the document flag read.
                    ret = IsValidAttribute(i_attributeTarget, i_documentPrintSettings);
                }

                if (true == ret)
                {
                    // A chapter or page Stamp value is valid only while document-level stamping is
                    // on. For example, a passing base check with the document Stamp false returns
                    // false.
                    ret = (bool)i_documentPrintSettings.GetValue(DtAttribute.Stamp);
                }
            }
            finally
            {
            }

            return ret;
        }

        #endregion
    }
}
