/*
 * Lets a component import its own user data and return an import result.
 */
using System.Windows;

namespace Selnevel.elroVo.Common.Configuration.Import {
    public interface IDtComponentImport {
        CDtImportResult ImportUserData(string i_settingID, string i_workFolderPath, Window i_ownerWindow);
    }
}
