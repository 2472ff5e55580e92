/*
 * Backs the property pane. It owns a DB pane view model and an object pallet view model, both
 * built from the shared editor status view model, and keeps the DB pane's maximum height in step
 * with the pane's size. The view raises LoadedCommand first, which reads the splitter height
 * resource and computes the maximum; each SizeChangedCommand then recomputes it from the pane's
 * current ActualHeight. The delete, cut, copy and select-all field commands are not created here
 * but assigned from outside. Dispose disposes the object pallet view model and drops both child
 * references.
 */
using System;
using System.Windows;
using System.Windows.Input;

using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Command;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.View;
using System.ComponentModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using System.Windows.Controls;

using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.Editor.Variable.VariableLib;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    /// <summary>
    /// クラス：プロパティペインのビューモデル
    /// </summary>
    public class CDtPropertyPaneViewModel : CDtViewModelBase, IDisposable
    {
        /// <summary>
        /// Field
        /// </summary>
        private bool m_disposed = false;
        /// <summary>
        /// Splitter height read from the pane's resources in loadedExecute; it stays 0 until then,
        /// so a size change handled earlier subtracts nothing.
        /// </summary>
        private double m_objectPalletGridSplitterHeight;

        #region fields

        /// <summary>
        /// エディター状態管理ビューモデル：Field
        /// </summary>
        private CDtVariableStatusViewModel _variableStatusViewModel;

        /// <summary>
        /// ファイル管理ペーン：Field
        /// </summary>
        private CDtDBPaneViewModel _dbPaneViewModel;
        /// <summary>
        /// Created with the DB pane view model in the constructor; it is the only child that
        /// Dispose disposes.
        /// </summary>
        private CDtObjectpalletViewModel _objectpalletViewModel;

        /// <summary>
        /// DB ペーンの表示エリアを表す値 (値を用いて Height を設定)
        /// </summary>
        private GridLength _dbPaneHeight;

        /// <summary>
        /// DB ペーンの表示可能最大エリアを表す値 (最低限のサイズを差し引いた値で計算)
        /// </summary>
        private double _dbPaneMaxHeight;

        /// <summary>
        /// ロードイベントのコマンドの処理
        /// </summary>
        private CDtIntegrateRelayCommand _loadedCommand;

        /// <summary>
        /// サイズ変更イベントのコマンドの処理
        /// </summary>
        private CDtIntegrateRelayCommand _sizeChangedCommand;

        /// <summary>
        /// フィールド削除コマンドの処理Field
        /// </summary>
        private CDtIntegrateRelayCommand _DeleteFieldCommand;

        /// <summary>
        /// フィールド切り取りコマンドの処理Field
        /// </summary>
        private CDtIntegrateRelayCommand _CutFieldCommand;

        /// <summary>
        /// フィールドコピーコマンドの処理Field
        /// </summary>
        private CDtIntegrateRelayCommand _CopyFieldCommand;

        /// <summary>
        /// 全てのフィールドの選択Field
        /// </summary>
        private CDtIntegrateRelayCommand _SelectAllFieldCommand;

        #endregion

        #region properties

        #region プロパティ：エディター状態管理ビューモデル

        /// <summary>
        /// プロパティ：VariableStatusViewModel
        /// </summary>
        public CDtVariableStatusViewModel VariableStatusViewModel
        {
            get
            {
                return _variableStatusViewModel;
            }
            private set
            {
                // Notifies only when a different instance is assigned; the setter is private, so
                // only the constructor sets it.
                if (!object.ReferenceEquals(_variableStatusViewModel, value))
                {
                    _variableStatusViewModel = value;
                    NotifyPropertyChanged("VariableStatusViewModel");
                }
            }
        }

        #endregion // プロパティ：エディター状態管理ビューモデル

        #region プロパティ： ファイル管理ペーン

        /// <summary>
        /// プロパティ：DBPaneViewModel
        /// </summary>
        public CDtDBPaneViewModel DBPaneViewModel
        {
            get
            {
                return _dbPaneViewModel;
            }
        }
        public CDtObjectpalletViewModel ObjectpalletViewModel
        {
            get
            {
                return _objectpalletViewModel;
            }
        }

        #endregion // プロパティ： ファイル管理ペーン

        #region プロパティ：DB ペーンの表示エリアを表す値 (DBPaneHeight)

        /// <summary>
        /// プロパティ：DBPaneHeight
        /// </summary>
        public GridLength DBPaneHeight
        {
            get
            {
                return _dbPaneHeight;
            }

            set
            {
                // GridLength compares by value and unit type, so assigning an equal length raises
                // no notification.
                if (_dbPaneHeight != value)
                {
                    _dbPaneHeight = value;
                    NotifyPropertyChanged("DBPaneHeight");
                }
            }
        }

        #endregion // プロパティ：DB ペーンの表示エリアを表す値 (DBPaneHeight)

        #region プロパティ：DB ペーンの表示可能最大エリアを表す値 (DBPaneMaxHeight)

        /// <summary>
        /// プロパティ：DBPaneMaxHeight
        /// </summary>
        public double DBPaneMaxHeight
        {
            get
            {
                return _dbPaneMaxHeight;
            }

            set
            {
                // Recalculating to the same height on a resize raises no notification, because
                // equal doubles are skipped.
                if (_dbPaneMaxHeight != value)
                {
                    _dbPaneMaxHeight = value;
                    NotifyPropertyChanged("DBPaneMaxHeight");
                }
            }
        }

        #endregion // プロパティ：DB ペーンの表示可能最大エリアを表す値 (DBPaneMaxHeight)

        #region プロパティ：LoadedCommand

        /// <summary>
        /// プロパティ：LoadedCommand
        /// </summary>
        public ICommand LoadedCommand
        {
            get
            {
                // Created on first access and reused for every later binding to this property.
                if (_loadedCommand == null)
                {
                    _loadedCommand = new CDtIntegrateRelayCommand(this.loadedExecute, false);
                }

                return _loadedCommand;
            }
        }

        /// <summary>
        /// Load イベント処理
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void loadedExecute(object i_parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                                 "i_parameter={0}",
                                                                 i_parameter);

                // The command parameter is expected to be the CDtPropertyPane that raised the
                // Loaded event.
                var variablePropertyPane = i_parameter as CDtPropertyPane;

                // The unboxing cast needs the resource to exist and be a double; otherwise the
                // cast throws. The value is kept for later size changes.
                m_objectPalletGridSplitterHeight = (double)variablePropertyPane.TryFindResource("ObjectPalletGridSplitterHeight");
                // The maximum is computed only after the splitter height is known.
                setDBPaneMaxHeight(variablePropertyPane);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                               null);
            }
        }

        #endregion // プロパティ：LoadedCommand

        #region プロパティ：SizeChangedCommand

        /// <summary>
        /// プロパティ：SizeChangedCommand
        /// </summary>
        public ICommand SizeChangedCommand
        {
            get
            {
                if (_sizeChangedCommand == null)
                {
                    _sizeChangedCommand = new CDtIntegrateRelayCommand(this.sizeChangedExecute, false);
                }

                return _sizeChangedCommand;
            }
        }

        /// <summary>
        /// SizeChangedCommand イベント処理
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void sizeChangedExecute(object i_parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                                 "i_parameter={0}",
                                                                 i_parameter);

                // A parameter that is not a CDtPropertyPane becomes null and takes the fallback
                // path in setDBPaneMaxHeight.
                setDBPaneMaxHeight(i_parameter as CDtPropertyPane);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                               null);
            }
        }

        #endregion // プロパティ：SizeChangedCommand

        /// <summary>
        /// DB ペーンの表示可能最大エリアを設定する
        /// </summary>
        /// <param name="i_variablePropertyPane"></param>
        private void setDBPaneMaxHeight(CDtPropertyPane i_variablePropertyPane)
        {
            // Without a pane there is no height to measure, so the error is logged instead of
            // thrown and the work pane's scroll viewer height is used.
            if (i_variablePropertyPane == null)
            {
                CDtVariableEditorDefines.Logger.LogErrorException(new ArgumentNullException("i_variablePropertyPane"));
                DBPaneMaxHeight = VariableStatusViewModel.CommonStatusViewModel.ManuscriptWorkPaneViewModel.ScrollViewerHeight;
                return;
            }
            // Leaves room for the splitter: a pane 600 high with a splitter 5 high gives a maximum
            // of 595.
            DBPaneMaxHeight = i_variablePropertyPane.ActualHeight - m_objectPalletGridSplitterHeight;
        }

        #region DeleteFieldCommand 【フィールド削除】
        /// <summary>
        /// DeleteFieldCommand 【フィールド削除】
        /// </summary>
        public ICommand DeleteFieldCommand
        {
            get
            {
                return _DeleteFieldCommand;
            }

            set
            {
                // Stored through an as cast, so an ICommand that is not a CDtIntegrateRelayCommand
                // is kept as null; no change notification is raised.
                _DeleteFieldCommand = value as CDtIntegrateRelayCommand;
            }
        }

        #endregion // プロパティ：DeleteFieldCommand

        #region プロパティ：CutFieldCommand 【フィールド切り取り】
        /// <summary>
        /// プロパティ：CutFieldCommand 【フィールド切り取り】
        /// </summary>
        public ICommand CutFieldCommand
        {
            get
            {
                return _CutFieldCommand;
            }

            set
            {
                // Same storage rule as DeleteFieldCommand: other ICommand types become null and no
                // notification is raised.
                _CutFieldCommand = value as CDtIntegrateRelayCommand;
            }
        }

        #endregion // プロパティ：CutFieldCommand

        #region プロパティ：CopyFieldCommand:【フィールド・コピー】
        /// <summary>
        /// プロパティ：CopyFieldCommand【フィールド・コピー】
        /// </summary>
        public ICommand CopyFieldCommand
        {
            get
            {
                return _CopyFieldCommand;
            }

            set
            {
                // Same storage rule as DeleteFieldCommand: other ICommand types become null and no
                // notification is raised.
                _CopyFieldCommand = value as CDtIntegrateRelayCommand;
            }
        }

        #endregion // プロパティ：CopyFieldCommand

        #region プロパティ：SelectAllFieldCommand:【全フィールド選択】
        /// <summary>
        /// プロパティ：SelectAllFieldCommand【全フィールド選択】
        /// </summary>
        public ICommand SelectAllFieldCommand
        {

            get
            {
                return _SelectAllFieldCommand;
            }

            set
            {
                // Same storage rule as DeleteFieldCommand: other ICommand types become null and no
                // notification is raised.
                _SelectAllFieldCommand = value as CDtIntegrateRelayCommand;
            }
        }
        #endregion // プロパティ：SelectAllFieldCommand

        #endregion // properties


        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        private CDtPropertyPaneViewModel()
        {
            // Do Nothing
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_variableStatusViewModel">エディター状態管理</param>
        internal CDtPropertyPaneViewModel(CDtVariableStatusViewModel i_variableStatusViewModel)
        {
            // Assigned first, because both child view models are built from this property just
            // below.
            VariableStatusViewModel = i_variableStatusViewModel;

            // The DB pane and object pallet view models share one status view model instance with
            // this pane.
            _dbPaneViewModel = new CDtDBPaneViewModel(VariableStatusViewModel);
            _objectpalletViewModel = new CDtObjectpalletViewModel(VariableStatusViewModel);
        }
        #endregion // constructors

        #region IDisposable メンバ

        public void Dispose()
        {
            // Runs the managed cleanup, then suppresses finalization for this instance.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool i_isDisposing)
        {
            // After a disposing call has finished, later calls return here, so the object pallet
            // view model is disposed at most once.
            if (m_disposed)
            {
                return;
            }

            if (i_isDisposing)
            {
                if (_dbPaneViewModel != null)
                {
                    // The DB pane view model is only released here, not disposed.
                    _dbPaneViewModel = null;
                }

                if (_objectpalletViewModel != null)
                {
                    // Disposed before its reference is cleared, so its own resources are freed.
                    _objectpalletViewModel.Dispose();
                    _objectpalletViewModel = null;
                }

                // Set only on the disposing path, so a call with false leaves the instance able to
                // run its cleanup later.
                m_disposed = true;
            }
        }

        #endregion
    }
}
