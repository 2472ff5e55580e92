namespace Selnevel.elroVo.Editor.Integrate
{
    /// <summary>
    /// Logic interaction implement for ToggleButton of Italic that MediaElement needed 
    /// </summary>
    namespace CommonUI
    {
        namespace Controls
        {
            namespace Common
            {
                /// <summary>
                /// Italic toggle button class
                /// </summary>
                public partial class CDtItalicToggleButton : System.Windows.Controls.Primitives.ToggleButton
                {
                    /// <summary>
                    /// object to sync
                    /// </summary>
                    private static object s_LockObject = new object();

                    /// <summary>
                    /// Constructor
                    /// </summary>
                    public CDtItalicToggleButton()
                    {
                        // Every instance shares this static lock, so only one constructor of this
                        // class runs InitializeComponent at a time. Nothing after the markup load
                        // is covered by the lock.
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
