/*
 * Fills the frames of three sets of a process animation with bitmaps. The constructor first builds
 * the XAML tree so that the named Image controls exist. It then walks a table of 28 file names,
 * loading one bitmap per index and giving that bitmap, with its width and height, to the control
 * at the same index in all three sets. Loading works by index, so the three control arrays and the
 * name table must keep the same order, and no control array may be shorter than the name table. A
 * load that fails with an IOException is logged and leaves that frame unset, while the remaining
 * frames still load.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.IO;

using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
	/// <summary>
	/// Interaction logic for ProcessAnimation.xaml
	/// </summary>
	[SuppressMessage( "StyleCop.CSharp.DocumentationRules",
									  "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName",
									  Justification = "" )]
	public partial class CDtProcessAnimation : UserControl
	{
		#region Constants

		/// <summary>
		/// Frame file names are numbered from one in display order, and frame n goes to image00n,
		/// image10n and image20n; for example, process_003.png at index 2 goes to image003,
		/// image103 and image203.
		/// </summary>
		private const string PROCESS_ANIMATION_IMAGE1  = "process_001.png";
		private const string PROCESS_ANIMATION_IMAGE2  = "process_002.png";
		private const string PROCESS_ANIMATION_IMAGE3  = "process_003.png";
		private const string PROCESS_ANIMATION_IMAGE4  = "process_004.png";
		private const string PROCESS_ANIMATION_IMAGE5  = "process_005.png";
		private const string PROCESS_ANIMATION_IMAGE6  = "process_006.png";
		private const string PROCESS_ANIMATION_IMAGE7  = "process_007.png";
		private const string PROCESS_ANIMATION_IMAGE8  = "process_008.png";
		private const string PROCESS_ANIMATION_IMAGE9  = "process_009.png";
		private const string PROCESS_ANIMATION_IMAGE10 = "process_010.png";
		private const string PROCESS_ANIMATION_IMAGE11 = "process_011.png";
		private const string PROCESS_ANIMATION_IMAGE12 = "process_012.png";
		private const string PROCESS_ANIMATION_IMAGE13 = "process_013.png";
		private const string PROCESS_ANIMATION_IMAGE14 = "process_014.png";
		private const string PROCESS_ANIMATION_IMAGE15 = "process_015.png";
		private const string PROCESS_ANIMATION_IMAGE16 = "process_016.png";
		private const string PROCESS_ANIMATION_IMAGE17 = "process_017.png";
		private const string PROCESS_ANIMATION_IMAGE18 = "process_018.png";
		private const string PROCESS_ANIMATION_IMAGE19 = "process_019.png";
		private const string PROCESS_ANIMATION_IMAGE20 = "process_020.png";
		private const string PROCESS_ANIMATION_IMAGE21 = "process_021.png";
		private const string PROCESS_ANIMATION_IMAGE22 = "process_022.png";
		private const string PROCESS_ANIMATION_IMAGE23 = "process_023.png";
		private const string PROCESS_ANIMATION_IMAGE24 = "process_024.png";
		private const string PROCESS_ANIMATION_IMAGE25 = "process_025.png";
		private const string PROCESS_ANIMATION_IMAGE26 = "process_026.png";
		private const string PROCESS_ANIMATION_IMAGE27 = "process_027.png";
		private const string PROCESS_ANIMATION_IMAGE28 = "process_028.png";

		#endregion Constants

		/// <summary>
		/// Constructor
		/// </summary>
		public CDtProcessAnimation()
		{
			// This call must come first, because it sets the image001 to image228 fields that the
			// arrays below read.
			this.InitializeComponent();

			// Each set holds 28 controls in frame order, and all three sets end up showing
			// identical frames.
			Image[] IMAGES_FOR_ANIMATION1 = { image001, image002, image003, image004, image005, image006, image007, image008, image009, image010
											, image011, image012, image013, image014, image015, image016, image017, image018, image019, image020
											, image021, image022, image023, image024, image025, image026, image027, image028
                                            };
			Image[] IMAGES_FOR_ANIMATION2 = { image101, image102, image103, image104, image105, image106, image107, image108, image109, image110
											, image111, image112, image113, image114, image115, image116, image117, image118, image119, image120
											, image121, image122, image123, image124, image125, image126, image127, image128
                                            };
			Image[] IMAGES_FOR_ANIMATION3 = { image201, image202, image203, image204, image205, image206, image207, image208, image209, image210
											, image211, image212, image213, image214, image215, image216, image217, image218, image219, image220
											, image221, image222, image223, image224, image225, image226, image227, image228
                                            };
			// The loop length comes from this table, so adding a name here without adding a
			// control to each of the three arrays raises IndexOutOfRangeException.
			String[] IMAGES_SOURCE_PATH = { PROCESS_ANIMATION_IMAGE1,	PROCESS_ANIMATION_IMAGE2,	PROCESS_ANIMATION_IMAGE3,	PROCESS_ANIMATION_IMAGE4,	PROCESS_ANIMATION_IMAGE5,  
											PROCESS_ANIMATION_IMAGE6,	PROCESS_ANIMATION_IMAGE7,	PROCESS_ANIMATION_IMAGE8,	PROCESS_ANIMATION_IMAGE9,	PROCESS_ANIMATION_IMAGE10, 
											PROCESS_ANIMATION_IMAGE11,	PROCESS_ANIMATION_IMAGE12,	PROCESS_ANIMATION_IMAGE13,	PROCESS_ANIMATION_IMAGE14,	PROCESS_ANIMATION_IMAGE15, 
											PROCESS_ANIMATION_IMAGE16,	PROCESS_ANIMATION_IMAGE17,	PROCESS_ANIMATION_IMAGE18,	PROCESS_ANIMATION_IMAGE19,	PROCESS_ANIMATION_IMAGE20, 
											PROCESS_ANIMATION_IMAGE21,	PROCESS_ANIMATION_IMAGE22,	PROCESS_ANIMATION_IMAGE23,	PROCESS_ANIMATION_IMAGE24,	PROCESS_ANIMATION_IMAGE25, 
											PROCESS_ANIMATION_IMAGE26,	PROCESS_ANIMATION_IMAGE27,	PROCESS_ANIMATION_IMAGE28
			                              };
			
			for( uint LU4_IMAGE_IDX = 0; LU4_IMAGE_IDX < IMAGES_SOURCE_PATH.Length; LU4_IMAGE_IDX++)
			{
				try
				{
					// Only the bare file name is passed, with no folder prefix, and one bitmap is
					// created per index and shared by the three controls rather than loaded three
					// times.
					BitmapImage LO_PROCESS_ANIMATION_IMAGE = CDtBrowserImageUtility.CreateImageSource( IMAGES_SOURCE_PATH[ LU4_IMAGE_IDX ] ) as BitmapImage;
					// Each control is sized to the bitmap's own Width and Height, so frames of
					// different sizes keep their natural size.
					IMAGES_FOR_ANIMATION1[ LU4_IMAGE_IDX ].Width = LO_PROCESS_ANIMATION_IMAGE.Width;
					IMAGES_FOR_ANIMATION1[ LU4_IMAGE_IDX ].Height = LO_PROCESS_ANIMATION_IMAGE.Height;
					IMAGES_FOR_ANIMATION1[ LU4_IMAGE_IDX ].Source = LO_PROCESS_ANIMATION_IMAGE;
					
					IMAGES_FOR_ANIMATION2[ LU4_IMAGE_IDX ].Width = LO_PROCESS_ANIMATION_IMAGE.Width;
					IMAGES_FOR_ANIMATION2[ LU4_IMAGE_IDX ].Height = LO_PROCESS_ANIMATION_IMAGE.Height;
					IMAGES_FOR_ANIMATION2[ LU4_IMAGE_IDX ].Source = LO_PROCESS_ANIMATION_IMAGE;
					
					IMAGES_FOR_ANIMATION3[ LU4_IMAGE_IDX ].Width = LO_PROCESS_ANIMATION_IMAGE.Width;
					IMAGES_FOR_ANIMATION3[ LU4_IMAGE_IDX ].Height = LO_PROCESS_ANIMATION_IMAGE.Height;
					IMAGES_FOR_ANIMATION3[ LU4_IMAGE_IDX ].Source = LO_PROCESS_ANIMATION_IMAGE;
					
				}
				catch (IOException LOW_EXCEPTION)
				{
					// Only IOException is handled here: the frame's three controls keep their XAML
					// values and the loop goes on with the next index, while any other exception
					// leaves the constructor.
					CDtDefines.Logger.LogErrorException( LOW_EXCEPTION );
				}
			}
		}
	}
}
