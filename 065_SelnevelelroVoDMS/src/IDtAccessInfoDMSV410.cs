using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// 拡張アクセス権管理IF
    /// DMS単体用 v4.1
    /// </summary>
    public interface IDtAccessInfoDMSV410 : IDtAccessInfoDMSV340
    {
        #region メソッド

        /// <summary>
        /// 公開コードの確認
        /// </summary>
        /// <param name="i_libraryPath">公開コードのパス</param>
        void CheckLibraryImport(string i_libraryPath);

        #endregion
    }
}
