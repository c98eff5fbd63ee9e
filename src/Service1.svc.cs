/*
 * Exposes service operations that each return a hand-built JSON string with a "Status" field: user
 * login with branch, city and expiry details, runsheet (DRS) lookup and file logging, and creating
 * or updating a booking with its per-piece details. Every call creates its own BAL objects, so no
 * state is shared between calls. The booking save and update operations run their duplicate checks
 * first and stop at the first failure. Only then do they write the master booking, reload it by
 * C.Note to get its BookingId, and save one detail row per piece. Numeric inputs arrive as strings
 * and go through int.Parse, which throws on text that is empty or not numeric.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.IO;
using mCourier_BAL;
using mCourier_DAL;
using System.Net.Mail;
using Newtonsoft.Json;
using System.Data;

namespace mCourier_WCF
{
    public partial class Service1 : IService1
    {
        public string GetData(int value)
        {
            return string.Format("You entered: {0}", value);
        }

        /// <summary>
        /// Changes and returns the same instance it receives. "Suffix" is appended only when
        /// BoolValue is true, so each call with BoolValue true appends it again.
        /// </summary>
        public CompositeType GetDataUsingDataContract(CompositeType composite)
        {
            if (composite == null)
            {
                throw new ArgumentNullException("composite");
            }
            if (composite.BoolValue)
            {
                composite.StringValue += "Suffix";
            }
            return composite;
        }

        public string userLogin(string userName)
        {
            UserMaster_BAL UMBAL = new UserMaster_BAL();
            List<findUserLogin_Result> retVal = UMBAL.userLogin(userName).ToList();
            var cityId = "0";
            string cityCode = "";
            string cityName = "";
            string dbId = "0";
            string branchName = "";
            // A user with no matching login rows falls through to the "Invalid Username." reply.
            // The defaults above ("0" and empty) are what users skipped by the role check below
            // get in the reply.
            if (retVal.Count > 0)
            {
                BranchMaster_BAL BMBAL = new BranchMaster_BAL();
                // Only roles other than 2, 7, 8 and 9 get the branch, expiry, city and
                // delivery-boy lookups. All data is read from the first login row only.
                if (retVal[0].RoleID != 2 && retVal[0].RoleID != 7 && retVal[0].RoleID != 8 && retVal[0].RoleID != 9)
                {
                    var bRes = BMBAL.GET_Branch(retVal[0].DocId.Value, 0, 0, 0, 0, 0);
                    if (bRes.Count > 0)
                    {
                        branchName = bRes[0].BranchName;
                        if (bRes[0].ReNewDate != null)
                        {
                            // The subtraction is zero when the renewal date is today, so a branch
                            // counts as expired on its renewal day as well as after it.
                            if (bRes[0].ReNewDate.Value.Subtract(DateTime.Now.Date).TotalDays <= 0)
                            {
                                return "{\"Status\":\"0\",\"Error\":\"Software Expired. Please contact administrator.\"}";
                            }
                        }
                        else
                        {
                            // With no renewal date, today's date is compared as a yyyyMMdd number
                            // against a fixed cutoff.
                            if (long.Parse(DateTime.Now.ToString("yyyyMMdd")) >= 20230505)
                            {
                                return "{\"Status\":\"0\",\"Error\":\"Software Expired. Please contact administrator.\"}";
                            }
                        }
                        CityMaster_BAL CMBAL = new CityMaster_BAL();
                        var cityRes = CMBAL.findCity(bRes[0].CityId.Value);
                        if (cityRes.Count > 0)
                        {
                            cityId = cityRes[0].CityId.ToString();
                            cityCode = cityRes[0].CityCode;
                            cityName = cityRes[0].CityName;
                        }
                        // When the login name differs from the branch's own user name (ignoring
                        // case), the user is looked up among the branch's delivery boys by
                        // matching MobileNo to the user's CUG. The first match supplies DBId.
                        if (bRes[0].UserName.ToLower() != retVal[0].U_Name.ToLower())
                        {
                            DeliveryBoyMaster_BAL DBBAL = new DeliveryBoyMaster_BAL();
                            var dbRes = DBBAL.GET_DeliveryBoy(0, retVal[0].DocId.Value);
                            dbRes = dbRes.Where(d => d.MobileNo == retVal[0].CUG).ToList();
                            if (dbRes.Count > 0)
                            {
                                dbId = dbRes[0].DBId.ToString();
                            }
                        }
                    }
                }
                string strJSON = JsonConvert.SerializeObject(retVal);
                // The city and branch names go through JsonConvert.ToString, which adds the quotes
                // and escapes. City, CityCode and DBId are placed raw between literal quotes.
                strJSON = "{\"Status\":\"1\",\"City\":\"" + cityId + "\",\"CityCode\":\"" + cityCode + "\",\"CityName\":" + JsonConvert.ToString(cityName) + ",\"DBId\":\"" + dbId + "\",\"BranchName\":" + JsonConvert.ToString(branchName) + ",\"Users\" : " + strJSON + "}";
                return strJSON;
            }
            return "{\"Status\":\"0\",\"Error\":\"Invalid Username.\"}";
        }

        public string selOutforDelivery(string drsNo, string branchId)
        {
            OutForDelivery_BAL OFDBAL = new OutForDelivery_BAL();
            var retVal = OFDBAL.SEL_OutforDelivery(int.Parse(branchId), "", "", "", "", drsNo, 0, 0);
            if (retVal.Count > 0)
            {
                // Only the first DRS row is checked. An existing uploaded file is reported (Status
                // 2) before the update flag is tested (Status 3), so an uploaded but un-updated
                // runsheet reports 2.
                var rsLogRes = OFDBAL.selRunsheetFiles(retVal[0].ODID);
                if (rsLogRes.Count > 0)
                {
                    return "{\"Status\":\"2\",\"Error\":\"File is Already Uploaded.\"}";
                }
                if (retVal[0].IsDRSUpdate == false)
                {
                    return "{\"Status\":\"3\",\"Error\":\"Please Update Runsheet First.\"}";
                }
                string strJSON = JsonConvert.SerializeObject(retVal);
                strJSON = "{\"Status\":\"1\", \"DRS\" : " + strJSON + "}";
                return strJSON;
            }
            return "{\"Status\":\"0\",\"Error\":\"Invalid DRS.\"}";
        }

        public string saveRunsheetFiles(string odid, string pageNo, string fileName, string userID)
        {
            OutForDelivery_BAL OFDBAL = new OutForDelivery_BAL();
            // Passes 0 as the first id. The reply is "ok" whenever the parse and the call do not
            // throw.
            OFDBAL.saveRunsheetFiles(0, int.Parse(odid), int.Parse(pageNo), fileName, int.Parse(userID));
            return "ok";
        }

        public string saveBooking(string productId, string prefix, string fullCNoteNO, string cNoteNo, string branchId, string bookingMode, string typeId, string refNo, string stateId, string wtKgs, string wtGrm, string chWt, string pcs, string destination, string clientId, string SBBranchId, string consignorName, string consigneeName, string remarks, string userId, string bookingImage)
        {
            // Rejects every request without reading any argument.
            return "{\"Status\":\"0\",\"Error\":\"Please use latest APK for Booking.\"}";
        }

        public string saveMultiBooking(string productId, string prefix, string fullCNoteNO, string cNoteNo, string branchId, string bookingMode, string typeId, string refNo, string stateId, string wtKgs, string wtGrm, string chWt, string pcs, string destination, string clientId, string SBBranchId, string consignorName, string consigneeName, string remarks, string userId, string bookingImage, string multiPCSNo, string multiPCSWtKg, string multiPCSWtGrm)
        {
            Booking_BAL BBAL = new Booking_BAL();
            CNoteMaster_BAL CNMBAL = new CNoteMaster_BAL();

            // The same number is passed as both ends of the range, so the check covers just this
            // one C.Note. The checks that follow run in order: blocked series, incoming stock,
            // branch allotment, duplicate C.Note, duplicate Ref. No., then duplicate piece
            // numbers.
            var blockRes = CNMBAL.CHK_BlockSeries("", cNoteNo.ToNumber(), cNoteNo.ToNumber());
            if (blockRes.Count > 0)
            {
                return "{\"Status\":\"0\",\"Error\":\"Blocked C.Note.\"}";
            }
            var incomingRes = CNMBAL.CHK_CNoteIncoming("", cNoteNo.ToNumber(), cNoteNo.ToNumber(), true);
            if (incomingRes.Count > 0)
            {
                var allotRes = CNMBAL.CHK_CNoteAlloteBranch("", cNoteNo.ToNumber(), cNoteNo.ToNumber());
                if (allotRes.Count == 0)
                {
                    return "{\"Status\":\"0\",\"Error\":\"Invalid CNote Number. Not alloted to Branch from RO/Admin.\"}";
                }
            }
            else
            {
                return "{\"Status\":\"0\",\"Error\":\"Invalid CNote Number.\"}";
            }

            var Res_2 = BBAL.getBookingByCNoteNo(fullCNoteNO);
            if (Res_2.Count > 0)
            {
                return "{\"Status\":\"0\",\"Error\":\"Duplicate C.Note Booking.\"}";
            }

            if (refNo.Trim().Length > 0)
            {
                var resRefNo = BBAL.selBookingMasterByRefNo(refNo.Trim());
                if (resRefNo.Count > 0)
                {
                    return "{\"Status\":\"0\",\"Error\":\"Duplicate Ref. No. Booking.\"}";
                }
            }

            // Piece numbers, kilogram weights and gram weights are parallel comma lists matched by
            // position. Blank piece entries are skipped, but they still use up a position.
            string[] tMultiPCSNo = multiPCSNo.Split(',');
            foreach (var item in tMultiPCSNo)
            {
                if (item.Trim().Length > 0)
                {
                    var resMultiPCS = BBAL.selBookingDetailsByCNote(item).Where(d => d.BookingId > 0).ToList();
                    if (resMultiPCS.Count > 0)
                    {
                        return "{\"Status\":\"0\",\"Error\":\"Duplicate PCS C.Note Booking.\"}";
                    }
                }
            }

            // Ensures a decimal part so the split below has index 1. "2" becomes "2.0", whose
            // grams are "0" padded to "000", giving 0. "2.5" gives 500, and "2.1234" is cut to
            // "123".
            if (!chWt.Contains("."))
            {
                chWt = chWt + ".0";
            }

            // A new booking is written with id -1 and the current time. When SBBranchId is above
            // 0, it becomes the booking branch and branchId moves to the later parameter;
            // otherwise branchId is used and that parameter is 0.
            var res = BBAL.InsertUpdateBooking(-1, "", DateTime.Now, int.Parse(productId), prefix, prefix.ToUpper() + fullCNoteNO.ToNumber(), cNoteNo.ToNumber(), 
                int.Parse(clientId), int.Parse(SBBranchId) > 0 ? int.Parse(SBBranchId) : int.Parse(branchId), bookingMode,
                typeId, bookingImage, "NO", "", consignorName, "", "", "", consigneeName, "", "", destination.Length > 0 ? int.Parse(destination) : 0, wtKgs.Length > 0 ? int.Parse(wtKgs) : 0, wtGrm.Length > 0 ? int.Parse(wtGrm) : 0, pcs.Length > 0 ? int.Parse(pcs) : 1,
                false, "", 0, "", 0, 0, 0, 0, remarks, int.Parse(userId), int.Parse(stateId), "", int.Parse(chWt.Split('.')[0]), int.Parse(chWt.Split('.')[1].PadRight(3, '0').Substring(0, 3)), "Fast Booking APK", refNo, 18, int.Parse(SBBranchId) > 0 ? int.Parse(branchId) : 0, 0, 0, "", 0, "");
            if (res == true)
            {
                // The booking is reloaded by prefix and C.Note to obtain its BookingId for the
                // detail rows. If nothing is found, the details are skipped, yet success is still
                // returned.
                var bookRes = BBAL.getBookingByCNoteNo(prefix.ToUpper() + cNoteNo.ToNumber());
                if (bookRes.Count > 0)
                {
                    int incl = 0;
                    foreach (var item in tMultiPCSNo)
                    {
                        if (item.Trim().Length > 0)
                        {
                            // The decimal weight joins kilograms with grams padded to three
                            // digits. For example, kg "3" and grams "50" give 3.050. The weight
                            // lists need an entry at every position used, or indexing throws.
                            BBAL.saveBookingDetails(0, bookRes[0].BookingId, item, int.Parse(multiPCSWtKg.Split(',')[incl]), int.Parse(multiPCSWtGrm.Split(',')[incl]), bookRes[0].BookingId.ToString(),
                                decimal.Parse(multiPCSWtKg.Split(',')[incl] + "." + int.Parse(multiPCSWtGrm.Split(',')[incl]).ToString("000")));
                        }
                        // Increments for blank entries too, keeping positions aligned. For "A,,B"
                        // with kg "1,2,3", piece B takes weight 3.
                        incl = incl + 1;
                    }
                }
                return "{\"Status\":\"1\",\"Error\":\"Booking save successfully.\"}";
            }
            return "{\"Status\":\"0\",\"Error\":\"Booking not saved.\"}";
        }

        public string updateMultiBooking(string bookingId, string productId, string prefix, string fullCNoteNO, string cNoteNo, string branchId, string bookingMode, string typeId, string refNo, string stateId, string wtKgs, string wtGrm, string chWt, string pcs, string destination, string clientId, string SBBranchId, string consignorName, string consigneeName, string remarks, string userId, string bookingImage, string multiPCSNo, string multiPCSWtKg, string multiPCSWtGrm, string multiPCSBDId)
        {
            Booking_BAL BBAL = new Booking_BAL();

            if (refNo.Trim().Length > 0)
            {
                // Unlike a new save, the duplicate checks ignore rows belonging to the booking
                // being updated. bookingId is re-parsed for each row compared.
                var resRefNo = BBAL.selBookingMasterByRefNo(refNo.Trim()).Where(d => d.BookingId != int.Parse(bookingId)).ToList();
                if (resRefNo.Count > 0)
                {
                    return "{\"Status\":\"0\",\"Error\":\"Duplicate Ref. No. Booking.\"}";
                }
            }
            string[] tMultiPCSNo = multiPCSNo.Split(',');
            foreach (var item in tMultiPCSNo)
            {
                if (item.Trim().Length > 0)
                {
                    var resMultiPCS = BBAL.selBookingDetailsByCNote(item).Where(d => d.BookingId > 0 && d.BookingId != int.Parse(bookingId)).ToList();
                    if (resMultiPCS.Count > 0)
                    {
                        return "{\"Status\":\"0\",\"Error\":\"Duplicate PCS C.Note Booking.\"}";
                    }
                }
            }
            if (!chWt.Contains("."))
            {
                chWt = chWt + ".0";
            }

            // Keeps the stored booking date when the booking exists. Otherwise the current time is
            // written.
            var bRes = BBAL.GET_BookingMaster(int.Parse(bookingId), 0, 0, "", "", 0, "", 0, "");
            DateTime dt = DateTime.Now;
            if (bRes.Count > 0)
            {
                dt = bRes[0].BookingDate.Value;
            }

            // Same argument layout as the new-booking save, except that the id is the existing
            // bookingId and the date is the kept date.
            var res = BBAL.InsertUpdateBooking(int.Parse(bookingId), "", dt, int.Parse(productId), prefix, prefix.ToUpper() + fullCNoteNO.ToNumber(), cNoteNo.ToNumber(),
                int.Parse(clientId), int.Parse(SBBranchId) > 0 ? int.Parse(SBBranchId) : int.Parse(branchId), bookingMode,
                typeId, bookingImage, "NO", "", consignorName, "", "", "", consigneeName, "", "", destination.Length > 0 ? int.Parse(destination) : 0, wtKgs.Length > 0 ? int.Parse(wtKgs) : 0, wtGrm.Length > 0 ? int.Parse(wtGrm) : 0, pcs.Length > 0 ? int.Parse(pcs) : 1,
                false, "", 0, "", 0, 0, 0, 0, remarks, int.Parse(userId), int.Parse(stateId), "", int.Parse(chWt.Split('.')[0]), int.Parse(chWt.Split('.')[1].PadRight(3, '0').Substring(0, 3)), "Fast Booking APK", refNo, 18, int.Parse(SBBranchId) > 0 ? int.Parse(branchId) : 0, 0, 0, "", 0, "");

            if (res == true)
            {
                var bookRes = BBAL.getBookingByCNoteNo(prefix.ToUpper() + cNoteNo.ToNumber());
                if (bookRes.Count > 0)
                {
                    int incl = 0;
                    foreach (var item in tMultiPCSNo)
                    {
                        if (item.Trim().Length > 0)
                        {
                            // multiPCSBDId supplies each detail row's own id at the same position
                            // as its piece number and weights, so it must have as many entries.
                            BBAL.saveBookingDetails(int.Parse(multiPCSBDId.Split(',')[incl]), bookRes[0].BookingId, item, int.Parse(multiPCSWtKg.Split(',')[incl]), int.Parse(multiPCSWtGrm.Split(',')[incl]), bookRes[0].BookingId.ToString(),
                                decimal.Parse(multiPCSWtKg.Split(',')[incl] + "." + int.Parse(multiPCSWtGrm.Split(',')[incl]).ToString("000")));
                        }
                        incl = incl + 1;
                    }
                }
                return "{\"Status\":\"1\",\"Error\":\"Booking save successfully.\"}";
            }
            return "{\"Status\":\"0\",\"Error\":\"Booking not saved.\"}";
        }

        public string saveBookingWithPincode(string productId, string prefix, string fullCNoteNO, string cNoteNo, string branchId, string bookingMode, string typeId, string refNo, string stateId, string wtKgs, string wtGrm, string chWt, string pcs, string destination, string clientId, string SBBranchId, string consignorName, string consigneeName, string remarks, string userId, string bookingImage, string bookingType, string pincode, string areaId, string bookingAmount, string gstAmount, string netAmount, string consignorMobile, string consignorAddress, string consigneeMobile, string consigneeAddress)
        {
            // Rejects every request without reading any argument, like the plain booking save.
            return "{\"Status\":\"0\",\"Error\":\"Please use latest APK for Booking.\"}";
        }
    }
}
