namespace Selnevel.elroVo.Editor.Integrate
{
    /// <summary>
    /// Logic interaction implement for ToggleButton of Strikethrough that MediaElement needed 
    /// </summary>
    namespace CommonUI
    {
        namespace Controls
        {
            namespace Common
            {
                /// <summary>
                /// Strikethrough toggle button class
                /// </summary>
                public partial class CDtStrikethroughToggleButton : System.Windows.Controls.Primitives.ToggleButton
                {
                    /// <summary>
                    /// object to sync
                    /// </summary>
                    private static object s_LockObject = new object();

                    /// <summary>
                    /// Constructor
                    /// </summary>
                    public CDtStrikethroughToggleButton()
                    {
                        // One static lock is shared by all strikethrough buttons, so no two
                        // constructors of this class run InitializeComponent at the same time.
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
