using System;
using System.Collections.Generic;
using mCourier_DAL;

namespace mCourier_BAL
{
    // OGM inward: what a branch receives of the OGM outwards forwarded to it (ReceivedBy is that branch).
    public partial class Inward_BAL
    {
        public List<USP_SEL_PND_OGMInwardByOGMOutNo_Result> selPendingOGMInwardByOGMOutNo(string ogmNo, string cNoteNo, int branchId, string outwardType, bool isReceived)
        {
            throw new NotImplementedException();
        }

        // The OGM inward rows of a C.Note (digits or full number), newest first.
        public List<USP_SEL_OGMInwardDetailsByCNoteNo_Result> selOGMInwardDetailByCNote(string cNoteNo)
        {
            return DB.Query<USP_SEL_OGMInwardDetailsByCNoteNo_Result>(@"SELECT d.OGMInwardDId, m.ReceivedBy, (ROW_NUMBER() OVER (ORDER BY d.OGMInwardDId DESC))::int AS Ord,
                d.FullCNoteNo, d.WtKgs AS WeightKgs, d.WtGms AS WeightGms, d.Pcs AS NoOfPcs, d.DestinationCityId AS DestinationId
                FROM OGMInwardDetails d JOIN OGMInwardMaster m ON m.OGMInwardMId = d.OGMInwardMId
                WHERE d.CNoteNo = @cNoteNo OR d.FullCNoteNo = @cNoteNo ORDER BY Ord", new { cNoteNo });
        }

        // The C.Note taken in by an OGM inward at the branch.
        public List<CHK_OGMInward_Result> CHK_OGMInward(int branchId, string cNoteNo)
        {
            return DB.Query<CHK_OGMInward_Result>(@"SELECT d.OGMInwardDId, d.OGMInwardMId, d.FullCNoteNo FROM OGMInwardDetails d
                JOIN OGMInwardMaster m ON m.OGMInwardMId = d.OGMInwardMId WHERE m.ReceivedBy = @branchId AND (d.CNoteNo = @cNoteNo OR d.FullCNoteNo = @cNoteNo)", new { branchId, cNoteNo });
        }

        public void DeleteOGMInwardDetails(int ogmidId)
        {
            throw new NotImplementedException();
        }

        public List<USP_GET_OGMInwardMaster_Result> GET_OGMInward(int ogmInwardMId, int branchId, string fromDate, string toDate, string ogmInwardNo, string orderBy, string direction)
        {
            throw new NotImplementedException();
        }

        public List<USP_GET_OGMInwardDetails_Result> GET_OGMInwardDetails(int ogmimId, int ogmidId)
        {
            throw new NotImplementedException();
        }

        public long InsertUpdateOGMInwardMaster(int ogmimId, string ogmINo, DateTime ogmIDate, int receivedBy, string remarks, int userId)
        {
            throw new NotImplementedException();
        }

        public bool InsertUpdateOGMInwardDetails(int ogmidId, int ogmimId, int pId, string prefix, string fullCNoteNo, string cNoteNo, int wtKgs, int wtGms, int pcs, int destinationCityId, string remarks, int userId)
        {
            throw new NotImplementedException();
        }
    }

    public class OGMBagForward_BAL
    {
        public List<USP_CHK_BagForwardByCNoteNo_Result> checkBagForwardByCNoteNO(int branchId, string cNoteNo)
        {
            throw new NotImplementedException();
        }
    }

    public class BagInward_BAL
    {
        public List<checkBagInwardByCNoteNo_Result> checkBagInwardByCNoteNo(string cNoteNo, int branchId)
        {
            throw new NotImplementedException();
        }
    }

    public class ParcelInDetail_BAL
    {
        public List<USP_SEL_ParcelInDetail_Result> SEL_ParcelInDetail(int pidId, int branchId, int originBranchId, string fromDate, string toDate, string cNoteNo)
        {
            throw new NotImplementedException();
        }

        public void InsertUpdateParcelInDetail(int pidId, DateTime inwardDate, int pId, string cNoteNo, string prefix, string fullCNoteNo, int branchId, int originId, int wtKgs, int wtGms, int pcs, int destinationId, string bagNo, string remarks, int userId)
        {
            throw new NotImplementedException();
        }
    }
}
