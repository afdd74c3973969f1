/*
 * Declares five business classes that have no members.
 */
namespace EvreTix.BLL
{
    //页面只创建、不调用成员的业务类
    public class B_ShowField
    {
    }
    public class B_SpecInfo
    {
    }
    public class B_Role
    {
    }
    public class B_NodeRole
    {
    }
    public class B_AuditingState
    {
    }
}
