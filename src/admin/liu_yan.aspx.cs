/*
 * Builds the admin page for the liu_yan table. It first checks the back-end login state, then
 * loads an HTML template. With no xing_wei it fills the template with a paged list of entries,
 * each with a delete link. With xing_wei=shang_chu_xin_xi it deletes one row and redirects instead
 * of rendering. The list method reads the page number from the query string, loads at most 666
 * rows newest first, and cuts the current page out of that table in memory.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DRADERO.Common;
using liu_yan;


public partial class admin_liu_yan : PublicClass
{
    FileOper fo = new FileOper();
    private string pageStr = string.Empty;

    public string liu_yan()
    {

        // Response.Redirect with a single argument ends the request, so nothing below runs for a
        // visitor whose login state is not 已登陆.
        if (this.deng_lu_zhuang_tai("hou_tai") != "已登陆")
        {
            Response.Redirect("deng_lu.aspx");
        }


        pageStr = fo.readOneFile("\\admin\\", "liu_yan.html");
        string xing_wei = Request.QueryString["xing_wei"];
        // A missing xing_wei is treated like an empty one, so the switch takes the list branch.
        if (xing_wei == null) { xing_wei = ""; }
        string mo_ren = "";
        string cha_xun_tiao_jian = "";
        string sql = "";
        string da_na_lie_biao = "";
        string shang_chu_xin_xi_id = Request.QueryString["xin_xi_id"];

        switch (xing_wei)
        {
            case "":
                mo_ren = fo.readOneFile("\\admin\\liu_yan\\", "mo_ren.html");


                // An empty condition lists every row, up to the cap in the query.
                da_na_lie_biao = xin_xi_lie_biao_fen_ye(cha_xun_tiao_jian, "?ye={$di_ji_ye}");
                break;
            case "shang_chu_xin_xi":
                int shang_chu_id;
                // Only a value that parses as an integer reaches the delete statement, so the SQL
                // text gets a number and nothing else from the query string; the link must carry
                // this session's ling_pai.
                if (int.TryParse(shang_chu_xin_xi_id, out shang_chu_id) && ling_pai_dui())
                {
                    sql = "delete from liu_yan where id = " + shang_chu_id;
                    OleDbHelper6.ExecuteCmd(sql);
                    OleDbHelper6.Close();
                }
                // After a delete the browser goes back to the page it came from, so the admin
                // lands on the same list page (the list when there is no Referer).
                Response.Redirect(lai_yuan("liu_yan.aspx"));
                break;
        }

        // Any other xing_wei leaves mo_ren empty, so {$xin_xi_guang_li} is replaced with nothing.
        mo_ren = mo_ren.Replace("{$xin_xi_lie_biao}", da_na_lie_biao);

        pageStr = pageStr.Replace("{$xin_xi_guang_li}", mo_ren);

        return pageStr;
    }
    public string xin_xi_lie_biao_fen_ye(string cha_xun_tiao_jian, string fen_ye_url)
    {
        string strWebAllValue = "";
        string ye = "";
        ye = Request.QueryString["ye"];
        // dq_ye goes only to the pager; Convert.ToInt32 turns a missing ye into 0 here.
        int dq_ye = (ye == "") ? 0 : Convert.ToInt32(ye);
        // A missing, empty or "0" page falls back to page 1 for the slicing below.
        if (ye == "" || ye == null || ye == "0") { ye = "1"; }
        int dijiye = Convert.ToInt32(ye);
        int meiyetiaoshu = 15;
        // Example: page 3 gives kaiyshi = (3 - 1) * 15 = 30.
        int kaiyshi = (dijiye - 1) * meiyetiaoshu;
        ye = "select top 666 id,xing_ming,you_xiang,di_zhi,dian_hua,nei_rong,fa_bu_shi_jian from liu_yan " + cha_xun_tiao_jian + " order by id desc";
        DataTable myDataTable = OleDbHelper6.GetDataSet(ye).Tables[0];
        int biao_zhong_zi_tiao_shu = myDataTable.Rows.Count;
        int dang_ye_hai_you_shu = 0;
        // The end index is clamped to the row count: with 40 rows, page 3 shows rows 30 to 39, and
        // a page past the end makes the loop run zero times.
        if ((kaiyshi + meiyetiaoshu) > myDataTable.Rows.Count)
        {
            dang_ye_hai_you_shu = myDataTable.Rows.Count;
        }
        else { dang_ye_hai_you_shu = kaiyshi + meiyetiaoshu; }
        strWebAllValue += @"<div class=""hou_tai_yong_hu_tao""><div class=""h_t_y_h_lie"">姓名</div><div class=""h_t_y_h_lie2"">邮箱</div><div class=""h_t_y_h_lie3""> 地址 </div><div class=""h_t_y_h_lie4""> 电话 </div></div>";

        for (int i = kaiyshi; i < dang_ye_hai_you_shu; i++)
        {
            // Every text column is HtmlEncoded before it goes into the markup; each row's delete
            // link carries its id and the current ling_pai.
            strWebAllValue = strWebAllValue + @"<div class=""hou_tai_yong_hu_tao""><div class=""h_t_y_h_lie"">" +
                    HttpUtility.HtmlEncode(myDataTable.Rows[i]["xing_ming"].ToString()) + " - - " + HttpUtility.HtmlEncode(myDataTable.Rows[i]["fa_bu_shi_jian"].ToString()) + "</div><div class=\"h_t_y_h_lie2\">" +
                    HttpUtility.HtmlEncode(myDataTable.Rows[i]["you_xiang"].ToString()) + "</div><div class=\"h_t_y_h_lie3\">" +
                    HttpUtility.HtmlEncode(myDataTable.Rows[i]["di_zhi"].ToString()) + "</div><div class=\"h_t_y_h_lie4\">" +
                    HttpUtility.HtmlEncode(myDataTable.Rows[i]["dian_hua"].ToString()) +
                     " - - <a href=\"?xing_wei=shang_chu_xin_xi&xin_xi_id=" + myDataTable.Rows[i]["id"].ToString() + "&ling_pai=" + ling_pai() + "\"> 删除 </a> </div></div>";
            strWebAllValue = strWebAllValue + "<div class=\"wo_de_wang_zhan_ding\">" + HttpUtility.HtmlEncode(myDataTable.Rows[i]["nei_rong"].ToString()) + "</div>";
        }
        ////以下是分页代码.
        if (biao_zhong_zi_tiao_shu > meiyetiaoshu)
        {
            strWebAllValue += "<div class=\"fen_ye\">";
            strWebAllValue += fen_ye_lan(dq_ye, meiyetiaoshu, biao_zhong_zi_tiao_shu, fen_ye_url);
            strWebAllValue += "</div>";
        }
        // The table and the shared connection are released before the HTML is returned.
        myDataTable.Dispose();
        OleDbHelper6.Close();
        return strWebAllValue + fang_dao_ban("no");

    }

 }
