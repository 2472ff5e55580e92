/*
 * Keeps the page layout order (ページレイアウト順序) consistent with the page layout, paper orientation and
 * print style, at document and chapter level. Document rounding forces LeftToRight for a
 * single-page layout, asks CDtPrintSettingsUtility.OptimizePageLayoutOrder for a replacement in
 * the row/column case, and forces UpperFromLowerLeft for any other layout. Chapter rounding after
 * a document change either removes the chapter's own order or re-optimizes it from the document
 * orientation. Chapter rounding after other changes resolves each input chapter-first and picks an
 * order according to which attribute changed. Both validity checks reject the attribute whenever
 * the effective layout is OneUp.
 */
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Binder.Common.PrintSettings;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// ページレイアウト順序 丸め処理クラス。
    /// </summary>
    /// <remarks>
    /// 丸め規則は以下のとおり。
    /// 文書単位で、文書単位のページレイアウトが単一ページの場合、常に左から右の値に変換する。
    /// 文書単位で、文書単位のページレイアウトが行(列指定)の場合、かつ
    /// 文書単位で、文書単位のページレイアウトが行(列指定)の場合、かつ
    ///             文書単位で、小サイズ用紙用紙状態(出力向き)が縦方向、
    ///             かつ文書単位で、小サイズ用紙状態(印刷形式)が片面(表紙なし)、
    ///             かつ文書単位で、製本増し刷り状態が確定した値では無い場合、
    ///             かつ文書単位で、ページレイアウト順序が反転型左上から右方向の場合、
    ///             ページレイアウト順序を 左上から右方向 に変換する。
    /// 文書単位で、文書単位のページレイアウトが行(列指定)の場合、かつ
    ///             文書単位で、小サイズ用紙用紙状態(出力向き)が縦方向、
    ///             かつ文書単位で、小サイズ用紙状態(印刷形式)が片面(表紙なし)、
    ///             かつ文書単位で、製本増し刷り状態が確定した値では無い場合、
    ///             かつ文書単位で、ページレイアウト順序が反転型左下から右方向の場合、
    ///             ページレイアウト順序を 左下から右方向 に変換する。
    /// 文書単位で、文書単位のページレイアウトが行(列指定)の場合、かつ
    ///             文書単位で、小サイズ用紙用紙状態(出力向き)が横方向、
    ///             かつ文書単位で、小サイズ用紙状態(印刷形式)が片面(表紙なし)
    ///             かつ文書単位で、製本増し刷り状態が確定した値では無い場合、
    ///             かつ文書単位で、ページレイアウト順序が反転型左上から右方向の場合、
    ///             ページレイアウト順序を 左上から右方向 に変換する。
    /// 文書単位で、文書単位のページレイアウトが行(列指定)の場合、かつ
    ///             文書単位で、小サイズ用紙用紙状態(出力向き)が横方向、
    ///             かつ文書単位で、小サイズ用紙状態(印刷形式)が片面(表紙なし)、
    ///             かつ文書単位で、製本増し刷り状態が確定した値では無い場合、
    ///             かつ文書単位で、ページレイアウト順序が反転型左下から右方向の場合、
    ///             ページレイアウト順序を 左下から右方向 に変換する。
    /// 文書単位で、文書単位のページレイアウトが行(列指定)の場合、かつ
    ///             文書単位で、小サイズ用紙用紙状態(出力向き)が縦方向、
    ///             かつ文書単位で、小サイズ用紙状態(印刷形式)が見開きの場合、
    ///             かつ文書単位で、ページレイアウト順序が反転型左上から右方向の場合、
    ///             ページレイアウト順序を 左上から右方向 に変換する。
    /// 文書単位で、文書単位のページレイアウトが行(列指定)の場合、かつ
    ///             文書単位で、小サイズ用紙用紙状態(出力向き)が縦方向、
    ///             かつ文書単位で、小サイズ用紙状態(印刷形式)が見開きの場合、
    ///             かつ文書単位で、ページレイアウト順序が反転型左下から右方向の場合、
    ///             ページレイアウト順序を 左下から右方向 に変換する。
    /// 文書単位で、文書単位のページレイアウトが行(列指定)の場合、かつ
    ///             文書単位で、小サイズ用紙用紙状態(出力向き)が横方向、
    ///             かつ文書単位で、小サイズ用紙状態(印刷形式)が見開きの場合、
    ///             かつ文書単位で、ページレイアウト順序が反転型左上から右方向の場合、
    ///             ページレイアウト順序を 左上から右方向 に変換する。
    /// 文書単位で、文書単位のページレイアウトが行(列指定)の場合、かつ
    ///             文書単位で、小サイズ用紙用紙状態(出力向き)が横方向、
    ///             かつ文書単位で、小サイズ用紙状態(印刷形式)が見開きの場合、
    ///             かつ文書単位で、ページレイアウト順序が反転型左下から右方向の場合、
    ///             ページレイアウト順序を 左下から右方向 に変換する。
    /// 文書単位で、文書単位のページレイアウトが単一ページ、行(列指定)のどちらかではない場合、常に下から左の値に変換する。
    /// 章単位で、章単位のページレイアウトが単一ページの場合、常に左から右の値に変換する。
    /// 章単位で、章単位のページレイアウトが行(列指定)の場合、かつ
    ///             章単位で、小サイズ用紙用紙状態(出力向き)が縦方向、
    ///             かつ章単位で、小サイズ用紙状態(印刷形式)が片面(表紙なし)、
    ///             かつ章単位で、製本増し刷り状態が確定した値では無い場合、
    ///             かつ章単位で、ページレイアウト順序が反転型左上から右方向の場合、
    ///             ページレイアウト順序を 左上から右方向 に変換する。
    /// 章単位で、章単位のページレイアウトが行(列指定)の場合、かつ
    ///             章単位で、小サイズ用紙用紙状態(出力向き)が縦方向、
    ///             かつ章単位で、小サイズ用紙状態(印刷形式)が片面(表紙なし)、
    ///             かつ章単位で、製本増し刷り状態が確定した値では無い場合、
    ///             かつ章単位で、ページレイアウト順序が反転型左下から右方向の場合、
    ///             ページレイアウト順序を 左下から右方向 に変換する。
    /// 章単位で、章単位のページレイアウトが行(列指定)の場合、かつ
    ///             章単位で、小サイズ用紙用紙状態(出力向き)が横方向、
    ///             かつ章単位で、小サイズ用紙状態(印刷形式)が片面(表紙なし)、
    ///             かつ章単位で、製本増し刷り状態が確定した値では無い場合、
    ///             かつ章単位で、ページレイアウト順序が反転型左上から右方向の場合、
    ///             ページレイアウト順序を 左上から右方向 に変換する。
    /// 章単位で、章単位のページレイアウトが行(列指定)の場合、かつ
    ///             章単位で、小サイズ用紙用紙状態(出力向き)が横方向、
    ///             かつ章単位で、小サイズ用紙状態(印刷形式)が片面(表紙なし)、
    ///             かつ章単位で、製本増し刷り状態が確定した値では無い場合、
    ///             かつ章単位で、ページレイアウト順序が反転型左下から右方向の場合、
    ///             ページレイアウト順序を 左下から右方向 に変換する。
    /// 章単位で、章単位のページレイアウトが行(列指定)の場合、かつ
    ///             章単位で、小サイズ用紙用紙状態(出力向き)が縦方向、
    ///             かつ章単位で、小サイズ用紙状態(印刷形式)が見開きの場合、
    ///             かつ章単位で、ページレイアウト順序が反転型左上から右方向の場合、
    ///             ページレイアウト順序を 左上から右方向 に変換する。
    /// 章単位で、章単位のページレイアウトが行(列指定)の場合、かつ
    ///             章単位で、小サイズ用紙用紙状態(出力向き)が縦方向、
    ///             かつ章単位で、小サイズ用紙状態(印刷形式)が見開きの場合、
    ///             かつ章単位で、ページレイアウト順序が反転型左下から右方向の場合、
    ///             ページレイアウト順序を 左下から右方向 に変換する。
    /// 章単位で、章単位のページレイアウトが行(列指定)の場合、かつ
    ///             章単位で、小サイズ用紙用紙状態(出力向き)が横方向、
    ///             かつ章単位で、小サイズ用紙状態(印刷形式)が見開きの場合、
    ///             かつ章単位で、ページレイアウト順序が反転型左上から右方向の場合、
    ///             ページレイアウト順序を 左上から右方向 に変換する。
    /// 章単位で、章単位のページレイアウトが行(列指定)の場合、かつ
    ///             章単位で、小サイズ用紙用紙状態(出力向き)が横方向、
    ///             かつ章単位で、小サイズ用紙状態(印刷形式)が見開きの場合、
    ///             かつ章単位で、ページレイアウト順序が反転型左下から右方向の場合、
    ///             ページレイアウト順序を 左下から右方向 に変換する。
    /// 以上。
    /// </remarks>
    internal class CDtPageLayoutOrderRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 属性IDを取得する。
        /// </summary>
        /// <remarks>
        /// 取得する属性IDは以下のとおり。
        /// DtAttribute.PageLayoutOrder ページレイアウト順序
        /// </remarks>
        protected override DtAttribute AttributeID { get { return DtAttribute.PageLayoutOrder; } }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_parameter">共通情報リストクラス</param>
        public CDtPageLayoutOrderRoundCommand(CDtRoundCommandParameter i_parameter) : base(i_parameter)
        {
        }

        /// <summary>
        /// 文書単位の属性値を、
        /// 他属性値の変化を上手く補正できるように丸め処理を行う。
        /// </summary>
        /// <param name="i_documentAlternative">属性値取捨選択情報</param>
        /// <param name="i_changedAttribute">変化した属性情報</param>
        /// <param name="io_documentPrintSettings">文書単位の印刷オプション情報</param>
        public override void RoundDocumentValueByOtherAttributeModification(CDtAttributeAlternativeDocument i_documentAlternative, CDtAttributeData i_changedAttribute, ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                // isAdjust records that a rule has chosen a value. Each later block is skipped
                // once it is set, so the first matching rule wins and SetValue runs only if some
                // rule matched.
                bool isAdjust = false;

                // OPT[ 761613-761545 ] ページレイアウトが2ページで、ページレイアウト順序が
                // 反転左上（右下）で、ページレイアウトを単一に変更すると
                // ページレイアウト順序の右下(0)が残ってしまう
                DtPageLayoutOrder pageLayoutOrder = (DtPageLayoutOrder)io_documentPrintSettings.GetValue(DtAttribute.PageLayoutOrder);
                // Both values are read up front; pageLayoutOrder is the starting point that the
                // row/column optimization may replace.
                DtPageLayout pageLayout = (DtPageLayout)io_documentPrintSettings.GetValue(DtAttribute.PageLayout);

                if (!isAdjust)
                {
                    //   文書単位で、文書単位のページレイアウトが単一ページの場合、常に左から右の値に変換する。
                    if (pageLayout == DtPageLayout.OneUp)
                    {
                        // Set regardless of the current order, so any order left over from a
                        // multi-page layout is replaced whenever the layout is OneUp.
                        pageLayoutOrder = DtPageLayoutOrder.LeftToRight;
                        isAdjust = true;
                    }
                }
                if (!isAdjust)
                {
                    //文書単位で、文書単位のページレイアウトが行(列指定)の場合、かつ
                    //文書単位で、小サイズ用紙用紙状態(出力向き)が縦方向、かつ
                    //文書単位で、小サイズ用紙状態(印刷形式)が片面(表紙なし)、かつ
                    //文書単位で、製本増し刷り状態が確定した値では無い場合、かつ
                    //文書単位で、ページレイアウト順序が反転型左上から右方向の場合、
                    //ページレイアウト順序を 左上から右方向 に変換する。
                    //文書単位で、文書単位のページレイアウトが行(列指定)の場合、かつ
                    //文書単位で、小サイズ用紙用紙状態(出力向き)が縦方向、かつ
                    //文書単位で、小サイズ用紙状態(印刷形式)が片面(表紙なし)、かつ
                    //文書単位で、製本増し刷り状態が確定した値では無い場合、かつ
                    //文書単位で、ページレイアウト順序が反転型左下から右方向の場合、
                    //ページレイアウト順序を 左下から右方向 に変換する。
                    //文書単位で、文書単位のページレイアウトが行(列指定)の場合、かつ
                    //文書単位で、小サイズ用紙用紙状態(出力向き)が横方向、かつ
                    //文書単位で、小サイズ用紙状態(印刷形式)が片面(表紙なし)、かつ
                    //文書単位で、製本増し刷り状態が確定した値では無い場合、かつ
                    //文書単位で、ページレイアウト順序が反転型左上から右方向の場合、
                    //ページレイアウト順序を 左上から右方向 に変換する。
                    //文書単位で、文書単位のページレイアウトが行(列指定)の場合、かつ
                    //文書単位で、小サイズ用紙用紙状態(出力向き)が横方向、かつ
                    //文書単位で、小サイズ用紙状態(印刷形式)が片面(表紙なし)、かつ
                    //文書単位で、製本増し刷り状態が確定した値では無い場合、かつ
                    //文書単位で、ページレイアウト順序が反転型左下から右方向の場合、
                    //ページレイアウト順序を 左下から右方向 に変換する。
                    //文書単位で、文書単位のページレイアウトが行(列指定)の場合、かつ
                    //文書単位で、小サイズ用紙用紙状態(出力向き)が縦方向、かつ
                    //文書単位で、小サイズ用紙状態(印刷形式)が見開きの場合、かつ
                    //文書単位で、ページレイアウト順序が反転型左上から右方向の場合、
                    //ページレイアウト順序を 左上から右方向 に変換する。
                    //文書単位で、文書単位のページレイアウトが行(列指定)の場合、かつ
                    //文書単位で、小サイズ用紙用紙状態(出力向き)が縦方向、かつ
                    //文書単位で、小サイズ用紙状態(印刷形式)が見開きの場合、かつ
                    //文書単位で、ページレイアウト順序が反転型左下から右方向の場合、
                    //ページレイアウト順序を 左下から右方向 に変換する。
                    //文書単位で、文書単位のページレイアウトが行(列指定)の場合、かつ
                    //文書単位で、小サイズ用紙用紙状態(出力向き)が横方向、かつ
                    //文書単位で、小サイズ用紙状態(印刷形式)が見開きの場合、かつ
                    //文書単位で、ページレイアウト順序が反転型左上から右方向の場合、
                    //ページレイアウト順序を 左上から右方向 に変換する。
                    //文書単位で、文書単位のページレイアウトが行(列指定)の場合、かつ
                    //文書単位で、小サイズ用紙用紙状態(出力向き)が横方向、かつ
                    //文書単位で、小サイズ用紙状態(印刷形式)が見開きの場合、かつ
                    //文書単位で、ページレイアウト順序が反転型左下から右方向の場合、
                    //ページレイアウト順序を 左下から右方向 に変換する。
                    if (pageLayout == DtPageLayout.RowColumn)
                    {
                        DtPaperOrient paperOrient = (DtPaperOrient)io_documentPrintSettings.GetValue(DtAttribute.PaperOrient);
                        DtPrintStyle printStyle = (DtPrintStyle)io_documentPrintSettings.GetValue(DtAttribute.PrintStyle);

                        // Returns a value only when the order needs replacing. A null result keeps
                        // the current order, and nothing is written for this layout.
                        DtPageLayoutOrder? optimizedPageLayoutOrder = CDtPrintSettingsUtility.OptimizePageLayoutOrder(paperOrient, printStyle, pageLayout, pageLayoutOrder);
                        if (optimizedPageLayoutOrder.HasValue)
                        {
                            pageLayoutOrder = optimizedPageLayoutOrder.Value;
                            // Marking the adjustment here stops the fallback rule below from
                            // overriding the optimized order.
                            isAdjust = true;
                        }
                    }
                }
                // Also reached for RowColumn when no optimized value came back, but the condition
                // below excludes RowColumn, so that case ends with no write.
                if (!isAdjust)
                {
                    //文書単位で、文書単位のページレイアウトが単一ページ、行(列指定)のどちらかではない場合、常に下から左の値に変換する。
                    if (pageLayout != DtPageLayout.OneUp
                        && pageLayout != DtPageLayout.RowColumn)
                    {
                        // Every layout other than OneUp and RowColumn gets this fixed order,
                        // whatever the order was before.
                        pageLayoutOrder = DtPageLayoutOrder.UpperFromLowerLeft;
                        isAdjust = true;
                    }
                }

                if (isAdjust)
                {
                    //文書単位の印刷オプションの属性「ページレイアウト順序」に、pageLayoutOrderを設定する。
                    io_documentPrintSettings.SetValue(DtAttribute.PageLayoutOrder, pageLayoutOrder);
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// 章単位の属性値を、
        /// 他属性値の変化を上手く補正できるように丸め処理を行う。
        /// </summary>
        /// <param name="i_documentPrintSettings">文書印刷設定情報</param>
        /// <param name="io_chapterPrintSettings">章印刷設定情報</param>
        /// <param name="i_changedAttribute">変化した属性情報</param>
        public override void RoundChapterValueByDocuemntAttributeModification(CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings)
        {
            try
            {
                // Three cases, chosen by the changed document attribute: paper size, paper
                // orientation, or anything else.
                if (DtAttribute.PaperSize == i_changedAttribute.AttributeID)
                {
                    // The chapter's order is dropped only if the chapter has no PaperSize entry of
                    // its own; a chapter with its own device keeps its order.
                    if (!io_chapterPrintSettings.IsExistAttribute(DtAttribute.PaperSize))
                    {
                        // 章設定装置IDが文書単位の場合、章単位の属性値を削除する。
                        if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PageLayoutOrder))
                        {
                            io_chapterPrintSettings.RemoveAttribute(DtAttribute.PageLayoutOrder);
                        }
                    }
                }
                else if (DtAttribute.PaperOrient == i_changedAttribute.AttributeID)
                {
                    // 文書設定が変化した。

                    // 章単位設定が文書単位設定の場合、
                    // かつ章単位設定が行列指定の場合、
                    // かつ小サイズ用紙用紙設定(出力向き)横方向かつ(製本増し刷り)両面をした場合、
                    // ページレイアウト順序を変更する。
                    if (!io_chapterPrintSettings.IsExistAttribute(DtAttribute.PaperSize)
                        && io_chapterPrintSettings.IsExistAttribute(DtAttribute.PageLayout))
                    {
                        // Reached only when the chapter has its own PageLayout but no PaperSize of
                        // its own. Orientation and print style come from the document below, while
                        // the order comes from the chapter.
                        DtPageLayout chapterPageLayout = (DtPageLayout)io_chapterPrintSettings.GetValue(DtAttribute.PageLayout);
                        if (chapterPageLayout == DtPageLayout.RowColumn)
                        {
                            DtPaperOrient paperOrient = (DtPaperOrient)i_documentPrintSettings.GetValue(DtAttribute.PaperOrient);
                            DtPrintStyle printStyle = (DtPrintStyle)i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                            DtPageLayoutOrder pageLayoutOrder = (DtPageLayoutOrder)io_chapterPrintSettings.GetValue(DtAttribute.PageLayoutOrder);

                            // A null result leaves the chapter's order as it was.
                            DtPageLayoutOrder? pageLayoutOrderKey = CDtPrintSettingsUtility.OptimizePageLayoutOrder(paperOrient, printStyle, chapterPageLayout, pageLayoutOrder);
                            if (pageLayoutOrderKey.HasValue)
                            {
                                io_chapterPrintSettings.SetValue(DtAttribute.PageLayoutOrder, pageLayoutOrderKey.Value);
                            }
                        }
                    }
                }
                else
                {
                    // 章単位の属性値を削除する。
                    if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PageLayoutOrder))
                    {
                        // Any other document change removes the chapter's own order
                        // unconditionally, whatever its device or layout.
                        io_chapterPrintSettings.RemoveAttribute(DtAttribute.PageLayoutOrder);
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// 章単位の属性値を、
        /// 他属性値の変化を上手く補正できるように丸め処理を行う。
        /// </summary>
        /// <param name="i_chapterAlternative">章単位属性値取捨選択情報</param>
        /// <param name="i_documentPrintSettings">文書印刷設定情報</param>
        /// <param name="io_chapterPrintSettings">章印刷設定情報</param>
        /// <param name="i_changedAttribute">変化した属性情報</param>
        public override void RoundChapterValueByOtherAttributeModification(CDtAttributeAlternativeChapter i_chapterAlternative, CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings)
        {
            try
            {
                // OPT[E-J2]不要なフラグを削除する。ご提案いただいた箇所も含め整理する。
                // AssembleChapterPrintSettingsでしかUpdateChapterValueが呼ばれていないので章単位設定情報が必ず確定値になる。
                // また、ClearChapterPrintSettingsで文書単位と章単位の排他を行っている。
                // そのため、ページレイアウト順序の丸めでフラグは必要ない
                if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PageLayout))
                {

                    // 確定値：文書単位か章単位のどちらかに属性自体を必ずもち、もう一方は属性を持つか持たないかが確定している。
                    // 予定値：文書単位か章単位のどちらかに属性自体を必ずもち、値を持つか持たないかが確定していない。
                    // この属性(ページレイアウト)はどちらも確定値のため、

                    DtPaperOrient paperOrient = DtPaperOrient.None;
                    // Each input is resolved the same way: the chapter's own value when present,
                    // otherwise the document's. The initial values are only defaults, and both
                    // paths overwrite them.
                    if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PaperOrient) == false)
                    {
                        paperOrient = (DtPaperOrient)i_documentPrintSettings.GetValue(DtAttribute.PaperOrient);
                    }
                    else
                    {
                        paperOrient = (DtPaperOrient)io_chapterPrintSettings.GetValue(DtAttribute.PaperOrient);
                    }

                    DtPrintStyle printStyle = DtPrintStyle.OneSide;
                    if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PrintStyle) == false)
                    {
                        printStyle = (DtPrintStyle)i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                    }
                    else
                    {
                        printStyle = (DtPrintStyle)io_chapterPrintSettings.GetValue(DtAttribute.PrintStyle);
                    }

                    DtPageLayout pageLayout = DtPageLayout.OneUp;
                    // This block runs only when the chapter has its own PageLayout, so the chapter
                    // branch is the one taken here.
                    if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PageLayout) == false)
                    {
                        pageLayout = (DtPageLayout)i_documentPrintSettings.GetValue(DtAttribute.PageLayout);
                    }
                    else
                    {
                        pageLayout = (DtPageLayout)io_chapterPrintSettings.GetValue(DtAttribute.PageLayout);
                    }

                    DtPageLayoutOrder pageLayoutOrder = DtPageLayoutOrder.LeftToRight;
                    if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PageLayoutOrder) == false)
                    {
                        // Example: a RowColumn chapter with no order of its own starts from the
                        // document's order, and any adjusted result is then written into the
                        // chapter.
                        pageLayoutOrder = (DtPageLayoutOrder)i_documentPrintSettings.GetValue(DtAttribute.PageLayoutOrder);
                    }
                    else
                    {
                        pageLayoutOrder = (DtPageLayoutOrder)io_chapterPrintSettings.GetValue(DtAttribute.PageLayoutOrder);
                    }

                    // OPT[ 761613-761545 ] ページレイアウトが2ページで、ページレイアウト順序が
                    // 反転左上（右下）で、ページレイアウトを単一に変更すると
                    // ページレイアウト順序の右下(0)が残ってしまう
                    bool isAdjust = false;

                    // As at document level, the first matching rule sets isAdjust and the later
                    // rules are skipped.
                    if (!isAdjust)
                    {
                        //   章単位で、章単位のページレイアウトが単一ページの場合、常に左から右の値に変換する。
                        if (pageLayout == DtPageLayout.OneUp)
                        {
                            // Forced regardless of the previous order, so an order left over from
                            // a multi-page layout is replaced.
                            pageLayoutOrder = DtPageLayoutOrder.LeftToRight;
                            isAdjust = true;
                        }
                    }
                    if (!isAdjust)
                    {
                        //章単位で、章単位のページレイアウトが行(列指定)の場合、かつ
                        //章単位で、小サイズ用紙用紙状態(出力向き)が縦方向、かつ
                        //章単位で、小サイズ用紙状態(印刷形式)が片面(表紙なし)、かつ
                        //章単位で、製本増し刷り状態が確定した値では無い場合、かつ
                        //章単位で、ページレイアウト順序が反転型左上から右方向の場合、
                        //ページレイアウト順序を 左上から右方向 に変換する。
                        //章単位で、章単位のページレイアウトが行(列指定)の場合、かつ
                        //章単位で、小サイズ用紙用紙状態(出力向き)が縦方向、かつ
                        //章単位で、小サイズ用紙状態(印刷形式)が片面(表紙なし)、かつ
                        //章単位で、製本増し刷り状態が確定した値では無い場合、かつ
                        //章単位で、ページレイアウト順序が反転型左下から右方向の場合、
                        //ページレイアウト順序を 左下から右方向 に変換する。
                        //章単位で、章単位のページレイアウトが行(列指定)の場合、かつ
                        //章単位で、小サイズ用紙用紙状態(出力向き)が横方向、かつ
                        //章単位で、小サイズ用紙状態(印刷形式)が片面(表紙なし)、かつ
                        //章単位で、製本増し刷り状態が確定した値では無い場合、かつ
                        //章単位で、ページレイアウト順序が反転型左上から右方向の場合、
                        //ページレイアウト順序を 左上から右方向 に変換する。
                        //章単位で、章単位のページレイアウトが行(列指定)の場合、かつ
                        //章単位で、小サイズ用紙用紙状態(出力向き)が横方向、かつ
                        //章単位で、小サイズ用紙状態(印刷形式)が片面(表紙なし)、かつ
                        //章単位で、製本増し刷り状態が確定した値では無い場合、かつ
                        //章単位で、ページレイアウト順序が反転型左下から右方向の場合、
                        //ページレイアウト順序を 左下から右方向 に変換する。
                        if (pageLayout == DtPageLayout.RowColumn)
                        {
                            // The action depends on which attribute changed. An orientation change
                            // re-optimizes the current order, a layout change picks a fresh
                            // default, and any other change leaves a RowColumn order as it is.
                            if (i_changedAttribute.AttributeID == DtAttribute.PaperOrient)
                            {
                                // OPT2[E-BE] 小サイズ確定前(0 or 2)の場合、変更が無くてもチェックに入るため、
                                // 小サイズ状態(印刷形式)もチェックおよび反転判定を行うようにする
                                DtPageLayoutOrder? pageLayoutOrderKey = CDtPrintSettingsUtility.OptimizePageLayoutOrder(paperOrient, printStyle, pageLayout, pageLayoutOrder);
                                if (pageLayoutOrderKey.HasValue)
                                {
                                    pageLayoutOrder = pageLayoutOrderKey.Value;
                                    isAdjust = true;
                                }
                            }
                            else if (i_changedAttribute.AttributeID == DtAttribute.PageLayout)
                            {
                                // For booklet printing the orientation is swapped before the
                                // default is chosen. Example: booklet with Portrait is treated as
                                // Landscape and yields UpperFromLowerLeft, while one-sided
                                // Portrait yields AcrossFromUpperLeft.
                                if (printStyle == DtPrintStyle.Booklet)
                                {
                                    if (paperOrient == DtPaperOrient.Portrait)
                                    {
                                        paperOrient = DtPaperOrient.Landscape;
                                    }
                                    else if (paperOrient == DtPaperOrient.Landscape)
                                    {
                                        paperOrient = DtPaperOrient.Portrait;
                                    }
                                }

                                // 縦方向を最優先にする。
                                if (paperOrient == DtPaperOrient.Portrait)
                                {
                                    pageLayoutOrder = DtPageLayoutOrder.AcrossFromUpperLeft;
                                    isAdjust = true;
                                }
                                else if (paperOrient == DtPaperOrient.Landscape)
                                {
                                    // Reached for Landscape. Any other orientation, such as None,
                                    // sets no order here, and because the next rule excludes
                                    // RowColumn, nothing is written.
                                    pageLayoutOrder = DtPageLayoutOrder.UpperFromLowerLeft;
                                    isAdjust = true;
                                }
                            }
                        }
                    }

                    // RowColumn never matches this rule, so a RowColumn order that no earlier rule
                    // adjusted is left as it is.
                    if (!isAdjust)
                    {
                        //章単位で、章単位のページレイアウトが単一ページ、行(列指定)のどちらかではない場合、常に下から左の値に変換する。
                        if (pageLayout != DtPageLayout.OneUp
                            && pageLayout != DtPageLayout.RowColumn)
                        {
                            pageLayoutOrder = DtPageLayoutOrder.UpperFromLowerLeft;
                            isAdjust = true;
                        }
                    }

                    if (isAdjust)
                    {
                        // Written to the chapter even if it had no order of its own before, which
                        // gives the chapter its own PageLayoutOrder entry.
                        io_chapterPrintSettings.SetValue(DtAttribute.PageLayoutOrder, pageLayoutOrder);
                    }
                }
            }
            finally
            {
            }
        }

        //==========================================
        // 丸め可能なデータであるかの判定処理クラス。
        //==========================================
        /// <summary>
        /// 現在設定されている属性が利用可能かを判定する。
        /// </summary>
        /// <param name="i_documentPrintSettings">属性情報クラス</param>
        /// <returns>現在設定されている属性値が利用可能である場合はtrue</returns>
        public override bool IsValidDocumentAttribute(IDtPrintSettings i_documentPrintSettings)
        {
            // Starts true; the OneUp check runs only if the base check for the document target
            // passes.
            bool isValid = true;

            try
            {
                if (isValid)
                {
                    isValid = IsValidAttribute(DtAttributeTarget.Document, i_documentPrintSettings);
                }

                if (isValid)
                {
                    // 単一ページの場合は常に左から右(LtoR)とする。
                    DtPageLayout pageLayout = (DtPageLayout)i_documentPrintSettings.GetValue(DtAttribute.PageLayout);
                    // A OneUp layout makes the order not usable, whatever its value.
                    if (pageLayout == DtPageLayout.OneUp)
                    {
                        isValid = false;
                    }
                }
            }
            finally
            {
            }

            return isValid;
        }

        /// <summary>
        /// 現在設定されている属性が利用可能かを判定する。
        /// </summary>
        /// <param name="i_documentPrintSettings">文書単位の属性情報クラス</param>
        /// <param name="i_chapterPrintSettings">章単位の属性情報クラス</param>
        /// <returns>現在設定されている属性値が利用可能である場合はtrue</returns>
        public override bool IsValidChapterAttribute(IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_chapterPrintSettings)
        {
            bool isValid = true;

            try
            {
                if (isValid)
                {
                    // The base check uses the chapter target but receives only the document
                    // settings.
                    isValid = IsValidAttribute(DtAttributeTarget.Chapter, i_documentPrintSettings);
                }

                if (isValid)
                {
                    // 単一ページの場合は常に左から右(LtoR)とする。
                    DtPageLayout pageLayout = (DtPageLayout)i_documentPrintSettings.GetValue(DtAttribute.PageLayout);
                    // The chapter's own layout overrides the document's. Example: a OneUp document
                    // with a RowColumn chapter is valid; a RowColumn document with a OneUp chapter
                    // is not.
                    if (i_chapterPrintSettings.IsExistAttribute(DtAttribute.PageLayout))
                    {
                        pageLayout = (DtPageLayout)i_chapterPrintSettings.GetValue(DtAttribute.PageLayout);
                    }
                    if (pageLayout == DtPageLayout.OneUp)
                    {
                        isValid = false;
                    }
                }
            }
            finally
            {
            }

            return isValid;
        }
    }
}
