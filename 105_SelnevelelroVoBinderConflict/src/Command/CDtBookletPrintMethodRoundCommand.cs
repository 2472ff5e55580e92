/*
 * Falls the booklet print method back from DivideIntoSets to AllPagesAtOnce when the device cannot
 * divide booklets, or when the booklet type allows no sheets per set. Both rounding overrides
 * delegate to one private method, so plain rounding and rounding after another attribute change
 * behave alike. Neither override reads the alternatives or the changed-attribute argument.
 */
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Binder.Conflict;
using Selnevel.elroVo.Binder.Conflict.Command;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 小冊子印刷方法のRoundCommandクラスです
    /// </summary>
    class CDtBookletPrintMethodRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 属性IDを取得します
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.BookletPrintMethod;
            }
        }

        /// <summary>
        /// 小冊子印刷方法のコンストラクタ
        /// </summary>
        /// <param name="i_parameter">丸め処理共通パラメータ</param>
        public CDtBookletPrintMethodRoundCommand(CDtRoundCommandParameter i_parameter) : base(i_parameter)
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
                // Same call as the modification path; no alternatives list or validity check is
                // involved.
                this.roundBookletPrintMethod(io_documentPrintSettings);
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
                // The changed attribute is ignored, so any modification re-runs the full check.
                this.roundBookletPrintMethod(io_documentPrintSettings);
            }
            finally
            {
            }
        }

        /// <summary>
        /// 小冊子印刷方法を丸め処理する
        /// </summary>
        /// <param name="io_documentPrintSettings">ドキュメント印刷設定</param>
        private void roundBookletPrintMethod(IDtPrintSettings io_documentPrintSettings)
        {
            // 製本形式の指定が 製本(DT_Booklet_Print_Method_BOOKLET) の場合
            DtBookletPrintMethod bookletPrintMethod = (DtBookletPrintMethod)io_documentPrintSettings.GetValue(DtAttribute.BookletPrintMethod);
            // Only DivideIntoSets can be downgraded. Example: on a device with BookletDivide,
            // where GetBookletSheetsPerSetsMax returns 0 for the current booklet type, the value
            // becomes AllPagesAtOnce; with a maximum of 3 it stays DivideIntoSets. Without
            // BookletDivide it is downgraded whatever the maximum is.
            if (bookletPrintMethod == DtBookletPrintMethod.DivideIntoSets)
            {
                // 機能「折形O」と機能「折形P」が機能保有プロパティに含まれていない場合
                if (!this.CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.BookletDivide))
                {
                    // OFF(DT_Booklet_Print_Method_OFF)を出力する
                    io_documentPrintSettings.SetValue(DtAttribute.BookletPrintMethod, DtBookletPrintMethod.AllPagesAtOnce);
                }
                else
                {
                    // 製本形式の指定値を取得する
                    DtBookletType bookletType = (DtBookletType)io_documentPrintSettings.GetValue(DtAttribute.BookletType);

                    // 取得した製本形式で、グループステッチに対して組枚数最大値を取得する
                    int bookletSheetsPerSetMax = this.GetBookletSheetsPerSetsMax(bookletType);

                    // 組枚数最大値が0以下のとき
                    if (bookletSheetsPerSetMax <= 0)
                    {
                        // OFF(DT_Booklet_Print_Method_OFF)を出力する
                        io_documentPrintSettings.SetValue(DtAttribute.BookletPrintMethod, DtBookletPrintMethod.AllPagesAtOnce);
                    }
                }
            }
        }

    }

}
