using System;

namespace QUANOVAN.Soldario.TmsClient.HiLevel
{
    public enum TagType
    {
        TAG_POINT_STATUS
    }

    /// <summary>
    /// Quality flags of a point as the server reports them.
    /// </summary>
    [Flags]
    public enum TagFlags : short
    {
        UNRELIABLE_HDW = 0x0001,
        UNRELIABLE_MANU = 0x0002,
        MANUALLY_SET = 0x0004
    }

    public static class Fns
    {
        /// <summary>
        /// The name the server gives the point; a point it does not know throws.
        /// </summary>
        public static string GetTagName(int pCid, FullTagId pTagId)
        {
            Wraps.TmObjectType lObjectType;
            switch (pTagId.TagType)
            {
                case TagType.TAG_POINT_STATUS: lObjectType = Wraps.TmObjectType.TM_STATUS; break;
                default: throw new Util.GeneralException("Not implemented");
            }
            string lName = Wraps.Tmconn.TryGetObjectName(pCid, (ushort)lObjectType,
                (short)pTagId.Part1, (short)pTagId.Part2, (short)pTagId.Part3);
            if (lName == null)
                throw new Util.GeneralException("No name for " + pTagId);
            return lName;
        }
    }
}
