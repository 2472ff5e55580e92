using System;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Conflict;
using Xunit;

namespace elroVo.Tests
{
    /// <summary>Logic of the binder conflict part (105).</summary>
    public class BinderConflictTest
    {
        [Fact]
        public void UpdateThatFailsButIsRestoredRethrowsTheFailureAndKeepsTheOldValues()
        {
            var reject = new bool[1];
            var target = new CDtBeforeAfterAttributeValue(DtAttribute.PaperSize, 1, 2);
            var source = new CDtBeforeAfterAttributeValue(DtAttribute.PaperSource, new CopyRejectingValue(reject), 3);
            reject[0] = true;

            Assert.Throws<InvalidOperationException>(() => target.Upate(source));
            Assert.Equal(DtAttribute.PaperSize, target.AttributeID);
            Assert.Equal(1, target.BeforeValue);
            Assert.Equal(2, target.AfterValue);
        }

        /// <summary>A print setting value whose copy is refused once the flag is set.</summary>
        private sealed class CopyRejectingValue : ICloneable
        {
            private readonly bool[] m_reject;

            public CopyRejectingValue(bool[] i_reject)
            {
                m_reject = i_reject;
            }

            public object Clone()
            {
                if (m_reject[0])
                {
                    throw new InvalidOperationException("copy refused");
                }
                return new CopyRejectingValue(m_reject);
            }
        }
    }
}
