namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
    /// <summary>
    /// Constants of the detail mode: the message numbers its jobs pass to LE_Exception and LE_MessageBox as the method
    /// part of the error code (MESSAGE_nn is nn), and the sample strings a new text box is sized by before anything
    /// is typed (LE_DetailStatusViewModel.SetCreateTextBoxPosition: the wider of a full-width and a Latin letter, and
    /// the height of the Latin letter).
    /// </summary>
    internal static class LE_CommonConst
    {
        /// <summary>Full-width sample letter</summary>
        internal const string NORTH = "\u5317";

        /// <summary>Latin sample letter</summary>
        internal const string ALPHA = "A";

        /// <summary>Method id 1 of the error code</summary>
        internal const int MESSAGE_01 = 1;

        /// <summary>Method id 4 of the error code</summary>
        internal const int MESSAGE_04 = 4;

        /// <summary>Method id 6 of the error code</summary>
        internal const int MESSAGE_06 = 6;

        /// <summary>Method id 11 of the error code</summary>
        internal const int MESSAGE_11 = 11;

        /// <summary>Method id 15 of the error code</summary>
        internal const int MESSAGE_15 = 15;

        /// <summary>Method id 26 of the error code</summary>
        internal const int MESSAGE_26 = 26;

        /// <summary>Method id 40 of the error code</summary>
        internal const int MESSAGE_40 = 40;

        /// <summary>Method id 48 of the error code</summary>
        internal const int MESSAGE_48 = 48;

        /// <summary>Method id 50 of the error code</summary>
        internal const int MESSAGE_50 = 50;

        /// <summary>Method id 52 of the error code</summary>
        internal const int MESSAGE_52 = 52;

        /// <summary>Method id 53 of the error code</summary>
        internal const int MESSAGE_53 = 53;

        /// <summary>Method id 63 of the error code</summary>
        internal const int MESSAGE_63 = 63;

        /// <summary>Method id 66 of the error code</summary>
        internal const int MESSAGE_66 = 66;
    }
}
