/*
 * Collects per-page devmode changes for a print job and writes them into a devmode buffer, passed
 * as a pointer, as printing moves from page to page. The Add methods fill dictionaries keyed by
 * zero-based page number. Each entry is recorded only when its value differs from the last one
 * recorded for that attribute or, for color mode, print style and paper source, from the job's
 * base value in the print settings. Index tab and inserter positions are kept as plain lists
 * shifted to one-based. ChangeStartDevmode must run first: it sets the page counter to 0, writes
 * page 0's entries and sets the insert positions, then each ChangeCallbakDevmode call writes the
 * current page's entries and advances the counter. When the Staple setting is
 * UseOriginalPositionSetting, the recorded subset staple states split the job into binders, and
 * each binder start gets InsertPaper, staple changes and insert positions relative to that binder.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using System.Collections.Generic;
using System.Linq;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Binder.Common;
using CC_AttributeCode = Selnevel.elroVo.Binder.Common.DtAttribute;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Output
{
    /// <summary>
    /// Output devmode operator class.
    /// </summary>
    internal class CDtDevmodeOperator
    {
        /// <summary>
        /// Prefix for log entries and exception sources; methods append their own name to it, so it
        /// ends with a dot.
        /// </summary>
        private const string LOG_CLASSNAME = "CDtDevmodeOperator.";

        /// <summary>
        /// Device class.
        /// </summary>
        private CDtDevice m_device;

        /// <summary>
        /// Printing page.
        /// </summary>
        private int m_printingPage;

        /// <summary>
        /// Paper size information list.
        /// </summary>
        private Dictionary<int, DT_PAPERSIZE> m_paperInfoList;

        /// <summary>
        /// The final key of paper size information list.
        /// </summary>
        private int m_paperInfoListLastKey;

        /// <summary>
        /// The orientation information list.
        /// </summary>
        private Dictionary<int, DtPaperOrient> m_orientationList;

        /// <summary>
        /// The final key of orientation information list.
        /// </summary>
        private int m_orientationListLastKey;

        /// <summary>
        /// Color mode information list.
        /// </summary>
        private Dictionary<int, DtColorMode> m_colorModeList;

        /// <summary>
        /// The final key of color mode information list.
        /// </summary>
        private int m_colorModeListLastKey;

        /// <summary>
        /// Print style information list.
        /// </summary>
        private Dictionary<int, DtPrintStyle> m_printStyleList;

        /// <summary>
        /// The final key of print style information list.
        /// </summary>
        private int m_printStyleListLastKey;

        /// <summary>
        /// The paper source information list.
        /// </summary>
        private Dictionary<int, int> m_paperSourceList;

        /// <summary>
        /// The final key of paper source information list.
        /// </summary>
        private int m_paperSourceListLastKey;

        /// <summary>
        /// The blank paper information list.
        /// </summary>
        private Dictionary<int, bool> m_blankPaperList;

        /// <summary>
        /// The final key of blank paper information list.
        /// </summary>
        private int m_blankPaperListLastKey;

        /// <summary>
        /// The subset staple information list.
        /// For Multi binder.
        /// </summary>
        private Dictionary<int, Prepress.DtSubsetStapleState> m_subSetStapleList;

        /// <summary>
        /// The final key of subset staple information list.
        /// For Multi binder.
        /// </summary>
        private int m_subSetStapleListLastKey;

        /// <summary>
        /// The subset staple state.
        /// For Multi binder.
        /// </summary>
        private Prepress.DtSubsetStapleState m_subsetStapleState;

        /// <summary>
        /// Whether the setting of multi binder was done or not.
        /// </summary>
        private bool m_isMultiBinderSetting;

        /// <summary>
        /// Whether the setting of staple was done or not.
        /// </summary>
        private DtStaple m_stapleSetting;

        /// <summary>
        /// The insert data position.
        /// For index paper setting.
        /// </summary>
        private List<uint> m_indexPaperPositionList;

        /// <summary>
        /// PrintSettings.
        /// </summary>
        private CDtPrintSettings m_printSettings;

        /// <summary>
        /// Inserter Settings.
        /// For inserted sheet inserter paper.
        /// </summary>
        private List<CDtInserterPositionSetting> m_insertedSheetInserterSettingsList;

        /// <summary>
        /// Constructes instance.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810", Justification = "No problem for performance.")]
        public CDtDevmodeOperator()
        {
        }

        /// <summary>
        /// Initializes instance.
        /// </summary>
        /// <param name="i_device">Device that supports devmode setting for command mode.</param>
        /// <param name="i_printSettings">Print Setting.</param>
        public CDtDevmodeOperator(CDtDevice i_device, CDtPrintSettings i_printSettings)
        {
            // Every step sits inside the try, so any failure during initialization is logged and
            // rethrown as a CIwException with the Devmode class code, and the finally logs the end
            // of the call whether or not it threw. Many methods below follow this same pattern.
            try
            {
                ////////// START OF METHOD //////////

                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0} : Argument2 = {1}", i_device, i_printSettings);

                // All devmode writes, the DevMode pointer and the name properties go through this
                // device.
                m_device = i_device;
                // -1 marks a run that has not started. ChangeStartDevmode throws unless it is -1
                // and then sets it to 0; ChangeCallbakDevmode throws while it is -1 and otherwise
                // increments it; ResetPrintingPage puts it back to -1.
                m_printingPage = -1; // for method ChangeCallbakDevmode.

                // Initializes each member variable.
                m_paperInfoList = new Dictionary<int, DT_PAPERSIZE>();
                // Each list starts empty with its last key at -1, which the Add methods read as no
                // entry yet, so the first value is either compared with the print settings or
                // recorded as is. IsCallback checks whether any last key is above 0.
                m_paperInfoListLastKey = -1;
                m_orientationList = new Dictionary<int, DtPaperOrient>();
                m_orientationListLastKey = -1;
                m_colorModeList = new Dictionary<int, DtColorMode>();
                m_colorModeListLastKey = -1;
                m_printStyleList = new Dictionary<int, DtPrintStyle>();
                m_printStyleListLastKey = -1;
                m_paperSourceList = new Dictionary<int, int>();
                m_paperSourceListLastKey = -1;
                m_blankPaperList = new Dictionary<int, bool>();
                m_blankPaperListLastKey = -1;
                m_subSetStapleList = new Dictionary<int, Prepress.DtSubsetStapleState>();
                m_subSetStapleListLastKey = -1;
                // Starting at None means that on pages after 0, Staple or any state other than
                // None and Continue counts as a change until AddMultiBinderInfo moves this value.
                m_subsetStapleState = Prepress.DtSubsetStapleState.None;

                // changeDevmode sets this on the page where it writes InsertPaper and clears it,
                // writing None back, at the start of its next call.
                m_isMultiBinderSetting = false;
                // The staple value is assumed to start as UseOriginalPositionSetting, so a Staple
                // before any CornerStapleDoubleLeft writes nothing.
                m_stapleSetting = DtStaple.UseOriginalPositionSetting;

                // Holds one-based insert positions, page number plus one, in call order with
                // duplicates kept.
                m_indexPaperPositionList = new List<uint>();

                // Base settings of the job. The first color mode, print style and paper source
                // entries are compared with them, and their Staple attribute decides whether
                // subset staple handling runs at all.
                m_printSettings = i_printSettings;

                // Inserter positions are likewise one-based and kept in call order.
                m_insertedSheetInserterSettingsList = new List<CDtInserterPositionSetting>();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, ex, "BOT", CDtDefines.ReturnCode(ex, ClassCode.Devmode));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Adds paper info.
        /// </summary>
        /// <param name="i_pageNumber">Page number.</param>
        /// <param name="i_paperSizeID">Paper size ID.</param>
        /// <param name="i_width">Width.</param>
        /// <param name="i_height">Height.</param>
        /// <param name="i_subsetStapleState">The subset staple state.</param>
        public void AddPaperInfo(int i_pageNumber, int i_paperSizeID, int i_width, int i_height, Prepress.DtSubsetStapleState i_subsetStapleState)
        {
            // A CIwException with return code 0 acts as an early exit meaning no entry is needed.
            // The first catch swallows it, so the call returns normally and leaves the list
            // unchanged.
            try
            {
                ////////// START OF METHOD //////////

                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_pageNumber, i_paperSizeID, i_width, i_height);

                // The first paper size is recorded without comparing it with the print settings,
                // so the first page's size is written by changeDevmode even when it matches the
                // job's base setting.
                if (m_paperInfoListLastKey != -1)
                {
                    DT_PAPERSIZE lastInfo;
                    // The last key is only set together with an Add below, so it is expected to be
                    // found. If it is not, the call fails with IndexOutOfRangeError.
                    if (m_paperInfoList.TryGetValue(m_paperInfoListLastKey, out lastInfo))
                    {
                        // isBinderChanging compares against m_subsetStapleState, and
                        // AddMultiBinderInfo moves that state forward. For a given page, this call
                        // must come before AddMultiBinderInfo. If it comes after, only a Staple is
                        // still seen as a change, and a binder's first page with the same size as
                        // the previous page would get no entry of its own.
                        bool isBinderChanging = this.isBinderChanging(i_pageNumber, i_subsetStapleState);
                        // At a binder change the entry is recorded even when the size is
                        // unchanged, so the new binder's first page sets its paper size again.
                        if (!isBinderChanging)
                        {
                            // All three values must match for the entry to be skipped. For
                            // example, if page 0 is recorded as ID 9 at 210 by 297, page 3 with ID
                            // 9 at 210 by 297 is skipped, but page 3 with height 298 gets its own
                            // entry.
                            if (lastInfo.PaperSizeID == i_paperSizeID && lastInfo.Width == i_width && lastInfo.Height == i_height)
                            {
                                /* It does not need the setting. */
                                throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, "BOT", 0);
                            }
                        }
                    }
                    else
                    {
                        throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, "BOT", CDtDefines.ReturnCode(ResultCode.IndexOutOfRangeError, ClassCode.Devmode));
                    }
                }

                // Dictionary.Add throws ArgumentException for a page that is already present, for
                // example the same page added twice with different sizes. The general catch wraps
                // that as a Devmode error.
                m_paperInfoList.Add(i_pageNumber, new DT_PAPERSIZE(i_paperSizeID, i_width, i_height, string.Empty));
                // The comparison above uses the page recorded by the latest successful Add, which
                // is not necessarily the highest page number if calls arrive out of order.
                m_paperInfoListLastKey = i_pageNumber;
            }
            catch (CIwException exIw)
            {
                // Return code 0 is the skip signal thrown above. Any other CIwException is logged
                // and rethrown unchanged, and other exceptions are wrapped by the next catch.
                if (exIw._ReturnCode == 0)
                {
                    // Do nothing.
                }
                else
                {
                    CDtDefines.LOGGER.LogErrorException(exIw);
                    throw;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, ex, "BOT", CDtDefines.ReturnCode(ex, ClassCode.Devmode));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Adds orientation.
        /// </summary>
        /// <param name="i_pageNumber">Page number.</param>
        /// <param name="i_orientation">Orientation.</param>
        /// <param name="i_subsetStapleState">The subset staple state.</param>
        public void AddOrientation(int i_pageNumber, DtPaperOrient i_orientation, Prepress.DtSubsetStapleState i_subsetStapleState)
        {
            try
            {
                ////////// START OF METHOD //////////

                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_pageNumber, i_orientation);

                // Works like AddPaperInfo: the first orientation is recorded without any
                // comparison with the print settings.
                if (m_orientationListLastKey != -1)
                {
                    DtPaperOrient lastOrientation;
                    if (m_orientationList.TryGetValue(m_orientationListLastKey, out lastOrientation))
                    {
                        // A binder change forces an entry, so the new binder's first page sets its
                        // orientation again even when it matches the previous one.
                        bool isBinderChanging = this.isBinderChanging(i_pageNumber, i_subsetStapleState);
                        if (!isBinderChanging)
                        {
                            // An equal orientation outside a binder change needs no entry, and the
                            // code-0 exception ends the call through the first catch.
                            if (lastOrientation == i_orientation)
                            {
                                /* It does not need the setting. */
                                throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, "BOT", 0);
                            }
                        }
                    }
                    else
                    {
                        throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, "BOT", CDtDefines.ReturnCode(ResultCode.IndexOutOfRangeError, ClassCode.Devmode));
                    }
                }

                // A second orientation for the same page makes Add throw, and the general catch
                // wraps that as a Devmode error.
                m_orientationList.Add(i_pageNumber, i_orientation);
                m_orientationListLastKey = i_pageNumber;
            }
            catch (CIwException exIw)
            {
                if (exIw._ReturnCode == 0)
                {
                    // Do nothing.
                }
                else
                {
                    CDtDefines.LOGGER.LogErrorException(exIw);
                    throw;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, ex, "BOT", CDtDefines.ReturnCode(ex, ClassCode.Devmode));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Adds color mode.
        /// </summary>
        /// <param name="i_pageNumber">Page number.</param>
        /// <param name="i_colorMode">Color mode.</param>
        public void AddColorMode(int i_pageNumber, DtColorMode i_colorMode)
        {
            try
            {
                ////////// START OF METHOD //////////

                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_pageNumber, i_colorMode);

                // Color mode has no binder check. A binder's first page gets an entry only when
                // its color mode differs from the last recorded one.
                if (m_colorModeListLastKey != -1)
                {
                    DtColorMode lastColorMode;
                    if (m_colorModeList.TryGetValue(m_colorModeListLastKey, out lastColorMode))
                    {
                        // Example: if page 2 is recorded with one mode, page 5 with the same mode
                        // is skipped and page 7 with a different mode is recorded.
                        if (lastColorMode == i_colorMode)
                        {
                            /* It does not need the setting. */
                            throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, "BOT", 0);
                        }
                    }
                    else
                    {
                        throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, "BOT", CDtDefines.ReturnCode(ResultCode.IndexOutOfRangeError, ClassCode.Devmode));
                    }
                }
                else
                {
                    // While nothing is recorded, the ColorMode print setting serves as the
                    // previous value, so a first page that matches the job default gets no entry.
                    if ((DtColorMode)m_printSettings.GetValue(DtAttribute.ColorMode) == i_colorMode)
                    {
                        throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, "BOT", 0);
                    }
                }

                // Once recorded, this value becomes the one later pages are compared with, instead
                // of the print settings.
                m_colorModeList.Add(i_pageNumber, i_colorMode);
                m_colorModeListLastKey = i_pageNumber;
            }
            catch (CIwException exIw)
            {
                if (exIw._ReturnCode == 0)
                {
                    // Do nothing.
                }
                else
                {
                    CDtDefines.LOGGER.LogErrorException(exIw);
                    throw;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, ex, "BOT", CDtDefines.ReturnCode(ex, ClassCode.Devmode));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Adds print style.
        /// </summary>
        /// <param name="i_pageNumber">Page number.</param>
        /// <param name="i_printStyle">The print style setting.</param>
        /// <param name="i_isTabPaper">Whether it is tab paper or not.</param>
        public void AddPrintStyle(int i_pageNumber, DtPrintStyle i_printStyle, bool i_isTabPaper)
        {
            try
            {
                ////////// START OF METHOD //////////

                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageNumber, i_printStyle, i_isTabPaper);

                // Tab paper is forced to OneSide whatever style was passed, and the comparisons
                // below use that forced value. So if the pages around a tab page use another
                // style, the tab page records OneSide and the page after it records that style
                // again.
                DtPrintStyle printStyle = i_isTabPaper ? DtPrintStyle.OneSide : i_printStyle; // Setting the print style of tab paper to LeftSheet.

                // As with color mode, no binder check applies to print style.
                if (m_printStyleListLastKey != -1)
                {
                    DtPrintStyle lastPrintStyle;
                    if (m_printStyleList.TryGetValue(m_printStyleListLastKey, out lastPrintStyle))
                    {
                        if (lastPrintStyle == printStyle)
                        {
                            /* It does not need the setting. */
                            throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, "BOT", 0);
                        }
                    }
                    else
                    {
                        throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, "BOT", CDtDefines.ReturnCode(ResultCode.IndexOutOfRangeError, ClassCode.Devmode));
                    }
                }
                else
                {
                    // For the first entry only, the style is compared with the PrintStyle print
                    // setting, so a first page whose resulting style matches it records nothing.
                    if ((DtPrintStyle)m_printSettings.GetValue(DtAttribute.PrintStyle) == printStyle)
                    {
                        throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, "BOT", 0);
                    }
                }

                // A duplicate page makes Add throw, and the general catch wraps that as a Devmode
                // error.
                m_printStyleList.Add(i_pageNumber, printStyle);
                m_printStyleListLastKey = i_pageNumber;
            }
            catch (CIwException exIw)
            {
                if (exIw._ReturnCode == 0)
                {
                    // Do nothing.
                }
                else
                {
                    CDtDefines.LOGGER.LogErrorException(exIw);
                    throw;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, ex, "BOT", CDtDefines.ReturnCode(ex, ClassCode.Devmode));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Adds paper source.
        /// </summary>
        /// <param name="i_pageNumber">Page number.</param>
        /// <param name="i_paperSource">Paper source information.(ex. feeder tray name id)</param>
        public void AddPaperSource(int i_pageNumber, int i_paperSource)
        {
            try
            {
                ////////// START OF METHOD //////////

                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_pageNumber, i_paperSource);

                // Uses the same compare-with-last scheme, with no binder check.
                if (m_paperSourceListLastKey != -1)
                {
                    int lastPaperSource;
                    if (m_paperSourceList.TryGetValue(m_paperSourceListLastKey, out lastPaperSource))
                    {
                        if (lastPaperSource == i_paperSource)
                        {
                            /* It does not need the setting. */
                            throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, "BOT", 0);
                        }
                    }
                    else
                    {
                        throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, "BOT", CDtDefines.ReturnCode(ResultCode.IndexOutOfRangeError, ClassCode.Devmode));
                    }
                }
                else
                {
                    // Before any entry exists, the PaperSource print setting, unboxed as int, is
                    // the value to compare with, so a first page that uses the job's default
                    // source records nothing.
                    if ((int)m_printSettings.GetValue(DtAttribute.PaperSource) == i_paperSource)
                    {
                        throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, "BOT", 0);
                    }
                }

                // The source value is passed unchanged to the devmode by changeDevmode for this
                // page.
                m_paperSourceList.Add(i_pageNumber, i_paperSource);
                m_paperSourceListLastKey = i_pageNumber;
            }
            catch (CIwException exIw)
            {
                if (exIw._ReturnCode == 0)
                {
                    // Do nothing.
                }
                else
                {
                    CDtDefines.LOGGER.LogErrorException(exIw);
                    throw;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, ex, "BOT", CDtDefines.ReturnCode(ex, ClassCode.Devmode));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Adds blank paper.
        /// </summary>
        /// <param name="i_pageNumber">Page number.</param>
        /// <param name="i_isBlank">Whether it is blank or not.</param>
        public void AddBlankPaper(int i_pageNumber, bool i_isBlank)
        {
            try
            {
                ////////// START OF METHOD //////////

                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_pageNumber, i_isBlank);

                // There is no print-settings comparison here: the first call records its value
                // even when it is false, so changeDevmode writes an explicit 0 for that page.
                if (m_blankPaperListLastKey != -1)
                {
                    bool lastIsBlank;
                    if (m_blankPaperList.TryGetValue(m_blankPaperListLastKey, out lastIsBlank))
                    {
                        // Only switches between blank and not blank are kept. For example, false
                        // at 0, false at 1, true at 4, true at 5 and false at 6 leave entries for
                        // pages 0, 4 and 6.
                        if (lastIsBlank == i_isBlank)
                        {
                            /* It does not need the setting. */
                            throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, "BOT", 0);
                        }
                    }
                    else
                    {
                        throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, "BOT", CDtDefines.ReturnCode(ResultCode.IndexOutOfRangeError, ClassCode.Devmode));
                    }
                }

                // A duplicate page makes Add throw, and the general catch wraps that as a Devmode
                // error.
                m_blankPaperList.Add(i_pageNumber, i_isBlank);
                m_blankPaperListLastKey = i_pageNumber;
            }
            catch (CIwException exIw)
            {
                if (exIw._ReturnCode == 0)
                {
                    // Do nothing.
                }
                else
                {
                    CDtDefines.LOGGER.LogErrorException(exIw);
                    throw;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, ex, "BOT", CDtDefines.ReturnCode(ex, ClassCode.Devmode));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Adds Index paper position.
        /// </summary>
        /// <param name="i_pageNumber">Page number.</param>
        public void AddIndexPaperPosition(int i_pageNumber)
        {
            try
            {
                ////////// START OF METHOD //////////

                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_pageNumber);

                // Stores the position one-based, so page 4 becomes 5. The checked conversion makes
                // a negative page number throw OverflowException, which is wrapped as a Devmode
                // error. No duplicate or order check is made.
                m_indexPaperPositionList.Add(checked((uint)i_pageNumber + 1));
            }
            catch (CIwException exIw)
            {
                // A CIwException is logged and passed on unchanged; any other exception is wrapped
                // below.
                CDtDefines.LOGGER.LogErrorException(exIw);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, ex, "BOT", CDtDefines.ReturnCode(ex, ClassCode.Devmode));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Adds inserted sheet inserter position.
        /// </summary>
        /// <param name="i_pageNumber">Page number.</param>
        /// <param name="i_paperSource">Paper source information.(ex. inserter source id)</param>
        public void AddInsertedSheetInserterPosition(uint i_pageNumber, uint i_paperSource)
        {
            try
            {
                ////////// START OF METHOD //////////

                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_pageNumber, i_paperSource);

                // Shifts the page to one-based, like index positions. The checked addition makes
                // uint.MaxValue throw instead of wrapping to 0.
                CDtInserterPositionSetting inserterPositionSetting = new CDtInserterPositionSetting(checked(i_pageNumber + 1), i_paperSource);

                // Appended without duplicate or order checks. The list is later written whole, or
                // filtered and shifted per binder.
                m_insertedSheetInserterSettingsList.Add(inserterPositionSetting);
            }
            catch (CIwException exIw)
            {
                CDtDefines.LOGGER.LogErrorException(exIw);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, ex, "BOT", CDtDefines.ReturnCode(ex, ClassCode.Devmode));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Adds multi binder info.
        /// </summary>
        /// <param name="i_pageNumber">Page number.</param>
        /// <param name="i_subsetStapleState">The subset staple state.</param>
        public void AddMultiBinderInfo(int i_pageNumber, Prepress.DtSubsetStapleState i_subsetStapleState)
        {
            try
            {
                ////////// START OF METHOD //////////

                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_pageNumber, i_subsetStapleState);

                // On page 0, the state is always taken as the starting state. Only None is
                // recorded, once, and changeDevmodeSubsetStaple turns that entry into CornerStapleDoubleLeft.
                // A non-None start leaves no entry at page 0.
                if (i_pageNumber == 0)
                {
                    // At page 0 only None creates an entry; Staple or Continue at page 0 just
                    // becomes the current state.
                    if (i_subsetStapleState == Prepress.DtSubsetStapleState.None)
                    {
                        // Guards against a repeated page 0 call, which would otherwise make Add
                        // throw.
                        if (!m_subSetStapleList.ContainsKey(i_pageNumber))
                        {
                            m_subSetStapleList.Add(i_pageNumber, i_subsetStapleState);
                            m_subSetStapleListLastKey = i_pageNumber;
                        }
                    }

                    // Set on each page 0 call whether or not an entry was recorded, so
                    // isBinderChanging and the checks below compare later pages with it.
                    m_subsetStapleState = i_subsetStapleState;
                }
                else
                {
                    bool binderChanging = false;
                    // On later pages, Continue never records. Staple always records, even after
                    // another Staple. Any other state records only when it differs from the current
                    // one. A second record for the same page makes Dictionary.Add throw, and that
                    // is wrapped as a Devmode error.
                    if (i_subsetStapleState != Prepress.DtSubsetStapleState.Continue)
                    {
                        // Worked example: page 0 None, page 2 Continue, page 5 Staple, page 8
                        // Staple, page 10 None and page 11 None leave entries at 0, 5, 8 and 10.
                        // Page 11 matches the current None and is not recorded.
                        if (i_subsetStapleState == Prepress.DtSubsetStapleState.Staple ||
                            m_subsetStapleState != i_subsetStapleState)
                        {
                            binderChanging = true;
                        }
                    }

                    if (binderChanging)
                    {
                        m_subSetStapleList.Add(i_pageNumber, i_subsetStapleState);
                        m_subSetStapleListLastKey = i_pageNumber;
                        // Only recorded changes move the current state; a skipped Continue, or a
                        // state equal to the current one, leaves it as it was.
                        m_subsetStapleState = i_subsetStapleState;
                    }
                }
            }
            catch (Exception ex)
            {
                // This single catch also catches CIwException. Every failure here, including a
                // duplicate-page Add, comes out as a new CIwException with the Devmode class code.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, ex, "BOT", CDtDefines.ReturnCode(ex, ClassCode.Devmode));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Changes start devmode.
        /// </summary>
        /// <param name="io_devmode">Devmode. The devmode may be attached some settings after calling the method.</param>
        public void ChangeStartDevmode(IntPtr io_devmode)
        {
            try
            {
                ////////// START OF METHOD //////////

                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", io_devmode);

                // A second start without ResetPrintingPage in between fails with
                // InvalidOperationError.
                if (m_printingPage != -1)
                {
                    throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, "BOT", CDtDefines.ReturnCode(ResultCode.InvalidOperationError, ClassCode.Devmode));
                }

                // Page 0 is the current page for the writes below, and ChangeCallbakDevmode relies
                // on this value to skip page 0.
                m_printingPage = 0;

                // Job copy settings are written before the page 0 entries, and only in subset
                // staple mode.
                prepareDevmodeSetting(io_devmode);
                // Writes every entry recorded for page 0; its return value is not used here. No
                // InsertPaper is written at page 0, and in subset mode a page 0 None entry sets
                // CornerStapleDoubleLeft.
                changeDevmode(io_devmode);

                bool isSubsetStaple = false;
                // Subset staple mode requires the Staple attribute to be present and equal to
                // UseOriginalPositionSetting. Otherwise the subset staple entries are never read.
                if (m_printSettings.IsExistAttribute(DtAttribute.Staple))
                {
                    if ((DtStaple)m_printSettings.GetValue(DtAttribute.Staple) == DtStaple.UseOriginalPositionSetting)
                    {
                        isSubsetStaple = true;
                    }
                }

                if (isSubsetStaple)
                {
                    int? nextBinderStartPageNo = null;
                    List<int> positionList = null;
                    // Takes the sorted keys above the current page; the first one is where the
                    // next binder begins. For example, keys 0, 5 and 9 give 5, so the first binder
                    // covers pages 0 to 4. With no key above 0 the value stays null and the binder
                    // runs to the end of the job.
                    positionList = m_subSetStapleList.OrderBy(p => p.Key).Where(p => p.Key > m_printingPage).Select(p => p.Key).ToList();

                    if (positionList.Count() > 0)
                    {
                        nextBinderStartPageNo = positionList.First();
                    }

                    // In subset mode only the first binder's inserter and index positions are
                    // written here, relative to its start. Later binders get theirs from
                    // changeDevmode on their first page.
                    if (m_insertedSheetInserterSettingsList.Count > 0)
                    {
                        insertInserterPaper(m_printingPage, nextBinderStartPageNo, io_devmode);
                    }

                    if (m_indexPaperPositionList.Count > 0)
                    {
                        insertIndexPaper(m_printingPage, nextBinderStartPageNo, io_devmode);
                    }
                }
                else
                {
                    // Without subset staple mode, all inserter and index positions are written at
                    // once, one-based across the whole job. Each helper does nothing when its list
                    // is empty.
                    insertInsertedSheetInserterPaper(io_devmode);
                    insertIndexPaper(io_devmode);
                }
            }
            catch (CIwException exIw)
            {
                CDtDefines.LOGGER.LogErrorException(exIw);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, ex, "BOT", CDtDefines.ReturnCode(ex, ClassCode.Devmode));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, "Result1 = {0}", io_devmode);
            }
        }

        /// <summary>
        /// Changes call back devmode.
        /// </summary>
        /// <param name="io_devmode">Devmode. The devmode may be attached some settings after calling the method.</param>
        /// <returns>Whether attribute setting was changed or not.</returns>
        public bool ChangeCallbakDevmode(IntPtr io_devmode)
        {
            // Stays false when nothing is written, which the caller sees as no devmode change for
            // this page.
            bool isChanged = false;

            try
            {
                ////////// START OF METHOD //////////

                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", io_devmode);

                // Calling back before ChangeStartDevmode, or after ResetPrintingPage, fails with
                // InvalidOperationError.
                if (m_printingPage == -1)
                {
                    throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, "BOT", CDtDefines.ReturnCode(ResultCode.InvalidOperationError, ClassCode.Devmode));
                }

                // The first callback after the start finds page 0, already written by
                // ChangeStartDevmode, and only advances the counter to 1. The second callback
                // writes page 1's entries and advances to 2, and so on.
                if (m_printingPage > 0)
                {
                    isChanged = changeDevmode(io_devmode);
                }

                // The counter moves even when nothing was written. If changeDevmode throws,
                // control leaves before this line and the counter stays on the same page.
                m_printingPage++;
            }
            catch (CIwException exIw)
            {
                CDtDefines.LOGGER.LogErrorException(exIw);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, ex, "BOT", CDtDefines.ReturnCode(ex, ClassCode.Devmode));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0} : Result1 = {1}", isChanged, io_devmode);
            }

            return isChanged;
        }

        /// <summary>
        /// Gets copy devmode
        /// </summary>
        /// <returns>Copy Devmode</returns>
        public CDtDevModeHandle GetCopyDevMode()
        {
            // Stays null if the copy throws; there is no catch here, so the exception reaches the
            // caller as thrown, after the end log.
            CDtDevModeHandle copyDevmode = null;
            try
            {
                ////////// START OF METHOD //////////

                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Copies the devmode held by the device through the static CopyDevMode.
                copyDevmode = CDtDevice.CopyDevMode(m_device.DevMode);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", copyDevmode);
            }

            return copyDevmode;
        }

        internal void ResetPrintingPage()
        {
            try
            {
                ////////// START OF METHOD //////////

                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Makes ChangeStartDevmode callable again. The recorded lists, the subset staple
                // state and the multi-binder flag are left as they are, so a new run replays the
                // same entries.
                m_printingPage = -1; // for method ChangeCallbakDevmode.
                // Staple tracking starts over, so changeDevmodeSubsetStaple again treats the
                // devmode as having the original staple setting.
                m_stapleSetting = DtStaple.UseOriginalPositionSetting;

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Gets whether the callback setting was done or not.
        /// </summary>
        public bool IsCallback
        {
            get
            {
                bool isCallback = false;
                // True when any list's most recently recorded page is above 0. Lists whose latest
                // entry is at page 0, or that are empty, do not count, and the index and inserter
                // lists are not checked.
                if (m_paperInfoListLastKey > 0 || m_orientationListLastKey > 0 || m_colorModeListLastKey > 0 ||
                    m_printStyleListLastKey > 0 || m_paperSourceListLastKey > 0 || m_blankPaperListLastKey > 0 ||
                    m_subSetStapleListLastKey > 0)
                {
                    isCallback = true;
                }

                return isCallback;
            }
        }

        /// <summary>
        /// Gets pointer of DEVMODE memory.
        /// </summary>
        public IntPtr DevMode
        {
            get
            {
                // Read from the device's devmode handle on each access rather than cached here.
                return m_device.DevMode.GetDevMode();
            }
        }

        /// <summary>
        /// Gets name of device.
        /// </summary>
        public string DeviceName
        {
            get
            {
                return m_device.Name;
            }
        }

        /// <summary>
        /// Gets port name of device.
        /// </summary>
        public string PortName
        {
            get
            {
                return m_device.PortName;
            }
        }

        /// <summary>
        /// Gets driver name of device.
        /// </summary>
        public string DriverName
        {
            get
            {
                return m_device.DriverName;
            }
        }

        /// <summary>
        /// Changes devmode settings.
        /// </summary>
        /// <param name="io_devmode">Devmode. The devmode may be attached some settings after calling the method.</param>
        /// <returns>Whether it changed some settings or not.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "No problem for maintainability.")]
        private bool changeDevmode(IntPtr io_devmode)
        {
            bool ret = false;

            try
            {
                ////////// START OF METHOD //////////

                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", io_devmode);

                // InsertPaper written on the previous page is reset to None first, so it stays on
                // for only one page, the first page of a binder. This reset alone makes the call
                // report a change.
                if (m_isMultiBinderSetting)
                {
                    m_device.SetMultiBinderSetting(Device.DtMultiBinderSettings.None, io_devmode);
                    m_isMultiBinderSetting = false;
                    ret = true;
                }

                DT_PAPERSIZE paperSize;
                // Paper size, width and height go into one ChangeDevModeSetting call keyed by
                // PaperSize.
                if (m_paperInfoList.TryGetValue(m_printingPage, out paperSize))
                {
                    SortedList<DtAttribute, object> settings = new SortedList<DtAttribute, object>();
                    settings.Add(CC_AttributeCode.PaperSize, paperSize.PaperSizeID);
                    settings.Add(CC_AttributeCode.PaperWidth, paperSize.Width);
                    settings.Add(CC_AttributeCode.PaperHeight, paperSize.Height);

                    m_device.ChangeDevModeSetting(DtAttribute.PaperSize, settings, io_devmode, DeviceName);
                    ret = true;
                }

                Prepress.DtSubsetStapleState curSubSetStaple = Prepress.DtSubsetStapleState.None;
                if (m_printSettings.IsExistAttribute(DtAttribute.Staple))
                {
                    if ((DtStaple)m_printSettings.GetValue(DtAttribute.Staple) == DtStaple.UseOriginalPositionSetting)
                    {
                        // Only pages that have a recorded subset staple entry can start a binder.
                        if (m_subSetStapleList.TryGetValue(m_printingPage, out curSubSetStaple))
                        {
                            // Page 0 is the first binder's start and gets no InsertPaper. On later
                            // pages InsertPaper marks the start of a new binder, and the flag
                            // makes the next call clear it.
                            if (m_printingPage != 0 && !m_isMultiBinderSetting)
                            {
                                m_device.SetMultiBinderSetting(Device.DtMultiBinderSettings.InsertPaper, io_devmode);
                                m_isMultiBinderSetting = true;

                                List<int> positionList = null;

                                if (m_insertedSheetInserterSettingsList.Count > 0)
                                {
                                    // The next binder begins at the smallest recorded key above
                                    // this page. For example, keys 0, 5 and 9 at page 5 give 9, so
                                    // this binder covers pages 5 to 8 and its positions become
                                    // relative to page 5.
                                    positionList = m_subSetStapleList.OrderBy(p => p.Key).Where(p => p.Key > m_printingPage).Select(p => p.Key).ToList();

                                    int? nextBinderStartPageNo = null;
                                    if (positionList.Count() > 0)
                                    {
                                        nextBinderStartPageNo = positionList.First();
                                    }
                                    insertInserterPaper(m_printingPage, nextBinderStartPageNo, io_devmode);
                                }

                                if (m_indexPaperPositionList.Count > 0)
                                {
                                    // The key list is built once and shared by both inserts when
                                    // both position lists are non-empty.
                                    if (positionList == null)
                                    {
                                        positionList = m_subSetStapleList.OrderBy(p => p.Key).Where(p => p.Key > m_printingPage).Select(p => p.Key).ToList();
                                    }

                                    int? nextBinderStartPageNo = null;
                                    if (positionList.Count() > 0)
                                    {
                                        nextBinderStartPageNo = positionList.First();
                                    }
                                    insertIndexPaper(m_printingPage, nextBinderStartPageNo, io_devmode);
                                }

                                // A binder start counts as a change even if both position lists
                                // are empty.
                                ret = true;
                            }
                        }
                    }
                }

                // Each of the following attributes is written only when this exact page has an
                // entry of its own.
                DtPaperOrient orientation;
                if (m_orientationList.TryGetValue(m_printingPage, out orientation))
                {
                    SortedList<DtAttribute, object> settings = new SortedList<DtAttribute, object>();
                    settings.Add(DtAttribute.PaperOrient, orientation);

                    m_device.ChangeDevModeSetting(DtAttribute.PaperOrient, settings, io_devmode, DeviceName);
                    ret = true;
                }

                DtColorMode colorMode;
                if (m_colorModeList.TryGetValue(m_printingPage, out colorMode))
                {
                    SortedList<DtAttribute, object> settings = new SortedList<DtAttribute, object>();
                    settings.Add(DtAttribute.ColorMode, colorMode);

                    m_device.ChangeDevModeSetting(DtAttribute.ColorMode, settings, io_devmode, DeviceName);
                    ret = true;
                }

                DtPrintStyle printStyle;
                if (m_printStyleList.TryGetValue(m_printingPage, out printStyle))
                {
                    SortedList<DtAttribute, object> settings = new SortedList<DtAttribute, object>();
                    settings.Add(DtAttribute.PrintStyle, printStyle);

                    m_device.ChangeDevModeSetting(DtAttribute.PrintStyle, settings, io_devmode, DeviceName);
                    ret = true;
                }

                int paperSource = 0;
                if (m_paperSourceList.TryGetValue(m_printingPage, out paperSource))
                {
                    SortedList<DtAttribute, object> settings = new SortedList<DtAttribute, object>();
                    settings.Add(DtAttribute.PaperSource, paperSource);

                    m_device.ChangeDevModeSetting(DtAttribute.PaperSource, settings, io_devmode, DeviceName);
                    ret = true;
                }

                bool isBlank = false;
                if (m_blankPaperList.TryGetValue(m_printingPage, out isBlank))
                {
                    // The blank flag is passed to the device as a number: true gives 1 and false
                    // gives 0.
                    uint chainDocOff = 0;
                    if (!isBlank)
                    {
                        chainDocOff = 0;
                    }
                    else
                    {
                        chainDocOff = 1;
                    }

                    m_device.SetBlankPaperSetting(chainDocOff, io_devmode);
                    ret = true;
                }

                // Staple changes are written after the other per-page attributes and before the
                // mixed paper settings are reapplied.
                if (m_printSettings.IsExistAttribute(DtAttribute.Staple))
                {
                    if ((DtStaple)m_printSettings.GetValue(DtAttribute.Staple) == DtStaple.UseOriginalPositionSetting)
                    {
                        if (changeDevmodeSubsetStaple(io_devmode))
                        {
                            ret = true;
                        }
                    }
                }

                // The mixed paper settings are reapplied only on a binder start page, where
                // InsertPaper was just written.
                if (m_isMultiBinderSetting)
                {
                    if (this.reconfigureMixedPaperSettings(io_devmode))
                    {
                        ret = true;
                    }
                }
            }
            catch (CIwException exIw)
            {
                CDtDefines.LOGGER.LogErrorException(exIw);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, ex, "BOT", CDtDefines.ReturnCode(ex, ClassCode.Devmode));
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0} : Result1 = {1}", ret, io_devmode);
            }

            return ret;
        }

        /// <summary>
        /// Reconfigure mixed paper settings.
        /// </summary>
        /// <param name="io_devmode">Devmode. The devmode may be attached some settings after calling the method.</param>
        /// <returns>Whether it changed some settings or not.</returns>
        private bool reconfigureMixedPaperSettings(IntPtr io_devmode)
        {
            bool ret = false;

            // There is no catch here, so failures pass to changeDevmode's catch, which logs and
            // wraps them.
            try
            {
                ////////// START OF METHOD //////////

                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDevmodeOperator..reconfigureMixedPaperSettings", "Argument1 = {0}", io_devmode);

                // The PaperSize print setting is converted to int with the invariant culture and
                // used as the ID given to IsMixedPaper. Nothing is written when that ID is not
                // mixed paper.
                int deviceMemberID = System.Convert.ToInt32(m_printSettings.GetValue(DtAttribute.PaperSize), System.Globalization.CultureInfo.InvariantCulture);
                bool isMixedPaper = CDtMixedPaperInformation.IsMixedPaper(deviceMemberID);
                if (isMixedPaper)
                {
                    SortedList<DtAttribute, object> settings = new SortedList<DtAttribute, object>();
                    // Every attribute in the print settings is copied into one sorted list and
                    // written in a single mixed paper call.
                    IList<DtAttribute> attributeList = m_printSettings.GetAttributeList();
                    foreach (DtAttribute attribute in attributeList)
                    {
                        object value = m_printSettings.GetValue(attribute);
                        settings.Add(attribute, value);
                    }

                    m_device.ChangeDevModeSettingForMixedPaper(settings, io_devmode);
                    ret = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDevmodeOperator..reconfigureMixedPaperSettings", "Return = {0} : Result1 = {1}", ret, io_devmode);
            }

            return ret;
        }

        /// <summary>
        /// Changes devmode settings for staple positions of subset.
        /// </summary>
        /// <param name="io_devmode">Devmode. The devmode may be attached some settings after calling the method.</param>
        /// <returns>Whether it changed some settings or not.</returns>
        private bool changeDevmodeSubsetStaple(IntPtr io_devmode)
        {
            bool ret = false;

            try
            {
                ////////// START OF METHOD //////////

                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDevmodeOperator..changeDevmodeSubsetStaple", "Argument1 = {0}", io_devmode);

                Prepress.DtSubsetStapleState subSetStaple = Prepress.DtSubsetStapleState.None;
                // A page without an entry writes nothing and returns false.
                if (m_subSetStapleList.TryGetValue(m_printingPage, out subSetStaple))
                {
                    // The None entry recorded for page 0 means the first binder starts as
                    // CornerStapleDoubleLeft. ret stays false on this path.
                    if (m_printingPage == 0 && subSetStaple == Prepress.DtSubsetStapleState.None)
                    {
                        /* Change some setting, when the current state is Default. */
                        SortedList<DtAttribute, object> settings = new SortedList<DtAttribute, object>();
                        settings.Add(DtAttribute.Staple, DtStaple.CornerStapleDoubleLeft);

                        m_device.ChangeDevModeSetting(DtAttribute.Staple, settings, io_devmode, DeviceName);
                        m_stapleSetting = DtStaple.CornerStapleDoubleLeft;
                    }
                    else
                    {
                        // None starts a binder with CornerStapleDoubleLeft, which is written only
                        // if it is not already the tracked value.
                        if (subSetStaple == Prepress.DtSubsetStapleState.None)
                        {
                            if (m_stapleSetting != DtStaple.CornerStapleDoubleLeft)
                            {
                                /* Change some setting, when the current state is Default. */
                                SortedList<DtAttribute, object> settings = new SortedList<DtAttribute, object>();
                                settings.Add(DtAttribute.Staple, DtStaple.CornerStapleDoubleLeft);

                                m_device.ChangeDevModeSetting(DtAttribute.Staple, settings, io_devmode, DeviceName);
                                m_stapleSetting = DtStaple.CornerStapleDoubleLeft;
                            }
                        }
                        else if (subSetStaple == Prepress.DtSubsetStapleState.Staple)
                        {
                            // A Staple restores the original staple positions only if CornerStapleDoubleLeft
                            // was the last value written. Otherwise, nothing is written.
                            if (m_stapleSetting == DtStaple.CornerStapleDoubleLeft)
                            {
                                /* Change some setting, when the current state is Double left. */
                                SortedList<DtAttribute, object> settings = new SortedList<DtAttribute, object>();
                                settings.Add(DtAttribute.Staple, DtStaple.UseOriginalPositionSetting);

                                m_device.ChangeDevModeSetting(DtAttribute.Staple, settings, io_devmode, DeviceName);
                                m_stapleSetting = DtStaple.UseOriginalPositionSetting;
                            }
                        }

                        // On any binder start after page 0, the StaplePosition from the print
                        // settings is written again if the devmode no longer matches it.
                        if (!m_device.EqualsStaplePositionSetting(
                        (DtStaplePosition)m_printSettings.GetValue(DtAttribute.StaplePosition), io_devmode))
                        {
                            SortedList<DtAttribute, object> settings = new SortedList<DtAttribute, object>();
                            settings.Add(DtAttribute.StaplePosition, m_printSettings.GetValue(DtAttribute.StaplePosition));

                            m_device.ChangeDevModeSetting(DtAttribute.StaplePosition, settings, io_devmode, DeviceName);
                        }

                        // Reported as a change for every entry after page 0, even when nothing
                        // above was written. Example with entries 0 None, 5 Staple and 9 None:
                        // page 0 writes CornerStapleDoubleLeft, page 5 writes
                        // UseOriginalPositionSetting, and page 9 writes CornerStapleDoubleLeft
                        // again.
                        ret = true;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDevmodeOperator..changeDevmodeSubsetStaple", "Return = {0} : Result1 = {1}", ret, io_devmode);
            }

            return ret;
        }

        /// <summary>
        /// Inserts index paper.
        /// </summary>
        /// <param name="io_devmode">Devmode. The devmode may be attached some settings after calling the method.</param>
        private void insertIndexPaper(IntPtr io_devmode)
        {
            try
            {
                ////////// START OF METHOD //////////

                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", io_devmode);

                if (m_indexPaperPositionList.Count > 0)
                {
                    // The PaperSize print setting, held here as the input tray, selects the preset
                    // tab shape together with the tab format.
                    int inputTray = (int)m_printSettings.GetValue(DtAttribute.PaperSize);
                    DtTabPaperFormat format = (DtTabPaperFormat)m_printSettings.GetValue(DtAttribute.TabPaperFormat);
                    CDtTabShape tabShape = null;
                    if (format == DtTabPaperFormat.CustomTab)
                    {
                        CDtTabCustomData customInfo = m_printSettings.GetValue(DtAttribute.TabCustomData) as CDtTabCustomData;
                        // Custom tabs need TabCustomData of type CDtTabCustomData. If it is absent
                        // or of another type, the call fails with return code 1, which the first
                        // catch logs and rethrows.
                        if (customInfo == null)
                        {
                            /* Not setting of custom data. */
                            throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, "BOT", 1);
                        }

                        tabShape = customInfo.Shape;
                    }
                    else
                    {
                        // Preset formats take their shape from the tab data manager instead of the
                        // print settings.
                        tabShape = CDtTabDataManager.GetPresetTabShape(inputTray, format);
                    }

                    // Gives the shift width in hundredths of a millimetre, truncated by the cast.
                    // For example, a first tab 36 pt wide is 12.7 mm, giving 1270.
                    uint width = (uint)(iW.Common.Library.Data.CIwUnitConverter.PtToMm(tabShape.FirstTabRectangularCoordinate.Width) * 100d);
                    m_device.SetIndexTabShiftWidth(width, io_devmode);

                    // Writes all one-based positions for the whole job, whereas the per-binder
                    // overload writes only the current binder's positions.
                    m_device.SetIndexTabInsertPosition(m_indexPaperPositionList, io_devmode);

                    // The printing position is set only on this whole-job path; the per-binder
                    // overload writes insert positions alone.
                    m_device.SetIndexTabPrintingPosition(io_devmode);
                }
            }
            catch (CIwException exIw)
            {
                CDtDefines.LOGGER.LogErrorException(exIw);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, ex, "BOT", CDtDefines.ReturnCode(ex, ClassCode.Devmode));
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Inserts index paper.
        /// </summary>
        /// <param name="i_binderStartPageNo"> The start page number of current binder.</param>
        /// <param name="i_nextbinderStartPageNo"> The start page number of next binder.</param>
        /// <param name="io_devmode">Devmode. The devmode may be attached some settings after calling the method.</param>
        private void insertIndexPaper(int i_binderStartPageNo, int? i_nextbinderStartPageNo, IntPtr io_devmode)
        {
            try
            {
                ////////// START OF METHOD //////////

                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDevmodeOperator..insertIndexPaper", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_binderStartPageNo, i_nextbinderStartPageNo, io_devmode);

                if (m_indexPaperPositionList.Count > 0)
                {
                    List<uint> pageNumberList = new List<uint>();

                    if (i_nextbinderStartPageNo != null)
                    {
                        // Stored positions are one-based, so binder pages start to end match
                        // stored values start+1 to end+1, and subtracting the start page makes
                        // them one-based within the binder. For example, with start 5 and next
                        // start 9, stored 7 (page 6) becomes 2, while stored 10 (page 9) belongs
                        // to the next binder and is dropped.
                        int binderEndPageNo = i_nextbinderStartPageNo.Value - 1;
                        foreach (uint pageNumber in m_indexPaperPositionList)
                        {
                            if (pageNumber >= (i_binderStartPageNo + 1))
                            {
                                if (pageNumber <= (binderEndPageNo + 1))
                                {
                                    pageNumberList.Add((uint)(pageNumber - i_binderStartPageNo));
                                }
                            }
                        }
                    }
                    else
                    {
                        // In the last binder there is no upper bound, so every position at or
                        // after its start is kept.
                        foreach (uint pageNumber in m_indexPaperPositionList)
                        {
                            if (pageNumber >= (i_binderStartPageNo + 1))
                            {
                                pageNumberList.Add((uint)(pageNumber - i_binderStartPageNo));
                            }
                        }
                    }

                    // Still called when no position falls in this binder, in which case an empty
                    // list is passed.
                    m_device.SetIndexTabInsertPosition(pageNumberList, io_devmode);
                }
            }
            catch (CIwException exIw)
            {
                CDtDefines.LOGGER.LogErrorException(exIw);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwException("CDtDevmodeOperator..insertIndexPaper", ex, "BOT", CDtDefines.ReturnCode(ex, ClassCode.Devmode));
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDevmodeOperator..insertIndexPaper");
            }
        }

        /// <summary>
        /// Inserts inserted sheet inserter paper.
        /// </summary>
        /// <param name="io_devmode">Devmode. The devmode may be attached some settings after calling the method.</param>
        private void insertInsertedSheetInserterPaper(IntPtr io_devmode)
        {
            try
            {
                ////////// START OF METHOD //////////

                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", io_devmode);

                if (m_insertedSheetInserterSettingsList.Count > 0)
                {
                    // Writes all one-based inserter positions for the whole job in one call.
                    m_device.SetInsertedSheetInserterSettings(m_insertedSheetInserterSettingsList, io_devmode);
                }
            }
            catch (CIwException exIw)
            {
                CDtDefines.LOGGER.LogErrorException(exIw);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, ex, "BOT", CDtDefines.ReturnCode(ex, ClassCode.Devmode));
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Inserts inserted sheet inserter paper.
        /// </summary>
        /// <param name="i_binderStartPageNo"> The start page number of current binder.</param>
        /// <param name="i_nextbinderStartPageNo"> The start page number of next binder.</param>
        /// <param name="io_devmode">Devmode. The devmode may be attached some settings after calling the method.</param>
        private void insertInserterPaper(int i_binderStartPageNo, int? i_nextbinderStartPageNo, IntPtr io_devmode)
        {
            try
            {
                ////////// START OF METHOD //////////

                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name);

                if (m_insertedSheetInserterSettingsList.Count > 0)
                {
                    List <CDtInserterPositionSetting> insertedSheetInserterSettingList = new List<CDtInserterPositionSetting>();

                    IEnumerable<CDtInserterPositionSetting> binderSheetInserterSettingList;
                    if (i_nextbinderStartPageNo != null)
                    {
                        int binderEndPageNo = i_nextbinderStartPageNo.Value - 1;
                        // Applies the same range and shift as the per-binder index insert to each
                        // setting's InsertPosition. Each kept setting is replaced by a new one
                        // with the relative position and the same source, so the stored settings
                        // stay unchanged. For example, with start 5 and next start 9, position 8
                        // becomes 3.
                        binderSheetInserterSettingList = m_insertedSheetInserterSettingsList.Where(inserterPositionSetting => inserterPositionSetting.InsertPosition >= (i_binderStartPageNo + 1) && (binderEndPageNo + 1) >= inserterPositionSetting.InsertPosition)
                                                                                                     .Select(inserterPositionSetting => new
                                                                                                     { originalInserterPositionSetting = inserterPositionSetting, replaceInserterPositionSetting = new CDtInserterPositionSetting((uint)(inserterPositionSetting.InsertPosition - i_binderStartPageNo), inserterPositionSetting.InserterSource) })
                                                                                                     .Select(p => p.replaceInserterPositionSetting);
                    }
                    else
                    {
                        // In the last binder there is no upper bound, so every inserter at or
                        // after the binder's start is kept and shifted.
                        binderSheetInserterSettingList = m_insertedSheetInserterSettingsList.Where(inserterPositionSetting => inserterPositionSetting.InsertPosition >= (i_binderStartPageNo + 1))
                                                                                                     .Select(inserterPositionSetting => new
                                                                                                     { originalInserterPositionSetting = inserterPositionSetting, replaceInserterPositionSetting = new CDtInserterPositionSetting((uint)(inserterPositionSetting.InsertPosition - i_binderStartPageNo), inserterPositionSetting.InserterSource) })
                                                                                                     .Select(p => p.replaceInserterPositionSetting);
                    }

                    // The query is deferred; AddRange runs it here and builds the new settings.
                    insertedSheetInserterSettingList.AddRange(binderSheetInserterSettingList);

                    // An empty list is passed when no inserter falls in this binder.
                    m_device.SetInsertedSheetInserterSettings(insertedSheetInserterSettingList, io_devmode);
                }
            }
            catch (CIwException exIw)
            {
                CDtDefines.LOGGER.LogErrorException(exIw);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, ex, "BOT", CDtDefines.ReturnCode(ex, ClassCode.Devmode));
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Judges whether binder will be changed or not.
        /// </summary>
        /// <param name="i_pageNumber">Page number.</param>
        /// <param name="i_subsetStapleState">The subset staple state.</param>
        /// <returns>Whether binder will be changed or not.</returns>
        private bool isBinderChanging(int i_pageNumber, Prepress.DtSubsetStapleState i_subsetStapleState)
        {
            bool binderChanging = false;

            try
            {
                ////////// START OF METHOD //////////

                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_pageNumber, i_subsetStapleState);

                // Page 0 never counts as a change.
                if (i_pageNumber != 0)
                {
                    // Example with current state None: Staple gives true, and Continue or None
                    // give false. With current state Staple, another Staple gives true through the
                    // second branch and None gives true through the first. The method only reads
                    // the state; AddMultiBinderInfo is what moves it.
                    if (m_subsetStapleState != i_subsetStapleState &&
                        i_subsetStapleState != Prepress.DtSubsetStapleState.Continue)
                    {
                        /* Subset/Staple, Break/Subset, Break/Staple */
                        binderChanging = true;
                    }
                    else if (i_subsetStapleState == Prepress.DtSubsetStapleState.Staple)
                    {
                        /* Break/Break, */
                        binderChanging = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwException(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name, ex, "BOT", CDtDefines.ReturnCode(ex, ClassCode.Devmode));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASSNAME + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            return binderChanging;
        }

        /// <summary>
        /// Prepares devmode settings
        /// </summary>
        /// <param name="io_devmode">Devmode. The devmode may be attached some settings after calling the method.</param>
        private void prepareDevmodeSetting(IntPtr io_devmode)
        {
            // Runs only in subset staple mode. There is no try here, so failures reach
            // ChangeStartDevmode's catch and are wrapped there.
            if (m_printSettings.IsExistAttribute(DtAttribute.Staple))
            {
                if ((DtStaple)m_printSettings.GetValue(DtAttribute.Staple) == DtStaple.UseOriginalPositionSetting)
                {
                    // The job-only copy setting is used when UsePerformanceFactor is on and the
                    // device reports it available; otherwise the general job copy setting is
                    // turned on.
                    if ((bool)m_printSettings.GetValue(DtAttribute.UsePerformanceFactor) && m_device.IsAvailableJobCopiesJobOnly())
                    {
                        m_device.SetJobCopiesJobOnly(true, io_devmode);
                    }
                    else
                    {
                        m_device.SetJobCopies(true, io_devmode);
                    }
                }
            }
        }
    }
}
