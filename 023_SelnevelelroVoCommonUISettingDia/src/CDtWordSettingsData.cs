/*
 * The view model behind the Word setting dialog. It builds the selectable OCR language list from
 * CDtOCRSettingsData, looking up each display name as an application resource keyed by the item's
 * ID, and it holds the selected entry. SelectedOCRLanguage converts between the enum and the list
 * entry, falling back to the configured default when nothing is selected. SelectedOCRLanguageData
 * is the entry-level property that raises change notification. Outside this class, instances come
 * only from the internal constructor taking a CDtWordSettingXmlData.
 */
namespace Selnevel.elroVo.CommonUI.SettingDialog
{
	using System;
	using System.Collections.ObjectModel;
	using System.Windows;
	using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
	using Selnevel.elroVo.CommonUI.MVVMToolKit;

    /// <summary>
    /// Wordの設定ダイアログ用のデータ
    /// </summary>
	public class CDtWordSettingsData : CDtViewModelBase, IDtSettingDialogData
	{
        /// <summary>
        /// OCR言語名のリスト
        /// </summary>
		private ObservableCollection<CDtItemControlData> m_ocrLanguageList = null;

        /// <summary>
        /// 選択中のOCR言語
        /// </summary>
		private CDtItemControlData m_selectedOCRLanguage = null;

        /// <summary>
        /// 画像の処理設定で使用しているプロパティ
        /// </summary>
		private DtImageColorMode m_color = DtImageColorMode.Color;
		private double m_resolution = 300;


		#region strings

        /// <summary>
        /// 各コントロールにトラッキングされているプロパティ名一覧
        /// </summary>
		internal const string PROPERTY_NAME_SELECTED_OCRLANGUAGE = "SelectedOCRLanguageData";

		#endregion

        /// <summary>
        /// OCR言語名のリスト
        /// </summary>
        public ObservableCollection<CDtItemControlData> OCRLanguageList { get { return m_ocrLanguageList; } }

        /// <summary>
        /// 選択中のOCR言語
        /// </summary>
		public DtOCRLanguage SelectedOCRLanguage
		{
			get
			{
                DtOCRLanguage retVal = DtOCRLanguage.None;
				if (this.m_selectedOCRLanguage != null)
				{
					// ID holds the enum value cast to int in initializeDataList, so casting it
					// back recovers the language.
					retVal = (DtOCRLanguage)m_selectedOCRLanguage.ID;
				}
				else
				{
                    // With no entry selected, the getter reports the configured default rather
                    // than None.
                    retVal = CDtOCRSettingsData.Instance.DefaultOCRLanguage;
				}
				return retVal;
			}

			set
			{
				// Looks for the list entry whose ID equals the enum's int value, and throws when
				// the helper returns none. Unlike SelectedOCRLanguageData, this setter raises no
				// change notification.
				CDtItemControlData data = CDtSettingCommon.GetUserSettingItemControlData(m_ocrLanguageList, (int)value);
				if (data != null)
				{
					m_selectedOCRLanguage = data;
				}
				else
				{
					throw new InvalidOperationException("UserSettingItem Not Found");
				}
			}
		}

        /// <summary>
        /// 選択中のOCR言語
        /// </summary>
		public CDtItemControlData SelectedOCRLanguageData
		{
			get
			{
				return m_selectedOCRLanguage;
			}

			set
			{
				// Notification is raised only on an actual change, using the constant that names
				// this property.
				if (!object.Equals(this.m_selectedOCRLanguage, value))
				{
					m_selectedOCRLanguage = value;
					NotifyPropertyChanged(PROPERTY_NAME_SELECTED_OCRLANGUAGE);
				}
			}
		}

        /// <summary>
        /// 色
        /// </summary>
		public DtImageColorMode Color
		{
			get { return m_color; }
		}

        /// <summary>
        /// 解像度
        /// </summary>
		public double Resolution
		{
			get { return m_resolution; }
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		private CDtWordSettingsData()
			: base()
		{
			m_color = DtImageColorMode.Color;
			m_resolution = 300;
		}

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_xmlData">CDtWordSettingXmlData</param>
		internal CDtWordSettingsData(CDtWordSettingXmlData i_xmlData)
			: this()
		{
			// A null argument is treated as an empty data object, meaning no stored language.
			CDtWordSettingXmlData xmlData = i_xmlData;
			if (xmlData == null)
			{
				xmlData = new CDtWordSettingXmlData();
			}

			// The list must exist before the assignment below, because the setter searches it.
			initializeDataList();

            DtOCRLanguage initOcrLanguage = xmlData.SelectedOCRLanguage;
            // A file with no stored item gives None here, which is replaced by the configured
            // default before the setter runs.
            if (initOcrLanguage == DtOCRLanguage.None)
            {
                initOcrLanguage = CDtOCRSettingsData.Instance.DefaultOCRLanguage;
            }
            // Convert to property
            this.SelectedOCRLanguage = initOcrLanguage;
		}

		/// <summary>
		/// DataListの初期化
		/// </summary>
		private void initializeDataList()
		{
			m_ocrLanguageList = new ObservableCollection<CDtItemControlData>();
            // 言語リストを作成して取得
            var ocrLanguage = CDtOCRSettingsData.Instance.DisplayLanguageItems;
            // 言語リスト
            foreach (var item in ocrLanguage)
            {
                CDtItemControlData data = new CDtItemControlData();
                // The display name is the application resource whose key equals the Item ID. A
                // missing or non-string resource leaves Name null.
                data.Name = Application.Current.TryFindResource(item.Key) as string;
                data.ID = (int)item.Value;
                m_ocrLanguageList.Add(data);
            }
        }
	}
}
