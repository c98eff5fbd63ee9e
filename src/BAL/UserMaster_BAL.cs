/*
 * Finds login rows by user name, compared in lower case, so letter case never matters; an unknown
 * name returns an empty list.
 */
using System.Collections.Generic;
using mCourier_DAL;

namespace mCourier_BAL
{
    public class UserMaster_BAL
    {
        public List<findUserLogin_Result> userLogin(string userName)
        {
            return DB.Query<findUserLogin_Result>("SELECT UserId, U_Name, RoleID, DocId, CUG FROM UserMaster WHERE lower(U_Name) = lower(@userName)", new { userName });
        }
    }
}
