using System.Windows;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// プレビューページのキーデータ情報を管理するクラスです。
    /// </summary>
    internal class CDtInternalPreviewPageKeyData
    {
        /// <summary>
        /// 回転角度を取得または設定します
        /// </summary>
        public int RotateAngle { get; set; }

        /// <summary>
        /// ズーム種別を取得または設定します
        /// </summary>
        public DtZoomSettingType ZoomType { get; set; }

        /// <summary>
        /// ズーム倍率を取得または設定します
        /// </summary>
        public int Zoom { get; set; }

        /// <summary>
        /// プレビューのビューポート高さを取得または設定します
        /// </summary>
        public double ViewHeight { get; set; }

        /// <summary>
        /// プレビューのビューポート幅を取得または設定します
        /// </summary>
        public double ViewWidth { get; set; }
    }
}
