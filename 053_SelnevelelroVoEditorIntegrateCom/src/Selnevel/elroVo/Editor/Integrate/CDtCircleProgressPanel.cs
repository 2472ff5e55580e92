namespace Selnevel.elroVo.Editor.Integrate
{
    /// <summary>
    /// Logic interaction implement for Progress bar with round type.
    /// </summary>
    namespace CommonUI
    {
        /// <summary>
        /// Common controls
        /// </summary>
        namespace Controls
        {
            /// <summary>
            /// Common controls parts
            /// </summary>
            namespace Common
            {
                /// <summary>
                /// Logic interaction implement for Progress bar with round type.
                /// </summary>
                public partial class CDtCircleProgressPanel :System.Windows.Controls.UserControl
                {
                    /// <summary>
                    ///	object to sync
                    /// </summary>
                    private static object s_LockObject = new object();

                    /// <summary>
                    /// Apportionment for Label property for DependencyProperty object.
                    /// </summary>
                    public static readonly System.Windows.DependencyProperty LabelProperty =
                        System.Windows.DependencyProperty.Register("Label",
                                                  typeof(string), typeof(CDtCircleProgressPanel),
                                                  new System.Windows.FrameworkPropertyMetadata());

                    /// <summary>
                    /// Constructor
                    /// </summary>
                    public CDtCircleProgressPanel()
                    {
                        // All progress panels share one static lock, so their markup is never
                        // loaded by two constructors at the same time.
                        lock (s_LockObject)
                        {
                            this.InitializeComponent();
                        }
                    }

                    /// <summary>
                    /// Label
                    /// </summary>
                    public string Label
                    {
                        // The metadata gives no default value, so this returns null until a
                        // caption is set. A non-string value also yields null.
                        get { return this.GetValue(LabelProperty) as string; }
                        set { this.SetValue(LabelProperty, value); }
                    }
                }
            }
        }
    }
}
