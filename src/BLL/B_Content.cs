/*
 * Reads and writes content items, each stored as a row in a per-model table plus a row in the
 * shared CommonModel table that points at it through ItemID. AddContent passes straight to
 * AddCommModel, which first inserts the field values into the model table and takes the new row
 * id, then inserts the common row carrying that id. Field values travel as @pN parameters through
 * DBHelper, while table and column names are joined into the SQL text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EvreTix.Common;
using EvreTix.Model;
namespace EvreTix.BLL
{
    public class B_Content
    {
        //节点的内容(userName为空:任何录入者);title是调用方拼好引号的SQL片段,放入Title like '%...%'
        public DataTable GetContentList(int nodeId, string userName, string title, int flag)
        {
            // An empty userName makes @p1='' true for every row, so items from any inputer are
            // returned; a non-empty one must equal Inputer exactly.
            return DBHelper.Table("select * from CommonModel where NodeID=@p0 and (@p1='' or Inputer=@p1) and Title like '%" + title + "%' order by GeneralID desc", nodeId, userName);
        }
        public int AddContent(DataTable fields, M_CommonData CData)
        {
            return AddCommModel(fields, CData);
        }
        //存入CData.NodeID:模型表(CData.TableName)一行,公共表一行,返回公共表的GeneralID
        public int AddCommModel(DataTable fields, M_CommonData CData)
        {
            List<string> names = new List<string>();
            List<string> marks = new List<string>();
            List<object> values = new List<object>();
            foreach (DataRow dr in fields.Rows)
            {
                names.Add("[" + dr["FieldName"] + "]");
                // Marks are numbered from values.Count before the add, so the i-th column gets
                // @p(i) and matches the i-th array entry: fields A and B build ([A],[B])
                // values(@p0,@p1).
                marks.Add("@p" + values.Count);
                values.Add(dr["FieldValue"]);
            }
            // Both statements run in one command on one connection, so last_insert_rowid returns
            // the id of the model-table row just inserted, which becomes ItemID below.
            object itemId = DBHelper.Scalar("insert into [" + CData.TableName + "](" + string.Join(",", names) + ") values(" + string.Join(",", marks) + ");select last_insert_rowid();", values.ToArray());
            // The values bind by position to @p0..@p22, so a column added to the list needs its
            // value at the same position.
            return Convert.ToInt32(DBHelper.Scalar("insert into CommonModel(NodeID,ModelID,ItemID,TableName,Title,Inputer,Status,Hits,InfoID,SpecialID,UpDateType,UpDateTime,TagKey,Titlecolor,CreateTime,IsBid,DefaultSkins,FirstNodeID,TitleStyle,ParentTree,TopImg,PdfLink,PYtitle) values(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14,@p15,@p16,@p17,@p18,@p19,@p20,@p21,@p22);select last_insert_rowid();",
                CData.NodeID, CData.ModelID, itemId, CData.TableName, CData.Title, CData.Inputer, CData.Status, CData.Hits, CData.InfoID, CData.SpecialID, CData.UpDateType, CData.UpDateTime, CData.TagKey, CData.Titlecolor, CData.CreateTime, CData.IsBid, CData.DefaultSkins, CData.FirstNodeID, CData.TitleStyle, CData.ParentTree, CData.TopImg, CData.PdfLink, CData.PYtitle));
        }
    }
}
