/*
 * Fixes one Office release's two version strings, one for assembly names and one for registry
 * paths, and passes the app data list unchanged to the base class.
 */
using System.Security;
using Selnevel.elroVo.OfficeToolbar;
using Microsoft.Win32;

namespace Selnevel.elroVo.OfficeToolbar {
    internal class CDtOffice2010Data : CDtOfficeBaseData {

        public CDtOffice2010Data( CDtAbstractAppData[] i_appDatas ) :
            base( i_appDatas ) {
        }

        public override string GetPiaAssmblyVersion() {
            return "14.0.0.0";
        }

        public override string GetRegistryVersionValue() {
            return "14.0";
        }
    }
}
