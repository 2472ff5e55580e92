/*
 * Holds a fixed table of print-setting attributes, each tied to the level it applies to (document,
 * chapter or page), the data model version range in which it exists, and behaviour flags, and
 * answers lookups against that table. The static field initializers build the table once and then
 * derive three caches from it: a value-type map per attribute, a property map keyed by level and
 * attribute, and per-level lists of attributes not marked deleted. Public static methods query
 * either the table directly (with or without a data model version) or these caches. The
 * initializers must keep their current order, because the last two caches read the table while
 * they are being built.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Reflection;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>DT属性の情報クラスです。</summary>
    public class CDtAttributeInformation
    {
        /// <summary>ログ用クラス名</summary>
        private const string LOG_CLASS_NAME = "CDtAttributeInformation";

        #region フィールド
        /// <summary>属性の情報リスト</summary>
        private static ReadOnlyCollection<CDtAttributeInformationItem> s_propertyList = createAttributePropertyList();

        /// <summary>属性ごとの値の型のリスト</summary>
        private static Dictionary<DtAttribute, Type> s_attributeValueTypePairList = getAttributeValueTypePairList();

        /// <summary>属性のプロパティ格納用キャッシュ</summary>
        private static Dictionary<int, DtAttributeProperty> s_cachePropertyItems = createPropertyList();

        /// <summary>指定した位置に対する指定した属性の取得</summary>
        private static Dictionary<DtAttributeTarget, List<DtAttribute>> s_cacheUsableAttributes =
            createUsableAttribute();
        #endregion

        /// <summary>属性の情報項目クラスです</summary>
        private class CDtAttributeInformationItem
        {
            /// <summary>付加されたMajorVersion</summary>
            private uint _additionalMajorVersion;

            /// <summary>付加されたMinorVersion</summary>
            private uint _additionalMinorVersion;

            /// <summary>削除されたMajorVersion</summary>
            private uint _deletionMajorVersion;

            /// <summary>削除されたMinorVersion</summary>
            private uint _deletionMinorVersion;

            /// <summary>属性プロパティ</summary>
            private DtAttributeProperty _property;

            /// <summary>属性ID</summary>
            public DtAttribute AttributeID { get; private set; }

            /// <summary>付加されたMajorVersion</summary>
            public uint AdditionalMajorVersion { get { return _additionalMajorVersion; } }

            /// <summary>付加されたMinorVersion</summary>
            public uint AdditionalMinorVersion { get { return _additionalMinorVersion; } }

            /// <summary>削除されたMajorVersion</summary>
            public uint DeletionMajorVersion { get { return _deletionMajorVersion; } }

            /// <summary>削除されたMinorVersion</summary>
            public uint DeletionMinorVersion { get { return _deletionMinorVersion; } }

            /// <summary>設定対象</summary>
            public DtAttributeTarget Target { get; private set; }

            /// <summary>属性プロパティ</summary>
            public DtAttributeProperty Properties { get { return _property; } }

            /// <summary>デフォルトコンストラクタ</summary>
            private CDtAttributeInformationItem()
            {
                //nop
            }

            /// <summary>フルパラメータコンストラクタ</summary>
            /// <param name="i_attributeid">属性ID</param>
            /// <param name="i_additionalMajorVersion">付加されたMajorVersion</param>
            /// <param name="i_additionalMinorVersion">付加されたMinorVersion</param>
            /// <param name="i_deletionMajorVersion">削除されたMajorVersion</param>
            /// <param name="i_deletionMinorVersion">削除されたMinorVersion</param>
            /// <param name="i_target">設定対象（文書/章/ページ）</param>
            /// <param name="i_property">属性のプロパティ</param>
            public CDtAttributeInformationItem(DtAttribute i_attributeid, uint i_additionalMajorVersion,
                uint i_additionalMinorVersion, uint i_deletionMajorVersion, uint i_deletionMinorVersion,
                DtAttributeTarget i_target, DtAttributeProperty i_property)
            {
                // Every table row is built through this constructor while the outer class's static
                // table is being filled, so an exception here surfaces during type initialization
                // of the outer class; the catch below logs it and rethrows it rather than
                // swallowing it.
                try
                {
                    // Logs entry with all seven arguments; the matching end log sits in the
                    // finally block, so every start entry gets an end entry even when the body
                    // throws.
                    CDtDefines.LOGGER.LogFunctionStart(
                        GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}",
                        i_attributeid,
                        i_additionalMajorVersion,
                        i_additionalMinorVersion,
                        i_deletionMajorVersion,
                        i_deletionMinorVersion,
                        i_target,
                        i_property
                    );

                    // AttributeID and Target form the row's identity: Equals, GetHashCode and the
                    // outer property-cache key use only these two, while the version numbers and
                    // property flags are payload read by the outer queries.
                    AttributeID = i_attributeid;
                    _additionalMajorVersion = i_additionalMajorVersion;
                    _additionalMinorVersion = i_additionalMinorVersion;
                    // A deletion version of 0.0 means the row has not been removed; any other pair
                    // marks the version from which the attribute is no longer usable at this
                    // level, as read by isDeleteAttribute and isUsableAttribute.
                    _deletionMajorVersion = i_deletionMajorVersion;
                    _deletionMinorVersion = i_deletionMinorVersion;
                    Target = i_target;
                    // These flags (Layouted, PageSettings, InvalidBooklet, ValidBooklet,
                    // DependPaperOrient) drive IsValidAttribute and IsRoundMustValue through the
                    // property cache.
                    _property = i_property;
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    // A bare throw keeps the original exception and its stack trace after logging.
                    throw;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }

            /// <summary>指定したオブジェクトが、現在のオブジェクトと等しいかどうかを判断します</summary>
            /// <param name="obj">現在のオブジェクトと比較するオブジェクト</param>
            /// <returns>指定したオブジェクトが現在のオブジェクトと等しい場合は true、それ以外の場合は false</returns>
            public override bool Equals(object obj)
            {
                // Starts false, so a null argument or an object of another type compares unequal;
                // the cast with as yields null instead of throwing for a wrong type.
                bool ret = false;
                try
                {
                    CDtAttributeInformationItem item = obj as CDtAttributeInformationItem;

                    ret = item != null;
                    if (ret)
                    {
                        // Two rows are equal when attribute ID and level match; versions and
                        // property flags are ignored, so two rows for the same attribute at the
                        // same level with different version ranges would count as equal.
                        ret = this.AttributeID.Equals(item.AttributeID);
                    }
                    if (ret)
                    {
                        // Only reached when the IDs matched, so the level comparison decides the
                        // final result.
                        ret = this.Target.Equals(item.Target);
                    }
                }
                finally
                {
                }
                return ret;
            }

            /// <summary>既定のハッシュ関数として機能します。</summary>
            /// <returns>現在の Object のハッシュ コード。</returns>
            public override int GetHashCode()
            {
                int result = 0;
                try
                {
                    // XOR of the two identity hashes keeps GetHashCode consistent with Equals,
                    // which compares the same two fields: equal rows always hash alike, while
                    // distinct pairs may still collide.
                    result = this.AttributeID.GetHashCode() ^
                         this.Target.GetHashCode();
                }
                finally
                {
                }
                return result;
            }
        }

        /// <summary>オブジェクトの現在の状態を表す文字列を返します</summary>
        /// <returns>オブジェクトの現在の状態を表す文字列</returns>
        public override string ToString()
        {
            // Returns "Base: " followed by Object.ToString, which gives the type's full name; none
            // of the table content is included.
            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0}",
                base.ToString()
            );
        }

        #region 公開メソッド
        /// <summary>指定した属性が指定した設定対象に設定可能か判断します。</summary>
        /// <param name="i_attribute">属性 ID</param>
        /// <param name="i_target">設定対象</param>
        /// <returns>指定した属性が指定した設定対象に設定可能かどうかを表すブール値</returns>
        public static bool IsUsable(DtAttribute i_attribute, DtAttributeTarget i_target)
        {
            // Stays false when no matching live row exists, including for an unknown attribute or
            // a level the attribute is not defined for.
            bool ret = false;
            try
            {
                // Start and end logs are paired through the finally block, as in the other public
                // methods.
                CDtDefines.LOGGER.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_attribute,
                    i_target
                );

                // Looks for a row with the same attribute and level whose deletion version is 0.0;
                // the addition version is not compared here, so an attribute added in a later
                // model version still counts as usable, and only the versioned GetUsableIDList
                // overload checks version ranges. Example: HeaderFooter at Document has deletion
                // version 5.3, so IsUsable(HeaderFooter, Document) is false, while Stamp at Page
                // has 0.0 and gives true.
                IEnumerable<DtAttribute> s =
                    from propertyList in s_propertyList
                    where ((propertyList.AttributeID == i_attribute) &&
                        (propertyList.Target == i_target) &&
                        (!isDeleteAttribute(propertyList)))
                    select propertyList.AttributeID;

                // Count() enumerates the whole query; one or more matching rows turn the result
                // true, none leaves the initial false.
                if (s.Count() > 0)
                {
                    ret = true;
                }
            }
            catch (System.Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // The end log reports ret, which is still false if the query threw before it was
                // set.
                CDtDefines.LOGGER.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    ret
                );
            }
            return ret;
        }

        /// <summary>指定した属性が最後に設定可能な設定対象を取得します。</summary>
        /// <param name="i_attribute">属性 ID</param>
        /// <returns>指定した属性が設定可能な設定対象</returns>
        public static DtAttributeTarget GetAttributeTarget(DtAttribute i_attribute)
        {
            // None is both the starting value and the result for an attribute without live rows,
            // which covers unknown IDs and attributes whose every row carries a deletion version.
            DtAttributeTarget ret = DtAttributeTarget.None;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                    i_attribute
                );

                // Collects the level of each non-deleted row for the attribute, in table order,
                // without looking at addition versions.
                IEnumerable<DtAttributeTarget> s =
                    from propertyList in s_propertyList
                    where ((!isDeleteAttribute(propertyList)) &&
                           (propertyList.AttributeID == i_attribute))

                    select propertyList.Target;

                DtAttributeTarget target = DtAttributeTarget.None;
                // OR-ing the levels treats DtAttributeTarget as a set of bit flags. Example:
                // PaperSize has live Document and Chapter rows, giving Document | Chapter;
                // ColorMode has live rows at all three levels; HeaderFooter's Document and Chapter
                // rows are both deleted at 5.3, so the result stays None.
                foreach (DtAttributeTarget t in s)
                {
                    target |= t;
                }

                ret = target;
            }
            catch (System.Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    ret
                );
            }
            return ret;
        }

        /// <summary>指定した設定対象に設定可能な属性の項目一覧を取得します。</summary>
        /// <param name="i_target">設定対象</param>
        /// <returns>属性 ID 配列</returns>
        public static ReadOnlyCollection<DtAttribute> GetUsableIDList(DtAttributeTarget i_target)
        {
            ReadOnlyCollection<DtAttribute> range = null;
            try
            {
                // Reads the cache built by createUsableAttribute, which only has the keys
                // Document, Chapter and Page; any other value, such as None or an OR of levels,
                // throws KeyNotFoundException, which is logged and rethrown. AsReadOnly wraps the
                // cached list itself, so callers get a read-only view over the shared list of
                // non-deleted attributes in table order, regardless of version.
                range = s_cacheUsableAttributes[i_target].AsReadOnly();
            }
            catch (System.Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            // Unlike the other public methods, this overload writes no start or end log, only the
            // error log on failure.
            return range;
        }

        /// <summary>指定した設定対象に設定可能な属性の項目一覧を取得します。</summary>
        /// <param name="i_target">設定対象</param>
        /// <param name="i_majorVersion">データモデルバージョン：メジャー値</param>
        /// <param name="i_minorVersion">データモデルバージョン：マイナー値</param>
        /// <returns>属性 ID 配列</returns>
        [CLSCompliant(false)]
        public static ReadOnlyCollection<DtAttribute> GetUsableIDList(
            DtAttributeTarget i_target,
            uint i_majorVersion,
            uint i_minorVersion
        )
        {
            ReadOnlyCollection<DtAttribute> range = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_target,
                    i_majorVersion,
                    i_minorVersion
                );

                // Major version 0 is rejected with ArgumentException before any lookup; the minor
                // value is accepted as it is, including 0.
                if (i_majorVersion == 0)
                {
                    throw new ArgumentException("メジャーバージョンには0以下を指定できません。", "i_majorVersion");
                }

                // Filters the table itself rather than the cache: a row is returned when its level
                // equals i_target exactly and the requested version lies from its addition version
                // up to, but not including, its deletion version. Example: for Document at 5.8,
                // FitPrintableArea (3.0 to 5.9) is included and ScaleAccordingPrintArea (added
                // 5.9) is not; at 5.9 it is the other way round.
                IEnumerable<DtAttribute> s =
                    from propertyList in s_propertyList
                    where ((propertyList.Target == i_target) &&
                           isUsableAttribute(propertyList, i_majorVersion, i_minorVersion))
                    select propertyList.AttributeID;

                // ToArray materializes the query into a new array, so the returned collection does
                // not share storage with the table; a level with no matching rows gives an empty
                // collection rather than an exception.
                range = new ReadOnlyCollection<DtAttribute>(s.ToArray());
            }
            catch (System.Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    range
                );
            }
            return range;
        }

        /// <summary>属性 ID からその属性値に設定可能な値の型を取得します。</summary>
        /// <param name="i_attribute">属性 ID</param>
        /// <param name="o_type">属性値に設定可能な値の型（ out パラメータ）</param>
        /// <returns>属性値に設定可能な値の型を取得できたかどうかを表すブール値</returns>
        public static bool TryGetAttributeValueType(DtAttribute i_attribute, out Type o_type)
        {
            bool ret = false;
            // The out value is set before the lookup so it is defined on every path.
            o_type = null;
            try
            {
                // The value-type map is keyed by attribute only, so the answer is the same at
                // every level and ignores versions and deletion. Example: PaperWidth gives int and
                // PrintableArea gives Rectangle. On a miss TryGetValue sets o_type to null and
                // returns false.
                ret = s_attributeValueTypePairList.TryGetValue(i_attribute, out o_type);
            }
            finally
            {
            }
            return ret;
        }
        #endregion

        #region 公開メソッド(内部参照用)
        /// <summary>属性 ID および設定対象から属性のプロパティを取得します</summary>
        /// <param name="i_target">設定対象</param>
        /// <param name="i_attribute">属性 ID</param>
        /// <param name="o_properties">属性のプロパティ（ out パラメータ）</param>
        /// <returns>属性のプロパティを取得できたときは true、できなかったときは false</returns>
        public static bool TryGetAttributeProperty(DtAttributeTarget i_target, DtAttribute i_attribute, out DtAttributeProperty o_properties)
        {
            bool ret = false;
            // TryGetValue overwrites this preset on both hit and miss, so after a miss the out
            // value holds the enum's default value.
            o_properties = DtAttributeProperty.NoSetting;
            try
            {
                // Builds the same composite int key used when the cache was filled, so both level
                // and attribute must match a table row. The cache includes deleted rows, so
                // properties are still returned for pairs such as HeaderFooter at Document.
                int AttrPropKey = createPropertyKey(i_target, i_attribute);
                ret = s_cachePropertyItems.TryGetValue(AttrPropKey, out o_properties);
            }
            finally
            {
            }
            return ret;
        }

        /// <summary>与えられた情報に基づき、属性値が有効であるかを調査する</summary>
        /// <param name="i_attributeTarget">属性の設定対象</param>
        /// <param name="i_printMode">印刷モード</param>
        /// <param name="i_printStyle">印刷スタイル</param>
        /// <param name="i_attribute">属性ID</param>
        /// <returns>有効かどうか</returns>
        public static bool IsValidAttribute(
            DtAttributeTarget i_attributeTarget,
            DtPrintMode i_printMode,
            DtPrintStyle i_printStyle,
            DtAttribute i_attribute
            )
        {
            // Starts valid; each branch below can only turn the result false.
            bool ret = true;
            try
            {
                DtAttributeProperty prop = DtAttributeProperty.NoSetting;
                // Property lookup by level and attribute; unlike IsRoundMustValue, a pair without
                // a table row is an error here and leads to the exception in the else branch.
                bool hasProperty = TryGetAttributeProperty(i_attributeTarget, i_attribute, out prop);

                if (hasProperty)
                {
                    // In application mode validity depends on the print style and the booklet
                    // flags; in any other mode it depends only on the Layouted and PageSettings
                    // flags.
                    if (i_printMode == DtPrintMode.ApplicationMode)
                    {
                        if (i_printStyle == DtPrintStyle.Booklet)
                        {
                            // Booklet style rejects rows flagged InvalidBooklet. Example:
                            // BindingLocation at Document carries InvalidBooklet, so application
                            // mode with Booklet style returns false for it.
                            if ((prop & DtAttributeProperty.InvalidBooklet) == DtAttributeProperty.InvalidBooklet)
                            {
                                ret = false;
                            }
                        }
                        else
                        {
                            // Any style other than Booklet rejects rows flagged ValidBooklet, such
                            // as BookletType or BookOpening at Document.
                            if ((prop & DtAttributeProperty.ValidBooklet) == DtAttributeProperty.ValidBooklet)
                            {
                                ret = false;
                            }
                        }
                    }
                    else
                    {
                        // Outside application mode a row stays valid when it has Layouted or
                        // PageSettings; the nested checks turn it false only when both flags are
                        // absent. Example: Stamp at Page has PageSettings and stays valid.
                        if ((prop & DtAttributeProperty.Layouted) != DtAttributeProperty.Layouted)
                        {
                            if ((prop & DtAttributeProperty.PageSettings) != DtAttributeProperty.PageSettings)
                            {
                                ret = false;
                            }
                        }
                    }
                }
                else
                {
                    // Reached for a level and attribute pair with no row in the table, which
                    // includes any level other than Document, Chapter or Page.
                    throw new ArgumentException("属性のプロパティを取得できません", "i_attribute");
                }
            }
            finally
            {
            }
            return ret;
        }

        /// <summary>与えられた情報に基づき、属性値を丸み修正に送るかを調査する</summary>
        /// <param name="i_attributeTarget">属性の設定対象</param>
        /// <param name="i_attribute">属性ID</param>
        /// <param name="i_printMode">印刷モード</param>
        /// <returns>丸み修正に送るかどうか</returns>
        public static bool IsRoundMustValue(DtAttributeTarget i_attributeTarget, DtAttribute i_attribute, DtPrintMode i_printMode)
        {
            // Defaults to false, which is also the answer for a pair that has no table row; no
            // exception is thrown in that case.
            bool ret = false;
            try
            {
                DtAttributeProperty prop;
                if (TryGetAttributeProperty(i_attributeTarget, i_attribute, out prop))
                {
                    // 印刷可能領域内に確実に収めるため、処理後の値が必ずDTの範囲外となるものは、
                    // 確実に丸み修正に送るように、対象のプロパティを見て送るかどうかを判定 
                    if (!ret)
                    {
                        // First rule: any row flagged Layouted is sent to rounding in every print
                        // mode. Example: PaperSize at Chapter is Layouted, so it returns true even
                        // outside application mode.
                        if ((prop & DtAttributeProperty.Layouted) == DtAttributeProperty.Layouted)
                        {
                            ret = true;
                        }
                    }

                    // 内部モードかページ単位で設定可能な属性である場合は、どちらのモードでも必ず丸み処理の結果を
                    // 反映させ、アプリケーションモードに関しては、ページ単位では設定不可な属性
                    // ページ単位に関しては、用紙方向に依存するため、表裏どちらのページにも適用される
                    // 選択式以外の属性については、ページ単位では設定可能なものが無いため
                    if (!ret)
                    {
                        // Second rule, for rows without Layouted: application mode sends every
                        // remaining known pair to rounding, so in this mode the result is true for
                        // any pair found in the table.
                        if (i_printMode == DtPrintMode.ApplicationMode)
                        {
                            ret = true;
                        }
                        else
                        {
                            // Outside application mode the row needs PageSettings or
                            // DependPaperOrient. Example: Stamp at Page has PageSettings and
                            // returns true; a row carrying none of Layouted, PageSettings or
                            // DependPaperOrient returns false.
                            if ((prop & DtAttributeProperty.PageSettings) == DtAttributeProperty.PageSettings ||
                                (prop & DtAttributeProperty.DependPaperOrient) == DtAttributeProperty.DependPaperOrient)
                            {
                                ret = true;
                            }
                        }
                    }

                }
            }
            finally
            {
            }
            // The result is only true or false; there is no separate answer for an unknown pair.
            return ret;
        }
        #endregion

        #region 本クラスのみの関数
        /// <summary>属性のプロパティへアクセスするキーを生成する</summary>
        /// <param name="i_target">設定対象</param>
        /// <param name="i_attributeKey">属性ID</param>
        /// <returns>プロパティへアクセスするキー</returns>
        private static int createPropertyKey(DtAttributeTarget i_target, DtAttribute i_attributeKey)
        {
            // 与えられた情報からアクセスキーを生成する
            // 設定対象 + 属性ID * 10,000
            // 設定対象の値が10,000を超えるならば10,000を大きくすること
            return ((int)i_target) + (((int)i_attributeKey) * 10000);
        }

        /// <summary>属性情報テーブルを作成</summary>
        /// <returns>属性情報</returns>
        private static ReadOnlyCollection<CDtAttributeInformationItem> createAttributePropertyList()
        {
            ReadOnlyCollection<CDtAttributeInformationItem> ret = null;
            try
            {
                // Runs once, during type initialization, as the initializer of s_propertyList; it
                // uses the local-function log pair instead of the public one.
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                );

                // Rows are appended in table order, and that order carries through to the
                // per-level caches and the versioned query. Each row gives attribute, added major
                // and minor, deleted major and minor (0, 0 when never deleted), level and property
                // flags.
                List<CDtAttributeInformationItem> infos = new List<CDtAttributeInformationItem>();

                // 文書の属性
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PaperSize,
                    1, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.Layouted)
                );

                // Document paper width and height share PaperSize's 1.0 start and Layouted flag;
                // the value-type map gives both as int.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PaperWidth,
                    1, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.Layouted)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PaperHeight,
                    1, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.Layouted)
                );

                // 文書の属性
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PrintableArea,
                    3, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.Layouted)
                );

                // 文書の属性
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.LargePaperWidth,
                    5, 3,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.Layouted | DtAttributeProperty.InvalidBooklet)
                );

                // 文書の属性
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.LargePaperHeight,
                    5, 3,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.Layouted | DtAttributeProperty.InvalidBooklet)
                );

                // 文書の属性
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.LargePrintableArea,
                    5, 3,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.Layouted | DtAttributeProperty.InvalidBooklet)
                );

                // 文書の属性
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PaperOrient,
                    1, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.Layouted)
                );

                // 文書の属性
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.FitPrintableArea,
                    3, 0,
                    5, 9,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.Layouted)
                );

                // 文書の属性
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PageLayout,
                    1, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.Layouted)
                );
                // 文書の属性
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PageLayoutRows,
                    1, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.Layouted | DtAttributeProperty.DependPaperOrient)
                );
                // 文書の属性
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PageLayoutColumns,
                    1, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.Layouted | DtAttributeProperty.DependPaperOrient)
                );
                // 文書の属性
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PageLayoutOrder,
                    1, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.Layouted | DtAttributeProperty.DependPaperOrient)
                );

                // 文書の属性
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.ChapterEnd,
                    4, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.Layouted)
                );

                // ColorMode has rows at Document, Chapter and Page, added at 1.0, 4.0 and 5.3, so
                // GetAttributeTarget returns all three levels OR-ed while the versioned query
                // includes it for Page only from 5.3.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.ColorMode,
                    1, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );

                // PrintStyle carries Layouted at Document but NoSetting at Chapter, so the two
                // levels can answer IsValidAttribute and IsRoundMustValue differently for the same
                // attribute.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PrintStyle,
                    1, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.Layouted)
                );

                // BindingLocation combines three flags: Layouted, which IsRoundMustValue checks
                // first, InvalidBooklet for booklet validity, and DependPaperOrient.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.BindingLocation,
                    1, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.Layouted | DtAttributeProperty.InvalidBooklet | DtAttributeProperty.DependPaperOrient)
                );

                // BindingMarginWidth and ManuscriptAdjustment start at 5.3 and, carrying
                // InvalidBooklet, are invalid in application mode when the print style is Booklet.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.BindingMarginWidth,
                    5, 3,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.Layouted | DtAttributeProperty.InvalidBooklet)
                );

                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.ManuscriptAdjustment,
                    5, 3,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.Layouted | DtAttributeProperty.InvalidBooklet)
                );

                // Staple at Document carries InvalidBooklet without Layouted; its Chapter row,
                // added at 5.3, carries NoSetting instead.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.Staple,
                    1, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.InvalidBooklet)
                );

                // StaplePosition adds DependPaperOrient to InvalidBooklet, so IsRoundMustValue
                // returns true for it in every print mode even though it is not Layouted.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.StaplePosition,
                    1, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.InvalidBooklet | DtAttributeProperty.DependPaperOrient)
                );

                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.HolePunch,
                    1, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.InvalidBooklet)
                );

                // HolePunchNumber starts at 3.0 while HolePunch starts at 1.0, so the versioned
                // query for Document at 1.x or 2.x returns HolePunch without it.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.HolePunchNumber,
                    3, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.InvalidBooklet)
                );
                // Folding and FoldPattern start at 5.5 and carry InvalidBooklet only.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.Folding,
                    5, 5,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.InvalidBooklet)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.FoldPattern,
                    5, 5,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.InvalidBooklet)
                );

                // Booklet rows carry ValidBooklet, the mirror of InvalidBooklet: IsValidAttribute
                // rejects them in application mode for any print style other than Booklet.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.BookletType,
                    4, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.ValidBooklet)
                );
                // BookOpening also carries DependPaperOrient, so IsRoundMustValue returns true for
                // it in every print mode.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.BookOpening,
                    4, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.ValidBooklet | DtAttributeProperty.DependPaperOrient)
                );

                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.BookletManuscriptAdjustment,
                    5, 3,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.ValidBooklet)
                );

                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.BookletPrintMethod,
                    5, 3,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.ValidBooklet)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.BookletSheetsPerSet,
                    5, 3,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.ValidBooklet)
                );

                // HeaderFooter at Document exists from 4.0 up to, but not including, 5.3. Because
                // its deletion version is non-zero, IsUsable, GetAttributeTarget and the
                // unversioned list treat it as gone, while the versioned query still returns it
                // for 4.0 through 5.2.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.HeaderFooter,
                    4, 0,
                    5, 3,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );

                // The cover, inserted-sheet and tab rows all start at 4.0 at Document with
                // NoSetting; their Source variants map to DtPaperSource in the value-type map.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.FrontCover,
                    4, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );

                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.FrontCoverSource,
                    4, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );

                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.BackCover,
                    4, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );

                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.BackCoverSource,
                    4, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );

                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.InsertedSheet,
                    4, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );

                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.InsertedSheetSource,
                    4, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );

                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.TabPaper,
                    4, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );

                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.TabPaperSource,
                    4, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );

                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.TabPaperFormat,
                    4, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );

                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.TabPaperType,
                    4, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );

                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.TabPrintSettings,
                    4, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );

                // PaperSource has rows at all three levels, starting at 4.0 for Document, 5.2 for
                // Chapter and 5.5 for Page.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PaperSource,
                    4, 0,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );

                // HeaderFooterSettings shares HeaderFooter's 4.0 to 5.3 range, so both leave the
                // unversioned lists together.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.HeaderFooterSettings,
                    4, 0,
                    5, 3,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );
                // DecoretionPaperOrder and the two cover print modes start at 5.3 at Document
                // only.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.DecoretionPaperOrder,
                    5, 3,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.FrontCoverPrintMode,
                    5, 3,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.BackCoverPrintMode,
                    5, 3,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );
                // Stamp and StampSetting at Document carry PageSettings; Stamp also has rows at
                // Chapter and Page from 5.4, each with its own property cache entry because the
                // key includes the level.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.Stamp,
                    5, 3,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.PageSettings)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.StampSetting,
                    5, 3,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.PageSettings)
                );
                // HeaderFooterLayoutedPage and the three related Document rows start at 5.3, the
                // version at which HeaderFooter and HeaderFooterSettings stop being usable, and
                // unlike their Chapter counterparts they carry no deletion version.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.HeaderFooterLayoutedPage,
                    5, 3,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.PageSettings)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.HeaderFooterLayoutedPageSettings,
                    5, 3,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.PageSettings)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.HeaderFooterDocumentPage,
                    5, 3,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.PageSettings)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.HeaderFooterDocumentPageSettings,
                    5, 3,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.PageSettings)
                );
                // The rows from here through SecurityPrint all start at 5.5 at Document with
                // NoSetting.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.TwoToneColorCombinations,
                    5, 5,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.InsertedSheetPrintMode,
                    5, 5,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.OutputMethod,
                    5, 5,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.OutputRotate,
                    5, 5,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.OutputOffset,
                    5, 5,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.OutputBin,
                    5, 5,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.FaceUpDown,
                    5, 5,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.NumberOfCopiesForOffset,
                    5, 5,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.SecurityPrint,
                    5, 5,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );
                // TabPaperOrder and TabCustomData start at 5.7.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.TabPaperOrder,
                    5, 7,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.TabCustomData,
                    5, 7,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );
                // HeaderFooterCustomSettings starts at 5.8 and carries PageSettings; its value
                // type is Guid.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.HeaderFooterCustomSettings,
                    5, 8,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.PageSettings)
                );
                // The Layouted rows from here start at 5.9, the version at which FitPrintableArea
                // stops being usable; MarginArea exists only at Document.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.ScaleAccordingPrintArea,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.Layouted)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PrintAreaType,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.Layouted)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.MarginArea,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.Layouted)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.ManuscriptArrange,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.Layouted)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.Borderline,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.Layouted)
                );
                // 印刷開始ページ・印刷終了ページ属性
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PrintFirstPage,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );
                // PrintFirstPage and PrintLastPage start at 5.9 with NoSetting, and exist at
                // Document only.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PrintLastPage,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Document,
                    DtAttributeProperty.NoSetting)
                );


                // 章の属性
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PaperSize,
                    4, 0,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.Layouted)
                );
                // Chapter rows repeat several Document attributes with later start versions: the
                // chapter paper size, width, height, printable area and orientation all begin at
                // 4.0.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PaperWidth,
                    4, 0,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.Layouted)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PaperHeight,
                    4, 0,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.Layouted)
                );

                // 章の属性
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PrintableArea,
                    4, 0,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.Layouted)
                );

                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PaperOrient,
                    4, 0,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.Layouted)
                );

                // The chapter page-layout rows start at 2.0, earlier than the chapter paper rows,
                // and unlike their Document counterparts the rows, columns and order entries carry
                // Layouted without DependPaperOrient.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PageLayout,
                    2, 0,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.Layouted)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PageLayoutRows,
                    2, 0,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.Layouted)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PageLayoutColumns,
                    2, 0,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.Layouted)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PageLayoutOrder,
                    2, 0,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.Layouted)
                );

                // PrintStyle and ColorMode at Chapter start at 4.0 with NoSetting.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PrintStyle,
                    4, 0,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.NoSetting)
                );

                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.ColorMode,
                    4, 0,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.NoSetting)
                );
                // HeaderFooterCountMode and HeaderFooter at Chapter exist only from 5.1 up to 5.3:
                // the versioned query returns them for 5.1 and 5.2, and every unversioned method
                // treats them as deleted.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.HeaderFooterCountMode,
                    5, 1,
                    5, 3,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.NoSetting)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.HeaderFooter,
                    5, 1,
                    5, 3,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.NoSetting)
                );
                // PaperSource at Chapter starts at 5.2, later than the Document row and earlier
                // than the Page row.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PaperSource,
                    5, 2,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.NoSetting)
                );

                // Staple, InsertedSheet and TabPaper at Chapter start at 5.3 with NoSetting.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.Staple,
                    5, 3,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.NoSetting)
                );

                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.InsertedSheet,
                    5, 3,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.NoSetting)
                );

                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.TabPaper,
                    5, 3,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.NoSetting)
                );
                // These four Chapter header/footer rows cover 5.3 up to 5.9; from 5.9 the
                // versioned query drops them and returns the IsHeader and IsFooter Chapter rows
                // instead, which start at 5.9.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.HeaderFooterLayoutedPage,
                    5, 3,
                    5, 9,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.PageSettings)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.HeaderFooterLayoutedPageCountMode,
                    5, 3,
                    5, 9,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.PageSettings)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.HeaderFooterDocumentPage,
                    5, 3,
                    5, 9,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.PageSettings)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.HeaderFooterDocumentPageCountMode,
                    5, 3,
                    5, 9,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.PageSettings)
                );
                // Stamp at Chapter starts at 5.4 and carries PageSettings, like the Document and
                // Page rows for the same attribute.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.Stamp,
                    5, 4,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.PageSettings)
                );

                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.InsertedSheetPrintMode,
                    5, 5,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.NoSetting)
                );
                // ScaleAccordingPrintArea, PrintAreaType, ManuscriptArrange and Borderline also
                // appear at Chapter from 5.9 with Layouted.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.ScaleAccordingPrintArea,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.Layouted)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PrintAreaType,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.Layouted)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.ManuscriptArrange,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.Layouted)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.Borderline,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.Layouted)
                );
                // The eight IsHeader and IsFooter Chapter rows start at 5.9 with PageSettings and
                // map to bool.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.IsHeaderLayoutedPage,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.PageSettings)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.IsFooterLayoutedPage,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.PageSettings)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.IsHeaderDocumentPage,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.PageSettings)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.IsFooterDocumentPage,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.PageSettings)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.IsHeaderLayoutedPageCount,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.PageSettings)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.IsFooterLayoutedPageCount,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.PageSettings)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.IsHeaderDocumentPageCount,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.PageSettings)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.IsFooterDocumentPageCount,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Chapter,
                    DtAttributeProperty.PageSettings)
                );


                // ページの属性
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.ColorMode,
                    5, 3,
                    0, 0,
                    DtAttributeTarget.Page,
                    DtAttributeProperty.NoSetting)
                );
                // Stamp at Page starts at 5.4; its PageSettings flag keeps it valid outside
                // application mode and sends it to rounding in every mode.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.Stamp,
                    5, 4,
                    0, 0,
                    DtAttributeTarget.Page,
                    DtAttributeProperty.PageSettings)
                );


                // PaperSource at Page starts at 5.5 with NoSetting.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.PaperSource,
                    5, 5,
                    0, 0,
                    DtAttributeTarget.Page,
                    DtAttributeProperty.NoSetting)
                );

                // ManuscriptScaleRate exists only at Page, from 5.9, and maps to int.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.ManuscriptScaleRate,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Page,
                    DtAttributeProperty.Layouted)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.ManuscriptArrange,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Page,
                    DtAttributeProperty.Layouted)
                );
                // ManuscriptArrangeOffset exists only at Page and maps to
                // CDtManuscriptArrangeOffset.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.ManuscriptArrangeOffset,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Page,
                    DtAttributeProperty.Layouted)
                );

                // The Page header/footer rows repeat the eight Chapter ones with the same 5.9
                // start and PageSettings flag.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.IsHeaderLayoutedPage,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Page,
                    DtAttributeProperty.PageSettings)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.IsFooterLayoutedPage,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Page,
                    DtAttributeProperty.PageSettings)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.IsHeaderDocumentPage,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Page,
                    DtAttributeProperty.PageSettings)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.IsFooterDocumentPage,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Page,
                    DtAttributeProperty.PageSettings)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.IsHeaderLayoutedPageCount,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Page,
                    DtAttributeProperty.PageSettings)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.IsFooterLayoutedPageCount,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Page,
                    DtAttributeProperty.PageSettings)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.IsHeaderDocumentPageCount,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Page,
                    DtAttributeProperty.PageSettings)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.IsFooterDocumentPageCount,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Page,
                    DtAttributeProperty.PageSettings)
                );
                // The four ChapterPageCount rows exist only at Page.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.IsHeaderLayoutedPageChapterPageCount,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Page,
                    DtAttributeProperty.PageSettings)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.IsFooterLayoutedPageChapterPageCount,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Page,
                    DtAttributeProperty.PageSettings)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.IsHeaderDocumentPageChapterPageCount,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Page,
                    DtAttributeProperty.PageSettings)
                );
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.IsFooterDocumentPageChapterPageCount,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Page,
                    DtAttributeProperty.PageSettings)
                );
                // IsManuscriptZoom at Page is the last row, so it is last in the Page cache list
                // and in versioned results for Page.
                infos.Add(new CDtAttributeInformationItem(
                    DtAttribute.IsManuscriptZoom,
                    5, 9,
                    0, 0,
                    DtAttributeTarget.Page,
                    DtAttributeProperty.Layouted)
                );

                // Wrapping the list in ReadOnlyCollection keeps the table from being changed
                // through s_propertyList; the wrapper refers to this list, which nothing else
                // holds after return.
                ret = new ReadOnlyCollection<CDtAttributeInformationItem>(infos);
            }
            catch (System.Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // Logs the finished collection; on failure ret is still null here.
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    ret
                );
            }
            return ret;
        }

        /// <summary>指定した属性の情報が削除されているかどうかを判定します。</summary>
        /// <param name="i_attrInfo">属性の情報</param>
        /// <returns>削除されているかどうかを表すブール値</returns>
        private static bool isDeleteAttribute(CDtAttributeInformationItem i_attrInfo)
        {
            bool ret = false;
            try
            {
                // A null row is rejected with ArgumentNullException, which the catch logs and
                // rethrows.
                if (i_attrInfo == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_attrInfo");
                    throw ex;
                }
                // A row counts as deleted when either deletion number is non-zero; the deletion
                // version itself is not compared with any model version. Example: FitPrintableArea
                // (deleted 5.9) gives true, PaperSize at Document (0, 0) gives false.
                if (i_attrInfo.DeletionMajorVersion == 0 && i_attrInfo.DeletionMinorVersion == 0)
                {
                    ret = false;
                }
                else
                {
                    ret = true;
                }
            }
            catch (System.Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return ret;
        }

        /// <summary>与えられた情報から、指定された属性の情報が現在のデータモデルバージョンで
        /// 利用可能であるか判定します。</summary>
        /// <param name="i_attrInfo">属性の情報</param>
        /// <param name="i_majorVersion">判定対象のデータモデルバージョン：メジャーバージョン値 </param>
        /// <param name="i_minorVersion">判定対象のデータモデルバージョン：マイナーバージョン値</param>
        /// <returns>利用可能であるかを表すブール値</returns>
        private static bool isUsableAttribute(
            CDtAttributeInformationItem i_attrInfo,
            uint i_majorVersion,
            uint i_minorVersion
        )
        {
            bool ret = false;
            try
            {
                // Called by the versioned GetUsableIDList only for rows whose level already
                // matched, because its condition evaluates the level test first and && stops
                // there; this log therefore fires once per matching row.
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_attrInfo,
                    i_majorVersion,
                    i_minorVersion
                );

                if (i_attrInfo == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_attrInfo");
                    throw ex;
                }
                // Lower bound: the requested version must be at or after the addition version,
                // comparing major first, then minor. Example: for a row added at 5.3, 5.2 fails,
                // 5.3 passes and 6.0 passes whatever its minor value.
                if ((i_majorVersion > i_attrInfo.AdditionalMajorVersion) ||
                    ((i_majorVersion == i_attrInfo.AdditionalMajorVersion) &&
                     (i_minorVersion >= i_attrInfo.AdditionalMinorVersion)))
                {
                    // No deletion version means no upper bound.
                    if ((i_attrInfo.DeletionMajorVersion == 0) && (i_attrInfo.DeletionMinorVersion == 0))
                    {
                        ret = true;
                    }
                    else if (i_attrInfo.DeletionMajorVersion > i_majorVersion)
                    {
                        ret = true;
                    }
                    else if ((i_attrInfo.DeletionMajorVersion == i_majorVersion) &&
                        (i_attrInfo.DeletionMinorVersion > i_minorVersion))
                    {
                        // The upper bound is exclusive: with the same major, the deletion minor
                        // must be greater. Example: for FitPrintableArea (3.0 to 5.9), 5.8 gives
                        // true and 5.9 gives false; a deletion major below the requested major
                        // leaves ret false.
                        ret = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    ret
                );
            }
            return ret;
        }

        /// <summary>属性ごとの値の型を取得します。</summary>
        /// <returns>属性ごとの値の型</returns>
        private static Dictionary<DtAttribute, Type> getAttributeValueTypePairList()
        {
            // Keyed by attribute ID alone, not by level, and without regard to versions or
            // deletion; Dictionary.Add throws ArgumentException on a repeated key, so listing an
            // attribute twice would fail type initialization of the class.
            Dictionary<DtAttribute, Type> ret = new Dictionary<DtAttribute, Type>();

            // Enumerated settings map to their enum types, sizes and counts to int, on/off
            // switches to bool, and compound settings to classes or Rectangle; callers read these
            // through TryGetAttributeValueType.
            ret.Add(DtAttribute.PaperSize, typeof(DtPaperSize));
            ret.Add(DtAttribute.PaperWidth, typeof(int));
            ret.Add(DtAttribute.PaperHeight, typeof(int));
            ret.Add(DtAttribute.PaperOrient, typeof(DtPaperOrient));
            ret.Add(DtAttribute.PageLayout, typeof(DtPageLayout));
            ret.Add(DtAttribute.PageLayoutRows, typeof(int));
            ret.Add(DtAttribute.PageLayoutColumns, typeof(int));
            ret.Add(DtAttribute.PageLayoutOrder, typeof(DtPageLayoutOrder));
            ret.Add(DtAttribute.PrintStyle, typeof(DtPrintStyle));
            ret.Add(DtAttribute.BindingLocation, typeof(DtBindingLocation));
            ret.Add(DtAttribute.Staple, typeof(DtStaple));
            ret.Add(DtAttribute.StaplePosition, typeof(DtStaplePosition));
            ret.Add(DtAttribute.HolePunch, typeof(DtHolePunch));
            ret.Add(DtAttribute.ColorMode, typeof(DtColorMode));
            ret.Add(DtAttribute.FitPrintableArea, typeof(DtFitPrintableArea));
            // Rectangle here is System.Drawing.Rectangle, from the namespace imported at the top
            // of the file.
            ret.Add(DtAttribute.PrintableArea, typeof(Rectangle));
            ret.Add(DtAttribute.HolePunchNumber, typeof(int));
            ret.Add(DtAttribute.BookOpening, typeof(DtBookOpening));
            ret.Add(DtAttribute.BookletType, typeof(DtBookletType));
            ret.Add(DtAttribute.HeaderFooter, typeof(bool));
            ret.Add(DtAttribute.FrontCover, typeof(bool));
            ret.Add(DtAttribute.FrontCoverSource, typeof(DtPaperSource));
            ret.Add(DtAttribute.BackCover, typeof(bool));
            ret.Add(DtAttribute.BackCoverSource, typeof(DtPaperSource));
            ret.Add(DtAttribute.InsertedSheet, typeof(bool));
            ret.Add(DtAttribute.InsertedSheetSource, typeof(DtPaperSource));
            ret.Add(DtAttribute.TabPaper, typeof(bool));
            ret.Add(DtAttribute.TabPaperSource, typeof(DtPaperSource));
            ret.Add(DtAttribute.TabPaperFormat, typeof(DtTabPaperFormat));
            ret.Add(DtAttribute.TabPaperType, typeof(DtIndexTabType));
            // Compound settings such as tab print and header/footer settings map to class types
            // rather than value types.
            ret.Add(DtAttribute.TabPrintSettings, typeof(CDtTabPrintSettings));
            ret.Add(DtAttribute.PaperSource, typeof(DtPaperSource));
            ret.Add(DtAttribute.HeaderFooterSettings, typeof(CDtHeaderFooterSettings));
            ret.Add(DtAttribute.ChapterEnd, typeof(DtChapterEnd));
            // DtHeaderFooterCountMode serves three attributes: HeaderFooterCountMode and the
            // layouted-page and document-page count modes.
            ret.Add(DtAttribute.HeaderFooterCountMode, typeof(DtHeaderFooterCountMode));
            ret.Add(DtAttribute.DecoretionPaperOrder, typeof(DtPaperOrderSelection));
            ret.Add(DtAttribute.LargePaperWidth, typeof(int));
            ret.Add(DtAttribute.LargePaperHeight, typeof(int));
            ret.Add(DtAttribute.LargePrintableArea, typeof(Rectangle));
            ret.Add(DtAttribute.BookletManuscriptAdjustment, typeof(DtBookletManuscriptAdjustment));
            ret.Add(DtAttribute.BookletPrintMethod, typeof(DtBookletPrintMethod));
            ret.Add(DtAttribute.BookletSheetsPerSet, typeof(int));
            ret.Add(DtAttribute.BindingMarginWidth, typeof(int));
            ret.Add(DtAttribute.ManuscriptAdjustment, typeof(DtManuscriptAdjustment));
            ret.Add(DtAttribute.FrontCoverPrintMode, typeof(DtCoverPrintMode));
            ret.Add(DtAttribute.BackCoverPrintMode, typeof(DtCoverPrintMode));
            ret.Add(DtAttribute.Stamp, typeof(bool));
            ret.Add(DtAttribute.StampSetting, typeof(CDtStampManager));
            ret.Add(DtAttribute.HeaderFooterLayoutedPage, typeof(bool));
            ret.Add(DtAttribute.HeaderFooterLayoutedPageSettings, typeof(CDtHeaderFooter));
            ret.Add(DtAttribute.HeaderFooterLayoutedPageCountMode, typeof(DtHeaderFooterCountMode));
            ret.Add(DtAttribute.HeaderFooterDocumentPage, typeof(bool));
            ret.Add(DtAttribute.HeaderFooterDocumentPageSettings, typeof(CDtHeaderFooter));
            ret.Add(DtAttribute.HeaderFooterDocumentPageCountMode, typeof(DtHeaderFooterCountMode));
            ret.Add(DtAttribute.Folding, typeof(DtFolding));
            ret.Add(DtAttribute.FoldPattern, typeof(DtFoldPattern));
            ret.Add(DtAttribute.InsertedSheetPrintMode, typeof(DtInsertSheetPrintMode));
            ret.Add(DtAttribute.TwoToneColorCombinations, typeof(DtTwoToneColorCombinations));
            ret.Add(DtAttribute.OutputMethod, typeof(DtOutputMethod));
            ret.Add(DtAttribute.OutputRotate, typeof(DtOutputRotate));
            ret.Add(DtAttribute.OutputOffset, typeof(DtOutputOffset));
            ret.Add(DtAttribute.OutputBin, typeof(DtOutputBin));
            ret.Add(DtAttribute.FaceUpDown, typeof(DtFaceUpDown));
            ret.Add(DtAttribute.NumberOfCopiesForOffset, typeof(int));
            ret.Add(DtAttribute.SecurityPrint, typeof(DtSecurityPrint));
            ret.Add(DtAttribute.TabPaperOrder, typeof(DtTabPaperOrder));
            ret.Add(DtAttribute.TabCustomData, typeof(CDtTabCustomData));
            // HeaderFooterCustomSettings holds a Guid rather than a settings object.
            ret.Add(DtAttribute.HeaderFooterCustomSettings, typeof(Guid));
            ret.Add(DtAttribute.ScaleAccordingPrintArea, typeof(DtScaleAccordingPrintArea));
            ret.Add(DtAttribute.PrintAreaType, typeof(DtPrintAreaType));
            ret.Add(DtAttribute.MarginArea, typeof(CDtMarginArea));
            ret.Add(DtAttribute.ManuscriptScaleRate, typeof(int));
            ret.Add(DtAttribute.ManuscriptArrange, typeof(DtManuscriptArrange));
            ret.Add(DtAttribute.ManuscriptArrangeOffset, typeof(CDtManuscriptArrangeOffset));
            ret.Add(DtAttribute.Borderline, typeof(DtBorderline));
            ret.Add(DtAttribute.PrintFirstPage, typeof(DtPrintFirstPage));
            ret.Add(DtAttribute.PrintLastPage, typeof(DtPrintLastPage));

            // The IsHeader and IsFooter attributes all map to bool, whatever level their table
            // rows sit at.
            ret.Add(DtAttribute.IsHeaderLayoutedPage, typeof(bool));
            ret.Add(DtAttribute.IsFooterLayoutedPage, typeof(bool));
            ret.Add(DtAttribute.IsHeaderDocumentPage, typeof(bool));
            ret.Add(DtAttribute.IsFooterDocumentPage, typeof(bool));
            ret.Add(DtAttribute.IsHeaderLayoutedPageCount, typeof(bool));
            ret.Add(DtAttribute.IsFooterLayoutedPageCount, typeof(bool));
            ret.Add(DtAttribute.IsHeaderDocumentPageCount, typeof(bool));
            ret.Add(DtAttribute.IsFooterDocumentPageCount, typeof(bool));
            ret.Add(DtAttribute.IsHeaderLayoutedPageChapterPageCount, typeof(bool));
            ret.Add(DtAttribute.IsFooterLayoutedPageChapterPageCount, typeof(bool));
            ret.Add(DtAttribute.IsHeaderDocumentPageChapterPageCount, typeof(bool));
            ret.Add(DtAttribute.IsFooterDocumentPageChapterPageCount, typeof(bool));
            ret.Add(DtAttribute.IsManuscriptZoom, typeof(bool));
            // The returned dictionary is kept in s_attributeValueTypePairList and only read after
            // this point.
            return ret;
        }

        /// <summary>属性ごとのプロパティ格納するリストをを新規に作成</summary>
        /// <returns>属性ごとのプロパティ</returns>
        private static Dictionary<int, DtAttributeProperty> createPropertyList()
        {
            Dictionary<int, DtAttributeProperty> ret = null;

            try
            {
                ret = new Dictionary<int, DtAttributeProperty>();

                // Reads s_propertyList, so that field's initializer must stay above
                // s_cachePropertyItems; static fields initialize in textual order, and reordering
                // them would find the table still null and throw during type initialization.
                int len = s_propertyList.Count;
                for (int ii = 0; ii < len; ii++)
                {
                    CDtAttributeInformationItem item = s_propertyList[ii];
                    // One key per row, deleted rows included. Example: a level value of 2 with an
                    // attribute value of 5 gives 2 + 5 * 10000 = 50002. Keys stay distinct only
                    // while level values stay below 10,000; Add throws on a repeated key, so two
                    // rows with the same level and attribute would fail type initialization.
                    int key = createPropertyKey(item.Target, item.AttributeID);
                    ret.Add(key, item.Properties);
                }
            }
            finally
            {
            }
            return ret;
        }

        /// <summary>設定対象ごとに設定可能な属性一覧を作成する</summary>
        /// <returns>設定対象ごとの属性一覧</returns>
        private static Dictionary<DtAttributeTarget, List<DtAttribute>> createUsableAttribute()
        {
            Dictionary<DtAttributeTarget, List<DtAttribute>> KeysTarget = new Dictionary<DtAttributeTarget, List<DtAttribute>>();
            try
            {
                // Pre-creates a list for each of the three levels, so GetUsableIDList finds a
                // list, possibly empty, for each of them; no other key is ever added.
                KeysTarget.Add(DtAttributeTarget.Document, new List<DtAttribute>());
                KeysTarget.Add(DtAttributeTarget.Chapter, new List<DtAttribute>());
                KeysTarget.Add(DtAttributeTarget.Page, new List<DtAttribute>());

                List<DtAttribute> DocumentKeys = KeysTarget[DtAttributeTarget.Document];
                List<DtAttribute> ChapterKeys = KeysTarget[DtAttributeTarget.Chapter];
                List<DtAttribute> PageKeys = KeysTarget[DtAttributeTarget.Page];

                // Also reads s_propertyList, so its initializer must stay after the table's.
                IEnumerator<CDtAttributeInformationItem> enumerator = s_propertyList.GetEnumerator();

                while (enumerator.MoveNext())
                {
                    CDtAttributeInformationItem p = enumerator.Current;
                    // Rows are routed by exact level; a row with any other target value matches no
                    // case and is left out of every list. Deleted rows are skipped and addition
                    // versions are not consulted, so an attribute added at 5.9 is listed alongside
                    // 1.0 rows.
                    switch (p.Target)
                    {
                        case DtAttributeTarget.Document:
                            if (!isDeleteAttribute(p))
                            {
                                DocumentKeys.Add(p.AttributeID);
                            }
                            break;
                        case DtAttributeTarget.Chapter:
                            if (!isDeleteAttribute(p))
                            {
                                ChapterKeys.Add(p.AttributeID);
                            }
                            break;
                        case DtAttributeTarget.Page:
                            if (!isDeleteAttribute(p))
                            {
                                PageKeys.Add(p.AttributeID);
                            }
                            break;
                    }
                }
            }
            finally
            {
            }
            // The dictionary and its lists are mutable; GetUsableIDList hands out only read-only
            // wrappers over them.
            return KeysTarget;
        }
        #endregion
    }

}
