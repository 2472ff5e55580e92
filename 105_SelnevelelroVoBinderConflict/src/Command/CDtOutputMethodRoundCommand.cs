/*
 * Rounds and validates the output method attribute. Non-device rounding checks the current value
 * against the alternatives built for the device and, if it is missing, picks Normal when offered,
 * else the first alternative. Rounding after other attributes change applies three rules in
 * priority order: print-and-save style forces Normal, certain staple values force Normal or
 * booklet folding and binding, and any insertion sheet forces Normal. The first matching rule
 * wins. Validation rejects print-and-save, any staple except Off, and any insertion sheet; the
 * insertion-sheet test is shared by rounding and validation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    using Convert = System.Convert;
    /// <summary>
    /// 【丸め】出力形態に対して有効性をチェックを行うコマンドクラスです。
    /// </summary>
    internal class CDtOutputMethodRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 属性ID
        /// </summary>
        protected override DtAttribute AttributeID
        {
            // Ties this command to the OutputMethod attribute, the only attribute it writes.
            get { return DtAttribute.OutputMethod; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_parameter">パラメタ</param>
        public CDtOutputMethodRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter) { }

        /// <summary>
        /// 【非装置依存権】ドキュメントの属性値全体が、指定された値かどうか判定して丸める。
        /// </summary>
        /// <param name="i_documentAlternative">ドキュメントの属性である属性値(選択肢)を設定した情報(概念クラス)</param>
        /// <param name="io_documentPrintSettings">ドキュメントの印刷設定</param>
        public override void RoundDocumentValueByNonDeviceCapability(CDtAttributeAlternativeDocument i_documentAlternative, ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                // 装置非依存な選択肢のチェック
                IList<CDtAlternativeItem> alternativeItems = 
                    i_documentAlternative.GetOutputMethodAlternative(CurrentDevice);

                // 丸め対象の属性値を取得する。
                int outputMethodValue = (int)io_documentPrintSettings.GetValue(DtAttribute.OutputMethod);
                
                // 装置機能(出力形態)によって、属性値の有無を判断を行います。
                bool findAttribute = HasAlternativeItem(outputMethodValue, alternativeItems);

                // 属性値が見つからない場合、選択肢の中から丸める。
                if (!findAttribute)
                {
                    // A null or empty alternative list leaves an unmatched value unchanged.
                    if (alternativeItems != null && alternativeItems.Count > 0)
                    {
                        // 選択肢に「プリント」が存在する場合、「プリント」に丸める。
                        bool find =false;
                        foreach (CDtAlternativeItem altItem in alternativeItems)
                        {
                            // Both sides are compared as ints, so the alternative ID must be
                            // int-backed.
                            if (((int)DtOutputMethod.Normal) == (int)altItem.ID)
                            {
                                io_documentPrintSettings.SetValue(DtAttribute.OutputMethod, altItem.ID);
                                find = true;
                                // The search stops at the first Normal alternative, so at most one
                                // write happens in this loop.
                                break;
                            }
                        }
                        // 存在しない場合、先頭の選択肢に丸める。
                        if (!find)
                        {
                            // The count check above guarantees First() has an element; this path
                            // is only taken when Normal is not offered.
                            io_documentPrintSettings.SetValue(DtAttribute.OutputMethod, alternativeItems.First().ID);
                        }

                    }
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
        public override void RoundDocumentValueByOtherAttributeModification(CDtAttributeAlternativeDocument i_documentAlternative, 
                                                  CDtAttributeData i_changedAttribute,
                                                  ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                // Each later rule runs only while needRound is false, so earlier rules take
                // priority over later ones.
                bool needRound = false; 
                // This default is only written when some rule sets needRound.
                DtOutputMethod outputMethodToRound = DtOutputMethod.Normal;

                // 【丸め①】ドキュメントの【刷り方】に「複写印刷」が存在している。
                if (!needRound)
                {
                    DtPrintStyle printStyle = (DtPrintStyle)io_documentPrintSettings.GetValue(DtAttribute.PrintStyle);

                    // Print-and-save always rounds to Normal, even when the current value is
                    // already Normal.
                    if (printStyle == DtPrintStyle.PRINT_AND_SAVE)
                    {
                        needRound = true;
                        outputMethodToRound = DtOutputMethod.Normal; //プリント
                    }
                }
                // 【丸め②】ドキュメントの【ステープル】の値に対応する【出力形態】と異なる場合、対応する値に丸める。
                if (!needRound)
                {
                    DtOutputMethod outputMethod = (DtOutputMethod)io_documentPrintSettings.GetValue(DtAttribute.OutputMethod);
                    // Staple values not listed leave needRound false and fall through to the
                    // insertion-sheet rule; for example, BOOKBINDING with an insertion sheet
                    // becomes booklet folding and binding, because the insertion-sheet rule is
                    // then skipped.
                    switch ((DtStaple)io_documentPrintSettings.GetValue(DtAttribute.Staple))
                    {
                        case DtStaple.DELICATE:        // 丁合
                        case DtStaple.PETTIBOOK:       // プチブック
                        case DtStaple.WELDING_HILLOCK: // 中綴じ溶着
                            // A value that already matches the staple's output method is left
                            // alone, so these staples only round a mismatch.
                            if (outputMethod != DtOutputMethod.Normal)
                            {
                                needRound = true;
                                outputMethodToRound = DtOutputMethod.Normal;
                            }
                            break;
                        case DtStaple.BOOKBINDING: // 無線綴じ
                        case DtStaple.CUTBACK:     // 無線綴じ断裁
                            if (outputMethod != DtOutputMethod.BOOKLET_FOLDING_AND_BINDING)
                            {
                                needRound = true;
                                outputMethodToRound = DtOutputMethod.BOOKLET_FOLDING_AND_BINDING;
                            }
                            break;
                    }
                }

                // 【丸め③】ドキュメントに差込紙が設定されている場合、「プリント」に丸める。
                if (!needRound)
                {
                    // Any one of the four insertion sheet flags being set forces Normal.
                    if (isSettingInsertionSheet(io_documentPrintSettings))
                    {
                        needRound = true;
                        outputMethodToRound = DtOutputMethod.Normal;
                    }
                }

                if (needRound)
                {
                    // Only a single write happens per call, with the target chosen by the first
                    // matching rule.
                    io_documentPrintSettings.SetValue(DtAttribute.OutputMethod, outputMethodToRound);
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
                    // The generic document check must pass before the output-method rules run.
                    valid = this.IsValidAttribute (DtAttributeTarget.Document, i_documentPrintSettings);
                }

                // 指示書の【刷り方】が「複写印刷」場合は不当
                if (valid)
                {
                    DtPrintStyle printStyle = (DtPrintStyle)i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);

                    // Print-and-save makes the attribute invalid, matching the first rounding
                    // rule.
                    if (printStyle == DtPrintStyle.PRINT_AND_SAVE)
                    {
                        valid = false;
                    }
                }

                // ドキュメントのステープル属性が（ノンステープル）以外ならば不当
                if (valid)
                {
                    DtStaple staple = (DtStaple)i_documentPrintSettings.GetValue(DtAttribute.Staple);
                    // Stricter than rounding: rounding accepts some staple values when the output
                    // method matches them, but validation rejects every staple value other than
                    // Off.
                    if (staple != DtStaple.Off)
                    {
                        valid = false;
                    }
                }

                // ドキュメントに差込紙が設定されている場合は不当
                if (valid)
                {
                    // Uses the same insertion-sheet test as the third rounding rule.
                    if (isSettingInsertionSheet(i_documentPrintSettings))
                    {
                        valid = false;
                    }
                }
            }
            finally
            {
            }

            // True means an output method may be chosen for this document.
            return valid;
        }


        /// <summary>
        /// 差込紙が設定されているか確認する
        /// </summary>
        /// <param name="i_documentPrintSettings"></param>
        /// <returns></returns>
        private static bool isSettingInsertionSheet(IDtPrintSettings i_documentPrintSettings)
        {
            // Named valid but holds whether any insertion sheet is set.
            bool valid = false;

            // Convert.ToBoolean with the invariant culture turns each stored value into a bool; a
            // null value becomes false.
            bool coverInsertionRequest = 
                Convert.ToBoolean(i_documentPrintSettings.GetValue(DtAttribute.FrontCover), CultureInfo.InvariantCulture);
            bool backInsertionRequest =
                Convert.ToBoolean(i_documentPrintSettings.GetValue(DtAttribute.BackCover), CultureInfo.InvariantCulture);
            bool leafInsertionRequest =
                Convert.ToBoolean(i_documentPrintSettings.GetValue(DtAttribute.InsertedSheet), CultureInfo.InvariantCulture);
            bool chapterInsertionRequest =
                Convert.ToBoolean(i_documentPrintSettings.GetValue(DtAttribute.TabPaper), CultureInfo.InvariantCulture);

            // いずれかの差込紙が設定されている場合
            if ( coverInsertionRequest | backInsertionRequest | leafInsertionRequest | chapterInsertionRequest)
            {
                // True when any one of the front cover, back cover, inserted sheet or tab paper
                // flags is true.
                valid = true;
            }

            return valid;
        }

    }
}
