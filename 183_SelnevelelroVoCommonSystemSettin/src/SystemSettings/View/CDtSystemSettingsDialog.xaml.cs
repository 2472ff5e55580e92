/*
 * Shows the system settings window as a modal dialog and lets only one copy open at a time across
 * processes, using a named mutex. The constructor loads the glossary and message resources once
 * per process and records the application type. ShowDialog takes the mutex, builds the view model
 * for that application and shows the window. When the window closes, the mutex is released and
 * unsaved changes are cancelled. After that, GetUpdatedList reports which applications were
 * changed, and Dispose disposes the view model and closes the mutex.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.Exceptions;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.SystemSettings.ViewModel;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Common.SystemSettings.SystemSettings.View
{
    using CDtDefines = Selnevel.elroVo.Common.SystemSettings.Common.CDtDefines;
    ///<summary>
    ///CDtSystemSettingsDialog.
    ///</summary>
    public partial class CDtSystemSettingsDialog : Window, IDisposable
    {
        #region 定数

        /// <summary>
        /// Named mutex, so the check covers every process on the machine, not only this one.
        /// </summary>
        private const string SYSTEMSETTINGS_MUTEX_NAME = "Selnevel.elroVo.Common.SystemSettings.SystemSettings.View.CDtSystemSettingsDialog";

        #endregion

        #region メンバ変数

        //二重起動防止用オブジェクト
        private Mutex m_Mutex;
        private CDtSystemSettingsDialogViewModel m_vm;

        /// <summary>
        /// Set by the constructor and used in ShowDialog to build the view model.
        /// </summary>
        private DtApplicationType m_ApplicationType = DtApplicationType.None;

        /// <summary>
        /// Static, so the resource dictionaries and message files are added only by the first
        /// dialog built in the process.
        /// </summary>
        private static bool needGlossary = true;

        #endregion

        #region コンストラクタ&デストラクタ

        ///<summary>
        ///コンストラクタ
        ///</summary>
        ///<param name="i_Key">アプリケーション識別子</param>
        ///<param name="i_Caption">タイトル</param>
        public CDtSystemSettingsDialog(DtApplicationType i_Key, string i_Caption)
        {
            try
            {
                //開始ログ出力
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (needGlossary)
                {
                    // 文言辞書
                    CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_system_setting.xaml");
                    CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_share.xaml");
                    CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_common.xaml");
                    CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_import_export_tool.xaml");
                    ResourceDictionary resource = Application.Current.Resources;
                    // The caption argument matters only here. It is replaced by the glossary value
                    // before it is used, and later dialogs ignore it.
                    i_Caption = resource["GL_COM_COMPANY_AND_APPNAME"] as string;

                    CDtMessageBoxHelper.LoadXml("ms_elrovo_system_settings.xml", i_Caption);
                    CDtMessageBoxHelper.LoadXml("ms_elrovo_import_export_tool.xml", i_Caption);

                    needGlossary = false;
                }

                // Saved until ShowDialog, which creates the view model with it.
                m_ApplicationType = i_Key;
                //メッセージボタンのオーナを管理ツールに設定
                CDtShowMessageBox.MessageBoxOwner = this;
            }
            finally
            {
                //終了ログ出力
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region カスタムメソッド

        #region Dispose

        ///<summary>
        ///Dispose
        ///</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ///<summary>
        ///Disposeメソッドのバックエンド。
        ///</summary>
        ///<param name = "disposing">Disposeから呼んでいればtrue</param>
        internal void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes whatever view model is bound as DataContext and then the one ShowDialog
                // created. After ShowDialog these are the same object.
                CDtSystemSettingsDialogViewModel vm = DataContext as CDtSystemSettingsDialogViewModel;
                if (vm != null)
                {
                    vm.Dispose();
                }

                if (m_vm != null)
                {
                    m_vm.Dispose();
                    m_vm = null;
                }
                DataContext = null;
                // Mutex破棄
                if (m_Mutex != null)
                {
                    // Closes the handle only. Ownership was already given up in beforeClose when
                    // the window closed.
                    m_Mutex.Close();
                    m_Mutex = null;
                }
            }
        }

        #endregion

        #region システム設定処理

        ///<summary>
        ///システム設定処理
        ///</summary>
        ///<returns>システム設定が変更されたらTrueを返却する<see cref="DialogResult"/></returns>
        public bool? ShowDialog()
        {
            // 終了処理用の参照(メモ)
            Window refCurrent = this;

            try
            {
                //開始ログ出力
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // 二重起動防止チェック
                m_Mutex = new Mutex(false, SYSTEMSETTINGS_MUTEX_NAME);
                try
                {
                    // A zero timeout tests the mutex without waiting; false means another dialog
                    // holds it.
                    if (!m_Mutex.WaitOne(0, false))
                    {
                        throw new CDtAlreadyOpenException("SSG", MethodBase.GetCurrentMethod());
                    }
                }
                catch (AbandonedMutexException)
                {
                    ///この例外は、親プロセス終了時に子プロセスが終了できなかった時のみ発生する例外
                    m_Mutex.ReleaseMutex();
                    // Catching AbandonedMutexException means the wait did acquire the mutex. It is
                    // released and taken again through a new handle so normal ownership starts
                    // over.
                    m_Mutex = new Mutex(false, SYSTEMSETTINGS_MUTEX_NAME);
                    if (!m_Mutex.WaitOne(0, false))
                    {
                        throw new CDtAlreadyOpenException("SSG", MethodBase.GetCurrentMethod());
                    }
                }

                // The window content is built only after the mutex is held, so a refused second
                // dialog never loads its XAML.
                InitializeComponent();

                m_vm = new CDtSystemSettingsDialogViewModel(m_ApplicationType);
                DataContext = m_vm;

                if (m_vm != null)
                {
                    // Initialize runs after DataContext is set, so bindings see the view model's
                    // loaded state.
                    m_vm.Initialize();
                }

                // 画面起動時の処理
                Activate();
                Focus();

                // 設定画面の表示
                refCurrent.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // refCurrent is typed as Window, so this calls WPF's modal ShowDialog and not this
                // method again; it blocks until the window closes.
                refCurrent.ShowDialog();

                // True only when the window closed with DialogResult set to true.
                return DialogResult;
            }
            catch (CDtAlreadyOpenException)
            {
                // MG_SSD_0001 is passed as both the message and the title key.
                CDtMessageBoxHelper.ShowMessageBox(Owner, false, "MG_SSD_0001", "MG_SSD_0001");

                Owner = null;
                // This thread never acquired the mutex here, so clearing the field keeps
                // beforeClose from calling ReleaseMutex on it when Close raises Closed.
                m_Mutex = null;

                // Close raises Closed, so beforeClose runs with the field already cleared.
                refCurrent.Close();
                return false;
            }
            catch (Exception)
            {
                // Ownerを未設定にしておかないと、アプリケーションが終了しなくなる
                Owner = null;
                // The field is cleared before Close, so beforeClose skips ReleaseMutex.
                m_Mutex = null;

                refCurrent.Close();
                throw;
            }
            finally
            {
                // Logged on every exit path, including the already-open case where DialogResult
                // was never set.
                CDtDefines.Logger.LogCommand(false, ToString(), "DialogResult[{0}]", DialogResult);
                //終了ログ出力
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", DialogResult);
            }
        }

        #endregion

        ///<summary>
        ///更新されたアプリケーション一覧の取得
        ///</summary>
        ///<returns>アプリケーション一覧</returns>
        public Collection<DtApplicationType> GetUpdatedList()
        {
            if (m_vm != null)
            {
                return m_vm.GetUpdateList();
            }
            // Empty when ShowDialog never built a view model or Dispose has cleared it.
            return new Collection<DtApplicationType>();
        }

        #endregion

        #region イベントメソッド

        private void Window_Closed(object sender, EventArgs e)
        {
            // Runs on the UI thread that called ShowDialog, which is the thread that owns the
            // mutex.
            beforeClose();
        }

        private void beforeClose()
        {
            // 多重起動防止Mutexを開放する
            if (m_Mutex != null)
            {
                // ReleaseMutex must be called on the owning thread. m_Mutex is null only in the
                // paths that did not take ownership.
                m_Mutex.ReleaseMutex();
            }

            if (m_vm != null && !m_vm.Saved)
            {
                // 保存済みでなければキャンセルされたという認識になるのでユニットの終了処理からCancelを呼んで保存したSystemSettingsを元ファイルへ戻す
                m_vm.Cancel();
            }
        }

        #endregion
    }
}
