/*
 * Maps one CDtDbmItemInfo onto the parameters of the Document table INSERT defined in the base
 * class. Values are assigned strictly by position, so their order must match the order in which
 * the base class creates its parameters. The location, names, extension, attributes, size and
 * timestamps come from the item, and a constant content flag is written. The remaining HS_ columns
 * are set to null.
 */
using System;
using System.Data.Common;
using System.IO;

using Selnevel.iW.Common.Library.IO;

using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;
using Selnevel.elroVo.DMS.DBManager.DMConvert;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert
{
    /// <summary>
    /// ドキュメントテーブルへの挿入
    /// </summary>
    public class CDtInsertDoc : CDtAbstractInsertDoc<CDtDbmItemInfo>
    {
        /// <summary>
        /// パラメータを宣言して返す
        /// </summary>
        /// <returns>パラメータ</returns>
        protected override CDtDbmItemInfo NewParameters()
        {
            // There is no default item, so callers must assign Parameters before executing, or
            // SetDbParameters throws ArgumentNullException.
            return null;
        }
        #region パラメータの作成と値の設定


        /// <summary>
        /// パラメータの値を設定
        /// </summary>
        /// <param name="dbParameters">DBパラメータコレクション</param>
        /// <param name="parameters">INSERTパラメータ</param>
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

            int i = 0;
            // Only the directory part of the encoded location is stored. Path.GetDirectoryName
            // returns null for a root path or a null input, and that null becomes the value.
            dbParameters[i++].Value = Path.GetDirectoryName(parameters.EncodedAbsLocation);
            dbParameters[i++].Value = parameters.FileLeafName;
            dbParameters[i++].Value = parameters.Name;
            dbParameters[i++].Value = parameters.FileExtension;
            dbParameters[i++].Value = parameters.FileAttributes;//HS_ファイル属性値
            dbParameters[i++].Value = parameters.FileSize;//HS_ファイルサイズ
            dbParameters[i++].Value = parameters.Created;//HS_作成日時
            dbParameters[i++].Value = parameters.Modified;//HS_更新日時
            dbParameters[i++].Value = null;//HS_配置日時
            dbParameters[i++].Value = null;//HS_作成者
            dbParameters[i++].Value = null;//HS_更新者
            dbParameters[i++].Value = null;//HS_配置者
            dbParameters[i++].Value = null;//HS_登録番号
            dbParameters[i++].Value = null;//HS_登録年月日
            dbParameters[i++].Value = null;//HS_アプリケーション名
            dbParameters[i++].Value = null;//HS_概要
            dbParameters[i++].Value = null;//HS_バージョン
            dbParameters[i++].Value = null;//HS_コメント
            dbParameters[i++].Value = null;//HS_タグ
            dbParameters[i++].Value = 1;//コンテントフラグ（WriteParamへの影響は無し）
            // The leaf name and extension are also stored in search-normalized form from
            // CIwString.ToSearchNormalize, alongside the raw values set above.
            dbParameters[i++].Value = CIwString.ToSearchNormalize(parameters.FileLeafName);
            dbParameters[i++].Value = CIwString.ToSearchNormalize(parameters.FileExtension);//HS_拡張子
            dbParameters[i++].Value = null;//HS_サムネイル
            dbParameters[i++].Value = null;//HS_登録カテゴリ1
            dbParameters[i++].Value = null;//HS_登録カテゴリ2
            dbParameters[i++].Value = null;//HS_登録カテゴリ3
            dbParameters[i++].Value = null;//HS_アノテーション有
            dbParameters[i++].Value = null;//HS_ラージコンテント有
            dbParameters[i++].Value = null;//HS_メモ有
        }
        #endregion
    }
}
