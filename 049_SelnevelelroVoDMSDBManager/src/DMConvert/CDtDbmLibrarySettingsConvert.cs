/*
 * Extends the library settings with three values used during conversion: the thumbnail file limit,
 * the file size refresh ratio and the polling interval. Each value is read from the base settings
 * under its key, with the default from Default, then checked against a fixed range with that
 * default as the fallback. The adapters receive this object from CDtLibraryTypeFactoryImpl.
 */
using System;
using System.Globalization;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DMConvert
{
    /// <summary>
    /// ライブラリタイプ毎の設定情報クラス
    /// </summary>
    public class CDtDbmLibrarySettingsConvert : CDtDbmLibrarySettings
    {
        /// <summary>
        /// Kept so that ToString can report the library key of the settings it wraps.
        /// </summary>
        private CDtDbmLibrarySettings m_baseSettings;

        private int m_dbFileThumbnailLimit;

        private double m_dbFileSizeRefreshRatio;

        private int m_poolingInterval;

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        /// <param name="baseSettings">基底クラスに設定するCDtDbmLibrarySettings</param>
        internal CDtDbmLibrarySettingsConvert(CDtDbmLibrarySettings baseSettings)
            : base(baseSettings)
        {
            m_baseSettings = baseSettings;
            var defaultSettings = Default;

            int? dbFileThumbnailLimit = baseSettings.GetAdd<int>("DbFileThumbnailLimit", defaultSettings.DbFileThumbnailLimit, Int32.TryParse);
            // Allowed range is 30 to 600000, checked by CDtDbmSettingsUtility.validateRang.
            DbFileThumbnailLimit = CDtDbmSettingsUtility.validateRang(dbFileThumbnailLimit, 30, 600000, defaultSettings.DbFileThumbnailLimit);

            // Parsed with TryParseInvaliant rather than Int32.TryParse because the value is a
            // fraction; the allowed range is 0.1 to 1.0.
            double? refreshRatio = baseSettings.GetAddDouble("DbFileSizeRefreshRatio", defaultSettings.DbFileSizeRefreshRatio,
                CDtDbmSettingsUtility.TryParseInvaliant);
            DbFileSizeRefreshRatio = CDtDbmSettingsUtility.validateRang(refreshRatio, 0.1, 1.0, defaultSettings.DbFileSizeRefreshRatio);

            int? poolingInterval = baseSettings.GetAdd<int>("PoolingInterval", defaultSettings.PoolingInterval, Int32.TryParse);
            // Zero skips the range check and is kept as it is, so 0 stays valid;
            // CDtNotificationProvidersAdapter creates no timer when the interval works out to
            // zero. Any other value must lie between 5 and 600.
            if (poolingInterval != 0)
            {
                poolingInterval = CDtDbmSettingsUtility.validateRang(poolingInterval, 5, 600, defaultSettings.PoolingInterval);
            }

            PoolingInterval = poolingInterval.Value;
        }

        /// <summary>
        /// サムネイル表示ファイル制限数取得、設定
        /// </summary>
        internal int DbFileThumbnailLimit
        {
            get { return m_dbFileThumbnailLimit; }
            private set { m_dbFileThumbnailLimit = value; }
        }

        /// <summary>
        /// ファイルサイズ再取得割合
        /// </summary>
        internal double DbFileSizeRefreshRatio
        {
            get { return m_dbFileSizeRefreshRatio; }
            private set { m_dbFileSizeRefreshRatio = value; }
        }

        /// <summary>
        /// DBポーリング時間
        /// </summary>
        internal int PoolingInterval
        {
            get { return m_poolingInterval; }
            private set { m_poolingInterval = value; }
        }

        /// <summary>
        /// プロパティの値を文字列表現に変換する。
        /// </summary>
        /// <returns>ログ出力用文字列</returns>
        public override string ToString()
        {
            // Any exception while formatting is swallowed and an empty string is returned, so
            // writing the settings to the log cannot throw.
            try
            {
                var sb = new StringBuilder();
                sb.AppendFormat(CultureInfo.CurrentCulture, "settings key={0}\n", m_baseSettings.LibraryKey);
                sb.AppendFormat(CultureInfo.CurrentCulture, "\tDbFileThumbnailLimit={0}\n", DbFileThumbnailLimit);
                sb.AppendFormat(CultureInfo.CurrentCulture, "\tDbFileSizeRefreshRatio={0}\n", DbFileSizeRefreshRatio);
                sb.AppendFormat(CultureInfo.CurrentCulture, "\tPoolingInterval={0}\n", PoolingInterval);
                return sb.ToString();
            }
            catch
            {
            }
            return string.Empty;
        }
    }
}
