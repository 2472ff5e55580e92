/*
 * Holds the settings behind a printer output icon: printer name, bookbinding flags, menu-print
 * flag and template file details, on top of the fields of the device icon base class.
 * IsEnabledTemplate derives its answer from the two template paths. Cloning works in two steps:
 * CloneInstance supplies an empty printer instance, and CopyTo copies the base fields and then the
 * printer-specific ones onto it.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Output.Printer
{
    /// <summary>
    /// クラス：プリンタ出力アイコン情報
    /// </summary>
    public class CDtOutputPrinterIconInfo : CDtOutputDeviceIconInfo
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtOutputPrinterIconInfo()
        {
            // Marks the icon's function as "Printer"; the other flags start false and the strings
            // start null.
            FunctionName = "Printer";
            IsMenuPrint = false;
        }

        #region プロパティ

        /// <summary>
        /// アイコン情報：プリンタ名
        /// </summary>
        public string PrinterName { get; set; }

        /// <summary>
        /// アイコン情報：製本印刷の有無
        /// </summary>
        public bool IsBinder { get; set; }

        /// <summary>
        /// アイコン情報：製本印刷が表示可能かどうか
        /// </summary>
        public bool IsBinderDisplay { get; set; }

        /// <summary>
        /// アイコン情報：テンプレート名称
        /// </summary>
        public string TemplateName { get; set; }

        /// <summary>
        /// アイコン情報：テンプレートファイル名
        /// </summary>
        public string TemplateFileName { get; set; }

        /// <summary>
        /// アイコン情報：テンプレートイメージファイルのパス
        /// </summary>
        public string TemplateImageFilePath { get; set; }

        /// <summary>
        /// アイコン情報：テンプレートが有効かどうか
        /// </summary>
        public bool IsEnabledTemplate
        {
            get
            {
                // Both template file name and image path must be non-empty; for example, a file
                // name with an empty image path gives false. TemplateName is not checked.
                if((false == string.IsNullOrEmpty(TemplateFileName) && false == string.IsNullOrEmpty(TemplateImageFilePath)))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// アイコン情報：メニュー印刷の有無
        /// </summary>
        public bool IsMenuPrint { get; set; }
        #endregion プロパティ

        #region インターフェース<ICloneable>の実装

        /// <summary>
        /// 継承クラスのインスタンスを取得
        /// </summary>
        protected override CDtOutputIconInfo CloneInstance
        {
            // Returns a blank instance; its values come only from a later CopyTo.
            get { return new CDtOutputPrinterIconInfo(); }
        }

        /// <summary>
        /// 継承クラスのコピー
        /// </summary>
        /// <param name="o_clone">指定インスタンス</param>
        protected override void CopyTo(CDtOutputIconInfo o_clone)
        {
            // Copies the shared base fields before the printer-specific ones.
            base.CopyTo(o_clone);

            // If the target is not a printer icon, the as-cast yields null and only the base
            // fields are copied, with no exception.
            CDtOutputPrinterIconInfo oPrintIconInfo = o_clone as CDtOutputPrinterIconInfo;
            if (null != oPrintIconInfo)
            {
                oPrintIconInfo.PrinterName = PrinterName;
                oPrintIconInfo.IsBinder = IsBinder;
                oPrintIconInfo.IsBinderDisplay = IsBinderDisplay;
                oPrintIconInfo.TemplateName = TemplateName;
                oPrintIconInfo.TemplateFileName = TemplateFileName;
                oPrintIconInfo.TemplateImageFilePath = TemplateImageFilePath;
                oPrintIconInfo.IsMenuPrint = IsMenuPrint;
            }
        }

        #endregion インターフェース<ICloneable>の実装
    }
}
