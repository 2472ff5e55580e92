/*
 * Represents a laid-out print job: paper and print settings plus an ordered list of laid-out
 * pages. Instances are created inside the assembly, either with defaults or from
 * CDtPrepressProperties, and are filled through AddPage. They are reshaped by
 * CutoffLayoutedPageList and MoveLayoutedPage, copied by Clone and CloneWithoutPages, and split by
 * DivideWithColorMode into one prepress per run of pages with the same colour mode.
 * IsRoundedPaperSize compares the paper size with each printed layout's document page size to
 * decide whether layouts are rounded. Most methods log their start and end and log a failure
 * before rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Text;

using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// レイアウト済みのプリプレスビューを保持するクラス。
    /// </summary>
    public class CDtPrepress
    {
        #region メンバ変数

        /// <summary>
        /// Prefix for the method names in log entries.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPrepress";

        /// <summary>レイアウト済ページリスト</summary>
        private List<CDtLayoutedPage> m_layoutedPageList = null;

        #endregion メンバ変数
        #region コントラクタ、デストラクタ

        /// <summary>
        /// Uses a fresh CDtPrepressProperties only for its defaults. Paper size, width, height and
        /// source are 0, orientation is Landscape, the printable area is empty, PrintStyle is
        /// OneSide, PrintedPaperType is Normal, ColorMode is Monochrome and SubsetStapleState is
        /// None.
        /// </summary>
        internal CDtPrepress()
        {
            this.m_layoutedPageList = new List<CDtLayoutedPage>();

            CDtPrepressProperties prop = new CDtPrepressProperties();
            this.PaperSize = prop.PaperSize;
            this.PaperWidth = prop.PaperWidth;
            this.PaperHeight = prop.PaperHeight;
            this.PaperOrient = prop.PaperOrient;
            this.PrintableArea = prop.PrintableArea;
            this.PrintStyle = prop.PrintStyle;
            this.PrintedPaperType = prop.PrintedPaperType;
            this.PaperSource = prop.PaperSource;
            this.ColorMode = prop.ColorMode;
            this.SubsetStapleState = prop.SubsetStapleState;
        }

        /// <summary>
        /// Copies all ten settings from i_properties, so later assignments to that object's
        /// properties do not affect this prepress.
        /// </summary>
        internal CDtPrepress(CDtPrepressProperties i_properties)
        {
            // Checked outside any try block, so the ArgumentNullException reaches the caller
            // unwrapped.
            if (i_properties == null)
            {
                ArgumentNullException e = new ArgumentNullException("i_properties", "nullを指定できない");
                CDtDefines.LOGGER.LogError("{0}", e.Message);
                throw e;
            }

            this.m_layoutedPageList = new List<CDtLayoutedPage>();

            this.PaperSize = i_properties.PaperSize;
            this.PaperWidth = i_properties.PaperWidth;
            this.PaperHeight = i_properties.PaperHeight;
            this.PaperOrient = i_properties.PaperOrient;
            this.PrintableArea = i_properties.PrintableArea;
            this.PrintStyle = i_properties.PrintStyle;
            this.PaperSource = i_properties.PaperSource;
            this.PrintedPaperType = i_properties.PrintedPaperType;
            this.ColorMode = i_properties.ColorMode;
            this.SubsetStapleState = i_properties.SubsetStapleState;
        }

        #endregion コントラクタ、デストラクタ
        #region 文字列表現取得

        /// <summary>
        /// CDtPrepressの内容を文字列として取得する
        /// </summary>
        /// <returns>内容</returns>
        public override string ToString()
        {
            // Builds a single line of comma-separated "Name: value" pairs in field order,
            // formatted with the current culture.
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat(
                            CultureInfo.CurrentCulture,
                            "Base: {0}",
                            base.ToString()
                           );

            // The page list is formatted with List<T>.ToString, which yields the type name rather
            // than the pages.
            sb.AppendFormat(
                            CultureInfo.CurrentCulture,
                            ", LayoutedPageList: {0}",
                            this.m_layoutedPageList
                           );

            sb.AppendFormat(
                            CultureInfo.CurrentCulture,
                            ", PaperSize: {0}",
                            this.PaperSize
                           );

            sb.AppendFormat(
                            CultureInfo.CurrentCulture,
                            ", PaperWidth: {0}",
                            this.PaperWidth
                           );

            sb.AppendFormat(
                            CultureInfo.CurrentCulture,
                            ", PaperHeight: {0}",
                            this.PaperHeight
                           );

            sb.AppendFormat(
                            CultureInfo.CurrentCulture,
                            ", PaperOrient: {0}",
                            this.PaperOrient
                           );

            sb.AppendFormat(
                            CultureInfo.CurrentCulture,
                            ", PrintableArea: {0}",
                            this.PrintableArea
                           );

            sb.AppendFormat(
                            CultureInfo.CurrentCulture,
                            ", PrintStyle: {0}",
                            this.PrintStyle
                           );

            sb.AppendFormat(
                            CultureInfo.CurrentCulture,
                            ", PrintedPaperType: {0}",
                            this.PrintedPaperType
                           );

            sb.AppendFormat(
                            CultureInfo.CurrentCulture,
                            ", PaperSource: {0}",
                            this.PaperSource
                           );

            sb.AppendFormat(
                            CultureInfo.CurrentCulture,
                            ", ColorMode: {0}",
                            this.ColorMode
                           );

            sb.AppendFormat(
                            CultureInfo.CurrentCulture,
                            ", SubsetStapleState: {0}",
                            this.SubsetStapleState
                           );

            return sb.ToString();
        }

        #endregion 文字列表現取得
        #region インスタンスメソッド

        /// <summary>
        /// 丸め判定を行う
        /// </summary>
        /// <returns>丸めの有無</returns>
        /// <remarks>原稿と用紙のサイズが異なったとき、レイアウトを丸めて印刷します。</remarks>
        public bool IsRoundedPaperSize()
        {
            // Stays false until a mismatch is found. Both loop conditions test it, so the search
            // stops at the first mismatching layout.
            bool isCalcRounded = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                                                    LOG_CLASS_NAME + ".IsRoundedPaperSize",
                                                    null
                                                  );

                // The pages are only examined when PaperSize is 0 and the style is not Booklet. In
                // every other case the result is false without looking at any page.
                if ((this.PaperSize == 0) &&
                     (this.PrintStyle != DtPrintStyle.Booklet))   // 無地、中綴じではない
                {
                    int layoutedPageCount = this.m_layoutedPageList.Count;
                    for (int i = 0; (!isCalcRounded && (i < layoutedPageCount)); i++)
                    {
                        CDtLayoutedPage layoutedPage = this.m_layoutedPageList[i];
                        // Pages whose IsPrintTarget is false are skipped, so their layouts never
                        // cause rounding.
                        if (layoutedPage.IsPrintTarget == true)
                        {
                            int layoutCount = layoutedPage.LayoutList.Count;
                            for (int j = 0; (!isCalcRounded && (j < layoutCount)); j++)
                            {
                                CDtLayout layout = layoutedPage.LayoutList[j];
                                // The paper size is rebuilt for every layout, and for Portrait its
                                // width and height are swapped. Example: PaperWidth 297 and
                                // PaperHeight 210 with Portrait give 210 x 297. A layout whose
                                // DocumentPageSize is 210 x 297 then matches, and one of 297 x 210
                                // sets the result to true.
                                Size size = new Size(this.PaperWidth, this.PaperHeight);
                                if (this.PaperOrient == DtPaperOrient.Portrait)
                                {
                                    int x = size.Width;
                                    size.Width = size.Height;
                                    size.Height = x;
                                }
                                // A difference in either dimension counts as rounding. An empty
                                // page list, or pages without layouts, leave the result false.
                                isCalcRounded = ((size.Width != layout.DocumentPageSize.Width) ||
                                                  (size.Height != layout.DocumentPageSize.Height));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and rethrown unchanged, not wrapped.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // Runs in the finally block, so when an exception ends the search the log shows
                // the value reached so far.
                CDtDefines.LOGGER.LogFunctionEnd(
                                                LOG_CLASS_NAME + ".IsRoundedPaperSize",
                                                "Return = {0}",
                                                isCalcRounded
                                                );
            }
            return isCalcRounded;
        }

        #endregion インスタンスメソッド
        #region インスタンスプロパティ

        /// <summary>
        /// レイアウト済ページリストを取得する
        /// </summary>
        public ReadOnlyCollection<CDtLayoutedPage> LayoutedPageList
        {
            // AsReadOnly wraps the live list instead of copying it. A collection obtained here
            // therefore reflects later AddPage, cutoff and move calls.
            get { return this.m_layoutedPageList.AsReadOnly(); }
        }

        /// <summary>
        /// 用紙サイズを取得します。
        /// </summary>
        public int PaperSize
        {
            get;
            internal set;
        }

        /// <summary>
        /// 用紙サイズ幅を取得します。
        /// </summary>
        public int PaperWidth
        {
            get;
            internal set;
        }

        /// <summary>
        /// 用紙サイズ高さを取得します。
        /// </summary>
        public int PaperHeight
        {
            get;
            internal set;
        }

        /// <summary>
        /// 横縦の区別を取得します。原稿の方向とは無関係。
        /// </summary>
        public DtPaperOrient PaperOrient
        {
            // Only Portrait changes behaviour in this class: IsRoundedPaperSize swaps PaperWidth
            // and PaperHeight for it.
            get;
            internal set;
        }

        /// <summary>
        /// 印刷可能領域を設定します。
        /// </summary>
        public Rectangle PrintableArea
        {
            get;
            internal set;
        }

        /// <summary>
        /// 割り付け設定を取得します。
        /// </summary>
        public DtPrintStyle PrintStyle
        {
            get;
            internal set;
        }

        /// <summary>
        /// PDF出力制御用の印刷紙種別を取得する
        /// </summary>
        public DtPrintedPaperType PrintedPaperType
        {
            get;
            internal set;
        }

        /// <summary>
        /// 給紙位置を取得します。
        /// </summary>
        public int PaperSource
        {
            get;
            internal set;
        }

        /// <summary>
        /// 印刷紙色制御属性を取得する
        /// </summary>
        public DtColorMode ColorMode
        {
            // Unlike the other settings, this setter is public. DivideWithColorMode overwrites it
            // on each part with the colour mode of that part's pages.
            get;
            set;
        }

        /// <summary>
        /// サブセット作成状態を取得する。
        /// </summary>
        public DtSubsetStapleState SubsetStapleState
        {
            // DivideWithColorMode changes Staple to Continue on every part after the first.
            get;
            internal set;
        }

        #endregion インスタンスプロパティ
        #region インスタンスメソッド

        /// <summary>
        /// レイアウト済ページの追加
        /// </summary>
        /// <param name="i_layoutedPage">レイアウト済ページ</param>
        /// <exception cref="System.OutOfMemoryException">
        /// メモリが足りない時の例外
        /// </exception>
        /// <exception cref="CIwException">
        /// 親コンポーネントに伝える例外
        /// </exception>
        /// <exception cref="Exception">
        /// 復旧不能の異常状態
        /// </exception>
        public void AddPage(CDtLayoutedPage i_layoutedPage)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                                                        LOG_CLASS_NAME + ".AddPage",
                                                        "Argument1 = {0}",
                                                        "CDtLayoutedPage"
                                                    );

                // The ArgumentNullException thrown here is caught by the general catch below, so
                // callers receive it wrapped in CDtPrepressCreationException.
                if (i_layoutedPage == null)
                {
                    ArgumentNullException e = new ArgumentNullException("i_layoutedPage", "nullを指定できない");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }

                // Pages are stored by reference and duplicates are not rejected, so the same page
                // object can appear twice or in several prepress instances.
                this.m_layoutedPageList.Add(i_layoutedPage);
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (CIwException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                CDtPrepressCreationException e =
                        new CDtPrepressCreationException("CDtPrepress.AddPage()でエラー発生。", ex);
                CDtDefines.LOGGER.LogError("{0}", e.Message);
                throw e;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                                                        LOG_CLASS_NAME + ".AddPage",
                                                        null
                                                      );
            }
        }

        /// <summary>
        /// オブジェクトを複製して新しいインスタンスを作成する
        /// </summary>
        /// <returns>新しいインスタンス</returns>
        public CDtPrepress Clone()
        {
            CDtPrepress newInstance = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                                                    LOG_CLASS_NAME + ".Clone",
                                                    null
                                                  );

                // Settings are copied first through CloneWithoutPages. Then each page is added as
                // the result of its own Clone, in the original order.
                newInstance = this.CloneWithoutPages();

                foreach (CDtLayoutedPage layoutedPage in this.LayoutedPageList)
                {
                    // Adds straight to the new instance's private list, bypassing AddPage's null
                    // check and logging.
                    newInstance.m_layoutedPageList.Add(layoutedPage.Clone());
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // Logs whatever newInstance holds at this point, which is null if
                // CloneWithoutPages failed.
                CDtDefines.LOGGER.LogFunctionEnd(
                                                    LOG_CLASS_NAME + ".Clone",
                                                    "Return = {0}",
                                                    newInstance
                                                );
            }

            return newInstance;
        }

        /// <summary>
        /// 指定したインデックス以降のレイアウト済ページリストを削除する
        /// </summary>
        /// <param name="i_index">このインデックス以降を削除する</param>
        public void CutoffLayoutedPageList(int i_index)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                                                    LOG_CLASS_NAME + ".CutoffLayoutedPageList",
                                                    "Argument1 = {0}",
                                                    i_index
                                                  );

                // Removes everything from i_index to the end. Example: with 5 pages and i_index 2,
                // Count - i_index is 3, so pages 2, 3 and 4 are removed and 0 and 1 stay. An
                // i_index equal to Count removes nothing, while a negative index or one above
                // Count makes RemoveRange throw, which is logged and rethrown.
                this.m_layoutedPageList.RemoveRange(
                                                        i_index,
                                                        this.m_layoutedPageList.Count - i_index
                                                    );
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                                                    LOG_CLASS_NAME + ".CutoffLayoutedPageList",
                                                    null
                                                );
            }
        }

        internal CDtPrepress CloneWithoutPages()
        {
            CDtPrepress newInstance = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                                                    LOG_CLASS_NAME + ".CloneWithoutPages",
                                                    null
                                                  );

                // Starts from the default constructor so the new instance has its own empty page
                // list, then overwrites each of the ten settings with this instance's values.
                newInstance                  = new CDtPrepress();
                newInstance.PaperSize        = this.PaperSize;
                newInstance.PaperWidth       = this.PaperWidth;
                newInstance.PaperHeight      = this.PaperHeight;
                newInstance.PaperOrient      = this.PaperOrient;
                newInstance.PrintableArea    = this.PrintableArea;
                newInstance.PrintStyle       = this.PrintStyle;
                newInstance.PrintedPaperType = this.PrintedPaperType;
                newInstance.PaperSource      = this.PaperSource;
                newInstance.ColorMode        = this.ColorMode;
                newInstance.SubsetStapleState = this.SubsetStapleState;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                                                    LOG_CLASS_NAME + ".CloneWithoutPages",
                                                    "Return = {0}",
                                                    newInstance
                                                );
            }

            return newInstance;
        }

        /// <summary>
        /// Moves i_count consecutive pages, starting at i_sourceIndex in i_sourcePrepress, into
        /// this list at i_destinationIndex and keeps their order. The pages are moved rather than
        /// copied, so the source loses them.
        /// </summary>
        internal void MoveLayoutedPage(
                                        int i_destinationIndex,
                                        CDtPrepress i_sourcePrepress,
                                        int i_sourceIndex,
                                        int i_count
                                       )
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                                                    LOG_CLASS_NAME + ".MoveLayoutedPage",
                                                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                                                    i_destinationIndex,
                                                    i_sourcePrepress,
                                                    i_sourceIndex,
                                                    i_count
                                                  );

                // i_destinationIndex may equal Count, which appends after the last page. All three
                // checks complete before any page moves, so a rejected call leaves both lists
                // unchanged.
                if ((i_destinationIndex < 0) ||
                     (i_destinationIndex > this.m_layoutedPageList.Count))
                {
                    ArgumentOutOfRangeException e = new ArgumentOutOfRangeException("i_destinationIndex");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }

                // The index must name an existing page, so an empty source always fails here. A
                // null i_sourcePrepress fails with a NullReferenceException, which is logged and
                // rethrown.
                if ((i_sourceIndex < 0) ||
                     (i_sourceIndex >= i_sourcePrepress.m_layoutedPageList.Count))
                {
                    ArgumentOutOfRangeException e = new ArgumentOutOfRangeException("i_sourceIndex");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }

                // i_count must be at least 1 and must not run past the end of the source. Example:
                // with 4 source pages and i_sourceIndex 1, i_count may be 1 to 3.
                if ((i_count <= 0) ||
                     (i_count > i_sourcePrepress.m_layoutedPageList.Count - i_sourceIndex))
                {
                    ArgumentOutOfRangeException e = new ArgumentOutOfRangeException("i_count");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }

                //--レイアウト済みページ情報の挿入
                for (int i = 0; i < i_count; i++)
                {
                    // Each pass takes the page now at i_sourceIndex, because the RemoveAt below
                    // shifts the next page into that slot, and inserts it one slot further along.
                    // Example: source A,B,C,D with i_sourceIndex 1, i_count 2, and destination X,Y
                    // with i_destinationIndex 1. The first pass gives X,B,Y and A,C,D, and the
                    // second gives X,B,C,Y and A,D.
                    this.m_layoutedPageList.Insert(
                                                        i_destinationIndex + i,
                                                        i_sourcePrepress.m_layoutedPageList[i_sourceIndex]
                                                  );
                    i_sourcePrepress.m_layoutedPageList.RemoveAt(i_sourceIndex);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                                                    LOG_CLASS_NAME + ".MoveLayoutedPage",
                                                    null
                                                );
            }
        }

        /// <summary>
        /// Splits the pages into one prepress per run of consecutive pages with equal ColorMode, in
        /// page order, leaving this instance unchanged. An empty page list yields an empty
        /// collection. Example: page colour modes a, a, b, a give three parts holding 2, 1 and 1
        /// pages.
        /// </summary>
        internal ReadOnlyCollection<CDtPrepress> DivideWithColorMode()
        {
            ReadOnlyCollection<CDtPrepress> divideds = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                                                        LOG_CLASS_NAME + ".DivideWithColorMode",
                                                        null
                                                       );

                List<CDtPrepress> result = new List<CDtPrepress>();
                CDtPrepress currentPrepress = null;
                // The starting value is only a placeholder, because the first page always
                // overwrites it.
                DtColorMode lastColorMode = DtColorMode.Monochrome;

                for (int i = 0; i < this.LayoutedPageList.Count; i++)
                {
                    CDtLayoutedPage layoutedPage = this.LayoutedPageList[i];
                    // A new part starts at the first page and wherever the colour mode differs
                    // from the previous page's. Setting currentPrepress to null signals that a
                    // part must be created below.
                    if (i == 0)
                    {
                        lastColorMode = layoutedPage.ColorMode;
                        currentPrepress = null;
                    }
                    else if (lastColorMode != layoutedPage.ColorMode)
                    {
                        lastColorMode = layoutedPage.ColorMode;
                        currentPrepress = null;
                    }

                    if (currentPrepress == null)
                    {
                        // MemberwiseClone copies all settings in one step, but it also copies the
                        // reference to this instance's page list. The list is therefore replaced
                        // at once; otherwise the pages added below would go back into the list
                        // being iterated.
                        currentPrepress = this.MemberwiseClone() as CDtPrepress;
                        currentPrepress.m_layoutedPageList = new List<CDtLayoutedPage>();
                        // Each part takes the colour mode of its own pages, whatever ColorMode
                        // this instance has.
                        currentPrepress.ColorMode = lastColorMode;
                        // Only the first part keeps Staple and later parts get Continue. Any other
                        // staple state is copied unchanged.
                        if (((0 < result.Count)) &&
                            (currentPrepress.SubsetStapleState == DtSubsetStapleState.Staple))
                        {
                            currentPrepress.SubsetStapleState = DtSubsetStapleState.Continue;
                        }
                        result.Add(currentPrepress);
                    }
                    if (currentPrepress != null)
                    {
                        // Pages are added through AddPage by reference, so the parts share page
                        // objects with this instance.
                        currentPrepress.AddPage(layoutedPage);
                    }
                }

                divideds = result.AsReadOnly();
            }
            catch (OutOfMemoryException ex)
            {
                // Only OutOfMemoryException is logged as an error. Any other failure passes
                // through without an error entry, though the finally block still logs the end.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                                                      LOG_CLASS_NAME + ".DivideWithColorMode",
                                                      "Return = {0}",
                                                      divideds
                                                     );
            }

            return divideds;
        }

        #endregion インスタンスメソッド
    }
}
