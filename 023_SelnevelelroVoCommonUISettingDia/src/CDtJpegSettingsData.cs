/*
 * Holds the JPEG output choices the settings dialog binds to: three fixed option lists for color
 * mode, quality and resolution, the selected item of each, an annotation flag and a lazily read
 * delete-on-interrupt flag. The internal constructor fills every list from resource strings and
 * then selects the items matching the values in a CDtJpegSettingXmlData, using a fresh instance
 * when that argument is null. Each selection is stored as a list item. The typed properties
 * SelectedColorMode, SelectedQuality and SelectedResolution translate between enum or numeric
 * values and those items through CDtSettingCommon.GetUserSettingItemControlData. Clone builds a
 * copy with new lists and new items.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;

namespace Selnevel.elroVo.CommonUI.SettingDialog
{
    /// <summary>
    /// CDtJpegSettingsDataクラス
    /// </summary>
    public class CDtJpegSettingsData : CDtViewModelBase, IDtSettingDialogData
    {
        #region [field]
        /// <summary>
        /// Each list is created anew by its initialize method and is not replaced afterwards except
        /// by Clone on a new instance. Item IDs are enum values cast to int, and these are what the
        /// typed setters search for.
        /// </summary>
        private ObservableCollection<CDtItemControlData> _colorSettingsList;
        private ObservableCollection<CDtItemControlData> _qualitySettingsList;
        private ObservableCollection<CDtItemControlData> _resolutionSettingsList;
        /// <summary>
        /// The typed setters only ever assign items found in the matching list, so a selection set
        /// through them is a member of that list.
        /// </summary>
        private CDtItemControlData _selectedColorSetting;
        private CDtItemControlData _selectedQualitySetting;
        private CDtItemControlData _selectedResolutionSetting;
        /// <summary>
        /// Null until IsClearFilesAtInterruption is first read; after that it caches the value, so
        /// the utility is queried once per instance.
        /// </summary>
        private bool? _isClearFilesAtInterruption;
        /// <summary>
        /// Starts as true but is overwritten from the XML data during construction.
        /// </summary>
        private bool _isDrawAnnotation = true;
        #endregion

        #region [constructor]
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtJpegSettingsData()
        {
            // nop
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_xmlData">JpegファイルXMLデータ</param>
        /// <exception cref="CDtJpegSettingException">共通部品エクセプションが発生した場合</exception>
        internal CDtJpegSettingsData(CDtJpegSettingXmlData i_xmlData)
        {
            // The lists must exist before any typed setter runs, because a setter searches the
            // list for its ID. initializeData guarantees this by building each list just before
            // selecting from it.
            this.initializeData(i_xmlData);
        }
        #endregion

        #region [interface method : IDtSettingDialogData]

        /// <summary>
        /// 複製用メソッド IDtSettingDialogData IClonableの実装
        /// </summary>
        public object Clone()
        {
            // deep copy
            CDtJpegSettingsData tempData = new CDtJpegSettingsData();
            if (null != tempData)
            {
                // カラーモード
                tempData._colorSettingsList = new ObservableCollection<CDtItemControlData>();
                // Each item is copied field by field into a new CDtItemControlData, so changing an
                // item in the clone leaves this instance's items untouched.
                foreach (CDtItemControlData controlData in this.ColorSettingsList)
                {
                    CDtItemControlData data = new CDtItemControlData();
                    data.ID = controlData.ID;
                    data.Name = controlData.Name;
                    data.Selected = controlData.Selected;
                    tempData.ColorSettingsList.Add(data);
                }
                // Assigned only after the list is filled, because the setter looks the ID up in
                // the clone's own list. The clone therefore selects its own copy rather than the
                // original item. If this instance has no selection, the getter yields Monochrome
                // and that item is selected in the copy.
                tempData.SelectedColorMode = this.SelectedColorMode;

                // 品質
                tempData._qualitySettingsList = new ObservableCollection<CDtItemControlData>();
                foreach (CDtItemControlData controlData in this.QualitySettingsList)
                {
                    CDtItemControlData data = new CDtItemControlData();
                    data.ID = controlData.ID;
                    data.Name = controlData.Name;
                    data.Selected = controlData.Selected;
                    tempData.QualitySettingsList.Add(data);
                }
                // The value passes through the numeric quality form. The getter converts the
                // selected type with ConvertToQuality, and the clone's setter converts it back
                // with ConvertToQualityType before searching.
                tempData.SelectedQuality = this.SelectedQuality;

                // 解像度
                tempData._resolutionSettingsList = new ObservableCollection<CDtItemControlData>();
                foreach (CDtItemControlData controlData in this.ResolutionSettingsList)
                {
                    CDtItemControlData data = new CDtItemControlData();
                    data.ID = controlData.ID;
                    data.Name = controlData.Name;
                    data.Selected = controlData.Selected;
                    tempData.ResolutionSettingsList.Add(data);
                }
                // With no selection on this instance, the getter's Dpi200 fallback is what the
                // copy ends up selecting.
                tempData.SelectedResolution = this.SelectedResolution;

                // 注釈
                tempData.IsDrawAnnotation = this.IsDrawAnnotation;
            }

            // The delete-on-interrupt cache is not copied, so the copy queries the utility again
            // on its first read.
            return tempData;
        }
        #endregion

        #region [method : initializeData]
        /// <summary>
        /// データをXML情報から初期化する
        /// </summary>
        /// <param name="i_xmlData">JpegファイルXMLデータ</param>
        /// <exception cref="CDtJpegSettingException">共通部品エクセプションが発生した場合</exception>
        private void initializeData(CDtJpegSettingXmlData i_xmlData)
        {
            // XmlデータがNullの場合は初期化のみ
            CDtJpegSettingXmlData tempInitializeXmlData = i_xmlData;
            // When the argument is null, the selections and the annotation flag come from the
            // default values of a newly created CDtJpegSettingXmlData.
            if (null == tempInitializeXmlData)
            {
                tempInitializeXmlData = new CDtJpegSettingXmlData();
            }

            // 各コントロールデータ設定
            this.initializeColorData(tempInitializeXmlData);
            this.initializeQualityData(tempInitializeXmlData);
            this.initializeResolutionData(tempInitializeXmlData);

            // 描画した注釈を残す場合（プレビュー前にデータ取得のためここで設定する）
            this.IsDrawAnnotation = tempInitializeXmlData.DrawAnnotation;
        }

        /// <summary>
        /// カラーモード初期化
        /// </summary>
        /// <param name="i_xmlData">Jpegファイル00-301.xml取得データ</param>
        /// <exception cref="CDtJpegSettingException">共通部品エクセプションが発生した場合</exception>
        private void initializeColorData(CDtJpegSettingXmlData i_xmlData)
        {
            CDtItemControlData defaultItemControlData = null;

            // Text
            this._colorSettingsList = new ObservableCollection<CDtItemControlData>();
            CDtItemControlData textItemControlData = new CDtItemControlData();
            // TryFindResource returns null for a missing key, and the as-cast gives null for a
            // non-string resource. In either case Name stays null while the ID still identifies
            // the item.
            textItemControlData.Name = Application.Current.TryFindResource("GL_CUC_0006_0004") as string; // 白黒
            textItemControlData.ID = (int)DtImageColorMode.Monochrome;
            this._colorSettingsList.Add(textItemControlData);

            // Color
            CDtItemControlData colorItemControlData = new CDtItemControlData();
            colorItemControlData.Name = Application.Current.TryFindResource("GL_CUC_0006_0005") as string; // カラー
            colorItemControlData.ID = (int)DtImageColorMode.Color;
            this._colorSettingsList.Add(colorItemControlData);

            // GrayScale
            CDtItemControlData grayItemControlData = new CDtItemControlData();
            grayItemControlData.Name = Application.Current.TryFindResource("GL_CUC_0006_0024") as string; // グレー
            grayItemControlData.ID = (int)DtImageColorMode.GrayScale;
            this._colorSettingsList.Add(grayItemControlData);
            // GrayScale is the fallback selection for this list, even though the SelectedColorMode
            // getter reports Monochrome when nothing is selected.
            defaultItemControlData = grayItemControlData;

            // 設定された値を更新
            this.SelectedColorMode = (DtImageColorMode)i_xmlData.SelectedColor;

            // 上記のどちらでも無い場合はデフォルトを設定
            if (null == this.SelectedColorSetting)
            {
                // SelectedColorMode's setter only assigns an item it found and throws
                // InvalidOperationException otherwise. A stored color value outside the three IDs
                // therefore ends construction with that exception rather than reaching this
                // assignment.
                this.SelectedColorSetting = defaultItemControlData;
            }
        }

        /// <summary>
        /// 品質初期化
        /// </summary>
        /// <param name="i_xmlData">Jpegファイル00-301.xml取得データ</param>
        /// <exception cref="CDtJpegSettingException">共通部品エクセプションが発生した場合</exception>
        private void initializeQualityData(CDtJpegSettingXmlData i_xmlData)
        {
            CDtItemControlData defaultItemControlData = null;

            // 低品質（画像サイズ優先）
            this._qualitySettingsList = new ObservableCollection<CDtItemControlData>();
            CDtItemControlData lowItemControlData = new CDtItemControlData();
            lowItemControlData.Name = Application.Current.TryFindResource("GL_CUC_0006_0007") as string; // 低品質（画像サイズ優先）
            lowItemControlData.ID = (int)DtJpegQualitySettingType.Low;
            this._qualitySettingsList.Add(lowItemControlData);

            // 標準
            CDtItemControlData mediumItemControlData = new CDtItemControlData();
            mediumItemControlData.Name = Application.Current.TryFindResource("GL_CUC_0006_0008") as string; // 標準
            mediumItemControlData.ID = (int)DtJpegQualitySettingType.Medium;
            this._qualitySettingsList.Add(mediumItemControlData);

            // 高品質
            CDtItemControlData highItemControlData = new CDtItemControlData();
            highItemControlData.Name = Application.Current.TryFindResource("GL_CUC_0006_0009") as string; // 高品質
            highItemControlData.ID = (int)DtJpegQualitySettingType.High;
            this._qualitySettingsList.Add(highItemControlData);
            // High is the fallback item here, whereas the SelectedQuality getter assumes Medium
            // when nothing is selected.
            defaultItemControlData = highItemControlData;

            // こだわる
            CDtItemControlData exceptionaItemControlData = new CDtItemControlData();
            exceptionaItemControlData.Name = Application.Current.TryFindResource("GL_CUC_0006_0010") as string; // こだわる
            // The list order is the display order: Low, Medium, High, then the Lowest and Highest
            // IDs. Lookups go by ID, so an item's position plays no part in selecting it.
            exceptionaItemControlData.ID = (int)DtJpegQualitySettingType.Lowest;
            this._qualitySettingsList.Add(exceptionaItemControlData);

            // 最高画質
            CDtItemControlData perfectItemControlData = new CDtItemControlData();
            perfectItemControlData.Name = Application.Current.TryFindResource("GL_CUC_0006_0011") as string; // 最高画質
            perfectItemControlData.ID = (int)DtJpegQualitySettingType.Highest;
            this._qualitySettingsList.Add(perfectItemControlData);

            // 設定された値を更新
            this.SelectedQuality = CDtJpegDetailSettingXmlUtility.ConvertToQuality((DtJpegQualitySettingType)i_xmlData.SelectedQuality);

            // 上記のどちらでも無い場合はデフォルトを設定
            if (null == this.SelectedQualitySetting)
            {
                // The XML holds a quality-type value. ConvertToQuality turns it into the numeric
                // form that SelectedQuality takes, and the setter maps it back with
                // ConvertToQualityType before searching by ID. A result with no matching item
                // throws, as it does for color.
                this.SelectedQualitySetting = defaultItemControlData;
            }
        }

        /// <summary>
        /// 解像度初期化
        /// </summary>
        /// <param name="i_xmlData">Jpegファイル00-301.xml取得データ</param>
        /// <exception cref="CDtJpegSettingException">共通部品エクセプションが発生した場合</exception>
        private void initializeResolutionData(CDtJpegSettingXmlData i_xmlData)
        {
            CDtItemControlData defaultItemControlData = null;

            // Dpi72
            this._resolutionSettingsList = new ObservableCollection<CDtItemControlData>();
            CDtItemControlData dpi72ItemControlData = new CDtItemControlData();
            dpi72ItemControlData.Name = Application.Current.TryFindResource("GL_CUC_0006_0013") as string; // 72dpi
            dpi72ItemControlData.ID = (int)DtJpegDpiSettingType.Dpi72;
            this._resolutionSettingsList.Add(dpi72ItemControlData);

            // Dpi96
            CDtItemControlData dpi96ItemControlData = new CDtItemControlData();
            dpi96ItemControlData.Name = Application.Current.TryFindResource("GL_CUC_0006_0014") as string; // 96dpi
            dpi96ItemControlData.ID = (int)DtJpegDpiSettingType.Dpi96;
            this._resolutionSettingsList.Add(dpi96ItemControlData);

            // Dpi150
            CDtItemControlData dpi150ItemControlData = new CDtItemControlData();
            dpi150ItemControlData.Name = Application.Current.TryFindResource("GL_CUC_0006_0015") as string; // 150dpi
            dpi150ItemControlData.ID = (int)DtJpegDpiSettingType.Dpi150;
            this._resolutionSettingsList.Add(dpi150ItemControlData);

            // Dpi200
            CDtItemControlData dpi200ItemControlData = new CDtItemControlData();
            dpi200ItemControlData.Name = Application.Current.TryFindResource("GL_CUC_0006_0016") as string; // 200dpi
            dpi200ItemControlData.ID = (int)DtJpegDpiSettingType.Dpi200;
            this._resolutionSettingsList.Add(dpi200ItemControlData);
            // Seven resolutions run from 72 to 600 dpi. Dpi200 is both this fallback and the
            // getter's default when nothing is selected.
            defaultItemControlData = dpi200ItemControlData;

            // Dpi300
            CDtItemControlData dpi300ItemControlData = new CDtItemControlData();
            dpi300ItemControlData.Name = Application.Current.TryFindResource("GL_CUC_0006_0017") as string; // 300dpi
            dpi300ItemControlData.ID = (int)DtJpegDpiSettingType.Dpi300;
            this._resolutionSettingsList.Add(dpi300ItemControlData);

            // Dpi400
            CDtItemControlData dpi400ItemControlData = new CDtItemControlData();
            dpi400ItemControlData.Name = Application.Current.TryFindResource("GL_CUC_0006_0018") as string; // 400dpi
            dpi400ItemControlData.ID = (int)DtJpegDpiSettingType.Dpi400;
            this._resolutionSettingsList.Add(dpi400ItemControlData);

            // Dpi600
            CDtItemControlData dpi600ItemControlData = new CDtItemControlData();
            dpi600ItemControlData.Name = Application.Current.TryFindResource("GL_CUC_0006_0019") as string; // 600dpi
            dpi600ItemControlData.ID = (int)DtJpegDpiSettingType.Dpi600;
            this._resolutionSettingsList.Add(dpi600ItemControlData);

            // 設定された値を更新
            this.SelectedResolution = (DtJpegDpiSettingType)i_xmlData.SelectedResolution;

            // 上記のどちらでも無い場合はデフォルトを設定
            if (null == this.SelectedResolutionSetting)
            {
                // As with color, a stored value that matches none of the seven IDs throws
                // InvalidOperationException from the setter before this check is reached.
                this.SelectedResolutionSetting = defaultItemControlData;
            }
        }
        #endregion

        #region [property]

        /// <summary>
        /// JpegのColorListの取得
        /// </summary>
        public ObservableCollection<CDtItemControlData> ColorSettingsList
        {
            get
            {
                // Returns the live collection, not a copy. It is null only on an instance built by
                // the private constructor, until Clone assigns it.
                return this._colorSettingsList;
            }
        }

        /// <summary>
        /// 選択されているColorDataの取得／設定
        /// </summary>
        public CDtItemControlData SelectedColorSetting
        {
            get
            {
                return this._selectedColorSetting;
            }

            set
            {
                // Object.Equals keeps a repeated assignment of the same item from raising
                // PropertyChanged. Null is accepted and stored.
                if (false == Object.Equals(this._selectedColorSetting, value))
                {
                    this._selectedColorSetting = value;
                    // The name string must match the property name exactly, or bound controls will
                    // not refresh.
                    this.NotifyPropertyChanged("SelectedColorSetting");
                }
            }
        }

        /// <summary>
        /// 選択されているColorModeの取得／設定
        /// </summary>
        public DtImageColorMode SelectedColorMode
        {
            get
            {
                // 設定が無い場合は白黒のとする
                DtImageColorMode currentSelectedColor = DtImageColorMode.Monochrome;
                // Example: an item with the Color ID selected returns DtImageColorMode.Color,
                // while no selection returns Monochrome.
                if (null != this._selectedColorSetting)
                {
                    currentSelectedColor = (DtImageColorMode)this._selectedColorSetting.ID;
                }
                return currentSelectedColor;
            }

            set
            {
                // 取得対象が見つかった場合は、SelectedColorSettingを更新。見つからない場合は異常
                CDtItemControlData tempData = CDtSettingCommon.GetUserSettingItemControlData(this._colorSettingsList, (int)value);
                // The search is by ID over _colorSettingsList, and a null list or an absent ID
                // both give null and lead to the throw below. A found item is assigned through
                // SelectedColorSetting, so only that property's change is announced, not
                // SelectedColorMode's.
                if (null != tempData)
                {
                    this.SelectedColorSetting = tempData;
                }
                else
                {
                    throw new InvalidOperationException("UserSettingItem Not Found");
                }
            }
        }

        /// <summary>
        /// JpegのQualityListの取得
        /// </summary>
        public ObservableCollection<CDtItemControlData> QualitySettingsList
        {
            get
            {
                return this._qualitySettingsList;
            }
        }

        /// <summary>
        /// 選択されているQualityDataの取得／設定
        /// </summary>
        public CDtItemControlData SelectedQualitySetting
        {
            get
            {
                return this._selectedQualitySetting;
            }

            set
            {
                if (false == Object.Equals(this._selectedQualitySetting, value))
                {
                    this._selectedQualitySetting = value;
                    this.NotifyPropertyChanged("SelectedQualitySetting");
                }
            }
        }

        /// <summary>
        /// 選択されているQualityの取得／設定
        /// </summary>
        public int SelectedQuality
        {
            get
            {
                // 設定が無い場合は標準とする
                DtJpegQualitySettingType currentSelectedQualitySetting = DtJpegQualitySettingType.Medium;
                if (null != this._selectedQualitySetting)
                {
                    currentSelectedQualitySetting = (DtJpegQualitySettingType)this._selectedQualitySetting.ID;
                }

                // The conversion runs on every read. The stored item ID is a quality type, and
                // callers receive the numeric form from ConvertToQuality, including for the Medium
                // fallback.
                return CDtJpegDetailSettingXmlUtility.ConvertToQuality(currentSelectedQualitySetting);
            }

            set
            {
                // 普通の値とXmlで入っている値が異なるので、コントロールの値に変換する
                DtJpegQualitySettingType tempQualitySetting = CDtJpegDetailSettingXmlUtility.ConvertToQualityType(value);

                // 取得対象が見つかった場合は、SelectedQualitySettingを更新。見つからない場合は異常
                CDtItemControlData tempData = CDtSettingCommon.GetUserSettingItemControlData(this._qualitySettingsList, (int)tempQualitySetting);
                // If ConvertToQualityType maps the number to a type that has no item in the list,
                // the lookup returns null and the setter throws.
                if (null != tempData)
                {
                    this.SelectedQualitySetting = tempData;
                }
                else
                {
                    throw new InvalidOperationException("UserSettingItem Not Found");
                }
            }
        }

        /// <summary>
        /// JpegのResolutionListの取得
        /// </summary>
        public ObservableCollection<CDtItemControlData> ResolutionSettingsList
        {
            get
            {
                return this._resolutionSettingsList;
            }
        }

        /// <summary>
        /// 選択されているResolutionDataの取得／設定
        /// </summary>
        public CDtItemControlData SelectedResolutionSetting
        {
            get
            {
                return this._selectedResolutionSetting;
            }

            set
            {
                if (false == Object.Equals(this._selectedResolutionSetting, value))
                {
                    this._selectedResolutionSetting = value;
                    this.NotifyPropertyChanged("SelectedResolutionSetting");
                }
            }
        }

        /// <summary>
        /// 選択されているResolutionの取得／設定
        /// </summary>
        public DtJpegDpiSettingType SelectedResolution
        {
            get
            {
                // 設定が無い場合は200とする
                DtJpegDpiSettingType currentSelectedCompressionSetting = DtJpegDpiSettingType.Dpi200;
                if (null != this._selectedResolutionSetting)
                {
                    // The ID is cast straight to the dpi enum, with no conversion step as there is
                    // for quality.
                    currentSelectedCompressionSetting = (DtJpegDpiSettingType)this._selectedResolutionSetting.ID;
                }

                return currentSelectedCompressionSetting;
            }

            set
            {
                // 取得対象が見つかった場合は、SelectedResolutionSettingを更新。見つからない場合は異常
                CDtItemControlData tempData = CDtSettingCommon.GetUserSettingItemControlData(this._resolutionSettingsList, (int)value);
                if (null != tempData)
                {
                    this.SelectedResolutionSetting = tempData;
                }
                else
                {
                    throw new InvalidOperationException("UserSettingItem Not Found");
                }
            }
        }

        /// <summary>
        /// 注釈描画して保存する／しないの取得／設定
        /// </summary>
        public bool IsDrawAnnotation
        {
            get
            {
                return this._isDrawAnnotation;
            }

            set
            {
                // Compares two boxed bools, so a notification fires only on an actual change
                // between true and false.
                if (false == object.Equals(this._isDrawAnnotation, value))
                {
                    this._isDrawAnnotation = value;
                    this.NotifyPropertyChanged("IsDrawAnnotation");
                }
            }
        }

        /// <summary>
        /// 中断時に作成されたファイルを削除するかどうかの取得／設定
        /// </summary>
        public bool IsClearFilesAtInterruption
        {
            get
            {
                // The first read calls the utility and caches its answer, and later reads return
                // the cache. A change in that source after the first read is not seen by this
                // instance. With no setter, the value can only come from the utility.
                if (false == this._isClearFilesAtInterruption.HasValue)
                {
                    this._isClearFilesAtInterruption = CDtJpegDetailSettingXmlUtility.GetIsClearFilesAtInterruption();
                }
                return this._isClearFilesAtInterruption.Value;
            }
        }
        #endregion
    }
}
