/*
 * Builds the list of scan storage formats the user can pick from and tracks which one is selected,
 * exposing the choice both as an item and as a bare format value. The constructor fixes the list
 * contents once: Tiff, multi-page Tiff and Jpeg are always added, while searchable PDF, Word and
 * Excel are added only when their feature data reports them enabled. The same three flags decide
 * whether the detail-setting area is visible. IsDetailSetting combines that visibility with the
 * current selection, so every selection change also raises a notification for it. Setting the
 * format value looks the matching item up in the list and goes through the item setter.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Scan.Twain;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.CommonUI.SettingDialog;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// スキャン時のデータ保存設定ダイアログ　ViewModel
    /// </summary>
    public class CDtScanSettingDialogViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// スキャンデータ保存形式リスト
        /// </summary>
        private ObservableCollection<CDtScanStorageViewModel> m_storageList = null;

        /// <summary>
        /// スキャンデータ保存形式リスト
        /// </summary>
        public ObservableCollection<CDtScanStorageViewModel> StorageList
        {
            get
            {
                return m_storageList;
            }
        }

        /// <summary>
        /// 選択しているスキャンデータ保存形式
        /// </summary>
        private CDtScanStorageViewModel m_selectedtScanStorage = null;

        /// <summary>
        ///　選択しているスキャンデータ保存形式
        /// </summary>
        public CDtScanStorageViewModel SelectedtScanStorage
        {
            get
            {
                return m_selectedtScanStorage;
            }

            set
            {
                // Null is ignored, so once something is selected the selection can never go back
                // to nothing; assigning the item already selected raises no events.
                if (m_selectedtScanStorage != value && value != null)
                {
                    m_selectedtScanStorage = value;
                    NotifyPropertyChanged("SelectedtScanStorage");
                    // IsDetailSetting has no backing field and depends on the selection, so
                    // bindings to it are told here to read it again.
                    NotifyPropertyChanged("IsDetailSetting");
                }
            }
        }

        /// <summary>
        /// 選択しているスキャンデータ保存形式
        /// </summary>
        public DtStorageFormatType SelectedtStorageFormatType
        {
            get
            {
                // With no item selected, which is the state right after construction, the getter
                // yields the enum's default value instead of failing.
                DtStorageFormatType storageFormatType = default(DtStorageFormatType);

                CDtScanStorageViewModel scanStorage = SelectedtScanStorage;

                if (scanStorage != null)
                {
                    storageFormatType = scanStorage.FormatType;
                }

                return storageFormatType;
            }

            set
            {
                CDtScanStorageViewModel scanStorage;

                if (m_storageList != null)
                {
                    // The constructor adds each format at most once, so SingleOrDefault finds one
                    // match or none; a format left out because its feature is disabled, such as
                    // Word, finds nothing.
                    scanStorage = m_storageList.Where(x => x.FormatType == value).SingleOrDefault();

                    // When no item matches, the current selection stays as it was.
                    if (scanStorage != null)
                    {
                        SelectedtScanStorage = scanStorage;
                    }
                }
            }
        }

        /// <summary>
        /// 詳細設定表示状態
        /// </summary>
        public Visibility IsVisibleDetailSetting { get; private set; }

        /// <summary>
        /// 押下可否制御プロパティ
        /// </summary>
        public bool IsDetailSetting
        {
            get
            {
                // Example: with only Word enabled the area is visible, so selecting Jpeg gives
                // false and selecting Word gives true; with none of the three enabled the result
                // is false whatever is selected.
                if (Visibility.Visible.Equals(IsVisibleDetailSetting))
                {
                    var formatType = SelectedtStorageFormatType;

                    if (DtStorageFormatType.SPdf.Equals(formatType) ||
                        DtStorageFormatType.Word.Equals(formatType) ||
                        DtStorageFormatType.Excel.Equals(formatType))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// プロパティーの値が変更された時に発生するイベント
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティーの値が変更された時に発生するイベント
        /// </summary>
        /// <param name="i_info">変更されたプロパティ名</param>
        protected void NotifyPropertyChanged(string i_info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(i_info));
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        [System.CLSCompliant(false)]
        public CDtScanSettingDialogViewModel()
        {
            // Items are added in a fixed order, which is the order of StorageList; the optional
            // formats sit between the fixed ones instead of being appended at the end.
            m_storageList = new ObservableCollection<CDtScanStorageViewModel>();
            m_storageList.Add(new CDtScanStorageViewModel(CDtBrowserLocalizeData.Instance.GetProperty("GL_SCN_0001_0030"), DtStorageFormatType.Tiff));
            m_storageList.Add(new CDtScanStorageViewModel(CDtBrowserLocalizeData.Instance.GetProperty("GL_SCN_0001_0032"), DtStorageFormatType.MultiPageTiff));

            if (CDtSearchablePdfData.Instance.IsEnabled == true)
            {
                m_storageList.Add(new CDtScanStorageViewModel(CDtBrowserLocalizeData.Instance.GetProperty("GL_SCN_0001_0043"), DtStorageFormatType.SPdf));
            }

            m_storageList.Add(new CDtScanStorageViewModel(CDtBrowserLocalizeData.Instance.GetProperty("GL_SCN_0001_0033"), DtStorageFormatType.Jpeg));

            if (CDtOOXMLData.Instance.IsEnabledWord == true)
            {
                m_storageList.Add(new CDtScanStorageViewModel(CDtBrowserLocalizeData.Instance.GetProperty("GL_SCN_0001_0044"), DtStorageFormatType.Word));
            }

            if (CDtOOXMLData.Instance.IsEnabledExcel == true)
            {
                m_storageList.Add(new CDtScanStorageViewModel(CDtBrowserLocalizeData.Instance.GetProperty("GL_SCN_0001_0045"), DtStorageFormatType.Excel));
            }

            // Visible exactly when at least one of the formats that IsDetailSetting accepts can be
            // in the list.
            if ((CDtSearchablePdfData.Instance.IsEnabled == true) || (CDtOOXMLData.Instance.IsEnabledWord == true) || (CDtOOXMLData.Instance.IsEnabledExcel == true))
            {
                IsVisibleDetailSetting = Visibility.Visible;
            }
            else
            {
                IsVisibleDetailSetting = Visibility.Collapsed;
            }
        }
    }

    /// <summary>
    /// 保存形式ViewModel
    /// </summary>
    public class CDtScanStorageViewModel
    {
        /// <summary>
        /// 選択する文字列
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// 保存形式
        /// </summary>
        public DtStorageFormatType FormatType { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_typeName">文字列</param>
        /// <param name="i_formatType">保存形式</param>
        [System.CLSCompliant(false)]
        public CDtScanStorageViewModel(string i_typeName, DtStorageFormatType i_formatType)
        {
            // Plain pair of the display text, taken from the localized data, and the format it
            // stands for.
            this.TypeName = i_typeName;
            this.FormatType = i_formatType;
        }
    }
}
