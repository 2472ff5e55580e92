#pragma warning disable 0618
namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.ViewModel
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.Reflection;
    using System.Windows;
    using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Model;
    using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common;
    using Selnevel.elroVo.Common.SystemSettings.Common;
    using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel;
    using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common;
    using CDtDefines = Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common.CDtDefines;

    /// <summary>
    /// Annotation
    /// ViewModel 機能クラス
    /// </summary>
    internal class CDtAnnotationGeneralViewModel : ViewModelBase, IViewModelInterFace
    {
        #region Member variable

        /// <summary>解像度コンボボックスアイテム</summary>
        public const string PROPERTY_NAME_RESOLUTION_COMBOBOX_ITEMS = "ResolutionComboBoxItems";

        /// <summary>選択されたアイテム</summary>
        public const string PROPERTY_NAME_SELECTED_ITEM = "SelectedItem";

        /// <summary>著作者ラジオボタン</summary>
        public const string PROPERTY_NAME_LOGON_NAME_RADIOBUTTON_IS_CHECKED = "LogonNameRadioButtonIsChecked";

        /// <summary>著作者ラジオボタン</summary>
        public const string PROPERTY_NAME_SETTING_AUTHOR_RADIOBUTTON_IS_CHECKED = "SettingAuthorRadioButtonIsChecked";

        /// <summary>著作者テキスト</summary>
        public const string PROPERTY_NAME_AUTHOR_NAME = "AuthorName";

        /// <summary>印影サイズ一定</summary>
        public const string PROPERTY_NAME_FIXED_SEAL_SIZE = "FixedSealSize";

        /// <summary>Resolution 値 - 72</summary>
        private const int RESOLUTION_VALUE_72 = 72;

        /// <summary>Resolution 値 - 96</summary>
        private const int RESOLUTION_VALUE_96 = 96;

        /// <summary>Resolution 値 - 150</summary>
        private const int RESOLUTION_VALUE_150 = 150;

        /// <summary>Resolution 値 - 200</summary>
        private const int RESOLUTION_VALUE_200 = 200;

        /// <summary>Resolution 値 - 300</summary>
        private const int RESOLUTION_VALUE_300 = 300;

        /// <summary>Resolution 値 - 400</summary>
        private const int RESOLUTION_VALUE_400 = 400;

        /// <summary>Resolution 値 - 600</summary>
        private const int RESOLUTION_VALUE_600 = 600;

        /// <summary> Model </summary>
        private CDtAnnotationSystemSettingsModel m_annotationSystemSettingsModel;

        /// <summary> ResolutionComboBoxItems </summary>
        private ObservableCollection<CDtResolutionComboBoxItemViewModel> m_resolutionComboBoxItems;

        /// <summary> SelectedItem </summary>
        private CDtResolutionComboBoxItemViewModel m_selectedItem;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_model">model handle</param>
        public CDtAnnotationGeneralViewModel(CDtAnnotationSystemSettingsModel i_model)
        {
            // The handler is attached for the life of the subscription, so model changes made
            // elsewhere, including those from Update, reach the bound view. A null model throws
            // NullReferenceException here.
            this.m_annotationSystemSettingsModel = i_model;

            // Subscribe PropertyChanged handling
            this.m_annotationSystemSettingsModel.PropertyChanged += this.annotationSystemSettingsModel_PropertyChanged;
        }

        #endregion

        #region Property

        /// <summary>
        /// 解像度の comboboxItem
        /// </summary>
        public ObservableCollection<CDtResolutionComboBoxItemViewModel> ResolutionComboBoxItems
        {
            get
            {
                // The first read builds the seven items. If building fails, the field stays null
                // and the next read tries again.
                if (this.m_resolutionComboBoxItems == null)
                {
                    this.initializeResolutionComboBoxItems();
                }

                return this.m_resolutionComboBoxItems;
            }
        }

        /// <summary>
        /// 解像度の comboboxItem
        /// </summary>
        public CDtResolutionComboBoxItemViewModel SelectedItem
        {
            get
            {
                return this.m_selectedItem;
            }

            set
            {
                // A chosen item pushes its resolution into the model, and the model echoes that
                // change back through the handler. Choosing the 300 item when the model holds 96
                // goes this way: the field is set to the 300 item and notified, the model stores
                // 300 and notifies, and the handler calls selectComboboxItem(300). That finds the
                // same item, Equals returns true for it under object equality, and the chain
                // stops.
                if (this.m_selectedItem == null || !this.m_selectedItem.Equals(value))
                {
                    this.m_selectedItem = value;
                    this.NotifyPropertyChanged(CDtAnnotationGeneralViewModel.PROPERTY_NAME_SELECTED_ITEM);
                    // Setting null clears the selection but leaves the model's resolution
                    // unchanged.
                    if (this.m_selectedItem != null)
                    {
                        this.m_annotationSystemSettingsModel.ResolutionOfSnippedImage = this.m_selectedItem.Resolution;
                    }
                }
            }
        }

        /// <summary>
        /// ログオン名
        /// </summary>
        public bool LogonNameRadioButtonIsChecked
        {
            get
            {
                return this.m_annotationSystemSettingsModel.AuthorMode == DtAuthorMode.LogonName;
            }

            set
            {
                // Only checking a button changes the mode. The false sent when a radio button is
                // unchecked is ignored, because the other button's true already set the mode. The
                // model's AuthorMode notification then refreshes both IsChecked properties.
                if (value)
                {
                    this.m_annotationSystemSettingsModel.AuthorMode = DtAuthorMode.LogonName;
                }
            }
        }

        /// <summary>
        /// 設定者
        /// </summary>
        public bool SettingAuthorRadioButtonIsChecked
        {
            get
            {
                return this.m_annotationSystemSettingsModel.AuthorMode == DtAuthorMode.SettingAuthor;
            }

            set
            {
                if (value)
                {
                    this.m_annotationSystemSettingsModel.AuthorMode = DtAuthorMode.SettingAuthor;
                }
            }
        }

        /// <summary>
        /// 著作者テキスト
        /// </summary>
        public string AuthorName
        {
            get
            {
                return this.m_annotationSystemSettingsModel.AuthorName;
            }

            // The name and the seal flag pass straight through to the model. Their notifications
            // come back through the model handler under the same property names.
            set
            {
                this.m_annotationSystemSettingsModel.AuthorName = value;
            }
        }

        /// <summary>
        /// 印影サイズ一定
        /// </summary>
        public bool FixedSealSize
        {
            get
            {
                return this.m_annotationSystemSettingsModel.FixedSealSize;
            }

            set
            {
                this.m_annotationSystemSettingsModel.FixedSealSize = value;
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// デバッグに使用する文字列取得関数です。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0}, " +
                "ResolutionComboBoxItems : {1}, " +
                "SelectedItem : {2}, " +
                "FixedSealSize : {3}",
                base.ToString(),
                this.ResolutionComboBoxItems,
                this.SelectedItem,
                this.FixedSealSize);
        }

        /// <summary>
        /// 検証機能.
        /// </summary>
        /// <returns>検証結果</returns>
        public bool IsValid()
        {
            // No field on this page is checked, so the page always reports itself valid.
            return true;
        }

        /// <summary>
        /// 解像度の comboboxItem を初期化する
        /// </summary>
        private void initializeResolutionComboBoxItems()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    string.Concat(
                    MethodBase.GetCurrentMethod().DeclaringType.Name,
                    ".",
                    MethodBase.GetCurrentMethod().Name));

                // Clear keeps the same collection instance when the list is rebuilt, so a view
                // already bound to it stays attached.
                if (this.m_resolutionComboBoxItems == null)
                {
                    this.m_resolutionComboBoxItems = new ObservableCollection<CDtResolutionComboBoxItemViewModel>();
                }
                else
                {
                    this.m_resolutionComboBoxItems.Clear();
                }

                // Application.Current.Resources supplies the display text for each resolution by
                // key. "as string" yields null when an entry is not a string. Outside a WPF
                // application Application.Current is null, and the resulting exception is caught
                // below.
                var resourceDictionary = Application.Current.Resources;
                this.m_resolutionComboBoxItems.Add(new CDtResolutionComboBoxItemViewModel()
                {
                    Resolution = RESOLUTION_VALUE_72,
                    ResolutionString = resourceDictionary["GL_SSD_0004_0006"] as string
                });

                this.m_resolutionComboBoxItems.Add(new CDtResolutionComboBoxItemViewModel()
                {
                    Resolution = RESOLUTION_VALUE_96,
                    ResolutionString = resourceDictionary["GL_SSD_0004_0007"] as string
                });

                this.m_resolutionComboBoxItems.Add(new CDtResolutionComboBoxItemViewModel()
                {
                    Resolution = RESOLUTION_VALUE_150,
                    ResolutionString = resourceDictionary["GL_SSD_0004_0008"] as string
                });

                this.m_resolutionComboBoxItems.Add(new CDtResolutionComboBoxItemViewModel()
                {
                    Resolution = RESOLUTION_VALUE_200,
                    ResolutionString = resourceDictionary["GL_SSD_0004_0009"] as string
                });

                this.m_resolutionComboBoxItems.Add(new CDtResolutionComboBoxItemViewModel()
                {
                    Resolution = RESOLUTION_VALUE_300,
                    ResolutionString = resourceDictionary["GL_SSD_0004_0010"] as string
                });

                this.m_resolutionComboBoxItems.Add(new CDtResolutionComboBoxItemViewModel()
                {
                    Resolution = RESOLUTION_VALUE_400,
                    ResolutionString = resourceDictionary["GL_SSD_0004_0011"] as string
                });

                this.m_resolutionComboBoxItems.Add(new CDtResolutionComboBoxItemViewModel()
                {
                    Resolution = RESOLUTION_VALUE_600,
                    ResolutionString = resourceDictionary["GL_SSD_0004_0012"] as string
                });

                // Preselects the item whose value equals the model's resolution. This goes through
                // the SelectedItem setter, which writes the same value back to the model, so the
                // model neither stores anything nor notifies. If the model holds a value missing
                // from the list, such as 120, nothing is selected and SelectedItem stays null.
                foreach (CDtResolutionComboBoxItemViewModel resolutionComboBoxItem in this.m_resolutionComboBoxItems)
                {
                    if (resolutionComboBoxItem.Resolution.Equals(this.m_annotationSystemSettingsModel.ResolutionOfSnippedImage))
                    {
                        this.SelectedItem = resolutionComboBoxItem;
                        break;
                    }
                }
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                // A failure is logged and the collection reset to null, so a later read of
                // ResolutionComboBoxItems rebuilds it from scratch instead of exposing a
                // half-filled list.
                this.m_resolutionComboBoxItems = null;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    string.Concat(
                    MethodBase.GetCurrentMethod().DeclaringType.Name,
                    ".",
                    MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// 解像度の comboboxItem を選択する
        /// </summary>
        /// <param name="resolution">解像度</param>
        private void selectComboboxItem(int resolution)
        {
            // Reads the property rather than the field, so the items are built first if needed
            // before the match is searched. The first item with the given value becomes selected.
            // A value missing from the list leaves the selection as it was.
            foreach (CDtResolutionComboBoxItemViewModel resolutionComboBoxItem in this.ResolutionComboBoxItems)
            {
                if (resolutionComboBoxItem.Resolution.Equals(resolution))
                {
                    this.SelectedItem = resolutionComboBoxItem;
                    break;
                }
            }
        }

        #endregion

        #region event

        /// <summary>
        /// modelプロパティの変更通知
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_args">PropertyChangedEventArgs</param>
        private void annotationSystemSettingsModel_PropertyChanged(object i_sender, PropertyChangedEventArgs i_args)
        {
            // Model property names map to view model notifications. A resolution change reselects
            // the combo item. A mode change refreshes both radio buttons, because one mode value
            // drives both. The name and seal flag are re-raised under identical names. Other
            // property names are ignored.
            switch (i_args.PropertyName)
            {
                case CDtAnnotationSystemSettingsModel.PROPERTY_NAME_RESOLUTION_OF_SNIPPED_IMAGE:
                    this.selectComboboxItem(this.m_annotationSystemSettingsModel.ResolutionOfSnippedImage);
                    break;
                case CDtAnnotationSystemSettingsModel.PROPERTY_NAME_AUTHOR_MODE:
                    this.NotifyPropertyChanged(
                        PROPERTY_NAME_LOGON_NAME_RADIOBUTTON_IS_CHECKED);
                    this.NotifyPropertyChanged(
                        PROPERTY_NAME_SETTING_AUTHOR_RADIOBUTTON_IS_CHECKED);
                    break;
                case CDtAnnotationSystemSettingsModel.PROPERTY_NAME_AUTHOR_NAME:
                    this.NotifyPropertyChanged(
                        PROPERTY_NAME_AUTHOR_NAME);
                    break;
                case CDtAnnotationSystemSettingsModel.PROPERTY_NAME_FIXED_SEAL_SIZE:
                    this.NotifyPropertyChanged(
                        PROPERTY_NAME_FIXED_SEAL_SIZE);
                    break;
            }
        }
        #endregion
    }
}
