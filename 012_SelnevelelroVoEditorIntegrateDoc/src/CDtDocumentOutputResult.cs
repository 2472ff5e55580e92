namespace Selnevel.elroVo.Editor.Integrate.DocumentOutput
{
    /// <summary>
    /// document output result
    /// </summary>
    public class CDtDocumentOutputResult
    {
        /// <summary>
        /// Whether to show eco staple maximum over side message
        /// </summary>
        public bool IsShowEcoStapleMaximumOverSideMessage { get; internal set; }
    }
}
