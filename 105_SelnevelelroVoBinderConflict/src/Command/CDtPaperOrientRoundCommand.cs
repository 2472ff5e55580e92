/*
 * Recomputes the paper-orientation attribute of document and chapter print settings after another
 * attribute has changed while conflicts are being resolved. It relies on state from the
 * CDtRoundCommand base class: FirstPageSize, DefaultSettings, ChangedHistory, CurrentDevice,
 * PrintMode and IsValidAttribute. The document method reads the current orientation, adjusts it
 * according to which attribute changed, and writes it back. The three chapter methods either
 * remove the chapter orientation so that the document value applies, or set it explicitly; with
 * mixed paper they flip it when the chapter paper is not the mixed paper's large component. The
 * two IsValid methods return whether rounding should run for the given settings, and a private
 * helper tests chapter paper against both mixed-paper components.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    using Convert = System.Convert;
    /// <summary>
    /// 用紙方向の端数調整Commandクラスです。<br />
    /// <br />
    /// 印刷用語：用紙方向の端数丸め<br />
    /// </summary>
    internal class CDtPaperOrientRoundCommand : CDtRoundCommand
    {
        #region Private Constant
        /// <summary>
        /// 用紙未使用を表す用紙ID。
        /// </summary>
        private const int NO_PAPER_ID = 0;
        #endregion

        #region Protected Property
        /// <summary>
        /// 属性IDを取得する。<br />
        /// <br />
        /// このCommandクラスが担当する属性のIDを返します。<br />
        /// </summary>
        protected override DtAttribute AttributeID { get { return DtAttribute.PaperOrient; } }
        #endregion

        #region Constructer
        /// <summary>
        /// 用紙方向端数調整Commandクラスのインスタンスを初期化する。<br />
        /// </summary>
        /// <param name="i_parameter">端数調整Commandクラスが
        /// コンフリクト解消に使用する共有パラメータ。</param>
        public CDtPaperOrientRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        { }
        #endregion

        #region Public Method
        /// <summary>
        /// 文書印刷設定の属性変更によって変更が必要な文書属性値を端数化する。<br />
        /// <br />
        /// 処理の概要：用紙サイズが未使用に変更された場合の用紙方向決定。<br />
        ///            綴じ方向が変更された場合の用紙方向反転。<br />
        ///            印刷スタイルが変更された場合の用紙方向反転。<br />
        /// </summary>
        /// <param name="i_documentAlternative">属性値端数化時に使用した
        ///                                     属性値代替情報。</param>
        /// <param name="i_changedAttribute">印刷設定に反映する変更属性。</param>
        /// <param name="io_documentPrintSettings">印刷設定に反映する変更属性を
        ///                                        反映される前の文書印刷設定。
        ///               （引数で渡される変更属性で他属性の値が
        ///                 書き換わっている場合がある。）</param>
        public override void RoundDocumentValueByOtherAttributeModification(
            CDtAttributeAlternativeDocument i_documentAlternative,
            CDtAttributeData i_changedAttribute,
            ref IDtPrintSettings io_documentPrintSettings)
        {
            // The orientation is read before the switch and written back after it on every path,
            // so any changed attribute the switch does not handle simply rewrites the setting with
            // the value it already had.
            try
            {
                // 端数丸め対象属性の値を文書印刷設定から取得
                DtPaperOrient currentValue =
                    (DtPaperOrient)io_documentPrintSettings.GetValue(
                                                            DtAttribute.PaperOrient);

                // Only PaperSize, BindingLocation and PrintStyle can alter currentValue here; each
                // case derives the new value from the settings as they were before the changed
                // attribute is applied.
                switch (i_changedAttribute.AttributeID)
                {
                    // 用紙サイズ
                    case DtAttribute.PaperSize:
                        // 印刷用紙属性の変更後の値が未使用の場合
                        if ((int)i_changedAttribute.Value == NO_PAPER_ID)
                        {
                            // 第1ページの用紙サイズ情報が有る場合
                            if (FirstPageSize != null)
                            {
                                // 第1ページの用紙サイズの幅が高さより大きい場合
                                if (FirstPageSize.Value.Width > FirstPageSize.Value.Height)
                                {
                                    // 用紙方向に長手を設定
                                    currentValue = DtPaperOrient.Landscape;
                                }
                                else
                                {
                                    // 用紙方向に短手を設定
                                    currentValue = DtPaperOrient.Portrait;
                                }
                            }
                            else
                            {
                                // With no first-page size, the fallback is
                                // DefaultSettings.PaperOrient, not the orientation already in the
                                // document settings.
                                currentValue = DefaultSettings.PaperOrient;
                            }
                        }
                        // A non-zero new paper size leaves the orientation as read, so only a
                        // switch to "no paper" (ID 0) recalculates it here.
                        break;

                    // 綴じ方向
                    case DtAttribute.BindingLocation:
                        // 文書印刷設定から用紙方向取得
                        DtPaperOrient orgValue =
                            (DtPaperOrient)io_documentPrintSettings.GetValue(
                                                            DtAttribute.PaperOrient);

                        // 用紙方向が縦の場合
                        if (orgValue == DtPaperOrient.Portrait)
                        {
                            // 用紙方向を横に変更
                            currentValue = DtPaperOrient.Landscape;
                        }
                        // 用紙方向が横の場合
                        else if (orgValue == DtPaperOrient.Landscape)
                        {
                            // 用紙方向を縦に変更
                            currentValue = DtPaperOrient.Portrait;
                        }
                        // A binding-location change flips Portrait and Landscape whatever the new
                        // binding value is; any orientation other than those two passes through
                        // unchanged.
                        break;

                    // 印刷スタイル
                    case DtAttribute.PrintStyle:
                        // 片面
                        bool isOneSideDuplex = false;

                        // 文書用紙が未使用ではない場合、
                        if ((int)io_documentPrintSettings.GetValue(
                                            DtAttribute.PaperSize)
                                   != NO_PAPER_ID)
                        {
                            // コンフリクト解消時の値履歴に印刷スタイルの値履歴があり、
                            // 変更前が片面、変更後が片面でない もしくは
                            // 変更前が片面でない、変更後が片面
                            if (ChangedHistory.Any(element =>
                                                element.AttributeID == DtAttribute.PrintStyle))
                            {
                                // First gives the earliest PrintStyle entry and Last the latest,
                                // so only the overall before-to-after transition counts; for
                                // example Booklet then OneSide then Booklet again yields before
                                // Booklet and after Booklet, and no flip.
                                CDtBeforeAfterAttributeValue beforeValue = ChangedHistory.First(
                                        element => element.AttributeID == DtAttribute.PrintStyle);
                                // When the history holds a single PrintStyle entry, First and Last
                                // return the same element, so its own before and after values are
                                // compared.
                                CDtBeforeAfterAttributeValue afterValue = ChangedHistory.Last(
                                        element => element.AttributeID == DtAttribute.PrintStyle);

                                // This is an exclusive-or on "is Booklet": a flip is needed
                                // exactly when the earliest before-value and the latest
                                // after-value disagree about being Booklet, for example OneSide to
                                // Booklet, or Booklet to TwoSide.
                                if ((((DtPrintStyle)beforeValue.BeforeValue == DtPrintStyle.Booklet)
                                            && ((DtPrintStyle)afterValue.AfterValue != DtPrintStyle.Booklet)) 
                                        || (((DtPrintStyle)beforeValue.BeforeValue != DtPrintStyle.Booklet)
                                            && ((DtPrintStyle)afterValue.AfterValue == DtPrintStyle.Booklet)))
                                {
                                    // The flag is set only when the document paper ID is non-zero
                                    // and the history contains a PrintStyle entry; without such an
                                    // entry no flip happens even though PrintStyle is the changed
                                    // attribute.
                                    isOneSideDuplex = true;
                                }
                            }
                        }

                        // The flip below re-reads the document orientation rather than reusing
                        // currentValue; both hold the same value at this point.
                        if (isOneSideDuplex)
                        {
                            // 文書印刷設定から用紙方向取得
                            DtPaperOrient orgValueBooklet =
                                (DtPaperOrient)io_documentPrintSettings.GetValue(
                                                                DtAttribute.PaperOrient);

                            // 用紙方向が縦の場合
                            if (orgValueBooklet == DtPaperOrient.Portrait)
                            {
                                // 用紙方向を横に変更
                                currentValue = DtPaperOrient.Landscape;
                            }
                            // 用紙方向が横の場合
                            else if (orgValueBooklet == DtPaperOrient.Landscape)
                            {
                                // 用紙方向を縦に変更
                                currentValue = DtPaperOrient.Portrait;
                            }
                        }
                        // As with binding location, an orientation that is neither Portrait nor
                        // Landscape is kept as it is.
                        break;

                    // Every other changed attribute leaves the orientation unchanged.
                    default:
                        break;
                }

                // 端数化した用紙方向を印刷設定にセットする。
                io_documentPrintSettings.SetValue(
                                    DtAttribute.PaperOrient, currentValue);
            }
            finally
            {
            }

        }

        /// <summary>
        /// 文書印刷設定の属性変更によって変更が必要な章印刷設定値を端数化する。<br />
        /// <br />
        /// 処理の概要：章用紙が未使用の場合、章用紙(用紙方向)を解消する。<br />
        /// </summary>
        /// <param name="i_chapterAlternative">属性値の変更時に端数化の対象となった
        ///                                    属性の属性変更前代替値。</param>
        /// <param name="i_documentPrintSettings">章印刷設定以外に反映されているLマーク印刷設定。</param>
        /// <param name="io_chapterPrintSettings">属性端数化対象章の
        ///                                        章印刷設定。</param>
        public override void RoundChapterValueByNonDeviceCapability(
            CDtAttributeAlternativeChapter i_chapterAlternative,
            IDtPrintSettings i_documentPrintSettings,
            ref IDtPrintSettings io_chapterPrintSettings)
        {
            // Removes the chapter orientation so the document value applies, but only when the
            // attribute check passes and the chapter carries no PaperSize attribute of its own.
            try
            {
                // The flag starts as true so that the first check always runs; each later step
                // runs only if the earlier ones passed.
                bool isNeedChange = true;

                // 属性端数化の前提となる属性が
                // 属性値の変更前から変更後も使用可能値状態(有効な値)を保っているなら
                if (isNeedChange == true)
                {
                    // The check uses the Chapter target but is given the document settings; a
                    // false result skips the removal entirely.
                    isNeedChange = IsValidAttribute(DtAttributeTarget.Chapter,
                                                    i_documentPrintSettings);
                }

                // This tests whether the PaperSize attribute is present, not its value: a chapter
                // PaperSize that is present with ID 0 keeps its orientation in this method.
                if (isNeedChange == true)
                {
                    // 章用紙が未使用の場合
                    if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PaperSize) == false)
                    {
                        // 文書印刷設定から取得した属性値に端数化する。
                        io_chapterPrintSettings.RemoveAttribute(DtAttribute.PaperOrient);
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// 文書印刷設定の属性変更によって変更が必要な章印刷設定値を端数化する。<br />
        /// <br />
        /// 処理の概要：綴じ方向が変更され、章印刷設定に綴じ方向がない場合、章用紙(用紙方向)を解消。<br />
        ///            用紙サイズ・用紙方向・混載用紙以外が変更された場合、<br />
        ///                               章用紙が混載用紙の子用紙に含まれなければ用紙方向を解消。<br />
        ///            用紙サイズ・用紙方向・混載用紙が変更された場合、章用紙の用紙方向を決定。<br />
        /// </summary>
        /// <param name="i_changedAttribute">属性値の変更で、
        ///                                 端数化が必要になった変更属性。</param>
        /// <param name="i_documentPrintSettings">章印刷設定以外に反映されているLマーク印刷設定。</param>
        /// <param name="io_chapterPrintSettings">属性端数化対象章の章印刷設定。</param>
        public override void RoundChapterValueByDocuemntAttributeModification(
            CDtAttributeData i_changedAttribute,
            IDtPrintSettings i_documentPrintSettings,
            ref IDtPrintSettings io_chapterPrintSettings)
        {
            // There are three branches: a binding-location change; a change to anything other than
            // PaperSize, PaperOrient or LargePaperWidth; and a change to one of those three, which
            // recomputes the chapter orientation rather than just clearing it.
            try
            {
                // 綴じ方向が変更された場合
                if (i_changedAttribute.AttributeID == DtAttribute.BindingLocation)
                {
                    // 章印刷設定に綴じ方向の設定がない場合
                    if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.BindingLocation) == false)
                    {
                        // 章印刷設定の用紙方向を解消
                        if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PaperOrient))
                        {
                            // The orientation is cleared only for chapters that inherit binding
                            // from the document; a chapter with its own BindingLocation keeps its
                            // orientation.
                            io_chapterPrintSettings.RemoveAttribute(DtAttribute.PaperOrient);
                        }
                    }
                }
                else if ((i_changedAttribute.AttributeID != DtAttribute.PaperSize)
                    && (i_changedAttribute.AttributeID != DtAttribute.PaperOrient)
                    && (i_changedAttribute.AttributeID != DtAttribute.LargePaperWidth))
                {
                    // 通知された変更属性に用紙サイズ属性、用紙方向属性以外が含まれている場合、
                    // 章印刷設定が用紙方向を保持しているか
                    if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PaperOrient) == true)
                    {
                        // 文書印刷設定の用紙属性を取得
                        int documentPaperID =
                            (int)i_documentPrintSettings.GetValue(
                                                            DtAttribute.PaperSize);
                        // A chapter orientation survives this branch only when the document paper
                        // is mixed and the chapter paper equals one of its fixed component sizes;
                        // the helper throws for a non-mixed ID, which is why the mixed check comes
                        // first.
                        bool isDocumentMixedPaper =
                            CDtMixedPaperInformation.IsMixedPaper(documentPaperID);

                        // 文書印刷設定の用紙属性が混載用紙の場合
                        if (isDocumentMixedPaper)
                        {
                            // 章印刷設定の用紙属性が文書印刷設定の用紙属性となった混載用紙の子用紙に
                            // 含まれているか
                            bool isExist =
                                this.isChapterPaperInComponentMixedPaper(
                                                documentPaperID, io_chapterPrintSettings);

                            // 含まれていない場合
                            if (isExist == false)
                            {
                                // 文書印刷設定から取得した属性値に端数化する。
                                io_chapterPrintSettings.RemoveAttribute(DtAttribute.PaperOrient);
                            }
                        }
                        // 文書印刷設定の用紙属性が混載用紙ではない場合
                        else
                        {
                            // 文書印刷設定から取得した属性値に端数化する。
                            io_chapterPrintSettings.RemoveAttribute(DtAttribute.PaperOrient);
                        }
                    }
                }
                else
                {
                    // 章用紙と文書用紙は別で設定する。
                    // 章用紙が未使用の場合、章用紙(用紙方向)を解消
                    if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PaperSize) == false)
                    {
                        // The existence check avoids calling RemoveAttribute when the chapter has
                        // no orientation to clear.
                        if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PaperOrient))
                        {
                            // A chapter without its own paper size must not keep its own
                            // orientation, so the document orientation applies.
                            io_chapterPrintSettings.RemoveAttribute(DtAttribute.PaperOrient);
                        }
                    }
                    else
                    {
                        // 文書印刷設定の用紙方向が必ず設定されている前提
                        // 必ず使用可能値状態である文書印刷設定の用紙サイズを取得
                        int documentPaperID =
                            (int)i_documentPrintSettings.GetValue(
                                                        DtAttribute.PaperSize);
                        // The mixed-paper test decides between deriving the chapter orientation
                        // from the document orientation (mixed) and filling it only for a chapter
                        // paper ID of 0 (not mixed).
                        bool isDocumentMixedPaper =
                            CDtMixedPaperInformation.IsMixedPaper(documentPaperID);

                        // 文書印刷設定の用紙属性が混載用紙の場合
                        if (isDocumentMixedPaper)
                        {
                            // 必ず使用可能値状態である文書印刷設定の用紙方向を取得
                            DtPaperOrient documentPaperOrient =
                                (DtPaperOrient)i_documentPrintSettings.GetValue(
                                                        DtAttribute.PaperOrient);
                            // 必ず使用可能値である章印刷設定の用紙サイズを取得
                            int chapterPaperID =
                                (int)io_chapterPrintSettings.GetValue(
                                                        DtAttribute.PaperSize);

                            // 混載用紙の親用紙より長い方が長手かつ長辺が親用紙と一致する用紙
                            int fixedPaperSize =
                                CDtConflictUtility.GetFixedPaperSizeID(
                                    this.CurrentDevice, documentPaperID, DtComponentMixedPaper.LargePaper);

                            // 混載用紙の親用紙が縦長横長と違うかを調べる
                            bool isSamePaperOrient =
                                CDtMixedPaperInformation.IsSamePaperOrient(documentPaperID);

                            // This default is only a placeholder; both branches below assign the
                            // real value.
                            DtPaperOrient fixedPaperOrient = default(DtPaperOrient);

                            // 混載用紙の親用紙が縦長横長が同じではない かつ 章用紙のサイズが親用紙と同じではない場合
                            if ((isSamePaperOrient == false)
                                && (fixedPaperSize != chapterPaperID))
                            {
                                // 用紙方向が横の場合
                                if (documentPaperOrient.Equals(DtPaperOrient.Landscape))
                                {
                                    // 用紙方向を縦に変更
                                    fixedPaperOrient = DtPaperOrient.Portrait;
                                }
                                // 用紙方向が横以外の場合
                                else
                                {
                                    // 用紙方向を横に変更
                                    fixedPaperOrient = DtPaperOrient.Landscape;
                                }
                            }
                            else
                            {
                                // The document orientation is kept when the mixed paper's
                                // components share an orientation or the chapter paper is the
                                // large component; for example, with a Landscape document,
                                // differing components and a chapter paper that is not the large
                                // one, the chapter gets Portrait instead.
                                fixedPaperOrient = documentPaperOrient;
                            }

                            // 章印刷設定に用紙方向を上書き
                            io_chapterPrintSettings.SetValue(
                                        DtAttribute.PaperOrient, fixedPaperOrient);
                        }
                        // 文書印刷設定の用紙属性が混載用紙ではない場合
                        else
                        {
                            // 章印刷設定の用紙サイズが未使用の場合
                            int paperID = (int)io_chapterPrintSettings.GetValue(DtAttribute.PaperSize);
                            // Only chapter paper ID 0 triggers a write; a non-zero chapter paper
                            // leaves any existing chapter orientation untouched in this branch.
                            if (paperID == NO_PAPER_ID)
                            {
                                // Without a first-page size, this fallback takes the document
                                // orientation, whereas the document-level method falls back to
                                // DefaultSettings.
                                DtPaperOrient paperOrient = default(DtPaperOrient);

                                // 第1ページの用紙サイズ情報が有る場合
                                if (FirstPageSize != null)
                                {
                                    // 第1ページの用紙サイズの幅が高さより大きい場合
                                    if (FirstPageSize.Value.Width > FirstPageSize.Value.Height)
                                    {
                                        // 用紙方向に長手を設定
                                        paperOrient = DtPaperOrient.Landscape;
                                    }
                                    else
                                    {
                                        // 用紙方向に短手を設定
                                        paperOrient = DtPaperOrient.Portrait;
                                    }
                                }
                                else
                                {
                                    // 文書印刷設定から用紙方向を取得
                                    paperOrient = (DtPaperOrient)i_documentPrintSettings.GetValue(
                                                                    DtAttribute.PaperOrient);
                                }

                                // 章印刷設定に用紙方向を上書き
                                io_chapterPrintSettings.SetValue(
                                            DtAttribute.PaperOrient, paperOrient);
                            }
                        }
                    }
                }
            }
            finally
            {
            }

        }

        /// <summary>
        /// 文書印刷設定の属性変更によって変更が必要な章印刷設定値を端数化する。<br />
        /// <br />
        /// 処理の概要：章用紙が使用されている場合、章用紙の用紙方向を決定する。<br />
        ///            章用紙が未使用の場合、章用紙(用紙方向)を解消する。<br />
        /// ※混載用紙の場合、混載用紙の親用紙と章用紙が同一サイズでなければ<br />
        /// 用紙方向を反転する。<br />
        /// </summary>
        /// <param name="i_chapterAlternative">属性値の変更時に端数化の対象となった
        ///                                    属性の属性変更前代替値。</param>
        /// <param name="i_changedAttribute">属性値の変更で、
        ///                                 端数化が必要になった変更属性。</param>
        /// <param name="i_documentPrintSettings">章印刷設定以外に反映されているLマーク印刷設定。</param>
        /// <param name="io_chapterPrintSettings">属性端数化対象章の章印刷設定。</param>
        public override void RoundChapterValueByOtherAttributeModification(
            CDtAttributeAlternativeChapter i_chapterAlternative,
            CDtAttributeData i_changedAttribute,
            IDtPrintSettings i_documentPrintSettings,
            ref IDtPrintSettings io_chapterPrintSettings)
        {
            // After this method the chapter holds an explicit orientation whenever it has a paper
            // size, except when the document paper is not mixed, the chapter paper is non-zero and
            // the chapter already has its own orientation, which is kept; a chapter without a
            // paper size always loses its orientation.
            try
            {
                // 章用紙が使用されている場合
                if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PaperSize))
                {
                    // 必ず使用可能値状態である文書印刷設定の用紙属性を取得
                    DtPaperOrient fixedPaperOrient = default(DtPaperOrient);
                    // The document paper ID is read only once the chapter is known to have its own
                    // paper size, because it is used only to choose the mixed or non-mixed path.
                    int documentPaperID = (int)i_documentPrintSettings.GetValue(
                                                        DtAttribute.PaperSize);
                    // The mixed case always overwrites the chapter orientation; the non-mixed case
                    // writes only for chapter paper ID 0 or a missing orientation.
                    bool isDocumentMixedPaper =
                        CDtMixedPaperInformation.IsMixedPaper(documentPaperID);

                    // 文書印刷設定の用紙属性が混載用紙の場合
                    if (isDocumentMixedPaper)
                    {
                        // 必ず使用可能値状態である文書印刷設定の用紙方向を取得
                        DtPaperOrient documentPaperOrient =
                                (DtPaperOrient)i_documentPrintSettings.GetValue(
                                                            DtAttribute.PaperOrient);

                        // The document orientation is the starting value and is flipped only when
                        // the mixed components differ in orientation and the chapter paper is not
                        // the large component, which gives the same result as the corresponding
                        // branch of RoundChapterValueByDocuemntAttributeModification.
                        fixedPaperOrient = documentPaperOrient;

                        // 混載用紙の親用紙より長い方が長手かつ長辺が親用紙と一致する用紙
                        int fixedPaperSize =
                            CDtConflictUtility.GetFixedPaperSizeID(
                                this.CurrentDevice, documentPaperID, DtComponentMixedPaper.LargePaper);

                        // 混載用紙の親用紙が縦長横長と違うかを調べる
                        bool isSamePaperOrient =
                            CDtMixedPaperInformation.IsSamePaperOrient(documentPaperID);

                        // When both components share an orientation, the chapter paper is not read
                        // at all and the document orientation is used unchanged.
                        if (isSamePaperOrient == false)
                        {
                            // 必ず使用可能値状態である章印刷設定の用紙属性を取得
                            int chapterPaperID =
                                (int)io_chapterPrintSettings.GetValue(
                                                        DtAttribute.PaperSize);

                            // 章用紙のサイズが親用紙と同じではない場合
                            if (fixedPaperSize != chapterPaperID)
                            {
                                // 用紙方向が横の場合
                                if (documentPaperOrient.Equals(DtPaperOrient.Landscape))
                                {
                                    // 用紙方向を縦に変更
                                    fixedPaperOrient = DtPaperOrient.Portrait;
                                }
                                // 用紙方向が横以外の場合
                                else
                                {
                                    // 用紙方向を横に変更
                                    fixedPaperOrient = DtPaperOrient.Landscape;
                                }
                            }
                        }
                        // 章印刷設定に用紙方向を上書き
                        io_chapterPrintSettings.SetValue(
                                        DtAttribute.PaperOrient, fixedPaperOrient);
                    }
                    // 文書印刷設定の用紙属性が混載用紙ではない場合
                    else
                    {
                        // 章印刷設定の用紙サイズが未使用の場合
                        int chapterPaperID = 
                            (int)io_chapterPrintSettings.GetValue(
                                                    DtAttribute.PaperSize);
                        // A chapter paper ID of 0 gets an orientation from the first-page shape,
                        // or from DefaultSettings when no first-page size is known.
                        if (chapterPaperID == NO_PAPER_ID)
                        {
                            // 第1ページの用紙サイズ情報が有る場合
                            if (FirstPageSize != null)
                            {
                                // 第1ページの用紙サイズの幅が高さより大きい場合
                                Size firstPageSize = FirstPageSize.Value;
                                // Only a strictly wider page counts as Landscape; a square page
                                // such as 100 by 100 gives Portrait, matching the
                                // width-greater-than-height test used elsewhere in this class.
                                if (firstPageSize.Height < firstPageSize.Width)
                                {
                                    // 用紙方向に長手を設定
                                    fixedPaperOrient = DtPaperOrient.Landscape;
                                }
                                else
                                {
                                    // 用紙方向に短手を設定
                                    fixedPaperOrient = DtPaperOrient.Portrait;
                                }
                            }
                            else
                            {
                                // エラー処理なし。
                                fixedPaperOrient = DefaultSettings.PaperOrient;
                            }
                            // 章印刷設定に用紙方向を上書き
                            io_chapterPrintSettings.SetValue(
                                        DtAttribute.PaperOrient, fixedPaperOrient);
                        }
                        else
                        {
                            // 章印刷設定の用紙方向が未設定の場合
                            if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.PaperOrient)
                                                                == false)
                            {
                                // 文書印刷設定の用紙方向を取得し章印刷設定に用紙方向を上書き
                                DtPaperOrient paperOrient =
                                    (DtPaperOrient)i_documentPrintSettings.GetValue(
                                                                    DtAttribute.PaperOrient);
                                // An orientation the chapter already has is kept; the document
                                // value is copied only to fill a missing one.
                                io_chapterPrintSettings.SetValue(
                                                DtAttribute.PaperOrient, paperOrient);
                            }
                        }
                    }
                }
                else
                {
                    // 章用紙が未使用の場合、章用紙(用紙方向)を解消
                    io_chapterPrintSettings.RemoveAttribute(DtAttribute.PaperOrient);
                }
            }
            finally
            {
            }

        }
        #endregion

        #region Protected Method
        /// <summary>
        /// 端数調整を行う必要がある文書属性が設定されているか判定する。<br />
        /// <br />
        /// 処理概要：文書用紙属性が未使用属性になっていないか<br />
        /// </summary>
        /// <param name="i_documentPrintSettings">端数調整を行うかを判定する文書印刷設定。</param>
        /// <returns>端数調整を行う場合にtrue。</returns>
        public override bool IsValidDocumentAttribute(
            IDtPrintSettings i_documentPrintSettings)
        {
            // The checks run as a chain in which each runs only while isValid is still true, so
            // the first failing check decides the result.
            bool isValid = true;
            // The try block wraps the whole chain, so an exception from a cast or a settings read
            // propagates to the caller, with no result returned.
            try
            {
                // 文書属性が使用可能値状態か
                if (isValid == true)
                {
                    // The base-class attribute check is applied with the Document target before
                    // the paper-specific test.
                    isValid = this.IsValidAttribute(DtAttributeTarget.Document,
                                                    i_documentPrintSettings);
                }

                // 文書用紙が未使用属性ではないか
                if (isValid == true)
                {
                    // The cast to int assumes the PaperSize value is stored as a boxed integer ID.
                    int currentValue =
                        (int)i_documentPrintSettings.GetValue(DtAttribute.PaperSize);

                    // A document paper ID of 0 means no paper is selected, so there is no
                    // orientation to adjust and the method returns false.
                    if (currentValue == NO_PAPER_ID)
                    {
                        // No further checks follow, so this false is final.
                        isValid = false;
                    }
                }
            }
            finally
            {
            }
            // It returns true only when both the base attribute check passed and the document
            // paper ID is non-zero.
            return isValid;
        }

        /// <summary>
        /// 端数調整を行う必要がある章属性が設定されているか判定する。<br />
        /// <br />
        /// 処理概要：章用紙が未使用属性になっていないか<br />
        ///           文書用紙属性が混載用紙ではないか<br />
        ///           文書印刷単位がZoomで章用紙がない場合に、<br />
        ///           文書の印刷設定が端数調整の対象となるか<br /> 
        /// </summary>
        /// <param name="i_documentPrintSettings">章属性の端数調整を行うかを判定する、
        ///                                       章印刷設定以外に反映されているLマーク印刷設定。</param>
        /// <param name="i_chapterPrintSettings">属性設定対象章の章印刷設定。</param>
        /// <returns>端数調整を行う場合にtrue。</returns>
        public override bool IsValidChapterAttribute(
            IDtPrintSettings i_documentPrintSettings,
            IDtPrintSettings i_chapterPrintSettings)
        {
            // As in the document check, each step runs only while all the earlier ones passed.
            bool isValid = true;
            // Exceptions from the settings reads or casts are not caught here and reach the
            // caller.
            try
            {
                // 章属性が使用可能値状態か
                if (isValid == true)
                {
                    // The Chapter target is checked against the document settings, not the chapter
                    // settings.
                    isValid = this.IsValidAttribute(DtAttributeTarget.Chapter,
                                                    i_documentPrintSettings);
                }

                // 章用紙が使用属性かつ未使用属性ではないか
                if (isValid == true)
                {
                    // 章印刷設定に章用紙属性が有る場合
                    if (i_chapterPrintSettings.IsExistAttribute(DtAttribute.PaperSize))
                    {
                        // 章用紙が未使用の場合
                        if ((int)i_chapterPrintSettings.GetValue(DtAttribute.PaperSize)
                                                        == NO_PAPER_ID)
                        {
                            // Only a chapter PaperSize that is present and equal to 0 fails here;
                            // a chapter with no PaperSize attribute passes this step.
                            isValid = false;
                        }
                    }
                }

                // 文書用紙属性が混載用紙ではないか
                if (isValid == true)
                {
                    // The document paper is read from the document settings whatever the chapter
                    // has set.
                    int currentValue = (int)i_documentPrintSettings.GetValue(
                                                        DtAttribute.PaperSize);
                    // Any mixed document paper makes the result false, whatever the print mode or
                    // chapter settings are.
                    bool isMixedPaper =
                        CDtMixedPaperInformation.IsMixedPaper(currentValue);
                    // This check runs before the print-mode block, so the later checks see only
                    // non-mixed document paper.
                    if (isMixedPaper == true)
                    {
                        // A mixed document paper ends the chain here with false.
                        isValid = false;
                    }
                }

                // The extra conditions below apply only in DtPrintMode.ApplicationMode and only to
                // chapters without their own PaperSize attribute; in all other cases the earlier
                // checks alone decide.
                if (isValid == true)
                {
                    // 文書印刷単位がZoomの場合
                    if (this.PrintMode == DtPrintMode.ApplicationMode)
                    {
                        // 章印刷設定に章用紙属性が無い場合
                        if (i_chapterPrintSettings.IsExistAttribute(DtAttribute.PaperSize)
                                                        == false)
                        {
                            // Such a chapter inherits the document paper, so the document paper ID
                            // is read and tested again.
                            int currentPaperID =
                                (int)i_documentPrintSettings.GetValue(DtAttribute.PaperSize);

                            // 文書用紙が混載用紙の場合
                            if (CDtMixedPaperInformation.IsMixedPaper(currentPaperID))
                            {
                                // A mixed document paper makes the result false at this point.
                                isValid = false;
                            }
                            else
                            {
                                // 用紙が未使用の場合
                                if (currentPaperID 
                                                == NO_PAPER_ID)
                                {
                                    // A chapter that inherits paper from a document with no paper
                                    // (ID 0) is not rounded.
                                    isValid = false;
                                }
                                else
                                {
                                    // 文書の印刷スタイルが片面以外の場合
                                    if ((DtPrintStyle)i_documentPrintSettings.GetValue(
                                                    DtAttribute.PrintStyle)
                                                        !=
                                        DtPrintStyle.OneSide)
                                    {
                                        // Any print style other than OneSide, such as Booklet,
                                        // makes the result false.
                                        isValid = false;
                                    }
                                    // ステープルが有効か
                                    else if ((DtStaple)i_documentPrintSettings.GetValue(
                                                        DtAttribute.Staple)
                                                                !=
                                        DtStaple.Off)
                                    {
                                        // Any staple value other than Off makes the result false.
                                        isValid = false;
                                    }
                                    // 穴あけが有効か
                                    else if ((DtHolePunch)i_documentPrintSettings.GetValue(
                                                        DtAttribute.HolePunch)
                                                                !=
                                        DtHolePunch.Off)
                                    {
                                        // Any hole-punch value other than Off makes the result
                                        // false.
                                        isValid = false;
                                    }
                                    // 文書折りが有効か
                                    else if ((DtFolding)i_documentPrintSettings.GetValue(
                                                        DtAttribute.Folding)
                                                                !=
                                        DtFolding.Off)
                                    {
                                        // Any folding value other than Off makes the result false.
                                        isValid = false;
                                    }
                                    else
                                    {
                                        // 文書先頭用紙強制給紙が有効な場合
                                        if (Convert.ToBoolean(
                                                        i_documentPrintSettings.GetValue(
                                                        DtAttribute.BackCover),
                                                        CultureInfo.InvariantCulture))
                                        {
                                            // These four Boolean settings are converted with
                                            // Convert.ToBoolean using the invariant culture, and
                                            // the first one that is true makes the result false.
                                            isValid = false;
                                        }
                                        // 文書先頭用紙挿入が有効な場合
                                        else if (Convert.ToBoolean(
                                            i_documentPrintSettings.GetValue(
                                                    DtAttribute.FrontCover),
                                                    CultureInfo.InvariantCulture))
                                        {
                                            // An enabled front cover makes the result false.
                                            isValid = false;
                                        }
                                        // 文書挿入紙強制給紙が有効な場合
                                        else if (Convert.ToBoolean(
                                            i_documentPrintSettings.GetValue(
                                                    DtAttribute.TabPaper),
                                                    CultureInfo.InvariantCulture))
                                        {
                                            // An enabled tab-paper setting makes the result false.
                                            isValid = false;
                                        }
                                        // 文書挿入紙が有効な場合
                                        else if (Convert.ToBoolean(
                                            i_documentPrintSettings.GetValue(
                                                    DtAttribute.InsertedSheet),
                                                    CultureInfo.InvariantCulture))
                                        {
                                            // An enabled inserted-sheet setting makes the result
                                            // false; true is returned only when every one of these
                                            // options is off.
                                            isValid = false;
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
            finally
            {
            }
            // It returns true only when every applicable check in the chain passed.
            return isValid;
        }
        #endregion

        /// <summary>
        /// It returns whether the chapter paper equals the fixed large-paper or small-paper size
        /// that the current device resolves for the given mixed paper; a non-mixed paper ID is
        /// rejected with an exception.
        /// </summary>
        private bool isChapterPaperInComponentMixedPaper(
                    int i_mixedPaperSize, IDtPrintSettings i_chapterPrintSettings)
        {
            // The result starts as false, so a chapter with no PaperSize attribute returns false.
            bool isIn = false;
            // The ArgumentException thrown below is not caught here and propagates to the caller.
            try
            {
                // 引数で渡された用紙が混載用紙ではない場合
                if (!CDtMixedPaperInformation.IsMixedPaper(i_mixedPaperSize))
                {
                    // The paper ID is passed as the ArgumentException parameter name, so it is
                    // shown in the exception's ParamName.
                    ArgumentException ex = new ArgumentException(
                        "指定用紙は混載用紙ではありません。",
                        i_mixedPaperSize.ToString(CultureInfo.InvariantCulture));
                    // Throwing here stops the method before any device lookup takes place.
                    throw (ex);
                }

                // 章印刷設定に章用紙が用意されている場合
                if (i_chapterPrintSettings.IsExistAttribute(DtAttribute.PaperSize))
                {
                    // 文書用紙属性と章用紙属性の用紙サイズの固定サイズを比較
                    int chapterPaperSize =
                        Convert.ToInt32(
                            i_chapterPrintSettings.GetValue(DtAttribute.PaperSize),
                            CultureInfo.InvariantCulture);
                    // The large component is compared first; the chapter paper is treated as
                    // contained until it fails both comparisons.
                    int firstFixedPaperID =
                        CDtConflictUtility.GetFixedPaperSizeID(
                            this.CurrentDevice, i_mixedPaperSize,
                            DtComponentMixedPaper.LargePaper);
                    // 混載用紙に含まれる場合
                    isIn = true;

                    // 混載用紙の親用紙に含まれない場合
                    if (!(chapterPaperSize == firstFixedPaperID))
                    {
                        // The small-component size is looked up only when the chapter paper did
                        // not match the large component.
                        int secondFixedPaperID =
                            CDtConflictUtility.GetFixedPaperSizeID(
                                this.CurrentDevice, i_mixedPaperSize,
                                DtComponentMixedPaper.SmallPaper);

                        // 混載用紙の子用紙にも含まれない場合
                        if (!(chapterPaperSize == secondFixedPaperID))
                        {
                            // どちらにも含まれない場合
                            isIn = false;
                        }
                    }
                }
            }
            finally
            {
            }
            // It returns true when the chapter paper ID matches either the large or the small
            // fixed size, and false otherwise.
            return isIn;
        }
    }
}
