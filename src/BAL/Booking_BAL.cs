/*
 * Reads and writes courier bookings: a BookingMaster row per consignment and BookingDetails rows
 * for its piece C.Notes. Every C.Note comparison applies upper() to both sides, so case never
 * matters. Lookups start from a full C.Note, a piece C.Note or a reference number, and return the
 * master, its pieces, or both joined with the destination city name. InsertUpdateBooking and
 * saveBookingDetails each pick insert or update from the id they are given. The booking insert
 * does not hand back the new BookingId, so code that then adds pieces has to look the id up, for
 * instance by RefNo.
 */
using System;
using System.Collections.Generic;
using mCourier_DAL;

namespace mCourier_BAL
{
    public class Booking_BAL
    {
        /// <summary>
        /// Matches only the master's FullCNoteNo, so a piece C.Note finds nothing here. The LEFT
        /// JOIN keeps a booking whose Destination has no CityMaster row, with CityName null.
        /// </summary>
        public List<USP_GET_BookingByCNote_Result> getBookingByCNoteNo(string fullCNoteNo)
        {
            return DB.Query<USP_GET_BookingByCNote_Result>(@"SELECT b.*, b.TypeId AS BookingTypeId, c.CityName FROM BookingMaster b
                LEFT JOIN CityMaster c ON c.CityId = b.Destination WHERE upper(b.FullCNoteNo) = upper(@fullCNoteNo)", new { fullCNoteNo });
        }

        // The booking of a C.Note (its own or one of its piece C.Notes), one row per piece row.
        public List<USP_GET_BookingByCNoteWithDetail_Result> getBookingByCNoteNoWithMulti(string cNote)
        {
            // A booking matches by its own FullCNoteNo or because one of its detail rows has the
            // C.Note as PCNote; either way all its detail rows come back. A booking with three
            // pieces gives three rows, and one with no pieces gives one row whose detail columns
            // are null.
            return DB.Query<USP_GET_BookingByCNoteWithDetail_Result>(@"SELECT b.*, b.TypeId AS BookingTypeId, c.CityName, d.BDId, d.PCNote, d.WtKg, d.WtGrm, d.ChWt
                FROM BookingMaster b LEFT JOIN CityMaster c ON c.CityId = b.Destination LEFT JOIN BookingDetails d ON d.BookingId = b.BookingId
                WHERE upper(b.FullCNoteNo) = upper(@cNote) OR b.BookingId IN (SELECT BookingId FROM BookingDetails WHERE upper(PCNote) = upper(@cNote)) ORDER BY d.BDId", new { cNote });
        }

        public List<selBookingMasterByRefNo_Result> selBookingMasterByRefNo(string refNo)
        {
            // RefNo is compared exactly, case included, unlike the C.Note lookups; more than one
            // row means several bookings share the reference.
            return DB.Query<selBookingMasterByRefNo_Result>("SELECT BookingId FROM BookingMaster WHERE RefNo = @refNo", new { refNo });
        }

        public List<USP_SEL_BookingDetailsByCNote_Result> selBookingDetailsByCNote(string pcsCNote)
        {
            return DB.Query<USP_SEL_BookingDetailsByCNote_Result>("SELECT * FROM BookingDetails WHERE upper(PCNote) = upper(@pcsCNote)", new { pcsCNote });
        }

        public List<USP_SEL_BookingDetailsByCNote_MultiPcs_Result> selBookingDetailsByCNoteMultiPcs(string fullCNoteNo)
        {
            // The value is matched against the piece C.Note PCNote, and the inner JOIN drops any
            // detail row that has no master booking.
            return DB.Query<USP_SEL_BookingDetailsByCNote_MultiPcs_Result>(@"SELECT d.BDId, d.BookingId, d.PCNote, d.WtKg, d.WtGrm, d.ChWt, b.BranchId, b.Destination,
                b.FullCNoteNo, b.TypeId AS BookingTypeId FROM BookingDetails d JOIN BookingMaster b ON b.BookingId = d.BookingId WHERE upper(d.PCNote) = upper(@fullCNoteNo)", new { fullCNoteNo });
        }

        public List<USP_SEL_Booking_Details_Result> selBookingDetails(int bdId, int bookingId)
        {
            // An id of 0 switches its filter off: (0, 0) lists every piece row, (0, 57) the pieces
            // of booking 57, and (12, 0) only row 12.
            return DB.Query<USP_SEL_Booking_Details_Result>("SELECT * FROM BookingDetails WHERE (@bdId = 0 OR BDId = @bdId) AND (@bookingId = 0 OR BookingId = @bookingId) ORDER BY BDId", new { bdId, bookingId });
        }

        // Inserts when bookingId is -1 or 0, else updates that booking; the always-empty slots (p2, p14, p18, ...) are not kept.
        public bool InsertUpdateBooking(int bookingId, string p2, DateTime bookingDate, int productId, string prefix, string fullCNoteNo,
            string cNoteNo, int clientId, int branchId, string bookingMode, string typeId,
            string bookingImage, string isCopyLoad, string p14, string consignorName, string consignorAddress,
            string consignorMobile, string p18, string consigneeName, string consigneeAddress,
            string consigneeMobile, int destination, int wtKgs, int wtGrm, int pcs, bool p26,
            string p27, int p28, string p29, decimal bookingAmount, decimal p31, decimal gstAmount,
            decimal netAmount, string remarks, int userId, int stateId, string p37, int chWtKg,
            int chWtGrm, string source, string refNo, decimal gstPercent, int sbBranchId, int p44,
            int areaId, string pincode, int p47, string p48)
        {
            // One anonymous object feeds both statements, so its property names must match the @
            // names in the SQL; bookingId is read only by the UPDATE's WHERE.
            var row = new { bookingId, bookingDate, productId, prefix, fullCNoteNo, cNoteNo, clientId, branchId, bookingMode, typeId, bookingImage, isCopyLoad,
                consignorName, consignorAddress, consignorMobile, consigneeName, consigneeAddress, consigneeMobile, destination, wtKgs, wtGrm, pcs,
                bookingAmount, gstAmount, netAmount, gstPercent, remarks, userId, stateId, chWtKg, chWtGrm, source, refNo, sbBranchId, areaId, pincode };
            // Every id at or below zero inserts, so -1 and 0 behave alike; the insert fills
            // CreatedBy from userId.
            if (bookingId <= 0)
            {
                return DB.Execute(@"INSERT INTO BookingMaster (BookingDate, ProductId, Prefix, FullCNoteNo, CNoteNo, ClientID, BranchId, BookingMode, TypeId,
                    BookingImage, IsCopyLoad, ConsignorName, ConsignorAddress, ConsignorMobile, ConsigneeName, ConsigneeAddress, ConsigneeMobile, Destination,
                    WeightKgs, WeightGms, NoOfPcs, BookingAmount, GSTAmount, NetAmount, GSTPercent, Remarks, StateId, ChWtKg, ChWtGrm, Source, RefNo,
                    SBBranchId, AreaId, Pincode, CreatedBy)
                    VALUES (@bookingDate, @productId, @prefix, @fullCNoteNo, @cNoteNo, @clientId, @branchId, @bookingMode, @typeId,
                    @bookingImage, @isCopyLoad, @consignorName, @consignorAddress, @consignorMobile, @consigneeName, @consigneeAddress, @consigneeMobile, @destination,
                    @wtKgs, @wtGrm, @pcs, @bookingAmount, @gstAmount, @netAmount, @gstPercent, @remarks, @stateId, @chWtKg, @chWtGrm, @source, @refNo,
                    @sbBranchId, @areaId, @pincode, @userId)", row) > 0;
            }
            // The update overwrites every column from the arguments, so callers must pass current
            // values for the fields they keep. A bookingId with no row changes nothing.
            return DB.Execute(@"UPDATE BookingMaster SET BookingDate = @bookingDate, ProductId = @productId, Prefix = @prefix, FullCNoteNo = @fullCNoteNo,
                CNoteNo = @cNoteNo, ClientID = @clientId, BranchId = @branchId, BookingMode = @bookingMode, TypeId = @typeId, BookingImage = @bookingImage,
                IsCopyLoad = @isCopyLoad, ConsignorName = @consignorName, ConsignorAddress = @consignorAddress, ConsignorMobile = @consignorMobile,
                ConsigneeName = @consigneeName, ConsigneeAddress = @consigneeAddress, ConsigneeMobile = @consigneeMobile, Destination = @destination,
                WeightKgs = @wtKgs, WeightGms = @wtGrm, NoOfPcs = @pcs, BookingAmount = @bookingAmount, GSTAmount = @gstAmount, NetAmount = @netAmount,
                GSTPercent = @gstPercent, Remarks = @remarks, StateId = @stateId, ChWtKg = @chWtKg, ChWtGrm = @chWtGrm, Source = @source, RefNo = @refNo,
                SBBranchId = @sbBranchId, AreaId = @areaId, Pincode = @pincode, UpdatedBy = @userId, UpdatedDate = now()
                WHERE BookingId = @bookingId", row) > 0;
        }

        // A piece C.Note of a booking: inserted when bdId is 0, else that piece row updated; wt is its weight in kg.
        public void saveBookingDetails(int bdId, int bookingId, string pcsCNote, int wtKg, int wtGrm, string bookingIdText, decimal wt)
        {
            // Only bdId 0 inserts; any other value goes to the UPDATE, which changes nothing when
            // no row has that BDId.
            var row = new { bdId, bookingId, pcsCNote, wtKg, wtGrm, bookingIdText, wt };
            if (bdId == 0)
            {
                DB.Execute(@"INSERT INTO BookingDetails (BookingId, PCNote, WtKg, WtGrm, ChWt, BookingIdText)
                    VALUES (@bookingId, @pcsCNote, @wtKg, @wtGrm, @wt, @bookingIdText)", row);
                return;
            }
            // BookingId is rewritten along with the rest, so an update can move a piece to another
            // booking.
            DB.Execute(@"UPDATE BookingDetails SET BookingId = @bookingId, PCNote = @pcsCNote, WtKg = @wtKg, WtGrm = @wtGrm, ChWt = @wt,
                BookingIdText = @bookingIdText WHERE BDId = @bdId", row);
        }

        // Bookings by id, branch (booking or main branch), product, booking dates, client, type and creating user; 0 or "" means all.
        // A booking asked for by its id is answered whoever asks.
        public List<USP_GET_BookingMaster_Result> GET_BookingMaster(int bookingId, int branchId, int productId, string fromDate, string toDate, int clientId, string typeId, int userId, string p9)
        {
            // Null strings become "" because each filter tests @x = ''. fromDate counts from its
            // midnight, and toDate + 1 makes the end exclusive at the next midnight, so the whole
            // last day is kept; a blank date becomes '-infinity' or 'infinity'. The user filter is
            // skipped whenever bookingId > 0.
            return DB.Query<USP_GET_BookingMaster_Result>(@"SELECT b.BookingId, b.BookingDate, b.ProductId, p.ProductName, b.Prefix, b.FullCNoteNo, b.CNoteNo, b.ClientID,
                b.BranchId, b.SBBranchId, b.BookingMode, b.TypeId, b.RefNo, b.ConsignorName, b.ConsigneeName, b.Destination, c.CityName, b.Pincode,
                b.WeightKgs, b.WeightGms, b.NoOfPcs, b.BookingAmount, b.GSTAmount, b.NetAmount, b.CreatedBy
                FROM BookingMaster b LEFT JOIN CityMaster c ON c.CityId = b.Destination LEFT JOIN ProductMaster p ON p.ProductID = b.ProductId
                WHERE (@bookingId = 0 OR b.BookingId = @bookingId) AND (@branchId = 0 OR b.BranchId = @branchId OR b.SBBranchId = @branchId)
                AND (@productId = 0 OR b.ProductId = @productId) AND (@clientId = 0 OR b.ClientID = @clientId) AND (@typeId = '' OR b.TypeId = @typeId)
                AND (@userId = 0 OR @bookingId > 0 OR b.CreatedBy = @userId)
                AND b.BookingDate >= COALESCE(CAST(NULLIF(@fromDate, '') AS date), '-infinity')
                AND b.BookingDate < COALESCE(CAST(NULLIF(@toDate, '') AS date) + 1, 'infinity')
                ORDER BY b.BookingDate, b.BookingId",
                new { bookingId, branchId, productId, fromDate = fromDate ?? "", toDate = toDate ?? "", clientId, typeId = typeId ?? "", userId });
        }

        // The booking as printed on its receipt.
        public List<selBookingReceipt_Result> selBookingReceipt(int bookingId)
        {
            // The LEFT JOINs keep the booking when its product, branch or city row is missing,
            // leaving that name null. The branch shown is BranchId, not SBBranchId.
            return DB.Query<selBookingReceipt_Result>(@"SELECT b.BookingId, b.BookingDate, b.FullCNoteNo, p.ProductName, br.BranchName, b.BookingMode, b.TypeId, b.RefNo,
                b.ConsignorName, b.ConsignorAddress, b.ConsignorMobile, b.ConsigneeName, b.ConsigneeAddress, b.ConsigneeMobile, c.CityName, b.Pincode,
                b.WeightKgs, b.WeightGms, b.ChWtKg, b.ChWtGrm, b.NoOfPcs, b.BookingAmount, b.GSTPercent, b.GSTAmount, b.NetAmount, b.Remarks
                FROM BookingMaster b LEFT JOIN ProductMaster p ON p.ProductID = b.ProductId LEFT JOIN BranchMaster br ON br.BranchId = b.BranchId
                LEFT JOIN CityMaster c ON c.CityId = b.Destination WHERE b.BookingId = @bookingId", new { bookingId });
        }

        // A document C.Note (its digits) must have been booked.
        public bool ValidateDocBookingCompulsory(string cNoteNo)
        {
            // The second test strips every non-digit from PCNote ('g' replaces all matches), so
            // cNoteNo "100234" matches piece "M100234". That side compares with the argument as
            // given, so it can only match an all-digit cNoteNo.
            return DB.Scalar<bool>(@"SELECT EXISTS (SELECT 1 FROM BookingMaster WHERE upper(CNoteNo) = upper(@cNoteNo))
                OR EXISTS (SELECT 1 FROM BookingDetails WHERE regexp_replace(PCNote, '\D', '', 'g') = @cNoteNo)", new { cNoteNo });
        }

        public void deleteBookingDetails(long bdId)
        {
            // Only the piece row goes; the master's NoOfPcs and weights stay as they were.
            DB.Execute("DELETE FROM BookingDetails WHERE BDId = @bdId", new { bdId });
        }
    }
}
