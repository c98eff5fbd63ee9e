/*
 * Tests the master lookups and login of Service1. Most tests call it directly through Svc; one
 * calls it over SOAP. Each JSON string answer is read through Json. Every test starts from the
 * seeded masters, and some add their own rows with Db.Exec first. An answer carries either a named
 * list, such as CityData or BranchData, or an Error text, and Status values come back as strings.
 * The series checks go straight to CNoteMaster_BAL, and the last test pins down the ToNumber
 * string helper.
 */
using System.Linq;
using System.ServiceModel;
using mCourier_BAL;
using mCourier_WCF;
using Xunit;

namespace mCourier.Tests
{
    public class MasterTests : DbTest
    {
        /// <summary>
        /// xUnit builds a new instance for each Fact, so the seed runs before every test.
        /// </summary>
        public MasterTests()
        {
            Db.SeedMasters();
        }

        [Fact]
        public void HostAnswersOverSoap()
        {
            // Hosts Service1 in-process from its configured endpoint and calls it over
            // BasicHttpBinding at the host's first base address. This shows the contract works
            // across SOAP, not only through direct calls.
            using (var host = new ServiceHost(typeof(Service1)))
            {
                host.Open();
                var factory = new ChannelFactory<IService1>(new BasicHttpBinding(), new EndpointAddress(host.BaseAddresses[0]));
                IService1 client = factory.CreateChannel();
                Assert.Equal("You entered: 5", client.GetData(5));
                // With BoolValue true and an empty StringValue, the answer's StringValue is just
                // Suffix.
                Assert.Equal("Suffix", client.GetDataUsingDataContract(new CompositeType { BoolValue = true, StringValue = "" }).StringValue);
                Assert.Equal("Pune", Json(client.selCity())["CityData"][0]["CityName"]);
                // The channel factory is closed before the using block closes the host.
                factory.Close();
            }
        }

        [Fact]
        public void UserLoginAnswersTheUser()
        {
            var answer = Json(Svc.userLogin("ADMIN"));
            // Status is the string 1, not a number. An unknown name gets an Error text instead of
            // Users.
            Assert.Equal("1", answer["Status"]);
            Assert.Equal(2, (int)answer["Users"][0]["RoleID"]);
            Assert.Equal("Invalid Username.", Json(Svc.userLogin("nobody"))["Error"]);
        }

        [Fact]
        public void BranchUsersLoginOnlyWithinTheRenewalDate()
        {
            // punehub is refused outright. After branch 1's ReNewDate is cleared, ravi is refused
            // too, so a NULL renewal date does not let a branch user in.
            Assert.StartsWith("Software Expired.", (string)Json(Svc.userLogin("punehub"))["Error"]);
            Db.Exec("UPDATE BranchMaster SET ReNewDate = NULL WHERE BranchId = 1");
            Assert.StartsWith("Software Expired.", (string)Json(Svc.userLogin("ravi"))["Error"]);
        }

        [Fact]
        public void MasterLookupsAnswerTheirRows()
        {
            Db.Exec(@"INSERT INTO AreaMaster (AreaName, CityId, PinCode) VALUES ('Camp', 1, '411001'), ('Kothrud', 1, '411038');
INSERT INTO Settings (SCode, SValue) VALUES ('OTP', 'Y'); INSERT INTO NoDeliveryReason (Reason) VALUES ('Door locked');
INSERT INTO CoLoader (CoLoaderName, BranchId) VALUES ('Fast Movers', 1), ('Road Link', 2);");
            // Cities come back in name order.
            Assert.Equal(new[] { "Ahmedabad", "Mumbai", "Pune" }, Json(Svc.selCity())["CityData"].Select(c => (string)c["CityName"]));
            Assert.Equal(2, Json(Svc.selState())["StateData"].Count());
            // Only branches 4, 2 and 1 appear in this list, in that order.
            Assert.Equal(new[] { 4, 2, 1 }, Json(Svc.selBranch())["BranchData"].Select(b => (int)b["BranchId"]));
            Assert.Equal("Pune Camp", Json(Svc.selSubBranch("1"))["SubBranchData"][0]["BranchName"]);
            // A branch with no sub-branch gets an Error rather than an empty list.
            Assert.Equal("Sub Branch Not Found.", Json(Svc.selSubBranch("2"))["Error"]);
            Assert.Equal("Acme Traders", Json(Svc.selClient("1"))["ClientData"].Single()["CompanyName"]);
            // An empty PIN lists every area of city 1, and a PIN narrows the list to that one
            // area.
            Assert.Equal(2, Json(Svc.selArea("1", ""))["Areas"].Count());
            Assert.Equal("Kothrud", Json(Svc.selArea("1", "411038"))["Areas"].Single()["AreaName"]);
            Assert.Equal("Y", Json(Svc.selSettings("OTP"))["Settings"][0]["SValue"]);
            Assert.Equal("Invalid Setting Code.", Json(Svc.selSettings("NONE"))["Error"]);
            Assert.Equal("Door locked", Json(Svc.selNoDeliveryReason())["NoDelReason"][0]["Reason"]);
            // With a branch id of 2, only that branch's co-loader and delivery boy come back.
            Assert.Equal("Road Link", Json(Svc.selCoLoader("0", "2"))["CLData"].Single()["CoLoaderName"]);
            Assert.Equal("Sunil", Json(Svc.selDeliveryBoy("0", "2"))["DeliveryBoy"].Single()["DBName"]);
        }

        [Fact]
        public void BranchListsFollowTheRole()
        {
            // Branch 1 may forward to 2, 3 and 4. Branch 3 may take Local Inward from 1 and Bag
            // Inward from 2.
            Db.Exec(@"INSERT INTO BranchForwardTo (BranchId, ForwardTo) VALUES (1, 2), (1, 3), (1, 4);
INSERT INTO InwardBranchMaster (BranchId, InwardBranchId, ActName, IsOutBase) VALUES (3, 1, 'Local Inward', 'Y'), (3, 2, 'Bag Inward', 'N');");
            // Only the first argument changes between these calls for branch 1. A value of 3 gives
            // [3], 6 gives [2, 3], 5 gives [2], and 4 gives all three forward-to rows as [4, 2,
            // 3].
            Assert.Equal(new[] { 3 }, Json(Svc.SelLocalOutwardBranchList("3", "1", ""))["SubBranchData"].Select(b => (int)b["BranchId"]));
            Assert.Equal(new[] { 2, 3 }, Json(Svc.SelLocalOutwardBranchList("6", "1", ""))["SubBranchData"].Select(b => (int)b["BranchId"]));
            Assert.Equal(new[] { 2 }, Json(Svc.SelLocalOutwardBranchList("5", "1", ""))["SubBranchData"].Select(b => (int)b["BranchId"]));
            Assert.Equal(new[] { 4, 2, 3 }, Json(Svc.SelLocalOutwardBranchList("4", "1", ""))["SubBranchData"].Select(b => (int)b["BranchId"]));
            // The inward list also depends on the last argument: list gives [2, 3], while save
            // gives nothing.
            Assert.Equal(new[] { 2, 3 }, Json(Svc.SelLocalInwardBranchList("4", "1", "list"))["SubBranchData"].Select(b => (int)b["BranchId"]));
            Assert.Empty(Json(Svc.SelLocalInwardBranchList("5", "1", "save"))["SubBranchData"]);
            Assert.Equal(new[] { 1 }, Json(Svc.SelLocalInwardBranchList("3", "3", "list"))["SubBranchData"].Select(b => (int)b["BranchId"]));
        }

        [Fact]
        public void AllotmentNamesTheBranchOrTheParty()
        {
            // The number's series decides the answer. D100010 is allotted to a branch, and D100510
            // to a party, answered with Status 2 and the client's name. P200510 goes to Mumbai
            // Branch, and D100700 to nobody.
            Assert.Equal("Pune Hub", Json(Svc.selAllotment("", "D100010"))["branchname"]);
            var party = Json(Svc.selAllotment("", "D100510"));
            Assert.Equal("2", party["Status"]);
            Assert.Equal("Acme Traders", party["clientname"]);
            Assert.Equal("Mumbai Branch", Json(Svc.selAllotment("", "P200510"))["branchname"]);
            Assert.Equal("No Allotment Found.", Json(Svc.selAllotment("", "D100700"))["Error"]);
        }

        [Fact]
        public void SeriesChecksMatchPrefixAndRange()
        {
            var cnote = new CNoteMaster_BAL();
            // The arguments are prefix, from and to, all as strings. An empty prefix still finds
            // the series, a given prefix must match, and 101000 falls outside the series.
            Assert.Equal(1, cnote.CHK_CNoteIncoming("", "100000", "100000", true).Single().ProductId);
            Assert.Equal(1, cnote.CHK_CNoteIncoming("D", "100999", "100999", true).Count);
            Assert.Empty(cnote.CHK_CNoteIncoming("P", "100500", "100500", true));
            Assert.Empty(cnote.CHK_CNoteIncoming("", "101000", "101000", true));
            // 100500 has no branch allotment. 100950 falls in a blocked series, while 100899 does
            // not.
            Assert.Empty(cnote.CHK_CNoteAlloteBranch("", "100500", "100500"));
            Assert.Single(cnote.CHK_BlockSeries("", "100950", "100950"));
            Assert.Empty(cnote.CHK_BlockSeries("", "100899", "100899"));
        }

        [Fact]
        public void ToNumberKeepsTheDigits()
        {
            // ToNumber drops the non-digit prefix, so removing its result from the original leaves
            // exactly the prefix.
            Assert.Equal("100234", "M100234".ToNumber());
            Assert.Equal("M", "M100234".Replace("M100234".ToNumber(), ""));
        }
    }
}
