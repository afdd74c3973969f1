/*
 * Reads content models from the Model table and finds the nodes that accept a given model.
 */
using System.Data;
using EvreTix.Common;
using EvreTix.Model;
namespace EvreTix.BLL
{
    public class B_Model
    {
        public M_ModelInfo GetModelById(int modelId)
        {
            // An unknown id returns an empty M_ModelInfo with ModelID 0, because the fields are
            // set only inside the loop.
            M_ModelInfo info = new M_ModelInfo();
            foreach (DataRow dr in DBHelper.Table("select * from Model where ModelID=@p0", modelId).Rows)
            {
                info.ModelID = modelId;
                info.ModelName = dr["ModelName"].ToString();
                info.ItemName = dr["ItemName"].ToString();
                info.TableName = dr["TableName"].ToString();
            }
            return info;
        }
        public DataTable GetAllMode()
        {
            return DBHelper.Table("select * from Model order by ModelID");
        }
        //ContentModel(逗号分隔的模型ID)中含有该模型的节点
        public DataTable getNodesByModel(string modelId)
        {
            // Wrapping both sides in commas makes each id match exactly: for ContentModel 1,12 and
            // id 2, the text ,1,12, does not contain ,2,.
            return DBHelper.Table("select NodeID,NodeName,ContentModel from Node where ',' || ContentModel || ',' like '%,' || @p0 || ',%' order by NodeID", modelId);
        }
    }
}
