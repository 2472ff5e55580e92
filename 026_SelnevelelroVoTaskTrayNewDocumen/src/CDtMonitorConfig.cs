using System;
using System.Linq;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager
{
    /// <summary>
    /// This class used to represent monitoring settings, including 
    /// the maximum allowed number of target folders and the maximum 
    /// allowed number of seiton folders.
    /// </summary>
    public class CDtMonitorConfig
    {
        /// <summary>
        /// Set/Get the MaxSeitonFaxTargets value
        /// </summary>
        public int MaxSeitonFaxTargets
        {
            // Taken from the MaxSeitonFaxTargets element, or 10 when that element is absent; no
            // range check is applied on read.
            get;
            set;
        }

        /// <summary>
        /// Set/Get the MaxTargets value
        /// </summary>
        public int MaxTargets
        {
            // Taken from the MaxTargets element, or the count manager's default when that element
            // is absent.
            get;
            set;
        }

        /// <summary>
        /// Return a string representation of the monitor config object.
        /// </summary>
        /// <returns>String representation of the class</returns>
        public override string ToString()
        {
            // Produces text such as "MaxTargets= 5 MaxSeitonFaxTargets= 10", which ReadConfigFile
            // writes to the log when it finishes.
            return string.Concat("MaxTargets= ", this.MaxTargets, " MaxSeitonFaxTargets= ", this.MaxSeitonFaxTargets);
        }
    }
}
