/*
 * Appends one row to the Log table per call.
 */
using EvreTix.Common;
using EvreTix.Model;
namespace EvreTix.BLL
{
    public class B_Log
    {
        public static void Add(M_LogInfo log)
        {
            // Category is stored as the enum member's name, such as Act, not as its number.
            DBHelper.Scalar("insert into Log(Title,ScriptName,Message,Category,UserName,UserIP,Timestamp) values(@p0,@p1,@p2,@p3,@p4,@p5,@p6)",
                log.Title, log.ScriptName, log.Message, log.Category.ToString(), log.UserName, log.UserIP, log.Timestamp);
        }
    }
}
