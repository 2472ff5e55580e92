/*
 * Rounds the staple position so it stays within what the current device and the other staple
 * settings allow. In NotIntelligentPrint_1 mode, RoundDocumentValueByNonDeviceCapability moves a
 * non-off staple's position to the first alternative, or to None when there is no alternative.
 * RoundDocumentValueByOtherAttributeModification first looks in the change history for a staple
 * switched on from Off and, if found, takes the first alternative. Otherwise, for a staple the
 * device can perform on the current paper size, it replaces a position missing from the
 * alternatives, preferring a two-point position when the current one is two-point.
 * IsValidDocumentAttribute treats the position as invalid whenever Staple is Off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;
namespace Selnevel.elroVo.Binder.Conflict.Command
{

    /// <summary>
    /// ステイプル位置[12]属性用の補正コマンド
    /// </summary>
    internal class CDtStaplePositionRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 自クラスが制御する属性IDを取得する。
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                // Staple is only read by this command; StaplePosition is the only attribute it
                // writes.
                return DtAttribute.StaplePosition;
            }
        }

        /// <summary>
        /// 2つ留めステイプル位置の一覧
        /// </summary>

        List<DtStaplePosition>  m_dualStaplePositionList = null;
        public CDtStaplePositionRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
            // A fixed set of four two-point positions, only read after construction. It keeps a
            // two-point choice two-point when the stored position has to be replaced.
            m_dualStaplePositionList = new List<DtStaplePosition>()
            { DtStaplePosition.DualTop,
              DtStaplePosition.Dualleft,
              DtStaplePosition.DualRight,
              DtStaplePosition.DualBottom
            };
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

                // Both conditions must hold. With Staple Off the position is left as it is, and in
                // any other print mode this method does nothing.
                if ((DtStaple.Off != staple)
                    && (DtPrintMode.NotIntelligentPrint_1 == PrintMode))
                {
                    // ステイプル位置の選択肢がない場合はオフ、それ以外は選択肢の先頭の値に補正する

                    IList<CDtAlternativeItem> staplePositionList =
                         i_documentAlternative.GetStaplePositionAlternative(CurrentDevice, io_documentPrintSettings);
                    // An empty alternative list means no position is possible, so None is written
                    // instead of keeping an unsupported value.
                    if (0 == staplePositionList.Count)
                    {
                        io_documentPrintSettings.SetValue(DtAttribute.StaplePosition, DtStaplePosition.None);
                    }
                    else
                    {
                        // For a non-empty list, the choice is delegated to the base helper
                        // TryRoundFirstElementInElements, which receives the full alternative
                        // list.
                        TryRoundFirstElementInElements(staplePositionList, ref io_documentPrintSettings);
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
                // isRoundSuccess marks that a new position was chosen and gates the later steps.
                // The position is written once, at the end, only when it is true.
                bool isRoundSuccess = false;
                // The position is read up front so the two-point preference below compares against
                // the position as stored before any rounding in this call.
                DtStaplePosition currentStaplePosition = (DtStaplePosition)io_documentPrintSettings.GetValue(DtAttribute.StaplePosition);

                if (false == isRoundSuccess)
                {
                    // ChangedHistory is searched for a Staple change whose before value was Off
                    // and whose after value is not. For example, Off to any other value matches,
                    // while one non-off value to another does not. The attribute ID test comes
                    // first in the && chain, so the two casts to DtStaple only run on Staple
                    // entries.
                    bool isStapleChanged = ChangedHistory.Any(
                         element =>
                             element.AttributeID == DtAttribute.Staple
                             && (DtStaple.Off == (DtStaple)element.BeforeValue)
                             && (DtStaple.Off != (DtStaple)element.AfterValue));
                    if (isStapleChanged)
                    {
                        // ステイプルがオフからオフ以外に変更された場合は
                        // ステイプル位置を選択肢の先頭の値にする

                        IList<CDtAlternativeItem> staplePositionList =
                            i_documentAlternative.GetStaplePositionAlternative(CurrentDevice, io_documentPrintSettings);
                        // Turning stapling on always takes the first alternative, whatever
                        // position was stored. With no alternatives the call throws
                        // InvalidOperationException and writes nothing.
                        if (0 < staplePositionList.Count)
                        {
                            currentStaplePosition = (DtStaplePosition)staplePositionList.First().ID;
                            isRoundSuccess = true;
                        }
                        else
                        {
                            throw new InvalidOperationException("ステイプル位置の選択肢を1件も取得できませんでした。");
                        }
                    }
                }

                // This block is reached when stapling was not just switched on. The position is
                // then checked against the device capability and the alternatives.
                if (false == isRoundSuccess)
                {
                    // ステープル位置が関連する値を取り出す
                    DtStaple currentStaple = (DtStaple)io_documentPrintSettings.GetValue(DtAttribute.Staple);

                    // ステイプルがオフの場合は判定不要
                    if (DtStaple.Off != currentStaple)
                    {
                        // The paper size is read as an int and passed to the capability checks, so
                        // the answer is specific to the current paper.
                        int currentPaperType = (int)io_documentPrintSettings.GetValue(DtAttribute.PaperSize);

                        // The staple value is mapped to the device capability it needs by a shared
                        // CDtRoundCommand helper, the same one CDtStapleRoundCommand uses.
                        DtDeviceCapability necessaryDeviceCapability =
                            CDtRoundCommand.ConvertStapleToDtDeviceCapabilityFromDtStaple(currentStaple);

                        bool isStapleCapability = false;

                        // ダブルステイプルがあるかそのものを見ていると
                        // 片側だけできない（とか）が判定できないので注意
                        if (DtDeviceCapability.Staple
                            == necessaryDeviceCapability)
                        {
                            // For the plain Staple capability, two checks must both pass: one with
                            // the paper size and one without it. Any other capability is checked
                            // once, against the paper size.
                            bool isHorizontalStapleValid =
                                CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.Staple
                                , currentPaperType);
                            if (isHorizontalStapleValid)
                            {
                                bool isVerticalStapleValid =
                                    CurrentDevice.IsAvailableDeviceCapability(necessaryDeviceCapability);
                                if (isVerticalStapleValid)
                                {
                                    isStapleCapability = true;
                                }
                            }
                        }
                        else
                        {
                            isStapleCapability =
                                CurrentDevice.IsAvailableDeviceCapability(necessaryDeviceCapability
                                , currentPaperType);
                        }


                        // If the device cannot staple this way, the position is left as it is
                        // here. In that case CDtStapleRoundCommand's change-driven rounding sets
                        // Staple itself to Off.
                        if (isStapleCapability)
                        {
                            IList<CDtAlternativeItem> staplePositionList =
                                i_documentAlternative.GetStaplePositionAlternative(CurrentDevice, io_documentPrintSettings);


                            // 現在のステープル位置の設定値が選択肢内にあるか判定
                            int currentStaplePositionID = (int)io_documentPrintSettings.GetValue(DtAttribute.StaplePosition);
                            // The stored position is re-read as an int for HasAlternativeItem.
                            // When it is already among the alternatives, nothing changes and
                            // isRoundSuccess stays false.
                            if (false == CDtRoundCommand.HasAlternativeItem(currentStaplePositionID, staplePositionList))
                            {
                                // 選択肢が1件以上取得できている場合は一番最初の要素でラウンドする
                                // もし0件だったら例外を発生させる（回避方法がない件なので）
                                if (0 < staplePositionList.Count)
                                {
                                    bool isFind = false;
                                    // 2つ留めの位置が設定されている場合は
                                    // 選択肢内の2つ留めの位置を優先する
                                    if (m_dualStaplePositionList.Contains(currentStaplePosition))
                                    {
                                        // The alternatives are scanned in their given order and
                                        // the first two-point one is taken. For example, a stored
                                        // DualTop with alternatives [a single-point position,
                                        // Dualleft, DualRight] becomes Dualleft.
                                        foreach (CDtAlternativeItem availableStapleMomentValue in staplePositionList)
                                        {
                                            if (m_dualStaplePositionList.Contains((DtStaplePosition)
                                                availableStapleMomentValue.ID))
                                            {
                                                currentStaplePosition = (DtStaplePosition)availableStapleMomentValue.ID;
                                                isFind = true;
                                                break;
                                            }
                                        }
                                    }
                                    // This falls back to the first alternative when the stored
                                    // position was single-point, or when no two-point alternative
                                    // exists.
                                    if (false == isFind)
                                    {
                                        currentStaplePosition = (DtStaplePosition)(staplePositionList.First().ID);
                                    }
                                    isRoundSuccess = true;
                                }
                                else
                                {
                                    // The device reports the capability but offers no position, so
                                    // there is no value to round to and the call fails.
                                    throw new InvalidOperationException("ステイプル位置の選択肢を1件も取得できませんでした。");
                                }
                            }
                        }
                    }
                }

                if (isRoundSuccess)
                {
                    // The position is written once, boxed as object, only when one of the paths
                    // above chose it.
                    io_documentPrintSettings.SetValue(DtAttribute.StaplePosition, (object)currentStaplePosition);
                }
            }
            finally
            {
            }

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
                    // The checks run only while ret is true, so the Staple read is skipped once
                    // the base IsValidAttribute test for the Document target fails.
                    ret = IsValidAttribute(DtAttributeTarget.Document, i_documentPrintSettings);
                }

                if (true == ret)
                {
                    DtStaple staple = (DtStaple)i_documentPrintSettings.GetValue(DtAttribute.Staple);

                    // ステイプル値がOFFならステイプル位置は無効
                    if (DtStaple.Off == staple)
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
