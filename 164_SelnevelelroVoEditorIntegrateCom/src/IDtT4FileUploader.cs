namespace Selnevel.elroVo.Editor.Integrate.CommonProcessor
{
    /// <summary>
    /// Interface for file upload processing to T4.
    /// </summary>
    public interface IDtT4FileUploader
    {
        /// <summary>
        /// Gets file path.
        /// </summary>
        string FilePath { get; }

        /// <summary>
        /// Upload method.
        /// </summary>
        /// <returns>Upload result.</returns>
        bool Upload();
    }
}
