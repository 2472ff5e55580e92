namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    /// <summary>
    /// ワーカー実行用デリゲートのデリゲート宣言
    /// </summary>
    public delegate void ExecuteProcedureHandler();
}
