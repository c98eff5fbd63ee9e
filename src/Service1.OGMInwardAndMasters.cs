/*
 * Validates a consignment note scanned at OGM inward, deletes booking and inward detail rows,
 * records special parcel-in entries, and returns product, allotment, branch, city, state and
 * client data. Every method builds its reply by hand as a JSON string carrying a Status field: "1"
 * for success, "0" with an Error text for failure, and "2" for a client allotment in selAllotment.
 * Each method creates its own BAL objects per call, so no state is shared between calls.
 * ValidateLOGMInwardCNote takes one of two paths. If the note is pending on a manifest for the
 * branch, it answers from the manifest rows. Otherwise it falls back to c-note master, product,
 * allotment and booking checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using mCourier_BAL;
using mCourier_DAL;
using Newtonsoft.Json;

namespace mCourier_WCF
{
    // NOTE: You can use the "Rename" command on the "Refactor" menu to change the class name "Service1" in code, svc and config file together.
    // NOTE: In order to launch WCF Test Client for testing this service, please select Service1.svc or Service1.svc.cs at the Solution Explorer and start debugging.
    public partial class Service1 : IService1
    {
        #region OGMInward
        /// <summary>
        /// Returns Status 1 with pieces, weight, product, destination and manifest fields when the
        /// note may be inwarded at branchId, or Status 0 with the first rule it breaks; CityID,
        /// RoleId and ReceivedFromBranch are not read here.
        /// </summary>
        public string ValidateLOGMInwardCNote(string CNoteNo, string InwardType, string UserName,
            string BranchName, string ManifestNo, string ReceivedFromBranch, string OGMNo, string CityID,
            string branchId, string UserId, string RoleId, string Origin)
        {
            string msg = "";
            string MasterCNoteWithPrefix = "";
            string OGMNumber = "";
            string OutType = "";
            string OutDate = "";
            string OTC = "";
            string OutMode = "";
            string originName = "";
            string destinationName = "";
            string destinationId = "";
            string bagNo = "";
            // These defaults are what the reply carries when no lookup overwrites them: product
            // "0", zero weight and one piece.
            string productId = "0";
            string prefix = "";
            string PName = "";
            string wtkgs = "0";
            string wtgms = "0";
            string pcs = "1";

            Inward_BAL objInwardBal = new Inward_BAL();
            // Queries pending OGM inward rows by the c-note number alone, with an empty OGM
            // number, for this branch and inward type; any hit means the note sits on a manifest
            // awaiting inward here.
            List<USP_SEL_PND_OGMInwardByOGMOutNo_Result> dtbCnote = objInwardBal.selPendingOGMInwardByOGMOutNo("", CNoteNo, int.Parse(branchId), InwardType, false);
            if (dtbCnote.Count > 0)
            {

                // Re-queries by the OGM number of the first hit to fetch every row of that
                // manifest; the note's own row is picked out later by PCNote.
                List<USP_SEL_PND_OGMInwardByOGMOutNo_Result> dtOgm = objInwardBal.selPendingOGMInwardByOGMOutNo(dtbCnote[0].OGMNo, "", int.Parse(branchId), InwardType, false);
                if (dtOgm.Count > 0)
                {
                    // Bag checks run only for parcel manifests whose sending branch has
                    // IsBAGForwardCmpl set and lists ForwardedTo among its "Bag Inward" branches.
                    if (dtOgm[0].OutwardTypeId.ToLower() == "parcel")
                    {
                        BranchMaster_BAL objBranchMaster = new BranchMaster_BAL();
                        List<USP_GET_BranchMaster_Result> dtBranch = objBranchMaster.GET_Branch(dtOgm[0].BranchId.Value, 0, 0, 0, 0, 0);
                        if ((dtBranch.Count > 0) && (dtBranch[0].IsBAGForwardCmpl.Value))
                        {

                            if (objBranchMaster.selInwardBranchMaster(dtOgm[0].BranchId.Value, "Bag Inward", "N").Where(d => d.BranchId == dtOgm[0].ForwardedTo.Value).ToList().Count > 0)
                            {
                                // Traced cases: no bag forward and no bag inward ends as "Bag
                                // inward Not Found."; a forward without an inward names its BagNo;
                                // an inward without a forward keeps "Bag outward Not Found.".
                                List<USP_CHK_BagForwardByCNoteNo_Result> bagForwardedByCnoteNo = new OGMBagForward_BAL().checkBagForwardByCNoteNO(int.Parse(branchId), CNoteNo.ToNumber());
                                if (bagForwardedByCnoteNo.Count == 0)
                                {
                                    msg = "Bag outward Not Found.";
                                }
                                if (new BagInward_BAL().checkBagInwardByCNoteNo(CNoteNo.ToNumber(), int.Parse(branchId)).Count == 0)
                                {
                                    if (bagForwardedByCnoteNo.Count > 0)
                                    {
                                        msg = "Bag (" + bagForwardedByCnoteNo[0].BagNo + ") inward Not Found.";
                                    }
                                    else
                                    {
                                        msg = "Bag inward Not Found.";
                                    }
                                }
                            }

                        }
                    }
                    // The manifest row whose PCNote equals the numeric part of the scanned note;
                    // when none matches, the master c-note stays empty and weights stay at their
                    // defaults.
                    List<USP_SEL_PND_OGMInwardByOGMOutNo_Result> isCNoteBagged = dtOgm.Where(d => d.PCNote == CNoteNo.ToNumber()).ToList();
                    if (isCNoteBagged.Count > 0)
                    {
                        // Only "multi" products have a master c-note, read from the multi-piece
                        // booking keyed by the row's prefix joined to the numeric note.
                        if (isCNoteBagged[0].ProductName.ToLower() == "multi")
                        {
                            List<USP_SEL_BookingDetailsByCNote_MultiPcs_Result> bookingDetailsByCNote = new Booking_BAL().selBookingDetailsByCNoteMultiPcs(isCNoteBagged[0].Prefix + CNoteNo.ToNumber());                            
                            if (bookingDetailsByCNote.Count > 0)
                            {
                                MasterCNoteWithPrefix = bookingDetailsByCNote[0].FullCNoteNo;
                            }
                        }
                        else
                        {
                            MasterCNoteWithPrefix = "";
                        }
                    }
                    else
                    {
                        MasterCNoteWithPrefix = "";
                    }
                    // Same filter as above, used only to read CityId; any exception is swallowed
                    // and destinationId stays empty.
                    List<USP_SEL_PND_OGMInwardByOGMOutNo_Result> dtOgmIn = dtOgm.Where(d => d.PCNote == CNoteNo.ToNumber()).ToList();                    
                    if (dtOgmIn.Count > 0)
                    {
                        try
                        {
                            destinationId = dtOgmIn[0].CityId.ToString();
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // Any bag error set above skips straight to the Status 0 reply below.
                    if (msg.Length == 0)
                    {
                        List<USP_CHK_CNote_Incoming_Result> dt = new CNoteMaster_BAL().CHK_CNoteIncoming("", CNoteNo.ToNumber(), CNoteNo.ToNumber(), true);
                        if (dt.Count > 0)
                        {
                            // The prefix from the c-note master is replaced by the product
                            // master's prefix when the product is found.
                            prefix = dt[0].Prefix;
                            List<USP_GET_ProductMaster_Result> dtProduct = new ProductMaster_BAL().GET_Product((int)dt[0].ProductId);
                            if (dtProduct.Count > 0)
                            {
                                prefix = dtProduct[0].Prefix;
                                productId = dtProduct[0].ProductID.ToString();
                                PName = dtProduct[0].ProductName;
                            }
                        }
                        if (isCNoteBagged.Count > 0)
                        {
                            // Assumes the matched row has WtKg and WtGrm values; .Value on an
                            // empty nullable throws.
                            wtkgs = isCNoteBagged[0].WtKg.Value.ToString();
                            wtgms = isCNoteBagged[0].WtGrm.Value.ToString();
                            pcs = isCNoteBagged[0].NoOfPcs.ToString();
                        }
                        OGMNumber = dtOgm[0].OGMNo;
                        OutType = dtOgm[0].OutwardTypeId.ToString();
                        // Formatted as day, short month name, year and 24-hour time, using the
                        // current culture's month names.
                        OutDate = dtOgm[0].OutwardDate.Value.ToString("dd-MMM-yyyy HH:mm");
                        OTC = dtOgm[0].OTC.ToString();
                        OutMode = dtOgm[0].OutwardModeId.ToString();
                        originName = dtOgm[0].OriginName.ToString();
                        destinationName = dtOgm[0].DestinationName.ToString();
                        bagNo = dtOgm[0].BagNo.ToString();

                        // A zero piece count from the manifest is reported as one piece.
                        if (pcs == "0")
                        {
                            pcs = "1";
                        }
                        // Grams are zero-padded to three digits, so 50 becomes "050"; int.Parse
                        // requires wtgms to be a whole number.
                        return "{\"Status\":\"1\",\"Pcs\":\"" + pcs + "\",\"WtKgs\":\"" + wtkgs + "\",\"WtGms\":\"" + int.Parse(wtgms).ToString("000") + "\",\"BookingId\":\"0\",\"MasterCNoteNo\":\"" + MasterCNoteWithPrefix + "\",\"PId\":\"" + productId + "\",\"DestinationId\":\"" + destinationId + "\",\"PName\":\"" + PName + "\",\"OGMNO\" :\"" + OGMNumber + "\",\"OutType\":\"" + OutType + "\",\"OutDate\":\"" + OutDate + "\",\"OTC\":\"" + OTC + "\",\"OutMode\":\"" + OutMode + "\",\"Origin\":\"" + originName + "\",\"CityName\":\"" + destinationName + "\",\"BagNo\":\"" + bagNo + "\"}";

                    }
                    return "{\"Status\":\"0\",\"Error\":\"" + msg + "\"}";
                }
                // The note matched by number, but re-querying by its OGM number returned no rows.
                return "{\"Status\":\"0\",\"Error\":\"Invalid CNote No.\"}";
            }

            // Fallback path for a note not pending on any manifest here: logs an "INVALID CNOTE"
            // notification first, ignoring any failure so logging never blocks validation.
            try
            {
                new Notification_BAL().saveNotification(0, UserName.ToUpper(), CNoteNo, BranchName.ToUpper(), "OGM IN", OGMNo, Origin, "INVALID CNOTE", "Not Forwarded.", int.Parse(UserId));
            }
            catch (Exception)
            {
            }

            //CheckCNote for prefix
            CNoteMaster_BAL objCNoteMaster = new CNoteMaster_BAL();
            // The c-note must exist in the c-note master; its ProductId drives the product and
            // inward-type rules below.
            List<USP_CHK_CNote_Incoming_Result> dtCheckCNote = objCNoteMaster.CHK_CNoteIncoming("", CNoteNo.ToNumber(), CNoteNo.ToNumber(), true);
            ProductMaster_BAL objProductMaster = new ProductMaster_BAL();
            List<USP_GET_ProductMaster_Result> dtProduct1 = null;
            if (dtCheckCNote.Count > 0)
            {
                prefix = dtCheckCNote[0].Prefix;

                dtProduct1 = objProductMaster.GET_Product((int)dtCheckCNote[0].ProductId);
                if (dtProduct1.Count > 0)
                {
                    productId = dtProduct1[0].ProductID.ToString();
                    PName = dtProduct1[0].ProductName;
                }
                else
                {
                    return "{\"Status\":\"0\",\"Error\":\"Product Not Found.\"}";
                }

                // A parcel inward rejects document products; any other InwardType accepts only
                // document, prime, primeb, associate and associatep products, compared
                // case-insensitively.
                if (InwardType.ToLower() == "parcel")
                {
                    if (dtProduct1[0].ProductName.ToLower() == "document")
                    {
                        return "{\"Status\":\"0\",\"Error\":\"Document can not be Inwarded as PARCEL.\"}";
                    }
                }
                else
                {
                    if ((dtProduct1[0].ProductName.ToLower() != "document") && (dtProduct1[0].ProductName.ToLower() != "prime") && (dtProduct1[0].ProductName.ToLower() != "primeb") && (dtProduct1[0].ProductName.ToLower() != "associate") && (dtProduct1[0].ProductName.ToLower() != "associatep"))
                    {
                        return "{\"Status\":\"0\",\"Error\":\"PARCEL can not be Inwarded as DOCUMENT.\"}";
                    }
                }
            }
            else
            {
                return "{\"Status\":\"0\",\"Error\":\"Invalid CNote No : " + CNoteNo + "\"}";
            }

            // The origin comes from the branch allotment, then is overridden by any non-Party
            // allotment's ClientId; a note with neither ends with "Origin not found.".
            int originId = 0;

            //CHECKING CNOTE ALLOTMENT AND ALLOT BRANCH
            List<mCourier_DAL.USP_CHK_CNote_AlloteBranch_Result> dtCNoteAllotBranch = objCNoteMaster.CHK_CNoteAlloteBranch("", CNoteNo.ToNumber(), CNoteNo.ToNumber());
            if (dtCNoteAllotBranch.Count > 0)
            {
                originId = (int)dtCNoteAllotBranch[0].BranchId;
            }
            //CHECKING CNOTE ALLOTMENT AND ALLOT CLIENT
            List<mCourier_DAL.USP_CHK_CNote_AlloteParty_Result> dtClientAllot = objCNoteMaster.CHK_CNoteAlloteParty(prefix, CNoteNo.ToNumber(), CNoteNo.ToNumber()).Where(d => d.AlloteType != "Party").ToList();
            if (dtClientAllot.Count > 0)
            {
                originId = (int)dtClientAllot[0].ClientId;
            }

            //Checking for BOOKING is compulsion
            Booking_BAL objBooking = new Booking_BAL();
            // Both booking lookups use the prefix joined to the numeric note, so the prefix found
            // above must already be set.
            List<USP_GET_BookingByCNote_Result> dtbooking = objBooking.getBookingByCNoteNo(prefix + CNoteNo.ToNumber());
            List<USP_SEL_BookingDetailsByCNote_MultiPcs_Result> dtbookingMultiPcs = objBooking.selBookingDetailsByCNoteMultiPcs(prefix + CNoteNo.ToNumber());
            if (dtbooking.Count == 0 && dtbookingMultiPcs.Count == 0)
            {
                // dtProduct1 is always filled here, because a missing product returned earlier; a
                // missing booking blocks inward only when the product marks booking as compulsory.
                if (dtProduct1[0].IsBookingCompulsory.Value)
                {
                    try
                    {
                        new Notification_BAL().saveNotification(0, UserName.ToUpper(), CNoteNo, BranchName.ToUpper(), "OGM IN", "", "", "BOOKING COMPULSION", "Inward Not Allowd because Booking Entry Not Found for CNote.", int.Parse(UserId));
                    }
                    catch (Exception)
                    {
                    }
                    return "{\"Status\":\"0\",\"Error\":\"Inward Not Allowd because Booking Entry Not Found for CNote : " + CNoteNo + "\"}";
                }
            }

            // A single booking takes precedence; the multi-piece booking is consulted only when no
            // single booking exists.
            if (dtbooking.Count > 0)
            {
                destinationId = dtbooking[0].Destination.ToString();
                wtkgs = dtbooking[0].WeightKgs.ToString();
                wtgms = dtbooking[0].WeightGms.ToString();
                destinationName = dtbooking[0].CityName;

                if (dtbooking[0].BookingTypeId.ToUpper() == "CANCEL")
                {
                    try
                    {
                        new Notification_BAL().saveNotification(0, UserName.ToUpper(), CNoteNo, BranchName.ToUpper(), "OGM IN", "", "", "CANCELLED BOOKING", "CANCELLED Booking can not be Inward.", int.Parse(UserId));
                    }
                    catch (Exception)
                    {
                    }
                    return "{\"Status\":\"0\",\"Error\":\"Inward Not Allowd because Booking Entry Not Found for CNote : " + CNoteNo + "\"}";
                }
            }
            else if (dtbookingMultiPcs.Count > 0)
            {
                if (dtbookingMultiPcs[0].BookingTypeId.ToUpper() == "CANCEL")
                {
                    try
                    {
                        new Notification_BAL().saveNotification(0, UserName.ToUpper(), CNoteNo, BranchName.ToUpper(), "OGM IN", "", "", "CANCELLED BOOKING", "CANCELLED Booking can not be Inward.", int.Parse(UserId));
                    }
                    catch (Exception)
                    {
                    }
                    return "{\"Status\":\"0\",\"Error\":\"CANCELLED Booking can not be Inward  for CNote : " + CNoteNo + "\"}";
                }
                // Charged weight is split into whole kilograms and the remaining grams, e.g. 2.345
                // gives "2" kg and 2345 % 1000 = 345 grams.
                wtkgs = Math.Truncate(dtbookingMultiPcs[0].ChWt.Value).ToString("0");
                wtgms = ((dtbookingMultiPcs[0].ChWt.Value * 1000) % 1000).ToString("0");
                // The destination for a multi-piece note comes from its booking master, looked up
                // by BookingId with the caller's UserId.
                List<USP_GET_BookingMaster_Result> dtBookingMaster = objBooking.GET_BookingMaster((int)dtbookingMultiPcs[0].BookingId, 0, 0, "", "", 0, "", int.Parse(UserId), "");
                if (dtBookingMaster.Count > 0)
                {
                    destinationName = dtBookingMaster[0].CityName;
                    destinationId = dtBookingMaster[0].Destination.Value.ToString();
                }
                // The master c-note is taken from the multi-piece booking row, overriding nothing
                // set earlier on this path.
                MasterCNoteWithPrefix = dtbookingMultiPcs[0].FullCNoteNo;
            }

            if (originId == 0)
            {
                return "{\"Status\":\"0\",\"Error\":\"Origin not found.\"}";
            }
            // The fallback success reply always sends OGMNO "0" and adds OriginId and Prefix
            // instead of the manifest fields.
            return "{\"Status\":\"1\",\"Pcs\":\"" + pcs + "\",\"WtKgs\":\"" + wtkgs + "\",\"WtGms\":\"" + int.Parse(wtgms).ToString("000") + "\",\"BookingId\":\"0\",\"MasterCNoteNo\":\"" + MasterCNoteWithPrefix + "\",\"PId\":\"" + productId + "\",\"DestinationId\":\"" + destinationId + "\",\"PName\":\"" + PName + "\",\"OGMNO\":\"0" + "\",\"OriginId\":\"" + originId + "\",\"Prefix\":\"" + prefix + "\"}";
        }

        /// <summary>
        /// Parses BDId as a long and reports success whenever the delete call returns without
        /// throwing.
        /// </summary>
        public string DeleteBookingDetails(string BDId)
        {

            new Booking_BAL().deleteBookingDetails(long.Parse(BDId));
            return "{\"Status\":\"1\",\"Error\":\"CNote deleted successfully.\"}";
        }

        /// <summary>
        /// Same pattern as DeleteBookingDetails, with the id parsed as an int.
        /// </summary>
        public string DeleteOGMInwardDetails(string OGMIDId)
        {
            new Inward_BAL().DeleteOGMInwardDetails(int.Parse(OGMIDId));
            return "{\"Status\":\"1\",\"Error\":\"CNote deleted successfully.\"}";
            
        }


        #region Special In

        /// <summary>
        /// Saves a special parcel-in entry for the note at branchId after two duplicate checks;
        /// weights, pieces and ids arrive as strings and are parsed, so non-numeric input throws.
        /// </summary>
        public string InsertUpdateParcelInDetail(string fullCNoteNo, string InwardDate, string pId, string prefix, string originId, string WtKgs, string WtGms, string Pcs, string destinationId, string branchId, string userId)
        {
            string cNoteNo = "";
            //CheckCNote for prefix
            List<USP_CHK_CNote_Incoming_Result> dtCheckCNote = new CNoteMaster_BAL().CHK_CNoteIncoming("", fullCNoteNo.ToNumber(), fullCNoteNo.ToNumber(), true);
            // When the c-note master knows the note, the prefix and full note are rebuilt from its
            // numeric part; otherwise the caller's prefix and fullCNoteNo are used as given.
            if (dtCheckCNote.Count > 0)
            {
                prefix = dtCheckCNote[0].Prefix;
                cNoteNo = fullCNoteNo.ToNumber();
                fullCNoteNo = prefix + cNoteNo;
            }

            Inward_BAL objInwardBAL = new Inward_BAL();
            ParcelInDetail_BAL objSpecialInBAL = new ParcelInDetail_BAL();

            #region Checking Duplicancy

            // Rejects a note already saved as special parcel-in, matched by the full note with
            // prefix.
            if (objSpecialInBAL.SEL_ParcelInDetail(0, 0, 0, "", "", fullCNoteNo).Count > 0)
            {
                //duplicate cnote
                return "{\"Status\":\"0\",\"Error\":\"" + fullCNoteNo + " already added as special parce in details.\"}";
            }
            // Also rejects a note this branch has already received on an OGM inward row with Ord
            // 1.
            if (objInwardBAL.selOGMInwardDetailByCNote(fullCNoteNo.ToNumber()).Where(d => d.ReceivedBy == int.Parse(branchId) && d.Ord == 1).ToList().Count > 0)
            {
                return "{\"Status\":\"0\",\"Error\":\"" + fullCNoteNo + " already inward done. Can not allow duplicate inward.\"}";
            }

            #endregion

            // InwardDate is converted with Convert.ToDateTime under the current culture; weights
            // are stored as whole kilograms and grams; the id 0 and the remark text are fixed.
            objSpecialInBAL.InsertUpdateParcelInDetail(0, Convert.ToDateTime(InwardDate), int.Parse(pId), fullCNoteNo.ToNumber(), 
                prefix, fullCNoteNo, int.Parse(branchId), int.Parse(originId), int.Parse(WtKgs), int.Parse(WtGms),                
                int.Parse(Pcs), int.Parse(destinationId), "", "Special in from OGM INWARD", int.Parse(userId));
            return "{\"Status\":\"1\",\"Error\":\"Special In entry saved.\"}";
        }

        #endregion
        #endregion

        #region SPCOUR

        /// <summary>
        /// Accepts only notes whose product is "multi" or "parcel" and that have no booking detail
        /// with a positive BookingId; on success returns the product rows serialized under
        /// ProductData.
        /// </summary>
        public string selMultiProduct(string cNoteNo)
        {
            List<USP_CHK_CNote_Incoming_Result> dtBkProduct = new CNoteMaster_BAL().CHK_CNoteIncoming("", cNoteNo.ToNumber(), cNoteNo.ToNumber(), true);
            if (dtBkProduct.Count > 0)
            {
                List<USP_GET_ProductMaster_Result> dtProductName = new ProductMaster_BAL().GET_Product((int)dtBkProduct[0].ProductId);
                if (dtProductName.Count > 0)
                {
                    if (dtProductName[0].ProductName.ToLower() != "multi" && dtProductName[0].ProductName.ToLower() != "parcel")
                    {
                        return "{\"Status\":\"0\",\"Error\":\"Invalid Product\"}";
                    }
                    else
                    {
                        // avoid duplicate booking of same C.Note
                        List<USP_SEL_BookingDetailsByCNote_Result> dtBook = new Booking_BAL().selBookingDetailsByCNote(dtProductName[0].Prefix + cNoteNo.ToNumber()).Where(d => d.BookingId > 0).ToList();
                        if (dtBook.Count > 0)
                        {
                            return "{\"Status\":\"0\",\"Error\":\"Duplicate PCS C.Note Booking.\"}";
                        }
                        string dbProduct = JsonConvert.SerializeObject(dtProductName);
                        dbProduct = "{\"Status\":\"1\", \"ProductData\" : " + dbProduct + "}";
                        return dbProduct;
                    }
                }
                return "{\"Status\":\"0\",\"Error\":\"Product Not Found.\"}";
            }
            return "{\"Status\":\"0\",\"Error\":\"Invalid CNote.\"}";
        }

        /// <summary>
        /// Reports the note's allotment: Status 1 with a branch, or Status 2 with a Party client. A
        /// Party allotment overrides a branch allotment. A non-Party allotment also overrides it,
        /// with its ClientId read as a branch id. Any exception is logged and answered as "No
        /// Allotment Found.".
        /// </summary>
        public string selAllotment(string prefix, string cNoteNo)
        {
            try
            {
                cNoteNo = cNoteNo.ToNumber();
                CNoteMaster_BAL objCNoteMaster = new CNoteMaster_BAL();
                BranchMaster_BAL objBranchMaster = new BranchMaster_BAL();
                string dbAllot = "{\"Status\":\"0\",\"Error\":\"No Allotment Found.\"}";

                //Branch Allotment
                List<USP_CHK_CNote_AlloteBranch_Result> dtBranch = objCNoteMaster.CHK_CNoteAlloteBranch("", cNoteNo.ToNumber(), cNoteNo.ToNumber());
                if (dtBranch.Count > 0)
                {
                    // Indexes dtBranchName[0] without a count check; an empty result throws and
                    // falls to the catch below.
                    List<USP_GET_BranchMaster_Result> dtBranchName = objBranchMaster.GET_Branch((int)dtBranch[0].BranchId, 0, 0, 0, 0, 0);
                    dbAllot = "{\"Status\":\"1\", \"branchid\" : \"" + dtBranch[0].BranchId.Value.ToString() + "\",\"branchname\" : \"" + dtBranchName[0].BranchName.ToString() + "\"}";
                }

                //Client Allotment
                List<USP_CHK_CNote_AlloteParty_Result> dtClient = objCNoteMaster.CHK_CNoteAlloteParty(prefix, cNoteNo.ToNumber(), cNoteNo.ToNumber());
                // Party allotments are checked before other allotment types, so a Party match wins
                // even when other types exist.
                List<USP_CHK_CNote_AlloteParty_Result> dtClientbyType = dtClient.Where(d => d.AlloteType == "Party").ToList();
                if (dtClientbyType.Count > 0)
                {
                    List<USP_GET_ClientMaster_Result> dtClientName = new ClientMaster_BAL().GET_Client((int)dtClientbyType[0].ClientId, 0);
                    dbAllot = "{\"Status\":\"2\", \"clientid\" : \"" + dtClientbyType[0].ClientId.Value.ToString() + "\",\"clientname\" : \"" + dtClientName[0].CompanyName.ToString() + "\"}";
                }
                else
                {
                    List<USP_CHK_CNote_AlloteParty_Result> dtClientbyBranch = dtClient.Where(d => d.AlloteType != "Party").ToList();
                    if (dtClientbyBranch.Count > 0)
                    {
                        List<USP_GET_BranchMaster_Result> dtBranchName = objBranchMaster.GET_Branch((int)dtClientbyBranch[0].ClientId, 0, 0, 0, 0, 0);
                        dbAllot = "{\"Status\":\"1\", \"branchid\" : \"" + dtClientbyBranch[0].ClientId.Value.ToString() + "\",\"branchname\" : \"" + dtBranchName[0].BranchName.ToString() + "\"}";
                    }
                }
                return dbAllot;
            }
            catch (Exception ex)
            {
                // The message, any inner message and the stack trace are logged as three separate
                // entries.
                WriteErrorLog(ex.Message);
                if (ex.InnerException != null)
                {
                    WriteErrorLog(ex.InnerException.Message);
                }
                WriteErrorLog(ex.StackTrace);

                return "{\"Status\":\"0\",\"Error\":\"No Allotment Found.\"}";
            }

        }

        public string selBranch()
        {
            // Keeps only branches whose BranchTypeId is 1, 2 or 4.
            List<USP_GET_BranchMaster_Result> dtBranch = new BranchMaster_BAL().GET_Branch(0, 0, 0, 0, 0, 0).Where(d => d.BranchTypeId == 1 || d.BranchTypeId == 2 || d.BranchTypeId == 4).ToList();
            if (dtBranch.Count > 0)
            {
                string dbBranch = JsonConvert.SerializeObject(dtBranch);
                dbBranch = "{\"Status\":\"1\", \"BranchData\" : " + dbBranch + "}";
                return dbBranch;
            }
            return "{\"Status\":\"0\",\"Error\":\"Branch Not Found.\"}";
        }

        public string selSubBranch(string branchId)
        {
            // Sub-branches of the given branch, with the second GET_SubBranch argument always
            // false.
            List<USP_GET_BranchMaster_Result> dtSubBranch = new BranchMaster_BAL().GET_SubBranch(int.Parse(branchId), false);
            if (dtSubBranch.Count > 0)
            {
                string dbSubBranch = JsonConvert.SerializeObject(dtSubBranch);
                dbSubBranch = "{\"Status\":\"1\", \"SubBranchData\" : " + dbSubBranch + "}";
                return dbSubBranch;
            }
            return "{\"Status\":\"0\",\"Error\":\"Sub Branch Not Found.\"}";
        }

        public string selCity()
        {
            // Only cities whose Status is true are returned.
            List<FindCityMa_sp_Result> dtCity = new CityMaster_BAL().findCity(0).Where(d => d.Status == true).ToList();
            if (dtCity.Count > 0)
            {
                string dbCity = JsonConvert.SerializeObject(dtCity);
                dbCity = "{\"Status\":\"1\", \"CityData\" : " + dbCity + "}";
                return dbCity;
            }
            return "{\"Status\":\"0\",\"Error\":\"City Not Found.\"}";
        }

        public string selState()
        {
            // All states from findState(0) are returned unfiltered, under StateData.
            List<FindStateMa_sp_Result> dtState = new StateMaster_BAL().findState(0);
            if (dtState.Count > 0)
            {
                string dbState = JsonConvert.SerializeObject(dtState);
                dbState = "{\"Status\":\"1\", \"StateData\" : " + dbState + "}";
                return dbState;
            }
            return "{\"Status\":\"0\",\"Error\":\"State Not Found.\"}";
        }

        public string selClient(string branchid)
        {
            // Clients filtered by the given branch id with client id 0; a non-numeric branchid
            // throws from int.Parse.
            List<USP_GET_ClientMaster_Result> dtA = new ClientMaster_BAL().GET_Client(0, int.Parse(branchid));
            if (dtA.Count > 0)
            {
                string dbClient = JsonConvert.SerializeObject(dtA);
                dbClient = "{\"Status\":\"1\", \"ClientData\" : " + dbClient + "}";
                return dbClient;
            }
            return "{\"Status\":\"0\",\"Error\":\"Client Not Found.\"}";
        }
        #endregion
    }
}
