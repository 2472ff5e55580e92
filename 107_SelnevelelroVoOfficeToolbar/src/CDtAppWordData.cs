/*
 * Supplies Word's fixed values: registry install-root paths with a {0} placeholder for the Office
 * version, the executable name, and the interop assembly name built around a given version string.
 */
using System;
using Selnevel.elroVo.OfficeToolbar;

namespace Selnevel.elroVo.OfficeToolbar {
    internal class CDtAppWordData : CDtAbstractAppData {
        protected override string GetAppRegisteredKey() {
            return @"SOFTWARE\Microsoft\Office\{0}\Word\InstallRoot";
        }

        protected override string GetAppRegisteredKey64() {
            return @"SOFTWARE\Wow6432Node\Microsoft\Office\{0}\Word\InstallRoot";
        }

        public override string GetExeFileName() {
 	        return "WINWORD.EXE"; 
        }

        public override string GetPiaAssmblyFullName( string i_officeVersion ) {
            return "Microsoft.Office.Interop.Word.Application, Microsoft.Office.Interop.Word, Version=" + i_officeVersion + ", Culture=neutral, PublicKeyToken=71e9bce111e9429c";
        }
    }
}
