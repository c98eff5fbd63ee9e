/*
 * Stores and reads local outward manifests, each a header row in LocalOutwardMaster with C.Note
 * rows in LocalOutwardDetails, through one parameterised SQL call to DB per method. On the
 * insert-or-update methods, an id of 0 creates a row and any other id rewrites the row with that
 * id. Weight is kept as whole kilograms plus grams, and UpdateLocalOutwardWTPcs splits a gram
 * total into that pair. Deleting a detail row leaves the header totals as they were until
 * something writes them again.
 */
using System;
using System.Collections.Generic;
using mCourier_DAL;

namespace mCourier_BAL
{
    // Local outward: manifests from a branch to its sub-branches.
    public partial class Outward_BAL
    {
        // The highest manifest number like the pattern (financial year + month + "%").
        public List<USP_SEL_MAX_LocalOutwardNo_Result> selMaxLocalOutwardNo(string prefixLike)
        {
            // Sorting by length first ranks a longer number above a shorter one with the same
            // prefix, so "A10" beats "A9", which plain text order would put first. LIMIT 1 leaves
            // a list of one row, or an empty list when nothing matches. Plain LIKE is case
            // sensitive, unlike the ILIKE used for OGM numbers.
            return DB.Query<USP_SEL_MAX_LocalOutwardNo_Result>(@"SELECT ManifestNo FROM LocalOutwardMaster WHERE ManifestNo LIKE @prefixLike
                ORDER BY length(ManifestNo) DESC, ManifestNo DESC LIMIT 1", new { prefixLike });
        }

        /// <summary>
        /// lomId 0 inserts a manifest and returns the id assigned by RETURNING LOMId. Any other
        /// value updates that row and returns lomId as given, whether or not a row had that id.
        /// userId goes to CreatedBy on insert, and to UpdatedBy with UpdatedDate = now() on update.
        /// </summary>
        public long InsertUpdateLocalOutwardMaster(int lomId, int branchId, string outType, string manifestNo, int forwardTo, string deliveryBoyName, DateTime outwardDate, int totWtKgs, int totWtGms, int totPcs, string remarks, bool isPrint, int userId, int stateId)
        {
            var p = new { lomId, branchId, outType, manifestNo, forwardTo, deliveryBoyName, outwardDate, totWtKgs, totWtGms, totPcs, remarks, isPrint, userId, stateId };
            if (lomId == 0)
            {
                return DB.Scalar<long>(@"INSERT INTO LocalOutwardMaster (BranchId, OutwardType, ManifestNo, ForwardTo, DeliveryBoyName, OutwardDate, TotWtKgs, TotWtGms, TotPcs,
                    Remarks, IsPrint, StateId, CreatedBy) VALUES (@branchId, @outType, @manifestNo, @forwardTo, @deliveryBoyName, @outwardDate, @totWtKgs, @totWtGms, @totPcs,
                    @remarks, @isPrint, @stateId, @userId) RETURNING LOMId", p);
            }
            DB.Execute(@"UPDATE LocalOutwardMaster SET BranchId = @branchId, OutwardType = @outType, ManifestNo = @manifestNo, ForwardTo = @forwardTo,
                DeliveryBoyName = @deliveryBoyName, OutwardDate = @outwardDate, TotWtKgs = @totWtKgs, TotWtGms = @totWtGms, TotPcs = @totPcs, Remarks = @remarks,
                IsPrint = @isPrint, StateId = @stateId, UpdatedBy = @userId, UpdatedDate = now() WHERE LOMId = @lomId", p);
            return lomId;
        }

        // The C.Notes of a manifest (lodId 0: all of them); the service does not use the last argument.
        public List<GET_LocalOutward_Result> GET_LocalOutward(int lomId, int lodId, bool p3)
        {
            // A zero id switches its filter off, so (0, 0) returns every detail row of every
            // manifest, in LODId order.
            return DB.Query<GET_LocalOutward_Result>(@"SELECT * FROM LocalOutwardDetails WHERE (@lomId = 0 OR LOMId = @lomId)
                AND (@lodId = 0 OR LODId = @lodId) ORDER BY LODId", new { lomId, lodId });
        }

        // destinationId 0: no destination.
        public void InsertUpdateLocalOutwardDetails(int lodId, int lomId, int pId, string prefix, string fullCNoteNo, string awbNo, string masterCNoteNo, int wtKgs, int wtGms, int pcs, string remarks, bool isReceived, int userId, int destinationId)
        {
            var p = new { lodId, lomId, pId, prefix, fullCNoteNo, awbNo, masterCNoteNo, wtKgs, wtGms, pcs, remarks, isReceived, userId, destinationId };
            // lodId 0 inserts a row and any other value updates that row. NULLIF stores NULL for
            // destinationId 0, so the print query's LEFT JOIN to CityMaster gives a null
            // DestinationName for such rows. No id is returned, so the caller cannot learn a new
            // row's LODId here.
            DB.Execute(lodId == 0
                ? @"INSERT INTO LocalOutwardDetails (LOMId, PId, Prefix, FullCNoteNo, AWBNo, MasterCNoteNo, WtKgs, WtGms, Pcs, Remarks, IsReceived, DestinationId, CreatedBy)
                    VALUES (@lomId, @pId, @prefix, @fullCNoteNo, @awbNo, @masterCNoteNo, @wtKgs, @wtGms, @pcs, @remarks, @isReceived, NULLIF(@destinationId, 0), @userId)"
                : @"UPDATE LocalOutwardDetails SET LOMId = @lomId, PId = @pId, Prefix = @prefix, FullCNoteNo = @fullCNoteNo, AWBNo = @awbNo, MasterCNoteNo = @masterCNoteNo,
                    WtKgs = @wtKgs, WtGms = @wtGms, Pcs = @pcs, Remarks = @remarks, IsReceived = @isReceived, DestinationId = NULLIF(@destinationId, 0),
                    UpdatedBy = @userId, UpdatedDate = now() WHERE LODId = @lodId", p);
        }

        // totWt: the manifest's total weight in grams.
        public void UpdateLocalOutwardWTPcs(long lomId, int totWt, int totPcs, int userId)
        {
            // totWt is an int, so / and % work on whole grams: 12345 gives TotWtKgs 12 and
            // TotWtGms 345. The detail rows are not read to check the totals.
            DB.Execute(@"UPDATE LocalOutwardMaster SET TotWtKgs = @totWt / 1000, TotWtGms = @totWt % 1000, TotPcs = @totPcs, UpdatedBy = @userId, UpdatedDate = now()
                WHERE LOMId = @lomId", new { lomId, totWt, totPcs, userId });
        }

        public void UpdateLocalOutwardIsConfirm(int lomId, bool isConfirm)
        {
            // Only IsConfirm changes; unlike the other updates in this file, UpdatedBy and
            // UpdatedDate are left alone.
            DB.Execute("UPDATE LocalOutwardMaster SET IsConfirm = @isConfirm WHERE LOMId = @lomId", new { lomId, isConfirm });
        }

        // The manifests of a branch (0: all) from fromDate to toDate ("": open), newest first.
        public List<USP_SEL_LocalOutwardMaster_API_Result> selLocalOutwardMasterAPI(int branchId, string fromDate, string toDate)
        {
            // When ToDay() gives the start of a day, the exclusive upper bound one day after
            // toDate lets every outward on toDate itself match.
            DateTime? from = fromDate.ToDay();
            DateTime? to = toDate.ToDay()?.AddDays(1);
            // The ::timestamp casts type each bound so that a null one can be tested with IS NULL
            // and switched off. COALESCE returns '' for a missing type and 0 for a missing
            // ForwardTo, while ForwardToName is null when ForwardTo names no branch. LOMId orders
            // manifests that share an OutwardDate.
            return DB.Query<USP_SEL_LocalOutwardMaster_API_Result>(@"SELECT m.LOMId, m.BranchId, b.BranchName, COALESCE(m.OutwardType, '') AS OutwardType, m.ManifestNo, COALESCE(m.ForwardTo, 0) AS ForwardTo,
                f.BranchName AS ForwardToName,
                m.DeliveryBoyName, m.OutwardDate, m.TotWtKgs, m.TotWtGms, m.TotPcs, m.Remarks, m.IsPrint, m.IsConfirm
                FROM LocalOutwardMaster m LEFT JOIN BranchMaster b ON b.BranchId = m.BranchId LEFT JOIN BranchMaster f ON f.BranchId = m.ForwardTo
                WHERE (@branchId = 0 OR m.BranchId = @branchId) AND (@from::timestamp IS NULL OR m.OutwardDate >= @from) AND (@to::timestamp IS NULL OR m.OutwardDate < @to)
                ORDER BY m.OutwardDate DESC, m.LOMId DESC", new { branchId, from, to });
        }

        // A manifest with its C.Notes, for printing.
        public List<USP_RPT_LocalOutwardPrint_Result> printLocalOutwardManifest(int lomId)
        {
            // The inner join to LocalOutwardDetails means a manifest with no C.Notes returns no
            // rows; otherwise there is one row per C.Note, each repeating the header columns.
            // Branch, product and city names come through LEFT JOINs, so a missing lookup gives a
            // null name and keeps the row.
            return DB.Query<USP_RPT_LocalOutwardPrint_Result>(@"SELECT m.LOMId, m.ManifestNo, m.OutwardDate, m.OutwardType, m.BranchId, b.BranchName, m.ForwardTo, f.BranchName AS ForwardToName,
                m.DeliveryBoyName, m.TotWtKgs, m.TotWtGms, m.TotPcs, m.Remarks, d.LODId, d.FullCNoteNo, d.MasterCNoteNo, p.ProductName, d.WtKgs, d.WtGms, d.Pcs,
                d.DestinationId, c.CityName AS DestinationName
                FROM LocalOutwardMaster m JOIN LocalOutwardDetails d ON d.LOMId = m.LOMId LEFT JOIN BranchMaster b ON b.BranchId = m.BranchId
                LEFT JOIN BranchMaster f ON f.BranchId = m.ForwardTo LEFT JOIN ProductMaster p ON p.ProductID = d.PId LEFT JOIN CityMaster c ON c.CityId = d.DestinationId
                WHERE m.LOMId = @lomId ORDER BY d.LODId", new { lomId });
        }

        public void delLocalOutwardDetails(int lodId)
        {
            // Header TotWtKgs, TotWtGms and TotPcs are not adjusted here; UpdateLocalOutwardWTPcs
            // rewrites them. An id with no row deletes nothing.
            DB.Execute("DELETE FROM LocalOutwardDetails WHERE LODId = @lodId", new { lodId });
        }

        // A C.Note on a local outward forwarded to the branch, newest first.
        public List<USP_SEL_LocalOutwardByCNoteNO_Result> selLocalOutwardByCNote(int branchId, string cNoteNo)
        {
            // Only manifests whose ForwardTo is this branch are searched, and cNoteNo may match
            // either FullCNoteNo or AWBNo in any letter case. A null MasterCNoteNo comes back as
            // ''.
            return DB.Query<USP_SEL_LocalOutwardByCNoteNO_Result>(@"SELECT m.LOMId, m.BranchId, m.ManifestNo, d.FullCNoteNo, COALESCE(d.MasterCNoteNo, '') AS MasterCNoteNo,
                d.WtKgs AS WeightKgs, d.WtGms AS WeightGms, d.Pcs AS NoOfPcs FROM LocalOutwardDetails d JOIN LocalOutwardMaster m ON m.LOMId = d.LOMId
                WHERE m.ForwardTo = @branchId AND upper(@cNoteNo) IN (upper(d.FullCNoteNo), upper(d.AWBNo)) ORDER BY d.LODId DESC", new { branchId, cNoteNo });
        }
    }
}
