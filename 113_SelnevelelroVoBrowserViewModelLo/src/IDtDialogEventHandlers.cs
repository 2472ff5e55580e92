namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using System;
    using System.Windows;

    /// <summary>
    /// ダイアログのボタンのイベントハンドラ
    /// </summary>
    public interface IDtDialogEventHandlers
    {
        /// <summary>
        /// ボタンが押されたときの処理
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">イベントデータ</param>
        void ButtonClickEventHandler(Object sender, RoutedEventArgs e);
    }
}
