using System;

namespace mCourier_DAL
{
    public class selMaxOGMCode_Result
    {
        public string OGMNo { get; set; }
    }

    public class selMaxOGMOutwardBagNo_Result
    {
        public string LastBagNo { get; set; }
    }

    public class USP_GET_OGMOutwardMaster_Result
    {
        public int OGMOutwardDId { get; set; }
        public string FullCNoteNo { get; set; }
    }

    public class selOGMOutwardDetailsByBagMNo_Result
    {
        public int OGMOutwardMId { get; set; }
    }

    public class USP_SEL_OGMOutwardMaster_Result
    {
        public string OutwardTypeId { get; set; }
        public int ForwardedTo { get; set; }
    }

    public class USP_RPT_OGMOutwardPrint_Result
    {
    }

    public class USP_CHK_OGMOutwardDetails_Result
    {
    }
}
