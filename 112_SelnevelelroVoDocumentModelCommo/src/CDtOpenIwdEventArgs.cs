using System;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// IWDOPEN Event Args
    /// </summary>
    public class CDtOpenIwdEventArgs : EventArgs
    {
        #region 生成
        /// <summary>
        /// 生成
        /// </summary>
        public CDtOpenIwdEventArgs()
        {
            EventType = DtOpenIwdEventType.None;
            Result = false;
            // ExportFolder starts as an empty string. AuthorName is not set here and stays null
            // until assigned.
            ExportFolder = string.Empty;
        }
        #endregion

        #region プロパティ

        /// <summary>
        /// イベント種別
        /// </summary>
        public DtOpenIwdEventType EventType { get; set; }

        /// <summary>
        /// 成功/失敗
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// 出力フォルダパス
        /// </summary>
        public string ExportFolder { get; set; }

        /// <summary>
        /// 作者名
        /// </summary>
        public string AuthorName { get; set; }

        #endregion

        #region デバッグ関連

        /// <summary> ToString </summary>
        /// <returns> ログ文字列 </returns>
        public override string ToString()
        {
            // AuthorName is not included in the log text.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                "EventType : {0} Result : {1} ExportFolder : {2}",
                EventType,
                Result,
                ExportFolder);
        }

        #endregion
    } // End of class CDtOpenIwdEventArgs
}
