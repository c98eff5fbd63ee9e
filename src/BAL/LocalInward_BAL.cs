using System;
using System.Collections.Generic;
using mCourier_DAL;

namespace mCourier_BAL
{
    // Local inward: what a branch receives from its sub-branches and the branches it takes local inward from.
    public partial class Inward_BAL
    {
        public List<USP_SEL_MAX_LocalInwardNo_Result> selMaxLocalInwardMaster(string prefixLike)
        {
            throw new NotImplementedException();
        }

        public long InsertUpdateLocalInwardMaster(int limId, string inwardType, string inwardNo, DateTime inwardDate, int receivedBy, int receivedFromId, int totWtKgs, int totWtGms, int totPcs, string remarks, bool isOutBase, int userId)
        {
            throw new NotImplementedException();
        }

        public List<USP_GET_LocalInwardMaster_Result> GET_LocalInward(int limId, int p2, bool p3)
        {
            throw new NotImplementedException();
        }

        public void InsertUpdateLocalInwardDetails(int lidId, int limId, int pId, string prefix, string fullCNoteNo, string awbNo, string masterCNoteNo, int wtKgs, int wtGms, int pcs, int destinationId, string remarks, int recFromBranchId, int userId)
        {
            throw new NotImplementedException();
        }

        public void UpdateLocalInwardWTPcs(long limId, int totWt, int totPcs, int userId)
        {
            throw new NotImplementedException();
        }

        public void UpdateLocalInwardIsConfirm(int limId, bool isConfirm)
        {
            throw new NotImplementedException();
        }

        public void deleteLocalInwardDetail(int lidId)
        {
            throw new NotImplementedException();
        }

        public List<USP_SEL_LocalInwardMaster_Result> selLocalInwardMaster(int branchId, string fromDate, string toDate, int fromBranchId, string inwardType)
        {
            throw new NotImplementedException();
        }
    }
}
