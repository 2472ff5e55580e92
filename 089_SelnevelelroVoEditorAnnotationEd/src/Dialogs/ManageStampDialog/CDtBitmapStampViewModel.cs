using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageStampDialog
{
    /// <summary>
    /// Class handling the view model to enter Bitmap Stamp information.
    /// </summary>
    internal class CDtBitmapStampViewModel : CDtStampViewModelBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtBitmapStampViewModel()
        {
            // Marks this view model as the bitmap kind for the shared base class.
            this.StampType = StampTypes.ImageStamp;
        }

        /// <summary>
        /// Relaycommand used when the Bitmap file path control loses focus.
        /// </summary>
        public ICommand FilePathTextLostFocusCommand
        {
            get
            {
                // Created on the first get and reused afterwards, so every binding receives the
                // same command instance.
                if (null == this._filePathTextLostFocusCommand)
                {
                    this._filePathTextLostFocusCommand = new CDtIntegrateRelayCommand(this.filePathTextLostFocusExecute);
                }
                return this._filePathTextLostFocusCommand;
            }
        }
        /// <summary>
        /// Execute function for File Path Text LostFocus  Relaycommand. Called when the bitmap file path
        /// control loses focus.
        /// </summary>
        /// <param name="i_parameter">Command arguments.</param>
        private void filePathTextLostFocusExecute(object i_parameter)
        {
            // A refresh is skipped only when both paths are non-empty and equal by a
            // case-sensitive comparison. An empty path always refreshes, so clearing the box and
            // leaving it twice refreshes twice.
            var isImagePathNullOrEmpty = string.IsNullOrEmpty(this.ImageFilePath);
            var isPrevImagePathNullOrEmpty = string.IsNullOrEmpty(this.m_prevImagePath);
            if (!isImagePathNullOrEmpty && !isPrevImagePathNullOrEmpty && this.m_prevImagePath.Equals(this.ImageFilePath))
            {
                return;
            }
            // Remembered so that a later lost focus or Enter with the same path does not redraw.
            m_prevImagePath = this.ImageFilePath;
            this.NotifyUpdatePreview();
        }

        /// <summary>
        /// Relaycommand used when the Bitmap File path control keydown occurs
        /// </summary>
        public ICommand FilePathTextKeyDownCommand
        {
            get
            {
                if (null == this._filePathTextKeyDownCommand)
                {
                    this._filePathTextKeyDownCommand = new CDtIntegrateRelayCommand(this.filePathTextKeyDownExecute);
                }
                return this._filePathTextKeyDownCommand;
            }
        }
        /// <summary>
        /// Execute Function Relaycommand used when the Bitmap File path control keydowns occurs.
        /// </summary>
        /// <param name="i_parameter">Command Arguments.</param>
        private void filePathTextKeyDownExecute(object i_parameter)
        {
            // The parameter must be CDtTriggerActionCommandArgs carrying KeyEventArgs, because
            // neither cast is checked before use.
            var args = i_parameter as CDtTriggerActionCommandArgs;
            var keyEventArgs = args.EventArgs as KeyEventArgs;
            if (keyEventArgs.Key == Key.Return)
            {
                var textBox = CDtTriggerActionUtility.GetAssociatedObject<TextBox>(i_parameter);
                if (null != textBox)
                {
                    // Takes the text box value at the moment Enter is pressed. If no text box is
                    // found, the current ImageFilePath is compared instead.
                    this.ImageFilePath = textBox.Text;
                }
                var isImagePathNullOrEmpty = string.IsNullOrEmpty(this.ImageFilePath);
                var isPrevImagePathNullOrEmpty = string.IsNullOrEmpty(this.m_prevImagePath);
                if (!isImagePathNullOrEmpty && !isPrevImagePathNullOrEmpty && this.m_prevImagePath.Equals(this.ImageFilePath))
                {
                    return;
                }
                m_prevImagePath = this.ImageFilePath;
                this.NotifyUpdatePreview();
            }
        }


        /// <summary>
        /// Relaycommand used when the Reference button is clicked to pick the Bitmap Image file.
        /// </summary>
        public ICommand ReferenceButtonClickCommand
        {
            get
            {
                if (null == this._referenceButtonClickCommand)
                {
                    this._referenceButtonClickCommand = new CDtIntegrateRelayCommand(this.referenceButtonClickExecute);
                }
                return this._referenceButtonClickCommand;
            }
        }
        /// <summary>
        /// Execute function for ReferenceButtonClick RelayCommand. Called when the reference button
        /// is clicked.
        /// </summary>
        /// <param name="i_parameter">Command Parameters.</param>
        private void referenceButtonClickExecute(object i_parameter)
        {
            var titleText = Application.Current.FindResource("ImageFileSelectDialogTitle") as string;
            var filePath = CDtSelectFileUtility.SelectImageFile(titleText);
            // An empty result leaves the path and preview unchanged. Recording the chosen path
            // keeps a following lost focus from redrawing the same file.
            if (!string.IsNullOrEmpty(filePath))
            {
                this.ImageFilePath = filePath;
                this.m_prevImagePath = ImageFilePath;
                this.NotifyUpdatePreview();
            }
        }
        /// <summary>
        /// Relaycommand used when the Transparency control's value is changed.
        /// </summary>
        public ICommand TransparencyValueChangedCommand
        {
            get
            {
                if (null == this._transparencyValueChangedCommand)
                {
                    this._transparencyValueChangedCommand = new CDtIntegrateRelayCommand(this.transparencyValueChangedExecute);
                }
                return this._transparencyValueChangedCommand;
            }
        }
        /// <summary>
        /// Execute function for Transparency ValueChanged Relaycommand
        /// </summary>
        /// <param name="i_parameter"> Transparency Control Value changed command arguments</param>
        private void transparencyValueChangedExecute(object i_parameter)
        {
            this.NotifyUpdatePreview();
        }
        /// <summary>
        /// Prepares for editing bitmap stamp annotation information in Drawings Layer.
        /// </summary>
        /// <param name="i_settings">Bitmap Stamp information used for editing</param>
        public void PrepareImageEdit(CDtImageAnnotationSettings i_settings)
        {
            if(null == i_settings)
            {
                // Logged before being thrown, so the failure is recorded even if a caller catches
                // it.
                var ex = new ArgumentNullException("i_settings");
                CDtDefines.LOGGER.LogError("{0}", ex.Message);
                throw ex;
            }
            try
            {
                // Suppresses a preview for each property set here. The finally block restores
                // notifications and issues one refresh, even if a setter throws.
                this.IgnoreNotifyUpdatePreview = true;
                this.CanPreview = true;
                this.ImageFilePath = i_settings.SourceFile;
                // Transparency percent is the complement of opacity. For example, ColorOpacity
                // 0.25 gives (1 - 0.25) * 100 = 75. Decimal math turns 0.7 into exactly 30, where
                // double math would give 30.000000000000004.
                decimal transparencyPercent = (decimal.One - new decimal(i_settings.ColorOpacity)) * new decimal(100);
                this.Transparency = Convert.ToDouble(transparencyPercent);
            }
            finally
            {
                this.IgnoreNotifyUpdatePreview = false;
                this.NotifyUpdatePreview();
            }
        }
        /// <summary>
        /// Checks whether the Preview can be updated or not.
        /// </summary>
        /// <returns>true, if preview can be updated.
        /// false, otherwise</returns>
        internal override bool CanUpdatePreview()
        {
            // A bitmap preview is always allowed, even with an empty file path.
            return true;
        }
        /// <summary>
        /// Indicates whether the Font Name used for Bitmap stamp has to be enabled or not.
        /// </summary>
        /// <returns>Always false, since font name used for bitmap stamp is never editable.</returns>
        internal override bool IsEnabledFontName()
        {
            return false;
        }

        #region Private Variables
        string m_prevImagePath;
        #endregion Private Variables
        #region Relaycommands

        Selnevel.elroVo.Editor.Integrate.Editor.Common.CDtIntegrateRelayCommand _filePathTextLostFocusCommand;
        Selnevel.elroVo.Editor.Integrate.Editor.Common.CDtIntegrateRelayCommand _filePathTextKeyDownCommand;
        Selnevel.elroVo.Editor.Integrate.Editor.Common.CDtIntegrateRelayCommand _referenceButtonClickCommand;
        Selnevel.elroVo.Editor.Integrate.Editor.Common.CDtIntegrateRelayCommand _transparencyValueChangedCommand;
        #endregion Relaycommands
    }
}
