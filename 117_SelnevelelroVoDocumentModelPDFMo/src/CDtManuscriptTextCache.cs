/*
 * Caches the character positions of one page's text objects, with the page's size and rotation,
 * and can turn every stored character quad to a new page angle. Text objects are added one at a
 * time into a list that is created only on the first add. SetPageRotate walks that list, rewrites
 * the quad of each non-null character for the new angle, and then records the angle. PageWidth,
 * PageHeight and PageAngle must describe the stored quads before a rotation, because the
 * transforms read them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    public class CDtManuscriptTextCache
    {
        private List<CDtManuscriptCharInfoList> _manuscriptCharInfoList;

        public IList<CDtManuscriptCharInfoList> ManuscriptCharInfoList
        { 
            get
            {
                return _manuscriptCharInfoList;
            }
        }

        public int PageNumber { get; set; }

        public double PageWidth { get; set; }

        public double PageHeight { get; set; }

        public int PageAngle { get; set; }

        public CDtManuscriptTextCache()
        {
            // PageNumber starts at -1, while the size and angle keep their defaults of 0.
            PageNumber = -1;
        }

        public void ClearManuscriptCharList()
        {
            // Empties the list but keeps the instance, so the ManuscriptCharInfoList property
            // still returns the same object; before the first add it stays null.
            if (_manuscriptCharInfoList != null)
            {
                _manuscriptCharInfoList.Clear();
            }
        }

        public void AddManuscriptCharList(CDtManuscriptCharInfoList i_manuscriptCharInfoList)
        {
            if (_manuscriptCharInfoList == null)
            {
                _manuscriptCharInfoList = new List<CDtManuscriptCharInfoList>();
            }

            _manuscriptCharInfoList.Add(i_manuscriptCharInfoList);
        }

        /// <summary>
        /// フォーマットした文字列を返します。
        /// 
        /// 引数：なし
        /// 戻り値：フォーマットした文字列
        /// 
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            return String.Format(
                    CultureInfo.CurrentCulture,
                    "ManuscriptCharInfoList: {0}, PageNumber: {1}, PageWidth: {2}, PageHeight: {3}, PageAngle: {4}",
                    this.ManuscriptCharInfoList,
                    this.PageNumber,
                    this.PageWidth,
                    this.PageHeight,
                    this.PageAngle
                    );
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public void SetPageRotate(int i_changeAngle)
        {
            RotationAngle changeAngle;

            // With no text objects added, nothing changes, not even PageAngle or the page size.
            if (_manuscriptCharInfoList == null)
            {
                return;
            }

            if (PageAngle == i_changeAngle)
            {
                return;
            }
            // Width and height trade places only for a quarter turn, where one angle is 0 or 180
            // and the other is 90 or 270. This happens before the quads are moved, so the
            // transforms below use the turned page's size.
            if ((((i_changeAngle == 0) || (i_changeAngle == 180)) && ((PageAngle == 90) || (PageAngle == 270)))
                || (((i_changeAngle == 90) || (i_changeAngle == 270)) && ((PageAngle == 0) || (PageAngle == 180))))
            {
                double tmpWidth = PageHeight;
                double tmpHeight = PageWidth;
                PageWidth = tmpWidth;
                PageHeight = tmpHeight;
            }
            // Right is a quarter turn that adds 90 degrees (270 to 0 wraps), Left is one that
            // takes 90 away, and Reversal is a half turn; angles outside 0, 90, 180 and 270 match
            // none of these.
            if ((PageAngle == 0 && i_changeAngle == 90) || (PageAngle == 90 && i_changeAngle == 180) || (PageAngle == 180 && i_changeAngle == 270) || (PageAngle == 270 && i_changeAngle == 0))
            {
                changeAngle = RotationAngle.Right;
            }
            else if ((PageAngle == 0 && i_changeAngle == 270) || (PageAngle == 270 && i_changeAngle == 180) || (PageAngle == 180 && i_changeAngle == 90) || (PageAngle == 90 && i_changeAngle == 0))
            {
                changeAngle = RotationAngle.Left;
            }
            else if ((PageAngle == 0 && i_changeAngle == 180) || (PageAngle == 90 && i_changeAngle == 270) || (PageAngle == 180 && i_changeAngle == 0) || (PageAngle == 270 && i_changeAngle == 90))
            {
                changeAngle = RotationAngle.Reversal;
            }
            else
            {
                changeAngle = RotationAngle.Default;
            }


            foreach (CDtManuscriptCharInfoList manuscriptChar in _manuscriptCharInfoList)
            {
                CDtCharInfo[] charInfoList = null;
                charInfoList = manuscriptChar.GetCharInfoList();

                if (charInfoList == null)
                {
                    continue;
                }

                for (int index = 0; index < charInfoList.Length; index++)
                {
                    if (charInfoList[index] != null)
                    {
                        CDtQuad quad = charInfoList[index].Quad;
                        CDtQuad changeQuad = new CDtQuad();

                        if (changeAngle == RotationAngle.Right)
                        {
                            // Example: a 600 x 800 page at 0 turned to 90 is now 800 wide, so the
                            // corner (100, 50) maps to (800 - 50, 100) = (750, 100).
                            changeQuad.SetQuad(PageWidth - quad.LeftTop.Y, quad.LeftTop.X, PageWidth - quad.RightTop.Y, quad.RightTop.X,
                                                    PageWidth - quad.RightBottom.Y, quad.RightBottom.X, PageWidth - quad.LeftBottom.Y, quad.LeftBottom.X);
                        }
                        else if (changeAngle == RotationAngle.Left)
                        {
                            // Example: the same page turned from 0 to 270 becomes 600 high, so
                            // (100, 50) maps to (50, 600 - 100) = (50, 500). Each corner keeps
                            // its label, as in the other turns.
                            changeQuad.SetQuad(quad.LeftTop.Y, PageHeight - quad.LeftTop.X, quad.RightTop.Y, PageHeight - quad.RightTop.X,
                                                    quad.RightBottom.Y, PageHeight - quad.RightBottom.X, quad.LeftBottom.Y, PageHeight - quad.LeftBottom.X);
                        }
                        else if (changeAngle == RotationAngle.Reversal)
                        {
                            // Example: on a 600 x 800 page, (100, 50) maps to (500, 750); the page
                            // size is unchanged for a half turn.
                            changeQuad.SetQuad(PageWidth - quad.LeftTop.X, PageHeight - quad.LeftTop.Y, PageWidth - quad.RightTop.X, PageHeight - quad.RightTop.Y,
                                                    PageWidth - quad.RightBottom.X, PageHeight - quad.RightBottom.Y, PageWidth - quad.LeftBottom.X, PageHeight - quad.LeftBottom.Y);
                        }

                        // Assigns the newly built quad rather than editing the one read above, so
                        // anything still holding the old quad keeps the old coordinates.
                        charInfoList[index].Quad = changeQuad;
                    }
                }
            }

            // Recorded last, so the next call measures its turn from this angle.
            PageAngle = i_changeAngle;
        }
    }
}
