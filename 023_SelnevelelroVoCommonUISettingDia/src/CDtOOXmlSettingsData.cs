/*
 * Holds the OOXML conversion options the settings dialog binds to: the OCR language chosen from a
 * resource-named list, two image-correction flags, and two Word layout flags. It is built from a
 * CDtOOXmlSettingXmlData holder, and the property setters raise change notifications for the bound
 * view. The OCR language exists in two views: a CDtItemControlData item bound to the list, and an
 * enum property backed by the same field. Colour and resolution are fixed at construction and only
 * carried over by Clone. Construction must fill the language list before selecting a language,
 * because the enum setter looks the value up in that list.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace Selnevel.elroVo.CommonUI.SettingDialog
{
    /// <summary>
    /// Define CDtOOXmlSettingsData.
    /// </summary>
    public class CDtOOXmlSettingsData : CDtViewModelBase, IDtSettingDialogData
    {
        #region Private members

        /// <summary>
        /// LOG_CLASS_NAME.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtOOXmlSettingsData";

        #endregion

        #region PropertyNames

        #region SelectedOCRLanguage

        /// <summary>
        /// PROPERTY_NAME_SELECTED_OCRLANGUAGE.
        /// </summary>
        internal const string PROPERTY_NAME_SELECTED_OCRLANGUAGE = "SelectedOCRLanguageData";

        #endregion

        #endregion

        #region Private Instance Fields

        #region SelectedOCRLanguage

        /// <summary>
        /// OCRLanguageList.
        /// </summary>
        private ObservableCollection<CDtItemControlData> _ocrLanguageList;

        /// <summary>
        /// SelectedOCRLanguage.
        /// </summary>
        private CDtItemControlData _selectedOCRLanguage;

        #endregion
        /// <summary>
        /// The color.
        /// </summary>
        private DtImageColorMode _color;

        /// <summary>
        /// The resolution.
        /// </summary>
        private double _resolution;

        /// <summary>
        /// Is Orientation Correction.
        /// </summary>
        private bool _isOrientationCorrection;

        /// <summary>
        /// Is Skew Correction.
        /// </summary>
        private bool _isSkewCorrection;

        /// <summary>
        /// Is Use Columns Instead Frame.
        /// </summary>
        private bool _isUseColumnsInsteadFrame;

        /// <summary>
        /// Is Add Image As Page Background.
        /// </summary>
        private bool _isAddImageAsPageBackground;

        /// <summary>
        /// OOXml convert type.
        /// </summary>
        private DtOOXmlConvertType _convertType;

        #endregion

        #region Getters / Setter properties

        #region SelectedOCRLanguage

        /// <summary>
        /// Gets the ocr language list.
        /// </summary>
        /// <value>The ocr language list.</value>
        public ObservableCollection<CDtItemControlData> OCRLanguageList
        {
            get { return _ocrLanguageList; }
        }

        /// <summary>
        /// Gets or sets the selected ocr language.
        /// </summary>
        /// <value>The selected ocr language.</value>
        public DtOCRLanguage SelectedOCRLanguage
        {
            get
            {
                DtOCRLanguage returnValue = default(DtOCRLanguage);

                if (_selectedOCRLanguage != null)
                {
                    // The selected item's ID holds the enum value as an integer, as set by
                    // initializeDataList, so a direct cast recovers the language.
                    returnValue = (DtOCRLanguage)_selectedOCRLanguage.ID;
                }
                else
                {
                    // With no item selected, the getter reports the global default rather than the
                    // enum's zero value.
                    returnValue = CDtOCRSettingsData.Instance.DefaultOCRLanguage;
                }

                return returnValue;
            }

            set
            {
                // The item is resolved against the current list by the enum's integer value. A
                // value without a matching item throws InvalidOperationException. This setter
                // raises no change notification, unlike SelectedOCRLanguageData.
                CDtItemControlData userSettingItemControlData = CDtSettingCommon.GetUserSettingItemControlData(_ocrLanguageList, (int)value);
                if (userSettingItemControlData != null)
                {
                    _selectedOCRLanguage = userSettingItemControlData;
                }
                else
                {
                    // Data Error.
                    throw new InvalidOperationException("UserSettingItem Not Found");
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected ocr language data.
        /// </summary>
        /// <value>The selected ocr language data.</value>
        public CDtItemControlData SelectedOCRLanguageData
        {
            get
            {
                return _selectedOCRLanguage;
            }

            set
            {
                // Equality is checked first, so rebinding the same item raises no notification.
                if (!object.Equals(_selectedOCRLanguage, value))
                {
                    // Value changes.
                    _selectedOCRLanguage = value;
                    // The notification name comes from the constant, which must stay equal to this
                    // property's name for bindings to refresh.
                    NotifyPropertyChanged(PROPERTY_NAME_SELECTED_OCRLANGUAGE);
                }
            }
        }

        #endregion

        /// <summary>
        /// The Color read from the settings.
        /// </summary>
        public DtImageColorMode Color
        {
            get
            {
                return _color;
            }
        }

        /// <summary>
        /// The Resolution read from the settings.
        /// </summary>
        public double Resolution
        {
            get
            {
                return _resolution;
            }
        }

        /// <summary>
        /// Define Is Orientation Correction property.
        /// </summary>
        public bool IsOrientationCorrection
        {
            get
            {
                return _isOrientationCorrection;
            }

            set
            {
                // Each Boolean setter notifies only on an actual change, so repeated writes of the
                // same value are silent.
                if (!object.Equals(_isOrientationCorrection, value))
                {
                    // Value changes.
                    _isOrientationCorrection = value;
                    NotifyPropertyChanged("IsOrientationCorrection");
                }
            }
        }

        /// <summary>
        /// Define Is Skew Correction property.
        /// </summary>
        public bool IsSkewCorrection
        {
            get
            {
                return _isSkewCorrection;
            }

            set
            {
                if (!object.Equals(_isSkewCorrection, value))
                {
                    // Value changes.
                    _isSkewCorrection = value;
                    NotifyPropertyChanged("IsSkewCorrection");
                }
            }
        }

        /// <summary>
        /// Is Use Columns Instead Frame.
        /// </summary>
        public bool IsUseColumnsInsteadFrame
        {
            get
            {
                return _isUseColumnsInsteadFrame;
            }

            set
            {
                if (!object.Equals(_isUseColumnsInsteadFrame, value))
                {
                    // Value changes.
                    _isUseColumnsInsteadFrame = value;
                    NotifyPropertyChanged("IsUseColumnsInsteadFrame");

                    // Turning columns on forces the page-background flag off through its property
                    // setter, so that change is also notified. Only this setter enforces the
                    // pairing; setting the background flag does not touch the columns flag.
                    if (_isUseColumnsInsteadFrame && IsAddImageAsPageBackground)
                    {
                        IsAddImageAsPageBackground = false;
                    }
                }
            }
        }

        /// <summary>
        /// Is Add Image As Page Background.
        /// </summary>
        public bool IsAddImageAsPageBackground
        {
            get
            {
                return _isAddImageAsPageBackground;
            }
            set
            {
                if (!object.Equals(_isAddImageAsPageBackground, value))
                {
                    // Value changes.
                    _isAddImageAsPageBackground = value;
                    NotifyPropertyChanged("IsAddImageAsPageBackground");
                }
            }
        }

        /// <summary>
        /// Gets the OOXml convert type.
        /// </summary>
        public DtOOXmlConvertType ConvertType
        {
            get
            {
                return _convertType;
            }
        }

        /// <summary>
        /// Gets the Title.
        /// </summary>
        public string Title
        {
            get
            {
                string outText = string.Empty;
                // The title is looked up in application resources by convert type. Any other type
                // returns string.Empty. A missing resource gives null, because the "as" cast
                // fails.
                if (_convertType == DtOOXmlConvertType.Word)
                {
                    outText = Application.Current.TryFindResource("GL_CUC_0007_0001") as string;
                }
                else if (_convertType == DtOOXmlConvertType.Excel)
                {
                    outText = Application.Current.TryFindResource("GL_CUC_0007_0002") as string;
                }
                return outText;
            }
        }

        #endregion

        #region Instance Constructor

        /// <summary>
        /// Prevents a default instance of the <see cref="CDtOOXmlSettingsData" /> class from being created.
        /// </summary>
        private CDtOOXmlSettingsData()
        {
            // Colour keeps the enum default and resolution is fixed at 300. Neither has a setter,
            // so these values only move between instances through Clone.
            _color = default(DtImageColorMode);
            _resolution = 300;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtOOXmlSettingsData" /> class.
        /// </summary>
        /// <param name="i_xmlData">i_xmlData.</param>
        /// <param name="i_convertType">i_convertType</param>
        internal CDtOOXmlSettingsData(CDtOOXmlSettingXmlData i_xmlData, DtOOXmlConvertType i_convertType)
            : this()
        {
            CDtOOXmlSettingXmlData xmlData = i_xmlData;
            // A null holder is replaced by a fresh one, so the values below come from that
            // holder's defaults instead of failing.
            if (xmlData == null)
            {
                xmlData = new CDtOOXmlSettingXmlData();
            }

            // This must run before the SelectedOCRLanguage assignment, whose setter searches
            // _ocrLanguageList and would otherwise find no list to search.
            initializeDataList();

            DtOCRLanguage ocrLanguage = xmlData.SelectedOCRLanguage;
            // A stored language equal to the enum's default value is treated as unset and replaced
            // by the global default before lookup.
            if (ocrLanguage == default(DtOCRLanguage))
            {
                ocrLanguage = CDtOCRSettingsData.Instance.DefaultOCRLanguage;
            }

            SelectedOCRLanguage = ocrLanguage;
            // The flags are written to fields directly, so no notifications fire during
            // construction and the columns/background rule is not applied. Both flags can
            // therefore start true if the holder says so.
            _isOrientationCorrection = xmlData.IsOrientationCorrection;
            _isSkewCorrection = xmlData.IsSkewCorrection;
            _isUseColumnsInsteadFrame = xmlData.IsUseColumnsInsteadFrame;
            _isAddImageAsPageBackground = xmlData.IsAddImageAsPageBackground;
            _convertType = i_convertType;
        }

        #endregion

        #region Interface Implementation

        #region IDtCloneable Implementation

        /// <summary>
        /// Clone.
        /// </summary>
        /// <returns>CDtOOXmlSettingsData.</returns>
        public CDtOOXmlSettingsData Clone()
        {
            string METHOD_NAME = LOG_CLASS_NAME + "."
                + CIwLogger.GetMethodName("Clone");

            CDtOOXmlSettingsData outData = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(METHOD_NAME);

                // This builds a copy through the private constructor and then overwrites every
                // field, so the 300 resolution set there is replaced by the source's value.
                outData = new CDtOOXmlSettingsData();

                #region Set Value.
                outData._color = _color;
                outData._convertType = _convertType;
                outData._isAddImageAsPageBackground = _isAddImageAsPageBackground;
                outData._isOrientationCorrection = _isOrientationCorrection;
                outData._isSkewCorrection = _isSkewCorrection;
                outData._isUseColumnsInsteadFrame = _isUseColumnsInsteadFrame;
                // The list and the selected item are reference copies, so the clone shares the
                // same collection and item objects. Changing the selection in one instance
                // replaces only that instance's reference.
                outData._ocrLanguageList = _ocrLanguageList;
                outData._resolution = _resolution;
                outData._selectedOCRLanguage = _selectedOCRLanguage;
                #endregion
            }
            catch (System.Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(METHOD_NAME, "Return = {0}", outData);
            }

            return outData;
        }

        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// Initial UI display.
        /// </summary>
        private void initializeDataList()
        {
            // Builds a fresh list in the enumeration order of DisplayLanguageItems. Each key is a
            // resource key for the display name, and each value is the language stored as the item
            // ID.
            _ocrLanguageList = new ObservableCollection<CDtItemControlData>();
            Dictionary<string, DtOCRLanguage> ocrLanguageItems = CDtOCRSettingsData.Instance.DisplayLanguageItems;
            foreach (KeyValuePair<string, DtOCRLanguage> ocrLanguageItem in ocrLanguageItems)
            {
                CDtItemControlData controlData = new CDtItemControlData();
                // A key missing from application resources leaves the item's Name null, while the
                // item itself is still added with its ID.
                controlData.Name = Application.Current.TryFindResource(ocrLanguageItem.Key) as string;
                controlData.ID = (int)ocrLanguageItem.Value;
                _ocrLanguageList.Add(controlData);
            }
        }
        #endregion
    }
}
