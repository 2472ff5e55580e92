/*
 * Defines an update response carrying a re-create flag and the first and last layouted page
 * positions of the updated range, with the NotifyUpdate kind set in its constructor.
 */
using System;

namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// DtPrepressControllerからDtPrepressManagerに対して、面付け情報更新を通知するデータ。
    /// </summary>
    public class CDtAsynchronousResponseDataOfNotifyUpdate : CDtAsynchronousResponseData
    {
        /// <summary>
        /// 作り直し時に True をセットする。
        /// </summary>
        public Boolean IsReCreate { get; set; }

        /// <summary>
        /// 更新したレイアウト済みページの開始位置。
        /// </summary>
        public CDtPrepressPosition FirstLayoutedPagePosition { get; set; }

        /// <summary>
        /// 更新したレイアウト済みページの終了位置。
        /// </summary>
        public CDtPrepressPosition LastLayoutedPagePosition { get; set; }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtAsynchronousResponseDataOfNotifyUpdate()
        {
            Kind                      = DtAsynchronousResponseKind.NotifyUpdate;

            // IsReCreate starts false, so a sender sets it only for a re-create.
            IsReCreate                = false;
            // Both positions start as new CDtPrepressPosition objects rather than null, so a
            // receiver can read them even when the sender assigns neither.
            FirstLayoutedPagePosition = new CDtPrepressPosition();
            LastLayoutedPagePosition  = new CDtPrepressPosition();
        }

        /// <summary>
        /// ダンプ用の文字列を生成します。
        /// </summary>
        /// <returns>ダンプ用の文字列。</returns>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} IsReCreate: {1} FirstLayoutedPagePosition: {2} LastLayoutedPagePosition: {3}", base.ToString(), IsReCreate, FirstLayoutedPagePosition, LastLayoutedPagePosition);
        }
    }
}
