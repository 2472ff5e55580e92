using System;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Binder.Common
{
	/// <summary>
	/// This class provides the operation related to converter from attribute to device capability index.
	/// This converter is operation of static class.
	/// </summary>
	public static class CDtAttributeToDeviceCapabilityConverter
	{
		/// <summary>
		/// Log class name
		/// </summary>
		private const string LOG_CLASS_NAME = "CDtAttributeToDeviceCapabilityConverter";

		/// <summary>
		/// A handler returns null when its capability is not needed for the given settings.
		/// Otherwise it returns an entry holding the identifier and, where needed, the settings
		/// that condition the query.
		/// </summary>
		private delegate CDtDeviceCapabilityData toDeviceCapabilityDataConvertHandler (IDictionary<DtAttribute, object> i_printSettings);
		private static object s_lockToCapabilitiesRequireConditionsMethods = new object ();
		private static Dictionary<DtDeviceCapabilityIdentifier, toDeviceCapabilityDataConvertHandler> s_toCapabilitiesRequireConditionsMethods = null;

		/// <summary>
		/// convert to attribute from device capability index by print setting interface.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>Device capability index list</returns>
		/// <exception cref="ArgumentNullException">Thrown when i_printSettings is null</exception>
		/// <exception cref="ArgumentException">Thrown when i_printSettings is empty object.</exception>
		/// <remarks>Execution timing: Every time job ticket change and device setting.</remarks>
		public static IList<CDtDeviceCapabilityData> Convert (IDictionary<DtAttribute, object> i_printSettings)
		{
			// This returns one entry per capability that needs a device query, together with the
			// settings that condition it. It rejects null or empty settings before doing any other
			// work.
			string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName ();
			List<CDtDeviceCapabilityData> capabilitiesRequireConditions = new List<CDtDeviceCapabilityData> ();

			try {
				CDtDefines.LOGGER.LogFunctionStart (methodName, "Argument1 = {0}", i_printSettings);

				// [Check for argument (1) i_printSettings]
				if (i_printSettings == null) {
					throw new ArgumentNullException ("i_printSettings");
				}
				// [(1-1)] When i_printSettings doesn't have the element
				if (i_printSettings.Count == 0) {
					throw new ArgumentException ("空の印刷設定は指定できません", "i_printSettings");
				}

				// ドライバから算出に使う決め打ちIDを管理するメソッドをコールして、
				// デバイスID配列を取得し、取得された値のループを開始し、デバイスIDで引数群を取得する
				List<DtDeviceCapabilityIdentifier> capabilityIdentifiersSortedByDeviceCapabilityIdentifier = getSortedAssociatedDeviceCapabilities (i_printSettings);

				// The result keeps the order of the identifier list. Each identifier appears at
				// most once, because each list names it once. When a handler returns null, that
				// identifier is left out rather than added as an empty entry.
				foreach (DtDeviceCapabilityIdentifier capabilityIdentifier in capabilityIdentifiersSortedByDeviceCapabilityIdentifier) {
					CDtDeviceCapabilityData capabilityRequireCondition = convertToCapabilitiesRequireConditions (capabilityIdentifier, i_printSettings);
					if (capabilityRequireCondition != null) {
						capabilitiesRequireConditions.Add (capabilityRequireCondition);
					}
				}
			} finally {
				// This also runs when an exception is thrown. In that case the log shows the
				// partial list built so far, not a returned value.
				CDtDefines.LOGGER.LogFunctionEnd (methodName, "Return = {0}", capabilitiesRequireConditions);
			}
			return capabilitiesRequireConditions;
		}

		/// <summary>
		/// convert to attribute from device capability index by collect print setting interface.
		/// </summary>
		/// <param name="i_deviceCapability">Device capability index</param>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>Object for method parameters</returns>
		private static CDtDeviceCapabilityData convertToCapabilitiesRequireConditions (DtDeviceCapabilityIdentifier i_deviceCapability, IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;

			lock (s_lockToCapabilitiesRequireConditionsMethods) {
				// The table is built on the first call and is only written inside this lock. Once
				// built it holds 26 entries, so this null-or-empty test never passes again and
				// later calls only read it. Dictionary.Add throws ArgumentException on a repeated
				// key, so each identifier may be registered only once.
				if ((s_toCapabilitiesRequireConditionsMethods == null) || (s_toCapabilitiesRequireConditionsMethods.Count == 0)) {
					s_toCapabilitiesRequireConditionsMethods = new Dictionary<DtDeviceCapabilityIdentifier, toDeviceCapabilityDataConvertHandler> ();
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.OutputPaperInfo, convertToOutputPaperInfoCapability);
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.MaxPaperWidthHeight, convertToMaxPaperWidthHeightCapability);
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.MinPaperWidthHeight, convertToMinPaperWidthHeightCapability);
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.PrintableArea, convertToPrintableAreaCapability);
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.BookletBindingLocationAlternative, convertToBookletBindingLocationAlternativeCapability);
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.TwoToneColorCombinationsAlternative, convertToTwoToneColorCombinationsAlternativeCapability);
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.BindingLocationAlternative, convertToBindingLocationAlternativeCapability);
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.MinBookletMargin, convertToMinBookletMarginCapability);
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.MaxSaddleFoldNumber, convertToMaxSaddleFoldNumberCapability);
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.MaxSaddleStitchNumber, convertToMaxSaddleStitchNumberCapability);
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.MaxMultiBinder, convertToMaxMultiBinderCapability);
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.MaxEcoStaple, convertToMaxEcoStapleCapability);
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.StaplePositionAlternative, convertToStaplePositionAlternativeCapability);
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.HolePunchAlternative, convertToHolePunchAlternativeCapability);
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.HolePunchNumber, convertToHolePunchNumberCapability);
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.FoldingAlternative, convertToFoldingAlternativeCapability);
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.FoldingAlternativeForPaperSize, convertToFoldingAlternativeForPaperSizeCapability);
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.FoldingHolePunchConditionAlternative, convertToFoldingHolePunchConditionAlternativeCapability);
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.FoldingStaplePosConditionAlternative, convertToFoldingStaplePosConditionAlternativeCapability);
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.ZFoldMixedPaperConditionAlternative, convertToZFoldMixedPaperConditionAlternativeCapability);
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.FoldPatternAlternative, convertToFoldPatternAlternativeCapability);
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.MaxNumberOfCopiesForOffset, convertToMaxNumberOfCopiesForOffsetCapability);
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.OutputBinAlternative, convertToOutputBinAlternativeCapability);
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.OutputOffset, convertToOutputOffsetCapability);
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.OutputRotate, convertToOutputRotateCapability);
					s_toCapabilitiesRequireConditionsMethods.Add (DtDeviceCapabilityIdentifier.PhysicalPaperSize, convertToPhysicalPaperSizeCapability);
				}
			}

			// This lookup runs after the lock is released. It relies on the table never changing
			// once the first build has finished.
			if (s_toCapabilitiesRequireConditionsMethods.ContainsKey (i_deviceCapability)) {
				capabilityData = s_toCapabilitiesRequireConditionsMethods [i_deviceCapability].Invoke (i_printSettings);
			} else {
				// Identifiers with no handler in the table, such as AvailableItem, MaxCopies,
				// MixedPaper or PaperBinInfo, always produce an entry with null conditions. They
				// are therefore queried on every call, whatever the settings hold. Adding a
				// handler for one of them makes it conditional, because a handler may return null.
				capabilityData = new CDtDeviceCapabilityData (i_deviceCapability, null);
			}

			return capabilityData;
		}

		#region 個別のデバイスケーパビリティを生成するメソッド
		/// <summary>
		/// convert to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToOutputPaperInfoCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;

			// OutputPaperInfo is requested only for a non-zero PaperSize. MaxPaperWidthHeight and
			// MinPaperWidthHeight are requested only for zero, so one settings set never yields
			// both kinds. The stored value must unbox to int, or the cast throws
			// InvalidCastException.
			if ((i_printSettings.ContainsKey (DtAttribute.PaperSize)) && ((int)i_printSettings [DtAttribute.PaperSize] != 0)) {
				capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.OutputPaperInfo, null);
			}
			return capabilityData;
		}
		/// <summary>
		/// convert to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToMaxPaperWidthHeightCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;

			// This is the mirror of the OutputPaperInfo test: it is true only when PaperSize is
			// present and equals 0. When PaperSize is absent, none of the three paper size entries
			// is produced.
			if ((i_printSettings.ContainsKey (DtAttribute.PaperSize)) && ((int)i_printSettings [DtAttribute.PaperSize] == 0)) {
				capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.MaxPaperWidthHeight, null);
			}
			return capabilityData;
		}
		/// <summary>
		/// Converts to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>Device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToMinPaperWidthHeightCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;

			if ((i_printSettings.ContainsKey (DtAttribute.PaperSize)) && ((int)i_printSettings [DtAttribute.PaperSize] == 0)) {
				capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.MinPaperWidthHeight, null);
			}
			return capabilityData;
		}
		/// <summary>
		/// convert to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToPrintableAreaCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;

			if ((i_printSettings.ContainsKey (DtAttribute.PaperSize))
				&& (i_printSettings.ContainsKey (DtAttribute.PaperOrient))) {
				// Each handler copies only the settings its capability depends on into a new
				// dictionary; the caller's settings dictionary itself is not passed on.
				Dictionary<DtAttribute,object> attribute = new Dictionary<DtAttribute, object> (){
					{ DtAttribute.PaperSize, i_printSettings [DtAttribute.PaperSize] },
					{ DtAttribute.PaperOrient, i_printSettings [DtAttribute.PaperOrient] },
				};
				capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.PrintableArea, attribute);
			}

			return capabilityData;
		}
		/// <summary>
		/// convert to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToPhysicalPaperSizeCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;

			// Unlike PrintableArea, this needs only PaperSize. It is produced for any PaperSize
			// value, including 0.
			if (i_printSettings.ContainsKey (DtAttribute.PaperSize)) {
				Dictionary<DtAttribute,object> attribute = new Dictionary<DtAttribute, object> (){
					{ DtAttribute.PaperSize, i_printSettings [DtAttribute.PaperSize] },
				};
				capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.PhysicalPaperSize, attribute);
			}

			return capabilityData;
		}
		/// <summary>
		/// convert to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToTwoToneColorCombinationsAlternativeCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;

			if ((i_printSettings.ContainsKey (DtAttribute.ColorMode)) && ((DtColorMode)i_printSettings [DtAttribute.ColorMode] == DtColorMode.TwoTone)) {
				capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.TwoToneColorCombinationsAlternative, null);
			}
			return capabilityData;
		}
		/// <summary>
		/// convert to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToBindingLocationAlternativeCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;
			// This is produced whenever PaperOrient is present; the orientation value is not
			// tested. Only the non-booklet list reaches this handler.
			if (i_printSettings.ContainsKey (DtAttribute.PaperOrient)) {
				Dictionary<DtAttribute,object> attribute = new Dictionary<DtAttribute, object> (){
					{ DtAttribute.PaperOrient, i_printSettings [DtAttribute.PaperOrient] },
				};
				capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.BindingLocationAlternative, attribute);
			}

			return capabilityData;
		}
		/// <summary>
		/// convert to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToMaxMultiBinderCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;

			// Only the CollectEveryChapter staple mode needs the multi-binder limit. Every other
			// mode, including Off, yields no entry.
			if ((i_printSettings.ContainsKey (DtAttribute.Staple))
				&& ((DtStaple)i_printSettings [DtAttribute.Staple] == DtStaple.CollectEveryChapter)) {
				capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.MaxMultiBinder, null);
			}
			return capabilityData;
		}
		/// <summary>
		/// convert to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToMaxEcoStapleCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;

			// Either eco staple mode triggers the same MaxEcoStaple query. The second comparison
			// runs only when the first one fails.
			if ((i_printSettings.ContainsKey (DtAttribute.Staple))
				&& ((DtStaple)i_printSettings [DtAttribute.Staple] == DtStaple.EcoCollectAllPages
					|| (DtStaple)i_printSettings [DtAttribute.Staple] == DtStaple.EcoCollectSamePage)) {
				capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.MaxEcoStaple, null);
			}
			return capabilityData;
		}
		/// <summary>
		/// convert to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToStaplePositionAlternativeCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;

			// The outer test requires stapling to be on. The inner test then needs all five keys;
			// if any is missing, no entry is produced even though stapling is on. Staple is
			// checked again inside, though it is already known to be present here.
			if ((i_printSettings.ContainsKey (DtAttribute.Staple))
				&& ((DtStaple)i_printSettings [DtAttribute.Staple] != DtStaple.Off)) {
				if ((i_printSettings.ContainsKey (DtAttribute.PaperSize))
					&& (i_printSettings.ContainsKey (DtAttribute.PaperOrient))
					&& (i_printSettings.ContainsKey (DtAttribute.BindingLocation))
					&& (i_printSettings.ContainsKey (DtAttribute.Staple))
					&& (i_printSettings.ContainsKey (DtAttribute.HolePunch))) {
					Dictionary<DtAttribute,object> attribute = new Dictionary<DtAttribute, object> (){
						{ DtAttribute.PaperSize, i_printSettings [DtAttribute.PaperSize] },
						{ DtAttribute.PaperOrient, i_printSettings [DtAttribute.PaperOrient] },
						{ DtAttribute.BindingLocation, i_printSettings [DtAttribute.BindingLocation] },
						{ DtAttribute.Staple, i_printSettings [DtAttribute.Staple] },
						{ DtAttribute.HolePunch, i_printSettings [DtAttribute.HolePunch] },
					};
					capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.StaplePositionAlternative, attribute);
				}
			}

			return capabilityData;
		}
		/// <summary>
		/// convert to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToHolePunchAlternativeCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;

			if ((i_printSettings.ContainsKey (DtAttribute.HolePunch))
				&& ((DtHolePunch)i_printSettings [DtAttribute.HolePunch] != DtHolePunch.Off)) {
				// HolePunchAlternative carries the staple settings but not HolePunch itself,
				// whereas HolePunchNumber below also carries HolePunch. Both fire only when
				// punching is on.
				if ((i_printSettings.ContainsKey (DtAttribute.PaperSize))
					&& (i_printSettings.ContainsKey (DtAttribute.PaperOrient))
					&& (i_printSettings.ContainsKey (DtAttribute.BindingLocation))
					&& (i_printSettings.ContainsKey (DtAttribute.Staple))
					&& (i_printSettings.ContainsKey (DtAttribute.StaplePosition))) {
					Dictionary<DtAttribute,object> attribute = new Dictionary<DtAttribute, object> (){
						{ DtAttribute.PaperSize, i_printSettings [DtAttribute.PaperSize] },
						{ DtAttribute.PaperOrient, i_printSettings [DtAttribute.PaperOrient] },
						{ DtAttribute.BindingLocation, i_printSettings [DtAttribute.BindingLocation] },
						{ DtAttribute.Staple, i_printSettings [DtAttribute.Staple] },
						{ DtAttribute.StaplePosition, i_printSettings [DtAttribute.StaplePosition] },
					};
					capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.HolePunchAlternative, attribute);
				}
			}

			return capabilityData;
		}
		/// <summary>
		/// convert to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToHolePunchNumberCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;

			if ((i_printSettings.ContainsKey (DtAttribute.HolePunch))
				&& ((DtHolePunch)i_printSettings [DtAttribute.HolePunch] != DtHolePunch.Off)) {
				// This uses the same gate as HolePunchAlternative, with HolePunch added to the
				// condition set, making six keys in all.
				if ((i_printSettings.ContainsKey (DtAttribute.PaperSize))
					&& (i_printSettings.ContainsKey (DtAttribute.PaperOrient))
					&& (i_printSettings.ContainsKey (DtAttribute.BindingLocation))
					&& (i_printSettings.ContainsKey (DtAttribute.Staple))
					&& (i_printSettings.ContainsKey (DtAttribute.StaplePosition))
					&& (i_printSettings.ContainsKey (DtAttribute.HolePunch))) {
					Dictionary<DtAttribute,object> attribute = new Dictionary<DtAttribute, object> (){
						{ DtAttribute.PaperSize, i_printSettings [DtAttribute.PaperSize] },
						{ DtAttribute.PaperOrient, i_printSettings [DtAttribute.PaperOrient] },
						{ DtAttribute.BindingLocation, i_printSettings [DtAttribute.BindingLocation] },
						{ DtAttribute.Staple, i_printSettings [DtAttribute.Staple] },
						{ DtAttribute.StaplePosition, i_printSettings [DtAttribute.StaplePosition] },
						{ DtAttribute.HolePunch, i_printSettings [DtAttribute.HolePunch] },
					};
					capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.HolePunchNumber, attribute);
				}
			}

			return capabilityData;
		}
		/// <summary>
		/// convert to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToFoldingAlternativeCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;

			// Any folding mode other than Off triggers this, with no conditions attached.
			if ((i_printSettings.ContainsKey (DtAttribute.Folding))
				&& ((DtFolding)i_printSettings [DtAttribute.Folding] != DtFolding.Off)) {
				capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.FoldingAlternative, null);
			}

			return capabilityData;
		}
		/// <summary>
		/// Converts to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>Device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToFoldingAlternativeForPaperSizeCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;

			if ((i_printSettings.ContainsKey (DtAttribute.Folding))
				&& ((DtFolding)i_printSettings [DtAttribute.Folding] != DtFolding.Off)) {
				// PaperSize is needed only for the condition set. Without it, no entry is produced
				// even when folding is on.
				if (i_printSettings.ContainsKey (DtAttribute.PaperSize)) {
					Dictionary<DtAttribute,object> attribute = new Dictionary<DtAttribute, object> (){
						{ DtAttribute.PaperSize, i_printSettings [DtAttribute.PaperSize] },
					};
					capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.FoldingAlternativeForPaperSize, attribute);
				}
			}

			return capabilityData;
		}
		/// <summary>
		/// Converts to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>Device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToFoldingHolePunchConditionAlternativeCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;
			bool isUsingKeyInfo = true;

			// The three tests run in order, and each later one is guarded by isUsingKeyInfo, so a
			// key is read only after the earlier checks pass. Only ZFold with punching on reaches
			// the final test. Example: Folding = ZFold with HolePunch = Off gives no entry.
			if ((!i_printSettings.ContainsKey (DtAttribute.Folding))
				|| ((DtFolding)i_printSettings [DtAttribute.Folding] != DtFolding.ZFold)) {
				isUsingKeyInfo = false;
			}
			if ((isUsingKeyInfo)
				&& ((!i_printSettings.ContainsKey (DtAttribute.HolePunch))
					|| ((DtHolePunch)i_printSettings [DtAttribute.HolePunch] == DtHolePunch.Off))) {
				isUsingKeyInfo = false;
			}
			if ((isUsingKeyInfo)
				&& ((i_printSettings.ContainsKey (DtAttribute.PaperSize))
					&& (i_printSettings.ContainsKey (DtAttribute.PaperOrient))
					&& (i_printSettings.ContainsKey (DtAttribute.BindingLocation))
					&& (i_printSettings.ContainsKey (DtAttribute.HolePunch)))) {
				Dictionary<DtAttribute,object> attribute = new Dictionary<DtAttribute, object> (){
					{ DtAttribute.PaperSize, i_printSettings [DtAttribute.PaperSize] },
					{ DtAttribute.PaperOrient, i_printSettings [DtAttribute.PaperOrient] },
					{ DtAttribute.BindingLocation, i_printSettings [DtAttribute.BindingLocation] },
					{ DtAttribute.HolePunch, i_printSettings [DtAttribute.HolePunch] },
				};
				capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.FoldingHolePunchConditionAlternative, attribute);
			}

			return capabilityData;
		}
		/// <summary>
		/// convert to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToFoldingStaplePosConditionAlternativeCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;
			bool isUsingKeyInfo = true;

			// This follows the same pattern as the hole punch case. Folding must be ZFold first,
			// then stapling must be on, then four more keys must be present before the condition
			// set is built.
			if ((!i_printSettings.ContainsKey (DtAttribute.Folding))
				|| ((DtFolding)i_printSettings [DtAttribute.Folding] != DtFolding.ZFold)) {
				isUsingKeyInfo = false;
			}
			if (isUsingKeyInfo
				&& ((!i_printSettings.ContainsKey (DtAttribute.Staple))
					|| ((DtStaple)i_printSettings [DtAttribute.Staple] == DtStaple.Off))) {
				isUsingKeyInfo = false;
			}
			if (isUsingKeyInfo
				&& (i_printSettings.ContainsKey (DtAttribute.PaperSize))
				&& (i_printSettings.ContainsKey (DtAttribute.PaperOrient))
				&& (i_printSettings.ContainsKey (DtAttribute.BindingLocation))
				&& (i_printSettings.ContainsKey (DtAttribute.StaplePosition))) {
				Dictionary<DtAttribute,object> attribute = new Dictionary<DtAttribute, object> (){
					{ DtAttribute.PaperSize, i_printSettings [DtAttribute.PaperSize] },
					{ DtAttribute.PaperOrient, i_printSettings [DtAttribute.PaperOrient] },
					{ DtAttribute.BindingLocation, i_printSettings [DtAttribute.BindingLocation] },
					{ DtAttribute.Staple, i_printSettings [DtAttribute.Staple] },
					{ DtAttribute.StaplePosition, i_printSettings [DtAttribute.StaplePosition] },
				};
				capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.FoldingStaplePosConditionAlternative, attribute);

			}

			return capabilityData;
		}
		/// <summary>
		/// Converts to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>Device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToZFoldMixedPaperConditionAlternativeCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;
			bool isUsingKeyInfo = true;

			if ((!i_printSettings.ContainsKey (DtAttribute.Folding))
				|| ((DtFolding)i_printSettings [DtAttribute.Folding] != DtFolding.ZFold)) {
				isUsingKeyInfo = false;
			}
			// IsMixedPaper is called only when Folding is ZFold, and the short-circuit stops it
			// from being called for an absent PaperSize. That is why the final test can read
			// PaperSize without checking it again.
			if (isUsingKeyInfo
				&& ((!i_printSettings.ContainsKey (DtAttribute.PaperSize))
					|| (!CDtMixedPaperInformation.IsMixedPaper ((int)i_printSettings [DtAttribute.PaperSize])))) {
				isUsingKeyInfo = false;
			}
			if (isUsingKeyInfo 
				&& ((i_printSettings.ContainsKey (DtAttribute.PaperOrient))
					&& (i_printSettings.ContainsKey (DtAttribute.BindingLocation)))) {
				Dictionary<DtAttribute,object> attribute = new Dictionary<DtAttribute, object> (){
					{ DtAttribute.PaperSize, i_printSettings [DtAttribute.PaperSize] },
					{ DtAttribute.PaperOrient, i_printSettings [DtAttribute.PaperOrient] },
					{ DtAttribute.BindingLocation, i_printSettings [DtAttribute.BindingLocation] },
				};
				capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.ZFoldMixedPaperConditionAlternative, attribute);
			}

			return capabilityData;
		}
		/// <summary>
		/// convert to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToFoldPatternAlternativeCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;

			// This is produced for any folding mode other than Off. The mode itself goes into the
			// condition set alongside PaperSize.
			if ((i_printSettings.ContainsKey (DtAttribute.Folding))
				&& ((DtFolding)i_printSettings [DtAttribute.Folding] != DtFolding.Off)
				&& (i_printSettings.ContainsKey (DtAttribute.PaperSize))) {
				Dictionary<DtAttribute,object> attribute = new Dictionary<DtAttribute, object> (){
					{ DtAttribute.PaperSize, i_printSettings [DtAttribute.PaperSize] },
					{ DtAttribute.Folding, i_printSettings [DtAttribute.Folding] },
				};
				capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.FoldPatternAlternative, attribute);
			}

			return capabilityData;
		}
		/// <summary>
		/// convert to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToOutputOffsetCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;

			// Only the presence of the three keys is tested. Their values do not matter, so Staple
			// being Off still produces an entry.
			if ((i_printSettings.ContainsKey (DtAttribute.PaperSize))
				&& (i_printSettings.ContainsKey (DtAttribute.PrintStyle))
				&& (i_printSettings.ContainsKey (DtAttribute.Staple))) {
				Dictionary<DtAttribute,object> attribute = new Dictionary<DtAttribute, object> (){
					{ DtAttribute.PaperSize, i_printSettings [DtAttribute.PaperSize] },
					{ DtAttribute.PrintStyle, i_printSettings [DtAttribute.PrintStyle] },
					{ DtAttribute.Staple, i_printSettings [DtAttribute.Staple] },
				};
				capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.OutputOffset, attribute);
			}

			return capabilityData;
		}
		/// <summary>
		/// convert to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToMaxNumberOfCopiesForOffsetCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;

			// Only an explicit True offset needs the copy limit. False or a missing key yields no
			// entry.
			if ((i_printSettings.ContainsKey (DtAttribute.OutputOffset))
				&& ((DtOutputOffset)i_printSettings [DtAttribute.OutputOffset] == DtOutputOffset.True)) {
				capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.MaxNumberOfCopiesForOffset, null);
			}

			return capabilityData;
		}
		/// <summary>
		/// convert to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToOutputRotateCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;

			// Rotation is queried only for a single, non-mixed paper size; a mixed-paper value
			// never produces this entry. The inner test repeats the PaperSize check and adds
			// OutputMethod.
			if ((i_printSettings.ContainsKey (DtAttribute.PaperSize))
				&& (!CDtMixedPaperInformation.IsMixedPaper ((int)i_printSettings [DtAttribute.PaperSize]))) {
				if ((i_printSettings.ContainsKey (DtAttribute.PaperSize))
					&& (i_printSettings.ContainsKey (DtAttribute.OutputMethod))) {
					Dictionary<DtAttribute,object> attribute = new Dictionary<DtAttribute, object> (){
						{ DtAttribute.PaperSize, i_printSettings [DtAttribute.PaperSize] },
						{ DtAttribute.OutputMethod, i_printSettings [DtAttribute.OutputMethod] },
					};
					capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.OutputRotate, attribute);
				}
			}

			return capabilityData;
		}
		/// <summary>
		/// convert to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToOutputBinAlternativeCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;
			// All eight finishing keys must be present, but their values are not tested. With
			// Staple, HolePunch or Folding set to Off, the entry is still produced and carries
			// those Off values.
			if ((i_printSettings.ContainsKey (DtAttribute.PaperSize))
				&& (i_printSettings.ContainsKey (DtAttribute.PaperOrient))
				&& (i_printSettings.ContainsKey (DtAttribute.BindingLocation))
				&& (i_printSettings.ContainsKey (DtAttribute.Staple))
				&& (i_printSettings.ContainsKey (DtAttribute.StaplePosition))
				&& (i_printSettings.ContainsKey (DtAttribute.HolePunch))
				&& (i_printSettings.ContainsKey (DtAttribute.Folding))
				&& (i_printSettings.ContainsKey (DtAttribute.OutputOffset))) {
				Dictionary<DtAttribute,object> attribute = new Dictionary<DtAttribute, object> (){
					{ DtAttribute.PaperSize, i_printSettings [DtAttribute.PaperSize] },
					{ DtAttribute.PaperOrient, i_printSettings [DtAttribute.PaperOrient] },
					{ DtAttribute.BindingLocation, i_printSettings [DtAttribute.BindingLocation] },
					{ DtAttribute.Staple, i_printSettings [DtAttribute.Staple] },
					{ DtAttribute.StaplePosition, i_printSettings [DtAttribute.StaplePosition] },
					{ DtAttribute.HolePunch, i_printSettings [DtAttribute.HolePunch] },
					{ DtAttribute.Folding, i_printSettings [DtAttribute.Folding] },
					{ DtAttribute.OutputOffset, i_printSettings [DtAttribute.OutputOffset] },
				};
				capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.OutputBinAlternative, attribute);
			}

			return capabilityData;
		}
		/// <summary>
		/// convert to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToBookletBindingLocationAlternativeCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			// Only the booklet identifier list contains this capability, so this handler is
			// reached only when PrintStyle is Booklet.
			CDtDeviceCapabilityData capabilityData = null;

			if ((i_printSettings.ContainsKey (DtAttribute.PrintStyle))
				&& ((DtPrintStyle)i_printSettings [DtAttribute.PrintStyle] == DtPrintStyle.Booklet)
				&& (i_printSettings.ContainsKey (DtAttribute.PaperOrient))) {
				Dictionary<DtAttribute,object> attribute = new Dictionary<DtAttribute, object> (){
					{ DtAttribute.PaperOrient, i_printSettings [DtAttribute.PaperOrient] },
				};
				capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.BookletBindingLocationAlternative, attribute);
			}
			return capabilityData;
		}
		/// <summary>
		/// convert to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToMinBookletMarginCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;

			bool isUsingKeyInfo = true;

			// Both tests must pass: PrintStyle must be Booklet and the manuscript adjustment must
			// be MoveToBindingPosition. The second test does not depend on the first; its own
			// ContainsKey check stops a missing key from being read.
			if ((!i_printSettings.ContainsKey (DtAttribute.PrintStyle))
				|| ((DtPrintStyle)i_printSettings [DtAttribute.PrintStyle] != DtPrintStyle.Booklet)) {
				isUsingKeyInfo = false;
			}
			if ((!i_printSettings.ContainsKey (DtAttribute.BookletManuscriptAdjustment))
				|| ((DtBookletManuscriptAdjustment)i_printSettings [DtAttribute.BookletManuscriptAdjustment] != DtBookletManuscriptAdjustment.MoveToBindingPosition)) {
				isUsingKeyInfo = false;
			}
			if (isUsingKeyInfo) {
				capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.MinBookletMargin, null);
			}

			return capabilityData;
		}
		/// <summary>
		/// convert to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToMaxSaddleFoldNumberCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;
			bool isUsingKeyInfo = true;

			// Fold booklets divided into sets need the saddle fold limit. The stitch handler below
			// applies the same rule to SaddleStitch.
			if ((!i_printSettings.ContainsKey (DtAttribute.BookletType))
				|| ((DtBookletType)i_printSettings [DtAttribute.BookletType] != DtBookletType.Fold)) {
				isUsingKeyInfo = false;
			}
			if ((isUsingKeyInfo)
				&& ((!i_printSettings.ContainsKey (DtAttribute.BookletPrintMethod))
					|| ((DtBookletPrintMethod)i_printSettings [DtAttribute.BookletPrintMethod] != DtBookletPrintMethod.DivideIntoSets))) {
				isUsingKeyInfo = false;
			}
			if (isUsingKeyInfo) {
				capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.MaxSaddleFoldNumber, null);
			}

			return capabilityData;
		}
		/// <summary>
		/// convert to device capability index that has the required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>device capability index that has the required condition</returns>
		private static CDtDeviceCapabilityData convertToMaxSaddleStitchNumberCapability (IDictionary<DtAttribute, object> i_printSettings)
		{
			CDtDeviceCapabilityData capabilityData = null;
			bool isUsingKeyInfo = true;

			// Example: BookletType = SaddleStitch with BookletPrintMethod = DivideIntoSets gives
			// MaxSaddleStitchNumber. The same method with Fold gives MaxSaddleFoldNumber instead,
			// so at most one of the two is produced.
			if ((!i_printSettings.ContainsKey (DtAttribute.BookletType))
				|| ((DtBookletType)i_printSettings [DtAttribute.BookletType] != DtBookletType.SaddleStitch)) {
				isUsingKeyInfo = false;
			}
			if ((isUsingKeyInfo) 
				&& ((!i_printSettings.ContainsKey (DtAttribute.BookletPrintMethod))
					|| ((DtBookletPrintMethod)i_printSettings [DtAttribute.BookletPrintMethod] != DtBookletPrintMethod.DivideIntoSets))) {
				isUsingKeyInfo = false;
			}
			if (isUsingKeyInfo) {
				capabilityData = new CDtDeviceCapabilityData (DtDeviceCapabilityIdentifier.MaxSaddleStitchNumber, null);
			}

			return capabilityData;
		}
		/// <summary>
		/// Gets the device ID for making capabilities required condition.
		/// </summary>
		/// <param name="i_printSettings">Print setting</param>
		/// <returns>List of deviceCapabilityIdentifiers</returns>
		/// <remarks>This method specifies the ID to generate the capability by the driver.</remarks>
		private static List<DtDeviceCapabilityIdentifier> getSortedAssociatedDeviceCapabilities (IDictionary<DtAttribute, object> i_printSettings)
		{
			List<DtDeviceCapabilityIdentifier> deviceCapabilityIdentifiers;
			// The settings must contain PrintStyle. It is read without a ContainsKey check, so a
			// missing key makes the dictionary indexer throw KeyNotFoundException, and the value
			// must unbox to DtPrintStyle. Only Booklet selects the first list; every other style,
			// including one added later, gets the second list.
			if ((DtPrintStyle)i_printSettings [DtAttribute.PrintStyle] == DtPrintStyle.Booklet) {
				// The booklet list leaves out the paper width and height limits, the general
				// binding, staple, punch, fold, offset and rotate queries, and the sheet insert
				// and index tab queries. Their handlers are never reached for booklets. The order
				// here is the order of the returned entries.
				deviceCapabilityIdentifiers = new List<DtDeviceCapabilityIdentifier> () {
					DtDeviceCapabilityIdentifier.AvailableItem,
					DtDeviceCapabilityIdentifier.InserterRestrictions,
					DtDeviceCapabilityIdentifier.MaxCopies,
					DtDeviceCapabilityIdentifier.OutputPaperInfo,
					DtDeviceCapabilityIdentifier.PrintableArea,
					DtDeviceCapabilityIdentifier.PhysicalPaperSize,
					DtDeviceCapabilityIdentifier.MixedPaper,
					DtDeviceCapabilityIdentifier.ColorModeAlternative,
					DtDeviceCapabilityIdentifier.IsAvailableTwoToneColor,
					DtDeviceCapabilityIdentifier.TwoToneColorCombinationsAlternative,
					DtDeviceCapabilityIdentifier.BookletBindingLocationAlternative,
					DtDeviceCapabilityIdentifier.MinBookletMargin,
					DtDeviceCapabilityIdentifier.MaxSaddleFoldNumber,
					DtDeviceCapabilityIdentifier.MaxSaddleStitchNumber,
					DtDeviceCapabilityIdentifier.OutputBinAlternative,
					DtDeviceCapabilityIdentifier.PaperBinInfo,
					DtDeviceCapabilityIdentifier.InserterInfo,			// Ver.3.5 追加：Inserting
					DtDeviceCapabilityIdentifier.InserterPaperInfo,		// Ver.3.5 追加：Inserting
					DtDeviceCapabilityIdentifier.IsAvailableInsert,		// Ver.3.5 追加：Inserting
					DtDeviceCapabilityIdentifier.FinishingRestrictMediaInfo,	// Ver.3.10 追加：Punch
					DtDeviceCapabilityIdentifier.IsAvailableTrustPrint,	// Ver.3.10 追加：Trust Printing
				};
			} else {
				// This list leaves out the booklet-only capabilities:
				// BookletBindingLocationAlternative, MinBookletMargin, MaxSaddleFoldNumber and
				// MaxSaddleStitchNumber. Their handlers never run for other print styles. The
				// order here is the order of the returned entries.
				deviceCapabilityIdentifiers = new List<DtDeviceCapabilityIdentifier> () {
					DtDeviceCapabilityIdentifier.AvailableItem,
					DtDeviceCapabilityIdentifier.InserterRestrictions,
					DtDeviceCapabilityIdentifier.MaxCopies,
					DtDeviceCapabilityIdentifier.OutputPaperInfo,
					DtDeviceCapabilityIdentifier.MaxPaperWidthHeight,
					DtDeviceCapabilityIdentifier.MinPaperWidthHeight,
					DtDeviceCapabilityIdentifier.PrintableArea,
					DtDeviceCapabilityIdentifier.PhysicalPaperSize,
					DtDeviceCapabilityIdentifier.MixedPaper,
					DtDeviceCapabilityIdentifier.ColorModeAlternative,
					DtDeviceCapabilityIdentifier.IsAvailableTwoToneColor,
					DtDeviceCapabilityIdentifier.TwoToneColorCombinationsAlternative,
					DtDeviceCapabilityIdentifier.BindingLocationAlternative,
					DtDeviceCapabilityIdentifier.MaxMultiBinder,
					DtDeviceCapabilityIdentifier.MaxEcoStaple,
					DtDeviceCapabilityIdentifier.StaplePositionAlternative,
					DtDeviceCapabilityIdentifier.HolePunchAlternative,
					DtDeviceCapabilityIdentifier.HolePunchNumber,
					DtDeviceCapabilityIdentifier.FoldingAlternative,
					DtDeviceCapabilityIdentifier.FoldingAlternativeForPaperSize,
					DtDeviceCapabilityIdentifier.FoldingHolePunchConditionAlternative,
					DtDeviceCapabilityIdentifier.FoldingStaplePosConditionAlternative,
					DtDeviceCapabilityIdentifier.ZFoldMixedPaperConditionAlternative,
					DtDeviceCapabilityIdentifier.FoldPatternAlternative,
					DtDeviceCapabilityIdentifier.OutputMethodAlternative,
					DtDeviceCapabilityIdentifier.OutputOffset,
					DtDeviceCapabilityIdentifier.MaxNumberOfCopiesForOffset,
					DtDeviceCapabilityIdentifier.OutputRotate,
					DtDeviceCapabilityIdentifier.OutputBinAlternative,
					DtDeviceCapabilityIdentifier.PaperBinInfo,
					DtDeviceCapabilityIdentifier.SheetInsertDeviceInfo,	// Ver.3.10 追加：Sheet Binder
					DtDeviceCapabilityIdentifier.InserterInfo,			// Ver.3.5 追加：Inserting
					DtDeviceCapabilityIdentifier.InserterPaperInfo,		// Ver.3.5 追加：Inserting
					DtDeviceCapabilityIdentifier.IsAvailableInsert,		// Ver.3.5 追加：Inserting
					DtDeviceCapabilityIdentifier.IndexTabPaperBinInfo,	// Ver.3.10 追加：Index Tab
					DtDeviceCapabilityIdentifier.FinishingRestrictMediaInfo,	// Ver.3.10 追加：Punch
					DtDeviceCapabilityIdentifier.IndexTabTypeAlternative,	// Ver.3.10 追加：Index Tab
					DtDeviceCapabilityIdentifier.IsAvailableTrustPrint	// Ver.3.10 追加：Trust Printing
				};
			}
			return deviceCapabilityIdentifiers;
		}
	}
	#endregion
}
