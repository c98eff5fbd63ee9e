using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace mCourier.Tests
{
    public class LocalTests : DbTest
    {
        static readonly string Mon = FinancialYear + DateTime.Now.ToString("MM");

        public LocalTests()
        {
            Db.SeedMasters();
        }

        // A local outward from Pune Hub (1) and a local inward at Pune Camp (3).
        string Out(string fwd, string type, string date = "2025-06-10") =>
            (string)Json(Svc.InsertUpdateLocalOutwardMaster("0", "1", type, "", fwd, "Ravi", date, "0", "0", "0", "", "N", "2", "1"))["LOMID"];

        string In(string from, string type, string date = "2025-06-11") =>
            (string)Json(Svc.InsertUpdateLocalInwardMaster("0", type, "", date, "3", from, "0", "0", "0", "", "Y", "2"))["LIMID"];

        string OutCNote(string lom, string cNote, string dest = null) => (string)Json(dest == null
            ? Svc.InsertUpdateLocalOutwardDetails("0", lom, "1", "", cNote, "", "", "1", "200", "1", "", "N", "2")
            : Svc.InsertUpdateLocalOutwardDetailsDest("0", lom, "2", "", cNote, "", "", "1", "200", "1", "", "N", "2", dest))["Error"];

        string InCNote(string lim, string cNote) =>
            (string)Json(Svc.InsertUpdateLocalInwardDetails("0", lim, "1", "", cNote, "", "", "1", "200", "1", "2", "", "1", "2"))["Error"];

        JObject VOut(string cNote, string type) => Json(Svc.ValidateLocalOutwardCNote(cNote, type, "ravi", "Pune Hub", "M1", "Pune Camp", "1", "1", "3"));

        JObject VIn(string cNote, string type, string branchId) =>
            Json(Svc.ValidateLocalInwardCNote(cNote, type, "camp", "Pune Camp", "M1", "Pune Hub", "1", branchId, "3", "4", "Y"));

        static string Rows(string sql) => Db.Scalar<string>(sql);

        [Fact]
        public void ManifestNumbersFollowTheMonthsHighest()
        {
            Assert.Equal(Mon + "00001", (string)Json(Svc.GetNextLocalOutwardManifestNo())["MNo"]);
            Assert.Equal(Mon + "00001", (string)Json(Svc.GetNextLocalInwardManifestNo())["MNo"]);
            Db.Exec("INSERT INTO LocalOutwardMaster (BranchId, ManifestNo, OutwardDate) VALUES (1, @a, now()), (1, '252599999999', now())", new { a = Mon + "00009" });
            Assert.Equal("3", Out("3", "Document"));
            Out("3", "Document");
            In("1", "Document");
            Assert.Equal(Mon + "00012", (string)Json(Svc.GetNextLocalOutwardManifestNo())["MNo"]);
            Assert.Equal(Mon + "00002", (string)Json(Svc.GetNextLocalInwardManifestNo())["MNo"]);
            Svc.InsertUpdateLocalOutwardMaster("4", "1", "Parcel", Mon + "00011", "2", "Sunil", "2025-06-12", "0", "0", "0", "", "Y", "2", "1");
            Assert.Equal(Mon + "00010:3," + Mon + "00011:2", Rows("SELECT string_agg(ManifestNo || COALESCE(':' || ForwardTo, ''), ',' ORDER BY LOMId) FROM LocalOutwardMaster WHERE LOMId > 2"));
        }

        [Fact]
        public void LocalOutwardCNotesRefuseDuplicatesAndKeepTheDestination()
        {
            string lom = Out("3", "Parcel");
            Assert.Equal("CNote saved.", OutCNote(lom, "100001"));
            Assert.Equal("CNote saved.", OutCNote(lom, "P200001", "2"));
            Assert.Equal("Duplicate Entry not allowed.", OutCNote(lom, "D100001"));
            Assert.Equal("Duplicate Entry not allowed.", OutCNote(lom, "200001", "1"));
            Assert.Equal("CNote saved.", OutCNote(Out("3", "Parcel"), "100001"));
            Assert.Equal("D100001:,P200001:2,D100001:", Rows("SELECT string_agg(FullCNoteNo || ':' || COALESCE(DestinationId::text, ''), ',' ORDER BY LODId) FROM LocalOutwardDetails"));
        }

        [Fact]
        public void LocalOutwardTotalsConfirmationAndListFilters()
        {
            string lom = Out("3", "Parcel");
            Out("3", "Document");
            Out("2", "Parcel");
            Out("3", "Parcel", "2025-05-01");
            Svc.UpdateLocalOutwardWTPcs(lom, "2500", "3", "2");
            Assert.Equal("1", Json(Svc.UpdateLocalOutwardIsConfirm(lom, "Y"))["Status"]);
            var row = Json(Svc.selLocalOutwardMaster("1", "2025-06-01", "2025-06-30", "3", "PARCEL"))["LOCAL"].Single();
            Assert.Equal(new object[] { 1, "Pune Camp", 2, 500, 3, true }, new object[] { (int)row["LOMId"], (string)row["ForwardToName"],
                (int)row["TotWtKgs"], (int)row["TotWtGms"], (int)row["TotPcs"], (bool)row["IsConfirm"] });
            Assert.Equal(3, Json(Svc.selLocalOutwardMaster("1", "2025-06-01", "2025-06-30", "0", ""))["LOCAL"].Count());
            Assert.Equal("Local Outward Not Found.", Json(Svc.selLocalOutwardMaster("2", "", "", "0", ""))["Error"]);
        }

        [Fact]
        public void LocalOutwardPrintListsTheCNotesLeftAfterDelete()
        {
            string lom = Out("3", "Parcel");
            OutCNote(lom, "100001");
            OutCNote(lom, "200001", "2");
            var print = Json(Svc.printLocalOutwardManifest(lom))["LOCALOUT"];
            Assert.Equal(new[] { "D100001", "P200001" }, print.Select(r => (string)r["FullCNoteNo"]));
            Assert.Equal(Mon + "00001 Pune Camp Mumbai", print[1]["ManifestNo"] + " " + print[1]["ForwardToName"] + " " + print[1]["DestinationName"]);
            Assert.Equal("1", Json(Svc.delLocalOutwardDetails("1"))["Status"]);
            Assert.Equal("P200001", Json(Svc.printLocalOutwardManifest(lom))["LOCALOUT"].Single()["FullCNoteNo"]);
            Assert.Equal("Local Outward Not Found.", Json(Svc.printLocalOutwardManifest("9"))["Error"]);
        }

        // P200001 booked at Mumbai, came by a parcel OGM with its weight and was taken in at Pune Hub.
        static void Consignments()
        {
            Db.Exec(@"INSERT INTO BookingMaster (BookingDate, ProductId, FullCNoteNo, CNoteNo, BranchId, TypeId) VALUES (now(), 2, 'P200001', '200001', 2, 'CASH'),
 (now(), 2, 'P200003', '200003', 2, 'CANCEL'), (now(), 2, 'P200004', '200004', 2, 'CASH'), (now(), 1, 'D100001', '100001', 1, 'CASH'), (now(), 1, 'D100003', '100003', 1, 'CASH');
INSERT INTO OGMOutwardMaster (BranchId, OutwardTypeId, OGMNo, OutwardDate, ForwardedTo) VALUES (2, 'Parcel', 'OGM1', now(), 1);
INSERT INTO OGMOutwardDetails (OGMOutwardMId, FullCNoteNo, CNoteNo, WtKgs, WtGms, Pcs, Destination) VALUES (1, 'P200001', '200001', 3, 250, 2, 1), (1, 'D100003', '100003', 0, 100, 1, 1);
INSERT INTO OGMInwardMaster (OGMIDate, ReceivedBy) VALUES (now(), 1); INSERT INTO OGMInwardDetails (OGMInwardMId, FullCNoteNo, CNoteNo) VALUES (1, 'P200001', '200001');");
        }

        [Fact]
        public void ValidLocalOutwardCNoteAnswersItsOGMWeightAndPieces()
        {
            Consignments();
            var ok = VOut("P200001", "Parcel");
            Assert.Equal("1 3 250 2 P200001 1 2", string.Join(" ", new[] { "Status", "WtKgs", "WtGms", "Pcs", "MasterCNoteNo", "DestinationId", "PId" }.Select(k => ok[k])));
            Assert.Equal("1", VOut("D100001", "Document")["Pcs"]);
        }

        [Fact]
        public void LocalOutwardRefusalsAreNotified()
        {
            Consignments();
            Assert.Equal("Blocked C.Note.", VOut("D100900", "Document")["Error"]);
            Assert.Equal("Invalid CNote Number.", VOut("X999999", "Document")["Error"]);
            Assert.Equal("Booking Not Found.You can not do Local Outward.", VOut("D100002", "Document")["Error"]);
            Assert.Equal("Booking Not Found.You can not do Local Outward.", VOut("P200002", "Parcel")["Error"]);
            Assert.Equal("CANCELLED Booking can not be Local Outward.", VOut("P200003", "Parcel")["Error"]);
            Assert.Equal("Inward Not Found.You can not do Local Outward.", VOut("P200004", "Parcel")["Error"]);
            Assert.Equal("Invalid Product. Bag", VOut("B800001", "Parcel")["Error"]);
            Assert.Equal("Document can not be Outward as PARCEL.", VOut("D100001", "Parcel")["Error"]);
            Assert.Equal("PARCEL can not be Outward as DOCUMENT.", VOut("P200001", "Document")["Error"]);
            Assert.Equal("In DOCUMENT Parcel is not allowed.", VOut("D100003", "Document")["Error"]);
            Assert.Equal("BLOCKED,INVALID CNOTE,BOOKING COMPULSION,BOOKING COMPULSION,CANCELLED BOOKING,INWARD COMPULSION",
                Rows("SELECT string_agg(Category, ',' ORDER BY NotificationId) FROM Notification WHERE Module = 'LOCAL OUT'"));
        }

        [Fact]
        public void LocalInwardCNotesRefuseDuplicates()
        {
            string lim = In("1", "Document");
            Assert.Equal("CNote saved.", InCNote(lim, "100001"));
            Assert.Equal("CNote saved.", InCNote(lim, "100002"));
            Assert.Equal("Duplicate Entry not allowed.", InCNote(lim, "D100001"));
            Assert.Equal("D100001:2:1,D100002:2:1", Rows("SELECT string_agg(FullCNoteNo || ':' || DestinationId || ':' || RecFromBranchId, ',' ORDER BY LIDId) FROM LocalInwardDetails"));
        }

        [Fact]
        public void LocalInwardTotalsConfirmationAndListFilters()
        {
            string lim = In("1", "Parcel");
            In("1", "Document");
            In("2", "Parcel");
            In("1", "Parcel", "2025-07-01");
            Assert.Equal("1", Json(Svc.UpdateLocalInwardWTPcs(lim, "1050", "2", "2"))["Status"]);
            Svc.UpdateLocalInwardIsConfirm(lim, "Y");
            var row = Json(Svc.SelLocalInwardMaster("3", "2025-06-01", "2025-06-30", "1", "parcel"))["LocalIn"].Single();
            Assert.Equal(new object[] { 1, "Pune Hub", 1, 50, 2, true }, new object[] { (int)row["LIMId"], (string)row["ReceivedFromName"],
                (int)row["TotWtKgs"], (int)row["TotWtGms"], (int)row["TotPcs"], (bool)row["IsConfirm"] });
            Assert.Equal(4, Json(Svc.SelLocalInwardMaster("3", "", "", "0", ""))["LocalIn"].Count());
            Assert.Equal("No data found for Local Inward.", Json(Svc.SelLocalInwardMaster("1", "", "", "0", ""))["Error"]);
        }

        [Fact]
        public void LocalInwardPrintListsTheCNotesLeftAfterDelete()
        {
            string lim = In("1", "Document");
            InCNote(lim, "100001");
            InCNote(lim, "100002");
            var print = Json(Svc.printLocalInwardManifest(lim))["LocalIN"];
            Assert.Equal("D100001 D100002 Pune Camp Pune Hub Mumbai", string.Join(" ", print.Select(r => (string)r["FullCNoteNo"]))
                + " " + print[0]["ReceivedByName"] + " " + print[0]["ReceivedFromName"] + " " + print[0]["DestinationName"]);
            Assert.Equal("1", Json(Svc.delLocalInwardDetails("1"))["Status"]);
            Assert.Equal("D100002", Json(Svc.printLocalInwardManifest(lim))["LocalIN"].Single()["FullCNoteNo"]);
            Assert.Equal("No data found for Local Inward.", Json(Svc.printLocalInwardManifest("9"))["Error"]);
        }

        [Fact]
        public void LocalInwardCNoteMustStandOnALocalOutwardToTheBranch()
        {
            Consignments();
            string lom = Out("3", "Parcel");
            OutCNote(lom, "100001");
            var ok = VIn("D100001", "Document", "3");
            Assert.Equal("1 1 200 1 1 Pune Hub", string.Join(" ", new[] { "Status", "WtKgs", "WtGms", "Pcs", "RecBId", "RecBName" }.Select(k => ok[k])));
            Assert.Equal("Invalid CNoteNo.", VIn("D100001", "Document", "4")["Error"]);
            Assert.Equal("000", Json(Svc.ValidateLocalInwardCNote("D100001", "Document", "camp", "Pune Camp", "M1", "Pune Hub", "1", "3", "3", "4", "N"))["WtGms"]);
            Assert.Equal("Blocked C.Note.", VIn("D100900", "Document", "3")["Error"]);
            Assert.Equal("Invalid CNote Number.", VIn("X999999", "Document", "3")["Error"]);
            Assert.Equal("Booking Not Found.You can not do Local Inward.", VIn("P200002", "Parcel", "3")["Error"]);
            Assert.Equal("BLOCKED,INVALID CNOTE,BOOKING COMPULSION", Rows("SELECT string_agg(Category, ',' ORDER BY NotificationId) FROM Notification WHERE Module = 'LOCAL IN'"));
        }
    }
}
