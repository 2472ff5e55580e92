using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
    /// <summary>
    /// SignatureRibbonControl 用の ViewModel クラスです。
    /// </summary>
    internal class CDtSignatureRibbonTabViewModel : CDtViewModelBase, IDtRibbonTabViewModel, IDisposable
    {
        /// <summary>
        /// Dispose flag
        /// </summary>
        bool m_disposed;

        #region "フィールド"

        /// <summary>
        /// フィールド：「サイン意思確認」モーダルタブのリボンタブ ID を持つフィールド
        /// </summary>
        private string _ribbonTabID;

        /// <summary>
        /// フィールド：「サイン意思確認」モーダルタブの現在の visibility 状態を持つフィールド
        /// </summary>
        private bool _isVisible;

        /// <summary>
        /// フィールド：「サイン意思確認」モーダルタブを構成するすべてのリボングループを保持しておくコレクションを保持するフィールド
        /// </summary>
        private ObservableCollection<RibbonGroup> _ribbonGroupList;

        /// <summary>
        /// フィールド：「サイン意思確認」モーダルタブにおいて使用するリソースを保持するフィールド
        /// </summary>
        private ResourceDictionary _ribbonTabResource;

        /// <summary>
        /// フィールド：作業ペイン操作を行う ViewModel を保持するフィールド
        /// </summary>
        private CDtPrepareWorkPaneOperationViewModel _prepareWorkPaneOperationViewModel;

        /// <summary>
        /// フィールド：各種状態を保持する ViewModel を保持するフィールド
        /// </summary>
        private CDtAnnotationStatusViewModel _statusViewModel;

        /// <summary>
        /// RelayCommand for SignatureModeModalTabClose
        /// </summary>
        private CDtIntegrateRelayCommand _signatureModeModalTabCloseCommand;

        #endregion

        #region "プロパティ"

        /// <summary>
        /// プロパティ：「サイン意思確認」モーダルタブのリボンタブ ID を取得・設定するプロパティ
        /// </summary>
        public string RibbonTabID
        {
            // This is a plain property with no change notification, unlike the view model
            // properties below; IsVisible is the same.
            get { return _ribbonTabID; }
            set { _ribbonTabID = value; }
        }

        /// <summary>
        /// プロパティ：「サイン意思確認」モーダルタブの visibility 状態を取得・設定するプロパティ
        /// </summary>
        /// <value>true はモーダルが visible 状態を、false は hidden 状態を表す</value>
        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }

        /// <summary>
        /// プロパティ：「サイン意思確認」モーダルタブを構成するすべてのリボングループを保持しておくコレクションを取得するプロパティ
        /// </summary>
        public ObservableCollection<RibbonGroup> RibbonGroupList
        {
            get
            {
                if(_ribbonGroupList == null)
                {
                    // The list is built once from the tab resources, so SetRibbonTabResource must
                    // be called before the first read. A key that is missing or not a RibbonGroup
                    // leaves a null entry. Later resource changes do not rebuild the list.
                    _ribbonGroupList = new ObservableCollection<RibbonGroup>(){ RibbonTabResource["Signature_GROUP_SIGNATURE"] as RibbonGroup,
                                                                                RibbonTabResource["Signature_GROUP_SIGNATURE_CLOSE"] as RibbonGroup};
                }
                return _ribbonGroupList;
            }
        }

        /// <summary>
        /// プロパティ：「サイン意思確認」モーダルタブにおいて使用するリソースを取得するプロパティ
        /// </summary>
        public ResourceDictionary RibbonTabResource
        {
            get { return _ribbonTabResource; }
        }

        /// <summary>
        /// Getter and setter Prepare work pane operation viewmodel
        /// </summary>
        public CDtPrepareWorkPaneOperationViewModel PrepareWorkPaneOperationViewModel
        {
            get
            {
                return _prepareWorkPaneOperationViewModel;
            }
            set
            {
                if (_prepareWorkPaneOperationViewModel != value)
                {
                    _prepareWorkPaneOperationViewModel = value;

                    NotifyPropertyChanged("PrepareWorkPaneOperationViewModel");
                }
            }
        }

        /// <summary>
        /// Getter and setter Annotation status viewmodel
        /// </summary>
        public CDtAnnotationStatusViewModel AnnotationStatusViewModel
        {
            get
            {
                return _statusViewModel;
            }
            set
            {
                if (_statusViewModel != value)
                {
                    _statusViewModel = value;

                    NotifyPropertyChanged("AnnotationStatusViewModel");
                }
            }
        }

        #endregion "プロパティ"

        #region "コンストラクタ・デストラクタ"

        /// <summary>
        /// プライベートコンストラクタ
        /// </summary>
        private CDtSignatureRibbonTabViewModel( )
            : base( )
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_statusViewModel">各種状態を保持する ViewModel</param>
        public CDtSignatureRibbonTabViewModel( CDtAnnotationStatusViewModel i_statusViewModel )
            : this( )
        {
            try
            {
                // The status view model is logged with all its public property names through
                // MakeToString. A null argument logs null.
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_statusViewModel = {0}", i_statusViewModel==null? null : CDtUtility.MakeToString(i_statusViewModel, i_statusViewModel.GetType().GetProperties().Select(x=>x.Name).ToList()));
                AnnotationStatusViewModel = i_statusViewModel;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion "コンストラクタ・デストラクタ"

        #region "公開メソッド・イベントハンドラ"

        /// <summary>SignatureModeModalTabClose RelayCommand</summary>
        public ICommand SignatureModeModalTabCloseCommand
        {
            get
            {
                if (_signatureModeModalTabCloseCommand == null)
                {
                    // The command is built once, on the first read. That read needs
                    // AnnotationStatusViewModel to be set, and ParameterForRelayCommandCanExecute
                    // is taken from it at that moment.
                    _signatureModeModalTabCloseCommand = new CDtIntegrateRelayCommand(signatureModeModalTabCloseExecute, canCloseSignatureModeModalTabExecute,
                                                                                      AnnotationStatusViewModel.ParameterForRelayCommandCanExecute);
                }
                return _signatureModeModalTabCloseCommand;
            }
        }

        /// <summary>
        /// signatureModeModalTabClose Command Execute
        /// </summary>
        /// <param name="i_parameter">Parameter</param>
        private void signatureModeModalTabCloseExecute(object i_parameter)
        {
            // None means no confirmation was needed, the user chose No, or the dialog returned
            // something other than Yes, No or Cancel; all of these close the mode. After Yes, the
            // mode closes only when SettledTemporarySignature reports Success. Any other result,
            // including Cancel from the dialog, keeps signature mode open.
            DtSettledSignatureResult settlementDtSignatureResult = DtSettledSignatureResult.None;

            // If there is a signature information that has not been confirmed, show the confirm dialog.
            if (AnnotationStatusViewModel.CurrentEditMode == Common.DtEditMode.SelectTemporarySignature)
            {
                //　Show the confirm message.
                Library.UI.DtMessageResult settlementConfirmResult = CDtShowMessageBox.ShowMessageBox("MG_ANO_0139", string.Empty);

                // User select Yes in the settlement confirm message window.
                if (settlementConfirmResult == Library.UI.DtMessageResult.Yes)
                {
                    // The result returned here decides below whether the mode closes.
                    settlementDtSignatureResult = AnnotationStatusViewModel.SignatureEdit.SettledTemporarySignature();
                }
                // User select No in the settlement confirm message window.
                else if (settlementConfirmResult == Library.UI.DtMessageResult.No)
                {
                    //　Delete the signature information that has not been confirmed.
                    AnnotationStatusViewModel.SignatureEdit.DeleteTemporaryESeal();
                }
                // User select Cancel in the settlement confirm message window.
                else if (settlementConfirmResult == Library.UI.DtMessageResult.Cancel)
                {
                    // Exit and stay in signature settlement mode.
                    settlementDtSignatureResult = DtSettledSignatureResult.Cancel;
                }
            }

            // If the settlement of signature information was successful, terminate the signature settlement mode.
            if ((settlementDtSignatureResult == DtSettledSignatureResult.None) || (settlementDtSignatureResult == DtSettledSignatureResult.Success))
            {
                _statusViewModel.CloseSignatureMode();
            }
        }

        /// <summary>
        /// canSignatureModeModalTabClose Command Execute
        /// </summary>
        /// <param name="i_parameter">Parameter</param>
        /// <returns>Command Excute possible status</returns>
        private bool canCloseSignatureModeModalTabExecute(object i_parameter)
        {
            bool result = false;
            // Closing is disabled when there is no status view model or
            // Common.CanEditPageWithoutModeStatus() is false. Only then is CanCloseSignatureMode
            // consulted.
            if (this._statusViewModel != null && this._statusViewModel.Common.CanEditPageWithoutModeStatus())
            {
                result = this._statusViewModel.CanCloseSignatureMode();
            }
            return result;
        }

        #endregion "公開メソッド・イベントハンドラ"

        #region "Methods"

        /// <summary>
        /// Resource Dictinary Setter
        /// </summary>
        /// <param name="i_ribbonTabResource">Resource Dictinary</param>
        internal void SetRibbonTabResource(ResourceDictionary i_ribbonTabResource)
        {
            // Replacing the dictionary after RibbonGroupList has been read does not rebuild the
            // cached group list.
            _ribbonTabResource = i_ribbonTabResource;
        }

        #endregion
        #region "Destractor & Dispose"

        /// <summary>
        /// IDisposable Method Implementation
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose() existing resources.
        /// </summary>
        /// <param name="i_disposing">
        /// Indicates whether this instance is under finalization.
        /// If true, any method/property may refer to any reference type & static members.
        /// </param>
        protected virtual void Dispose(bool i_disposing)
        {
            // Only an explicit Dispose does any work, and only once. The properties are cleared
            // through their setters, so each raises a change notification.
            if (i_disposing && !m_disposed)
            {
                if (PrepareWorkPaneOperationViewModel != null)
                {
                    PrepareWorkPaneOperationViewModel = null;
                }

                if (AnnotationStatusViewModel != null)
                {
                    AnnotationStatusViewModel = null;
                }

                m_disposed = true;
            }
        }

        #endregion Destractor & Dispose
    }
}
