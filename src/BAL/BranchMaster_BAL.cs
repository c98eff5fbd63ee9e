/*
 * Read-only branch lookups over BranchMaster: one branch or all of them, a branch's sub-branches,
 * and the branches linked to a branch through the InwardBranchMaster and BranchForwardTo tables.
 * Every query orders its rows by BranchName.
 */
using System.Collections.Generic;
using mCourier_DAL;

namespace mCourier_BAL
{
    public class BranchMaster_BAL
    {
        // branchId 0: all branches; the other filters are not used by the service.
        public List<USP_GET_BranchMaster_Result> GET_Branch(int branchId, int p2, int p3, int p4, int p5, int p6)
        {
            return DB.Query<USP_GET_BranchMaster_Result>("SELECT * FROM BranchMaster WHERE (@branchId = 0 OR BranchId = @branchId) ORDER BY BranchName", new { branchId });
        }

        // The sub-branches of a branch; withBranch also lists the branch itself.
        public List<USP_GET_BranchMaster_Result> GET_SubBranch(int branchId, bool withBranch)
        {
            // A sub-branch is a row whose SubBranchId is branchId. With withBranch true the
            // branch's own row joins the list, so a branch without sub-branches yields just
            // itself.
            return DB.Query<USP_GET_BranchMaster_Result>("SELECT * FROM BranchMaster WHERE SubBranchId = @branchId OR (@withBranch AND BranchId = @branchId) ORDER BY BranchName", new { branchId, withBranch });
        }

        public List<selInwardBranchMaster_Result> selInwardBranchMaster(int branchId, string actName, string isOutBase)
        {
            // All three filters must match exactly, and the branch returned is the InwardBranchId,
            // not branchId.
            return DB.Query<selInwardBranchMaster_Result>(@"SELECT b.BranchId, b.BranchName, b.BranchCode, b.BranchTypeId, i.IsOutBase FROM InwardBranchMaster i
                JOIN BranchMaster b ON b.BranchId = i.InwardBranchId WHERE i.BranchId = @branchId AND i.ActName = @actName AND i.IsOutBase = @isOutBase ORDER BY b.BranchName",
                new { branchId, actName, isOutBase });
        }

        public List<USP_SEL_BranchForwardTo_Result> selBranchForwardedTo(int branchId)
        {
            return DB.Query<USP_SEL_BranchForwardTo_Result>(@"SELECT b.BranchId, b.BranchName, b.BranchCode, b.BranchTypeId, b.CityId FROM BranchForwardTo f
                JOIN BranchMaster b ON b.BranchId = f.ForwardTo WHERE f.BranchId = @branchId ORDER BY b.BranchName", new { branchId });
        }
    }
}
