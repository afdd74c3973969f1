/*
 * Log categories; B_Log stores the member's name as text.
 */
namespace EvreTix.Model
{
    public class ZLEnum
    {
        public enum LogCategory
        {
            Act
        }
    }
}
