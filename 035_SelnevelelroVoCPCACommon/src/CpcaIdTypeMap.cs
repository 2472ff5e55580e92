/*
 * Holds three static lookup tables that pair numeric ids with the .NET types used for operations,
 * events and attributes. Each table is built when the class is first used, by handing a ushort id
 * array and a Type array of equal length to a factory method. The three read-only properties
 * expose the resulting dictionaries.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Packet;

namespace Selnevel.elroVo.CPCA.Common
{
 public class CpcaIdTypeMap
 {
  /// <summary>
  /// Listed position by position with m_OperationTypes, nine entries each. When editing, keep both
  /// arrays the same length and in matching order.
  /// </summary>
  private static ushort[] m_OperationIds = new ushort[] { 110, 114, 2, 63, 102, 103, 106, 10, 1 };
  private static Type[] m_OperationTypes = new Type[] { typeof(CpcaAcquireRecords2), typeof(CpcaListObjects2), typeof(CpcaReserve), typeof(CpcaUnreserve), typeof(CpcaGet2), typeof(CpcaGetListElement), typeof(CpcaSetListElement), typeof(CpcaNotify), typeof(CpcaEcho) };
  /// <summary>
  /// Static field initializers run in textual order, so both arrays must be declared above this
  /// line. Moving this field above them would pass null arrays to the factory.
  /// </summary>
  private static readonly IDictionary<ushort, Type> m_OperationMap = CpcaPacketFactory.CreatePacketFactoryDictionary(m_OperationIds, m_OperationTypes);

  /// <summary>
  /// Four event ids, in the same order as the four types in m_EventTypes.
  /// </summary>
  private static ushort[] m_EventIds = new ushort[] { 152, 154, 54, 24 };
  private static Type[] m_EventTypes = new Type[] { typeof(CpcaEvent00152_ReportComponentStateChanged3), typeof(CpcaEvent00154_ReportJobStateChanged3), typeof(CpcaEvent00054_ReportFaxResult), typeof(CpcaEvent00024_ReportJobListChanged) };
  /// <summary>
  /// Event types are built by the attribute factory rather than the packet factory used for
  /// operations. The event map therefore follows the attribute map's construction path.
  /// </summary>
  private static readonly IDictionary<ushort, Type> m_EventMap = CpcaAttributeFactory.CreateAttributeFactoryDictionary(m_EventIds, m_EventTypes);

  /// <summary>
  /// Thirty-two attribute ids, laid out four per row so that each row lines up with the matching
  /// row of four types in m_AttributeTypes.
  /// </summary>
  private static ushort[] m_AttributeIds = new ushort[] { 11508, 11502, 11512, 11510,
                                                          2, 280, 305, 319,
                                                          6, 197, 20, 9,
                                                          279, 4, 2024, 6006,
                                                          4020, 4006, 4003, 278,
                                                          4132, 283, 4019, 240,
                                                          282, 30, 6004, 6022,
                                                          11517, 1097, 1003, 358,
  };
  private static Type[] m_AttributeTypes = new Type[] { typeof(CpcaAtt11508_LogDeliveryObjectList), typeof(CpcaAtt11502_LogType), typeof(CpcaAtt11512_LogRecordWritePointer), typeof(CpcaAtt11510_LogRecordMaxNumber),
                                                        typeof(CpcaAtt00002_NotificationProfile), typeof(CpcaAtt00280_ClientJobId), typeof(CpcaAtt00305_BillingCode), typeof(CpcaAtt00319_JobOwnerDomain),
                                                        typeof(CpcaAtt00006_JobOwner), typeof(CpcaAtt00197_JobIdNumberOnClient), typeof(CpcaAtt00020_UserId), typeof(CpcaAtt00009_JobSubmissionTimeOnClient),
                                                        typeof(CpcaAtt00279_JobDetailName), typeof(CpcaAtt00004_JobName), typeof(CpcaAtt02024_PagesCompleted), typeof(CpcaAtt06006_FaxCommTime),
                                                        typeof(CpcaAtt04020_FaxErrorPage), typeof(CpcaAtt04006_FaxProtocol), typeof(CpcaAtt04003_NormalDialData), typeof(CpcaAtt00278_PagesCompleted2),
                                                        typeof(CpcaAtt04132_NormalDialData2), typeof(CpcaAtt00283_JobState2), typeof(CpcaAtt04019_FaxCommStateList), typeof(CpcaAtt00240_JobStartExecutionMode),
                                                        typeof(CpcaAtt00282_ComponentState2), typeof(CpcaAtt00030_JobTimeAtCompleted), typeof(CpcaAtt06004_JobCompleteState), typeof(CpcaAtt06022_JobCompleteState2),
                                                        typeof(CpcaAtt11517_LogRecordFieldSupportedByAcquireRecords2), typeof(CpcaAtt01097_OptionParameterSupported), typeof(CpcaAtt01003_SupervisorAttributesSupported), typeof(CpcaAtt00358_JobDetailName2), };
  /// <summary>
  /// Relies on m_AttributeIds and m_AttributeTypes already holding their 32 entries. Like the other
  /// maps, it depends on the declaration order above.
  /// </summary>
  private static readonly IDictionary<ushort, Type> m_AttributeMap = CpcaAttributeFactory.CreateAttributeFactoryDictionary(m_AttributeIds, m_AttributeTypes);

  /// <summary>
  /// Each getter returns the stored dictionary itself rather than a copy, so every caller sees the
  /// same instance.
  /// </summary>
  public static IDictionary<ushort, Type> OperationMap { get { return m_OperationMap; } }
  public static IDictionary<ushort, Type> EventMap { get { return m_EventMap; } }
  public static IDictionary<ushort, Type> AttributeMap { get { return m_AttributeMap; } }
 }
}
