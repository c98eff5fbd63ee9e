/*
 * Covers the delivery run sheet (DRS) flow against the database. It checks DRS numbering, C.Note
 * validation for delivery, adding C.Notes to a DRS, the listings, run-sheet updates that close a
 * DRS, and file upload state. The constructor seeds bookings plus outward and inward rows, so each
 * test starts from the same three parcels. Drs creates a DRS and adds C.Notes through AddCNote,
 * asserting each add succeeds. Month is the expected DRS number prefix, and numbers are that
 * prefix followed by a five-digit sequence.
 */
using System;
using System.Linq;
using Xunit;

namespace mCourier.Tests
{
    public class OutForDeliveryTests : DbTest
    {
        /// <summary>
        /// Built once per test class from FinancialYear and the two-digit current month. A run
        /// across a month change can therefore disagree with the service.
        /// </summary>
        static readonly string Month = FinancialYear + DateTime.Now.Month.ToString("00");
        static readonly string Today = DateTime.Today.ToString("yyyy-MM-dd");

        // Parcels booked at Mumbai for Pune: P200001 forwarded to and inwarded at Pune Hub, P200002 cancelled, P200003 not inwarded.
        public OutForDeliveryTests()
        {
            Db.SeedMasters();
            Db.Exec(@"INSERT INTO AreaMaster (AreaName, CityId) VALUES ('Camp', 1);
INSERT INTO BookingMaster (BookingDate, ProductId, Prefix, FullCNoteNo, CNoteNo, BranchId, TypeId, ConsigneeName, Destination) VALUES
 (now(), 2, 'P', 'P200001', '200001', 2, 'CASH', 'Asha', 1), (now(), 2, 'P', 'P200002', '200002', 2, 'CANCEL', 'Raj', 1),
 (now(), 2, 'P', 'P200003', '200003', 2, 'CASH', 'Meena', 1);
INSERT INTO OGMOutwardMaster (BranchId, OutwardTypeId, OGMNo, OutwardDate, ForwardedTo) VALUES (2, 'OGM', 'O1', now(), 1);
INSERT INTO OGMOutwardDetails (OGMOutwardMId, PId, Prefix, FullCNoteNo, CNoteNo, WtKgs, WtGms, Pcs, Destination) VALUES (1, 2, 'P', 'P200001', '200001', 2, 500, 1, 1);
INSERT INTO OGMInwardMaster (OGMIDate, ReceivedBy) VALUES (now(), 1);
INSERT INTO OGMInwardDetails (OGMInwardMId, PId, Prefix, FullCNoteNo, CNoteNo) VALUES (1, 2, 'P', 'P200001', '200001');");
        }

        // A DRS of Pune Hub for delivery boy Ravi holding the C.Notes; answers its ODID.
        string Drs(params string[] cNotes)
        {
            // Each call inserts a new DRS. The tests rely on the answered DRSID counting up from 1
            // in a fresh database.
            string odId = (string)Json(Svc.InsertUpdateOutForDeliveryMaster("0", "1", Today, "1", "1", "", "", "", "2", ""))["DRSID"];
            foreach (string c in cNotes)
            {
                Assert.Equal("1", (string)Json(AddCNote(odId, "0", c))["Status"]);
            }
            return odId;
        }

        string AddCNote(string odId, string oddId, string cNote)
        {
            // Passes the same C.Note as both C.Note arguments, with fixed weight 2 kg 500 g, one
            // piece and receiver Asha. An oddId of "0" adds a row, and an existing id edits that
            // row.
            return Svc.InsertUpdateOutForDeliveryDetails(oddId, odId, "2", "2", "", "", cNote, cNote, "2", "500", "1", "Asha", "9333333333", "", "2");
        }

        static string Error(string answer)
        {
            return (string)Json(answer)["Error"];
        }

        [Fact]
        public void NextDrsNumberAndNewDrs()
        {
            Assert.Equal(Month + "00001", (string)Json(Svc.selMaxOutForDelivery(""))["DRSNo"]);
            Assert.Equal("1", Drs());
            Assert.Equal(Month + "00002", (string)Json(Svc.selMaxOutForDelivery(""))["DRSNo"]);
            Assert.Equal("2", Drs());
            // Updating DRS 2 changes its delivery boy to 2 and adds remarks, while its DRS number
            // stays 00002.
            Svc.InsertUpdateOutForDeliveryMaster("2", "1", Today, "2", "1", "", "", "Rush", "2", "");
            Assert.Equal("1 1 1 " + Month + "00001|1 2 1 " + Month + "00002 Rush", Db.Scalar<string>(
                "SELECT string_agg(concat_ws(' ', BranchId, DBId, AreaId, DRSNo, NULLIF(Remarks, '')), '|' ORDER BY ODID) FROM OutForDeliveryMaster"));
            Db.Exec("INSERT INTO OutForDeliveryMaster (BranchId, ODDate, DRSNo) VALUES (2, now(), '99000001')");
            // With a pattern argument the next number is the highest matching DRSNo plus one:
            // 99000001 gives 99000002.
            Assert.Equal("99000002", (string)Json(Svc.selMaxOutForDelivery("99%"))["DRSNo"]);
        }

        [Fact]
        public void GoodCNoteAnswersWhatTheDrsNeeds()
        {
            // Pieces, weight and product id come from the outward row of P200001 (1 piece, 2 kg
            // 500 g, product 2). RecName comes from the booking's consignee, and OriginId from its
            // branch 2.
            var a = Json(Svc.ValidateOFDCNote("P200001", "Pune Hub", "", "1", "1", "punehub", "2"));
            Assert.Equal("1|1|2|500|P200001|Asha|2|2|Parcel", string.Join("|",
                new[] { "Status", "Pcs", "WtKgs", "WtGms", "MCNoteNo", "RecName", "PId", "OriginId", "PName" }.Select(k => (string)a[k])));
        }

        [Fact]
        public void LowerCasePieceAndSpecialInCNotesAnswerTheirBooking()
        {
            // This booking is the fourth inserted, hence BookingId 4 in the piece row, and its
            // piece M300002 answers the consignee Kiran.
            Db.Exec(@"INSERT INTO BookingMaster (BookingDate, ProductId, Prefix, FullCNoteNo, CNoteNo, BranchId, TypeId, ConsigneeName, Destination)
 VALUES (now(), 3, 'M', 'M300001', '300001', 2, 'CASH', 'Kiran', 1); INSERT INTO BookingDetails (BookingId, PCNote, WtKg, WtGrm) VALUES (4, 'M300002', 1, 0);
INSERT INTO OGMOutwardDetails (OGMOutwardMId, PId, Prefix, FullCNoteNo, CNoteNo, WtKgs, WtGms, Pcs) VALUES (1, 3, 'M', 'M300002', '300002', 1, 0, 1);
INSERT INTO OGMInwardDetails (OGMInwardMId, PId, Prefix, FullCNoteNo, CNoteNo) VALUES (1, 3, 'M', 'M300002', '300002');");
            Func<string, string> check = c => Svc.ValidateOFDCNote(c, "Pune Hub", "", "1", "1", "punehub", "2");
            Assert.Equal(check("P200001"), check("p200001"));
            Assert.Equal("Kiran", (string)Json(check("M300002"))["RecName"]);
            // P200003 had no inward. A parcel-in entry for 200003 makes it valid for delivery.
            Svc.InsertUpdateParcelInDetail("200003", Today, "2", "", "2", "1", "0", "1", "1", "1", "2");
            Assert.Equal("1", (string)Json(check("P200003"))["Status"]);
            Drs("P200003");
            Assert.Single(Json(Svc.selPendingOutForDelivery("1", "p200003"))["OFD"]);
        }

        [Fact]
        public void RefusedCNotesAnswerTheirErrorAndAreLogged()
        {
            Func<string, string> check = c => Error(Svc.ValidateOFDCNote(c, "Pune Hub", "D1", "1", "1", "punehub", "2"));
            Assert.Equal("Blocked C.Note.", check("D100950"));
            Assert.Equal("Invalid CNote No.", check("Z700001"));
            Assert.Equal("Booking Not Found.You can not do Out for Delivery.", check("P200010"));
            Assert.Equal("CANCELLED Booking can not be Out for Delivery.", check("P200002"));
            Assert.Equal("Inward Not Found.You can not do Out for Delivery.", check("P200003"));
            Assert.Equal("Booking Not Found.You can not do OFD.", check("D100001"));
            // Six refusals but only five Notification rows are expected under module OFD.
            Assert.Equal("BLOCKED,INVALID CNOTE,BOOKING COMPULSION,CANCELLED BOOKING,BOOKING COMPULSION", Db.Scalar<string>(
                "SELECT string_agg(Category, ',' ORDER BY NotificationId) FROM Notification WHERE Module = 'OFD'"));
        }

        [Fact]
        public void CNoteIsAddedToTheDrs()
        {
            Assert.Equal("1", (string)Json(Svc.InsertUpdateOutForDeliveryMaster("0", "1", Today, "1", "1", "", "", "", "2", ""))["DRSID"]);
            Assert.Equal("1", (string)Json(AddCNote("1", "0", "p200001"))["DRSDID"]);
            // A lower-case C.Note is stored split into Prefix P and CNoteNo 200001, with
            // FullCNoteNo in upper case.
            Assert.Equal("1 P 200001 P200001 2 500 1 Asha", Db.Scalar<string>(
                "SELECT concat_ws(' ', ODID, Prefix, CNoteNo, FullCNoteNo, WtKgs, WtGms, Pcs, RecName) FROM OutForDeliveryDetails"));
        }

        [Fact]
        public void SameCNoteTwiceOnAnOpenDrsIsRefused()
        {
            string odId = Drs("P200001", "P200003");
            Assert.Equal("Duplicate CNote Not Allowed.", Error(AddCNote(odId, "0", "P200001")));
            // The duplicate check also matches the number given without its prefix.
            Assert.Equal("Duplicate CNote Not Allowed.", Error(AddCNote(odId, "0", "200003")));
            // Editing the existing row 1 with its own C.Note is accepted.
            Assert.Equal("1", (string)Json(AddCNote(odId, "1", "P200001"))["DRSDID"]);
        }

        [Fact]
        public void RunSheetsAndTheirCNotesAreListed()
        {
            Drs("P200001", "P200003");
            string yesterday = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
            // With the fourth argument "0" the open DRS is listed with its delivery boy's name.
            // With "1" nothing is found while it is open.
            Assert.Equal("Ravi", (string)Json(Svc.selOutForDelivery("1", Today, Today, "0", "", "1"))["OFD"].Single()["DBName"]);
            Assert.Equal("OFD Not Found.", Error(Svc.selOutForDelivery("1", Today, Today, "1", "", "0")));
            Assert.Equal("OFD Not Found.", Error(Svc.selOutForDelivery("1", yesterday, yesterday, "", "", "0")));
            Assert.Equal("OFD Not Found.", Error(Svc.selOutForDelivery("2", "", "", "", "", "0")));
            // Argument "-1" lists both C.Notes, which are not yet updated.
            Assert.Equal(2, Json(Svc.SelOutForDeliveryUpdate("1", "1", "2", "-1"))["OFD"].Count());
            Assert.Equal("OFD Not Found.", Error(Svc.SelOutForDeliveryUpdate("1", "1", "2", "1")));
            Assert.Equal(2, Json(Svc.selPendingOutForDelivery("1", ""))["OFD"].Count());
            Assert.Equal(Month + "00001", (string)Json(Svc.selPendingOutForDelivery("1", "P200003"))["OFD"].Single()["DRSNo"]);
            Assert.Equal("Data Not Found.", Error(Svc.selPendingOutForDelivery("2", "")));
        }

        [Fact]
        public void RunSheetUpdateMarksRowsAndTheLastMarksTheDrs()
        {
            string odId = Drs("P200001", "P200003");
            // Arguments are comma-separated parallel lists, one entry per detail row, and a
            // trailing comma leaves an empty last entry. Only P200001 is updated here, so P200003
            // stays pending and the DRS stays open.
            Svc.updateRunSheet("1,", "Delivered,", "Asha,", "9444444444,", "2", "false,", "P200001,");
            Assert.Equal("P200003", (string)Json(Svc.SelOutForDeliveryUpdate(odId, "1", "2", "-1"))["OFD"].Single()["FullCNoteNo"]);
            Assert.Equal("1", (string)Json(Svc.selOutForDelivery("1", "", "", "0", "", "0"))["Status"]);
            // The second call updates both rows. P200003 gets "Door locked" with empty receiver
            // and contact, which the NULLIF in the query drops. After this the DRS lists as closed
            // and nothing is pending.
            Svc.updateRunSheet("1,2", "Delivered,Door locked", "Asha,", "9444444444,", "2", "false,true", "P200001,P200003");
            Assert.Equal("Delivered Asha 9444444444|Door locked", Db.Scalar<string>(
                "SELECT string_agg(concat_ws(' ', DelStatus, NULLIF(ActReceiverName, ''), NULLIF(RecContactNo, '')), '|' ORDER BY ODDId) FROM OutForDeliveryDetails"));
            Assert.Equal("OFD Not Found.", Error(Svc.SelOutForDeliveryUpdate(odId, "1", "2", "-1")));
            Assert.Equal("1", (string)Json(Svc.selOutForDelivery("1", "", "", "1", "", "0"))["Status"]);
            Assert.Equal("Data Not Found.", Error(Svc.selPendingOutForDelivery("1", "")));
        }

        [Fact]
        public void RunSheetUploadFollowsTheDrsState()
        {
            string odId = Drs("P200001");
            string drsNo = Month + "00001";
            // An unknown DRS number answers Status "0", and an open DRS answers "3".
            Assert.Equal("0", (string)Json(Svc.selOutforDelivery("999", "1"))["Status"]);
            Assert.Equal("3", (string)Json(Svc.selOutforDelivery(drsNo, "1"))["Status"]);
            Svc.updateRunSheet("1", "Delivered", "Asha", "9444444444", "2", "true", "P200001");
            // Once the run sheet is updated, the DRS row is answered for upload.
            Assert.Equal(odId, (string)Json(Svc.selOutforDelivery(drsNo, "1"))["DRS"].Single()["ODID"]);
            Assert.Equal("ok", Svc.saveRunsheetFiles(odId, "1", "drs1_p1.jpg", "2"));
            var a = Json(Svc.selOutforDelivery(drsNo, "1"));
            // After a file is saved the same lookup answers Status "2" with the already-uploaded
            // error. With second argument "2" it answers "0".
            Assert.Equal("2 File is Already Uploaded.", a["Status"] + " " + a["Error"]);
            Assert.Equal("0", (string)Json(Svc.selOutforDelivery(drsNo, "2"))["Status"]);
        }
    }
}
