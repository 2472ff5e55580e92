/*
 * Keeps the output bin attribute consistent with the document and the device. Non-device rounding
 * leaves Auto alone and hands any other bin, with the alternatives built for the device and
 * settings, to the base helper TryRoundFirstElementInElements. Rounding after other attributes
 * change resets the bin to Auto when the fold is one of three specific folds, when a booklet type
 * is set, or when the current bin is missing from the device's bin list for the document's current
 * settings. Validation rejects the same folds and booklet types, plus any device without the
 * OutputBin capability.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    using Convert = System.Convert;
    /// <summary>
    /// 【丸め】出力命令段数の有効性をチェックを行うコマンドクラスです。
    /// </summary>
    internal class CDtOutputBinRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 属性ID
        /// </summary>
        protected override DtAttribute AttributeID
        {
            // Ties this command to the OutputBin attribute, the only attribute it writes.
            get { return DtAttribute.OutputBin; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_parameter">パラメタ</param>
        public CDtOutputBinRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter) { }


        /// <summary>
        /// 【非装置依存権】ドキュメントの属性値全体が、指定された値かどうか判定して丸める。
        /// </summary>
        /// <param name="i_documentAlternative">ドキュメントの属性である属性値(選択肢)を設定した情報(概念クラス)</param>
        /// <param name="io_documentPrintSettings">ドキュメントの印刷設定</param>
        public override void RoundDocumentValueByNonDeviceCapability(CDtAttributeAlternativeDocument i_documentAlternative,
                                                                     ref IDtPrintSettings            io_documentPrintSettings)
        {
            try
            {
                // The value is read as an enum so it can be compared with Auto; an Auto bin needs
                // no rounding here.
                DtOutputBin outputBin = (DtOutputBin)io_documentPrintSettings.GetValue(DtAttribute.OutputBin);

                // 出力排出段数：優先が指定されている場合は、以降の処理はスキップする。
                if ( DtOutputBin.Auto != outputBin )
                {
                    // The alternatives depend on both the current device and the current settings,
                    // so they are built per call.
                    IList<CDtAlternativeItem> outputBinAlternative =
                        i_documentAlternative.GetOutputBinAlternative(CurrentDevice, io_documentPrintSettings);

                    // The actual rounding is left to the base helper, using the alternatives built
                    // above.
                    TryRoundFirstElementInElements(outputBinAlternative, ref io_documentPrintSettings);
                }
            }
            finally
            {
            }
        }


        /// <summary>
        /// 【間接参照権】一部の属性値を変更した後の影響で有効性をチェックして丸める。
        /// </summary>
        /// <param name="i_documentAlternative">ドキュメントの属性である属性値(選択肢)を設定した情報(概念クラス)</param>
        /// <param name="i_changedAttribute">変更する属性正値を含む[属性値(選択肢)を含有する属性の状態情報]の情報(概念クラス)</param>
        /// <param name="io_documentPrintSettings">ドキュメントの印刷設定</param>
        public override void RoundDocumentValueByOtherAttributeModification(CDtAttributeAlternativeDocument                 i_documentAlternative,
                                                                                  CDtAttributeData                           i_changedAttribute,
                                                                                  ref IDtPrintSettings                       io_documentPrintSettings)
        {
            try
            {

                // Each later rule runs only while needRound is still false, so the first matching
                // rule decides.
                bool needRound = false; 

                //紙折りが特定の折りの場合、出力排出段数を「優先」に丸める
                if (!needRound)
                {
                    DtFolding folding = (DtFolding)io_documentPrintSettings.GetValue(DtAttribute.Folding);
                    switch (folding)
                    {
                        // These three folds force the bin back to Auto; any other fold falls
                        // through to the next rule.
                        case DtFolding.GATEFOLD:    //Ａ４一回折 
                        case DtFolding.WHITE_TIE:   //ホワイトタイ
                        case DtFolding.HARD_COVER:  //タイト
                            needRound = true;
                            break;
                    }
                }

                //製本仕上（ブックレット属性）
                if (!needRound)
                {
                    DtBookletType bookletType = (DtBookletType)io_documentPrintSettings.GetValue(DtAttribute.BookletType);
                    // Any booklet type other than None also forces Auto.
                    if (bookletType != DtBookletType.None)
                    {
                        needRound = true;
                    }
                }
                //現在の装置から取得できる出力排出段数の選択肢に含まれない場合、丸める
                if (!needRound)
                {
                    // These are the settings the device needs to list usable bins; the list only
                    // fills the dictionary, and the device call below reads values by key, so its
                    // argument order (StaplePosition before HolePunch) is set there, not here.
                    List<DtAttribute> attributes = new List<DtAttribute> 
                    {
                        DtAttribute.PaperSize,
                        DtAttribute.PaperOrient,
                        DtAttribute.BindingLocation,
                        DtAttribute.Staple,
                        DtAttribute.HolePunch,
                        DtAttribute.StaplePosition,
                        DtAttribute.Folding,
                        DtAttribute.OutputOffset
                    };
                    Dictionary<DtAttribute, int> attributePairs = new Dictionary<DtAttribute, int>();
                    foreach (DtAttribute attribute in attributes)
                    {
                        // Convert.ToInt32 with the invariant culture turns each enum or number
                        // into an int; a null value becomes 0.
                        attributePairs.Add(attribute, Convert.ToInt32(io_documentPrintSettings.GetValue(attribute), CultureInfo.InvariantCulture));
                    }

                    // Asks the device which bins fit this exact combination of paper, orientation,
                    // binding, staple, position, punch, fold and offset.
                    ReadOnlyCollection<DT_OUTPUTBININFO> outputBinAlternatives = 
                                    CurrentDevice.GetOutputBinAlternative(
                                    attributePairs[DtAttribute.PaperSize],
                                    attributePairs[DtAttribute.PaperOrient],
                                    attributePairs[DtAttribute.BindingLocation],
                                    attributePairs[DtAttribute.Staple],
                                    attributePairs[DtAttribute.StaplePosition],
                                    attributePairs[DtAttribute.HolePunch],
                                    attributePairs[DtAttribute.Folding],
                                    attributePairs[DtAttribute.OutputOffset]);

                    //出力排出段数選択肢には先に算出した選択肢が含まれないならtrue
                    var outputBin = (int)io_documentPrintSettings.GetValue(DtAttribute.OutputBin);
                    // Stays false when the list is empty, so an empty list from the device always
                    // sends the bin back to Auto.
                    bool isMatchExistOutputBinID =  false;

                    foreach (var eachOutputBin in outputBinAlternatives)
                    {
                        // Matching is by bin ID only; the first match ends the search.
                        if(eachOutputBin.OutputBinID == outputBin)
                        {
                            isMatchExistOutputBinID = true;
                            break;
                        }
                    }

                    // For example, a bin ID of 3 with the device listing only IDs 1 and 2 is
                    // rounded to Auto.
                    if (!isMatchExistOutputBinID)
                    {
                        needRound = true;
                    }

                }

                if (needRound)
                {
                    // Auto is the single rounding target for every rule in this method.
                    io_documentPrintSettings.SetValue(DtAttribute.OutputBin, DtOutputBin.Auto);
                }
            }
            finally
            {
            }
        }


        /// <summary>
        /// 【参照権】ドキュメントの属性値が、不当な属性値かどうかを判定する。
        /// </summary>
        /// <param name="i_documentPrintSettings">ドキュメントの印刷設定</param>
        /// <returns>判定の結果、true = 有効, false = 不当</returns>
        public override bool IsValidDocumentAttribute(IDtPrintSettings i_documentPrintSettings)
        {
            bool valid = true;

            try
            {                
                // 【参照権】ドキュメントの属性値が、不当な属性値かどうかを判定する。
                if (valid)
                {
                    // The generic document check must pass before the bin-specific rules run.
                    valid = this.IsValidAttribute (DtAttributeTarget.Document, i_documentPrintSettings);
                }

                //紙折りが特定の折りの場合は不当
                if (valid)
                {
                    DtFolding folding = (DtFolding)i_documentPrintSettings.GetValue(DtAttribute.Folding);
                    // The same three folds that force Auto during rounding make the attribute
                    // invalid here.
                    switch (folding)
                    {
                        case DtFolding.GATEFOLD:    //Ａ４一回折 
                        case DtFolding.WHITE_TIE:   //ホワイトタイ
                        case DtFolding.HARD_COVER:  //タイト
                            valid = false;
                            break;
                    }
                }

                //製本仕上（ブックレット属性）
                if (valid)
                {
                    DtBookletType bookletType = (DtBookletType)i_documentPrintSettings.GetValue(DtAttribute.BookletType);
                    // Any booklet type other than None makes the attribute invalid, matching the
                    // rounding rule.
                    if (bookletType != DtBookletType.None)
                    {
                        valid = false;
                    }
                }
   
                //装置機能が出力排出段数属性に対応していない場合は不当
                if (valid)
                {
                    // Only the general OutputBin capability is checked here, not the device's bin
                    // list, so a bin judged valid here can still be rounded to Auto by the
                    // other-attribute path.
                    bool isOutputSubstate = CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.OutputBin);
                    
                    if (!isOutputSubstate)
                    {
                        valid = false;
                    }
                }


            }
            finally
            {
            }

            // True means an output bin may be set for this document.
            return valid;
        }
    }
}
