/*
 * Extends the thumbnail navigation base class with page-editing commands and an import-state
 * command. Rotate, copy, cut and select-all are read straight from a
 * CDtThumbnailNavigationEditPageExcutor built from the same editor parameter as the base, so the
 * executor owns their behaviour. IsImportingPropertyChangedCommand calls itemsChangeCommandExecute
 * with its parameter, but only while the thumbnail tab is current and no import is running.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// サムネイルナビゲーションのデータを表す ViewModel クラスです。
    /// </summary>
    public class CDtThumbnailNavigationViewModel : CDtThumbnailNavigationViewModelBase
    {
        /// <summary>クラス名</summary>
        private const string LOG_CLASS_NAME = "CDtThumbnailNavigationViewModel";

        #region Private Field

        /// <summary>
        /// ページ編集の処理を行うクラス
        /// </summary>
        private CDtThumbnailNavigationEditPageExcutor m_editPageExcutor;

        #endregion Private Field

        #region Private Field(RelayCommand)

        /// <summary>
        /// IsImportingプロパティ変更時に使用するコマンドを格納するフィールドを表します。
        /// </summary>
        private CDtIntegrateRelayCommand m_isImportingPropertyChangedCommand;

        #endregion Private Field(RelayCommand)

        #region Public Field(RelayCommand)

        #region RotateSelectedPagesCommand

        /// <summary>
        /// RotateSelectedPagesCommand を取得します
        /// </summary>
        public ICommand RotateSelectedPagesCommand
        {
            // Each read returns the executor's command with no caching here. An instance built
            // with the parameterless constructor has no executor, so reading any of these four
            // properties throws NullReferenceException.
            get { return m_editPageExcutor.RotateSelectedPagesCommand; }
        }

        #endregion RotateSelectedPagesCommand

        #region CopyCommand

        /// <summary>
        /// CopyCommand を取得します。
        /// </summary>
        public ICommand CopyCommand { get { return m_editPageExcutor.CopyCommand; } }

        #endregion CopyCommand

        #region CutCommand

        /// <summary>
        /// CutCommand を取得します。
        /// </summary>
        public ICommand CutCommand { get { return m_editPageExcutor.CutCommand; } }

        #endregion CutCommand

        #region SelectAllCommand

        /// <summary>
        /// SelectAllCommand を取得します。
        /// </summary>
        public ICommand SelectAllCommand { get { return m_editPageExcutor.SelectAllCommand; } }

        #endregion SelectAllCommand

        #region IsImportingPropertyChangedCommand

        /// <summary>
        /// IsImportingプロパティ変更時 で使用するコマンドを取得します。
        /// </summary>
        public ICommand IsImportingPropertyChangedCommand
        {
            get
            {
                if (this.m_isImportingPropertyChangedCommand == null)
                {
                    // Created once on first read and reused; the parameter is forwarded unchanged.
                    this.m_isImportingPropertyChangedCommand = new CDtIntegrateRelayCommand(
                        parameter => this.isImportingPropertyChangedCommandExecute(parameter));
                }
                return this.m_isImportingPropertyChangedCommand;
            }
        }

        #endregion IsImportingPropertyChangedCommand

        #endregion Public Field(RelayCommand)

        #region コンストラクタ
        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        internal CDtThumbnailNavigationViewModel()
        {
            // Only logs, so m_editPageExcutor stays null for an instance made this way.
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CDtThumbnailNavigationViewModel", null);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CDtThumbnailNavigationViewModel", null, null);
            }
        }

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        /// <param name="i_editorParameter">エディタに渡す情報</param>
        public CDtThumbnailNavigationViewModel(CDtEditorParameter i_editorParameter)
            : base(i_editorParameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CDtThumbnailNavigationViewModel", null);

                // The base constructor has already run with the same argument before this check. A
                // null parameter therefore reaches the base first, and whatever the base does with
                // it happens before this ArgumentNullException.
                if (i_editorParameter == null)
                {
                    throw new ArgumentNullException("i_editorParameter");
                }

                // The executor receives the same editor parameter as the base and is the source of
                // the four editing commands above.
                this.m_editPageExcutor = new CDtThumbnailNavigationEditPageExcutor(i_editorParameter);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CDtThumbnailNavigationViewModel", null, null);
            }
        }
        #endregion コンストラクタ
        #region プライベードメソッド

        #region ビジー状態が除去されときに
        /// <summary>
        /// ビジー状態が除去されときにください
        /// </summary>
        /// <param name="i_parameter">パラーメーター</param>
        private void isImportingPropertyChangedCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".isImportingPropertyChangedCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                // All three conditions must hold: a current navigation tab exists, it uses the
                // thumbnail style, and the import processor reports no import in progress. While
                // an import runs, or another navigation style is current, this command does
                // nothing.
                if (this.CommonStatusViewModel.InternalProperty.CurrentNavigationTabInfo != null &&
                    this.CommonStatusViewModel.InternalProperty.CurrentNavigationTabInfo.NavigationStyle == DtNavigationStyle.Thumbnail &&
                    this.CommonStatusViewModel.ImportProcessor.IsImporting == false)
                {
                    // Passes the command parameter on unchanged.
                    this.itemsChangeCommandExecute(i_parameter);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".isImportingPropertyChangedCommandExecute", null);
            }
        }

        #endregion ビジー状態が除去されときに
        #endregion プライベードメソッド
    }
}
