using System;

namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// CDtImageInformation をリストに登録した後に呼ばれるコールバック
    /// </summary>
    /// <param name="i_information">作成した画像情報</param>
    /// <param name="i_userData">呼び出し元が指定したユーザデータ</param>
    public delegate void CreatedInformationCallback(CDtImageInformation i_information, Object i_userData);
}
