/*
 * Fills a WPF user control's three banks of 28 Image controls with the same 28 PNG frames, each
 * loaded once from a shared image folder. The constructor pairs the nth file name with the nth
 * control of each bank, sizes those three controls to the bitmap and gives all three the one
 * frozen BitmapImage. A frame that fails to load with an IOException is logged and skipped,
 * leaving its three controls as declared in XAML while the rest still load. Nothing in this class
 * cycles through frames; it only assigns them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Drawing;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// ProcessAnimation.xaml ?????????
    /// </summary>
    public partial class CDtProcessAnimation : UserControl
    {
        /// <summary>
        /// PROCESS ANIMATION IMAGE 1
        /// </summary>
        private const String PROCESS_ANIMATION_IMAGE1 = "process_001.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 2
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE2 = "process_002.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 3
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE3 = "process_003.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 4
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE4 = "process_004.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 5
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE5 = "process_005.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 6
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE6 = "process_006.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 7
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE7 = "process_007.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 8
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE8 = "process_008.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 9
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE9 = "process_009.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 10
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE10 = "process_010.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 11
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE11 = "process_011.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 12
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE12 = "process_012.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 13
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE13 = "process_013.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 14
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE14 = "process_014.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 15
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE15 = "process_015.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 16
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE16 = "process_016.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 17
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE17 = "process_017.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 18
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE18 = "process_018.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 19
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE19 = "process_019.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 20
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE20 = "process_020.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 21
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE21 = "process_021.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 22
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE22 = "process_022.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 23
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE23 = "process_023.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 24
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE24 = "process_024.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 25
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE25 = "process_025.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 26
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE26 = "process_026.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 27
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE27 = "process_027.png";
        /// <summary>
        /// PROCESS ANIMATION IMAGE 28
        /// </summary>
        private const string PROCESS_ANIMATION_IMAGE28 = "process_028.png";

        /// <summary>
        /// ????????
        /// </summary>
        public CDtProcessAnimation()
        {
            // Must run first: it builds the XAML tree and assigns the image fields, which are
            // still null before it, so the arrays below would hold nulls and the loop would throw
            // NullReferenceException.
            InitializeComponent();

            //1??????????
            System.Windows.Controls.Image[] image001CtrlArray =
            {
                this.image001,this.image002,this.image003,
                this.image004,this.image005,this.image006,
                this.image007,this.image008,this.image009,
                this.image010,this.image011,this.image012,
                this.image013,this.image014,this.image015,
                this.image016,this.image017,this.image018,
                this.image019,this.image020,this.image021,
                this.image022,this.image023,this.image024,
                this.image025,this.image026,this.image027,
                this.image028
            };
            //2??????????
            System.Windows.Controls.Image[] image101CtrlArray =
            {
                this.image101,this.image102,this.image103,
                this.image104,this.image105,this.image106,
                this.image107,this.image108,this.image109,
                this.image110,this.image111,this.image112,
                this.image113,this.image114,this.image115,
                this.image116,this.image117,this.image118,
                this.image119,this.image120,this.image121,
                this.image122,this.image123,this.image124,
                this.image125,this.image126,this.image127,
                this.image128
            };
            //3??????????
            System.Windows.Controls.Image[] image201CtrlArray =
            {
                this.image201,this.image202,this.image203,
                this.image204,this.image205,this.image206,
                this.image207,this.image208,this.image209,
                this.image210,this.image211,this.image212,
                this.image213,this.image214,this.image215,
                this.image216,this.image217,this.image218,
                this.image219,this.image220,this.image221,
                this.image222,this.image223,this.image224,
                this.image225,this.image226,this.image227,
                this.image228
            };
            // Index order is the pairing rule: entry n of this array is the frame for entry n of
            // each control array. The loop runs to this array's length, so all four arrays must
            // keep the same count, 28; a longer name list would index past the control arrays with
            // IndexOutOfRangeException, which the IOException handler does not catch.
            String[] imageFileArray =
            {
                PROCESS_ANIMATION_IMAGE1,PROCESS_ANIMATION_IMAGE2,PROCESS_ANIMATION_IMAGE3,
                PROCESS_ANIMATION_IMAGE4,PROCESS_ANIMATION_IMAGE5,PROCESS_ANIMATION_IMAGE6,
                PROCESS_ANIMATION_IMAGE7,PROCESS_ANIMATION_IMAGE8,PROCESS_ANIMATION_IMAGE9,
                PROCESS_ANIMATION_IMAGE10,PROCESS_ANIMATION_IMAGE11,PROCESS_ANIMATION_IMAGE12,
                PROCESS_ANIMATION_IMAGE13,PROCESS_ANIMATION_IMAGE14,PROCESS_ANIMATION_IMAGE15,
                PROCESS_ANIMATION_IMAGE16,PROCESS_ANIMATION_IMAGE17,PROCESS_ANIMATION_IMAGE18,
                PROCESS_ANIMATION_IMAGE19,PROCESS_ANIMATION_IMAGE20,PROCESS_ANIMATION_IMAGE21,
                PROCESS_ANIMATION_IMAGE22,PROCESS_ANIMATION_IMAGE23,PROCESS_ANIMATION_IMAGE24,
                PROCESS_ANIMATION_IMAGE25,PROCESS_ANIMATION_IMAGE26,PROCESS_ANIMATION_IMAGE27,
                PROCESS_ANIMATION_IMAGE28
            };
                        
            // A UInt16 counter is ample for 28 frames; each pass handles one frame for all three
            // banks.
            for (UInt16 imageNo = 0; imageNo < imageFileArray.Length; imageNo++)
            {
                try
                {
                    //??????Bitmapimage???
                    BitmapImage image = createBitmapImage(imageFileArray[imageNo]);
                    // Null means createBitmapImage already logged an IOException; continuing
                    // leaves this frame's three controls untouched and moves to the next file.
                    if (image == null) continue;

                    //1??
                    image001CtrlArray[imageNo].Width = image.Width;
                    // Width and Height of a BitmapImage are in device-independent units derived
                    // from pixel size and the file's DPI, so a 48-pixel-wide frame stored at 96
                    // DPI gives 48, while at 72 DPI it gives 64.
                    image001CtrlArray[imageNo].Height = image.Height;
                    // One BitmapImage instance becomes the Source of three controls; this sharing
                    // relies on the Freeze call in createBitmapImage.
                    image001CtrlArray[imageNo].Source = image;

                    //2??
                    image101CtrlArray[imageNo].Width = image.Width;
                    image101CtrlArray[imageNo].Height = image.Height;
                    image101CtrlArray[imageNo].Source = image;

                    //3??
                    image201CtrlArray[imageNo].Width = image.Width;
                    image201CtrlArray[imageNo].Height = image.Height;
                    image201CtrlArray[imageNo].Source = image;
                }
                catch (System.IO.IOException err)
                {
                    // Logs the exception and lets the loop continue with the next frame;
                    // exceptions of other types are not caught here and leave the constructor.
                    CDtDefines.Logger.LogErrorException(err);
                }
            }
        }

        /// <summary>
        /// ?????????Bitmapimage????
        /// </summary>
        /// <param name="i_imageFileName">??????</param>
        /// <returns>Bitmapimage</returns>
        private static BitmapImage createBitmapImage(String i_imageFileName)
        {
            // Builds a frozen BitmapImage from the image folder path and a file name, returning
            // null after logging when loading raises an IOException. FileNotFoundException and
            // DirectoryNotFoundException derive from IOException, so a missing file or folder
            // lands in this handler; other exception types, such as a malformed URI, pass to the
            // caller.
            try
            {
                BitmapImage image = new BitmapImage();

                //?????
                image.BeginInit();

                // The path is plain string concatenation, so IMAGE_DATA_FOLDER_PATH must end with
                // a separator; for example a folder of images/ and process_001.png give
                // images/process_001.png. RelativeOrAbsolute accepts either form of that folder
                // path.
                image.UriSource = new Uri(
                    CDtFaxSendDialogCommon.IMAGE_DATA_FOLDER_PATH + i_imageFileName,
                    UriKind.RelativeOrAbsolute);
                // UriSource must be set between BeginInit and EndInit; EndInit applies the
                // settings and starts the decode, so a load failure can surface here.
                image.EndInit();
                
                // Freezing makes the bitmap read-only and usable from any thread, which lets the
                // constructor give one instance to three Image controls.
                image.Freeze();
                return image;
            }
            catch (System.IO.IOException err)
            {
                CDtDefines.Logger.LogErrorException(err);
            }
            // Reached only through the IOException handler; null is the failure signal the
            // constructor tests for.
            return null;
        }
    }
}
