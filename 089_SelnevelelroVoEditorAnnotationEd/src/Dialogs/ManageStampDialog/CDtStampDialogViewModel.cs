/*
 * Runs the stamp dialog's page switching: the constructor creates one view model per stamp kind
 * and starts on the text stamp. Switching pages only repoints CurrentViewModel to one of those
 * instances, so values typed on a page stay in its instance while another is shown. The switch can
 * come from the bound command with a StampTypes name as parameter, or from code with either
 * StampTypes or DtStampStyles. Each property setter raises PropertyChanged only on a change of
 * reference, using names kept in the constants.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageStampDialog
{
    internal class CDtStampDialogViewModel : CDtViewModelBase
    {
        /// <summary>
        /// These strings are passed to NotifyPropertyChanged and must equal the property names,
        /// including BitmapStampViewMode, for bindings to refresh.
        /// </summary>
        private const string CURRENT_VIEW_MODEL = "CurrentViewModel";
        private const string DATE_SEAL_STAMP_VIEW_MODEL = "DateSealStampViewModel";
        private const string NAME_SEAL_STAMP_VIEW_MODEL = "NameSealStampViewModel";
        private const string TEXT_STAMP_VIEW_MODEL = "TextStampViewModel";
        private const string BITMAP_STAMP_VIEW_MODEL = "BitmapStampViewMode";

        /// <summary>
        /// PreviewElement raises no change notification, so bindings do not see later assignments.
        /// </summary>
        private UIElement m_previewElement;

        private CDtStampViewModelBase m_currentViewModel;
        private CDtDateSealStampViewModel m_dateSealStampViewModel;
        private CDtNameSealStampViewModel m_nameSealStampViewModel;
        private CDtTextStampViewModel m_textStampViewModel;
        private CDtBitmapStampViewModel m_bitmapStampViewModel;

        private CDtIntegrateRelayCommand _selectStampTypeCommand;

        #region プロパティー
        /// <summary>
        /// プレビューエリアの表示UIを取得/設定する
        /// </summary>
        public UIElement PreviewElement 
        {
            get { return this.m_previewElement; }
            // While the field is null, the setter first stores an empty UIElement and then stores
            // the new value when it differs by reference.
            set 
            {
                if (null == this.m_previewElement)
                {
                    this.m_previewElement = new UIElement();
                }
                if (this.m_previewElement != value)
                {
                    this.m_previewElement = value;
                }
            }
        } 

        /// <summary>
        /// 現在表示しているビュー
        /// </summary>
        public CDtStampViewModelBase CurrentViewModel
        {
            get{ return this.m_currentViewModel; }
            set
            {
                // Compares by reference and notifies only when a different instance is assigned,
                // so the page changes just once per switch.
                if (this.m_currentViewModel != value)
                {
                    this.m_currentViewModel = value;
                    this.NotifyPropertyChanged(CURRENT_VIEW_MODEL);
                }
            }
        }

        /// <summary>
        /// 日付印のビュー
        /// </summary>
        public CDtDateSealStampViewModel DateSealStampViewModel
        {
            get { return this.m_dateSealStampViewModel; }
            set
            {
                if (this.m_dateSealStampViewModel != value)
                {
                    this.m_dateSealStampViewModel = value;
                    this.NotifyPropertyChanged(DATE_SEAL_STAMP_VIEW_MODEL);
                }
            }
        }

        /// <summary>
        /// 氏名印のビュー
        /// </summary>
        public CDtNameSealStampViewModel NameSealStampViewModel
        {
            get { return this.m_nameSealStampViewModel; }
            set
            {
                if (this.m_nameSealStampViewModel != value)
                {
                    this.m_nameSealStampViewModel = value;
                    this.NotifyPropertyChanged(NAME_SEAL_STAMP_VIEW_MODEL);
                }
            }
        }

        /// <summary>
        /// テキストスタンプのビュー
        /// </summary>
        public CDtTextStampViewModel TextStampViewModel
        {
            get { return this.m_textStampViewModel; }
            set
            {
                if (this.m_textStampViewModel != value)
                {
                    this.m_textStampViewModel = value;
                    this.NotifyPropertyChanged(TEXT_STAMP_VIEW_MODEL);
                }
            }
        }

        /// <summary>
        /// 画像スタンプのビュー
        /// </summary>
        public CDtBitmapStampViewModel BitmapStampViewMode
        {
            get { return this.m_bitmapStampViewModel; }
            set
            {
                if (this.m_bitmapStampViewModel != value)
                {
                    this.m_bitmapStampViewModel = value;
                    this.NotifyPropertyChanged(BITMAP_STAMP_VIEW_MODEL);
                }
            }
        }
        #endregion プロパティー

        /// <summary>
        /// コンストラクタです
        /// </summary>
        public CDtStampDialogViewModel()
        {
            //各スタンプタイプを作成しておく
            this.DateSealStampViewModel = new CDtDateSealStampViewModel();
            // All four page view models are built up front; the type switches below reuse these
            // same instances.
            this.NameSealStampViewModel = new CDtNameSealStampViewModel();
            this.TextStampViewModel = new CDtTextStampViewModel();
            this.BitmapStampViewMode = new CDtBitmapStampViewModel();

            //デフォルトスタンプタイプを「テキストスタンプ」に設定
            this.CurrentViewModel = this.TextStampViewModel;
        }

        /// <summary>
        /// スタンプタイプ選択のコマンドです。
        /// </summary>
        public ICommand SelectStampTypeCommand
        {
            get 
            {
                if (null == this._selectStampTypeCommand)
                {
                    this._selectStampTypeCommand = new CDtIntegrateRelayCommand(this.selectStampTypeExecute);
                }
                return this._selectStampTypeCommand; 
            }
        }

        /// <summary>
        /// スタンプタイプ選択のコマンドの処理です。
        /// </summary>
        /// <param name="i_parameter">i_parameter</param>
        private void selectStampTypeExecute(object i_parameter)
        {
            // The parameter's string form is parsed as a StampTypes name; a null parameter or an
            // unknown name throws.
            StampTypes stampType = (StampTypes)Enum.Parse(typeof(StampTypes), i_parameter.ToString());
            this.SetCurrentViewModel(stampType);
        }

        /// <summary>
        /// ビューモデルセット（アプリ側の型）
        /// </summary>
        /// <param name="i_stampType"></param>
        internal void SetCurrentViewModel(StampTypes i_stampType)
        {
            // Values not listed leave the current page unchanged.
            switch (i_stampType)
            {
                case StampTypes.DateSealStamp:
                    this.CurrentViewModel = this.DateSealStampViewModel;
                    break;
                case StampTypes.NameSealStamp:
                    this.CurrentViewModel = this.NameSealStampViewModel;
                    break;
                case StampTypes.TextStamp:
                    this.CurrentViewModel = this.TextStampViewModel;
                    break;
                case StampTypes.ImageStamp:
                    this.CurrentViewModel = this.BitmapStampViewMode;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// ビューモデルセット（DM側のデータ形式）
        /// </summary>
        /// <param name="i_stampType"></param>
        internal void SetCurrentViewModel(DtStampStyles i_stampType)
        {
            // Same mapping for the document-model style enum; any other value leaves the current
            // page as it is.
            switch (i_stampType)
            {
                case DtStampStyles.Date:
                    this.CurrentViewModel = this.DateSealStampViewModel;
                    break;
                case DtStampStyles.Name:
                    this.CurrentViewModel = this.NameSealStampViewModel;
                    break;
                case DtStampStyles.Text:
                    this.CurrentViewModel = this.TextStampViewModel;
                    break;
                case DtStampStyles.Image:
                    this.CurrentViewModel = this.BitmapStampViewMode;
                    break;
            }
        }
    }
}
