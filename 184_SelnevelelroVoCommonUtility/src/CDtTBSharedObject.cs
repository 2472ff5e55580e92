/*
 * Passes a thumbnail request to whichever handler subscribed to OnTrance and returns the string
 * that handler writes back. CDtTBSharedObject derives from MarshalByRefObject, so calls from
 * another application domain reach it through a proxy.
 */
namespace Selnevel.elroVo.Common.Utility
{
    using System;
    using System.Drawing;
    
    /// <summary>Thumbnail 정보 데이터 EventArgs</summary>
    public class ThumbnailinfoEventArgs : EventArgs
    {
        /// <summary>Thumbnail</summary>
        public string Thumbnail { get; set; }

        /// <summary>파일 경로</summary>
        public string FilePath { get; set; }

        /// <summary>Thumbnail 크기</summary>
        public Size ThumbnailSize { get; set; }

        /// <summary>
        /// Thumbnail is left null here, for an OnTrance handler to fill in.
        /// </summary>
        public ThumbnailinfoEventArgs(string filePath, Size thumbnailSize)
        {
            this.FilePath = filePath;
            this.ThumbnailSize = thumbnailSize;
        }
    }

    public class CDtTBSharedObject : System.MarshalByRefObject
    {
        /// <summary> Shared Channel name</summary>
        public const string CHANNEL_NAME = "ThumbBridge Client";

        /// <summary> Shared Port name</summary>
        public const string PORT_NAME = "remote";

        /// <summary> Shared URI name</summary>
        public const string OBJ_URI = "ThumbBridge";

        public string Thumbnail { get; set; }

        public event EventHandler<ThumbnailinfoEventArgs> OnTrance;
        /// <summary>
        /// Returns string.Empty when no handler is attached; otherwise the handlers run
        /// synchronously and the args' Thumbnail is returned, which stays null if no handler set
        /// it.
        /// </summary>
        public string DataTrance(string filePath, Size thumbnailSize)
        {
            string rtn = string.Empty;

            if (OnTrance != null)
            {
                var args = new ThumbnailinfoEventArgs(filePath, thumbnailSize);

                this.OnTrance.Invoke(this, args);

                if (args != null)
                {
                    rtn = args.Thumbnail;
                }
            }

            return rtn;
        }
    }
}
