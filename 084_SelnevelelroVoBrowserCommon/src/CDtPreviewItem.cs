/*
 * Holds the item ID, file extension and plugin name that describe one preview target, as three
 * independent settable properties with no checks.
 */
namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Preview情報クラス
    /// </summary>
    public class CDtPreviewItem
    {
        /// <summary>
        /// Defaults to 0, and the two string fields default to null until set.
        /// </summary>
        private int m_itemId;

        private string m_extension;

        private string m_pluginName;

        /// <summary>
        /// プレビュー対象ファイルのアイテムIDを取得、設定する。
        /// </summary>
        public int ItemID
        {
            get
            {
                return m_itemId;
            }
            set
            {
                m_itemId = value;
            }
        }

        /// <summary>
        /// プレビュー対象ファイルの拡張子を取得、設定する。
        /// </summary>
        public string ItemExtension
        {
            get
            {
                return m_extension;
            }
            set
            {
                m_extension = value;
            }
        }

        /// <summary>
        /// プレビュー対象ファイルのプラグイン名を取得、設定する。
        /// </summary>
        public string ItemPluginName
        {
            get
            {
                return m_pluginName;
            }
            set
            {
                m_pluginName = value;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPreviewItem()
        {
        }
    }
}
