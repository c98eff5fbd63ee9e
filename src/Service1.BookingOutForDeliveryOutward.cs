/*
 * Service operations for a courier system: each takes all its arguments as strings, parses them,
 * calls the business-layer classes and returns a JSON string built by hand, whose Status is "1" on
 * success, "0" on a handled failure, or "-2" for an out-of-range outward date. The operations
 * cover updating a booking and its per-piece details after checking the amount against the
 * branch's cash quotation, listing bookings and receipts, delivery boys, out-for-delivery (DRS)
 * numbering, master and detail saves and run-sheet updates, and outward (OGM) numbering, saving,
 * confirming, printing and weight updates. Each call creates its own business-layer objects, so no
 * state is kept between requests. The DRS number rule appears in both selMaxOutForDelivery and
 * InsertUpdateOutForDeliveryMaster, and the OGM number rule in both InsertUpdateOGMOutwardMaster
 * and getMaxOGMNo, so a change to either rule has to be made in both places.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using mCourier_BAL;
using mCourier_DAL;
using Newtonsoft.Json;

namespace mCourier_WCF
{
    public partial class Service1 : IService1
    {

        /// <summary>
        /// Updates an existing booking in four stages, each of which can stop the request: a
        /// duplicate check on the piece C.Notes, a price check for cash bookings, a lookup of the
        /// stored booking by fullCNoteNO, and the save. Only after a successful save are the
        /// per-piece detail rows written. The booking date, client, branch and sub-branch sent to
        /// the save come from the stored booking, not from the matching parameters.
        /// </summary>
        public string updateMultiBookingWithPincode(string bookingId, string productId, string prefix, string fullCNoteNO, string cNoteNo, string branchId, string bookingMode, string typeId, string refNo, string stateId, string wtKgs, string wtGrm, string chWt, string pcs, string destination, string clientId, string SBBranchId, string consignorName, string consigneeName, string remarks, string userId, string bookingImage, string bookingType, string pincode, string areaId, string bookingAmount, string gstAmount, string netAmount, string consignorMobile, string consignorAddress, string consigneeMobile, string consigneeAddress, string multiPCSNo, string multiPCSWtKg, string multiPCSWtGrm, string multiPCSBDId)
        {
            Booking_BAL objBooking = new Booking_BAL();
            // TryParse leaves each amount at 0 when its text is empty or not numeric, so a bad
            // amount is treated as zero rather than rejected.
            decimal _bookingAmount = 0; decimal _gstAmount = 0; decimal _netAmount = 0;
            decimal.TryParse(bookingAmount, out _bookingAmount);
            decimal.TryParse(gstAmount, out _gstAmount);
            decimal.TryParse(netAmount, out _netAmount);

            bool isCopyLoad = false;
            // multiPCSNo is a comma-separated list of piece C.Note numbers. This same array is
            // walked again after the save, and its positions line up with multiPCSBDId,
            // multiPCSWtKg and multiPCSWtGrm.
            string[] pcsNos = multiPCSNo.Split(',');
            foreach (var pNo in pcsNos)
            {
                if (pNo.Trim().Length > 0)
                {
                    // A piece number already held by a different booking (BookingId > 0 and not
                    // this bookingId) rejects the whole request before anything is written. Pieces
                    // already on this booking pass, so the same booking can be saved again.
                    var dtBkDtl = objBooking.selBookingDetailsByCNote(pNo).Where(d => d.BookingId > 0 && d.BookingId != int.Parse(bookingId)).ToList();
                    if (dtBkDtl.Count > 0)
                        return "{\"Status\":\"0\",\"Error\":\"Duplicate PCS C.Note Booking.\"}";
                }
            }
            // The charged weight is later split on '.' and index 1 is read, so a decimal part must
            // exist: "2" becomes "2.0", which saves as 2 kg and 0 grams.
            if (!chWt.Contains("."))
                chWt = chWt + ".0";

            #region Quotation
            int _lastBranchId = 0; int _stateId = 0;
            // The quotation owner is the branch itself when its SubBranchId is 0, and the
            // sub-branch otherwise. The branch's state is kept for the out-of-state fallback
            // below. When no branch row is found, both values stay 0.
            List<USP_GET_BranchMaster_Result> dtBranch = new BranchMaster_BAL().GET_Branch(int.Parse(branchId), 0, 0, 0, 0, 0);
            if (dtBranch.Count > 0)
            {
                _stateId = dtBranch[0].StateId.Value;
                if (dtBranch[0].SubBranchId.Value == 0)
                    _lastBranchId = int.Parse(branchId);
                else
                    _lastBranchId = dtBranch[0].SubBranchId.Value;
            }

            List<USP_SEL_CashQuotation_Result> dtOriginal = new Quotation_BAL().getCashQuotation(_lastBranchId, 0, typeId);
            if (bookingImage.ToLower() != "cash" && isCopyLoad == true)
                return "{\"Status\":\"0\",\"Error\":\"Invalid booking mode.\"}";

            // The first choice is a CITY quotation row for the destination id. The
            // destination.Length test comes first, so int.Parse is never reached for an empty
            // destination.
            List<USP_SEL_CashQuotation_Result> dt = dtOriginal.Where(d => d.DestinationType == "CITY" && destination.Length > 0 && d.DestId == int.Parse(destination)).ToList();
            // Price validation runs only when bookingImage is "cash" (any letter case). Other
            // modes go straight to the save.
            if (bookingImage.ToLower() == "cash")
            {
                if (dt.Count == 0)
                {
                    CityMaster_BAL objMaster = new CityMaster_BAL();
                    // When no city row exists, the code looks up the destination city's state and
                    // tries a STATE row for that state. If there is none and that state differs
                    // from the branch's own state, it falls back to the STATE row with DestId -99.
                    List<FindCityMa_sp_Result> _dtSt = objMaster.findCity(decimal.Parse(destination));
                    if (_dtSt.Count > 0)
                    {
                        dt = dtOriginal.Where(d => d.DestinationType == "STATE" && d.DestId == _dtSt[0].StateId.Value).ToList();
                        if (dt.Count == 0)
                        {
                            if (_stateId != _dtSt[0].StateId.Value)
                                dt = dtOriginal.Where(d => d.DestinationType == "STATE" && d.DestId == -99).ToList();
                        }
                    }
                }

                decimal rate = 0; decimal _originalAmount = 0;
                if (dt.Count > 0)
                {
                    // A "Minimum" quotation is a flat floor: the booking amount must be at least
                    // the first matching row's Rate.
                    if (dt[0].QType == "Minimum")
                    {
                        if (_bookingAmount < dt[0].Rate.Value)
                        {
                            return "{\"Status\":\"0\",\"Error\":\"Invalid Booking Amount. Minimum charges must be applied.\"}";
                        }
                    }
                    else
                    {
                        // Otherwise the expected charge is built from weight slabs using the
                        // charged weight in kilograms. RateType "GRAM" compares slabs against the
                        // weight times 1000, and any other RateType compares against kilograms
                        // directly.
                        decimal actWt = 0; int slabRate = 0;
                        decimal.TryParse(bookingAmount, out _originalAmount);
                        decimal.TryParse(chWt, out actWt);


                        if (dt[0].RateType == "GRAM")
                        {
                            // Keeps slabs lying wholly below the weight plus the slab containing
                            // it, ordered by start. A slab with SlabWt > 0 adds Rate ×
                            // ceil(covered span / SlabWt); a slab with no SlabWt adds its flat
                            // Rate. Example: weight 1.2 (1200 g), slab 0–500 with no SlabWt at
                            // Rate 40, and slab 500–2000 with SlabWt 500 at Rate 30. The first
                            // adds 40, the second adds ceil(700/500) = 2 × 30 = 60, so the rate is
                            // 100.
                            dt = dt.Where(d => d.EndWt <= (actWt * 1000) || (d.StartWt <= (actWt * 1000) && (d.EndWt >= (actWt * 1000)))).OrderBy(d => d.StartWt).ToList();
                            foreach (var drM in dt)
                            {
                                if (drM.SlabWt > 0)
                                {
                                    if (drM.EndWt >= (actWt * 1000))
                                    {
                                        // The containing slab is charged only up to the actual
                                        // weight, measured from its start.
                                        slabRate = (int)Math.Ceiling(((actWt * 1000) - drM.StartWt.Value) / drM.SlabWt.Value);
                                        rate += drM.Rate.Value * slabRate;
                                    }
                                    else
                                    {
                                        // A slab the weight has fully passed is charged across its
                                        // whole width.
                                        slabRate = (int)Math.Ceiling((drM.EndWt.Value - drM.StartWt.Value) / drM.SlabWt.Value);
                                        rate += drM.Rate.Value * slabRate;
                                    }
                                }
                                else
                                    rate += drM.Rate.Value;
                            }
                        }
                        else
                        {
                            // Same slab walk in kilograms. Example: weight 2.5 with slab 1–5,
                            // SlabWt 1, Rate 20 gives ceil(1.5/1) = 2 units, so 40.
                            dt = dt.Where(d => d.EndWt <= (actWt) || (d.StartWt <= (actWt) && (d.EndWt >= (actWt)))).OrderBy(d => d.StartWt).ToList();
                            foreach (var drM in dt)
                            {
                                if (drM.SlabWt > 0)
                                {
                                    if (drM.EndWt >= (actWt))
                                    {
                                        slabRate = (int)Math.Ceiling(((actWt) - drM.StartWt.Value) / drM.SlabWt.Value);
                                        rate += drM.Rate.Value * slabRate;
                                    }
                                    else
                                    {
                                        slabRate = (int)Math.Ceiling((drM.EndWt.Value - drM.StartWt.Value) / drM.SlabWt.Value);
                                        rate += drM.Rate.Value * slabRate;
                                    }
                                }
                                else
                                    rate += drM.Rate.Value;
                            }
                        }
                        // An amount equal to the computed slab total is accepted; only an amount
                        // below it is rejected.
                        if (_originalAmount < rate)
                            return "{\"Status\":\"0\",\"Error\":\"Invalid Booking Amount. Minimum charges must be applied\"}";
                    }
                }
            }
            #endregion

            // This method only updates: a C.Note with no stored booking is refused here.
            List<USP_GET_BookingByCNote_Result> dtBooking = objBooking.getBookingByCNoteNo(fullCNoteNO);
            if (dtBooking.Count == 0)
                return "{\"Status\":\"0\",\"Error\":\"Booking not saved.\"}";

            // Empty destination and weights are sent as 0 and empty pcs as 1. The charged weight
            // is split into whole kilograms and three-digit grams: "3.25" gives 3 and 250, and
            // "3.1234" is cut to 3 and 123.
            if (objBooking.InsertUpdateBooking(int.Parse(bookingId), "", dtBooking[0].BookingDate.Value, int.Parse(productId), prefix
                , prefix.ToUpper() + fullCNoteNO.ToNumber(), cNoteNo.ToNumber(), dtBooking[0].ClientID.Value, dtBooking[0].BranchId.Value
                , bookingMode, typeId, bookingImage, "NO", ""
                , consignorName, consignorAddress, consignorMobile, "", consigneeName, consigneeAddress
                , consigneeMobile, destination.Length > 0 ? int.Parse(destination) : 0, wtKgs.Length > 0 ? int.Parse(wtKgs) : 0, wtGrm.Length > 0 ? int.Parse(wtGrm) : 0
                , pcs.Length > 0 ? int.Parse(pcs) : 1
                , false, ""
                , 0, ""
                , _bookingAmount, 0, _gstAmount, _netAmount, remarks
                , int.Parse(userId), int.Parse(stateId), ""
                , int.Parse(chWt.Split('.')[0]), int.Parse(chWt.Split('.')[1].PadRight(3, '0').Substring(0, 3)), "Booking APK", refNo, 18, dtBooking[0].SBBranchId.Value
                , 0, int.Parse(areaId), pincode, 0, ""))
                {
                    // The booking is read back by uppercase prefix plus the ToNumber() value of
                    // cNoteNo, to get the BookingId that the detail rows are linked to.
                    List<USP_GET_BookingByCNote_Result> dts = objBooking.getBookingByCNoteNo(prefix.ToUpper() + cNoteNo.ToNumber());
                    if (dts.Count > 0)
                    {
                        // num advances for every split position, including blank ones. This keeps
                        // it aligned with the parallel lists, so each of those lists needs at
                        // least as many entries as multiPCSNo.
                        int num = 0;
                        foreach (var pNo in pcsNos)
                        {
                            if (pNo.Trim().Length > 0)
                            {
                                // Each piece's decimal weight is built from its kilograms and its
                                // grams padded to three digits: kg "2" and grams "75" give 2.075.
                                objBooking.saveBookingDetails(int.Parse(multiPCSBDId.Split(',')[num]), dts[0].BookingId
                                    , pNo
                                    , int.Parse(multiPCSWtKg.Split(',')[num]), int.Parse(multiPCSWtGrm.Split(',')[num])
                                    , dts[0].BookingId.ToString()
                                    , decimal.Parse(multiPCSWtKg.Split(',')[num] + "." + int.Parse(multiPCSWtGrm.Split(',')[num]).ToString("000")));

                            }
                            num++;
                        }
                    }
                    // Success is reported even when the read-back finds no booking, in which case
                    // no detail rows are written.
                    return "{\"Status\":\"1\",\"Error\":\"Booking save successfully.\"}";
                }
                else
                    return "{\"Status\":\"0\",\"Error\":\"Booking not saved.\"}";
        
            

        }
        /// <summary>
        /// Unless roleId is "7" or "8", the userId sent to the query is replaced by loginBranchId.
        /// After the query, role "8" keeps only rows created by that user id, and every other role
        /// drops rows whose ProductId is 3.
        /// </summary>
        public string selBookingMaster(string bookingId, string branchId, string productId, string fromDate, string toDate, string clientId, string typeId, string userId, string roleId, string loginBranchId)
        {
            if (roleId != "7" && roleId != "8")
                userId = loginBranchId;

            Booking_BAL objBooking = new Booking_BAL();
            var dt = objBooking.GET_BookingMaster(int.Parse(bookingId), int.Parse(branchId), int.Parse(productId), fromDate, toDate, int.Parse(clientId), typeId, int.Parse(userId), "").ToList();

            if (roleId == "8")
                dt = dt.Where(d => d.CreatedBy == int.Parse(userId)).ToList();
            else
            {

                dt = dt.Where(d => d.ProductId != 3).ToList();
            }


            if (dt.Count > 0)
            {

                // Matching rows are serialized under BookingData; an empty result returns Status
                // "0" instead.
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(dt);
                json = "{\"Status\":\"1\",\"BookingData\" : " + json + "}";

                return json;
            }
            else
                return "{\"Status\":\"0\",\"Error\":\"Booking Not Found.\"}";
        }
        /// <summary>
        /// The bookingId argument is used as a C.Note number for the lookup, and the first matching
        /// booking's id drives the receipt query.
        /// </summary>
        public string selBookingReceipt(string bookingId)
        {
            Booking_BAL objBooking = new Booking_BAL();
            List<USP_GET_BookingByCNote_Result> dtBK = objBooking.getBookingByCNoteNo(bookingId);
            if (dtBK.Count > 0)
            {
                var dt = objBooking.selBookingReceipt(dtBK[0].BookingId);

                if (dt.Count > 0)
                {
                    convertRstoWords obj = new convertRstoWords();
                    // NetAmount of the first receipt row is turned into words through a string
                    // round-trip to double and is returned as RsToWord next to the rows.
                    var strRsWord = obj.changeCurrencyToWords((double.Parse(dt[0].NetAmount.Value.ToString())));
                    var json = Newtonsoft.Json.JsonConvert.SerializeObject(dt);
                    json = "{\"Status\":\"1\",\"RsToWord\":\"" + strRsWord + "\",\"BookingData\" : " + json + "}";
                    return json;
                }
                else
                    return "{\"Status\":\"0\",\"Error\":\"Booking Not Found.\"}";
            }
            else
                return "{\"Status\":\"0\",\"Error\":\"Booking Not Found.\"}";
        }
        /// <summary>
        /// Returns delivery boys filtered by the two ids, both parsed as integers, under the
        /// DeliveryBoy key.
        /// </summary>
        public string selDeliveryBoy(string dbId, string branchId)
        {
            List<USP_GET_DeliveryBoyMaster_Result> dt = new DeliveryBoyMaster_BAL().GET_DeliveryBoy(int.Parse(dbId), int.Parse(branchId));

            if (dt.Count > 0)
            {

                var json = Newtonsoft.Json.JsonConvert.SerializeObject(dt);
                json = "{\"Status\":\"1\", \"DeliveryBoy\" : " + json + "}";

                return json;
            }
            else
                return "{\"Status\":\"0\",\"Error\":\"Data Not Found.\"}";
        }

        /// <summary>
        /// Computes the next DRS number without saving anything. The default search prefix is the
        /// financial year text plus the two-digit month and a trailing % pattern.
        /// </summary>
        public string selMaxOutForDelivery(string prefix)
        {
            if (prefix.Length == 0)
            {
                prefix = DateTime.Now.ToFinancialYear() + DateTime.Now.Month.ToString("00") + "%";
            }
            List<USP_SEL_MAX_OutForDeliveryNo_Result> dt = new OutForDelivery_BAL().selMaxOutForDelivery(prefix);
            string docNo = "";
            if (dt.Count > 0)
            {

                // When there are no rows or an empty maximum, numbering starts at year text +
                // month + "00001". Otherwise the stored maximum is parsed as a long and
                // incremented, so "…00017" becomes "…00018".
                if (dt[0].MaxDRSNo.Length == 0)
                {
                    docNo = DateTime.Now.ToFinancialYear() + DateTime.Now.Month.ToString("00") + "00001";
                }
                else
                {
                    docNo = (long.Parse(dt[0].MaxDRSNo) + 1).ToString();
                }
                return "{\"Status\":\"1\",\"DRSNo\":\"" + docNo + "\"}";
            }
            else
            {
                docNo = DateTime.Now.ToFinancialYear() + DateTime.Now.Month.ToString("00") + "00001";
                return "{\"Status\":\"1\",\"DRSNo\":\"" + docNo + "\"}";
            }

        }
        /// <summary>
        /// For a new record (odId "0") the drsNo argument is ignored and the next number is
        /// computed with the same rule as selMaxOutForDelivery. For an existing record, drsNo is
        /// kept as sent.
        /// </summary>
        public string InsertUpdateOutForDeliveryMaster(string odId, string branchId, string odDate, string dbId, string areaId
                                            , string drsNo, string printDrsNo, string remarks, string userID, string prefix)
        {

            OutForDelivery_BAL objOutFD = new OutForDelivery_BAL();

            string _drsNo = drsNo;

            if (odId == "0")
            {
                if (prefix.Length == 0)
                {
                    prefix = DateTime.Now.ToFinancialYear() + DateTime.Now.Month.ToString("00") + "%";
                }
                List<USP_SEL_MAX_OutForDeliveryNo_Result> dt = objOutFD.selMaxOutForDelivery(prefix);
                if (dt.Count > 0)
                {
                    if (dt[0].MaxDRSNo.Length == 0)
                    {
                        _drsNo = DateTime.Now.ToFinancialYear() + DateTime.Now.Month.ToString("00") + "00001";
                    }
                    else
                    {
                        _drsNo = (long.Parse(dt[0].MaxDRSNo) + 1).ToString();
                    }
                }
                else
                {
                    _drsNo = DateTime.Now.ToFinancialYear() + DateTime.Now.Month.ToString("00") + "00001";

                }
            }

            // The same number is saved as both the DRS number and the print number. odDate is
            // parsed with Convert.ToDateTime, so its expected format follows the server culture.
            var _ODid = objOutFD.InsertUpdateOutForDeliveryMaster(int.Parse(odId), int.Parse(branchId), Convert.ToDateTime(odDate), int.Parse(dbId), int.Parse(areaId)
                                            , _drsNo, _drsNo, remarks, int.Parse(userID));

            return "{\"Status\":\"1\",\"DRSID\":\"" + _ODid.ToString() + "\"}";


        }
        /// <summary>
        /// The prefix and cNoteNo arguments are overwritten. cNoteNo becomes the ToNumber() value
        /// of fullCNoteNo, and prefix becomes fullCNoteNo with that text removed: if ToNumber gives
        /// "12345" for "AB12345", the prefix is "AB".
        /// </summary>
        public string InsertUpdateOutForDeliveryDetails(string oddId, string odId, string originId, string pId, string prefix, string cNoteNo
                                                       , string fullCNoteNo, string masterCNoteNo, string weightKgs, string weightGms, string noOfPcs
                                                       , string recName, string otpMobileNo, string remarks, string userID)
        {
            cNoteNo = fullCNoteNo.ToNumber();
            prefix = fullCNoteNo.Replace(cNoteNo, "");
            // Blank weights default to 0 and blank piece count defaults to 1, so the int.Parse
            // calls below receive numbers.
            if (weightKgs.Trim().Length == 0)
                weightKgs = "0";
            if (weightGms.Trim().Length == 0)
                weightGms = "0";
            if (noOfPcs.Trim().Length == 0)
                noOfPcs = "1";

            // When the C.Note is found by the incoming check, its stored prefix replaces the
            // derived one and fullCNoteNo is rebuilt from it, so the saved C.Note uses the stored
            // prefix.
            List<USP_CHK_CNote_Incoming_Result> dtCNote = new CNoteMaster_BAL().CHK_CNoteIncoming("", fullCNoteNo.ToNumber(), fullCNoteNo.ToNumber(), true);
            if (dtCNote.Count > 0)
            {
                prefix = dtCNote[0].Prefix;
                cNoteNo = fullCNoteNo.ToNumber();
                fullCNoteNo = prefix + cNoteNo;
            }

            OutForDelivery_BAL objOutFD = new OutForDelivery_BAL();

            // Loads this DRS's existing detail rows. The same full C.Note (compared ignoring case)
            // on any other detail row is refused. The row being edited is excluded by ODDId, so
            // updating it passes.
            List<USP_GET_OutForDeliveryMaster_Result> dtt = objOutFD.GET_OutForDelivery(int.Parse(odId), 0, ENMOutForDeliveryGetType.GetOutForDeliveryNotInDRS, "-1");
            var bal_drDup = dtt.Where(drDup => drDup.FullCNoteNo.ToUpper() == fullCNoteNo.ToUpper() && drDup.ODDId != int.Parse(oddId)).ToList();
            if (bal_drDup.Count > 0)
            {
                return "{\"Status\":\"0\",\"Error\":\"Duplicate CNote Not Allowed.\"}";
            }

            var inODDid = objOutFD.InsertUpdateOutForDeliveryDetails(int.Parse(oddId), int.Parse(odId), int.Parse(originId), int.Parse(pId), prefix
                                    , cNoteNo, fullCNoteNo, masterCNoteNo, int.Parse(weightKgs), int.Parse(weightGms), int.Parse(noOfPcs)
                                    , recName, otpMobileNo, remarks, int.Parse(userID));
            return "{\"Status\":\"1\",\"DRSDID\":\"" + inODDid.ToString() + "\"}";

        }
        /// <summary>
        /// Every argument except userID is a comma-separated list, and position i in each list
        /// belongs to the same run-sheet row. Rows with an empty id are skipped. isLastRec entries
        /// must parse as bool ("true"/"false"). The id list is echoed back as sent.
        /// </summary>
        public string updateRunSheet(string oddid, string delStatus, string actReceiverName, string recContactNo, string userID, string isLastRec, string fullCNoteNO)
        {

            OutForDelivery_BAL objOutFD = new OutForDelivery_BAL();
            for (int i = 0; i < oddid.Split(',').Length; i++)
            {
                if (oddid.Split(',')[i].Length != 0)
                {
                    objOutFD.updateRunSheet(int.Parse(oddid.Split(',')[i]), delStatus.Split(',')[i], actReceiverName.Split(',')[i]
                                                                            , recContactNo.Split(',')[i], int.Parse(userID), bool.Parse(isLastRec.Split(',')[i])
                                                                            , fullCNoteNO.Split(',')[i]);
                }
            }


            return "{\"Status\":\"1\",\"DRSDID\":\"" + oddid + "\"}";


        }
        public string InsertUpdateOGMOutwardMaster(string OGMMId, string outTypeId, string ogmNo, string outwardDate, string outModeId, string forwardedId
                                                    , string otc, string isPrime, string remarks, string userID, string stateId
                                                    , string totalWt, string totalPcs, string doxType, string cityCode, string cityName
                                                    , string roleId, string branchName, string branchId)
        {
            // Rejects an outward date later than today, or one whose distance from today is 3 days
            // or more. With today the 10th, the 8th passes (2 days) and the 7th returns Status
            // "-2".
            if ((Math.Abs(DateTime.Now.Date.Subtract(Convert.ToDateTime(outwardDate)).TotalDays) >= 3) || (Convert.ToDateTime(outwardDate).Date.Subtract(DateTime.Now.Date).TotalDays > 0))
            {
                return "{\"Status\":\"-2\",\"Error\":\"Invalid Date.\"}";
            }

            Outward_BAL objOGM = new Outward_BAL();
            string _ogmPrefix = "";
            // A new OGM number is built from a prefix: "D" when outTypeId is "document", otherwise
            // "P", preceded by cityCode or, when cityCode is empty, the first three characters of
            // cityName. Role "4" replaces all of this with the first three characters of
            // branchName followed by "H". Example: cityCode "AMD" for a parcel gives "AMDP".
            if (OGMMId == "0")
            {
                if (outTypeId.ToLower() == "document")
                {
                    _ogmPrefix = "D";

                }
                else
                {
                    _ogmPrefix = "P";
                }
                if (cityCode.Length > 0)
                {
                    _ogmPrefix = cityCode + _ogmPrefix;

                }
                else
                {
                    _ogmPrefix = cityName.Substring(0, 3) + _ogmPrefix;
                }
                if (roleId == "4")
                {
                    _ogmPrefix = branchName.Substring(0, 3) + "H";

                }

                // Finds the highest existing number for the uppercase prefix in this branch and
                // adds one, padded to four digits: "AMDP0041" becomes "AMDP0042", and with no
                // earlier number the result is "AMDP0001".
                var dt = objOGM.selMaxOGMCode(_ogmPrefix.ToUpper() + "%", int.Parse(branchId));
                if (dt.Count == 0)
                {

                    ogmNo = _ogmPrefix +
                        "0001";
                }
                else
                {
                    ogmNo = _ogmPrefix + (int.Parse(dt[0].OGMNo.Replace(_ogmPrefix, "")) + 1).ToString("0000");
                }
            }

            // Total weight is divided by 1000 before saving, so "2500" is stored as 2.5. isPrime
            // is true only for "1".
            var ogmId = objOGM.InsertUpdateOGMOutwardMaster(int.Parse(OGMMId), outTypeId
                                                    , ogmNo, Convert.ToDateTime(outwardDate)
                                                    , outModeId, int.Parse(forwardedId)
                                                    , otc, isPrime == "1"
                                                    , remarks, int.Parse(userID), int.Parse(stateId)
                                                    , decimal.Parse(totalWt) / 1000, int.Parse(totalPcs), doxType);

            return "{\"Status\":\"1\",\"OGMMID\":\"" + ogmId.ToString() + "\"}";


        }

        public string UpdateOGMOutwardIsConfirm(string OgmId, string IsConfirm)
        {
            Outward_BAL objOGM = new Outward_BAL();
            // IsConfirm is true only for "1"; any other text saves false. The id is echoed back.
            objOGM.UpdateOGMOutwardIsConfirm(int.Parse(OgmId), IsConfirm == "1");


            return "{\"Status\":\"1\",\"OGMMID\":\"" + OgmId + "\"}";

        }
        public string OgmOutwardPrint(string OgmId)
        {

            // Print rows for the outward are returned under OGMCNotes.
            List<USP_RPT_OGMOutwardPrint_Result> dt = new Outward_BAL().printOGMOutwardReceipt(int.Parse(OgmId));
            if (dt.Count > 0)
            {

                var json = Newtonsoft.Json.JsonConvert.SerializeObject(dt);
                json = "{\"Status\":\"1\", \"OGMCNotes\" : " + json + "}";
                return json;
            }
            else
                return "{\"Status\":\"0\",\"Error\":\"Data Not Found.\"}";
        }
        public string UpdateOGMOutwardWTPcs(string OgmId, string TotWt, string TotPcs, string UserId)
        {
            Outward_BAL objOGM = new Outward_BAL();
            // Weight is divided by 1000, the same scaling the master save applies.
            objOGM.UpdateOGMOutwardWTPcs(long.Parse(OgmId), decimal.Parse(TotWt) / 1000, int.Parse(TotPcs), int.Parse(UserId));
            return "{\"Status\":\"1\",\"OGMMID\":\"" + OgmId + "\"}";


        }
        public string GetOGMOutwardDetailByCNote(string FullCNoteNo)
        {


            // Returns the outward detail rows found for one full C.Note under OGMCNotes.
            List<USP_CHK_OGMOutwardDetails_Result> dt = new Outward_BAL().checkOGMOutwardDetails(FullCNoteNo);
            if (dt.Count > 0)
            {

                var json = Newtonsoft.Json.JsonConvert.SerializeObject(dt);
                json = "{\"Status\":\"1\", \"OGMCNotes\" : " + json + "}";
                return json;
            }
            else
                return "{\"Status\":\"0\",\"Error\":\"Data Not Found.\"}";
        }
                public string UpdateLocalOutwardWTPcs(string LOMId, string TotWt, string TotPcs, string UserId)
        {
            Outward_BAL objOGM = new Outward_BAL();
            // Unlike the OGM weight update, TotWt is parsed as an integer and passed unscaled, so
            // text with a decimal point fails int.Parse.
            objOGM.UpdateLocalOutwardWTPcs(long.Parse(LOMId), int.Parse(TotWt), int.Parse(TotPcs), int.Parse(UserId));
            return "{\"Status\":\"1\",\"LOMID\":\"" + LOMId + "\"}";


        }
        public string DeleteOgmOutwardCNote(string OgmDId, string OGMId)
        {
            Outward_BAL objOGM = new Outward_BAL();
            // Success is reported in the Error field, the same key used for failure messages
            // elsewhere.
            objOGM.DelOgmOutwardCNote(long.Parse(OgmDId), long.Parse(OGMId));
            return "{\"Status\":\"1\",\"Error\":\"CNote deleted successfully.\"}";


        }
        public string getLastBagUsed(string branchId)
        {
            Outward_BAL objOGM = new Outward_BAL();
            // Returns the branch's last used bag number, or Status "0" with an empty BagNo when
            // there is none.
            var dt = objOGM.selMaxOGMOutwardBagNo(int.Parse(branchId));

            if (dt.Count > 0)
            {
                return "{\"Status\":\"1\",\"BagNo\":\"" + dt[0].LastBagNo + "\"}";
            }
            else
                return "{\"Status\":\"0\",\"BagNo\":\"\"}";


        }
        /// <summary>
        /// Computes the next OGM number with the same prefix and increment rule as the new-record
        /// path of InsertUpdateOGMOutwardMaster. The number is computed only, not reserved, so a
        /// later save recomputes it.
        /// </summary>
        public string getMaxOGMNo(string outTypeId, string cityCode, string cityName, string branchId, string branchName, string roleId)
        {
            string _ogmPrefix = "";
            string ogmNo = "";
            if (outTypeId.ToLower() == "document")
            {
                _ogmPrefix = "D";

            }
            else
            {
                _ogmPrefix = "P";
            }
            if (cityCode.Length > 0)
            {
                _ogmPrefix = cityCode + _ogmPrefix;

            }
            else
            {
                _ogmPrefix = cityName.Substring(0, 3) + _ogmPrefix;
            }
            if (roleId == "4")
            {
                _ogmPrefix = branchName.Substring(0, 3) + "H";

            }

            Outward_BAL objOGM = new Outward_BAL();
            var dt = objOGM.selMaxOGMCode(_ogmPrefix.ToUpper() + "%", int.Parse(branchId));
            if (dt.Count == 0)
            {

                ogmNo = _ogmPrefix +
                    "0001";

                return "{\"Status\":\"1\",\"OgmNo\":\"" + ogmNo + "\"}";
            }
            else
            {
                ogmNo = _ogmPrefix + (int.Parse(dt[0].OGMNo.Replace(_ogmPrefix, "")) + 1).ToString("0000");
                return "{\"Status\":\"1\",\"OgmNo\":\"" + ogmNo + "\"}";
            }


        }
       
    }
}
