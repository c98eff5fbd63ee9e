/*
 * Checks whether a C.Note number range lies wholly inside a row of the incoming, branch allotment,
 * party allotment or blocked series tables. The four checks share one WHERE fragment and one
 * parameter builder, so they differ only in table, and each lists the newest id first.
 */
using System.Collections.Generic;
using mCourier_DAL;

namespace mCourier_BAL
{
    // The C.Note series holding the numbers fromNo..toNo; prefix "" matches any prefix.
    public class CNoteMaster_BAL
    {
        /// <summary>
        /// A row holds the range only when FromNo &lt;= fromNo and ToNo &gt;= toNo, so a range
        /// crossing either end of a series matches nothing.
        /// </summary>
        const string Holding = "(@prefix = '' OR Prefix = @prefix) AND FromNo <= @fromNo AND ToNo >= @toNo";

        static object Range(string prefix, string fromNo, string toNo)
        {
            // A failed TryParse leaves 0, so a blank or non-numeric toNo reduces its test to ToNo
            // >= 0, and a blank fromNo to FromNo <= 0.
            long from, to;
            long.TryParse(fromNo, out from);
            long.TryParse(toNo, out to);
            return new { prefix = prefix ?? "", fromNo = from, toNo = to };
        }

        public List<USP_CHK_CNote_Incoming_Result> CHK_CNoteIncoming(string prefix, string fromNo, string toNo, bool flag)
        {
            return DB.Query<USP_CHK_CNote_Incoming_Result>("SELECT * FROM CNoteIncoming WHERE " + Holding + " ORDER BY IncomingId DESC", Range(prefix, fromNo, toNo));
        }

        public List<USP_CHK_CNote_AlloteBranch_Result> CHK_CNoteAlloteBranch(string prefix, string fromNo, string toNo)
        {
            return DB.Query<USP_CHK_CNote_AlloteBranch_Result>("SELECT * FROM CNoteAlloteBranch WHERE " + Holding + " ORDER BY AllotId DESC", Range(prefix, fromNo, toNo));
        }

        public List<USP_CHK_CNote_AlloteParty_Result> CHK_CNoteAlloteParty(string prefix, string fromNo, string toNo)
        {
            return DB.Query<USP_CHK_CNote_AlloteParty_Result>("SELECT * FROM CNoteAlloteParty WHERE " + Holding + " ORDER BY AllotId DESC", Range(prefix, fromNo, toNo));
        }

        public List<USP_CHK_CNote_AlloteBranch_Result> CHK_BlockSeries(string prefix, string fromNo, string toNo)
        {
            return DB.Query<USP_CHK_CNote_AlloteBranch_Result>("SELECT * FROM BlockSeries WHERE " + Holding + " ORDER BY BlockId DESC", Range(prefix, fromNo, toNo));
        }
    }
}
