/*
 * Reads and writes delivery run sheets through SQL: a master row in OutForDeliveryMaster, one
 * detail row per C.Note in OutForDeliveryDetails, and scanned pages in RunsheetFiles, all keyed by
 * ODID. InsertUpdateOutForDeliveryMaster yields the ODID that detail and file rows then point to,
 * and selCNoteForOutForDelivery supplies the outward data a detail row is filled from.
 * updateRunSheet writes each delivery result and, for the last row, sets IsDRSUpdate, the flag the
 * list queries filter on. Filters from the app pass through Flag, ToDay and null-to-"" so the SQL
 * can read a null or empty parameter as no limit.
 */
using System;
using System.Collections.Generic;
using mCourier_DAL;

namespace mCourier_BAL
{
    // Out for delivery: delivery run sheets (DRS), their C.Notes and their scanned pages.
    public class OutForDelivery_BAL
    {
        // A yes/no filter as the app sends it: "" or "-1" means all.
        static bool? Flag(string s)
        {
            // Null becomes "" and case and spaces are dropped, so " TRUE " and "true" read alike.
            s = (s ?? "").Trim().ToLower();
            // Null lets the SQL's CAST(@x AS boolean) IS NULL branch skip the filter entirely.
            if (s == "" || s == "-1") return null;
            // Any other text, such as "0", "no" or "abc", gives false, so it filters for the false
            // case rather than returning all rows.
            return s == "1" || s == "true" || s == "y" || s == "yes";
        }

        // Run sheets of a branch by date, updated or not, scanned pages uploaded or not, delivery boy and DRS number; 0 or "" means all.
        public List<USP_SEL_OutForDelivery_Result> SEL_OutforDelivery(int branchId, string fromDate, string toDate, string isDrsUpdate, string isScanDone, string drsNo, int p7, int dbId)
        {
            // The CASTs give the server a type for a null parameter. The upper date gets one day
            // added and is compared with <, so toDate "2026-05-10" keeps every run sheet dated
            // before midnight starting May 11. The scan filter compares whether any RunsheetFiles
            // row exists for the run sheet with the flag.
            return DB.Query<USP_SEL_OutForDelivery_Result>(@"SELECT m.ODID, m.BranchId, b.BranchName, m.ODDate, m.DBId, d.DBName, m.AreaId, a.AreaName,
                m.DRSNo, m.PrintDRSNo, m.Remarks, m.IsDRSUpdate FROM OutForDeliveryMaster m LEFT JOIN BranchMaster b ON b.BranchId = m.BranchId
                LEFT JOIN DeliveryBoyMaster d ON d.DBId = m.DBId LEFT JOIN AreaMaster a ON a.AreaId = m.AreaId
                WHERE (@branchId = 0 OR m.BranchId = @branchId) AND (CAST(@from AS timestamp) IS NULL OR m.ODDate >= @from) AND (CAST(@to AS timestamp) IS NULL OR m.ODDate < @to)
                AND (CAST(@upd AS boolean) IS NULL OR m.IsDRSUpdate = @upd)
                AND (CAST(@scan AS boolean) IS NULL OR EXISTS (SELECT 1 FROM RunsheetFiles f WHERE f.ODID = m.ODID) = @scan) AND (@drsNo = '' OR m.DRSNo = @drsNo) AND (@dbId = 0 OR m.DBId = @dbId) ORDER BY m.ODID DESC",
                new { branchId, from = fromDate.ToDay(), to = toDate.ToDay()?.AddDays(1), upd = Flag(isDrsUpdate), scan = Flag(isScanDone), drsNo = drsNo ?? "", dbId });
        }

        public List<selRunsheetFiles_Result> selRunsheetFiles(int odId)
        {
            // Pages come back in PageNo order, so a run sheet's scans read front to back.
            return DB.Query<selRunsheetFiles_Result>("SELECT RSFId, ODID, PageNo, FileName FROM RunsheetFiles WHERE ODID = @odId ORDER BY PageNo", new { odId });
        }

        public void saveRunsheetFiles(int id, int odId, int pageNo, string fileName, int userId)
        {
            // With id 0 a new page row is added with CreatedBy; otherwise the row with that RSFId
            // is rewritten, and userId is written only on insert.
            DB.Execute(id == 0 ? "INSERT INTO RunsheetFiles (ODID, PageNo, FileName, CreatedBy) VALUES (@odId, @pageNo, @fileName, @userId)"
                : "UPDATE RunsheetFiles SET ODID = @odId, PageNo = @pageNo, FileName = @fileName WHERE RSFId = @id", new { id, odId, pageNo, fileName, userId });
        }

        // The highest DRS number LIKE the pattern; none: an empty list.
        public List<USP_SEL_MAX_OutForDeliveryNo_Result> selMaxOutForDelivery(string prefixLike)
        {
            // Sorting by length before text makes longer numbers rank higher, so "DRS10" beats
            // "DRS9" although "9" sorts after "1" as text; this holds only while the numbers share
            // one prefix.
            return DB.Query<USP_SEL_MAX_OutForDeliveryNo_Result>(@"SELECT DRSNo AS MaxDRSNo FROM OutForDeliveryMaster WHERE DRSNo LIKE @prefixLike
                ORDER BY length(DRSNo) DESC, DRSNo DESC LIMIT 1", new { prefixLike });
        }

        // Insert when odId is 0, else update (an empty DRS number or remark keeps the stored one); returns the ODID.
        public long InsertUpdateOutForDeliveryMaster(int odId, int branchId, DateTime odDate, int dbId, int areaId, string drsNo, string printDrsNo, string remarks, int userId)
        {
            // Nulls become "" so that the update's NULLIF turns them into "keep the stored value".
            var p = new { odId, branchId, odDate, dbId, areaId, drsNo = drsNo ?? "", printDrsNo = printDrsNo ?? "", remarks = remarks ?? "", userId };
            if (odId == 0)
            {
                // RETURNING hands back the new key in the same statement.
                return DB.Scalar<long>(@"INSERT INTO OutForDeliveryMaster (BranchId, ODDate, DBId, AreaId, DRSNo, PrintDRSNo, Remarks, CreatedBy)
                    VALUES (@branchId, @odDate, @dbId, @areaId, @drsNo, @printDrsNo, @remarks, @userId) RETURNING ODID", p);
            }
            // Branch, date, delivery boy and area are always overwritten; only DRS number, print
            // number and remarks fall back, e.g. drsNo "" keeps the stored DRSNo. IsDRSUpdate is
            // left as it is.
            DB.Execute(@"UPDATE OutForDeliveryMaster SET BranchId = @branchId, ODDate = @odDate, DBId = @dbId, AreaId = @areaId,
                DRSNo = COALESCE(NULLIF(@drsNo, ''), DRSNo), PrintDRSNo = COALESCE(NULLIF(@printDrsNo, ''), PrintDRSNo),
                Remarks = COALESCE(NULLIF(@remarks, ''), Remarks) WHERE ODID = @odId", p);
            // The given odId is returned even when no row had that ODID.
            return odId;
        }

        // The C.Notes of a DRS; NotInDRS: only while the DRS is not yet updated.
        public List<USP_GET_OutForDeliveryMaster_Result> GET_OutForDelivery(int odId, int branchId, ENMOutForDeliveryGetType getType, string isConfirm)
        {
            // NotInDRS forces false, so isConfirm is ignored and only run sheets not yet updated
            // are returned.
            return Details(odId, branchId, getType == ENMOutForDeliveryGetType.GetOutForDeliveryNotInDRS ? false : Flag(isConfirm));
        }

        // The C.Notes of a DRS; isConfirm "1"/"0" picks updated or not updated run sheets, "-1" all.
        public List<USP_GET_OutForDeliveryMaster_Result> GET_OutForDelivery(int odId, int branchId, int userId, string isConfirm)
        {
            // Gives the same rows as the other overload called with GetOutForDelivery.
            return Details(odId, branchId, Flag(isConfirm));
        }

        static List<USP_GET_OutForDeliveryMaster_Result> Details(int odId, int branchId, bool? updated)
        {
            // odId 0 and branchId 0 each drop their filter, and a null updated returns both
            // updated and not updated run sheets.
            return DB.Query<USP_GET_OutForDeliveryMaster_Result>(@"SELECT d.*, m.DRSNo, m.ODDate, m.BranchId, m.DBId, b.DBName, m.IsDRSUpdate
                FROM OutForDeliveryDetails d JOIN OutForDeliveryMaster m ON m.ODID = d.ODID LEFT JOIN DeliveryBoyMaster b ON b.DBId = m.DBId
                WHERE (@odId = 0 OR d.ODID = @odId) AND (@branchId = 0 OR m.BranchId = @branchId) AND (CAST(@updated AS boolean) IS NULL OR m.IsDRSUpdate = @updated)
                ORDER BY d.ODDId", new { odId, branchId, updated });
        }

        // Insert when oddId is 0, else update; returns the ODDId.
        public long InsertUpdateOutForDeliveryDetails(int oddId, int odId, int originId, int pId, string prefix, string cNoteNo, string fullCNoteNo, string masterCNoteNo, int wtKgs, int wtGms, int pcs, string recName, string otpMobileNo, string remarks, int userId)
        {
            var p = new { oddId, odId, originId, pId, prefix, cNoteNo, fullCNoteNo, masterCNoteNo, wtKgs, wtGms, pcs, recName, otpMobileNo, remarks, userId };
            if (oddId == 0)
            {
                return DB.Scalar<long>(@"INSERT INTO OutForDeliveryDetails (ODID, OriginId, PId, Prefix, CNoteNo, FullCNoteNo, MasterCNoteNo, WtKgs, WtGms, Pcs,
                    RecName, OTPMobileNo, Remarks, CreatedBy) VALUES (@odId, @originId, @pId, @prefix, @cNoteNo, @fullCNoteNo, @masterCNoteNo, @wtKgs, @wtGms, @pcs,
                    @recName, @otpMobileNo, @remarks, @userId) RETURNING ODDId", p);
            }
            // Unlike the master update, nothing falls back to the stored value: every column takes
            // what is passed, nulls included.
            DB.Execute(@"UPDATE OutForDeliveryDetails SET ODID = @odId, OriginId = @originId, PId = @pId, Prefix = @prefix, CNoteNo = @cNoteNo,
                FullCNoteNo = @fullCNoteNo, MasterCNoteNo = @masterCNoteNo, WtKgs = @wtKgs, WtGms = @wtGms, Pcs = @pcs, RecName = @recName,
                OTPMobileNo = @otpMobileNo, Remarks = @remarks, UpdatedBy = @userId WHERE ODDId = @oddId", p);
            return oddId;
        }

        // The delivery result of a DRS row; the last row marks its DRS updated.
        public void updateRunSheet(int oddId, string delStatus, string actReceiverName, string recContactNo, int userId, bool isLastRec, string fullCNoteNo)
        {
            // Both statements run as one command. An empty delStatus is stored as NULL, which
            // keeps the row listed by SelPendingOFD, and DeliveryDate is set on every call. The
            // second UPDATE matches nothing when isLastRec is false; otherwise it finds the run
            // sheet through the detail row's ODID.
            DB.Execute(@"UPDATE OutForDeliveryDetails SET DelStatus = NULLIF(@delStatus, ''), ActReceiverName = @actReceiverName, RecContactNo = @recContactNo,
                DeliveryDate = now(), UpdatedBy = @userId WHERE ODDId = @oddId;
                UPDATE OutForDeliveryMaster SET IsDRSUpdate = true WHERE @isLastRec AND ODID = (SELECT ODID FROM OutForDeliveryDetails WHERE ODDId = @oddId)",
                new { oddId, delStatus = delStatus ?? "", actReceiverName, recContactNo, userId, isLastRec });
        }

        // C.Notes out on the branch's run sheets with no delivery status yet; cNoteNo "" means all.
        public List<USP_SEL_Pending_OutForDeliveryDetail_Result> SelPendingOFD(int branchId, string cNoteNo)
        {
            // A NULL DelStatus marks a row as pending. The C.Note matches either the full number
            // or the bare number, ignoring case.
            return DB.Query<USP_SEL_Pending_OutForDeliveryDetail_Result>(@"SELECT d.ODDId, d.ODID, m.DRSNo, m.ODDate, m.DBId, b.DBName, d.PId, d.FullCNoteNo,
                d.MasterCNoteNo, d.WtKgs, d.WtGms, d.Pcs, d.RecName, d.OTPMobileNo FROM OutForDeliveryDetails d JOIN OutForDeliveryMaster m ON m.ODID = d.ODID
                LEFT JOIN DeliveryBoyMaster b ON b.DBId = m.DBId WHERE m.BranchId = @branchId AND d.DelStatus IS NULL
                AND (@cNoteNo = '' OR upper(@cNoteNo) IN (upper(d.FullCNoteNo), upper(d.CNoteNo))) ORDER BY d.ODDId", new { branchId, cNoteNo = cNoteNo ?? "" });
        }

        // A C.Note as it reached the branch: its latest OGM outward row, with its booking (its own or the one holding it as a piece).
        public List<USP_SEL_CNoteForOutForDelivery_Result> selCNoteForOutForDelivery(string cNoteNo)
        {
            // LEFT JOIN keeps C.Notes with no booking, giving BookingId 0 and ReceiverName "". The
            // outward row's destination wins over the booking's, and the newest outward row comes
            // first.
            return DB.Query<USP_SEL_CNoteForOutForDelivery_Result>(@"SELECT COALESCE(b.BookingId, 0) AS BookingId, m.BranchId AS OriginId, COALESCE(d.Destination, b.Destination) AS Destination,
                d.FullCNoteNo, COALESCE(b.ConsigneeName, '') AS ReceiverName, m.OutwardTypeId, d.Pcs AS NoOfPcs, d.WtKgs AS WtKg, d.WtGms AS WtGrm
                FROM OGMOutwardDetails d JOIN OGMOutwardMaster m ON m.OGMOutwardMId = d.OGMOutwardMId LEFT JOIN BookingMaster b ON upper(b.FullCNoteNo) = upper(d.FullCNoteNo)
                OR b.BookingId IN (SELECT BookingId FROM BookingDetails WHERE upper(PCNote) = upper(d.FullCNoteNo))
                WHERE upper(@cNoteNo) IN (upper(d.FullCNoteNo), upper(d.CNoteNo)) ORDER BY d.OGMOutwardDId DESC", new { cNoteNo });
        }
    }
}
