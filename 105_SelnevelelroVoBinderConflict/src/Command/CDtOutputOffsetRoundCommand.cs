/*
 * Rounds and validates the output offset attribute; every rounding path only ever sets it to
 * False. Non-device rounding acts only when offset is True, checking the device for print-and-save
 * documents without a booklet, and for other styles with an output method set and no real fold.
 * Rounding after other attributes change runs similar checks without the True precondition and
 * rounds more cases directly. Validation has its own fold list, also rejects the petit-book staple
 * and an Off output method, and ends with a device check.
 */
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;


namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 【丸め】オフセットに対して有効性をチェックを行うコマンドクラスです。
    /// </summary>
    internal class CDtOutputOffsetRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 属性ID
        /// </summary>
        protected override DtAttribute AttributeID
        {
            // Ties this command to the OutputOffset attribute, the only attribute it writes.
            get { return DtAttribute.OutputOffset; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_parameter">パラメタ</param>
        public CDtOutputOffsetRoundCommand(CDtRoundCommandParameter i_parameter)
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
                // 装置非依存選択の解釈を行った結果、丸める。
                bool needRound = false;

                // (2)【丸め】(1)項目が「オフセットする」の場合、
                DtOutputOffset outputOffset = (DtOutputOffset)io_documentPrintSettings.GetValue(DtAttribute.OutputOffset);
                // Offset values other than True are never rounded by this method.
                if (outputOffset == DtOutputOffset.True )
                {
                    //(2)-a)ドキュメントの【刷り方】が「複写」のとき
                    //      ドキュメントの【製本仕上】が「とじなし」の場合、
                    //      「オフセットする」が存在するか否かをチェックする。
                    if (!needRound)
                    {
                        DtPrintStyle printStyle = (DtPrintStyle)io_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                        // Print-and-save with a booklet type set is not rounded here, although the
                        // other-attribute path below does round that case.
                        if (printStyle == DtPrintStyle.PRINT_AND_SAVE)
                        {
                            DtBookletType bookletType = (DtBookletType)io_documentPrintSettings.GetValue(DtAttribute.BookletType);
                            if (bookletType == DtBookletType.None)
                            {
                                int inputPaper = (int)io_documentPrintSettings.GetValue(DtAttribute.PaperSize);

                                //特定の装置機能が存在するかを判定する(a-a)
                                bool isExist =
                                    CurrentDevice.IsAvailableOutputOffset(
                                    inputPaper,
                                    (int)printStyle,
                                    (int)DtOutputOffset.True);
                                // A device that does not report offset for this paper and style
                                // sends the value back to False.
                                if (!isExist)
                                {
                                    needRound = true;
                                }
                            }
                        }
                    }
                    //(2)-b)ドキュメントの【刷り方】が「複写」以外のとき
                    //        ドキュメントの【紙折り】が「なし」または「ROUND_FOLD_SUPPORT」の場合、
                    //        「オフセットする」が存在するか否かをチェックする。
                    if (!needRound)
                    {
                        // Print style is read again; this block and the one above cover opposite
                        // print styles, so at most one of them does anything.
                        DtPrintStyle printStyle = (DtPrintStyle)io_documentPrintSettings.GetValue(DtAttribute.PrintStyle); 
                        if (printStyle != DtPrintStyle.PRINT_AND_SAVE)
                        {
                            // 出力形態が「無効（選択しない）」の場合、丸めはしない
                            DtOutputMethod outputMethod = (DtOutputMethod)io_documentPrintSettings.GetValue(DtAttribute.OutputMethod);
                            // An Off output method leaves offset as it is in this method, whereas
                            // the other-attribute path rounds it.
                            if (outputMethod != DtOutputMethod.Off)
                            {
                                DtFolding folding = (DtFolding)io_documentPrintSettings.GetValue(DtAttribute.Folding);
                                // Any fold other than Off and ROUND_FOLD_SUPPORT skips the device
                                // check, so offset stays True in this method.
                                if (folding == DtFolding.Off || folding == DtFolding.ROUND_FOLD_SUPPORT )
                                {
                                    bool isExist = false;

                                    // 装置機能の確認
                                    int inputPaper = (int)io_documentPrintSettings.GetValue(DtAttribute.PaperSize);
                                    // A PaperSize of 0 falls back to the device's general
                                    // OutputOffset capability instead of a paper-specific query.
                                    if (inputPaper != 0)
                                    {
                                        int staple = (int)io_documentPrintSettings.GetValue(DtAttribute.Staple);
                                        // Outside print-and-save, the staple value is passed as
                                        // the third argument.
                                        isExist = CurrentDevice.IsAvailableOutputOffset(inputPaper, (int)printStyle, (int)staple);
                                    }
                                    else
                                    {
                                        isExist = CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.OutputOffset);
                                    }

                                    // 装置機能が存在しない場合、丸める
                                    if (!isExist)
                                    {
                                        needRound = true;
                                    }
                                }
                            }
                        }
                    }
                }

                //  丸め対象のドキュメント属性「オフセット」に対して、丸め値にセットする。
                if (needRound)
                {
                    // False is the only rounding target; True is never written by this command.
                    io_documentPrintSettings.SetValue(DtAttribute.OutputOffset, DtOutputOffset.False);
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
                                                                                  CDtAttributeData           i_changedAttribute,
                                                                                  ref IDtPrintSettings       io_documentPrintSettings)
        {
            try
            {
                // Unlike the non-device path, these rules run whatever the current offset value
                // is, so a False value is simply written again.
                bool needRound = false; 

                //(3)-a)「複写」のとき
                    //「オフセットする」が存在するか否かをチェックする→存在しないなら丸める
                if (!needRound)
                {
                    DtPrintStyle printStyle = (DtPrintStyle)io_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                    if (printStyle == DtPrintStyle.PRINT_AND_SAVE)
                    {
                        DtBookletType bookletType = (DtBookletType)io_documentPrintSettings.GetValue(DtAttribute.BookletType);
                        // A booklet type set with print-and-save rounds at once, without asking
                        // the device.
                        if (bookletType != DtBookletType.None)
                        {
                            needRound = true;
                        }
                        else
                        {
                            int inputPaper = (int)io_documentPrintSettings.GetValue(DtAttribute.PaperSize);

                            //特定の装置機能が存在するかを判定する(a-a)
                            bool isExist =
                                CurrentDevice.IsAvailableOutputOffset(
                                inputPaper,
                                (int)printStyle,
                                (int)DtOutputOffset.True);

                            // Otherwise the device is asked about offset True for this paper and
                            // print style, as in the non-device path.
                            if (!isExist)
                            {
                                needRound = true;
                            }
                        }
                    }
                }

                //(3)-b)「複写」以外のとき
                    //「オフセットする」が存在するか否かをチェックする。
                if (!needRound)
                {
                    DtPrintStyle printStyle = (DtPrintStyle)io_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                    // Only reached when the print-and-save rule did not round, which in practice
                    // means a different print style.
                    if (printStyle != DtPrintStyle.PRINT_AND_SAVE)
                    {
                        DtOutputMethod outputMethod = (DtOutputMethod)io_documentPrintSettings.GetValue(DtAttribute.OutputMethod);
                        // An Off output method always rounds here, unlike the non-device path,
                        // which leaves it alone.
                        if (outputMethod == DtOutputMethod.Off)
                        {
                            // 出力形態が「無効（選択しない）」の場合、丸める
                            needRound = true;
                        }
                        else
                        {
                            DtFolding folding = (DtFolding)io_documentPrintSettings.GetValue(DtAttribute.Folding);
                            // Any real fold rounds directly; only Off and ROUND_FOLD_SUPPORT go on
                            // to the device check.
                            if (folding != DtFolding.Off && folding != DtFolding.ROUND_FOLD_SUPPORT)
                            {
                                // 紙折りが設定されている場合、丸める
                                needRound = true;
                            }
                            else
                            {
                                bool isExist = false;

                                // 装置機能の確認
                                int inputPaper = (int)io_documentPrintSettings.GetValue(DtAttribute.PaperSize);
                                // A PaperSize of 0 falls back to the general capability, as in the
                                // non-device path.
                                if (inputPaper != 0)
                                {
                                    int staple = (int)io_documentPrintSettings.GetValue(DtAttribute.Staple);
                                    // The staple value is passed as the third argument for this
                                    // style.
                                    isExist = CurrentDevice.IsAvailableOutputOffset(inputPaper, (int)printStyle, staple);
                                }
                                else
                                {
                                    isExist = CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.OutputOffset);
                                }

                                // 装置機能が存在しない場合、丸める
                                if (!isExist)
                                {
                                    needRound = true;
                                }
                            }
                        }
                    }
                }

                // ステープル属性が「プチブック」の場合、
                //        【丸め】オフセット属性が「無効（オフセットしない）」
                if (!needRound)
                {
                    DtStaple staple = (DtStaple)io_documentPrintSettings.GetValue(DtAttribute.Staple);
                    // The petit-book staple rounds offset even when the device reports offset as
                    // available; this is checked last, so only when nothing above rounded.
                    if (staple == DtStaple.PETTIBOOK)
                    {
                        needRound = true;
                    }
                }

                // 丸め対象のドキュメント属性「オフセット」に対して、丸め値にセットする。
                if (needRound)
                {
                    // Only a single write to False happens per call.
                    io_documentPrintSettings.SetValue(DtAttribute.OutputOffset, DtOutputOffset.False);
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
                    // The generic document check must pass before the offset-specific rules run.
                    valid = this.IsValidAttribute (DtAttributeTarget.Document, i_documentPrintSettings);
                }

                // 複写印刷で製本仕上が有効（ブックレットに設定）の場合、
                //  オフセットは無効('しない')。
                if (valid)
                {
                    DtPrintStyle printStyle = (DtPrintStyle)i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                    DtBookletType bookletType = (DtBookletType)i_documentPrintSettings.GetValue(DtAttribute.BookletType);
                    // None of these rules read OutputOffset itself; they decide whether offset is
                    // usable with the other settings.
                    if (printStyle == DtPrintStyle.PRINT_AND_SAVE && bookletType != DtBookletType.None)
                    {
                        valid = false;
                    }
                }

                // 指示書の【紙折り】が特定の折りの場合、
                //  指示書の【オフセット】は「無効（オフセットしない）」
                if (valid)
                {
                    DtFolding folding = (DtFolding)i_documentPrintSettings.GetValue(DtAttribute.Folding);
                    switch (folding)
                    {
                        // This list also rejects FoldOn and accepts ROUND_FOLD_SUPPORT, whereas
                        // the rounding paths treat every fold except Off and ROUND_FOLD_SUPPORT as
                        // a reason to round.
                        case DtFolding.GATEFOLD:
                        case DtFolding.FoldOn:
                        case DtFolding.WHITE_TIE:
                        case DtFolding.HARD_COVER:
                            valid = false;
                            break;
                    }
                }

                // 出力形態が「無効（選択しない）」の場合
                //      オフセットは無効('しない')。
                if (valid)
                {
                    DtOutputMethod outputMethod = (DtOutputMethod)i_documentPrintSettings.GetValue(DtAttribute.OutputMethod);
                    // An Off output method makes offset invalid, matching the other-attribute
                    // rounding rule.
                    if (outputMethod == DtOutputMethod.Off)
                    {
                        valid = false;
                    }
                }

                // 指示書の【ステープル】が「プチブック」の場合、指示書の【オフセット】は「無効（オフセットしない）」
                if (valid)
                {
                    DtStaple staple = (DtStaple)i_documentPrintSettings.GetValue(DtAttribute.Staple);
                    // The petit-book staple makes offset invalid, matching the last rounding rule.
                    if (staple == DtStaple.PETTIBOOK)
                    {
                        valid = false;
                    }
                }

                // 装置機能の確認
                if (valid)
                {
                    int inputPaper = (int)i_documentPrintSettings.GetValue(DtAttribute.PaperSize);
                    // A PaperSize of 0 falls back to the general OutputOffset capability.
                    if (inputPaper != 0)
                    {
                        int printStyle = (int)i_documentPrintSettings.GetValue(DtAttribute.PrintStyle);
                        int staple = (int)i_documentPrintSettings.GetValue(DtAttribute.Staple);
                        // The staple value is passed for every print style here, including
                        // print-and-save, where the rounding paths pass the offset value True
                        // instead.
                        valid = CurrentDevice.IsAvailableOutputOffset(inputPaper, printStyle, staple);
                    }
                    else
                    {
                        valid = CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.OutputOffset);
                    }
                }
            }
            finally
            {
            }

            // True means offset may be enabled for this document on the current device.
            return valid;
        }
    }
}
