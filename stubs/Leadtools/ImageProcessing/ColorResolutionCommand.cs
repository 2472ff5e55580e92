// Stand-in for the LEADTOOLS imaging SDK (Leadtools assembly, Leadtools.ImageProcessing): colour depth change.
// Written from the core's calls only: raising an image to 24 (or 32) bits per pixel.

namespace Leadtools.ImageProcessing
{
    /// <summary>
    /// Changes the colour depth of an image in place.
    /// </summary>
    public class ColorResolutionCommand
    {
        /// <summary>
        /// The new bits per pixel: 24 or 32.
        /// </summary>
        public int BitsPerPixel { get; set; }

        /// <summary>
        /// Converts the image.
        /// </summary>
        /// <param name="image">The image.</param>
        public void Run(RasterImage image)
        {
            if (image == null)
            {
                throw new System.ArgumentNullException("image");
            }

            image.ChangeBitsPerPixel(this.BitsPerPixel);
        }
    }
}
