using System;
using System.Collections.Generic;
using mCourier_DAL;

namespace mCourier_BAL
{
    public class Quotation_BAL
    {
        public List<USP_SEL_CashQuotation_Result> getCashQuotation(int branchId, int p2, string typeId)
        {
            throw new NotImplementedException();
        }
    }
}
