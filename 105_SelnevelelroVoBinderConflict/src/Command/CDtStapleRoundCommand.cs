/*
 * Rounds the Staple attribute at document level and at chapter level. At document level, the
 * non-device path snaps a non-off staple into the device's alternatives. The change-driven path
 * turns stapling Off when the print style is InfoPrint_3, when the device lacks the needed
 * capability for the current paper size, or when the folding setting rules stapling out. At
 * chapter level, a Staple override is kept only while the document uses SaddleStitch, and
 * IsValidChapterAttribute states the same rule together with the InfoPrint_3 exclusion. The
 * chapter methods read only the document settings passed in, so their outcome follows whatever
 * document values those settings hold at call time.
 */
using System.Collections.Generic;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// ステイプル[11]属性用の補正コマンド
    /// </summary>
    internal class CDtStapleRoundCommand : CDtRoundCommand
    {

        /// <summary>
        /// 自クラスが制御する属性IDを取得する。
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                // This is the attribute the chapter methods remove from chapter settings, and the
                // only one the document methods write.
                return DtAttribute.Staple;
            }
        }


        public CDtStapleRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }

        /// <summary>
        /// 印刷設定の選択可能な値へ補正する（デバイスが未サポートの処理に限る）。
        /// </summary>
        /// <param name="i_documentAlternative">ドキュメント属性選択肢</param>
        /// <param name="io_documentPrintSettings">印刷設定（更新対象）</param>
        /// <remarks>
        /// <paramref name="io_documentPrintSettings"/>が非同期で破棄された場合はこのメソッドはなにもしない。
        /// </remarks>
        override public void RoundDocumentValueByNonDeviceCapability(CDtAttributeAlternativeDocument i_documentAlternative, ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                DtStaple staple = (DtStaple)io_documentPrintSettings.GetValue(DtAttribute.Staple);

                // Off is always kept as it is. Only a non-off value is checked against the staple
                // alternatives for the current device and settings.
                if (DtStaple.Off != staple)
                {
                    IList<CDtAlternativeItem> stapleList =
                i_documentAlternative.GetStapleAlternative(CurrentDevice, io_documentPrintSettings);
                    // The rounding itself is done by the base helper, using the alternatives
                    // computed for this device and these settings.
                    TryRoundFirstElementInElements(stapleList, ref io_documentPrintSettings);
                }
            }
            finally
            {
            }

        }

        /// <summary>
        /// 印刷設定の選択可能な値へ補正する（デバイスが未サポートの処理に限る）。
        /// </summary>
        /// <param name="i_chapterAlternative">章属性選択肢</param>
        /// <param name="i_documentPrintSettings">ドキュメント印刷設定</param>
        /// <param name="io_chapterPrintSettings">印刷設定（更新対象）</param>
        /// <remarks>
        /// <paramref name="io_chapterPrintSettings"/>が非同期で破棄された場合はこのメソッドはなにもしない。
        /// </remarks>
        override public void RoundChapterValueByNonDeviceCapability(CDtAttributeAlternativeChapter i_chapterAlternative, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings)
        {
            try
            {
                //適用チェック
                bool isValidAttr = true;
                // The base IsValidAttribute check for the Chapter target decides whether the
                // chapter override is examined at all. When that check fails, the chapter settings
                // are left untouched.
                if (true == isValidAttr)
                {
                    //ドキュメント属性.章出力(属性ID:2)
                    isValidAttr = IsValidAttribute(DtAttributeTarget.Chapter, i_documentPrintSettings);
                }

                if (true == isValidAttr)
                {
                    //章印刷設定
                    if (true == io_chapterPrintSettings.IsExistAttribute(DtAttribute.Staple))
                    {
                        // Only the document staple is consulted, never the chapter's own value.
                        // For example, a document SaddleStitch keeps the chapter Staple, while a
                        // document Off or any other value removes it.
                        DtStaple documentStaple = (DtStaple)(i_documentPrintSettings.GetValue(DtAttribute.Staple));
                        if (DtStaple.SaddleStitch != documentStaple)
                        {
                            //中綴じ以外の場合、以下内容を行う。
                            io_chapterPrintSettings.RemoveAttribute(DtAttribute.Staple);
                        }
                    }
                }
            }
            finally
            {
            }

        }

        /// <summary>
        /// 印刷設定の選択可能な値へ補正する（デバイスが未サポートの処理に限る）。
        /// </summary>
        /// <param name="i_documentAlternative">ドキュメント属性選択肢</param>
        /// <param name="i_changedAttribute">今回の処理により変更された属性</param>
        /// <param name="io_documentPrintSettings">印刷設定（更新対象）</param>
        /// <remarks>
        /// <paramref name="io_documentPrintSettings"/>が非同期で破棄された場合はこのメソッドはなにもしない。
        /// </remarks>
        override public void RoundDocumentValueByOtherAttributeModification(CDtAttributeAlternativeDocument i_documentAlternative, CDtAttributeData i_changedAttribute, ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                //適用チェック
                bool isValidAttr = false;
                //紙種類
                int currentPaper = (int)(io_documentPrintSettings.GetValue(DtAttribute.PaperSize));

                // Here isValidAttr means that stapling must be turned off. Each check runs only
                // while no earlier one has decided that, and Off is written once at the end.
                if (false == isValidAttr)
                {
                    //プリントスタイル
                    DtPrintStyle printStyle = (DtPrintStyle)io_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                    if (DtPrintStyle.InfoPrint_3 == printStyle)
                    {
                        //情報印刷の場合はステイプルをオフにする
                        isValidAttr = true;
                    }
                }

                if (false == isValidAttr)
                {
                    DtStaple staple = (DtStaple)(io_documentPrintSettings.GetValue(DtAttribute.Staple));

                    // The current staple value is mapped to the device capability it needs, with
                    // the same helper CDtStaplePositionRoundCommand uses.
                    DtDeviceCapability neccesaryDeviceCapability = CDtRoundCommand.ConvertStapleToDtDeviceCapabilityFromDtStaple(staple);

                    // This starts false, so any capability check that does not succeed leaves
                    // stapling marked as unavailable.
                    bool isStapleCapability = false;
                    // ダブルステイプルがあるかそのものを見ていると
                    // 片側だけできない（とか）が判定できないので注意
                    if (DtDeviceCapability.Staple
                        == neccesaryDeviceCapability)
                    {
                        // For the plain Staple capability, the paper-size check and the check
                        // without paper must both pass; any other capability is checked once with
                        // the paper size. For example, a device that passes the paper-size call
                        // but fails the second call yields false, and stapling is turned off.
                        bool isHorizontalStapleValid
                            = CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.Staple, currentPaper);
                        if (isHorizontalStapleValid)
                        {
                            bool isVerticalStapleValid
                                = CurrentDevice.IsAvailableDeviceCapability(neccesaryDeviceCapability);
                            if (isVerticalStapleValid)
                            {
                                isStapleCapability = true;
                            }
                        }
                    }
                    else
                    {

                        isStapleCapability
                        = CurrentDevice.IsAvailableDeviceCapability(neccesaryDeviceCapability, currentPaper);
                    }

                    // A capability failure forces Off; another staple alternative is never tried.
                    if (false == isStapleCapability)
                    {
                        //機能の設定が不可の場合、以下の内容を行う
                        isValidAttr = true;
                    }
                }

                if (false == isValidAttr)
                {
                    //折りと組み合わさったときの処理

                    //ドキュメント属性.折り形式(属性ID:55)
                    DtFolding foldingType = (DtFolding)(io_documentPrintSettings.GetValue(DtAttribute.Folding));

                    // Folding is examined only when the print style and the capability allowed
                    // stapling. ZFold is resolved below. TwoFold, CFold, FourFold and
                    // OuterThreeFold always force Off, and any other folding value leaves the
                    // staple as it is.
                    switch (foldingType)
                    {
                        case DtFolding.ZFold:
                            DtPaperOrient paperOrient = (DtPaperOrient)(io_documentPrintSettings.GetValue(DtAttribute.PaperOrient));

                            // Z折の有効判定
                            bool isZFoldAvailable
                                = IsFoldAvailableWithPaper(DtDeviceCapability.ZFold, currentPaper, paperOrient);
                            // If Z folding itself is not available for this paper size and
                            // orientation, stapling is turned off as well.
                            if (isZFoldAvailable)
                            {
                                DtBindingLocation currentBindingLocation
                                    = (DtBindingLocation)io_documentPrintSettings.GetValue(DtAttribute.BindingLocation);

                                // For a mixed paper size, the binding location is replaced by the
                                // one CDtMixedPaperInformation derives from the paper and
                                // orientation, instead of the stored attribute.
                                if (CDtMixedPaperInformation.IsMixedPaper(currentPaper))
                                {
                                    currentBindingLocation
                                        = CDtMixedPaperInformation.GetMixedPaperBindingLocation(currentPaper, paperOrient);
                                }

                                // Both position and staple are passed on, so the Z fold rule can
                                // depend on where and how the sheet is stapled.
                                DtStaplePosition staplePosition
                                    = (DtStaplePosition)io_documentPrintSettings.GetValue(DtAttribute.StaplePosition);

                                DtStaple staple
                                    = (DtStaple)io_documentPrintSettings.GetValue(DtAttribute.Staple);

                                // The device, paper, orientation, binding location, staple and
                                // position all go to
                                // CDtConflictUtility.IsStapleAvailableWithZFold, and a false
                                // result forces Off.
                                bool isStapleValid
                                    = CDtConflictUtility.IsStapleAvailableWithZFold
                                    (CurrentDevice, currentPaper, paperOrient
                                    , currentBindingLocation, staple, staplePosition);
                                if (false == isStapleValid)
                                {
                                    isValidAttr = true;
                                }
                            }
                            else
                            {
                                isValidAttr = true;
                            }
                            break;
                        case DtFolding.TwoFold:
                        case DtFolding.CFold:
                        case DtFolding.FourFold:
                        case DtFolding.OuterThreeFold:
                            isValidAttr = true;
                            break;
                        default:
                            break;
                    }
                }

                if (isValidAttr)
                {
                    // Only Off is ever written here; this method never chooses another non-off
                    // staple.
                    io_documentPrintSettings.SetValue(DtAttribute.Staple, (object)DtStaple.Off);


                }
            }
            finally
            {
            }

        }

        /// <summary>
        /// 印刷設定の選択可能な値へ補正する（デバイスが未サポートの処理に限る）。
        /// </summary>
        /// <param name="i_changedAttribute">今回の処理により変更された属性</param>
        /// <param name="i_documentPrintSettings">ドキュメント印刷設定</param>
        /// <param name="io_chapterPrintSettings">印刷設定（更新対象）</param>
        /// <remarks>
        /// <paramref name="io_chapterPrintSettings"/>が非同期で破棄された場合はこのメソッドはなにもしない。
        /// </remarks>
        override public void RoundChapterValueByDocuemntAttributeModification(CDtAttributeData i_changedAttribute, IDtPrintSettings i_documentPrintSettings, ref IDtPrintSettings io_chapterPrintSettings)
        {
            try
            {
                //適用チェック
                bool isValidAttr = false;
                // Same pattern as the document method: isValidAttr means the chapter Staple
                // override must be removed, and each check runs only while it is still false.
                if (false == isValidAttr)
                {
                    //プリントスタイル
                    DtPrintStyle printStyle = (DtPrintStyle)i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                    if (DtPrintStyle.InfoPrint_3 == printStyle)
                    {
                        //情報印刷
                        isValidAttr = true;
                    }
                }
                if (false == isValidAttr)
                {

                    DtStaple staple = (DtStaple)i_documentPrintSettings.GetValue(DtAttribute.Staple);
                    // Any document value other than SaddleStitch, including Off, removes the
                    // chapter override.
                    if (DtStaple.SaddleStitch != staple)
                    {
                        //中綴じ以外の場合
                        isValidAttr = true;
                    }
                }

                if (true == isValidAttr)
                {
                    //ステイプル
                    if (true == io_chapterPrintSettings.IsExistAttribute(DtAttribute.Staple))
                    {
                        io_chapterPrintSettings.RemoveAttribute(DtAttribute.Staple);
                    }
                }
            }
            finally
            {
            }

        }

        /// <summary>
        /// 章属性の値が有効な値か判定する。
        /// </summary>
        /// <param name="i_documentPrintSettings">印刷設定</param>
        /// <param name="i_chapterPrintSettings">章印刷設定</param>
        /// <returns>引数の印刷設定が有効な値の場合<b>true</b>、それ以外の場合<b>false</b></returns>
        override public bool IsValidChapterAttribute(IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_chapterPrintSettings)
        {
            bool ret = true;

            try
            {
                if (true == ret)
                {
                    // The checks run in order and stop at the first false: the base Chapter range
                    // check, then InfoPrint_3, then a non-SaddleStitch staple. For example, a
                    // style other than InfoPrint_3 with staple SaddleStitch gives true. The
                    // chapter settings argument is not read.
                    ret = IsValidAttribute(DtAttributeTarget.Chapter, i_documentPrintSettings);
                }

                if (true == ret)
                {
                    // プリントスタイルが情報印刷だったら有効な値ではない。
                    DtPrintStyle printStyle = (DtPrintStyle)i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                    if (DtPrintStyle.InfoPrint_3 == printStyle)
                    {
                        ret = false;
                    }
                }

                if (true == ret)
                {
                    // ステイプル値が中綴じ以外なら有効ではない
                    DtStaple staple = (DtStaple)i_documentPrintSettings.GetValue(DtAttribute.Staple);
                    if (DtStaple.SaddleStitch != staple)
                    {
                        ret = false;
                    }

                }

            }
            finally
            {
            }

            return ret;
        }

    }
}
