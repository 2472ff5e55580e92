namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// How a mouse (rubber-band) selection in a list updates the items it covers.
    /// </summary>
    public enum DtUpdateType
    {
        /// <summary>
        /// While dragging: covered items are only highlighted.
        /// </summary>
        Highlight,

        /// <summary>
        /// The drag ended: covered items are selected.
        /// </summary>
        Selection,

        /// <summary>
        /// The drag was cancelled.
        /// </summary>
        Cancel,
    }
}
