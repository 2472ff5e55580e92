/*
 * Exposes document analysis results to other processes by reference: because this is a
 * MarshalByRefObject, a client's calls run here in the server process. CDtExtendedInfoIpcProvider
 * fills the three delegate properties before publishing. Each Trance method calls the same get
 * delegate, then a CDtIpcExtendedInfoResult factory copies only the fields that request needs, so
 * the client receives a serialized subset. SetDocument and SetCrawlState forward to the set
 * delegates in the same way.
 */
using System;
using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager.Utility.Ipc
{
    /// <summary>
    /// ドキュメント分析結果共有処理用構造体
    /// </summary>
    public class CDtExtendedInfoShared : MarshalByRefObject
    {
        /// <summary>
        /// The provider passes this same literal to CreateTerminalExclusiveName to form the real
        /// pipe name, so clients do not reach a pipe named by this text alone. OBJ_URI is the name
        /// the provider publishes this object under.
        /// </summary>
        public const string PORT_NAME = "DBManager";
        public const string OBJ_URI = "ExtendedInfoShared";

        /// <summary>
        /// コネクション生存確認用のメソッド
        /// </summary>
        /// <returns>常にtrueを返す</returns>
        public bool AliveTest()
        {
            // What matters to the caller is that the round trip succeeds; the comparison is always
            // true inside an instance method.
            return this != null;
        }

        /// <summary>
        /// ファイル名拡張情報取得
        /// </summary>
        public Func<CDtIpcExtendedInfoArgument, CDtExtendedInfo> FuncGetCDtExtendedInfo { get; set; }

        /// <summary>
        /// ファイル名拡張情報設定
        /// </summary>
        public Func<CDtIpcExtendedInfoArgument, CDtExtendedInfo> FuncSetCDtExtendedInfo { get; set; }

        /// <summary>
        /// 検索対象・除外パス情報設定
        /// </summary>
        public Func<CDtIpcCrawlSettingInfoArgument, CDtExtendedInfo> FuncSetCrawlState { get; set; }

        /// <summary>
        /// ドキュメント取得
        /// </summary>
        /// <param name="arg">引数</param>
        /// <returns></returns>
        public CDtIpcExtendedInfoResult TranceDocument(CDtIpcExtendedInfoArgument arg)
        {
            // The lookup that runs is chosen by arg.Method in the provider, not by this method, so
            // every Trance call with the same argument runs the same lookup.
            return CDtIpcExtendedInfoResult.CreateDocument(this.FuncGetCDtExtendedInfo(arg));
        }

        /// <summary>
        /// サムネイル取得(L,M,S)
        /// </summary>
        /// <param name="arg">引数</param>
        /// <returns></returns>
        public CDtIpcExtendedInfoResult TranceThumbnailAll(CDtIpcExtendedInfoArgument arg)
        {
            return CDtIpcExtendedInfoResult.CreateThumbnailAll(this.FuncGetCDtExtendedInfo(arg));
        }

        /// <summary>
        /// サムネイル取得(L)
        /// </summary>
        /// <param name="arg">引数</param>
        /// <returns></returns>
        public CDtIpcExtendedInfoResult TranceThumbnailL(CDtIpcExtendedInfoArgument arg)
        {
            // Only ThumbnailL and State are copied; the M and S thumbnails stay null in the result
            // even when they exist.
            return CDtIpcExtendedInfoResult.CreateThumbnailL(this.FuncGetCDtExtendedInfo(arg));
        }

        /// <summary>
        /// サムネイル取得(M)
        /// </summary>
        /// <param name="arg">引数</param>
        /// <returns></returns>
        public CDtIpcExtendedInfoResult TranceThumbnailM(CDtIpcExtendedInfoArgument arg)
        {
            return CDtIpcExtendedInfoResult.CreateThumbnailM(this.FuncGetCDtExtendedInfo(arg));
        }

        /// <summary>
        /// サムネイル取得(S)
        /// </summary>
        /// <param name="arg">引数</param>
        /// <returns></returns>
        public CDtIpcExtendedInfoResult TranceThumbnailS(CDtIpcExtendedInfoArgument arg)
        {
            return CDtIpcExtendedInfoResult.CreateThumbnailS(this.FuncGetCDtExtendedInfo(arg));
        }

        /// <summary>
        /// アノテーション存在状態・PDF文字列取得
        /// </summary>
        /// <param name="arg">引数</param>
        /// <returns></returns>
        public CDtIpcExtendedInfoResult TranceAnnotation(CDtIpcExtendedInfoArgument arg)
        {
             // Copies the texts, the PDF strings, the annotation flag, the page count and the
             // state.
             return CDtIpcExtendedInfoResult.CreateAnnotation(this.FuncGetCDtExtendedInfo(arg));
        }

        /// <summary>
        /// アノテーション(の存在状態)取得
        /// </summary>
        /// <param name="arg">引数</param>
        /// <returns></returns>
        public CDtIpcExtendedInfoResult TranceAnnotationAtt(CDtIpcExtendedInfoArgument arg)
        {
            return CDtIpcExtendedInfoResult.CreateAnnotationAtt(this.FuncGetCDtExtendedInfo(arg));
        }

        /// <summary>
        /// ユーザコメント埋め込み済みのIWZに付与されているユーザインデックス取得
        /// </summary>
        /// <param name="arg">引数</param>
        /// <returns></returns>
        public CDtIpcExtendedInfoResult TranceUserIndexes(CDtIpcExtendedInfoArgument arg)
        {
            // Copies only the user indexes and the state.
            return CDtIpcExtendedInfoResult.CreateUserIndexes(this.FuncGetCDtExtendedInfo(arg));
        }
     
        /// <summary>
        /// ドキュメント設定
        /// </summary>
        /// <param name="arg">引数</param>
        /// <returns></returns>
        public CDtIpcExtendedInfoResult SetDocument(CDtIpcExtendedInfoArgument arg)
        {
            // Whatever the set handler returns is shaped like a document result before it goes
            // back to the client.
            return CDtIpcExtendedInfoResult.CreateDocument(this.FuncSetCDtExtendedInfo(arg));
        }

        /// <summary>
        /// 検索対象・除外パス情報設定
        /// </summary>
        /// <param name="arg">引数</param>
        /// <returns></returns>
        public CDtIpcCrawlSettingInfoResult SetCrawlState(CDtIpcCrawlSettingInfoArgument arg)
        {
            // Only the result code travels back; it is 0 when the handler returned null.
            return CDtIpcCrawlSettingInfoResult.SetCrawlState(this.FuncSetCrawlState(arg));
        }
    }
}
