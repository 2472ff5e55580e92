/*
 * Supplies the data for a general text-input dialog: the window title, the label beside the input
 * box, the OK and Cancel captions, a maximum input length and the edited text. Each of these is a
 * property that notifies only on a real change. Callers build the object through the internal
 * constructor with an initial text, then call SetGlossery to fill the four captions.
 * MaxInputLength keeps its default of zero unless it is set. A lazily created command, run when
 * the input box gets keyboard focus, selects the whole text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.InputTextDialog
{
    /// <summary>
    /// This class is a ViewModel class of CDtInputTextDialog.
    /// </summary>
    class CDtInputTextDialogViewModel : CDtViewModelBase
    {
        #region Variables
        /// <summary>
        /// WindowTitle
        /// </summary>
        private string _windowTitle;
        /// <summary>
        /// InputTextBoxLabel
        /// </summary>
        private string _inputTextBoxLabel;
        /// <summary>
        /// OKButtonLabel
        /// </summary>
        private string _okButtonLabel;
        /// <summary>
        /// CancelButtonLabel
        /// </summary>
        private string _cancelButtonLabel;
        /// <summary>
        /// MaxInputLength
        /// </summary>
        private int _maxInputLength;
        /// <summary>
        /// Text
        /// </summary>
        private string _text;
        /// <summary>
        /// InputTextBoxGotKeyboardFocusCommand
        /// </summary>
        private CDtIntegrateRelayCommand _inputTextBoxGotKeyboardFocusCommand;
        #endregion
        #region Properties
        /// <summary>
        /// WindowTitle
        /// </summary>
        public string WindowTitle
        {
            get
            {
                return this._windowTitle;
            }
            set
            {
                // This is an ordinal comparison, as in the other string setters here, so only an
                // actual difference in text raises PropertyChanged.
                if (!string.Equals(this._windowTitle, value))
                {
                    this._windowTitle = value;
                    NotifyPropertyChanged(nameof(this.WindowTitle));
                }
            }
        }

        /// <summary>
        /// InputTextBoxLabel
        /// </summary>
        public string InputTextBoxLabel
        {
            get
            {
                return this._inputTextBoxLabel;
            }
            set
            {
                if (!string.Equals(this._inputTextBoxLabel, value))
                {
                    this._inputTextBoxLabel = value;
                    NotifyPropertyChanged(nameof(this.InputTextBoxLabel));
                }
            }
        }

        /// <summary>
        /// OKButtonLabel
        /// </summary>
        public string OKButtonLabel
        {
            get
            {
                return this._okButtonLabel;
            }
            set
            {
                if (!string.Equals(this._okButtonLabel, value))
                {
                    this._okButtonLabel = value;
                    NotifyPropertyChanged(nameof(this.OKButtonLabel));
                }
            }
        }

        /// <summary>
        /// CancelButtonLabel
        /// </summary>
        public string CancelButtonLabel
        {
            get
            {
                return this._cancelButtonLabel;
            }
            set
            {
                if (!string.Equals(this._cancelButtonLabel, value))
                {
                    this._cancelButtonLabel = value;
                    NotifyPropertyChanged(nameof(this.CancelButtonLabel));
                }
            }
        }

        /// <summary>
        /// MaxInputLength
        /// The length of the inputted character
        /// </summary>
        public int MaxInputLength
        {
            get
            {
                return this._maxInputLength;
            }
            set
            {
                // Any integer is accepted here, including zero or a negative number, because no
                // range check is done.
                if (this._maxInputLength != value)
                {
                    this._maxInputLength = value;
                    NotifyPropertyChanged(nameof(this.MaxInputLength));
                }
            }
        }

        /// <summary>
        /// Text
        /// </summary>
        public string Text
        {
            get
            {
                return this._text;
            }
            set
            {
                if (!string.Equals(this._text, value))
                {
                    this._text = value;
                    NotifyPropertyChanged(nameof(this.Text));
                }
            }
        }

        /// <summary>
        /// InputTextBoxGotKeyboardFocusCommand
        /// </summary>
        public ICommand InputTextBoxGotKeyboardFocusCommand
        {
            get
            {
                // The command is created once, on first access. It wraps
                // inputTextBoxGotKeyboardFocusExecute, which receives whatever parameter the
                // command is executed with.
                if (this._inputTextBoxGotKeyboardFocusCommand == null)
                {
                    this._inputTextBoxGotKeyboardFocusCommand = new CDtIntegrateRelayCommand(this.inputTextBoxGotKeyboardFocusExecute);
                }
                return this._inputTextBoxGotKeyboardFocusCommand;
            }
        }

        #endregion

        /// <summary>
        /// CDtInputTextDialogViewModel
        /// </summary>
        private CDtInputTextDialogViewModel() : base()
        {

        }

        /// <summary>
        /// CDtInputTextDialogViewModel
        /// </summary>
        /// <param name="i_text">The text of default value in the input text box</param>
        internal CDtInputTextDialogViewModel(string i_text) : this()
        {
            // A null argument becomes an empty string, so Text is never null right after
            // construction. For example, passing null yields "" and passing "abc" keeps "abc".
            string text = string.Empty;
            if (i_text != null)
            {
                text = i_text;
            }

            // This goes through the property setter. Because the field starts as null, even an
            // empty text counts as different and raises PropertyChanged.
            this.Text = text;
        }

        /// <summary>
        /// Set the glossary
        /// </summary>
        /// <param name="i_windowTitle">The title of the window</param>
        /// <param name="i_inputLabel">The label to be displayed next to the entry field.</param>
        /// <param name="i_okButtonLabel">The label of the OK button.</param>
        /// <param name="i_cancelButtonLabel">The label of the Cancel button.</param>
        internal void SetGlossery(string i_windowTitle, string i_inputLabel, string i_okButtonLabel, string i_cancelButtonLabel)
        {
            // All four captions are checked before any is assigned, so a failed call leaves the
            // previous captions untouched. The first missing one, in parameter order, decides
            // which name the exception reports.
            if (string.IsNullOrEmpty(i_windowTitle))
            {
                // Empty strings are rejected too, but the exception type is ArgumentNullException
                // in both cases. The message is logged before the throw, so the failure reaches
                // the log even if the caller catches it.
                ArgumentNullException e = new ArgumentNullException(nameof(i_windowTitle));
                CDtDefines.LOGGER.LogError("{0}", e.Message);
                throw e;
            }

            if (string.IsNullOrEmpty(i_inputLabel))
            {
                ArgumentNullException e = new ArgumentNullException(nameof(i_inputLabel));
                CDtDefines.LOGGER.LogError("{0}", e.Message);
                throw e;
            }

            if (string.IsNullOrEmpty(i_okButtonLabel))
            {
                ArgumentNullException e = new ArgumentNullException(nameof(i_okButtonLabel));
                CDtDefines.LOGGER.LogError("{0}", e.Message);
                throw e;
            }

            if (string.IsNullOrEmpty(i_cancelButtonLabel))
            {
                ArgumentNullException e = new ArgumentNullException(nameof(i_cancelButtonLabel));
                CDtDefines.LOGGER.LogError("{0}", e.Message);
                throw e;
            }


            // Each assignment raises PropertyChanged only if the caption differs from the current
            // one, so calling this twice with the same captions notifies only once per caption.
            this.WindowTitle = i_windowTitle;
            this.InputTextBoxLabel = i_inputLabel;
            this.OKButtonLabel = i_okButtonLabel;
            this.CancelButtonLabel = i_cancelButtonLabel;
        }

        /// <summary>
        /// Processing when the input text box gets keyboard focus
        /// </summary>
        /// <param name="i_parameter">The event parameter that accompanies the command</param>
        private void inputTextBoxGotKeyboardFocusExecute(object i_parameter)
        {
            // The parameter is resolved to the TextBox the command is attached to; if that yields
            // no TextBox, the call does nothing.
            TextBox textBox = CDtTriggerActionUtility.GetAssociatedObject<TextBox>(i_parameter);
            if (textBox != null)
            {

                // The caret is first collapsed to the start. SelectAll is then queued on the
                // current thread's dispatcher, so it runs after the focus change has been handled
                // rather than inside it.
                textBox.Select(0, 0);
                Dispatcher.CurrentDispatcher.BeginInvoke((Action)textBox.SelectAll);
            }
        }
    }
}
