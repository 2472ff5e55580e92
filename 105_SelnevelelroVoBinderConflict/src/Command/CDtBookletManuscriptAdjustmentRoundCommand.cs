/*
 * Forces the booklet manuscript adjustment to Off in duplex rotation print mode when the device
 * lacks the ApproachBookletCenter capability. In every other case the value is left as it is. This
 * command works in UpdateDocumentValue rather than in the rounding overrides.
 */
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Binder.Conflict;
using Selnevel.elroVo.Binder.Conflict.Command;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 小冊子原紙送り条件のRoundCommandクラスです
    /// </summary>
    class CDtBookletManuscriptAdjustmentRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 属性IDを取得します
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.BookletManuscriptAdjustment;
            }
        }

        /// <summary>
        /// 小冊子原紙送り条件のコンストラクタ
        /// </summary>
        /// <param name="i_parameter">丸め処理共通パラメータ</param>
        public CDtBookletManuscriptAdjustmentRoundCommand(CDtRoundCommandParameter i_parameter) : base(i_parameter)
        {
        }

        /// <summary>
        /// ドキュメントに対する属性値を更新する
        /// </summary>
        /// <param name="io_documentPrintSettings">ドキュメントの印刷設定(in/out)</param>
        public override void UpdateDocumentValue(ref IDtPrintSettings io_documentPrintSettings)
        {
            try
            {
                // 印刷モードが回転の場合
                if (this.PrintMode == DtPrintMode.DT_PRINT_MODE_DUPLEX_ROTATION)
                {
                    // 機能「原紙位置微調整機能」が機能保有プロパティに含まれていない場合は、属性値に0を採用する
                    if (!this.CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.ApproachBookletCenter))
                    {
                        // Writes the enum member Off; this is the only value this command ever
                        // writes.
                        io_documentPrintSettings.SetValue(DtAttribute.BookletManuscriptAdjustment, DtBookletManuscriptAdjustment.Off);
                    }
                }
            }
            finally
            {
            }
        }
    }
}
