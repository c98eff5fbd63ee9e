using System;

namespace mCourier_DAL
{
    public class USP_SEL_PND_OGMInwardByOGMOutNo_Result
    {
        public string OGMNo { get; set; }
        public string OutwardTypeId { get; set; }
        public int? BranchId { get; set; }
        public int? ForwardedTo { get; set; }
        public string PCNote { get; set; }
        public string Prefix { get; set; }
        public string ProductName { get; set; }
        public int CityId { get; set; }
        public int? WtKg { get; set; }
        public int? WtGrm { get; set; }
        public int NoOfPcs { get; set; }
        public DateTime? OutwardDate { get; set; }
        public string OTC { get; set; }
        public string OutwardModeId { get; set; }
        public string OriginName { get; set; }
        public string DestinationName { get; set; }
        public string BagNo { get; set; }
    }

    // The OGM inward rows of a C.Note, newest first (Ord 1).
    public class USP_SEL_OGMInwardDetailsByCNoteNo_Result
    {
        public int OGMInwardDId { get; set; }
        public int ReceivedBy { get; set; }
        public int Ord { get; set; }
        public string FullCNoteNo { get; set; }
        public int? WeightKgs { get; set; }
        public int? WeightGms { get; set; }
        public int? NoOfPcs { get; set; }
        public int? DestinationId { get; set; }
    }

    public class CHK_OGMInward_Result
    {
        public int OGMInwardDId { get; set; }
        public int OGMInwardMId { get; set; }
        public string FullCNoteNo { get; set; }
    }

    public class USP_GET_OGMInwardMaster_Result
    {
        public int OGMInwardMId { get; set; }
        public int BranchId { get; set; }
        public string OutwardTypeId { get; set; }
    }

    public class USP_GET_OGMInwardDetails_Result
    {
    }

    public class USP_CHK_BagForwardByCNoteNo_Result
    {
        public string BagNo { get; set; }
    }

    public class checkBagInwardByCNoteNo_Result
    {
        public string BagNo { get; set; }
    }

    public class USP_SEL_ParcelInDetail_Result
    {
    }
}
