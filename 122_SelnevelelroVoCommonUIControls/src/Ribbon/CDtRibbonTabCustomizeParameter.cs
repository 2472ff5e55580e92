using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
    /// <summary>
    /// Parameter of Ribbon Customize Dialog.
    /// </summary>
    public class CDtRibbonTabCustomizeParameter
    {
        /// <summary>
        /// Gets and sets the Ribbon Tab Customize Ribbon Information.
        /// </summary>
        public Dialog.CDtRibbonCustomizeRibbonInfo RibbonTabCustomizeRibbonInfo { get; set; }

        /// <summary>
        /// Gets and sets the ribbon overview info.
        /// </summary>
        public IEnumerable<CDtRibbonControlData> AllRibbonControlDataList { get; set; }

        /// <summary>
        /// Gets and sets a Ribbon TabID which is selected previously.
        /// </summary>
        public string CurrentSelectedRibbonTabID { get; set; }

        /// <summary>
        /// Gets and sets a Mode Key which is selected previously.
        /// </summary>
        public string CurrentSelectedModeKey { get; set; }

        /// <summary>
        /// Gets and sets the Mode Dictionary.
        /// This dictionary will use to filter the Tabs that will be shown on Ribbon.
        /// Key is Id of Tab.
        /// Value is Mode Key.
        /// </summary>
        public Dictionary<string, string> ModeDictionary { private set; get; }

        /// <summary>
        /// Gets and sets the dictionary of Ribbon Tab Header.
        /// Key is 'Id' of Tab.
        /// Value is Header.
        /// </summary>
        public Dictionary<string, string> RibbonTabHeaderDictionary { private set; get; }

        /// <summary>
        /// Gets and sets the list of Mode.
        /// </summary>
        public IList<string> ModeList { private set; get; }


        /// <summary>
        /// Gets and sets the list of modes that user using to install dynamic application tab module for certain hosting application.
        /// The list will be used later to make it not to be deleted by user.
        /// </summary>
        public IList<string> CannotDeleteMode { private set; get; }

        /// <summary>
        /// Gets and sets the Message Caption Id. The MessageCaption will be understood referencing MessageProperties.resx
        /// The MessageCaption Id is determined by hosting application.
        /// </summary>
        public string MessageCaptionID { get; set; }

        #region Constructor & Destructor

        /// <summary>
        /// Constructor. It will be set all variables with 'null'.
        /// </summary>
        public CDtRibbonTabCustomizeParameter()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_ribbonTabCustomizeRibbonInfo">Ribbon Tab Customize Ribbon Information.</param>
        /// <param name="i_allRibbonControlDataList">The ribbon overview info</param>
        /// <param name="i_ribbonTabHeaderDictionary">Ribbon Tab Header Dictionary.</param>
        /// <param name="i_modeDictionary">Ribbon Tab Mode Dictionary.</param>
        /// <param name="i_modeList">Ribbon Tab Mode List.</param>
        /// <param name="i_cannotDeleteMode">The list of modes that user using to install dynamic application tab module for certain hosting application.
        /// The list will be used later to make it not to be deleted by user.</param>
        public CDtRibbonTabCustomizeParameter(
            Dialog.CDtRibbonCustomizeRibbonInfo i_ribbonTabCustomizeRibbonInfo,
            IEnumerable<CDtRibbonControlData> i_allRibbonControlDataList,
            Dictionary<string, string> i_ribbonTabHeaderDictionary,
            Dictionary<string, string> i_modeDictionary,
            IList<string> i_modeList,
            IList<string> i_cannotDeleteMode
        ) : this()
        {
            // The ribbon info, control data and both dictionaries are stored as given, null
            // included. The dictionaries are held by reference, not copied.
            RibbonTabCustomizeRibbonInfo = i_ribbonTabCustomizeRibbonInfo;
            AllRibbonControlDataList = i_allRibbonControlDataList;
            RibbonTabHeaderDictionary = i_ribbonTabHeaderDictionary;
            // ModeDictionary, RibbonTabHeaderDictionary, ModeList and CannotDeleteMode have
            // private setters, so only these constructors can set them. The parameterless
            // constructor leaves them null.
            ModeDictionary = i_modeDictionary;
            // ModeList and CannotDeleteMode are never null after this constructor, because a null
            // argument becomes an empty list.
            ModeList = i_modeList ?? new List<string>();
            CannotDeleteMode = i_cannotDeleteMode ?? new List<string>();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_messageCaptionId">Message Caption Id. The Message Caption Id is determined by hosting application.</param>
        /// <param name="i_allRibbonControlDataList">All ribbon controls grouped by tabs</param>
        /// <param name="i_ribbonTabCustomizeRibbonInfo">Ribbon Tab Customize Ribbon Information.</param>
        /// <param name="i_ribbonTabHeaderDictionary">Ribbon Tab Header Dictionary.</param>
        /// <param name="i_modeDictionary">Ribbon Tab Mode Dictionary.</param>
        /// <param name="i_modeList">Ribbon Tab Mode List.</param>
        /// <param name="i_cannotDeleteMode">The list of modes that user using to install dynamic application tab module for certain hosting application.
        /// The list will be used later to make it not to be deleted by user.</param>
        /// <param name="i_currentSelectedRibbonTabId">The Tab ID which should be actived when opening dialog at first time</param>
        public CDtRibbonTabCustomizeParameter(
            string i_messageCaptionId,
            Dialog.CDtRibbonCustomizeRibbonInfo i_ribbonTabCustomizeRibbonInfo,
            IEnumerable<CDtRibbonControlData> i_allRibbonControlDataList,
            Dictionary<string, string> i_ribbonTabHeaderDictionary,
            Dictionary<string, string> i_modeDictionary,
            IList<string> i_modeList,
            IList<string> i_cannotDeleteMode,
            string i_currentSelectedRibbonTabId
            )
            : this(
                i_ribbonTabCustomizeRibbonInfo,
                i_allRibbonControlDataList,
                i_ribbonTabHeaderDictionary,
                i_modeDictionary,
                i_modeList,
                i_cannotDeleteMode)
        {
            // The chained constructor runs first, so the lists are already defaulted. Caption and
            // initial tab are stored as given, null allowed.
            MessageCaptionID = i_messageCaptionId;
            CurrentSelectedRibbonTabID = i_currentSelectedRibbonTabId;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_messageCaptionId">Message Caption Id. The Message Caption Id is determined by hosting application.</param>
        /// <param name="i_allRibbonControlDataList">All ribbon controls grouped by tabs</param>
        /// <param name="i_ribbonTabCustomizeRibbonInfo">Ribbon Tab Customize Ribbon Information.</param>
        /// <param name="i_ribbonTabHeaderDictionary">Ribbon Tab Header Dictionary.</param>
        /// <param name="i_modeDictionary">Ribbon Tab Mode Dictionary.</param>
        /// <param name="i_modeList">Ribbon Tab Mode List.</param>
        /// <param name="i_cannotDeleteMode">The list of modes that user using to install dynamic application tab module for certain hosting application.
        /// The list will be used later to make it not to be deleted by user.</param>
        /// <param name="i_currentSelectedRibbonTabId">The Tab ID which should be actived when opening dialog at first time</param>
        /// <param name="i_currentSelectedModeKey">The Tab Mode which should be actived when opening dialog at first time</param>
        public CDtRibbonTabCustomizeParameter(
            string i_messageCaptionId,
            Dialog.CDtRibbonCustomizeRibbonInfo i_ribbonTabCustomizeRibbonInfo,
            IEnumerable<CDtRibbonControlData> i_allRibbonControlDataList,
            Dictionary<string, string> i_ribbonTabHeaderDictionary,
            Dictionary<string, string> i_modeDictionary,
            IList<string> i_modeList,
            IList<string> i_cannotDeleteMode,
            string i_currentSelectedRibbonTabId,
            string i_currentSelectedModeKey
            )
            : this(
                i_messageCaptionId,
                i_ribbonTabCustomizeRibbonInfo,
                i_allRibbonControlDataList,
                i_ribbonTabHeaderDictionary,
                i_modeDictionary,
                i_modeList,
                i_cannotDeleteMode,
                i_currentSelectedRibbonTabId)
        {
            // Builds on the eight-argument constructor and adds only the initial mode key.
            CurrentSelectedModeKey = i_currentSelectedModeKey;
        }
        #endregion

        #region Object

        /// <summary>
        /// Override the function due to the requirement that the content of this view model 
        /// should be identified and debugged easily in log. As a result, some important 
        /// information may be included.
        /// </summary>
        /// <returns>The inner information of variable.</returns>
        public override string ToString()
        {
            // Count() enumerates AllRibbonControlDataList on every call, and a null list prints as
            // 0, the same as an empty one. Both selection values print "(null)" or
            // "(String.Empty)" so the two cases stay distinct in logs.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                "base:{0}, " +
                "MessageCaptionID:{1}, " +
                "RibbonTabCustomizeRibbonInfo:{2}, " +
                "AllRibbonControlDataList.Count:{3}, " +
                "RibbonTabHeaderDictionary:{4}, " +
                "ModeDictionary:{5}, " +
                "ModeList:{6}, " +
                "ConnotDeleteMode:{7}, " +
                "CurrentSelectedRibbonTabID:{8}, " +
                "CurrentSelectedModeKey:{9}",
                base.ToString(),
                this.MessageCaptionID,
                this.RibbonTabCustomizeRibbonInfo,
                this.AllRibbonControlDataList != null ? this.AllRibbonControlDataList.Count() : 0,
                convertStringDictionaryToString(this.RibbonTabHeaderDictionary),
                convertStringDictionaryToString(this.ModeDictionary),
                convertStringListToString(this.ModeList),
                convertStringListToString(this.CannotDeleteMode),
                this.CurrentSelectedRibbonTabID == null ? "(null)" : string.IsNullOrEmpty(this.CurrentSelectedRibbonTabID) ? "(String.Empty)" : this.CurrentSelectedRibbonTabID,
                this.CurrentSelectedModeKey == null ? "(null)" : string.IsNullOrEmpty(this.CurrentSelectedModeKey) ? "(String.Empty)" : this.CurrentSelectedModeKey
            );
        }

        /// <summary>
        /// Convert StringList to String.
        /// </summary>
        /// <param name="i_list">List of string want to be converted.</param>
        /// <returns>string.</returns>
        private static string convertStringListToString(IList<string> i_list)
        {
            // Aggregate throws on an empty list, hence the count check. For example, ["A", "B"]
            // gives "Count:2, [A, B]", an empty list gives "(Count: 0)" and null gives "(null)".
            if (i_list != null)
            {
                if (i_list.Count > 0)
                {
                    return "Count:" + i_list.Count + ", [" + i_list.Aggregate((x, y) => x + ", " + y) + "]";
                }
                else
                {
                    return "(Count: 0)";
                }
            }

            return "(null)";
        }

        /// <summary>
        /// Convert String Dictionary to String.
        /// </summary>
        /// <param name="i_dictionary">The Dictionary of String want to be converted.</param>
        /// <returns>string.</returns>
        private static string convertStringDictionaryToString(Dictionary<string, string> i_dictionary)
        {
            if (i_dictionary != null)
            {
                if (i_dictionary.Count > 0)
                {
                    // Each entry prints as KeyValuePair text, in the dictionary's enumeration
                    // order. For example, {"T1": "M1"} gives "Count:1, [[T1, M1]]".
                    return "Count:" + i_dictionary.Count + ", [" + i_dictionary.Select(x => x.ToString()).Aggregate((x, y) => x + ", " + y) + "]";
                }
                else
                {
                    return "(Count: 0)";
                }
            }

            return "(null)";
        }

        #endregion
    }
}
