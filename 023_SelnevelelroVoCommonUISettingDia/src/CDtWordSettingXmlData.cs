/*
 * Holds the values read from or written to the saved Word setting XML. It carries only the
 * selected OCR language, which stays None until the XML utility assigns it.
 */
namespace Selnevel.elroVo.CommonUI.SettingDialog
{
    using Selnevel.elroVo.DocumentModel.Common.OutputSettings;

    /// <summary>
    /// セーブファイルの中身のWordSetting
    /// </summary>
    internal class CDtWordSettingXmlData
    {
        /// <summary>
        /// 選択中のOCR言語
        /// </summary>
        private DtOCRLanguage m_selectedOCRLanguage = DtOCRLanguage.None;

        /// <summary>
        /// 選択中のOCR言語
        /// </summary>
        internal DtOCRLanguage SelectedOCRLanguage { get { return m_selectedOCRLanguage; } set { m_selectedOCRLanguage = value; } }

        internal CDtWordSettingXmlData()
            : base()
        {

        }
    }
}
