/*
 * Validates consignment note numbers for outward and out-for-delivery scanning, saves outward
 * detail rows, and returns lists as JSON text. Each method creates its own BAL objects, calls
 * them, and turns the results into a JSON object whose "Status" is "1" on success, or "0" with an
 * "Error" message. The validation methods run their checks in a fixed order: blocked series, then
 * branch allotment, then product, booking and inward rules. They return at the first failure, and
 * on several failures they first try to save a notification, ignoring any exception from that
 * attempt. No state is shared between calls, and numeric arguments go through int.Parse, so a
 * non-numeric string raises a FormatException out of the method.
 */
using mCourier_BAL;
using mCourier_DAL;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Web;

using System.Data.SqlClient;

namespace mCourier_WCF
{
    public partial class Service1 : IService1
    {
        /// <summary>
        /// Rejects a duplicate note within the same outward master, adjusts the prefix and number
        /// when the incoming check finds the note, fills in default weights, then saves and returns
        /// the detail id.
        /// </summary>
        public string InsertUpdateOGMOutwardDetails(string OGMDId, string OGMMId, string pId, string prefix, string fullCNoteNo, string bagNo, string bagType, string cNoteNo, string weightKgs, string weightGms, string noOfPcs, string remarks, string isReceived, string userID, string destination)
        {
            Outward_BAL BALOutward = new Outward_BAL();
            // The duplicate test compares FullCNoteNo without regard to case and skips the row
            // whose detail id equals OGMDId, so saving an edit to row 15 does not count row 15 as
            // its own duplicate. The comparison uses fullCNoteNo as received, before the prefix is
            // rebuilt below.
            List<USP_GET_OGMOutwardMaster_Result> dupChk = BALOutward.GET_OGMOutward(int.Parse(OGMMId), 0, false, "", "", 0, "").Where(drDup => drDup.FullCNoteNo.ToUpper() == fullCNoteNo.ToUpper() && drDup.OGMOutwardDId != int.Parse(OGMDId)).ToList();
            if (dupChk.Count > 0)
            {
                return "{\"Status\":\"0\",\"Error\":\"Duplicate Entry.\"}";
            }

            // When the incoming check returns a row, prefix, cNoteNo and fullCNoteNo are rebuilt
            // from that row's Prefix and the ToNumber value; for example, prefix "X" and number
            // "1234" give "X1234". With no row, the caller's prefix and cNoteNo are saved
            // unchanged.
            List<USP_CHK_CNote_Incoming_Result> CHK_CNote = new CNoteMaster_BAL().CHK_CNoteIncoming("", fullCNoteNo.ToNumber(), fullCNoteNo.ToNumber(), true);
            if (CHK_CNote.Count > 0)
            {
                prefix = CHK_CNote[0].Prefix;
                cNoteNo = fullCNoteNo.ToNumber();
                fullCNoteNo = prefix + cNoteNo;
            }


            // Empty weight strings become "0" so the int.Parse calls in the save do not throw.
            if (weightKgs.Length == 0) {
                weightKgs = "0";
            }
            if (weightGms.Length == 0) {
                weightGms = "0";
            }
            // A weight of zero in both fields is saved as 50 grams instead, so "" kg and "" g are
            // stored as 0 kg 50 g, while "0" kg and "200" g stay as sent.
            if (weightGms == "0" && weightKgs == "0") {
                weightGms = "50";
            }

            // isReceived is true only for the exact string "1"; the id returned by the BAL is
            // placed in OGMDID as a quoted string.
            long d = BALOutward.InsertUpdateOGMOutwardDetails(int.Parse(OGMDId), int.Parse(OGMMId), int.Parse(pId), prefix, fullCNoteNo, bagNo, bagType, cNoteNo, int.Parse(weightKgs), int.Parse(weightGms), int.Parse(noOfPcs), remarks, isReceived == "1", int.Parse(userID), int.Parse(destination));
            return "{\"Status\":\"1\",\"OGMDID\":\"" + d + "\"}";
        }

        /// <summary>
        /// Returns the pending rows for the branch and note as the "OFD" array, or Status 0 when
        /// the BAL returns no rows.
        /// </summary>
        public string selPendingOutForDelivery(string branchId, string cNoteNo)
        {
            OutForDelivery_BAL BALOfd = new OutForDelivery_BAL();

            List<USP_SEL_Pending_OutForDeliveryDetail_Result> OFDdt = BALOfd.SelPendingOFD(int.Parse(branchId), cNoteNo).ToList();

            if (OFDdt.Count > 0)
            {
                string JSONString = JsonConvert.SerializeObject(OFDdt);
                JSONString = "{\"Status\":\"1\", \"OFD\" : " + JSONString + "}";

                return JSONString;
            }
            else
            {
                return "{\"Status\":\"0\",\"Error\":\"Data Not Found.\"}";
            }
        }

        /// <summary>
        /// Checks a note before it is added to an out-for-delivery sheet. The checks run in this
        /// order: blocked series, branch allotment, product, booking (when the product requires
        /// it), then inward or document-booking rules. On success it returns pieces, weights,
        /// scanned note, receiver, product and origin, taken from the out-for-delivery record when
        /// one exists.
        /// </summary>
        public string ValidateOFDCNote(string CNoteNO, string branchName, string drsNO, string branchId, string cityId, string userName, string userID)
        {
            string prefix;

            List<USP_CHK_CNote_AlloteBranch_Result> CHK_CNote;
            CNoteMaster_BAL BALCNote = new CNoteMaster_BAL();

            Inward_BAL BALInward = new Inward_BAL();

            // Passing the same value as both range ends tests this single note against the blocked
            // series.
            List<USP_CHK_CNote_AlloteBranch_Result> BlockSeriesNew = BALCNote.CHK_BlockSeries("", CNoteNO.ToNumber(), CNoteNO.ToNumber());

            if (BlockSeriesNew.Count > 0)
            {
                //Inserting Notification
                try
                {
                    Notification_BAL BALNotification = new Notification_BAL();
                    // A failure to save the notification is ignored, so the caller still receives
                    // the blocked error.
                    BALNotification.saveNotification(0, userName.ToUpper(), CNoteNO, branchName.ToUpper(), "OFD", drsNO, "", "BLOCKED", "Blocked C.Note.", int.Parse(userID));
                }
                catch (Exception)
                {
                }

                return "{\"Status\":\"0\",\"Error\":\"Blocked C.Note.\"}";
            }


            // The note must have a branch allotment row; without one, control goes to the
            // invalid-note response at the end.
            CHK_CNote = BALCNote.CHK_CNoteAlloteBranch("", CNoteNO.ToNumber(), CNoteNO.ToNumber());
            if (CHK_CNote.Count > 0)
            {
                prefix = "";
                string productId = "0";
                string prName = "";

                // These defaults reach the response when no out-for-delivery record is found: one
                // piece, empty weights and scanned note, origin "0".
                string noOfPcs = "1";
                string wtKgs = "";
                string wtGms = "";
                string scanCN = "";
                string recName = "";
                string originId = "0";


                prefix = CHK_CNote[0].Prefix;
                productId = CHK_CNote[0].ProductId.ToString();

                ProductMaster_BAL BALProduct = new ProductMaster_BAL();
                Booking_BAL BALBook = new Booking_BAL();

                int toCityId = 0;
                List<USP_GET_ProductMaster_Result> Product = BALProduct.GET_Product(CHK_CNote[0].ProductId.Value);

                if (Product.Count > 0)
                {
                    prName = Product[0].ProductName;
                    // When booking is compulsory, the single booking lookup and the multi-piece
                    // lookup both use prefix plus the ToNumber value, and a row from either one is
                    // enough to continue.
                    if (Product[0].IsBookingCompulsory.Value)
                    {
                        List<USP_GET_BookingByCNote_Result> Booking = BALBook.getBookingByCNoteNo(prefix + CNoteNO.ToNumber());

                        List<USP_SEL_BookingDetailsByCNote_MultiPcs_Result> multiBooking = BALBook.selBookingDetailsByCNoteMultiPcs(prefix + CNoteNO.ToNumber());
                        if (Booking.Count == 0 && multiBooking.Count == 0)
                        {
                            //Inserting Notification
                            try
                            {
                                Notification_BAL BALNotification = new Notification_BAL();
                                BALNotification.saveNotification(0, userName.ToUpper(), CNoteNO, branchName.ToUpper(), "OFD", drsNO, "", "BOOKING COMPULSION", "Booking Not Found.You can not do Out for Delivery.", int.Parse(userID));
                            }
                            catch (Exception)
                            {
                            }

                            return "{\"Status\":\"0\",\"Error\":\"Booking Not Found.You can not do Out for Delivery.\"}";
                        }
                        else
                        {
                            // The single booking takes precedence: the multi-piece result is
                            // examined only when no single booking exists, and a cancelled booking
                            // from either source stops the scan.
                            if (Booking.Count > 0)
                            {
                                if (Booking[0].BookingTypeId.ToUpper() == "CANCEL")
                                {
                                    //Inserting Notification
                                    try
                                    {
                                        Notification_BAL BALNotification = new Notification_BAL();
                                        BALNotification.saveNotification(0, userName, CNoteNO, branchName.ToUpper(), "OFD", "", "", "CANCELLED BOOKING", "CANCELLED Booking can not be Out for Delivery.", int.Parse(userID));
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    return "{\"Status\":\"0\",\"Error\":\"CANCELLED Booking can not be Out for Delivery.\"}";
                                }
                            }
                            else if (multiBooking.Count > 0)
                            {
                                if (multiBooking[0].BookingTypeId.ToUpper() == "CANCEL")
                                {
                                    //Inserting Notification
                                    try
                                    {
                                        Notification_BAL BALNotification = new Notification_BAL();
                                        BALNotification.saveNotification(0, userName.ToUpper(), CNoteNO, branchName.ToUpper(), "OFD", "", "", "CANCELLED BOOKING", "CANCELLED Booking can not be Out for Delivery.", int.Parse(userID));
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    return "{\"Status\":\"0\",\"Error\":\"CANCELLED Booking can not be Out for Delivery.\"}";
                                }

                                // Values from the multi-piece booking are preliminary; the
                                // out-for-delivery lookup below overwrites the weights and pieces
                                // when it finds a record.
                                scanCN = multiBooking[0].FullCNoteNo;
                                wtKgs = multiBooking[0].WtKg.Value.ToString();
                                wtGms = multiBooking[0].WtGrm.Value.ToString();
                                noOfPcs = "1";
                            }
                        }


                        // The destination city comes from the booking's branch, preferring the
                        // single booking. toCityId stays 0 when booking is not compulsory or the
                        // branch lookup returns nothing.
                        List<USP_GET_BranchMaster_Result> Branch = new BranchMaster_BAL().GET_Branch((Booking.Count > 0 ? Booking[0].BranchId.Value : multiBooking[0].BranchId.Value), 0, 0, 0, 0, 0);
                        if (Branch.Count > 0)
                        {
                            toCityId = Branch[0].CityId.Value;
                        }
                    }
                }
                else
                {
                    return "{\"Status\":\"0\",\"Error\":\"Product Not Found.\"}";
                }
                // For products other than DOCUMENT and ASSOCIATEP, a booking city that differs
                // from cityId requires an inward record at this branch, but only when the branch
                // has IsOGMInward set. Because toCityId stays 0 without a booking lookup, the
                // check also applies whenever cityId is not "0".
                if (Product[0].ProductName.ToUpper() != "DOCUMENT" && Product[0].ProductName.ToUpper() != "ASSOCIATEP")
                {
                    if (toCityId != int.Parse(cityId))
                    {
                        List<USP_GET_BranchMaster_Result> Branch = new BranchMaster_BAL().GET_Branch(int.Parse(branchId), 0, 0, 0, 0, 0);
                        if (Branch.Count > 0)
                        {
                            if (Branch[0].IsOGMInward.Value)
                            {
                                if (BALInward.CHK_OGMInward(int.Parse(branchId), CNoteNO.ToNumber()).Count == 0)
                                {
                                    return "{\"Status\":\"0\",\"Error\":\"Inward Not Found.You can not do Out for Delivery.\"}";
                                }
                            }
                        }
                    }
                }
                else if (Product[0].ProductName.ToUpper() == "DOCUMENT")
                {
                    // DOCUMENT notes are checked through ValidateDocBookingCompulsory instead of
                    // the inward rule; ASSOCIATEP goes through neither check.
                    if (BALBook.ValidateDocBookingCompulsory(CNoteNO.ToNumber()) == false)
                    {
                        //Inserting Notification
                        try
                        {
                            Notification_BAL BALNotification = new Notification_BAL();
                            BALNotification.saveNotification(0, userName.ToUpper(), CNoteNO, branchName.ToUpper(), "OFD", drsNO, "", "BOOKING COMPULSION", "Booking Not Found.You can not do Out for Delivery.", int.Parse(userID));
                        }
                        catch (Exception)
                        {
                        }

                        return "{\"Status\":\"0\",\"Error\":\"Booking Not Found.You can not do OFD.\"}";
                    }
                }

                OutForDelivery_BAL BALOFD = new OutForDelivery_BAL();
                // This lookup passes the note exactly as received, not the ToNumber value used by
                // the checks above.
                List<USP_SEL_CNoteForOutForDelivery_Result> OutForDelivery = BALOFD.selCNoteForOutForDelivery(CNoteNO);

                if (OutForDelivery.Count > 0)
                {
                    // The record's piece count is replaced by the number of booking detail rows
                    // for this note when such rows exist.
                    noOfPcs = OutForDelivery[0].NoOfPcs.Value.ToString();

                    List<USP_SEL_Booking_Details_Result> BookingDetail = BALBook.selBookingDetails(0, OutForDelivery[0].BookingId);

                    // Only booking detail rows whose PCNote equals prefix plus number are kept;
                    // three matching rows give Pcs "3", with weights taken from the first row.
                    BookingDetail = BookingDetail.Where(d => d.PCNote == prefix + CNoteNO.ToNumber()).ToList();

                    if (BookingDetail.Count > 0)
                    {

                        noOfPcs = BookingDetail.Count.ToString();
                        wtKgs = BookingDetail[0].WtKg.Value.ToString();
                        wtGms = BookingDetail[0].WtGrm.Value.ToString();
                    }
                    else
                    {
                        // With no matching detail rows, the weights come from the out-for-delivery
                        // record itself.
                        wtKgs = OutForDelivery[0].WtKg.Value.ToString();
                        wtGms = OutForDelivery[0].WtGrm.Value.ToString();
                    }

                    // For prefix "m" in any case, scanCN keeps the multi-piece value set earlier,
                    // or stays empty; any other prefix takes the record's FullCNoteNo.
                    if (CHK_CNote[0].Prefix.ToLower() != "m")
                    {
                        scanCN = OutForDelivery[0].FullCNoteNo.ToString();
                    }




                    recName = OutForDelivery[0].ReceiverName.ToString();
                    originId = OutForDelivery[0].OriginId.Value.ToString();
                }

                // JsonConvert.ToString returns recName already quoted and escaped, so it is
                // inserted without surrounding quotes. The other values are placed inside quotes
                // as they are.
                return "{\"Status\":\"1\",\"Pcs\":\"" + noOfPcs + "\",\"WtKgs\":\"" + wtKgs + "\",\"WtGms\":\"" + wtGms + "\",\"MCNoteNo\":\"" + scanCN + "\",\"RecName\":" + JsonConvert.ToString(recName) + ",\"PId\":\"" + productId + "\",\"OriginId\":\"" + originId + "\",\"PName\":\"" + prName + "\"}";


            }
            else
            {
                // The invalid-note notification is attempted before the error is returned, and any
                // failure to save it is ignored.
                try
                {
                    Notification_BAL BALNotification = new Notification_BAL();
                    BALNotification.saveNotification(0, userName.ToUpper(), CNoteNO, branchName.ToUpper(), "OFD", drsNO, "", "INVALID CNOTE", "Invalid CNote No.", int.Parse(userID));
                }
                catch (Exception)
                {

                }

                return "{\"Status\":\"0\",\"Error\":\"Invalid CNote No.\"}";
            }
        }

        /// <summary>
        /// Checks a note before it is added to an outward manifest and returns weights, pieces,
        /// booking id, master note, product and destination. Data comes from the inward detail
        /// first, then the multi-piece booking, then the single booking. Blocked, cancelled,
        /// wrong-product, missing-booking and missing-inward cases return Status 0.
        /// </summary>
        public string ValidateOGMOutwardCNote(string branchId, string CNoteNo, string outwardType, string userName, string branchName, string ogmNo, string forwardedToBranch, string cityId, string userId)
        {
            // CNoteNo is replaced by its ToNumber value at the start, so every lookup and
            // notification below uses that value.
            CNoteNo = CNoteNo.ToNumber();
            CNoteMaster_BAL BALCNote = new CNoteMaster_BAL();

            Notification_BAL BALNotification = new Notification_BAL();

            Outward_BAL BALOutward = new Outward_BAL();

            if (BALCNote.CHK_BlockSeries("", CNoteNo, CNoteNo).Count > 0)
            {
                //Inserting Notification
                try
                {
                    BALNotification.saveNotification(0, userName.ToUpper(), CNoteNo, branchName.ToUpper(), "OGM OUT", ogmNo, forwardedToBranch, "BLOCKED", "Blocked CNote.", int.Parse(userId));
                }
                catch (Exception)
                {
                }
                return "{\"Status\":\"0\",\"Error\":\"Blocked C.Note.\"}";
            }

            List<USP_CHK_CNote_AlloteBranch_Result> CHK_CNote = BALCNote.CHK_CNoteAlloteBranch("", CNoteNo, CNoteNo);

            // These defaults are returned when no inward or booking data overrides them. When the
            // product lookup returns no rows, no further check runs and the method reaches the
            // success response with these values and the allotted productId.
            string productId = "0";
            string prefix = "";
            string wtKgs = "0";
            string wtGms = "0";
            string noOfPcs = "1";

            string bookId = "0";
            string masterCnoteNo = "";
            string destinationId = "0";
            string productName = "";

            if (CHK_CNote.Count > 0)
            {
                productId = CHK_CNote[0].ProductId.Value.ToString();
                prefix = CHK_CNote[0].Prefix;

                ProductMaster_BAL BALProduct = new ProductMaster_BAL();

                List<USP_GET_ProductMaster_Result> Product = BALProduct.GET_Product(CHK_CNote[0].ProductId.Value);

                if (Product.Count > 0)
                {
                    productName = Product[0].ProductName;

                    // Of sheet, multi and bag, only multi passes; a product named "Bag" is
                    // rejected as "Invalid Product BAG".
                    if (Product[0].ProductName.ToLower() == "sheet" || Product[0].ProductName.ToLower() == "multi" || Product[0].ProductName.ToLower() == "bag")
                    {
                        if (Product[0].ProductName.ToLower() != "multi")
                        {
                            return "{\"Status\":\"0\",\"Error\":\"Invalid Product " + Product[0].ProductName.ToUpper() + "\"}";
                        }
                    }
                    // An outwardType of "parcel" in any case rejects document products. Any other
                    // outwardType is handled as a document outward: it accepts only the listed
                    // product names and also needs ValidateDocBookingCompulsory to return true.
                    if (outwardType.ToLower() == "parcel")
                    {
                        if (Product[0].ProductName.ToLower() == "document")
                        {
                            return "{\"Status\":\"0\",\"Error\":\"Document can not be Outward as PARCEL.\"}";
                        }
                    }
                    else
                    {
                        if (Product[0].ProductName.ToLower() != "document" && Product[0].ProductName.ToLower() != "prime" && Product[0].ProductName.ToLower() != "primeb" && Product[0].ProductName.ToLower() != "primem" && Product[0].ProductName.ToLower() != "globex" && Product[0].ProductName.ToLower() != "associate" && Product[0].ProductName.ToLower() != "associatep")
                        {
                            return "{\"Status\":\"0\",\"Error\":\"PARCEL can not be Outward as DOCUMENT.\"}";
                        }

                        Booking_BAL BALBook = new Booking_BAL();
                        if (BALBook.ValidateDocBookingCompulsory(CNoteNo) == false)
                        {
                            //Inserting Notification
                            try
                            {
                                BALNotification.saveNotification(0, userName.ToUpper(), CNoteNo, branchName.ToUpper(), "OGM OUT", ogmNo, forwardedToBranch, "BOOKING COMPULSION", "Booking Not Found.You can not do Outward.", int.Parse(userId));
                            }
                            catch (Exception)
                            { }
                            return "{\"Status\":\"0\",\"Error\":\"Booking Not Found.You can not do Outward.\"}";
                        }
                    }
                    int toCityId = 0;

                    Inward_BAL BALInwardMaster = new Inward_BAL();
                    // When an inward detail exists, it supplies weights, pieces and a positive
                    // destination. The single booking is then read only for the cancel check and
                    // the destination city.
                    List<USP_SEL_OGMInwardDetailsByCNoteNo_Result> OGMInwardDetail = BALInwardMaster.selOGMInwardDetailByCNote(CNoteNo);
                    if (OGMInwardDetail.Count > 0)
                    {
                        wtKgs = OGMInwardDetail[0].WeightKgs.Value.ToString();
                        wtGms = OGMInwardDetail[0].WeightGms.Value.ToString();
                        noOfPcs = OGMInwardDetail[0].NoOfPcs.Value.ToString();

                        if (OGMInwardDetail[0].DestinationId != null)
                        {
                            if (OGMInwardDetail[0].DestinationId.Value > 0)
                            {
                                try
                                {
                                    destinationId = OGMInwardDetail[0].DestinationId.Value.ToString();
                                }
                                catch (Exception)
                                { }
                            }
                        }

                        List<USP_GET_BookingByCNote_Result> Booking = new Booking_BAL().getBookingByCNoteNo(prefix + CNoteNo);
                        if (Booking.Count > 0)
                        {
                            if (Booking[0].BookingTypeId.ToUpper() == "CANCEL")
                            {
                                //Inserting Notification
                                try
                                {
                                    BALNotification.saveNotification(0, userName.ToUpper(), CNoteNo, branchName.ToUpper(), "OGM OUT", ogmNo, forwardedToBranch, "CANCELLED BOOKING", "CANCELLED Booking can not be Outward.", int.Parse(userId));
                                }
                                catch (Exception)
                                {
                                }
                                return "{\"Status\":\"0\",\"Error\":\"CANCELLED Booking can not be Outward.\"}";
                            }

                            // toCityId is taken from the booking branch's city and compared with
                            // cityId in the inward rule below.
                            List<USP_GET_BranchMaster_Result> Branch = new BranchMaster_BAL().GET_Branch(Booking[0].BranchId.Value, 0, 0, 0, 0, 0);
                            if (Branch.Count > 0)
                            {
                                toCityId = Branch[0].CityId.Value;
                            }
                        }
                    }
                    else
                    {
                        Booking_BAL BALBooking = new Booking_BAL();
                        List<USP_SEL_BookingDetailsByCNote_MultiPcs_Result> MultiPcsBooking = BALBooking.selBookingDetailsByCNoteMultiPcs(prefix + CNoteNo);

                        if (MultiPcsBooking.Count > 0)
                        {
                            if (MultiPcsBooking[0].BookingTypeId.ToUpper() == "CANCEL")
                            {
                                //Inserting Notification
                                try
                                {
                                    BALNotification.saveNotification(0, userName.ToUpper(), CNoteNo, branchName.ToUpper(), "OGM OUT", ogmNo, forwardedToBranch, "CANCELLED BOOKING", "CANCELLED Booking can not be Outward.", int.Parse(userId));
                                }
                                catch (Exception)
                                {
                                }
                                return "{\"Status\":\"0\",\"Error\":\"CANCELLED Booking can not be Outward.\"}";
                            }

                            // Multi-piece bookings report one piece and return the master note so
                            // the caller can link the piece to it.
                            masterCnoteNo = MultiPcsBooking[0].FullCNoteNo;
                            wtKgs = MultiPcsBooking[0].WtKg.Value.ToString();
                            wtGms = MultiPcsBooking[0].WtGrm.Value.ToString();
                            noOfPcs = "1";
                            bookId = MultiPcsBooking[0].BookingId.ToString();

                            if (MultiPcsBooking[0].Destination.Value > 0)
                            {
                                destinationId = MultiPcsBooking[0].Destination.Value.ToString();

                                List<USP_GET_BranchMaster_Result> Branch = new BranchMaster_BAL().GET_Branch(MultiPcsBooking[0].BranchId.Value, 0, 0, 0, 0, 0);
                                if (Branch.Count > 0)
                                {
                                    toCityId = Branch[0].CityId.Value;
                                    // When the booking branch's SubBranchId equals the caller's
                                    // branch, toCityId becomes -99, and the inward rule below is
                                    // then skipped.
                                    if (Branch[0].SubBranchId == int.Parse(branchId))
                                    {
                                        toCityId = -99;
                                    }
                                }
                            }
                        }
                        else
                        {
                            masterCnoteNo = "";
                            List<USP_GET_BookingByCNote_Result> Booking = new Booking_BAL().getBookingByCNoteNo(prefix + CNoteNo);
                            if (Booking.Count > 0)
                            {
                                if (Booking[0].BookingTypeId.ToUpper() == "CANCEL")
                                {
                                    //Inserting Notification
                                    try
                                    {
                                        BALNotification.saveNotification(0, userName.ToUpper(), CNoteNo, branchName.ToUpper(), "OGM OUT", ogmNo, forwardedToBranch, "CANCELLED BOOKING", "CANCELLED Booking can not be Outward.", int.Parse(userId));
                                    }
                                    catch (Exception)
                                    { }
                                    return "{\"Status\":\"0\",\"Error\":\"CANCELLED Booking can not be Outward.\"}";
                                }

                                // For a single booking, the weights come from the booking and its
                                // id is returned as BookingId.
                                wtKgs = Booking[0].WeightKgs.Value.ToString();
                                wtGms = Booking[0].WeightGms.Value.ToString();
                                noOfPcs = Booking[0].NoOfPcs.Value.ToString();
                                bookId = Booking[0].BookingId.ToString();

                                if (Booking[0].Destination.Value > 0)
                                {
                                    destinationId = Booking[0].Destination.Value.ToString();

                                    List<USP_GET_BranchMaster_Result> Branch = new BranchMaster_BAL().GET_Branch(Booking[0].BranchId.Value, 0, 0, 0, 0, 0);
                                    if (Branch.Count > 0)
                                    {
                                        toCityId = Branch[0].CityId.Value;
                                        if (Branch[0].SubBranchId == int.Parse(branchId))
                                        {
                                            toCityId = -99;
                                        }
                                    }
                                }

                                // The piece count becomes the number of booking detail rows, or
                                // "1" when there are none, replacing the booking's own NoOfPcs.
                                List<USP_SEL_Booking_Details_Result> BookingDetail = BALBooking.selBookingDetails(0, Booking[0].BookingId);
                                if (BookingDetail.Count > 0)
                                {
                                    noOfPcs = BookingDetail.Count.ToString();
                                }
                                else
                                {
                                    noOfPcs = "1";
                                }
                            }
                            else
                            {
                                bookId = "0";

                                // With no booking from any source, the note is rejected when the
                                // product requires booking or outwardType is "PARCEL" in any case;
                                // otherwise it passes with bookId "0".
                                if (Product[0].IsBookingCompulsory.Value || outwardType.ToUpper() == "PARCEL")
                                {
                                    //Inserting Notification
                                    try
                                    {
                                        BALNotification.saveNotification(0, userName.ToUpper(), CNoteNo, branchName.ToUpper(), "OGM OUT", ogmNo, forwardedToBranch, "BOOKING COMPULSION", "Booking Not Found.You can not do Outward.", int.Parse(userId));
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    return "{\"Status\":\"0\",\"Error\":\"Booking Not Found.You can not do Outward.\"}";
                                }
                            }
                        }

                    }

                    // The inward rule applies to products other than DOCUMENT and ASSOCIATEP whose
                    // booking city is neither the caller's city nor the -99 marker. It is enforced
                    // only at branches with IsOGMInward set.
                    if ((Product[0].ProductName.ToUpper() != "DOCUMENT" && Product[0].ProductName.ToUpper() != "ASSOCIATEP") && (toCityId != int.Parse(cityId) && toCityId != -99))
                    {
                        List<USP_GET_BranchMaster_Result> Branch = new BranchMaster_BAL().GET_Branch(int.Parse(branchId), 0, 0, 0, 0, 0);
                        if (Branch.Count > 0)
                        {
                            if (Branch[0].IsOGMInward.Value)
                            {
                                if (BALInwardMaster.CHK_OGMInward(int.Parse(branchId), CNoteNo).Count == 0)
                                {
                                    //Inserting Notification
                                    try
                                    {
                                        BALNotification.saveNotification(0, userName.ToUpper(), CNoteNo, branchName.ToUpper(), "OGM OUT", ogmNo, forwardedToBranch, "INWARD COMPULSION", "Inward Not Found.You can not do OGM Outward.", int.Parse(userId));
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    return "{\"Status\":\"0\",\"Error\":\"Inward Not Found.You can not do OGM Outward.\"}";
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // The invalid-note notification is attempted before the error is returned, and any
                // failure to save it is ignored.
                try
                {
                    BALNotification.saveNotification(0, userName.ToUpper(), CNoteNo, branchName.ToUpper(), "OGM OUT", ogmNo, forwardedToBranch, "INVALID CNOTE", "Invalid CNote Number.", int.Parse(userId));
                }
                catch (Exception)
                {
                }
                return "{\"Status\":\"0\",\"Error\":\"Invalid CNote Number.\"}";
            }
            // Grams are padded to three digits, so "50" is returned as "050" and "5" as "005";
            // this needs wtGms to parse as an integer.
            return "{\"Status\":\"1\",\"Pcs\":\"" + noOfPcs + "\",\"WtKgs\":\"" + wtKgs + "\",\"WtGms\":\"" + int.Parse(wtGms).ToString("000") + "\",\"BookingId\":\"" + bookId + "\",\"MasterCNoteNo\":\"" + masterCnoteNo + "\",\"PId\":\"" + productId + "\",\"DestinationId\":\"" + destinationId + "\",\"PName\":\"" + productName + "\"}";
        }

        /// <summary>
        /// Only PARCEL outward types, in any case, check the bag number; every other type returns
        /// it unchanged with Status 1.
        /// </summary>
        public string ValidateOGMOutwardBagNo(string outwardType, string bagNo, string OutwardMId, string branchId)
        {
            #region Validate Bag No
            if (outwardType.ToUpper() == "PARCEL")
            {
                // A bag number already used by any other outward master counts as a duplicate; the
                // master with id OutwardMId is excluded so that it can be saved again.
                if (new Outward_BAL().selOGMOutwardDetailsByBagMNo(bagNo, 0).Where(dr => dr.OGMOutwardMId != int.Parse(OutwardMId)).ToList().Count > 0)
                {
                    return "{\"Status\":\"0\",\"Error\":\"Duplicate Bag No found.\"}";
                }

                // The bag passes only if an allotment row for the ToNumber value has ProductId 8
                // and BranchId equal to branchId.
                if (new CNoteMaster_BAL().CHK_CNoteAlloteBranch("", bagNo.ToNumber(), bagNo.ToNumber()).Where(d => d.ProductId == 8 && d.BranchId == int.Parse(branchId)).ToList().Count == 0)
                {
                    return "{\"Status\":\"0\",\"Error\":\"Bag allotment not found.\"}";
                }
                else
                {
                    return "{\"Status\":\"1\",\"BagNo\":\"" + bagNo + "\"}";
                }
            }
            else
            {
                return "{\"Status\":\"1\",\"BagNo\":\"" + bagNo + "\"}";
            }
            #endregion
        }


        /// <summary>
        /// Returns the rows for clId and branchId as the "CLData" array, or Status 0 when there are
        /// none.
        /// </summary>
        public string selCoLoader(string clId, string branchId)
        {
            CoLoader_BAL BALCoLoader = new CoLoader_BAL();
            List<USP_SEL_CoLoader_Result> CLdt = BALCoLoader.selCoLoader(int.Parse(clId), int.Parse(branchId));

            if (CLdt.Count > 0)
            {
                string JSONString = JsonConvert.SerializeObject(CLdt);
                JSONString = "{\"Status\":\"1\", \"CLData\" : " + JSONString + "}";

                return JSONString;
            }
            else
            {
                return "{\"Status\":\"0\",\"Error\":\"Data Not Found.\"}";
            }
        }


        public string selNoDeliveryReason()
        {
            // Passes 0 to GET_NoDelivery and returns all rows it gives back as the "NoDelReason"
            // array.
            List<USP_GET_NoDeliveryReasonMaster_Result> NoDeliveryData = new OtherMasters_BAL().GET_NoDelivery(0);
            if (NoDeliveryData.Count > 0)
            {
                string JSONString = JsonConvert.SerializeObject(NoDeliveryData);
                JSONString = "{\"Status\":\"1\", \"NoDelReason\" : " + JSONString + "}";

                return JSONString;
            }
            else
            {
                return "{\"Status\":\"0\",\"Error\":\"Data Not Found.\"}";
            }
        }
        /// <summary>
        /// fromDate, toDate, isDrsUpdate and isScanDone are passed to the BAL as strings; only
        /// branchId and dbId are parsed, and "" and 0 fill two further arguments.
        /// </summary>
        public string selOutForDelivery(string branchId, string fromDate, string toDate, string isDrsUpdate, string isScanDone, string dbId)
        {
            OutForDelivery_BAL BALOFD = new OutForDelivery_BAL();
            List<USP_SEL_OutForDelivery_Result> OFDdt = BALOFD.SEL_OutforDelivery(int.Parse(branchId), fromDate, toDate, isDrsUpdate, isScanDone, "", 0, int.Parse(dbId));

            if (OFDdt.Count > 0)
            {
                string JSONString = JsonConvert.SerializeObject(OFDdt);
                JSONString = "{\"Status\":\"1\", \"OFD\" : " + JSONString + "}";

                return JSONString;
            }
            else
            {
                return "{\"Status\":\"0\",\"Error\":\"OFD Not Found.\"}";
            }
        }

        public string SelOutForDeliveryUpdate(string odId, string branchId, string userId, string isConfirm)
        {
            OutForDelivery_BAL BALOFD = new OutForDelivery_BAL();
            List<USP_GET_OutForDeliveryMaster_Result> OFDdt = BALOFD.GET_OutForDelivery(int.Parse(odId), int.Parse(branchId), int.Parse(userId), isConfirm);

            // When isConfirm is "-1", only rows with no DelStatus are kept after the BAL call, so
            // a sheet whose rows all have a status returns "OFD Not Found."
            if (isConfirm == "-1")
            {
                OFDdt = OFDdt.Where(d => d.DelStatus == null).ToList();
            }

            if (OFDdt.Count > 0)
            {
                string JSONString = JsonConvert.SerializeObject(OFDdt);
                JSONString = "{\"Status\":\"1\", \"OFD\" : " + JSONString + "}";

                return JSONString;
            }
            else
            {
                return "{\"Status\":\"0\",\"Error\":\"OFD Not Found.\"}";
            }
        }


        /// <summary>
        /// Returns product details for a note found by the incoming check. Sheet, multi, bag and
        /// topay products (matched without regard to case) are rejected, and any other product is
        /// returned as the full "ProductData" rows.
        /// </summary>
        public string selProductUpdate(string cNoteNo)
        {
            List<USP_CHK_CNote_Incoming_Result> CHK_CNote = new CNoteMaster_BAL().CHK_CNoteIncoming("", cNoteNo.ToNumber(), cNoteNo.ToNumber(), true);

            if (CHK_CNote.Count > 0)
            {
                ProductMaster_BAL BALProduct = new ProductMaster_BAL();
                Booking_BAL BALBook = new Booking_BAL();

                List<USP_GET_ProductMaster_Result> Product = BALProduct.GET_Product(CHK_CNote[0].ProductId.Value);

                if (Product.Count > 0)
                {
                    if (Product[0].ProductName.ToLower() == "sheet" || Product[0].ProductName.ToLower() == "multi" || Product[0].ProductName.ToLower() == "bag" || Product[0].ProductName.ToLower() == "topay")
                    {
                        return "{\"Status\":\"0\",\"Error\":\"Invalid Product.\"}";
                    }
                    else
                    {
                        string JSONString = JsonConvert.SerializeObject(Product);
                        JSONString = "{\"Status\":\"1\", \"ProductData\" : " + JSONString + "}";

                        return JSONString;
                    }

                }
                else
                {
                    return "{\"Status\":\"0\",\"Error\":\"Product Not Found.\"}";
                }
            }
            else
            {
                return "{\"Status\":\"0\",\"Error\":\"Invalid CNote.\"}";
            }
        }

    }
}
