using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// 拡張アクセス権管理IF
    /// DMS単体用
    /// </summary>
    public interface IDtAccessInfoDMSV330 : IDtAccessInfoDMSV310
    {
        #region メソッド

        #region リポジトリ初期接続

        /// <summary>
        /// リポジトリ変更
        /// </summary>
        /// <param name="i_libAccess">リポジトリの登録情報</param>
        /// <param name="i_force">Trueの場合は認証情報の入力が無くても再接続を行う。Falseの場合は認証情報の入力が無い場合に再接続を行わない。</param>
        /// <returns>登録した一覧情報("キャンセル"時は null)。IList の型は、各拡張用の接続情報データ型となる。</returns>
        CDtLibraryAccessInfo Execute(CDtLibraryAccessInfo i_libAccess, bool i_force);

        #endregion リポジトリ初期接続

        #endregion
    }
}
