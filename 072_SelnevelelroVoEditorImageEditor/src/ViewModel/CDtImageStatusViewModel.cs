using System.Diagnostics.CodeAnalysis;
using Selnevel.elroVo.Editor.Image.Editor.ViewModel.StatusViewModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Image.Editor.ViewModel
{
    /// <summary>
    /// Class that holds the state of the system image.
    /// </summary>
    internal class CDtImageStatusViewModel
    {
        #region properties

        /// <summary>
        /// Gets a status value of focus.
        /// </summary>
        internal CDtImageFocusStatusViewModel FocusStatusViewModel
        {
            // Assigned only in the public constructor, so it is never null after construction.
            get;
            private set;
        }
        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtImageStatusViewModel"/> class.
        /// </summary>
        private CDtImageStatusViewModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtImageStatusViewModel"/> class.
        /// </summary>
        /// <param name="i_editorParameter">Coordinating edit and export function setting.</param>
        internal CDtImageStatusViewModel(CDtEditorParameter i_editorParameter)
        {
            // i_editorParameter must not be null. A null CommonStatusViewModel makes the focus
            // status constructor throw ArgumentNullException.
            this.FocusStatusViewModel = new CDtImageFocusStatusViewModel(i_editorParameter.CommonStatusViewModel);
        }
        #endregion

        #region method

        /// <summary>
        /// Processing that defines the handlers or event handlers when switching editing mode.
        /// </summary>
        internal void ModeChangedInitialize()
        {
            // Status value of focus.
            this.FocusStatusViewModel.ModeChangedInitialize();
        }

        /// <summary>
        /// Define the handlers or event handlers when switching editing mode.
        /// </summary>
        internal void ModeChangedFinalize()
        {
            // Status value of focus.
            this.FocusStatusViewModel.ModeChangedFinalize();
        }
        #endregion
    }
}
