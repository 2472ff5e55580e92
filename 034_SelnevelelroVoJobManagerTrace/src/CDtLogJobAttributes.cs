using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Selnevel.elroVo.CPCA.Common;
using Selnevel.elroVo.CPCA.Common.Attribute;
using System.Reflection;

namespace Selnevel.elroVo.JobManager.Trace
{
    /// <summary>
    /// For client job id.
    /// </summary>
    class CDtLogClientJobId : CDtCpcaAttributeConverter
    {
        /// <summary>
        /// Gets or sets the windows job ID.
        /// </summary>
        /// <value>
        /// The windows job ID.
        /// </value>
        public Int32 WindowsJobID { get; set; }

        /// <summary>
        /// Gets or sets the print client.
        /// </summary>
        /// <value>
        /// The print client.
        /// </value>
        public string PrintClient { get; set; }

        /// <summary>
        /// Gets or sets the name of the machine.
        /// </summary>
        /// <value>
        /// The name of the machine.
        /// </value>
        public string MachineName { get; set; }

        /// <summary>
        /// Returns a CDtLogClientJobId.
        /// </summary>
        /// <returns>CDtLogClientJobId</returns>
        public override object Value()
        {
            // Attr is given 280 here, matching the attribute type named 00280.
            CpcaAtt00280_ClientJobId cpcaAtt = this.Attr<CpcaAtt00280_ClientJobId>(280);
            CDtLogClientJobId clientjobId = new CDtLogClientJobId();

            try
            {
                // JobInfo is split into fixed ASCII fields: bytes 8–15 hold the job id as hex
                // text, 16–31 the print client, and 32–47 the machine name. Bytes outside these
                // ranges are ignored.
                byte[] sWindowsJobID = new byte[8];
                byte[] sPrintClient = new byte[16];
                byte[] sMachineName = new byte[16];

                // A JobInfo shorter than 48 bytes leaves the rest of the buffers zero, and those
                // zeros are then trimmed away.
                for (int i = 0; i < cpcaAtt.JobInfo.Length; i++)
                {
                    if (i >= 8 && i < 16) { sWindowsJobID[i - 8] = cpcaAtt.JobInfo[i]; }
                    if (i >= 16 && i < 32) { sPrintClient[i - 16] = cpcaAtt.JobInfo[i]; }
                    if (i >= 32 && i < 48) { sMachineName[i - 32] = cpcaAtt.JobInfo[i]; }
                }

                // Trailing NULs are removed before parsing. For example, "0000001A" followed by
                // padding parses as 26.
                string tsWindowsJobID = Encoding.ASCII.GetString(sWindowsJobID).TrimEnd('\0');
                // This parse runs before the strings are set, so invalid hex text leaves
                // PrintClient and MachineName null.
                clientjobId.WindowsJobID = Int32.Parse(tsWindowsJobID, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                clientjobId.PrintClient = Encoding.ASCII.GetString(sPrintClient).TrimEnd('\0');
                clientjobId.MachineName = Encoding.ASCII.GetString(sMachineName).TrimEnd('\0');
            }
            catch (Exception eobj)
            {
                // Every failure is logged and swallowed, so a partly filled object is still
                // returned and the builder's direct field reads do not throw.
                CDtTracerConstants.Logger.LogComment(2, "Failed to handle ClientJobId. [{0}] at {1}", eobj.Message,
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            return clientjobId;
        }
    }

    /// <summary>
    /// For Pages completed.
    /// </summary>
    class CDtLogCompletedPages : CDtCpcaAttributeConverter
    {
        /// <summary>
        /// Returns an unsigned short value.
        /// </summary>
        /// <returns>unsigned short value</returns>
        public override object Value()
        {
            // The builder widens this value with Convert.ToInt64, so the width of the returned
            // integer does not matter.
            return this.Attr<CpcaAtt02024_PagesCompleted>(2024).Value;
        }
    }

    /// <summary>
    /// For Pages completed.
    /// </summary>
    class CDtLogCompletedPages2 : CDtCpcaAttributeConverter
    {
        /// <summary>
        /// Returns a Uint value.
        /// </summary>
        /// <returns>Uint value</returns>
        public override object Value()
        {
            return this.Attr<CpcaAtt00278_PagesCompleted2>(0x116).Value;
        }
    }

    /// <summary>
    /// For Complete State.
    /// </summary>
    class CDtLogCompleteState : CDtCpcaAttributeConverter
    {
        /// <summary>
        /// Returns a byte value.
        /// </summary>
        /// <returns>byte value</returns>
        public override object Value()
        {
            return this.Attr<CpcaAtt06004_JobCompleteState>(6004).Value;
        }
    }

    /// <summary>
    /// For Complete State 2.
    /// </summary>
    class CDtLogCompleteState2 : CDtCpcaAttributeConverter
    {
        /// <summary>
        /// Returns a byte value.
        /// </summary>
        /// <returns>byte value</returns>
        public override object Value()
        {
            // The print builder unboxes this with a byte cast, so State must stay a byte.
            return this.Attr<CpcaAtt06022_JobCompleteState2>(6022).State;
        }
    }

    /// <summary>
    /// For Fax. 
    /// </summary>
    class CDtLogFaxCommTime : CDtCpcaAttributeConverter
    {
        /// <summary>
        /// Gets or sets the start time.
        /// </summary>
        /// <value>
        /// The start time.
        /// </value>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Gets or sets the time.
        /// </summary>
        /// <value>
        /// The time.
        /// </value>
        public TimeSpan Time { get; set; }

        /// <summary>
        /// To the comm time.
        /// </summary>
        /// <returns>return CDtFaxCommTime </returns>
        public CDtFaxCommTime ToCommTime()
        {
            return new CDtFaxCommTime() { StartTime = this.StartTime, Time = this.Time };
        }

        /// <summary>
        /// Returns a CDtLogFaxCommTime.
        /// </summary>
        /// <returns>CDtLogFaxCommTime</returns>
        public override object Value()
        {
            var cpcaAtt = this.Attr<CpcaAtt06006_FaxCommTime>(6006);
            CDtLogFaxCommTime ret = new CDtLogFaxCommTime();

            // Return when the start time is unknown
            if (cpcaAtt.IsUnknownTime)
            {
                // When the start time is unknown, StartTime stays at DateTime.MinValue and Time
                // stays zero.
                return ret;
            }
            try
            {
                // A failed start time leaves StartTime at its default, but the duration below is
                // still copied.
                ret.StartTime = cpcaAtt.StartDateTime.DateTime;
            }
            catch (InvalidOperationException eobj)
            {
                CDtTracerConstants.Logger.LogComment(2, "Failed to get StartDate.DateTime=[{0}] at {1}", eobj.Message,
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            ret.Time = cpcaAtt.Time;
            return ret;
        }
    }

    /// <summary>
    /// Fax Error Page
    /// </summary>
    class CDtLogFaxErrorPage
    {
        /// <summary>
        /// Gets or sets the error page.
        /// </summary>
        /// <value>
        /// The error page.
        /// </value>
        public UInt16 ErrorPage { get; set; }

        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        /// <value>
        /// The error code.
        /// </value>
        public UInt16 ErrorCode { get; set; }
    };

    /// <summary>
    /// For Fax Error Pages.
    /// </summary>
    class CDtFaxErrorPages : CDtCpcaAttributeConverter
    {
        /// <summary>
        /// Gets or sets the list.
        /// </summary>
        /// <value>
        /// The list.
        /// </value>
        public IList<CDtLogFaxErrorPage> List { get; set; }

        /// <summary>
        /// Returns this instance.
        /// </summary>
        /// <returns>this instance</returns>
        public override object Value()
        {
            // 0x0FB4 is 4020 in decimal, the number in the attribute type's name. When the
            // attribute has no entries, the list is empty, not null.
            var cpcaAtt = Attr<Selnevel.elroVo.CPCA.Common.CpcaAtt04020_FaxErrorPage>(0x0FB4);
            CDtFaxErrorPages faxErrorPages = new CDtFaxErrorPages();
            faxErrorPages.List = new System.Collections.Generic.List<CDtLogFaxErrorPage>();
            for (int index = 0; index < cpcaAtt.Count; index++)
            {
                CDtLogFaxErrorPage val = new CDtLogFaxErrorPage();
                val.ErrorCode = cpcaAtt[index].ErrorCode;
                val.ErrorPage = cpcaAtt[index].ErrorPage;
                faxErrorPages.List.Add(val);
            }

            return faxErrorPages;
        }
    }

    /// <summary>
    /// For Fax protocol.
    /// </summary>
    class CDtLogFaxProtocol : CDtCpcaAttributeConverter
    {
        /// <summary>
        /// Returns a byte value.
        /// </summary>
        /// <returns>byte value</returns>
        public override object Value()
        {
            return this.Attr<CpcaAtt04006_FaxProtocol>(4006).Value;
        }
    }

    /// <summary>
    /// For job id number on client
    /// </summary>
    class CDtLogJobIdNumberOnClient : CDtCpcaAttributeConverter
    {
        /// <summary>
        /// Returns a uint value.
        /// </summary>
        /// <returns>uint value</returns>
        public override object Value()
        {
            return this.Attr<CpcaAtt00197_JobIdNumberOnClient>(197).Value;
        }
    }

    /// <summary>
    /// For job Name
    /// </summary>
    class CDtLogJobName : CDtCpcaAttributeConverter
    {
        /// <summary>
        /// Returns a string value.
        /// </summary>
        /// <returns>string value</returns>
        public override object Value()
        {
            return this.Attr<CpcaAtt00004_JobName>(4).Text;
        }
    }

    /// <summary>
    /// For job Detail Name
    /// </summary>
    class CDtLogJobDetailName : CDtCpcaAttributeConverter
    {
        /// <summary>
        /// Returns a string value.
        /// </summary>
        /// <returns>string value</returns>
        public override object Value()
        {
            return this.Attr<CpcaAtt00279_JobDetailName>(279).Text;
        }
    }

    /// <summary>
    /// For job Detail Name2
    /// </summary>
    class CDtLogJobDetailName2 : CDtCpcaAttributeConverter
    {
        /// <summary>
        /// Returns a string value.
        /// </summary>
        /// <returns>string value</returns>
        public override object Value()
        {
            return this.Attr<CpcaAtt00358_JobDetailName2>(358).Text;
        }
    }

    /// <summary>
    /// For job owner.
    /// </summary>
    class CDtLogJobOwner : CDtCpcaAttributeConverter
    {
        /// <summary>
        /// Returns a string value.
        /// </summary>
        /// <returns>string value</returns>
        public override object Value()
        {
            char start = '@';
            // Only the text before the first '@' is kept, e.g. "abc@xyz" gives "abc". Text without
            // '@' is returned whole.
            return this.Attr<CpcaAtt00006_JobOwner>(6).Text.Split(start)[0];
        }
    }

    /// <summary>
    /// For job submission time.
    /// </summary>
    class CDtLogJobSubmissionTimeOnClient : CDtCpcaAttributeConverter
    {
        /// <summary>
        /// Returns a DateTime value.
        /// </summary>
        /// <returns>DateTime value</returns>
        public override object Value()
        {
            var cpcaAtt = this.Attr<CpcaAtt00009_JobSubmissionTimeOnClient>(9);
            DateTime ret = default(DateTime);
            try
            {
                // The submission time is converted to UTC, while the completion time below is kept
                // as received. If reading fails, DateTime.MinValue is returned.
                ret = cpcaAtt.DateTime.ToUniversalTime();
            }
            catch (InvalidOperationException eobj)
            {
                CDtTracerConstants.Logger.LogComment(2, "Failed to handle JobSubmissionTimeOnClient. [{0}] at {1}", eobj.Message,
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            return ret;
        }
    }

    /// <summary>
    /// For job time at completetion.
    /// </summary>
    class CDtLogJobTimeAtCompleted : CDtCpcaAttributeConverter
    {
        /// <summary>
        /// Returns a DateTime value.
        /// </summary>
        /// <returns>DateTime value</returns>
        public override object Value()
        {
            var cpcaAtt = this.Attr<CpcaAtt00030_JobTimeAtCompleted>(30);
            DateTime ret = default(DateTime);
            try
            {
                // No UTC conversion here. If reading fails, DateTime.MinValue is returned.
                ret = cpcaAtt.DateTime;
            }
            catch (InvalidOperationException eobj)
            {
                CDtTracerConstants.Logger.LogComment(2, "Failed to handle JobTimeAtCompleted. [{0}] at {1}", eobj.Message,
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            return ret;
        }
    }

    /// <summary>
    /// For normal phone number.
    /// </summary>
    class CDtLogNormalDialData : CDtCpcaAttributeConverter
    {
        /// <summary>
        /// Gets or sets the dial data.
        /// </summary>
        /// <value>
        /// The dial data.
        /// </value>
        public string DialData { get; set; }

        /// <summary>
        /// Gets or sets the fcode.
        /// </summary>
        /// <value>
        /// The fcode.
        /// </value>
        public string Fcode { get; set; }

        /// <summary>
        /// Returns a Normal Dial Data value.
        /// </summary>
        /// <returns>Normal Dial Data value</returns>
        public override object Value()
        {
            var cpcaAtt = this.Attr<CpcaAtt04003_NormalDialData>(4003);

            // The return type differs by case: string.Empty when there are no entries, otherwise a
            // CDtLogNormalDialData. Callers must use a type test, not a cast.
            if (cpcaAtt.Count <= 0)
            {
                return string.Empty;
            }
            else
            {
                // Only the first dial entry is kept; any further entries are not logged.
                return new CDtLogNormalDialData() { DialData = cpcaAtt[0].DialData, Fcode = cpcaAtt[0].Fcode };
            }
        }
    }
}
