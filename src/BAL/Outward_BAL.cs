/*
 * Keeps OGM outward manifests as a header in OGMOutwardMaster with C.Note rows, grouped into bags,
 * in OGMOutwardDetails. On insert-or-update methods, id 0 means a new row. The print and C.Note
 * lookups share PrintColumns, whose received flag also checks OGM inwards at the branch the
 * manifest was forwarded to. Two helpers return a branch's highest OGM number and latest bag
 * number.
 */
using System;
using System.Collections.Generic;
using mCourier_DAL;

namespace mCourier_BAL
{
    // OGM outward: manifests from a branch to the branch it forwards to.
    public partial class Outward_BAL
    {
        // An OGM outward row (d) taken in by an OGM inward at the branch its manifest (alias outwardMaster) was forwarded to.
        internal static string Received(string outwardMaster) => @"EXISTS (SELECT 1 FROM OGMInwardDetails i JOIN OGMInwardMaster r
            ON r.OGMInwardMId = i.OGMInwardMId WHERE r.ReceivedBy = " + outwardMaster + ".ForwardedTo AND upper(i.CNoteNo) = upper(d.CNoteNo))";

        /// <summary>
        /// The text ends after the JOINs with no WHERE, so each caller appends its own WHERE and
        /// ORDER BY. It needs the aliases m and d, because Received("m") compares m.ForwardedTo and
        /// d.CNoteNo. IsReceived is true when the stored flag is true or a matching inward exists;
        /// the stored flag is never changed.
        /// </summary>
        static readonly string PrintColumns = @"m.OGMOutwardMId, m.OGMNo, m.OutwardDate, m.OutwardTypeId, m.OutwardModeId, m.OTC, m.IsConfirm,
            m.BranchId, b.BranchName, m.ForwardedTo, f.BranchName AS ForwardedToName, d.OGMOutwardDId, d.PId, p.ProductName, d.FullCNoteNo,
            d.BagNo, d.WtKgs, d.WtGms, d.Pcs, d.Destination, c.CityName AS DestinationName, (d.IsReceived OR " + Received("m") + @") AS IsReceived
            FROM OGMOutwardDetails d JOIN OGMOutwardMaster m ON m.OGMOutwardMId = d.OGMOutwardMId
            LEFT JOIN BranchMaster b ON b.BranchId = m.BranchId LEFT JOIN BranchMaster f ON f.BranchId = m.ForwardedTo
            LEFT JOIN ProductMaster p ON p.ProductID = d.PId LEFT JOIN CityMaster c ON c.CityId = d.Destination";

        // The highest OGM number of the branch made of the prefix and digits (the prefix matched in any case).
        public List<selMaxOGMCode_Result> selMaxOGMCode(string prefixLike, int branchId)
        {
            // substr starts at length(@prefixLike), which is the first character after the prefix
            // when the pattern is the prefix plus one '%'. With "DEL%", "DEL0123" leaves "0123"
            // and passes the digit test, while "DELX12" leaves "X12" and is skipped. Length-first
            // ordering makes "DEL100" beat "DEL99".
            return DB.Query<selMaxOGMCode_Result>(@"SELECT OGMNo FROM OGMOutwardMaster WHERE OGMNo ILIKE @prefixLike
                AND substr(OGMNo, length(@prefixLike)) ~ '^[0-9]+$' AND (@branchId = 0 OR BranchId = @branchId)
                ORDER BY length(OGMNo) DESC, OGMNo DESC LIMIT 1", new { prefixLike, branchId });
        }

        // A new manifest belongs to the branch of the user who makes it.
        public long InsertUpdateOGMOutwardMaster(int ogmmId, string outTypeId, string ogmNo, DateTime outwardDate, string outModeId, int forwardedId, string otc, bool isPrime, string remarks, int userId, int stateId, decimal totalWtKg, int totalPcs, string doxType)
        {
            var p = new { ogmmId, outTypeId, ogmNo, outwardDate, outModeId, forwardedId, otc, isPrime, remarks, userId, stateId, totalWtKg, totalPcs, doxType };
            if (ogmmId == 0)
            {
                // BranchId is read from UserMaster.DocId of the creating user and is NULL when no
                // user has that id. RETURNING yields the new OGMOutwardMId.
                return DB.Scalar<long>(@"INSERT INTO OGMOutwardMaster (BranchId, OutwardTypeId, OGMNo, OutwardDate, OutwardModeId, ForwardedTo, OTC, IsPrime,
                    Remarks, StateId, TotalWtKg, TotalPcs, DoxType, CreatedBy) VALUES ((SELECT DocId FROM UserMaster WHERE UserId = @userId), @outTypeId,
                    @ogmNo, @outwardDate, @outModeId, @forwardedId, @otc, @isPrime, @remarks, @stateId, @totalWtKg, @totalPcs, @doxType, @userId)
                    RETURNING OGMOutwardMId", p);
            }
            // The update never changes BranchId. An empty or null ogmNo keeps the stored OGMNo
            // through NULLIF and COALESCE. ogmmId is returned whether or not a row matched.
            DB.Execute(@"UPDATE OGMOutwardMaster SET OutwardTypeId = @outTypeId, OGMNo = COALESCE(NULLIF(@ogmNo, ''), OGMNo), OutwardDate = @outwardDate,
                OutwardModeId = @outModeId, ForwardedTo = @forwardedId, OTC = @otc, IsPrime = @isPrime, Remarks = @remarks, StateId = @stateId,
                TotalWtKg = @totalWtKg, TotalPcs = @totalPcs, DoxType = @doxType, UpdatedBy = @userId, UpdatedDate = now() WHERE OGMOutwardMId = @ogmmId", p);
            return ogmmId;
        }

        public void UpdateOGMOutwardIsConfirm(int ogmId, bool isConfirm)
        {
            // Only IsConfirm changes, with no audit columns. selOGMOutward always filters on this
            // flag, so confirming moves a manifest from one of its result sets to the other.
            DB.Execute("UPDATE OGMOutwardMaster SET IsConfirm = @isConfirm WHERE OGMOutwardMId = @ogmId", new { ogmId, isConfirm });
        }

        // The manifest's C.Notes with its header, bag by bag.
        public List<USP_RPT_OGMOutwardPrint_Result> printOGMOutwardReceipt(int ogmId)
        {
            // The header totals are added in front of PrintColumns. Rows sort by BagNo as text and
            // then by detail id, so each bag's C.Notes come together.
            return DB.Query<USP_RPT_OGMOutwardPrint_Result>(@"SELECT m.TotalWtKg, m.TotalPcs, m.Remarks, " + PrintColumns +
                " WHERE m.OGMOutwardMId = @ogmId ORDER BY d.BagNo, d.OGMOutwardDId", new { ogmId });
        }

        public void UpdateOGMOutwardWTPcs(long ogmId, decimal totWtKg, int totPcs, int userId)
        {
            DB.Execute(@"UPDATE OGMOutwardMaster SET TotalWtKg = @totWtKg, TotalPcs = @totPcs, UpdatedBy = @userId, UpdatedDate = now()
                WHERE OGMOutwardMId = @ogmId", new { ogmId = (int)ogmId, totWtKg, totPcs, userId });
        }

        // The OGM outwards a C.Note (full number or digits) went on, newest first.
        public List<USP_CHK_OGMOutwardDetails_Result> checkOGMOutwardDetails(string fullCNoteNo)
        {
            // The same text is matched, in any case, against both FullCNoteNo and the bare
            // CNoteNo, so either form finds the row; the newest detail rows come first.
            return DB.Query<USP_CHK_OGMOutwardDetails_Result>("SELECT " + PrintColumns +
                " WHERE upper(d.FullCNoteNo) = upper(@fullCNoteNo) OR upper(d.CNoteNo) = upper(@fullCNoteNo) ORDER BY d.OGMOutwardDId DESC", new { fullCNoteNo });
        }

        public void DelOgmOutwardCNote(long ogmdId, long ogmId)
        {
            // Both ids must match, so a detail id paired with another manifest's id deletes
            // nothing. Header totals are not recalculated here; UpdateOGMOutwardWTPcs sets them.
            DB.Execute("DELETE FROM OGMOutwardDetails WHERE OGMOutwardDId = @ogmdId AND OGMOutwardMId = @ogmId", new { ogmdId = (int)ogmdId, ogmId = (int)ogmId });
        }

        // The bag of the branch's latest OGM outward row that has one.
        public List<selMaxOGMOutwardBagNo_Result> selMaxOGMOutwardBagNo(int branchId)
        {
            // Rows with a null or empty BagNo are skipped. The latest row is the one with the
            // highest OGMOutwardDId, not the highest bag value, and the list is empty when no row
            // has a bag.
            return DB.Query<selMaxOGMOutwardBagNo_Result>(@"SELECT d.BagNo AS LastBagNo FROM OGMOutwardDetails d JOIN OGMOutwardMaster m ON m.OGMOutwardMId = d.OGMOutwardMId
                WHERE (@branchId = 0 OR m.BranchId = @branchId) AND COALESCE(d.BagNo, '') <> '' ORDER BY d.OGMOutwardDId DESC LIMIT 1", new { branchId });
        }

        // The C.Note rows of a manifest (0: of all).
        public List<USP_GET_OGMOutwardMaster_Result> GET_OGMOutward(int ogmmId, int p2, bool p3, string p4, string p5, int p6, string p7)
        {
            return DB.Query<USP_GET_OGMOutwardMaster_Result>(@"SELECT OGMOutwardDId, OGMOutwardMId, FullCNoteNo, BagNo FROM OGMOutwardDetails
                WHERE (@ogmmId = 0 OR OGMOutwardMId = @ogmmId) ORDER BY OGMOutwardDId", new { ogmmId });
        }

        public long InsertUpdateOGMOutwardDetails(int ogmdId, int ogmmId, int pId, string prefix, string fullCNoteNo, string bagNo, string bagType, string cNoteNo, int wtKgs, int wtGms, int pcs, string remarks, bool isReceived, int userId, int destination)
        {
            var p = new { ogmdId, ogmmId, pId, prefix, fullCNoteNo, bagNo, bagType, cNoteNo, wtKgs, wtGms, pcs, remarks, isReceived, userId, destination };
            // ogmdId 0 inserts a row and returns the new OGMOutwardDId. Otherwise the row is
            // rewritten, including moving it to ogmmId, and ogmdId is returned.
            if (ogmdId == 0)
            {
                return DB.Scalar<long>(@"INSERT INTO OGMOutwardDetails (OGMOutwardMId, PId, Prefix, FullCNoteNo, CNoteNo, BagNo, BagType, WtKgs, WtGms, Pcs,
                    Remarks, IsReceived, Destination, CreatedBy) VALUES (@ogmmId, @pId, @prefix, @fullCNoteNo, @cNoteNo, @bagNo, @bagType, @wtKgs, @wtGms,
                    @pcs, @remarks, @isReceived, @destination, @userId) RETURNING OGMOutwardDId", p);
            }
            DB.Execute(@"UPDATE OGMOutwardDetails SET OGMOutwardMId = @ogmmId, PId = @pId, Prefix = @prefix, FullCNoteNo = @fullCNoteNo, CNoteNo = @cNoteNo,
                BagNo = @bagNo, BagType = @bagType, WtKgs = @wtKgs, WtGms = @wtGms, Pcs = @pcs, Remarks = @remarks, IsReceived = @isReceived,
                Destination = @destination WHERE OGMOutwardDId = @ogmdId", p);
            return ogmdId;
        }

        // The manifests a bag number is on.
        public List<selOGMOutwardDetailsByBagMNo_Result> selOGMOutwardDetailsByBagMNo(string bagNo, int p2)
        {
            // Matching ignores case, but DISTINCT compares BagNo as stored, so one manifest
            // holding "b1" and "B1" yields two rows.
            return DB.Query<selOGMOutwardDetailsByBagMNo_Result>("SELECT DISTINCT OGMOutwardMId, BagNo FROM OGMOutwardDetails WHERE upper(BagNo) = upper(@bagNo)", new { bagNo });
        }

        // Manifests by id, branch, confirmation, outward date (from/to, "" for any) and number ("All" or "" for any).
        public List<USP_SEL_OGMOutwardMaster_Result> selOGMOutward(int outwardMId, int userId, bool isConfirm, string fromDate, string toDate, int branchId, string ogmNo)
        {
            DateTime d;
            // TryParse uses the current culture; an empty or unreadable date gives null, which
            // switches that bound off in the query.
            DateTime? from = DateTime.TryParse(fromDate, out d) ? d.Date : (DateTime?)null;
            // The bound is midnight after toDate, compared with <, so the whole of toDate is
            // included.
            DateTime? to = DateTime.TryParse(toDate, out d) ? d.Date.AddDays(1) : (DateTime?)null;
            // isConfirm has no value meaning "any", so confirmed and unconfirmed manifests are
            // always listed separately. A null ogmNo is bound as "" and, like "All", applies no
            // number filter.
            return DB.Query<USP_SEL_OGMOutwardMaster_Result>(@"SELECT m.OGMOutwardMId, m.BranchId, b.BranchName, m.OGMNo, m.OutwardDate,
                COALESCE(m.OutwardTypeId, '') AS OutwardTypeId, m.OutwardModeId, COALESCE(m.ForwardedTo, 0) AS ForwardedTo, f.BranchName AS ForwardedToName,
                m.OTC, m.IsPrime, m.Remarks, m.StateId, m.TotalWtKg, m.TotalPcs, m.DoxType, m.IsConfirm
                FROM OGMOutwardMaster m LEFT JOIN BranchMaster b ON b.BranchId = m.BranchId LEFT JOIN BranchMaster f ON f.BranchId = m.ForwardedTo
                WHERE (@outwardMId = 0 OR m.OGMOutwardMId = @outwardMId) AND (@branchId = 0 OR m.BranchId = @branchId) AND m.IsConfirm = @isConfirm
                AND (@from::timestamp IS NULL OR m.OutwardDate >= @from) AND (@to::timestamp IS NULL OR m.OutwardDate < @to)
                AND (@ogmNo IN ('', 'All') OR upper(m.OGMNo) = upper(@ogmNo)) ORDER BY m.OutwardDate DESC, m.OGMOutwardMId DESC",
                new { outwardMId, branchId, isConfirm, from, to, ogmNo = ogmNo ?? "" });
        }
    }
}
