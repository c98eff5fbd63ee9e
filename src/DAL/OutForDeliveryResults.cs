using System;

namespace mCourier_DAL
{
    public class USP_SEL_OutForDelivery_Result
    {
        public int ODID { get; set; }
        public bool IsDRSUpdate { get; set; }
    }

    public class selRunsheetFiles_Result
    {
        public int RSFId { get; set; }
    }

    public class USP_SEL_MAX_OutForDeliveryNo_Result
    {
        public string MaxDRSNo { get; set; }
    }

    public class USP_GET_OutForDeliveryMaster_Result
    {
        public int ODDId { get; set; }
        public string FullCNoteNo { get; set; }
        public string DelStatus { get; set; }
    }

    // A C.Note as it reached the branch (its latest OGM outward), with its booking.
    public class USP_SEL_CNoteForOutForDelivery_Result
    {
        public int BookingId { get; set; }
        public int? OriginId { get; set; }
        public int? Destination { get; set; }
        public string FullCNoteNo { get; set; }
        public string ReceiverName { get; set; }
        public string OutwardTypeId { get; set; }
        public int? NoOfPcs { get; set; }
        public int? WtKg { get; set; }
        public int? WtGrm { get; set; }
    }

    public class USP_SEL_Pending_OutForDeliveryDetail_Result
    {
    }
}
