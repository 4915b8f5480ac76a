/*
 * Pins down HInt's behaviour by example: exact sums and differences across sign and million
 * boundaries, products with fractional, negative and large doubles, and signed comparisons. It
 * also checks the full-digit ToString and Repr, which gives three significant digits with a suffix
 * for each power of a thousand. Ints and floats become HInt by conversion, as in HInt.Min(-3, 2)
 * and (HInt)3e9f.
 */
using System;
using IdleEngine.HMath;
using NUnit.Framework;

namespace IdleEngine.Tests
{
    public class HIntTests
    {
        [Test]
        public void AddsSubtractsMultipliesAndDivides()
        {
            Assert.AreEqual("1000000", (new HInt(999999) + 1).ToString());
            Assert.AreEqual("999999", (new HInt(1000000) - 1).ToString());
            Assert.AreEqual("-999995", (new HInt(5) - 1000000).ToString());
            Assert.AreEqual("-1000005", (new HInt(-5) - 1000000).ToString());
            Assert.AreEqual("1", (new HInt(-1000) + 1001).ToString());
            // 1001 × 2.5 is 2502.5, and the expected text keeps only the whole part, 2502.
            Assert.AreEqual("2502", (new HInt(1001) * 2.5).ToString());
            Assert.AreEqual("-2002", (new HInt(1001) * -2).ToString());
            Assert.AreEqual("123456789000", (new HInt(123456789) * 1000).ToString());
            Assert.AreEqual("1000000000000000", (new HInt(1000) * 1e12).ToString());
            Assert.AreEqual("-750", (new HInt(1500) / -2).ToString());
            Assert.Throws<DivideByZeroException>(() => { HInt unused = new HInt(1500) / 0; });

            // Zero reached from either sign must print as 0 in both forms and equal a freshly
            // built zero.
            foreach (HInt zero in new[] { new HInt(5000) - new HInt(5000), new HInt(-1000) + new HInt(1000) })
            {
                Assert.AreEqual("0", zero.ToString());
                Assert.AreEqual("0", zero.Repr());
                Assert.IsTrue(zero == new HInt(0));
            }
        }

        [Test]
        public void ComparesAcrossSignsAndLengths()
        {
            Assert.IsTrue(new HInt(1500) == new HInt(1500));
            Assert.IsTrue(new HInt(1500) != new HInt(-1500));
            Assert.IsTrue(new HInt(-5) < new HInt(3));
            Assert.IsTrue(new HInt(-5000) < new HInt(-5));
            Assert.IsTrue(new HInt(1000) > new HInt(999));
            Assert.IsFalse(new HInt(1001) > new HInt(1002));
            Assert.IsTrue(new HInt(-1002) < new HInt(-1001));
            Assert.IsTrue(new HInt(7) <= new HInt(7));
            Assert.IsTrue(new HInt(7) >= new HInt(7));
            Assert.IsFalse(new HInt(-7) >= new HInt(7));
            Assert.AreEqual(new HInt(-3), HInt.Min(-3, 2));
            Assert.AreEqual(new HInt(5).GetHashCode(), new HInt(5).GetHashCode());
        }

        [Test]
        public void WritesDigitsAndShortForm()
        {
            Assert.AreEqual("1000001000", new HInt(1000001000).ToString());
            Assert.AreEqual("3000000000", ((HInt)3e9f).ToString());
            Assert.AreEqual("1.50K", new HInt(1500).Repr());
            Assert.AreEqual("15.5M", new HInt(15500000).Repr());
            Assert.AreEqual("1.23B", new HInt(1234567890).Repr());
            // 123456789 × 10^6 = 123,456,789,000,000, so three significant digits give 123 with
            // the T suffix.
            Assert.AreEqual("123T", (new HInt(123456789) * 1e6).Repr());
            // 10^15 is one step past T and takes the suffix aa.
            Assert.AreEqual("1.00aa", (new HInt(1000000) * 1e9).Repr());
            Assert.AreEqual("-1.50K", new HInt(-1500).Repr());

            HInt tooBig = 1;
            // 227 multiplications by 1e9 reach 10^2043, and for that value Repr is expected to
            // throw ArithmeticException.
            for (int i = 0; i < 227; i++) tooBig = tooBig * 1e9;
            Assert.Throws<ArithmeticException>(() => tooBig.Repr());
        }
    }
}
