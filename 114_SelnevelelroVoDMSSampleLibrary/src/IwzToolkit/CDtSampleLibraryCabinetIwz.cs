/*
 * Resource-acquisition cabinet file that restates the fallback template resource name; the value
 * equals the one CDtCabinetIwz returns, so its behavior matches its base.
 */
using Selnevel.elroVo.Common.Data;

using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.SampleLibrary.IwzToolkit
{
    internal class CDtSampleLibraryCabinetIwz : CDtResourceAcquisitionCabinetIwz
    {
        public CDtSampleLibraryCabinetIwz(string filePath) : base(filePath)
        {
        }

        protected override string TemplateResource
        {
            get { return "Selnevel.elroVo.DMS.SampleLibrary.Template.iwu.xml"; }
        }
    }
}
