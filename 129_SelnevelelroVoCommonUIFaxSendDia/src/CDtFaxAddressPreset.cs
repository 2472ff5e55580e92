/*
 * Extends the base fax address with three flags set by a linked application, all false after
 * construction. CDtFaxSendInfoPreset.ContainsOriginalFCodeEnabled returns true when any
 * resend-book entry of this type has OriginalFCodeEnabled set.
 */
namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// 連携アプリより指定された送信先情報クラスです。
    /// </summary>
    public class CDtFaxAddressPreset : CDtFaxAddress
    {
        /// <summary>
        /// コンストラクタ
        /// メンバ変数の初期化を行う
        /// </summary>
        public CDtFaxAddressPreset()
        {
            IsPreset = false;
            OriginalFCodeEnabled = false;
            IsSend = false;
        }

        /// <summary>
        /// システム送信先であるかを示すプロパティです。
        /// </summary>
        public bool IsPreset
        {
            get;
            set;
        }

        /// <summary>
        /// 送信元アドレス優先か否かを示すプロパティです。
        /// </summary>
        public bool OriginalFCodeEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// 事前に登録されている送信済み宛先情報かどうかを示すプロパティです。
        /// </summary>
        public bool IsSend
        {
            get;
            set;
        }
    }
}
