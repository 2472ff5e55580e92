/*
 * Rounds the page layout (ページレイアウト) back to the single-page value OneUp. At document level the
 * layout is always reset to OneUp. After a document change, the chapter's own layout is removed,
 * except that on a paper size change a chapter with its own PaperSize keeps it. After other
 * changes, a chapter that already has a layout, or whose own PaperSize is 0, is given OneUp.
 */
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// ページレイアウト 丸め処理クラス。
    /// </summary>
    /// <remarks>
    /// 丸め規則は以下のとおり。
    /// 文書単位で、ページレイアウトに"単一"をセットする。
    /// 章単位で、装置単位が文書単位の場合、章単位の属性値を削除する。
    /// 章単位で、ページレイアウトを持つ場合、または装置IDが0であれば
    ///             ページレイアウトに、"単一"をセットする。
    /// 以上。
    /// </remarks>
    internal class CDtPageLayoutRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 属性IDを取得する。
        /// </summary>
        /// <remarks>
        /// 取得する属性IDは以下のとおり。
        /// DtAttribute.PageLayout ページレイアウト
        /// </remarks>
        protected override DtAttribute AttributeID { get { return DtAttribute.PageLayout; } }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_parameter">共通情報リストクラス</param>
        public CDtPageLayoutRoundCommand(CDtRoundCommandParameter i_parameter) : base(i_parameter)
        {
        }

        /// <summary>
        /// 文書単位の属性値を、他属性値の変化を上手く補正できるように丸め処理を行う。
        /// </summary>
        /// <param name="i_documentAlternative">属性値取捨選択情報</param>
        /// <param name="i_changedAttribute">変化した属性情報</param>
        /// <param name="io_documentPrintSettings">文書単位の印刷オプション情報</param>
        public override void RoundDocumentValueByOtherAttributeModification(CDtAttributeAlternativeDocument i_documentAlternative, CDtAttributeData i_changedAttribute, ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                // Unconditional: whatever layout was set and whichever attribute changed, the
                // document ends with OneUp.
                io_documentPrintSettings.SetValue(DtAttribute.PageLayout, DtPageLayout.OneUp);
            }
            finally
            {
            }
        }

        /// <summary>
        /// 章単位の属性値を、他属性値の変化を上手く補正できるように丸め処理を行う。
        /// </summary>
        /// <param name="i_documentPrintSettings">文書印刷設定情報</param>
        /// <param name="io_chapterPrintSettings">章印刷設定情報</param>
        /// <param name="i_changedAttribute">変化した属性情報</param>
        public override void RoundChapterValueByDocuemntAttributeModification(CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings)
        {
            try
            {
                if (DtAttribute.PaperSize == i_changedAttribute.AttributeID)
                {
                    // Only a chapter without a PaperSize entry of its own follows the document's
                    // device, so only then is its layout removed.
                    if (!io_chapterPrintSettings.IsExistAttribute(DtAttribute.PaperSize))
                    {
                        // 章設定装置IDが文書単位の場合、章単位の属性値を削除する。
                        if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PageLayout))
                        {
                            io_chapterPrintSettings.RemoveAttribute(DtAttribute.PageLayout);
                        }
                    }
                }
                else
                {
                    // 文書単位印刷設定が変化した場合、章単位の属性値を削除する。
                    if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PageLayout))
                    {
                        // Any other document change removes the chapter's layout, regardless of
                        // its PaperSize.
                        io_chapterPrintSettings.RemoveAttribute(DtAttribute.PageLayout);
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// 章単位の属性値を、他属性値の変化を上手く補正できるように丸め処理を行う。
        /// </summary>
        /// <param name="i_chapterAlternative">章単位属性値取捨選択情報</param>
        /// <param name="i_documentPrintSettings">文書印刷設定情報</param>
        /// <param name="io_chapterPrintSettings">章印刷設定情報</param>
        /// <param name="i_changedAttribute">変化した属性情報</param>
        public override void RoundChapterValueByOtherAttributeModification(CDtAttributeAlternativeChapter i_chapterAlternative, CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings)
        {
            try
            {
                // A chapter with its own layout is reset to OneUp. A chapter without one gets
                // OneUp only through the device check below.
                if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PageLayout))
                {
                    io_chapterPrintSettings.SetValue(DtAttribute.PageLayout, DtPageLayout.OneUp);
                }
                else
                {
                    if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PaperSize))
                    {
                        int deviceID = (int)io_chapterPrintSettings.GetValue(DtAttribute.PaperSize);
                        // A chapter whose own PaperSize is 0 gains an explicit OneUp. Any other
                        // device ID, or no PaperSize entry at all, leaves the chapter without a
                        // layout of its own.
                        if(deviceID == 0)
                        {
                            io_chapterPrintSettings.SetValue(DtAttribute.PageLayout, DtPageLayout.OneUp);
                        }
                    }
                }
            }
            finally
            {
            }
        }
    }
}
