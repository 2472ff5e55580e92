using System;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// 回線情報保存用クラス
    /// </summary>
    public class CDtFaxLineInfo
    {
        /// <summary>
        /// 回線ID
        /// </summary>
        public short LineId{ get; set; }

        /// <summary>
        /// 回線要求機名
        /// </summary>
        public String LineName{ get; set; }

        /// <summary>
        /// 回線ステータス
        /// </summary>
        public short LineStatus { get; set; }
    }
}
