/*
 * Reads every KeyWord row, ordered by KeywordID.
 */
using System.Data;
using EvreTix.Common;
namespace EvreTix.BLL
{
    public class B_KeyWord
    {
        public DataTable GetKeyWordAll()
        {
            return DBHelper.Table("select * from KeyWord order by KeywordID");
        }
    }
}
