/*
 * Decides whether an item can be moved between two protocol handlers without the source and the
 * destination turning out to be the same storage. Each public CanOuterMove first rejects a
 * destination whose path equals the source path (files) or lies under it (folders), but only when
 * both host IDs match. It then checks that the items exist. For the deeper test it creates a
 * marker folder with a random name on one side and looks for that name from the other side, either
 * by listing folders (CheckDirectoryWithSliceDown) or by an attribute search that
 * canOuterMoveFolder chooses. Finding the marker means both handlers reach the same place, so the
 * result is false. Therefore add-in handlers return true before any marker is made, and a created
 * marker is deleted on both the normal and the failing path.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
namespace Selnevel.elroVo.DMS {
    /// <summary>
    /// <para>DMS Libraryの汎用的な(共通の)メソッド、プロパティを提供する静的クラス</para>
    /// <para>Provide a general-purpose (general) method, static class to provide a 
    /// commonality property of the DMS Library.</para>  
    /// </summary>
    public sealed class CDtLibraryCommon {
        /// <summary>
        /// Shared logger for every method here; LogComment and the function start and end entries
        /// of each check are written through it.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("DMS.LibCommn");
        /// <summary>
        /// One Random created once for the class; every call to GetUniqueId draws its marker bytes
        /// from this same instance.
        /// </summary>
        private static Random s_random = new Random(); 
    
        /// <summary>
        /// Thereforeアドインのアドイン名
        /// </summary>
        private const string THEREFORE_ADDIN_NAME = "Selnevel.elroVo.DMS.Therefore.CDtProtocolHandlerTherefore";
        
        /// <summary>
        /// Strategy used by canOuterMoveFolder to look for the marker folder on the source side;
        /// AUTO is resolved there from the handler's property definitions and search capability,
        /// and the other values are used as given.
        /// </summary>
        internal enum DtSearchMethod{
            /// <summary>AUTO</summary>
            AUTO,
            /// <summary>AttributeSearchDirectly</summary>
            ATTRIBUTE_SEARCH_DIRECTLY,
            /// <summary>AttributeSearch</summary>
            ATTRIBUTE_SEARCH,
            /// <summary>SliceDown</summary>
            SLICE_DOWN,
        }

        /// <summary>
        /// Records which side the current step is working on, so the exception log can say whether
        /// a failure came from the source or the destination handler; NON_SIDE means no
        /// side-specific step has begun.
        /// </summary>
        private enum EXCEPTION_SIDE{
            /// <summary>非選択中</summary>
            NON_SIDE,
            /// <summary>移動元</summary>
            SRC_SIDE,
            /// <summary>移動先</summary>
            DEST_SIDE,
        }

        /// <summary>
        /// <para>prevent 'Selnevel.elroVo.DMS.CDtLibraryCommon' initialize instance.</para>
        /// </summary>
        private CDtLibraryCommon() {}
        
        /// <summary>
        /// Returns the parent of a slash-separated location and keeps a drive root usable:
        /// "C:/dir/file.txt" gives "C:/dir", while "C:/file.txt" is cut to "C:" and becomes "C:/".
        /// </summary>
        private static string GetParentLocation(string i_location){
            // Trailing slashes are removed first, so a folder location like "C:/dir/" is treated
            // as "C:/dir" and yields "C:/" rather than "C:/dir".
            string parentLocation = i_location.TrimEnd(new char[]{'/'});
            // A location without any slash is returned as it is after trimming, so a bare name is
            // its own parent.
            if(parentLocation.Contains("/")){
                parentLocation = parentLocation.Substring(0, parentLocation.LastIndexOf("/",StringComparison.OrdinalIgnoreCase));
                // A result that ends in a letter and a colon is a drive letter alone; the slash is
                // added back so that it names the drive root.
                if(Regex.IsMatch(parentLocation,"[A-Za-z]:$",RegexOptions.IgnoreCase)){
                    parentLocation += "/";
                }
            }
            return parentLocation;
        }
        
        /// <summary>
        /// Builds the marker folder name: UniqueHeader followed by ten uppercase hex digits from
        /// five random bytes, e.g. bytes 0A FF 03 10 7C give "0AFF03107C" after the header.
        /// </summary>
        private static string GetUniqueId(){
            var buffer = new byte[5];
            s_random.NextBytes(buffer);
            // Each byte is formatted with "X2", which always gives two digits, so the random
            // suffix is always ten characters long.
            string[] strings = buffer.Select(strings1 => strings1.ToString("X2", CultureInfo.CurrentCulture)).ToArray();
            return UniqueHeader + string.Join(string.Empty, strings);
        }
        /// <summary>
        /// Search strategy read by canOuterMoveFolder on each call; when it is AUTO, the concrete
        /// strategy is picked per call from the source handler's abilities.
        /// </summary>
        internal static DtSearchMethod SearchMethod{ get;}
        /// <summary>
        /// Prefix placed in front of the random hex in every marker name that GetUniqueId produces.
        /// </summary>
        internal static string UniqueHeader{ get;}
        /// <summary>
        /// Writes one diagnostic line through the shared logger at a fixed level and with no extra
        /// detail text.
        /// </summary>
        private static void LogComment(string i_message){
            s_logger.LogComment(2u,i_message,string.Empty);
        }
        
        /// <summary>
        /// Turns a handler into log text: "null" for a null handler, the add-in name and version
        /// for an adapter, or else the runtime type's full name. It is used only to build log
        /// lines.
        /// </summary>
        private static string GetProtocolHandlerString(IDtProtocolHandler i_protocolHandler){
            if (i_protocolHandler == null) {
                return "null";
            }
            CDtProtocolHandlerAdapter protocolHandlerAdapter = i_protocolHandler as CDtProtocolHandlerAdapter;
            if (protocolHandlerAdapter == null) {
                return i_protocolHandler.GetType().FullName;
            } else {
                return protocolHandlerAdapter.AddInFullName + " " + protocolHandlerAdapter.AddInVersion;
            }
        }
        /// <summary>
        /// <para>See 'Selnevel.elroVo.DMS.LibraryCommon.CanOuterMove(IDtProtocolHandler, CDtFileItem, IDtProtocolHandler, CDtFileItem)'</para>
        /// <para>See 'Selnevel.elroVo.DMS.LibraryCommon.CanOuterMove(IDtProtocolHandler, CDtFileItem, IDtProtocolHandler, CDtFileItem, bool)'</para>
        /// </summary>
        /// <param name="i_srcProtocolHandler">移動元プロトコルハンドラ - MoveFrom protocol handler </param>
        /// <param name="i_srcFileItem">移動元ファイルアイテム - MoveFrom file item </param>
        /// <param name="i_srcHostID">移動元ホストID - MoveFrom host ID</param>
        /// <param name="i_destProtocolHandler">移動先プロトコルハンドラ - MoveTo protocol handler </param>
        /// <param name="i_destFileItem">移動先ファイルアイテム - MoveTo file item </param>
        /// <param name="i_destHostID">移動先ホストID - MoveTo host ID</param>
        /// <returns>true...移動先も含めて多重化されていないファイルである、false...移動先どちらかが多重化されたファイルである</returns>
        [CDtApiId("DMS", "60")]
        public static bool CanOuterMove(IDtProtocolHandler i_srcProtocolHandler, CDtFileItem i_srcFileItem,string i_srcHostID, IDtProtocolHandler i_destProtocolHandler, CDtFileItem i_destFileItem, string i_destHostID){
            // Returns false when source and destination resolve to the same file, and true when
            // they do not or the test does not apply. The steps run in this order: argument
            // checks, same-host path comparison, source existence, destination parent probe,
            // destination existence, leaf-name and Therefore shortcuts, and only then the
            // marker-folder test.
            s_logger.LogFunctionStart("CDtLibraryCommon.CanOuterMove(File)", string.Empty, string.Empty);
            LogComment("SrcProtocolHandler=["+GetProtocolHandlerString(i_srcProtocolHandler)+"]");
            LogComment("SrcFileItem=["+i_srcFileItem+"]");
            LogComment("DestProtocolHandler=["+GetProtocolHandlerString(i_destProtocolHandler)+"]");
            LogComment("DestFileItem=["+i_destFileItem+"]");
            // The arguments are logged before they are validated, so a rejected call still leaves
            // its inputs in the log.
            if(i_srcProtocolHandler == null){
                throw CDtArgumentException.NewInstance("Argument 'i_srcProtocolHandler' is illegal. i_srcProtocolHandler=["+i_srcProtocolHandler+"]");
            }
            if(i_srcFileItem == null){
                throw CDtArgumentException.NewInstance("Argument 'i_srcFileItem' is illegal. i_srcFileItem=["+i_srcFileItem+"]");
            }
            if(i_destProtocolHandler == null){
                throw CDtArgumentException.NewInstance("Argument 'i_destProtocolHandler' is illegal. i_destProtocolHandler=["+i_destProtocolHandler+"]");
            }
            if(i_destFileItem == null){
                throw CDtArgumentException.NewInstance("Argument 'i_destFileItem' is illegal. i_destFileItem=["+i_destFileItem+"]");
            }
            // Starts as true and turns false only on the same-host path match or when the source
            // listing finds the marker.
            bool retFlg = true;
            // Host IDs are compared with ordinal, case-sensitive Equals; if either one is null or
            // empty, the path comparison is skipped and the later checks decide.
            if(!string.IsNullOrEmpty(i_srcHostID) && !string.IsNullOrEmpty(i_destHostID) && i_srcHostID.Equals(i_destHostID)){
               // isContainmentFile needs exact path equality; e.g. both items at "/share/a.txt"
               // with host IDs "H1" and "H1" give false here without calling either handler.
               if(isContainmentFile(i_srcFileItem, i_destFileItem)){
                   retFlg = false;
                   return retFlg;
               }
            }
            // statusEnum, isCreateDirectory and createedFolder are declared outside the try block
            // so that the catch block can report the failing side and remove a marker folder it
            // created.
            EXCEPTION_SIDE statusEnum = EXCEPTION_SIDE.NON_SIDE;
            bool isCreateDirectory = false;
            CDtFolderItem createedFolder = null;
            try {
                // 移動元の存在確認
                // Check of existence of SRC
                i_srcProtocolHandler.GetItem(null, null, i_srcFileItem);
                // 移動先のフォルダ
                // Folder of destination
                string destFolderLocation = GetParentLocation(i_destFileItem.Location);
                // 移動先の親フォルダが存在しない場合は、DRIVE等でエラーになる場合がある。
                // when parent folder of destination does not exist, it may become an error in 'DRIVE'
                CDtProtocolHandlerAdapter adapter = i_destProtocolHandler as CDtProtocolHandlerAdapter;
                // For adapters other than the Therefore add-in, the destination parent folder is
                // fetched first; a CDtArgumentException from this probe is logged and ignored, so
                // the flow goes on to the destination lookup.
                if (adapter != null && !THEREFORE_ADDIN_NAME.Equals(adapter.AddInFullName)) {
                    try {
                        i_destProtocolHandler.GetItem(null, null, new CDtItem(destFolderLocation, DtItemType.FOLDER));
                    } catch (CDtArgumentException exception) {
                        s_logger.LogComment(2u,
                                "Ignore Exception : method={0} : ex={1} : message={2}",
                                CIwLogger.GetMethodName("CanOuterMove"),
                                exception.GetType().Name,
                                exception.Message);
                        // do nothing
                    }
                }
                // 移動先の存在確認
                // Check of existence of DEST
                try {
                    // A missing destination means nothing can collide, so the method returns true
                    // at once; the finally block still logs the end with retFlg true.
                    i_destProtocolHandler.GetItem(null, null, i_destFileItem);
                } catch (CDtItemNotFoundException) {
                    LogComment("'DEST' item is not find.");
                    return true;
                }
                // ファイル名が異なる場合は問題なし
                // If the file name is different, there is no problem
                if (!i_srcFileItem.FileLeafName.Equals(i_destFileItem.FileLeafName, StringComparison.OrdinalIgnoreCase)){
                    // Reached when the leaf names differ, compared without regard to case; items
                    // with different names cannot be the same file, so the result is true.
                    LogComment("'DEST' and 'SRC' is same file name."+"["+i_destFileItem.FileLeafName+"]");
                    return true;
                } 
                // A Therefore add-in on either side is accepted without the marker test; these
                // returns come before any marker folder exists, so there is nothing to clean up.
                CDtProtocolHandlerAdapter srcAdapter = i_srcProtocolHandler as CDtProtocolHandlerAdapter;
                if (srcAdapter != null && THEREFORE_ADDIN_NAME.Equals(srcAdapter.AddInFullName)) {
                    return true;
                }

                if (adapter != null && THEREFORE_ADDIN_NAME.Equals(adapter.AddInFullName)) {
                    return true;
                }
                // 復元可能なユニークなフォルダ名でテスト 
                // Test by recoverable unique folder name
                string randomText = GetUniqueId();
                LogComment("Marking unique id is...["+randomText+"]");
                // 移動先の移動可能テストフォルダを作成するための文字数チェック
                // Character number check to create movable test folder of destination
                string canOuterMoveTestFolderLocation = destFolderLocation + "/" + randomText;
                // The marker path sits next to the destination file, e.g. destination
                // "C:/out/a.txt" gives "C:/out/" plus header and hex; from here on a failure is
                // logged as DEST_SIDE.
                statusEnum = EXCEPTION_SIDE.DEST_SIDE;
                LogComment("Check marking folder path at 'DEST'.["+canOuterMoveTestFolderLocation+"]");
                // The destination cabinet's name rules check the marker path before it is created;
                // an exception here reaches the catch while isCreateDirectory is still false, so
                // no delete is tried.
                i_destProtocolHandler.GetCabinetCapability(i_destFileItem).NameRestrict.FolderNameCheck(canOuterMoveTestFolderLocation);
                // 移動先の移動可能テストフォルダを作成
                // Create movable test folder of destination
                statusEnum = EXCEPTION_SIDE.DEST_SIDE;
                LogComment("Create marking folder to 'DEST'.");
                createedFolder = new CDtFolderItem(canOuterMoveTestFolderLocation);
                // The flag is set only after CreateFolder returns, so a failed creation is never
                // followed by a delete attempt.
                i_destProtocolHandler.CreateFolder(createedFolder);
                isCreateDirectory = true;
                // 途中で予期せぬエラーなどで、以下のデータが存在する可能性がある。
                // 予め作成した移動可能フォルダの作成場所/ランダム名/移動元フォルダ名/ランダム名/移動先フォルダ名を作成
                // There is the possibility that the following data exists in the way in the unexpected error
                // Create 'NAME RESTRICTED FOLDER NAME'/'RANDOM NAME'/'SRC FOLDER NAME'/'RANDOM NAME'/'DEST FOLDER NAME' in advance
                statusEnum = EXCEPTION_SIDE.SRC_SIDE;
                LogComment("Get item list from 'SRC'.");
                string srcFolderLocation = GetParentLocation(i_srcFileItem.Location);
                // The source's parent folder is listed one level deep (drilldown false) for an
                // entry with the marker name; a hit means the destination folder is visible
                // through the source handler, and retFlg becomes false.
                retFlg = CheckDirectoryWithSliceDown(
                        i_srcProtocolHandler,
                        new CDtFolderItem(srcFolderLocation),
                        randomText,
                        false);

                statusEnum = EXCEPTION_SIDE.DEST_SIDE;
                LogComment("Delete marking folder at 'DEST'.");
                // The marker is removed even when retFlg is false, and the flag is then cleared so
                // a later exception would not try a second delete.
                i_destProtocolHandler.Delete(createedFolder, true, DtRecycleBinOperation.None);
                isCreateDirectory = false;
                
            } catch (System.Exception ex) {
                // Any failure is logged with the side recorded in statusEnum and then rethrown
                // after cleanup.
                CDtIIDMSFactory.WriteExceptionLog(
                        s_logger,
                        "[" + statusEnum + "] rised exception.", 
                        ex, 
                        0);
                // If the marker was created, it is deleted here; when that delete also fails, its
                // exception is logged and propagated in place of the original one.
                if(isCreateDirectory){
                    LogComment("Marking folder is created.Marking folder is tries as recovery.");
                    try {
                        i_destProtocolHandler.Delete(createedFolder, true, DtRecycleBinOperation.None);
                    } catch (System.Exception ex2) {
                        CDtIIDMSFactory.WriteExceptionLog(
                                s_logger,
                           "Recovery at delete marking folder raised exception.",
                           ex2,
                           0);
                        throw;
                    }
                }
                throw;
            } finally {
                // Runs on every exit from the try block, including the early true returns, and
                // logs the final retFlg.
                s_logger.LogFunctionEnd("CDtLibraryCommon.CanOuterMove(File)", "ret="+retFlg, string.Empty);
            }
            return retFlg;          
        }
        
        
        /// <summary>
        /// <para>See 'Selnevel.elroVo.DMS.LibraryCommon.CanOuterMove(IDtProtocolHandler, CDtFolderItem, IDtProtocolHandler, CDtFolderItem)'</para>
        /// </summary>
        /// <param name="i_srcProtocolHandler">移動元プロトコルハンドラ - MoveFrom protocol handler </param>
        /// <param name="i_srcFolderItem">移動元フォルダアイテム - MoveFrom folder item </param>
        /// <param name="i_srcHostID">移動元ホストID - MoveFrom host ID</param>
        /// <param name="i_destProtocolHandler">移動先プロトコルハンドラ - MoveTo protocol handler </param>
        /// <param name="i_destFolderItem">移動先フォルダアイテム - MoveTo folder item </param>
        /// <param name="i_destHostID">移動先ホストID - MoveTo host ID</param>
        /// <returns>true...移動可能フォルダ配下に多重化されていないファイルである、false...移動可能フォルダ配下に多重化されたファイルである</returns>
        [CDtApiId("DMS", "61")]
        public static bool CanOuterMove(IDtProtocolHandler i_srcProtocolHandler, CDtFolderItem i_srcFolderItem, string i_srcHostID, IDtProtocolHandler i_destProtocolHandler, CDtFolderItem i_destFolderItem, string i_destHostID){
            // Returns false when the two folders overlap. That is the case when, on the same host,
            // the destination path equals the source path or lies under it. It is also the case
            // when a marker created inside one folder is found under the other, in either
            // direction. Unlike the file variant, it creates the destination folder when it is
            // missing and removes it again in finally.
            s_logger.LogFunctionStart("CDtLibraryCommon.CanOuterMove(Folder)", string.Empty, string.Empty);
            LogComment("SrcProtocolHandler=["+GetProtocolHandlerString(i_srcProtocolHandler)+"]");
            LogComment("SrcFolderItem=["+i_srcFolderItem+"]");
            LogComment("DestProtocolHandler=["+GetProtocolHandlerString(i_destProtocolHandler)+"]");
            LogComment("DestFolderItem=["+i_destFolderItem+"]");
            if(i_srcProtocolHandler == null){
                throw CDtArgumentException.NewInstance("Argument 'i_srcProtocolHandler' is illegal. i_srcProtocolHandler=["+i_srcProtocolHandler+"]");
            }
            if(i_srcFolderItem == null){
                throw CDtArgumentException.NewInstance("Argument 'i_srcFolderItem' is illegal. i_srcFolderItem=["+i_srcFolderItem+"]");
            }

            if(i_destProtocolHandler == null){
                throw CDtArgumentException.NewInstance("Argument 'i_destProtocolHandler' is illegal. i_destProtocolHandler=["+i_destProtocolHandler+"]");
            }
            if(i_destFolderItem == null){
                throw CDtArgumentException.NewInstance("Argument 'i_destFolderItem' is illegal. i_destFileItem=["+i_destFolderItem+"]");
            }
            bool retFlg = true;
            // With matching non-empty host IDs, isContainmentFolder counts a destination at or
            // below the source as overlapping, e.g. source "/share/docs" and destination
            // "/share/docs/sub" give false.
            if(!string.IsNullOrEmpty(i_srcHostID) && !string.IsNullOrEmpty(i_destHostID) && i_srcHostID.Equals(i_destHostID)){
               if(isContainmentFolder(i_srcFolderItem, i_destFolderItem)){
                   retFlg = false;
                   return retFlg;
               }
            }
            // Set only when this call created the destination folder; finally uses it to delete
            // that folder on every exit path.
            bool isCreateDirectory = false;
            try {
                // 移動元のフォルダが存在するか
                //  Is there the folder of SRC?
                i_srcProtocolHandler.GetItem(null, null, new CDtItem(i_srcFolderItem.Location, DtItemType.FILE));

                // 移動先の親フォルダが存在しない場合は、DRIVE等でエラーになる場合がある。
                // when parent folder of destination does not exist, it may become an error in 'DRIVE'
                string destFolderLocation = GetParentLocation(i_destFolderItem.Location);
                // Unlike the file variant, the destination parent is probed for every handler
                // type, and a CDtArgumentException from it is logged and ignored.
                try {
                    i_destProtocolHandler.GetItem(null, null, new CDtItem(destFolderLocation, DtItemType.FOLDER));
                } catch (CDtArgumentException exception) {
                    s_logger.LogComment(2u,
                            "Ignore Exception : method={0} : ex={1} : message={2}",
                            CIwLogger.GetMethodName("CanOuterMove"),
                            exception.GetType().Name,
                            exception.Message);
                    // do nothing
                }
                
                // 移動先のフォルダが存在しない場合は、フォルダを生成
                // If the destination folder does not exist, you generate the folder
                try{
                    // An existing destination must be a folder; a file with the same name stops
                    // the check with CDtDuplicatedException, which the outer catch logs and
                    // rethrows.
                    CDtItem destItem = i_destProtocolHandler.GetItem(null, null, new CDtItem(i_destFolderItem.Location));
                    if(destItem.FileType != DtItemType.FOLDER){
                        throw CDtDuplicatedException.NewInstance("Already exists same name file.",
                        destItem.Location);
                    }
                }catch(CDtItemNotFoundException){
                    LogComment("'TO' item is not find.");
                    // A missing destination folder is created so that a marker can be made inside
                    // it; isCreateDirectory makes finally delete it again whatever the result.
                    i_destProtocolHandler.CreateFolder(i_destFolderItem);
                    isCreateDirectory = true;
                }
                // A Therefore add-in on either side returns true before any marker is made; a
                // destination folder created just above is still removed in finally.
                CDtProtocolHandlerAdapter srcAdapter = i_srcProtocolHandler as CDtProtocolHandlerAdapter;
                if (srcAdapter != null && THEREFORE_ADDIN_NAME.Equals(srcAdapter.AddInFullName)) {
                    return true;
                }
                CDtProtocolHandlerAdapter adapter = i_destProtocolHandler as CDtProtocolHandlerAdapter;
                if (adapter != null && THEREFORE_ADDIN_NAME.Equals(adapter.AddInFullName)) {
                    return true;
                }

                // 復元可能なユニークなフォルダ名でテスト 
                // Test by recoverable unique folder name
                string randomText = GetUniqueId();
                LogComment("Marking unique id is...["+randomText+"]");
                LogComment("Check outer move 'SRC' to 'DEST'.");
                // The same marker name is tested in both directions: first a marker in the
                // destination is searched for from the source, then a marker in the source is
                // searched for from the destination.
                retFlg = canOuterMoveFolder(i_srcProtocolHandler, i_srcFolderItem, i_destProtocolHandler, i_destFolderItem, randomText);
                LogComment("Result of check outer move 'SRC' to 'DEST' is "+retFlg+".");
                if(!retFlg){
                    return retFlg;
                }
                LogComment("Check outer move 'DEST' to 'SRC'.");
                // Reached only when the first pass found nothing; a hit in either direction is
                // enough for false.
                retFlg = canOuterMoveFolder(i_destProtocolHandler, i_destFolderItem, i_srcProtocolHandler, i_srcFolderItem, randomText);
                LogComment("Result of check outer move 'DEST' to 'SRC' is "+retFlg+".");
            } catch (System.Exception ex) {
                CDtIIDMSFactory.WriteExceptionLog(
                        s_logger,
                        "CanOuterMove catched exception.",
                        ex,
                        0);
                // The outer catch only logs and rethrows; marker cleanup is done inside
                // canOuterMoveFolder and destination cleanup in finally.
                throw;
            } finally {
                if (isCreateDirectory) {
                    try {
                        // The created destination folder is deleted with
                        // DtRecycleBinOperation.None; any failure here is swallowed, so it cannot
                        // replace the result or an exception already being thrown.
                        i_destProtocolHandler.Delete(i_destFolderItem, true, DtRecycleBinOperation.None);
                    } catch {
                        // Nothing to do.
                    }
                }
                s_logger.LogFunctionEnd("CDtLibraryCommon.CanOuterMove(Folder)", "ret="+retFlg, string.Empty);
            }
            return retFlg;
        }
        
        /// <summary>
        /// リキャビ配下検査
        /// </summary>
        /// <param name="i_fromProtocolHandler">配下検査元プロトコルハンドラ(移動元) - Beneath inspection source protocol handler (move from)</param>
        /// <param name="i_fromFolderItem">配下検査元フォルダアイテム - Beneath inspection source folder item</param>
        /// <param name="i_toProtocolHandler">配下検査先プロトコルハンドラ(移動先) - Beneath inspection destination protocol handler (move to)</param>
        /// <param name="i_toFolderItem">配下検査先フォルダアイテム - Beneath inspection destination folder item</param>
        /// <param name="i_uniqueId">ユニークキーフォルダ名</param>
        /// <returns>true...移動先も含めて多重化されていないファイルである、false...移動先どちらかが多重化されたファイルである</returns>
        private static bool canOuterMoveFolder(IDtProtocolHandler i_fromProtocolHandler, CDtFolderItem i_fromFolderItem, IDtProtocolHandler i_toProtocolHandler, CDtFolderItem i_toFolderItem, string i_uniqueId){
            // Creates a marker folder named i_uniqueId inside i_toFolderItem through the 'to'
            // handler, then looks for that name beneath i_fromFolderItem through the 'from'
            // handler. It returns false on a hit, meaning the 'to' folder can be reached inside
            // the 'from' tree, and true otherwise.
            s_logger.LogFunctionStart("CDtLibraryCommon.CanOuterMoveFolder", string.Empty, string.Empty);
            LogComment("FromProtocolHandler=["+GetProtocolHandlerString(i_fromProtocolHandler)+"]");
            LogComment("FromFolderItem=["+i_fromFolderItem+"]");
            LogComment("ToProtocolHandler=["+GetProtocolHandlerString(i_toProtocolHandler)+"]");
            LogComment("ToFolderItem=["+i_toFolderItem+"]");
            EXCEPTION_SIDE statusEnum = EXCEPTION_SIDE.NON_SIDE;
            bool retFlg = true;
            bool isCreateDirectory = false;
            CDtFolderItem createedFolder = null;
            try {
                // 移動先の移動可能テストフォルダを作成するための文字数チェック
                // Character number check to create movable test folder of destination
                string canOuterMoveTestFolderLocation = i_toFolderItem.Location + "/" + i_uniqueId;
                statusEnum = EXCEPTION_SIDE.DEST_SIDE;
                LogComment("Check marking folder path at 'TO'.["+canOuterMoveTestFolderLocation+"]");
                i_toProtocolHandler.GetCabinetCapability(i_toFolderItem).NameRestrict.FolderNameCheck(canOuterMoveTestFolderLocation);
                // 移動先の移動可能テストフォルダを作成
                // Create movable test folder of destination
                statusEnum = EXCEPTION_SIDE.DEST_SIDE;
                LogComment("Create marking folder to 'TO'.");
                createedFolder = new CDtFolderItem(canOuterMoveTestFolderLocation);
                // Timestamps with milliseconds around CreateFolder go to the log, so the time
                // taken by the creation can be read from it.
                LogComment(string.Format(CultureInfo.InvariantCulture,"★CreateFolder Start {0}.{1:D3}", DateTime.Now.ToLongTimeString(), DateTime.Now.Millisecond));
                i_toProtocolHandler.CreateFolder(createedFolder);
                LogComment(string.Format(CultureInfo.InvariantCulture,"★CreateFolder End {0}.{1:D3}", DateTime.Now.ToLongTimeString(), DateTime.Now.Millisecond));
                // Set after CreateFolder succeeds, so the catch deletes only a folder that was
                // made.
                isCreateDirectory = true;
                // 途中で予期せぬエラーなどで、以下のデータが存在する可能性がある。
                // 予め作成した移動可能フォルダの作成場所/ランダム名/移動元フォルダ名/ランダム名/移動先フォルダ名を作成
                // There is the possibility that the following data exists in the way in the unexpected error
                // Create 'NAME RESTRICTED FOLDER NAME'/'RANDOM NAME'/'SRC FOLDER NAME'/'RANDOM NAME'/'DEST FOLDER NAME' in advance
                statusEnum = EXCEPTION_SIDE.SRC_SIDE;
                LogComment("Search marking folder at 'FROM'.");

                // The capability is fetched before the strategy is chosen because AUTO mode
                // consults it.
                CDtSearchCapability searchCapability = i_fromProtocolHandler.GetSearchCapability();
                DtSearchMethod searchMethod = SearchMethod;
                // AUTO resolves in this order: SLICE_DOWN when the FileLeafName property is not
                // searchable, else direct attribute search if supported, else attribute search if
                // supported, else SLICE_DOWN. Any other SearchMethod value is used as configured.
                if(searchMethod == DtSearchMethod.AUTO){
                    if (i_fromProtocolHandler.GetItemPropertyDefinitions(i_fromFolderItem).GetBasicItemProperty("Selnevel.elroVo.FileLeafName").IsSearchable == false) {
                        searchMethod = DtSearchMethod.SLICE_DOWN;
                    } else if(searchCapability.CanAttributeSearchDirectly){
                        searchMethod = DtSearchMethod.ATTRIBUTE_SEARCH_DIRECTLY;
                    } else if(searchCapability.CanAttributeSearch){
                        searchMethod = DtSearchMethod.ATTRIBUTE_SEARCH;
                    } else{
                        searchMethod = DtSearchMethod.SLICE_DOWN;
                    }
                }
                if(searchMethod == DtSearchMethod.SLICE_DOWN){
                    LogComment("Search logic is DrilldownSearch.");
                    // Slice-down lists the from-folder recursively (drilldown true) and compares
                    // whole leaf names without regard to case.
                    retFlg = CheckDirectoryWithSliceDown(
                            i_fromProtocolHandler, i_fromFolderItem,
                            i_uniqueId, true);
                    LogComment("Drilldown Search result is "+retFlg);

                }else{
                    string iterator = null;
                    // The condition uses a copy of the FileLeafName property definition with the
                    // marker id as its value and the Contains operator, so any leaf name
                    // containing the id matches, not only an exact one.
                    CDtItemProperty property = i_fromProtocolHandler
                            .GetItemPropertyDefinitions(i_fromFolderItem)
                            .GetBasicItemProperty("Selnevel.elroVo.FileLeafName")
                            .CloneExceptValue();
                    property.Value = i_uniqueId;
                    CDtSearchCondition condition = new CDtSearchCondition()
                            .Add(property, DtSearchOperator.Contains);
                    IList<CDtItem> itemList = null;
                    bool searchFlag = false;
                    // The iterator and searchFlag are passed by reference, but only the one result
                    // list returned by this single call is examined.
                    if(searchMethod == DtSearchMethod.ATTRIBUTE_SEARCH_DIRECTLY){
                        LogComment("Search logic is AttributeSearchDirectly.");
                        itemList = i_fromProtocolHandler.AttributeSearchDirectly(
                                condition,
                                i_fromFolderItem,
                                null,
                                null,
                                10,
                                ref iterator,
                                ref searchFlag);
                    }else{
                        LogComment("Search logic is AttributeSearch.");
                        itemList = i_fromProtocolHandler.AttributeSearch(
                               condition,
                               i_fromFolderItem,
                               null,
                               null,
                               10,
                               ref iterator,
                               ref searchFlag);
                    }
                    // Every hit is logged before retFlg becomes false, so the log shows where the
                    // marker was seen from the 'from' side.
                    if(itemList.Count != 0){
                        foreach(CDtItem item in itemList){
                            LogComment("AttributeSearch hit at 'FROM'. ["+item.Location+"]");
                        }
                        retFlg = false;
                    }
                    LogComment("AttributeSearch result is count "+itemList.Count+".[retFlg = "+retFlg+"]");
                }

                // On the normal path the marker is deleted and the flag cleared before returning,
                // so the finally block only logs.
                statusEnum = EXCEPTION_SIDE.DEST_SIDE;
                LogComment("Delete marking folder at 'TO'.");
                i_toProtocolHandler.Delete(createedFolder, true, DtRecycleBinOperation.None);
                isCreateDirectory = false;
                return retFlg;
            } catch (System.Exception ex) {
                // The log names the side recorded in statusEnum; a created marker is then deleted,
                // and if that delete fails, its exception replaces the original one.
                CDtIIDMSFactory.WriteExceptionLog(
                        s_logger,
                        "["+statusEnum+"] rised exception.", 
                        ex, 
                        0);
                if (isCreateDirectory) {
                    LogComment("Marking folder is created.Marking folder is tries as recovery.");
                    try {
                        i_toProtocolHandler.Delete(createedFolder, true, DtRecycleBinOperation.None);
                    } catch (System.Exception ex2) {
                        CDtIIDMSFactory.WriteExceptionLog(
                                s_logger, 
                                "Recovery at delete marking folder raised exception.",
                                ex2,
                                0);
                        throw;
                    }
                }
                throw;
            } finally {
                s_logger.LogFunctionEnd("CDtLibraryCommon.CanOuterMoveFolder", "ret="+retFlg, string.Empty);
            }

        }

        /// <summary>
        /// <para>受け取った i_randomText を親ディレクトリで検索し、存在チェックを行う.ディレクトリの場合は配下にもチェックをInclude子サブフォルダまで実施する.
        /// Personal Folderなどでエラーに落ちるフォルダがあったが、無視する</para>
        /// </summary>
        /// <remarks>
        /// <para>Retrieves the received i_randomText in the parent directory and performs an existence check.Even if it is a directory,
        /// Do the include subfolder checked are you ignoring are folder that fell error in Personal Folder</para>
        /// </remarks>
        /// <param name="i_folderItem">親メディア（対象フォルダ）- Mother media (target folder)</param>
        /// <param name="i_uniqueId">検索していたキーフォルダ名</param>
        /// <returns>Bool値 - a Bool value</returns>
        private static bool CheckDirectoryWithSliceDown(IDtProtocolHandler i_protocolHandler,CDtFolderItem i_folderItem,string i_uniqueId,bool i_drilldown) {       
            // Lists i_folderItem page by page until the handler returns an empty iterator and
            // checks every entry's leaf name against i_uniqueId. When i_drilldown is true,
            // subfolders are collected during the listing and searched depth-first afterwards. The
            // first false from any level ends the whole search, and true means the name was not
            // found anywhere visited.
            string iterator = null;
            LogComment(new StringBuilder("Search target is ").Append(i_folderItem.Location).Append(". Marking folder name is ").Append(i_uniqueId).Append(".").ToString());
            IList<CDtItem> listFolder = new List<CDtItem>(); 
            do {
                // The page size is the cabinet's ItemListMaxCount; the iterator string carries the
                // position between calls, and null or empty ends the loop.
                IList<CDtItem> list = i_protocolHandler.GetItemList(
                        i_folderItem,
                        null,
                        null,
                        i_protocolHandler.GetCabinetCapability(i_folderItem).ItemListMaxCount,
                        ref iterator);
                // The folder's own location is given a trailing slash, e.g. "C:/data" becomes
                // "C:/data/", for the self-entry comparison below.
                string locationDirectory = i_folderItem.Location;
                if(!locationDirectory.EndsWith("/",StringComparison.OrdinalIgnoreCase)){
                    locationDirectory += "/";
                }
                foreach (CDtItem item in list) {
                    // Entries of UNKNOWN type are skipped entirely: they are neither matched nor
                    // descended into.
                    if (item.FileType == DtItemType.UNKNOWN) {
                        continue;
                    }
                    // An entry whose location equals the folder's own location with a trailing
                    // slash stops the search with false, the same result as a marker hit.
                    if(locationDirectory.Equals(item.Location,StringComparison.OrdinalIgnoreCase)){
                        LogComment("Search skip. FolderName include ideographics space.");
                        return false;
                    }
                    // 検索対象のフォルダ配下に、フォルダ名が存在する場合
                    // If folder name exists in beneath search target folder
                    if(item.FileLeafName.Equals(i_uniqueId,StringComparison.OrdinalIgnoreCase)){
                        // Whole names are compared without regard to case, unlike the Contains
                        // attribute search in canOuterMoveFolder.
                        LogComment("Drilldown Search hit."+"["+item.FileLeafName+"]"+"["+item.Location+"]");
                        return false;
                    }
                    // ドリルダウン検索なら、配下のフォルダを取得
                    // If it is drill-down search, acquire the folders beneath
                    else if(i_drilldown && item is CDtFolderItem){
                        // Folder entries are queued only when drilldown is on, so the file variant
                        // of CanOuterMove looks at one level only.
                        listFolder.Add((CDtFolderItem)item);
                    }
                }
            } while (string.IsNullOrEmpty(iterator) == false);

            // Recursion starts only after all pages of this folder are read, so each level is
            // fully scanned before any child is opened.
            foreach (CDtFolderItem item in listFolder) {
                if (CheckDirectoryWithSliceDown(i_protocolHandler, item, i_uniqueId,i_drilldown) == false) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// パスが被っているかどうか
        /// </summary>
        /// <param name="i_srcItem">移動元アイテム - MoveFrom item</param>
        /// <param name="i_destItem">移動先アイテム - MoveTo item</param>
        /// <returns>true...包含、false...非包含</returns>
        private static bool isContainmentFile(CDtFileItem i_srcItem, CDtFileItem i_destItem) {
            // Compares the two locations after ToUnmountedNetworkPath and Uri parsing; only the
            // path-and-query part is compared, so the host part of each URI takes no part, and the
            // match must be exact and case-sensitive.
            Uri srcLocationUri = null; 
            Uri destLocationUri = null; 
            // A Uri construction failure of either kind is rethrown as CDtArgumentException with
            // the original exception attached, so callers see a single argument error type.
            try {
                srcLocationUri = new Uri(CDtWNetFunctions.ToUnmountedNetworkPath(i_srcItem.Location));
                destLocationUri = new Uri(CDtWNetFunctions.ToUnmountedNetworkPath(i_destItem.Location));
            } catch (ArgumentException ex) { 
                throw CDtArgumentException.NewInstance("Location path is ArgumentException.",ex);
            } catch (UriFormatException ex) { 
                throw  CDtArgumentException.NewInstance("Location path is UriFormatException.",ex);
            }
            
            string srcPath = srcLocationUri.PathAndQuery;
            if (destLocationUri.PathAndQuery.Equals(srcPath) == true) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// パスが被っているかどうか
        /// </summary>
        /// <param name="i_srcItem">移動元フォルダアイテム - MoveFrom folder item</param>
        /// <param name="i_destItem">移動先フォルダアイテム - MoveTo folder item</param>
        /// <returns>true...包含、false...非包含</returns>
        private static bool isContainmentFolder(CDtFolderItem i_srcItem, CDtFolderItem i_destItem) {
            // Parses both locations the same way as isContainmentFile, but the destination counts
            // as contained when its path-and-query starts with the source's, ignoring case.
            Uri srcLocationUri = null; 
            Uri destLocationUri = null; 
            try {
                srcLocationUri = new Uri(CDtWNetFunctions.ToUnmountedNetworkPath(i_srcItem.Location));
                destLocationUri = new Uri(CDtWNetFunctions.ToUnmountedNetworkPath(i_destItem.Location));
            } catch (ArgumentException ex) { 
                throw CDtArgumentException.NewInstance("Location path is ArgumentException.",ex);
            } catch (UriFormatException ex) { 
                throw CDtArgumentException.NewInstance("Location path is UriFormatException.",ex);
            }
            string srcPath = srcLocationUri.PathAndQuery;
            // e.g. "/Share/Docs" and "/share/docs/sub" match because case is ignored, and a
            // destination equal to the source matches as well.
            if(destLocationUri.PathAndQuery.StartsWith(srcPath,StringComparison.OrdinalIgnoreCase) == true) {
                return true;
            }
            return false;
        }
    }
}
