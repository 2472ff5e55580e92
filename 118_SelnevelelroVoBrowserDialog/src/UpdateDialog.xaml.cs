/*
 * Shows a waiting dialog with a file name and a cancel button while a caller-supplied
 * BackgroundWorker runs. The constructor takes a four-element object array: the file name, the
 * cancel button's enabled state, an extra click handler for that button, and the worker. When a
 * worker is present, closing is intercepted unless it comes through this class's Close method. In
 * that case the window stays open, the worker is asked to cancel and Result becomes Cancel.
 */
#region uses

using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Library.UI;

#endregion

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 削除待機ダイアログクラス
    /// </summary>
    public sealed partial class CDtUpdateDialog : CDtDialogBase
    {
        // ファイル名
        private string m_fileName;
        // bgWorkerプロパティの実体
        private BackgroundWorker m_worker;

        /// <summary>
        /// ファイル名取得/設定
        /// </summary>
        public string FileName
        {
            get
            {
                return m_fileName;
            }
            set
            {
                m_fileName = value;
                m_deleteFile.Text = m_fileName;
            }
        }
        /// <summary>
        /// キャンセルボタンプロパティ
        /// </summary>
        public Button CancelButton
        {
            get
            {
                return m_cancelButton;
            }
        }
        /// <summary>
        /// ワーカを取得する
        /// </summary>
        public BackgroundWorker Worker
        {
            get
            {
                return m_worker;
            }
            private set
            {

                m_worker = value;
            }

        }
        
        /// <summary>
        /// True until Close below runs; the closing handler copies it into e.Cancel.
        /// </summary>
        private bool m_isCloseable = true;
        /// <summary>
        /// CDtUpdateDialog コンストラクタ
        /// </summary>
        public CDtUpdateDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +MethodInfo.GetCurrentMethod().Name);

                // 共通スタイルを読み込ませる（スタイル初期化）  
                this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);  

                InitializeComponent();

                m_cancelButton.Focus();

                object[] objectArray;
                objectArray = i_dialogData != null ? i_dialogData.IndividualData as object[] : null;
                // Any other shape of data leaves the worker null, and the closing handler then
                // never blocks a close.
                if (objectArray != null && objectArray.Length == 4)
                {
                    // ファイル名のセット
                    string fileName = objectArray[0] as string;
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        FileName = fileName;
                    }

                    // ボタンが有効か無効かのセット
                    Nullable<bool> isEnable = objectArray[1] as Nullable<bool>;
                    // Reading item 1 with "as" gives null for anything but a boxed bool, which
                    // leaves the button's state from XAML.
                    if (isEnable != null)
                    {
                        // 有効か無効かのセット
                        m_cancelButton.IsEnabled = (bool)isEnable;
                    }

                    // ボタンにイベントハンドラを登録
                    RoutedEventHandler clickHandler = objectArray[2] as RoutedEventHandler;
                    // The handler is added to the button's Click event alongside any existing
                    // handlers.
                    if (clickHandler != null)
                    {
                        // ハンドラの登録
                        CancelButton.Click += clickHandler;
                    }

                    // BackGroundWorkerのセット
                    BackgroundWorker worker = objectArray[3] as BackgroundWorker;
                    if (worker != null)
                    {
                        Worker = worker;
                    }

                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// UpdateDialogを閉じる関数。
        /// </summary>
        public void Close()
        {
            // Cleared before base.Close so the closing handler lets the window go. This method
            // hides the base Close rather than overriding it, so only calls through a
            // CDtUpdateDialog reference clear the flag.
            m_isCloseable = false;
            // 基本の関数を呼びます
            base.Close();
        }
        /// <summary>
        /// ウィンドウを閉じる前に実行されるイベントハンドラ
        /// </summary>
        private void windowClosingEventHandler(object sender, CancelEventArgs e)
        {
            // Liveアップデートが行われていない場合は
            // 以下の処理を行わない
            if (m_worker == null)
            {
                return;
            }

            // 以下の処理を行う前に、ウィンドウは閉じないように変更
            e.Cancel = m_isCloseable;
            // Liveアップデート解析時
            if (e.Cancel && base.Result == DtBrowserDialogResult.None &&
                m_worker != null)
            {
                // アップデートの解析状況をキャンセル
                m_worker.CancelAsync();
                // Only the first intercepted close calls CancelAsync. Later ones find Result
                // already Cancel and are simply blocked until Close runs. CancelAsync throws
                // unless the worker's WorkerSupportsCancellation is true.
                base.Result = DtBrowserDialogResult.Cancel;
                // Liveアップデートをキャンセルを複数回行わないために使用不可にします。
                CancelButton.IsEnabled = false;
            }
        }
    }
}
