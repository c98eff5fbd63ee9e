using System;
using System.Collections.Generic;
using mCourier_DAL;

namespace mCourier_BAL
{
    public class Booking_BAL
    {
        public List<USP_GET_BookingByCNote_Result> getBookingByCNoteNo(string fullCNoteNo)
        {
            return DB.Query<USP_GET_BookingByCNote_Result>(@"SELECT b.*, b.TypeId AS BookingTypeId, c.CityName FROM BookingMaster b
                LEFT JOIN CityMaster c ON c.CityId = b.Destination WHERE b.FullCNoteNo = @fullCNoteNo", new { fullCNoteNo });
        }

        public List<USP_GET_BookingByCNoteWithDetail_Result> getBookingByCNoteNoWithMulti(string cNote)
        {
            throw new NotImplementedException();
        }

        public List<selBookingMasterByRefNo_Result> selBookingMasterByRefNo(string refNo)
        {
            throw new NotImplementedException();
        }

        public List<USP_SEL_BookingDetailsByCNote_Result> selBookingDetailsByCNote(string pcsCNote)
        {
            throw new NotImplementedException();
        }

        public List<USP_SEL_BookingDetailsByCNote_MultiPcs_Result> selBookingDetailsByCNoteMultiPcs(string fullCNoteNo)
        {
            return DB.Query<USP_SEL_BookingDetailsByCNote_MultiPcs_Result>(@"SELECT d.BDId, d.BookingId, d.PCNote, d.WtKg, d.WtGrm, d.ChWt, b.BranchId, b.Destination,
                b.FullCNoteNo, b.TypeId AS BookingTypeId FROM BookingDetails d JOIN BookingMaster b ON b.BookingId = d.BookingId WHERE d.PCNote = @fullCNoteNo", new { fullCNoteNo });
        }

        public List<USP_SEL_Booking_Details_Result> selBookingDetails(int bdId, int bookingId)
        {
            return DB.Query<USP_SEL_Booking_Details_Result>("SELECT * FROM BookingDetails WHERE (@bdId = 0 OR BDId = @bdId) AND (@bookingId = 0 OR BookingId = @bookingId) ORDER BY BDId", new { bdId, bookingId });
        }

        public bool InsertUpdateBooking(int bookingId, string p2, DateTime bookingDate, int productId, string prefix, string fullCNoteNo,
            string cNoteNo, int clientId, int branchId, string bookingMode, string typeId,
            string bookingImage, string p13, string p14, string consignorName, string consignorAddress,
            string consignorMobile, string p18, string consigneeName, string consigneeAddress,
            string consigneeMobile, int destination, int wtKgs, int wtGrm, int pcs, bool p26,
            string p27, int p28, string p29, decimal bookingAmount, decimal p31, decimal gstAmount,
            decimal netAmount, string remarks, int userId, int stateId, string p37, int chWtKg,
            int chWtGrm, string source, string refNo, decimal gstPercent, int sbBranchId, int p44,
            int areaId, string pincode, int p47, string p48)
        {
            throw new NotImplementedException();
        }

        public void saveBookingDetails(int bdId, int bookingId, string pcsCNote, int wtKg, int wtGrm, string bookingIdText, decimal wt)
        {
            throw new NotImplementedException();
        }

        public List<USP_GET_BookingMaster_Result> GET_BookingMaster(int bookingId, int branchId, int productId, string fromDate, string toDate, int clientId, string typeId, int userId, string p9)
        {
            throw new NotImplementedException();
        }

        public List<selBookingReceipt_Result> selBookingReceipt(int bookingId)
        {
            throw new NotImplementedException();
        }

        // A document C.Note (its digits) must have been booked.
        public bool ValidateDocBookingCompulsory(string cNoteNo)
        {
            return DB.Scalar<bool>(@"SELECT EXISTS (SELECT 1 FROM BookingMaster WHERE CNoteNo = @cNoteNo)
                OR EXISTS (SELECT 1 FROM BookingDetails WHERE regexp_replace(PCNote, '\D', '', 'g') = @cNoteNo)", new { cNoteNo });
        }

        public void deleteBookingDetails(long bdId)
        {
            throw new NotImplementedException();
        }
    }
}
