/*
 * Handles the button clicks of the version download and restore dialogs. Each handler keeps the
 * logic view model given to its constructor and reads the version command parameter from that
 * model's CabinetPlugInDataManager. It passes that parameter, with the dialog window taken from
 * the clicked button's Tag, to the matching CDtSharedDocumentMenuExecuteEventHandler method. Both
 * mark the routed event handled in a finally block, so the click is consumed even when the action
 * throws.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// バージョンのダウンロードダイアログのイベントハンドラー
    /// </summary>
    public class CDtDownloadVersionEventHandlers : IDtDialogEventHandlers
    {
        /// <summary>
        /// ロジックビューモデル
        /// </summary>
        private CDtLogicViewModel m_logicViewModel = null;

        /// <summary>
        /// コンストラクター
        /// </summary>
        public CDtDownloadVersionEventHandlers()
            : base()
        {}

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        public CDtDownloadVersionEventHandlers(CDtLogicViewModel i_logicViewModel)
            : base()
        {
            // Only this constructor stores a view model; the parameterless one leaves the field
            // null.
            this.m_logicViewModel = i_logicViewModel;
        }

        /// <summary>
        /// ボタンクリックイベントハンドラー
        /// </summary>
        /// <param name="sender">イベント送信元のオブジェクト</param>
        /// <param name="e">イベント引数</param>
        public void ButtonClickEventHandler(Object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
                // The dialog window is expected in the button's Tag; a Tag that is not a Window is
                // passed on as null.
                Button button = sender as Button;
                CDtSharedDocumentMenuExecuteEventHandler.ExecuteDownloadVersion(
                    this.m_logicViewModel,
                    this.m_logicViewModel.CabinetPlugInDataManager.VersionCommandParameter,
                    button.Tag as Window);
            }
            finally
            {
                // Runs on every exit path. A null e is handed to ValidateArgument before Handled
                // is set, so the click does not bubble further.
                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<RoutedEventArgs>(e, "e");
                }
                e.Handled = true;
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }
    }
    /// <summary>
    /// バージョンの復元ダイアログのイベントハンドラー
    /// </summary>
    public class CDtRestoreVersionEventHandlers : IDtDialogEventHandlers
    {
        /// <summary>
        /// ロジックビューモデル
        /// </summary>
        private CDtLogicViewModel m_logicViewModel = null;

        /// <summary>
        /// コンストラクター
        /// </summary>
        public CDtRestoreVersionEventHandlers()
            : base()
        {}

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        public CDtRestoreVersionEventHandlers(CDtLogicViewModel i_logicViewModel)
            : base()
        {
            // Only this constructor stores a view model; the parameterless one leaves the field
            // null.
            this.m_logicViewModel = i_logicViewModel;
        }

        /// <summary>
        /// ボタンクリックイベントハンドラー
        /// </summary>
        /// <param name="sender">イベント送信元のオブジェクト</param>
        /// <param name="e">イベント引数</param>
        public void ButtonClickEventHandler(Object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                Button button = sender as Button;
                // Unlike the download handler, restore runs only when the sender is a Button whose
                // Tag is a Window; otherwise the click is just marked handled.
                if (button != null)
                {
                    Window wnd = button.Tag as Window;
                    if (wnd != null)
                    {
                        CDtSharedDocumentMenuExecuteEventHandler.ExecuteRestoreVersion(
                            this.m_logicViewModel,
                            this.m_logicViewModel.CabinetPlugInDataManager.VersionCommandParameter,
                            wnd);
                    }
                }
            }
            finally
            {
                // Same end handling as the download handler: a null e goes through
                // ValidateArgument, then the event is marked handled and the end is logged.
                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<RoutedEventArgs>(e, "e");
                }
                e.Handled = true;
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }
    }
}
