using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Selnevel.elroVo.Editor.Layout.UI;

namespace Selnevel.elroVo.Editor.Layout.UI.Dialog
{
    /// <summary>
    /// This class is custom dialog to avoid user interaction while Redactions are applied to a document
    /// </summary>
    public sealed partial class LE_BlackoutProgressDialog : Window
    {
        /// <summary>
        /// Whether black out operation is finished
        /// Closing the dialog is only valid when black out operation is finished
        /// </summary>
        private bool isBlackOutFinish = false;

        public LE_BlackoutProgressDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Prevents the dialog from closing until the black out operation is finished
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        protected override void OnClosing(CancelEventArgs e)
        {
            // Cancels every close request, including the title bar button and Close() calls, until
            // ApplyRedactionsComplete has run.
            if (!isBlackOutFinish)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Marks the black out operation as finished and closes the progress dialog.
        /// </summary>
        internal void ApplyRedactionsComplete()
        {
            // The flag must be set before Close, or OnClosing would cancel this close too.
            isBlackOutFinish = true;
            this.Close();
        }
    }
}
