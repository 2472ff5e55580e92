/*
 * Holds one Bates number format: a starting number, a digit count, and the text placed before and
 * after the number. The constructor builds an instance from an IW_BATES_NUMBER_OPTION pointer by
 * passing it to FromUnmanaged. The properties then allow plain reads and writes with no range
 * checks, and ToString prints the four values on one line.
 */
using System;
using System.Globalization;

namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// Bates番付与オプションの全権情報
    /// </summary>
    public partial class CIwBatesNumberOption
    {
        /// <summary>
        /// Start and NumDigits accept any int, including zero and negatives. Nothing here checks
        /// that Start fits within NumDigits digits.
        /// </summary>
        private int m_iStart;
        private int m_iNumDigits;
        /// <summary>
        /// Prefix and Suffix may be null; ToString then prints that slot as empty text.
        /// </summary>
        private string m_sPrefix;
        private string m_sSuffix;

        /// <summary>
        /// 番付与の開始を設定/取得する
        /// </summary>
        /// <value>番付与の開始</value>
        public int Start 
        {
            get { return m_iStart; }
            set { m_iStart = value; }
        }

        /// <summary>
        /// 番付与の桁数を設定/取得する
        /// </summary>
        /// <value>番付与の桁数</value>
        public int NumDigits 
        {
            get { return m_iNumDigits; }
            set { m_iNumDigits = value; }
        }

        /// <summary>
        /// 番付与の前に付加する文字列を設定/取得する
        /// </summary>
        /// <value>番付与の前に付加する文字列</value>
        public string Prefix 
        {
            get { return m_sPrefix; }
            set { m_sPrefix = value; }
        }

        /// <summary>
        /// 番付与の後に付加する文字列を設定/取得する
        /// </summary>
        /// <value>番付与の後に付加する文字列</value>
        public string Suffix 
        {
            get { return m_sSuffix; }
            set { m_sSuffix = value; }
        }

        /// <summary>
        /// Bates番付与オプションの全権情報を指定して、CIwBatesNumberOptionクラスを初期化する
        /// </summary>
        /// <param name="i_unmanaged">UnManaged領域CIwBatesNumberOption</param>
        public unsafe CIwBatesNumberOption(IW_BATES_NUMBER_OPTION* i_unmanaged)
        {
            // There is no null check; the pointer goes straight to FromUnmanaged.
            FromUnmanaged(i_unmanaged);
        }

        /// <summary>
        /// 現在の CIwBatesNumberOption オブジェクトの値を文字列にして返します
        /// </summary>
        /// <returns>現在の CIwBatesNumberOption オブジェクトの値を文字列</returns>
        public override string ToString()
        {
            // The numbers are formatted with the current culture, and the strings are inserted as
            // they are, with no quoting, so an empty Prefix and a null Prefix look the same.
            String str_return = string.Format(CultureInfo.CurrentCulture, "Start: {0} NumDigits: {1} Prefix: {2} Suffix: {3}",
                                                                              this.Start,
                                                                              this.NumDigits,
                                                                              this.Prefix,
                                                                              this.Suffix);
            return str_return;
        }
    }
}
