/*
 * Builders turn a dictionary of CPCA attributes, keyed by UInt16 ID, into a CDtPrintLog or
 * CDtFaxLog and write it to the tracer. A caller sets the attributes and supported fields, then
 * calls Build. Build creates the log, runs every converter in the subclass's List to fill
 * m_objects keyed by property name, and lets SetProperties copy those values into the log's
 * properties. Each subclass builds its List once on first read and caches it. Optional converters
 * join the List only when their attribute ID is in the supported fields. When both variants of a
 * value were parsed, SetProperties uses the "2" variant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Globalization;
using Selnevel.elroVo.CPCA.Common;
using Selnevel.elroVo.CPCA.Common.Attribute;

namespace Selnevel.elroVo.JobManager.Trace
{
    /// <summary>
    /// LogBuilder base class
    /// </summary>
    abstract class CDtLogBuilderBase
    {
        /// <summary>
        /// m_attributes
        /// </summary>
        protected IDictionary<UInt16, CpcaAttribute> m_attributes;

        /// <summary>
        /// Parsed values by property name
        /// </summary>
        protected IDictionary<string, object> m_objects;

        /// <summary>
        /// Supported attributes list
        /// </summary>
        protected IList<UInt16> m_supportedFields;

        /// <summary>
        /// List
        /// </summary>
        /// <value>
        /// The list.
        /// </value>
        protected abstract IList<CDtPropertyConverterPair> List
        {
            // Pairs of property name and converter run by ParseAttributes; order matters because
            // the first pair with a given name wins.
            get;
        }

        /// <summary>
        /// Sets the attributes.
        /// </summary>
        /// <param name="i_attributes">The i_attributes.</param>
        public void SetAttributes(IDictionary<UInt16, CpcaAttribute> i_attributes)
        {
            // Only the reference is stored; every converter receives this same dictionary in
            // ParseAttributes, so it must be set before Build.
            m_attributes = i_attributes;
        }

        /// <summary>
        /// Set supported attributes.
        /// </summary>
        /// <param name="i_supportedFields">Supported attributes.</param>
        public void SetSupportedFields(IList<UInt16> i_supportedFields)
        {
            // Must be set before the first read of List, because subclasses cache the list then;
            // setting it afterwards leaves the cached list unchanged.
            m_supportedFields = i_supportedFields;
        }
        /// <summary>
        /// Builds this instance.
        /// </summary>
        /// <returns>this instance</returns>
        public CDtLogBase Build()
        {
            // The order is required: SetProperties indexes m_objects, which exists only after
            // ParseAttributes has run.
            var log = CreateLog();

            // m_objects is replaced on every Build, so values from an earlier build never leak
            // into the next log.
            m_objects = this.ParseAttributes();

            SetProperties(log);

            return log;
        }

        /// <summary>
        /// Creates the log.
        /// </summary>
        /// <returns>this instance</returns>
        protected abstract CDtLogBase CreateLog();

        /// <summary>
        /// Sets the properties.
        /// </summary>
        /// <param name="log">The log.</param>
        protected abstract void SetProperties(CDtLogBase log);

        /// <summary>
        /// Parses the attributes.
        /// </summary>
        /// <returns>List of type string, object</returns>
        protected IDictionary<string, object> ParseAttributes()
        {
            // The result maps each PropName to whatever its converter returned, which may be a
            // boxed number, a string, a converter object or null.
            IDictionary<string, object> dic = new Dictionary<string, object>();

            foreach (CDtPropertyConverterPair converterPair in this.List)
            {
                // The cached converters are reused across builds, so each one is handed the
                // current attributes right before Value is read.
                converterPair.Converter.SetAttributes(m_attributes);
                try
                {
                    // Only ArgumentNullException is caught below; the pair is then skipped and its
                    // name is absent from the dictionary, and any other exception leaves Build.
                    object val = converterPair.Converter.Value();
                    // Null or empty names are dropped, and for a duplicate name the first value is
                    // kept, so a supported ID listed twice still yields one entry.
                    if (!string.IsNullOrEmpty(converterPair.PropName) && !(dic.ContainsKey(converterPair.PropName)))
                   {
                        dic.Add(converterPair.PropName, val);
                    }
                }
                catch (ArgumentNullException)
                {
                    // Logged at level 2 with the property name of the skipped pair.
                    CDtTracerConstants.Logger.LogComment(2, "ParseAttributes Failed. [PropName:{0}]",
                        (converterPair != null ? converterPair.PropName : "null"));
                }
            }

            return dic;
        }
    };

    /// <summary>
    /// PrintLog Builder class
    /// </summary>
    class CDtPrintLogBuilder : CDtLogBuilderBase
    {
        /// <summary>
        /// List of Print log
        /// </summary>
        private IList<CDtPropertyConverterPair> m_printAttrList;

        /// <summary>
        /// List
        /// </summary>
        /// <value>
        /// The list.
        /// </value>
        protected override IList<CDtPropertyConverterPair> List
        {
            get
            {
                // The list is built once; later reads return the same instances regardless of any
                // new supported fields.
                if (m_printAttrList != null)
                {
                    return this.m_printAttrList;
                }
                // These six pairs are always present; SetProperties indexes all of them except
                // CDtLogJobName... directly, and CDtLogJobName is read with as.
                m_printAttrList = new List<CDtPropertyConverterPair>();

                // add CDtLogClientJobId
                m_printAttrList.Add(new CDtPropertyConverterPair("CDtLogClientJobId", new CDtLogClientJobId()));
                // add CDtLogJobName
                m_printAttrList.Add(new CDtPropertyConverterPair("CDtLogJobName", new CDtLogJobName()));
                // add CDtLogJobOwner
                m_printAttrList.Add(new CDtPropertyConverterPair("CDtLogJobOwner", new CDtLogJobOwner()));
                // add CDtLogJobSubmissionTimeOnClient
                m_printAttrList.Add(new CDtPropertyConverterPair("CDtLogJobSubmissionTimeOnClient", new CDtLogJobSubmissionTimeOnClient()));
                // add CDtLogJobTimeAtCompleted
                m_printAttrList.Add(new CDtPropertyConverterPair("CDtLogJobTimeAtCompleted", new CDtLogJobTimeAtCompleted()));
                // add CDtLogJobIdNumberOnClient
                m_printAttrList.Add(new CDtPropertyConverterPair("CDtLogJobIdNumberOnClient", new CDtLogJobIdNumberOnClient()));
                // if m_supportedFields is not empty
                if (m_supportedFields != null && m_supportedFields.Count > 0)
                {
                    // loop m_supportedFields
                    foreach (UInt16 attrId in m_supportedFields)
                    {
                        // add CDtLogCompleteState
                        if (attrId == CpcaAtt06004_JobCompleteState.ID)
                        {
                            // Each optional pair is added only when its attribute ID appears in
                            // m_supportedFields; SetProperties checks ContainsKey before using it.
                            m_printAttrList.Add(new CDtPropertyConverterPair("CDtLogCompleteState", new CDtLogCompleteState()));
                        }
                        // add CDtLogCompleteState2
                        if (attrId == CpcaAtt06022_JobCompleteState2.ID)
                        {
                            m_printAttrList.Add(new CDtPropertyConverterPair("CDtLogCompleteState2", new CDtLogCompleteState2()));
                        }
                        // add CDtLogJobDetailName
                        if (attrId == CpcaAtt00279_JobDetailName.ID)
                        {
                            m_printAttrList.Add(new CDtPropertyConverterPair("CDtLogJobDetailName", new CDtLogJobDetailName()));

                        }
                        // add CDtLogJobDetailName2
                        if (attrId == CpcaAtt00358_JobDetailName2.ID)
                        {
                            m_printAttrList.Add(new CDtPropertyConverterPair("CDtLogJobDetailName2", new CDtLogJobDetailName2()));
                        }
                    }
                }

                return this.m_printAttrList;
            }
        }

        /// <summary>
        /// Creates the log.
        /// </summary>
        /// <returns>return object of type CDtPrintLog</returns>
        protected override CDtLogBase CreateLog()
        {
            return new CDtPrintLog();
        }

        /// <summary>
        /// Sets the properties.
        /// </summary>
        /// <param name="i_log">The i_log.</param>
        protected override void SetProperties(CDtLogBase i_log)
        {
            // CreateLog in this class returns a CDtPrintLog, so the cast yields that instance.
            var printLog = i_log as CDtPrintLog;

            // Set value to WindowsJobID, MachineName, PrintClient from m_objects
            CDtLogClientJobId clientjobId = this.m_objects["CDtLogClientJobId"] as CDtLogClientJobId;
            // CDtLogClientJobId.Value catches its own parse errors and returns an object whose
            // fields keep their defaults after a failure.
            printLog.WindowsJobID = clientjobId.WindowsJobID;
            printLog.MachineName = clientjobId.MachineName;
            printLog.PrintClient = clientjobId.PrintClient;

            // Set value to JobOwner JobSubmissionTimeOnClient JobTimeAtCompleted Status JobIdNumberOnClient from m_objects
            printLog.JobOwner = this.m_objects["CDtLogJobOwner"] as string;
            // Unboxing casts need the stored value to be a DateTime; the time converters return
            // default(DateTime) when the attribute throws InvalidOperationException.
            printLog.JobSubmissionTimeOnClient = (DateTime)this.m_objects["CDtLogJobSubmissionTimeOnClient"];
            printLog.JobTimeAtCompleted = (DateTime)this.m_objects["CDtLogJobTimeAtCompleted"];
            // CompleteState2 takes priority over CompleteState; if neither ID was supported,
            // Status keeps its default of 0.
            if (m_objects.ContainsKey("CDtLogCompleteState2"))
            {
                // Unboxing to byte works only when the boxed value is exactly a byte.
                printLog.Status = (byte)m_objects["CDtLogCompleteState2"];
            }
            else if (m_objects.ContainsKey("CDtLogCompleteState"))
            {
                printLog.Status = (byte)m_objects["CDtLogCompleteState"];
            }
            // Convert.ToUInt32 accepts whichever boxed integer type the converter returned and
            // converts it with overflow checking.
            printLog.JobIdNumberOnClient = Convert.ToUInt32(this.m_objects["CDtLogJobIdNumberOnClient"], CultureInfo.InvariantCulture);

            // Set value to JobName
            string jobname = null;
            string jobdetailname = null;
            jobname = this.m_objects["CDtLogJobName"] as string;
            // Detail name 2 takes priority over the first detail name, mirroring the status choice
            // above.
            if (m_objects.ContainsKey("CDtLogJobDetailName2"))
            {
                jobdetailname = this.m_objects["CDtLogJobDetailName2"] as string;
            }
            else if (m_objects.ContainsKey("CDtLogJobDetailName"))
            {
                jobdetailname = this.m_objects["CDtLogJobDetailName"] as string;
            }

            // The detail name replaces the job name only when it contains it, by ordinal
            // comparison; for example, job name "report.pdf" with detail "C:\docs\report.pdf"
            // yields the detail, while detail "other" keeps "report.pdf".
            if ((!string.IsNullOrEmpty(jobname)) && (!string.IsNullOrEmpty(jobdetailname)) && jobdetailname.Contains(jobname))
            {
                printLog.JobName = jobdetailname;
            }
            else
            {
                printLog.JobName = jobname;
            }

            // Both raw names are logged next to the final log text, so the choice made above can
            // be checked in the trace.
            CDtTracerConstants.Logger.LogComment(2, "{0} (JobName=[{1}] / JobDateilName=[{2}])"
                                         , printLog.ToString(), jobname, jobdetailname);
        }
    }

    /// <summary>
    /// Builds a CDtFaxLog the same way the print builder does, with fax-specific converters.
    /// </summary>
    class CDtFaxLogBuilder : CDtLogBuilderBase
    {
        /// <summary>
        /// List of fax log
        /// </summary>
        private IList<CDtPropertyConverterPair> m_faxList;

        /// <summary>
        /// List
        /// </summary>
        /// <value>
        /// The list.
        /// </value>
        protected override IList<CDtPropertyConverterPair> List
        {
            get
            {
                if (m_faxList != null)
                {
                    return this.m_faxList;
                }
                // These seven pairs are always present; the completed-page pairs below depend on
                // the supported fields.
                m_faxList = new List<CDtPropertyConverterPair>();

                // add CDtLogJobName
                m_faxList.Add(new CDtPropertyConverterPair("CDtLogJobName", new CDtLogJobName()));
                // add CDtLogFaxCommTime
                m_faxList.Add(new CDtPropertyConverterPair("CDtLogFaxCommTime", new CDtLogFaxCommTime()));
                // add CDtFaxErrorPages
                m_faxList.Add(new CDtPropertyConverterPair("CDtFaxErrorPages", new CDtFaxErrorPages()));
                // add CDtLogNormalDialData
                m_faxList.Add(new CDtPropertyConverterPair("CDtLogNormalDialData", new CDtLogNormalDialData()));
                // add CDtFaxLogBillingCodes
                m_faxList.Add(new CDtPropertyConverterPair("CDtFaxLogBillingCodes", new CDtFaxLogBillingCodes()));
                // add CDtLogFaxProtocol
                m_faxList.Add(new CDtPropertyConverterPair("CDtLogFaxProtocol", new CDtLogFaxProtocol()));
                // add CDtLogJobIdNumberOnClient
                m_faxList.Add(new CDtPropertyConverterPair("CDtLogJobIdNumberOnClient", new CDtLogJobIdNumberOnClient()));
 
                // if m_supportedFields is not empty
                if (m_supportedFields != null && m_supportedFields.Count > 0)
                {
                    // loop m_supportedFields
                    foreach (UInt16 attrId in m_supportedFields)
                    {
                        // add CDtLogCompletedPages
                        if (attrId == CpcaAtt02024_PagesCompleted.ID)
                        {
                            // Either page-count variant is added only for a supported ID;
                            // SetProperties prefers the second one when both exist.
                            m_faxList.Add(new CDtPropertyConverterPair("CDtLogCompletedPages", new CDtLogCompletedPages()));
                        }
                        // add CDtLogCompletedPages2
                        if (attrId == CpcaAtt00278_PagesCompleted2.ID)
                        {
                            m_faxList.Add(new CDtPropertyConverterPair("CDtLogCompletedPages2", new CDtLogCompletedPages2()));
                        }
                    }
                }
                return this.m_faxList;
            }
        }

        /// <summary>
        /// Creates the log.
        /// </summary>
        /// <returns>CDtFaxLog object</returns>
        protected override CDtLogBase CreateLog()
        {
            return new CDtFaxLog();
        }

        /// <summary>
        /// Sets the properties.
        /// </summary>
        /// <param name="i_log">The i_log.</param>
        protected override void SetProperties(CDtLogBase i_log)
        {
            // CreateLog in this class returns a CDtFaxLog, so the cast yields that instance.
            var faxLog = i_log as CDtFaxLog;

            // Reads with as yield null when the stored value has another type; for instance
            // CDtLogNormalDialData.Value returns string.Empty when there are no entries, so
            // FaxNormalDialData becomes null and ToString prints empty dial data.
            faxLog.JobName = this.m_objects["CDtLogJobName"] as string;
            faxLog.FaxCommTime = this.m_objects["CDtLogFaxCommTime"] as CDtLogFaxCommTime;
            faxLog.FaxErrorPages = this.m_objects["CDtFaxErrorPages"] as CDtFaxErrorPages;
            faxLog.FaxNormalDialData = this.m_objects["CDtLogNormalDialData"] as CDtLogNormalDialData;
            faxLog.BillingCodes = this.m_objects["CDtFaxLogBillingCodes"] as CDtFaxLogBillingCodes;
            // Convert.ToInt64 widens the boxed protocol value regardless of its integer type.
            faxLog.FaxProtocol = Convert.ToInt64(this.m_objects["CDtLogFaxProtocol"], CultureInfo.InvariantCulture);
            faxLog.JobIdNumberOnClient = Convert.ToUInt32(this.m_objects["CDtLogJobIdNumberOnClient"], CultureInfo.InvariantCulture);

            // Set value to CDtFaxLog for m_objects["CDtLogCompletedPages"] or m_objects["CDtLogCompletedPages2"]
            if (m_objects.ContainsKey("CDtLogCompletedPages2"))
            {
                // The second page count wins over the first; with neither supported,
                // FaxCompletedPages keeps its default of 0.
                faxLog.FaxCompletedPages = Convert.ToInt64(this.m_objects["CDtLogCompletedPages2"], CultureInfo.InvariantCulture);
            }
            else if (m_objects.ContainsKey("CDtLogCompletedPages"))
            {
                faxLog.FaxCompletedPages = Convert.ToInt64(this.m_objects["CDtLogCompletedPages"], CultureInfo.InvariantCulture);
            }
            
            // The full fax log text is written to the tracer at level 2.
            CDtTracerConstants.Logger.LogComment(2, "{0}", faxLog.ToString());
        }
    }

    /// <summary>
    /// Class that stores a pair of a PropName and CDtCpcaAttributeConverter
    /// </summary>
    class CDtPropertyConverterPair
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_name">Given name.</param>
        /// <param name="i_converter">Given CDtCpcaAttributeConverter.</param>
        public CDtPropertyConverterPair(string i_name, CDtCpcaAttributeConverter i_converter)
        {
            // PropName is the key that ParseAttributes stores and SetProperties looks up, so the
            // strings must match exactly.
            PropName = i_name;
            Converter = i_converter;
        }

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        /// <value>
        /// The name of the property.
        /// </value>
        public string PropName { get; private set; }

        /// <summary>
        /// Gets the converter.
        /// </summary>
        /// <value>
        /// The converter.
        /// </value>
        public CDtCpcaAttributeConverter Converter { get; private set; }
    }
}
