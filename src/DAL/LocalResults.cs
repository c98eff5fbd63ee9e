using System;

namespace mCourier_DAL
{
    public class USP_SEL_MAX_LocalOutwardNo_Result
    {
        public string ManifestNo { get; set; }
    }

    public class GET_LocalOutward_Result
    {
        public int LODId { get; set; }
        public string FullCNoteNo { get; set; }
    }

    public class USP_SEL_LocalOutwardMaster_API_Result
    {
        public int ForwardTo { get; set; }
        public string OutwardType { get; set; }
    }

    public class USP_RPT_LocalOutwardPrint_Result
    {
    }

    // A C.Note on a local outward to a branch; BranchId is the sending branch.
    public class USP_SEL_LocalOutwardByCNoteNO_Result
    {
        public int LOMId { get; set; }
        public int? BranchId { get; set; }
        public string ManifestNo { get; set; }
        public string FullCNoteNo { get; set; }
        public string MasterCNoteNo { get; set; }
        public int? WeightKgs { get; set; }
        public int? WeightGms { get; set; }
        public int? NoOfPcs { get; set; }
    }

    public class USP_SEL_MAX_LocalInwardNo_Result
    {
        public string InwardNo { get; set; }
    }

    public class USP_GET_LocalInwardMaster_Result
    {
        public int LIDId { get; set; }
        public string FullCNoteNo { get; set; }
    }

    public class USP_SEL_LocalInwardMaster_Result
    {
    }
}
