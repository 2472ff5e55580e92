/*
 * A ribbon combo box that draws a sample line with a chosen brush, thickness and length. The brush
 * defaults to black, the thickness to 4 and the length to 40. LineEndPoint is a read-only
 * dependency property that the XAML can bind to as the end of a horizontal line. It follows
 * LineLength: every change of LineLength forces a new coercion, and the coercion replaces the
 * value with (LineLength, 0). Only this class holds the private key, so outside code can read
 * LineEndPoint but cannot set it.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Ribbon
{
    [System.CLSCompliant(false)]
    public partial class CDtRibbonLineComboBox : CDtRibbonComboBox
    {
        #region Public Properties
        /// <summary>
        /// Line color
        /// </summary>
        public Brush LineColorBrush
        {
            get
            {
                return (Brush)GetValue(LineColorBrushProperty);
            }
            set
            {
                SetValue(LineColorBrushProperty, value);
            }
        }
        /// <summary>
        /// Line thickness
        /// </summary>
        public double LineThickness
        {
            get
            {
                return (double)GetValue(LineThicknessProperty);
            }
            set
            {
                SetValue(LineThicknessProperty, value);
            }
        }
        /// <summary>
        /// Line length
        /// </summary>
        public double LineLength
        {
            get
            {
                return (double)GetValue(LineLengthProperty);
            }

            set
            {
                SetValue(LineLengthProperty, value);
            }
        }

        /// <summary>
        /// LineLengthChanged
        /// </summary>
        private static void lineLengthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CDtRibbonLineComboBox myThis = d as CDtRibbonLineComboBox;
            if (myThis != null)
            {
                // Coercion is how the read-only LineEndPoint is refreshed; without this call it
                // would keep its old point after the length changes.
                myThis.CoerceValue(LineEndPointProperty);
            }
        }

        /// <summary>
        /// Line Output
        /// </summary>
        public Point LineEndPoint
        {
            get
            {
                // The default (40, 0) matches the default LineLength of 40, so the two agree
                // before any coercion runs.
                return (Point)GetValue(LineEndPointProperty);
            }
        }

        /// <summary>
        /// Update lineEndPoint
        /// </summary>
        private static object coerceLineEndPoint(DependencyObject d, object baseValue)
        {
            Point value = (Point)baseValue;
            CDtRibbonLineComboBox myThis = d as CDtRibbonLineComboBox;
            if (myThis != null)
            {
                // The base value is ignored and only the length is used; for example, LineLength
                // 25 gives the point (25, 0).
                value = new Point(myThis.LineLength, 0);
            }

            // If the object is not this control, the base value passes through unchanged.
            return value;
        }
        #endregion

        #region Dependency Properties
        /// <summary>
        /// LineColorProperty
        /// </summary>
        public static readonly DependencyProperty LineColorBrushProperty =
            DependencyProperty.Register("LineColorBrush", typeof(Brush), typeof(CDtRibbonLineComboBox), new PropertyMetadata(Brushes.Black));
        /// <summary>
        /// LineThicknessProperty
        /// </summary>
        public static readonly DependencyProperty LineThicknessProperty =
            DependencyProperty.Register("LineThickness", typeof(double), typeof(CDtRibbonLineComboBox), new PropertyMetadata((double)4));
        /// <summary>
        /// LineLength Property
        /// </summary>
        public static readonly DependencyProperty LineLengthProperty =
            DependencyProperty.Register("LineLength", typeof(double), typeof(CDtRibbonLineComboBox), new PropertyMetadata((double)40,lineLengthChanged));
        /// <summary>
        /// LineEndPoint KEY Property
        /// </summary>
        private static DependencyPropertyKey LineEndPointPropertyKey = DependencyProperty.RegisterReadOnly("LineEndPoint", typeof(Point), typeof(CDtRibbonLineComboBox), new PropertyMetadata(new Point(40, 0),
             null, new CoerceValueCallback(coerceLineEndPoint)));
        /// <summary>
        /// LineEndPointPropertyKey DependencyProperty
        /// </summary>
        public static readonly DependencyProperty LineEndPointProperty = LineEndPointPropertyKey.DependencyProperty;
        #endregion

        #region Private fields
        /// <summary>
        /// Synchronization object for multi thread.
        /// </summary>
        private static object s_LockObject = new object();
          #endregion

        #region Constructor/Destructor
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtRibbonLineComboBox()
        {
            // A static lock shared by all instances of this class only, so their markup is loaded
            // one at a time.
            lock (s_LockObject)
            {
                this.InitializeComponent();
            }
        }
        #endregion      

        #region Events

        private void OnDeferScrollToOffsetExecuted(object sender, CanExecuteRoutedEventArgs e)
        {
            // Marking the query handled stops it from routing further, and CanExecute keeps its
            // default of false, so the command is disabled here.
            e.Handled = true;
        }
        #endregion
    }
}
