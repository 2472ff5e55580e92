using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using System.Windows.Interop;
using System.Security.Permissions;

namespace Selnevel.elroVo.DMS.Utility
{
    #region IDtComIfEnumSearchScopeRules
    /// <summary>
    /// 検索スコープ規則列挙 COMインターフェース
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
        , Guid("AB310581-AC80-11D1-8DF3-00C04FB6EF54")]
    public interface IDtComIfEnumSearchScopeRules
    {
        /// <summary>
        /// 次の要素を取得
        /// </summary>
        /// <param name="celt">取得数</param>
        /// <param name="pprgelt">要素</param>
        /// <param name="pceltFetched">取得済み数</param>
        void NextTo([In, MarshalAs(UnmanagedType.U4)] uint celt
                          , [MarshalAs(UnmanagedType.Interface)]out object pprgelt
                          , [In, Out, MarshalAs(UnmanagedType.U4)] ref uint pceltFetched);

        /// <summary>
        /// スキップ
        /// </summary>
        /// <param name="celt">スキップ数</param>
        void Skip([In, MarshalAs(UnmanagedType.U4)] uint celt);

        /// <summary>
        /// リセット
        /// </summary>
        void Reset();
        /// <summary>
        /// クローン作成
        /// </summary>
        /// <param name="ppenum">列挙子</param>
        void Clone([MarshalAs(UnmanagedType.Interface)]out object ppenum);
    }
    #endregion
    #region IDtComIfSearchCatalogManager
    /// <summary>
    /// 検索カタログ管理 COMインターフェース
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
        , Guid("AB310581-AC80-11D1-8DF3-00C04FB6EF50")]
    public interface IDtComIfSearchCatalogManager
    {
        
        /// <summary>
        /// 名前取得
        /// </summary>
        /// <param name="pszName">名前</param>
        void get_Name([MarshalAs(UnmanagedType.LPWStr)] out string pszName);
        
        /// <summary>
        /// パラメータ取得
        /// </summary>
        /// <param name="pszName">パラメータ名</param>
        /// <param name="ppValue">パラメータ</param>
        void GetParameter([In, MarshalAs(UnmanagedType.LPWStr)] string pszName
                                    , [MarshalAs(UnmanagedType.Struct)] out _PROPVARIANT ppValue);
        /// <summary>
        /// パラメータ追加
        /// </summary>
        /// <param name="pszName">パラメータ名</param>
        /// <param name="pValue">パラメータ</param>
        void SetParameter([In, MarshalAs(UnmanagedType.LPWStr)] string pszName
                        , [In, MarshalAs(UnmanagedType.Struct)] ref _PROPVARIANT pValue);
        /// <summary>
        /// 状況取得
        /// </summary>
        /// <param name="pStatus">状態</param>
        /// <param name="pPausedReason">原因</param>
        void GetCatalogStatus([MarshalAs(UnmanagedType.U4)] out uint pStatus
                                 , [MarshalAs(UnmanagedType.U4)] out uint pPausedReason);
        /// <summary>
        /// リセット
        /// </summary>
        void Reset();
        /// <summary>
        /// リインデックス
        /// </summary>
        void Reindex();
        /// <summary>
        /// リインデックス
        /// </summary>
        /// <param name="pszPattern">対象パラメータ</param>
        void ReindexMatchingURLs([In, MarshalAs(UnmanagedType.LPWStr)] string pszPattern);
        /// <summary>
        /// リインデックス
        /// </summary>
        /// <param name="pszRootURL">対象パラメータ</param>
        void ReindexSearchRoot([In, MarshalAs(UnmanagedType.LPWStr)]
                                                 string pszRootURL);
        /// <summary>
        /// 接続タイムアウト設定
        /// </summary>
        /// <param name="dwConnectTimeout">タイムアウト時間</param>
        void put_ConnectTimeout([In, MarshalAs(UnmanagedType.U4)] uint dwConnectTimeout);

        /// <summary>
        /// 接続タイムアウト取得
        /// </summary>
        /// <param name="pdwConnectTimeout">タイムアウト時間</param>
        void get_ConnectTimeout([MarshalAs(UnmanagedType.U4)] out uint pdwConnectTimeout);
        /// <summary>
        /// データタイムアウト設定
        /// </summary>
        /// <param name="dwDataTimeout">タイムアウト時間</param>
        void put_DataTimeout([In, MarshalAs(UnmanagedType.U4)] uint dwDataTimeout);
        /// <summary>
        /// データタイムアウト取得
        /// </summary>
        /// <param name="pdwDataTimeout">タイムアウト時間</param>
        void get_DataTimeout([MarshalAs(UnmanagedType.U4)] out uint pdwDataTimeout);

        /// <summary>
        /// アイテム数取得
        /// </summary>
        /// <param name="plCount">数</param>
        void NumberOfItems([MarshalAs(UnmanagedType.U4)] out uint plCount);
        /// <summary>
        /// インデックス対象アイテム数取得
        /// </summary>
        /// <param name="plIncrementalCount">アイテム番号</param>
        /// <param name="plNotificationQueue">通知情報</param>
        /// <param name="plHighPriorityQueue">優先順位情報</param>
        void NumberOfItemsToIndex([MarshalAs(UnmanagedType.U4)] out uint plIncrementalCount
                                            , [MarshalAs(UnmanagedType.U4)] out uint plNotificationQueue
                                            , [MarshalAs(UnmanagedType.U4)] out uint plHighPriorityQueue);
        /// <summary>
        /// URL取得
        /// </summary>
        /// <param name="pszUrl">URL</param>
        void URLBeingIndexed([MarshalAs(UnmanagedType.LPWStr)] out string pszUrl);

        /// <summary>
        /// 情報取得
        /// </summary>
        /// <param name="pszURL">URL</param>
        /// <param name="pdwState">状態</param>
        void GetURLIndexingState([In, MarshalAs(UnmanagedType.LPWStr)] string pszURL
                                          , [MarshalAs(UnmanagedType.U4)] out uint pdwState);
        /// <summary>
        /// 項目取得
        /// </summary>
        /// <param name="ppISearchPersistentItemsChangedSink">通知先情報</param>
        void GetPersistentItemsChangedSink([MarshalAs(UnmanagedType.Interface)]
                                                             out object ppISearchPersistentItemsChangedSink);

        /// <summary>
        /// 通知登録
        /// </summary>
        /// <param name="pszView">ビュー</param>
        /// <param name="pViewChangedSink">通知先情報</param>
        /// <param name="pdwCookie">クッキー情報</param>
        void RegisterViewForNotification([In, MarshalAs(UnmanagedType.LPWStr)] string pszView
                                              , [In, MarshalAs(UnmanagedType.Interface)] object pViewChangedSink, [MarshalAs(UnmanagedType.U4)] out uint pdwCookie);

        /// <summary>
        /// アイテム情報取得
        /// </summary>
        /// <param name="pISearchNotifyInlineSite">送信先情報</param>
        /// <param name="riid">GUID</param>
        /// <param name="ppv">ポインタ</param>
        /// <param name="pGUIDCatalogResetSignature">カタログ情報</param>
        /// <param name="pGUIDCheckPointSignature">通知情報</param>
        /// <param name="pdwLastCheckPointNumber">通知番号</param>
        void GetItemsChangedSink([In, MarshalAs(UnmanagedType.Interface)]
                                                  object pISearchNotifyInlineSite
                                            , [In, MarshalAs(UnmanagedType.LPStruct)] Guid riid
                                            , [MarshalAs(UnmanagedType.Interface)] out object ppv
                                            , [MarshalAs(UnmanagedType.Struct)] out Guid pGUIDCatalogResetSignature
                                            , [MarshalAs(UnmanagedType.Struct)] out Guid pGUIDCheckPointSignature
                                            , [MarshalAs(UnmanagedType.U4)] out uint pdwLastCheckPointNumber);
        /// <summary>
        /// 登録解除
        /// </summary>
        /// <param name="dwCookie">クッキー</param>
        void UnregisterViewForNotification([In, MarshalAs(UnmanagedType.U4)] uint dwCookie);

        /// <summary>
        /// 拡張子の除外設定
        /// </summary>
        /// <param name="pszExtension">拡張子</param>
        /// <param name="fExclude">除外フラグ</param>
        void SetExtensionClusion([In, MarshalAs(UnmanagedType.LPWStr)] string pszExtension
                                                   , [In, MarshalAs(UnmanagedType.Bool)] bool fExclude);

        /// <summary>
        /// 除外拡張子列挙
        /// </summary>
        /// <param name="ppExtensions">除外拡張子の列挙子</param>
        void EnumerateExcludedExtensions([MarshalAs(UnmanagedType.Interface)] out object ppExtensions);
        /// <summary>
        /// クエリヘルパー取得
        /// </summary>
        /// <param name="ppSearchQueryHelper">クエリ</param>
        void GetQueryHelper([MarshalAs(UnmanagedType.Interface)] out object ppSearchQueryHelper);
        /// <summary>
        /// 発音区別設定
        /// </summary>
        /// <param name="fDiacriticSensitive">取扱</param>
        void put_DiacriticSensitivity([In, MarshalAs(UnmanagedType.Bool)]
                                                               bool fDiacriticSensitive);
        /// <summary>
        /// 発音区別取得
        /// </summary>
        /// <param name="pfDiacriticSensitive">情報</param>
        void get_DiacriticSensitivity([MarshalAs(UnmanagedType.Bool)]
                                                               out bool pfDiacriticSensitive);
        /// <summary>
        /// クローラ情報取得
        /// </summary>
        /// <param name="ppCrawlScopeManager">情報</param>
        void GetCrawlScopeManager([MarshalAs(UnmanagedType.Interface)]
                                                             out object ppCrawlScopeManager);
    }
    #endregion
}
