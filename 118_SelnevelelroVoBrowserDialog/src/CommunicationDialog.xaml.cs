/*
 * Shows a cancellable window while data is sent or received, and wires caller-supplied handlers
 * into it. IndividualData carries a click handler for the cancel button at index 0 and a handler
 * for the window's Closing event at index 1. Either one is skipped if it is null or not of the
 * expected delegate type. The caller can also reach the button through CancelButton, and the
 * dialog's own cancel handler sets Result to Cancel and closes the window.
 */
using System;
using System.Reflection;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using CDtBrowserDialogResult = Selnevel.elroVo.Browser.Common.DtBrowserDialogResult;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// データ送受信中を表すダイアログのクラス.
    /// </summary>
    public sealed partial class CDtCommunicationDialog : CDtDialogBase
    {
        /// <summary>
        /// 通信をキャンセルするボタン.
        /// </summary>
        public Button CancelButton
        {
            get
            {
                return this.m_cancelButton;
            }
        }
        #region Constructors.

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="i_dialogData">DialogDataオブジェクト.</param>
        /// <exception cref="ArgumentNullException">引数'i_dialogData'の値が、nullの場合スローされます.</exception>
        /// <exception cref="InvalidOperationException">引数'i_dialogData'のDialogTypeプロパティの値が、DtDialogType.CommunicationDialogでない場合スローされます.</exception>
        public CDtCommunicationDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            try
            {
                // Start and end are logged in try/finally, so the end entry is written even if
                // building the window throws.
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + @"." + MethodInfo.GetCurrentMethod().Name);

				this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary); //リソースディクショナリーをマージする.
                this.InitializeComponent();

                // Elements 0 and 1 are read by index, so a non-null array needs at least two
                // elements.
                object[] datas = (null != i_dialogData) ? i_dialogData.IndividualData as object[] : null;
                if (null != datas)
                {
                    RoutedEventHandler cancelButtonClickedHandler = datas[0] as RoutedEventHandler;
                    if (null != cancelButtonClickedHandler)
                    {
                        // Added to Click, so it runs alongside any other subscribed handler.
                        this.CancelButton.Click += cancelButtonClickedHandler;
                    }

                    CancelEventHandler windowClosingHandler = datas[1] as CancelEventHandler;
                    if (null != windowClosingHandler)
                    {
                        // Lets the caller react to any close of this window, or veto it through
                        // CancelEventArgs.
                        this.Closing += windowClosingHandler;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + @"." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Event handlers.

        /// <summary>
        /// キャンセルボタンが押された時.
        /// </summary>
        /// <param name="sender">イベントの送信元.</param>
        /// <param name="e">イベントデータ.</param>
        private void cancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Set before Close, so it is the result seen while closing.
            this.Result = CDtBrowserDialogResult.Cancel;
            this.Close();
        }

        #endregion
    }
}
