/*
 * Keeps a document's binding location consistent with its paper size, its paper orientation and
 * the choices that the current device and print mode allow. Plain rounding fetches the
 * alternatives and passes them to the base helper TryRoundFirstElementInElements. Modification
 * rounding first reads the shared ChangedHistory. If binding location was not itself changed
 * there, a PaperSize or PaperOrient change may derive a new value through one of the two private
 * helpers. The candidate is then checked against the alternatives and replaced by the first one
 * when it is missing. The setting is written back only when a helper or that fallback reports a
 * change.
 */
using Selnevel.elroVo.Binder.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 綴じ方向のRoundCommandクラスです
    /// </summary>
    internal class CDtBindingLocationRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 属性IDを取得します
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                // Identifies the attribute this command rounds; GetValue(this.AttributeID) in the
                // modification path reads binding location through it.
                return DtAttribute.BindingLocation;
            }
        }

        /// <summary>
        /// CDtBindingLocationRoundCommandのコンストラクタ
        /// </summary>
        /// <param name="i_parameter">丸め処理共通パラメータ</param>
        public CDtBindingLocationRoundCommand(CDtRoundCommandParameter i_parameter) : base(i_parameter)
        {
        }

        /// <summary>
        /// ドキュメントに対する属性値を通常丸め処理する
        /// </summary>
        /// <param name="i_documentAlternative">ドキュメントの属性選択肢</param>
        /// <param name="io_documentPrintSettings">ドキュメントの印刷設定(in/out)</param>
        public override void RoundDocumentValueByNonDeviceCapability(CDtAttributeAlternativeDocument i_documentAlternative, ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                // Rounding runs only when the base class reports binding location as valid at
                // document level for these settings.
                if (this.IsValidAttribute(DtAttributeTarget.Document, io_documentPrintSettings))
                {
                    IList<CDtAlternativeItem> dtBindingLocationAlternativeList = i_documentAlternative.GetBindingLocationAlternative(this.CurrentDevice, this.PrintMode, io_documentPrintSettings);
                    // The alternatives depend on the current device, the print mode and the
                    // settings. The settings go to the base helper by ref, just as this method
                    // receives them.
                    this.TryRoundFirstElementInElements(dtBindingLocationAlternativeList, ref io_documentPrintSettings);
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// ドキュメントに対する属性値を変更属性丸め処理する
        /// </summary>
        /// <param name="i_documentAlternative">ドキュメント規則</param>
        /// <param name="i_changedAttribute">変更属性</param>
        /// <param name="io_documentPrintSettings">ドキュメント印刷設定(in/out)</param>
        public override void RoundDocumentValueByOtherAttributeModification(CDtAttributeAlternativeDocument i_documentAlternative, CDtAttributeData i_changedAttribute, ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                // Set to true when a helper derived a value or the fallback picked the first
                // alternative. Only then is SetValue called.
                bool isUpdate = false;

                // Starts from the stored value. Each helper overwrites it through its out
                // parameter, and a helper that does nothing hands back the stored value, so the
                // candidate stays correct either way.
                DtBindingLocation dtOriginBindingLocation = (DtBindingLocation)io_documentPrintSettings.GetValue(this.AttributeID);

                // True when any history entry records binding location with differing before and
                // after values. object.Equals compares the boxed values, so an entry whose two
                // values are equal counts as no change.
                bool isBindingLocationChange = this.ChangedHistory
                                                .Any(element => (
                                                     element.AttributeID == DtAttribute.BindingLocation &&
                                                    !object.Equals(element.BeforeValue, element.AfterValue)
                                                ));

                // A binding location already changed in this history is not derived again from
                // paper changes. It still goes through the alternatives check below.
                if (!isBindingLocationChange)
                {
                    // Only PaperSize and PaperOrient changes can derive a value. Any other changed
                    // attribute goes straight to the alternatives check with the stored value.
                    switch (i_changedAttribute.AttributeID)
                    {
                        case DtAttribute.PaperSize:
                            {
                                isUpdate = tryRoundBindingLocationByChangedPaperSize(io_documentPrintSettings, out dtOriginBindingLocation);
                                break;
                            }
                        case DtAttribute.PaperOrient:
                            {
                                isUpdate = this.tryRoundBindingLocationByChangedPaperOrient(io_documentPrintSettings, out dtOriginBindingLocation);
                                break;
                            }
                    }
                }

                // Fetched for the current device, print mode and settings to check the candidate,
                // whether it is the stored value or a derived one.
                IList<CDtAlternativeItem> dtBindingLocationAlternativeList = i_documentAlternative.GetBindingLocationAlternative(this.CurrentDevice, this.PrintMode, io_documentPrintSettings);

                // Example: the candidate is Left and the list holds Up then Down. Left is not
                // found, so the first item, Up, replaces it and isUpdate becomes true.
                if (!HasAlternativeItem((int)dtOriginBindingLocation, dtBindingLocationAlternativeList))
                {
                    if (dtBindingLocationAlternativeList.Count > 0)
                    {
                        dtOriginBindingLocation = (DtBindingLocation)dtBindingLocationAlternativeList.First().ID;
                        isUpdate = true;
                    }
                    else
                    {
                        // An empty list leaves no valid value, so the method throws before writing
                        // anything.
                        throw new InvalidOperationException("閉じ方向の選択肢を取得できませんでした");
                    }
                }

                if (isUpdate)
                {
                    // Writes under BindingLocation, the same attribute that AttributeID returns.
                    io_documentPrintSettings.SetValue(DtAttribute.BindingLocation, dtOriginBindingLocation);
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// ドキュメント印刷設定が丸め処理するドキュメント属性として有効かどうかを返却する
        /// </summary>
        /// <param name="i_documentPrintSettings">ドキュメント印刷設定</param>
        /// <returns>true:ドキュメント印刷設定は丸め処理するドキュメント属性として有効</returns>
        public override bool IsValidDocumentAttribute(IDtPrintSettings i_documentPrintSettings)
        {
            // Starts as valid and can only be turned false. The base document-level check comes
            // first, then a UserDefined paper size excludes binding location from document
            // rounding.
            bool used = true;
            try
            {
                if (used)
                {
                    used = this.IsValidAttribute(DtAttributeTarget.Document, i_documentPrintSettings);
                }
                if (used)
                {
                    // The value is cast to int and compared with the int value of UserDefined.
                    int paper_size = (int)i_documentPrintSettings.GetValue(DtAttribute.PaperSize);
                    if (paper_size == (int)DtPaperSize.UserDefined)
                    {
                        used = false;
                    }
                }
            }
            finally
            {
            }
            return used;
        }

        /// <summary>
        ///  用紙サイズ指定値が変更された場合の綴じ方向丸め処理用のメソッド
        /// </summary>
        /// <param name="i_documentPrintSettings">ドキュメント印刷設定</param>
        /// <param name="o_bindingLocation">綴じ方向の値</param>
        /// <returns>true: 丸め処理が実施された</returns>
        private static bool tryRoundBindingLocationByChangedPaperSize(IDtPrintSettings i_documentPrintSettings, out DtBindingLocation o_bindingLocation)
        {
            // Only a UserDefined paper size forces a value, and the value follows the orientation:
            // Portrait gives Up and Landscape gives Left. Any other orientation keeps the initial
            // Up, and all three cases return true. This helper is static, so unlike the
            // orientation helper it never consults ChangedHistory.
            bool isExecuted = false;

            // Assigns the out parameter on every path before any branch runs.
            o_bindingLocation = DtBindingLocation.Up;

            int paperSize = (int)i_documentPrintSettings.GetValue(DtAttribute.PaperSize);

            if (paperSize == (int)DtPaperSize.UserDefined)
            {
                DtPaperOrient paperOrient = (DtPaperOrient)
                                            i_documentPrintSettings.GetValue(DtAttribute.PaperOrient);

                if (paperOrient == DtPaperOrient.Portrait)
                {
                    o_bindingLocation = DtBindingLocation.Up;
                }
                else if(paperOrient == DtPaperOrient.Landscape)
                {
                    o_bindingLocation = DtBindingLocation.Left;
                }

                isExecuted = true;
            }

            if (!isExecuted)
            {
                // For any other paper size the stored binding location is echoed back and false is
                // returned, so the caller's candidate stays as it was.
                o_bindingLocation = (DtBindingLocation)i_documentPrintSettings.GetValue(DtAttribute.BindingLocation);
            }

            return isExecuted;
        }

        /// <summary>
        ///  用紙方向指定値が変更された場合の綴じ方向丸め処理用のメソッド
        /// </summary>
        /// <param name="i_documentPrintSettings">ドキュメント印刷設定</param>
        /// <param name="o_bindingLocation">綴じ方向の値</param>
        /// <returns>true: 丸め処理が実施された</returns>
        private bool tryRoundBindingLocationByChangedPaperOrient(IDtPrintSettings i_documentPrintSettings, out DtBindingLocation o_bindingLocation)
        {
            // Rotates the binding location by a quarter turn when the history shows a real
            // orientation change. It does nothing when any history entry set the paper size to
            // UserDefined.
            bool isExecuted = false;

            o_bindingLocation = DtBindingLocation.Up;

            DtBindingLocation dtOriginBindingLocation = (DtBindingLocation)
                                                        i_documentPrintSettings.GetValue(DtAttribute.BindingLocation);

            // Any PaperSize entry whose AfterValue equals UserDefined suppresses the rotation,
            // even if the orientation also changed.
            bool isCustomSizeChanged = this.ChangedHistory
                                            .Any(element => (
                                                  element.AttributeID == DtAttribute.PaperSize &&
                                                  (int)element.AfterValue == (int)DtPaperSize.UserDefined
                                                ));
            // カスタムサイズが変更されている場合は、スルーする
            if (!isCustomSizeChanged)
            {
                // 用紙方向が変更されている場合
                bool isPaperOrientOnlyChanged = this.ChangedHistory
                                              .Any(element => (
                                                   element.AttributeID == DtAttribute.PaperOrient &&
                                                   !object.Equals(element.BeforeValue, element.AfterValue)
                                                 ));
                if (isPaperOrientOnlyChanged)
                {
                    // The mapping is Left→Up, Up→Left, Right→Down and Down→Right, so applying it
                    // twice gives back the original. Example: a stored Right with an orientation
                    // flip yields Down. A value outside these four keeps the initial Up, and true
                    // is still returned.
                    switch (dtOriginBindingLocation)
                    {
                        case DtBindingLocation.Left:
                            {
                                o_bindingLocation = DtBindingLocation.Up;
                                break;
                            }
                        case DtBindingLocation.Right:
                            {
                                o_bindingLocation = DtBindingLocation.Down;
                                break;
                            }
                        case DtBindingLocation.Up:
                            {
                                o_bindingLocation = DtBindingLocation.Left;
                                break;
                            }
                        case DtBindingLocation.Down:
                            {
                                o_bindingLocation = DtBindingLocation.Right;
                                break;
                            }
                    }
                    isExecuted = true;
                }
            }

            // Without a rotation the stored value is echoed back and false is returned.
            if (!isExecuted)
            {
                o_bindingLocation = dtOriginBindingLocation;
            }

            return isExecuted;
        }

    }
}
