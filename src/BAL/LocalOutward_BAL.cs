using System;
using System.Collections.Generic;
using mCourier_DAL;

namespace mCourier_BAL
{
    // Local outward: manifests from a branch to its sub-branches.
    public partial class Outward_BAL
    {
        public List<USP_SEL_MAX_LocalOutwardNo_Result> selMaxLocalOutwardNo(string prefixLike)
        {
            throw new NotImplementedException();
        }

        public long InsertUpdateLocalOutwardMaster(int lomId, int branchId, string outType, string manifestNo, int forwardTo, string deliveryBoyName, DateTime outwardDate, int totWtKgs, int totWtGms, int totPcs, string remarks, bool isPrint, int userId, int stateId)
        {
            throw new NotImplementedException();
        }

        public List<GET_LocalOutward_Result> GET_LocalOutward(int lomId, int p2, bool p3)
        {
            throw new NotImplementedException();
        }

        public void InsertUpdateLocalOutwardDetails(int lodId, int lomId, int pId, string prefix, string fullCNoteNo, string awbNo, string masterCNoteNo, int wtKgs, int wtGms, int pcs, string remarks, bool isReceived, int userId, int destinationId)
        {
            throw new NotImplementedException();
        }

        public void UpdateLocalOutwardWTPcs(long lomId, int totWt, int totPcs, int userId)
        {
            throw new NotImplementedException();
        }

        public void UpdateLocalOutwardIsConfirm(int lomId, bool isConfirm)
        {
            throw new NotImplementedException();
        }

        public List<USP_SEL_LocalOutwardMaster_API_Result> selLocalOutwardMasterAPI(int branchId, string fromDate, string toDate)
        {
            throw new NotImplementedException();
        }

        public List<USP_RPT_LocalOutwardPrint_Result> printLocalOutwardManifest(int lomId)
        {
            throw new NotImplementedException();
        }

        public void delLocalOutwardDetails(int lodId)
        {
            throw new NotImplementedException();
        }

        // A C.Note on a local outward forwarded to the branch, newest first.
        public List<USP_SEL_LocalOutwardByCNoteNO_Result> selLocalOutwardByCNote(int branchId, string cNoteNo)
        {
            return DB.Query<USP_SEL_LocalOutwardByCNoteNO_Result>(@"SELECT m.LOMId, m.BranchId, m.ManifestNo, d.FullCNoteNo, COALESCE(d.MasterCNoteNo, '') AS MasterCNoteNo,
                d.WtKgs AS WeightKgs, d.WtGms AS WeightGms, d.Pcs AS NoOfPcs FROM LocalOutwardDetails d JOIN LocalOutwardMaster m ON m.LOMId = d.LOMId
                WHERE m.ForwardTo = @branchId AND (d.FullCNoteNo = @cNoteNo OR d.AWBNo = @cNoteNo) ORDER BY d.LODId DESC", new { branchId, cNoteNo });
        }
    }
}
