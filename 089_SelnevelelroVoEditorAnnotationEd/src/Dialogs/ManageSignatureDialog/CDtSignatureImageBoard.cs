/*
 * Shows a signature's DrawingVisual inside an Image by hosting the visual as the control's only
 * visual child. A blank Bgra32 WriteableBitmap set as Source gives the Image its size. The
 * three-argument constructor compares the visual's ContentBounds with the parent size to pick the
 * bitmap size and any scaling, then attaches the visual through the DrawingVisualChild setter.
 * VisualChildrenCount and GetVisualChild report that one hosted visual to WPF so it is drawn.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageSignatureDialog
{
    internal sealed class CDtSignatureImageBoard : System.Windows.Controls.Image
    {
        // 绘制印章对象
        private DrawingVisual _drawingVisualChild = null;

        public CDtSignatureImageBoard()
            : base()
        {
        }

        public CDtSignatureImageBoard(DrawingVisual child, double parentWidth, double parentHeight)
            : base()
        {
            // Scales down when the visual is wider or taller than the parent. For example, a
            // 100x50 parent with 200x200 content gives ratios 0.5 and 0.25, and the smaller 0.25
            // is used for both axes so the aspect ratio holds.
            if (parentWidth < child.ContentBounds.Width
                || parentHeight < child.ContentBounds.Height)
            {
                // 图片高宽度小于印章本身大小，缩放
                this.Source = new WriteableBitmap((int)parentWidth,
                                                (int)parentHeight,
                                                96,
                                                96,
                                                PixelFormats.Bgra32,
                                                System.Windows.Media.Imaging.BitmapPalettes.BlackAndWhite);
                this.DrawingVisualChild = child;
                double ratioWidth = parentWidth / child.ContentBounds.Width;
                double ratioHeight = parentHeight / child.ContentBounds.Height;
                double ratio = Math.Min(ratioWidth, ratioHeight);
                this.RenderTransform = new ScaleTransform(ratio, ratio);
            }
            else
            {
                // When the content fits, the bitmap matches ContentBounds truncated to whole
                // pixels, and Stretch None keeps the Image from resizing it.
                this.Source = new WriteableBitmap((int)child.ContentBounds.Width,
                                                (int)child.ContentBounds.Height,
                                                96,
                                                96,
                                                PixelFormats.Bgra32,
                                                System.Windows.Media.Imaging.BitmapPalettes.BlackAndWhite);

                this.DrawingVisualChild = child;

                Stretch = Stretch.None;
            }
        }

        public DrawingVisual DrawingVisualChild
        {
            set
            {
                // Assigning the same visual again is skipped, so it is not removed and added
                // twice. Otherwise the old visual is detached before the new one is registered as
                // the child.
                if (_drawingVisualChild != value)
                {
                    this.RemoveVisualChild(_drawingVisualChild);
                    _drawingVisualChild = value;
                    this.AddVisualChild(_drawingVisualChild);
                }
            }
        }

        protected override int VisualChildrenCount
        {
            get
            {
                if (_drawingVisualChild == null)
                {
                    return 0;
                }

                return 1;
            }
        }

        /// <summary>
        /// The index is ignored because there is at most one child.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            return _drawingVisualChild;
        }
    }
}
