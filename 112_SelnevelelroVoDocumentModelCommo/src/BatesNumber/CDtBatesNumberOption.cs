using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common.BatesNumber
{
    /// <summary>
    /// ベイツ付加 ベイツ番号付加設定クラス
    /// </summary>
    public class CDtBatesNumberOption
    {
        /// <summary>
        /// ベイツ番号によるゼロ埋めの桁設定を取得し、設定します。
        /// </summary>
        public int DigitNumber
        {
            // Width for zero padding; e.g. DigitNumber 6 with StartNumber 42 gives the digits
            // "000042".
            get;
            set;
        }

        /// <summary>
        /// ベイツ番号の開始数を取得し、設定します。
        /// </summary>
        public long StartNumber
        {
            // Held as long, but GetBatesNumberOptionFromMacroText reads it back with int.Parse, so
            // only values in the int range survive that path.
            get;
            set;
        }

        /// <summary>
        /// ベイツ番号に付与する接頭語を取得し、設定します。
        /// </summary>
        public string PrefixText
        {
            get;
            set;
        }

        /// <summary>
        /// ベイツ番号に付与する接尾語を取得し、設定します。
        /// </summary>
        public string SuffixText
        {
            get;
            set;
        }

        /// <summary>
        /// 既定のコンストラクタ。
        /// CDtBatesNumberOption クラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtBatesNumberOption()
        {
            // Defaults are 0 and empty strings; ToMacroText uses 6 and 1 instead when it builds a
            // default Bates macro.
            this.DigitNumber = 0;
            this.StartNumber = 0;
            this.PrefixText = string.Empty;
            this.SuffixText = string.Empty;
        }

        /// <summary>
        /// パラメータを文字列化したオブジェクトを返します。
        /// </summary>
        /// <returns>パラメータが設定された文字列オブジェクト</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            sb.AppendFormat(CultureInfo.CurrentCulture, ", DigitNumber: {0}", this.DigitNumber);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", StartNumber: {0}", this.StartNumber);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", PrefixText: {0}", this.PrefixText);
            sb.AppendFormat(CultureInfo.CurrentCulture, ", SuffixText: {0}", this.SuffixText);

            return sb.ToString();
        }
    }
}
