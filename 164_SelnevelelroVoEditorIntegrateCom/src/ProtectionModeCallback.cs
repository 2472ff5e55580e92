namespace Selnevel.elroVo.Editor.Integrate.CommonProcessor
{
    /// <summary>
    /// Callback method for protecting mode.
    /// </summary>
    public delegate void ProtectionModeCallback();
}
