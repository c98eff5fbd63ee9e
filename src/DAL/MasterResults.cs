/*
 * Row shapes Dapper fills from the master lookups. They cover the logged-in user; branches, with
 * the branches they may forward to or take inward from; cities, states, areas, delivery boys,
 * clients, products, settings, co-loaders and no-delivery reasons; and the three C.Note series
 * checks: incoming, allotted to a branch and allotted to a party. Each property maps to a result
 * column of the same name. The series rows hold FromNo and ToNo as long.
 */
using System;

namespace mCourier_DAL
{
    /// <summary>
    /// The user found by login name. userLogin answers these fields, for example RoleID 2 for ADMIN
    /// in the tests.
    /// </summary>
    public class findUserLogin_Result
    {
        public int UserId { get; set; }
        public string U_Name { get; set; }
        public int RoleID { get; set; }
        public int? DocId { get; set; }
        public string CUG { get; set; }
    }

    public class USP_GET_BranchMaster_Result
    {
        public int BranchId { get; set; }
        public string BranchName { get; set; }
        public string BranchCode { get; set; }
        public int BranchTypeId { get; set; }
        public int? CityId { get; set; }
        public int? StateId { get; set; }
        public int? SubBranchId { get; set; }
        /// <summary>
        /// In the tests a branch user's login is refused with Software Expired for punehub, and it
        /// is still refused for ravi after branch 1's ReNewDate is set to NULL.
        /// </summary>
        public DateTime? ReNewDate { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// When this is true for a sending branch, the tests show OGM inward of that branch's
        /// C.Notes also checking the bag's forward and inward records.
        /// </summary>
        public bool? IsBAGForwardCmpl { get; set; }
        public bool? IsOGMInward { get; set; }
        public string Address { get; set; }
        public string MobileNo { get; set; }
    }

    /// <summary>
    /// A branch that another branch may forward to. In the tests these come from the
    /// BranchForwardTo pairs.
    /// </summary>
    public class USP_SEL_BranchForwardTo_Result
    {
        public int BranchId { get; set; }
        public string BranchName { get; set; }
        public string BranchCode { get; set; }
        public int BranchTypeId { get; set; }
        public int? CityId { get; set; }
    }

    public class selInwardBranchMaster_Result
    {
        public int BranchId { get; set; }
        public string BranchName { get; set; }
        public string BranchCode { get; set; }
        public int BranchTypeId { get; set; }
        /// <summary>
        /// A string, Y or N in the tests, not a bool.
        /// </summary>
        public string IsOutBase { get; set; }
    }

    public class FindCityMa_sp_Result
    {
        public int CityId { get; set; }
        public string CityCode { get; set; }
        public string CityName { get; set; }
        public int? StateId { get; set; }
        public bool Status { get; set; }
    }

    public class FindStateMa_sp_Result
    {
        public int StateId { get; set; }
        public string StateName { get; set; }
        public string StateCode { get; set; }
    }

    public class USP_GET_AreaMaster_Result
    {
        public int AreaId { get; set; }
        public string AreaName { get; set; }
        public int? CityId { get; set; }
        /// <summary>
        /// Text, and selArea matches it exactly: 411038 returns only Kothrud.
        /// </summary>
        public string PinCode { get; set; }
    }

    public class USP_GET_DeliveryBoyMaster_Result
    {
        public int DBId { get; set; }
        public string DBName { get; set; }
        public string MobileNo { get; set; }
        public int? BranchId { get; set; }
    }

    public class USP_GET_ClientMaster_Result
    {
        public int ClientID { get; set; }
        public string CompanyName { get; set; }
        public int? BranchID { get; set; }
        public string ContactPerson { get; set; }
        public string MobileNo { get; set; }
        public string Address { get; set; }
        public int? CityId { get; set; }
    }

    public class USP_GET_ProductMaster_Result
    {
        public int ProductID { get; set; }
        public string ProductName { get; set; }
        /// <summary>
        /// D for documents and P for parcels in the tests. The prefix plus the digits forms the
        /// full C.Note number.
        /// </summary>
        public string Prefix { get; set; }
        public bool? IsBookingCompulsory { get; set; }
    }

    public class USP_SEL_Settings_Result
    {
        public int SettingId { get; set; }
        public string SCode { get; set; }
        /// <summary>
        /// The value is text, and the OTP setting holds Y in the tests.
        /// </summary>
        public string SValue { get; set; }
        public string Description { get; set; }
    }

    public class USP_SEL_CoLoader_Result
    {
        public int CLId { get; set; }
        public string CoLoaderName { get; set; }
        public int? BranchId { get; set; }
        public string MobileNo { get; set; }
    }

    public class USP_GET_NoDeliveryReasonMaster_Result
    {
        public int NDRId { get; set; }
        public string Reason { get; set; }
    }

    /// <summary>
    /// A series of C.Note numbers from FromNo to ToNo, with an optional Prefix and ProductId. With
    /// the seeded data, 100000 and 100999 are found and 101000 is not, and a P prefix finds nothing
    /// for 100500.
    /// </summary>
    public class USP_CHK_CNote_Incoming_Result
    {
        public int IncomingId { get; set; }
        public string Prefix { get; set; }
        public int? ProductId { get; set; }
        public long FromNo { get; set; }
        public long ToNo { get; set; }
    }

    public class USP_CHK_CNote_AlloteBranch_Result
    {
        public int? BranchId { get; set; }
        public int? ProductId { get; set; }
        public string Prefix { get; set; }
        public long FromNo { get; set; }
        public long ToNo { get; set; }
    }

    /// <summary>
    /// A party allotment. AlloteType and PaymentMode are text, and ClientId names the client.
    /// </summary>
    public class USP_CHK_CNote_AlloteParty_Result
    {
        public string AlloteType { get; set; }
        public int? ClientId { get; set; }
        public string PaymentMode { get; set; }
        public int? ProductId { get; set; }
        public string Prefix { get; set; }
    }
}
