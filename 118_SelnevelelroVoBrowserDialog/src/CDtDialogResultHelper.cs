using System.Windows;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// ViewModelで DialogResultプロパティ設定時に、DialogResult値にかかわらず、
    /// Windowが必ず閉じる動きを防止する。
    /// </summary>
    internal static class CDtDialogResultHelper
    {
        // Windowの DialogResultの添付プロパティを宣言.
        // デフォルトで、DialogResultプロパティ設定時、PropertyChangedHandlerを実行する.
        public static readonly DependencyProperty DialogResultProperty =
            DependencyProperty.RegisterAttached("DialogResult", typeof(bool?), typeof(CDtDialogResultHelper), new PropertyMetadata(PropertyChangedHandler));

        // Windowの DialogResultの添付プロパティのセッターメソッド
        public static void SetDialogResult(Window i_target, bool? i_value)
        {
            i_target.SetValue(DialogResultProperty, i_value);
        }

        // メソッド
        private static void PropertyChangedHandler(object i_sender, DependencyPropertyChangedEventArgs i_args)
        {
            Window win = i_sender as Window;
            // Null is ignored so that the view model's initial unset value does not close the
            // window. Setting Window.DialogResult closes the window, and is allowed only on a
            // window shown with ShowDialog.
            if (win == null || i_args.NewValue == null ) return;

            // DialogResultプロパティに値をセットする.
            win.DialogResult = (bool?)i_args.NewValue;

            //拡大率設定ダイアログの場合　DialogResult(結果)を入力ダイアログ結果に変換する
            CDtZoomSettingDialog dialogWindow = win as CDtZoomSettingDialog;
            if (dialogWindow != null)
            {
                // For the zoom dialog, true maps to OK and false maps to Cancel. An OK with no
                // change therefore reports the same result as Cancel. The preview applies the
                // zoom only for OK.
                if (win.DialogResult == true)
                {
                    //変更が有る場合はOK
                    dialogWindow.Result = DtBrowserDialogResult.OK;
                }
                else
                {
                    //変更が無い場合はキャンセルにする
                    dialogWindow.Result = DtBrowserDialogResult.Cancel;
                }
            }
        }
    }
}
