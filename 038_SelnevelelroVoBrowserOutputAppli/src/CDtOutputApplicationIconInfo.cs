/*
 * Holds the settings of an output-bar icon that launches an executable: the executable path and
 * how it is run, on top of the base icon data. Cloning keeps both fields in the copy.
 */
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.Output.Application
{
    public class CDtOutputApplicationIconInfo : CDtOutputIconInfo
    {
        public CDtOutputApplicationIconInfo()
        {
            this.FunctionName = "Application";
            this.ApplicationPath = string.Empty;
            this.ExecuteType = DtApplicationExecuteType.Multi;
        }

        public string ApplicationPath { get; set; }

        public DtApplicationExecuteType ExecuteType { get; set; }

        public override bool IsOpen
        {
            get
            {
                return true;
            }
        }


        protected override CDtOutputIconInfo CloneInstance
        {
            get
            {
                return new CDtOutputApplicationIconInfo();
            }
        }

        /// <summary>
        /// The base copy runs first. The two fields here are copied only when the target is of this
        /// type, which CloneInstance supplies.
        /// </summary>
        protected override void CopyTo(CDtOutputIconInfo o_clone)
        {
            base.CopyTo(o_clone);

            CDtOutputApplicationIconInfo t_clone = o_clone as CDtOutputApplicationIconInfo;
            if (t_clone != null)
            {
                t_clone.ApplicationPath = this.ApplicationPath;
                t_clone.ExecuteType = this.ExecuteType;
            }
        }
    }
}
