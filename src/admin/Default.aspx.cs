/*
 * Builds the admin page's HTML: after a login-status check, it reads a template file and fills two
 * placeholders with link lists from two database tables. Each list is made by turning every row
 * into a list-item anchor aimed at the frmright frame, then closing the reader and the helper
 * connection before the next query runs.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls; 

using System.Data.OleDb; //引用OleDb命名空间
using guang_li_yuan; 

public partial class admin_Default : PublicClass
{
    DRADERO.Common.FileOper fo = new DRADERO.Common.FileOper();
    private string pageStr = string.Empty;

    public string hou_tai()
    {
        // Response.Redirect with one argument ends the request by default, so the template is only
        // built when the status string matches.
        if (deng_lu_zhuang_tai("hou_tai") != "已登陆")
        {
            Response.Redirect("deng_lu.aspx");
        }

        pageStr = fo.readOneFile("\\admin\\", "Default.htm");

        string jian_ti_gao_yi_ding_bu_dao_hang = "";
        string yu_ju = "select id,xiang_mu_ming from [ding_bu_dao_hang]";
        OleDbDataReader dr = OleDbHelper2.GetDataReader(yu_ju);
        while (dr.Read())
        {
            jian_ti_gao_yi_ding_bu_dao_hang += "<li><a href=\"ding_bu_dao_hang.aspx?xin_xi_id=" + dr["id"].ToString() + "\" target=\"frmright\">" + dr["xiang_mu_ming"].ToString() + "</a></LI>";
        }
        dr.Close();
        dr.Dispose();
        OleDbHelper2.Close();
        // If the table has no rows the string stays empty, and Replace just removes the
        // placeholder.
        pageStr = pageStr.Replace("{ding_bu_dao_hang}", jian_ti_gao_yi_ding_bu_dao_hang);

        string jian_ti_gao_yi_quan_wei_ren_zheng = "";
        string yu_ju2 = "select id,xiang_mu_ming from [quan_wei_ren_zheng]";
        OleDbDataReader dr2 = OleDbHelper2.GetDataReader(yu_ju2);

        while (dr2.Read())
        {
            jian_ti_gao_yi_quan_wei_ren_zheng += "<li><a href=\"quan_wei_ren_zheng.aspx?xin_xi_id=" + dr2["id"].ToString() + "\" target=\"frmright\">" + dr2["xiang_mu_ming"].ToString() + "</a></LI>";
        }
        dr2.Close();
        dr2.Dispose();
        OleDbHelper2.Close();
        pageStr = pageStr.Replace("{quan_wei_ren_zheng}", jian_ti_gao_yi_quan_wei_ren_zheng);

        return pageStr;
    }
}
