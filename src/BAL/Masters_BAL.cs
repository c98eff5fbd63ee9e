/*
 * Reads master tables, each method running one SELECT on a single table with optional id or code
 * filters and a sort on a name column, plus one insert that records a notification. Every method
 * queries through DB directly and keeps no state between calls.
 */
using System.Collections.Generic;
using mCourier_DAL;

namespace mCourier_BAL
{
    // Masters the service only reads; an id or filter of 0 or "" means all.
    public class CityMaster_BAL
    {
        public List<FindCityMa_sp_Result> findCity(decimal cityId)
        {
            // The decimal id is cast to int before binding, which drops any fraction (12.7 becomes
            // 12) and throws OverflowException outside the int range.
            return DB.Query<FindCityMa_sp_Result>("SELECT * FROM CityMaster WHERE (@cityId = 0 OR CityId = @cityId) ORDER BY CityName", new { cityId = (int)cityId });
        }
    }

    public class StateMaster_BAL
    {
        public List<FindStateMa_sp_Result> findState(int stateId)
        {
            return DB.Query<FindStateMa_sp_Result>("SELECT * FROM StateMaster WHERE (@stateId = 0 OR StateId = @stateId) ORDER BY StateName", new { stateId });
        }
    }

    public class DeliveryBoyMaster_BAL
    {
        public List<USP_GET_DeliveryBoyMaster_Result> GET_DeliveryBoy(int dbId, int branchId)
        {
            // Both filters apply together, so a delivery boy id paired with another branch returns
            // no row.
            return DB.Query<USP_GET_DeliveryBoyMaster_Result>("SELECT * FROM DeliveryBoyMaster WHERE (@dbId = 0 OR DBId = @dbId) AND (@branchId = 0 OR BranchId = @branchId) ORDER BY DBName", new { dbId, branchId });
        }
    }

    public class ClientMaster_BAL
    {
        public List<USP_GET_ClientMaster_Result> GET_Client(int clientId, int branchId)
        {
            return DB.Query<USP_GET_ClientMaster_Result>("SELECT * FROM ClientMaster WHERE (@clientId = 0 OR ClientID = @clientId) AND (@branchId = 0 OR BranchID = @branchId) ORDER BY CompanyName", new { clientId, branchId });
        }
    }

    public class ProductMaster_BAL
    {
        public List<USP_GET_ProductMaster_Result> GET_Product(int productId)
        {
            return DB.Query<USP_GET_ProductMaster_Result>("SELECT * FROM ProductMaster WHERE (@productId = 0 OR ProductID = @productId) ORDER BY ProductName", new { productId });
        }
    }

    public class AreaMaster_BAL
    {
        public List<USP_GET_AreaMaster_Result> GET_Area(int areaId, int p2, int cityId)
        {
            // The area and city filters combine, so areaId 0 with a city id lists every area of
            // that city by AreaName.
            return DB.Query<USP_GET_AreaMaster_Result>("SELECT * FROM AreaMaster WHERE (@areaId = 0 OR AreaId = @areaId) AND (@cityId = 0 OR CityId = @cityId) ORDER BY AreaName", new { areaId, cityId });
        }
    }

    public class Settings_BAL
    {
        public List<USP_SEL_Settings_Result> selSettings(string sCode)
        {
            // A null sCode is bound as "", so null also returns every setting; an unknown code
            // gives an empty list.
            return DB.Query<USP_SEL_Settings_Result>("SELECT * FROM Settings WHERE (@sCode = '' OR SCode = @sCode) ORDER BY SCode", new { sCode = sCode ?? "" });
        }
    }

    public class CoLoader_BAL
    {
        public List<USP_SEL_CoLoader_Result> selCoLoader(int clId, int branchId)
        {
            // clId and branchId combine as the delivery boy filters do; 0 for both lists every
            // co-loader.
            return DB.Query<USP_SEL_CoLoader_Result>("SELECT * FROM CoLoader WHERE (@clId = 0 OR CLId = @clId) AND (@branchId = 0 OR BranchId = @branchId) ORDER BY CoLoaderName", new { clId, branchId });
        }
    }

    public class OtherMasters_BAL
    {
        public List<USP_GET_NoDeliveryReasonMaster_Result> GET_NoDelivery(int id)
        {
            return DB.Query<USP_GET_NoDeliveryReasonMaster_Result>("SELECT * FROM NoDeliveryReason WHERE (@id = 0 OR NDRId = @id) ORDER BY Reason", new { id });
        }
    }

    public class Notification_BAL
    {
        public void saveNotification(int id, string userName, string cNoteNo, string branchName, string module, string docNo, string otherBranch, string category, string message, int userId)
        {
            // Each call adds one row, with no check for an earlier identical notification; userId
            // is stored as CreatedBy.
            DB.Execute(@"INSERT INTO Notification (UserName, CNoteNo, BranchName, Module, DocNo, OtherBranch, Category, Message, CreatedBy)
                VALUES (@userName, @cNoteNo, @branchName, @module, @docNo, @otherBranch, @category, @message, @userId)",
                new { userName, cNoteNo, branchName, module, docNo, otherBranch, category, message, userId });
        }
    }
}
