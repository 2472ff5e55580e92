namespace Selnevel.elroVo.Editor.Integrate
{
    /// <summary>
    /// Logic interaction implement for ToggleButton of Underline that MediaElement needed 
    /// </summary>
    namespace CommonUI
    {
        namespace Controls
        {
            namespace Common
            {
                /// <summary>
                /// Underline toggle button
                /// </summary>
                public partial class CDtUnderlineToggleButton : System.Windows.Controls.Primitives.ToggleButton
                {
                    /// <summary>
                    /// object to sync
                    /// </summary>
                    private static object s_LockObject = new object();

                    /// <summary>
                    /// Constructor
                    /// </summary>
                    public CDtUnderlineToggleButton()
                    {
                        // All underline buttons share this static lock, so the markup for this
                        // class is loaded by one constructor at a time.
                        lock (s_LockObject)
                        {
                            this.InitializeComponent();
                        }
                    }		
                }
            }
        }
    }
}
