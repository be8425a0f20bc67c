/*
 * Defines two value types that address a point by three integer parts: ShortTagId, which can be
 * parsed from text, ordered and compared as sets, and FullTagId, which also carries a TagType.
 * ShortTagId treats a negative first part as its null marker, and Null builds that marker with
 * every part set to -1. TryParse and Parse turn text such as the output of ToString back into a
 * ShortTagId. GetDiff relies on the struct's default field-by-field equality to match values and
 * on CompareTo to sort its results.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUANOVAN.Soldario.TmsClient.HiLevel
{
    /// <summary>
    /// Fields default to 0, so default(ShortTagId) is (0,0,0), which IsNull reports as not null.
    /// </summary>
    public struct ShortTagId : IComparable
    {
        private int mPart1;
        private int mPart2;
        private int mPart3;

        /// <summary>
        /// <c>null</c> is N/A or Undefined TagId, -1 is invalid part value
        /// </summary>
        public static ShortTagId Null { get { return new ShortTagId(-1, -1, -1); } }

        /// <summary>
        /// <c>Null</c> is N/A or Undefined TagId, -1 is invalid part value
        /// </summary>
        public ShortTagId(int pPart1, int pPart2, int pPart3)
        {
            // Assigning a fresh default value to this satisfies the struct's definite-assignment
            // rule before the parts are set.
            this = new ShortTagId();
            this.mPart1 = pPart1;
            this.mPart2 = pPart2;
            this.mPart3 = pPart3;
        }

        public int Part1 { get { return mPart1; } set { mPart1 = value; } }
        public int Part2 { get { return mPart2; } set { mPart2 = value; } }
        public int Part3 { get { return mPart3; } set { mPart3 = value; } }
           
        /// <summary>
        /// Only Part1 is tested, so (-1,5,5) counts as null while (0,-1,-1) does not.
        /// </summary>
        public bool IsNull()
        {
            return mPart1 < 0;
        }

        /// <summary>
        /// Orders by Part1, then Part2, then Part3. For example, (1,2,9) against (1,3,0) ties on
        /// Part1 and returns a negative value at Part2. An argument that is not a boxed ShortTagId
        /// makes the cast throw.
        /// </summary>
        public int CompareTo(object pOther)
        {
            var other = (ShortTagId)pOther;
            int p = Part1.CompareTo(other.Part1);
            if (p != 0)
                return p;
            p = Part2.CompareTo(other.Part2);
            if (p != 0)
                return p;
            p = Part3.CompareTo(other.Part3);
            return p;
        }

        public override string ToString()
        {
            return string.Concat(mPart1, " : ", mPart2, " : ", mPart3);
        }

        /// <summary>
        /// Because TryParse's result is ignored, text without exactly three parts yields Null
        /// instead of throwing.
        /// </summary>
        public static ShortTagId Parse(string pContent)
        {
            ShortTagId tagId;
            TryParse(pContent, out tagId);
            return tagId;
        }

        public static bool TryParse(string pContent, out ShortTagId pTagId)
        {
            // Commas, spaces and colons all separate parts, and empty entries are dropped, so both
            // "1,2,3" and ToString's "1 : 2 : 3" give three parts. A non-numeric part makes
            // Convert.ToInt32 throw rather than return false, and a null pContent throws on Trim.
            var parts = pContent.Trim().Split(new char[] { ',', ' ', ':' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 3) {
                pTagId = new ShortTagId(Convert.ToInt32(parts[0]), Convert.ToInt32(parts[1]), Convert.ToInt32(parts[2]));
                return true;
            }
            pTagId = Null;
            return false;
        }

        /// <summary>
        /// Each output holds the values of one array that are absent from the other, deduplicated
        /// and sorted. For example, pArr1 {(2,2,2),(1,1,1),(1,1,1)} and pArr2 {(2,2,2),(3,3,3)}
        /// give pArr1Uniq {(1,1,1)} and pArr2Uniq {(3,3,3)}.
        /// </summary>
        public static void GetDiff(ShortTagId[] pArr1, ShortTagId[] pArr2, out ShortTagId[] pArr1Uniq, out ShortTagId[] pArr2Uniq)
        {
        	var coll1 = new List<ShortTagId>(pArr1);
        	var coll2 = new List<ShortTagId>(pArr2);
        	var list1 = new List<ShortTagId>();
        	var list2 = new List<ShortTagId>();
        	
        	foreach (var tagId in pArr1) {
        		if (!coll2.Exists(match => match.Equals(tagId))) {
	        		if (!list1.Exists(match => match.Equals(tagId))) list1.Add(tagId);
        		}
        	}
        	
        	foreach (var tagId in pArr2) {
        		if (!coll1.Exists(match => match.Equals(tagId))) {
	        		if (!list2.Exists(match => match.Equals(tagId))) list2.Add(tagId);
        		}
        	}
            
            // Sort orders the values through the IComparable CompareTo above.
            list1.Sort();
            list2.Sort();
            pArr1Uniq = list1.ToArray();
            pArr2Uniq = list2.ToArray();
        }
    }

    /// <summary>
    /// Plain holder with no parsing, ordering or null marker. ToString puts the tag type before the
    /// three parts.
    /// </summary>
    public struct FullTagId
    {
        private TagType mTagType;
        private int mPart1;
        private int mPart2;
        private int mPart3;

        public FullTagId(TagType pTagType, int pPart1, int pPart2, int pPart3)
        {
            this = new FullTagId();
            this.mTagType = pTagType;
            this.mPart1 = pPart1;
            this.mPart2 = pPart2;
            this.mPart3 = pPart3;
        }

        public TagType TagType { get { return mTagType; } set { mTagType = value; } }
        public int Part1 { get { return mPart1; } set { mPart1 = value; } }
        public int Part2 { get { return mPart2; } set { mPart2 = value; } }
        public int Part3 { get { return mPart3; } set { mPart3 = value; } }

        public override string ToString()
        {
            return string.Concat(mTagType, " : ", mPart1, " : ", mPart2, " : ", mPart3);
        }
    }
}
