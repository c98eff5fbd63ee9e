/*
 * Row shapes that Dapper fills from the OGM inward side of the data by matching result column
 * names to property names. They cover C.Notes forwarded to a branch and still pending, inward
 * manifests and their C.Note rows, checks on existing inward rows, bag forward and bag inward
 * records, and special parcel-in rows. A column with no matching property is ignored, so renaming
 * either side leaves the property at its default without any error. Weights are carried as whole
 * kilograms plus grams, except for the decimal manifest totals.
 */
using System;

namespace mCourier_DAL
{
    // A C.Note of an OGM outward forwarded to the branch; PCNote is its digits.
    public class USP_SEL_PND_OGMInwardByOGMOutNo_Result
    {
        public int OGMOutwardMId { get; set; }
        public string OGMNo { get; set; }
        /// <summary>
        /// Text such as Parcel or Document in the tests, not a number.
        /// </summary>
        public string OutwardTypeId { get; set; }
        /// <summary>
        /// This is the sending branch. ForwardedTo is the branch the OGM went to, and the pending
        /// list is requested for that receiving branch.
        /// </summary>
        public int? BranchId { get; set; }
        public int? ForwardedTo { get; set; }
        public int OGMOutwardDId { get; set; }
        public string PCNote { get; set; }
        public string Prefix { get; set; }
        /// <summary>
        /// Prefix followed by the digits, so P plus 200001 gives P200001.
        /// </summary>
        public string FullCNoteNo { get; set; }
        public int? PId { get; set; }
        public string ProductName { get; set; }
        public int CityId { get; set; }
        /// <summary>
        /// Whole kilograms, with WtGrm carrying the rest in grams, so 1 and 200 mean 1.2 kg.
        /// </summary>
        public int? WtKg { get; set; }
        public int? WtGrm { get; set; }
        public int NoOfPcs { get; set; }
        public DateTime? OutwardDate { get; set; }
        public string OTC { get; set; }
        public string OutwardModeId { get; set; }
        /// <summary>
        /// In the tests OriginName holds the sending branch's name and DestinationName the
        /// receiving branch's name, not city names.
        /// </summary>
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

    /// <summary>
    /// Carries only the ids and the full number of an OGM inward row found for a C.Note.
    /// </summary>
    public class CHK_OGMInward_Result
    {
        public int OGMInwardDId { get; set; }
        public int OGMInwardMId { get; set; }
        public string FullCNoteNo { get; set; }
    }

    // An OGM inward (OGMInwardMId 0: an outward still pending); BranchId is the branch it came from.
    public class USP_GET_OGMInwardMaster_Result
    {
        public int OGMInwardMId { get; set; }
        /// <summary>
        /// In the tests this holds the OGM number the inward was saved against, for example
        /// BOMP0001, and FromBranchName is the sending branch.
        /// </summary>
        public string OGMINo { get; set; }
        public DateTime? OGMIDate { get; set; }
        public int ReceivedBy { get; set; }
        public string Remarks { get; set; }
        public int? OGMOutwardMId { get; set; }
        public string OGMNo { get; set; }
        public DateTime? OutwardDate { get; set; }
        public string OutwardTypeId { get; set; }
        public string OutwardModeId { get; set; }
        public int BranchId { get; set; }
        public string FromBranchName { get; set; }
        /// <summary>
        /// Decimal, unlike the integer kilogram and gram pairs on the C.Note rows.
        /// </summary>
        public decimal? TotalWtKg { get; set; }
        public int? TotalPcs { get; set; }
    }

    /// <summary>
    /// One C.Note row of an OGM inward joined with its manifest header. CNoteNo is the digits,
    /// FullCNoteNo adds Prefix, and CityName is the name of DestinationCityId, for example Pune.
    /// </summary>
    public class USP_GET_OGMInwardDetails_Result
    {
        public int OGMInwardDId { get; set; }
        public int OGMInwardMId { get; set; }
        public string OGMINo { get; set; }
        public DateTime OGMIDate { get; set; }
        public int ReceivedBy { get; set; }
        public int? PId { get; set; }
        public string ProductName { get; set; }
        public string Prefix { get; set; }
        public string FullCNoteNo { get; set; }
        public string CNoteNo { get; set; }
        public int? WtKgs { get; set; }
        public int? WtGms { get; set; }
        public int? Pcs { get; set; }
        public int? DestinationCityId { get; set; }
        public string CityName { get; set; }
        public string Remarks { get; set; }
    }

    /// <summary>
    /// A bag forward record for a C.Note: BranchId sent bag BagNo, and ForwardTo, which may be
    /// null, is where it went. In the tests, an OGMBagForward row from 2 to 1 stands for bag
    /// B800001.
    /// </summary>
    public class USP_CHK_BagForwardByCNoteNo_Result
    {
        public int BagForwardId { get; set; }
        public int BranchId { get; set; }
        public int? ForwardTo { get; set; }
        public string BagNo { get; set; }
        public string CNoteNo { get; set; }
        public DateTime ForwardDate { get; set; }
    }

    /// <summary>
    /// A bag inward record: BranchId is the branch that took in bag BagNo, and CNoteNo holds the
    /// digits of the C.Note it carried.
    /// </summary>
    public class checkBagInwardByCNoteNo_Result
    {
        public int BagInwardId { get; set; }
        public int BranchId { get; set; }
        public string BagNo { get; set; }
        public string CNoteNo { get; set; }
        public DateTime InwardDate { get; set; }
    }

    /// <summary>
    /// A special parcel-in row taken in at BranchId. In the tests OriginName is the sending
    /// branch's name and DestinationName a city name, for example Mumbai Branch and Mumbai.
    /// </summary>
    public class USP_SEL_ParcelInDetail_Result
    {
        public int PIDId { get; set; }
        public DateTime InwardDate { get; set; }
        public int? PId { get; set; }
        public string ProductName { get; set; }
        public string CNoteNo { get; set; }
        public string Prefix { get; set; }
        public string FullCNoteNo { get; set; }
        public int BranchId { get; set; }
        public string BranchName { get; set; }
        public int? OriginId { get; set; }
        public string OriginName { get; set; }
        public int? WtKgs { get; set; }
        public int? WtGms { get; set; }
        public int? Pcs { get; set; }
        public int? DestinationId { get; set; }
        public string DestinationName { get; set; }
        public string BagNo { get; set; }
        public string Remarks { get; set; }
    }
}
