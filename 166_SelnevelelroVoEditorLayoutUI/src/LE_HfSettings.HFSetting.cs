namespace Selnevel.elroVo.Editor.Layout.UI
{
    /// <summary>
    /// The header/footer settings mode: the operations it offers.
    /// </summary>
    internal partial class LE_HfSettings
    {
        /// <summary>
        /// What is done with the header and footer blocks, in the order of the ribbon's operations combo box and of
        /// HFOperationString (the same order as CDtHFOperation: delete, retain, no setting).
        /// </summary>
        internal enum HFSetting
        {
            /// <summary>The header and footer blocks are deleted</summary>
            DELETEASSETTING = 0,

            /// <summary>The header and footer blocks are retained</summary>
            RETAINASSETTTING = 1,

            /// <summary>No header/footer setting</summary>
            NOSETTING = 2,
        }
    }
}
