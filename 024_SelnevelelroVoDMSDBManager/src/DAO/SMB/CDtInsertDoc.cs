/*
 * Fills the parameters of the Document INSERT inherited from CDtAbstractInsertDoc with a notified
 * item's properties. No default parameter object is created, so the caller must assign a
 * CDtDbmItemInfo before execution. SetDbParameters then fills thirteen slots by position, deriving
 * the parent folder, the initial extended-info state and the two search-normalized columns from
 * the item.
 */
using System;
using System.Data.Common;
using System.IO;

using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.DMS.DBManager.SMB;
using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// [SMB]通知されたドキュメントを Document テーブルへ登録する
    /// </summary>
    public class CDtInsertDoc : CDtAbstractInsertDoc<CDtDbmItemInfo>
    {
        /// <summary>
        /// パラメータは呼び出し側が設定する
        /// </summary>
        protected override CDtDbmItemInfo NewParameters()
        {
            // Because this returns null, SetDbParameters throws ArgumentNullException if the
            // caller never set Parameters.
            return null;
        }

        /// <summary>
        /// パラメータ設定(CDtAbstractInsertDoc.CreateParameters の順)
        /// </summary>
        /// <param name="dbParameters">パラメータコレクション</param>
        /// <param name="parameters">ドキュメント情報</param>
        protected override void SetDbParameters(DbParameterCollection dbParameters, CDtDbmItemInfo parameters)
        {
            if (dbParameters == null)
            {
                throw new ArgumentNullException("dbParameters");
            }
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            // The running index ties each value to a parameter position, so inserting or
            // reordering a line here shifts every later column.
            int i = 0;
            // Only the directory part of the encoded location is stored, e.g. \\srv\share\a\b.pdf
            // gives \\srv\share\a; Path.GetDirectoryName returns null for a root path.
            dbParameters[i++].Value = Path.GetDirectoryName(parameters.EncodedAbsLocation);   // 親フォルダ
            dbParameters[i++].Value = parameters.FileLeafName;                                // FileLeafName
            dbParameters[i++].Value = parameters.Name;                                        // Name
            dbParameters[i++].Value = parameters.FileExtension;                               // FileExtension
            dbParameters[i++].Value = parameters.FileAttributes;                              // FileAttributes
            dbParameters[i++].Value = parameters.FileSize;                                    // FileSize
            dbParameters[i++].Value = parameters.Created;                                     // Created
            dbParameters[i++].Value = parameters.Modified;                                    // Modified
            dbParameters[i++].Value = parameters.HasAnnotation;                               // HasAnnotation
            dbParameters[i++].Value = parameters.TotalPages;                                  // TotalPages
            // 拡張情報を取得する拡張子は未取得、それ以外は取得しない状態で登録する(監視・巡回と同じ)
            dbParameters[i++].Value = CDtCrawler.NeedGetExtended(parameters.FileExtension)
                ? (long)DtExtendedInfoState.NotProcessed : (long)DtExtendedInfoState.ExtendedNoRetry;  // ExtendedInfoState
            // The search columns come from the same leaf name and extension through
            // CIwString.ToSearchNormalize, so they stay in step with the raw values written above.
            dbParameters[i++].Value = CIwString.ToSearchNormalize(parameters.FileLeafName);   // S_FileLeafName
            dbParameters[i++].Value = CIwString.ToSearchNormalize(parameters.FileExtension);  // S_FileExtension
        }
    }
}
