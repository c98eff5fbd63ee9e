/*
 * Exposes courier service operations that take string arguments, call business-layer classes and
 * return a hand-built JSON string, with Status "1" and data on success or Status "0" and an Error
 * message otherwise. Local outward work follows a sequence of calls: ValidateLocalOutwardCNote
 * checks a consignment note and returns its product, weights and master note.
 * InsertUpdateLocalOutwardMaster then creates or updates a manifest header and returns its LOMID,
 * and the detail methods attach notes to that LOMID. UpdateLocalOutwardIsConfirm,
 * printLocalOutwardManifest and delLocalOutwardDetails act on saved manifests. Outward and inward
 * manifest numbers are built from the current date, starting at 00001. No state is kept between
 * calls, and every method creates fresh business-layer objects.
 */
using mCourier_BAL;
using mCourier_DAL;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace mCourier_WCF
{
    public partial class Service1 : IService1
    {
        #region Product

        /// <summary>
        /// Validates a note for booking in three steps. The note must resolve through
        /// CHK_CNoteIncoming, its product must not be sheet, multi, bag or topay, and no booking
        /// may exist yet for the prefixed note. The returned ProductData holds every row from
        /// GET_Product, not only the first.
        /// </summary>
        public string selProduct(string cNoteNo)
        {
            // The ToNumber result is passed as both ends of the range, so only that single note is
            // checked. The first matching row supplies the prefix and product id used below.
            List<USP_CHK_CNote_Incoming_Result> drCNoteChk = new CNoteMaster_BAL().CHK_CNoteIncoming("", cNoteNo.ToNumber(), cNoteNo.ToNumber(), true);
            if (drCNoteChk.Count > 0)
            {
                ProductMaster_BAL objProduct = new ProductMaster_BAL();
                Booking_BAL objBooking = new Booking_BAL();
                List<USP_GET_ProductMaster_Result> productData = objProduct.GET_Product(drCNoteChk[0].ProductId.Value);


                if (productData.Count > 0)
                {

                    // Names are lowered before comparing, so "Sheet" and "SHEET" are rejected
                    // alike.
                    if (productData[0].ProductName.ToLower() == "sheet" ||
                       productData[0].ProductName.ToLower() == "multi" ||
                       productData[0].ProductName.ToLower() == "bag" || productData[0].ProductName.ToLower() == "topay")
                    {
                        return "{\"Status\":\"0\",\"Error\":\"Invalid Product.\"}";
                    }
                    else
                    {
                        // The booking lookup key is the stored prefix joined to the ToNumber
                        // result, the same full-note form that the detail methods save.
                        if (objBooking.getBookingByCNoteNo(drCNoteChk[0].Prefix + cNoteNo.ToNumber()).Count > 0)
                        {
                            return "{\"Status\":\"0\",\"Error\":\"Duplicate C.Note Booking.\"}";
                        }
                        else
                        {
                            // The whole product list is serialized as a JSON array and embedded
                            // unquoted under ProductData.
                            string json = JsonConvert.SerializeObject(productData);
                            string msg = "{\"Status\":\"1\", \"ProductData\" : " + json + "}";
                            return msg;
                        }
                    }
                }
                // Reached when the product id taken from the note has no product row.
                return "{\"Status\":\"0\",\"Error\":\"Product Not Found.\"}";
            }
            else
            {
                return "{\"Status\":\"0\",\"Error\":\"Invalid CNote.\"}";
            }

        }


        #endregion

        #region Outward
        /// <summary>
        /// Loads OGM outward rows for the given date range and branch, then narrows them in memory.
        /// An empty ogmNo is sent as "All". isConfirm "1" means true and any other value means
        /// false.
        /// </summary>
        public string selOGMOutward(string outwardMID, string userId, string isConfirm, string fromDate, string toDate, string branchId, string ogmNo, string outwardType, string forwardedTo)
        {
            if (ogmNo.Length == 0)
            {
                ogmNo = "All";
            }
            // Every id argument goes through int.Parse before the query, and this method has no
            // try, so a non-numeric value throws to the caller.
            List<USP_SEL_OGMOutwardMaster_Result> selOutward = new Outward_BAL().selOGMOutward(int.Parse(outwardMID), int.Parse(userId), isConfirm == "1", fromDate, toDate, int.Parse(branchId), ogmNo);
            // Only a value longer than three characters filters the rows. A value of three
            // characters or fewer, including an empty one, keeps every row. The comparison ignores
            // case.
            if (outwardType.Length > 3) {
                selOutward = selOutward.Where(d => d.OutwardTypeId.ToUpper() == outwardType.ToUpper()).ToList();
            }
            // "0" means no forwarded-to filter. Any other value is parsed inside the predicate,
            // once per row.
            if (forwardedTo != "0") {
                selOutward = selOutward.Where(d => d.ForwardedTo==int.Parse(forwardedTo)).ToList();
            }
            // An empty result after filtering reports "Outward Not Found." even when rows existed
            // before the filters were applied.
            if (selOutward.Count > 0)
            {
                string json = JsonConvert.SerializeObject(selOutward);
                string msg = "{\"Status\":\"1\", \"OGM\" : " + json + "}";
                return msg;
            }
            return "{\"Status\":\"0\",\"Error\":\"Outward Not Found.\"}";
        }

        /// <summary>
        /// Proposes the next local outward manifest number without reserving it.
        /// InsertUpdateLocalOutwardMaster recomputes the number when it saves a new header, so the
        /// number shown here can differ from the one saved.
        /// </summary>
        public string GetNextLocalOutwardManifestNo()
        {
            // The search prefix is the ToFinancialYear result plus the two-digit month, with "%"
            // appended.
            List<USP_SEL_MAX_LocalOutwardNo_Result> Manifest = new Outward_BAL().selMaxLocalOutwardNo(DateTime.Now.ToFinancialYear() + DateTime.Now.ToString("MM") + "%");
            if (Manifest.Count == 0)
            {
                // When no number exists for this prefix, numbering starts at 00001 after the
                // prefix.
                return "{\"Status\":\"1\",\"MNo\":\"" + DateTime.Now.ToFinancialYear() + DateTime.Now.ToString("MM") + "00001\"}";
            }
            else
            {
                // Otherwise the first returned ManifestNo is parsed as a long and incremented, so
                // a stored 1234500041 gives 1234500042.
                return "{\"Status\":\"1\",\"MNo\":\"" + (long.Parse(Manifest[0].ManifestNo) + 1).ToString() + "\"}";
            }
        }


        /// <summary>
        /// Saves a manifest header and returns the LOMID given back by the business layer. lomId
        /// "0" takes the new-number path below. Any other lomId keeps the manifestNo the caller
        /// supplied.
        /// </summary>
        public string InsertUpdateLocalOutwardMaster(string lomId, string branchID, string outType, string manifestNo, string forwardTo, string deliveryBoyName, string outwarddate, string TotalWeightKgs, string totalWeightGms, string totalNoOfPcs,
            string remarks, string isPrint, string userID, string stateId)
        {
            try
            {
                Outward_BAL objOutward = new Outward_BAL();
                // For lomId "0" the caller's manifestNo is discarded and the next number is
                // derived at save time, the same way as in GetNextLocalOutwardManifestNo.
                if (lomId == "0")
                {
                    List<USP_SEL_MAX_LocalOutwardNo_Result> Manifest = objOutward.selMaxLocalOutwardNo(DateTime.Now.ToFinancialYear() + DateTime.Now.ToString("MM") + "%");
                    if (Manifest.Count == 0)
                    {
                        manifestNo = DateTime.Now.ToFinancialYear() + DateTime.Now.ToString("MM") + "00001";
                    }
                    else
                    {
                        manifestNo = (long.Parse(Manifest[0].ManifestNo) + 1).ToString();
                    }
                }




                // Every numeric argument goes through int.Parse and the date through
                // Convert.ToDateTime, so a malformed value throws and lands in the catch. isPrint
                // is true only for "Y".
                long lomm = objOutward.InsertUpdateLocalOutwardMaster(int.Parse(lomId), int.Parse(branchID), outType, manifestNo, int.Parse(forwardTo),
                               deliveryBoyName, Convert.ToDateTime(outwarddate), int.Parse(TotalWeightKgs), int.Parse(totalWeightGms), int.Parse(totalNoOfPcs), remarks,
                               isPrint == "Y", int.Parse(userID), int.Parse(stateId));
                return "{\"Status\":\"1\",\"LOMID\":\"" + lomm.ToString() + "\"}";
            }
            catch (Exception)
            {
                // Any failure, whether from parsing or from the business layer, produces the same
                // generic message with no detail.
                return "{\"Status\":\"0\",\"Error\":\"Please try again.\"}";
            }
        }

        /// <summary>
        /// Saves one note line under manifest lomId. It first normalises the note and the weights,
        /// then rejects a duplicate within the same manifest. The destination argument is fixed at
        /// 0 here.
        /// </summary>
        public string InsertUpdateLocalOutwardDetails(string lodId, string lomId, string pId, string prefix,
                       string fullCNoteNo, string awbNo, string masterCNoteNo, string weightKgs, string weightGms,
                       string noOfPcs, string remarks, string isReceived, string userID)
        {
            try
            {
                // When the note is found, the caller's prefix and awbNo are replaced: awbNo
                // becomes the ToNumber result and fullCNoteNo becomes the stored prefix plus that
                // result. An unknown note keeps the caller's values.
                List<USP_CHK_CNote_Incoming_Result> drCNoteChk = new CNoteMaster_BAL().CHK_CNoteIncoming("", fullCNoteNo.ToNumber(), fullCNoteNo.ToNumber(), true);
                if (drCNoteChk.Count > 0)
                {
                    prefix = drCNoteChk[0].Prefix;
                    awbNo = fullCNoteNo.ToNumber();
                    fullCNoteNo = prefix + awbNo;
                }

                // Empty weight strings become "0" so that int.Parse does not throw on them further
                // down.
                if (weightKgs.Length == 0)
                {
                    weightKgs = "0";
                }

                if (weightGms.Length == 0)
                {
                    weightGms = "0";
                }

                // The test compares strings. Two empty inputs give kgs "0" and grams "50", but a
                // gram value of "00" is not treated as zero here.
                if (weightGms == "0" && weightKgs == "0")
                {
                    weightGms = "50";
                }

                Outward_BAL objOutward = new Outward_BAL();
                // Another line in the same manifest with the same full note, ignoring case, blocks
                // the save. The row whose LODId equals lodId is excluded, so re-saving an existing
                // line passes.
                if (objOutward.GET_LocalOutward(int.Parse(lomId), 0, false).Where(drDup => drDup.FullCNoteNo.ToUpper() == fullCNoteNo.ToUpper() && drDup.LODId != int.Parse(lodId)).ToList().Count > 0)
                {
                    return "{\"Status\":\"0\",\"Error\":\"Duplicate Entry not allowed.\"}";
                }

                objOutward.InsertUpdateLocalOutwardDetails(int.Parse(lodId), int.Parse(lomId), int.Parse(pId), prefix, fullCNoteNo, awbNo, masterCNoteNo, int.Parse(weightKgs),
                                                           int.Parse(weightGms), int.Parse(noOfPcs), remarks, isReceived == "Y", int.Parse(userID), 0);
                // The success message is sent under the Error key, and clients read it from there.
                return "{\"Status\":\"1\",\"Error\":\"CNote saved.\"}";
            }
            catch (Exception)
            {
                return "{\"Status\":\"0\",\"Error\":\"CNote not saved.\"}";
            }
        }

        /// <summary>
        /// Runs the same steps as InsertUpdateLocalOutwardDetails, except that DestinationId is
        /// parsed and passed through instead of 0.
        /// </summary>
        public string InsertUpdateLocalOutwardDetailsDest(string lodId, string lomId, string pId, string prefix,
                       string fullCNoteNo, string awbNo, string masterCNoteNo, string weightKgs, string weightGms,
                       string noOfPcs, string remarks, string isReceived, string userID, string DestinationId)
        {
            try
            {
                List<USP_CHK_CNote_Incoming_Result> drCNoteChk = new CNoteMaster_BAL().CHK_CNoteIncoming("", fullCNoteNo.ToNumber(), fullCNoteNo.ToNumber(), true);
                if (drCNoteChk.Count > 0)
                {
                    prefix = drCNoteChk[0].Prefix;
                    awbNo = fullCNoteNo.ToNumber();
                    fullCNoteNo = prefix + awbNo;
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

                Outward_BAL objOutward = new Outward_BAL();
                if (objOutward.GET_LocalOutward(int.Parse(lomId), 0, false).Where(drDup => drDup.FullCNoteNo.ToUpper() == fullCNoteNo.ToUpper() && drDup.LODId != int.Parse(lodId)).ToList().Count > 0)
                {
                    return "{\"Status\":\"0\",\"Error\":\"Duplicate Entry not allowed.\"}";
                }

                // A non-numeric DestinationId makes int.Parse throw, and the reply is then "CNote
                // not saved.".
                objOutward.InsertUpdateLocalOutwardDetails(int.Parse(lodId), int.Parse(lomId), int.Parse(pId), prefix, fullCNoteNo, awbNo, masterCNoteNo, int.Parse(weightKgs),
                                                           int.Parse(weightGms), int.Parse(noOfPcs), remarks, isReceived == "Y", int.Parse(userID), int.Parse(DestinationId));
                return "{\"Status\":\"1\",\"Error\":\"CNote saved.\"}";
            }
            catch (Exception)
            {
                return "{\"Status\":\"0\",\"Error\":\"CNote not saved.\"}";
            }
        }

        /// <summary>
        /// isConfirm "Y" passes true and any other value passes false. The returned LOMID is the
        /// caller's string echoed back, not a value read from storage.
        /// </summary>
        public string UpdateLocalOutwardIsConfirm(string lomId, string isConfirm)
        {
            try
            {

                new Outward_BAL().UpdateLocalOutwardIsConfirm(int.Parse(lomId), isConfirm == "Y");
                return "{\"Status\":\"1\",\"LOMID\":\"" + lomId + "\"}";
            }
            catch (Exception)
            {
                return "{\"Status\":\"0\",\"Error\":\"Please try again.\"}";
            }
        }

        /// <summary>
        /// Validates a scanned note for a local outward manifest and, on success, returns the
        /// values the client needs to pre-fill a detail line. Most rejections first record a
        /// notification tagged "LOCAL OUT". Each of those notification calls swallows its own
        /// exceptions, so a failed notification does not change the reply. The checks run in order:
        /// blocked series, product against OutwardType, booking requirements, the inward
        /// requirement, then out-for-delivery data.
        /// </summary>
        public string ValidateLocalOutwardCNote(string CNoteNo, string OutwardType, string UserName, string BranchName, string ManifestNo, string ForwardedToBranch, string CityID, string branchId, string UserId)
        {
            // From here on CNoteNo holds the ToNumber result, and every lookup and notification
            // uses that form.
            CNoteNo = CNoteNo.ToNumber();
            string masterCnote = "";
            CNoteMaster_BAL objCnote = new CNoteMaster_BAL();
            // The blocked-series check runs first, so a blocked note is rejected even when it
            // would pass every other check.
            if (objCnote.CHK_BlockSeries("", CNoteNo, CNoteNo).Count > 0)
            {
                try
                {
                    new Notification_BAL().saveNotification(0, UserName.ToUpper(), CNoteNo, BranchName.ToUpper(), "LOCAL OUT", ManifestNo,
                                                              ForwardedToBranch, "BLOCKED", "Blocked CNote.", int.Parse(UserId));
                }
                catch (Exception) { }
                return "{\"Status\":\"0\",\"Error\":\"Blocked C.Note.\"}";
            }

            List<USP_CHK_CNote_Incoming_Result> drCNoteChk = objCnote.CHK_CNoteIncoming("", CNoteNo, CNoteNo, true);
            string productId = "0";
            string prefix = "";
            string productName = "";
            // A note that CHK_CNoteIncoming does not find skips straight to the invalid-note
            // notification at the end.
            if (drCNoteChk.Count > 0)
            {
                productId = drCNoteChk[0].ProductId.Value.ToString();
                prefix = drCNoteChk[0].Prefix;
                List<USP_GET_ProductMaster_Result> product = new ProductMaster_BAL().GET_Product(drCNoteChk[0].ProductId.Value);
                // If the product row is missing, the product, booking and inward checks are all
                // skipped and the method still returns Status 1 with an empty PName.
                if (product.Count > 0)
                {

                    productName = product[0].ProductName;

                    // Only sheet and bag are rejected here. Multi and topay, which selProduct
                    // rejects, are accepted.
                    if (product[0].ProductName.ToLower() == "sheet" || product[0].ProductName.ToLower() == "bag")
                    {
                        return "{\"Status\":\"0\",\"Error\":\"Invalid Product. " + product[0].ProductName + "\"}";
                    }

                    // OutwardType "parcel", in any case, rejects documents. Every other
                    // OutwardType is handled as a document outward.
                    if (OutwardType.ToLower() == "parcel")
                    {
                        if (product[0].ProductName.ToLower() == "document")
                        {
                            return "{\"Status\":\"0\",\"Error\":\"Document can not be Outward as PARCEL.\"}";
                        }

                    }
                    else
                    {
                        // A document outward accepts only the document, prime, primeb, associate
                        // and associatep products, and it also requires
                        // ValidateDocBookingCompulsory to pass.
                        if (product[0].ProductName.ToLower() != "document" && product[0].ProductName.ToLower() != "prime" && product[0].ProductName.ToLower() != "primeb" && product[0].ProductName.ToLower() != "associate" && product[0].ProductName.ToLower() != "associatep")
                        {
                            return "{\"Status\":\"0\",\"Error\":\"PARCEL can not be Outward as DOCUMENT.\"}";
                        }

                        if (!new Booking_BAL().ValidateDocBookingCompulsory(CNoteNo))
                        {
                            try
                            {
                                new Notification_BAL().saveNotification(0, UserName.ToUpper(), CNoteNo, BranchName.ToUpper(), "LOCAL OUT", ManifestNo,
                                                                     ForwardedToBranch, "BOOKING COMPULSION", "Booking Not Found.You can not do Local Outward.", int.Parse(UserId));
                            }
                            catch (Exception) { }
                            return "{\"Status\":\"0\",\"Error\":\"Booking Not Found.You can not do Local Outward.\"}";
                        }
                    }

                    int cid = 0;
                    // Bookings are looked up when the product requires one or when the outward is
                    // a parcel. Otherwise cid stays 0.
                    if (product[0].IsBookingCompulsory.Value || OutwardType.ToUpper() == "PARCEL")
                    {
                        Booking_BAL objBooking = new Booking_BAL();
                        // Both lookups use the stored prefix joined to the normalised note,
                        // searching the single-piece and multi-piece booking tables. A note found
                        // in either table counts as booked.
                        List<USP_GET_BookingByCNote_Result> drBooking = objBooking.getBookingByCNoteNo(prefix + CNoteNo);
                        List<USP_SEL_BookingDetailsByCNote_MultiPcs_Result> drBookingMulti = objBooking.selBookingDetailsByCNoteMultiPcs(prefix + CNoteNo);
                        if (drBooking.Count == 0 && drBookingMulti.Count == 0)
                        {
                            try
                            {
                                new Notification_BAL().saveNotification(0, UserName.ToUpper(), CNoteNo, BranchName.ToUpper(), "LOCAL OUT", ManifestNo,
                                                                    ForwardedToBranch, "BOOKING COMPULSION", "Booking Not Found.You can not do Local Outward.", int.Parse(UserId));
                            }
                            catch (Exception) { }
                            return "{\"Status\":\"0\",\"Error\":\"Booking Not Found.You can not do Local Outward.\"}";
                        }


                        // The cancel check uses the single booking when one exists and looks at
                        // the multi-piece row only when no single booking is found.
                        if (drBooking.Count > 0)
                        {
                            if (drBooking[0].BookingTypeId.ToUpper() == "CANCEL")
                            {
                                try
                                {
                                    new Notification_BAL().saveNotification(0, UserName.ToUpper(), CNoteNo, BranchName.ToUpper(), "LOCAL OUT", ManifestNo,
                                                                    ForwardedToBranch, "CANCELLED BOOKING", "CANCELLED Booking can not be Local Outward.", int.Parse(UserId));
                                }
                                catch (Exception) { }
                                return "{\"Status\":\"0\",\"Error\":\"CANCELLED Booking can not be Local Outward.\"}";
                            }
                        }
                        else if (drBookingMulti.Count > 0)
                        {
                            if (drBookingMulti[0].BookingTypeId.ToUpper() == "CANCEL")
                            {

                                try
                                {
                                    new Notification_BAL().saveNotification(0, UserName.ToUpper(), CNoteNo, BranchName.ToUpper(), "LOCAL OUT", ManifestNo,
                                                                    ForwardedToBranch, "CANCELLED BOOKING", "CANCELLED Booking can not be Local Outward.", int.Parse(UserId));
                                }
                                catch (Exception) { }
                                return "{\"Status\":\"0\",\"Error\":\"CANCELLED Booking can not be Local Outward.\"}";
                            }
                        }

                        // A multi-piece booking supplies the master note. Out-for-delivery data
                        // may overwrite it later.
                        if (drBookingMulti.Count > 0)
                        {
                            masterCnote = drBookingMulti[0].FullCNoteNo;
                        }

                        // The city comes from the booking's branch. The single booking is used
                        // when present, otherwise the multi-piece one.
                        List<USP_GET_BranchMaster_Result> drBranch = new BranchMaster_BAL().GET_Branch(drBooking.Count > 0 ? drBooking[0].BranchId.Value : drBookingMulti[0].BranchId.Value, 0, 0, 0, 0, 0);
                        if (drBranch.Count > 0)
                        {
                            cid = drBranch[0].CityId.Value;
                        }

                    }

                    // For products other than document and associatep, a booking city that differs
                    // from CityID triggers the inward check. When no booking was looked up, cid is
                    // 0, so CityID "7" still triggers the check while CityID "0" does not.
                    if (product[0].ProductName.ToUpper() != "DOCUMENT" && product[0].ProductName.ToUpper() != "ASSOCIATEP" && cid != int.Parse(CityID))
                    {
                        BranchMaster_BAL objBranch = new BranchMaster_BAL();
                        Inward_BAL objInward = new Inward_BAL();
                        List<USP_GET_BranchMaster_Result> drBranchDetails = objBranch.GET_Branch(int.Parse(branchId), 0, 0, 0, 0, 0);
                        if (drBranchDetails.Count > 0)
                        {
                            // The inward record is required only when the current branch has
                            // IsOGMInward set.
                            if (drBranchDetails[0].IsOGMInward.Value && objInward.CHK_OGMInward(int.Parse(branchId), CNoteNo).Count == 0)
                            {
                                try
                                {
                                    new Notification_BAL().saveNotification(0, UserName.ToUpper(), CNoteNo, BranchName.ToUpper(), "LOCAL OUT", ManifestNo,
                                                                 ForwardedToBranch, "INWARD COMPULSION", "Inward Not Found.You can not do Local Outward.", int.Parse(UserId));
                                }
                                catch (Exception) { }
                                return "{\"Status\":\"0\",\"Error\":\"Inward Not Found.You can not do Local Outward.\"}";
                            }
                        }
                    }

                }


                // These defaults are sent when no out-for-delivery row exists: zero weight, one
                // piece and destination 0.
                string wtKgs = "0";
                string WtGms = "0";
                string pcs = "1";
                string DestinationId = "0";
                // Out-for-delivery data is read for every found note, including when the product
                // row was missing.
                List<USP_SEL_CNoteForOutForDelivery_Result> drOFD = new OutForDelivery_BAL().selCNoteForOutForDelivery(CNoteNo);
                if (drOFD.Count > 0)
                {
                    // A note already prepared for delivery must be outwarded under the same type,
                    // compared without regard to case.
                    if (OutwardType.ToLower() != drOFD[0].OutwardTypeId.ToLower())
                    {
                        return "{\"Status\":\"0\",\"Error\":\"In " + OutwardType.ToUpper() + " " + drOFD[0].OutwardTypeId.ToString() + " is not allowed.\"}";
                    }

                    // For multi products the master note from the multi-piece booking is kept.
                    // Every other product takes the out-for-delivery note instead.
                    if (productName.ToLower() != "multi")
                    {
                        masterCnote = drOFD[0].FullCNoteNo.ToString();
                    }

                    wtKgs = drOFD[0].WtKg.Value.ToString();
                    WtGms = drOFD[0].WtGrm.Value.ToString();
                    pcs = drOFD[0].NoOfPcs.Value.ToString();
                    if (drOFD[0].Destination.HasValue) {
                        DestinationId = drOFD[0].Destination.Value.ToString();
                    }

                }
                // Grams are zero-padded to three digits, so 50 becomes "050" and 5 becomes "005".
                // BookingId is always "0".
                return "{\"Status\":\"1\",\"Pcs\":\"" + pcs + "\",\"WtKgs\":\"" + wtKgs + "\",\"WtGms\":\"" + int.Parse(WtGms).ToString("000") + "\",\"BookingId\":\"0\",\"MasterCNoteNo\":\"" + masterCnote + "\",\"PId\":\"" + productId + "\",\"DestinationId\":\"" + DestinationId + "\",\"PName\":\"" + productName + "\"}";
            }



            // Reached only when CHK_CNoteIncoming does not find the note.
            try
            {
                new Notification_BAL().saveNotification(0, UserName.ToUpper(), CNoteNo, BranchName.ToUpper(), "LOCAL OUT", ManifestNo,
                                                               ForwardedToBranch, "INVALID CNOTE", "Invalid CNote Number.", int.Parse(UserId));
            }
            catch (Exception) { }
            return "{\"Status\":\"0\",\"Error\":\"Invalid CNote Number.\"}";
        }

        /// <summary>
        /// Lists local outward headers for a branch and date range, then filters them in memory.
        /// fwdTo "0" keeps every destination, and any other value is parsed once per row. An empty
        /// outwardType keeps every type; otherwise the type must match, ignoring case.
        /// </summary>
        public string selLocalOutwardMaster(string branchID, string fromDate, string toDate, string fwdTo, string outwardType)
        {
            List<USP_SEL_LocalOutwardMaster_API_Result> LOM = new Outward_BAL().selLocalOutwardMasterAPI(int.Parse(branchID), fromDate, toDate);
            if (fwdTo != "0")
            {
                LOM = LOM.Where(d => d.ForwardTo == int.Parse(fwdTo)).ToList();
            }

            if (outwardType.Length > 0)
            {
                LOM = LOM.Where(d => d.OutwardType.ToLower() == outwardType.ToLower()).ToList();
            }

            if (LOM.Count > 0)
            {
                string json = JsonConvert.SerializeObject(LOM);
                string msg = "{\"Status\":\"1\", \"LOCAL\" : " + json + "}";
                return msg;
            }
            return "{\"Status\":\"0\",\"Error\":\"Local Outward Not Found.\"}";
        }

        /// <summary>
        /// Returns the print rows for one manifest. An id with no rows reports "Local Outward Not
        /// Found.".
        /// </summary>
        public string printLocalOutwardManifest(string lomId)
        {
            List<USP_RPT_LocalOutwardPrint_Result> LOM = new Outward_BAL().printLocalOutwardManifest(int.Parse(lomId));
            if (LOM.Count > 0)
            {
                string json = JsonConvert.SerializeObject(LOM);
                string msg = "{\"Status\":\"1\", \"LOCALOUT\" : " + json + "}";
                return msg;
            }
            return "{\"Status\":\"0\",\"Error\":\"Local Outward Not Found.\"}";
        }

        /// <summary>
        /// Reports success once the business-layer call returns. There is no try here, so a
        /// non-numeric lodid or a failed delete reaches the caller as an exception rather than as a
        /// Status "0" reply.
        /// </summary>
        public string delLocalOutwardDetails(string lodid)
        {
            new Outward_BAL().delLocalOutwardDetails(int.Parse(lodid));
            return "{\"Status\":\"1\",\"Error\":\"CNote deleted.\"}";
        }


        #endregion
        #region Inward
        /// <summary>
        /// Applies the same numbering to inward numbers: the date prefix, a start at 00001,
        /// otherwise the highest InwardNo plus one. The number is only proposed, not reserved.
        /// </summary>
        public string GetNextLocalInwardManifestNo()
        {
            List<USP_SEL_MAX_LocalInwardNo_Result> outward = new Inward_BAL().selMaxLocalInwardMaster(DateTime.Now.ToFinancialYear() + DateTime.Now.ToString("MM") + "%");
            if (outward.Count == 0)
            {
                return "{\"Status\":\"1\",\"MNo\":\"" + DateTime.Now.ToFinancialYear() + DateTime.Now.ToString("MM") + "00001\"}";
            }
            else
            {
                return "{\"Status\":\"1\",\"MNo\":\"" + (long.Parse(outward[0].InwardNo) + 1).ToString() + "\"}";
            }
        }
        #endregion

        #region Common
        /// <summary>
        /// Returns candidate branches for a local outward. RoleId "3" gets the sub-branches of
        /// BranchId, and every other role gets the forwarded-to list. The reply always has Status
        /// "1", even when the list is empty.
        /// </summary>
        public string SelLocalOutwardBranchList(string RoleId, string BranchId, string ActName)
        {
            BranchMaster_BAL objBranch = new BranchMaster_BAL();
            if (RoleId == "3")
            {
                string json = JsonConvert.SerializeObject(objBranch.GET_SubBranch(int.Parse(BranchId), false));
                string msg = "{\"Status\":\"1\", \"SubBranchData\" : " + json + "}";
                return msg;
            }
            else
            {
                // Role "6" keeps branch types 1 to 3 and role "5" keeps types 1 and 2. Roles other
                // than 3, 5 and 6 receive the forwarded-to list unfiltered.
                List<USP_SEL_BranchForwardTo_Result> fwdBranchData = objBranch.selBranchForwardedTo(int.Parse(BranchId));
                if (RoleId == "6")
                {
                    fwdBranchData = fwdBranchData.Where(d => d.BranchTypeId == 1 || d.BranchTypeId == 2 || d.BranchTypeId == 3).ToList();
                }
                else if (RoleId == "5")
                {
                    fwdBranchData = fwdBranchData.Where(d => d.BranchTypeId == 1 || d.BranchTypeId == 2).ToList();
                }
                string json = JsonConvert.SerializeObject(fwdBranchData);
                string msg = "{\"Status\":\"1\", \"SubBranchData\" : " + json + "}";
                return msg;
            }
        }

        /// <summary>
        /// Returns candidate branches for a local inward. Roles "4", "5" and "6" get the
        /// forwarded-to list, and any other role gets selInwardBranchMaster called with "Local
        /// Inward" and "Y". The reply always has Status "1".
        /// </summary>
        public string SelLocalInwardBranchList(string RoleId, string BranchId, string ActName)
        {
            BranchMaster_BAL objBranch = new BranchMaster_BAL();
            if (RoleId == "6" || RoleId == "5" || RoleId == "4")
            {
                List<USP_SEL_BranchForwardTo_Result> fwdBranchData = objBranch.selBranchForwardedTo(int.Parse(BranchId));
                // With ActName "list", roles 4 and 6 keep branch types 1 to 3 and role 5 keeps
                // types 1 and 2. Any other ActName keeps type 1 only.
                if (ActName == "list")
                {
                    if (RoleId == "4")
                    {
                        fwdBranchData = fwdBranchData.Where(d => d.BranchTypeId == 1 || d.BranchTypeId == 2 || d.BranchTypeId == 3).ToList();
                    }
                    else if (RoleId == "5")
                    {
                        fwdBranchData = fwdBranchData.Where(d => d.BranchTypeId == 1 || d.BranchTypeId == 2).ToList();
                    }
                    else
                    {
                        fwdBranchData = fwdBranchData.Where(d => d.BranchTypeId == 1 || d.BranchTypeId == 2 || d.BranchTypeId == 3).ToList();
                    }
                }
                else
                {
                    fwdBranchData = fwdBranchData.Where(d => d.BranchTypeId == 1).ToList();
                }
                string json = JsonConvert.SerializeObject(fwdBranchData);
                string msg = "{\"Status\":\"1\", \"SubBranchData\" : " + json + "}";
                return msg;
            }
            else
            {
                string json = JsonConvert.SerializeObject(objBranch.selInwardBranchMaster(int.Parse(BranchId), "Local Inward", "Y"));
                string msg = "{\"Status\":\"1\", \"SubBranchData\" : " + json + "}";
                return msg;
            }

        }
        #endregion
    }
}
