/*
 * Row shapes Dapper fills for local outward and local inward work. They hold the highest manifest
 * or inward number so far, manifest headers with branch and delivery names, per-C.Note print and
 * lookup lines, and inward lines joined with their header. Properties are matched to result
 * columns by name, so a column rename leaves a property at its default without any error. Detail
 * lines repeat their header on every row, and a reader can group them by LOMId or LIMId.
 */
using System;

namespace mCourier_DAL
{
    public class USP_SEL_MAX_LocalOutwardNo_Result
    {
        /// <summary>
        /// The number comes back as text, so working out the next one needs parsing. InwardNo below
        /// works the same way.
        /// </summary>
        public string ManifestNo { get; set; }
    }

    public class GET_LocalOutward_Result
    {
        /// <summary>
        /// Only the detail id and the full C.Note number of a local outward line.
        /// </summary>
        public int LODId { get; set; }
        public string FullCNoteNo { get; set; }
    }

    // A local outward manifest of a branch, with the branch and the forwarded-to branch names.
    public class USP_SEL_LocalOutwardMaster_API_Result
    {
        public int LOMId { get; set; }
        public int BranchId { get; set; }
        public string BranchName { get; set; }
        public string OutwardType { get; set; }
        public string ManifestNo { get; set; }
        /// <summary>
        /// Non-nullable here, whereas the print row's ForwardTo is int?.
        /// </summary>
        public int ForwardTo { get; set; }
        public string ForwardToName { get; set; }
        public string DeliveryBoyName { get; set; }
        public DateTime OutwardDate { get; set; }
        public int? TotWtKgs { get; set; }
        public int? TotWtGms { get; set; }
        public int? TotPcs { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// These are two separate flags, so in this shape a manifest can be printed without being
        /// confirmed, or confirmed without being printed.
        /// </summary>
        public bool IsPrint { get; set; }
        public bool IsConfirm { get; set; }
    }

    // One C.Note of a printed local outward manifest, with the manifest's header.
    public class USP_RPT_LocalOutwardPrint_Result
    {
        public int LOMId { get; set; }
        public string ManifestNo { get; set; }
        public DateTime OutwardDate { get; set; }
        public string OutwardType { get; set; }
        public int BranchId { get; set; }
        public string BranchName { get; set; }
        public int? ForwardTo { get; set; }
        public string ForwardToName { get; set; }
        public string DeliveryBoyName { get; set; }
        /// <summary>
        /// Manifest totals, repeated unchanged on each C.Note line. WtKgs and WtGms further down
        /// are that line's own weight.
        /// </summary>
        public int? TotWtKgs { get; set; }
        public int? TotWtGms { get; set; }
        public int? TotPcs { get; set; }
        public string Remarks { get; set; }
        public int LODId { get; set; }
        public string FullCNoteNo { get; set; }
        /// <summary>
        /// The master C.Note of a piece, held next to the piece's own FullCNoteNo.
        /// </summary>
        public string MasterCNoteNo { get; set; }
        public string ProductName { get; set; }
        public int? WtKgs { get; set; }
        public int? WtGms { get; set; }
        public int? Pcs { get; set; }
        public int? DestinationId { get; set; }
        public string DestinationName { get; set; }
    }

    // A C.Note on a local outward to a branch; BranchId is the sending branch.
    public class USP_SEL_LocalOutwardByCNoteNO_Result
    {
        public int LOMId { get; set; }
        /// <summary>
        /// Nullable here, unlike the header rows' BranchId.
        /// </summary>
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

    // One C.Note of a local inward, with the inward's header and names.
    public class USP_GET_LocalInwardMaster_Result
    {
        public int LIMId { get; set; }
        public string InwardNo { get; set; }
        public DateTime InwardDate { get; set; }
        public string InwardType { get; set; }
        /// <summary>
        /// The receiving branch's id, with its name. ReceivedFromId and ReceivedFromName name the
        /// sender.
        /// </summary>
        public int ReceivedBy { get; set; }
        public string ReceivedByName { get; set; }
        public int? ReceivedFromId { get; set; }
        public string ReceivedFromName { get; set; }
        public int LIDId { get; set; }
        public int? PId { get; set; }
        public string ProductName { get; set; }
        public string FullCNoteNo { get; set; }
        public string MasterCNoteNo { get; set; }
        public int? WtKgs { get; set; }
        public int? WtGms { get; set; }
        public int? Pcs { get; set; }
        public int? DestinationId { get; set; }
        public string DestinationName { get; set; }
        /// <summary>
        /// A second sender id next to ReceivedFromId. Both are taken as the query returns them.
        /// </summary>
        public int? RecFromBranchId { get; set; }
        public string Remarks { get; set; }
    }

    // A local inward of a branch, with the receiving and sending branch names.
    public class USP_SEL_LocalInwardMaster_Result
    {
        public int LIMId { get; set; }
        public string InwardType { get; set; }
        public string InwardNo { get; set; }
        public DateTime InwardDate { get; set; }
        public int ReceivedBy { get; set; }
        public string ReceivedByName { get; set; }
        public int? ReceivedFromId { get; set; }
        public string ReceivedFromName { get; set; }
        public int? TotWtKgs { get; set; }
        public int? TotWtGms { get; set; }
        public int? TotPcs { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// A bool here, whereas selInwardBranchMaster_Result.IsOutBase is a string that holds Y or
        /// N in the tests.
        /// </summary>
        public bool IsOutBase { get; set; }
        public bool IsConfirm { get; set; }
    }
}
