/*
 * Validates and rounds the number of copies used for offset output. A private static predicate
 * treats the count as unusable when the output method is booklet folding and binding or when
 * output offset is False. Rounding after another attribute changes resets the count to 1 whenever
 * that predicate fails. Validation runs the base class's document check and then the same
 * predicate. Because both paths share the predicate, adding a rule there changes rounding and
 * validation together.
 */
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 【丸め】オフセット用の部数に対して有効性をチェックを行うコマンドクラスです。
    /// </summary>
    internal class CDtNumberOfCopiesForOffsetRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 属性ID
        /// </summary>
        protected override DtAttribute AttributeID
        {
            // Ties this command to the NumberOfCopiesForOffset attribute, the only attribute it
            // writes.
            get { return DtAttribute.NumberOfCopiesForOffset; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_parameter">パラメタ</param>
        public CDtNumberOfCopiesForOffsetRoundCommand(CDtRoundCommandParameter i_parameter) 
            : base(i_parameter) { }

        /// <summary>
        /// 【間接参照権】一部の属性値を変更した後の影響で有効性をチェックして丸める。
        /// </summary>
        /// <param name="i_documentAlternative">ドキュメントの属性である属性値(選択肢)を設定した情報(概念クラス)</param>
        /// <param name="i_changedAttribute">変更する属性正値を含む[属性値(選択肢)を含有する属性の状態情報]の情報(概念クラス)</param>
        /// <param name="io_documentPrintSettings">ドキュメントの印刷設定</param>
        public override void RoundDocumentValueByOtherAttributeModification(CDtAttributeAlternativeDocument i_documentAlternative,
                                                                            CDtAttributeData            i_changedAttribute,
                                                                            ref IDtPrintSettings        io_documentPrintSettings)
        {
            try
            {
                bool needRound = false;

                // needRound is still false at this point, so the predicate check always runs.
                if (!needRound)
                {
                    // The changed attribute and the alternatives are not consulted; only the
                    // current settings decide.
                    if (!isValidNumberOfCopiesForOffset(io_documentPrintSettings))
                    {
                        needRound = true;
                    }
                }

                if (needRound)
                {
                    // The count is reset to the int 1 whatever it was; for example, turning offset
                    // off with a count of 5 leaves the count at 1.
                    io_documentPrintSettings.SetValue(DtAttribute.NumberOfCopiesForOffset, 1);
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
                    // The base document check must pass before the offset-specific predicate is
                    // evaluated.
                    valid = this.IsValidAttribute (DtAttributeTarget.Document, i_documentPrintSettings);
                }

                if (valid)
                {
                    // Shares the predicate with the rounding path, so anything rounded there is
                    // also reported invalid here.
                    valid = isValidNumberOfCopiesForOffset(i_documentPrintSettings);
                }
            }
            finally
            {
            }

            // True means the count may be used for this document.
            return valid;
        }

        /// <summary>
        /// オフセット用の部数の検証
        /// </summary>
        /// <param name="i_documentPrintSettings"></param>
        /// <returns></returns>
        private static bool isValidNumberOfCopiesForOffset(IDtPrintSettings i_documentPrintSettings)
        {
            bool valid = true;

            try
            {
                //指示書【出力形態】が折製本の場合、
                //  指示書【オフセット用の部数】は無効
                if (valid)
                {
                    // Output method is checked before offset; either condition alone makes the
                    // count invalid.
                    DtOutputMethod outputMethod = (DtOutputMethod)i_documentPrintSettings.GetValue(DtAttribute.OutputMethod);
                    // 折製本
                    if ( DtOutputMethod.BOOKLET_FOLDING_AND_BINDING == outputMethod)
                    {
                        valid = false;
                    }
                }

                //指示書【オフセット】が-（オフセットしない）場合、
                //  指示書【オフセット用の部数】は無効

                if (valid)
                {
                    DtOutputOffset outputOffset = (DtOutputOffset)i_documentPrintSettings.GetValue(DtAttribute.OutputOffset);
                    // Only the False value disables the count; any other offset value keeps it
                    // valid.
                    if (outputOffset == DtOutputOffset.False)
                    {
                        valid = false;
                    }
                }
            }
            finally
            {   
            }

            // False means the count has no effect with the current output method or offset
            // setting.
            return valid;
        }
    }
}
