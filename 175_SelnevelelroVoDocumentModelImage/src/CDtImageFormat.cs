/*
 * Sets a BMP's resolution in place, converting dots per inch to the pixels per metre the header
 * stores; bytes that are not a BMP are left unchanged.
 */
using Selnevel.elroVo.DocumentModel.ImageEdit.ImageCorrect.Unmanaged;

namespace Selnevel.elroVo.DocumentModel.ImageEdit {
	public static class CDtImageFormat {

		public static void SetBitmapResolution( byte[] i_targetImage , double i_resolutionX , double i_resolutionY ) {
			if ( CDtBitmapUtility.IsBitmap( i_targetImage ) ) {
				int ppmX = convertDPIToPPM( i_resolutionX );
				int ppmY = convertDPIToPPM( i_resolutionY );
				CDtBitmapUtility.SetResolution( i_targetImage , ppmX , ppmY );
			}
		}

		private static int convertDPIToPPM( double i_targetDpi ) {
			// Example: 300 dpi gives 300*1000/25.4 = 11811.02, rounded to 11811.
			return ( int ) System.Math.Round( i_targetDpi*1000/25.4 );
		}
	}
}
