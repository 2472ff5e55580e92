/*
 * Keeps the tab-paper attribute of document and chapter print settings consistent with the current
 * device and with the document's other settings. The round methods change settings in place. At
 * document level, TabPaper is set to false when the device lacks the tab-paper capability or
 * another document setting rules tab paper out. At chapter level, a chapter's own TabPaper entry
 * is removed rather than set to false. The validation methods apply largely the same conditions
 * without changing anything, and report whether tab paper may be offered for the document or a
 * chapter. Device queries go through CurrentDevice, and target checks go through IsValidAttribute,
 * both supplied by the base class.
 */
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;
using System;
using System.Globalization;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    using Convert = System.Convert;
    /// <summary>
    /// インデックス付用紙で指定設定の値を最適化するクラスです。
    /// </summary>
    internal class CDtIndexTabPaperRoundCommand : CDtTabPaperBaseRoundCommand
    {
        #region プロパティ

        /// <summary>
        /// 属性IDを取得します。
        /// </summary>
        protected override DtAttribute AttributeID
        {
            // Names DtAttribute.TabPaper as the attribute this command handles, the same key every
            // method below reads, sets or removes.
            get { return DtAttribute.TabPaper; }
        }

        #endregion プロパティ

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_parameter">丸め処理用のパラメータ設定</param>
        public CDtIndexTabPaperRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }

        #endregion コンストラクタ

        #region 最適化処理

        /// <summary>
        /// ドキュメントの指定設定の値を最適化を行います。
        /// </summary>
        /// <param name="i_documentAlternative">ドキュメント属性の最適化情報</param>
        /// <param name="io_documentPrintSettings">ドキュメントの印刷設定</param>
        public override void RoundDocumentValueByNonDeviceCapability(CDtAttributeAlternativeDocument i_documentAlternative, ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                #region 本属性を再度スキャンニングする条件

                // The stored value is an object, so it is converted with Convert.ToBoolean, which
                // accepts a boxed bool, a "True"/"False" string or a number (non-zero is true),
                // and yields false for null.
                Boolean isAllow = Convert.ToBoolean(io_documentPrintSettings.GetValue(DtAttribute.TabPaper), CultureInfo.InvariantCulture);
                if (isAllow)
                {
                    // This path checks only the device capability, and only when tab paper is
                    // currently on; staple, booklet, orientation, paper source and folding
                    // conflicts are handled in RoundDocumentValueByOtherAttributeModification.
                    Boolean isCheck = CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.TabPaperType);
                    if (isCheck == false)
                    {
                        // At document level the attribute is set to false rather than removed, so
                        // the document always keeps an explicit value for chapters to be compared
                        // against.
                        io_documentPrintSettings.SetValue(DtAttribute.TabPaper, false);
                    }
                }

                #endregion 本属性を再度スキャンニングする条件
            }
            finally
            {
            }
        }

        /// <summary>
        /// チャプターの指定設定の値を最適化を行います。
        /// </summary>
        /// <param name="i_chapterAlternative">チャプター属性の最適化情報</param>
        /// <param name="i_documentPrintSettings">ドキュメントの印刷設定</param>
        /// <param name="io_chapterPrintSettings">チャプターの印刷設定</param>
        public override void RoundChapterValueByNonDeviceCapability(CDtAttributeAlternativeChapter i_chapterAlternative, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings)
        {
            try
            {
                // Starts true so the guarded blocks below run in order, and each later block runs
                // only while every earlier check has passed.
                Boolean isCheck = true;

                #region ドキュメントの有効性を検証する条件

                if (isCheck)
                {
                    // If the document fails validation for the chapter target, the chapter
                    // settings are left untouched.
                    isCheck = this.IsValidAttribute(DtAttributeTarget.Chapter, i_documentPrintSettings);
                }

                #endregion ドキュメントの有効性を検証する条件

                #region ドキュメント属性と競合の場合は、値を消去する。

                if (isCheck)
                {
                    // Only a chapter that carries its own TabPaper entry is touched, and the entry
                    // is dropped only when the document value is false, so a chapter cannot enable
                    // tab paper that the document has disabled. Example: document false, chapter
                    // true gives a chapter with no TabPaper entry.
                    if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.TabPaper))
                    {
                        Boolean isAllow = Convert.ToBoolean(i_documentPrintSettings.GetValue(DtAttribute.TabPaper), CultureInfo.InvariantCulture);
                        if (isAllow == false)
                        {
                            io_chapterPrintSettings.RemoveAttribute(DtAttribute.TabPaper);
                        }
                    }
                }

                #endregion ドキュメント属性と競合の場合は、値を消去する。
            }
            finally
            {
            }
        }

        #endregion 最適化処理

        #region 関連最適化処理

        /// <summary>
        ///  ドキュメントの他の属性変更に伴い、指定設定の値を最適化を行います。
        /// </summary>
        /// <param name="i_documentAlternative">ドキュメント属性の最適化情報</param>
        /// <param name="i_changedAttribute">最適化対象の属性</param>
        /// <param name="io_documentPrintSettings">ドキュメントの印刷設定</param>
        public override void RoundDocumentValueByOtherAttributeModification(CDtAttributeAlternativeDocument i_documentAlternative, CDtAttributeData i_changedAttribute, ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                // Each following block runs only while no earlier condition has fired, so the
                // first conflict found skips all remaining GetValue reads and device queries.
                Boolean isChange = false;

                #region IndexTab機能変更条件

                //IndexTab機能を使用できない場合は強制変更
                if (isChange == false)
                {
                    Boolean isCheck = CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.TabPaperType);
                    if (isCheck == false)
                    {
                        isChange = true;
                    }
                }

                //IndexTab機能の使用が出来ない条件の場合は強制変更
                if (isChange == false)
                {
                    // Whether a given staple and hole-punch combination blocks index tabs is
                    // decided by the device, not by this class.
                    DtStaple type = (DtStaple)io_documentPrintSettings.GetValue(DtAttribute.Staple);
                    DtHolePunch hole = (DtHolePunch)io_documentPrintSettings.GetValue(DtAttribute.HolePunch);
                    if (CurrentDevice.IsIndexTabRestrict(type, hole))
                    {
                        isChange = true;
                    }
                }

                //Book印刷時は強制変更
                if (isChange == false)
                {
                    // Booklet printing alone is enough to turn tab paper off.
                    DtPrintStyle style = (DtPrintStyle)io_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                    if (style == DtPrintStyle.Booklet)
                    {
                        isChange = true;
                    }
                }

                //PaperOrient指定の強制変更
                if (isChange == false)
                {
                    // Portrait requires binding Up and Landscape requires binding Left; since &&
                    // binds tighter than ||, the unparenthesised second clause groups the same way
                    // as the first. Example: Landscape with binding Up forces tab paper off. Any
                    // other orientation value passes this check.
                    DtPaperOrient orient = (DtPaperOrient)io_documentPrintSettings.GetValue(DtAttribute.PaperOrient);
                    DtBindingLocation binding = (DtBindingLocation)io_documentPrintSettings.GetValue(DtAttribute.BindingLocation);
                    if ((orient == DtPaperOrient.Portrait && binding != DtBindingLocation.Up) ||
                         orient == DtPaperOrient.Landscape && binding != DtBindingLocation.Left)
                    {
                        isChange = true;
                    }
                }

                //PaperSourceの強制変更
                if (isChange == false)
                {
                    // A paper source of 0 forces tab paper off here, whereas
                    // IsValidDocumentAttribute lets 0 pass without consulting the tab data
                    // manager.
                    Int32 paperSource = (Int32)io_documentPrintSettings.GetValue(DtAttribute.PaperSource);
                    if (paperSource == 0)
                    {
                        isChange = true;
                    }
                    else
                    {
                        // A non-zero paper source must be one that CDtTabDataManager reports as
                        // able to supply tab paper.
                        Boolean isAvailable = CDtTabDataManager.IsAvailableTabPaper(paperSource);
                        if (isAvailable == false)
                        {
                            isChange = true;
                        }
                    }
                }

                //SquareStapleの強制変更
                if (isChange == false)
                {
                    // The three square staple positions force tab paper off even if the device's
                    // restriction check above did not object to them.
                    DtStaple type = (DtStaple)io_documentPrintSettings.GetValue(DtAttribute.Staple);
                    switch (type)
                    {
                        case DtStaple.SquareOnPortrait:
                        case DtStaple.SquareOnLandscape:
                        case DtStaple.SquareOnBound:
                            isChange = true;
                            break;

                        default:
                            break;
                    }
                }

                //折り処理が設定されているときは強制変更
                if (isChange == false)
                {
                    // Any of these four folding modes rules out tab paper; all other folding
                    // values, including no folding, pass.
                    switch ((DtFolding)io_documentPrintSettings.GetValue(DtAttribute.Folding))
                    {
                        case DtFolding.OuterThreeFold:
                        case DtFolding.TwoFold:
                        case DtFolding.ZFold:
                        case DtFolding.CFold:
                            isChange = true;
                            break;
                        default:
                            break;
                    }
                }

                //属性を強制的に変更
                if (isChange)
                {
                    // The only write in this method: it can turn tab paper off but never on, and
                    // when no condition fires the existing value is left as it was.
                    io_documentPrintSettings.SetValue(DtAttribute.TabPaper, false);
                }

                #endregion IndexTab機能変更条件
            }
            finally
            {
            }
        }

        /// <summary>
        /// チャプターが他の属性変更に伴い、指定設定の値を最適化を行います。
        /// </summary>
        /// <param name="i_changedAttribute">最適化対象の属性</param>
        /// <param name="i_documentPrintSettings">ドキュメントの印刷設定</param>
        /// <param name="io_chapterPrintSettings">チャプターの印刷設定</param>
        public override void RoundChapterValueByDocuemntAttributeModification(CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings)
        {
            try
            {
                #region ドキュメント属性と競合の場合は、値を消去する。

                // Unlike RoundChapterValueByNonDeviceCapability, this removal does not depend on
                // the changed attribute or on the document's TabPaper value: any chapter override
                // is dropped, so the chapter falls back to whatever the document now holds.
                if (io_chapterPrintSettings.IsExistAttribute(DtAttribute.TabPaper))
                {
                    io_chapterPrintSettings.RemoveAttribute(DtAttribute.TabPaper);
                }

                #endregion ドキュメント属性と競合の場合は、値を消去する。
            }
            finally
            {
            }
        }

        #endregion 関連最適化処理

        #region 検証処理

        /// <summary>
        /// ドキュメントの属性を検証を行います。
        /// </summary>
        /// <param name="i_documentPrintSettings">ドキュメントの印刷設定</param>
        /// <returns>検証結果</returns>
        public override Boolean IsValidDocumentAttribute(IDtPrintSettings i_documentPrintSettings)
        {
            // Starts true, and each guarded block can only lower it to false; once false, no later
            // block reads settings or queries the device.
            Boolean isValid = true;
            try
            {
                #region ドキュメントの有効性を検証する条件

                if (isValid)
                {
                    // The document must first pass the base-class validation for the document
                    // target before any tab-specific rule is applied.
                    isValid = this.IsValidAttribute(DtAttributeTarget.Document, i_documentPrintSettings);
                }

                #endregion ドキュメントの有効性を検証する条件

                #region IndexTab機能変更条件

                //IndexTab機能を使用できない場合は不許可
                if (isValid)
                {
                    // These checks mirror the document round method but in a different order, and
                    // they report the result instead of changing the TabPaper value.
                    Boolean isCheck = CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.TabPaperType);
                    if (isCheck == false)
                    {
                        isValid = false;
                    }
                }

                //Book印刷時は不許可
                if (isValid)
                {
                    // Booklet style makes tab paper unavailable for the whole document.
                    DtPrintStyle style = (DtPrintStyle)i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                    if (style == DtPrintStyle.Booklet)
                    {
                        isValid = false;
                    }
                }

                //PaperOrientとBindingLocationの組み合わせが不正な場合は不許可
                if (isValid)
                {
                    // Same rule as the round method: Portrait needs binding Up and Landscape needs
                    // binding Left.
                    DtPaperOrient orient = (DtPaperOrient)i_documentPrintSettings.GetValue(DtAttribute.PaperOrient);
                    DtBindingLocation binding = (DtBindingLocation)i_documentPrintSettings.GetValue(DtAttribute.BindingLocation);
                    if ((orient == DtPaperOrient.Portrait && binding != DtBindingLocation.Up) ||
                         orient == DtPaperOrient.Landscape && binding != DtBindingLocation.Left)
                    {
                        isValid = false;
                    }
                }

                //折り処理が設定されているときは不許可
                if (isValid)
                {
                    // The same four folding modes that the round method turns off are rejected
                    // here.
                    switch ((DtFolding)i_documentPrintSettings.GetValue(DtAttribute.Folding))
                    {
                        case DtFolding.OuterThreeFold:
                        case DtFolding.TwoFold:
                        case DtFolding.ZFold:
                        case DtFolding.CFold:
                            isValid = false;
                            break;
                        default:
                            break;
                    }
                }

                //SquareStapleの検証
                if (isValid)
                {
                    // Square staple positions are rejected outright, so the device restriction
                    // check in the default branch is consulted only for the other staple types.
                    DtStaple type = (DtStaple)i_documentPrintSettings.GetValue(DtAttribute.Staple);
                    switch (type)
                    {
                        case DtStaple.SquareOnPortrait:
                        case DtStaple.SquareOnLandscape:
                        case DtStaple.SquareOnBound:
                            isValid = false;
                            break;
                        default:
                            DtHolePunch punch = (DtHolePunch)i_documentPrintSettings.GetValue(DtAttribute.HolePunch);
                            // For non-square staples, the staple and hole-punch pair is passed to
                            // the device, which decides whether index tabs are restricted.
                            if (CurrentDevice.IsIndexTabRestrict(type, punch))
                            {
                                isValid = false;
                            }
                            break;
                    }
                }

                //PaperSourceの検証
                if (isValid)
                {
                    Int32 paperSource = (Int32)i_documentPrintSettings.GetValue(DtAttribute.PaperSource);
                    // A paper source of 0 is accepted without a lookup; only a non-zero source is
                    // checked against the tab data manager.
                    if (paperSource != 0)
                    {
                        Boolean isAvailable = CDtTabDataManager.IsAvailableTabPaper(paperSource);
                        if (isAvailable == false)
                        {
                            isValid = false;
                        }
                    }
                }

                #endregion IndexTab機能変更条件
            }
            finally
            {
            }

            // True only if every check above passed. This result describes whether tab paper may
            // be used, not whether it is currently switched on.
            return isValid;
        }

        /// <summary>
        /// チャプターの属性を検証を行います。
        /// </summary>
        /// <param name="i_documentPrintSettings">ドキュメントの印刷設定</param>
        /// <param name="i_chapterPrintSettings">チャプターの印刷設定</param>
        /// <returns>検証結果</returns>
        public override Boolean IsValidChapterAttribute(IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_chapterPrintSettings)
        {
            // Starts true, and each guarded block can only lower it to false.
            Boolean isValid = true;
            try
            {
                #region ドキュメントの有効性を検証する条件

                if (isValid)
                {
                    // Chapter validity first requires the document to pass validation for the
                    // chapter target.
                    isValid = this.IsValidAttribute(DtAttributeTarget.Chapter, i_documentPrintSettings);
                }

                #endregion ドキュメントの有効性を検証する条件

                #region ドキュメント属性と競合の場合は、検証結果を不許可に変更する。

                if (isValid)
                {
                    // A chapter may use tab paper only when the document's own TabPaper value is
                    // true, the same condition under which RoundChapterValueByNonDeviceCapability
                    // keeps a chapter entry.
                    Boolean isAllow = Convert.ToBoolean(i_documentPrintSettings.GetValue(DtAttribute.TabPaper), CultureInfo.InvariantCulture);
                    if (isAllow == false)
                    {
                        isValid = false;
                    }
                }

                #endregion ドキュメント属性と競合の場合は、検証結果を不許可に変更する。
            }
            finally
            {
            }

            // False when either the chapter-target validation of the document failed or the
            // document has tab paper off.
            return isValid;
        }

        #endregion 検証処理
    }
}
