/*
 * Handles local inward and OGM inward operations for the service. Every method takes its arguments
 * as strings, converts them with int.Parse, long.Parse or Convert.ToDateTime, calls business-layer
 * classes such as Inward_BAL, CNoteMaster_BAL and Booking_BAL, and returns a hand-built JSON
 * string. That string has Status "1" on success, or Status "0" with an Error text. Input that
 * cannot be parsed throws instead of producing a Status "0" reply. Local inward detail, total and
 * confirm calls all take the master id that InsertUpdateLocalInwardMaster returns as LIMID.
 */
namespace mCourier_WCF
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection.Emit;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.Web;
    using mCourier_BAL;
    using mCourier_DAL;
    using Newtonsoft.Json;

    public partial class Service1 : IService1
    {
        /// <summary>
        /// Saves a local inward master row and returns its id. A limId of "0" means a new row, and
        /// the inward number is then generated here; for any other limId the caller's inwardNo is
        /// saved unchanged.
        /// </summary>
        public string InsertUpdateLocalInwardMaster(string limId, string inwardType, string inwardNo, string inwarddate, string receivedBy, string receivedFromId, string TotalWeightKgs, string totalWeightGms, string totalNoOfPcs, string remarks, string isOutBase, string userID)
        {

            Inward_BAL objInward = new Inward_BAL();

            if (limId == "0")
            {
                // The prefix is ToFinancialYear() followed by the two-digit current month, with
                // "%" appended for the lookup. Only the first returned row is read, as the highest
                // number for that prefix. With no row, the sequence starts at prefix + "00001".
                // Otherwise that number is parsed as a long and incremented, so a returned
                // InwardNo of 12345 gives 12346. long.Parse throws if the stored number is not
                // purely numeric.
                List<USP_SEL_MAX_LocalInwardNo_Result> lstLIMNo = objInward.selMaxLocalInwardMaster(DateTime.Now.ToFinancialYear() + DateTime.Now.ToString("MM") + "%");
                if (lstLIMNo.Count == 0)
                {
                    inwardNo = DateTime.Now.ToFinancialYear() + DateTime.Now.ToString("MM") + "00001";
                }
                else
                {
                    inwardNo = (long.Parse(lstLIMNo[0].InwardNo) + 1).ToString();
                }
            }
            // isOutBase becomes true only for exactly "Y". The weights are split into whole
            // kilograms and grams, and every numeric argument must parse or the call throws.
            long lgLIMId = objInward.InsertUpdateLocalInwardMaster(int.Parse(limId), inwardType, inwardNo, Convert.ToDateTime(inwarddate), int.Parse(receivedBy), int.Parse(receivedFromId), int.Parse(TotalWeightKgs), int.Parse(totalWeightGms),
                                                                  int.Parse(totalNoOfPcs), remarks, isOutBase == "Y", int.Parse(userID));
            
            return "{\"Status\":\"1\",\"LIMID\":\"" + lgLIMId.ToString() + "\"}";
        }

        /// <summary>
        /// Saves one CNote line under a local inward master after normalising its number,
        /// defaulting its weight and rejecting duplicates within that master.
        /// </summary>
        public string InsertUpdateLocalInwardDetails(string lidId, string limId, string pId, string prefix, string fullCNoteNo, string awbNo, string masterCNoteNo, string weightKgs, string weightGms, string noOfPcs, string destinationId, string remarks, string recFromBranchId, string userID)
        {
           
            Inward_BAL objInward = new Inward_BAL();

            // When the incoming-CNote check finds a record, the prefix comes from that record and
            // the full number is rebuilt as prefix + ToNumber() of the entered value, overriding
            // the client's prefix and awbNo. When no record is found, the values are saved exactly
            // as sent.
            List<USP_CHK_CNote_Incoming_Result> lstCNoteChk = new CNoteMaster_BAL().CHK_CNoteIncoming("", fullCNoteNo.ToNumber(),fullCNoteNo.ToNumber(), true);
            if (lstCNoteChk.Count > 0)
            {
                prefix = lstCNoteChk[0].Prefix;
                awbNo = fullCNoteNo.ToNumber();
                fullCNoteNo = prefix + awbNo;
            }

            // Blank weight parts become "0" so int.Parse below succeeds. If both parts end up
            // zero, 50 grams is stored instead. For example, "" and "" become 0 kg 50 g, while "0"
            // kg and "120" g are kept as sent.
            if (weightKgs.Length == 0)
            {
                weightKgs = "0";
            }

            if (weightGms.Length == 0)
            {
                weightGms = "0";
            }

            if (weightGms == "0" && weightKgs == "0")
            {
                weightGms = "50";
            }

            // Loads every detail row of this master and compares full CNote numbers without regard
            // to case. The row whose LIDId equals lidId is excluded, so re-saving an existing line
            // does not count as a duplicate of itself, while a new line (lidId "0") is checked
            // against all rows.
            var cnIncome = objInward.GET_LocalInward(int.Parse(limId), 0, false);
            var dupChk = (from drDup in cnIncome where drDup.FullCNoteNo.ToUpper() == fullCNoteNo.ToUpper() && drDup.LIDId != int.Parse(lidId) select drDup).ToList();
            if (dupChk.Count > 0)
            {
                return "{\"Status\":\"0\",\"Error\":\"Duplicate Entry not allowed.\"}";
            }

            // Status "1" is returned whatever the business layer does with the row, since its
            // result is not inspected.
            objInward.InsertUpdateLocalInwardDetails(int.Parse(lidId), int.Parse(limId), int.Parse(pId), prefix, fullCNoteNo, awbNo, masterCNoteNo, int.Parse(weightKgs), int.Parse(weightGms),
                                                    int.Parse(noOfPcs), int.Parse(destinationId), remarks, int.Parse(recFromBranchId), int.Parse(userID));

            return "{\"Status\":\"1\",\"Error\":\"CNote saved.\"}";
            
        }

        /// <summary>
        /// Overwrites the master's total weight and piece count. LIMId is parsed as a long, and the
        /// total weight must be a whole int. The response echoes the LIMId string that was passed
        /// in.
        /// </summary>
        public string UpdateLocalInwardWTPcs(string LIMId, string TotWt, string TotPcs, string UserId)
        {       Inward_BAL objInward = new Inward_BAL();
                objInward.UpdateLocalInwardWTPcs(long.Parse(LIMId), int.Parse(TotWt), int.Parse(TotPcs), int.Parse(UserId));
                return "{\"Status\":\"1\",\"LIMID\":\"" + LIMId + "\"}";
           
        }

        public string ValidateLocalInwardCNote(string CNoteNo, string InwardType, string UserName, string BranchName, string ManifestNo, string ReceivedFromBranch, string CityID, string branchId, string UserId, string RoleId, string OutBase)
        { CNoteNo = CNoteNo.ToNumber();
            // CNoteNo has already been reduced with ToNumber(), and every lookup below uses that
            // reduced value. The checks run in a fixed order: blocked series, CNote existence,
            // product rules, booking requirement, out-base outward and out-for-delivery. The first
            // failure returns Status "0".
            CNoteMaster_BAL objCNmaster = new CNoteMaster_BAL();
            // A blocked CNote is rejected. The notification is written inside a try with an empty
            // catch, so a logging failure, including an unparsable UserId, never changes the
            // response.
            if (objCNmaster.CHK_BlockSeries("", CNoteNo, CNoteNo).Count > 0)
            {
                try
                {
                    Notification_BAL objNotification = new Notification_BAL();
                    objNotification.saveNotification(0, UserName.ToUpper(), CNoteNo, BranchName.ToUpper(), "LOCAL IN", ManifestNo, ReceivedFromBranch, "BLOCKED", "Blocked C.Note.", int.Parse(UserId));
                }
                catch (Exception)
                {
                }
                return "{\"Status\":\"0\",\"Error\":\"Blocked C.Note.\"}";
            }

            // A CNote that passes the incoming check yields prefill data. Otherwise control falls
            // through to the INVALID CNOTE notification at the end.
            List<USP_CHK_CNote_Incoming_Result> lstCNChk = objCNmaster.CHK_CNoteIncoming("", CNoteNo, CNoteNo, true);
            if (lstCNChk.Count > 0)
            {
                // These defaults reach the response unchanged when no later source overrides them.
                // strWtGrm starts at "0" so the final int.Parse succeeds, whereas Pcs and WtKgs
                // stay empty strings.
                int iBranchId = 0;
                int iRecId = 0;
                int iSourceId = 0;
                string strPId = "";
                string strPref = "";
                string strPName = "";
                string strMasterCNoteNo = "";
                string strRecBranch = "";
                string strWt = "";
                string strWtGrm = "0";
                string strPcs = "";
                // ProductId.Value throws if the incoming record has no product.
                strPId = lstCNChk[0].ProductId.Value.ToString();
                strPref = lstCNChk[0].Prefix;
                ProductMaster_BAL objProduct = new ProductMaster_BAL();
                List<USP_GET_ProductMaster_Result> lstProduct = objProduct.GET_Product(lstCNChk[0].ProductId.Value);
                if (lstProduct.Count > 0)
                {
                    strPName = lstProduct[0].ProductName;
                    // Products named sheet or bag are rejected outright. A "parcel" inward type,
                    // in any case, rejects document. Every other inward type accepts only
                    // document, prime, primeb, associate or associatep, and also needs
                    // ValidateDocBookingCompulsory to pass.
                    if (lstProduct[0].ProductName.ToLower() == "sheet" || lstProduct[0].ProductName.ToLower() == "bag")
                    {
                        return "{\"Status\":\"0\",\"Error\":\"Invalid Product " + lstProduct[0].ProductName + "\"}";
                    }
                    if (InwardType.ToLower() == "parcel")
                    {
                        if (lstProduct[0].ProductName.ToLower() == "document")
                        {
                            return "{\"Status\":\"0\",\"Error\":\"Document can not be Inwarded as PARCEL.\"}";
                        }
                    }
                    else
                    {
                        if (lstProduct[0].ProductName.ToLower() != "document"
                            && lstProduct[0].ProductName.ToLower() != "prime"
                            && lstProduct[0].ProductName.ToLower() != "primeb"
                            && lstProduct[0].ProductName.ToLower() != "associate" 
                            && lstProduct[0].ProductName.ToLower() != "associatep")
                        {
                            return "{\"Status\":\"0\",\"Error\":\"PARCEL can not be Inwarded as DOCUMENT.\"}";
                        }
                        if (new Booking_BAL().ValidateDocBookingCompulsory(CNoteNo.ToNumber()) == false)
                        {
                            return "{\"Status\":\"0\",\"Error\":\"Booking Not Found.You can not do Local Inward.\"}";
                        }
                    }

                    // A booking is required when the product is marked booking-compulsory or the
                    // inward type is PARCEL. The lookup uses the full number, prefix + CNoteNo,
                    // against both single bookings and multi-piece booking details. Either one is
                    // enough to proceed. IsBookingCompulsory.Value throws if it is null.
                    if (lstProduct[0].IsBookingCompulsory.Value || InwardType.ToUpper() == "PARCEL")
                    {
                        Booking_BAL objBooking = new Booking_BAL();
                        List<USP_GET_BookingByCNote_Result> lstBooking = objBooking.getBookingByCNoteNo(strPref + CNoteNo);
                        List<USP_SEL_BookingDetailsByCNote_MultiPcs_Result> lstBookMulti = objBooking.selBookingDetailsByCNoteMultiPcs(strPref + CNoteNo);
                        if (lstBooking.Count == 0 && lstBookMulti.Count == 0)
                        {
                            try
                            {

                                Notification_BAL objNotification = new Notification_BAL();
                                objNotification.saveNotification(0, UserName.ToUpper(), CNoteNo, BranchName.ToUpper(), "LOCAL IN", ManifestNo, ReceivedFromBranch, "BOOKING COMPULSION", "Booking Not Found.You can not do Local Inward.", int.Parse(UserId));
                            }
                            catch (Exception)
                            {
                            }
                            return "{\"Status\":\"0\",\"Error\":\"Booking Not Found.You can not do Local Inward.\"}";
                        }
                        // When both lists have rows, the single booking takes precedence for the
                        // cancel check and the receiving branch. The multi-piece row is then used
                        // only when no single booking exists.
                        if (lstBooking.Count > 0)
                        {
                            if (lstBooking[0].BookingTypeId.ToUpper() == "CANCEL")
                            {
                                try
                                {

                                    Notification_BAL objNotification = new Notification_BAL();
                                    objNotification.saveNotification(0, UserName.ToUpper(), CNoteNo, BranchName, "LOCAL IN", ManifestNo, ReceivedFromBranch, "CANCELLED BOOKING", "CANCELLED Booking can not be Local Inward.", int.Parse(UserId));
                                }
                                catch (Exception)
                                {
                                }
                                return "{\"Status\":\"0\",\"Error\":\"CANCELLED Booking can not be Local Inward.\"}";
                            }
                        }
                        else if (lstBookMulti.Count > 0)
                        {
                            if (lstBookMulti[0].BookingTypeId.ToUpper() == "CANCEL")
                            {
                                try
                                {

                                    Notification_BAL objNotification = new Notification_BAL();
                                    objNotification.saveNotification(0, UserName.ToUpper(), CNoteNo, BranchName.ToUpper(), "LOCAL IN", ManifestNo, ReceivedFromBranch, "CANCELLED BOOKING", "CANCELLED Booking can not be Local Inward.", int.Parse(UserId));
                                }
                                catch (Exception)
                                {
                                }
                                return "{\"Status\":\"0\",\"Error\":\"CANCELLED Booking can not be Local Inward.\"}";
                            }         
                            // For multi-piece bookings the master CNote is the booking row's full
                            // CNote number.
                            strMasterCNoteNo = lstBookMulti[0].FullCNoteNo;
                        }
                                                
                        // The receiving branch is the booking's branch. That branch's city is kept
                        // in iSourceId and returned as DestinationId. If the product lookup found
                        // nothing, this whole block is skipped and PName stays empty.
                        if (lstBooking.Count > 0)
                        {
                            iRecId = lstBooking[0].BranchId.Value;
                        }
                        else if (lstBookMulti.Count > 0)
                        {
                            iRecId = lstBookMulti[0].BranchId.Value;
                        }
                        List<USP_GET_BranchMaster_Result> lstBranch = new BranchMaster_BAL().GET_Branch(iRecId, 0, 0, 0, 0, 0);
                        if (lstBranch.Count > 0)
                        {
                            iSourceId = lstBranch[0].CityId.Value;
                        }
                    }
                }

                // For out-base inwards, a local outward record for this CNote at branchId is
                // mandatory. No notification is written if it is missing. When it is found, it
                // replaces the receiving branch, master CNote, weights and pieces set above.
                if (OutBase == "Y")
                {
                    List<USP_SEL_LocalOutwardByCNoteNO_Result> lstLocalOut = new Outward_BAL().selLocalOutwardByCNote(int.Parse(branchId), CNoteNo);
                    if (lstLocalOut.Count == 0)
                    {
                        return "{\"Status\":\"0\",\"Error\":\"Invalid CNoteNo.\"}";
                    }
                    iRecId = lstLocalOut[0].BranchId.Value;
                    strMasterCNoteNo = lstLocalOut[0].MasterCNoteNo.ToString();
                    strWt = lstLocalOut[0].WeightKgs.Value.ToString();
                    strWtGrm = lstLocalOut[0].WeightGms.Value.ToString();
                    strPcs = lstLocalOut[0].NoOfPcs.Value.ToString();

                    // RecBName is filled only on this out-base path. On every other path it is
                    // returned empty.
                    List<USP_GET_BranchMaster_Result> lstBranch = new BranchMaster_BAL().GET_Branch(iRecId, 0, 0, 0, 0, 0);
                    if (lstBranch.Count > 0)
                    {
                        strRecBranch = lstBranch[0].BranchName;
                    }
                }

                // An out-for-delivery record for the CNote is applied last and overrides the
                // earlier values. Its outward type must equal the requested inward type, compared
                // without regard to case. The master CNote is replaced unless the product is named
                // multi.
                List<USP_SEL_CNoteForOutForDelivery_Result> lstCHKBack = new OutForDelivery_BAL().selCNoteForOutForDelivery(CNoteNo);
                if (lstCHKBack.Count > 0)
                {
                    if (InwardType.ToLower() != lstCHKBack[0].OutwardTypeId.ToLower())
                    {
                        return "{\"Status\":\"0\",\"Error\":\"In " + InwardType + " " + CNoteNo + " is not allowed.\"}";
                    }
                    if (strPName.ToLower() != "multi")
                    {
                        strMasterCNoteNo = lstCHKBack[0].FullCNoteNo.ToString();
                    }
                    strWt = lstCHKBack[0].WtKg.Value.ToString();
                    strWtGrm = lstCHKBack[0].WtGrm.Value.ToString();
                    strPcs = lstCHKBack[0].NoOfPcs.Value.ToString();
                   

                    // A Destination value replaces the booking-branch city. A parse failure is
                    // swallowed, leaving the earlier city in place.
                    if (lstCHKBack[0].Destination.HasValue)
                    {
                        try
                        {
                            iSourceId = int.Parse(lstCHKBack[0].Destination.Value.ToString());
                        }
                        catch (Exception)
                        {
                        }

                    }
                    // When the record carries a booking id, pieces are recounted from the booking
                    // detail rows. For example, three detail rows give Pcs "3", and zero rows give
                    // "1".
                    if (lstCHKBack[0].BookingId > 0)
                    {
                        List<USP_SEL_Booking_Details_Result> lstBD = new Booking_BAL().selBookingDetails(0, lstCHKBack[0].BookingId);
                        if (lstBD.Count > 0)
                        {
                            strPcs = lstBD.Count.ToString();
                        }
                        else
                        {
                            strPcs = "1";
                        }
                    }
                }

                // Grams are padded to three digits, so "50" becomes "050" and "5" becomes "005".
                // BookingId is always returned as "0". WtKgs and Pcs can be empty when neither the
                // out-base nor the out-for-delivery branch ran.
                return "{\"Status\":\"1\",\"Pcs\":\"" + strPcs + "\",\"WtKgs\":\"" + strWt + "\",\"WtGms\":\"" + int.Parse(strWtGrm).ToString("000") + "\",\"BookingId\":\"0\",\"MasterCNoteNo\":\"" + strMasterCNoteNo + "\",\"PId\":\"" + strPId + "\",\"DestinationId\":\"" + iSourceId.ToString() + "\",\"PName\":\"" + strPName + "\",\"RecBId\":\"" + iRecId.ToString() + "\",\"RecBName\":\"" + strRecBranch + "\"}";
              
            }
            // Reached only when the incoming-CNote check found nothing. The notification is logged
            // before the rejection, and any logging error is ignored.
            try
            {
                Notification_BAL objNotification = new Notification_BAL();
                objNotification.saveNotification(0, UserName.ToUpper(), CNoteNo, BranchName.ToUpper(), "LOCAL IN", ManifestNo, ReceivedFromBranch, "INVALID CNOTE", "Invalid CNote Number.", int.Parse(UserId));
            }
            catch (Exception)
            {
            }
            return "{\"Status\":\"0\",\"Error\":\"Invalid CNote Number.\"}";
        }

        /// <summary>
        /// Sets the confirm flag on a master. Only exactly "Y" confirms, and any other value clears
        /// the flag.
        /// </summary>
        public string UpdateLocalInwardIsConfirm(string limId, string isConfirm)
        {
          
                Inward_BAL objInward = new Inward_BAL();
                objInward.UpdateLocalInwardIsConfirm(int.Parse(limId), isConfirm == "Y");
                return "{\"Status\":\"1\",\"LIMID\":\"" + limId + "\"}";
               
           
        }

        /// <summary>
        /// Uses the same GET_LocalInward call as the duplicate check in
        /// InsertUpdateLocalInwardDetails, but with the last flag true. Every returned row is
        /// serialised under the key "LocalIN".
        /// </summary>
        public string printLocalInwardManifest(string limId)
        {
            
                Inward_BAL objInward = new Inward_BAL();
                List<USP_GET_LocalInwardMaster_Result> lstResult = objInward.GET_LocalInward(int.Parse(limId), 0, true);
                if (lstResult.Count > 0)
                {
                    string strJSON = JsonConvert.SerializeObject(lstResult);
                    strJSON = "{\"Status\":\"1\", \"LocalIN\" : " + strJSON + "}";
                    return strJSON;
                }

                return "{\"Status\":\"0\",\"Error\":\"No data found for Local Inward.\"}";
            
            
        }

        /// <summary>
        /// Deletes one detail line by id. The success message is carried in the "Error" key,
        /// although Status is "1".
        /// </summary>
        public string delLocalInwardDetails(string lidId)
        {
           
                Inward_BAL objInward = new Inward_BAL();
                objInward.deleteLocalInwardDetail(int.Parse(lidId));
                return "{\"Status\":\"1\",\"Error\":\"CNote deleted.\"}";
            
            
        }

        /// <summary>
        /// Fetches OGM inward rows, then filters them in memory. The branch-of-origin and
        /// outward-type arguments are not passed to GET_OGMInward and are applied only in the
        /// filters below.
        /// </summary>
        public string SelOGMInward(string OGMInwardMId, string branchId, string fromDate, string toDate, string fromBranchId, string ogmInwardNo, string outwardType, string InwardStatus, string orderBy, string direction)
        {
           
                Inward_BAL objInward = new Inward_BAL();
                List<USP_GET_OGMInwardMaster_Result> lstOGMInward = objInward.GET_OGMInward(int.Parse(OGMInwardMId), int.Parse(branchId), fromDate, toDate, ogmInwardNo, orderBy, direction);

                // "Pending" keeps rows whose OGMInwardMId is 0. Any other value, including an
                // empty string, keeps only rows with OGMInwardMId greater than 0.
                if (InwardStatus == "Pending")
                {
                    lstOGMInward = (from d in lstOGMInward where d.OGMInwardMId == 0 select d).ToList();

                }
                else
                {
                    lstOGMInward = (from d in lstOGMInward where d.OGMInwardMId > 0 select d).ToList();

                }
                // An empty outwardType means no filter. Otherwise the match is exact and
                // case-sensitive.
                if (outwardType.Length > 0)
                {
                    lstOGMInward = (from d in lstOGMInward where d.OutwardTypeId == outwardType select d).ToList();

                }

                // "0" means every origin branch. Any other value must parse as an int, or
                // enumerating the query throws.
                if (fromBranchId != "0")
                {
                    lstOGMInward = (from d in lstOGMInward where d.BranchId == int.Parse(fromBranchId) select d).ToList();
                }

                if (lstOGMInward.Count > 0)
                {
                    string strJSON = JsonConvert.SerializeObject(lstOGMInward);
                    strJSON = "{\"Status\":\"1\", \"OGMIN\" : " + strJSON + "}";
                    return strJSON;
                }

                return "{\"Status\":\"0\",\"Error\":\"No data found for OGM Inward.\"}";
            
            
        }

        /// <summary>
        /// The branch, date, origin and type filters all go to the business layer unchanged. Note
        /// that the result key here is "LocalIn", while printLocalInwardManifest uses "LocalIN".
        /// </summary>
        public string SelLocalInwardMaster(string branchID, string fromDate, string toDate, string fromBranchId, string inwardType)
        {

            Inward_BAL objInward = new Inward_BAL();
                List<USP_SEL_LocalInwardMaster_Result> lstLocalInward = objInward.selLocalInwardMaster(int.Parse(branchID), fromDate, toDate, int.Parse(fromBranchId), inwardType);
                if (lstLocalInward.Count > 0)
                {
                    string strJSON = JsonConvert.SerializeObject(lstLocalInward);
                    strJSON = "{\"Status\":\"1\", \"LocalIn\" : " + strJSON + "}";
                    return strJSON;
                }

                return "{\"Status\":\"0\",\"Error\":\"No data found for Local Inward.\"}";
           
            
        }

        /// <summary>
        /// Lists special parcel-in detail rows. All filters are passed through, and the three ids
        /// must parse as ints.
        /// </summary>
        public string SelParcelInDetail(string pidId,string bId, string originBranchId, string fromDate, string toData, string CNoteNO)
        {
           
                ParcelInDetail_BAL objPIdetail = new ParcelInDetail_BAL();
                List<USP_SEL_ParcelInDetail_Result> lstPID = objPIdetail.SEL_ParcelInDetail(int.Parse(pidId),int.Parse(bId), int.Parse(originBranchId),fromDate, toData, CNoteNO);
                if (lstPID.Count > 0)
                {
                    string strJSON = JsonConvert.SerializeObject(lstPID);
                    strJSON = "{\"Status\":\"1\", \"SpecialParcelIn\" : " + strJSON + "}";
                    return strJSON;
                }

                return "{\"Status\":\"0\",\"Error\":\"No data found for Special Parcel In.\"}";
           
        }

        /// <summary>
        /// Returns OGM inward detail rows for a master and detail id pair under the key "OGMIn".
        /// </summary>
        public string SelOGMInwardDetails(string OGMIMId, string OGMIDID)
        {
            Inward_BAL objInward = new Inward_BAL();
            List<USP_GET_OGMInwardDetails_Result> lstOGMInward = objInward.GET_OGMInwardDetails(int.Parse(OGMIMId), int.Parse(OGMIDID));
            if (lstOGMInward.Count > 0)
            {
                string strJSON = JsonConvert.SerializeObject(lstOGMInward);
                strJSON = "{\"Status\":\"1\", \"OGMIn\" : " + strJSON + "}";
                return strJSON;
            }

            return "{\"Status\":\"0\",\"Error\":\"No data found for OGM In.\"}";
        }

        /// <summary>
        /// Lists OGM outward entries that are pending inward at the forwarded-to branch. isReceived
        /// is true only for exactly "Y".
        /// </summary>
        public string SelPendingOGMInward(string ogmNo, string cnoteno, string forwardedto, string outwardType, string isReceived)
        {
            Inward_BAL objInward = new Inward_BAL();
            List<USP_SEL_PND_OGMInwardByOGMOutNo_Result> lstOGMInward = objInward.selPendingOGMInwardByOGMOutNo(ogmNo, cnoteno, int.Parse(forwardedto), outwardType, isReceived == "Y");
            if (lstOGMInward.Count > 0)
            {
                string strJSON = JsonConvert.SerializeObject(lstOGMInward);
                strJSON = "{\"Status\":\"1\", \"OGMInPnd\" : " + strJSON + "}";
                return strJSON;
            }

            return "{\"Status\":\"0\",\"Error\":\"No data found for OGM In.\"}";
        }

        /// <summary>
        /// Saves an OGM inward master. Unlike the local inward master, no number is generated here,
        /// so ogmINo is stored exactly as supplied even for new rows.
        /// </summary>
        public string InsertUpdateOGMInwardMaster(string OGMIMId, string ogmINo, string ogmIDate, string receivedBy, string remarks, string userID)
        {
            Inward_BAL objInward = new Inward_BAL();

            long lgOGMIMId = objInward.InsertUpdateOGMInwardMaster(int.Parse(OGMIMId), ogmINo, Convert.ToDateTime(ogmIDate), int.Parse(receivedBy), remarks, int.Parse(userID));
            return "{\"Status\":\"1\",\"OGMIMID\":\"" + lgOGMIMId.ToString() + "\"}";
        }

        /// <summary>
        /// Applies the same CNote normalisation and weight defaults as
        /// InsertUpdateLocalInwardDetails, but has no duplicate check. Status and RetVal follow the
        /// boolean the business layer returns.
        /// </summary>
        public string InsertUpdateOGMInwardDetails(string OGMIDId, string OGMIMId, string pId, string prefix, string fullCNoteNo, string cNoteNo, string weightKgs, string weightGms, string noOfPcs, string destinationCityId, string remarks, string userID)
        {
            Inward_BAL objInward = new Inward_BAL();
            List<USP_CHK_CNote_Incoming_Result> lstCNoteChk = new CNoteMaster_BAL().CHK_CNoteIncoming("", fullCNoteNo.ToNumber(),fullCNoteNo.ToNumber(), true);
            if (lstCNoteChk.Count > 0)
            {
                prefix = lstCNoteChk[0].Prefix;
                cNoteNo = fullCNoteNo.ToNumber();
                fullCNoteNo = prefix + cNoteNo;
            }

            if (weightKgs.Length == 0)
            {
                weightKgs = "0";
            }

            if (weightGms.Length == 0)
            {
                weightGms = "0";
            }

            if (weightGms == "0" && weightKgs == "0")
            {
                weightGms = "50";
            }


            if (objInward.InsertUpdateOGMInwardDetails(int.Parse(OGMIDId), int.Parse(OGMIMId), int.Parse( pId), prefix, fullCNoteNo, cNoteNo, int.Parse( weightKgs), int.Parse(weightGms), int.Parse(noOfPcs), int.Parse(destinationCityId), remarks, int.Parse(userID)))
            {
                return "{\"Status\":\"1\",\"RetVal\":\"true\"}";
            }

            return "{\"Status\":\"0\",\"RetVal\":\"false\"}";
        }

    }
}
