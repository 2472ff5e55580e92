/*
 * Holds the TIFF or imaged-PDF choices shown by a settings dialog: the selectable lists of color
 * modes, compression types and resolutions, the selected item of each list, the convert type and
 * the annotation flag. The constructor builds the lists from resource strings and from the color
 * modes CDtFileMaker supports. It then maps the integer indices stored in CDtPdfSettingXmlData
 * onto list items, falling back to defaults when no item has the stored ID. Selecting a color mode
 * refilters the visible compression list to the formats CDtFileMaker supports for that mode, and
 * either keeps or resets the selected compression. The high-resolution mask limits the resolution
 * list to 300 dpi and below, and SetResolutionSettings pulls the selection down to match.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using Selnevel.elroVo.CommonUI.SettingDialog;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.iW.Common.Library.Log;


namespace Selnevel.elroVo.CommonUI.PdfSettingDialog
{
	#region Public Class [CDtTiffSettingsData]
	
	/// <summary>
	/// This class manages TiffSettings of TiffSettingDialog.
	/// </summary>
	public class CDtTiffSettingsData : INotifyPropertyChanged ,System.ICloneable, IDtSettingDialogData
	{
        #region [Const]

        internal const string PROPERTY_NAME_REQUIRE_DOCUMENT_ = "Require";

        internal const string PROPERTY_NAME_REQUIRE_EDIT_DOCUMENT_ = "RequireEditDocument";

        internal const string PROPERTY_NAME_REQUIRE_OPEN_DOCUMENT_ = "RequireOpenDocument";

        /// <summary>
        /// The three selection names equal the names of the *Data properties, so PropertyChanged
        /// raised with them refreshes bindings to those properties.
        /// </summary>
        internal const string PROPERTY_NAME_SELECTED_COLOR = "SelectedColorSettingData";

        internal const string PROPERTY_NAME_SELECTED_COMPRESSION = "SelectedCompressionSettingData";

        internal const string PROPERTY_NAME_SELECTED_RESOLUTION = "SelectedResolutionSettingData";

        #endregion

        #region [Member variable]

        /// <summary>
        /// TIFF Color Setting List.
        /// </summary>
        private ObservableCollection<CDtItemControlData> m_colorSettingsList = null;

		/// <summary>
		/// TIFF Compression Setting List.
		/// </summary>
		private ObservableCollection<CDtItemControlData> m_compressionSettingsList = null;

        /// <summary>
        /// Holds every compression item in a fixed order. m_compressionSettingsList holds the
        /// subset of the same item objects that the selected color mode supports, and
        /// SelectedColorSettingData rebuilds it.
        /// </summary>
        private IList<CDtItemControlData> m_compressionSettingsFullList = null;

        /// <summary>
		/// TIFF Resolution Setting List.
		/// </summary>
		private ObservableCollection<CDtItemControlData> m_resolutionSettingsList = null;

        /// <summary>
        /// TIFF Resolution Setting List for MaskHigh Resolution.
        /// </summary>
        private ObservableCollection<CDtItemControlData> m_resolutionSettingsMaskList = null;

        /// <summary>
        /// The constructor overwrites this for TiffConvert and ImagedPdf; for any other setting
        /// type this initial value remains.
        /// </summary>
        private DtTiffConvertType m_selectedTiffConvertType = DtTiffConvertType.OneDocumentToOneTiff;

		// Setting type of DtTiffSettingType
		private DtTiffSettingType m_tiffSettingType = DtTiffSettingType.TiffConvert;

		/// <summary>
		/// Selected color setting data
		/// </summary>
		private CDtItemControlData m_selectedColorSetting = null;

		/// <summary>
		/// Selected compression setting data
		/// </summary>
		private CDtItemControlData m_selectedCompressionSetting = null;

		/// <summary>
		/// Selected resolution setting data
		/// </summary>
		private CDtItemControlData m_selectedResolutionSetting = null;

        /// <summary>
        /// The compression item selected when a newly chosen color mode does not support the
        /// current one; the constructor sets it to the LZW item.
        /// </summary>
        private CDtItemControlData m_defaultCompressionSetting = null;

        /// <summary>
        /// Forced to true for ImagedPdf.
        /// </summary>
        private bool m_isDrawAnnotation = true;

        /// <summary>
        /// Decides which resolution list ResolutionSettingsList returns and whether
        /// SetResolutionSettings clamps the selection. Changing it raises no PropertyChanged.
        /// </summary>
        private bool m_isMaskHighResolution = false;

        #endregion

        #region [Constractor]

        /// <summary>
		/// Constractor
		/// </summary>
		public CDtTiffSettingsData()
			: this(DtTiffSettingType.TiffConvert, new CDtPdfSettingXmlData())
		{
		}

		/// <summary>
		/// Constractor gets xml information.
		/// </summary>
		/// <param name="i_settingType">Setting type of TIFF setting dialog.</param>
		/// <param name="i_xmlData">TIFF setting information.<br />
		/// When it is null, setting is initialized by default.</param>
		public CDtTiffSettingsData(DtTiffSettingType i_settingType, CDtPdfSettingXmlData i_xmlData)
		{
			try
			{
				CDtPdfSettingCommon.Logger.LogFunctionStart(	System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
																System.Reflection.MethodBase.GetCurrentMethod().Name,
																"i_settingType {0}, i_xmlData {1} ", i_settingType, i_xmlData);

                // A null argument is replaced with a fresh CDtPdfSettingXmlData, so every index
                // then comes from its defaults.
                CDtPdfSettingXmlData xmltiffSetting = i_xmlData;
				if (xmltiffSetting == null)
				{
					// If tiffSetting is null, it is initialized with default settings.z
					xmltiffSetting = new CDtPdfSettingXmlData();
				}

				// Get the index of specified color mode.
				int colorModeNum = 0;
				
				// Get the index of specified compression type.
				int compressionTypeNum = 0;

				// Get the index of the specified resolution type.
				int resolutionNum = 0;

				// For setting types other than TiffConvert and ImagedPdf, the three indices stay 0
				// and are cast to the enums below.
				m_tiffSettingType = i_settingType;

				if(m_tiffSettingType == DtTiffSettingType.TiffConvert)
				{
					m_selectedTiffConvertType = (DtTiffConvertType)xmltiffSetting.TiffConvertType;
					m_isDrawAnnotation = xmltiffSetting.TiffDrawAnnotation;

                    // Specify the initial setting of color mode.
                    colorModeNum = xmltiffSetting.TiffSelectedColor;

                    // Specify the initial setting of the compression type.
                    compressionTypeNum = xmltiffSetting.TiffSelectedCompression;

                    // Specify the initial setting of resolution.
                    resolutionNum = xmltiffSetting.TiffSelectedResolution;
				}
				else if(m_tiffSettingType == DtTiffSettingType.ImagedPdf)
				{
					// ImagedPdf ignores the stored TIFF convert type, annotation flag and
					// compression, and uses fixed values instead.
					m_selectedTiffConvertType = DtTiffConvertType.AllDocumentToOneTiff;
					m_isDrawAnnotation = true;

                    // Specify the initial setting of color mode.
                    colorModeNum = xmltiffSetting.ImagedSelectedColor;

                    // Specify the initial setting of the compression type.
                    compressionTypeNum = (int)DtTiffCopmpressionFormat.NoneSelect;

                    // Specify the initial setting of resolution.
                    resolutionNum = xmltiffSetting.ImagedSelectedResolution;
				}

				#region Initialize TIFF compression settings

				#region Make compression list

				// Specify compression type setting list.
				CDtItemControlData tempCompressionData01 = new CDtItemControlData();
				tempCompressionData01.Name = Application.Current.TryFindResource("GL_FLV_0041_0011") as string;	// None
				tempCompressionData01.ID = (int)DtTiffCopmpressionFormat.NoneSelect;

				CDtItemControlData tempCompressionData02 = new CDtItemControlData();
				tempCompressionData02.Name = Application.Current.TryFindResource("GL_FLV_0041_0012") as string;	// Uncompressed
				tempCompressionData02.ID = (int)DtTiffCopmpressionFormat.None;
			
				CDtItemControlData tempCompressionData03 = new CDtItemControlData();
				tempCompressionData03.Name = Application.Current.TryFindResource("GL_FLV_0041_0013") as string;	// CCITT Group 4
				tempCompressionData03.ID = (int)DtTiffCopmpressionFormat.Ccitt4;
			
				CDtItemControlData tempCompressionData04 = new CDtItemControlData();
				tempCompressionData04.Name = Application.Current.TryFindResource("GL_FLV_0041_0014") as string;	// LZW
				tempCompressionData04.ID = (int)DtTiffCopmpressionFormat.Lzw;
			
				CDtItemControlData tempCompressionData05 = new CDtItemControlData();
				tempCompressionData05.Name = Application.Current.TryFindResource("GL_FLV_0041_0015") as string;	// JPEG
				tempCompressionData05.ID = (int)DtTiffCopmpressionFormat.Jpeg;

                CDtItemControlData tempCompressionData06 = new CDtItemControlData();
				tempCompressionData06.Name = Application.Current.TryFindResource("GL_FLV_0041_0016") as string;	// JBIG
				tempCompressionData06.ID = (int)DtTiffCopmpressionFormat.Jbig;
            
                // Set a compression type list.
				m_compressionSettingsList = new ObservableCollection<CDtItemControlData>();

                // The full list must exist before any color is selected, because the color setter
                // filters it into m_compressionSettingsList. The visible list starts empty and is
                // filled when the color is chosen below.
                m_compressionSettingsFullList = new Collection<CDtItemControlData>();
                m_compressionSettingsFullList.Add(tempCompressionData01);
                m_compressionSettingsFullList.Add(tempCompressionData02);
                m_compressionSettingsFullList.Add(tempCompressionData03);
                m_compressionSettingsFullList.Add(tempCompressionData04);
                m_compressionSettingsFullList.Add(tempCompressionData05);
                m_compressionSettingsFullList.Add(tempCompressionData06);

                m_defaultCompressionSetting = tempCompressionData04;

                // The enum setter searches the full list by ID and leaves the field untouched when
                // nothing matches, so an unknown index leaves it null and the LZW item is used.
                // The setter assigns the field without raising PropertyChanged.
                SelectedCompressionSetting = (DtTiffCopmpressionFormat)compressionTypeNum;
                if (m_selectedCompressionSetting == null)
                {
                    m_selectedCompressionSetting = tempCompressionData04;
                }

                #endregion

                #endregion

                #region Initialize TIFF color settings

                #region Make color list

                // Only modes that CDtFileMaker reports get an item, in the order it returns them.
                IList<DtImageColorMode> tempImageColorModes = CDtFileMaker.EnumSupportTiffColorModes();

                // Specify color mode setting list.
                m_colorSettingsList = new ObservableCollection<CDtItemControlData>();

				// Stays null unless the supported modes include Color.
				CDtItemControlData defaultColorData = null;
				foreach (DtImageColorMode imageColorMode in tempImageColorModes)
				{
					CDtItemControlData tempColorData = new CDtItemControlData();

					switch (imageColorMode)
					{
						case DtImageColorMode.Color:
							tempColorData.Name = Application.Current.TryFindResource("GL_FLV_0041_0030") as string;	// Color
							tempColorData.ID = (int)DtImageColorMode.Color;
							// Specify color mode setting list.
							defaultColorData = tempColorData;
							break;
						case DtImageColorMode.Monochrome:
							tempColorData.Name = Application.Current.TryFindResource("GL_FLV_0041_0007") as string;	// Black and white
							tempColorData.ID = (int)DtImageColorMode.Monochrome;
							break;
						case DtImageColorMode.AutoColor:
							tempColorData.Name = Application.Current.TryFindResource("GL_FLV_0041_0008") as string;	// Binary
							tempColorData.ID = (int)DtImageColorMode.AutoColor;
							break;
						case DtImageColorMode.GrayScale:
							tempColorData.Name = Application.Current.TryFindResource("GL_FLV_0041_0009") as string;	// Monochrome
							tempColorData.ID = (int)DtImageColorMode.GrayScale;
							break;
						// A mode not covered by the cases still adds an item, with its Name and ID
						// left at their default values.
						default:
							break;
					}

					m_colorSettingsList.Add(tempColorData);
				}

                // Runs the color setter chain. On a match it refilters the compression list and
                // may replace the compression picked above with the default, raising
                // PropertyChanged. Example: a stored CCITT Group 4 with the Color mode is kept
                // only if CDtFileMaker lists Ccitt4 for Color.
                SelectedColorSetting = (DtImageColorMode)colorModeNum;
                // If the stored index matched no supported mode, this falls back to the Color
                // item.
                if (SelectedColorSettingData == null)
                {
                    SelectedColorSettingData = defaultColorData;
                }

                #endregion

                #endregion

                #region Initialize TIFF resolution settings

                #region Make resolution list

                CDtItemControlData ccDpi72 = new CDtItemControlData();
				// 72 dpi
				ccDpi72.Name = Application.Current.TryFindResource("GL_FLV_0041_0018") as string;	//72 dpi
				ccDpi72.ID = (int)DtTiffDpiSettingType.Dpi72;

				CDtItemControlData ccDpi96 = new CDtItemControlData();
				// 96 dpi
				ccDpi96.Name = Application.Current.TryFindResource("GL_FLV_0041_0019") as string;	//96 dpi
				ccDpi96.ID = (int)DtTiffDpiSettingType.Dpi96;

				CDtItemControlData ccDpi150 = new CDtItemControlData();
				// 150 dpi
				ccDpi150.Name = Application.Current.TryFindResource("GL_FLV_0041_0020") as string;	//150 dpi
				ccDpi150.ID = (int)DtTiffDpiSettingType.Dpi150;

				CDtItemControlData ccDpi200 = new CDtItemControlData();
				// 200 dpi
				ccDpi200.Name = Application.Current.TryFindResource("GL_FLV_0041_0021") as string;	//200 dpi
				ccDpi200.ID = (int)DtTiffDpiSettingType.Dpi200;

				CDtItemControlData ccDpi300 = new CDtItemControlData();
				// 300 dpi
				ccDpi300.Name = Application.Current.TryFindResource("GL_FLV_0041_0022") as string;	//300 dpi
				ccDpi300.ID = (int)DtTiffDpiSettingType.Dpi300;

				CDtItemControlData ccDpi400 = new CDtItemControlData();
				// 400 dpi
				ccDpi400.Name = Application.Current.TryFindResource("GL_FLV_0041_0023") as string;	//400 dpi
				ccDpi400.ID = (int)DtTiffDpiSettingType.Dpi400;

				CDtItemControlData ccDpi600 = new CDtItemControlData();
				// 600 dpi
				ccDpi600.Name = Application.Current.TryFindResource("GL_FLV_0041_0024") as string;	//600 dpi
				ccDpi600.ID = (int)DtTiffDpiSettingType.Dpi600;

				// Make a list of resolution setting.
				m_resolutionSettingsList = new ObservableCollection<CDtItemControlData>();
				m_resolutionSettingsList.Add(ccDpi72);
				m_resolutionSettingsList.Add(ccDpi96);
				m_resolutionSettingsList.Add(ccDpi150);
				m_resolutionSettingsList.Add(ccDpi200);
				m_resolutionSettingsList.Add(ccDpi300);
                m_resolutionSettingsList.Add(ccDpi400);
                m_resolutionSettingsList.Add(ccDpi600);

                // Shares its item objects with the full list but omits 400 and 600 dpi;
                // ResolutionSettingsList returns it while IsMaskHighResolution is true.
                m_resolutionSettingsMaskList = new ObservableCollection<CDtItemControlData>();
                m_resolutionSettingsMaskList.Add(ccDpi72);
                m_resolutionSettingsMaskList.Add(ccDpi96);
                m_resolutionSettingsMaskList.Add(ccDpi150);
                m_resolutionSettingsMaskList.Add(ccDpi200);
                m_resolutionSettingsMaskList.Add(ccDpi300);

                // Looked up in the full seven-entry list regardless of the mask. No match leaves
                // the field null and selects 200 dpi, again without raising PropertyChanged.
                SelectedResolutionSetting = (DtTiffDpiSettingType)resolutionNum;
                if (m_selectedResolutionSetting == null)
                {
                    m_selectedResolutionSetting = ccDpi200;
                }

                #endregion
				#endregion
			}
			catch (System.Exception ex)
			{
				CDtPdfSettingCommon.Logger.LogErrorException(ex);
				// Any failure during construction is logged and rethrown as CDtPdfSettingException
				// with the original exception inside.
				throw new CDtPdfSettingException("Failed to initialize CDtTiffSettingsData()", ex);
			}
			finally
			{
				CDtPdfSettingCommon.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
														System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);
			}
		}
		#endregion

        #region [Public Methods]

        /// <summary>
        /// When the mask is on, compares the numeric enum values and clamps any selection above
        /// Dpi300 down to Dpi300, returning true only when it changed the selection. Example: with
        /// the mask on and Dpi600 selected, the result is Dpi300 and true if Dpi600's value exceeds
        /// Dpi300's. With the mask off it returns false. It goes through the enum setter, so no
        /// PropertyChanged is raised.
        /// </summary>
        public bool SetResolutionSettings()
        {
            bool result = false;

            if (IsMaskHighResolution)
            {
                if ((int)DtTiffDpiSettingType.Dpi300 < (int)SelectedResolutionSetting)
                {
                    SelectedResolutionSetting = DtTiffDpiSettingType.Dpi300;
                    result = true;
                }
            }

            return result;
        }

        #endregion

        # region [IDtSettingDialogData member methods]

		#region INotifyPropertyChanged member

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string i_information)
		{
			// The null-conditional call means raising the event with no subscribers does nothing.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(i_information));
		}

		#endregion

		#region IDtSettingDialogData member

		/// <summary>
		/// Acquire the color mode list.
		/// </summary>
		public ObservableCollection<CDtItemControlData> ColorSettingsList
		{
			get
			{
				return m_colorSettingsList;
			}
		}

		/// <summary>
		/// Specify the compression type list that is valid at the time of the start.
		/// </summary>
		public ObservableCollection<CDtItemControlData> CompressionSettingsList
		{
			get
			{
				return m_compressionSettingsList;
			}
		}

		/// <summary>
		/// Specify the resolution type list that is valid at the time of the start.
		/// </summary>
		public ObservableCollection<CDtItemControlData> ResolutionSettingsList
		{
			get
			{
				// Changing IsMaskHighResolution changes which collection this returns, but no
				// notification is raised, so a binding sees the other list only when it reads this
				// property again.
				if (IsMaskHighResolution)
				{
					return m_resolutionSettingsMaskList;
				}
				else
				{
					return m_resolutionSettingsList;
				}
			}
		}

		/// <summary>
		/// type acquisition of TiffSettingDialog
		/// </summary>
		public DtTiffSettingType SettingType
		{
			get
			{
				return m_tiffSettingType;
			}
		}

		/// <summary>
		/// Plain field access that raises no PropertyChanged.
		/// </summary>
		public DtTiffConvertType SelectedConvertType
		{
			get
			{
				return m_selectedTiffConvertType;
			}
			set
			{
				m_selectedTiffConvertType = value;
			}
		}

		/// <summary>
		/// Color mode that was eventually chosen.
		/// </summary>
		public DtImageColorMode SelectedColorSetting
		{
			set
			{
				// Looks up the mode by ID in the built color list. An unsupported mode is ignored
				// and the current selection stays.
				CDtItemControlData data = getUserSettingItemControlData(this.m_colorSettingsList, (int)value);
                if (data != null)
                {
                    SelectedColorSettingData = data;
                }
			}
			get
			{
				if (m_selectedColorSetting != null)
				{
					return (DtImageColorMode)m_selectedColorSetting.ID;
				}

				// Fallback used when no color item is selected.
				return DtImageColorMode.Monochrome;
			}
		}

		/// <summary>
		/// Color mode that was eventually chosen.
		/// </summary>
		public CDtItemControlData SelectedColorSettingData
		{
			set
			{
				// Setting the same item again, or null while already null, does nothing, so
				// neither the compression list nor PropertyChanged is touched. Setting null on a
				// non-null selection skips the refilter but still raises PropertyChanged.
				if (!object.Equals(m_selectedColorSetting, value))
				{
					// Specify compression type list that is susceptible to color mode.
					m_selectedColorSetting = value;

                    if (m_selectedColorSetting != null)
                    {
                        // Each new non-null color rebuilds the visible compression list in
                        // full-list order, keeping only the formats supported for that mode.
                        IList<DtTiffCopmpressionFormat> supportedList = CDtFileMaker.EnumSupportTiffCopmpressionFormats((DtImageColorMode)m_selectedColorSetting.ID);

                        // Captured before Clear so the previous choice can be restored if it is
                        // still allowed.
                        CDtItemControlData oldSelectedCompressionData = m_selectedCompressionSetting;

                        m_compressionSettingsList.Clear();

                        foreach (CDtItemControlData item in m_compressionSettingsFullList)
                        {
                            if (supportedList.Contains((DtTiffCopmpressionFormat)item.ID))
                            {
                                m_compressionSettingsList.Add(item);
                            }
                        }

                        // Example: switching to a mode whose formats exclude JPEG while JPEG is
                        // selected sets the default LZW item; if JPEG is still listed it stays
                        // selected. Compression PropertyChanged fires only when the selection
                        // actually changes.
                        if (!m_compressionSettingsList.Contains(oldSelectedCompressionData))
                        {
                            SelectedCompressionSettingData = m_defaultCompressionSetting;
                        }
                        else
                        {
                            SelectedCompressionSettingData = oldSelectedCompressionData;
                        }
                    }

					// Raised after the compression list and the compression selection are already
					// updated.
					OnPropertyChanged(PROPERTY_NAME_SELECTED_COLOR);
				}
			}
			get
			{
				return m_selectedColorSetting;
			}
		}

		/// <summary>
		/// Compression type that was eventually chosen.
		/// </summary>
		public DtTiffCopmpressionFormat SelectedCompressionSetting
		{
			set
			{
				// Searches the full list rather than the filtered one, so any of the six formats
				// can be set whatever the color mode. Only the field is set, with no
				// PropertyChanged.
				CDtItemControlData data = getUserSettingItemControlData(this.m_compressionSettingsFullList, (int)value);
                if (data != null)
                {
                    m_selectedCompressionSetting = data;
                }
			}
			get
			{
				if (m_selectedCompressionSetting != null)
				{
					return (DtTiffCopmpressionFormat)m_selectedCompressionSetting.ID;
				}

                // Fallback used when no compression item is selected.
                return DtTiffCopmpressionFormat.Lzw;
			}
		}

		/// <summary>
		/// Compression type that was eventually chosen.
		/// </summary>
		public CDtItemControlData SelectedCompressionSettingData
		{
			set
			{
				if (!object.Equals(m_selectedCompressionSetting, value))
				{
					m_selectedCompressionSetting = value;
					OnPropertyChanged(PROPERTY_NAME_SELECTED_COMPRESSION);
				}
			}
			get
			{
				return m_selectedCompressionSetting;
			}
		}

		/// <summary>
		/// Resolution that was eventually chosen.
		/// </summary>
		public DtTiffDpiSettingType SelectedResolutionSetting
		{
			set
			{
				// Searches the seven-entry list even while the mask is on, so 400 or 600 dpi can
				// be set here; SetResolutionSettings does the clamping.
				CDtItemControlData data = getUserSettingItemControlData(this.m_resolutionSettingsList, (int)value);
                if (data != null)
				{
					m_selectedResolutionSetting = data;
				}
			}
			get
			{
				if (m_selectedResolutionSetting != null)
				{
					return (DtTiffDpiSettingType)m_selectedResolutionSetting.ID;
				}

				// Fallback used when no resolution item is selected.
				return DtTiffDpiSettingType.Dpi200;
			}
		}

		/// <summary>
		/// Resolution that was eventually chosen.
		/// </summary>
		public CDtItemControlData SelectedResolutionSettingData
		{
			set
			{
				if (!object.Equals(m_selectedResolutionSetting, value))
				{
					m_selectedResolutionSetting = value;
					OnPropertyChanged(PROPERTY_NAME_SELECTED_RESOLUTION);
				}
			}
			get
			{
				return m_selectedResolutionSetting;
			}
		}

		public bool IsDrawAnnotation
		{
			get
			{
				return m_isDrawAnnotation;
			}
			set
			{
				m_isDrawAnnotation = value;
			}
		}

        public bool IsMaskHighResolution
        {
            get
            {
                return m_isMaskHighResolution;
            }
            set
            {
                m_isMaskHighResolution = value;
            }
        }

		# endregion

		# region [System.ICloneable member methods]

		public object Clone()
		{
			// MemberwiseClone copies field references, so the clone shares the lists and the item
			// objects with this instance.
			CDtTiffSettingsData newTiffSettings = this.MemberwiseClone() as CDtTiffSettingsData;
			if (newTiffSettings != null)
			{
				CDtItemControlData temp = newTiffSettings.m_selectedCompressionSetting;
				// Nulling the field first makes the Data setter see a change, so its logic and
				// PropertyChanged run on the clone.
				newTiffSettings.m_selectedCompressionSetting = null;
				newTiffSettings.SelectedCompressionSettingData = temp;

				temp = newTiffSettings.m_selectedColorSetting;
				newTiffSettings.m_selectedColorSetting = null;
				// For color this re-runs the compression refilter. Because the compression list
				// reference is shared, the rebuild acts on the same collection the original
				// exposes. It runs after compression is restored, so that compression may be
				// replaced if the color's formats exclude it.
				newTiffSettings.SelectedColorSettingData = temp;

				temp = newTiffSettings.m_selectedResolutionSetting;
				newTiffSettings.m_selectedResolutionSetting = null;
				newTiffSettings.SelectedResolutionSettingData = temp;
			}

			return newTiffSettings;
		}
		# endregion

		#endregion

		/// <summary>
		/// A linear search that returns the first item whose ID equals i_userSetting, or null if
		/// the list is null or nothing matches. Each enum-typed setter relies on that null to keep
		/// its current selection.
		/// </summary>
		private static CDtItemControlData getUserSettingItemControlData(IList<CDtItemControlData> i_dataList, int i_userSetting)
		{
			CDtItemControlData itemControlData = null;

            if (i_dataList != null)
            {
                foreach (CDtItemControlData data in i_dataList)
                {
                    if (data.ID.Equals(i_userSetting))
                    {
                        itemControlData = data;
                        break;
                    }
                }
            }

            return itemControlData;
        }
	}
	#endregion
}
