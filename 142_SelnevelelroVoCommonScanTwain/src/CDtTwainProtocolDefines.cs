namespace Selnevel.elroVo.Common.Scan.Twain
{
    #region TWAINプロトコル定数

    /// <summary>
    /// データグループ(DG_xxx)。DSM_Entryには TW_UINT32 で渡す。
    /// </summary>
    internal enum DG : uint
    {
        /// <summary>DG_CONTROL</summary>
        Control = 0x0001,
        /// <summary>DG_IMAGE</summary>
        Image = 0x0002
    }

    /// <summary>
    /// データ引数種別(DAT_xxx)。DSM_Entryには TW_UINT16 で渡す。
    /// </summary>
    internal enum DAT : ushort
    {
        /// <summary>DAT_CAPABILITY</summary>
        Capability = 0x0001,
        /// <summary>DAT_EVENT</summary>
        Event = 0x0002,
        /// <summary>DAT_IDENTITY</summary>
        Identity = 0x0003,
        /// <summary>DAT_PARENT</summary>
        Parent = 0x0004,
        /// <summary>DAT_PENDINGXFERS</summary>
        PendingXfers = 0x0005,
        /// <summary>DAT_STATUS</summary>
        Status = 0x0008,
        /// <summary>DAT_USERINTERFACE</summary>
        UserInterface = 0x0009,
        /// <summary>DAT_IMAGEINFO</summary>
        ImageInfo = 0x0101,
        /// <summary>DAT_IMAGENATIVEXFER</summary>
        ImageNativeXfer = 0x0104
    }

    /// <summary>
    /// メッセージ(MSG_xxx)。DSM_Entryには TW_UINT16 で渡す。
    /// </summary>
    internal enum MSG : ushort
    {
        /// <summary>MSG_NULL: ソースから通知することがない</summary>
        NullX = 0x0000,
        /// <summary>MSG_GET</summary>
        Get = 0x0001,
        /// <summary>MSG_GETCURRENT</summary>
        GetCurrent = 0x0002,
        /// <summary>MSG_GETFIRST</summary>
        GetFirst = 0x0004,
        /// <summary>MSG_GETNEXT</summary>
        GetNext = 0x0005,
        /// <summary>MSG_SET</summary>
        Set = 0x0006,
        /// <summary>MSG_RESET</summary>
        Reset = 0x0007,
        /// <summary>MSG_OPENDSM</summary>
        OpenDSM = 0x0301,
        /// <summary>MSG_CLOSEDSM</summary>
        CloseDSM = 0x0302,
        /// <summary>MSG_OPENDS</summary>
        OpenDS = 0x0401,
        /// <summary>MSG_CLOSEDS</summary>
        CloseDS = 0x0402,
        /// <summary>MSG_USERSELECT</summary>
        UserSelect = 0x0403,
        /// <summary>MSG_DISABLEDS</summary>
        DisableDS = 0x0501,
        /// <summary>MSG_ENABLEDS</summary>
        EnableDS = 0x0502,
        /// <summary>MSG_PROCESSEVENT</summary>
        ProcessEvent = 0x0601,
        /// <summary>MSG_ENDXFER</summary>
        EndXfer = 0x0701
    }

    /// <summary>
    /// DSM_Entryの戻り値(TWRC_xxx)。TW_UINT16。
    /// </summary>
    internal enum TWRC : ushort
    {
        /// <summary>TWRC_SUCCESS</summary>
        Success = 0,
        /// <summary>TWRC_FAILURE: 詳細はDAT_STATUSの条件コードで取得する</summary>
        Failure = 1,
        /// <summary>TWRC_CANCEL</summary>
        Cancel = 3,
        /// <summary>TWRC_NOTDSEVENT: ウィンドウメッセージがソース宛てではない</summary>
        NotDSEvent = 5,
        /// <summary>TWRC_XFERDONE</summary>
        XferDone = 6,
        /// <summary>TWRC_ENDOFLIST: MSG_GETNEXTでソースが尽きた</summary>
        EndOfList = 7
    }

    /// <summary>
    /// 条件コード(TWCC_xxx)。DT_TW_STATUS.ConditionCodeの値。
    /// </summary>
    internal enum TWCC : ushort
    {
        /// <summary>TWCC_SUCCESS</summary>
        Success = 0,
        /// <summary>TWCC_BUMMER</summary>
        Bummer = 1,
        /// <summary>TWCC_LOWMEMORY</summary>
        Lowmemory = 2,
        /// <summary>TWCC_NODS: ソースが見つからない</summary>
        Nods = 3,
        /// <summary>TWCC_MAXCONNECTIONS</summary>
        Maxconnections = 4,
        /// <summary>TWCC_OPERATIONERROR</summary>
        Operationerror = 5,
        /// <summary>TWCC_BADCAP</summary>
        Badcap = 6,
        /// <summary>TWCC_BADPROTOCOL</summary>
        Badprotocol = 9,
        /// <summary>TWCC_BADVALUE</summary>
        Badvalue = 10,
        /// <summary>TWCC_SEQERROR</summary>
        Seqerror = 11,
        /// <summary>TWCC_BADDEST</summary>
        Baddest = 12,
        /// <summary>TWCC_CAPUNSUPPORTED</summary>
        Capunsupported = 13,
        /// <summary>TWCC_CAPBADOPERATION</summary>
        Capbadoperation = 14,
        /// <summary>TWCC_CAPSEQERROR</summary>
        Capseqerror = 15,
        /// <summary>TWCC_DENIED</summary>
        Denied = 16,
        /// <summary>TWCC_FILEEXISTS</summary>
        Fileexists = 17,
        /// <summary>TWCC_FILENOTFOUND</summary>
        Filenotfound = 18,
        /// <summary>TWCC_NOTEMPTY</summary>
        Notempty = 19,
        /// <summary>TWCC_PAPERJAM</summary>
        Paperjam = 20,
        /// <summary>TWCC_PAPERDOUBLEFEED</summary>
        Paperdoublefeed = 21,
        /// <summary>TWCC_FILEWRITEERROR</summary>
        Filewriteerror = 22,
        /// <summary>TWCC_CHECKDEVICEONLINE</summary>
        Checkdeviceonline = 23
    }

    /// <summary>
    /// ケーパビリティ(CAP_xxx / ICAP_xxx)。DT_TW_CAPABILITY.Capの値。
    /// </summary>
    internal enum CAP : ushort
    {
        /// <summary>ICAP_UNITS</summary>
        Units = 0x0102,
        /// <summary>ICAP_XFERMECH</summary>
        XferMech = 0x0103,
        /// <summary>CAP_FEEDERENABLED</summary>
        Feederenabled = 0x1002,
        /// <summary>CAP_AUTOFEED</summary>
        Autofeed = 0x1007
    }

    /// <summary>
    /// ICAP_UNITSの値(TWUN_xxx)。
    /// </summary>
    internal enum CAP_UNIT : ushort
    {
        /// <summary>TWUN_INCHES</summary>
        Inches = 0,
        /// <summary>TWUN_CENTIMETERS</summary>
        Centimeters = 1,
        /// <summary>TWUN_PICAS</summary>
        Picas = 2,
        /// <summary>TWUN_TWIPS</summary>
        Twips = 4,
        /// <summary>TWUN_PIXELS</summary>
        Pixels = 5
    }

    /// <summary>
    /// コンテナ種別(TWON_xxx)。DT_TW_CAPABILITY.ConTypeの値。
    /// </summary>
    internal enum TWON : ushort
    {
        /// <summary>TWON_ONEVALUE</summary>
        OneValue = 5,
        /// <summary>
        /// TWON_DONTCARE16: 取得要求ではコンテナ種別をソースに任せ、ソースが現在値を入れたコンテナを返す
        /// </summary>
        CurrentValue = 0xFFFF
    }

    /// <summary>
    /// アイテム型(TWTY_xxx)。DT_TW_ONE_VALUE.ItemTypeの値。
    /// </summary>
    internal enum TWTY : ushort
    {
        /// <summary>TWTY_BOOL</summary>
        BOOL = 6
    }

    /// <summary>
    /// TW_BOOLの値。
    /// </summary>
    internal enum TWBOOL : ushort
    {
        /// <summary>TRUE</summary>
        True = 1
    }

    /// <summary>
    /// ICAP_XFERMECHの値(TWSX_xxx)。
    /// </summary>
    internal enum TWSX : ushort
    {
        /// <summary>TWSX_NATIVE: DIBのグローバルメモリハンドルで転送する</summary>
        Native = 0
    }

    #endregion
}
