/*
 * Serves the admin page for editing one top-navigation entry and, on save, publishes that entry as
 * a static HTML page. After a login check, the single method reads the admin template into pageStr
 * and branches on the xing_wei query value. An empty value loads the entry's name and content into
 * an edit form. xiu_gai writes the posted values back, then assembles a public page from head,
 * article and foot templates, filled from guang_li_yuan, the navigation rows and the
 * quan_wei_ren_zheng rows, saves it under a folder named after the entry id, and redirects. Every
 * reader is closed and OleDbHelper2.Close is called before the next query runs.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Profile;
using System.Web.Caching;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

using DRADERO.Common;
using guang_li_yuan;

/// <summary>
/// Helpers called here without a qualifier, such as deng_lu_zhuang_tai, huan_yuan_te_shu_fu_hao,
/// ti_qu_zi_fu, fang_dao_ban and lai_yuan, are inherited from PublicClass.
/// </summary>
public class admin_ding_bu_dao_hang : PublicClass
{
    /// <summary>
    /// Every template read and the generated page write in this class go through this one instance.
    /// </summary>
    FileOper fo = new FileOper();
    /// <summary>
    /// Holds the page being built: it starts as the admin template and, in the save branch, is
    /// replaced by the public page before that page is written to disk.
    /// </summary>
    private string pageStr = string.Empty;
    /// <summary>
    /// 顶部导航
    /// </summary>
    /// <returns></returns>
    public String ding_bu_dao_hang()
    {
        // Any login state other than the exact logged-in text sends the browser to the login page;
        // Response.Redirect with only a URL also ends the response, so nothing below runs for a
        // visitor who is not logged in.
        if (deng_lu_zhuang_tai("hou_tai") != "已登陆")
        {
            Response.Redirect("deng_lu.aspx");
        }
        pageStr = fo.readOneFile(@"\admin\", "ding_bu_dao_hang.html");
        // A missing xing_wei counts as empty, which shows the edit form; a value other than empty
        // or xiu_gai matches no case, so the form placeholder is filled with an empty string.
        String xing_wei = Request.QueryString["xing_wei"];
        if (xing_wei == null)
        {
            xing_wei = "";
        }
        String zi_duan = "";
        String sql = "";
        String str = "";
        String xin_xi_id = Request.QueryString["xin_xi_id"];
        // The id is spliced straight into SQL text and into the output folder name, so a missing,
        // empty or non-numeric value such as abc falls back to entry 1.
        if (xin_xi_id == null || xin_xi_id == "")
        {
            xin_xi_id = "1";
        }
        int xin_xi_hao;
        if (!int.TryParse(xin_xi_id, out xin_xi_hao))
        {
            xin_xi_id = "1";
        }
        // Only the save branch uses these posted values, and either one is null when its form
        // field is absent.
        String xiang_mu_ming = Request.Form["xiang_mu_ming"];
        String nei_rong = Request.Form["Content"];
        switch (xing_wei)
        {
            case "":
                zi_duan = fo.readOneFile(@"\admin\ding_bu_dao_hang\", "guang_li_xin_xi.html");
                zi_duan = zi_duan.Replace("{$xin_xi_id}", xin_xi_id);             
                // Only the first row is read; its name fills the form as stored, while its content
                // passes through huan_yuan_te_shu_fu_hao first.
                sql = "select xiang_mu_ming,nei_rong from [ding_bu_dao_hang] where id = " + xin_xi_id;
                OleDbDataReader reader_xin_xi = OleDbHelper2.GetDataReader(sql);
                reader_xin_xi.Read();
                    zi_duan = zi_duan.Replace("{$xiang_mu_ming}", reader_xin_xi["xiang_mu_ming"].ToString());
                    zi_duan = zi_duan.Replace("{$nei_rong}", huan_yuan_te_shu_fu_hao(reader_xin_xi["nei_rong"].ToString()));
                reader_xin_xi.Close();
                reader_xin_xi.Dispose();
                OleDbHelper2.Close();
                break;
            case "xiu_gai":

                DateTime dt = DateTime.Now;
                // Null fields become empty strings and each single quote is doubled, so it's is
                // written as it''s inside the quoted SQL literal.
                String xiang_mu_ming_sql = xiang_mu_ming == null ? "" : xiang_mu_ming.Replace("'", "''");
                String nei_rong_sql = nei_rong == null ? "" : nei_rong.Replace("'", "''");
                // gen_xin_shi_jian is stored as text: the year, month and day joined with the
                // Chinese year, month and day characters, with no zero padding.
                sql = "update ding_bu_dao_hang set xiang_mu_ming = '" + xiang_mu_ming_sql + "',nei_rong = '" + nei_rong_sql + "',gen_xin_shi_jian = '" + dt.Year + "年" + dt.Month + "月" + dt.Day + "日" + "' where id = " + xin_xi_id;
                OleDbHelper2.ExecuteCmd(sql);
                OleDbHelper2.Close();
                // From here pageStr no longer holds the admin template: the public page is the
                // head, article and foot templates joined in that order, and every later
                // placeholder is replaced across all three.
                pageStr = fo.readOneFile(@"\mo_ban\", "tou.html");                
                pageStr += fo.readOneFile(@"\mo_ban\wen_zhang\", "wen_zhang.html");
                pageStr += fo.readOneFile(@"\mo_ban\", "wei.html");
                // Site-wide contact and footer values come from the guang_li_yuan row with id 1.
                sql = "select gong_si_qu_yu,lian_xi_ren,di_zhi,dian_hua1,dian_hua2,dian_hua3,you_xiang,bie_an,wan_zhan_ming,gong_zuo_shi_jian,tong_ji_dai_ma,fu_wu_fan_wei from [guang_li_yuan] where id = 1";
                OleDbDataReader reader_wang_zhan = OleDbHelper2.GetDataReader(sql);
                reader_wang_zhan.Read();
                    pageStr = pageStr.Replace("{$gong_si_qu_yu}", huan_yuan_te_shu_fu_hao(reader_wang_zhan["gong_si_qu_yu"].ToString()));
                    pageStr = pageStr.Replace("{$lian_xi_ren}", huan_yuan_te_shu_fu_hao(reader_wang_zhan["lian_xi_ren"].ToString()));
                    pageStr = pageStr.Replace("{$di_zhi}", huan_yuan_te_shu_fu_hao(reader_wang_zhan["di_zhi"].ToString()));
                    pageStr = pageStr.Replace("{$dian_hua1}", huan_yuan_te_shu_fu_hao(reader_wang_zhan["dian_hua1"].ToString()));
                    // The second and third phone numbers always get a " - " prefix, so an empty
                    // column still leaves the dash in the page.
                    pageStr = pageStr.Replace("{$dian_hua2}", " - " + huan_yuan_te_shu_fu_hao(reader_wang_zhan["dian_hua2"].ToString()));
                    pageStr = pageStr.Replace("{$dian_hua3}", " - " + huan_yuan_te_shu_fu_hao(reader_wang_zhan["dian_hua3"].ToString()));
                    pageStr = pageStr.Replace("{$you_xiang}", huan_yuan_te_shu_fu_hao(reader_wang_zhan["you_xiang"].ToString()));
                    pageStr = pageStr.Replace("{$bie_an}", huan_yuan_te_shu_fu_hao(reader_wang_zhan["bie_an"].ToString()));
                    String wan_zhan_ming = huan_yuan_te_shu_fu_hao(reader_wang_zhan["wan_zhan_ming"].ToString());
                    pageStr = pageStr.Replace("{$wan_zhan_ming}", wan_zhan_ming);
                    pageStr = pageStr.Replace("{$gong_zuo_shi_jian}", huan_yuan_te_shu_fu_hao(reader_wang_zhan["gong_zuo_shi_jian"].ToString()));
                    pageStr = pageStr.Replace("{$tong_ji_dai_ma}", huan_yuan_te_shu_fu_hao(reader_wang_zhan["tong_ji_dai_ma"].ToString()));
                    String fu_wu_fan_wei = "";
                        // The service-area block is emitted only when the column is non-empty;
                        // otherwise its placeholder is replaced with nothing.
                        if (reader_wang_zhan["fu_wu_fan_wei"].ToString() != "")
                        {
                            fu_wu_fan_wei = "<div class=\"di_nei_rong\">服务范围：" + reader_wang_zhan["fu_wu_fan_wei"].ToString() + "</div>";
                        }
                        pageStr = pageStr.Replace("{$fu_wu_fan_wei}", fu_wu_fan_wei);
                reader_wang_zhan.Close();
                reader_wang_zhan.Dispose();
                OleDbHelper2.Close();

                //顶部导航
                sql = "select id,xiang_mu_ming from [ding_bu_dao_hang]";
                // One link is built per ding_bu_dao_hang row, pointing at the dbdh{id} folder this
                // branch writes to, so the new name of the entry just saved already appears.
                OleDbDataReader reader_dao_hang = OleDbHelper2.GetDataReader(sql);
                String dao_hang = "";
                while (reader_dao_hang.Read())
                {
                    dao_hang = dao_hang
                 + "<div class=\"ding_dao_hang1\">"
                + "<a "
                    + "href=\"../../dbdh" + reader_dao_hang["id"].ToString() + "/\"" + ">"
                    + reader_dao_hang["xiang_mu_ming"].ToString()
                + "</a>"
                + "</div>"
                + "<div class=\"ding_dao_hang2\"></div>";

                }
                reader_dao_hang.Close();
                reader_dao_hang.Dispose();
                OleDbHelper2.Close();
                pageStr = pageStr.Replace("{$ding_bu_dao_hang}", dao_hang);
                //当前位置
                String dang_qian_wei_zhi = "您所处的位置：<a href=\"../../\" >首页</a> → " + xiang_mu_ming;
                pageStr = pageStr.Replace("{$dang_qian_wei_zhi}", dang_qian_wei_zhi);

                //左侧认证
                sql = "select id,xiang_mu_ming,tu_biao from [quan_wei_ren_zheng]";
                // Each quan_wei_ren_zheng row becomes a 34 by 34 icon from /tu_pian/ beside a link
                // to its qwrz{id} folder.
                OleDbDataReader reader_ren_zheng = OleDbHelper2.GetDataReader(sql);
                String ren_zheng = "";
                while (reader_ren_zheng.Read())
                {
                    ren_zheng = ren_zheng
                + "<div class=\"z_l_an_niu_xia\">"
                + "<div class=\"z_l_a_n_x_zuo\">"
                + "<img src=\"/tu_pian/" + reader_ren_zheng["tu_biao"].ToString() + "\" width=\"34\" height=\"34\" border=\"0\">"
                + "</div>"
                + "<div class=\"z_l_a_n_x_yuo\">"
                + "<a href=\"/qwrz" + reader_ren_zheng["id"].ToString() + "/\">" + reader_ren_zheng["xiang_mu_ming"].ToString() + "</a>"
                + "</div>"
                + "</div>";
                }
                reader_ren_zheng.Close();
                reader_ren_zheng.Dispose();
                OleDbHelper2.Close();
                pageStr = pageStr.Replace("{$quan_wei_ren_zheng}", ren_zheng);


                // The page title is the entry name and the site name joined by a comma.
                pageStr = pageStr.Replace("{$biao_ti}", xiang_mu_ming + "," + wan_zhan_ming);             

                String shuo_ming = huan_yuan_te_shu_fu_hao(nei_rong);                

                    String td_str = "";
                    String[] td;
                    // Tags are stripped by splitting at each ">" and keeping, from each piece,
                    // only the text before its first "<" (swapped for a marker string and split on
                    // it). For <p>Hi</p> the pieces are "<p", "Hi</p" and "", which keep "", "Hi"
                    // and "", giving Hi.
                    td = System.Text.RegularExpressions.Regex.Split(shuo_ming, ">", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                    shuo_ming = "";
                    for (var ti = 0; ti < td.Length; ti++)
                    {
                        td_str = td[ti].Replace("<", "f4ytjsi6kols5u5");
                        shuo_ming = shuo_ming + System.Text.RegularExpressions.Regex.Split(td_str, "f4ytjsi6kols5u5", System.Text.RegularExpressions.RegexOptions.IgnoreCase)[0];
                    }

                    String td_str2 = "";

                    String[] td2;
                    // The same pass again for "{...}" blocks, so no template-style braces reach
                    // the summary. Each step also removes "&nbsp;".
                    td2 = System.Text.RegularExpressions.Regex.Split(shuo_ming, "}", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                    shuo_ming = "";
                    for (var ti = 0; ti < td2.Length; ti++)
                    {
                        td_str2 = td2[ti].Replace("{", "f4ytjsi6kols5u5");
                        shuo_ming = shuo_ming + System.Text.RegularExpressions.Regex.Split(td_str2, "f4ytjsi6kols5u5", System.Text.RegularExpressions.RegexOptions.IgnoreCase)[0];
                        shuo_ming = shuo_ming.Replace("&nbsp;", "");
                    }

                // The stripped text is handed to ti_qu_zi_fu with 100 for the summary, and both
                // link-row placeholders are cleared so their placeholder text never shows on this
                // page.
                pageStr = pageStr.Replace("{$shuo_ming}", ti_qu_zi_fu(shuo_ming, 100));
                pageStr = pageStr.Replace("{$tu_pian_link_hang}", "");
                pageStr = pageStr.Replace("{$wen_zi_link_hang}", "");


                pageStr = pageStr.Replace("{$wen_zhang_biao_ti}", xiang_mu_ming);
                // The article body is the decoded posted content in full, markup included, unlike
                // the stripped summary above.
                pageStr = pageStr.Replace("{$wen_zhang_nei_rong}", huan_yuan_te_shu_fu_hao(nei_rong));
                // Whatever fang_dao_ban("no") returns is appended after the footer, so it ends up
                // at the very end of the written file.
                pageStr += fang_dao_ban("no");
                // Each save overwrites the whole Default.html in the dbdh{id} folder, the same
                // path the navigation links above point to.
                fo.writeOneFile(@"\dbdh" + xin_xi_id + @"\", "Default.html", pageStr);
                // After saving, the browser goes back to the page that posted the form, or to this
                // entry's form when the request carries no Referer header.
                Response.Redirect(lai_yuan("ding_bu_dao_hang.aspx?xin_xi_id=" + xin_xi_id));
                break;
        }
        // str stays empty, so the list placeholder is always cleared; these lines shape the
        // returned admin page for the form branch and for an unrecognised xing_wei.
        zi_duan = zi_duan.Replace("{$xin_xi_lie_biao}", str);
        pageStr = pageStr.Replace("{$xin_xi_guang_li}", zi_duan);
        return pageStr;
    }
}
