using Selnevel.elroVo.Common.Data;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using System.Windows;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// アクセス情報Partner DMS
    /// </summary>
    [CLSCompliant(false)]
    public interface IDtAccessInfo
    {
        /// <summary>
        /// ライブラリ検索を実行する。
        /// </summary>
        /// <returns>ライブラリ情報リスト</returns>
        IList<CDtLibraryAccessInfo> Execute();

        /// <summary>
        /// The owner is an integer window handle, which CDtAccessInfoAdapter forwards unchanged. In
        /// that adapter, GetHostData, Execute(CDtLibraryAccessInfo, bool) and LoadGlossary depend
        /// on versioned plugin interfaces. When the plugin lacks them they return null or do
        /// nothing, so callers must accept a null result.
        /// </summary>
        IList<CDtLibraryAccessInfo> Execute(int i_owner);

        /// <summary>
        /// ライブラリ検索を実行する。
        /// </summary>
        /// <param name="i_ownerWindow">アプリケーションウィンドウハンドル</param>
        /// <returns>ライブラリ情報リスト</returns>
        IList<CDtLibraryAccessInfo> Execute(Window i_ownerWindow);

        /// <summary>
        /// 識別名禁止文字列を設定する
        /// </summary>
        /// <param name="i_restricts">識別名禁止文字列リスト</param>
        void SetNameRestrict(IList<string> i_restricts);

        /// <summary>
        /// 削除操作を行う
        /// </summary>
        /// <param name="i_target">削除対象のライブラリ情報</param>
        void Delete(CDtLibraryAccessInfo i_target);

        /// <summary>
        /// 接続管理クラス
        /// </summary>
        object ConnectionManager
        {
            // Typed as object. The adapter passes the reference through without checking its type
            // or logging it.
            set;
            get;
        }

        /// <summary>
        /// VM2 PFと MP40 PF を区別するオプションをポカヨケ Option にアップグレードする。
        /// <para>
        /// Access Info がメソッドを呼出者に返すとき、XML ( XmlNode の IList ) として返すことができるほかは
        /// バージョン 3.0 と同じ仕様です。
        /// </para>
        /// </summary>
        /// <param name="i_optionsNode">Templater AS が読み込んでいた iobemplater.xml （AS が持っている情報）</param>
        /// <returns>アップグレードされたポカヨケオプションを持つ XmlNode の IList</returns>
        IList<XmlNode> Upgrade(IXPathNavigable i_optionsNode);

        /// <summary>
        /// Capability 機能
        /// <para>
        /// アクセス情報で落ちないように
        /// </para>
        /// </summary>
        CDtAccessInfoCapability GetCapability();

        /// <summary>
        /// ライブラリ名が有効かどうか判断する。
        /// </summary>
        /// <param name="libraryName">ライブラリ名</param>
        /// <returns>有効の場合、true。無効の場合、false。</returns>
        bool IsValidLibraryName(string libraryName);

        /// <summary>
        /// ライブラリパスが有効かどうか判断する。
        /// </summary>
        /// <param name="libraryPath">ライブラリパス(ホスト名を含む）</param>
        /// <returns>有効の場合、true。無効の場合、false。</returns>
        bool IsValidLibraryPath(string libraryPath);
        
        /// <summary>
        /// ライブラリルートを作成する。
        /// </summary>
        /// <param name="i_libAccess">ライブラリアクセス情報(ライブラリパスを含む）</param>
        /// <returns>ライブラリアクセス情報</returns>
        CDtLibraryAccessInfo CreateLibraryRoot(CDtLibraryAccessInfo i_libAccess);

        /// <summary>
        /// ライブラリパスからローカルパスに変換する
        /// </summary>
        /// <param name="i_libraryRoot">ライブラリルートパス(ホスト名を含む）</param>
        /// <returns>ローカルパス</returns>
        string ChangePathFromLibrary(string i_libraryRoot);
        
        /// <summary>
        /// トライアルライブラリか判定する
        /// </summary>
        bool IsTrialConnection
        {
            // Held by the plugin itself; the adapter reads and writes it through to the plugin
            // without logging.
            set;
            get;
        }
        
        /// <summary>
        /// 接続情報を取得する
        /// </summary>
        /// <param name="i_path">ファイルが配置されているパス</param>
        /// <param name="i_timeout">タイムアウト(ms)</param>
        /// <returns>接続情報</returns>
        CDtHostData GetHostData(string i_path, int i_timeout);
        
        /// <summary>
        /// 各種設定ダイアログを表示する
        /// </summary>
        /// <param name="i_libAccess">ライブラリアクセス情報</param>
        /// <param name="i_force">強制フラグ(true : メッセージを出さない)</param>
        /// <returns>ライブラリアクセス情報</returns>
        CDtLibraryAccessInfo Execute(CDtLibraryAccessInfo i_libAccess, bool i_force);

        /// <summary>
        /// Glossaryロードを行う
        /// </summary>
        void LoadGlossary();
    }
}
