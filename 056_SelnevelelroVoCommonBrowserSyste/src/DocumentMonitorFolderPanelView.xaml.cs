/*
 * Code-behind for a settings panel that lets the user pick, check and preview a .wav sound for new
 * arrivals, and set a monitor interval with a spin box. The constructor builds a
 * CDtDocumentMonitorFolderViewModel from the given model, makes it the DataContext, and reads two
 * optional app settings that replace the play time and size limit. The browse button runs
 * showFileReferenceDialog. That method builds the dialog filter with getFilterString and turns a
 * file down with a message box at the first failed check. An accepted path goes into the text box
 * and switches the view model to a custom sound. The play button passes the text box path to
 * playSoundFile, which keeps the player in m_soundPlayer so StopPlaySound can stop it later.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.Controls.Common;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.Utility;
using DialogResult = System.Windows.Forms.DialogResult;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// Document Monitor Folder Panel View.
    /// </summary>
    public partial class CDtDocumentMonitorFolderPanelView : UserControl
    {
        /// <summary>
        /// Multiplied by 1000 before it goes to the sound player. A value of 0 or less turns
        /// preview off. The default 9 holds unless the constructor's app settings replace it.
        /// </summary>
        private int m_playSoundTime = 9;
        /// <summary>
        /// Size limit for a chosen file. showFileReferenceDialog multiplies it by 1024 * 1024, so
        /// the default 10 allows up to 10485760 bytes.
        /// </summary>
        private int m_maxFileSizeOfSoundFile = 10;
        private const string WAV_EXTENSION = ".wav";
        /// <summary>
        /// Longest full path accepted, in characters. The same number is shown in the message when
        /// a path is turned down as too long.
        /// </summary>
        private const int MAX_SOUNDFILEPATH_LENGTH = 255;
        /// <summary>
        /// Stays null until playSoundFile reaches a file that exists. StopPlaySound does nothing
        /// while it is null.
        /// </summary>
        private CDtSoundPlayer m_soundPlayer;
        private CDtDocumentMonitorFolderViewModel m_folderViewModel;

        public CDtDocumentMonitorFolderPanelView(CDtDocumentMonitorSystemSettingsModel i_model)
        {
            InitializeComponent();

            // The same instance serves the XAML bindings and the code-behind, so the flags set in
            // the browse handler reach the bound controls.
            this.m_folderViewModel = new CDtDocumentMonitorFolderViewModel(i_model);
            this.DataContext = this.m_folderViewModel;
            // The handler is attached before the first Value is set. If that assignment raises
            // ValueChanged, the same interval is written back to the view model, which changes
            // nothing.
            this.spinBox.ValueChanged += new RoutedPropertyChangedEventHandler<double>(this.spinBoxValueChangedEventHandler);
            this.spinBox.Value = (this.DataContext as CDtDocumentMonitorFolderViewModel).MonitorIntaval;

            // The list is used only when it has exactly two entries: entry 0 becomes the play time
            // and entry 1 the size limit. A null list or any other count keeps the defaults 9 and
            // 10.
            Collection<int> settinglist = i_model.GetAppSetting;
            if (settinglist != null && settinglist.Count == 2)
            {
                this.m_playSoundTime = settinglist[0];
                this.m_maxFileSizeOfSoundFile = settinglist[1];
            }
        }

        #region WritingProperty
        #region Listener
        /// <summary>
        /// Handles the Click event of the buttonReferanceNewArrivalSoundFileName control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void buttonReferanceNewArrivalSoundFileNameClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Null on cancel or on any failed check. It can also be an empty string when the
            // dialog closed with OK and no name, so the check below covers both cases.
            var fileName = this.showFileReferenceDialog();

            if (!String.IsNullOrEmpty(fileName))
            {
                this.textBoxNewArrivalSoundFileName.Text = fileName;
                // IsChecked is a nullable bool, so this block runs only when the radio button is
                // plainly unchecked. Picking a file then also moves the view model off the default
                // sound.
                if (this.radioButtonNewArrivalSoundFile.IsChecked == false && this.m_folderViewModel != null)
                {
                    this.m_folderViewModel.IsUseSoundNewArrival = true;
                    this.m_folderViewModel.IsUseDefaultSoundNewArrival = false;
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the buttonPlayNewArrivalSoundFileName control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void buttonPlayNewArrivalSoundFileNameClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Plays whatever the text box holds now, including a path typed by hand, which is why
            // playSoundFile checks again that the file exists.
            this.playSoundFile(this.textBoxNewArrivalSoundFileName.Text);
        }

        /// <summary>
        /// Sets the button focus.
        /// </summary>
        public void SetButtonFocus()
        {
            this.buttonReferanceNewArrivalSoundFileName.Focus();
        }

        /// <summary>
        /// Stop the sound being played
        /// </summary>
        public void StopPlaySound()
        {
            // There is nothing to stop until a preview has been started from this panel.
            if (this.m_soundPlayer != null)
            {
                this.m_soundPlayer.Stop();
            }
        }
        #endregion Listener
        #endregion WritingProperty

        #region MinutesSpinBoxProperty
        /// <summary>
        /// Handles the ValueChanged event of the spin box.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        private void spinBoxValueChangedEventHandler(object sender, EventArgs e)
        {
            CDtDocumentMonitorFolderViewModel windowVM = this.DataContext as CDtDocumentMonitorFolderViewModel;

            if (windowVM != null)
            {
                // The spin box holds a double and the cast truncates toward zero, so 4.9 is stored
                // as 4.
                windowVM.MonitorIntaval = (int)this.spinBox.Value;
            }
        }
        #endregion MinutesSpinBoxProperty

        #region DialogHelper
        /// <summary>
        /// Shows the File Referance dialog.
        /// </summary>
        /// <returns>Returns the Filepath.(null is not exist)</returns>
        private string showFileReferenceDialog()
        {
            OpenFileDialog openFileDialog = getOpenFileDialog();
            // The dialog's own existence, path and name checks are turned off so it returns any
            // name entered. The checks after ShowDialog decide instead, each with its own message.
            openFileDialog.Multiselect = false;
            openFileDialog.CheckFileExists = false;
            openFileDialog.CheckPathExists = false;
            openFileDialog.ValidateNames = false;

            string filePath = null;
            // Title and filter header come from application resources. FindResource throws if a
            // key is missing.
            openFileDialog.Title = Application.Current.FindResource("GL_SSD_0009_0001") as string;
            string filterHeader = Application.Current.FindResource("GL_SSD_0009_0002") as string;
            DialogResult res;
            try
            {
                // Opens in the user's Music folder. Setting Filter throws ArgumentException when
                // the string is badly formed; that case is logged and the dialog is disposed and
                // null returned before it is ever shown.
                openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
                openFileDialog.Filter = getFilterString(filterHeader);
            }
            catch (ArgumentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                if (openFileDialog != null)
                {
                    openFileDialog.Dispose();
                }

                return null;
            }

            try
            {
                res = openFileDialog.ShowDialog();
                filePath = openFileDialog.FileName;
            }
            catch (InvalidCastException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                if (openFileDialog != null)
                {
                    openFileDialog.Dispose();
                }

                return null;
            }
            catch (PathTooLongException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                string[] messageParams = {
                    MAX_SOUNDFILEPATH_LENGTH.ToString(CultureInfo.InvariantCulture),
                    CDtBrowserErrorCodeManager.Instance.GetProperty("001")
                };
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_SSD_0019", messageParams);
                if (openFileDialog != null)
                {
                    openFileDialog.Dispose();
                }

                return null;
            }

            // Any result other than OK, such as Cancel, disposes the dialog and returns null.
            if (res == System.Windows.Forms.DialogResult.OK)
            {
                if (!String.IsNullOrEmpty(filePath))
                {
                    #region File Check
                    // The checks run in this order and stop at the first failure: existence, path
                    // length, size, then extension. Each failure shows a message, disposes the
                    // dialog and returns null.
                    if (!File.Exists(filePath))
                    {
                        string[] messageParams = {
                            CDtBrowserErrorCodeManager.Instance.GetProperty("011")
                        };
                        CDtMessageBoxHelper.ShowMessageBox(false, "MG_SSD_0017", messageParams);
                        if (openFileDialog != null)
                        {
                            openFileDialog.Dispose();
                        }

                        return null;
                    }

                    // check file name and directory name
                    int maxFileSize = 0;
                    try
                    {
                        if (filePath.Length > MAX_SOUNDFILEPATH_LENGTH)
                        {
                            string[] messageParams = {
                                MAX_SOUNDFILEPATH_LENGTH.ToString(CultureInfo.InvariantCulture),
                                CDtBrowserErrorCodeManager.Instance.GetProperty("021")
                            };
                            CDtMessageBoxHelper.ShowMessageBox(false, "MG_SSD_0019", messageParams);
                            if (openFileDialog != null)
                            {
                                openFileDialog.Dispose();
                            }

                            return null;
                        }

                        // check file size
                        FileInfo fileInfo = new FileInfo(filePath);
                        // Example: with the default 10 the limit is 10 * 1024 * 1024 = 10485760
                        // bytes, so a file of 10485761 bytes is turned down.
                        maxFileSize = this.m_maxFileSizeOfSoundFile * 1024 * 1024;
                        if (fileInfo.Length > maxFileSize)
                        {
                            string[] messageParams = {
                                m_maxFileSizeOfSoundFile.ToString(CultureInfo.InvariantCulture),
                                CDtBrowserErrorCodeManager.Instance.GetProperty("031")
                            };
                            CDtMessageBoxHelper.ShowMessageBox(false, "MG_SSD_0018", messageParams);
                            if (openFileDialog != null)
                            {
                                openFileDialog.Dispose();
                            }

                            return null;
                        }
                    }
                    catch (UnauthorizedAccessException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                    catch (System.Security.SecurityException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                    catch (NotSupportedException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }

                    // The comparison ignores case, so "a.WAV" passes, while "a.wave" or a name
                    // with no extension fails.
                    if (!WAV_EXTENSION.Equals(System.IO.Path.GetExtension(openFileDialog.FileName), StringComparison.OrdinalIgnoreCase))
                    {
                        string[] messageParams = {
                            CDtBrowserErrorCodeManager.Instance.GetProperty("041")
                        };
                        CDtMessageBoxHelper.ShowMessageBox(false, "MG_SSD_0016", messageParams);
                        if (openFileDialog != null)
                        {
                            openFileDialog.Dispose();
                        }

                        return null;
                    }
                    #endregion File Check
                }

                // Reached for an accepted file or an empty name. The dialog is disposed here as on
                // every other exit.
                if (openFileDialog != null)
                {
                    openFileDialog.Dispose();
                }

                return filePath;
            }
            else
            {
                if (openFileDialog != null)
                {
                    openFileDialog.Dispose();
                }

                return null;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        private static OpenFileDialog getOpenFileDialog()
        {
            // Returns a new dialog on each call. The caller owns it and disposes it on every path
            // out of showFileReferenceDialog.
            return new OpenFileDialog();
        }

        #endregion DialogHelper

        #region StringFilter
        /// <summary>
        /// Gets the string filter.
        /// </summary>
        /// <param name="filterHeader">The filter header.</param>
        /// <returns>return Dialog filter string.</returns>
        private static string getFilterString(string filterHeader)
        {
            // A header that already holds "|" is taken as a complete filter. Otherwise the text
            // between the first "(" and the first ")" becomes the pattern. For example, "Wave
            // (*.wav,*.wave)" gives "Wave (*.wav,*.wave)|*.wav;*.wave", with commas turned into
            // the ";" separator the dialog uses.
            if (filterHeader.Contains("|"))
            {
                return filterHeader;
            }

            if (filterHeader.Contains("("))
            {
                int firstPos = filterHeader.IndexOf('(') + 1;
                int lastPos = filterHeader.IndexOf(')');
                try
                {
                    // If ")" is missing or comes before "(", the length is negative and Substring
                    // throws. The catch then falls through to the final return.
                    string sSubstring = filterHeader.Substring(firstPos, lastPos - firstPos);
                    if (sSubstring.Contains(","))
                    {
                        sSubstring = sSubstring.Replace(',', ';');
                    }

                    return filterHeader + "|" + sSubstring;
                }
                catch (ArgumentOutOfRangeException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                }
            }

            // A header with no "(", or one whose parse failed, gets an empty pattern: "Sound"
            // becomes "Sound|".
            return filterHeader + "|";
        }
        #endregion StringFilter

        #region PlayerHelper
        /// <summary>
        /// Plays the sound file.
        /// </summary>
        /// <param name="i_soundFilePath">newArrivalSoundFileName.</param>
        private void playSoundFile(string i_soundFilePath)
        {
            // Play only if you store the configured value
            if (!String.IsNullOrEmpty(i_soundFilePath) && m_playSoundTime > 0)
            {
                // A missing file sets the radio buttons back to the default sound before the
                // message, so the panel no longer selects the missing file.
                if (!File.Exists(i_soundFilePath))
                {
                    this.radioButtonNewArrivalSoundDefault.IsChecked = true;
                    this.radioButtonNewArrivalSoundFile.IsChecked = false;
                    string[] messageParams = {
                        CDtBrowserErrorCodeManager.Instance.GetProperty("051")
                    };
                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_SSD_0020", messageParams);

                    return;
                }

                // The player is stored in the field before Play is called, so StopPlaySound can
                // reach it even if Play throws.
                this.m_soundPlayer = CDtSoundPlayer.Instance;
                this.m_soundPlayer.FilePath = i_soundFilePath;
                // Example: the default play time 9 is passed on as 9000.
                this.m_soundPlayer.PlayTime = m_playSoundTime * 1000;

                try
                {
                    this.m_soundPlayer.Play();
                }
                catch (FileNotFoundException fileNotFoundException)
                {
                    this.radioButtonNewArrivalSoundDefault.IsChecked = true;
                    this.radioButtonNewArrivalSoundFile.IsChecked = false;
                    string[] messageParams = {
                       CDtBrowserErrorCodeManager.Instance.GetProperty("071")
                    };
                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_SSD_0022", messageParams);
                    CDtDefines.Logger.LogErrorException(fileNotFoundException);
                }
                catch (InvalidOperationException invalidOperationException)
                {
                    this.radioButtonNewArrivalSoundDefault.IsChecked = true;
                    this.radioButtonNewArrivalSoundFile.IsChecked = false;
                    string[] messageParams = {
                       CDtBrowserErrorCodeManager.Instance.GetProperty("091")
                    };
                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_SSD_0021", messageParams);
                    CDtDefines.Logger.LogErrorException(invalidOperationException);
                }
            }
        }
        #endregion PlayerHelper
    }
}
