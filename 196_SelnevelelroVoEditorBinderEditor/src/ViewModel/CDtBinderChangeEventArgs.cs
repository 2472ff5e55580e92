/*
 * Event arguments for binder changes extend CDtChangeIwbEventArgs with two [Flags] enums: one
 * records which groups of settings changed, and the other records how a preview should be rebuilt.
 * Every constructor resets both flags to None, so any bits present later come from assignments
 * made after construction. IsCompositionChange tests the two composition bits. The two ...Only
 * methods build on it: they check that only the chapter bit or only the page composition bit is
 * set, and that every entry of the matching base settings list has the requested kind. ToString
 * appends both flag values to the base text.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
{
    /// <summary>
    /// Summary description for CDtBinderChangeEventArgs.
    /// </summary>
    public class CDtBinderChangeEventArgs : CDtChangeIwbEventArgs
    {
        #region Local Constants
        private const string LOG_CLASS_NAME = "CDtBinderChangeEventArgs";
        #endregion Local Constants

        #region Enum
        /// <summary>
        /// DtChangedSettingFlags.
        /// </summary>
        [Flags]
        public enum DtChangedSettingFlags
        {
            // changes setting value.
            None = 0,

            // composition(document).
            ChapterCompositon = 0x1,

            // composition(print setting).
            PageCompositon = 0x2,

            // Document model print setting(non composition)
            DocumentPrintSettings = 0x4,

            // Chapter model print setting(non composition)
            ChapterPrintSettings = 0x8,

            // Page model print setting(non composition)
            PagePrintSettings = 0x10,

            //print template
            PrintTempate = 0x20,

            //binder settings
            BinderSettings = 0x40,

            // sheet styles
            SheetStyles = 0x80,

            // Management Header Footer Custom Settings
            ManagementHeaderFooterCustomSettings = 0x10000
        }


        /// <summary>
        /// DtPrevewUpdateModeFlags.
        /// </summary>
        [Flags]
        public enum DtPrevewUpdateModeFlags
        {
            // changes setting value.
            None = 0,

            // automatic identification.
            Auto = 0x1,

            // need image information.
            RemakeImage = 0x2,

            // need Layout information.
            RemakeLayout = 0x4
        }
        #endregion Enum

        #region Property
        /// <summary>
        /// Gets or sets the changed setting flags.
        /// </summary>
        /// <value>The changed setting flags.</value>
        public DtChangedSettingFlags ChangedSettingFlags { get; set; }


        /// <summary>
        /// Gets a value indicating whether a composition setting is changed.
        /// </summary>
        internal bool IsCompositionChange
        {
            get
            {
                // Bits can be combined. With ChangedSettingFlags = PageCompositon |
                // DocumentPrintSettings (0x2 | 0x4 = 0x6) the result is true, while
                // DocumentPrintSettings alone (0x4) gives false. HasFlag only checks that the
                // given bit is set.
                bool isCompositionChange = false;
                if (this.ChangedSettingFlags.HasFlag(DtChangedSettingFlags.ChapterCompositon)
                    || this.ChangedSettingFlags.HasFlag(DtChangedSettingFlags.PageCompositon))
                {
                    isCompositionChange = true;
                }

                return isCompositionChange;
            }
        }


        /// <summary>
        /// Gets or sets the prevew update mode flags.
        /// </summary>
        /// <value>The prevew update mode flags.</value>
        public DtPrevewUpdateModeFlags PrevewUpdateModeFlags { get; set; }
        #endregion Property

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtBinderChangeEventArgs" /> class.
        /// </summary>
        public CDtBinderChangeEventArgs()
        {
            try
            {
                // GetType() returns the runtime type, so constructing a derived class logs under
                // that class's name; GetCurrentMethod().Name is ".ctor" for a constructor.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // Both flag properties start at None, the zero value of each enum.
                this.ChangedSettingFlags = DtChangedSettingFlags.None;
                this.PrevewUpdateModeFlags = DtPrevewUpdateModeFlags.None;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtBinderChangeEventArgs" /> class.
        /// </summary>
        /// <param name="i_arguments">The arguments.</param>
        public CDtBinderChangeEventArgs(CDtChangeEventArgs i_arguments)
            : base(i_arguments)
        {
            // Even when i_arguments is itself a CDtBinderChangeEventArgs, its flags are not
            // copied. Both flags start at None, and only what the base constructor takes from
            // i_arguments carries over.
            try
            {
                // The logged argument is the fixed text of the parameter type, not the argument's
                // value, which tells the two copying overloads apart in the log.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", "CDtChangeEventArgs");
                this.ChangedSettingFlags = DtChangedSettingFlags.None;
                this.PrevewUpdateModeFlags = DtPrevewUpdateModeFlags.None;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtBinderChangeEventArgs" /> class.
        /// </summary>
        /// <param name="i_arguments">The i_arguments.</param>
        public CDtBinderChangeEventArgs(CDtChangeIwbEventArgs i_arguments)
            : base(i_arguments)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", "CDtChangeIwbEventArgs");
                this.ChangedSettingFlags = DtChangedSettingFlags.None;
                this.PrevewUpdateModeFlags = DtPrevewUpdateModeFlags.None;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// Return the string that represents the current object.
        /// </summary>
        /// <returns>String which represents the current object.</returns>
        public override string ToString()
        {
            // Each part is prefixed with ", ", so the result begins with ", Base: " followed by
            // the base class text. Because of [Flags], ChapterCompositon | PagePrintSettings (0x1
            // | 0x10) prints as "ChapterCompositon, PagePrintSettings", and an empty value prints
            // "None".
            string ret = String.Empty;

            try
            {
                StringBuilder sbDisp = new StringBuilder();
                sbDisp.AppendFormat(CultureInfo.CurrentCulture, ", Base: {0}", base.ToString());
                sbDisp.AppendFormat(CultureInfo.CurrentCulture, ", ChangedSettingFlags: {0}", this.ChangedSettingFlags);
                sbDisp.AppendFormat(CultureInfo.CurrentCulture, ", PrevewUpdateModeFlags: {0}", this.PrevewUpdateModeFlags);

                ret = sbDisp.ToString();
            }
            catch (Exception)
            {
                ret = String.Empty;
                throw;
            }

            return ret;
        }

        #endregion Constructor

        /// <summary>
        /// 章印刷設定変更のみかどうか
        /// </summary>
        /// <param name="i_targetKind">比較対象の割付区分</param>
        /// <returns>変更のみならTrue、それ以外はFalse</returns>
        internal bool IsCompositionChangeOfChapterOnly(CDtChapterChangeSettings.DtKind i_targetKind)
        {
            bool ret = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBinderChangeEventArgs.IsCompositionChangeOfChapterOnly", "Argument1 = {0}", i_targetKind);

                // IsCompositionChange with the page bit cleared means the chapter composition bit
                // is set and the page composition bit is not. Flags 0x1 or 0x9 pass; 0x2 or 0x3
                // fail.
                if (IsCompositionChange && !(this.ChangedSettingFlags.HasFlag(DtChangedSettingFlags.PageCompositon)))
                {
                    // A null list leaves the result false.
                    if (null != base.ChapterSettingsList)
                    {
                        // Starts false, so an empty list gives false: with no entries, no match is
                        // proven.
                        bool isMatch = false;
                        foreach (CDtChapterChangeSettings chapterChangeSettings in base.ChapterSettingsList)
                        {
                            // The first entry with another kind ends the loop with false, so the
                            // result is true only when every entry has i_targetKind. For example,
                            // kinds [K, K] with target K give true, while [K, J] give false at the
                            // second entry.
                            if (chapterChangeSettings.Kind.Equals(i_targetKind))
                            {
                                isMatch = true;
                            }
                            else
                            {
                                isMatch = false;
                                break;
                            }
                        }

                        ret = isMatch;
                    }
                }
            }
            finally
            {
                // Logged in finally, so the end entry is written on the normal path and also when
                // an exception leaves the method.
                CDtDefines.Logger.LogFunctionEnd("CDtBinderChangeEventArgs.IsCompositionChangeOfChapterOnly", "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// ページ印刷設定変更のみかどうか
        /// </summary>
        /// <param name="i_targetKind">比較対象の割付区分</param>
        /// <returns>変更のみならTrue、それ以外はFalse</returns>
        internal bool IsCompositionChangeOfPageOnly(CDtPageChangeSettings.DtKind i_targetKind)
        {
            bool ret = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBinderChangeEventArgs.IsCompositionChangeOfPageOnly", "Argument1 = {0}", i_targetKind);

                // Mirrors the chapter check: it passes only when the page composition bit is set
                // and the chapter composition bit is not. For example, 0x2 passes and 0x3 fails.
                if (IsCompositionChange && !(this.ChangedSettingFlags.HasFlag(DtChangedSettingFlags.ChapterCompositon)))
                {
                    if (null != base.PageSettingsList)
                    {
                        bool isMatch = false;
                        // Same all-entries rule over base.PageSettingsList: an empty list gives
                        // false, and the first entry whose kind differs from i_targetKind stops
                        // the loop with false.
                        foreach (CDtPageChangeSettings pageChangeSettings in base.PageSettingsList)
                        {
                            if (pageChangeSettings.Kind.Equals(i_targetKind))
                            {
                                isMatch = true;
                            }
                            else
                            {
                                isMatch = false;
                                break;
                            }
                        }

                        ret = isMatch;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBinderChangeEventArgs.IsCompositionChangeOfPageOnly", "Return = {0}", ret);
            }

            return ret;
        }
    }
}
