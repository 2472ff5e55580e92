/*
 * Exposes general import settings to the UI. Three radio booleans all map onto the model's single
 * writer import mode, two check boxes pass straight through to the model, and a paper combo box is
 * filled from CDtImportImageConfiguration.GetPaperItems. Selection flows both ways: choosing an
 * item writes its paper object into the model's ImportPaperID. When the model reports an
 * ImportPaperID change, the matching item is looked up and selected again. The constructor's
 * subscription to the model's PropertyChanged drives that return path and the radio refresh; the
 * combo items are built lazily on the first read of PaperComboBoxItems.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Model;
using System.Reflection;
using System.Globalization;

namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel
{
    using CDtDefines = Selnevel.elroVo.Common.SystemSettings.Common.CDtDefines;
    /// <summary>
    /// ビューモデルクラス
    /// </summary>
    class CDtGeneralImportViewModel : ViewModelBase, IViewModelInterFace
    {
        #region 定数

        /// <summary>
        /// プロパティ名
        /// </summary>
        public const String PREPERTY_NAME_BINDER_RADIOBUTTON_IS_CHECKED = "BinderRadioButtonIsChecked";   // プロパティ名(取込時書誌情報を使う)

        public const String PREPERTY_NAME_BROWSER_RADIOBUTTON_IS_CHECKED = "BrowserRadioButtonIsChecked"; // プロパティ名(タイトルファイルを使用する)

        public const String PREPERTY_NAME_SELECT_RADIOBUTTON_IS_CHECKED = "SelectRadioButtonIsChecked"; // プロパティ名(型を指定して取り込む)



        public const String PROPERTY_NAME_EXTRACT_ATTACHMENT_IS_CHECKED = "ExtractAttachmentsIsChecked"; // プロパティ名（ファイル添付を展開する）
        public const String PROPERTY_NAME_ATTACHMENT_NEW_CHAPTER_IS_CHECKED = "AttachmentNewChapterIsChecked";  // プロパティ名(添付ファイル毎にチャプターを作成する)
        public const String PREPERTY_NAME_PAPER_COMBOBOX_ITEMS = "PaperComboBoxItems";
        public const String PREPERTY_NAME_SELECTED_ITEM = "SelectedItem";

        #endregion

        #region メンバ変数

        /// <summary>
        /// 一般設定　取込情報の情報モデル
        /// </summary>
        private CDtGeneralImportModel _generalImportModel;
        /// <summary>
        /// 一般設定　取込用紙情報コンボボックスアイテム
        /// </summary>
        ///<remarks> インポート設定余白に「簡易編集 取込時用紙情報を使う」を</remarks>
        private ObservableCollection<CDtListItemViewModel> _paperComboBoxItems;
        /// <summary>
        /// 取込時の余白情報
        /// </summary>
        ///<remarks> インポート設定余白に「簡易編集 取込時書誌情報を使う」を</remarks>
        private CDtListItemViewModel _selectedItem;
         
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_model">一般設定　取込の情報モデル</param>
        public CDtGeneralImportViewModel(CDtGeneralImportModel i_model)
        {
            _generalImportModel = i_model;
            _generalImportModel.PropertyChanged += new PropertyChangedEventHandler(generalImportModel_PropertyChanged);
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 取込時書誌情報を使うラジオボタン
        /// </summary>
        public Boolean BinderRadioButtonIsChecked
        {
            // Each of the three radio getters compares against one mode, so exactly one is true
            // for these three values; a mode outside them leaves all three unchecked.
            get { return _generalImportModel.WriterImportMode == DtWriterImportMode.Binder; }
            set
            {
                // False is ignored, so only the button being checked writes the mode; the other
                // two refresh through the WriterImportMode case of the PropertyChanged handler.
                if (true == value)
                {
                    _generalImportModel.WriterImportMode = DtWriterImportMode.Binder;
                }
            }
        }

        /// <summary>
        /// ライタタイトルを使うラジオボタン
        /// </summary>
        public Boolean BrowserRadioButtonIsChecked
        {
            get { return _generalImportModel.WriterImportMode == DtWriterImportMode.Browser; }
            set
            {
                if (true == value)
                {
                    _generalImportModel.WriterImportMode = DtWriterImportMode.Browser;
                }
            }
        }

        /// <summary>
        /// 型を指定して取り込むチェックボックス
        /// </summary>
        public Boolean SelectRadioButtonIsChecked
        {
            get { return _generalImportModel.WriterImportMode == DtWriterImportMode.Select; }
            set
            {
                if (true == value)
                {
                    _generalImportModel.WriterImportMode = DtWriterImportMode.Select;
                }
            }
        }

        /// <summary>
        /// ファイル添付を展開する
        /// </summary>
        public Boolean ExtractAttachmentsIsChecked
        {
            get { return _generalImportModel.ExtractAttachments; }
            set
            {
                _generalImportModel.ExtractAttachments = value;
            }
        }

        /// <summary>
        /// 添付ファイル毎にチャプターを作成する
        /// </summary>
        public Boolean AttachmentNewChapterIsChecked
        {
            get { return _generalImportModel.AttachmentNewChapter; }
            set
            {
                _generalImportModel.AttachmentNewChapter = value;
            }
        }

        /// <summary>
        /// 取込時用紙情報コンボボックスアイテム
        /// </summary>
        public ObservableCollection<CDtListItemViewModel> PaperComboBoxItems
        {
            get
            {
                // Built lazily on first read. If building fails, the field is left null, so this
                // read returns null and the next read tries again.
                if (null == _paperComboBoxItems)
                    initializePaperComboBoxItems();

                return _paperComboBoxItems;
            }
        }
        
        /// <summary>
        /// コンボボックス余白 文字列
        /// </summary>
        ///<remarks> インポート設定余白</remarks>
        public CDtListItemViewModel SelectedItem
        {
            get { return _selectedItem; }
            set { 
                // Null is rejected, and an item equal to the current one is ignored, so
                // reselecting the same paper raises no notification and does not rewrite the
                // model. For example, a selection writes ImportPaperID, the model's change event
                // leads selectComboboxItem back here with the already selected item, and this
                // check stops the round trip.
                if (null != value && (null == _selectedItem  || !_selectedItem.Equals(value)) )  
                {
                    _selectedItem = value;
                    NotifyPropertyChanged(PREPERTY_NAME_SELECTED_ITEM);
                    // The item's Content is the CDtImportPaper stored by
                    // initializePaperComboBoxItems; the as cast yields null for any other content.
                    _generalImportModel.ImportPaperID = _selectedItem.Content as CDtImportPaper;
                }
            }
        }

        /// <summary>
        /// エディションを返します
        /// </summary>
        public bool IsStandardEdition
        {
            get { return _generalImportModel.IsStandardEdition; }
        }

        /// <summary>
        /// インスタンスの全要素を文字列表現にして返します
        /// </summary>
        /// <returns>全要素の文字列表現</returns>
        public override string ToString()
        {
            // Reading PaperComboBoxItems here builds the combo items if they have not been built
            // yet.
            return String.Format(CultureInfo.CurrentCulture, "Base: {0}, BinderRadioButtonIsChecked : {1}, BrowserRadioButtonIsChecked : {2}, SelectRadioButtonIsChecked : {3}, ExtractAttachmentsIsChecked : {4}, AttachmentNewChapterIsChecked : {5}, PaperComboBoxItems : {6}, SelectedItem : {7}",
                                                             base.ToString(), BinderRadioButtonIsChecked, BrowserRadioButtonIsChecked, SelectRadioButtonIsChecked, ExtractAttachmentsIsChecked, AttachmentNewChapterIsChecked, PaperComboBoxItems, SelectedItem);
        }

        #endregion 

        #region パブリックメソッド

        /// <summary>
        /// データの有効性を検証する
        /// </summary>
        /// <returns>有効な場合はtrue、そうでない場合はfalse</returns>
        public bool IsValid()
        {
            // No checks are made; the result is always true.
            return true;
        }
        #endregion


        private void initializePaperComboBoxItems()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Clearing an existing collection instead of replacing it keeps the same instance
                // for any bound control.
                if (this._paperComboBoxItems == null)
                    this._paperComboBoxItems = new ObservableCollection<CDtListItemViewModel>();
                else
                    this._paperComboBoxItems.Clear();

                foreach (CDtImportPaper i_paper in CDtImportImageConfiguration.GetPaperItems())
                {
                    // Each paper becomes one list item: its name is the text shown, and the paper
                    // object itself is kept in Content so the selection can hand it back to the
                    // model.
                    CDtListItemViewModel viewModel = new CDtListItemViewModel();
                    viewModel.Header = i_paper.PaperName;
                    viewModel.Content = i_paper;
                    this._paperComboBoxItems.Add(viewModel);
                }

                // Runs only after all items are added, so the model's current paper can be found
                // among them; the setter it reaches writes the matched paper back to the model.
                this.selectComboboxItem(this._generalImportModel.ImportPaperID);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // Any failure drops the partly filled collection, so the getter returns null and
                // rebuilds on its next read.
                _paperComboBoxItems = null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Selects the first item whose paper equals i_paper, using the paper's Equals. If no item
        /// matches, or the items are not built yet, the current selection is left as it was.
        /// </summary>
        private void selectComboboxItem(CDtImportPaper i_paper)
        {
            if(this._paperComboBoxItems != null)
            {
                foreach (CDtListItemViewModel itr in this._paperComboBoxItems)
                {
                    if (itr.Content.Equals(i_paper))
                    {
                        this.SelectedItem = itr;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// PropertyChangedイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト（一般設定　取込の情報モデル）</param>
        /// <param name="i_args">イベント引数</param>
        private void generalImportModel_PropertyChanged(object i_sender, PropertyChangedEventArgs i_args)
        {
            switch (i_args.PropertyName)
            {
                case "WriterImportMode":
                    NotifyPropertyChanged(CDtGeneralImportViewModel.PREPERTY_NAME_BINDER_RADIOBUTTON_IS_CHECKED);
                    NotifyPropertyChanged(CDtGeneralImportViewModel.PREPERTY_NAME_BROWSER_RADIOBUTTON_IS_CHECKED);
                    NotifyPropertyChanged(CDtGeneralImportViewModel.PREPERTY_NAME_SELECT_RADIOBUTTON_IS_CHECKED);
                    break;
                // Keeps the combo box selection in step with a paper set on the model by other
                // code.
                case "ImportPaperID":
                    this.selectComboboxItem(this._generalImportModel.ImportPaperID);
                    break;
            }

        }
    }
}
