/*
 * Holds the settings for an image job ticket on top of the shared file and OCR language lists, and
 * can print and clone them. The factory routes an instance by JobType to the image-correction or
 * rotate-detection XML maker, which reads these properties to build the ticket. ConvertPageRange,
 * the despeckle sizes and the manual angle are written only on some branches there.
 */
using System.Globalization;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.SWAT
{
    /// <summary>
    /// 画像補正ジョブに必要なチケットデータです。
    /// </summary>
    public class CDtImageJobTicketData : CDtJobTicketData
    {
        /// <summary>
        /// 画像補正ジョブタイプを取得、設定します。
        /// </summary>
        public DtImageJobType JobType { get; set; }

        /// <summary>
        /// 画像変換対象ページレンジ(1から始まるページ指定)を取得、設定します。
        /// </summary>
        public int ConvertPageRange { get; set; }

        /// <summary>
        /// スキュー補正を実行するか取得、設定します。
        /// </summary>
        public bool IsSkewCorrection { get; set; }

        /// <summary>
        /// 向き補正を実行するか取得、設定します。
        /// </summary>
        public bool IsOrientationCorrection { get; set; }

        /// <summary>
        /// 黒いゴミを除去する処理を実行するか取得、設定します。
        /// </summary>
        public bool IsDespeckle { get; set; }

        /// <summary>
        /// 黒いゴミを除去する処理で削除するサイズ(px)を取得、設定します。
        /// UIが提供するサイズの定義に従います。
        /// </summary>
        public int DespeckleMaxSize { get; set; }

        /// <summary>
        /// 黒いゴミを除去する処理で追加で削除するサイズ(px)を取得、設定します。
        /// UIが提供するサイズの定義に従います。
        /// </summary>
        public int DespeckleDilate { get; set; }

        /// <summary>
        /// フレーム除去を実行するか取得、設定します。
        /// </summary>
        public bool IsExecuteRemoveFrame { get; set; }

        /// <summary>
        /// 手動回転を実行するか取得、設定します。
        /// </summary>
        public bool IsManualRotation { get; set; }

        /// <summary>
        /// 手動回転角度(度)を取得、設定します。
        /// </summary>
        public double ManualRotation { get; set; }

        /// <summary>
        /// 既定のコンストラクタです。
        /// </summary>
        public CDtImageJobTicketData()
        {
        }

        /// <summary>
        /// 現在のオブジェクトの文字列表現を返します。
        /// </summary>
        /// <returns>文字列。</returns>
        public override string ToString()
        {
            // Formats every property of this class after the base text, so a log line shows the
            // file and language lists followed by the image settings.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "JobType", this.JobType,
                "ConvertPageRange", this.ConvertPageRange,
                "IsSkewCorrection", this.IsSkewCorrection,
                "IsOrientationCorrection", this.IsOrientationCorrection,
                "IsDespeckle", this.IsDespeckle,
                "DespeckleMaxSize", this.DespeckleMaxSize,
                "DespeckleDilate", this.DespeckleDilate,
                "IsExecuteRemoveFrame", this.IsExecuteRemoveFrame,
                "IsManualRotation", this.IsManualRotation,
                "ManualRotation", this.ManualRotation);
        }

        /// <summary>
        /// 現在のオブジェクトの複製を返します。
        /// </summary>
        /// <returns>複製後のオブジェクト。</returns>
        public override object Clone()
        {
            // base.Clone starts from MemberwiseClone of the runtime type, so the cast succeeds and
            // the clone already has its own copied lists; the assignments below copy the same
            // value properties again.
            var copyObj = base.Clone() as CDtImageJobTicketData;
            // Each of these is a bool, int, double or the job type, copied by value, so the clone
            // shares no state with this object through them.
            copyObj.JobType = this.JobType;
            copyObj.ConvertPageRange = this.ConvertPageRange;
            copyObj.IsSkewCorrection = this.IsSkewCorrection;
            copyObj.IsOrientationCorrection = this.IsOrientationCorrection;
            copyObj.IsDespeckle = this.IsDespeckle;
            copyObj.DespeckleMaxSize = this.DespeckleMaxSize;
            copyObj.DespeckleDilate = this.DespeckleDilate;
            copyObj.IsExecuteRemoveFrame = this.IsExecuteRemoveFrame;
            copyObj.IsManualRotation = this.IsManualRotation;
            copyObj.ManualRotation = this.ManualRotation;
            return copyObj;
        }
    }
}
