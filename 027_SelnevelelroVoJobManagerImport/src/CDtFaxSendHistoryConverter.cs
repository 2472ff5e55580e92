/*
 * Turns one fax-send history record, a dictionary of typed values keyed by numeric attribute IDs,
 * into what the importer needs: per-recipient job info objects, cabinet item properties with a
 * generated or reused file name, and a yes/no answer for one name/value filter. Two lookup tables
 * run in opposite directions: getDtItemName maps a history ID to one or more cabinet item names
 * for export, and getHistoryID maps a filter's item name back to the history ID it reads.
 * getItemValue and compareValue repeat the same per-item conversions, so the tracking-ID
 * normalisation, the fCode flag rule and the client job ID assembly must be changed in both
 * together. Besides logging, the class writes normalised GUID strings back into the record's own
 * tracking ID list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using Selnevel.elroVo.JobManager.Trace;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.JobManager.Import
{
    /// <summary>
    /// Holds no fields; every method receives the history record it works on as an argument.
    /// </summary>
    internal static class CDtFaxSendHistoryConverter
    {
        // 送信日時（文字列、yyyyMMdd...）
        private const uint HISTORYID_JHDDATE = 4097u;

        // 送信日時（DateTime）
        private const uint HISTORYID_SENDTIME = 4105u;

        /// <summary>
        /// Builds one job info per recipient tracking ID. Each copy gets the job-wide fields
        /// (printer, machine, owner, document name, JHD ID and date) and the entries at the same
        /// position in the Windows job ID, submitted time, number, protocol and number type lists.
        /// Returns a one-element list without recipient data when the record has no tracking ID
        /// list, and null when the record or its property map is null.
        /// </summary>
        public static IList<CDtFaxSendJobInfo> ConvertToJobInfo(CDtFaxSendHistory i_jobHistory)
        {
            // A null record or property map gives null rather than an empty list, so callers have
            // to test for null as well as for an empty result.
            if (i_jobHistory == null || i_jobHistory.Properties == null)
            {
                CDtImporterConstants.Logger.LogComment(CDtImportLogger.CDtLogInfo.enumLogLevel.NORMAL, "i_jobHistory or i_jobHistory.Properties is null.");
                return null;
            }

            // Declared outside the try so that the finally block can read its count.
            IList<CDtFaxSendJobInfo> jobInfoList = null;
            try
            {
                // GetCurrentMethod supplies the "Class.Method" label, so the start and end log
                // lines carry the same name and can be paired.
                CDtImporterConstants.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_jobHistory.Properties.Count={0}", i_jobHistory.Properties.Count);

                jobInfoList = new Collection<CDtFaxSendJobInfo>();

                // property取出し
                string printerName = null;
                // Every local starts as null, so an ID that is absent from the record leaves its
                // field null in the output instead of raising an error.
                string machineName = null;
                string jobOwner = null;
                string jobName = null;
                string jhdID = null;
                string jhdDate = null;
                IList<string> jobTrackingIDList = null;
                IList<long> windowsJobIDList = null;
                IList<DateTime> submittedTimeList = null;
                IList<string> faxNumberList = null;
                IList<long> faxProtocolList = null;
                IList<long> faxNumberTypeList = null;
                // A single pass over all keys. Each recognised ID fills one local, unknown IDs are
                // ignored, and a value of the wrong type becomes null through the as casts instead
                // of throwing. Key order does not matter because the values are only combined
                // after the loop.
                foreach (uint historyID in i_jobHistory.Properties.Keys)
                {
                    if (historyID == CDtFaxSendHistory.JOBATTRIBUTE_PRINTERNAME)
                    {
                        // PrinterName
                        printerName = i_jobHistory.Properties[historyID] as string;
                    }
                    else if (historyID == CDtFaxSendHistory.JOBATTRIBUTE_MACHINENAME)
                    {
                        // MachineName
                        machineName = i_jobHistory.Properties[historyID] as string;
                    }
                    else if (historyID == CDtFaxSendHistory.JOBATTRIBUTE_USERNAME)
                    {
                        // JobOwner（ログオン名）
                        jobOwner = i_jobHistory.Properties[historyID] as string;
                    }
                    else if (historyID == CDtFaxSendHistory.JOBATTRIBUTE_DOCUMENTNAME)
                    {
                        // JobName（文書名）
                        jobName = i_jobHistory.Properties[historyID] as string;
                    }
                    else if (historyID == CDtFaxSendHistory.JOBATTRIBUTE_JHDID)
                    {
                        // JHDID
                        jhdID = i_jobHistory.Properties[historyID] as string;
                    }
                    else if (historyID == HISTORYID_JHDDATE)
                    {
                        // JHDDate
                        jhdDate = i_jobHistory.Properties[historyID] as string;
                    }
                    else if (historyID == CDtFaxSendHistory.RECIPIENT_JOBTRACKINGID)
                    {
                        // JtackingID
                        jobTrackingIDList = i_jobHistory.Properties[historyID] as IList<string>;
                        // The as cast hands back the list object stored in the record itself, so
                        // the assignments below rewrite the record's own entries.
                        if (jobTrackingIDList != null)
                        {
                            // An index loop is used because entries are replaced while iterating,
                            // and foreach over the list would not allow assigning to its items.
                            foreach (int index in Enumerable.Range(0, jobTrackingIDList.Count))
                            {
                                string trackingID = jobTrackingIDList[index];
                                Guid guid = Guid.Empty;
                                // Any string Guid.TryParse accepts, with or without hyphens or
                                // braces, is rewritten in lowercase hyphenated form. For example
                                // "0123456789ABCDEF0123456789ABCDEF" becomes
                                // "01234567-89ab-cdef-0123-456789abcdef". Strings it rejects stay
                                // exactly as they were.
                                if (Guid.TryParse(trackingID, out guid))
                                {
                                    // "D"（ハイフン付き）フォーマット文字列にして戻します。

                                    // C6100 iMAGEPRESS GP 固有の制御
                                    // 以下のバージョンではGUID文字列ではなく、
                                    // "00000000-0000-0000-0000-674572FF7818"
                                    // というように9文字目以降に枝番が採番されてジョブID（この場合は674572FF7818）が表現されているので注意が必要
                                    //   1.01.0.3
                                    //   1.01.0.2
                                    //   1.04.0.1
                                    //   1.06.0.1
                                    jobTrackingIDList[index] = guid.ToString("D");
                                }
                            }
                        }
                    }
                    else if (historyID == CDtFaxSendHistory.RECIPIENT_WINDOWSJOBID)
                    {
                        // WindowsJobID
                        windowsJobIDList = i_jobHistory.Properties[historyID] as IList<long>;
                    }
                    else if (historyID == CDtFaxSendHistory.RECIPIENT_JOBSUBMITTEDTIME)
                    {
                        // JobSubmittedTime
                        submittedTimeList = i_jobHistory.Properties[historyID] as IList<DateTime>;
                    }
                    else if (historyID == CDtFaxSendHistory.RECIPIENT_NUMBER)
                    {
                        // FaxNumber
                        faxNumberList = i_jobHistory.Properties[historyID] as IList<string>;
                    }
                    else if (historyID == CDtFaxSendHistory.RECIPIENT_PROTOCOL)
                    {
                        // FaxProtocol
                        faxProtocolList = i_jobHistory.Properties[historyID] as IList<long>;
                    }
                    else if (historyID == CDtFaxSendHistory.RECIPIENT_NUMBERTYPE)
                    {
                        // FaxNumberType
                        faxNumberTypeList = i_jobHistory.Properties[historyID] as IList<long>;
                    }
                }

                // With no tracking ID list there is nothing to fan out over, so exactly one job
                // info is returned with only the job-wide fields set. Tracking ID, Windows job ID,
                // submitted time and fax comm state keep whatever the constructor gives them.
                if (jobTrackingIDList == null)
                {
                    CDtFaxSendJobInfo jobInfo = new CDtFaxSendJobInfo();
                    jobInfo.PrinterName = printerName;
                    jobInfo.MachineName = machineName;
                    // PrintClient receives the same value as MachineName; no separate client
                    // attribute is read from the record.
                    jobInfo.PrintClient = machineName;
                    jobInfo.JobOwner = jobOwner;
                    jobInfo.JobName = jobName;
                    jobInfo.JHDID = jhdID;
                    jobInfo.JHDDate = jhdDate;
                    jobInfoList.Add(jobInfo);

                    // The JHD ID is logged so that a record without recipients can still be
                    // traced.
                    CDtImporterConstants.Logger.LogComment(CDtImportLogger.CDtLogInfo.enumLogLevel.NORMAL, "TrackingID is null. JHDID=[{0}]", jobInfo.JHDID);
                    return jobInfoList;
                }

                // One job info per tracking ID. The other recipient lists are read at the same
                // index, so each of them must hold at least as many entries as the tracking ID
                // list. With three tracking IDs, indexes 0, 1 and 2 are read from all six lists.
                for (int index = 0 ; index < jobTrackingIDList.Count ; index++)
                {
                    CDtFaxSendJobInfo jobInfo = new CDtFaxSendJobInfo();
                    jobInfo.PrinterName = printerName;
                    jobInfo.MachineName = machineName;
                    jobInfo.PrintClient = machineName;
                    jobInfo.JobOwner = jobOwner;
                    jobInfo.JobName = jobName;
                    jobInfo.JHDID = jhdID;
                    jobInfo.JHDDate = jhdDate;
                    jobInfo.TrackingID = jobTrackingIDList[index];
                    // The history stores the Windows job ID as long, and it is narrowed to int for
                    // the job info.
                    jobInfo.WindowsJobID = (int)windowsJobIDList[index];
                    jobInfo.JobSubmittedTime = submittedTimeList[index];


                    // Each job info gets its own comm entry with the dial data, protocol and
                    // number type of the recipient at the same index.
                    CDtFaxCommInfo faxCommInfo = new CDtFaxCommInfo();
                    faxCommInfo.DialData = faxNumberList[index];
                    faxCommInfo.FaxProtocol = faxProtocolList[index];
                    faxCommInfo.FaxNumberType = faxNumberTypeList[index];
                    // A collection is attached only when the job info has none, so the Add below
                    // always has a list to write into.
                    if (jobInfo.FaxCommStateList == null)
                    {
                        jobInfo.SetFaxCommStateList(new Collection<CDtFaxCommInfo>());
                    }
                    jobInfo.FaxCommStateList.Add(faxCommInfo);

                    jobInfoList.Add(jobInfo);

                    // Numbers are formatted with the invariant culture so these lines read the
                    // same on any locale. The submitted time uses the default DateTime format of
                    // the current culture.
                    CDtImporterConstants.Logger.LogComment(CDtImportLogger.CDtLogInfo.enumLogLevel.NORMAL, "JHDID=[{0}], TrackingID=[{1}], WindowsJobID=[{2}], JobSubmittedTime=[{3}], DialData=[{4}], FaxProtocol=[{5}], FaxNumberType=[{6}]",
                        jobInfo.JHDID,
                        jobInfo.TrackingID,
                        jobInfo.WindowsJobID.ToString(CultureInfo.InvariantCulture),
                        jobInfo.JobSubmittedTime.ToString(),
                        faxCommInfo.DialData,
                        faxCommInfo.FaxProtocol.ToString(CultureInfo.InvariantCulture),
                        faxCommInfo.FaxNumberType.ToString(CultureInfo.InvariantCulture));
                }

                // The list holds one entry per tracking ID, in the order of the tracking ID list.
                return jobInfoList;
            }
            finally
            {
                // The finally block runs on both returns inside the try and when an exception
                // leaves it, so every path through the try writes an end-of-function line.
                CDtImporterConstants.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "jobInfoList.Count={0}", jobInfoList.Count);
            }
        }


        /// <summary>
        /// Converts each history value that has a cabinet mapping into a property based on the
        /// definition, then appends the file leaf name property. History IDs with no mapping, and
        /// item names that neither the basic nor the extension definition knows, are skipped
        /// without a log entry. Returns null for a null record or property map.
        /// </summary>
        public static IList<CDtItemProperty> ConvertToItemProperty(CDtFaxSendHistory i_jobHistory, CDtCabinetItemPropertyDefinition i_definition)
        {
            if (i_jobHistory == null || i_jobHistory.Properties == null)
            {
                CDtImporterConstants.Logger.LogComment(CDtImportLogger.CDtLogInfo.enumLogLevel.NORMAL, "i_jobHistory or i_jobHistory.Properties is null.");
                return null;
            }

            // The start line is logged after the null check, so a null record produces only the
            // comment line above and no start/end pair.
            CDtImporterConstants.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "SourceCount={0}", i_jobHistory.Properties.Count);

            IList<CDtItemProperty> propertyList = new Collection<CDtItemProperty>();

            try
            {
                // History属性へのキーを検索
                foreach (uint historyID in i_jobHistory.Properties.Keys)
                {
                    // One history ID can expand to several item names. The JHD date string, for
                    // instance, feeds three items (year, month and day), and each takes its own
                    // slice of the same value.
                    string[] dtItemNameList = getDtItemName(historyID);
                    if (dtItemNameList != null)
                    {
                        foreach (string dtItemName in dtItemNameList)
                        {
                            try
                            {
                                // pDF-Onlyの場合も、こちらのdefinitionを利用する
                                CDtItemProperty itemProperty = i_definition.GetBasicItemProperty(dtItemName);
                                // The basic definition is tried first, and only names it lacks
                                // fall back to the extension definition, so a name present in both
                                // always resolves to the basic one.
                                if (itemProperty == null)
                                {
                                    itemProperty = i_definition.GetExtensionItemProperty(dtItemName);
                                }

                                if (itemProperty != null)
                                {
                                    // The converted value is set on the object returned by
                                    // CloneExceptValue, not on the definition entry that is looked
                                    // up for every record.
                                    CDtItemProperty newProperty = itemProperty.CloneExceptValue();
                                    // getItemValue returns null when a conversion fails, so a
                                    // property can be added with a null Value.
                                    newProperty.Value = getItemValue(i_jobHistory, historyID, dtItemName);

                                    // Properties are added in key order, and for split items in
                                    // the order getDtItemName lists their names.
                                    propertyList.Add(newProperty);
                                }
                            }
                            catch (ArgumentException ex)
                            {
                                // An ArgumentException for one item name is logged and only that
                                // item is dropped; the loop continues with the next name and key.
                                CDtImporterConstants.Logger.LogErrorException(ex);
                            }
                        }
                    }
                }

                // ファイル名必須項目
                string fileLeafName = null;
                // A reupload name, when present, replaces the generated name entirely.
                if (string.IsNullOrEmpty(i_jobHistory.ReuploadFileName))
                {
                    // ファイル名は、「MachineName_guid.拡張子」
                    string machineName = null;
                    // The machine name is read from the properties built above, not from the
                    // record, so it is found only when the definition contains the machine-name
                    // item.
                    CDtItemProperty machineProperty = propertyList.SingleOrDefault(x => x.Item == CDtCabinetItemConstants.FAX_MachineName);
                    // A missing, null or non-string machine name is logged and stays null. String
                    // concatenation treats null as empty, so the name then starts with the
                    // underscore, as in "_<guid>.tif".
                    if (machineProperty == null || machineProperty.Value == null || !(machineProperty.Value is string))
                    {
                        CDtImporterConstants.Logger.LogError("MachineName is not found.");
                    }
                    else
                    {
                        // The branch above has already ensured Value is a string, so ToString
                        // returns that same text.
                        machineName = machineProperty.Value.ToString();
                    }

                    // Example: machine name "PC01" and a TIFF path ending in "scan.tif" give
                    // "PC01_" followed by a new hyphenated GUID and ".tif". A fresh GUID is drawn
                    // on every call, so converting the same record twice yields two different
                    // names.
                    fileLeafName = machineName + "_" + Guid.NewGuid().ToString() + System.IO.Path.GetExtension(i_jobHistory.TIFFFilePath);

                    CDtImporterConstants.Logger.LogComment(CDtImportLogger.CDtLogInfo.enumLogLevel.NORMAL, "upload :[{0}] / [{1}]", i_jobHistory.JHDID, fileLeafName);
                }
                else
                {
                    // 再upload対象の場合は、指定のファイル名を採用する
                    fileLeafName = i_jobHistory.ReuploadFileName;

                    CDtImporterConstants.Logger.LogError("reupload :[{0}] / [{1}]", i_jobHistory.JHDID, fileLeafName); // 再upload対象の場合は目立つTraceレベルで出力
                }

                // The file leaf name is added only when the definition has that basic item;
                // otherwise the list is returned without a file name.
                CDtItemProperty fileLeafNameProp = i_definition.GetBasicItemProperty(CDtCabinetItemConstants.FileLeafName);
                if (fileLeafNameProp != null)
                {
                    CDtItemProperty newProperty = fileLeafNameProp.CloneExceptValue();
                    // Path.GetFileName keeps only the last path segment, so a reupload name such
                    // as "sub\a.tif" is stored as "a.tif".
                    newProperty.Value = System.IO.Path.GetFileName(fileLeafName);
                    propertyList.Add(newProperty);
                }
            }
            finally
            {
                // Because this runs in finally, the count is logged even when an exception other
                // than ArgumentException leaves the loop.
                CDtImporterConstants.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "propertyList.Count={0}", propertyList.Count);
            }

            return propertyList;
        }

        #region Filterに関する情報

        /// <summary>
        /// Resolves the filter's item name to a history ID and returns false when the record lacks
        /// that ID; otherwise compareValue decides. getHistoryID throws NotSupportedException for
        /// names that cannot be filtered (date parts, special resolution, image size and resolution
        /// lists, unknown names). That exception is not caught here and reaches the caller.
        /// </summary>
        public static bool IsMatchFilter(string i_filterPropertyName, string i_filterPropertyValue, CDtFaxSendHistory i_jobHistory)
        {
            uint historyID = getHistoryID(i_filterPropertyName);

            // A missing key is a plain non-match. It is checked first so that compareValue is
            // never handed an absent value.
            if (i_jobHistory.Properties.ContainsKey(historyID) == false)
            {
                return false;
            }

            return compareValue(i_filterPropertyName, i_filterPropertyValue, i_jobHistory.Properties[historyID]);
        }

        #endregion

        #region 変換テーブル

        /// <summary>
        /// Export table: returns the cabinet item names that a history ID feeds, or null for IDs
        /// that are not exported. Most IDs map to one name. The JHD date, special resolution, image
        /// size and image resolution map to two or three names, and getItemValue fills each one
        /// from a different part of the same value.
        /// </summary>
        private static string[] getDtItemName(uint i_id)
        {
            if (i_id == CDtFaxSendHistory.JOBATTRIBUTE_JHDID) { return new string[] { CDtCabinetItemConstants.FAX_JhdId }; }
            // Year, month and day are cut out of the same date string in getItemValue, at
            // successive offsets.
            if (i_id == HISTORYID_JHDDATE) { return new string[] { CDtCabinetItemConstants.FAX_SendYear, CDtCabinetItemConstants.FAX_SendMonth, CDtCabinetItemConstants.FAX_SendDay }; }
            if (i_id == HISTORYID_SENDTIME) { return new string[] { CDtCabinetItemConstants.FAX_SendTime }; } // StringでSQLにします
            if (i_id == CDtFaxSendHistory.JOBATTRIBUTE_DOCUMENTNAME) { return new string[] { CDtCabinetItemConstants.FAX_DocumentName }; }
            if (i_id == CDtFaxSendHistory.JOBATTRIBUTE_USERNAME) { return new string[] { CDtCabinetItemConstants.FAX_UserName }; }
            if (i_id == CDtFaxSendHistory.JOBATTRIBUTE_PRINTERNAME) { return new string[] { CDtCabinetItemConstants.FAX_PrinterName }; }
            if (i_id == CDtFaxSendHistory.JOBATTRIBUTE_COVERSHEETCOUNT) { return new string[] { CDtCabinetItemConstants.FAX_CoverSheetCount }; }
            if (i_id == CDtFaxSendHistory.JOBATTRIBUTE_DATACOUNT) { return new string[] { CDtCabinetItemConstants.FAX_DataCount }; }
            if (i_id == CDtFaxSendHistory.JOBATTRIBUTE_MACHINENAME) { return new string[] { CDtCabinetItemConstants.FAX_MachineName }; }
            if (i_id == CDtFaxSendHistory.JOBATTRIBUTE_ORIGINALCLIENTJOBID) { return new string[] { CDtCabinetItemConstants.FAX_OriginalClientJobId }; }
            if (i_id == CDtFaxSendHistory.SENDSETTINGS_PREFIXENABLED) { return new string[] { CDtCabinetItemConstants.FAX_SendSettingsPrefixEnabled }; }
            if (i_id == CDtFaxSendHistory.SENDSETTINGS_PREFIX) { return new string[] { CDtCabinetItemConstants.FAX_SendSettingsPrefix }; }
            if (i_id == CDtFaxSendHistory.SENDSETTINGS_TIMETOSENDENABLED) { return new string[] { CDtCabinetItemConstants.FAX_SendSettingsTimeToSendEnabled }; }
            if (i_id == CDtFaxSendHistory.SENDSETTINGS_TIMETOSEND) { return new string[] { CDtCabinetItemConstants.FAX_SendSettingsTimeToSend }; }
            if (i_id == CDtFaxSendHistory.SENDSETTINGS_LINESSELECTION) { return new string[] { CDtCabinetItemConstants.FAX_SendSettingsLineSelection }; }
            if (i_id == CDtFaxSendHistory.SENDSETTINGS_LINENAME) { return new string[] { CDtCabinetItemConstants.FAX_SendSettingsLineName }; }
            if (i_id == CDtFaxSendHistory.COVERSHEETSETTINGS_TYPE) { return new string[] { CDtCabinetItemConstants.FAX_CoverSheetType }; }
            if (i_id == CDtFaxSendHistory.COVERSHEETSETTINGS_NAME) { return new string[] { CDtCabinetItemConstants.FAX_CoverSheetName }; }
            if (i_id == CDtFaxSendHistory.COVERSHEETSETTINGS_ATTENTIONLABELENABLED) { return new string[] { CDtCabinetItemConstants.FAX_CoverSheetAttentionLabelEnabled }; }
            if (i_id == CDtFaxSendHistory.COVERSHEETSETTINGS_ATTENTIONLABEL) { return new string[] { CDtCabinetItemConstants.FAX_CoverSheetAttentionLabel }; }
            if (i_id == CDtFaxSendHistory.COVERSHEETSETTINGS_COMMENT) { return new string[] { CDtCabinetItemConstants.FAX_CoverSheetComment }; }
            if (i_id == CDtFaxSendHistory.COVERSHEETSETTINGS_SENDERNAMEENABLED) { return new string[] { CDtCabinetItemConstants.FAX_CoverSheetSenderNameEnabled }; }
            if (i_id == CDtFaxSendHistory.COVERSHEETSETTINGS_SENDERNAME) { return new string[] { CDtCabinetItemConstants.FAX_CoverSheetSenderName }; }
            if (i_id == CDtFaxSendHistory.COVERSHEETSETTINGS_SENDERNUMBERENABLED) { return new string[] { CDtCabinetItemConstants.FAX_CoverSheetSenderNumberEnabled }; }
            if (i_id == CDtFaxSendHistory.COVERSHEETSETTINGS_SENDERNUMBER) { return new string[] { CDtCabinetItemConstants.FAX_CoverSheetSenderNumber }; }
            if (i_id == CDtFaxSendHistory.COVERSHEETSETTINGS_SENDERCOMPANYENABLED) { return new string[] { CDtCabinetItemConstants.FAX_CoverSheetSenderCompanyEnabled }; }
            if (i_id == CDtFaxSendHistory.COVERSHEETSETTINGS_SENDERCOMPANY) { return new string[] { CDtCabinetItemConstants.FAX_CoverSheetSenderCompany }; }
            if (i_id == CDtFaxSendHistory.COVERSHEETSETTINGS_SENDERDEPARTMENTENABLED) { return new string[] { CDtCabinetItemConstants.FAX_CoverSheetSenderDepartmentEnabled }; }
            if (i_id == CDtFaxSendHistory.COVERSHEETSETTINGS_SENDERDEPARTMENT) { return new string[] { CDtCabinetItemConstants.FAX_CoverSheetSenderDepartment }; }
            if (i_id == CDtFaxSendHistory.COVERSHEETSETTINGS_RECIPIENTNAMEENABLED) { return new string[] { CDtCabinetItemConstants.FAX_CoverSheetRecipientNameEnabled }; }
            if (i_id == CDtFaxSendHistory.COVERSHEETSETTINGS_RECIPIENTNUMBERENABLED) { return new string[] { CDtCabinetItemConstants.FAX_CoverSheetRecipientNumberEnabled }; }
            if (i_id == CDtFaxSendHistory.COVERSHEETSETTINGS_RECIPIENTCOMPANYENABLED) { return new string[] { CDtCabinetItemConstants.FAX_CoverSheetRecipientCompanyEnabled }; }
            if (i_id == CDtFaxSendHistory.COVERSHEETSETTINGS_RECIPIENTDEPARTMENTENABLED) { return new string[] { CDtCabinetItemConstants.FAX_CoverSheetRecipientDepartmentEnabled }; }
            if (i_id == CDtFaxSendHistory.COVERSHEETSETTINGS_LOGOENABLED) { return new string[] { CDtCabinetItemConstants.FAX_CoverSheetLogoEnabled }; }
            if (i_id == CDtFaxSendHistory.COVERSHEETSETTINGS_SIGNENABLED) { return new string[] { CDtCabinetItemConstants.FAX_CoverSheetSignEnabled }; }
            if (i_id == CDtFaxSendHistory.COVERSHEETSETTINGS_TOTALPAGESENABLED) { return new string[] { CDtCabinetItemConstants.FAX_CoverSheetTotalPagesEnabled }; }
            if (i_id == CDtFaxSendHistory.COVERSHEETSETTINGS_TOTALPAGES) { return new string[] { CDtCabinetItemConstants.FAX_CoverSheetTotalPages }; }
            if (i_id == CDtFaxSendHistory.COVERSHEETSETTINGS_TITLEENABLED) { return new string[] { CDtCabinetItemConstants.FAX_CoverSheetTitleEnabled }; }
            if (i_id == CDtFaxSendHistory.COVERSHEETSETTINGS_TITLE) { return new string[] { CDtCabinetItemConstants.FAX_CoverSheetTitle }; }
            if (i_id == CDtFaxSendHistory.SPECIALTRANSMISSIONMODE_PAGELAYOUT) { return new string[] { CDtCabinetItemConstants.FAX_SpecialPageLayout }; }
            if (i_id == CDtFaxSendHistory.SPECIALTRANSMISSIONMODE_PAGEORDER) { return new string[] { CDtCabinetItemConstants.FAX_SpecialPageOrder }; }
            // X and Y come from the cx and cy fields of one SIZE value.
            if (i_id == CDtFaxSendHistory.SPECIALTRANSMISSIONMODE_RESOLUTION) { return new string[] { CDtCabinetItemConstants.FAX_SpecialResolutionX, CDtCabinetItemConstants.FAX_SpecialResolutionY }; }
            if (i_id == CDtFaxSendHistory.RECIPIENT_JOBTRACKINGID) { return new string[] { CDtCabinetItemConstants.FAX_RecipientJobTrackingIdList }; } // StringでSQLにする
            if (i_id == CDtFaxSendHistory.RECIPIENT_PROTOCOL) { return new string[] { CDtCabinetItemConstants.FAX_RecipientProtocolList }; }
            if (i_id == CDtFaxSendHistory.RECIPIENT_NUMBERTYPE) { return new string[] { CDtCabinetItemConstants.FAX_RecipientNumberTypeList }; }
            if (i_id == CDtFaxSendHistory.RECIPIENT_NUMBER) { return new string[] { CDtCabinetItemConstants.FAX_RecipientNumberList }; }
            if (i_id == CDtFaxSendHistory.RECIPIENT_NAME) { return new string[] { CDtCabinetItemConstants.FAX_RecipientNameList }; }
            if (i_id == CDtFaxSendHistory.RECIPIENT_COVERSHEETINDEX) { return new string[] { CDtCabinetItemConstants.FAX_RecipientCoverSheetIndexList }; }
            if (i_id == CDtFaxSendHistory.RECIPIENT_COMPANY) { return new string[] { CDtCabinetItemConstants.FAX_RecipientCompanyList }; }
            if (i_id == CDtFaxSendHistory.RECIPIENT_DEPARTMENT) { return new string[] { CDtCabinetItemConstants.FAX_RecipientDepartmentList }; }
            if (i_id == CDtFaxSendHistory.RECIPIENT_FCODE) { return new string[] { CDtCabinetItemConstants.FAX_RecipientFCodeEnabledList }; }
            if (i_id == CDtFaxSendHistory.RECIPIENT_ISDNSUBADDRESS) { return new string[] { CDtCabinetItemConstants.FAX_RecipientISDNSubAddressList }; }
            // The width and height lists are built from cx and cy of every SIZE in the stored
            // list.
            if (i_id == CDtFaxSendHistory.IMAGE_SIZE) { return new string[] { CDtCabinetItemConstants.FAX_ImageWidthList, CDtCabinetItemConstants.FAX_ImageHeightList }; }
            if (i_id == CDtFaxSendHistory.IMAGE_RESOLUTION) { return new string[] { CDtCabinetItemConstants.FAX_ImageResolutionXList, CDtCabinetItemConstants.FAX_ImageResolutionYList }; }
            if (i_id == CDtFaxSendHistory.IMAGE_ORIENTATION) { return new string[] { CDtCabinetItemConstants.FAX_ImageOrientationList }; }
            if (i_id == CDtFaxSendHistory.IMAGE_SIZETYPE) { return new string[] { CDtCabinetItemConstants.FAX_ImageSizeList }; }

            // Null tells ConvertToItemProperty to skip this key.
            return null; // 対象外
        }

        /// <summary>
        /// Lookup for filters: maps an item name to the history ID it reads, comparing names
        /// case-insensitively. Unlike getDtItemName, it throws NotSupportedException instead of
        /// returning a sentinel. This happens for names whose value is a slice or a field of a
        /// larger value, and for names it does not know.
        /// </summary>
        private static uint getHistoryID(string i_itemName)
        {
            // FAX-ID ：一意
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_JhdId, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.JOBATTRIBUTE_JHDID; }  // String
            
            // FAX-Date（分解型）：一意
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_SendYear, StringComparison.OrdinalIgnoreCase) ||
                i_itemName.Equals(CDtCabinetItemConstants.FAX_SendMonth, StringComparison.OrdinalIgnoreCase) ||
                i_itemName.Equals(CDtCabinetItemConstants.FAX_SendDay, StringComparison.OrdinalIgnoreCase))
            {
                // Year, month and day are slices of one string, so no single history value exists
                // to compare a filter on one of them against; FAX_SendTime is the date item that
                // filters can use.
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "NotSupport:[{0}]", i_itemName));
            }

            // FAX-Date（連結型）：一意
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_SendTime, StringComparison.OrdinalIgnoreCase)) { return HISTORYID_SENDTIME; }  // DateTime

            // ジョブに関する情報（文書）
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_DocumentName, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.JOBATTRIBUTE_DOCUMENTNAME; }  // String
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_UserName, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.JOBATTRIBUTE_USERNAME; }  // String
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_PrinterName, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.JOBATTRIBUTE_PRINTERNAME; }  // String
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_CoverSheetCount, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.JOBATTRIBUTE_COVERSHEETCOUNT; }  // Long
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_DataCount, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.JOBATTRIBUTE_DATACOUNT; }  // Long
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_MachineName, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.JOBATTRIBUTE_MACHINENAME; }  // String
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_OriginalClientJobId, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.JOBATTRIBUTE_ORIGINALCLIENTJOBID; }  // String

            // 送信設定に関する情報
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_SendSettingsPrefixEnabled, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.SENDSETTINGS_PREFIXENABLED; }  // bool
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_SendSettingsPrefix, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.SENDSETTINGS_PREFIX; }  // String
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_SendSettingsTimeToSendEnabled, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.SENDSETTINGS_TIMETOSENDENABLED; }  // bool
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_SendSettingsTimeToSend, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.SENDSETTINGS_TIMETOSEND; }  // String
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_SendSettingsLineSelection, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.SENDSETTINGS_LINESSELECTION; }  // String
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_SendSettingsLineName, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.SENDSETTINGS_LINENAME; }  // String

            // 表紙に関する情報
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_CoverSheetType, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.COVERSHEETSETTINGS_TYPE; }  // String
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_CoverSheetName, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.COVERSHEETSETTINGS_NAME; }  // String
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_CoverSheetAttentionLabelEnabled, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.COVERSHEETSETTINGS_ATTENTIONLABELENABLED; }  // bool
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_CoverSheetAttentionLabel, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.COVERSHEETSETTINGS_ATTENTIONLABEL; }  // String
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_CoverSheetComment, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.COVERSHEETSETTINGS_COMMENT; }  // String
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_CoverSheetSenderNameEnabled, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.COVERSHEETSETTINGS_SENDERNAMEENABLED; }  // bool
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_CoverSheetSenderName, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.COVERSHEETSETTINGS_SENDERNAME; }  // String
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_CoverSheetSenderNumberEnabled, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.COVERSHEETSETTINGS_SENDERNUMBERENABLED; }  // bool
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_CoverSheetSenderNumber, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.COVERSHEETSETTINGS_SENDERNUMBER; }  // String
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_CoverSheetSenderCompanyEnabled, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.COVERSHEETSETTINGS_SENDERCOMPANYENABLED; }  // bool
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_CoverSheetSenderCompany, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.COVERSHEETSETTINGS_SENDERCOMPANY; }  // String
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_CoverSheetSenderDepartmentEnabled, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.COVERSHEETSETTINGS_SENDERDEPARTMENTENABLED; }  // bool
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_CoverSheetSenderDepartment, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.COVERSHEETSETTINGS_SENDERDEPARTMENT; }  // String
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_CoverSheetRecipientNameEnabled, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.COVERSHEETSETTINGS_RECIPIENTNAMEENABLED; }  // bool
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_CoverSheetRecipientNumberEnabled, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.COVERSHEETSETTINGS_RECIPIENTNUMBERENABLED; }  // bool
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_CoverSheetRecipientCompanyEnabled, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.COVERSHEETSETTINGS_RECIPIENTCOMPANYENABLED; }  // bool
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_CoverSheetRecipientDepartmentEnabled, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.COVERSHEETSETTINGS_RECIPIENTDEPARTMENTENABLED; }  // bool
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_CoverSheetLogoEnabled, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.COVERSHEETSETTINGS_LOGOENABLED; }  // bool
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_CoverSheetSignEnabled, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.COVERSHEETSETTINGS_SIGNENABLED; }  // bool
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_CoverSheetTotalPagesEnabled, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.COVERSHEETSETTINGS_TOTALPAGESENABLED; }  // bool
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_CoverSheetTotalPages, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.COVERSHEETSETTINGS_TOTALPAGES; }  // String
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_CoverSheetTitleEnabled, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.COVERSHEETSETTINGS_TITLEENABLED; }  // bool
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_CoverSheetTitle, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.COVERSHEETSETTINGS_TITLE; }  // String

            // その他の設定に関する情報
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_SpecialPageLayout, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.SPECIALTRANSMISSIONMODE_PAGELAYOUT; }  // String
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_SpecialPageOrder, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.SPECIALTRANSMISSIONMODE_PAGEORDER; }  // String
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_SpecialResolutionX, StringComparison.OrdinalIgnoreCase) ||
                i_itemName.Equals(CDtCabinetItemConstants.FAX_SpecialResolutionY, StringComparison.OrdinalIgnoreCase))
            {
                // Resolution X and Y share one SIZE value, so neither is accepted as a filter.
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "NotSupport:[{0}]", i_itemName)); // 対送付先情報
            }

            // 送付先に関する情報
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_RecipientJobTrackingIdList, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.RECIPIENT_JOBTRACKINGID; }  // IList<String>
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_RecipientProtocolList, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.RECIPIENT_PROTOCOL; }  // IList<Long>
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_RecipientNumberTypeList, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.RECIPIENT_NUMBERTYPE; }  // IList<Long>
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_RecipientNumberList, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.RECIPIENT_NUMBER; }  // IList<String>
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_RecipientNameList, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.RECIPIENT_NAME; }  // IList<String>
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_RecipientCoverSheetIndexList, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.RECIPIENT_COVERSHEETINDEX; } // IList<String>
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_RecipientCompanyList, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.RECIPIENT_COMPANY; }  // IList<String>
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_RecipientDepartmentList, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.RECIPIENT_DEPARTMENT; }  // IList<String>
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_RecipientFCodeEnabledList, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.RECIPIENT_FCODE; } // IList<String> → IList<bool>
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_RecipientISDNSubAddressList, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.RECIPIENT_ISDNSUBADDRESS; }  // IList<String>

            // 送信ジョブ画像の情報
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_ImageWidthList, StringComparison.OrdinalIgnoreCase) ||
                i_itemName.Equals(CDtCabinetItemConstants.FAX_ImageHeightList, StringComparison.OrdinalIgnoreCase))
            {
                // Width and height come from a list of SIZE values and cannot be filtered on.
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "NotSupport:[{0}]", i_itemName));	// 対象外
            }
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_ImageResolutionXList, StringComparison.OrdinalIgnoreCase) ||
                i_itemName.Equals(CDtCabinetItemConstants.FAX_ImageResolutionYList, StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "NotSupport:[{0}]", i_itemName));	// 対象外
            }
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_ImageOrientationList, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.IMAGE_ORIENTATION; } // IList<Long>
            if (i_itemName.Equals(CDtCabinetItemConstants.FAX_ImageSizeList, StringComparison.OrdinalIgnoreCase)) { return CDtFaxSendHistory.IMAGE_SIZETYPE; }  // IList<Long>

            // Any name not matched above ends here, and the message carries the name into the log.
            throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "NotSupport:[{0}]", i_itemName));	// 対象外
        }
        
        /// <summary>
        /// Converts the value stored under i_id into the value for one cabinet item. Keys that need
        /// conversion are handled one by one, and any other key returns the stored object
        /// unchanged. Format, cast and overflow failures are logged and give null, while a missing
        /// key throws ArgumentException, which ConvertToItemProperty catches per item.
        /// </summary>
        private static object getItemValue(CDtFaxSendHistory i_jobHistory, uint i_id, string i_itemKey)
        {
            // ConvertToItemProperty passes keys read from this same dictionary, so the check
            // always passes for that caller.
            if (i_jobHistory == null || i_jobHistory.Properties.ContainsKey(i_id) == false)
            {
                throw new ArgumentException("illegal key specified at convert.");
            }

            try
            {
                // The date string is split by fixed lengths from CDtCabinetItemConstants: the year
                // starts at offset 0, the month right after it, and the day after both. With
                // lengths 4, 2 and 2 the offsets are 0, 4 and 6. A string that is too short makes
                // Substring throw ArgumentOutOfRangeException, an ArgumentException that
                // ConvertToItemProperty catches, while non-digit text gives FormatException and
                // null.
                if (i_itemKey == CDtCabinetItemConstants.FAX_SendYear) { return Convert.ToInt64(((string)i_jobHistory.Properties[i_id]).Substring(0, CDtCabinetItemConstants.FAX_SendYear_LEN), CultureInfo.InvariantCulture); }
                if (i_itemKey == CDtCabinetItemConstants.FAX_SendMonth) { return Convert.ToInt64(((string)i_jobHistory.Properties[i_id]).Substring(CDtCabinetItemConstants.FAX_SendYear_LEN, CDtCabinetItemConstants.FAX_SendMonth_LEN), CultureInfo.InvariantCulture); }
                if (i_itemKey == CDtCabinetItemConstants.FAX_SendDay) { return Convert.ToInt64(((string)i_jobHistory.Properties[i_id]).Substring(CDtCabinetItemConstants.FAX_SendYear_LEN + CDtCabinetItemConstants.FAX_SendMonth_LEN, CDtCabinetItemConstants.FAX_SendDay_LEN), CultureInfo.InvariantCulture); }
                // ToUniversalTime depends on the value's Kind: Local and Unspecified values are
                // shifted by the machine's offset, and Utc values are left as they are.
                if (i_itemKey == CDtCabinetItemConstants.FAX_SendTime) { return ((DateTime)i_jobHistory.Properties[i_id]).ToUniversalTime(); } // デバイス受け取りから、UTC決め打ち
                // Same in-place normalisation as in ConvertToJobInfo, but through new Guid, so an
                // entry that cannot be parsed throws FormatException and the whole item becomes
                // null instead of keeping the raw list.
                if (i_itemKey == CDtCabinetItemConstants.FAX_RecipientJobTrackingIdList)
                {
                    // GUID文字列にハイフンを統一
                    IList<string> guidList = i_jobHistory.Properties[i_id] as IList<string>;
                    if (guidList != null)
                    {
                        foreach (int index in Enumerable.Range(0, guidList.Count))
                        {
                            // "D"（ハイフン付き）フォーマット文字列にして戻します。
                            // C6100 iMAGEPRESS GP 固有の制御
                            // 以下のバージョンではGUID文字列ではなく、
                            // "00000000-0000-0000-0000-674572FF7818"
                            // というように9文字目以降に枝番が採番されてジョブID（この場合は674572FF7818）が表現されているので注意が必要
                            //   1.01.0.3
                            //   1.01.0.2
                            //   1.04.0.1
                            //   1.06.0.1
                            Guid guid = new Guid(guidList[index]);
                            guidList[index] = guid.ToString("D");
                        }
                    }
                    // The returned list is the record's own list, now holding hyphenated strings.
                    // A value that is not a string list gives null.
                    return guidList;
                }
                // Convert.ToInt64 turns the cx field into a long. A stored value that is not a
                // SIZE makes the cast throw InvalidCastException, and the item becomes null.
                if (i_itemKey == CDtCabinetItemConstants.FAX_SpecialResolutionX) { return Convert.ToInt64(((SIZE)i_jobHistory.Properties[i_id]).cx); } // cyは解像度Yにマッピング
                if (i_itemKey == CDtCabinetItemConstants.FAX_SpecialResolutionY) { return Convert.ToInt64(((SIZE)i_jobHistory.Properties[i_id]).cy); }

                // Each entry becomes true when it is non-empty, so ["", "12"] turns into [false,
                // true]. A missing or wrong-typed list yields an empty list, not null.
                if (i_itemKey == CDtCabinetItemConstants.FAX_RecipientFCodeEnabledList)
                {
                    // 変換処理
                    IList<bool> boolList = new Collection<bool>();

                    IList<string> stringList = i_jobHistory.Properties[i_id] as IList<string>;
                    if (stringList != null)
                    {
                        foreach (string value in stringList)
                        {
                            boolList.Add(string.IsNullOrEmpty(value) == false);	// 空文字以外の場合はfCode登録ありと判定する
                        }
                    }

                    return boolList;
                }
                // The width list takes cx of every SIZE in order. The next three blocks follow the
                // same pattern with cy, cx and cy, and each returns an empty list when the stored
                // value is not a SIZE list.
                if (i_itemKey == CDtCabinetItemConstants.FAX_ImageWidthList)
                {
                    // 変換処理
                    IList<long> longList = new Collection<long>();

                    IList<SIZE> sizeList = i_jobHistory.Properties[i_id] as IList<SIZE>;
                    if (sizeList != null)
                    {
                        foreach (SIZE size in sizeList)
                        {
                            longList.Add(Convert.ToInt64(size.cx));
                        }
                    }

                    return longList;
                }
                if (i_itemKey == CDtCabinetItemConstants.FAX_ImageHeightList)
                {
                    // 変換処理
                    IList<long> longList = new Collection<long>();

                    IList<SIZE> sizeList = i_jobHistory.Properties[i_id] as IList<SIZE>;
                    if (sizeList != null)
                    {
                        foreach (SIZE size in sizeList)
                        {
                            longList.Add(Convert.ToInt64(size.cy));
                        }
                    }

                    return longList;
                }
                if (i_itemKey == CDtCabinetItemConstants.FAX_ImageResolutionXList)
                {
                    // 変換処理
                    IList<long> longList = new Collection<long>();

                    IList<SIZE> sizeList = i_jobHistory.Properties[i_id] as IList<SIZE>;
                    if (sizeList != null)
                    {
                        foreach (SIZE size in sizeList)
                        {
                            longList.Add(Convert.ToInt64(size.cx));
                        }
                    }

                    return longList;
                }
                if (i_itemKey == CDtCabinetItemConstants.FAX_ImageResolutionYList)
                {
                    // 変換処理
                    IList<long> longList = new Collection<long>();

                    IList<SIZE> sizeList = i_jobHistory.Properties[i_id] as IList<SIZE>;
                    if (sizeList != null)
                    {
                        foreach (SIZE size in sizeList)
                        {
                            longList.Add(Convert.ToInt64(size.cy));
                        }
                    }

                    return longList;
                }
                // Bytes 0 to 15 and 32 to 47 of the client job ID are read as ASCII text and
                // joined into one 32-character string, which new Guid parses as hex digits without
                // hyphens; bytes 16 to 31 are not read. The result is returned in hyphenated form.
                // Non-hex text gives FormatException and null, and a byte array shorter than 48
                // makes GetString throw ArgumentOutOfRangeException, which reaches
                // ConvertToItemProperty's catch.
                if (i_itemKey == CDtCabinetItemConstants.FAX_OriginalClientJobId)
                {
                    // 接続型　B/C/fX用
                    CLIENTJOBID ClientJob = (CLIENTJOBID)i_jobHistory.Properties[i_id];
                    string firstS = Encoding.ASCII.GetString(ClientJob.jobInfo, 0, 16);
                    string lastS = Encoding.ASCII.GetString(ClientJob.jobInfo, 32, 16);
                    Guid guid = new Guid(firstS + lastS);
                    return guid.ToString("D");
                }
            }
            catch (FormatException ex)
            {
                // The exception and the key are both logged so that the failing item can be found;
                // returning null lets the rest of the record convert.
                CDtImporterConstants.Logger.LogErrorException(ex);
                CDtImporterConstants.Logger.LogWarning("i_id=[{0}], i_itemKey=[{1}]", i_id.ToString(CultureInfo.InvariantCulture), i_itemKey);
                return null;
            }
            catch (InvalidCastException ex)
            {
                CDtImporterConstants.Logger.LogErrorException(ex);
                CDtImporterConstants.Logger.LogWarning("i_id=[{0}], i_itemKey=[{1}]", i_id.ToString(CultureInfo.InvariantCulture), i_itemKey);
                return null;
            }
            catch (OverflowException ex)
            {
                CDtImporterConstants.Logger.LogErrorException(ex);
                CDtImporterConstants.Logger.LogWarning("i_id=[{0}], i_itemKey=[{1}]", i_id.ToString(CultureInfo.InvariantCulture), i_itemKey);
                return null;
            }

            // Keys with no conversion above, such as the document name or the recipient number
            // list, are returned exactly as stored.
            return i_jobHistory.Properties[i_id];
        }

        /// <summary>
        /// Decides whether one filter value matches one history value for a given item name. Some
        /// items have their own comparison, and all others are treated as strings compared
        /// case-insensitively. Format, cast and overflow failures are logged and do not set a
        /// match, while the NotSupportedException thrown for items that cannot be filtered
        /// propagates to the caller.
        /// </summary>
        private static bool compareValue(string i_itemKey, object i_itemValue, object i_historyValue)
        {
            bool ret = false;
            // A null or empty item name never matches.
            if (string.IsNullOrEmpty(i_itemKey))
            {
                return ret;
            }

            try
            {
                // These refusals, and the ones below for special resolution and image lists,
                // repeat the items that getHistoryID already rejects.
                if (i_itemKey == CDtCabinetItemConstants.FAX_SendYear) { throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "NotSupport:[{0}]", i_itemKey)); }
                if (i_itemKey == CDtCabinetItemConstants.FAX_SendMonth) { throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "NotSupport:[{0}]", i_itemKey)); }
                if (i_itemKey == CDtCabinetItemConstants.FAX_SendDay) { throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "NotSupport:[{0}]", i_itemKey)); }
                if (i_itemKey == CDtCabinetItemConstants.FAX_SendTime)
                {
                    // Both sides are converted to UTC before comparing, and a filter equal to
                    // DateTime.MinValue never matches. The filter value may be a DateTime or text
                    // that parses as one, and the history value must be a boxed DateTime;
                    // anything else fails the conversion, which is logged, and false is returned.
                    DateTime itemValue = Convert.ToDateTime(i_itemValue, CultureInfo.InvariantCulture).ToUniversalTime();
                    DateTime histValue = ((DateTime)i_historyValue).ToUniversalTime();
                    // DateTime equality is exact to the tick, so a filter given in whole seconds
                    // matches only a history value with no sub-second part.
                    if (itemValue.CompareTo(DateTime.MinValue) != 0 && itemValue.CompareTo(histValue) == 0)
                    {
                        ret = true;
                    }
                }
                else if (i_itemKey == CDtCabinetItemConstants.FAX_RecipientJobTrackingIdList)
                {
                    // GUID文字列にハイフンを統一
                    string itemValue = new Guid((string)i_itemValue).ToString("D");
                    // A filter that is not a string throws InvalidCastException, and a malformed
                    // one throws FormatException; both give false. Both sides are put in
                    // hyphenated form, so a filter without hyphens and in upper case matches the
                    // same GUID stored with hyphens in lower case.
                    IList<string> histValues = i_historyValue as IList<string>;
                    if (histValues != null)
                    {
                        foreach (int index in Enumerable.Range(0, histValues.Count))
                        {
                            // "D"（ハイフン付き）フォーマット文字列にして戻します。
                            // C6100 iMAGEPRESS GP 固有の制御
                            // 以下のバージョンではGUID文字列ではなく、
                            // "00000000-0000-0000-0000-674572FF7818"
                            // というように9文字目以降に枝番が採番されてジョブID（この場合は674572FF7818）が表現されているので注意が必要
                            //   1.01.0.3
                            //   1.01.0.2
                            //   1.04.0.1
                            //   1.06.0.1
                            string histValue = new Guid(histValues[index]).ToString("D");

                            // The loop has no break; once ret is true, later entries cannot reset
                            // it.
                            if (itemValue.Equals(histValue, StringComparison.OrdinalIgnoreCase))
                            {
                                ret = true;
                            }
                        }
                    }
                }
                else if (i_itemKey == CDtCabinetItemConstants.FAX_SpecialResolutionX) { throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "NotSupport:[{0}]", i_itemKey)); }
                else if (i_itemKey == CDtCabinetItemConstants.FAX_SpecialResolutionY) { throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "NotSupport:[{0}]", i_itemKey)); }
                else if (i_itemKey == CDtCabinetItemConstants.FAX_RecipientFCodeEnabledList)
                {
                    // Convert.ToBoolean accepts a bool, or the text "True" or "False" in any case;
                    // other text throws FormatException and the result is false.
                    bool itemValue = Convert.ToBoolean(i_itemValue, CultureInfo.InvariantCulture);

                    // 変換処理
                    IList<bool> boolList = new Collection<bool>();
                    IList<string> histValues = i_historyValue as IList<string>;
                    if (histValues != null)
                    {
                        foreach (string value in histValues)
                        {
                            boolList.Add(string.IsNullOrEmpty(value) == false);	// 空文字以外の場合はfCode登録ありと判定する
                        }
                    }

                    // Only whether the history list has entries decides the match here. A true
                    // filter matches a non-empty list, and a false filter matches an empty or
                    // missing list.
                    if (boolList != null && boolList.Count > 0)
                    {
                        if (itemValue)
                        {
                            ret = true;
                        }
                    }
                    else
                    {
                        if (itemValue == false)
                        {
                            ret = true;
                        }
                    }
                }
                else if (i_itemKey == CDtCabinetItemConstants.FAX_ImageWidthList)
                {
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "NotSupport:[{0}]", i_itemKey));
                }
                else if (i_itemKey == CDtCabinetItemConstants.FAX_ImageHeightList)
                {
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "NotSupport:[{0}]", i_itemKey));
                }
                else if (i_itemKey == CDtCabinetItemConstants.FAX_ImageResolutionXList)
                {
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "NotSupport:[{0}]", i_itemKey));
                }
                else if (i_itemKey == CDtCabinetItemConstants.FAX_ImageResolutionYList)
                {
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "NotSupport:[{0}]", i_itemKey));
                }
                else if (i_itemKey == CDtCabinetItemConstants.FAX_OriginalClientJobId)
                {
                    // 接続型　B/C/fX用
                    CLIENTJOBID ClientJob = (CLIENTJOBID)i_historyValue;
                    // Same byte assembly as in getItemValue. Both GUIDs are formatted in
                    // hyphenated form and compared ignoring case, so a filter written with or
                    // without hyphens matches.
                    string firstS = Encoding.ASCII.GetString(ClientJob.jobInfo, 0, 16);
                    string lastS = Encoding.ASCII.GetString(ClientJob.jobInfo, 32, 16);
                    Guid guid1 = new Guid((string)i_itemValue);
                    Guid guid2 = new Guid(firstS + lastS);
                    if (guid1.ToString("D").Equals(guid2.ToString("D"), StringComparison.OrdinalIgnoreCase))
                    {
                        ret = true;
                    }
                }
                else
                {
                    // 文字列型の場合
                    if (((string)i_itemValue).Equals((string)i_historyValue, StringComparison.OrdinalIgnoreCase))
                    {
                        // Items not special-cased above, such as the JHD ID or the document name,
                        // are compared here. Both values must be strings, since any other type
                        // makes the cast throw InvalidCastException and gives false. "ABC" and
                        // "abc" count as equal.
                        ret = true;
                    }
                }
            }
            catch (FormatException ex)
            {
                // Each catch logs the exception and then the inputs and falls through to the
                // return. ret stays false unless the tracking ID loop had already set it before
                // the failure.
                CDtImporterConstants.Logger.LogErrorException(ex);
                CDtImporterConstants.Logger.LogWarning("i_itemKey=[{0}], i_itemValue=[{1}], i_historyValue=[{2}]", i_itemKey, i_itemValue.ToString(), i_historyValue.ToString());
            }
            catch (InvalidCastException ex)
            {
                CDtImporterConstants.Logger.LogErrorException(ex);
                CDtImporterConstants.Logger.LogWarning("i_itemKey=[{0}], i_itemValue=[{1}], i_historyValue=[{2}]", i_itemKey, i_itemValue.ToString(), i_historyValue.ToString());
            }
            catch (OverflowException ex)
            {
                CDtImporterConstants.Logger.LogErrorException(ex);
                CDtImporterConstants.Logger.LogWarning("i_itemKey=[{0}], i_itemValue=[{1}], i_historyValue=[{2}]", i_itemKey, i_itemValue.ToString(), i_historyValue.ToString());
            }
            // This single return serves both the normal path and all three catches.
            return ret;
        }
        #endregion
    }
}
