/*
 * Row shapes Dapper fills for OGM outward work. They cover the highest OGM number and last bag
 * number so far, C.Note-to-bag rows, manifest headers with branch names and totals, and full
 * C.Note lines with their header and a received flag. The print row extends the C.Note line with
 * the manifest totals and remarks, so one print row carries everything a manifest line needs.
 * Properties map to result columns of the same name.
 */
using System;

namespace mCourier_DAL
{
    public class selMaxOGMCode_Result
    {
        public string OGMNo { get; set; }
    }

    public class selMaxOGMOutwardBagNo_Result
    {
        /// <summary>
        /// Text, for example B800001 in the tests.
        /// </summary>
        public string LastBagNo { get; set; }
    }

    // A C.Note row of an OGM outward.
    public class USP_GET_OGMOutwardMaster_Result
    {
        public int OGMOutwardDId { get; set; }
        public int OGMOutwardMId { get; set; }
        public string FullCNoteNo { get; set; }
        public string BagNo { get; set; }
    }

    /// <summary>
    /// The manifest a bag belongs to.
    /// </summary>
    public class selOGMOutwardDetailsByBagMNo_Result
    {
        public int OGMOutwardMId { get; set; }
        public string BagNo { get; set; }
    }

    public class USP_SEL_OGMOutwardMaster_Result
    {
        public int OGMOutwardMId { get; set; }
        public int? BranchId { get; set; }
        public string BranchName { get; set; }
        public string OGMNo { get; set; }
        public DateTime OutwardDate { get; set; }
        public string OutwardTypeId { get; set; }
        public string OutwardModeId { get; set; }
        /// <summary>
        /// Non-nullable here, though it is nullable on the C.Note line below.
        /// </summary>
        public int ForwardedTo { get; set; }
        public string ForwardedToName { get; set; }
        public string OTC { get; set; }
        public bool IsPrime { get; set; }
        public string Remarks { get; set; }
        public int? StateId { get; set; }
        /// <summary>
        /// Decimal kilograms for the whole manifest, unlike the integer kilogram and gram pair on
        /// each C.Note.
        /// </summary>
        public decimal? TotalWtKg { get; set; }
        public int? TotalPcs { get; set; }
        public string DoxType { get; set; }
        public bool IsConfirm { get; set; }
    }

    // A C.Note of an OGM outward with its manifest's header.
    public class USP_CHK_OGMOutwardDetails_Result
    {
        public int OGMOutwardMId { get; set; }
        public string OGMNo { get; set; }
        public DateTime OutwardDate { get; set; }
        public string OutwardTypeId { get; set; }
        public string OutwardModeId { get; set; }
        public string OTC { get; set; }
        public bool IsConfirm { get; set; }
        public int? BranchId { get; set; }
        public string BranchName { get; set; }
        public int? ForwardedTo { get; set; }
        public string ForwardedToName { get; set; }
        public int OGMOutwardDId { get; set; }
        public int? PId { get; set; }
        public string ProductName { get; set; }
        public string FullCNoteNo { get; set; }
        public string BagNo { get; set; }
        public int? WtKgs { get; set; }
        public int? WtGms { get; set; }
        public int? Pcs { get; set; }
        public int? Destination { get; set; }
        public string DestinationName { get; set; }
        /// <summary>
        /// In the tests this turns true once the C.Note is saved on an OGM inward, and false again
        /// after that inward row is deleted.
        /// </summary>
        public bool IsReceived { get; set; }
    }

    // A printed manifest line: the C.Note row, its header and the manifest's totals.
    public class USP_RPT_OGMOutwardPrint_Result : USP_CHK_OGMOutwardDetails_Result
    {
        /// <summary>
        /// The same totals and remarks repeat on every line of one manifest.
        /// </summary>
        public decimal? TotalWtKg { get; set; }
        public int? TotalPcs { get; set; }
        public string Remarks { get; set; }
    }
}
