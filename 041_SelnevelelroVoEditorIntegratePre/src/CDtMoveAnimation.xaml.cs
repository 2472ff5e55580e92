/*
 * User control that fills seventeen Image elements with the frames of a move animation. The
 * constructor pairs each image field with a file name by array index and passes each pair, in
 * order, to CDtBrowserImageUtility.CreateImage. Loading stops at the first frame that reports
 * failure. An IOException raised during loading is logged instead of failing construction. In
 * either case the control can come up with only some frames loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using System.Windows.Media.Converters;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Editor.Integrate.Preview
{
    using Image = System.Windows.Controls.Image;
    /// <summary>
    /// 移動アニメーションのUserControl
    /// </summary>
    public partial class CDtMoveAnimation : UserControl
    {
        #region 定数

        /// <summary>
        /// 移動アニメーションファイル名001
        /// </summary>
        private const string MOVE_ANIMATION_IMAGE1 = "move_001.png";

        /// <summary>
        /// 移動アニメーションファイル名002
        /// </summary>
        private const string MOVE_ANIMATION_IMAGE2 = "move_002.png";

        /// <summary>
        /// 移動アニメーションファイル名003
        /// </summary>
        private const string MOVE_ANIMATION_IMAGE3 = "move_003.png";

        /// <summary>
        /// 移動アニメーションファイル名004
        /// </summary>
        private const string MOVE_ANIMATION_IMAGE4 = "move_004.png";

        /// <summary>
        /// 移動アニメーションファイル名005
        /// </summary>
        private const string MOVE_ANIMATION_IMAGE5 = "move_005.png";

        /// <summary>
        /// 移動アニメーションファイル名006
        /// </summary>
        private const string MOVE_ANIMATION_IMAGE6 = "move_006.png";

        /// <summary>
        /// 移動アニメーションファイル名007
        /// </summary>
        private const string MOVE_ANIMATION_IMAGE7 = "move_007.png";

        /// <summary>
        /// 移動アニメーションファイル名008
        /// </summary>
        private const string MOVE_ANIMATION_IMAGE8 = "move_008.png";

        /// <summary>
        /// 移動アニメーションファイル名009
        /// </summary>
        private const string MOVE_ANIMATION_IMAGE9 = "move_009.png";

        /// <summary>
        /// 移動アニメーションファイル名010
        /// </summary>
        private const string MOVE_ANIMATION_IMAGE10 = "move_010.png";

        /// <summary>
        /// 移動アニメーションファイル名011
        /// </summary>
        private const string MOVE_ANIMATION_IMAGE11 = "move_011.png";

        /// <summary>
        /// 移動アニメーションファイル名012
        /// </summary>
        private const string MOVE_ANIMATION_IMAGE12 = "move_012.png";

        /// <summary>
        /// 移動アニメーションファイル名013
        /// </summary>
        private const string MOVE_ANIMATION_IMAGE13 = "move_013.png";

        /// <summary>
        /// 移動アニメーションファイル名014
        /// </summary>
        private const string MOVE_ANIMATION_IMAGE14 = "move_014.png";

        /// <summary>
        /// 移動アニメーションファイル名015
        /// </summary>
        private const string MOVE_ANIMATION_IMAGE15 = "move_015.png";

        /// <summary>
        /// 移動アニメーションファイル名016
        /// </summary>
        private const string MOVE_ANIMATION_IMAGE16 = "move_016.png";

        /// <summary>
        /// 移動アニメーションファイル名017
        /// </summary>
        private const string MOVE_ANIMATION_IMAGE17 = "move_017.png";        
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtMoveAnimation()
        {
            // InitializeComponent must run first, because the image001 to image017 fields are null
            // until the markup is loaded.
            this.InitializeComponent();

            // The order here must match the file name array below: index i of one is paired with
            // index i of the other, so image005 receives move_005.png.
            Image[] images = { 
                             image001,
                             image002,
                             image003,
                             image004,
                             image005,
                             image006,
                             image007,
                             image008,
                             image009,
                             image010,
                             image011,
                             image012,
                             image013,
                             image014,
                             image015,
                             image016,
                             image017
                         };

            //画像ファイル名の一覧
            String[] moveAnimationImageArray = { 
                                            MOVE_ANIMATION_IMAGE1,
                                            MOVE_ANIMATION_IMAGE2,
                                            MOVE_ANIMATION_IMAGE3,
                                            MOVE_ANIMATION_IMAGE4,
                                            MOVE_ANIMATION_IMAGE5,
                                            MOVE_ANIMATION_IMAGE6,
                                            MOVE_ANIMATION_IMAGE7,
                                            MOVE_ANIMATION_IMAGE8,
                                            MOVE_ANIMATION_IMAGE9,
                                            MOVE_ANIMATION_IMAGE10,
                                            MOVE_ANIMATION_IMAGE11,
                                            MOVE_ANIMATION_IMAGE12,
                                            MOVE_ANIMATION_IMAGE13,
                                            MOVE_ANIMATION_IMAGE14,
                                            MOVE_ANIMATION_IMAGE15,
                                            MOVE_ANIMATION_IMAGE16,
                                            MOVE_ANIMATION_IMAGE17,
                                        };

            //移動アニメーション画像読み込み処理
            try
            {
                // The loop is bounded by the name array, so a name added without a matching image
                // throws IndexOutOfRangeException, which the IOException handler does not catch. A
                // false return from CreateImage ends the constructor at once, so this loop never
                // loads that frame or any later one. For example, a failure on move_004.png leaves
                // image004 through image017 unloaded by this loop.
                for (uint imageCount = 0; imageCount < moveAnimationImageArray.Length; imageCount++)
                {
                    //アニメーション画像に対し、画像読み込み処理を行う
                    if (!CDtBrowserImageUtility.CreateImage(images[imageCount], moveAnimationImageArray[imageCount]))
                    {
                        //処理を行っても成功じゃなかったら強制終了
                        return;
                    }
                }
            }
            catch (IOException IOEx)
            {
                // Only IOException is caught: frames loaded before the failure keep their images,
                // later ones are skipped, and the control is still created. Other exception types
                // escape the constructor.
                CDtDefines.Logger.LogErrorException(IOEx);
            }
        }
        #endregion
    }
}
