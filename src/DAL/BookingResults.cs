/*
 * Row types for booking and quotation queries: each class holds the columns one query returns as
 * settable properties, with no logic. Nullable types mark columns that may come back empty.
 * Non-nullable ones such as ProductId read 0 when never set. Weights are split into whole
 * kilograms and grams, as in the outward tables.
 */
using System;

namespace mCourier_DAL
{
    /// <summary>
    /// One booking's header found by C.Note, with consignor and consignee details and amounts;
    /// CityName is carried beside the Destination id.
    /// </summary>
    public class USP_GET_BookingByCNote_Result
    {
        public int BookingId { get; set; }
        public DateTime? BookingDate { get; set; }
        public int ProductId { get; set; }
        public string Prefix { get; set; }
        public string FullCNoteNo { get; set; }
        public string CNoteNo { get; set; }
        public int? ClientID { get; set; }
        public int? BranchId { get; set; }
        public int? SBBranchId { get; set; }
        public string BookingMode { get; set; }
        public string BookingTypeId { get; set; }
        public string RefNo { get; set; }
        public string BookingImage { get; set; }
        public string ConsignorName { get; set; }
        public string ConsignorAddress { get; set; }
        public string ConsignorMobile { get; set; }
        public string ConsigneeName { get; set; }
        public string ConsigneeAddress { get; set; }
        public string ConsigneeMobile { get; set; }
        public int? Destination { get; set; }
        public string CityName { get; set; }
        public int? StateId { get; set; }
        public int? AreaId { get; set; }
        public string Pincode { get; set; }
        /// <summary>
        /// WeightKgs and WeightGms together give one weight, for example 2 and 500 for 2.5 kg.
        /// ChWtKg and ChWtGrm hold a second weight split the same way.
        /// </summary>
        public int? WeightKgs { get; set; }
        public int? WeightGms { get; set; }
        public int? ChWtKg { get; set; }
        public int? ChWtGrm { get; set; }
        public int? NoOfPcs { get; set; }
        /// <summary>
        /// BookingAmount, GSTAmount and NetAmount are held as read; nothing here checks that they
        /// add up.
        /// </summary>
        public decimal? BookingAmount { get; set; }
        public decimal? GSTAmount { get; set; }
        public decimal? NetAmount { get; set; }
        public string Remarks { get; set; }
    }

    // A booking with one of its piece rows (piece columns empty when it has none).
    public class USP_GET_BookingByCNoteWithDetail_Result
    {
        public int BookingId { get; set; }
        public DateTime? BookingDate { get; set; }
        public int ProductId { get; set; }
        public string FullCNoteNo { get; set; }
        /// <summary>
        /// ClientID is a non-nullable int here, unlike the nullable ClientID in the other booking
        /// rows.
        /// </summary>
        public int ClientID { get; set; }
        public int? BranchId { get; set; }
        public int? SBBranchId { get; set; }
        public string BookingMode { get; set; }
        public string BookingTypeId { get; set; }
        public string RefNo { get; set; }
        public string ConsignorName { get; set; }
        public string ConsigneeName { get; set; }
        public int? Destination { get; set; }
        public string CityName { get; set; }
        public int? WeightKgs { get; set; }
        public int? WeightGms { get; set; }
        public int? NoOfPcs { get; set; }
        public decimal? NetAmount { get; set; }
        public int? BDId { get; set; }
        public string PCNote { get; set; }
        public int? WtKg { get; set; }
        public int? WtGrm { get; set; }
        /// <summary>
        /// ChWt is a single decimal here, not split into kilograms and grams like WeightKgs and
        /// WeightGms.
        /// </summary>
        public decimal? ChWt { get; set; }
    }

    public class USP_GET_BookingMaster_Result
    {
        public int BookingId { get; set; }
        public DateTime? BookingDate { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public string Prefix { get; set; }
        public string FullCNoteNo { get; set; }
        public string CNoteNo { get; set; }
        public int? ClientID { get; set; }
        public int? BranchId { get; set; }
        public int? SBBranchId { get; set; }
        public string BookingMode { get; set; }
        public string TypeId { get; set; }
        public string RefNo { get; set; }
        public string ConsignorName { get; set; }
        public string ConsigneeName { get; set; }
        public int? Destination { get; set; }
        public string CityName { get; set; }
        public string Pincode { get; set; }
        public int? WeightKgs { get; set; }
        public int? WeightGms { get; set; }
        public int? NoOfPcs { get; set; }
        public decimal? BookingAmount { get; set; }
        public decimal? GSTAmount { get; set; }
        public decimal? NetAmount { get; set; }
        /// <summary>
        /// CreatedBy is this row's only audit column, held as a non-nullable user id.
        /// </summary>
        public int CreatedBy { get; set; }
    }

    public class USP_SEL_BookingDetailsByCNote_Result
    {
        public int BookingId { get; set; }
    }

    // A piece C.Note of a multi-piece booking, with its booking.
    public class USP_SEL_BookingDetailsByCNote_MultiPcs_Result
    {
        public int BDId { get; set; }
        /// <summary>
        /// BookingId is a long here while BDId is an int; the other booking rows use int for
        /// BookingId.
        /// </summary>
        public long BookingId { get; set; }
        public string PCNote { get; set; }
        public int? BranchId { get; set; }
        public int? Destination { get; set; }
        public string FullCNoteNo { get; set; }
        public string BookingTypeId { get; set; }
        public int? WtKg { get; set; }
        public int? WtGrm { get; set; }
        public decimal? ChWt { get; set; }
    }

    public class USP_SEL_Booking_Details_Result
    {
        public int BDId { get; set; }
        public int BookingId { get; set; }
        public string PCNote { get; set; }
        public int? WtKg { get; set; }
        public int? WtGrm { get; set; }
        public decimal? ChWt { get; set; }
    }

    public class selBookingMasterByRefNo_Result
    {
        public int BookingId { get; set; }
    }

    public class selBookingReceipt_Result
    {
        public int BookingId { get; set; }
        public DateTime? BookingDate { get; set; }
        public string FullCNoteNo { get; set; }
        public string ProductName { get; set; }
        public string BranchName { get; set; }
        public string BookingMode { get; set; }
        public string TypeId { get; set; }
        public string RefNo { get; set; }
        public string ConsignorName { get; set; }
        public string ConsignorAddress { get; set; }
        public string ConsignorMobile { get; set; }
        public string ConsigneeName { get; set; }
        public string ConsigneeAddress { get; set; }
        public string ConsigneeMobile { get; set; }
        public string CityName { get; set; }
        public string Pincode { get; set; }
        public int? WeightKgs { get; set; }
        public int? WeightGms { get; set; }
        public int? ChWtKg { get; set; }
        public int? ChWtGrm { get; set; }
        public int? NoOfPcs { get; set; }
        public decimal? BookingAmount { get; set; }
        /// <summary>
        /// GSTPercent sits beside GSTAmount; nothing in this class derives one from the other.
        /// </summary>
        public decimal? GSTPercent { get; set; }
        public decimal? GSTAmount { get; set; }
        public decimal? NetAmount { get; set; }
        public string Remarks { get; set; }
    }

    public class USP_SEL_CashQuotation_Result
    {
        public string DestinationType { get; set; }
        /// <summary>
        /// DestId is non-nullable; the quotation query's note gives -99 as the value for other
        /// states.
        /// </summary>
        public int DestId { get; set; }
        public string QType { get; set; }
        public string RateType { get; set; }
        /// <summary>
        /// Rate and the three weight bounds are nullable decimals, so a row can carry a rate
        /// without a weight range.
        /// </summary>
        public decimal? Rate { get; set; }
        public decimal? StartWt { get; set; }
        public decimal? EndWt { get; set; }
        public decimal? SlabWt { get; set; }
    }
}
