/*
 * A ribbon toggle button for sticky notes whose look comes from its XAML. Beyond loading that
 * markup, it adds only SelectedColorBrush, a dependency property that the markup or callers can
 * bind to show the chosen colour.
 */
using System.Windows;
using System.Windows.Controls.Ribbon;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Ribbon
{
    public partial class CDtRibbonStickyNoteToggleButton : RibbonToggleButton
    {
        /// <summary>
        /// Synchronization object for multi thread.
        /// </summary>
        private static object s_LockObject = new object();

        #region Public Property
        /// <summary>
        /// Selected color property. 
        /// </summary>
        public Brush SelectedColorBrush
        {
            get
            {
                // The property is registered without metadata, so it is null until a value is set
                // or bound.
                return (Brush)GetValue(SelectedColorBrushProperty);
            }
            set
            {
                SetValue(SelectedColorBrushProperty, value);
            }
        }
        #endregion

        #region Dependency Propeerties
        /// <summary>
        /// SelectedColorBrushProperty
        /// </summary>
        public static readonly DependencyProperty SelectedColorBrushProperty =
            DependencyProperty.Register("SelectedColorBrush", typeof(Brush), typeof(CDtRibbonStickyNoteToggleButton));
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public CDtRibbonStickyNoteToggleButton()
        {
            // The static lock means that two instances of this class never run InitializeComponent
            // at the same time.
            lock (s_LockObject)
            {
                InitializeComponent();
            }
        }
        #endregion

    }
}
