/*
 * Holds one change notification: the file path, the update type and the time. GetFilePathWithCheck
 * maps a path under a Fax folder onto a library root and returns it only if that file exists;
 * otherwise it logs and returns null. Equals treats two notifications as equal when the path
 * (ignoring case), the type and the time all match. FileTime joins the two 32-bit halves of a file
 * time into one long.
 */
using System;
using System.Linq;
using System.Text;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Utility.DBManager.ProcessHelper;
using System.ServiceProcess;
using System.Security.Permissions;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using System.IO;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.DMS.Utility.DBManager.Fax
{
   /// <summary>
   /// IWZ更新通知に必要な情報クラス
   /// Fax通知プロバイダ用格納情報クラス
   /// </summary>
   public class CDtNotifyInfo
   {
       #region 定数
       /// <summary>
       /// The backslashes on both sides mean only a whole folder named Fax matches, not a folder
       /// name such as "MyFax".
       /// </summary>
       private const string FAX_FOLDER_NAME = "\\Fax\\";
       #endregion 定数

       #region フィールド
       private static CIwLogger s_logger = CIwLogManager.GetLogger("DMS.DST");
       #endregion フィールド

       #region プロパティ
       /// <summary>
       /// ファイルパス
       /// </summary>
       public string FileName { get; set; }

       /// <summary>
       /// 更新種別
       /// </summary>
       public DtUpdateType UpdateType { get; set; }

       /// <summary>
       /// 通知時間
       /// </summary>
       public DateTime Time { get; set; }

       #endregion プロパティ

       #region コンストラクタ / デストラクタ
       #region CDtNotifyInfo
       /// <summary>
       /// With these defaults the empty FileName fails the Fax check, so GetFilePathWithCheck
       /// returns null.
       /// </summary>
       public CDtNotifyInfo()
       {
           this.FileName = string.Empty;
           this.UpdateType = DtUpdateType.None;
           this.Time = DateTime.MinValue;
       }
       #endregion CDtNotifyInfo
       #endregion コンストラクタ / デストラクター

       #region メソッド
       #region GetFilePathWithCheck
       /// <summary>
       /// パスチェック済みのファイルパスを取得
       /// </summary>
       /// <param name="i_rootDir">ルートパス</param>
       /// <returns>パスチェック済みのファイル名(存在しない場合はNull)</returns>
       public string GetFilePathWithCheck(string i_rootDir)
       {
           // パス("...\Fax\...."で判定を行い存在しなければNullを返却)
           if (!FileName.Contains(FAX_FOLDER_NAME))
           {
               // Contains is an ordinal, case-sensitive test, so a path whose folder is written
               // "\fax\" is rejected here.
               s_logger.LogError("CDtNotifyInfo.FileName is not include 'Fax' folder. Value={0}", FileName);
               return null;
           }

           // ライブラリファイルパスを構築
           string path = System.IO.Path.Combine(i_rootDir
               , FileName.Substring(FileName.LastIndexOf(FAX_FOLDER_NAME, System.StringComparison.OrdinalIgnoreCase)
                      + FAX_FOLDER_NAME.Length));
           // Example: FileName "C:\in\Fax\a\b.iwx" with root "D:\lib" gives "D:\lib\a\b.iwx". Only
           // the part after the last "\Fax\" is kept, so with nested Fax folders the path is taken
           // from the innermost one.
           if (!File.Exists(path))
           {
               s_logger.LogError("CDtNotifyInfo.FileName is not exist. Value={0}", path);
               return null;
           }
           return path;
       }
       #endregion GetFilePathWithCheck
       #region Equals
       /// <summary>
       /// 比較
       /// </summary>
       /// <param name="obj">比較対象</param>
       /// <returns>比較結果</returns>
       public override bool Equals(object obj)
       {
           CDtNotifyInfo param = obj as CDtNotifyInfo;
           if (param == null)
           {
               return false;
           }
           if (this.FileName.Equals(param.FileName, System.StringComparison.OrdinalIgnoreCase)
               && this.UpdateType == param.UpdateType)
           {
               // The times must be equal to the tick, so two notices for the same file and type a
               // moment apart are not equal.
               if (this.Time.CompareTo(param.Time) == 0)
               {
                   return true;
               }
           }
           return false;
       }

       /// <summary>
       /// ハッシュコード取得
       /// </summary>
       /// <returns>ハッシュコード</returns>
       public override int GetHashCode()
       {
           return base.GetHashCode();
       }
       #endregion Equals
       #endregion  メソッド

   }
    /// <summary>
    /// 最終更新日を取得するために使用される構造体
    /// </summary>
    internal struct FileTime
    {
        public uint dwLowDateTime;
        public uint dwHighDateTime;

        /// <summary>
        /// Example, on a little-endian machine: high 1 and low 2. The four high bytes padded to
        /// eight read back as 1, the shift gives 0x100000000, and ORing in the low part gives
        /// 4294967298.
        /// </summary>
        public static implicit operator long(FileTime fileTime)
        {
            byte[] longBytes = BitConverter.GetBytes(fileTime.dwHighDateTime);

            Array.Resize<byte>(ref longBytes, 8);
            return (BitConverter.ToInt64(longBytes, 0) << 32) | fileTime.dwLowDateTime;
        }
    }
}
