/*
 * Declares the WCF contract for a courier service, which the partial class Service1 implements.
 * Nearly every operation takes its inputs as strings and returns a string, so ids, flags, weights
 * and dates travel as text that the service must parse. The operations form groups: bookings,
 * out-for-delivery runsheets, OGM and local outward and inward manifests, parcel-in records, and
 * lookup lists. Where implementations are shown, the returned string is JSON with a Status of "1"
 * or "0". CompositeType is the only data contract, and only the two Get operations at the top use
 * non-string types.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace mCourier_WCF
{
    /// <summary>
    /// ServiceContract makes WCF expose this interface, but only members that also carry
    /// OperationContract become callable, so a new method added without that attribute is invisible
    /// to clients.
    /// </summary>
    [ServiceContract]
    public interface IService1
    {
        /// <summary>
        /// Takes a real int rather than text, so the client must send a number.
        /// </summary>
        [OperationContract]
        string GetData(int value);

        /// <summary>
        /// The whole CompositeType goes out and comes back; only its DataMember properties are part
        /// of the message.
        /// </summary>
        [OperationContract]
        CompositeType GetDataUsingDataContract(CompositeType composite);

        [OperationContract]
        string userLogin(string userName);

        /// <summary>
        /// This name differs from selOutForDelivery only in the case of one letter, and the two
        /// take different parameters, so clients must match the exact spelling.
        /// </summary>
        [OperationContract]
        string selOutforDelivery(string drsNo, string branchId);
  
        [OperationContract]
        string saveRunsheetFiles(string odid, string pageNo, string fileName, string userID);
 
        /// <summary>
        /// Weight arrives as separate kilogram and gram strings plus chWt. The multi, update and
        /// pincode variants below repeat this parameter list in the same order, so adding a field
        /// means changing every one of them and their callers.
        /// </summary>
        [OperationContract]
        string saveBooking(string productId, string prefix, string fullCNoteNO, string cNoteNo, string branchId, string bookingMode, string typeId, string refNo, string stateId, string wtKgs, string wtGrm, string chWt, string pcs, string destination, string clientId, string SBBranchId, string consignorName, string consigneeName, string remarks, string userId, string bookingImage);
        /// <summary>
        /// Takes saveBooking's parameters in the same order, with three multi-piece strings
        /// appended; all pieces of the booking must fit into those three strings.
        /// </summary>
        [OperationContract]
        string saveMultiBooking(string productId, string prefix, string fullCNoteNO, string cNoteNo, string branchId, string bookingMode, string typeId, string refNo, string stateId, string wtKgs, string wtGrm, string chWt, string pcs, string destination, string clientId, string SBBranchId, string consignorName, string consigneeName, string remarks, string userId, string bookingImage, string multiPCSNo, string multiPCSWtKg, string multiPCSWtGrm);
        /// <summary>
        /// Mirrors saveMultiBooking with bookingId added first and multiPCSBDId added last, so
        /// every shared parameter keeps its relative order.
        /// </summary>
        [OperationContract]
        string updateMultiBooking(string bookingId, string productId, string prefix, string fullCNoteNO, string cNoteNo, string branchId, string bookingMode, string typeId, string refNo, string stateId, string wtKgs, string wtGrm, string chWt, string pcs, string destination, string clientId, string SBBranchId, string consignorName, string consigneeName, string remarks, string userId, string bookingImage, string multiPCSNo, string multiPCSWtKg, string multiPCSWtGrm, string multiPCSBDId);

        /// <summary>
        /// Extends saveBooking's list after bookingImage with booking type, pincode, area, the
        /// booking, GST and net amounts, and the consignor and consignee mobile and address.
        /// </summary>
        [OperationContract]
        string saveBookingWithPincode(string productId, string prefix, string fullCNoteNO, string cNoteNo, string branchId, string bookingMode, string typeId, string refNo, string stateId, string wtKgs, string wtGrm, string chWt, string pcs, string destination, string clientId, string SBBranchId, string consignorName, string consigneeName, string remarks, string userId, string bookingImage, string bookingType, string pincode, string areaId, string bookingAmount, string gstAmount, string netAmount, string consignorMobile, string consignorAddress, string consigneeMobile, string consigneeAddress);

        /// <summary>
        /// Takes the pincode fields first and then the three multi-piece strings, in that order.
        /// </summary>
        [OperationContract]
        string saveMultiBookingWithPincode(string productId, string prefix, string fullCNoteNO, string cNoteNo, string branchId, string bookingMode, string typeId, string refNo, string stateId, string wtKgs, string wtGrm, string chWt, string pcs, string destination, string clientId, string SBBranchId, string consignorName, string consigneeName, string remarks, string userId, string bookingImage, string bookingType, string pincode, string areaId, string bookingAmount, string gstAmount, string netAmount, string consignorMobile, string consignorAddress, string consigneeMobile, string consigneeAddress, string multiPCSNo, string multiPCSWtKg, string multiPCSWtGrm);
        /// <summary>
        /// Extends saveMultiBookingWithPincode the same way updateMultiBooking extends
        /// saveMultiBooking: bookingId comes first and multiPCSBDId comes last.
        /// </summary>
        [OperationContract]
        string updateMultiBookingWithPincode(string bookingId, string productId, string prefix, string fullCNoteNO, string cNoteNo, string branchId, string bookingMode, string typeId, string refNo, string stateId, string wtKgs, string wtGrm, string chWt, string pcs, string destination, string clientId, string SBBranchId, string consignorName, string consigneeName, string remarks, string userId, string bookingImage, string bookingType, string pincode, string areaId, string bookingAmount, string gstAmount, string netAmount, string consignorMobile, string consignorAddress, string consigneeMobile, string consigneeAddress, string multiPCSNo, string multiPCSWtKg, string multiPCSWtGrm, string multiPCSBDId);

        /// <summary>
        /// Takes branchId and loginBranchId as separate arguments, so the branch being searched and
        /// the caller's own branch are passed apart.
        /// </summary>
        [OperationContract]
        string selBookingMaster(string bookingId, string branchId, string productId, string fromDate, string toDate, string clientId, string typeId, string userId, string roleId, string loginBranchId);
  
        /// <summary>
        /// This lookup and the two after it all take only cNoteNo; they differ by operation name,
        /// not by input.
        /// </summary>
        [OperationContract]
        string selProduct(string cNoteNo);
        [OperationContract]
        string selProductUpdate(string cNoteNo);
        [OperationContract]
        string selMultiProduct(string cNoteNo);
   
        /// <summary>
        /// Takes the prefix apart from the number, whereas selProduct takes cNoteNo alone.
        /// </summary>
        [OperationContract]
        string selAllotment(string prefix, string cNoteNo);
   
        /// <summary>
        /// The isDrsUpdate and isScanDone flags are strings, so the client sends their text form.
        /// </summary>
        [OperationContract]
        string selOutForDelivery(string branchId, string fromDate, string toDate, string isDrsUpdate, string isScanDone, string dbId);
        
        [OperationContract]
        string selDeliveryBoy(string dbId, string branchId);
  
        [OperationContract]
        string selMaxOutForDelivery(string prefix);

        /// <summary>
        /// In each InsertUpdate pair here, the detail call takes its own id first and its master's
        /// id second. For example, a detail of this master passes odId, and OGM, local and OGM
        /// inward details pass OGMMId, lomId, limId and OGMIMId.
        /// </summary>
        [OperationContract]
        string InsertUpdateOutForDeliveryMaster(string odId, string branchId, string odDate, string dbId, string areaId, string drsNo, string printDrsNo, string remarks, string userID, string prefix);

        [OperationContract]
        string InsertUpdateOutForDeliveryDetails(string oddId, string odId, string originId, string pId, string prefix, string cNoteNo, string fullCNoteNo, string masterCNoteNo, string weightKgs, string weightGms, string noOfPcs, string recName, string otpMobileNo, string remarks, string userID);

        /// <summary>
        /// The delivery outcome is recorded per detail row (oddid) together with fullCNoteNO, and
        /// isLastRec is a string flag.
        /// </summary>
        [OperationContract]
        string updateRunSheet(string oddid, string delStatus, string actReceiverName, string recContactNo, string userID, string isLastRec, string fullCNoteNO);

        [OperationContract]
        string getLastBagUsed(string branchId);

        [OperationContract]
        string getMaxOGMNo(string outTypeId, string cityCode, string cityName, string branchId, string branchName, string roleId);

        [OperationContract]
        string selCoLoader(string clId, string branchId);

        /// <summary>
        /// Carries totalWt and totalPcs as well as the header fields; UpdateOGMOutwardWTPcs can
        /// change those totals alone later.
        /// </summary>
        [OperationContract]
        string InsertUpdateOGMOutwardMaster(string OGMMId, string outTypeId, string ogmNo, string outwardDate, string outModeId, string forwardedId, string otc, string isPrime, string remarks, string userID, string stateId, string totalWt, string totalPcs, string doxType, string cityCode, string cityName, string roleId, string branchName, string branchId);

        [OperationContract]
        string InsertUpdateOGMOutwardDetails(string OGMDId, string OGMMId, string pId, string prefix, string fullCNoteNo, string bagNo, string bagType, string cNoteNo, string weightKgs, string weightGms, string noOfPcs, string remarks, string isReceived, string userID, string destination);

        /// <summary>
        /// The confirm flag is sent as a string, like every other flag in this contract.
        /// </summary>
        [OperationContract]
        string UpdateOGMOutwardIsConfirm(string OgmId, string IsConfirm);

        [OperationContract]
        string DeleteBookingDetails(string BDId);

        [OperationContract]
        string OgmOutwardPrint(string OgmId);

        /// <summary>
        /// Needs both the detail id and its master id.
        /// </summary>
        [OperationContract]
        string DeleteOgmOutwardCNote(string OgmDId, string OGMId);

        /// <summary>
        /// Changes only the total weight and piece count of an OGM outward master, leaving its
        /// other header fields to InsertUpdateOGMOutwardMaster.
        /// </summary>
        [OperationContract]
        string UpdateOGMOutwardWTPcs(string OgmId, string TotWt, string TotPcs, string UserId);

        [OperationContract]
        string GetOGMOutwardDetailByCNote(string FullCNoteNo);

        /// <summary>
        /// Validation is its own operation, separate from InsertUpdateOGMOutwardDetails, so the
        /// client must call the two in the order it needs.
        /// </summary>
        [OperationContract]
        string ValidateOGMOutwardCNote(string branchId, string CNoteNo, string outwardType, string userName, string branchName, string ogmNo, string forwardedToBranch, string cityId, string userId);

        /// <summary>
        /// Checks a bag number against the outward type, the master id and the branch.
        /// </summary>
        [OperationContract]
        string ValidateOGMOutwardBagNo(string outwardType, string bagNo, string OutwardMId, string branchId);

        [OperationContract]
        string selPendingOutForDelivery(string branchId, string cNoteNo);

        [OperationContract]
        string ValidateOFDCNote(string CNoteNO, string branchName, string drsNO, string branchId, string cityId, string userName, string userID);

        [OperationContract]
        string SelOutForDeliveryUpdate(string odId, string branchId, string userId, string isConfirm);

        [OperationContract]
        string selOGMOutward(string outwardMID, string userId, string isConfirm, string fromDate, string toDate, string branchId, string ogmNo, string outwardType, string forwardedTo);
        
        #region "NLOM| Not Used"
        [OperationContract]
        string GetNextLocalOutwardManifestNo();

        [OperationContract]
        string printLocalOutwardManifest(string lomId);

        [OperationContract]
        string delLocalOutwardDetails(string lodid);
        #endregion

        /// <summary>
        /// Master totals go in as TotalWeightKgs, totalWeightGms and totalNoOfPcs, which
        /// UpdateLocalOutwardWTPcs can later replace.
        /// </summary>
        [OperationContract]
        string InsertUpdateLocalOutwardMaster(string lomId, string branchID, string outType, string manifestNo, string forwardTo, string deliveryBoyName, string outwarddate, string TotalWeightKgs, string totalWeightGms, string totalNoOfPcs, string remarks, string isPrint, string userID, string stateId);
        
        [OperationContract]
        string InsertUpdateLocalOutwardDetails(string lodId, string lomId, string pId, string prefix, string fullCNoteNo, string awbNo, string masterCNoteNo, string weightKgs, string weightGms, string noOfPcs, string remarks, string isReceived, string userID);

        /// <summary>
        /// Same parameters as InsertUpdateLocalOutwardDetails, in the same order, with
        /// DestinationId appended.
        /// </summary>
        [OperationContract]
        string InsertUpdateLocalOutwardDetailsDest(string lodId, string lomId, string pId, string prefix, string fullCNoteNo, string awbNo, string masterCNoteNo, string weightKgs, string weightGms, string noOfPcs, string remarks, string isReceived, string userID, string DestinationId);
        
        [OperationContract]
        string UpdateLocalOutwardIsConfirm(string lomId, string isConfirm);

        [OperationContract]
        string ValidateLocalOutwardCNote(string CNoteNo, string OutwardType, string UserName, string BranchName, string ManifestNo, string ForwardedToBranch, string CityID, string branchId, string UserId);

        /// <summary>
        /// String and string name the same type in C#, so this signature matches the lowercase form
        /// used elsewhere.
        /// </summary>
        [OperationContract]
        string UpdateLocalOutwardWTPcs(String LOMId, String TotWt, String TotPcs, String UserId);

        [OperationContract]
        string selLocalOutwardMaster(string branchID, string fromDate, string toDate, string fwdTo, string outwardType);

        [OperationContract]
        string SelLocalOutwardBranchList(string RoleId, string BranchId, string ActName);

        [OperationContract]
        string SelLocalInwardBranchList(string RoleId, string BranchId, string ActName);

        /// <summary>
        /// Sorting is chosen by the caller through orderBy and direction, both passed as text.
        /// </summary>
        [OperationContract]
        string SelOGMInward(string OGMInwardMId, string branchId, string fromDate, string toDate, string fromBranchId, string ogmInwardNo, string outwardType, string InwardStatus, string orderBy, string direction);

        [OperationContract]
        string SelLocalInwardMaster(string branchID, string fromDate, string toDate, string fromBranchId, string inwardType);

        [OperationContract]
        string SelParcelInDetail(string pidId, string bId, string originBranchId, string fromDate, string toData, string CNoteNO);
  
        /// <summary>
        /// Takes no arguments, so the next number cannot depend on the caller's branch.
        /// </summary>
        [OperationContract]
        string GetNextLocalInwardManifestNo();
 
        /// <summary>
        /// Has no branch argument, unlike InsertUpdateLocalOutwardMaster.
        /// </summary>
        [OperationContract]
        string InsertUpdateLocalInwardMaster(string limId, string inwardType, string inwardNo, string inwarddate, string receivedBy, string receivedFromId, string TotalWeightKgs, string totalWeightGms, string totalNoOfPcs, string remarks, string isOutBase, string userID);
     
        [OperationContract]
        string InsertUpdateLocalInwardDetails(string lidId, string limId, string pId, string prefix, string fullCNoteNo, string awbNo, string masterCNoteNo, string weightKgs, string weightGms, string noOfPcs, string destinationId, string remarks, string recFromBranchId, string userID);

        /// <summary>
        /// Compared with ValidateLocalOutwardCNote, this also takes RoleId and OutBase, both as
        /// strings.
        /// </summary>
        [OperationContract]
        string ValidateLocalInwardCNote(string CNoteNo, string InwardType, string UserName, string BranchName, string ManifestNo, string ReceivedFromBranch, string CityID, string branchId, string UserId, string RoleId,string OutBase);

        /// <summary>
        /// Mirrors UpdateLocalOutwardWTPcs for the inward master: only the total weight and piece
        /// count change.
        /// </summary>
        [OperationContract]
        string UpdateLocalInwardWTPcs(String LIMId, String TotWt, String TotPcs, String UserId);

        [OperationContract]
        string UpdateLocalInwardIsConfirm(string limId, string isConfirm);

        [OperationContract]
        string printLocalInwardManifest(string limId);

        [OperationContract]
        string delLocalInwardDetails(string lidId);

        [OperationContract]
        string SelOGMInwardDetails(string OGMIMId, string OGMIDID);

        /// <summary>
        /// Every filter here is a string, including isReceived.
        /// </summary>
        [OperationContract]
        string SelPendingOGMInward(string ogmNo, string cnoteno, string forwardedto, string outwardType, string isReceived);

        [OperationContract]
        string InsertUpdateOGMInwardMaster(string OGMIMId, string ogmINo, string ogmIDate, string receivedBy, string remarks, string userID);

        [OperationContract]
        string InsertUpdateOGMInwardDetails(string OGMIDId, string OGMIMId, string pId, string prefix, string fullCNoteNo, string cNoteNo, string weightKgs, string weightGms, string noOfPcs, string destinationCityId, string remarks, string userID);

        /// <summary>
        /// Adds OGMNo and Origin to the parameters of ValidateLocalInwardCNote.
        /// </summary>
        [OperationContract]
        string ValidateLOGMInwardCNote(string CNoteNo, string InwardType, string UserName, string BranchName, string ManifestNo, string ReceivedFromBranch, string OGMNo, string CityID, string branchId, string UserId, string RoleId,string Origin);

        [OperationContract]
        string DeleteOGMInwardDetails(string OGMIDId);

        /// <summary>
        /// Has no record id argument; the parcel is identified by fullCNoteNo together with the
        /// branch and other fields.
        /// </summary>
        [OperationContract]
        string InsertUpdateParcelInDetail(string fullCNoteNo, string InwardDate, string pId, string prefix, string originId, string WtKgs, string WtGms, string Pcs, string destinationId,string branchId,string userId);

        /// <summary>
        /// This lookup and the two after it take no filters and return whole lists.
        /// </summary>
        [OperationContract]
        string selNoDeliveryReason();

        [OperationContract]
        string selCity();

        [OperationContract]
        string selState();

        /// <summary>
        /// Filters clients by branchid only.
        /// </summary>
        [OperationContract]
        string selClient(string branchid);

        /// <summary>
        /// The implementation keeps only bookings whose BranchId or SBBranchId equals branchId, and
        /// returns Status "0" when none remain.
        /// </summary>
        [OperationContract]
        string selBookingByCNote(string cNote, string branchId);

        /// <summary>
        /// Only roleId "7" narrows the result, matching ClientID to the branchId argument; other
        /// roles get every booking for the note.
        /// </summary>
        [OperationContract]
        string selBookingByCNoteWithMulti(string cNote, string branchId, string roleId);

        /// <summary>
        /// The implementation uses BDate as both the start and end of the range, and ignores UserId
        /// whenever clientId is above zero.
        /// </summary>
        [OperationContract]
        string selBookingByDate(string BDate, string branchId, int clientId, string TypeId, string UserId);

        /// <summary>
        /// An empty pinCode returns every area of the city.
        /// </summary>
        [OperationContract]
        string selArea(string cityId, string pinCode);
   
        [OperationContract]
        string selBookingReceipt(string bookingId);

        [OperationContract]
        string selSettings(string sCode);

        [OperationContract]
        string selBranch();

        /// <summary>
        /// Returns the sub-branches of branchId.
        /// </summary>
        [OperationContract]
        string selSubBranch(string branchId);

    }


    /// <summary>
    /// Only members marked DataMember are serialized, so the two backing fields travel only through
    /// their properties.
    /// </summary>
    [DataContract]
    public class CompositeType
    {
        /// <summary>
        /// DataContractSerializer does not run field initializers when it deserializes, so a
        /// received instance missing a member gets false or null rather than these defaults.
        /// </summary>
        bool boolValue = true;
        string stringValue = "Hello ";

        [DataMember]
        public bool BoolValue
        {
            get { return boolValue; }
            set { boolValue = value; }
        }

        [DataMember]
        public string StringValue
        {
            get { return stringValue; }
            set { stringValue = value; }
        }
    }
}
