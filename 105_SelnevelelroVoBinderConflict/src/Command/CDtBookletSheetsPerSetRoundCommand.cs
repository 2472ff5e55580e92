/*
 * Keeps the booklet sheets-per-set count within what the device and booklet type allow. Both
 * rounding overrides run the same private clamp, and neither uses the alternatives argument.
 * IsValidDocumentAttribute excludes the attribute when the print method is AllPagesAtOnce, the
 * value the print method command falls back to when dividing is impossible.
 */
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Binder.Conflict;
using Selnevel.elroVo.Binder.Conflict.Command;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 小冊子組枚数のRoundCommandクラスです
    /// </summary>
    class CDtBookletSheetsPerSetRoundCommand : CDtRoundCommand
    {
        /// <summary>
        /// 属性IDを取得します
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.BookletSheetsPerSet;
            }
        }

        /// <summary>
        /// 小冊子組枚数のコンストラクタ
        /// </summary>
        /// <param name="i_parameter">丸め処理共通パラメータ</param>
        public CDtBookletSheetsPerSetRoundCommand(CDtRoundCommandParameter i_parameter) : base(i_parameter)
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
                // The limit comes from the device and the booklet type, not from the alternatives
                // argument.
                this.roundBookletSheetsPerSet(io_documentPrintSettings);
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
                // Identical to plain rounding, whichever attribute changed.
                this.roundBookletSheetsPerSet(io_documentPrintSettings);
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
            // Valid when the base document check passes and the print method is anything other
            // than AllPagesAtOnce.
            bool used = true;
            try
            {
                if (used)
                {
                    used = this.IsValidAttribute(DtAttributeTarget.Document, i_documentPrintSettings);
                }
                if (used)
                {
                    DtBookletPrintMethod bookletPrintMethod = (DtBookletPrintMethod)i_documentPrintSettings.GetValue(DtAttribute.BookletPrintMethod);
                    if (bookletPrintMethod == DtBookletPrintMethod.AllPagesAtOnce)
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
        /// 小冊子組枚数を丸め処理する
        /// </summary>
        /// <param name="io_documentPrintSettings">ドキュメント印刷設定</param>
        private void roundBookletSheetsPerSet(IDtPrintSettings io_documentPrintSettings)
        {
            // 機能「折形O」と機能「折形P」が機能保有プロパティに含まれている場合
            if (this.CurrentDevice.IsAvailableDeviceCapability(DtDeviceCapability.BookletDivide))
            {
                // 製本形式の指定値を取得する
                DtBookletType bookletType = (DtBookletType)io_documentPrintSettings.GetValue(DtAttribute.BookletType);

                // 取得した製本形式で、グループステッチに対して組枚数最大値を取得する
                int bookletSheetsPerSetMax = this.GetBookletSheetsPerSetsMax(bookletType);

                // 小冊子組枚数の指定値が、取得した組枚数最大値を超える場合
                int bookletSheetsPerSet = (int)io_documentPrintSettings.GetValue(DtAttribute.BookletSheetsPerSet);
                // This is an upper clamp only. Example: with a maximum of 5, a count of 8 becomes
                // 5 and a count of 3 is kept. If the maximum is 0, every positive count becomes 0.
                // Nothing raises a count that is below the maximum.
                if (bookletSheetsPerSet > bookletSheetsPerSetMax)
                {
                    // 組枚数最大値を採用する
                    io_documentPrintSettings.SetValue(DtAttribute.BookletSheetsPerSet, bookletSheetsPerSetMax);
                }
            }
            // 機能「折形O」と機能「折形P」が機能保有プロパティに含まれていない場合
            else
            {
                // 属性値に0を採用する
                io_documentPrintSettings.SetValue(DtAttribute.BookletSheetsPerSet, 0);
            }
        }

    }
}
