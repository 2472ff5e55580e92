/*
 * Holds the Office-conversion ticket settings (job type, skew and orientation correction, layout
 * and background retention) on top of the base file and language lists. The factory hands
 * instances to the Office XML maker, and ToString and Clone extend the base versions with these
 * five properties.
 */
using System.Globalization;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.SWAT
{
    /// <summary>
    /// Officeジョブに必要なチケットデータです。
    /// </summary>
    public class CDtOfficeJobTicketData : CDtJobTicketData
    {
        /// <summary>
        /// Officeジョブタイプを取得、設定します。
        /// </summary>
        public DtOfficeJobType JobType { get; set; }

        /// <summary>
        /// 傾き補正を実行するかどうかの情報を取得、設定します。
        /// </summary>
        public bool IsSkewCorrection { get; set; }

        /// <summary>
        /// 向き補正を実行するかどうかの情報を取得、設定します。
        /// </summary>
        public bool IsOrientationCorrection { get; set; }

        /// <summary>
        /// レイアウト保持情報を実行するかどうかの情報を取得、設定します。
        /// </summary>
        public bool IsRetainLayout { get; set; }

        /// <summary>
        /// レイアウト保持を実行する場合に、背景を画像で保持するかどうかの情報を取得、設定します。
        /// </summary>
        public bool IsRetainBackgroundAsImage { get; set; }

        /// <summary>
        /// 既定のコンストラクタです。
        /// </summary>
        public CDtOfficeJobTicketData()
        {
        }

        /// <summary>
        /// 現在のオブジェクトの文字列表現を返します。
        /// </summary>
        /// <returns>文字列。</returns>
        public override string ToString()
        {
            // Appends the five Office settings after the base text, which already lists the files
            // and OCR languages.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "JobType", this.JobType,
                "IsSkewCorrection", this.IsSkewCorrection,
                "IsOrientationCorrection", this.IsOrientationCorrection,
                "IsRetainLayout", this.IsRetainLayout,
                "IsRetainBackgroundAsImage", this.IsRetainBackgroundAsImage);
        }

        /// <summary>
        /// 現在のオブジェクトの複製を返します。
        /// </summary>
        /// <returns>複製後のオブジェクト。</returns>
        public override object Clone()
        {
            // The base Clone uses MemberwiseClone of the runtime type, so the cast yields this
            // type. The properties already hold copied values before the assignments below, and
            // the base has already copied the lists.
            var copyObj = base.Clone() as CDtOfficeJobTicketData;
            copyObj.JobType = this.JobType;
            copyObj.IsSkewCorrection = this.IsSkewCorrection;
            copyObj.IsOrientationCorrection = this.IsOrientationCorrection;
            copyObj.IsRetainLayout = this.IsRetainLayout;
            copyObj.IsRetainBackgroundAsImage = this.IsRetainBackgroundAsImage;
            return copyObj;
        }
    }
}
