/*
 * Stores a signed integer of any size as a sign flag plus base-1000 groups, least significant
 * first, so 1,234,567 is held as groups 567, 234, 1. Addition and subtraction pick AddValues or
 * SubstractValues by sign and magnitude. Multiplication spreads each product and its fraction over
 * neighbouring groups. All of these accumulate through the SetDigit and SetCarry pair, which push
 * overflow or borrows to the next group and grow the array on demand. Trim then drops leading zero
 * groups, which comparisons rely on.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace IdleEngine.HMath
{
    /*
    * Hint is an int which can have any number of Digits. 
    * 
    * We'll use an array of short's; each short will hold a number between 0 and 999 */
    public struct HInt : IEquatable<HInt>
    {
        /// <summary>
        /// Base of each group; every carry and borrow is measured against it.
        /// </summary>
        private const int DigitBound = 1000;
        /// <summary>
        /// Character budget Repr gives the leading number: the top group's digits plus its
        /// decimals.
        /// </summary>
        private const int MaxDigits = 3;
        private const int FirstGeneratedSuffix = (int)Suffix.Last;
        /// <summary>
        /// Exclusive bound: 682 - 6 = 676 = 26 * 26, exactly the two-letter combinations aa to zz.
        /// </summary>
        private const int LastGeneratedSuffix = 682;
        private const int AlphabetLength = 26;
        private const int LetterACode = 97; //a=97

        private bool isPositive;
        /// <summary>
        /// Groups of three decimal digits, least significant first; entries at or beyond maxIndex
        /// are ignored.
        /// </summary>
        private short[] values;
        /// <summary>
        /// Number of groups in use; Trim lowers it without shrinking values, so it can be less than
        /// values.Length.
        /// </summary>
        private int maxIndex;

        public HInt(int value)
        {
            // Math.Abs throws OverflowException for int.MinValue; zero gets a positive sign.
            isPositive = value >= 0;
            value = Math.Abs(value);

            // The array is sized first so the loop can fill each group without resizing. Example:
            // 1234567 gives maxIndex 3 and values 567, 234, 1.
            maxIndex = CalculateMaxIndex(value);

            values = new short[maxIndex];
            values[0] = (short)(value % DigitBound);
            int j = 1;
            while (value >= DigitBound)
            {
                value = value / DigitBound;
                values[j] = (short)(value % DigitBound);
                j++;
            }
        }


        /// <summary>
        /// Values are group counts: 2 groups (thousands) print K, 3 print M, 4 B, 5 T; Last marks
        /// where generated suffixes begin.
        /// </summary>
        private enum Suffix
        {
            K = 2,
            M = 3,
            B = 4,
            T = 5,
            Last = 6
        };

        public static implicit operator HInt(int value)
        {
            return new HInt(value);
        }
        
        public static implicit operator HInt(float value)
        {
            // Magnitudes at or above int.MaxValue cannot take the int cast, so they are built by
            // multiplying one by the float; smaller values are truncated toward zero.
            return Math.Abs(value) >= int.MaxValue ? new HInt(1) * value : new HInt((int)value);
        }

        public override int GetHashCode()
        {
            // Hashes only groups below maxIndex plus sign and count, matching Equals, so leftover
            // array entries after Trim do not affect it.
            unchecked
            {
                int hashCode = isPositive.GetHashCode();
                for (int i = 0; i < maxIndex; i++)
                    hashCode = (hashCode * 397) ^ values[i];
                hashCode = (hashCode * 397) ^ maxIndex;
                return hashCode;
            }
        }

        public bool Equals(HInt other)
        {
            // Both sides must be trimmed so that equal numbers have the same maxIndex.
            if (isPositive != other.isPositive || maxIndex != other.maxIndex) return false;
            for (int i = 0; i < maxIndex; i++)
                if (values[i] != other.values[i]) return false;

            return true;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            return obj is HInt && Equals((HInt) obj);
        }

        public static bool operator ==(HInt first, HInt second)
        {
            return first.Equals(second);
        }

        public static bool operator !=(HInt first, HInt second)
        {
            return !(first == second);
        }

        public static bool operator >(HInt left, HInt right)
        {
            // For positives a longer group count wins, then the highest differing group decides,
            // e.g. 2,000 > 1,999 is settled at group 1 (2 > 1). Equal values return false.
            if (left.isPositive)
            {
                if (!right.isPositive) return true;
                if (left.maxIndex > right.maxIndex) return true;
                if (left.maxIndex < right.maxIndex) return false;

                for (int i = left.maxIndex - 1; i >= 0; i--)
                {
                    if (left.values[i] > right.values[i]) return true;
                    if (left.values[i] < right.values[i]) return false;
                }

                return false;
            }

            // Left is negative here, so any positive right is larger; among negatives the shorter
            // magnitude is the greater number.
            if (right.isPositive) return false;
            if (left.maxIndex < right.maxIndex) return true;
            if (left.maxIndex > right.maxIndex) return false;

            for (int i = left.maxIndex - 1; i >= 0; i--)
            {
                if (left.values[i] > right.values[i]) return false;
                if (left.values[i] < right.values[i]) return true;
            }

            return false;
        }

        public static bool operator >=(HInt left, HInt right)
        {
            return left == right || left > right;
        }

        public static bool operator <=(HInt left, HInt right)
        {
            // Defined as the negation of >, so it also holds for equal values.
            return !(left > right);
        }

        public static bool operator <(HInt left, HInt right)
        {
            return !(left == right || left > right);
        }

        public static HInt operator +(HInt first, HInt second)
        {
            // Result starts zeroed with the longer operand's group count; the helpers accumulate
            // into it and may extend it when a carry passes the top.
            HInt result = new HInt(0);
            result.maxIndex = first.maxIndex >= second.maxIndex ? first.maxIndex : second.maxIndex;
            result.values = new short[result.maxIndex];

            if (first.isPositive == second.isPositive)
            {
                result.isPositive = first.isPositive;
                AddValues(first, second, ref result);
                return result;
            }

            // Signs differ: the operand with more groups has the larger magnitude, subtracts the
            // other and gives its sign.
            if (first.maxIndex > second.maxIndex)
            {
                result.isPositive = first.isPositive;
                SubstractValues(first, second, ref result);
                return result;
            }

            if (first.maxIndex < second.maxIndex)
            {
                result.isPositive = second.isPositive;
                SubstractValues(second, first, ref result);
                return result;
            }


            // Equal group counts: the highest differing group picks the larger magnitude. Example:
            // 1,500 + (-1,200) ties at group 1, then 500 > 200, giving +300.
            for (int i = result.maxIndex - 1; i >= 0; i--)
            {
                if (first.values[i] > second.values[i])
                {
                    result.isPositive = first.isPositive;
                    SubstractValues(first, second, ref result);
                    return result;
                }

                if (first.values[i] < second.values[i])
                {
                    result.isPositive = second.isPositive;
                    SubstractValues(second, first, ref result);
                    return result;
                }
            }

            // All groups matched, so the magnitudes cancel: values is still all zero, Trim leaves
            // one group, and the sign stays positive from new HInt(0).
            result.Trim();
            return result;
        }

        public static HInt operator -(HInt first, HInt second)
        {
            // second is a copy, so flipping its sign does not change the caller's value.
            second.isPositive = !second.isPositive;
            return first + second;
        }

        public static HInt operator *(HInt first, double second)
        {
            HInt result = new HInt(0);
            if (Math.Abs(second) < 4.94e-321) return result;
            
            // A non-positive factor flips the sign; only the magnitude is used from here on.
            result.isPositive = second > 0 ? first.isPositive : !first.isPositive;
            second = Math.Abs(second);
            result.maxIndex = first.maxIndex;
            result.values = new short[result.maxIndex];

            for (int i = 0; i < first.maxIndex; i++)
            {
                // Example: 1,500 times 1.5. Group 0 gives 750. Group 1 gives 1.5: 1 stays in group
                // 1 and the fraction 0.5 becomes 500 in group 0, which overflows 1250 into 250 and
                // carries 1, giving 2,250.
                double val = first.GetValueAt(i) * second;
                result.SetDigit(i, val);
                val = GetNext3DecimalPlaces(val);
                // The next two sets of three fractional digits move down to groups i-1 and i-2,
                // truncated; further digits are lost.
                result.SetDigitWithCheck(i - 1, val);
                val = GetNext3DecimalPlaces(val);
                result.SetDigitWithCheck(i - 2, val);
            }

            result.Trim();
            return result;
        }

        public static HInt operator /(HInt first, double second)
        {
            if (Math.Abs(second) < 0.00001) throw new DivideByZeroException();
            // Division is multiplication by the reciprocal, with the same truncation.
            return first * (1 / second);
        }


        public string Repr()
        {
            // Example: 1,234,567 builds "1", ".23", "M" = 1.23M; 12,345 gives 12.3K. Decimals are
            // truncated, not rounded.
            StringBuilder result = new StringBuilder();
            result.Append(values[maxIndex - 1]);
            if (maxIndex > 1)
            {
                AppendDecimalPlaces(result);
                AppendSuffix(result);
            }

            // The sign comes last so AppendDecimalPlaces counts only the top group's digits.
            AddSign(result);

            return result.ToString();
        }

        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            AddSign(result);

            result.Append(values[maxIndex - 1]);
            for (int i = maxIndex - 2; i >= 0; i--)
            {
                // Lower groups are zero-padded to three digits, so groups 5, 1 print 1005.
                result.AppendFormat("{0:D3}", values[i]);
            }

            return result.ToString();
        }


        /// <summary>
        /// Counts base-1000 groups: 999 gives 1, 1000 gives 2, 1,000,000 gives 3.
        /// </summary>
        private static int CalculateMaxIndex(int value)
        {
            int res = 1;
            while (value >= DigitBound)
            {
                value = value / DigitBound;
                res++;
            }

            return res;
        }

        private static void AddValues(HInt first, HInt second, ref HInt result)
        {
            // The bound is re-read each pass, so a group added by a carry is visited too. Each
            // group sum is at most 1998 and fits in short.
            for (int i = 0; i < result.maxIndex; i++)
            {
                result.SetDigit(i, (short)(first.GetValueAt(i) + second.GetValueAt(i)));
            }
        }

        private static void SubstractValues(HInt bigger, HInt smaller, ref HInt result)
        {
            // Borrows are written into bigger's array; cloning keeps them out of the caller's
            // operand, whose array every copy of the struct shares.
            bigger.values = (short[])bigger.values.Clone();
            for (int i = 0; i < result.maxIndex; i++)
            {
                short resValue = (short)(bigger.GetValueAt(i) - smaller.GetValueAt(i));
                // Example: 1,000 - 1: group 0 gives -1, becomes 999 and borrows from group 1 of
                // the clone; Trim then reduces the result to 999.
                while (resValue < 0)
                {
                    resValue += DigitBound;
                    bigger.SetCarry(-1, i + 1);
                }

                result.SetDigit(i, resValue);
            }

            result.Trim();
        }

        private void Trim()
        {
            int i = maxIndex - 1;

            // At least one group is always kept.
            while (maxIndex > 1)
            {
                if (values[i] == 0)
                {
                    maxIndex--;
                }
                else
                {
                    break;
                }

                i--;
            }
        }

        private void SetDigit(int i, double value)
        {
            // Adds to the existing group rather than overwriting. Overflow keeps value mod 1000
            // and passes value / 1000 up unrounded; the receiving group's short cast drops its
            // fraction.
            value += values[i];
            if (value >= DigitBound)
            {
                double newValue = value % DigitBound;
                double carry = value / DigitBound;
                values[i] = (short)newValue;

                SetCarry(carry, i + 1);
            }
            else values[i] = (short)value;

            // A negative group borrows 1000 from the next group, repeatedly if needed.
            while (values[i] < 0)
            {
                values[i] += DigitBound;
                SetCarry(-1, i + 1);
            }
        }

        private void SetDigit(int i, short value)
        {
            values[i] += value;
            if (values[i] >= DigitBound)
            {
                int newValue = values[i] % DigitBound;
                int carry = values[i] / DigitBound;
                values[i] = (short)newValue;

                SetCarry(carry, i + 1);
            }

            while (values[i] < 0)
            {
                values[i] += DigitBound;
                SetCarry(-1, i + 1);
            }
        }

        private void SetDigitWithCheck(int i, double value)
        {
            // Multiplication passes i-1 and i-2, which go below zero for the lowest groups; those
            // fractions are discarded.
            if (i < 0 || i >= this.maxIndex) return;
            SetDigit(i, (short)value);
        }


        private static double GetNext3DecimalPlaces(double value)
        {
            // Fractional part times 1000, e.g. 1.5 gives 500.
            return (value - Math.Truncate(value)) * DigitBound;
        }

        private void SetCarry(int carry, int index)
        {
            // Grows the array by one group when the carry targets the slot past the end; SetDigit
            // may then carry further.
            if (index >= maxIndex)
            {
                maxIndex += 1;
                short[] newValues = new short[maxIndex];
                values.CopyTo(newValues, 0);
                values = newValues;
            }

            SetDigit(index, (short)carry);
        }


        private void SetCarry(double carry, int index)
        {
            if (index < maxIndex)
            {
                SetDigit(index, carry);
            }
            else
            {
                maxIndex++;
                short[] newValues = new short[maxIndex];
                values.CopyTo(newValues, 0);
                values = newValues;

                SetDigit(index, carry);
            }
        }


        private short GetValueAt(int i)
        {
            // Groups past maxIndex read as 0, so operands of different lengths combine.
            if (maxIndex > i) return values[i];
            return 0;
        }

        private void AddSign(StringBuilder result)
        {
            if (!isPositive) result.Insert(0, "-");
        }

        private void AppendSuffix(StringBuilder result)
        {
            if (maxIndex < (int)Suffix.Last)
            {
                result.Append((Suffix)maxIndex);
            }
            else if (maxIndex < LastGeneratedSuffix)
            {
                // Past T, suffixes are two base-26 letters of maxIndex - 6: maxIndex 6 gives aa, 7
                // ab, 32 ba; 682 or more throws.
                int suffixNumber = maxIndex - FirstGeneratedSuffix;
                StringBuilder suffix = new StringBuilder();
                suffix.Append((char)(LetterACode + (suffixNumber % AlphabetLength)));
                suffixNumber = suffixNumber / AlphabetLength;

                suffix.Insert(0, (char)(LetterACode + suffixNumber % AlphabetLength));
                
                result.Append(suffix);
            }
            else
            {
                throw new ArithmeticException("Number is too big to get represantation");
            }
        }

        private void AppendDecimalPlaces(StringBuilder result)
        {
            // One-digit top group leaves two decimals (next group / 10), two digits leave one (/
            // 100), three leave none.
            int maxLength = MaxDigits - result.Length;
            if (maxLength == 1)
                result.AppendFormat(".{0:0}", values[maxIndex - 2] / 100);
            if (maxLength == 2)
                result.AppendFormat(".{0:00}", values[maxIndex - 2] / 10);
        }

        public static HInt Min(HInt a, HInt b)
        {
            // Returns a when the values are equal.
            return a <= b ? a : b;
        }
    }
}
