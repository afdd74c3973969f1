/*
 * Code-behind for a management page that adds one content item under a node and content model. On
 * first load, Page_Load reads the model and node from the query string and fills labels, the
 * generated field inputs and a node tree. It keeps NodeID and NodeDir in ViewState for the
 * postback. EBtnSubmit_Click copies the posted model fields into a four-column table and builds an
 * M_CommonData record. factoryAction then checks the title and template choice and puts a template
 * summary in session. Only after that does B_Content save the item, which is then logged, copied
 * to extra nodes, optionally rendered to static pages, recorded in a DocInfo XML file and shown on
 * a redirect page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Web.UI;
using System.Web;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;
using EvreTix.BLL;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using EvreTix.Model;
using EvreTix.Common;
using EvreTix.Components;
namespace EvreTix.WebSite.Manage.Content
{
    /// <summary>
    /// Depends on session state, because the submit path writes generateID, docTitle and
    /// docParamValue into Session.
    /// </summary>
    public class AddContent : CustomerPageAction, System.Web.SessionState.IRequiresSessionState
    {
        #region "控件定义区"
        protected EvreTix.Framework.Noebe.Jsons.WebControls.EvreTixAjaxBase EvreTixAjaxBase1;
        protected HtmlHead Head1;
        protected PlaceHolder Place;
        protected ScriptManager ScriptManager1;
        protected HiddenField HiddenField1;
        protected HiddenField nodename;
        protected Label Label2;
        protected TreeView tvNav;
        protected Label Label1;
        protected Label ssjd_txt;
        protected TextBox txtNode;
        /// <summary>
        /// Holds a comma-terminated node list, seeded as "NodeID,". On submit, every entry after
        /// the first one, except the trailing empty one, gets its own copy of the item.
        /// </summary>
        protected HiddenField hfNode;
        protected Label btys_txt;
        protected TextBox Titlecolor;
        protected Label Label7;
        protected TextBox PYtitle;
        protected Label bt_txt;
        protected TextBox txtTitle;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected HiddenField ThreadStyle;
        protected Literal ModelHtml;
        protected Label Label4;
        /// <summary>
        /// When checked, the submit path asks B_Create to generate static pages for the extra
        /// nodes, and for the current node if its ListPageHtmlEx is below 3.
        /// </summary>
        protected CheckBox quickmake;
        /// <summary>
        /// Shown only when the node's ListPageHtmlEx is below 3. The submit path uses the same
        /// threshold to decide whether to generate static pages for the current node.
        /// </summary>
        protected HtmlTableRow CreateHTML;
        protected TextBox txtInputer;
        protected Label gx_time;
        protected HtmlInputRadioButton Radio1;
        protected HtmlInputRadioButton Radio2;
        protected TextBox txtdate;
        /// <summary>
        /// HdnNode and HdnModel carry the node and model IDs from the first load into the postback.
        /// EBtnSubmit_Click reads both from here.
        /// </summary>
        protected HiddenField HdnNode;
        protected HiddenField HdnModel;
        protected HiddenField HdnMapid;
        protected Button EBtnSubmit;
        protected Button BtnDoc;
        protected Button BtnBack;
        protected HiddenField docTitle;
        protected HiddenField docParamValue;
        /// <summary>
        /// Receives the new item's ID after saving; BtnDoc_Click builds its redirect from this
        /// value.
        /// </summary>
        protected HiddenField hidGID;
        protected HtmlInputHidden Chid;
        protected HtmlInputHidden HdnItem;
        protected HtmlForm form1;
        #endregion
        #region "对象定义区"
        protected B_Node bnode = new B_Node();
        protected B_Model bmode = new B_Model();
        protected B_ShowField bshow = new B_ShowField();
        protected B_ModelField bfield = new B_ModelField();
        protected B_Content bll = new B_Content();
        protected B_SpecInfo bspec = new B_SpecInfo();
        private B_Role RLL = new B_Role();
        private B_NodeRole bNr = new B_NodeRole();
        private B_AuditingState ba = new B_AuditingState();
        private B_User buser = new B_User();
        protected B_Sensitivity sll = new B_Sensitivity();
        /// <summary>
        /// Set from the query string on first load and from HdnNode on submit. factoryAction,
        /// GetParentTree and the static-page step all read this field.
        /// </summary>
        protected int NodeID;
        protected int ModelID;
        /// <summary>
        /// Starts true for each page instance. GetNodePurview can only turn it false, and when
        /// false the item page and current column are not generated.
        /// </summary>
        protected bool createnew = true;
        /// <summary>
        /// Written by GetNo as it walks up the node tree, then returned by GetFriestNode.
        /// </summary>
        protected int FNodeID;
        #endregion
        #region "方法区"
        private B_DocModel docBll = new B_DocModel();
        /// <summary>
        /// Returns twice its argument, for example 21 gives 42.
        /// </summary>
        public int ServerMethod(int value)
        {
            return (value * 2);
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Access and login checks run before any query string is read.
            function.AccessRule();
            buser.CheckIsLogin();
            DataSet ds = new DataSet();
            //-------读取模型信息
            if (!string.IsNullOrEmpty(Request.QueryString["ModelID"]))
            {
                // Runs on every request, postbacks included, so the field labels are refreshed
                // each time. ModelID must be numeric, because Convert.ToInt32 throws on other
                // text.
                ds = bfield.GetProModelFieldS(Request.QueryString["ModelID"].ToString());
                this.ModelID = Convert.ToInt32(Request.QueryString["ModelID"].ToString());
                // Labels take their aliases from fixed row positions 0, 1, 4 and 13, and only when
                // the model returns more than 16 field rows. With fewer rows the labels keep their
                // markup text.
                if (ds.Tables[0].Select().Length > 16)
                {
                    ssjd_txt.Text = ds.Tables[0].Rows[1]["fieldalias"].ToString();
                    bt_txt.Text = ds.Tables[0].Rows[0]["fieldalias"].ToString();
                    btys_txt.Text = ds.Tables[0].Rows[4]["fieldalias"].ToString();
                    gx_time.Text = ds.Tables[0].Rows[13]["fieldalias"].ToString();
                }
                if (!Page.IsPostBack)
                {
                    this.ModelID = DataConverter.CLng(Request.QueryString["ModelID"]);
                    // Without a NodeID the error message is written and NodeID stays 0 for the
                    // rest of this block.
                    if (string.IsNullOrEmpty(Request.QueryString["NodeID"]))
                    {
                        function.WriteErrMsg("没有指定要添加内容的栏目节点ID!");
                    }
                    else
                    {
                        NodeID = DataConverter.CLng(Request.QueryString["NodeID"]);
                    }
                    // NodeID and NodeDir are kept in ViewState for the postback. EBtnSubmit_Click
                    // reads NodeDir when saving remote images into the node's directory.
                    this.ViewState["NodeID"] = NodeID;
                    EvreTix.Model.M_Node nodeinfo = bnode.GetNodeXML(NodeID);
                    this.ViewState["NodeDir"] = nodeinfo.NodeDir;
                    if (nodeinfo.ListPageHtmlEx < 3)
                    {
                        CreateHTML.Visible = true;
                    }
                    else
                    {
                        CreateHTML.Visible = false;
                    }
                    EvreTix.Model.M_Node node = bnode.GetNodeXML(NodeID);
                    Label2.Text = "<a href='ContentManage.aspx?Nodeid=" + node.NodeID + "'>" + node.NodeName + "</a>";
                    nodename.Value = node.NodeName;
                    txtNode.Text = node.NodeName;
                    // Seeds the node list with the current node and a trailing comma. With only
                    // "5," the submit loop over the split parts runs zero times.
                    hfNode.Value = NodeID + ",";
                    Label1.Text = "添加" + bmode.GetModelById(this.ModelID).ItemName;
                    EBtnSubmit.Text = "添加" + bmode.GetModelById(this.ModelID).ItemName;
                    HdnModel.Value = ModelID.ToString();
                    HdnNode.Value = NodeID.ToString();
                    // Builds the input area in order: the template list, then every field input
                    // generated for this model and node, then a 1x1 iframe row that loads the
                    // editor page.
                    ModelHtml.Text = B_DocModel.getTemplateArrayList();
                    ModelHtml.Text += bfield.GetInputallHtml(ModelID, NodeID);
                    ModelHtml.Text += "<tr class='tdbg'><td class='tdbgleft'></td><td><iframe id='wordManage' src='/Edit/Edit.aspx' style='width:1px;height:1px;'></iframe></td></tr>";
                    HiddenField1.Value = NodeID.ToString();
                    // The tree is built only on first load; TreeView keeps its nodes across
                    // postbacks.
                    this.treeViewBind(this.getNodeList());
                    txtdate.Text = DateTime.Now.ToString();
                }
            }
            else
            {
                function.WriteErrMsg("没有指定要添加内容的模型ID!");
            }
        }
        /// <summary>
        /// Splits the comma list with empty entries dropped and compares each entry as a number.
        /// For example, "3,,8," with nodeid 8 returns true, and an empty list returns false.
        /// </summary>
        public bool checknode(string nodeList, int nodeid)
        {
            string[] nodeIds = nodeList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < nodeIds.Length; i++)
            {
                if (nodeid == DataConverter.CLng(nodeIds[i]))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Runs only when page validation passes. factoryAction must finish before bll.AddContent,
        /// because it rejects duplicate titles or a missing template and fills the session values
        /// that describe the document.
        /// </summary>
        protected void EBtnSubmit_Click(object sender, EventArgs e)
        {
            IList<string> needMark = new List<string>();
            if (Page.IsValid)
            {
                ModelID = DataConverter.CLng(this.HdnModel.Value);
                NodeID = DataConverter.CLng(this.HdnNode.Value);
                // Checks the View permission on the node and each ancestor. Any restricted one
                // clears createnew, which skips the item page and column generation below.
                GetNodePurview(this.NodeID);
                DataTable dt = bfield.GetModelFieldAllListT(ModelID).Tables[0];
                // Positions matter: rows are filled by index as 0 FieldName, 1 FieldType, 2
                // FieldValue, 3 FieldAlias, and factoryAction reads FieldAlias and FieldValue by
                // name.
                DataTable addtabley = new DataTable();
                addtabley.Columns.Add(new DataColumn("FieldName", typeof(string)));
                addtabley.Columns.Add(new DataColumn("FieldType", typeof(string)));
                addtabley.Columns.Add(new DataColumn("FieldValue", typeof(string)));
                addtabley.Columns.Add(new DataColumn("FieldAlias", typeof(string)));
                foreach (DataRow dr in dt.Rows)
                {
                    //预处理文件类(这里是提取主字段,添加附加属性字段)
                    if (dr["FieldType"].ToString() == "DoubleDateType")
                    {
                        DataRow ydr = addtabley.NewRow();
                        ydr[0] = dr["FieldName"].ToString();
                        ydr[1] = "DoubleDateType";
                        DateTime date1 = DataConverter.CDate(Page.Request.Form["txt" + dr["FieldName"].ToString()]);
                        DateTime date2 = DataConverter.CDate(Page.Request.Form["txt_" + dr["FieldName"].ToString()]);
                        ydr[2] = date1.ToShortDateString() + "|" + date2.ToShortDateString();
                        ydr[3] = dr["FieldAlias"];
                        addtabley.Rows.Add(ydr);
                    }
                    else
                    {
                        // Required fields are checked against the txt_<name> form input only.
                        if (DataConverter.CBool(dr["IsNotNull"].ToString()) == true && string.IsNullOrEmpty(Page.Request.Form["txt_" + dr["FieldName"].ToString()]))
                        {
                            function.WriteErrMsg(dr["FieldAlias"].ToString() + "不能为空!");
                        }
                        if (dr["FieldType"].ToString() == "FileType")
                        {
                            // Content must hold at least two comma-separated settings, each with
                            // an '='. Otherwise the split indexing throws. For "a=true,b=Size1"
                            // the flag is true and an extra FileSize row is read from input
                            // txt_Size1.
                            string fc = dr["Content"].ToString();
                            string[] settings = fc.Split(new char[] { ',' });
                            string saveSizeSetting = settings[0];
                            bool saveSize = DataConverter.CBool(saveSizeSetting.Split(new char[] { '=' })[1]);
                            string sizeFieldSetting = settings[1];
                            string sizeField = sizeFieldSetting.Split(new char[] { '=' })[1];
                            if (saveSize == true && sizeField != "")
                            {
                                DataRow tydr = addtabley.NewRow();
                                tydr[0] = sizeField;
                                tydr[1] = "FileSize";
                                tydr[2] = Page.Request.Form["txt_" + sizeField];
                                tydr[3] = dr["FieldAlias"];
                                addtabley.Rows.Add(tydr);
                            }
                        }
                        if (dr["FieldType"].ToString() == "MultiPicType")
                        {
                            // Uses the same two-setting layout as FileType. When the flag is on
                            // and a thumbnail field is named, that field becomes a ThumbField row,
                            // and it is also required whenever the main field is.
                            string fc1 = dr["Content"].ToString();
                            string[] settings = fc1.Split(new char[] { ',' });
                            string thumbSetting = settings[0];
                            bool isThumb = DataConverter.CBool(thumbSetting.Split(new char[] { '=' })[1]);
                            string thumbFieldSetting = settings[1];
                            string thumbField = thumbFieldSetting.Split(new char[] { '=' })[1];

                            if (isThumb == true && thumbField != "")
                            {
                                if (DataConverter.CBool(dr["IsNotNull"].ToString()) == true && string.IsNullOrEmpty(Page.Request.Form["txt_" + thumbField]))
                                {
                                    function.WriteErrMsg(dr["FieldAlias"].ToString() + "的缩略图不能为空!");
                                }
                                DataRow tydr = addtabley.NewRow();
                                tydr[0] = thumbField;
                                tydr[1] = "ThumbField";
                                tydr[2] = Page.Request.Form["txt_" + thumbField];
                                tydr[3] = dr["FieldAlias"];
                                addtabley.Rows.Add(tydr);
                            }
                        }

                        if (dr["FieldType"].ToString() == "Upload")
                        {
                            string fc2 = dr["Content"].ToString();
                            string[] settings = fc2.Split(new char[] { ',' });
                            string saveSizeSetting = settings[0];
                            bool saveSize = DataConverter.CBool(saveSizeSetting.Split(new char[] { '=' })[1]);
                            string sizeFieldSetting = settings[1];
                            string sizeField = sizeFieldSetting.Split(new char[] { '=' })[1];

                            if (saveSize == true && sizeField != "")
                            {
                                DataRow tydr = addtabley.NewRow();
                                tydr[0] = sizeField;
                                tydr[1] = "FileSize";
                                tydr[2] = Page.Request.Form["txt_" + sizeField];
                                tydr[3] = dr["FieldAlias"];
                                addtabley.Rows.Add(tydr);
                            }
                        }
                        // SQL-backed fields add a companion row named FIT_<name>, read from the
                        // form input of the same name, before the main row.
                        if (dr["FieldType"].ToString() == "SqlType" || dr["FieldType"].ToString() == "SqlFile")
                        {
                            DataRow sydr = addtabley.NewRow();
                            sydr[0] = "FIT_" + dr["FieldName"].ToString();
                            sydr[1] = "FIT_SqlType";
                            sydr[2] = Page.Request.Form["FIT_" + dr["FieldName"].ToString()];
                            sydr[3] = dr["FieldAlias"];
                            addtabley.Rows.Add(sydr);
                        }


                        // Every field type other than DoubleDateType ends with this main row, so
                        // FileType, MultiPicType, Upload and SqlType fields can add two rows.
                        DataRow ydr1 = addtabley.NewRow();
                        ydr1[0] = dr["FieldName"].ToString();
                        string c = dr["FieldType"].ToString();
                        ydr1[1] = c;
                        string fieldValue = Page.Request.Form["txt_" + dr["FieldName"].ToString()];
                        // Non-empty text and HTML values are passed through the sensitive-word
                        // processor before they are stored.
                        if (c == "TextType" || c == "MultipleTextType" || c == "MultipleHtmlType" || c == "PullFileType")
                        {
                            if (!string.IsNullOrEmpty(fieldValue))
                            {
                                if (c == "MultipleHtmlType")
                                {
                                    needMark.Add(sll.ProcessSen(fieldValue));//标记所有HTML敏感词
                                }
                                fieldValue = sll.ProcessSen(fieldValue);
                            }
                        }
                        if (c == "GoogleMapType")
                        {
                            // The map value comes from the Manage cookie's Map subkey rather than
                            // the form. A missing cookie makes the indexer chain throw, and the
                            // catch stores "0".
                            try
                            {
                                if (string.IsNullOrEmpty(Request.Cookies["Manage"]["Map"].ToString()))
                                {
                                    fieldValue = "0";
                                }
                                else
                                {
                                    fieldValue = Request.Cookies["Manage"]["Map"];
                                }
                            }
                            catch
                            {
                                fieldValue = "0";
                            }
                        }
                        //图表类的若为空,则默认为0
                        if (c == "Charts")
                        {
                            // Chart fields read the form input named exactly as the field, without
                            // the txt_ prefix. A missing value or "0" both store "0".
                            if (Page.Request.Form[dr["FieldName"].ToString()] == null || Page.Request.Form[dr["FieldName"].ToString()] == "0")
                            {
                                fieldValue = "0";
                            }
                            else
                            {
                                fieldValue = Page.Request.Form[dr["FieldName"].ToString()];
                            }
                        }
                        string sUrl = HttpContext.Current.Request.Url.Authority.ToString();
                        string physicalUrl = Request.PhysicalApplicationPath;
                        // Runs only for the field named "content" when saving remote images is on.
                        // Each image URL found in the value is checked, and external ones are
                        // downloaded into a path derived from the node directory.
                        if (SiteConfig.SiteOption.IsSaveRemoteImage && dr["FieldName"].ToString() == "content")
                        {
                            List<string> MyStrings = bfield.GetImgUrl(fieldValue);
                            foreach (string str in MyStrings)
                            {
                                string WaterLogoPath = Request.PhysicalApplicationPath + WaterModuleConfig.WaterConfig.imgLogo;
                                string xpath, spath;
                                bfield.SaveGz(str, out xpath, out spath, this.ViewState["NodeDir"].ToString());
                                string newstr = "";
                                if (str.StartsWith("http://") && !str.Contains(sUrl) && !str.Contains(SiteConfig.SiteInfo.SiteUrl))
                                {
                                    try
                                    {
                                        newstr = bfield.downRemoteImg(Server.MapPath(spath), str.ToString(), xpath, spath, WaterLogoPath);
                                        fieldValue = fieldValue.Replace(str.ToString(), newstr);
                                    }
                                    catch (Exception)
                                    {
                                        newstr = str;
                                        fieldValue = fieldValue.Replace(str.ToString(), newstr);
                                    }
                                }
                            }
                        }
                        // The main value is HTML-encoded before storage. The extra FileSize,
                        // ThumbField and FIT_ rows added above are stored as posted.
                        ydr1[2] = Server.HtmlEncode(fieldValue);
                        ydr1[3] = dr["FieldAlias"];
                        addtabley.Rows.Add(ydr1);
                    }
                }
                M_CommonData CData = new M_CommonData();
                CData.NodeID = NodeID;
                // TableName is filled only when ModelID is still in the query string. ModelID
                // itself was already taken from HdnModel.
                if (!string.IsNullOrEmpty(Request.QueryString["ModelID"]))
                {
                    CData.ModelID = ModelID;
                    CData.TableName = bmode.GetModelById(ModelID).TableName;
                }
                CData.Title = sll.ProcessSen(this.txtTitle.Text.Trim());
                string docBase = Server.MapPath(B_DocModel.uploadPath);
                // The cleaned title becomes both a folder and an XML file name under the document
                // upload path. For example, a title like "../x" resolves outside the base folder
                // and is rejected here before anything is saved.
                string docFolder = Server.MapPath(B_DocModel.uploadPath + CData.Title);
                string docFile = Server.MapPath(B_DocModel.uploadPath + CData.Title + "/" + CData.Title + ".xml");
                if (!IsInsideFolder(docBase, docFolder) || !IsInsideFolder(docBase, docFile))
                {
                    function.WriteErrMsg("标题名不能作为文档目录名!");
                    return;
                }
                // Status is 0 when ContentConfig is 1 and 99 otherwise.
                if (SiteConfig.SiteOption.ContentConfig == 1)
                    CData.Status = 0;
                else
                    CData.Status = 99;
                #region 初始化
                // An empty inputer box falls back to the logged-in user's name.
                CData.Inputer = string.IsNullOrEmpty(this.txtInputer.Text) ? buser.GetLogin().UserName : this.txtInputer.Text;
                CData.InfoID = "";
                CData.SpecialID = "";
                CData.Hits = 0;
                // Radio1 stamps the current time with UpDateType 1. Otherwise UpDateType 2 uses
                // the date typed into txtdate.
                if (Radio1.Checked == true)
                {
                    CData.UpDateType = 1;
                    CData.UpDateTime = DateTime.Now;
                }
                else
                {
                    CData.UpDateType = 2;
                    CData.UpDateTime = DataConverter.CDate(this.txtdate.Text);
                }
                CData.TagKey = "";
                CData.Titlecolor = this.Titlecolor.Text;
                CData.CreateTime = DateTime.Now;
                CData.IsBid = CData.BidType > 0 ? 1 : 0;
                CData.DefaultSkins = 0;
                // FirstNodeID is the top-level ancestor found by GetNo. ParentTree is the
                // comma-wrapped ancestor chain, for example ",5,12," for node 12 under node 5.
                CData.FirstNodeID = GetFriestNode(NodeID);
                CData.TitleStyle = Request.Form["ThreadStyle"];
                CData.ParentTree = GetParentTree(NodeID);
                CData.TopImg = Request.Form["selectpic"];
                CData.PdfLink = "";
                CData.PYtitle = this.PYtitle.Text;
                #endregion
                // Can stop the request through WriteErrMsg on a duplicate title or a missing
                // template, so it runs before the insert.
                factoryAction(addtabley, CData);
                // The returned ID is used by the log, the static pages, the DocInfo XML, the
                // session and the redirect.
                int ID = bll.AddContent(addtabley, CData);
                this.hidGID.Value = ID.ToString();
                M_LogInfo log = new M_LogInfo();
                // Calls GetLogin and GetModelById again for each log field instead of caching
                // their results.
                log.Title = buser.GetLogin().UserName + " 添加" + bmode.GetModelById(ModelID).ModelName + "[ItemID:" + ID + "]";
                log.ScriptName = Request.Url.ToString();
                log.Message = "添加" + bmode.GetModelById(ModelID).ModelName + "<br />内容标题：" + this.txtTitle.Text;
                log.Category = ZLEnum.LogCategory.Act;
                log.UserName = buser.GetLogin().UserName;
                log.UserIP = Request.UserHostAddress;
                log.Timestamp = System.DateTime.Now;
                B_Log.Add(log);
                //------------------------生成静态
                B_Create bc = new B_Create();
                string Tag = hfNode.Value;
                if (!string.IsNullOrEmpty(Tag))
                {
                    // For "5,7,9," the split gives "5","7","9","". The loop covers indexes 1 and
                    // 2, so nodes 7 and 9 each get a copy, while the first entry and the trailing
                    // empty part are skipped.
                    string[] cuTag = Tag.Split(',');
                    for (int i = 1; i < cuTag.Length - 1; i++)
                    {
                        //多节点
                        CData.NodeID = DataConverter.CLng(cuTag[i]);
                        #region 为各节点创建自身的表
                        bll.AddCommModel(addtabley, CData);
                        #endregion
                        if (quickmake.Checked)
                        {
                            bc.CreateColumnByID(cuTag[i].ToString());
                        }
                    }
                }
                //生成当前节点
                EvreTix.Model.M_Node mznode = bnode.GetNodeXML(NodeID);
                if (mznode.ListPageHtmlEx < 3 && quickmake.Checked)
                {
                    if (createnew)
                    {
                        bc.createann(ID.ToString());
                        bc.CreateColumnByID(NodeID.ToString());
                    }
                    // The site index is regenerated whenever this block runs, even when createnew
                    // is false.
                    bc.CreatePageIndex();
                }
                // The folder and file paths were already checked by IsInsideFolder above.
                System.IO.Directory.CreateDirectory(docFolder);
                XmlElement mbid = null;
                XmlElement nodeid = null;
                XmlElement generalID = null;
                XmlElement creatdate = null;
                XmlElement pitch = null;
                // Writes a UTF-8 DocInfo file named after the title, recording the chosen template
                // IDs, node, item ID, creation time and an empty creator element.
                XmlDocument xdmx = new XmlDocument();
                XmlDeclaration xmldecl = xdmx.CreateXmlDeclaration("1.0", "utf-8", null);
                xdmx.AppendChild(xmldecl);
                XmlElement root = xdmx.CreateElement("DocInfo");
                mbid = xdmx.CreateElement("tempArr");
                mbid.InnerText = Request.Form["txt_mb"];
                nodeid = xdmx.CreateElement("nodeid");
                nodeid.InnerText = CData.NodeID.ToString();
                generalID = xdmx.CreateElement("generalID");
                generalID.InnerText = ID.ToString();
                creatdate = xdmx.CreateElement("createTime");
                creatdate.InnerText = System.DateTime.Now.ToString();
                pitch = xdmx.CreateElement("creator");
                pitch.InnerXml = "";
                root.AppendChild(mbid);
                root.AppendChild(nodeid);
                root.AppendChild(generalID);
                root.AppendChild(creatdate);
                root.AppendChild(pitch);
                xdmx.AppendChild(root);
                xdmx.Save(docFile);
                BtnDoc.Enabled = true;
                // Stored in session before the redirect, which carries the same ID with
                // generate=1.
                this.Session["generateID"] = ID.ToString();
                Response.Redirect("showContent.aspx?GID=" + ID + "&modeid=" + Request.QueryString["ModelID"] + "&generate=1");
            }
        }
        /// <summary>
        /// Appends exactly one separator to the full base path before the prefix test, so a base of
        /// "docs" does not match a sibling "docs2". The comparison ignores case.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string path)
        {
            string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        //获取节点及父节点信息
        private void GetNodePurview(int prentid)
        {
            // Recurses from the given node up through each ParentID greater than 0, checking every
            // ancestor as well as the node itself.
            EvreTix.Model.M_Node nodeinfo = bnode.GetNodeXML(prentid);
            this.GetPurview(nodeinfo);
            if (nodeinfo.ParentID > 0)
            {
                GetNodePurview(nodeinfo.ParentID);
            }
        }
        //得到栏目功能权限信息
        private void GetPurview(EvreTix.Model.M_Node nodeinfo)
        {
            // Purview text is wrapped in a <Purview> root and must parse as XML with a View
            // element. Otherwise LoadXml throws or InnerText is read on a null node.
            if (nodeinfo.Purview != null && nodeinfo.Purview != "")
            {
                string purview = "<Purview>" + nodeinfo.Purview + "</Purview>";
                XmlDocument purviewXml = new XmlDocument();
                purviewXml.LoadXml(purview);
                string viewRole = purviewXml.SelectSingleNode("//View").InnerText;
                // Only a View value of "alluser", in any case, leaves createnew unchanged; any
                // other non-empty Purview sets it to false.
                if (viewRole != "" && viewRole.ToLower() == "alluser")
                {
                    this.createnew = this.createnew;
                }
                else
                {
                    this.createnew = false;
                }
            }
        }
        private void WriteXML(string cxml)
        {
            // The file name is built from the current date and time parts followed by ".config",
            // under the site's /Config folder.
            string filename = "Create_" + DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString() + DateTime.Now.Hour.ToString() + DateTime.Now.Minute.ToString() + DateTime.Now.Second.ToString() + DateTime.Now.Millisecond.ToString() + ".config";
            EvreTix.Common.FileSystemObject.Create(Server.MapPath("/Config/" + filename), EvreTix.Common.FsoMethod.File);
            XmlDocument xmlNV = new XmlDocument();
            // The XML text is parsed and saved over the file just created, then the path and
            // current time are passed to AddRunlist.AddMake.
            xmlNV.LoadXml(cxml.ToString());
            xmlNV.Save(System.Web.HttpContext.Current.Server.MapPath("/Config/" + filename));
            string makeTime = DateTime.Now.ToString();
            AddRunlist runlist = new AddRunlist();
            runlist.AddMake("/Config/" + filename, makeTime);
        }
        protected void BtnBack_Click(object sender, EventArgs e)
        {
            Response.Redirect("ContentManage.aspx?NodeID=" + HdnNode.Value);
        }
        //----获取节点树
        public string returnnodelist = "";
        /// <summary>
        /// Builds the chain by prepending each ancestor to the returnnodelist field, then wraps it
        /// in commas. For node 12 under root 5 the result is ",5,12,". The field is not reset
        /// inside the method, so it is meant to be called once per page instance.
        /// </summary>
        public string GetParentTree(int NodeID)
        {
            EvreTix.Model.M_Node node = bnode.GetNodeXML(NodeID);
            returnnodelist = NodeID + "," + returnnodelist;
            // Stops at the first node whose NodeID or ParentID is not positive.
            if (node.NodeID > 0 && node.ParentID > 0)
            {
                GetParentTree(node.ParentID);
            }
            if (returnnodelist != "")
            {
                // Every frame of the recursion runs this wrapping step, but the leading and
                // trailing commas are added only once because each check looks for them first.
                if (BaseClass.Left(returnnodelist, 1) != ",")
                {
                    returnnodelist = "," + returnnodelist;
                }
                if (BaseClass.Right(returnnodelist, 1) != ",")
                {
                    returnnodelist = returnnodelist + ",";
                }
            }
            return returnnodelist;
        }
        /// <summary>
        /// Expects "prefix||||||path". It returns the prefix, the separator and the lines of
        /// path.htm joined without line breaks, and it returns a fixed string when the separator is
        /// missing.
        /// </summary>
        public string insertAtCaret(string filepath)
        {
            if (filepath.IndexOf("||||||") > -1)
            {
                string[] str = filepath.Split(new string[] { "||||||" }, StringSplitOptions.None);
                filepath = str[1];
                string oldHTML = EvreTix.Common.FileSystemObject.ReadFile(filepath + ".htm");
                string newHTML = "";

                if (oldHTML.IndexOf("<object") > -1)
                {
                    string[] strings = oldHTML.Split(new string[] { "<object" }, StringSplitOptions.RemoveEmptyEntries);
                    newHTML = "<object" + strings[1].ToString();
                    newHTML = newHTML.Replace("</style>\r\n<![endif]-->\r\n<style>", "</style>\r\n<style>");

                    try
                    {
                        newHTML = Regex.Replace(newHTML, "table class=MsoNormalTable border=0 cellspacing=0 cellpadding=0 width=\\b\\d+\\b", "table class=MsoNormalTable border=0 cellspacing=0 cellpadding=0 width=100%");

                    }
                    catch (ArgumentException e) { }

                    try
                    {
                        newHTML = Regex.Replace(newHTML, "<td width=\\b\\d+\\b colspan=3 valign=top style='width:\\b\\d+\\b[.][\\b\\d+\\b]pt;padding", "<td width=100% colspan=3 valign=top style='padding");

                    }
                    catch (ArgumentException e) { }

                    try
                    {
                        newHTML = Regex.Replace(newHTML, "<td width=\\b\\d+\\b colspan=3 valign=top style='width:\\b\\d+\\b[.][\\b\\d+\\b]pt;border:none;", "<td width=100% colspan=3 valign=top style='border:none;");

                    }
                    catch (ArgumentException e) { }
                    newHTML = oldHTML.ToString();
                }
                // Reads the file with code page 936 and byte-order-mark detection. The text
                // returned is the one built from these lines.
                StreamReader sr1 = new StreamReader(filepath + ".htm", System.Text.Encoding.GetEncoding(936), true);
                string line = "";
                sr1.BaseStream.Seek(0, SeekOrigin.Begin);
                while (sr1.Peek() > -1)
                {
                    line = line + sr1.ReadLine();
                }
                sr1.Close();
                newHTML = line;
                return str[0] + "||||||" + newHTML;
            }
            else
            {
                return "ae";
            }
        }
        protected void txtTitle_TextChanged(object sender, EventArgs e)
        {
            // Puts the first character of the title's initial-letter conversion into PYtitle, and
            // only when both the title and that conversion are non-empty.
            if (this.txtTitle.Text != "")
            {
                string title = function.GetChineseFirstChar(this.txtTitle.Text);
                if (title != "")
                {
                    PYtitle.Text = BaseClass.Left(title, 1);
                }
            }
        }
        /// <summary>
        /// Joins every KeywordText value with commas, for example "a,b,c". An empty keyword table
        /// gives "".
        /// </summary>
        public string getKey()
        {
            B_KeyWord keyWordBll = new B_KeyWord();
            DataTable dt = keyWordBll.GetKeyWordAll();
            string strl = "";
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (i == 0)
                {
                    strl = dt.Rows[i]["KeywordText"].ToString();
                }
                else
                {
                    strl = strl + "," + dt.Rows[i]["KeywordText"].ToString();
                }
            }
            return strl;
        }
        public int GetFriestNode(int NodeID)
        {
            GetNo(NodeID);
            return this.FNodeID;
        }
        /// <summary>
        /// Walks up the parents until a node with ParentID 0 or less is reached and stores that
        /// node's ID in FNodeID. For node 12 under root 5, FNodeID becomes 5.
        /// </summary>
        public void GetNo(int NodeID)
        {
            EvreTix.Model.M_Node node = bnode.GetNodeXML(NodeID);
            if (DataConverter.CLng(node.ParentID) > 0)
            {
                GetNo(node.ParentID);
            }
            else
            {
                FNodeID = node.NodeID;
            }
        }
        protected void BtnDoc_Click(object sender, EventArgs e)
        {
            Response.Redirect("showContent.aspx?GID=" + this.hidGID.Value + "&modeid=" + Request.QueryString["ModelID"]);
        }
        #region 树状菜单
        /// <summary>
        /// Adds one root node with value "0" labelled with the site name, and adds one child per
        /// row under it. tvNav must be empty beforehand, which holds because this runs only on
        /// first load.
        /// </summary>
        private void treeViewBind(DataTable dts)
        {
            TreeNode Big = new TreeNode();
            Big.Value = "0";
            Big.Text = SiteConfig.SiteInfo.SiteName;
            Big.NavigateUrl = "javascript:";
            Big.ImageUrl = "";
            tvNav.Nodes.Add(Big);
            foreach (DataRow dr in dts.Rows)
            {
                TreeNode chil = new TreeNode();
                chil.SelectAction = TreeNodeSelectAction.Expand;
                chil.Text = dr["NodeName"].ToString();
                // Links to this page with the first model in the node's ContentModel list. For
                // example, "3,7" gives ModelID=3.
                chil.NavigateUrl = "AddContent.aspx?ModelID=" + dr["ContentModel"].ToString().Split(',')[0] + "&NodeID=" + dr["NodeID"];
                chil.ImageUrl = "";
                Big.ChildNodes.Add(chil);
            }
            tvNav.ExpandDepth = 1;
        }
        /// <summary>
        /// Keeps only models whose ThumbNail is '1' and merges the nodes of each into one table.
        /// With no such model it writes the error and returns an empty table.
        /// </summary>
        private DataTable getNodeList()
        {
            DataTable tb = bmode.GetAllMode();
            DataTable newtb = new DataTable();
            tb.DefaultView.RowFilter = "ThumbNail='1'";
            if (tb.DefaultView.ToTable().Rows.Count < 1)
            {
                function.WriteErrMsg("<span style='color:red;'>当前无内容模型,请联系管理员,在模型管理中添加内容模型</span>");
            }
            else
            {
                foreach (DataRow dr in tb.DefaultView.ToTable().Rows)
                {
                    newtb.Merge(bmode.getNodesByModel(dr["ModelID"].ToString()));
                }
            }
            return newtb;
        }
        #endregion
        /// <summary>
        /// 主要是通过db硬编码,从数据表中得到模板信息
        /// </summary>
        public void factoryAction(DataTable table, M_CommonData CData)
        {
            B_Content contentDll = bll;
            // The duplicate check and GetContentList use the NodeID field, which must already be
            // set from HdnNode.
            int nodeid = NodeID;
            string UserName = "";
            //限制标题名重复
            string safeTitle = (CData.Title ?? "").Replace("'", "''");
            if (contentDll.GetContentList(nodeid, UserName, safeTitle + "' and Title ='" + safeTitle + "' and Title like '" + safeTitle, 0).Rows.Count > 0)
            {
                function.WriteErrMsg("标题名已存在,取消创建.");
            }
            if (string.IsNullOrEmpty(Request.Form["txt_mb"]))
            {
                function.WriteErrMsg("没有选择模板");
            }
            #region 使用文档模型组模板
            string sourcestr = Request.Form["txt_mb"]; string showstr = "";
            try
            {
                // A single template ID is looked up directly. A list such as "4,6" is looked up
                // one ID at a time and the results are concatenated.
                if (sourcestr.IndexOf(",") < 0)
                {
                    showstr += docBll.selDocTemp("2", sourcestr, 1);
                    if (string.IsNullOrEmpty(showstr)) throw new ArgumentNullException("message");
                }
                else
                {
                    //分割,读取出模板参数
                    string[] ss = sourcestr.Split(',');
                    for (int i = 0; i < ss.Length; i++)
                    {
                        showstr += docBll.selDocTemp("2", ss[i], 1);
                    }
                    if (string.IsNullOrEmpty(showstr)) throw new ArgumentNullException("message");
                    // For two results "a;" and "b;", the text becomes "a;b;", then "a,b,", then
                    // "a,b;". If no comma is present, Remove throws and the catch reports an empty
                    // template group.
                    showstr = showstr.Replace(";", ",");
                    showstr = showstr.Remove(showstr.LastIndexOf(","), 1) + ";";
                }
            }
            catch
            {
                function.WriteErrMsg("你所选定的模板组中并没有模板,点击<a href='Doc.aspx' style='color:blue;'>[添加模板]</a>");
            }
            // Appends "alias:value;" for every row of the field table, including the extra size,
            // thumbnail and FIT_ rows.
            foreach (DataRow dr in table.Rows)
            {
                showstr = showstr + dr["FieldAlias"] + ":" + dr["FieldValue"] + ";";
            }
            // The cleaned title and the trimmed summary are left in session under docTitle and
            // docParamValue.
            this.Session["docTitle"] = CData.Title;
            this.Session["docParamValue"] = showstr.Trim();
            #endregion
        }
        #endregion
    }
}
