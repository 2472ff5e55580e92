namespace Selnevel.elroVo.Binder.Output
{
    /// <summary>
    /// リターンコードに含めるクラスコード。処理結果コードと重ならないよう100単位で振ります。
    /// </summary>
    public enum ClassCode
    {
        /// <summary>CDtDefines</summary>
        Defines = 100,

        /// <summary>CDtOutputter</summary>
        Outputter = 200,

        /// <summary>CDtLayoutedDocumentMaker</summary>
        Layouted = 300,

        /// <summary>CDtDevmodeOperator</summary>
        Devmode = 400,

        /// <summary>CDtPrintDocument</summary>
        PrintDocument = 500,
    }
}
