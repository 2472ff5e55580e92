/*
 * Immutable record of who set up an auto-execution folder: an owner kind plus a machine name and a
 * logged-on user name, all fixed by the constructor and exposed through private-set properties.
 */
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager
{
    /// <summary>
    /// プリンタ指定フォルダ設定者情報
    /// </summary>
    public class CDtAutoExecutionFolderOwnerInfo
    {
        #region プロパティ
        /// <summary>
        /// 設定者
        /// </summary>
        public DtAutoExecutionFolderOwner Owner
        {
            get;
            private set;
        }

        /// <summary>
        /// マシン名
        /// </summary>
        public string MachineName
        {
            get;
            private set;
        }

        /// <summary>
        /// ログオンユーザ名
        /// </summary>
        public string UserName
        {
            get;
            private set;
        }
        #endregion

        #region 初期化
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_owner">プリンタ指定フォルダ設定者</param>
        /// <param name="i_machineName">マシン名</param>
        /// <param name="i_userName">ユーザ名</param>
        public CDtAutoExecutionFolderOwnerInfo(DtAutoExecutionFolderOwner i_owner, string i_machineName, string i_userName)
        {
            // Values are stored exactly as passed, with no null or empty checks, so callers must
            // supply meaningful names.
            this.Owner = i_owner;
            this.MachineName = i_machineName;
            this.UserName = i_userName;
        }
        #endregion
    }
}
