/*
 * Shows the product version: the constructor fills an icon and a "Selnevel <name> Version
 * major.minor.revision" line from CIwAppEnvironment product info, and the OK button closes the
 * window. Both methods log their start and end.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// Interaction logic for VersionInformationDialog.xaml
    /// </summary>
    public partial class CDtVersionInformationDialog : Window
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtVersionInformationDialog()
        {
            try
            {
                // Start and end entries both use the declaring type and method name from
                // reflection, so each pair can be matched in the log.
                CDtDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    null,
                    null);
                // Must run first, because it creates the named elements appIconImage and
                // productName that the next lines fill.
                this.InitializeComponent();
                // The dialog image asks for a 48 by 48 icon, while the window icon uses the
                // helper's default size.
                this.appIconImage.Source = CDtTaskTrayUtility.GetAppIconSource(48, 48);
                this.Icon = CDtTaskTrayUtility.GetAppIconSource();
                CIwProductInfo productInfo = CIwAppEnvironment.GetProductInfo();
                // Each version part is formatted with the current culture: major 3, minor 1 and
                // revision 20 give "Version 3.1.20".
                this.productName.Text = "Selnevel " + productInfo.ProductName + " Version " +
                    productInfo.MajorVersion.ToString(CultureInfo.CurrentCulture) + "." +
                        productInfo.MinorVersion.ToString(CultureInfo.CurrentCulture) + "." +
                            productInfo.Revision.ToString(CultureInfo.CurrentCulture);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // The error is logged and rethrown, so a failure still aborts construction and
                // reaches the caller.
                throw;
            }
            finally
            {
                // Runs on success and on failure, so every start entry gets a matching end entry.
                CDtDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    null,
                    null);
            }
        }

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// OKボタンクリック
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">ルーティングイベントデータ</param>
        private void okButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    null,
                    null);
                // There is no catch here: an exception from Close propagates after the finally
                // block logs the end.
                this.Close();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    null,
                    null);
            }
        }

        #endregion
    }
}
