using System.Collections.Generic;
using mCourier_DAL;

namespace mCourier_BAL
{
    public class Quotation_BAL
    {
        // The cash quotation rows (minimum rate or weight slabs, by city, state or -99 other state) of a branch for a booking type.
        public List<USP_SEL_CashQuotation_Result> getCashQuotation(int branchId, int p2, string typeId)
        {
            return DB.Query<USP_SEL_CashQuotation_Result>("SELECT * FROM CashQuotation WHERE BranchId = @branchId AND TypeId = @typeId ORDER BY CQId", new { branchId, typeId });
        }
    }
}
