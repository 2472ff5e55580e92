/*
 * Carries the inputs for making a Bates-numbered PDF: header and footer settings, the base number
 * that start numbers are taken from, and a document name. It only holds values and checks none of
 * them.
 */
using System.Globalization;
using Selnevel.elroVo.DocumentModel.Common.BatesNumber;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// ベイツ番号付きPDFの設定クラス
    /// </summary>
    public class CDtMakeBatesNumberPdfSettings
    {
        #region プロパティ
        /// <summary>
        /// ヘッダフッタ設定を取得 or 設定します
        /// </summary>
        public CDtBatesNumberHeaderFooterSettings HeaderFooterSettings { get; set; }

        /// <summary>
        /// 開始通し番号の基準となる番号を取得 or 設定します
        /// </summary>
        public long BaseStartNumber { get; set; }

        /// <summary>
        /// ドキュメント名を取得 or 設定します
        /// </summary>
        public string DocumentName { get; set; }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// クラスのインスタンスを初期化します
        /// </summary>
        public CDtMakeBatesNumberPdfSettings() 
        {
            // Stays null until a caller assigns settings. ToString then prints nothing after its
            // label, because string.Format writes a null argument as empty.
            HeaderFooterSettings = null;
            BaseStartNumber = 0;
            // Empty rather than null, so the name can go into string operations without a null
            // check.
            DocumentName = string.Empty;
        }
        #endregion

        #region オーバーライドメソッド

        /// <summary>
        /// 固有の書式設定を実行します
        /// </summary>
        /// <returns>固有の書式設定</returns>
        public override string ToString()
        {
            // base.ToString() is object's default here, so the text starts with the full type
            // name.
            return string.Format(CultureInfo.CurrentCulture, "{0} HeaderFooterSettings: {1} BaseStartNumber: {2} DocumentName: {3}", 
                                                                base.ToString(), HeaderFooterSettings,BaseStartNumber,DocumentName);
        }
        #endregion // オーバーライドメソッド
    }
}
