using System;
using System.Configuration;
using System.IO;
using Dapper;
using Newtonsoft.Json.Linq;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace mCourier.Tests
{
    // The test database: made once from the shipped schema, emptied before each test.
    public static class Db
    {
        static bool created;

        static string ConnectionString
        {
            get { return ConfigurationManager.ConnectionStrings["mCourier"].ConnectionString; }
        }

        public static void Reset()
        {
            if (!created)
            {
                var admin = new NpgsqlConnectionStringBuilder(ConnectionString);
                string name = admin.Database;
                admin.Database = "postgres";
                using (var con = new NpgsqlConnection(admin.ConnectionString))
                {
                    con.Execute("DROP DATABASE IF EXISTS " + name + " WITH (FORCE)");
                    con.Execute("CREATE DATABASE " + name);
                }
                Exec(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")));
                created = true;
            }
            Exec("DO $$ BEGIN EXECUTE (SELECT 'TRUNCATE ' || string_agg(tablename, ',') || ' RESTART IDENTITY' FROM pg_tables WHERE schemaname = 'public'); END $$");
        }

        // Masters most tests stand on: Pune hub (1) with its sub-branch Pune Camp (3), Mumbai (2), Ahmedabad (4);
        // products 1 Document, 2 Parcel, 3 Multi, 4 Sheet, 8 Bag; series D1000xx, P2000xx, M3000xx allotted to branch 1.
        public static void SeedMasters()
        {
            Exec(@"INSERT INTO StateMaster (StateName, StateCode) VALUES ('Maharashtra', 'MH'), ('Gujarat', 'GJ');
INSERT INTO CityMaster (CityCode, CityName, StateId, Status) VALUES ('PNQ', 'Pune', 1, true), ('BOM', 'Mumbai', 1, true), (NULL, 'Ahmedabad', 2, true), ('OLD', 'Old Town', 1, false);
INSERT INTO BranchMaster (BranchName, BranchCode, BranchTypeId, CityId, StateId, SubBranchId, ReNewDate, UserName, IsOGMInward) VALUES
 ('Pune Hub', 'PNH', 1, 1, 1, 0, '2024-03-31', 'punehub', true), ('Mumbai Branch', 'MUB', 2, 2, 1, 0, NULL, 'mumbai', false),
 ('Pune Camp', 'PNC', 3, 1, 1, 1, NULL, 'camp', false), ('Ahmedabad Franchise', 'AMF', 4, 3, 2, 0, NULL, 'ahmedabad', false);
INSERT INTO UserMaster (U_Name, RoleID, DocId, CUG) VALUES ('admin', 2, NULL, NULL), ('punehub', 3, 1, '9000000009'), ('ravi', 4, 1, '9000000001');
INSERT INTO DeliveryBoyMaster (DBName, MobileNo, BranchId) VALUES ('Ravi', '9000000001', 1), ('Sunil', '9000000002', 2);
INSERT INTO ClientMaster (CompanyName, BranchID, MobileNo) VALUES ('Acme Traders', 1, '9111111111'), ('Globe Exports', 2, '9222222222');
INSERT INTO ProductMaster (ProductID, ProductName, Prefix, IsBookingCompulsory) VALUES (1, 'Document', 'D', false), (2, 'Parcel', 'P', true),
 (3, 'Multi', 'M', true), (4, 'Sheet', 'S', false), (8, 'Bag', 'B', false);
INSERT INTO CNoteIncoming (Prefix, ProductId, FromNo, ToNo) VALUES ('D', 1, 100000, 100999), ('P', 2, 200000, 200999), ('M', 3, 300000, 300999), ('B', 8, 800000, 800999);
INSERT INTO CNoteAlloteBranch (Prefix, ProductId, BranchId, FromNo, ToNo) VALUES ('D', 1, 1, 100000, 100499), ('P', 2, 1, 200000, 200499),
 ('M', 3, 1, 300000, 300499), ('B', 8, 1, 800000, 800499);
INSERT INTO CNoteAlloteParty (Prefix, ProductId, AlloteType, ClientId, PaymentMode, FromNo, ToNo) VALUES ('D', 1, 'Party', 1, 'Credit', 100500, 100599),
 ('P', 2, 'Branch', 2, 'Cash', 200500, 200599);
INSERT INTO BlockSeries (Prefix, ProductId, FromNo, ToNo) VALUES ('D', 1, 100900, 100999);");
        }

        public static void Exec(string sql, object param = null)
        {
            using (var con = new NpgsqlConnection(ConnectionString))
            {
                con.Execute(sql, param);
            }
        }

        public static T Scalar<T>(string sql, object param = null)
        {
            using (var con = new NpgsqlConnection(ConnectionString))
            {
                return con.ExecuteScalar<T>(sql, param);
            }
        }
    }

    public abstract class DbTest
    {
        protected readonly mCourier_WCF.Service1 Svc = new mCourier_WCF.Service1();

        // The financial year (April to March) that manifest and DRS numbers begin with, e.g. "2627" for 2026-27.
        static readonly int Year = DateTime.Now.Month > 3 ? DateTime.Now.Year : DateTime.Now.Year - 1;
        protected static readonly string FinancialYear = (Year % 100).ToString("00") + ((Year + 1) % 100).ToString("00");

        protected DbTest()
        {
            Db.Reset();
        }

        protected static JObject Json(string answer)
        {
            return JObject.Parse(answer);
        }
    }
}
