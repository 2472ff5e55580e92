namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// デバイスケーパビリティー（デバイスが持つ機能）
    /// </summary>
    public enum DtDeviceCapability
    {
        /// <summary>
        /// なし
        /// </summary>
        None = 0,

        /// <summary>
        /// 両面印刷
        /// </summary>
        TwoSidedPrint = 1,

        /// <summary>
        /// 製本印刷
        /// </summary>
        BookletPrint = 2,

        /// <summary>
        /// ステープル
        /// </summary>
        Staple = 3,

        /// <summary>
        /// ステープル（同一ページ）
        /// </summary>
        StapleSamePages = 4,

        /// <summary>
        /// ECOステイプル(単一)
        /// </summary>
        EcoStaple = 5,

        /// <summary>
        /// ECOステイプル(集約)
        /// </summary>
        EcoStapleGroup = 6,

        /// <summary>
        /// 分冊ステープル
        /// </summary>
        SubsetStaple = 7,

        /// <summary>
        /// パンチ
        /// </summary>
        HolePunch = 8,

        /// <summary>
        /// 折り
        /// </summary>
        Folding = 9,

        /// <summary>
        /// C折り
        /// </summary>
        CFold = 10,

        /// <summary>
        /// Z折り
        /// </summary>
        ZFold = 11,

        /// <summary>
        /// 二つ折り
        /// </summary>
        TwoFold = 12,

        /// <summary>
        /// 外三つ折り
        /// </summary>
        OuterThreeFold = 13,

        /// <summary>
        /// 四つ折り
        /// </summary>
        FourFold = 14,

        /// <summary>
        /// 中綴じ
        /// </summary>
        SaddleStitch = 15,

        /// <summary>
        /// 中綴じ折り
        /// </summary>
        SaddleFold = 16,

        /// <summary>
        /// 折りパターン
        /// </summary>
        FoldPattern = 17,

        /// <summary>
        /// トラスト印刷
        /// </summary>
        TrustPrint = 18,

        /// <summary>
        /// 2色印刷
        /// </summary>
        TwoTonePrint = 19,

        /// <summary>
        /// 自動カラー印刷
        /// </summary>
        AutoColorPrint = 20,

        /// <summary>
        /// カラー印刷
        /// </summary>
        ColorPrint = 21,

        /// <summary>
        /// カラーモード
        /// </summary>
        ColorMode = 22,

        /// <summary>
        /// 排紙面を回転
        /// </summary>
        OutputRotate = 23,

        /// <summary>
        /// 後処理
        /// </summary>
        OutputMethod = 24,

        /// <summary>
        /// オフセット
        /// </summary>
        OutputOffset = 25,

        /// <summary>
        /// 排紙先
        /// </summary>
        OutputBin = 26,

        /// <summary>
        /// 排紙面
        /// </summary>
        FaceUpDown = 27,

        /// <summary>
        /// 混在用紙
        /// </summary>
        MixedPaper = 28,

        /// <summary>
        /// マルチインサータ
        /// </summary>
        MultiInserter = 29,

        /// <summary>
        /// 表紙挿入
        /// </summary>
        SingleFrontInsertion = 30,

        /// <summary>
        /// 裏表紙挿入
        /// </summary>
        SingleBackInsertion = 31,

        /// <summary>
        /// インデックス紙の種類
        /// </summary>
        TabPaperType = 32,

        /// <summary>
        /// インデックス紙の給紙元
        /// </summary>
        TabPaperSource = 33,

        /// <summary>
        /// 給紙元
        /// </summary>
        PaperSource = 34,

        /// <summary>
        /// 製本の印刷方法
        /// </summary>
        BookletPrintingProcess = 35,

        /// <summary>
        /// 製本の余白
        /// </summary>
        BookletMargin = 36,

        /// <summary>
        /// 製本の中央寄せ
        /// </summary>
        ApproachBookletCenter = 37,

        /// <summary>
        /// 製本の分冊
        /// </summary>
        BookletDivide = 38
    }
}
