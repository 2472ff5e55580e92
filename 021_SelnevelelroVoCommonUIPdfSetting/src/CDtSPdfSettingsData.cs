/*
 * Holds the searchable-PDF options edited in the settings dialog: the OCR language picked from a
 * list, the orientation and skew correction flags, and the conversion type. The public constructor
 * fills these from a CDtSPdfSettingXmlData. It builds the language list first so the stored
 * language can be matched against it. CopyToSettingData makes a copy with its own freshly built
 * list. Language and correction values are loaded only when
 * CDtSearchablePdfData.Instance.IsEnabled is true, and only SelectedOCRLanguageData raises
 * PropertyChanged.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

using Selnevel.elroVo.CommonUI.SettingDialog;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;


namespace Selnevel.elroVo.CommonUI.PdfSettingDialog
{
	public class CDtSPdfSettingsData : INotifyPropertyChanged, IDtSettingDialogData
	{
		//======
		//Fields
		//======
		internal const string PROPERTY_NAME_SELECTED_OCRLANGUAGE = "SelectedOCRLanguageData";
		internal const string PROPERTY_NAME_IS_ORIENTATION_CORRECTION = "IsOrientationCorrection";
		internal const string PROPERTY_NAME_IS_SKEW_CORRECTION = "IsSkewCorrection";

		private ObservableCollection<CDtItemControlData> m_ocrLanguageList;
		private CDtItemControlData m_selectedOCRLanguage;
		private bool m_isOrientationCorrection;
		private bool m_isSkewCorrection;
		private DtSPdfConvertType m_convertType;

		public event PropertyChangedEventHandler PropertyChanged;

		//=============
		//Constructions
		//=============
		public CDtSPdfSettingsData(CDtSPdfSettingXmlData i_xmlData, DtSPdfConvertType i_convertType)
		{
			try
			{
				CDtPdfSettingCommon.Logger.LogFunctionStart(this.GetType().Name + "." +
					Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"),
					"i_xmlData {0}", i_xmlData);

				// A null input is replaced by a fresh CDtSPdfSettingXmlData, so the defaults from
				// its constructor apply.
				CDtSPdfSettingXmlData workData = i_xmlData;

				if (workData == null)
				{
					workData = new CDtSPdfSettingXmlData();
				}

				// The list must exist before SelectedOCRLanguage is assigned, because the setter
				// looks the value up in it; when the feature is disabled the list stays empty.
				this.initializeSearchablePdfDataList();

				if (CDtSearchablePdfData.Instance.IsEnabled)
				{
					this.SelectedOCRLanguage = workData.SelectedOCRLanguage;
					this.m_isOrientationCorrection = workData.IsOrientationCorrection;
					this.m_isSkewCorrection = workData.IsSkewCorrection;

					// The setter ignores a language that has no list item, so if the stored value
					// matched nothing, nothing is selected and the default language is tried
					// instead.
					if (this.m_selectedOCRLanguage == null)
					{
						this.SelectedOCRLanguage = CDtOCRSettingsData.Instance.DefaultOCRLanguage;
					}
				}
			
				// The conversion type is kept whether or not searchable PDF is enabled; Title
				// depends on it.
				this.m_convertType = i_convertType;
			}
			catch (CDtPdfSettingException)
			{
				throw;
			}
			catch (Exception ex)
			{
				CDtPdfSettingCommon.Logger.LogErrorException(ex);
				throw new CDtPdfSettingException("Failed to initialize CDtSPdfSettingsData()", ex);
			}
			finally
			{
				CDtPdfSettingCommon.Logger.LogFunctionEnd(this.GetType().Name + "." +
					Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"));
			}
		}

		/// <summary>
		/// A null source returns early, leaving the list null and every value at its default.
		/// Otherwise a new list is built, so the copy's selection points at its own item rather
		/// than at one in the source's list.
		/// </summary>
		private CDtSPdfSettingsData(CDtSPdfSettingsData i_settingData)
		{
			try
			{
				CDtPdfSettingCommon.Logger.LogFunctionStart(this.GetType().Name + "." +
				Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"), "i_settingData {0}", i_settingData);

				if (i_settingData == null)
				{
					return;
				}

				this.initializeSearchablePdfDataList();

				// Copies the language by enum value; if the source has no selection, its getter
				// yields the default language, which is then matched in the new list.
				this.SelectedOCRLanguage = i_settingData.SelectedOCRLanguage;
				this.m_isOrientationCorrection = i_settingData.IsOrientationCorrection;
				this.m_isSkewCorrection = i_settingData.IsSkewCorrection;
				this.m_convertType = i_settingData.ConvertType;
			}
			catch (Exception ex)
			{
				CDtPdfSettingCommon.Logger.LogErrorException(ex);
				throw new CDtPdfSettingException("Failed to initialize CDtSPdfSettingsData()", ex);
			}
			finally
			{
				CDtPdfSettingCommon.Logger.LogFunctionEnd(this.GetType().Name + "." +
					Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"));
			}
		}

		//=======
		//Methods
		//=======
		public CDtSPdfSettingsData CopyToSettingData()
		{
			return new CDtSPdfSettingsData(this);
		}

		protected void OnPropertyChanged(string i_information)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(i_information));
			}
		}

		/// <summary>
		/// Linear search for the first item whose ID equals the given value; returns null for a
		/// null list or when no item matches.
		/// </summary>
		private static CDtItemControlData getUserSettingItemControlData(ObservableCollection<CDtItemControlData> i_dataList, int i_userSetting)
		{
			CDtItemControlData settingItemControlData = null;

			if (i_dataList != null)
			{
				foreach (CDtItemControlData data in i_dataList)
				{
					if (data.ID.Equals(i_userSetting))
					{
						settingItemControlData = data;
						break;
					}
				}
			}

			return settingItemControlData;
		}

		private void initializeSearchablePdfDataList()
		{
			this.m_ocrLanguageList = new ObservableCollection<CDtItemControlData>();

			if (CDtSearchablePdfData.Instance.IsEnabled)
			{
				foreach (var item in CDtOCRSettingsData.Instance.DisplayLanguageItems)
				{
					CDtItemControlData data = new CDtItemControlData();

					// The display name is a resource looked up by the item's key; it is null when
					// the resource is missing or is not a string.
					data.Name = Application.Current.TryFindResource(item.Key) as string;

					// The enum value is stored as an int ID, which SelectedOCRLanguage casts back
					// and which the lookup compares against.
					data.ID = (int)item.Value;

					this.m_ocrLanguageList.Add(data);
				}
			}
		}

		//========
		//Property
		//========
		public ObservableCollection<CDtItemControlData> OCRLanguageList
		{
			get { return this.m_ocrLanguageList; }
		}

		public DtOCRLanguage SelectedOCRLanguage
		{
			get
			{
				if (this.m_selectedOCRLanguage != null)
				{
					return (DtOCRLanguage) this.m_selectedOCRLanguage.ID;
				}

				// With nothing selected the getter reports the default language, so callers always
				// get a value.
				return CDtOCRSettingsData.Instance.DefaultOCRLanguage;
			}

			set
			{
				// No PropertyChanged is raised here, and a value with no list item leaves the
				// previous selection unchanged.
				CDtItemControlData data = getUserSettingItemControlData(this.m_ocrLanguageList, (int)value);

				if (data != null)
				{
					this.m_selectedOCRLanguage = data;
				}
			}
		}

		public CDtItemControlData SelectedOCRLanguageData
		{
			get { return this.m_selectedOCRLanguage; }
			set
			{
				if (!object.Equals(this.m_selectedOCRLanguage, value))
				{
					this.m_selectedOCRLanguage = value;
					this.OnPropertyChanged(PROPERTY_NAME_SELECTED_OCRLANGUAGE);
				}
			}
		}

		public bool IsOrientationCorrection
		{
			get { return this.m_isOrientationCorrection; }
			set { this.m_isOrientationCorrection = value; }
		}

		public bool IsSkewCorrection
		{
			get { return this.m_isSkewCorrection; }
			set { this.m_isSkewCorrection = value; }
		}

		public DtSPdfConvertType ConvertType
		{
			get { return this.m_convertType; }
		}

		public string Title
		{
			get
			{
				String viewTitleName = String.Empty;

				// Easy conversion uses one title resource and every other conversion type uses the
				// other; the result is null if the resource is missing.
				if (this.m_convertType == DtSPdfConvertType.Easy)
				{
					viewTitleName = Application.Current.TryFindResource("GL_SCN_0002_0007") as string;
				}
				else
				{
					viewTitleName = Application.Current.TryFindResource("GL_SCN_0002_0001") as string;
				}

				return viewTitleName;
			}
		}
	}

	public class CDtSPdfSettingXmlData
	{
		private bool m_isOrientationCorrection;
		private bool m_isSkewCorrection;
		private DtOCRLanguage m_selectedOCRLanguage;

		public DtOCRLanguage SelectedOCRLanguage
		{
			get { return this.m_selectedOCRLanguage; }
			set { this.m_selectedOCRLanguage = value; }
		}

		public bool IsOrientationCorrection
		{
			get { return this.m_isOrientationCorrection; }
			set { this.m_isOrientationCorrection = value; }
		}

		public bool IsSkewCorrection
		{
			get { return this.m_isSkewCorrection; }
			set { this.m_isSkewCorrection = value; }
		}

		public CDtSPdfSettingXmlData()
		{
			// When searchable PDF is disabled every field keeps its type default. When it is
			// enabled, language and orientation take the configured defaults while skew correction
			// stays false.
			if (CDtSearchablePdfData.Instance.IsEnabled)
			{
				this.SelectedOCRLanguage = CDtOCRSettingsData.Instance.DefaultOCRLanguage;

				IsOrientationCorrection = CDtSearchablePdfData.Instance.IsOrientationCorrection;
			}
		}
	}
}
