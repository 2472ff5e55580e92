// Stand-in for the Therefore client API (Therefore.API): the server connection, written from the calls of part 019
// (CDtCategoryV1 and its workers). The Therefore server and its client are not installed here, so the server object
// answers as one that cannot be reached: Connect fails, nothing is connected, and every call that needs the server
// fails the same way. ITheServer (the members) is 019's own file, linked into this project.

using System.Runtime.InteropServices;

namespace Therefore.API
{
    /// <summary>
    /// The Therefore server; created with new, its members are ITheServer's.
    /// </summary>
    [ComImport]
    [Guid("c4b6211e-9469-4c6b-b57a-28212a58acbb")]
    [CoClass(typeof(TheServerClass))]
    public interface TheServer : ITheServer
    {
    }

    /// <summary>
    /// The failure of a call that needs the Therefore server when no server can be reached.
    /// </summary>
    internal static class CTheUnreachable
    {
        /// <summary>
        /// HRESULT of RPC_S_SERVER_UNAVAILABLE, "The RPC server is unavailable".
        /// </summary>
        internal const int RPC_S_SERVER_UNAVAILABLE = unchecked((int)0x800706BA);

        /// <summary>
        /// The exception a call to an unreachable server ends in.
        /// </summary>
        internal static COMException Error()
        {
            return new COMException("The Therefore server cannot be reached.", RPC_S_SERVER_UNAVAILABLE);
        }
    }

    /// <summary>
    /// A server object that never connects: the server cannot be reached.
    /// </summary>
    public class TheServerClass : TheServer
    {
        /// <summary>Always false: no connection is ever made.</summary>
        public bool Connected
        {
            get { return false; }
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void Connect(TheClientType nType, string strUser, string strPwd)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void Connect(TheClientType nType, string strUser, string strPwd, string strNode, string strAlias, bool bAllowUI)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public string Connect(TheClientType nClientType, string strUser, string strPwd, string strNode, string strAlias, bool bAllowUI, bool bMoveLicense)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>
        /// There is no connection to close; without bSuppressException this is reported as the failure
        /// of an unreachable server.
        /// </summary>
        public void Disconnect(bool bSuppressException)
        {
            if (!bSuppressException)
            {
                throw CTheUnreachable.Error();
            }
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void GetLicenseInfo(out string pstrProductName, out string pstrLicensee, out string pstrSite)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void DeleteDoc(int nDocNo)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void GetVersion(out int pnMajor, out int pnMinor, out int pnBuild)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public TheUser GetConnectedUser(bool bCreate)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public bool HasPermission(TheObjectType nObjType, int nObjNo, int nSubObjNo, TheAccessMask pAccessMask)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void GetCategories(TheAccessMask pAccessMask, TheGetObjectFlags nFlags, out TheFolderItemList ppCategoryList, out TheFolderList ppFolderList)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public int ShowCategorySelectionDialog(TheAccessMask pAccessMask, int nInitialSelection, out string pstrSelectedCategoryName)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void GetObjects(TheObjectType nType, TheAccessMask pAccessMask, TheGetObjectFlags nFlags, out TheFolderItemList ppWorkflowList, out TheFolderList ppFolderList)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public string GetThumbnail(int nDocNo)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void RestoreDeletedObject(int nObjectID, TheObjectType objectType, bool restoreBelongsTo, bool restoreRelated, TheIndexData ixdata)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void EraseObjects(TheDeletedObjectList objects, bool deleteFromMedia, string logFilePath)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void SetLanguage(int nlcid)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>Fails: the server cannot be reached.</summary>
        public void ClearLocalCache(TheObjectType nType)
        {
            throw CTheUnreachable.Error();
        }

        /// <summary>
        /// Nothing was connected, so no cached connection is kept and there is nothing to clear.
        /// </summary>
        public void ClearConnectionCache(bool bLimited)
        {
        }
    }
}
