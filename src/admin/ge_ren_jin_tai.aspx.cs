/*
 * Builds the static HTML list pages for the [ge_ren_jian_ding] rows, writing one page per request.
 * ge_ren_jin_tai2 joins three template files, fills their {$...} placeholders from the
 * [guang_li_yuan] row with id 1 and two navigation tables, and inserts the 25-row slice and pager
 * from xin_xi_lie_biao_fen_ye and fen_ye_lan2. It saves the result as Default.html and returns the
 * status from xia_yi_ye. That status carries a meta refresh to ?ye= the next page, so the browser
 * keeps requesting this page until the last list page is written.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

public partial class ge_ren_jin_tai : PublicClass
{
    /// <summary>
    /// File helper used both to read the template files and to write the generated Default.html,
    /// with directories given relative to a base that fo supplies.
    /// </summary>
    private DRADERO.Common.FileOper fo = new DRADERO.Common.FileOper();
    private string pageStr = string.Empty;//用于获取输出的页面数据
    /// <summary>
    /// 个人鉴定列表页静态生成，每次生成一页
    /// </summary>
    /// <returns></returns>
  public string ge_ren_jin_tai2()
    {
        // Response.Redirect with a single argument ends the current request, so no file is written
        // unless deng_lu_zhuang_tai("hou_tai") returns "已登陆".
        if (deng_lu_zhuang_tai("hou_tai") != "已登陆")
        {
            Response.Redirect("deng_lu.aspx");
        }
        // Head, list body and footer are joined first, so every Replace below acts on the whole
        // page at once.
        pageStr = fo.readOneFile("\\mo_ban\\", "tou.html");
        pageStr = pageStr + fo.readOneFile("\\mo_ban\\lie_biao\\", "xin_wen_jin_tai.html");
        pageStr = pageStr + fo.readOneFile("\\mo_ban\\", "wei.html");
        string biao_ti = "个人鉴定相关文章";

        string sql_tou = "select gong_si_qu_yu,lian_xi_ren,di_zhi,dian_hua1,dian_hua2,dian_hua3,you_xiang,bie_an,wan_zhan_ming,gong_zuo_shi_jian,tong_ji_dai_ma,fu_wu_fan_wei from [guang_li_yuan] where id = 1";

              
        OleDbDataReader myReader2 = guang_li_yuan.OleDbHelper2.GetDataReader(sql_tou);
        // The Read result is not checked, so the row with id 1 must exist for the column reads
        // below to succeed.
        myReader2.Read();

        string gong_si_qu_yu = huan_yuan_te_shu_fu_hao(myReader2["gong_si_qu_yu"].ToString());
        pageStr = pageStr.Replace("{$gong_si_qu_yu}", gong_si_qu_yu);
       
        pageStr = pageStr.Replace("{$lian_xi_ren}", huan_yuan_te_shu_fu_hao(myReader2["lian_xi_ren"].ToString()));
        pageStr = pageStr.Replace("{$di_zhi}", huan_yuan_te_shu_fu_hao(myReader2["di_zhi"].ToString()));
        pageStr = pageStr.Replace("{$dian_hua1}", huan_yuan_te_shu_fu_hao(myReader2["dian_hua1"].ToString()));
        // Only the second and third phone numbers get a " - " prefix, so in the template they
        // appear to follow dian_hua1; for example "5551234" becomes " - 5551234".
        pageStr = pageStr.Replace("{$dian_hua2}", " - " + huan_yuan_te_shu_fu_hao(myReader2["dian_hua2"].ToString()));
        pageStr = pageStr.Replace("{$dian_hua3}", " - " + huan_yuan_te_shu_fu_hao(myReader2["dian_hua3"].ToString()));
        pageStr = pageStr.Replace("{$you_xiang}", huan_yuan_te_shu_fu_hao(myReader2["you_xiang"].ToString()));
        pageStr = pageStr.Replace("{$bie_an}", huan_yuan_te_shu_fu_hao(myReader2["bie_an"].ToString()));
        string gong_si_biao_ti = huan_yuan_te_shu_fu_hao(myReader2["wan_zhan_ming"].ToString());
        pageStr = pageStr.Replace("{$wan_zhan_ming}", gong_si_biao_ti);
        // The page title puts the fixed section title before the site name, for example
        // "个人鉴定相关文章,SiteName".
        pageStr = pageStr.Replace("{$biao_ti}", biao_ti + "," + gong_si_biao_ti);
        pageStr = pageStr.Replace("{$gong_zuo_shi_jian}", huan_yuan_te_shu_fu_hao(myReader2["gong_zuo_shi_jian"].ToString()));
        pageStr = pageStr.Replace("{$tong_ji_dai_ma}", huan_yuan_te_shu_fu_hao(myReader2["tong_ji_dai_ma"].ToString()));
        string shuoming = "";
        // A non-empty fu_wu_fan_wei is wrapped in a di_nei_rong div for {$fu_wu_fan_wei}, while
        // {$shuo_ming} always receives the raw value, which may be empty.
        if (myReader2["fu_wu_fan_wei"].ToString() != "")
        {
            shuoming = "<div class=\"di_nei_rong\">服务范围：" + myReader2["fu_wu_fan_wei"].ToString() + "</div>";
        }
        pageStr = pageStr.Replace("{$fu_wu_fan_wei}", shuoming);
        pageStr = pageStr.Replace("{$shuo_ming}", myReader2["fu_wu_fan_wei"].ToString());
        // Each reader is closed and the helper connection is closed before the next query opens a
        // new reader.
        myReader2.Close(); myReader2.Dispose(); 
        guang_li_yuan.OleDbHelper2.Close();

        string cx2 = "select id,xiang_mu_ming from [ding_bu_dao_hang]";

        OleDbDataReader ob2 = guang_li_yuan.OleDbHelper2.GetDataReader(cx2);

        string ding_bu_dao_hang = "";

        while (ob2.Read())
        {
            // Each top-navigation entry links to ../../dbdh{id}/ and is followed by an empty
            // ding_dao_hang2 div.
            ding_bu_dao_hang = ding_bu_dao_hang
                + "<div class=\"ding_dao_hang1\"><a href=\"../../dbdh" + ob2["id"].ToString() + "/" + "\">" + ob2["xiang_mu_ming"].ToString()
                + "</a></div><div class=\"ding_dao_hang2\"></div>";
        }
        ob2.Close(); ob2.Dispose();
        guang_li_yuan.OleDbHelper2.Close();
        pageStr = pageStr.Replace("{$ding_bu_dao_hang}", ding_bu_dao_hang);

        // gong_si_qu_yu and the section title are joined with no separator, and the same text is
        // reused as the list heading.
        string dang_qian_wei_zhi = "您所处的位置：<a href=\"../../\" >首页</a> → " + gong_si_qu_yu + biao_ti;

        pageStr = pageStr.Replace("{$dang_qian_wei_zhi}", dang_qian_wei_zhi);


        string cx = "select id,xiang_mu_ming,tu_biao from [quan_wei_ren_zheng]";

        OleDbDataReader dbr = guang_li_yuan.OleDbHelper2.GetDataReader(cx);

        string quan_wei_ren_zheng = "";

        while (dbr.Read())
        {
            quan_wei_ren_zheng = quan_wei_ren_zheng
                + "<div class=\"z_l_an_niu_xia\"><div class=\"z_l_a_n_x_zuo\"><img src=\"/tu_pian/" + dbr["tu_biao"].ToString()
                + "\" width=\"34\" height=\"34\" border=\"0\"></div><div class=\"z_l_a_n_x_yuo\"><a href=\"/qwrz"
                    + dbr["id"].ToString() + "/" + "\">" + dbr["xiang_mu_ming"].ToString() + "</a></div></div>";
        }
        dbr.Close(); dbr.Dispose();
        guang_li_yuan.OleDbHelper2.Close();
        pageStr = pageStr.Replace("{$quan_wei_ren_zheng}", quan_wei_ren_zheng);

        pageStr = pageStr.Replace("{$xin_xi_lie_biao_shang_biao_ti}", gong_si_qu_yu + biao_ti);
        pageStr = pageStr.Replace("{$wen_zi_link_hang}", "");
        pageStr = pageStr.Replace("{$tu_pian_link_hang}", "");

        // The pattern "/ge_ren/y{$di_ji_ye}/" matches the directories written below: page 3 links
        // to /ge_ren/y3/, and page 1 links to /ge_ren/ after fen_ye_lan2 removes "y{$di_ji_ye}/".
        pageStr = pageStr.Replace("{$xin_xi_lie_biao}", xin_xi_lie_biao_fen_ye("", "/ge_ren/y{$di_ji_ye}/"));

      

        pageStr = pageStr + fang_dao_ban("no");



        string di_ji_ye_str = Request.QueryString["ye"];
        string mu_lu = "\\ge_ren\\"; 
        // Page 1, or a missing or empty ye, is written to \ge_ren\ itself. Any other page goes to
        // \ge_ren\y{ye}\, for example \ge_ren\y4\Default.html.
        if ((di_ji_ye_str != "") && (di_ji_ye_str != null) && (di_ji_ye_str != "1"))
        {
            mu_lu = "\\ge_ren\\y" + di_ji_ye_str + "\\";
        }
        else
        {

            di_ji_ye_str = "1";
           

        }
        fo.writeOneFile(mu_lu, "Default.html", pageStr);
       

        // pageStr is replaced here, so the caller receives the xia_yi_ye status markup and not the
        // page that was just written.
        pageStr = xia_yi_ye(di_ji_ye_str);

        return pageStr;
    }
    /// <summary>
    /// 获取所有内容--分页方式
    /// 参数：查询条件 默认查询语句部分为："id,biao_ti,fa_bu_shi_jian"
    /// </summary>
    /// <returns></returns>
    public string xin_xi_lie_biao_fen_ye(string cha_xun_tiao_jian, string fen_ye_url)
    {
        string neirong = "";
        string a_sql = "";
        string id_str = "";

        id_str = Request.QueryString["ye"];
        // This value is read before the empty or "0" default is applied below. A missing or empty
        // ye therefore passes 0 to fen_ye_lan2, which treats 0 the same as page 1.
        int int_di_ji_ye = (id_str == "") ? 0 : Convert.ToInt32(id_str);
        if ((id_str == "") || (id_str == null) || (id_str == "0")) id_str = "1";
        int int_yeshu = Convert.ToInt32(id_str);
        // Must stay equal to the 25 used in xia_yi_ye, or the page count there no longer matches
        // the slices written here.
        int mei_ye_tiao_shu = 25;

        // Zero-based index of the first row on the page; for page 3 this gives 50.
        int qi_shi_tiao_shu = (int_yeshu - 1) * mei_ye_tiao_shu;

        // cha_xun_tiao_jian is placed between the table name and the ORDER BY, so it must be a
        // full clause such as a WHERE. At most 666 of the highest ids are fetched, which caps the
        // list at 27 pages.
        a_sql = "select top 666 id,biao_ti,fa_bu_shi_jian from [ge_ren_jian_ding] " + cha_xun_tiao_jian + " order by id desc";
        DataTable dt = ge_ren_jian_ding.OleDbHelper4.GetDataSet(a_sql).Tables[0];
        int zong_tiao_shu = dt.Rows.Count;
        int jie_shu_tiao_shu;
        // The slice end is clamped to the row count. With 60 rows, page 3 covers rows 50 to 59. A
        // page past the end gives a start above the end, so the loop adds nothing.
        if (qi_shi_tiao_shu + mei_ye_tiao_shu > dt.Rows.Count)
        { jie_shu_tiao_shu = dt.Rows.Count; }
        else
        {
            jie_shu_tiao_shu = qi_shi_tiao_shu + mei_ye_tiao_shu;
        }
        for (int j = qi_shi_tiao_shu; j < jie_shu_tiao_shu; j++)
        {
            neirong = neirong
                + "<div class=\"y_l_b_x_zuo\"><a href=../../ge_ren/n" + dt.Rows[j]["id"].ToString() + "/"
                + " target=_blank>" + ti_qu_zi_fu(dt.Rows[j]["biao_ti"].ToString(), 25) + "</a></div><div class=\"y_l_b_x_yuo\">"
                + dt.Rows[j]["fa_bu_shi_jian"].ToString() + "</div>";
        }

        //分页方式 ,每页固定25条内容
        if (zong_tiao_shu > mei_ye_tiao_shu)
        {
            neirong = neirong + "<div class=\"y_l_b_x_fen_ye\">";
            neirong = neirong + fen_ye_lan2(int_di_ji_ye, mei_ye_tiao_shu, zong_tiao_shu, fen_ye_url);
            neirong = neirong + "</div>";
        }

        //关闭数据库

        dt.Dispose();
        ge_ren_jian_ding.OleDbHelper4.Close();

        return neirong;
    }
    /// <summary>
    /// 获取预生成 (下一页)的生成状态
    /// </summary>
    /// <param name="dao_di_ji_ye_le"></param>
    /// <returns></returns>
    public string xia_yi_ye(string dao_di_ji_ye_le)
    {
        string cha_xun_tiao_jian = "";

        string if_sheng_cheng = "";
        string a_sql = "";

        // This runs the same query as the list, with an empty condition, so the page count matches
        // the pages ge_ren_jin_tai2 writes.
        a_sql = "select top 666 id,biao_ti,fa_bu_shi_jian from [ge_ren_jian_ding] " + cha_xun_tiao_jian + " order by id desc";
        DataTable dt = ge_ren_jian_ding.OleDbHelper4.GetDataSet(a_sql).Tables[0];
        int zong_tiao_shu = dt.Rows.Count;

        int mei_ye_tiao_shu = 25;
        // Convert.ToInt32 throws a FormatException on a non-numeric page string; ge_ren_jin_tai2
        // passes "1" when ye is empty or missing.
        int dao_di_ji_ye = Convert.ToInt32(dao_di_ji_ye_le);
        // Integer division rounds down, and the comparison with the exact quotient adds a page for
        // any remainder: 60 rows give 2, then 2.4 > 2 makes it 3.
        int zong_ye_mian = zong_tiao_shu / mei_ye_tiao_shu;
        double shang = Convert.ToDouble(zong_tiao_shu) / Convert.ToDouble(mei_ye_tiao_shu);
        if (shang > Convert.ToDouble(zong_ye_mian))
        {
            zong_ye_mian = zong_ye_mian + 1;
        }

        dt.Dispose();
        ge_ren_jian_ding.OleDbHelper4.Close();
        // While pages remain, the status refreshes after 1 second to ?ye= the next page, and a
        // script also reloads the current URL after 5 seconds. With zero rows the count is 0, so
        // page 1 already reports 生成完毕.
        if (dao_di_ji_ye < zong_ye_mian)
        {
            if_sheng_cheng = "<div class=\"jin_tai_sheng_cheng\">第 " + dao_di_ji_ye_le + " 页生成 成功  " + "<meta http-equiv=\"refresh\" content=\"1;URL=?ye=" + (dao_di_ji_ye + 1) + "\">" + "<script language=\"JavaScript\">" + "function myrefresh()"
                       + "{window.location.reload();}" + "setTimeout('myrefresh()',5000);" + "</script></div>";

        }
        else { if_sheng_cheng = "<div class=\"jin_tai_sheng_cheng\">生成完毕</div>"; }
        
        return if_sheng_cheng;
    }
    /// <summary>
    /// 分页栏
    /// </summary>
    /// <param name="di_ji_ye">第几页</param>
    /// <param name="mei_ye_tiao_shu">每页条数</param>
    /// <param name="zong_tiao_shu">总条数</param>
    /// <param name="url">分页链接，{$di_ji_ye} 替换为页数</param>
    /// <returns></returns>
    public string fen_ye_lan2(int di_ji_ye, int mei_ye_tiao_shu, int zong_tiao_shu, string url)
    {
        int di_jiye = di_ji_ye;
        // The page count is rounded up in the same way as in xia_yi_ye.
        int zong_yeshu = zong_tiao_shu / mei_ye_tiao_shu;
        double shang = Convert.ToDouble(zong_tiao_shu) / Convert.ToDouble(mei_ye_tiao_shu);
        if (shang > Convert.ToDouble(zong_yeshu))
        {
            zong_yeshu = zong_yeshu + 1;
        }
        string fenye_zifu = "";

        // On page 0 or 1, page 1 is shown in bold, with no link, only when there is more than one
        // page. Links to at most pages 2 to 10 follow. With 27 pages, di_jiye ends at 11, so a
        // 最后一页 link to page 27 is added; with 3 pages, only 2 and 3 appear.
        if (di_jiye == 0 || di_jiye == 1)
        {
            if (zong_yeshu > 1) { fenye_zifu = fenye_zifu + "<span class=fen_yeb><strong>1</strong></span> "; }

            di_jiye = 2;
            for (int i = 0; i < 9; i++)
            {
                if (di_jiye > zong_yeshu) { break; }
                fenye_zifu = fenye_zifu + "<span class=fen_yea><a href=\"" + url.Replace("{$di_ji_ye}", Convert.ToString(i + 2)) + "\">" + di_jiye + "</a></span> ";
                di_jiye++;
            }

            if (di_jiye <= zong_yeshu)
            {
                fenye_zifu = fenye_zifu + "<span class=fen_yea><a href=\"" + url.Replace("{$di_ji_ye}", Convert.ToString(zong_yeshu)) + "\">最后一页</a></span> ";
            }

        }
        else
        {
            int jige_xqs = 0;
            di_jiye = di_jiye - 1;
            // The window start works out to the current page minus 9, but never below 1. Page 15
            // starts at 6; page 5 goes 4, 3, 2, 1, 0 and is clamped to 1.
            for (int i = 1; i < 9; i++)
            {
                jige_xqs = di_jiye - i;
                if (jige_xqs < 1)
                {
                    jige_xqs = 1;
                    break;
                }
            }
            // 第一页 links to the URL with "y{$di_ji_ye}/" removed, matching the \ge_ren\ directory
            // where page 1 is written.
            if (jige_xqs > 1)
            {
                fenye_zifu = fenye_zifu + "<span class=fen_yea><a href=\"" + url.Replace("y{$di_ji_ye}/", "") + "\">第一页</a></span> ";
            }
            // Up to 12 page numbers are shown from the window start, with the current page
            // unlinked. For page 15 of 27 this shows 6 to 17, breaks at i == 11 and then adds a
            // link to page 27.
            for (int i = 0; i < 12; i++)
            {
                if (jige_xqs - 1 == di_jiye)
                {
                    fenye_zifu = fenye_zifu + "<span class=fen_yeb>" + jige_xqs + "</span> ";
                }
                else if(jige_xqs==1)
                {
                    fenye_zifu = fenye_zifu + "<span class=fen_yea><a href=\"" +url.Replace("y{$di_ji_ye}/", "")+ "\">" + jige_xqs + "</a></span> ";
                }
                else
                {
                    fenye_zifu = fenye_zifu + "<span class=fen_yea><a href=\"" + url.Replace("{$di_ji_ye}", jige_xqs.ToString()) + "\">" + jige_xqs + "</a></span> ";
                }

                // Breaking before the increment leaves jige_xqs on the last number shown, which
                // the 最后一页 check below relies on.
                if (jige_xqs >= zong_yeshu || i == 11) { break; }  //停在最后显示的页码上
                jige_xqs++;

            }
            if (jige_xqs < zong_yeshu)
            {
                fenye_zifu = fenye_zifu + "<span class=fen_yea><a href=\"" + url.Replace("{$di_ji_ye}", zong_yeshu.ToString()) + "\">最后一页</a></span> ";
            }


        }

        return fenye_zifu;
    }

}
