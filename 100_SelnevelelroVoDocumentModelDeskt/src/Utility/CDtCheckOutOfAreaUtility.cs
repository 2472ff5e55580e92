namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Utility
{
    using CDtDefines = Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.CDtDefines;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using Selnevel.elroVo.Binder;
    using Selnevel.elroVo.Binder.Common;
    using Selnevel.elroVo.Binder.Prepress;
    using Selnevel.elroVo.DocumentModel.Common;

    using Selnevel.iW.Common.Library.Data;

    /// <summary>
    /// Provides a function to check the manuscript placement is out of the area.
    /// </summary>
    /// <!--Test Design ID 431-->
    internal static class CDtCheckOutOfAreaUtility
    {
        #region constants
        /// <summary>
        /// The identifier of DtTextState.
        /// </summary>
        [Flags]
        private enum DtTextState
        {
            /// <summary>
            /// The drawing text is nothing.
            /// </summary>
            None = 0,

            /// <summary>
            /// Draw the left text.
            /// </summary>
            Left = 0x01,

            /// <summary>
            /// Draw the center text.
            /// </summary>
            Center = 0x02,

            /// <summary>
            /// Draw the right text.
            /// </summary>
            Right = 0x04
        }
        #endregion

        #region internal method
        /// <summary>
        /// Checks the Layouted page header/footer out of area.
        /// </summary>
        /// <param name="i_prepressList">The instance of prepress list.</param>
        /// <param name="i_editDocument">The editing document.</param>
        /// <returns>The Header/Footer information is out of area. If the header/footer setting is invalid, it returns null.</returns>
        /// <!--Test Design ID 785-->
        public static CDtOutOfAreaHeaderFooter CheckOutOfAreaLayoutedPageHeaderFooter(IList<CDtPrepress> i_prepressList, CDtDocumentStructureEditor i_editDocument)
        {
            // Stays null only when header/footer output is turned off; once the check runs,
            // decideResult never yields null.
            CDtOutOfAreaHeaderFooter returnValue = null;

            try
            {
                #region LOGGER
                CDtDefines.LOGGER.LogFunctionStart("CDtCheckOutOfAreaUtility.CheckOutOfAreaLayoutedPageHeaderFooter", "Argument1 = {0} : Argument2 = {1}", i_prepressList, i_editDocument);
                #endregion

                // argument check
                if (null == i_prepressList)
                {
                    throw new ArgumentNullException("i_prepressList");
                }

                if (null == i_editDocument)
                {
                    throw new ArgumentNullException("i_editDocument");
                }

                // If the header/footer setting is invalid, not to check.
                if (Convert.ToBoolean(i_editDocument.GetDocumentValue(DtAttribute.HeaderFooterLayoutedPage), CultureInfo.CurrentCulture))
                {
                    returnValue = decideResult(makeOutList(i_prepressList, i_editDocument));
                }
            }
            finally
            {
                #region LOGGER
                CDtDefines.LOGGER.LogFunctionEnd("CDtCheckOutOfAreaUtility.CheckOutOfAreaLayoutedPageHeaderFooter", "Return = {0}", returnValue);
                #endregion
            }

            return returnValue;
        }

        /// <summary>
        /// Run warning check when the manuscript is placed in out of area.
        /// </summary>
        /// <param name="i_prepressList">The prepress list.</param>
        /// <returns>True if is manuscript out of the area; otherwise, False.</returns>
        public static bool IsManuscriptOutOfArea(ReadOnlyCollection<CDtPrepress> i_prepressList)
        {
            bool returnValue = false;

            try
            {
                #region LOGGER
                CDtDefines.LOGGER.LogFunctionStart("CDtCheckOutOfAreaUtility.IsManuscriptOutOfArea", "Argument1 = {0}", i_prepressList);
                #endregion

                if (null == i_prepressList)
                {
                    throw new ArgumentNullException("i_prepressList");
                }

                int thresholdLength = 0;

                // Get the threshold value set by the setting of the standard option in point.
                thresholdLength = CIwTypeConverter.DoubleToFixed(new CDtCustomSettings().OutputWarningManuscriptOutOfAreaThresholdLength);

                // Every loop condition tests !returnValue, so the scan stops at the first layout
                // over the threshold.
                for (int prepressIndex = 0; !returnValue && prepressIndex < i_prepressList.Count; prepressIndex++)
                {
                    CDtPrepress prepress = i_prepressList[prepressIndex];
                    for (int layoutedPageIndex = 0; !returnValue && layoutedPageIndex < prepress.LayoutedPageList.Count; layoutedPageIndex++)
                    {
                        CDtLayoutedPage layoutedPage = prepress.LayoutedPageList[layoutedPageIndex];

                        // Check only printable pages.
                        if (layoutedPage.IsPrintable)
                        {
                            for (int layoutIndex = 0; !returnValue && layoutIndex < layoutedPage.LayoutList.Count; layoutIndex++)
                            {
                                CDtLayout layout = layoutedPage.LayoutList[layoutIndex];

                                // A layout counts as out of area when its size exceeds its clip
                                // area by more than the threshold in either direction. A
                                // difference equal to the threshold is not reported.
                                int graphicsDifferenceHeight = layout.Width - layout.ClipAreaWidth;
                                int graphicsDifferenceWidth = layout.Height - layout.ClipAreaHeight;
                                if (graphicsDifferenceHeight > thresholdLength || graphicsDifferenceWidth > thresholdLength)
                                {
                                    returnValue = true;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                #region LOGGER
                CDtDefines.LOGGER.LogFunctionEnd("CDtCheckOutOfAreaUtility.IsManuscriptOutOfArea", "Return = {0}", returnValue);
                #endregion
            }

            return returnValue;
        }
        #endregion internal method

        #region private method
        /// <summary>
        /// Determines whether the check is need.
        /// </summary>
        /// <param name="i_layoutedPage">The Layouted Page.</param>
        /// <returns>if the Layouted Page is not a cover or the blank page, returns True, , otherwise False.</returns>
        private static bool isNeedCheckPage(CDtLayoutedPage i_layoutedPage)
        {
            // A page is checked only when it is both printable and layoutable.
            return i_layoutedPage.IsPrintable && i_layoutedPage.IsLayoutablePage;
        }

        /// <summary>
        /// Makes the out list.
        /// </summary>
        /// <param name="i_prepressList">The instance of prepress list.</param>
        /// <param name="i_editDocument">The editing document.</param>
        /// <returns>The list of out of area Header/Footer.</returns>
        private static IList<CDtOutOfAreaHeaderFooter> makeOutList(IList<CDtPrepress> i_prepressList, CDtDocumentStructureEditor i_editDocument)
        {
            List<CDtOutOfAreaHeaderFooter> outList = null;
            CDtHeaderFooterTextManager hftManager = null;
            CDtPrepressAnalyzer analyzer = null;

            try
            {
                // argument check complete.
                outList = new List<CDtOutOfAreaHeaderFooter>();

                // when checking, isIncludeTotalPage is determined to all including page.
                hftManager = new CDtHeaderFooterTextManager(i_prepressList, i_editDocument);
                hftManager.IsIncludeTotalPage = true;
                hftManager.IsCreatedStructure = true;
                hftManager.DocumentName = "(Dummy)";
                hftManager.Date = DateTime.Now;

                analyzer = new CDtPrepressAnalyzer(i_prepressList, i_editDocument);
                CDtHeaderFooter documentHeaderFooterSetting = i_editDocument.GetDocumentValue(DtAttribute.HeaderFooterLayoutedPageSettings) as CDtHeaderFooter;
                // One position object is advanced in place by the loops below, so the manager and
                // analyzer calls always see the current prepress and page.
                CDtPrepressPosition position = new CDtPrepressPosition(0, 0);

                for (position.PrepressIndex = 0; position.PrepressIndex < i_prepressList.Count; position.PrepressIndex++)
                {
                    CDtPrepress prepress = i_prepressList[position.PrepressIndex];

                    int paperOffsetX = 0;
                    int paperOffsetY = 0;
                    // The offsets depend only on the paper, so they are computed once per prepress
                    // and shared by all of its pages.
                    getPaperOffset(prepress, out paperOffsetX, out paperOffsetY);

                    for (position.LayoutedPageIndex = 0; position.LayoutedPageIndex < prepress.LayoutedPageList.Count; position.LayoutedPageIndex++)
                    {
                        if (isNeedCheckPage(prepress.LayoutedPageList[position.LayoutedPageIndex]))
                        {
                            // The header is handled before the footer, so one page can add up to
                            // two entries, header first.
                            foreach (DtHeaderFooter hf in new DtHeaderFooter[] { DtHeaderFooter.Header, DtHeaderFooter.Footer })
                            {
                                CDtHeaderFooterArea.DtArea area = (hf == DtHeaderFooter.Header) ? CDtHeaderFooterArea.DtArea.Header : CDtHeaderFooterArea.DtArea.Footer;
                                CDtHeaderFooterArea areaHF = hftManager.GetLayoutedPageHeaderFooterSetting(position, area);
                                DtTextState settingTextState = DtTextState.None;

                                // whether to specify header/footer.
                                if (null != areaHF)
                                {
                                    settingTextState |= string.IsNullOrEmpty(areaHF.Left.Text) ? DtTextState.None : DtTextState.Left;
                                    settingTextState |= string.IsNullOrEmpty(areaHF.Center.Text) ? DtTextState.None : DtTextState.Center;
                                    settingTextState |= string.IsNullOrEmpty(areaHF.Right.Text) ? DtTextState.None : DtTextState.Right;
                                }

                                // This is a two-stage filter. A position with text in its setting
                                // is still skipped when its generated text for this page is empty.
                                if (DtTextState.None != settingTextState)
                                {
                                    // Determines which texts are actually drawn on this page.
                                    DtTextState drawTextState = getDrawTextState(hftManager, hf, position, settingTextState);

                                    if (DtTextState.None != drawTextState)
                                    {
                                        // Initializes the coordinate.
                                        int coordY = int.MaxValue;
                                        int coordXLeft = int.MaxValue;
                                        int coordXRight = int.MaxValue;
                                        // The vertical test always uses the Center coordinate's Y,
                                        // whichever positions are drawn. Only Left and Right are
                                        // tested horizontally.
                                        coordY = areaHF.Center.Coordinates.Y;
                                        coordXLeft = areaHF.Left.Coordinates.X;
                                        coordXRight = areaHF.Right.Coordinates.X;

                                        // Searching the Header/Footer is out of the area.
                                        bool isOut = false;
                                        int paperOffset = 0;

                                        // The tests run in the order top/bottom, left, right, and
                                        // the first hit decides PaperOffset. An entry therefore
                                        // records a single offset, never both.
                                        if (!isOut && coordY < paperOffsetY)
                                        {
                                            isOut = true;
                                            paperOffset = paperOffsetY;
                                        }

                                        if (!isOut && drawTextState.HasFlag(DtTextState.Left) && coordXLeft < paperOffsetX)
                                        {
                                            isOut = true;
                                            paperOffset = paperOffsetX;
                                        }

                                        if (!isOut && drawTextState.HasFlag(DtTextState.Right) && coordXRight < paperOffsetX)
                                        {
                                            isOut = true;
                                            paperOffset = paperOffsetX;
                                        }

                                        if (isOut)
                                        {
                                            // The chapter index is taken from the first tree
                                            // position on the page. decideResult uses it to rank
                                            // EveryChapter entries.
                                            CDtTreePosition tp = analyzer.GetFirstTreePosition(position);

                                            CDtOutOfAreaHeaderFooter outModel = new CDtOutOfAreaHeaderFooter();
                                            outModel.IsFoundOutOfArea = true;
                                            outModel.SettingType = (hf == DtHeaderFooter.Header) ? documentHeaderFooterSetting.HeaderSettingType : documentHeaderFooterSetting.FooterSettingType;
                                            outModel.ChapterIndex = tp.ChapterIndex;
                                            outModel.PaperOffset = paperOffset;
                                            outList.Add(outModel);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // Both objects are disposed even when the scan throws. The null checks cover a
                // constructor that failed before assignment.
                if (null != hftManager)
                {
                    hftManager.Dispose();
                    hftManager = null;
                }

                if (null != analyzer)
                {
                    analyzer.Dispose();
                    analyzer = null;
                }
            }

            return outList;
        }

        /// <summary>
        /// Chooses the saving Header/Footer information.
        /// </summary>
        /// <param name="i_outList">The instance of Header/Footer list.</param>
        /// <returns>The instance of header/footer.</returns>
        private static CDtOutOfAreaHeaderFooter decideResult(IList<CDtOutOfAreaHeaderFooter> i_outList)
        {
            // Selection rules: any EntireDocument entry beats every EveryChapter entry. Among EntireDocument entries the
            // largest PaperOffset wins. Among EveryChapter entries the smallest ChapterIndex wins, then
            // the largest PaperOffset. Ties keep the earlier entry, and other setting types are
            // ignored.
            CDtOutOfAreaHeaderFooter returnValue = null;
            try
            {
                CDtOutOfAreaHeaderFooter foundModelBooklet = null;
                CDtOutOfAreaHeaderFooter foundModelBooks = null;

                foreach (CDtOutOfAreaHeaderFooter model in i_outList)
                {
                    if (DtHeaderFooterSettingType.EntireDocument == model.SettingType)
                    {
                        // both are EntireDocument, chooses the largest offset.
                        if (null == foundModelBooklet)
                        {
                            foundModelBooklet = model;
                        }
                        else if (foundModelBooklet.PaperOffset < model.PaperOffset)
                        {
                            foundModelBooklet = model;
                        }
                    }
                    else if (null == foundModelBooklet && DtHeaderFooterSettingType.EveryChapter == model.SettingType)
                    {
                        // both are EveryChapter, chooses the smallest chapter index,
                        // and the largest offset when both chapters are same.
                        if (null == foundModelBooks)
                        {
                            foundModelBooks = model;
                        }
                        else
                        {
                            if (model.ChapterIndex < foundModelBooks.ChapterIndex)
                            {
                                foundModelBooks = model;
                            }
                            else if (model.ChapterIndex == foundModelBooks.ChapterIndex && foundModelBooks.PaperOffset < model.PaperOffset)
                            {
                                foundModelBooks = model;
                            }
                        }
                    }
                }

                // Book takes priority.
                if (null != foundModelBooklet)
                {
                    returnValue = foundModelBooklet;
                }
                else
                {
                    returnValue = foundModelBooks;
                }
            }
            finally
            {
                // Returns if the result is no found.
                if (null == returnValue)
                {
                    // An empty list, or a list with no EntireDocument or EveryChapter entries, yields a new
                    // default instance instead of null.
                    returnValue = new CDtOutOfAreaHeaderFooter();
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the paper offset of the printable area.
        /// </summary>
        /// <param name="i_prepress">The instance of prepress.</param>
        /// <param name="o_paperOffsetX">An offset on a paper perpendicular to the direction of composition.</param>
        /// <param name="o_paperOffsetY">An offset on a paper in the same direction as the direction of composition.</param>
        private static void getPaperOffset(CDtPrepress i_prepress, out int o_paperOffsetX, out int o_paperOffsetY)
        {
            try
            {
                // Original is left edge/top edge of paper. Translates if long edge.
                int paperWidth = 0;
                int paperHeight = 0;
                // The larger dimension becomes the width for Landcape and the height otherwise,
                // whatever order the prepress stores them in.
                if (i_prepress.PaperOrient == DtPaperOrient.Landscape)
                {
                    paperWidth = Math.Max(i_prepress.PaperWidth, i_prepress.PaperHeight);
                    paperHeight = Math.Min(i_prepress.PaperWidth, i_prepress.PaperHeight);
                }
                else
                {
                    paperWidth = Math.Min(i_prepress.PaperWidth, i_prepress.PaperHeight);
                    paperHeight = Math.Max(i_prepress.PaperWidth, i_prepress.PaperHeight);
                }

                // Obtains a value farthest from the edge of a paper in the separating printing possible region.
                int areaLeft = i_prepress.PrintableArea.Top;
                int areaTop = paperHeight - i_prepress.PrintableArea.Bottom;
                int areaRight = i_prepress.PrintableArea.Left;
                int areaBottom = paperWidth - i_prepress.PrintableArea.Right;

                o_paperOffsetX = Math.Max(areaRight, areaBottom); // left or right
                o_paperOffsetY = Math.Max(areaLeft, areaTop); // Top or Bottom
            }
            finally
            {
            }
        }

        /// <summary>
        /// Determines the state of drawing text.
        /// </summary>
        /// <param name="i_hftManager">A managing object.</param>
        /// <param name="i_hf">Header or footer.</param>
        /// <param name="i_position">Layouted position.</param>
        /// <param name="i_settingTextState">The header/footer settings.</param>
        /// <returns>Drawing Text state.</returns>
        private static DtTextState getDrawTextState(CDtHeaderFooterTextManager i_hftManager, DtHeaderFooter i_hf, CDtPrepressPosition i_position, DtTextState i_settingTextState)
        {
            DtTextState returnValue = DtTextState.None;

            try
            {
                // None returns None without querying the manager.
                if (DtTextState.None != i_settingTextState)
                {
                    CDtHeaderFooterArea.DtArea area = (i_hf == DtHeaderFooter.Header) ? CDtHeaderFooterArea.DtArea.Header : CDtHeaderFooterArea.DtArea.Footer;

                    // Determines whether to write the text of right and left.
                    if (i_settingTextState.HasFlag(DtTextState.Left))
                    {
                        string hfText = i_hftManager.GetLayoutedPageHeaderFooterText(i_position, area, CDtHeaderFooterPosition.DtPosition.Left);
                        returnValue |= string.IsNullOrEmpty(hfText) ? DtTextState.None : DtTextState.Left;
                    }

                    if (i_settingTextState.HasFlag(DtTextState.Center))
                    {
                        string hfText = i_hftManager.GetLayoutedPageHeaderFooterText(i_position, area, CDtHeaderFooterPosition.DtPosition.Center);
                        returnValue |= string.IsNullOrEmpty(hfText) ? DtTextState.None : DtTextState.Center;
                    }

                    if (i_settingTextState.HasFlag(DtTextState.Right))
                    {
                        string hfText = i_hftManager.GetLayoutedPageHeaderFooterText(i_position, area, CDtHeaderFooterPosition.DtPosition.Right);
                        returnValue |= string.IsNullOrEmpty(hfText) ? DtTextState.None : DtTextState.Right;
                    }
                }
            }
            finally
            {
            }

            return returnValue;
        }
        #endregion private method
    }
}
