/*
 * Carries one content item's common values into B_Content.AddCommModel, which binds every property
 * except BidType to the CommonModel column of the same name, plus the new model-table id as
 * ItemID.
 */
using System;
namespace EvreTix.Model
{
    public class M_CommonData
    {
        public int NodeID { get; set; }
        public int ModelID { get; set; }
        public string TableName { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Per SiteOption.ContentConfig, 0 means awaiting review and 99 means published.
        /// </summary>
        public int Status { get; set; }
        public string Inputer { get; set; }
        public string InfoID { get; set; }
        public string SpecialID { get; set; }
        public int Hits { get; set; }
        public int UpDateType { get; set; }
        public DateTime UpDateTime { get; set; }
        public string TagKey { get; set; }
        public string Titlecolor { get; set; }
        public DateTime CreateTime { get; set; }
        public int BidType { get; set; }
        public int IsBid { get; set; }
        public int DefaultSkins { get; set; }
        public int FirstNodeID { get; set; }
        public string TitleStyle { get; set; }
        public string ParentTree { get; set; }
        public string TopImg { get; set; }
        public string PdfLink { get; set; }
        public string PYtitle { get; set; }
    }
}
