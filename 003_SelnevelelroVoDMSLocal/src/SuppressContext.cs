namespace Selnevel.elroVo.DMS.Local
{
    /// <summary>
    /// Category and check id pairs that the local library's classes name in their SuppressMessage attributes.
    /// </summary>
    internal static class SuppressContext
    {
        #region MSDN

        /// <summary>Category of the rule on the depth of a subclass of a framework (MSDN) class.</summary>
        public const string MSDNMsSubClassRuleId = "Microsoft.Maintainability";

        /// <summary>Check id of the rule on the depth of a subclass of a framework (MSDN) class.</summary>
        public const string MSDNMsSubClassRuleScope = "CA1501:AvoidExcessiveInheritance";

        /// <summary>Justification for a subclass of a framework (MSDN) class.</summary>
        public const string MSDNJustification = "The inheritance depth comes from the framework base class.";

        #endregion

        /// <summary>
        /// Code metrics rules.
        /// </summary>
        public static class Metrics
        {
            /// <summary>Category of the class coupling rule.</summary>
            public const string MaintainabilityRuleId = "Microsoft.Maintainability";

            /// <summary>Check id of the class coupling rule.</summary>
            public const string MaintainabilityRuleScope = "CA1506:AvoidExcessiveClassCoupling";
        }
    }
}
