/*
 * Describes the page number shown in a header or footer: its format, taken from
 * DtBatesNumberHeaderFooterNumberFormat, and two optional overrides. Each override is a flag
 * paired with a value, one for the page where numbering begins and one for the number it begins
 * at.
 */
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common.BatesNumber
{
    /// <summary>
    /// ベイツ付加表示設定 ヘッダフッタページ番号表示設定クラス
    /// </summary>
    public class CDtBatesNumberHeaderFooterNumberSettings
    {
        /// <summary>
        /// ページ番号の書式設定を取得し、設定します。
        /// </summary>
        public DtBatesNumberHeaderFooterNumberFormat PageNumberFormat
        {
            get;
            set;
        }

        /// <summary>
        /// 開始ページ位置の指定有無を取得し、設定します。
        /// </summary>
        public bool IsSpecifyStartingPage
        {
            get;
            set;
        }

        /// <summary>
        /// 開始ページ位置を取得し、設定します。
        /// </summary>
        public int StartingPage
        {
            get;
            set;
        }

        /// <summary>
        /// 開始ページ数の指定有無を取得し、設定します。
        /// </summary>
        public bool IsSpecifyStartingPageNumber
        {
            get;
            set;
        }

        /// <summary>
        /// 開始ページ数を取得し、設定します。
        /// </summary>
        public int StartingPageNumber
        {
            get;
            set;
        }

        /// <summary>
        /// 既定のコンストラクタ。
        /// CDtBatesNumberHeaderFooterNumberSettings クラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtBatesNumberHeaderFooterNumberSettings()
        {
            // Format None, the enum's zero value, is the default.
            this.PageNumberFormat = DtBatesNumberHeaderFooterNumberFormat.None;
            // Each flag starts false and its paired value at 0; nothing here ties them together,
            // so setting a value alone leaves its flag false.
            this.IsSpecifyStartingPage = false;
            // StartingPage and StartingPageNumber are plain ints, so 0 or negative values are
            // accepted here.
            this.StartingPage = 0;
            this.IsSpecifyStartingPageNumber = false;
            this.StartingPageNumber = 0;
        }

        /// <summary>
        /// パラメータを文字列化したオブジェクトを返します。
        /// </summary>
        /// <returns>パラメータが設定された文字列オブジェクト</returns>
        public override string ToString()
        {
            // Flags print as True or False and the format by member name, e.g. PageNumberFormat:
            // RomanNumberLower.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            sb.AppendFormat(CultureInfo.CurrentCulture, ", PageNumberFormat: {0}", this.PageNumberFormat);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsSpecifyStartingPage: {0}", this.IsSpecifyStartingPage);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", StartingPage: {0}", this.StartingPage);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", IsSpecifyStartingPageNumber: {0}", this.IsSpecifyStartingPageNumber);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", StartingPageNumber: {0}", this.StartingPageNumber);

            return sb.ToString();
        }
    }
}
