using System;
using System.Linq;
using Xunit;

namespace mCourier.Tests
{
    public class BookingTests : DbTest
    {
        public BookingTests()
        {
            Db.SeedMasters();
        }

        string Fast(string cNote, string refNo = "", string pcs = "", string kg = "", string grm = "")
        {
            return (string)Json(Svc.saveMultiBooking(cNote == "M300001" ? "3" : "1", cNote.Substring(0, 1), cNote, cNote, "1", "Air", "DOX", refNo, "1", "2", "500", "2.5",
                "1", "2", "1", "0", "Ravi", "Sita", "", "5", "Cash", pcs, kg, grm))["Error"];
        }

        string WithPin(string cNote, string dest, string type, string amt, string chWt, string branch = "1", string bookingType = "", string pcs = "")
        {
            return (string)Json(Svc.saveMultiBookingWithPincode("1", "D", cNote, cNote, branch, "Air", type, "", "1", "1", "200", chWt, "1", dest, "0", "0",
                "Ravi", "Sita", "", "5", "Cash", bookingType, "400001", "7", amt, "18", amt, "9000000005", "MG Road", "9000000006", "Link Road", pcs, "0", "300"))["Error"];
        }

        [Fact]
        public void ProductChecksAnswerTheProductOrRefuse()
        {
            Assert.Equal("D", Json(Svc.selProduct("D100001"))["ProductData"][0]["Prefix"]);
            Assert.Equal("Invalid Product.", Json(Svc.selProduct("M300001"))["Error"]);
            Assert.Equal("Invalid CNote.", Json(Svc.selProduct("X555555"))["Error"]);
            Assert.Equal("Booking save successfully.", Fast("M300001", "", "M300002", "1", "0"));
            Fast("D100001");
            Assert.Equal("Duplicate C.Note Booking.", Json(Svc.selProduct("100001"))["Error"]);
            Assert.Equal("Document", Json(Svc.selProductUpdate("D100001"))["ProductData"][0]["ProductName"]);
            Assert.Equal("Invalid Product.", Json(Svc.selProductUpdate("B800001"))["Error"]);
            Assert.Equal("Multi", Json(Svc.selMultiProduct("300003"))["ProductData"][0]["ProductName"]);
            Assert.Equal("Duplicate PCS C.Note Booking.", Json(Svc.selMultiProduct("M300002"))["Error"]);
            Assert.Equal("Invalid Product", Json(Svc.selMultiProduct("D100002"))["Error"]);
        }

        [Fact]
        public void FastBookingStoresTheBookingAndItsPieces()
        {
            Assert.Equal("Booking save successfully.", Fast("M300001", "R1", "M300002,M300003", "1,2", "250,0"));
            var b = Db.Scalar<string>("SELECT FullCNoteNo || '/' || BranchId || '/' || ChWtKg || '.' || ChWtGrm || '/' || Source || '/' || CreatedBy FROM BookingMaster");
            Assert.Equal("M300001/1/2.500/Fast Booking APK/5", b);
            Assert.Equal("M300002:1.250,M300003:2.000", Db.Scalar<string>("SELECT string_agg(PCNote || ':' || ChWt, ',' ORDER BY BDId) FROM BookingDetails"));
        }

        [Fact]
        public void FastBookingRefusals()
        {
            Assert.Equal("Blocked C.Note.", Fast("D100950"));
            Assert.Equal("Invalid CNote Number.", Fast("D555555"));
            Assert.Equal("Invalid CNote Number. Not alloted to Branch from RO/Admin.", Fast("D100550"));
            Fast("M300001", "R1", "M300002", "1", "0");
            Assert.Equal("Duplicate C.Note Booking.", Fast("M300001"));
            Assert.Equal("Duplicate Ref. No. Booking.", Fast("D100001", "R1"));
            Assert.Equal("Duplicate PCS C.Note Booking.", Fast("D100001", "R2", "M300002", "1", "0"));
            Assert.Equal(1L, Db.Scalar<long>("SELECT count(*) FROM BookingMaster"));
        }

        [Fact]
        public void UpdateMultiBookingKeepsTheDateAndUpdatesPiecesByBDId()
        {
            Fast("M300001", "R1", "M300002", "1", "0");
            Db.Exec("UPDATE BookingMaster SET BookingDate = '2024-01-02 10:00'");
            var answer = Svc.updateMultiBooking("1", "3", "M", "M300001", "M300001", "1", "Air", "DOX", "R1", "1", "4", "0", "4.0", "2", "3", "1", "0",
                "Ravi", "Gita", "", "6", "Cash", "M300002,M300004", "3,1", "0,500", "1,0");
            Assert.Equal("1", Json(answer)["Status"]);
            Assert.Equal("2024-01-02 10:00:00/Gita/3/6", Db.Scalar<string>("SELECT BookingDate || '/' || ConsigneeName || '/' || Destination || '/' || UpdatedBy FROM BookingMaster"));
            Assert.Equal("1:3.000,2:1.500", Db.Scalar<string>("SELECT string_agg(BDId || ':' || ChWt, ',' ORDER BY BDId) FROM BookingDetails"));
            Assert.Equal("Booking not saved.", Json(Svc.updateMultiBooking("9", "1", "D", "D100001", "D100001", "1", "Air", "DOX", "", "1", "1", "0", "1.0", "1",
                "2", "1", "0", "A", "B", "", "5", "Cash", "", "", "", ""))["Error"]);
        }

        [Fact]
        public void CNotesFindTheirBookingInAnyLetterCase()
        {
            WithPin("D100001", "2", "DOX", "118", "1.2", "1", "", "M300002");
            Assert.Equal("Duplicate C.Note Booking.", WithPin("d100001", "2", "DOX", "118", "1.2"));
            Assert.Equal("Duplicate PCS C.Note Booking.", WithPin("D100002", "2", "DOX", "118", "1.2", "1", "", "m300002"));
            Assert.Equal("Duplicate C.Note Booking.", Json(Svc.selProduct("d100001"))["Error"]);
            Assert.Equal("Mumbai", Json(Svc.selBookingByCNote("d100001", "1"))["BookingData"][0]["CityName"]);
            Assert.Equal("One Hundred Eighteen Rupees Only", Json(Svc.selBookingReceipt("d100001"))["RsToWord"]);
        }

        [Fact]
        public void BookingWithPincodeStoresAddressesAmountsAndPincode()
        {
            Assert.Equal("Booking save successfully.", WithPin("D100001", "2", "DOX", "118", "1.2", "1", "Booking", "M300002"));
            Assert.Equal("MG Road/9000000006/400001/7/118.00/Booking APK/1.200", Db.Scalar<string>("SELECT ConsignorAddress || '/' || ConsigneeMobile || '/' || Pincode"
                + " || '/' || AreaId || '/' || NetAmount || '/' || Source || '/' || ChWtKg || '.' || ChWtGrm FROM BookingMaster"));
            Assert.Equal(1L, Db.Scalar<long>("SELECT count(*) FROM BookingDetails WHERE PCNote = 'M300002'"));
            Assert.Equal("You can not book this from Normal Booking.Plase use Fast Booking...", WithPin("D100002", "2", "DOX", "118", "1.2", "2", "Booking"));
            Assert.Equal("Please use latest APK for Booking.", Json(Svc.saveBooking("1", "D", "D1", "D1", "1", "", "", "", "1", "1", "0", "1", "1", "1", "0", "0", "", "", "", "1", ""))["Error"]);
            Assert.Equal("Please use latest APK for Booking.", Json(Svc.saveBookingWithPincode("1", "D", "D1", "D1", "1", "", "", "", "1", "1", "0", "1", "1", "1",
                "0", "0", "", "", "", "1", "", "", "", "0", "0", "0", "0", "", "", "", ""))["Error"]);
        }

        [Fact]
        public void CashQuotationFallsBackFromCityToStateToOtherStateAndSumsSlabs()
        {
            Db.Exec(@"INSERT INTO CashQuotation (BranchId, TypeId, DestinationType, DestId, QType, RateType, Rate, StartWt, EndWt, SlabWt) VALUES
 (1, 'DOX', 'CITY', 2, 'Minimum', 'KG', 100, NULL, NULL, NULL), (1, 'DOX', 'STATE', 1, 'Minimum', 'KG', 80, NULL, NULL, NULL),
 (1, 'DOX', 'STATE', -99, 'Slab', 'GRAM', 40, 0, 500, 0), (1, 'DOX', 'STATE', -99, 'Slab', 'GRAM', 15, 500, 2000, 500),
 (1, 'NDOX', 'STATE', 2, 'Slab', 'KG', 50, 0, 1, 0), (1, 'NDOX', 'STATE', 2, 'Slab', 'KG', 20, 1, 5, 1)");
            const string low = "Invalid Booking Amount. Minimum charges must be applied";
            Assert.Equal(low + ".", WithPin("D100001", "2", "DOX", "99", "1.0"));        // city minimum 100
            Assert.Equal(low + ".", WithPin("D100001", "1", "DOX", "79", "1.0", "3"));   // sub-branch uses its branch's state minimum 80
            Assert.Equal(low, WithPin("D100001", "3", "DOX", "69", "1.2"));              // other state, grams: 40 + 2 x 15
            Assert.Equal(low, WithPin("D100001", "3", "NDOX", "109", "3.5"));            // state 2, kg: 50 + 3 x 20
            Assert.Equal("Booking save successfully.", WithPin("D100001", "1", "NDOX", "1", "3.5"));  // own state: no -99 rate
            Assert.Equal("Booking save successfully.", WithPin("D100002", "3", "NDOX", "110", "3.5"));
            Assert.Equal("Booking save successfully.", WithPin("D100003", "3", "DOX", "70", "1.2"));
        }

        [Fact]
        public void UpdateWithPincodeKeepsDateClientAndBranches()
        {
            WithPin("D100001", "2", "DOX", "118", "1.2", "3", "", "M300002");
            Db.Exec("UPDATE BookingMaster SET BookingDate = '2024-01-02', ClientID = 2");
            var answer = Svc.updateMultiBookingWithPincode("1", "1", "D", "D100001", "D100001", "2", "Air", "DOX", "", "1", "2", "0", "2.5", "1", "1", "1", "4",
                "Ravi", "Sita", "", "6", "Cash", "", "411001", "8", "236", "36", "236", "1", "Camp", "2", "Kothrud", "M300002", "2", "0", "1");
            Assert.Equal("1", Json(answer)["Status"]);
            Assert.Equal("2024-01-02 00:00:00/2/3/0/411001/236.00/2.000/2.500", Db.Scalar<string>(@"SELECT BookingDate || '/' || ClientID || '/' || BranchId || '/' || SBBranchId
                || '/' || Pincode || '/' || NetAmount || '/' || (SELECT ChWt FROM BookingDetails) || '/' || ChWtKg || '.' || ChWtGrm FROM BookingMaster"));
            Assert.Equal("Booking not saved.", Json(Svc.updateMultiBookingWithPincode("9", "1", "D", "D100077", "D100077", "2", "Air", "DOX", "", "1", "2", "0", "2.5", "1", "1", "1",
                "4", "Ravi", "Sita", "", "6", "Cash", "", "411001", "8", "236", "36", "236", "1", "Camp", "2", "Kothrud", "", "", "", ""))["Error"]);
        }

        [Fact]
        public void DeleteBookingDetailsRemovesOnePiece()
        {
            Fast("M300001", "", "M300002,M300003", "1,1", "0,0");
            Assert.Equal("1", Json(Svc.DeleteBookingDetails("1"))["Status"]);
            Assert.Equal("M300003", Db.Scalar<string>("SELECT string_agg(PCNote, ',') FROM BookingDetails"));
        }

        [Fact]
        public void BookingQueriesAnswerWithTheirFilters()
        {
            Fast("M300001", "", "M300002,M300003", "1,1", "0,0");
            Fast("D100001");
            Fast("D100002");
            Db.Exec("UPDATE BookingMaster SET CreatedBy = 6 WHERE FullCNoteNo = 'D100002'");
            Assert.Equal(2, Json(Svc.selBookingMaster("0", "1", "0", "", "", "0", "", "0", "2", "0"))["BookingData"].Count());
            Assert.Equal("D100002", Json(Svc.selBookingMaster("0", "0", "0", "", "", "0", "DOX", "6", "7", "1"))["BookingData"].Single()["FullCNoteNo"]);
            Assert.Equal("Booking Not Found.", Json(Svc.selBookingMaster("0", "2", "0", "", "", "0", "", "0", "2", "0"))["Error"]);
            Assert.Equal("D100002", Json(Svc.selBookingMaster("0", "0", "0", "", "", "0", "", "6", "8", "1"))["BookingData"].Single()["FullCNoteNo"]);
            Assert.Equal("Mumbai", Json(Svc.selBookingByCNote("D100001", "1"))["BookingData"][0]["CityName"]);
            Assert.Equal("Invalid CNote.", Json(Svc.selBookingByCNote("D100001", "2"))["Error"]);
            var multi = Json(Svc.selBookingByCNoteWithMulti("M300003", "0", "3"))["BookingData"];
            Assert.Equal(new[] { "M300002", "M300003" }, multi.Select(r => (string)r["PCNote"]));
            Assert.Equal("Invalid CNote.", Json(Svc.selBookingByCNoteWithMulti("M300001", "2", "7"))["Error"]);
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            Assert.Equal(new[] { "M300001", "D100001" }, Json(Svc.selBookingByDate(today, "1", 0, "", "5"))["BookingData"].Select(r => (string)r["FullCNoteNo"]));
            Assert.Equal(3, Json(Svc.selBookingByDate(today, "1", 1, "DOX", "5"))["BookingData"].Count());
            Assert.Equal("Something went wrong.", Json(Svc.selBookingByDate("2001-01-01", "1", 0, "", "5"))["Error"]);
        }

        [Fact]
        public void BookingReceiptAnswersTheNetAmountInWords()
        {
            WithPin("D100001", "2", "DOX", "118", "1.2");
            var answer = Json(Svc.selBookingReceipt("D100001"));
            Assert.Equal("One Hundred Eighteen Rupees Only", answer["RsToWord"]);
            Assert.Equal("Pune Hub", answer["BookingData"][0]["BranchName"]);
            Assert.Equal("Booking Not Found.", Json(Svc.selBookingReceipt("D100002"))["Error"]);
        }
    }
}
