/*
 * Mutable holder for one folder's auto-execution print options: printer, whether a stored template
 * is used and its file name, and whether annotations print. It can be filled through the
 * constructor or SetPrintSettingsData, copied into another instance with CopyTo, and logged
 * through ToString.
 */
using System.Globalization;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager
{
    /// <summary>
    /// 自動実行対象フォルダに設定された自動実行の印刷設定クラス
    /// </summary>
    public class CDtAutoExecutionPrintSettings
    {
        /// <summary>
        /// プリンター名称
        /// </summary>
        public string PrinterName { get; set; }

        /// <summary>
        /// 登録テンプレートを使用する場合はTrue
        /// </summary>
        public bool IsUseTemplate { get; set; }

        /// <summary>
        /// テンプレートファイル名
        /// </summary>
        public string TemplateFileName { get; set; }

        /// <summary>
        /// アノテーションの印刷有無
        /// </summary>
        public bool IsPrintAnnotation { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_printerName">プリンター名称</param>
        /// <param name="i_isUseTemplate">登録テンプレートを使用する場合はTrue</param>
        /// <param name="i_templateFilename">テンプレートファイル名</param>
        /// <param name="i_isPrintAnnotation">アノテーションの印刷有無</param>
        public CDtAutoExecutionPrintSettings(string i_printerName, bool i_isUseTemplate, string i_templateFilename, bool i_isPrintAnnotation)
        {
            // Values are stored as given. A null printer or template name is accepted, and the
            // parameterless constructor uses exactly that: nulls and false.
            this.PrinterName = i_printerName;
            this.IsUseTemplate = i_isUseTemplate;
            this.TemplateFileName = i_templateFilename;
            this.IsPrintAnnotation = i_isPrintAnnotation;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtAutoExecutionPrintSettings()
            : this(null, false, null, false)
        {
        }

        /// <summary>
        /// 印刷設定を引数の変数に設定する
        /// </summary>
        /// <param name="io_printSettings">印刷設定</param>
        public void CopyTo(CDtAutoExecutionPrintSettings io_printSettings)
        {
            // A null target is ignored. Otherwise all four properties are overwritten; the strings
            // are shared by reference, which is harmless because strings are immutable.
            if (io_printSettings != null)
            {
                io_printSettings.PrinterName = this.PrinterName;
                io_printSettings.IsUseTemplate = this.IsUseTemplate;
                io_printSettings.TemplateFileName = this.TemplateFileName;
                io_printSettings.IsPrintAnnotation = this.IsPrintAnnotation;
            }
        }

        /// <summary>
        /// 印刷設定を設定する。
        /// </summary>
        /// <param name="i_printerName">プリンター名称</param>
        /// <param name="i_isUseTemplate">登録テンプレートを使用する場合はTrue</param>
        /// <param name="i_templateFilename">テンプレートファイル名</param>
        /// <param name="i_isPrintAnnotation">アノテーションの印刷有無</param>
        public void SetPrintSettingsData(string i_printerName, bool i_isUseTemplate, string i_templateFilename, bool i_isPrintAnnotation)
        {
            // This assigns the same four values as the constructor, so an existing instance can be
            // refilled in place.
            this.PrinterName = i_printerName;
            this.IsUseTemplate = i_isUseTemplate;
            this.TemplateFileName = i_templateFilename;
            this.IsPrintAnnotation = i_isPrintAnnotation;
        }

        /// <summary>
        /// 文字列形態に変換して返します。
        /// </summary>
        /// <returns>自身のインスタンスの文字列形態。</returns>
        public override string ToString()
        {
            // Only three of the four properties are listed, after the base type name.
            // IsPrintAnnotation does not appear in the output.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "PrinterName", this.PrinterName,
                "IsUseTemplate", this.IsUseTemplate,
                "TemplateFileName", this.TemplateFileName);
        }
    }
}
