using System;
using System.Collections.Generic;
using mCourier_DAL;

namespace mCourier_BAL
{
    // OGM outward: manifests from a branch to the branch it forwards to.
    public partial class Outward_BAL
    {
        public List<selMaxOGMCode_Result> selMaxOGMCode(string prefixLike, int branchId)
        {
            throw new NotImplementedException();
        }

        public long InsertUpdateOGMOutwardMaster(int ogmmId, string outTypeId, string ogmNo, DateTime outwardDate, string outModeId, int forwardedId, string otc, bool isPrime, string remarks, int userId, int stateId, decimal totalWtKg, int totalPcs, string doxType)
        {
            throw new NotImplementedException();
        }

        public void UpdateOGMOutwardIsConfirm(int ogmId, bool isConfirm)
        {
            throw new NotImplementedException();
        }

        public List<USP_RPT_OGMOutwardPrint_Result> printOGMOutwardReceipt(int ogmId)
        {
            throw new NotImplementedException();
        }

        public void UpdateOGMOutwardWTPcs(long ogmId, decimal totWtKg, int totPcs, int userId)
        {
            throw new NotImplementedException();
        }

        public List<USP_CHK_OGMOutwardDetails_Result> checkOGMOutwardDetails(string fullCNoteNo)
        {
            throw new NotImplementedException();
        }

        public void DelOgmOutwardCNote(long ogmdId, long ogmId)
        {
            throw new NotImplementedException();
        }

        public List<selMaxOGMOutwardBagNo_Result> selMaxOGMOutwardBagNo(int branchId)
        {
            throw new NotImplementedException();
        }

        public List<USP_GET_OGMOutwardMaster_Result> GET_OGMOutward(int ogmmId, int p2, bool p3, string p4, string p5, int p6, string p7)
        {
            throw new NotImplementedException();
        }

        public long InsertUpdateOGMOutwardDetails(int ogmdId, int ogmmId, int pId, string prefix, string fullCNoteNo, string bagNo, string bagType, string cNoteNo, int wtKgs, int wtGms, int pcs, string remarks, bool isReceived, int userId, int destination)
        {
            throw new NotImplementedException();
        }

        public List<selOGMOutwardDetailsByBagMNo_Result> selOGMOutwardDetailsByBagMNo(string bagNo, int p2)
        {
            throw new NotImplementedException();
        }

        public List<USP_SEL_OGMOutwardMaster_Result> selOGMOutward(int outwardMId, int userId, bool isConfirm, string fromDate, string toDate, int branchId, string ogmNo)
        {
            throw new NotImplementedException();
        }
    }
}
