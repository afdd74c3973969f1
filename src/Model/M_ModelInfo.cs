/*
 * One Model row as filled by B_Model.GetModelById.
 */
namespace EvreTix.Model
{
    public class M_ModelInfo
    {
        public int ModelID { get; set; }
        public string ModelName { get; set; }
        public string ItemName { get; set; }
        public string TableName { get; set; }
    }
}
