/*
 * View model for the colour and resolution choices used when the gadget's PDF conversion makes an
 * image PDF. The constructor builds fixed item lists and seeds the selections from a stored
 * CDtPDFSetting, with fallbacks; views bind to the lists and the selected items, which notify
 * through PropertyChanged. While IsMaskHighResolution is true, ResolutionSettingsList switches to
 * a shorter list, and SetResolutionSettings pulls an out-of-range selection down to 300 dpi. Clone
 * shares the item lists and items with the original.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// ガジェットのPDF変換で、画像PDFにするときのカラーと解像度の設定
    /// </summary>
    /// <remarks>
    /// The colour item IDs are DtImageColorMode values and the resolution item IDs are dpi values, which the PDF
    /// conversion passes to the image PDF creation settings (CDtPDFSetting.ImagedSelectedColor and
    /// ImagedSelectedResolution). While text recognition is on (IsMaskHighResolution), resolutions above 300
    /// dpi are not offered.
    /// </remarks>
    public class CDtTiffSettingsData : INotifyPropertyChanged, ICloneable
    {
        #region 定数・メンバ変数

        /// <summary>文字認識のときの最大解像度</summary>
        private const int MASK_MAX_RESOLUTION = 300;

        /// <summary>選べる解像度（dpi）</summary>
        private static readonly int[] RESOLUTIONS = new int[] { 72, 96, 150, 200, 300, 400, 600 };

        /// <summary>既定の解像度（dpi）</summary>
        private const int DEFAULT_RESOLUTION = 300;

        /// <summary>
        /// Holds the four colour items in display order; their IDs are DtImageColorMode values cast
        /// to int.
        /// </summary>
        private readonly ObservableCollection<CDtItemControlData> m_colorSettingsList;
        private readonly ObservableCollection<CDtItemControlData> m_resolutionSettingsList;
        /// <summary>
        /// Holds the same item objects as the full list, not copies, limited to those with an ID of
        /// at most 300 (72 to 300 dpi), so a selected item is found in either list.
        /// </summary>
        private readonly ObservableCollection<CDtItemControlData> m_resolutionSettingsMaskList;
        private CDtItemControlData m_selectedColorSetting;
        private CDtItemControlData m_selectedResolutionSetting;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 保存されている設定から作る
        /// </summary>
        /// <param name="i_pdfSetting">ガジェットのPDF設定（null は既定値）</param>
        public CDtTiffSettingsData(CDtPDFSetting i_pdfSetting)
        {
            m_colorSettingsList = new ObservableCollection<CDtItemControlData>
            {
                createItem((int)DtImageColorMode.AutoColor, "GL_GDT_0026_0001"),
                createItem((int)DtImageColorMode.Color, "GL_GDT_0026_0002"),
                createItem((int)DtImageColorMode.GrayScale, "GL_GDT_0026_0003"),
                createItem((int)DtImageColorMode.Monochrome, "GL_GDT_0026_0004"),
            };
            m_resolutionSettingsList = new ObservableCollection<CDtItemControlData>(RESOLUTIONS.Select(x => createResolutionItem(x)));
            m_resolutionSettingsMaskList = new ObservableCollection<CDtItemControlData>(m_resolutionSettingsList.Where(x => x.ID <= MASK_MAX_RESOLUTION));

            // Without a stored setting, the defaults are AutoColor, 300 dpi and no text
            // recognition.
            int color = (i_pdfSetting != null) ? i_pdfSetting.ImagedSelectedColor : (int)DtImageColorMode.AutoColor;
            int resolution = (i_pdfSetting != null) ? i_pdfSetting.ImagedSelectedResolution : DEFAULT_RESOLUTION;
            IsMaskHighResolution = (i_pdfSetting != null) && i_pdfSetting.IsTextRecognize;

            // A stored colour that is not among the four items falls back to the first one,
            // AutoColor.
            m_selectedColorSetting = m_colorSettingsList.FirstOrDefault(x => x.ID == color) ?? m_colorSettingsList[0];
            // A stored resolution not in RESOLUTIONS, such as 250, falls back to 300 dpi; a value
            // above 300 is kept here even with text recognition on, until SetResolutionSettings
            // lowers it.
            m_selectedResolutionSetting = m_resolutionSettingsList.FirstOrDefault(x => x.ID == resolution)
                ?? m_resolutionSettingsList.First(x => x.ID == DEFAULT_RESOLUTION);
        }

        /// <summary>
        /// 複製用
        /// </summary>
        private CDtTiffSettingsData(CDtTiffSettingsData i_source)
        {
            // The lists and selected items are shared by reference, so the copy's selections are
            // the same item objects; no PropertyChanged subscribers are carried over.
            m_colorSettingsList = i_source.m_colorSettingsList;
            m_resolutionSettingsList = i_source.m_resolutionSettingsList;
            m_resolutionSettingsMaskList = i_source.m_resolutionSettingsMaskList;
            m_selectedColorSetting = i_source.m_selectedColorSetting;
            m_selectedResolutionSetting = i_source.m_selectedResolutionSetting;
            IsMaskHighResolution = i_source.IsMaskHighResolution;
        }

        #endregion

        #region プロパティ

        /// <summary>文字認識のため、300 dpi を超える解像度を使わないか</summary>
        public bool IsMaskHighResolution { get; set; }

        /// <summary>選べるカラー</summary>
        public ObservableCollection<CDtItemControlData> ColorSettingsList
        {
            get { return m_colorSettingsList; }
        }

        /// <summary>選べる解像度（文字認識のときは 300 dpi まで）</summary>
        public ObservableCollection<CDtItemControlData> ResolutionSettingsList
        {
            // Changing IsMaskHighResolution raises no notification by itself; bound views see the
            // other list only after a ResolutionSettingsList change is raised.
            get { return IsMaskHighResolution ? m_resolutionSettingsMaskList : m_resolutionSettingsList; }
        }

        /// <summary>選ばれているカラー（ID は DtImageColorMode の値）</summary>
        public CDtItemControlData SelectedColorSetting
        {
            get { return m_selectedColorSetting; }
            set
            {
                m_selectedColorSetting = value;
                // The setters raise the change even when the same item is assigned again.
                OnPropertyChanged("SelectedColorSetting");
            }
        }

        /// <summary>選ばれている解像度（ID は dpi）</summary>
        public CDtItemControlData SelectedResolutionSetting
        {
            get { return m_selectedResolutionSetting; }
            set
            {
                m_selectedResolutionSetting = value;
                OnPropertyChanged("SelectedResolutionSetting");
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 文字認識のとき、300 dpi を超える解像度を 300 dpi に下げる
        /// </summary>
        /// <returns>下げた場合 true</returns>
        public bool SetResolutionSettings()
        {
            // For example, with text recognition on and 600 dpi selected, the selection becomes
            // 300 dpi and the result is true; with 200 dpi selected, or with recognition off,
            // nothing changes and the result is false.
            if (IsMaskHighResolution && m_selectedResolutionSetting != null && MASK_MAX_RESOLUTION < m_selectedResolutionSetting.ID)
            {
                // The 300 dpi item always exists in the mask list, so First cannot throw here.
                SelectedResolutionSetting = m_resolutionSettingsMaskList.First(x => x.ID == MASK_MAX_RESOLUTION);
                // Raising the list change here lets a bound view switch to the shorter list along
                // with the new selection.
                OnPropertyChanged("ResolutionSettingsList");
                return true;
            }
            return false;
        }

        /// <summary>
        /// 複製を作る（一覧の項目は共有する）
        /// </summary>
        /// <returns>複製</returns>
        public object Clone()
        {
            return new CDtTiffSettingsData(this);
        }

        /// <summary>
        /// 項目を作る
        /// </summary>
        private static CDtItemControlData createItem(int i_id, string i_nameKey)
        {
            // Application.Current is null outside a running WPF application; the item then uses
            // its resource key as its name, as it also does when the key is missing or its
            // resource is not a string.
            Application application = Application.Current;
            string name = (application != null) ? application.TryFindResource(i_nameKey) as string : null;
            CDtItemControlData item = new CDtItemControlData();
            item.ID = i_id;
            item.Name = name ?? i_nameKey;
            return item;
        }

        /// <summary>
        /// 解像度の項目を作る
        /// </summary>
        private static CDtItemControlData createResolutionItem(int i_dpi)
        {
            CDtItemControlData item = new CDtItemControlData();
            item.ID = i_dpi;
            // The label is the number formatted for the current culture followed by " dpi", giving
            // for example "300 dpi".
            item.Name = i_dpi.ToString(System.Globalization.CultureInfo.CurrentCulture) + " dpi";
            return item;
        }

        #endregion

        #region INotifyPropertyChanged

        /// <summary>プロパティが変わった</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティの変更を通知する
        /// </summary>
        /// <param name="i_propertyName">プロパティ名</param>
        protected void OnPropertyChanged(string i_propertyName)
        {
            // The handler is copied first, so an unsubscribe between the check and the call cannot
            // make it null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(i_propertyName));
            }
        }

        #endregion
    }
}
