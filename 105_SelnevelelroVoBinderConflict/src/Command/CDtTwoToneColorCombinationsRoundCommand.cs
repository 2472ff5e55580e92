/*
 * Keeps the two-tone colour combination within the combinations the current device offers while
 * the colour mode is TwoTone. getCombinationColors filters the device's list down to values
 * defined in DtTwoToneColorCombinations. Both rounding paths replace a stored combination that is
 * missing from that filtered list with its first entry. The non-device path also requires the
 * TwoTonePrint capability, while the change-driven path does not check it.
 * IsValidDocumentAttribute reports the combination as valid only in TwoTone mode, after the base
 * range check passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 「二トーン色の組み合わせ」属性用の補正コマンド
    /// </summary>
    internal class CDtTwoToneColorCombinationsRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 自クラスが制御する属性IDを取得する。
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                // The only attribute this command writes. ColorMode is read to decide whether it
                // applies.
                return DtAttribute.TwoToneColorCombinations;
            }
        }

        public CDtTwoToneColorCombinationsRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {

        }

        /// <summary>
        /// 印刷設定の選択可能な値へ補正する（デバイスが未サポートの処理に限る）。
        /// </summary>
        /// <param name="i_documentAlternative">ドキュメント属性選択肢</param>
        /// <param name="io_documentPrintSettings">印刷設定（更新対象）</param>
        override public void RoundDocumentValueByNonDeviceCapability(CDtAttributeAlternativeDocument i_documentAlternative, ref IDtPrintSettings io_documentPrintSettings)
        {
            // In any mode other than TwoTone, or when the device lacks TwoTonePrint, the stored
            // combination is left unchanged.
            try
            {
                //ドキュメント属性.カラーモード
                DtColorMode documentColorMode = (DtColorMode)io_documentPrintSettings.GetValue(DtAttribute.ColorMode);

                //2カラー
                if (DtColorMode.TwoTone == documentColorMode)
                {
                    //2トーン選択可能か確認
                    if (CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.TwoTonePrint))
                    {
                        //デバイス属性.二トーン色の組み合わせの選択肢一覧を取得
                        ReadOnlyCollection<int> twoColorCombine =
                          getCombinationColors();

                        // The stored value is compared as an int against the filtered list. For
                        // example, with a filtered list [3, 5], a stored 4 becomes 3 and a stored
                        // 5 is kept. If the filtered list is empty, Contains fails for every
                        // value, and indexing [0] throws ArgumentOutOfRangeException.
                        DtTwoToneColorCombinations twoColorCombineValue =
                            (DtTwoToneColorCombinations)io_documentPrintSettings.GetValue(DtAttribute.TwoToneColorCombinations);

                        //選択肢一覧から該当の値が取得できることを確認。
                        if (false == twoColorCombine.Contains((int)twoColorCombineValue))
                        {
                            //先頭の値に補正する
                            io_documentPrintSettings.SetValue(DtAttribute.TwoToneColorCombinations, (DtTwoToneColorCombinations)twoColorCombine[0]);
                        }
                    }
                }
            }
            finally { }
        }

        /// <summary>
        /// 印刷設定の選択可能な値へ補正する（デバイスが未サポートの処理に限る）。
        /// </summary>
        /// <param name="i_documentAlternative">ドキュメント属性選択肢</param>
        /// <param name="i_changedAttribute">今回の処理により変更された属性</param>
        /// <param name="io_documentPrintSettings">印刷設定（更新対象）</param>
        override public void RoundDocumentValueByOtherAttributeModification(CDtAttributeAlternativeDocument i_documentAlternative, CDtAttributeData i_changedAttribute, ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                //適用チェック
                bool isValidAttr = false;

                //ドキュメント属性.カラーモード
                DtColorMode documentColorMode = (DtColorMode)io_documentPrintSettings.GetValue(DtAttribute.ColorMode);

                //2カラー
                if (DtColorMode.TwoTone == documentColorMode)
                {
                    // This starts at the enum default and is written only when a replacement was
                    // chosen, so the default itself is never stored by this method.
                    DtTwoToneColorCombinations twoColorCombineValue = default(DtTwoToneColorCombinations);

                    // isValidAttr is still false here, so this block always runs. Setting
                    // isValidAttr inside it marks that a replacement is needed.
                    if (false == isValidAttr)
                    {
                        //デバイス属性.二トーン色の組み合わせの選択肢一覧
                        ReadOnlyCollection<int> twoColorCombine =
                              getCombinationColors();

                        //ドキュメント属性.二トーン色の組み合わせ
                        twoColorCombineValue =
                            (DtTwoToneColorCombinations)io_documentPrintSettings.GetValue(DtAttribute.TwoToneColorCombinations);

                        //選択肢一覧から該当の値が取得できることを確認。
                        if (false == twoColorCombine.Contains((int)twoColorCombineValue))
                        {
                            // デバイス属性.二トーン色の組み合わせの先頭の値を取得
                            twoColorCombineValue = (DtTwoToneColorCombinations)twoColorCombine[0];
                            //補正対象
                            isValidAttr = true;
                        }


                    }

                    // The combination is written only when the stored value was missing from the
                    // filtered list. A stored value that passes is left in place with no write.
                    if (isValidAttr)
                    {
                        //ドキュメント属性.二トーン色の組み合わせ
                        io_documentPrintSettings.SetValue(DtAttribute.TwoToneColorCombinations, twoColorCombineValue);
                    }
                }
            }
            finally { }
        }

        /// <summary>
        /// ドキュメント属性の値が有効な値か判定する。
        /// </summary>
        /// <param name="i_documentPrintSettings">印刷設定</param>
        /// <returns>引数の印刷設定が有効な値の場合<b>true</b>、それ以外の場合<b>false</b></returns>
        override public bool IsValidDocumentAttribute(IDtPrintSettings i_documentPrintSettings)
        {
            bool ret = true;

            try
            {
                if (true == ret)
                {
                    // The checks short-circuit: the colour mode is read only when the base
                    // Document check passes.
                    ret = IsValidAttribute(DtAttributeTarget.Document, i_documentPrintSettings);
                }

                if (true == ret)
                {
                    DtColorMode documentColorMode = (DtColorMode)i_documentPrintSettings.GetValue(DtAttribute.ColorMode);

                    //2カラー
                    if (DtColorMode.TwoTone != documentColorMode)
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

        /// <summary>
        /// デバイスの二トーン色の組み合わせのうち、定義済みの値を取得する
        /// </summary>
        /// <returns>定義済みの二トーン色の組み合わせの一覧</returns>
        private ReadOnlyCollection<int> getCombinationColors()
        {
            // The list is built fresh on every call from the device's list, so it reflects the
            // current device at the time of the call.
            List<int> twoColorCombine = new List<int> { };

            ReadOnlyCollection<int> roomPrinterCombine =
                CurrentDevice.GetTwoToneColorCombinationsAlternative();

            foreach (int tmp in roomPrinterCombine)
            {
                // Device values with no matching DtTwoToneColorCombinations member are dropped, so
                // every kept entry casts to a named enum value. The device order is preserved, and
                // that order fixes which value index 0 picks in the rounding methods.
                bool isDefine = Enum.IsDefined(typeof(DtTwoToneColorCombinations), tmp);
                if (isDefine)
                {
                    twoColorCombine.Add(tmp);
                }
            }

            // The list is returned read-only; callers only test membership and read index 0.
            return twoColorCombine.AsReadOnly();
        }
    }
}
