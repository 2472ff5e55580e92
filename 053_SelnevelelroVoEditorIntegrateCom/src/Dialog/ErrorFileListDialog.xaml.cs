/*
 * Shows the error file list window. The constructor builds its data object from the message text,
 * loads the XAML under a static lock, takes the window title from an application resource and
 * draws the system error icon. On load the window positions itself relative to Owner and puts
 * focus on the ErrorFileList control. The OK button ends it by setting DialogResult to true, and
 * constructor failures are logged and rethrown.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Integrate.Common;
using Color = System.Windows.Media.Color;
using PixelFormat = System.Windows.Media.PixelFormat;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog
{
    /// <summary>
    /// エラーファイルダイアログの表示クラス。
    /// </summary>
    public partial class CDtErrorFileListDialog : Window
    {
        /// <summary>
        /// Shared only by instances of this class, so InitializeComponent calls from different
        /// threads run one at a time; the other dialog classes use their own locks.
        /// </summary>
        private static object s_lockObject = new object();
        private CDtErrorFileListDialogData _data;

        /// <summary>
        /// 初期化します。
        /// </summary>
        private CDtErrorFileListDialog()
        {
            // DO NOT LOG THIS
        }

        /// <summary>
        /// 初期化します。
        /// </summary>
        /// <param name="i_errorInformation">エラー情報（表示文言）</param>
        public CDtErrorFileListDialog(string i_errorInformation)
            : this()
        {
            try
            {
                this._data = new CDtErrorFileListDialogData(i_errorInformation);

                lock (s_lockObject)
                {
                    this.InitializeComponent();
                }

                // FindResource throws when the key is missing, which lands in the catch below; a
                // resource that is not a string gives a null title through the as cast.
                this.Title = Application.Current.FindResource(CDtCommonDefines.EditorNameGlossaryID) as string;

                this.setSystemIconImage();
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// エラー情報を取得します。
        /// </summary>
        public CDtErrorFileListDialogData Data
        {
            get
            {
                return this._data;
            }

            set
            {
                this._data = value;
            }
        }

        private void setSystemIconImage()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Width and height come from the system Exclamation icon, and the conversion below
                // uses them as the source rectangle of the icon handle.
                Int32Rect rect = new Int32Rect();
                rect.Height = System.Drawing.SystemIcons.Exclamation.Height;
                rect.Width = System.Drawing.SystemIcons.Exclamation.Width;

                this.SystemIconImage.Source = Imaging.CreateBitmapSourceFromHIcon(
                    System.Drawing.SystemIcons.Error.Handle,
                    rect,
                    BitmapSizeOptions.FromEmptyOptions());
                // Sizes the Image element to the created bitmap's own width and height.
                this.SystemIconImage.Width = this.SystemIconImage.Source.Width;
                this.SystemIconImage.Height = this.SystemIconImage.Source.Height;
            }
            catch (OutOfMemoryException ex)
            {
                // Only OutOfMemoryException is logged here; other exceptions pass through unlogged
                // by this catch, while the finally block still writes the end entry.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        private void button_OK_Click(object sender, RoutedEventArgs e)
        {
            CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("button_OK_Click"), string.Empty);

            CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", sender, e);

            // Setting DialogResult on a window opened with ShowDialog closes it and makes
            // ShowDialog return true.
            this.DialogResult = true;

            CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", sender, e);

            // Runs at Loaded rather than in the constructor, after the caller has had the chance
            // to set Owner.
            CDtCommonUIControlsUtility.SetWindowStartupLocation(this, Owner);
            this.ErrorFileList.Focus();

            CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// オブジェクト情報を文字列として返す。
        /// </summary>
        /// <returns>オブジェクトの文字列表現</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
    }
}
