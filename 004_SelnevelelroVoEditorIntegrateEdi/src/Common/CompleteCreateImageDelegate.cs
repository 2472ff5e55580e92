namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// イメージ作成完了時の処理
    /// </summary>
    /// <param name="i_createData">作成したイメージのデータ</param>
    public delegate void CompleteCreateImageDelegate(CDtImageCreateData i_createData);
}
