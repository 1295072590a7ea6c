using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;

namespace Autodesk.Pelvotor.TakeoffPlugin.VM
{
    /// <summary>
    /// struct to store Breakdown information
    /// </summary>
    public class BreakdownObject : IComparable
    {
        /// <summary>
        /// The m_breakdown_string_list
        /// </summary>
        private List<string> m_breakdown_string_list = new List<string>();
        /// <summary>
        /// The breakdown delimiter
        /// </summary>
        public const string m_delimiter = ".";

        /// <summary>
        /// Initializes a new instance of the <see cref="BreakdownObject"/> class.
        /// </summary>
        public BreakdownObject()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BreakdownObject"/> class.
        /// </summary>
        /// <param name="breakdown_string_list">The breakdown_string_list.</param>
        public BreakdownObject(List<string> breakdown_string_list)
        {
            // A null list gives an empty breakdown; entries are copied, so later changes to the
            // caller's list don't affect this instance.
            if (breakdown_string_list != null)
            {
                m_breakdown_string_list.AddRange(breakdown_string_list);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BreakdownObject"/> class.
        /// </summary>
        /// <param name="other">The other.</param>
        public BreakdownObject(BreakdownObject other)
        {
            // Copies the other breakdown's entries into a new list; a null argument throws here.
            m_breakdown_string_list.AddRange(other.BreakDownStringList);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BreakdownObject"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="breakdown_string">The breakdown_string.</param>
        public BreakdownObject(BreakdownObject parent, string breakdown_string):this(parent.BreakDownStringList, breakdown_string)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="BreakdownObject"/> class.
        /// </summary>
        /// <param name="parent_bs_list">The parent_bs_list.</param>
        /// <param name="breakdown_string">The breakdown_string.</param>
        public BreakdownObject(List<string> parent_bs_list, string breakdown_string)
        {
            // A child breakdown is the parent's parts followed by one new part, so "A.B" plus "3"
            // gives "A.B.3".
            if (parent_bs_list != null)
                m_breakdown_string_list.AddRange(parent_bs_list);
            m_breakdown_string_list.Add(breakdown_string);
        }


        /// <summary>
        /// Gets the break down string list.
        /// </summary>
        /// <value>The break down string list.</value>
        public List<string> BreakDownStringList
        {
            // This returns the live list, so changes made by callers change this breakdown.
            get { return m_breakdown_string_list; }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            return ConcatenateBreakdownStringList(m_breakdown_string_list);
        }

        #region IComparable Members

        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
        /// </summary>
        /// <param name="obj">An object to compare with this instance.</param>
        /// <note type="note">Sorts only use the last two elements from the breakdown. Eg if the breakdown was:
        /// A.B.11, A.B.2, A.B.1
        /// It would sort on the 11 and leave the rest intact
        /// </note>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // A null or non-breakdown argument compares as equal (0), not as smaller.
            BreakdownObject other = obj as BreakdownObject;

            if (other != null)
            {
                // Only the last two parts are compared, so "X.A.2" and "Y.A.2" rank as equal.
                var thisSublist = GetSubListFromEnd(this.BreakDownStringList, 2);
                var otherSublist = GetSubListFromEnd(other.BreakDownStringList, 2);
                return CompareStringList(thisSublist, otherSublist);
            }
            else
                return 0;
        }

        /// <summary>
        /// Determines whether [is string list equal] [the specified array1].
        /// </summary>
        /// <param name="array1">The array1.</param>
        /// <param name="array2">The array2.</param>
        public static bool IsStringListEqual(List<string> array1, List<string> array2)
        {
            // Entries are compared ordinally and case-sensitively, and the list lengths must
            // match.
            if (array1.Count != array2.Count)
                return false;

            for (int i = 0; i < array1.Count; i++)
            {
                string item1 = array1[i];
                string item2 = array2[i];
                if (String.Equals(item1, item2) == false)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Compares the string list.
        /// </summary>
        /// <param name="array1">The array1.</param>
        /// <param name="array2">The array2.</param>
        public static int CompareStringList(List<string> array1, List<string> array2)
        {
            // Parts are compared pairwise; when one list is a prefix of the other, the shorter
            // list sorts first, so "A" comes before "A.1".
            for (int i = 0; i < array1.Count && i < array2.Count; i++)
            {
                string item1 = array1[i];
                string item2 = array2[i];
                int result = CompareBreakdownStrings(item1, item2);
                if (result != 0)
                    return result;
            }
            if (array1.Count > array2.Count)
                return 1;
            else if (array1.Count < array2.Count)
                return -1;
            else
                return 0;
        }


        /// <summary>
        /// Compares the number strings.
        /// </summary>
        /// <param name="numStringFrom">The num string from.</param>
        /// <param name="numStringTo">The num string to.</param>
        private static int CompareNumberStrings(string numStringFrom, string numStringTo)
        {
            int result = 0;
            // Both strings must be all digits. After leading zeros are trimmed, the longer string
            // is the larger number, so "12" > "9" and "012" == "12". Comparing lengths avoids
            // integer overflow on very long digit runs.
            if (numStringFrom != numStringTo)
            {
                //trim the leading zeros
                numStringFrom = numStringFrom.TrimStart('0');
                numStringTo = numStringTo.TrimStart('0');

                if (numStringFrom.Length > numStringTo.Length)
                    result = 1;
                else if (numStringFrom.Length < numStringTo.Length)
                    result = -1;
                else
                    result = numStringFrom.CompareTo(numStringTo);
            }
            return result;

        }

        /// <summary>
        /// Custom comparison to allow numbers to sort between the breakdown. Sorts on numbers and messy strings.
        /// </summary>
        /// <param name="str1">The str1.</param>
        /// <param name="str2">The str2.</param>
        /// <note type="note">Digits are considered bigger than mixed strings (a11a &gt; 2.11).
        /// "ABC12DEF" is the same as "ABC012DEF" eg 12 == 012 (you can sort on numbers and/or messy strings)
        /// </note>
        private static int CompareBreakdownStrings(string str1, string str2)
        {
            //deal with the numbers
            int iEnd1 = 0, iEnd2 = 0;
            // Walks both strings in step, comparing whole digit runs numerically and everything
            // else as text, so "A2" < "A10".
            while (iEnd1 < str1.Length && iEnd2 < str2.Length)
            {
                char char1 = str1[iEnd1];
                char char2 = str2[iEnd2];

                // A digit run is compared only when both strings have a digit at the current
                // position.
                if (char.IsDigit(char1) && char.IsDigit(char2))
                {
                    //find where the number ends in each string
                    int numEnd1 = iEnd1;
                    while (numEnd1 + 1 < str1.Length && char.IsDigit(str1[numEnd1 + 1]))
                        ++numEnd1;

                    int numEnd2 = iEnd2;
                    while (numEnd2 + 1 < str2.Length && char.IsDigit(str2[numEnd2 + 1]))
                        ++numEnd2;

                    //perform the comparison
                    int numResult = CompareNumberStrings(str1.Substring(iEnd1, (numEnd1 - iEnd1) + 1), str2.Substring(iEnd2, (numEnd2-iEnd2) + 1));
                    if (numResult != 0)
                        return numResult;

                    iEnd1 = numEnd1 + 1;
                    iEnd2 = numEnd2 + 1;
                    continue;
                }

                //deal with messy strings
                //find where one string starts containing a digit
                int endString1 = iEnd1;
                int endString2 = iEnd2;
                // Non-digit chunks advance together in both strings, up to the next place where
                // both strings have a digit. The chunks therefore always have equal length, so
                // "AB3" and "AX3" compare "AB" with "AX".
                while (endString1 + 1 < str1.Length && endString2 + 1 < str2.Length && (!char.IsDigit(str1[endString1 + 1]) || !char.IsDigit(str2[endString2 + 1])))
                {
                    ++endString1;
                    ++endString2;
                }

                string messy1 = str1.Substring(iEnd1, (endString1 - iEnd1) + 1);
                string messy2 = str2.Substring(iEnd2, (endString2 - iEnd2) + 1);
                // Non-digit chunks use culture-sensitive string comparison, not ordinal
                // comparison.
                int stringResult = messy1.CompareTo(messy2);
                if (stringResult != 0)
                    return stringResult;

                iEnd1 = endString1 + 1;
                iEnd2 = endString2 + 1;
            }

            //exhausted one of the strings, so compare length
            if (iEnd1 != str1.Length && iEnd2 == str2.Length)
                return 1;
            else if (iEnd1 == str1.Length && iEnd2 != str2.Length)
                return -1;
            else //Strings are equal
                return 0;
        }
        #endregion

        /// <summary>
        /// Gets the sub list from end.
        /// </summary>
        /// <param name="fullList">The full list.</param>
        /// <param name="subListLength">Length of the sub list.</param>
        private static List<string> GetSubListFromEnd(List<string> fullList, int subListLength)
        {
            List<string> subList = new List<string>();
            // Takes at most the last subListLength items and keeps their order; a shorter list is
            // returned whole, and an empty list returns empty.
            for (int i = (fullList.Count - 1); i >= 0 && subList.Count < subListLength; --i)
            {
                subList.Insert(0, fullList[i]);
            }
            return subList;
        }

        /// <summary>
        /// Concatenate a string list down to minimum part
        /// </summary>
        private static string ConcatenateBreakdownStringList(List<string> breakdown_string_list)
        {
            // Joins the parts with "." with no trailing delimiter, so ["A","B","3"] gives "A.B.3"
            // and an empty list gives "".
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < breakdown_string_list.Count; i++)
            {
                if (i > 0)
                    sb.Append(m_delimiter);
                sb.Append(breakdown_string_list[i]);
            }
            return sb.ToString();
        }
    }
}
