/*
 * Groups everything needed to draw Bates headers and footers: the font, the margins, and separate
 * display data for the header and the footer, each held as its own settings object.
 */
using Selnevel.elroVo.DocumentModel.Common.BatesNumber;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common.BatesNumber
{
    /// <summary>
    /// ベイツ付加表示設定 ヘッダフッタ設定クラス
    /// </summary>
    public class CDtBatesNumberHeaderFooterSettings
    {
        /// <summary>
        /// 文字列フォント設定を取得し、設定します。
        /// </summary>
        public CDtBatesNumberFontSettings FontSettings
        {
            get;
            set;
        }

        /// <summary>
        /// ヘッダフッタ余白設定を取得し、設定します。
        /// </summary>
        public CDtBatesNumberHeaderFooterMargin Margin
        {
            get;
            set;
        }

        /// <summary>
        /// ヘッダ表示情報を取得し、設定します。
        /// </summary>
        public CDtBatesNumberHeaderFooterData HeaderData
        {
            get;
            set;
        }

        /// <summary>
        /// フッタ表示情報を取得し、設定します。
        /// </summary>
        public CDtBatesNumberHeaderFooterData FooterData
        {
            get;
            set;
        }

        /// <summary>
        /// 既定のコンストラクタ。
        /// CDtBatesNumberHeaderFooterSettings クラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtBatesNumberHeaderFooterSettings()
        {
            // All four parts start as null and none is created here, so a caller must create and
            // assign each one; any part left unassigned stays null.
            this.FontSettings = null;
            this.Margin = null;
            this.HeaderData = null;
            // HeaderData and FooterData are separate objects of the same type, so the header and
            // footer can differ.
            this.FooterData = null;
        }

        /// <summary>
        /// パラメータを文字列化したオブジェクトを返します。
        /// </summary>
        /// <returns>パラメータが設定された文字列オブジェクト</returns>
        public override string ToString()
        {
            // Each part's own ToString output is nested in turn, so one call logs the whole tree,
            // with null parts printed as nothing after their labels.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            sb.AppendFormat(CultureInfo.CurrentCulture, ", FontSettings: {0}", this.FontSettings);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", Margin: {0}", this.Margin);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", HeaderData: {0}", this.HeaderData);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", FooterData: {0}", this.FooterData);

            return sb.ToString();
        }
    }
}
