/*
 * Fills the 25 frames of a search animation with images from the image data folder. After the XAML
 * tree is built, the constructor pairs each Image control with a file name by index. It passes
 * both the control and the full path to CDtBrowserImageUtility.CreateDirectImage, which fills the
 * control. The control array and the name table must keep the same order and length. No exception
 * is caught in this constructor, so a failure while loading any frame escapes it and stops the
 * remaining frames from loading.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
	/// <summary>
	/// Interaction logic for SearchAnimation.xaml
	/// </summary>
	[SuppressMessage( "StyleCop.CSharp.DocumentationRules",
									  "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName",
									  Justification = "" )]
	public partial class CDtSearchAnimation : UserControl
	{
		#region Constants
		
		private const string SEARCH_ANIMATION_IMAGE1 = "search_001.png";
		private const string SEARCH_ANIMATION_IMAGE2 = "search_002.png";
		private const string SEARCH_ANIMATION_IMAGE3 = "search_003.png";
		private const string SEARCH_ANIMATION_IMAGE4 = "search_004.png";
		private const string SEARCH_ANIMATION_IMAGE5 = "search_005.png";
		private const string SEARCH_ANIMATION_IMAGE6 = "search_006.png";
		private const string SEARCH_ANIMATION_IMAGE7 = "search_007.png";
		private const string SEARCH_ANIMATION_IMAGE8 = "search_008.png";
		private const string SEARCH_ANIMATION_IMAGE9 = "search_009.png";
		private const string SEARCH_ANIMATION_IMAGE10 = "search_010.png";
		private const string SEARCH_ANIMATION_IMAGE11 = "search_011.png";
		private const string SEARCH_ANIMATION_IMAGE12 = "search_012.png";
		private const string SEARCH_ANIMATION_IMAGE13 = "search_013.png";
		private const string SEARCH_ANIMATION_IMAGE14 = "search_014.png";
		private const string SEARCH_ANIMATION_IMAGE15 = "search_015.png";
		private const string SEARCH_ANIMATION_IMAGE16 = "search_016.png";
		private const string SEARCH_ANIMATION_IMAGE17 = "search_017.png";
		private const string SEARCH_ANIMATION_IMAGE18 = "search_018.png";
		private const string SEARCH_ANIMATION_IMAGE19 = "search_019.png";
		private const string SEARCH_ANIMATION_IMAGE20 = "search_020.png";
		private const string SEARCH_ANIMATION_IMAGE21 = "search_021.png";
		private const string SEARCH_ANIMATION_IMAGE22 = "search_022.png";
		private const string SEARCH_ANIMATION_IMAGE23 = "search_023.png";
		private const string SEARCH_ANIMATION_IMAGE24 = "search_024.png";
		private const string SEARCH_ANIMATION_IMAGE25 = "search_025.png";

		#endregion Constants

		/// <summary>
		/// CDtSearchAnimation Constructor
		/// </summary>
		public CDtSearchAnimation()
		{
			// This call creates the image001 to image025 fields that the array below reads, so it
			// has to run first.
			this.InitializeComponent();

			// The order here must match the name order in IMAGES_SOURCE_PATH, because index i
			// pairs image00(i+1) with the name at index i, for example image001 with
			// search_001.png.
			Image[] IMAGES_FOR_ANIMATION = { image001, image002, image003, image004, image005, image006, image007, image008, image009, image010,
											 image011, image012, image013, image014, image015, image016, image017, image018, image019, image020,
											 image021, image022, image023, image024, image025
			                               };
			String[] IMAGES_SOURCE_PATH = { SEARCH_ANIMATION_IMAGE1,	SEARCH_ANIMATION_IMAGE2,	SEARCH_ANIMATION_IMAGE3,	SEARCH_ANIMATION_IMAGE4,	SEARCH_ANIMATION_IMAGE5,	
											SEARCH_ANIMATION_IMAGE6,	SEARCH_ANIMATION_IMAGE7,	SEARCH_ANIMATION_IMAGE8,	SEARCH_ANIMATION_IMAGE9,	SEARCH_ANIMATION_IMAGE10,	
											SEARCH_ANIMATION_IMAGE11,	SEARCH_ANIMATION_IMAGE12,	SEARCH_ANIMATION_IMAGE13,	SEARCH_ANIMATION_IMAGE14,	SEARCH_ANIMATION_IMAGE15,	
											SEARCH_ANIMATION_IMAGE16,	SEARCH_ANIMATION_IMAGE17,	SEARCH_ANIMATION_IMAGE18,	SEARCH_ANIMATION_IMAGE19,	SEARCH_ANIMATION_IMAGE20,	
											SEARCH_ANIMATION_IMAGE21,	SEARCH_ANIMATION_IMAGE22,	SEARCH_ANIMATION_IMAGE23,	SEARCH_ANIMATION_IMAGE24,	SEARCH_ANIMATION_IMAGE25	
			                              };
			// The loop is bounded by the name table, so a name without a matching control raises
			// IndexOutOfRangeException.
			for( uint LU4_IMAGE_IDX = 0; LU4_IMAGE_IDX < IMAGES_SOURCE_PATH.Length; LU4_IMAGE_IDX++)
			{
				// The full path is built by plain string concatenation with no separator added;
				// for example, index 0 gives IMAGE_DATA_FOLDER_PATH followed directly by
				// search_001.png, so any separator has to come from the folder constant itself.
				CDtBrowserImageUtility.CreateDirectImage( IMAGES_FOR_ANIMATION[ LU4_IMAGE_IDX ], CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + IMAGES_SOURCE_PATH[ LU4_IMAGE_IDX ] );
			}
		}
	}
}
