/*
 * Local inward at a branch: a LocalInwardMaster row with its LocalInwardDetails C.Notes. A new
 * master's id comes back from InsertUpdateLocalInwardMaster and is then passed to each detail
 * write. The detail writes and deletes leave the master's totals alone, so UpdateLocalInwardWTPcs
 * rewrites them separately, and UpdateLocalInwardIsConfirm sets confirmation.
 * selMaxLocalInwardMaster supplies the highest existing number for a prefix pattern.
 */
using System;
using System.Collections.Generic;
using mCourier_DAL;

namespace mCourier_BAL
{
    // Local inward: what a branch receives from its sub-branches and the branches it takes local inward from.
    public partial class Inward_BAL
    {
        // The highest inward number like the pattern (financial year + month + "%").
        public List<USP_SEL_MAX_LocalInwardNo_Result> selMaxLocalInwardMaster(string prefixLike)
        {
            // Sorting by length first ranks numbers of the same prefix numerically: "X10" comes
            // before "X9", although text order would put it after. LIMIT 1 gives one row, or none
            // when nothing matches.
            return DB.Query<USP_SEL_MAX_LocalInwardNo_Result>(@"SELECT InwardNo FROM LocalInwardMaster WHERE InwardNo LIKE @prefixLike
                ORDER BY length(InwardNo) DESC, InwardNo DESC LIMIT 1", new { prefixLike });
        }

        // receivedBy: the receiving branch; receivedFromId: the branch it came from.
        public long InsertUpdateLocalInwardMaster(int limId, string inwardType, string inwardNo, DateTime inwardDate, int receivedBy, int receivedFromId, int totWtKgs, int totWtGms, int totPcs, string remarks, bool isOutBase, int userId)
        {
            var p = new { limId, inwardType, inwardNo, inwardDate, receivedBy, receivedFromId, totWtKgs, totWtGms, totPcs, remarks, isOutBase, userId };
            // limId 0 inserts and returns the new LIMId. Otherwise the row is rewritten in full,
            // stamped with UpdatedBy and now(), and limId is returned whether or not it matched.
            if (limId == 0)
            {
                return DB.Scalar<long>(@"INSERT INTO LocalInwardMaster (InwardType, InwardNo, InwardDate, ReceivedBy, ReceivedFromId, TotWtKgs, TotWtGms, TotPcs, Remarks, IsOutBase, CreatedBy)
                    VALUES (@inwardType, @inwardNo, @inwardDate, @receivedBy, @receivedFromId, @totWtKgs, @totWtGms, @totPcs, @remarks, @isOutBase, @userId) RETURNING LIMId", p);
            }
            DB.Execute(@"UPDATE LocalInwardMaster SET InwardType = @inwardType, InwardNo = @inwardNo, InwardDate = @inwardDate, ReceivedBy = @receivedBy, ReceivedFromId = @receivedFromId,
                TotWtKgs = @totWtKgs, TotWtGms = @totWtGms, TotPcs = @totPcs, Remarks = @remarks, IsOutBase = @isOutBase, UpdatedBy = @userId, UpdatedDate = now()
                WHERE LIMId = @limId", p);
            return limId;
        }

        // The C.Notes of an inward (lidId 0: all of them) with its master and names; the same rows for printing.
        public List<USP_GET_LocalInwardMaster_Result> GET_LocalInward(int limId, int lidId, bool isPrint)
        {
            return DB.Query<USP_GET_LocalInwardMaster_Result>(@"SELECT m.LIMId, m.InwardNo, m.InwardDate, m.InwardType, m.ReceivedBy, b.BranchName AS ReceivedByName,
                m.ReceivedFromId, f.BranchName AS ReceivedFromName, d.LIDId, d.PId, p.ProductName, d.FullCNoteNo, d.MasterCNoteNo, d.WtKgs, d.WtGms, d.Pcs,
                d.DestinationId, c.CityName AS DestinationName, d.RecFromBranchId, d.Remarks
                FROM LocalInwardDetails d JOIN LocalInwardMaster m ON m.LIMId = d.LIMId LEFT JOIN BranchMaster b ON b.BranchId = m.ReceivedBy
                LEFT JOIN BranchMaster f ON f.BranchId = m.ReceivedFromId LEFT JOIN ProductMaster p ON p.ProductID = d.PId LEFT JOIN CityMaster c ON c.CityId = d.DestinationId
                WHERE (@limId = 0 OR d.LIMId = @limId) AND (@lidId = 0 OR d.LIDId = @lidId) ORDER BY d.LIDId", new { limId, lidId });
        }

        // destinationId 0: no destination.
        public void InsertUpdateLocalInwardDetails(int lidId, int limId, int pId, string prefix, string fullCNoteNo, string awbNo, string masterCNoteNo, int wtKgs, int wtGms, int pcs, int destinationId, string remarks, int recFromBranchId, int userId)
        {
            var p = new { lidId, limId, pId, prefix, fullCNoteNo, awbNo, masterCNoteNo, wtKgs, wtGms, pcs, destinationId, remarks, recFromBranchId, userId };
            // lidId 0 selects the INSERT, and any other id the UPDATE. NULLIF stores destinationId
            // 0 as NULL, so a row without a destination has no city rather than city 0.
            DB.Execute(lidId == 0
                ? @"INSERT INTO LocalInwardDetails (LIMId, PId, Prefix, FullCNoteNo, AWBNo, MasterCNoteNo, WtKgs, WtGms, Pcs, DestinationId, Remarks, RecFromBranchId, CreatedBy)
                    VALUES (@limId, @pId, @prefix, @fullCNoteNo, @awbNo, @masterCNoteNo, @wtKgs, @wtGms, @pcs, NULLIF(@destinationId, 0), @remarks, @recFromBranchId, @userId)"
                : @"UPDATE LocalInwardDetails SET LIMId = @limId, PId = @pId, Prefix = @prefix, FullCNoteNo = @fullCNoteNo, AWBNo = @awbNo, MasterCNoteNo = @masterCNoteNo,
                    WtKgs = @wtKgs, WtGms = @wtGms, Pcs = @pcs, DestinationId = NULLIF(@destinationId, 0), Remarks = @remarks, RecFromBranchId = @recFromBranchId,
                    UpdatedBy = @userId, UpdatedDate = now() WHERE LIDId = @lidId", p);
        }

        // totWt: the inward's total weight in grams.
        public void UpdateLocalInwardWTPcs(long limId, int totWt, int totPcs, int userId)
        {
            // Integer division splits the grams: totWt 12345 gives TotWtKgs 12 and TotWtGms 345.
            DB.Execute(@"UPDATE LocalInwardMaster SET TotWtKgs = @totWt / 1000, TotWtGms = @totWt % 1000, TotPcs = @totPcs, UpdatedBy = @userId, UpdatedDate = now()
                WHERE LIMId = @limId", new { limId, totWt, totPcs, userId });
        }

        public void UpdateLocalInwardIsConfirm(int limId, bool isConfirm)
        {
            // Writes the flag as given, so false also clears an earlier confirmation.
            DB.Execute("UPDATE LocalInwardMaster SET IsConfirm = @isConfirm WHERE LIMId = @limId", new { limId, isConfirm });
        }

        public void deleteLocalInwardDetail(int lidId)
        {
            // The master's totals stay unchanged until UpdateLocalInwardWTPcs rewrites them.
            DB.Execute("DELETE FROM LocalInwardDetails WHERE LIDId = @lidId", new { lidId });
        }

        // The inwards of a branch (0: all) from a branch (0: all) of a type ("": all), fromDate to toDate ("": open), newest first.
        public List<USP_SEL_LocalInwardMaster_Result> selLocalInwardMaster(int branchId, string fromDate, string toDate, int fromBranchId, string inwardType)
        {
            // The bounds become days in C#. to is the day after toDate, so InwardDate < @to keeps
            // all of the last day. A blank date gives null, and the ::timestamp IS NULL test drops
            // that bound. A string Convert.ToDateTime cannot read throws FormatException before
            // the query runs.
            DateTime? from = fromDate.ToDay();
            DateTime? to = toDate.ToDay()?.AddDays(1);
            // inwardType is matched ignoring case; ties on InwardDate go to the higher LIMId
            // first.
            return DB.Query<USP_SEL_LocalInwardMaster_Result>(@"SELECT m.LIMId, m.InwardType, m.InwardNo, m.InwardDate, m.ReceivedBy, b.BranchName AS ReceivedByName,
                m.ReceivedFromId, f.BranchName AS ReceivedFromName, m.TotWtKgs, m.TotWtGms, m.TotPcs, m.Remarks, m.IsOutBase, m.IsConfirm
                FROM LocalInwardMaster m LEFT JOIN BranchMaster b ON b.BranchId = m.ReceivedBy LEFT JOIN BranchMaster f ON f.BranchId = m.ReceivedFromId
                WHERE (@branchId = 0 OR m.ReceivedBy = @branchId) AND (@fromBranchId = 0 OR m.ReceivedFromId = @fromBranchId)
                AND (@inwardType = '' OR lower(m.InwardType) = lower(@inwardType)) AND (@from::timestamp IS NULL OR m.InwardDate >= @from) AND (@to::timestamp IS NULL OR m.InwardDate < @to)
                ORDER BY m.InwardDate DESC, m.LIMId DESC", new { branchId, fromBranchId, inwardType = inwardType ?? "", from, to });
        }
    }
}
