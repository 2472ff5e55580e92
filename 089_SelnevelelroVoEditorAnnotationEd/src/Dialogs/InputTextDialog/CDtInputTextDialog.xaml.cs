using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.InputTextDialog
{
    /// <summary>
    /// This class is a partial class for a XAML form of CDtInputTextDialog.
    /// </summary>
    public partial class CDtInputTextDialog : Window
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_viewModel">ViewModel object</param>
        public CDtInputTextDialog(object i_viewModel)
        {
            // DataContext is set before InitializeComponent, so the bindings built while loading
            // the XAML resolve against the view model from their first pass instead of starting
            // with no source.
            this.DataContext = i_viewModel;
            InitializeComponent();
        }
        #endregion

        #region Debug
        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>The string that represents the current object.</returns>
        public override string ToString()
        {
            return $"Base:{base.ToString()}";
        }
        #endregion Debug
    }
}
