/*
 * Extends ComboBox with LineColorBrush, LineThickness and LineLength, so the control's markup can
 * draw a sample line. LineEndPoint is a read-only property derived from LineLength as (LineLength,
 * 0) through value coercion. Its default (40, 0) matches the default LineLength of 40. Whenever
 * LineLength changes, lineLengthChanged forces the coercion to run again, so the end point follows
 * the length without any public setter.
 */
namespace Selnevel.elroVo.Editor.Integrate
{
    /// <summary>
    /// Logic interaction implement for ComboBox of line pattern that MediaElement needed 
    /// </summary>
    namespace CommonUI
    {
        namespace Controls
        {
            namespace Common
            {
                /// <summary>
                /// Line combobox class
                /// </summary>
                public partial class CDtLineComboBox : System.Windows.Controls.ComboBox
                {
                    /// <summary>
                    /// object to sync
                    /// </summary>
                    private static object s_LockObject = new object();

                    /// <summary>
                    /// LineColorBrush dependency property
                    /// </summary>
                    public static readonly System.Windows.DependencyProperty LineColorBrushProperty =
                        System.Windows.DependencyProperty.Register(
                        "LineColorBrush",
                        typeof(System.Windows.Media.Brush),
                        typeof(CDtLineComboBox),
                        new System.Windows.PropertyMetadata(System.Windows.Media.Brushes.Black));
                    /// <summary>
                    /// LineThickness dependency property
                    /// </summary>
                    public static readonly System.Windows.DependencyProperty LineThicknessProperty =
                        System.Windows.DependencyProperty.Register(
                        "LineThickness",
                        typeof(double),
                        typeof(CDtLineComboBox),
                        new System.Windows.PropertyMetadata(4d));
                    /// <summary>
                    /// LineLength dependency property
                    /// </summary>
                    public static readonly System.Windows.DependencyProperty LineLengthProperty =
                        System.Windows.DependencyProperty.Register(
                        "LineLength",
                        typeof(double),
                        typeof(CDtLineComboBox),
                        new System.Windows.PropertyMetadata(40d, lineLengthChanged));
                                        /// <summary>
                    /// LineEndPoint dependency property
                    /// </summary>
                    private static System.Windows.DependencyPropertyKey LineEndPointPropertyKey =
                        System.Windows.DependencyProperty.RegisterReadOnly(
                        "LineEndPoint",
                        typeof(System.Windows.Point),
                        typeof(CDtLineComboBox),
                        new System.Windows.PropertyMetadata(
                            new System.Windows.Point(40d, 0d),
                            null, coerceLineEndPoint));
                    /// <summary>
                    /// Local dependency property of LineEndPoint
                    /// </summary>
                    public static readonly System.Windows.DependencyProperty LineEndPointProperty = LineEndPointPropertyKey.DependencyProperty;

                    /// <summary>
                    /// Constructor
                    /// </summary>
                    public CDtLineComboBox()
                    {
                        // The static lock serialises InitializeComponent across all instances of
                        // this control.
                        lock (s_LockObject)
                        {
                            this.InitializeComponent();
                        }
                    }
                    /// <summary>
                    /// LineColorBrush property
                    /// </summary>
                    public System.Windows.Media.Brush LineColorBrush
                    {
                        // Defaults to Brushes.Black; it has no change callback, so nothing else is
                        // recomputed when the brush changes.
                        get { return (System.Windows.Media.Brush)GetValue(LineColorBrushProperty); }
                        set { SetValue(LineColorBrushProperty, value); }
                    }
                    /// <summary>
                    /// LineThickness property
                    /// </summary>
                    public double LineThickness
                    {
                        // Defaults to 4; like the brush, it is stored only and has no callback.
                        get { return (double)GetValue(LineThicknessProperty); }
                        set { SetValue(LineThicknessProperty, value); }
                    }
                    /// <summary>
                    /// LineLength property
                    /// </summary>
                    public double LineLength
                    {
                        // Defaults to 40. Each change runs lineLengthChanged, which recomputes
                        // LineEndPoint.
                        get { return (double)GetValue(LineLengthProperty); }
                        set { SetValue(LineLengthProperty, value); }
                    }
                    /// <summary>
                    /// Changed LineLength property
                    /// </summary>
                    /// <param name="io_DepdencyObject">Changed LineLength propert subject</param>
                    /// <param name="io_Args">Event argument</param>
                    private static void lineLengthChanged(System.Windows.DependencyObject io_DepdencyObject,
                        System.Windows.DependencyPropertyChangedEventArgs io_Args)
                    {
                        // The null check skips objects that are not this control.
                        var lineComboBox = io_DepdencyObject as CDtLineComboBox;
                        if (lineComboBox != null)
                        {
                            // CoerceValue reruns coerceLineEndPoint, which is the only way
                            // LineEndPoint changes. Example: setting LineLength to 60 gives a
                            // LineEndPoint of (60, 0).
                            lineComboBox.CoerceValue(LineEndPointProperty);
                        }
                    }
                    /// <summary>
                    /// LineEndPoint property
                    /// </summary>
                    public System.Windows.Point LineEndPoint
                    {
                        // There is no setter, and the DependencyPropertyKey is private, so outside
                        // code can read this value but only the coercion sets it.
                        get { return (System.Windows.Point)GetValue(LineEndPointProperty); }
                    }
                    /// <summary>
                    /// Value coercion callback for LineEndPoint property
                    /// </summary>
                    /// <param name="io_d">Value changed DependencyObject</param>
                    /// <param name="io_EndPointValue">value changed value</param>
                    /// <returns>coined data</returns>
                    private static object coerceLineEndPoint(System.Windows.DependencyObject io_d,
                        object io_EndPointValue)
                    {
                        // For this control the incoming value is ignored and rebuilt from
                        // LineLength with Y fixed at 0, e.g. a base value of (40, 0) with
                        // LineLength 25 is returned as (25, 0). Other objects get their value back
                        // unchanged.
                        System.Windows.Point lineEndPoint = (System.Windows.Point)io_EndPointValue;
                        var lineComboBox = io_d as CDtLineComboBox;
                        if (lineComboBox != null)
                        {
                            lineEndPoint = new System.Windows.Point(lineComboBox.LineLength, 0d);
                        }
                        return lineEndPoint;
                    }
                    /// <summary>
                    /// command canexecute event
                    /// </summary>
                    /// <param name="i_Sender">Event sender</param>
                    /// <param name="io_Args">parameter data</param>
                    private void OnDeferScrollToOffsetExecuted(object i_Sender, System.Windows.Input.CanExecuteRoutedEventArgs io_Args)
                    {
                        // Marking CanExecute handled without setting CanExecute, whose default is
                        // false, stops the query from routing further and reports the command as
                        // not executable.
                        io_Args.Handled = true;
                    }			
                }
            }
        }
    }
}
