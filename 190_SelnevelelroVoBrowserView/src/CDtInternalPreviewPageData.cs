/*
 * Holds the top and bottom scroll bounds of one cached preview page, with the key of view settings
 * they were computed under. CDtPreviewControlData compares that key to decide whether the cache
 * still applies.
 */
using System.Windows;
using Selnevel.elroVo.Browser.Common;
using System.Diagnostics.CodeAnalysis;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// プレビューページのキャッシュ情報を管理するクラスです。
    /// </summary>
    internal class CDtInternalPreviewPageData
    {
        /// <summary>
        /// スクロールエリアの起点を取得または設定します
        /// </summary>
        public double TopBorder { get; set; }

        /// <summary>
        /// スクロールエリアの終端を取得または設定します
        /// </summary>
        public double BottomBorder { get; set; }

        /// <summary>
        /// キーを取得または設定します
        /// </summary>
        public CDtInternalPreviewPageKeyData Key { get; private set; }

        private CDtInternalPreviewPageData() { }

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        /// <param name="i_key">キーデータ</param>
        public CDtInternalPreviewPageData(CDtInternalPreviewPageKeyData i_key)
            : this()
        {
            // Key is set only here, so it stays the same for the entry's whole lifetime.
            this.Key = i_key;
        }
    }
}
