/*
 * Describes one image creation request: the image index, whether creation should be skipped, and
 * the preview item data to render from. Equality is defined over all three values, while the hash
 * code uses only the two value-type properties.
 */
using System;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer {
    /// <summary>Image creation event information management class</summary>
    public class CDtCreateImageData {
        /// <summary>constructor</summary>
        public CDtCreateImageData() {
        }
        /// <summary>to string</summary>
        /// <returns>String</returns>
        public override string ToString() {
            return string.Format( CultureInfo.CurrentCulture, "ImageIndex : {0} IsCreateSkip : {1} PreviewItemData : {2}", this.ImageIndex, this.IsCreateSkip, this.PreviewItemData );
        }

        /// <summary>vs。</summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>true: Equality correct</returns>
        public override bool Equals( object obj ) {
            Boolean result = false;
            CDtCreateImageData local_data = obj as CDtCreateImageData;
            // The result is true only when obj is a CDtCreateImageData with the same ImageIndex,
            // with PreviewItemData that are both null or equal by their own Equals, and with the
            // same IsCreateSkip. A null obj or an object of another type gives false.
            if( ( null != obj ) && ( null != local_data ) ) {
                result = this.ImageIndex.Equals( local_data.ImageIndex );
                if( result ) {
                    if( ( null != this.PreviewItemData ) && ( null != local_data.PreviewItemData ) ) {
                        result = this.PreviewItemData.Equals( local_data.PreviewItemData );
                    } else if( ( null == this.PreviewItemData ) && ( null == local_data.PreviewItemData ) ) {
                    } else {
                        result = false;
                    }
                }
                if( result ) {
                    result = this.IsCreateSkip.Equals( local_data.IsCreateSkip );
                }
            }
            return result;
        }

        /// <summary>Gets the hash of the CDtCreateImageData class</summary>
        /// <returns>hash code</returns>
        public override int GetHashCode() {
            // PreviewItemData is left out of the hash, which still gives equal instances the same
            // hash. For ImageIndex 2 and IsCreateSkip true the hash is 2 * 31 + 1 = 63, and
            // unchecked lets large indices wrap around instead of throwing.
            return unchecked( ( this.ImageIndex.GetHashCode() * 31 ) + this.IsCreateSkip.GetHashCode() );
        }

        /// <summary>Image Index.</summary>
        public int ImageIndex { get; set; }

        /// <summary>true: Image creation skip</summary>
        public bool IsCreateSkip { get; set; }

        /// <summary>Preview information to be used for image generation</summary>
        public CDtPreviewItemData PreviewItemData { get; set; }
    }
}
