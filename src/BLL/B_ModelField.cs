/*
 * Turns a model's field definitions from ModelField into form rows, and handles remote images
 * found in submitted HTML. GetInputallHtml reads the fields in OrderID order and emits one table
 * row per field, with inputs named from the field name. GetImgUrl extracts image addresses. SaveGz
 * picks a new file name and a month folder for one address, and downRemoteImg downloads the image
 * into that folder, stamps a logo on it when a logo file exists, and returns the new virtual path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using EvreTix.Common;
namespace EvreTix.BLL
{
    public class B_ModelField
    {
        public DataSet GetProModelFieldS(string modelId)
        {
            DataSet ds = new DataSet();
            // The DataSet holds only this one table, so callers read Tables[0].
            ds.Tables.Add(DBHelper.Table("select FieldName,FieldAlias,FieldType,IsNotNull,Content from ModelField where ModelID=@p0 order by OrderID", modelId));
            return ds;
        }
        public DataSet GetModelFieldAllListT(int modelId)
        {
            return GetProModelFieldS(modelId.ToString());
        }
        //每个字段一行,输入框名与提交时读取的一致
        public string GetInputallHtml(int modelId, int nodeId)
        {
            StringBuilder sb = new StringBuilder();
            foreach (DataRow dr in GetModelFieldAllListT(modelId).Tables[0].Rows)
            {
                string name = dr["FieldName"].ToString();
                string type = dr["FieldType"].ToString();
                // Required fields get a trailing asterisk on their label.
                sb.Append("<tr class='tdbg'><td class='tdbgleft'>" + dr["FieldAlias"] + (DataConverter.CBool(dr["IsNotNull"].ToString()) ? " *" : "") + "</td><td>");
                if (type == "DoubleDateType")
                {
                    // Date ranges get an extra start box named txt plus the field name, with no
                    // underscore, ahead of the txt_ end box: field period gives txtperiod and
                    // txt_period.
                    sb.Append(Input("txt" + name) + " 至 ");
                }
                // Multi-line HTML and text fields get a textarea, and every other type gets a text
                // box; both are named txt_ plus the field name.
                sb.Append(type == "MultipleHtmlType" || type == "MultipleTextType" ? "<textarea name='txt_" + name + "' rows='8' cols='60'></textarea>" : Input("txt_" + name));
                if (type == "FileType" || type == "Upload" || type == "MultiPicType")
                {
                    //Content形如IsSave=True,Field=附加字段名
                    string[] parts = dr["Content"].ToString().Split(',');
                    // Content needs at least two comma parts, each holding an '=': for
                    // IsSave=True,Field=thumb, parts[0] yields True and extra yields thumb, so a
                    // txt_thumb box follows.
                    string extra = parts[1].Split('=')[1];
                    if (DataConverter.CBool(parts[0].Split('=')[1]) && extra != "")
                    {
                        // Pictures get a thumbnail box and files get a size box.
                        sb.Append((type == "MultiPicType" ? " 缩略图 " : " 大小 ") + Input("txt_" + extra));
                    }
                }
                if (type == "SqlType" || type == "SqlFile")
                {
                    // SQL types get a second box whose name has the prefix FIT_.
                    sb.Append(" " + Input("FIT_" + name));
                }
                if (type == "Charts")
                {
                    // Chart inputs use the bare field name, with no prefix.
                    sb.Append(" 图表 " + Input(name));
                }
                sb.Append("</td></tr>");
            }
            return sb.ToString();
        }
        private static string Input(string name)
        {
            return "<input type='text' name='" + name + "' />";
        }
        //HTML中每个<img>的src
        public List<string> GetImgUrl(string html)
        {
            List<string> urls = new List<string>();
            // Matches src only after whitespace inside an img tag, quoted or not, and stops at a
            // quote, whitespace or '>': <IMG class=a src='/x.png'> gives /x.png.
            foreach (Match m in Regex.Matches(html, "<img[^>]*?\\ssrc\\s*=\\s*[\"']?([^\"'\\s>]+)", RegexOptions.IgnoreCase))
            {
                urls.Add(m.Groups[1].Value);
            }
            return urls;
        }
        //远程图片的新文件名和节点的上传目录(虚拟路径)
        public void SaveGz(string url, out string fileName, out string folder, string nodeDir)
        {
            // The query string is dropped before the extension is taken: a.jpg?v=1 gives a
            // 32-hex-digit name ending in .jpg.
            fileName = Guid.NewGuid().ToString("N") + Path.GetExtension(url.Split('?')[0]);
            // Images are grouped by node directory and then by a six-digit year-month folder.
            folder = "/UploadFiles/" + nodeDir + "/" + DateTime.Now.ToString("yyyyMM") + "/";
        }
        //下载远程图片,有水印图片时加到右下角,返回图片的新地址
        public string downRemoteImg(string physicalFolder, string url, string fileName, string folder, string logoPath)
        {
            byte[] data = new WebClient().DownloadData(url);
            string path = Path.Combine(physicalFolder, fileName);
            Directory.CreateDirectory(physicalFolder);
            // Without a logo file, the downloaded bytes are saved unchanged.
            if (!File.Exists(logoPath))
            {
                File.WriteAllBytes(path, data);
            }
            else
            {
                // Copying into a new Bitmap gives a surface that Graphics can draw on even when
                // the source has an indexed pixel format.
                using (Image source = Image.FromStream(new MemoryStream(data)))
                using (Bitmap picture = new Bitmap(source))
                using (Image logo = Image.FromFile(logoPath))
                using (Graphics g = Graphics.FromImage(picture))
                {
                    // Puts the logo's bottom-right corner on the picture's bottom-right corner: an
                    // 800x600 picture and a 100x50 logo draw at (700,550). Math.Max pins the logo
                    // at 0 when it is larger than the picture.
                    g.DrawImage(logo, Math.Max(0, picture.Width - logo.Width), Math.Max(0, picture.Height - logo.Height), logo.Width, logo.Height);
                    // Saves in the source image's own format.
                    picture.Save(path, source.RawFormat);
                }
            }
            // Returns the virtual folder plus the file name, not the physical path.
            return folder + fileName;
        }
    }
}
