namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// メモリ不足・ディスク不足の判定結果 (<see cref="CDtErrorAnalysis"/>)
    /// </summary>
    public enum DtNotEnoughError
    {
        /// <summary>メモリ不足でもディスク不足でもない (その他のエラー)</summary>
        NoneNotEnough = 0,

        /// <summary>その他のエラー (<see cref="NoneNotEnough"/> と同じ)</summary>
        DtNotEnough_OtherError = NoneNotEnough,

        /// <summary>メモリ不足</summary>
        Memory = 1,

        /// <summary>メモリ不足 (<see cref="Memory"/> と同じ)</summary>
        NoMemory = Memory,

        /// <summary>メモリ不足 (<see cref="Memory"/> と同じ)</summary>
        NotEnoughMemoryException = Memory,

        /// <summary>ディスク不足</summary>
        HDD = 2,

        /// <summary>ディスク不足 (<see cref="HDD"/> と同じ)</summary>
        NotEnoughDiskException = HDD,
    }
}
