/*
 * Tests the OGM inward flow of Service1 against the outward data seeded in the constructor. It
 * covers listing C.Notes pending at the receiving branch; saving, updating, listing and deleting
 * inward manifests and their C.Note rows; validating a C.Note before inward; and special parcel-in
 * entries. Inward saves a manifest and one detail row, and later calls see the effect, so the
 * order of calls inside each test matters. CNotes reduces a JSON answer to one field of its list
 * and returns an empty array for Error answers.
 */
using System.Linq;
using Xunit;

namespace mCourier.Tests
{
    public class OGMInwardTests : DbTest
    {
        // Mumbai (2) forwards BOMP0001 (two parcels in bag B800001) and BOMD0001 to Pune Hub (1), BOMP0002 to Ahmedabad (4).
        public OGMInwardTests()
        {
            Db.SeedMasters();
            // Branch 1 is the destination of BOMP0001 and BOMD0001 only. P200002 has NULL weights
            // and zero pieces.
            Db.Exec(@"INSERT INTO OGMOutwardMaster (BranchId, OutwardTypeId, OGMNo, OutwardDate, OutwardModeId, ForwardedTo, OTC) VALUES
 (2, 'Parcel', 'BOMP0001', '2024-05-09 10:30', 'Air', 1, 'OTC7'), (2, 'Document', 'BOMD0001', '2024-05-10', 'Road', 1, 'OTC8'),
 (2, 'Parcel', 'BOMP0002', '2024-05-10', 'Air', 4, '');
INSERT INTO OGMOutwardDetails (OGMOutwardMId, PId, Prefix, FullCNoteNo, CNoteNo, BagNo, WtKgs, WtGms, Pcs, Destination) VALUES
 (1, 2, 'P', 'P200001', '200001', 'B800001', 1, 200, 2, 1), (1, 2, 'P', 'P200002', '200002', 'B800001', NULL, NULL, 0, 2),
 (2, 1, 'D', 'D100001', '100001', 'B800002', 0, 100, 1, 1), (3, 2, 'P', 'P200003', '200003', 'B800003', 0, 500, 1, 3);");
        }

        /// <summary>
        /// Error answers carry no list, so json[list] is null and an empty array is returned
        /// instead of throwing.
        /// </summary>
        static string[] CNotes(string answer, string list, string field)
        {
            var json = Json(answer);
            return json[list] == null ? new string[0] : json[list].Select(r => (string)r[field]).ToArray();
        }

        /// <summary>
        /// Creates a new inward manifest for ogmNo dated 2024-05-11, reads its OGMIMID from the
        /// answer, and adds cNote to it as one row. The detail answer is not checked.
        /// </summary>
        void Inward(string ogmNo, string cNote)
        {
            string id = (string)Json(Svc.InsertUpdateOGMInwardMaster("0", ogmNo, "2024-05-11", "1", "", "2"))["OGMIMID"];
            Svc.InsertUpdateOGMInwardDetails("0", id, "2", "", cNote, "", "1", "0", "1", "1", "", "2");
        }

        [Fact]
        public void PendingListShowsWhatWasForwardedToTheBranch()
        {
            // With N, the list holds branch 1's C.Notes that are not yet inwarded, identified by
            // their digits.
            var rows = Json(Svc.SelPendingOGMInward("BOMP0001", "", "1", "", "N"))["OGMInPnd"];
            Assert.Equal(new[] { "200001", "200002" }, rows.Select(r => (string)r["PCNote"]));
            var first = rows[0];
            // Origin and destination come back as branch names, while weights, pieces and the bag
            // come straight from the outward row.
            Assert.Equal("Parcel|2|Mumbai Branch|Pune Hub|Air|OTC7|B800001|1|200|2", string.Join("|", new[] { "ProductName", "BranchId",
                "OriginName", "DestinationName", "OutwardModeId", "OTC", "BagNo", "WtKg", "WtGrm", "NoOfPcs" }.Select(f => (string)first[f])));
            // A full C.Note filter finds that C.Note's OGM. A type filter of Document finds only
            // BOMD0001's C.Note.
            Assert.Equal(new[] { "BOMP0001" }, CNotes(Svc.SelPendingOGMInward("", "P200002", "1", "", "N"), "OGMInPnd", "OGMNo"));
            Assert.Equal(new[] { "100001" }, CNotes(Svc.SelPendingOGMInward("", "", "1", "Document", "N"), "OGMInPnd", "PCNote"));
            // Y asks for inwarded C.Notes. None exist yet, so an Error comes back instead of a
            // list.
            Assert.Equal("No data found for OGM In.", Json(Svc.SelPendingOGMInward("", "", "1", "", "Y"))["Error"]);
        }

        [Fact]
        public void InwardTakesACNoteOffThePendingList()
        {
            Inward("BOMP0001", "200001");
            // Adds an inward of P200002 received by branch 4, which must not count for branch 1.
            Db.Exec("INSERT INTO OGMInwardMaster (OGMINo, OGMIDate, ReceivedBy) VALUES ('X', now(), 4); INSERT INTO OGMInwardDetails (OGMInwardMId, FullCNoteNo, CNoteNo) VALUES (2, 'P200002', '200002')");
            // Only branch 1's own inward removes 200001. 200002 stays pending despite branch 4's
            // row, and with Y branch 1 sees only 200001.
            Assert.Equal(new[] { "200002" }, CNotes(Svc.SelPendingOGMInward("BOMP0001", "", "1", "", "N"), "OGMInPnd", "PCNote"));
            Assert.Equal(new[] { "200001" }, CNotes(Svc.SelPendingOGMInward("", "", "1", "", "Y"), "OGMInPnd", "PCNote"));
            // Pending lists OGMs sent to branch 1 with no inward there. In this data BOMP0001 now
            // has an inward and BOMP0002 went to Ahmedabad.
            Assert.Equal(new[] { "BOMD0001" }, CNotes(Svc.SelOGMInward("0", "1", "", "", "0", "", "", "Pending", "", ""), "OGMIN", "OGMNo"));
            // Filtered by date, sender 2 and Parcel, and sorted by OGMINo ascending, the Inward
            // list yields one row whose OGMINo is the OGM number.
            var done = Json(Svc.SelOGMInward("0", "1", "2024-05-11", "2024-05-11", "2", "", "Parcel", "Inward", "OGMINo", "ASC"))["OGMIN"].Single();
            Assert.Equal("BOMP0001|Mumbai Branch", done["OGMINo"] + "|" + done["FromBranchName"]);
            // Sender 4 has sent nothing to branch 1, so this filter answers an Error.
            Assert.Equal("No data found for OGM Inward.", Json(Svc.SelOGMInward("0", "1", "", "", "4", "", "", "Inward", "", ""))["Error"]);
        }

        [Fact]
        public void InwardManifestIsSavedListedAndDeleted()
        {
            Assert.Equal("1", Json(Svc.InsertUpdateOGMInwardMaster("0", "BOMP0001", "2024-05-11", "1", "", "2"))["OGMIMID"]);
            // Saving with id 1 updates that manifest and returns the same id, and its Remarks
            // become late.
            Assert.Equal("1", Json(Svc.InsertUpdateOGMInwardMaster("1", "BOMP0001", "2024-05-12", "1", "late", "2"))["OGMIMID"]);
            // RetVal is the text true or false.
            Assert.Equal("true", Json(Svc.InsertUpdateOGMInwardDetails("0", "1", "2", "", "200001", "", "", "", "1", "1", "", "2"))["RetVal"]);
            Assert.Equal("true", Json(Svc.InsertUpdateOGMInwardDetails("0", "1", "2", "", "200002", "", "0", "300", "1", "2", "", "2"))["RetVal"]);
            // Both the C.Note lookup and the print of outward 1 now report the C.Note as received.
            Assert.True((bool)Json(Svc.GetOGMOutwardDetailByCNote("P200001"))["OGMCNotes"][0]["IsReceived"]);
            Assert.True((bool)Json(Svc.OgmOutwardPrint("1"))["OGMCNotes"][0]["IsReceived"]);
            var row = Json(Svc.SelOGMInwardDetails("1", "0"))["OGMIn"][0];
            // The saved row gets prefix P and destination city Pune, and the manifest keeps the
            // remarks set by the update.
            Assert.Equal("P200001|P|0|50|Pune|late", string.Join("|", new[] { "FullCNoteNo", "Prefix", "WtKgs", "WtGms", "CityName" }.Select(f => (string)row[f])) + "|" + Json(Svc.SelOGMInward("1", "0", "", "", "0", "", "", "", "", ""))["OGMIN"][0]["Remarks"]);
            // A second inward of P200001, given here by its full number, is refused. A row for
            // P200003 on a manifest id that was never saved is refused too.
            Assert.Equal("false", Json(Svc.InsertUpdateOGMInwardDetails("0", "1", "2", "", "P200001", "", "1", "0", "1", "1", "", "2"))["RetVal"]);
            Assert.Equal("false", Json(Svc.InsertUpdateOGMInwardDetails("0", "9", "2", "", "P200003", "", "1", "0", "1", "1", "", "2"))["RetVal"]);
            // Deleting the detail clears IsReceived on the outward row again and leaves only
            // P200002 among the inward details.
            Assert.Equal("1", Json(Svc.DeleteOGMInwardDetails("1"))["Status"]);
            Assert.False((bool)Json(Svc.GetOGMOutwardDetailByCNote("P200001"))["OGMCNotes"][0]["IsReceived"]);
            Assert.Equal(new[] { "P200002" }, CNotes(Svc.SelOGMInwardDetails("0", "0"), "OGMIn", "FullCNoteNo"));
        }

        [Fact]
        public void ForwardedCNoteAnswersItsOGMUnlessItsBagIsMissing()
        {
            // Every call uses the same arguments; only the database changes between calls.
            string Check() => Svc.ValidateLOGMInwardCNote("P200001", "Parcel", "ravi", "Pune Hub", "", "", "", "1", "1", "3", "4", "Mumbai");
            var ok = Json(Check());
            // OutDate is formatted as day, month name, year, hours and minutes, so 2024-05-09
            // 10:30 becomes 09-May-2024 10:30. WtKgs and WtGms come from the outward row.
            Assert.Equal("1|BOMP0001|09-May-2024 10:30|Mumbai Branch|Pune Hub|B800001|2|1|200|1", string.Join("|", new[] { "Status", "OGMNO", "OutDate",
                "Origin", "CityName", "BagNo", "PId", "WtKgs", "WtGms", "DestinationId" }.Select(f => (string)ok[f])));
            // Setting IsBAGForwardCmpl for Mumbai and adding a Bag Inward link from 2 to 1 turns
            // on the bag checks. With no bag records, the bag inward is reported missing. With
            // only a bag inward, the bag outward is reported missing. With only a bag forward, the
            // named bag's inward is reported missing. With both records, the C.Note passes.
            Db.Exec("UPDATE BranchMaster SET IsBAGForwardCmpl = true WHERE BranchId = 2; INSERT INTO InwardBranchMaster (BranchId, InwardBranchId, ActName) VALUES (2, 1, 'Bag Inward')");
            Assert.Equal("Bag inward Not Found.", Json(Check())["Error"]);
            Db.Exec("INSERT INTO BagInward (BranchId, BagNo, CNoteNo) VALUES (1, 'B800001', '200001')");
            Assert.Equal("Bag outward Not Found.", Json(Check())["Error"]);
            Db.Exec("DELETE FROM BagInward; INSERT INTO OGMBagForward (BranchId, ForwardTo, BagNo, CNoteNo) VALUES (2, 1, 'B800001', '200001')");
            Assert.Equal("Bag (B800001) inward Not Found.", Json(Check())["Error"]);
            Db.Exec("INSERT INTO BagInward (BranchId, BagNo, CNoteNo) VALUES (1, 'B800001', '200001')");
            Assert.Equal("1", Json(Check())["Status"]);
        }

        [Fact]
        public void CNoteNotForwardedIsCheckedOnItsOwn()
        {
            string Check(string cNote, string type) => Svc.ValidateLOGMInwardCNote(cNote, type, "ravi", "Pune Hub", "", "", "", "1", "1", "3", "4", "");
            // A C.Note with no booking and no OGM is refused, and two Notification rows for module
            // OGM IN are written for it.
            Assert.Equal("Inward Not Allowd because Booking Entry Not Found for CNote : 200010", Json(Check("200010", "Parcel"))["Error"]);
            Assert.Equal(2, Db.Scalar<int>("SELECT count(*) FROM Notification WHERE Module = 'OGM IN' AND CNoteNo = '200010'"));
            // The digits alone decide the series: 100010 is a document number and 200010 a parcel
            // number, and each is refused under the other type. 999999 belongs to no series.
            Assert.Equal("Document can not be Inwarded as PARCEL.", Json(Check("100010", "Parcel"))["Error"]);
            Assert.Equal("PARCEL can not be Inwarded as DOCUMENT.", Json(Check("200010", "Document"))["Error"]);
            Assert.Equal("Invalid CNote No : 999999", Json(Check("999999", "Parcel"))["Error"]);
            // A valid document that was never forwarded answers its prefix, origin 1 and OGMNO 0.
            Assert.Equal("1|D|1|0", string.Join("|", new[] { "Status", "Prefix", "OriginId", "OGMNO" }.Select(f => (string)Json(Check("100010", "Document"))[f])));
            Db.Exec(@"INSERT INTO BookingMaster (BookingDate, ProductId, Prefix, FullCNoteNo, CNoteNo, BranchId, TypeId, Destination, WeightKgs, WeightGms)
 VALUES ('2024-05-08', 3, 'M', 'M300001', '300001', 2, 'Cash', 2, 0, 0), ('2024-05-08', 2, 'P', 'P200550', '200550', 2, 'Cash', 2, 3, 0);
INSERT INTO BookingDetails (BookingId, PCNote, WtKg, WtGrm, ChWt) VALUES (1, 'M300002', 1, 750, 1.750)");
            // M300002 is a piece listed in the BookingDetails of booking M300001. The answer
            // therefore gives the piece's own weight of 1 kg 750 g and its master number.
            Assert.Equal("1|1|750|M300001", string.Join("|", new[] { "Status", "WtKgs", "WtGms", "MasterCNoteNo" }.Select(f => (string)Json(Check("M300002", "Parcel"))[f])));
            var ok = Json(Check("200550", "Parcel"));
            // Grams come back as three digits, so WeightGms 0 is answered as 000. The origin is
            // the booking branch, 2.
            Assert.Equal("1|2|2|3|000", string.Join("|", new[] { "Status", "OriginId", "DestinationId", "WtKgs", "WtGms" }.Select(f => (string)ok[f])));
            Db.Exec("UPDATE BookingMaster SET TypeId = 'CANCEL'");
            // After the booking is cancelled, the C.Note is answered with Status 0.
            Assert.Equal("0", Json(Check("200550", "Parcel"))["Status"]);
        }

        [Fact]
        public void SpecialParcelInIsStoredOnceAndListed()
        {
            // The digits 200020 are stored as P200020, and Status is the string 1.
            Assert.Equal("1", Json(Svc.InsertUpdateParcelInDetail("200020", "2024-05-10", "2", "", "2", "1", "500", "1", "2", "1", "3"))["Status"]);
            var row = Json(Svc.SelParcelInDetail("0", "1", "0", "2024-05-10", "2024-05-10", ""))["SpecialParcelIn"].Single();
            Assert.Equal("P200020|Mumbai Branch|Mumbai|500", row["FullCNoteNo"] + "|" + row["OriginName"] + "|" + row["DestinationName"] + "|" + row["WtGms"]);
            Assert.Single(Json(Svc.SelParcelInDetail("0", "0", "2", "", "", "P200020"))["SpecialParcelIn"]);
            // Branch 4 has no entries and 2024-05-11 has no rows, so both answer Status 0.
            Assert.Equal("0", Json(Svc.SelParcelInDetail("0", "0", "4", "", "", ""))["Status"]);
            Assert.Equal("0", Json(Svc.SelParcelInDetail("0", "0", "0", "2024-05-11", "", ""))["Status"]);
            // A second entry for P200020 is refused even though its other values differ.
            Assert.Equal("P200020 already added as special parce in details.", Json(Svc.InsertUpdateParcelInDetail("P200020", "2024-05-11", "2", "", "2", "1", "0", "1", "2", "4", "3"))["Error"]);
            Inward("BOMP0001", "200001");
            // Once 200001 has an OGM inward, a special parcel-in for it is refused. The same call
            // with only the tenth argument changed from 1 to 4 is accepted.
            Assert.Equal("P200001 already inward done. Can not allow duplicate inward.", Json(Svc.InsertUpdateParcelInDetail("200001", "2024-05-11", "2", "", "2", "1", "0", "1", "2", "1", "3"))["Error"]);
            Assert.Equal("1", Json(Svc.InsertUpdateParcelInDetail("200001", "2024-05-11", "2", "", "2", "1", "0", "1", "2", "4", "3"))["Status"]);
        }
    }
}
