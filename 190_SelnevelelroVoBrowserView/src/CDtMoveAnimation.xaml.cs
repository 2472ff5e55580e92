/*
 * Loads bitmaps named move_001.png to move_017.png into the seventeen Image elements declared in
 * the XAML, pairing each name with an image by array position. Loading happens once, in the
 * constructor; a failed load or an IOException leaves the remaining images unset, but the control
 * is still constructed.
 */
using System.Windows.Controls;
using Selnevel.elroVo.Browser.Common;
using System.IO;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// CDtMoveAnimation.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtMoveAnimation : UserControl
    {
        /// <summary>
        /// The numeric suffix of each name matches the Image element at the same position in the
        /// constructor's arrays.
        /// </summary>
        private const string MOVE_ANIMATION_IMAGE1 = "move_001.png";
        private const string MOVE_ANIMATION_IMAGE2 = "move_002.png";
        private const string MOVE_ANIMATION_IMAGE3 = "move_003.png";
        private const string MOVE_ANIMATION_IMAGE4 = "move_004.png";
        private const string MOVE_ANIMATION_IMAGE5 = "move_005.png";
        private const string MOVE_ANIMATION_IMAGE6 = "move_006.png";
        private const string MOVE_ANIMATION_IMAGE7 = "move_007.png";
        private const string MOVE_ANIMATION_IMAGE8 = "move_008.png";
        private const string MOVE_ANIMATION_IMAGE9 = "move_009.png";
        private const string MOVE_ANIMATION_IMAGE10 = "move_010.png";
        private const string MOVE_ANIMATION_IMAGE11 = "move_011.png";
        private const string MOVE_ANIMATION_IMAGE12 = "move_012.png";
        private const string MOVE_ANIMATION_IMAGE13 = "move_013.png";
        private const string MOVE_ANIMATION_IMAGE14 = "move_014.png";
        private const string MOVE_ANIMATION_IMAGE15 = "move_015.png";
        private const string MOVE_ANIMATION_IMAGE16 = "move_016.png";
        private const string MOVE_ANIMATION_IMAGE17 = "move_017.png";

        public CDtMoveAnimation()
        {
            InitializeComponent();
            // This array must keep the same order as imageNameList and at least its length,
            // because the loop indexes both arrays with i up to imageNameList.Length.
            Image[] imageList = new Image[]{image001, image002, image003, image004,
                                            image005, image006, image007, image008,
                                            image009, image010, image011, image012,
                                            image013, image014, image015, image016, image017
                                            };
            string[] imageNameList = new string[]{ MOVE_ANIMATION_IMAGE1, MOVE_ANIMATION_IMAGE2,MOVE_ANIMATION_IMAGE3, MOVE_ANIMATION_IMAGE4
                                                  , MOVE_ANIMATION_IMAGE5, MOVE_ANIMATION_IMAGE6, MOVE_ANIMATION_IMAGE7, MOVE_ANIMATION_IMAGE8
                                                  , MOVE_ANIMATION_IMAGE9, MOVE_ANIMATION_IMAGE10, MOVE_ANIMATION_IMAGE11, MOVE_ANIMATION_IMAGE12
                                                  , MOVE_ANIMATION_IMAGE13, MOVE_ANIMATION_IMAGE14, MOVE_ANIMATION_IMAGE15, MOVE_ANIMATION_IMAGE16, MOVE_ANIMATION_IMAGE17
                                                 };
            try
            {

                // load all images
                for (uint i = 0; i < imageNameList.Length; i++)
                {
                    // A false result stops the loop with nothing logged; for example, a failure at
                    // i = 4 leaves image001 to image004 loaded and image005 to image017 empty.
                    if (!CDtBrowserImageUtility.CreateImage(imageList[i], imageNameList[i]))
                    {
                        return;
                    }
                }
            }
            catch (IOException ex)
            {
                // Only IOException is caught here, so any other exception from CreateImage
                // propagates out of the constructor.
                CDtDefines.Logger.LogErrorException(ex);
                // Do not throw an exception as the browser can still be used without the animation
            }
        }
    }
}
