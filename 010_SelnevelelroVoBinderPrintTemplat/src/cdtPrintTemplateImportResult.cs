/*
 * Holds the outcome of importing one print template: the file name, the template that was read and
 * the result of the version comparison. All three are plain settable properties with no logic,
 * filled in by the importing code.
 */
namespace Selnevel.elroVo.Binder.PrintTemplate
{
    using System.Diagnostics.CodeAnalysis;

    using CDtPrintTemplateList = System.Collections.ObjectModel.Collection<CDtPrintTemplate>;

    /// <summary>
    /// 印刷テンプレートインポート結果クラスです。
    /// </summary>
    public class CDtPrintTemplateImportResult
    {
        #region プロパティ
        /// <summary>
        /// ファイル名プロパティです。
        /// </summary>
        public string FileName
        {
            get;
            set;
        }

        /// <summary>
        /// 印刷テンプレートプロパティです。
        /// </summary>
        public CDtPrintTemplate PrintTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// バージョン比較結果プロパティです。
        /// </summary>
        public DtVersionCompareResult VersionCompareResult
        {
            get;
            set;
        }
        #endregion
    }
}
