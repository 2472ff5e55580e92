/*
 * Holds what one header or footer shows: text for its left, centre and right positions and an
 * optional page number setting. CDtBatesNumberHeaderFooterSettings keeps one instance for the
 * header and another for the footer.
 */
using Selnevel.elroVo.DocumentModel.Common.BatesNumber;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common.BatesNumber
{
    /// <summary>
    /// ベイツ付加表示設定 ヘッダフッタ表示情報クラス
    /// </summary>
    public class CDtBatesNumberHeaderFooterData
    {
        /// <summary>
        /// ページ番号設定を取得し、設定します。
        /// </summary>
        public CDtBatesNumberHeaderFooterNumberSettings PageNumberSettings
        {
            get;
            set;
        }

        /// <summary>
        /// ヘッダ、フッタを左揃えで出力する際の文字列を取得し、設定します。
        /// </summary>
        public string LeftPositionText
        {
            get;
            set;
        }

        /// <summary>
        /// ヘッダ、フッタを中央揃えで出力する際の文字列を取得し、設定します。
        /// </summary>
        public string CenterPositionText
        {
            get;
            set;
        }

        /// <summary>
        /// ヘッダ、フッタを右揃えで出力する際の文字列を取得し、設定します。
        /// </summary>
        public string RightPositionText
        {
            get;
            set;
        }

        /// <summary>
        /// 既定のコンストラクタ。
        /// CDtBatesNumberHeaderFooterData クラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtBatesNumberHeaderFooterData()
        {
            // Page number settings start as null, so code using this object must check for null
            // before reading them.
            this.PageNumberSettings = null;
            // The three position texts start empty rather than null, so string operations on them
            // work before a caller assigns anything.
            this.LeftPositionText = string.Empty;
            this.CenterPositionText = string.Empty;
            this.RightPositionText = string.Empty;
        }

        /// <summary>
        /// パラメータを文字列化したオブジェクトを返します。
        /// </summary>
        /// <returns>パラメータが設定された文字列オブジェクト</returns>
        public override string ToString()
        {
            // A null PageNumberSettings prints as nothing; otherwise its own ToString output is
            // nested here, and this object's text is in turn nested inside the log text of
            // CDtBatesNumberHeaderFooterSettings.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            sb.AppendFormat(CultureInfo.CurrentCulture, ", PageNumberSettings: {0}", this.PageNumberSettings);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", LeftPositionText: {0}", this.LeftPositionText);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", CenterPositionText: {0}", this.CenterPositionText);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", RightPositionText: {0}", this.RightPositionText);

            return sb.ToString();
        }
    }
}
