/*
 * Wraps a WPF ImageSource as a cloneable thumbnail holder.
 */
using System;
using System.Windows.Media;

namespace Selnevel.elroVo.Common.Data
{
    /// <summary>
    /// ファイルに紐付くサムネイル情報を保持します。
    /// </summary>
    [Serializable]
    public class CDtThumbnail : ICloneable
    {
        public ImageSource Thumbnail { get; set; }

        public object Clone()
        {
            CDtThumbnail thumbnail = new CDtThumbnail();
            // A missing image yields an empty copy.
            if (this.Thumbnail == null)
            {
                return thumbnail;
            }

            try
            {
                // If ImageSource.Clone throws InvalidOperationException, the copy is returned with
                // a null Thumbnail instead of failing.
                thumbnail.Thumbnail = this.Thumbnail.Clone();
            }
            catch (InvalidOperationException)
            {
                // cloneが作れなかったらcloneしない
            }
            return thumbnail;
        }
    }
}
