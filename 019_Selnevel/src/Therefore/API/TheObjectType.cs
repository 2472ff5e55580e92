using System.Runtime.InteropServices;

namespace Therefore.API
{
  /// <summary>
  /// The scope Guid and full name in TypeIdentifier give type equivalence with the library's enum,
  /// and changing either breaks it. The values are not contiguous (26 then 30), so they cannot be
  /// walked as a range.
  /// </summary>
  [TypeIdentifier("37687f89-8603-4e42-a5f4-4fbab011d5f3", "Therefore.API.TheObjectType")]
  public enum TheObjectType
  {
    ServerObject = 1,
    DocumentObject = 2,
    CategoryObject = 3,
    FieldObject = 4,
    DataTypeObject = 5,
    MediaPoolObject = 6,
    MediaObject = 7,
    IndexingProfileObject = 8,
    SpoolTypeObject = 9,
    QueryObject = 10, // 0x0000000A
    UserObject = 11, // 0x0000000B
    GroupObject = 12, // 0x0000000C
    CaptureProfileObject = 13, // 0x0000000D
    PreProcessorObject = 14, // 0x0000000E
    COLDFormObject = 15, // 0x0000000F
    QueryTemplateObject = 16, // 0x00000010
    FolderObject = 17, // 0x00000011
    LoaderProfileObject = 18, // 0x00000012
    WorkflowProcessObject = 19, // 0x00000013
    WorkflowTaskObject = 20, // 0x00000014
    WorkflowInstanceObject = 21, // 0x00000015
    KeyDictObject = 22, // 0x00000016
    StoragePolicyObject = 23, // 0x00000017
    DeviceObject = 24, // 0x00000018
    StorageAreaObject = 25, // 0x00000019
    CountObject = 26, // 0x0000001A
    TaskObject = 30, // 0x0000001E
    CaseDefinition = 37, // 0x00000025
    CaseObject = 38, // 0x00000026
    ReportDefinition = 41, // 0x00000029
    eForm = 47, // 0x0000002F
    /// <summary>
    /// UnknownObject is the only negative value. 0 has no member, so an unset value names nothing.
    /// </summary>
    UnknownObject = -1, // 0xFFFFFFFF
    FormImageObject = 99, // 0x00000063
    KeywordObject = 100, // 0x00000064
    MigrateObject = 101, // 0x00000065
    ConnectorsObject = 900, // 0x00000384
    StorageCtgryObject = 901, // 0x00000385
    ServerMediaPoolsObject = 902, // 0x00000386
    StorageAreaMediaObject = 903, // 0x00000387
    ServerDevicesObject = 904, // 0x00000388
    ServerMediaObject = 905, // 0x00000389
    TheSystemObject = 1000, // 0x000003E8
    COLDObject = 1001, // 0x000003E9
    ExchangeConnectorObject = 1002, // 0x000003EA
    LotusConnectorObject = 1003, // 0x000003EB
    SAPConnectorObject = 1004, // 0x000003EC
  }
}
