/*
 * Carries the outcome of an import run: an overall result info that callers set, and a list of
 * files that failed. ToString reports both along with the base type name.
 */
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.Common.Import
{
    /// <summary>
    /// 取り込みの処理結果を保持するクラスです。
    /// </summary>
    public class CDtImportResult
    {
        private CDtImportFileList _importFailList;

        /// <summary>
        /// 取り込み結果の情報を取得または設定します。
        /// </summary>
        public DtImportResultInfo ImportResultInfo
        {
            get;
            set;
        }

        /// <summary>
        /// 取り込みに失敗した文書のリストを格納したDtImportFileListクラスを取得または設定します。
        /// 失敗した文書が一つもない場合は、ImportFailListメソッドは，要素数が0（ゼロ）のDtImpo
        /// rtFileListクラスを返します。
        /// </summary>
        public CDtImportFileList ImportFailList
        {
            get
            {
                // Created on first read, so callers always get a list, empty when nothing failed.
                // Later reads return the same instance, which callers fill.
                if (_importFailList == null)
                {
                    _importFailList = new CDtImportFileList();
                }

                return _importFailList;
            }
        }

        /// <summary>
        /// このインスタンスを表す文字列を返します。
        /// </summary>
        /// <returns>
        /// 基底クラスの文字列表現と取り込み結果情報を含む文字列
        /// </returns>
        public override string ToString()
        {
            // base.ToString() is object's version, which yields the full type name.
            return string.Format(
                        CultureInfo.CurrentCulture,
                        "Base: {0} ImportResultInfo: {1} ImportFailList: {2} ",
                        base.ToString(),
                        ImportResultInfo,
                        ImportFailList
                        );
        }

        /// <summary>
        /// c'tor
        /// </summary>
        public CDtImportResult()
        {
            // No code
        }
    }
}
