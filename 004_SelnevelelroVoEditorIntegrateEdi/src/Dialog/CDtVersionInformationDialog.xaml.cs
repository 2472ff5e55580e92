using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog
{
    /// <summary>
    /// ダイアログ「バージョン情報」の定義を行ったクラスです。
    /// </summary>
    public partial class CDtVersionInformationDialog : Window
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtVersionInformationDialog()
        {
            try
            {
                // This must run before any named element such as BinderEditorNameText or IconImage
                // is used below, because InitializeComponent creates them.
                InitializeComponent();

                CIwProductInfo info = CIwAppEnvironment.GetProductInfo();
                int majorVersion = info.MajorVersion;
                int minorVersion = info.MinorVersion;
                int revision = info.Revision;

                // The resource key depends on the edition. The looked-up string is used as a
                // composite format, so its {0}, {1} and {2} placeholders receive the major, minor
                // and revision numbers in that order.
                string productName = Application.Current.FindResource(getProductNameGlossaryID()) as String;
                productName = String.Format(CultureInfo.CurrentCulture, productName, majorVersion, minorVersion, revision);
                BinderEditorNameText.Text = productName;

                // アイコンを設定する
                Uri uri = new Uri("pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/ApplicationIcon/dt_editor.ico", UriKind.Absolute);
                // The icon is embedded as a WPF resource, so it is read through the pack URI as a
                // stream rather than from a file path.
                Stream stream = Application.GetResourceStream(uri).Stream;
                // Icon picks the image inside the .ico that best matches 48x48 pixels.
                Icon icon = new Icon(stream, 48, 48);

                // 一旦アイコンをビットマップ化して、それからBitmapSourceを作成する。
                Bitmap bitmap = icon.ToBitmap();
                // GetHbitmap creates an unmanaged GDI bitmap handle that the garbage collector
                // does not release, so it must be freed explicitly.
                IntPtr hBitmap = bitmap.GetHbitmap();
                ImageSource wpfBitmap = null;
                try
                {
                    // The WPF BitmapSource is created from the handle here, so the handle can be
                    // released once this call returns.
                    wpfBitmap = Imaging.CreateBitmapSourceFromHBitmap(
                        hBitmap,
                        IntPtr.Zero,
                        System.Windows.Int32Rect.Empty,
                        BitmapSizeOptions.FromEmptyOptions());
                }
                finally
                {
                    // This sits in finally so the GDI handle is deleted even if
                    // CreateBitmapSourceFromHBitmap throws.
                    NativeMethods.DeleteObject(hBitmap);
                }
                if (wpfBitmap != null)
                {
                    // Freezing makes the image read-only, so it can be shared without change
                    // tracking and used from other threads.
                    wpfBitmap.Freeze();
                    IconImage.Source = wpfBitmap;
                }

                // This sets the window's title-bar icon, which is separate from the 48x48 image
                // shown in the dialog body.
                Icon = CDtUIUtility.GetIcon();
            }
            catch (Exception exception)
            {
                // Any failure above is logged and swallowed, so the dialog still opens with
                // whatever was set before the failing step, such as an empty icon image.
                CDtDefines.Logger.LogErrorException(exception);
            }
        }
        /// <summary>
        /// プロダクト名を表す用語集IDを返却します。
        /// </summary>
        /// <returns>プロダクト名を表す用語集ID。</returns>
        private static string getProductNameGlossaryID()
        {
            // 標準、Lite で用語集IDを変える

            string productNameGlossaryID = "";
            // Standard and Lite editions use different glossary keys, so the dialog shows the
            // product name that matches the running edition.
            if (CDtCommonDefines.IsStandardEdition)
            {
                // 標準(IntrajetEdition)
                productNameGlossaryID = "GL_ITE_1007_0003";
            }
            else
            {
                // Lite
                productNameGlossaryID = "GL_ITE_1007_0003_LITE";
            }
            return productNameGlossaryID;
        }
        /// <summary>
        /// 文字列化したオブジェクトを返します。
        /// </summary>
        /// <returns>
        /// 文字列化したオブジェクト。
        /// </returns>
        public override string ToString()
        {
            // This gives "Base: " followed by the Window's own ToString text, which is useful in
            // log lines like the ones written around the loaded handler.
            return String.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        /// <summary>
        /// ボタンクリック時のイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベントの発生元。</param>
        /// <param name="e">イベントの引数。</param>
        private void ButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // ダイアログを閉じる
            this.DialogResult = true;
        }

        /// <summary>
        /// ロードイベントハンドラです。
        /// </summary>
        /// <param name="i_sender">イベントの発生元。</param>
        /// <param name="io_e">イベントの引数。</param>
        private void loadedEventHandler(object i_sender, RoutedEventArgs io_e)
        {
            try
            {
                // The log entry names the method as
                // "CDtVersionInformationDialog.loadedEventHandler" and records the sender and the
                // event arguments.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." +
                                        System.Reflection.MethodBase.GetCurrentMethod().Name,
                                        "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

                // Positioning happens on Loaded rather than in the constructor, because Owner is
                // normally assigned after construction and before the window is shown.
                CDtCommonUIControlsUtility.SetWindowStartupLocation(this, this.Owner);
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                // Unlike the constructor, this handler rethrows after logging, so a positioning
                // failure reaches the caller.
                throw;
            }
            finally
            {
                // The end entry is written on both success and failure, so every start entry has a
                // matching end.
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." +
                                          System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
    }

}
