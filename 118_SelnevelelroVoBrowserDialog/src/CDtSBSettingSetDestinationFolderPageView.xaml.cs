/*
 * Lets the user choose the destination folder for a send button, either by typing a path or
 * through a folder browser, and stores it in the CDtSBSettingSendButtonData given to the
 * constructor. The constructor merges shared resources, builds the XAML, limits the text length,
 * loads an optional page image and copies the existing DestinatonPath into the text box. The path
 * is written back at two points: when the browser returns OK and when the text box loses focus.
 * Each method wraps its work in logger start and end calls inside try/finally, so the end entry is
 * written even when the body throws.
 */
using System;
using System.Windows.Controls;
using System.Windows;

using System.IO;
using System.Reflection;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// **********************************************************************
    /// <summary>
    /// This class is display SetDestinationFolderPageView in CDtSBSettingWizardDialog dialog.
    /// </summary>
    /// **********************************************************************
    public sealed partial class CDtSBSettingSetDestinationFolderPageView : UserControl
    {
        #region Define

        // Save SendButtonData
        CDtSBSettingSendButtonData m_sendButtonData;
        #endregion

        #region Constructor
        /// **********************************************************************
        /// <summary>
        /// This is constructor of CDtSBSettingSetDestinationFolderPageView class.
        /// </summary>
        /// <param name="i_sendButtonData">CDtSBSettingSendButtonData</param> 
        /// <returns>None</returns>
        /// **********************************************************************
        public CDtSBSettingSetDestinationFolderPageView(CDtSBSettingSendButtonData i_sendButtonData)
        {
            try
            {
                // Logging starts inside the try so that the matching end call in finally runs even
                // if InitializeComponent or the image load throws.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // The shared dictionary is merged before InitializeComponent so the resources the
                // markup refers to can be found while it is being built.
                this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);

                InitializeComponent();

                // In WPF, MaxLength limits only what the user types, so the path assigned from the
                // send button data below is not cut to this length.
                m_folderText.MaxLength = CDtBrowserDataFileConstants.COMMON_MAX_LENGTH;

                //If image is exist then load the page image
                if (File.Exists(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtSBSettingConstants.SET_DESTINATION_FOLDER_PAGE_IMAGE_NAME))
                {
                    // The image is loaded only when its file exists; if it is missing, the image
                    // control stays empty and the page still opens.
                    CDtBrowserImageUtility.CreateDirectImage(m_setDetinationFolderPageImage, CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtSBSettingConstants.SET_DESTINATION_FOLDER_PAGE_IMAGE_NAME);
                }

                // With a null argument, m_sendButtonData stays null and the text box keeps its
                // initial content from the markup.
                if (i_sendButtonData != null)
                {
                    m_sendButtonData = i_sendButtonData;

                    // Set text for DestinationFolder
                    m_folderText.Text = i_sendButtonData.DestinatonPath;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
            
        }

        #endregion

        #region Property

        /// **********************************************************************
        /// <summary>
        /// Property for setting SendButtonData by CDtSBSettingSendButtonData class
        /// </summary>
        /// **********************************************************************
        public CDtSBSettingSendButtonData SendButtonData
        {
            // Returns the same instance passed to the constructor, so the wizard sees the path
            // edits made on this page.
            get { return m_sendButtonData; }
        }

        #endregion

        #region Event handler

        /// **********************************************************************
        /// <summary>
        /// This event handler function is invoked when the Button control is clicked.
        /// </summary>
        /// <param name="i_sender">object</param>
        /// <param name="i_e">EventArgs</param> 
        /// <returns>None</returns>
        /// **********************************************************************
        private void referenceButtonClickHandler(Object i_sender, RoutedEventArgs i_e)
        {
            // Declared outside the try so the finally block can dispose it however the try exits.
            CDtFolderBrowserDialog browser = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);


                browser = new CDtFolderBrowserDialog();

                // Set Title
                browser.Title = CDtBrowserLocalizeData.Instance.GetProperty("GL_SND_0013_0001");

                //Set source folder path for browser
                browser.InitialDirectory = m_folderText.Text;

                // Finds the window that hosts this control and uses it as the owner of the folder
                // browser.
                Window parentWindow = Window.GetWindow(this);

                // Only an OK result changes anything; a cancelled browser leaves both the text box
                // and the stored path as they were.
                if (browser.ShowBrowserDialog(parentWindow) == DtBrowserDialogResult.OK)
                {
                    m_folderText.Text = browser.SelectedPath;

                    // The chosen path is written to the send button data at once, instead of
                    // waiting for the text box's lost-focus handler.
                    SendButtonData.DestinatonPath = m_folderText.Text;
                    // Focus goes back to the reference button after the browser closes.
                    m_referenceButton.Focus();
                }
            }
            finally
            {
                // Release resource
                if (null != browser)
                {
                    // Disposal runs whether the dialog returned OK, was cancelled or threw.
                    browser.Dispose();
                    browser = null;
                }
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
            
            
        }

        /// **********************************************************************
        /// <summary>
        /// This event handler function is invoked when the Button control is loaded.
        /// </summary>
        /// <param name="i_sender">Object</param>
        /// <param name="i_e">RoutedEventArgs</param> 
        /// <returns>None</returns>
        /// **********************************************************************
        private void referenceButtonLoaded(Object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                Button tempButton = i_sender as Button;
                if (null != tempButton)
                {
                    // Gives the reference button keyboard focus as soon as it is loaded.
                    tempButton.Focus();
                };
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
            
        }
        
        /// **********************************************************************
        /// <summary>
        /// This event handler function is invoked when the textbox control is lost focus.
        /// </summary>
        /// <param name="i_sender">Object</param>
        /// <param name="i_e">RoutedEventArgs</param> 
        /// <returns>None</returns>
        /// **********************************************************************
        private void onFolderTextLostFocusHandler(Object i_sender, RoutedEventArgs i_e)
        {
            // Copies the text exactly as typed, so an empty box stores an empty destination path.
            SendButtonData.DestinatonPath = m_folderText.Text;
        }
        #endregion
    }
}
