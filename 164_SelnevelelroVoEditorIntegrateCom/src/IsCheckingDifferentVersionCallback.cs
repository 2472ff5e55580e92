namespace Selnevel.elroVo.Editor.Integrate.CommonProcessor
{
    /// <summary>
    /// Callback function for checking different elroVo version.
    /// </summary>
    /// <returns>
    /// True: different version,
    /// False: same version.
    /// </returns>
    public delegate bool IsCheckingDifferentVersionCallback();
}
