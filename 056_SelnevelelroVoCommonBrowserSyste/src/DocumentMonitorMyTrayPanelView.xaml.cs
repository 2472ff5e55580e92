/*
 * Code-behind for a settings panel that lets the user pick, check and preview a .wav sound used
 * for imports. The constructor builds a CDtDocumentMonitorMyTrayViewModel from the given model,
 * makes it the DataContext, and reads two optional app settings that replace the play time and
 * size limit. The browse button runs showFileReferenceDialog, which gets its filter from
 * getFilterString and turns a file down with a message at the first failed check. An accepted path
 * goes into the text box and moves the view model to a custom sound. The play button hands the
 * text box path to playSoundFile, which keeps the player so StopPlaySound can stop it.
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
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.Utility;
using DialogResult = System.Windows.Forms.DialogResult;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// Document Monitor Mytray Panel View.
    /// </summary>
    public partial class CDtDocumentMonitorMyTrayPanelView : UserControl
    {
        /// <summary>
        /// Multiplied by 1000 for the sound player. A value of 0 or less skips preview. The default
        /// 9 stays unless the app settings replace it.
        /// </summary>
        private int m_playSoundTime = 9;
        /// <summary>
        /// Size limit scaled by 1024 * 1024 when checked, so the default 10 means 10485760 bytes.
        /// </summary>
        private int m_maxFileSizeOfSoundFile = 10;
        private const string WAV_EXTENSION = ".wav";
        /// <summary>
        /// Longest full path accepted, in characters. It is also a parameter of the too-long
        /// message.
        /// </summary>
        private const int MAX_SOUNDFILEPATH_LENGTH = 255;
        /// <summary>
        /// Set only once playSoundFile finds an existing file. Until then StopPlaySound has nothing
        /// to stop.
        /// </summary>
        private CDtSoundPlayer m_soundPlayer;
        private CDtDocumentMonitorMyTrayViewModel myTrayViewModel;

        public CDtDocumentMonitorMyTrayPanelView(CDtDocumentMonitorSystemSettingsModel i_model)
        {
            InitializeComponent();

            myTrayViewModel = new CDtDocumentMonitorMyTrayViewModel(i_model);

            // Bindings and the browse handler share this one view model instance.
            this.DataContext = this.myTrayViewModel;

            // Only a list of exactly two entries is used: entry 0 sets the play time and entry 1
            // the size limit. Null or any other count keeps 9 and 10.
            Collection<int> settinglist = i_model.GetAppSetting;
            if (settinglist != null && settinglist.Count == 2)
            {
                m_playSoundTime = settinglist[0];
                m_maxFileSizeOfSoundFile = settinglist[1];
            }
        }

        #region WritingProperty
        #region Listener
        /// <summary>
        /// Handles the Click event of the buttonReferanceImportSoundFileName control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void buttonReferenceImportSoundFileNameClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Null on cancel or rejection, or an empty string after OK with no name. The empty
            // check covers both.
            var fileName = this.showFileReferenceDialog();

            if (!String.IsNullOrEmpty(fileName))
            {
                this.textBoxImportSoundFileName.Text = fileName;
                // Acts only when the nullable IsChecked is plainly false. Choosing a file then
                // also moves the view model off the default import sound.
                if (this.radioButtonImportSoundFile.IsChecked == false && this.myTrayViewModel != null)
                {
                    this.myTrayViewModel.IsUseSoundImport = true;
                    this.myTrayViewModel.IsUseDefaultSoundImport = false;
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the buttonPlayImportSoundFileName control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void buttonPlayImportSoundFileNameClickEventHandler(object sender, RoutedEventArgs e)
        {
            // The text box may hold a path typed by hand, so playSoundFile checks again that the
            // file exists.
            this.playSoundFile(this.textBoxImportSoundFileName.Text);
        }

        /// <summary>
        /// Sets the button focus.
        /// </summary>
        public void SetButtonFocus()
        {
            this.buttonReferanceImportSoundFileName.Focus();
        }

        /// <summary>
        /// Stop the sound being played
        /// </summary>
        public void StopPlaySound()
        {
            if (this.m_soundPlayer != null)
            {
                this.m_soundPlayer.Stop();
            }
        }
        #endregion Listener

        #endregion WritingProperty

        #region DialogHelper
        /// <summary>
        /// Shows the File Referance dialog.
        /// </summary>
        /// <returns>Returns the Filepath.(null is not exist)</returns>
        private string showFileReferenceDialog()
        {
            OpenFileDialog openFileDialog = getOpenFileDialog();
            openFileDialog.Multiselect = false;
            // The dialog's own checks are off so any entered name comes back. The checks after
            // ShowDialog replace them, each with its own message.
            openFileDialog.CheckFileExists = false;
            openFileDialog.CheckPathExists = false;
            openFileDialog.ValidateNames = false;

            string filePath = null;
            openFileDialog.Title = Application.Current.FindResource("GL_SSD_0009_0001") as string;
            string filterHeader = Application.Current.FindResource("GL_SSD_0009_0002") as string;
            DialogResult res;
            try
            {
                // Opens in the user's Music folder. A badly formed filter makes the Filter setter
                // throw ArgumentException, and then null is returned before the dialog is shown.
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

            // Cancel or any other non-OK result disposes the dialog and returns null.
            if (res == System.Windows.Forms.DialogResult.OK)
            {
                if (!String.IsNullOrEmpty(filePath))
                {
                    #region File Check
                    // Checks run as existence, path length, size, then extension, and stop at the
                    // first failure with a message, disposal and a null result.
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
                        // Example: 10 gives 10 * 1024 * 1024 = 10485760 bytes, and a file one byte
                        // larger is turned down.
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

                    // The comparison ignores case: "b.WAV" passes, "b.mp3" fails.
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

                // Reached for an accepted path or an empty name. Every exit disposes the dialog.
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
            // Each call returns a new dialog that the caller must dispose.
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
            // A header with "|" is used unchanged. Otherwise the text inside the first parentheses
            // becomes the pattern, with commas turned into ";". For example, "Wave (*.wav)"
            // becomes "Wave (*.wav)|*.wav".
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
                    // A missing ")" or one placed before "(" gives a negative length. Substring
                    // then throws, the exception is logged, and the final return is used.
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

            // With no usable parentheses the pattern is empty: "Sound" becomes "Sound|".
            return filterHeader + "|";
        }
        #endregion StringFilter

        #region PlayerHelper
        /// <summary>
        /// Plays the sound file.
        /// </summary>
        /// <param name="i_soundFilePath">The sound file path.</param>
        private void playSoundFile(string i_soundFilePath)
        {
            // Play only if you store the configured value
            if (!String.IsNullOrEmpty(i_soundFilePath) && m_playSoundTime > 0)
            {
                // A missing file sets the radio buttons back to the default import sound, shows a
                // message and skips playback.
                if (!File.Exists(i_soundFilePath))
                {
                    this.radioButtonImportSoundDefault.IsChecked = true;
                    this.radioButtonImportSoundFile.IsChecked = false;
                    string[] messageParams = {
                        CDtBrowserErrorCodeManager.Instance.GetProperty("061")
                    };
                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_SSD_0023", messageParams);

                    return;
                }

                // Stored before Play so StopPlaySound can reach the player even if Play throws.
                this.m_soundPlayer = CDtSoundPlayer.Instance;
                this.m_soundPlayer.FilePath = i_soundFilePath;
                // Example: play time 9 becomes 9000.
                this.m_soundPlayer.PlayTime = m_playSoundTime * 1000;

                try
                {
                    this.m_soundPlayer.Play();
                }
                catch (FileNotFoundException fileNotFoundException)
                {
                    this.radioButtonImportSoundDefault.IsChecked = true;
                    this.radioButtonImportSoundFile.IsChecked = false;
                    string[] messageParams = {
                        CDtBrowserErrorCodeManager.Instance.GetProperty("081")
                    };
                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_SSD_0025", messageParams);
                    CDtDefines.Logger.LogErrorException(fileNotFoundException);
                }
                catch (InvalidOperationException invalidOperationException)
                {
                    this.radioButtonImportSoundDefault.IsChecked = true;
                    this.radioButtonImportSoundFile.IsChecked = false;
                    string[] messageParams = {
                        CDtBrowserErrorCodeManager.Instance.GetProperty("101")
                    };
                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_SSD_0024", messageParams);
                    CDtDefines.Logger.LogErrorException(invalidOperationException);
                }
            }
        }
        #endregion PlayerHelper
    }
}
