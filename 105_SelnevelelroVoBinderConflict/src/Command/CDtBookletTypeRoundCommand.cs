/*
 * Rounds the booklet type. Plain rounding checks a type other than None against the device's
 * alternatives. Any change to another attribute resets the type to None.
 */
using System.Collections.Generic;

using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 小冊子のRoundCommandクラスです
    /// </summary>
    class CDtBookletTypeRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 属性IDを取得します
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.BookletType;
            }
        }

        /// <summary>
        /// 小冊子のコンストラクタ
        /// </summary>
        /// <param name="i_parameter">丸め処理共通パラメータ</param>
        public CDtBookletTypeRoundCommand(CDtRoundCommandParameter i_parameter) : base(i_parameter)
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
                if (this.IsValidAttribute(DtAttributeTarget.Document, io_documentPrintSettings))
                {
                    DtBookletType bookletType = (DtBookletType)io_documentPrintSettings.GetValue(DtAttribute.BookletType);
                    // None is never checked against the alternatives, so a document without a
                    // booklet type keeps None.
                    if (bookletType != DtBookletType.None)
                    {
                        IList<CDtAlternativeItem> dtBookletTypeAlternativeList = i_documentAlternative.GetBookletTypeAlternative(this.CurrentDevice, io_documentPrintSettings);
                        // These alternatives depend on the device and the settings, not on the
                        // print mode.
                        this.TryRoundFirstElementInElements(dtBookletTypeAlternativeList, ref io_documentPrintSettings);
                    }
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
                // Unconditional: whichever attribute changed and whatever the current type, the
                // result is None. Neither the changed attribute nor the alternatives are read.
                io_documentPrintSettings.SetValue(DtAttribute.BookletType, DtBookletType.None);
            }
            finally
            {
            }
        }
    }
}
