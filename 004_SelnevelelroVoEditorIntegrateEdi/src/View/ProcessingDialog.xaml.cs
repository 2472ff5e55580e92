namespace Selnevel.elroVo.Editor.Integrate.Editor.View
{
    /// <summary>
    /// 処理中ダイアログのコード.
    /// </summary>
    public partial class CDtProcessingDialog
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtProcessingDialog" /> class.
        /// </summary>
        public CDtProcessingDialog()
        {
            // Builds the dialog from its XAML; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
