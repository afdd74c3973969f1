/*
 * One log entry, written as a Log row by B_Log.Add, with Category stored by name.
 */
using System;
namespace EvreTix.Model
{
    public class M_LogInfo
    {
        public string Title { get; set; }
        public string ScriptName { get; set; }
        public string Message { get; set; }
        public ZLEnum.LogCategory Category { get; set; }
        public string UserName { get; set; }
        public string UserIP { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
