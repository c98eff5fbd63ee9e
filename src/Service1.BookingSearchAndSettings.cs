/*
 * Implements the booking-by-note, booking-by-date, area and settings lookups of the service, plus
 * a daily file error logger. Each lookup calls a BAL class, may narrow the list in memory with
 * LINQ, and wraps JsonConvert's output in a JSON envelope built by string concatenation. The
 * envelope holds Status "1" and the rows under a named key when rows remain, or Status "0" and an
 * error message otherwise.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Web.Hosting;
using mCourier_BAL;
using mCourier_DAL;
using Newtonsoft.Json;

namespace mCourier_WCF
{
    public partial class Service1 : IService1
    {
        

     

        public string selBookingByCNote(string cNote, string branchId)
        {
            List<USP_GET_BookingByCNote_Result> _data = new Booking_BAL().getBookingByCNoteNo(cNote);
            // int.Parse runs inside the lambda, so a non-numeric branchId throws only when the
            // lookup returns at least one row. For example, with branchId "5", a row with BranchId
            // 5 and SBBranchId 9 is kept, and so is a row with BranchId 3 and SBBranchId 5.
            _data = _data.Where(d => d.BranchId == int.Parse(branchId) || d.SBBranchId == int.Parse(branchId)).ToList();

            if (_data.Count > 0)
            {
                string serializeObject = JsonConvert.SerializeObject(_data);
                // The serialized list is spliced in as raw JSON, so BookingData is an array rather
                // than a quoted string.
                serializeObject = "{\"Status\":\"1\", \"BookingData\" : " + serializeObject + "}";
                return serializeObject;
            }
            else
                return "{\"Status\":\"0\",\"Error\":\"Invalid CNote.\"}";
        }

        public string selBookingByCNoteWithMulti(string cNote, string branchId, string roleId)
        {
            List<USP_GET_BookingByCNoteWithDetail_Result> _data = new Booking_BAL().getBookingByCNoteNoWithMulti(cNote);

            // Roles 2, 8 and 9 enter this block but change nothing. For role 7, branchId is
            // compared against ClientID instead of a branch.
            if (roleId == "2" || roleId == "7" || roleId == "8" || roleId == "9")
            {
                if (roleId == "7")
                    _data = _data.Where(d => d.ClientID == int.Parse(branchId)).ToList();
            }
            if (_data.Count > 0)
            {
                string serializeObject = JsonConvert.SerializeObject(_data);
                serializeObject = "{\"Status\":\"1\", \"BookingData\" : " + serializeObject + "}";
                return serializeObject;
            }
            else
                return "{\"Status\":\"0\",\"Error\":\"Invalid CNote.\"}";
        }

        public string selBookingByDate(string BDate, string branchId, int clientId, string TypeId, string UserId)
        {
            Booking_BAL _book_bal = new Booking_BAL();

            if (clientId > 0)
            {
                // A positive clientId clears the user filter. Otherwise UserId must be numeric, or
                // int.Parse throws.
                UserId = "0";
            }

            // Passing BDate as both the from and to date limits results to that single day.
            var _data = _book_bal.GET_BookingMaster(0, 0, 0, BDate, BDate, clientId, "", int.Parse(UserId), "");

            // An empty TypeId skips the type filter and keeps every type.
            if (TypeId.Length > 0)
            {
                _data = _data.Where(d => d.TypeId == TypeId).ToList();
            }

            if (_data.Count > 0)
            {
                string serializeObject = JsonConvert.SerializeObject(_data);
                serializeObject = "{\"Status\":\"1\", \"BookingData\" : " + serializeObject + "}";
                return serializeObject;
            }
            else
                return "{\"Status\":\"0\",\"Error\":\"Something went wrong.\"}";
        }

      
        /// <summary>
        /// Appends each message to one file per day, LogFile_yyyyMMdd.txt, in an ErrorLog folder
        /// under the application base directory, creating the folder if it does not exist. The
        /// empty catch means a logging failure is never seen by the caller.
        /// </summary>
        public void WriteErrorLog(string Message)
        {
            try
            {
                string path = AppDomain.CurrentDomain.BaseDirectory + "\\ErrorLog";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                using (StreamWriter sw = new StreamWriter(path + "\\LogFile_" + DateTime.Now.ToString("yyyyMMdd") + ".txt", true))
                {
                    sw.WriteLine(DateTime.Now.ToString() + " : " + Message);
                    sw.Flush();
                    sw.Close();
                }
            }
            catch { }
        }

        public string selArea(string cityId, string pinCode)
        {
            // Loads all areas of the city through GET_Area with zeros for its first two arguments;
            // a non-numeric cityId throws before any filtering.
            List<USP_GET_AreaMaster_Result> _area_data = new AreaMaster_BAL().GET_Area(0, 0, int.Parse(cityId));

            if (pinCode.Length > 0)
            {
                _area_data = _area_data.Where(d => d.PinCode == pinCode).ToList();
            }

            if (_area_data.Count > 0)
            {
                string serializeObject = JsonConvert.SerializeObject(_area_data);
                serializeObject = "{\"Status\":\"1\", \"Areas\" : " + serializeObject + "}";
                return serializeObject;
            }
            else
                return "{\"Status\":\"0\",\"Error\":\"No Area found.\"}";
        }

        /// <summary>
        /// Returns whatever Settings_BAL gives for sCode, and Status "0" when that list is empty.
        /// </summary>
        public string selSettings(string sCode)
        {
            List<USP_SEL_Settings_Result> _data = new Settings_BAL().selSettings(sCode);

            if (_data.Count > 0)
            {
                string serializeObject = JsonConvert.SerializeObject(_data);
                serializeObject = "{\"Status\":\"1\", \"Settings\" : " + serializeObject + "}";
                return serializeObject;
            }
            else
                return "{\"Status\":\"0\",\"Error\":\"Invalid Setting Code.\"}";
        }
    }
}
