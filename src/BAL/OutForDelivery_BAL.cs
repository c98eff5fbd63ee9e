using System;
using System.Collections.Generic;
using mCourier_DAL;

namespace mCourier_BAL
{
    // Out for delivery: delivery run sheets (DRS), their C.Notes and their scanned pages.
    public class OutForDelivery_BAL
    {
        public List<USP_SEL_OutForDelivery_Result> SEL_OutforDelivry(int branchId, string fromDate, string toDate, string isDrsUpdate, int p5, string drsNo, int p7, int dbId)
        {
            throw new NotImplementedException();
        }

        public List<selRunsheetFiles_Result> selRunsheetFiles(int odId)
        {
            throw new NotImplementedException();
        }

        public void saveRunsheetFiles(int id, int odId, int pageNo, string fileName, int userId)
        {
            throw new NotImplementedException();
        }

        public List<USP_SEL_MAX_OutForDeliveryNo_Result> selMaxOutForDelivery(string prefixLike)
        {
            throw new NotImplementedException();
        }

        public long InsertUpdateOutForDeliveryMaster(int odId, int branchId, DateTime odDate, int dbId, int areaId, string drsNo, string printDrsNo, string remarks, int userId)
        {
            throw new NotImplementedException();
        }

        public List<USP_GET_OutForDeliveryMaster_Result> GET_OutForDelivery(int odId, int branchId, ENMOutForDeliveryGetType getType, string isConfirm)
        {
            throw new NotImplementedException();
        }

        public List<USP_GET_OutForDeliveryMaster_Result> GET_OutForDelivery(int odId, int branchId, int userId, string isConfirm)
        {
            throw new NotImplementedException();
        }

        public long InsertUpdateOutForDeliveryDetails(int oddId, int odId, int originId, int pId, string prefix, string cNoteNo, string fullCNoteNo, string masterCNoteNo, int wtKgs, int wtGms, int pcs, string recName, string otpMobileNo, string remarks, int userId)
        {
            throw new NotImplementedException();
        }

        public void updateRunhseet(int oddId, string delStatus, string actReceiverName, string recContactNo, int userId, bool isLastRec, string fullCNoteNo)
        {
            throw new NotImplementedException();
        }

        public List<USP_SEL_Pending_OutForDeliveryDetail_Result> SelPendingOFD(int branchId, string cNoteNo)
        {
            throw new NotImplementedException();
        }

        // A C.Note as it reached the branch: its latest OGM outward row, with its booking.
        public List<USP_SEL_CNoteForOutForDelivery_Result> selCNoteForOutForDelivery(string cNoteNo)
        {
            return DB.Query<USP_SEL_CNoteForOutForDelivery_Result>(@"SELECT COALESCE(b.BookingId, 0) AS BookingId, m.BranchId AS OriginId, COALESCE(d.Destination, b.Destination) AS Destination,
                d.FullCNoteNo, COALESCE(b.ConsigneeName, '') AS ReceiverName, m.OutwardTypeId, d.Pcs AS NoOfPcs, d.WtKgs AS WtKg, d.WtGms AS WtGrm
                FROM OGMOutwardDetails d JOIN OGMOutwardMaster m ON m.OGMOutwardMId = d.OGMOutwardMId LEFT JOIN BookingMaster b ON b.FullCNoteNo = d.FullCNoteNo
                WHERE d.FullCNoteNo = @cNoteNo OR d.CNoteNo = @cNoteNo ORDER BY d.OGMOutwardDId DESC", new { cNoteNo });
        }
    }
}
