/*
 * Row shapes Dapper fills for out-for-delivery work. They cover run sheet headers and their
 * scanned pages, the highest run sheet number so far, each C.Note line of a run sheet with its
 * delivery result, C.Notes that can be put on a run sheet, and lines still waiting for a status.
 * ODID ties a line (ODDId) and a page (RSFId) to their run sheet header. Properties map to result
 * columns of the same name.
 */
using System;

namespace mCourier_DAL
{
    // A delivery run sheet (DRS).
    public class USP_SEL_OutForDelivery_Result
    {
        public int ODID { get; set; }
        public int BranchId { get; set; }
        public string BranchName { get; set; }
        public DateTime ODDate { get; set; }
        public int? DBId { get; set; }
        public string DBName { get; set; }
        public int? AreaId { get; set; }
        public string AreaName { get; set; }
        public string DRSNo { get; set; }
        public string PrintDRSNo { get; set; }
        public string Remarks { get; set; }
        public bool IsDRSUpdate { get; set; }
    }

    // A scanned page of a run sheet.
    public class selRunsheetFiles_Result
    {
        public int RSFId { get; set; }
        public int ODID { get; set; }
        /// <summary>
        /// Orders the pages within one run sheet. FileName names the stored scan.
        /// </summary>
        public int PageNo { get; set; }
        public string FileName { get; set; }
    }

    public class USP_SEL_MAX_OutForDeliveryNo_Result
    {
        /// <summary>
        /// Text, so the next number has to be parsed out of it.
        /// </summary>
        public string MaxDRSNo { get; set; }
    }

    // A C.Note on a run sheet, with its DRS.
    public class USP_GET_OutForDeliveryMaster_Result
    {
        /// <summary>
        /// ODDId identifies this line, and ODID identifies the run sheet it belongs to.
        /// </summary>
        public int ODDId { get; set; }
        public int ODID { get; set; }
        public string DRSNo { get; set; }
        public DateTime ODDate { get; set; }
        public int BranchId { get; set; }
        public int? DBId { get; set; }
        public string DBName { get; set; }
        public bool IsDRSUpdate { get; set; }
        public int? OriginId { get; set; }
        public int? PId { get; set; }
        public string Prefix { get; set; }
        public string CNoteNo { get; set; }
        public string FullCNoteNo { get; set; }
        public string MasterCNoteNo { get; set; }
        public int? WtKgs { get; set; }
        public int? WtGms { get; set; }
        public int? Pcs { get; set; }
        public string RecName { get; set; }
        public string OTPMobileNo { get; set; }
        public string Remarks { get; set; }
        public string DelStatus { get; set; }
        public string ActReceiverName { get; set; }
        public string RecContactNo { get; set; }
        /// <summary>
        /// Nullable, because a line may have no delivery yet.
        /// </summary>
        public DateTime? DeliveryDate { get; set; }
    }

    // A C.Note as it reached the branch (its latest OGM outward), with its booking.
    public class USP_SEL_CNoteForOutForDelivery_Result
    {
        public int BookingId { get; set; }
        public int? OriginId { get; set; }
        public int? Destination { get; set; }
        public string FullCNoteNo { get; set; }
        public string ReceiverName { get; set; }
        /// <summary>
        /// Text such as Parcel or Document, as in the OGM outward rows.
        /// </summary>
        public string OutwardTypeId { get; set; }
        public int? NoOfPcs { get; set; }
        public int? WtKg { get; set; }
        public int? WtGrm { get; set; }
    }

    // A C.Note out on a run sheet with no delivery status yet.
    public class USP_SEL_Pending_OutForDeliveryDetail_Result
    {
        /// <summary>
        /// The same line as USP_GET_OutForDeliveryMaster_Result but without the status fields,
        /// since no status is set yet.
        /// </summary>
        public int ODDId { get; set; }
        public int ODID { get; set; }
        public string DRSNo { get; set; }
        public DateTime ODDate { get; set; }
        public int? DBId { get; set; }
        public string DBName { get; set; }
        public int? PId { get; set; }
        public string FullCNoteNo { get; set; }
        public string MasterCNoteNo { get; set; }
        public int? WtKgs { get; set; }
        public int? WtGms { get; set; }
        public int? Pcs { get; set; }
        public string RecName { get; set; }
        public string OTPMobileNo { get; set; }
    }
}
