using System.Collections.Generic;
using System.Windows;
using System.Xml;
using System.Xml.XPath;

using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// 拡張アクセス権管理IF
    /// DMS単体用
    /// </summary>
    public interface IDtAccessInfoDMS
    {

        #region メソッド

        #region リポジトリ初期接続

        /// <summary>
        /// キャビネット登録情報設定画面 呼び出し
        /// </summary>
        /// <returns>登録した一覧情報("キャンセル"時は null)。IList の型は、各拡張用の接続情報データ型となる。</returns>
        IList<CDtLibraryAccessInfo> Execute();

        /// <summary>
        /// キャビネット登録情報設定画面 呼び出し
        /// </summary>
        /// <param name="i_owner">親ウィンドウハンドル</param>
        /// <returns> 登録した一覧情報("キャンセル"時は null)。IList の型は、各拡張用の接続情報データ型となる。</returns>
        IList<CDtLibraryAccessInfo> Execute(int i_owner);

        /// <summary>
        /// キャビネット登録情報設定画面 呼び出し
        /// </summary>
        /// <param name="i_ownerWindow">親ウィンドウハンドル</param>
        /// <returns>登録した一覧情報("キャンセル"時は null)。IList の型は、各拡張用の接続情報データ型となる。</returns>
        IList<CDtLibraryAccessInfo> Execute(Window i_ownerWindow);

        /// <summary>
        /// 取得対象の属性名を制限する
        /// </summary>
        /// <param name="i_restricts">制限する属性名（アプリケーションキーで指定）</param>
        void SetNameRestrict(IList<string> i_restricts);

        /// <summary>
        /// ライブラリ削除（プロトコルパス変更時使用）
        /// </summary>
        /// <param name="i_target">削除対象情報</param>
        void Delete(CDtLibraryAccessInfo i_target);

        #endregion リポジトリ初期接続

        #region Option編集

        /// <summary>
        /// Options イベントの前に呼び出される。Options の値を変更するために実装する
        /// </summary>
        /// <param name="i_optionsNode">現在の options データ</param>
        /// <returns>新しくするための node の一覧</returns>
        IList<XmlNode> Upgrade(IXPathNavigable i_optionsNode);

        #endregion Option編集

        #region ライブラリ情報

        /// <summary>
        /// プラグインバージョンを取得します
        /// </summary>
        /// <returns>プラグインバージョン</returns>
        string GetPluginVersion();

        /// <summary>
        /// ケイパビリティの取得
        /// </summary>
        /// <returns>ケイパビリティ</returns>
        CDtAccessInfoCapability GetCapability();

        /// <summary>
        /// ライブラリ名の妥当性チェック
        /// </summary>
        /// <param name="libraryName">ライブラリ名</param>
        /// <returns>妥当：true、不正：false</returns>
        bool IsValidLibraryName(string libraryName);

        /// <summary>
        /// ライブラリパスの妥当性チェック
        /// </summary>
        /// <param name="libraryPath">ライブラリパス</param>
        /// <returns>妥当：true、不正：false</returns>
        bool IsValidLibraryPath(string libraryPath);

        /// <summary>
        /// ライブラリルートの作成
        /// </summary>
        /// <param name="i_libAccess">リポジトリの登録情報</param>
        /// <returns>作成したライブラリの登録情報</returns>
        CDtLibraryAccessInfo CreateLibraryRoot(CDtLibraryAccessInfo i_libAccess);

        /// <summary>
        /// ライブラリルートからパスを変換する
        /// </summary>
        /// <param name="i_libraryRoot">ライブラリルート</param>
        /// <returns>変換後のパス</returns>
        string ChangePathFromLibrary(string i_libraryRoot);

        #endregion ライブラリ情報

        #endregion

        #region プロパティ

        /// <summary>
        /// 接続オブジェクトを取得または設定
        /// 返却オブジェクト（public IList<CDtLibraryAccessInfo> Execute()）として CDtLibraryAccessInfo を使わない場合で、かつ DataBindingManager プラグインを使いたい場合は必ず設定すること。
        /// </summary>
        object ConnectionManager
        {
            // Typed as object so each plug-in can keep its own connection type; readers must cast
            // it back, and casting to the wrong type throws InvalidCastException at run time.
            get;
            // The setter is part of the contract, so an implementation must keep whatever object a
            // caller assigns and return that same reference from the getter.
            set;
        }

        /// <summary>
        /// 試行接続かどうかを取得または設定
        /// </summary>
        bool IsTrialConnection
        {
            // This is only a flag; no method in this interface takes it as input, so each
            // implementation decides which of its calls consult it.
            get;
            // With an auto-implemented property it starts as false until a caller sets it true.
            set;
        }

        #endregion
    }
}
