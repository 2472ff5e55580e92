/*
 * Carries a save-settings outcome: a nullable result, the chosen save path and PDF settings.
 */
using Selnevel.elroVo.CommonUI.PdfSettingDialog;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    internal class CDtSaveSettingsResult
    {
        internal bool? Result { get; set; }

        internal string SaveFilePath { get; set; }

        internal CDtPdfSettingsData PdfSettingsData { get; set; }
    }
}
