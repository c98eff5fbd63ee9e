/*
 * Exercises the outward manifest (OGM) service calls end to end against the database and checks
 * the JSON each one answers. Master and Add build a manifest and its C.Note rows, and Check
 * validates a C.Note for the Parcel manifest PNQP0001. The tests pin down several rules:
 * per-branch and per-type numbering, date limits, the booking and inward checks on C.Notes with
 * their Notification log, bag allotment and reuse, totals, printing, deletion and the listing
 * filters.
 */
using System;
using System.Linq;
using Xunit;

namespace mCourier.Tests
{
    public class OGMOutwardTests : DbTest
    {
        /// <summary>
        /// Formatted as yyyy-MM-dd because the service takes dates as strings and the listing
        /// filters compare against it.
        /// </summary>
        static readonly string Today = DateTime.Today.ToString("yyyy-MM-dd");

        /// <summary>
        /// xUnit builds a new instance for every test, so this runs before each one.
        /// </summary>
        public OGMOutwardTests()
        {
            Db.SeedMasters();
        }

        // A manifest made by user 2 (punehub, of branch 1), forwarded to a branch.
        string Master(string type = "Document", string forwardTo = "2", string date = null, string city = "PNQ", string role = "3", string id = "0")
        {
            // Arguments are positional. The "1500" here is what the tests later read back as
            // TotalWtKg 1.5, so changing it breaks the weight lookups in
            // MasterTakesTheNextNumberOfTheUsersBranch.
            return Svc.InsertUpdateOGMOutwardMaster(id, type, "", date ?? Today, "Air", forwardTo, "OTC1", "0", "", "2", "1", "1500", "2", "DOX",
                city, "Pune", role, "Pune Hub", "1");
        }

        string Add(string ogm, string cnote, string bag, string kg = "", string gm = "")
        {
            // Answers the new detail's OGMDID, and the kg and gm fields stay empty unless the
            // caller passes them.
            return (string)Json(Svc.InsertUpdateOGMOutwardDetails("0", ogm, "1", "", cnote, bag, "Bag", "", kg, gm, "1", "", "0", "2", "2"))["OGMDID"];
        }

        string Check(string cnote, string type = "Parcel")
        {
            return Svc.ValidateOGMOutwardCNote("1", cnote, type, "punehub", "Pune Hub", "PNQP0001", "Mumbai Branch", "1", "2");
        }

        [Fact]
        public void MasterTakesTheNextNumberOfTheUsersBranch()
        {
            // Before any manifest exists the Document series starts at 0001, with prefix city code
            // PNQ and type letter D.
            Assert.Equal("PNQD0001", Json(Svc.getMaxOGMNo("Document", "PNQ", "Pune", "1", "Pune Hub", "3"))["OgmNo"]);
            Assert.Equal("1", Json(Master())["OGMMID"]);
            Assert.Equal("PNQD0001", Db.Scalar<string>("SELECT OGMNo FROM OGMOutwardMaster WHERE BranchId = 1 AND TotalWtKg = 1.5"));
            Assert.Equal("PNQD0002", Json(Svc.getMaxOGMNo("Document", "PNQ", "Pune", "1", "Pune Hub", "3"))["OgmNo"]);
            // An id other than "0" updates the existing manifest instead of inserting one, so
            // forwardTo 4 replaces ForwardedTo and no new number is taken.
            Json(Master(id: "1", forwardTo: "4"));
            Assert.Equal(4, Db.Scalar<int>("SELECT ForwardedTo FROM OGMOutwardMaster WHERE OGMNo = 'PNQD0001'"));
            // A date three days back is refused with an error text. A future date is refused only
            // through Status "-2".
            Assert.Equal("Invalid Date.", Json(Master(date: DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd")))["Error"]);
            Assert.Equal("-2", Json(Master(date: DateTime.Today.AddDays(1).ToString("yyyy-MM-dd")))["Status"]);
        }

        [Fact]
        public void NumberingRules()
        {
            // Branch 2 already holds PNQD0041 and branch 1 holds PNQD0009 and PNQD0010. Next
            // numbers are therefore PNQD0011 for branch 1 and PNQD0042 for branch 2: the maximum
            // of that branch plus one.
            Db.Exec("INSERT INTO OGMOutwardMaster (BranchId, OGMNo, OutwardDate) VALUES (2, 'PNQD0041', now()), (1, 'PNQD0009', now()), (1, 'PNQD0010', now())");
            Assert.Equal("PNQD0011", Json(Svc.getMaxOGMNo("Document", "PNQ", "Pune", "1", "Pune Hub", "3"))["OgmNo"]);
            Assert.Equal("PNQD0042", Json(Svc.getMaxOGMNo("Document", "PNQ", "Pune", "2", "Pune Hub", "3"))["OgmNo"]);
            // Parcel keeps its own counter, so it starts at 0001 even though Document numbers
            // exist.
            Assert.Equal("PNQP0001", Json(Svc.getMaxOGMNo("Parcel", "PNQ", "Pune", "1", "Pune Hub", "3"))["OgmNo"]);
            // With an empty city code the prefix comes from the city name ("Pun"). This inserted
            // parcel counts, so the next one is PunP0002.
            Master("Parcel", city: "");
            Assert.Equal("PunP0002", Json(Svc.getMaxOGMNo("Parcel", "", "Pune", "1", "Pune Hub", "3"))["OgmNo"]);
            // Role "4" is expected to use letter H and the name-based prefix even though the city
            // code PNQ is passed.
            Master(role: "4");
            Assert.Equal("PunH0002", Json(Svc.getMaxOGMNo("Parcel", "PNQ", "Pune", "1", "Pune Hub", "4"))["OgmNo"]);
        }

        [Fact]
        public void ValidCNoteAnswersItsBooking()
        {
            Db.Exec(@"INSERT INTO BookingMaster (BookingDate, ProductId, Prefix, FullCNoteNo, CNoteNo, BranchId, TypeId, Destination, WeightKgs, WeightGms, NoOfPcs)
 VALUES (now(), 3, 'M', 'M300000', '300000', 1, 'CASH', 2, 3, 0, 2);
INSERT INTO BookingDetails (BookingId, PCNote, WtKg, WtGrm) VALUES (1, 'M300000', 1, 500), (1, 'M300001', 1, 500);");
            // M300001 is a piece of the multi-piece booking M300000. The answer reports the
            // piece's own weight (1 kg 500 g, one piece) with the master C.Note and booking id,
            // and a successful check writes no Notification row.
            var ok = Json(Check("M300001"));
            Assert.Equal("1", ok["Status"]);
            Assert.Equal(new[] { "1", "1", "500", "1", "M300000", "2", "Multi" },
                new[] { "Pcs", "WtKgs", "WtGms", "BookingId", "MasterCNoteNo", "DestinationId", "PName" }.Select(k => (string)ok[k]));
            Assert.Equal(0, Db.Scalar<int>("SELECT count(*) FROM Notification"));
        }

        [Fact]
        public void RefusedCNotesAnswerTheirErrorAndAreLogged()
        {
            Db.Exec(@"INSERT INTO BookingMaster (BookingDate, ProductId, Prefix, FullCNoteNo, CNoteNo, BranchId, TypeId, Destination, WeightKgs, WeightGms, NoOfPcs) VALUES
 (now(), 2, 'P', 'P200003', '200003', 1, 'CANCEL', 2, 1, 0, 1), (now(), 2, 'P', 'P200004', '200004', 2, 'CASH', 1, 4, 250, 1)");
            // Eight refusals are checked below but only six Notification rows are expected. The
            // two product-type mismatches are not logged, and the remaining rows follow the call
            // order.
            Assert.Equal("Blocked C.Note.", Json(Check("D100901"))["Error"]);
            Assert.Equal("Invalid CNote Number.", Json(Check("D100600"))["Error"]);
            Assert.Equal("Document can not be Outward as PARCEL.", Json(Check("D100001"))["Error"]);
            Assert.Equal("PARCEL can not be Outward as DOCUMENT.", Json(Check("P200001", "Document"))["Error"]);
            Assert.Equal("Booking Not Found.You can not do Outward.", Json(Check("D100002", "Document"))["Error"]);
            Assert.Equal("Booking Not Found.You can not do Outward.", Json(Check("P200002"))["Error"]);
            Assert.Equal("CANCELLED Booking can not be Outward.", Json(Check("P200003"))["Error"]);
            Assert.Equal("Inward Not Found.You can not do OGM Outward.", Json(Check("P200004"))["Error"]);
            Assert.Equal("BLOCKED,INVALID CNOTE,BOOKING COMPULSION,BOOKING COMPULSION,CANCELLED BOOKING,INWARD COMPULSION",
                Db.Scalar<string>("SELECT string_agg(Category, ',' ORDER BY NotificationId) FROM Notification WHERE Module = 'OGM OUT' AND DocNo = 'PNQP0001'"));
            // With an inward row for P200004 the same check now passes and answers the inward
            // weight of 250 g.
            Db.Exec(@"INSERT INTO OGMInwardMaster (OGMINo, OGMIDate, ReceivedBy) VALUES ('I1', now(), 1);
INSERT INTO OGMInwardDetails (OGMInwardMId, FullCNoteNo, CNoteNo, WtKgs, WtGms, Pcs, DestinationCityId) VALUES (1, 'P200004', '200004', 4, 250, 1, 1)");
            Assert.Equal("250", Json(Check("P200004"))["WtGms"]);
        }

        [Fact]
        public void BagMustBeAllottedToTheBranchAndUnused()
        {
            Master("Parcel");
            Add("1", "P200001", "B800001");
            // The bag already sits on manifest 1, and passing that manifest id is accepted and
            // echoes the bag.
            Assert.Equal("B800001", Json(Svc.ValidateOGMOutwardBagNo("Parcel", "B800001", "1", "1"))["BagNo"]);
            // For another manifest the same bag is a duplicate even in lower case, so the match
            // ignores case.
            Assert.Equal("Duplicate Bag No found.", Json(Svc.ValidateOGMOutwardBagNo("Parcel", "b800001", "2", "1"))["Error"]);
            Assert.Equal("Bag allotment not found.", Json(Svc.ValidateOGMOutwardBagNo("Parcel", "B800600", "2", "1"))["Error"]);
            // Bag B800002 is refused when the fourth argument is "2". A C.Note number is refused
            // the same way.
            Assert.Equal("Bag allotment not found.", Json(Svc.ValidateOGMOutwardBagNo("Parcel", "B800002", "2", "2"))["Error"]);
            Assert.Equal("Bag allotment not found.", Json(Svc.ValidateOGMOutwardBagNo("Parcel", "D100001", "2", "1"))["Error"]);
            // Document manifests skip the bag checks: even "X1" answers Status 1.
            Assert.Equal("1", Json(Svc.ValidateOGMOutwardBagNo("Document", "X1", "2", "1"))["Status"]);
        }

        [Fact]
        public void ManifestDetailsTotalsConfirmPrintAndLookups()
        {
            string ogm = (string)Json(Master())["OGMMID"];
            // Passed without its letter, this C.Note is stored as D100001, as the print and the
            // duplicate check below show.
            string d1 = Add(ogm, "100001", "B800001");
            Add(ogm, "D100002", "B800002", "2", "300");
            Assert.Equal("Duplicate Entry.", Json(Svc.InsertUpdateOGMOutwardDetails("0", ogm, "1", "", "d100001", "", "", "", "", "", "1", "", "0", "2", "2"))["Error"]);
            // The last bag used answers for argument "1" and gives Status "0" for "2".
            Assert.Equal("B800002", Json(Svc.getLastBagUsed("1"))["BagNo"]);
            Assert.Equal("0", Json(Svc.getLastBagUsed("2"))["Status"]);
            // 2350 sent here is printed as TotalWtKg 2.35.
            Svc.UpdateOGMOutwardWTPcs(ogm, "2350", "2", "2");
            var print = Json(Svc.OgmOutwardPrint(ogm))["OGMCNotes"];
            Assert.Equal(new[] { "D100001", "D100002" }, print.Select(r => (string)r["FullCNoteNo"]));
            Assert.Equal(new[] { 2.35m, 50m }, new[] { (decimal)print[0]["TotalWtKg"], (decimal)print[0]["WtGms"] });
            Assert.Equal("Mumbai", print[1]["DestinationName"]);
            var found = Json(Svc.GetOGMOutwardDetailByCNote("D100002"))["OGMCNotes"].Single();
            Assert.Equal(new[] { "PNQD0001", "Mumbai Branch", "300" }, new[] { (string)found["OGMNo"], (string)found["ForwardedToName"], (string)found["WtGms"] });
            // Deleting takes the detail id and the manifest id. Afterwards the C.Note lookup
            // answers "Data Not Found." and the print keeps one row.
            Svc.DeleteOgmOutwardCNote(d1, ogm);
            Assert.Equal("Data Not Found.", Json(Svc.GetOGMOutwardDetailByCNote("D100001"))["Error"]);
            Assert.Single(Json(Svc.OgmOutwardPrint(ogm))["OGMCNotes"]);

            // The manifest is not yet confirmed, so this listing finds nothing.
            Assert.Equal("Outward Not Found.", Json(Svc.selOGMOutward("0", "2", "1", "", "", "1", "", "", "0"))["Error"]);
            Svc.UpdateOGMOutwardIsConfirm(ogm, "1");
            // A second, confirmed Parcel manifest forwarded to 4 gets PNQP0001. The unconfirmed
            // Master() after it gets PNQD0002.
            Svc.UpdateOGMOutwardIsConfirm(Json(Master("Parcel", "4"))["OGMMID"].ToString(), "1");
            Master();
            // Only the two confirmed manifests match today's date range.
            Assert.Equal(2, Json(Svc.selOGMOutward("0", "2", "1", Today, Today, "1", "", "", "0"))["OGM"].Count());
            Assert.Equal("PNQP0001", Json(Svc.selOGMOutward("0", "2", "1", "", "", "1", "", "PARCEL", "0"))["OGM"].Single()["OGMNo"]);
            Assert.Equal("Mumbai Branch", Json(Svc.selOGMOutward("0", "2", "1", "", "", "1", "", "", "2"))["OGM"].Single()["ForwardedToName"]);
            Assert.Single(Json(Svc.selOGMOutward("0", "2", "1", "", "", "0", "PNQD0001", "", "0"))["OGM"]);
            // With the third argument "0", only the unconfirmed PNQD0002 is answered.
            Assert.Equal("PNQD0002", Json(Svc.selOGMOutward("0", "2", "0", "", "", "1", "", "", "0"))["OGM"].Single()["OGMNo"]);
            Assert.Equal("0", Json(Svc.selOGMOutward("0", "2", "1", "", "", "2", "", "", "0"))["Status"]);
        }
    }
}
