/*
 * Validates one booking with several piece C.Notes and, if every check passes, saves the booking
 * and a detail row for each piece. The reply is a hand-built JSON string with Status "1" on
 * success, or Status "0" and an Error message from the first check that fails. Checks run in a
 * fixed order: the C.Note series and its allotment first, then branch and client eligibility for
 * "Booking" type, then duplicate C.Note, Ref. No. and piece numbers. For cash mode the entered
 * amount is then checked against quotation rates. Only after all of these pass is the booking
 * inserted and its pieces attached by BookingId.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using mCourier_BAL;
using mCourier_DAL;
using System.Data;
using System.Web;

namespace mCourier_WCF
{
    public partial class Service1 : IService1
    {
        /// <summary>
        /// All inputs arrive as strings. Numeric ones such as branchId, clientId, userId, stateId,
        /// productId, SBBranchId and areaId go through int.Parse, so a blank or non-numeric value
        /// throws instead of returning a Status "0" reply.
        /// </summary>
        public string saveMultiBookingWithPincode(string productId, string prefix, string fullCNoteNO, string cNoteNo, string branchId, string bookingMode, string typeId, string refNo, string stateId, string wtKgs, string wtGrm, string chWt, string pcs, string destination, string clientId,
            string SBBranchId, string consignorName, string consigneeName, string remarks, string userId, string bookingImage, string bookingType, string pincode, string areaId, string bookingAmount, string gstAmount, string netAmount
            , string consignorMobile, string consignorAddress, string consigneeMobile, string consigneeAddress, string multiPCSNo, string multiPCSWtKg, string multiPCSWtGrm)
        {
            Booking_BAL _objBookBal = new Booking_BAL();
            CNoteMaster_BAL _objCNBal = new CNoteMaster_BAL();
            decimal _orgAmt = 0, _orgigst = 0, _orgNet = 0;
            // TryParse leaves 0 when the text cannot be parsed, so a blank amount is stored as
            // zero and fails the cash minimum checks further down.
            decimal.TryParse(bookingAmount, out _orgAmt);
            decimal.TryParse(gstAmount, out _orgigst);
            decimal.TryParse(netAmount, out _orgNet);
            // The same number is passed as both start and end of the range, so each series check
            // tests exactly one C.Note.
            if (_objCNBal.CHK_BlockSeries("", cNoteNo.ToNumber(), cNoteNo.ToNumber()).Count > 0)
            {
                return "{\"Status\":\"0\",\"Error\":\"Blocked C.Note.\"}";
            }
            // The C.Note must be found as incoming and must also be allotted to a branch; failing
            // either gives a different error.
            if (_objCNBal.CHK_CNoteIncoming("", cNoteNo.ToNumber(), cNoteNo.ToNumber(), true).Count > 0)
            {
                if (_objCNBal.CHK_CNoteAlloteBranch("", cNoteNo.ToNumber(), cNoteNo.ToNumber()).Count == 0)
                {
                    return "{\"Status\":\"0\",\"Error\":\"Invalid CNote Number. Not alloted to Branch from RO/Admin.\"}";
                }
            }
            else
            {
                return "{\"Status\":\"0\",\"Error\":\"Invalid CNote Number.\"}";
            }

            // iscash is set only inside the "Booking" branch below. It later rejects any non-cash
            // mode for a C.Note whose allotment carries a cash payment mode.
            bool iscash = false;
            if (bookingType == "Booking")
            {
                int _bid = 0;
                try
                {
                    // _bid starts as the allotted branch. It is replaced by the ClientId of the
                    // first non-Party allotment when no Party allotment exists. Any exception here
                    // is swallowed, leaving _bid and iscash as they were when the failure
                    // happened.
                    var dt1 = _objCNBal.CHK_CNoteAlloteBranch("", cNoteNo.ToNumber(), cNoteNo.ToNumber());
                    if (dt1.Count > 0)
                    {
                        _bid = dt1[0].BranchId.Value;
                    }
                    var dt2 = _objCNBal.CHK_CNoteAlloteParty("", cNoteNo.ToNumber(), cNoteNo.ToNumber());
                    if (dt2.Where(d => d.AlloteType == "Party").ToList().Count <= 0)
                    {
                        var dt3 = dt2.Where(d => d.AlloteType != "Party").ToList();
                        if (dt3.Count > 0)
                        {
                            _bid = dt3[0].ClientId.Value;
                            if (dt3[0].PaymentMode.ToLower() == "cash")
                            {
                                iscash = true;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                //we have to valid client as well as branch
                if (clientId != "0")
                {
                    // A client is eligible when its BranchID is the booking branch, 0 or null. The
                    // requested clientId must be among those clients.
                    if (new ClientMaster_BAL().GET_Client(0, 0).Where(d => d.BranchID == int.Parse(branchId) || d.BranchID == 0 || d.BranchID == null).ToList().Where(d => d.ClientID == int.Parse(clientId)).ToList().Count == 0)
                    {
                        return "{\"Status\":\"0\",\"Error\":\"You can not book this from Normal Booking.Plase use Fast Booking.\"}";
                    }
                }
                else
                {
                    // For client "0", eligibility depends on whether the branch found for _bid has
                    // a SubBranchId. If it does, the booking branch must appear in GET_SubBranch
                    // for that id. If not, the booking branch must equal _bid or appear in
                    // GET_SubBranch for _bid.
                    int subbranch = 0;
                    BranchMaster_BAL _objBrhBal = new BranchMaster_BAL();
                    var dtbr = _objBrhBal.GET_Branch(_bid, 0, 0, 0, 0, 0);
                    if (dtbr.Count > 0)
                    {
                        subbranch = dtbr[0].SubBranchId.Value;
                    }
                    if (subbranch > 0)
                    {
                        if (_objBrhBal.GET_SubBranch(subbranch, true).Where(d => d.BranchId == int.Parse(branchId)).ToList().Count == 0)
                        {
                            return "{\"Status\":\"0\",\"Error\":\"You can not book this from Normal Booking.Plase use Fast Booking..\"}";
                        }
                    }
                    else if (subbranch == 0)
                    {
                        // Example: with _bid 5 and branchId 7, the call is rejected only if 7 is
                        // missing from GET_SubBranch(5). With branchId 5 it always passes.
                        var _dtFind = _objBrhBal.GET_SubBranch(_bid, true).Where(d => d.BranchId == int.Parse(branchId)).ToList();
                        bool _fl = false;
                        if (_dtFind.Count == 0)
                        {
                            _fl = true;
                        }
                        if (_bid != int.Parse(branchId))
                        {
                            if (_fl)
                            {
                                return "{\"Status\":\"0\",\"Error\":\"You can not book this from Normal Booking.Plase use Fast Booking...\"}";
                            }
                        }
                    }
                }
            }

            // Duplicate checks run before any write: the full C.Note, the trimmed Ref. No. when
            // one is given, and then each piece C.Note.
            var dt = _objBookBal.getBookingByCNoteNo(fullCNoteNO);
            if (dt.Count > 0)
            {
                return "{\"Status\":\"0\",\"Error\":\"Duplicate C.Note Booking.\"}";
            }
            if (refNo.Trim().Length > 0)
            {
                if (_objBookBal.selBookingMasterByRefNo(refNo.Trim()).Count > 0)
                {
                    return "{\"Status\":\"0\",\"Error\":\"Duplicate Ref. No. Booking.\"}";
                }
            }
            // multiPCSNo is comma-separated and blank entries are skipped. A piece is a duplicate
            // when any detail row for it has a BookingId above zero. _m is reused when saving the
            // details.
            string[] _m = multiPCSNo.Split(',');
            foreach (string _p in _m)
            {
                if (_p.Trim().Length > 0)
                {
                    if (_objBookBal.selBookingDetailsByCNote(_p).Where(d => d.BookingId > 0).ToList().Count > 0)
                    {
                        return "{\"Status\":\"0\",\"Error\":\"Duplicate PCS C.Note Booking.\"}";
                    }
                }
            }
            // Adding ".0" guarantees that chWt.Split('.')[1] exists at insert time. For example
            // "5" becomes "5.0", and "5." already splits into "5" and an empty fraction.
            if (!chWt.Contains("."))
            {
                chWt = chWt + ".0";
            }
            // customerbranchid is the booking branch itself when it has no SubBranchId, otherwise
            // that SubBranchId. If the branch is not found, both it and fromstateid stay 0.
            int customerbranchid = 0;
            int fromstateid = 0;
            var dtb = new BranchMaster_BAL().GET_Branch(int.Parse(branchId), 0, 0, 0, 0, 0);
            if (dtb.Count > 0)
            {
                fromstateid = dtb[0].StateId.Value;
                if (dtb[0].SubBranchId.Value == 0)
                {
                    customerbranchid = int.Parse(branchId);
                }
                else
                {
                    customerbranchid = dtb[0].SubBranchId.Value;
                }
            }
            var _dtQ = new Quotation_BAL().getCashQuotation(customerbranchid, 0, typeId);
            // A non-cash mode is refused when the C.Note's allotment was flagged cash above.
            if (bookingImage.ToLower() != "cash")
            {
                if (iscash)
                {
                    return "{\"Status\":\"0\",\"Error\":\"Invalid booking mode.\"}";
                }
            }
            // The first pass keeps only CITY rows for the destination. The && stops int.Parse from
            // running on an empty destination.
            var _dtFilter = _dtQ.Where(d =>
            {
                switch (d.DestinationType)
                {
                    case "CITY":
                        return destination.Length > 0 && d.DestId == int.Parse(destination);
                    default:
                        return false;
                }
            }).ToList();

            // For cash bookings the lookup falls back in order: city rows, then STATE rows for the
            // destination city's state, then STATE rows with DestId -99. The last step applies
            // only when the destination state differs from the origin branch's state.
            // decimal.Parse(destination) throws if destination is empty here.
            if (bookingImage.ToLower() == "cash")
            {
                if (_dtFilter.Count == 0)
                {
                    var _objCityBal = new CityMaster_BAL();
                    var _dtSt = _objCityBal.findCity(decimal.Parse(destination));
                    if (_dtSt.Count > 0)
                    {
                        _dtFilter = _dtQ.Where(d =>
                        {
                            switch (d.DestinationType)
                            {
                                case "STATE":
                                    return d.DestId == _dtSt[0].StateId.Value;
                                default:
                                    return false;
                            }
                        }).ToList();
                        if (_dtFilter.Count == 0)
                        {
                            if (fromstateid != _dtSt[0].StateId.Value)
                            {
                                _dtFilter = _dtQ.Where(d =>
                                {
                                    switch (d.DestinationType)
                                    {
                                        case "STATE":
                                            return d.DestId == -99;
                                        default:
                                            return false;
                                    }
                                }).ToList();
                            }
                        }
                    }
                }

                // If no row matches at any level, no rate check is made and the booking proceeds.
                decimal rate = 0;
                decimal _originalAmount = 0;
                if (_dtFilter.Count > 0)
                {
                    // The first filtered row decides the method: a "Minimum" row requires the
                    // amount to be at least its Rate. Otherwise slab pricing applies, in grams or
                    // kilograms according to that row's RateType.
                    if (_dtFilter[0].QType == "Minimum")
                    {
                        if (_orgAmt < _dtFilter[0].Rate.Value)
                        {
                            return "{\"Status\":\"0\",\"Error\":\"Invalid Booking Amount. Minimum charges must be applied.\"}";
                        }
                    }
                    else
                    {
                        decimal _chWt = 0;
                        int _durationCount = 0;
                        decimal.TryParse(bookingAmount, out _originalAmount);
                        decimal.TryParse(chWt, out _chWt);
                        // GRAM rows hold weights in grams, so chWt is multiplied by 1000. Rows
                        // kept are those ending at or below the weight, plus the row containing
                        // it, ordered by StartWt.
                        if (_dtFilter[0].RateType == "GRAM")
                        {
                            _dtFilter = _dtFilter.Where(d => d.EndWt.Value <= _chWt * 1000 || (d.StartWt.Value <= _chWt * 1000 && d.EndWt.Value >= _chWt * 1000)).OrderBy(d => d.StartWt).ToList();
                            foreach (var _dr in _dtFilter)
                            {
                                var n = _dr.SlabWt ?? 0;
                                if (n > 0)
                                {
                                    if (_dr.EndWt >= (_chWt * 1000))
                                    {
                                        // Example: chWt 1.25 gives 1250 g. A 0-500 row with no
                                        // slab adds its Rate of 40. A 500-2000 row with slab 250
                                        // and rate 10 adds ceil((1250-500)/250)=3 times 10, which
                                        // is 30. The total rate is 70.
                                        _durationCount = (int)Math.Ceiling((_chWt * 1000 - _dr.StartWt.Value) / _dr.SlabWt.Value);
                                        rate = rate + (_dr.Rate.Value * _durationCount);
                                    }
                                    else
                                    {
                                        // A row that ends below the weight is charged for its full
                                        // span, for example ceil((500-0)/100) slabs for a 0-500
                                        // row with slab 100.
                                        _durationCount = (int)Math.Ceiling((_dr.EndWt.Value - _dr.StartWt.Value) / _dr.SlabWt.Value);
                                        rate = rate + (_dr.Rate.Value * _durationCount);
                                    }
                                }
                                else
                                {
                                    rate = rate + _dr.Rate.Value;
                                }
                            }
                        }
                        else
                        {
                            // Same slab logic as the GRAM branch, but rows and chWt are compared
                            // directly in kilograms.
                            _dtFilter = _dtFilter.Where(d => d.EndWt.Value <= _chWt || (d.StartWt.Value <= _chWt && d.EndWt.Value >= _chWt)).OrderBy(d => d.StartWt).ToList();
                            foreach (var _dr in _dtFilter)
                            {
                                var n = _dr.SlabWt ?? 0;
                                if (n > 0)
                                {
                                    if (_dr.EndWt >= (_chWt))
                                    {
                                        _durationCount = (int)Math.Ceiling((_chWt - _dr.StartWt.Value) / _dr.SlabWt.Value);
                                        rate = rate + (_dr.Rate.Value * _durationCount);
                                    }
                                    else
                                    {
                                        _durationCount = (int)Math.Ceiling((_dr.EndWt.Value - _dr.StartWt.Value) / _dr.SlabWt.Value);
                                        rate = rate + (_dr.Rate.Value * _durationCount);
                                    }
                                }
                                else
                                {
                                    rate = rate + _dr.Rate.Value;
                                }
                            }
                        }
                        // _originalAmount is a second parse of bookingAmount, so it equals
                        // _orgAmt. Any amount below the summed slab rate is rejected.
                        if (_originalAmount < rate)
                        {
                            return "{\"Status\":\"0\",\"Error\":\"Invalid Booking Amount. Minimum charges must be applied\"}";
                        }
                    }
                }
            }

            // The stored branch is SBBranchId when positive, else branchId; the booking branch is
            // then passed separately only in the SBBranchId case. Blank destination, kg and gram
            // values default to 0 and blank pcs to 1. chWt is split into whole units and a
            // three-digit fraction: "2.5" gives 2 and 500, and "2.1234" gives 2 and 123.
            if (_objBookBal.InsertUpdateBooking(-1, "", DateTime.Now, int.Parse(productId), prefix, prefix.ToUpper() + fullCNoteNO.ToNumber(), (cNoteNo.ToNumber()), int.Parse(clientId), (int.Parse(SBBranchId) > 0 ? int.Parse(SBBranchId) : int.Parse(branchId)), bookingMode, typeId, bookingImage, "NO", "", consignorName, consignorAddress, consignorMobile, "", consigneeName, consigneeAddress, consigneeMobile, (destination.Length > 0 ? int.Parse(destination) : 0), (wtKgs.Length > 0 ? int.Parse(wtKgs) : 0), (wtGrm.Length > 0 ? int.Parse(wtGrm) : 0), (pcs.Length > 0 ? int.Parse(pcs) : 1), false, "", 0, "", _orgAmt, 0, _orgigst, _orgNet, remarks, int.Parse(userId), int.Parse(stateId), "", int.Parse(chWt.Split('.')[0]), int.Parse(chWt.Split('.')[1].PadRight(3, '0').Substring(0, 3)), "Booking APK", refNo, 18M, (int.Parse(SBBranchId) > 0 ? int.Parse(branchId) : 0), 0, int.Parse(areaId), pincode, 0, ""))
            {
                // The booking is read back by prefix plus the cNoteNo number to get its BookingId
                // for the piece rows.
                var d = _objBookBal.getBookingByCNoteNo(prefix.ToUpper() + cNoteNo.ToNumber());
                if (d.Count > 0)
                {
                    // _cnt advances for every entry, blanks included, so kg and gram lists line up
                    // by position with multiPCSNo. For example "A,,B" with kg "1,0,2" gives B the
                    // kg value 2. A shorter weight list throws.
                    int _cnt = 0;
                    foreach (string _p in _m)
                    {
                        if (_p.Trim().Length > 0)
                        {
                            // The decimal weight joins kg and grams padded to three digits: kg "1"
                            // and grams "50" give 1.050.
                            _objBookBal.saveBookingDetails(0, d[0].BookingId, _p, int.Parse(multiPCSWtKg.Split(',')[_cnt]), int.Parse(multiPCSWtGrm.Split(',')[_cnt]), d[0].BookingId.ToString(), decimal.Parse(multiPCSWtKg.Split(',')[_cnt] + "." + int.Parse(multiPCSWtGrm.Split(',')[_cnt]).ToString("000")));
                        }
                        _cnt = _cnt + 1;
                    }
                }
                // Success is reported even if the read-back found no booking and no piece details
                // were saved.
                return "{\"Status\":\"1\",\"Error\":\"Booking save successfully.\"}";
            }
            else
            {
                return "{\"Status\":\"0\",\"Error\":\"Booking not saved.\"}";
            }
        }
    }
}
