namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
        /// <summary>
        /// Six thread states; Failed is listed first, so it is the default value 0.
        /// </summary>
        public enum ThreadStatuses
    {
        Failed,
        Pending,
        Canceled,
        Finished,
        PendingImageVanishedOnPage,
        Preparing,

    }

}
