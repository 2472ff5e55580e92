using System;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// FAX送信宛先情報クラス
    /// </summary>
    public class CDtFaxDestinationInfo
    {
        #region "プロパティ"

        /// <summary>
        /// プリンタ名
        /// </summary>
        public string PrinterName { get; set; }

        /// <summary>
        /// 実行時間
        /// </summary>
        public DateTime SendTime { get; set; }

        /// <summary>
        /// FAX番号
        /// </summary>
        public string FaxNumber { get; set; }

        /// <summary>
        /// 宛先名
        /// </summary>
        public string DestinationName { get; set; }

        /// <summary>
        /// 会社名
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// 部署名
        /// </summary>
        public string DepartmentName { get; set; }

        #endregion

        #region "コンストラクタ"

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtFaxDestinationInfo()
        {
        }

        #endregion
    }
}
