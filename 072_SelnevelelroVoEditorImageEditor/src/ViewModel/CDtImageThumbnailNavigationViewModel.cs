using System.Windows.Threading;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Image.Editor.ViewModel
{
    /// <summary>
    /// View model of thumbnail navigation for the image editor.
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtImageThumbnailNavigationViewModel : CDtThumbnailNavigationViewModelBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtImageThumbnailNavigationViewModel"/> class.
        /// </summary>
        /// <param name="i_editorParameter">The environment setting information of the editor system.</param>
        public CDtImageThumbnailNavigationViewModel(CDtEditorParameter i_editorParameter)
            : base(i_editorParameter)
        {
        }
    }
}
