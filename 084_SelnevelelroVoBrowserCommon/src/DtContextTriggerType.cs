namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// What opened a context menu (<see cref="CDtContextData"/>).
    /// </summary>
    public enum DtContextTriggerType
    {
        /// <summary>
        /// The menu key or Shift+F10.
        /// </summary>
        Key,

        /// <summary>
        /// The right mouse button.
        /// </summary>
        Mouse,
    }
}
