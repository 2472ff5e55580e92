/*
 * Defines a response carrying a CDtPrepress object and its index, with the SetPrepress kind set in
 * its constructor.
 */
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// DtPrepressControllerからDtPrepressManagerに対して、面付け情報のセットを依頼するデータ。
    /// </summary>
    public class CDtAsynchronousResponseDataOfSetPrepress : CDtAsynchronousResponseData
    {
        /// <summary>
        /// 面付け情報のインデックス。
        /// </summary>
        public int PrepressIndex { get; set; }

        /// <summary>
        /// 面付け情報。
        /// </summary>
        public CDtPrepress Prepress { get; set; }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtAsynchronousResponseDataOfSetPrepress()
        {
            Kind = DtAsynchronousResponseKind.SetPrepress;

            // The index starts at -1 and Prepress at null until the sender assigns them.
            PrepressIndex  = -1;
            Prepress       = null;
        }

        /// <summary>
        /// ダンプ用の文字列を生成します。
        /// </summary>
        /// <returns>ダンプ用の文字列。</returns>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} PrepressIndex: {1} Prepress: {2}", base.ToString(), PrepressIndex, Prepress);
        }
    }
}
