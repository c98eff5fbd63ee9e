/*
 * Covers OGM inward, where a branch takes in C.Notes that another branch sent out on an OGM
 * outward forwarded to it, plus lookups of bag forwards, bag inwards and special parcel in.
 * Pending work is found from OGMOutwardMaster rows whose ForwardedTo is the branch. An inward is
 * tied to its outward only by equal OGM number and receiving branch, not by an id. Writing an
 * inward takes two steps: InsertUpdateOGMInwardMaster returns the master id that each
 * InsertUpdateOGMInwardDetails call then needs. C.Note matches ignore case and accept the short or
 * the full number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using mCourier_DAL;

namespace mCourier_BAL
{
    // OGM inward: what a branch receives of the OGM outwards forwarded to it (ReceivedBy is that branch).
    public partial class Inward_BAL
    {
        // Columns SelOGMInward may be ordered by (default: inward date, else outward date).
        static readonly string[] InwardOrder = { "OGMInwardMId", "OGMINo", "OGMIDate", "OGMNo", "OutwardDate", "OutwardTypeId", "FromBranchName" };

        // The C.Notes of the OGM outwards forwarded to the branch, still pending (isReceived false) or already
        // taken in by an OGM inward at that branch (true); newest outward first.
        public List<USP_SEL_PND_OGMInwardByOGMOutNo_Result> selPendingOGMInwardByOGMOutNo(string ogmNo, string cNoteNo, int branchId, string outwardType, bool isReceived)
        {
            // A filter set to "" or 0 is off, and nulls become "" first so those tests hold. The
            // result has one row per outward detail line, with COALESCE turning a missing product,
            // city, weight or piece count into "" or 0. The expression Outward_BAL.Received builds
            // for alias o is compared with @isReceived, so one call lists pending C.Notes and the
            // other the received ones.
            return DB.Query<USP_SEL_PND_OGMInwardByOGMOutNo_Result>(@"SELECT o.OGMOutwardMId, o.OGMNo, o.OutwardTypeId, o.BranchId, o.ForwardedTo, d.OGMOutwardDId,
                d.CNoteNo AS PCNote, d.Prefix, d.FullCNoteNo, d.PId, COALESCE(p.ProductName, '') AS ProductName, COALESCE(d.Destination, 0) AS CityId,
                COALESCE(d.WtKgs, 0) AS WtKg, COALESCE(d.WtGms, 0) AS WtGrm, COALESCE(d.Pcs, 0) AS NoOfPcs, o.OutwardDate, COALESCE(o.OTC, '') AS OTC,
                COALESCE(o.OutwardModeId, '') AS OutwardModeId, COALESCE(f.BranchName, '') AS OriginName, COALESCE(t.BranchName, '') AS DestinationName, COALESCE(d.BagNo, '') AS BagNo
                FROM OGMOutwardDetails d JOIN OGMOutwardMaster o ON o.OGMOutwardMId = d.OGMOutwardMId
                LEFT JOIN ProductMaster p ON p.ProductID = d.PId LEFT JOIN BranchMaster f ON f.BranchId = o.BranchId LEFT JOIN BranchMaster t ON t.BranchId = o.ForwardedTo
                WHERE (@branchId = 0 OR o.ForwardedTo = @branchId) AND (@ogmNo = '' OR o.OGMNo = @ogmNo) AND (@cNoteNo = '' OR upper(@cNoteNo) IN (upper(d.CNoteNo), upper(d.FullCNoteNo)))
                AND (@outwardType = '' OR o.OutwardTypeId = @outwardType)
                AND " + Outward_BAL.Received("o") + @" = @isReceived
                ORDER BY o.OutwardDate DESC, o.OGMOutwardMId DESC, d.OGMOutwardDId",
                new { ogmNo = ogmNo ?? "", cNoteNo = cNoteNo ?? "", branchId, outwardType = outwardType ?? "", isReceived });
        }

        // The OGM inward rows of a C.Note (digits or full number), newest first.
        public List<USP_SEL_OGMInwardDetailsByCNoteNo_Result> selOGMInwardDetailByCNote(string cNoteNo)
        {
            // Ord numbers the rows 1, 2, 3 from the highest OGMInwardDId down, so the first row is
            // the latest inward of the C.Note; the cast makes ROW_NUMBER's bigint an int.
            return DB.Query<USP_SEL_OGMInwardDetailsByCNoteNo_Result>(@"SELECT d.OGMInwardDId, m.ReceivedBy, (ROW_NUMBER() OVER (ORDER BY d.OGMInwardDId DESC))::int AS Ord,
                d.FullCNoteNo, d.WtKgs AS WeightKgs, d.WtGms AS WeightGms, d.Pcs AS NoOfPcs, d.DestinationCityId AS DestinationId
                FROM OGMInwardDetails d JOIN OGMInwardMaster m ON m.OGMInwardMId = d.OGMInwardMId
                WHERE upper(@cNoteNo) IN (upper(d.CNoteNo), upper(d.FullCNoteNo)) ORDER BY Ord", new { cNoteNo });
        }

        // The C.Note taken in at the branch by an OGM inward or by special parcel in (ids 0).
        public List<CHK_OGMInward_Result> CHK_OGMInward(int branchId, string cNoteNo)
        {
            // UNION ALL adds special parcel in rows with both ids 0, so OGMInwardMId 0 marks that
            // source. A C.Note taken in both ways gives a row from each.
            return DB.Query<CHK_OGMInward_Result>(@"SELECT d.OGMInwardDId, d.OGMInwardMId, d.FullCNoteNo FROM OGMInwardDetails d
                JOIN OGMInwardMaster m ON m.OGMInwardMId = d.OGMInwardMId WHERE m.ReceivedBy = @branchId AND upper(@cNoteNo) IN (upper(d.CNoteNo), upper(d.FullCNoteNo))
                UNION ALL SELECT 0, 0, FullCNoteNo FROM ParcelInDetail WHERE BranchId = @branchId AND upper(@cNoteNo) IN (upper(CNoteNo), upper(FullCNoteNo))", new { branchId, cNoteNo });
        }

        public void DeleteOGMInwardDetails(int ogmidId)
        {
            DB.Execute("DELETE FROM OGMInwardDetails WHERE OGMInwardDId = @ogmidId", new { ogmidId });
        }

        // The branch's OGM inwards (joined to the outward of the same OGM number) and, with OGMInwardMId 0,
        // the outwards forwarded to it that have no inward yet. BranchId is the outward's branch.
        public List<USP_GET_OGMInwardMaster_Result> GET_OGMInward(int ogmInwardMId, int branchId, string fromDate, string toDate, string ogmInwardNo, string orderBy, string direction)
        {
            // orderBy reaches the SQL only when it names a column in InwardOrder, ignoring case.
            // Anything else, null included, sorts by inward date, or by outward date for pending
            // rows.
            string column = InwardOrder.FirstOrDefault(c => c.Equals(orderBy, StringComparison.OrdinalIgnoreCase)) ?? "COALESCE(OGMIDate, OutwardDate)";
            // Only "asc" in any case sorts ascending; anything else sorts descending, and the
            // OGMOutwardMId tie-break follows the same direction.
            string sort = "asc".Equals(direction, StringComparison.OrdinalIgnoreCase) ? " ASC" : " DESC";
            // r joins each inward to the outward with the same number sent to the same branch, and
            // adds pending outwards that have no such inward. Pending rows carry id 0 and NULLs,
            // with ReceivedBy taken from ForwardedTo so the branch filter covers them. ogmInwardNo
            // matches either number, and the whole-day range is inclusive.
            return DB.Query<USP_GET_OGMInwardMaster_Result>(@"SELECT r.*, b.BranchName AS FromBranchName FROM (
                SELECT m.OGMInwardMId, m.OGMINo, m.OGMIDate, m.ReceivedBy, m.Remarks, o.OGMOutwardMId, o.OGMNo, o.OutwardDate, o.OutwardTypeId, o.OutwardModeId,
                    COALESCE(o.BranchId, 0) AS BranchId, o.TotalWtKg, o.TotalPcs
                FROM OGMInwardMaster m LEFT JOIN OGMOutwardMaster o ON o.OGMNo = m.OGMINo AND o.ForwardedTo = m.ReceivedBy
                UNION ALL
                SELECT 0, NULL, NULL, o.ForwardedTo, NULL, o.OGMOutwardMId, o.OGMNo, o.OutwardDate, o.OutwardTypeId, o.OutwardModeId, COALESCE(o.BranchId, 0), o.TotalWtKg, o.TotalPcs
                FROM OGMOutwardMaster o WHERE o.ForwardedTo IS NOT NULL
                AND NOT EXISTS (SELECT 1 FROM OGMInwardMaster m WHERE m.OGMINo = o.OGMNo AND m.ReceivedBy = o.ForwardedTo)) r
                LEFT JOIN BranchMaster b ON b.BranchId = r.BranchId
                WHERE (@ogmInwardMId = 0 OR r.OGMInwardMId = @ogmInwardMId) AND (@branchId = 0 OR r.ReceivedBy = @branchId)
                AND (@ogmInwardNo = '' OR @ogmInwardNo IN (r.OGMINo, r.OGMNo))
                AND COALESCE(r.OGMIDate, r.OutwardDate)::date BETWEEN COALESCE(NULLIF(@fromDate, '')::date, '-infinity') AND COALESCE(NULLIF(@toDate, '')::date, 'infinity')
                ORDER BY " + column + sort + ", r.OGMOutwardMId" + sort,
                new { ogmInwardMId, branchId, fromDate, toDate, ogmInwardNo = ogmInwardNo ?? "" });
        }

        public List<USP_GET_OGMInwardDetails_Result> GET_OGMInwardDetails(int ogmimId, int ogmidId)
        {
            // Either id at 0 turns its filter off; each detail row carries its master's number,
            // date and receiving branch.
            return DB.Query<USP_GET_OGMInwardDetails_Result>(@"SELECT d.OGMInwardDId, d.OGMInwardMId, m.OGMINo, m.OGMIDate, m.ReceivedBy, d.PId, p.ProductName,
                d.Prefix, d.FullCNoteNo, d.CNoteNo, d.WtKgs, d.WtGms, d.Pcs, d.DestinationCityId, c.CityName, d.Remarks
                FROM OGMInwardDetails d JOIN OGMInwardMaster m ON m.OGMInwardMId = d.OGMInwardMId
                LEFT JOIN ProductMaster p ON p.ProductID = d.PId LEFT JOIN CityMaster c ON c.CityId = d.DestinationCityId
                WHERE (@ogmimId = 0 OR d.OGMInwardMId = @ogmimId) AND (@ogmidId = 0 OR d.OGMInwardDId = @ogmidId) ORDER BY d.OGMInwardDId", new { ogmimId, ogmidId });
        }

        public long InsertUpdateOGMInwardMaster(int ogmimId, string ogmINo, DateTime ogmIDate, int receivedBy, string remarks, int userId)
        {
            var row = new { ogmimId, ogmINo, ogmIDate, receivedBy, remarks, userId };
            // ogmimId 0 inserts and RETURNING yields the new id. Any other id updates that master
            // and is returned as given, even when no row has it.
            if (ogmimId == 0)
            {
                return DB.Scalar<long>(@"INSERT INTO OGMInwardMaster (OGMINo, OGMIDate, ReceivedBy, Remarks, CreatedBy)
                    VALUES (@ogmINo, @ogmIDate, @receivedBy, @remarks, @userId) RETURNING OGMInwardMId", row);
            }
            DB.Execute("UPDATE OGMInwardMaster SET OGMINo = @ogmINo, OGMIDate = @ogmIDate, ReceivedBy = @receivedBy, Remarks = @remarks WHERE OGMInwardMId = @ogmimId", row);
            return ogmimId;
        }

        // False when the inward does not exist or already holds the C.Note.
        public bool InsertUpdateOGMInwardDetails(int ogmidId, int ogmimId, int pId, string prefix, string fullCNoteNo, string cNoteNo, int wtKgs, int wtGms, int pcs, int destinationCityId, string remarks, int userId)
        {
            var row = new { ogmidId, ogmimId, pId, prefix, fullCNoteNo, cNoteNo, wtKgs, wtGms, pcs, destinationCityId, remarks, userId };
            // Keeps a CNoteNo once per inward, ignoring case. The <> @ogmidId test stops an update
            // from clashing with its own row. Only CNoteNo is compared, not FullCNoteNo.
            const string NotTwice = "NOT EXISTS (SELECT 1 FROM OGMInwardDetails x WHERE x.OGMInwardMId = @ogmimId AND upper(x.CNoteNo) = upper(@cNoteNo) AND x.OGMInwardDId <> @ogmidId)";
            if (ogmidId == 0)
            {
                // INSERT ... SELECT from the master yields a row only when the master exists and
                // NotTwice holds; otherwise nothing is written, which is what the false result
                // reflects.
                return DB.Execute(@"INSERT INTO OGMInwardDetails (OGMInwardMId, PId, Prefix, FullCNoteNo, CNoteNo, WtKgs, WtGms, Pcs, DestinationCityId, Remarks, CreatedBy)
                    SELECT @ogmimId, @pId, @prefix, @fullCNoteNo, @cNoteNo, @wtKgs, @wtGms, @pcs, @destinationCityId, @remarks, @userId
                    FROM OGMInwardMaster WHERE OGMInwardMId = @ogmimId AND " + NotTwice, row) > 0;
            }
            // The update can move the row to another master, and NotTwice is checked against that
            // target.
            return DB.Execute(@"UPDATE OGMInwardDetails SET OGMInwardMId = @ogmimId, PId = @pId, Prefix = @prefix, FullCNoteNo = @fullCNoteNo, CNoteNo = @cNoteNo,
                WtKgs = @wtKgs, WtGms = @wtGms, Pcs = @pcs, DestinationCityId = @destinationCityId, Remarks = @remarks
                WHERE OGMInwardDId = @ogmidId AND " + NotTwice, row) > 0;
        }
    }

    public class OGMBagForward_BAL
    {
        // The bags forwarded to the branch holding the C.Note (digits).
        public List<USP_CHK_BagForwardByCNoteNo_Result> checkBagForwardByCNoteNO(int branchId, string cNoteNo)
        {
            // branchId is compared with ForwardTo, the receiving branch, and 0 searches every
            // branch; newest forward first.
            return DB.Query<USP_CHK_BagForwardByCNoteNo_Result>(@"SELECT BagForwardId, BranchId, ForwardTo, BagNo, CNoteNo, ForwardDate FROM OGMBagForward
                WHERE upper(CNoteNo) = upper(@cNoteNo) AND (@branchId = 0 OR ForwardTo = @branchId) ORDER BY BagForwardId DESC", new { branchId, cNoteNo });
        }
    }

    public class BagInward_BAL
    {
        // The bags taken in at the branch holding the C.Note (digits).
        public List<checkBagInwardByCNoteNo_Result> checkBagInwardByCNoteNo(string cNoteNo, int branchId)
        {
            // Here branchId is the branch that took the bag in; 0 searches every branch.
            return DB.Query<checkBagInwardByCNoteNo_Result>(@"SELECT BagInwardId, BranchId, BagNo, CNoteNo, InwardDate FROM BagInward
                WHERE upper(CNoteNo) = upper(@cNoteNo) AND (@branchId = 0 OR BranchId = @branchId) ORDER BY BagInwardId DESC", new { cNoteNo, branchId });
        }
    }

    // Special parcel in: a parcel a branch takes in without an OGM.
    public class ParcelInDetail_BAL
    {
        public List<USP_SEL_ParcelInDetail_Result> SEL_ParcelInDetail(int pidId, int branchId, int originBranchId, string fromDate, string toDate, string cNoteNo)
        {
            // Each filter is off at 0 or "", and the date range compares whole days, inclusive at
            // both ends. The LEFT JOINs only add names, so a row with a missing product, branch or
            // city stays.
            return DB.Query<USP_SEL_ParcelInDetail_Result>(@"SELECT s.PIDId, s.InwardDate, s.PId, p.ProductName, s.CNoteNo, s.Prefix, s.FullCNoteNo, s.BranchId, b.BranchName,
                s.OriginId, o.BranchName AS OriginName, s.WtKgs, s.WtGms, s.Pcs, s.DestinationId, c.CityName AS DestinationName, s.BagNo, s.Remarks
                FROM ParcelInDetail s LEFT JOIN ProductMaster p ON p.ProductID = s.PId LEFT JOIN BranchMaster b ON b.BranchId = s.BranchId
                LEFT JOIN BranchMaster o ON o.BranchId = s.OriginId LEFT JOIN CityMaster c ON c.CityId = s.DestinationId
                WHERE (@pidId = 0 OR s.PIDId = @pidId) AND (@branchId = 0 OR s.BranchId = @branchId) AND (@originBranchId = 0 OR s.OriginId = @originBranchId)
                AND s.InwardDate::date BETWEEN COALESCE(NULLIF(@fromDate, '')::date, '-infinity') AND COALESCE(NULLIF(@toDate, '')::date, 'infinity')
                AND (@cNoteNo = '' OR upper(@cNoteNo) IN (upper(s.FullCNoteNo), upper(s.CNoteNo))) ORDER BY s.InwardDate DESC, s.PIDId DESC",
                new { pidId, branchId, originBranchId, fromDate, toDate, cNoteNo = cNoteNo ?? "" });
        }

        public void InsertUpdateParcelInDetail(int pidId, DateTime inwardDate, int pId, string cNoteNo, string prefix, string fullCNoteNo, int branchId, int originId, int wtKgs, int wtGms, int pcs, int destinationId, string bagNo, string remarks, int userId)
        {
            var row = new { pidId, inwardDate, pId, cNoteNo, prefix, fullCNoteNo, branchId, originId, wtKgs, wtGms, pcs, destinationId, bagNo, remarks, userId };
            // pidId 0 inserts; any other id rewrites that row in full, and CreatedBy is set only
            // on insert.
            if (pidId == 0)
            {
                DB.Execute(@"INSERT INTO ParcelInDetail (InwardDate, PId, CNoteNo, Prefix, FullCNoteNo, BranchId, OriginId, WtKgs, WtGms, Pcs, DestinationId, BagNo, Remarks, CreatedBy)
                    VALUES (@inwardDate, @pId, @cNoteNo, @prefix, @fullCNoteNo, @branchId, @originId, @wtKgs, @wtGms, @pcs, @destinationId, @bagNo, @remarks, @userId)", row);
                return;
            }
            DB.Execute(@"UPDATE ParcelInDetail SET InwardDate = @inwardDate, PId = @pId, CNoteNo = @cNoteNo, Prefix = @prefix, FullCNoteNo = @fullCNoteNo, BranchId = @branchId,
                OriginId = @originId, WtKgs = @wtKgs, WtGms = @wtGms, Pcs = @pcs, DestinationId = @destinationId, BagNo = @bagNo, Remarks = @remarks WHERE PIDId = @pidId", row);
        }
    }
}
