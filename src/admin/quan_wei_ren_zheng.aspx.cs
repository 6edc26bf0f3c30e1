/*
 * Serves an admin page that, behind a login check, either shows the edit form for one
 * quan_wei_ren_zheng record or saves a posted edit and regenerates that record's public static
 * page. The query-string value xing_wei picks the branch: empty shows the form, "xiu_gai" saves,
 * and any other value leaves the form fragment empty. Both branches read templates through the
 * shared FileOper field and fill {$name} placeholders by plain string replacement. Every database
 * read follows one order: open a reader through OleDbHelper2, read, close and dispose it, then
 * close the helper before the next query.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text.RegularExpressions;
using System.Data.OleDb;
using guang_li_yuan;
using DRADERO.Common;


public partial class admin_quan_wei_ren_zheng : PublicClass
{
    /// <summary>
    /// Reads and writes files by folder and file name; used here for the admin templates, the
    /// public page templates and the generated static page.
    /// </summary>
    private DRADERO.Common.FileOper fo = new DRADERO.Common.FileOper();
    /// <summary>
    /// Starts as the admin template and is returned after the switch; the save branch overwrites it
    /// with the public page but redirects before the return.
    /// </summary>
    private string pageStr = string.Empty;

    public string quan_wei_ren_zheng()
    {
        // Any login state for "hou_tai" other than the logged-in marker sends the user to the
        // login page; by default the redirect ends the response, so nothing below runs for them.
        if (deng_lu_zhuang_tai("hou_tai") != "已登陆")
        {
            Response.Redirect("deng_lu.aspx");
        }

        //取得模版
        pageStr = fo.readOneFile(@"\admin\", "quan_wei_ren_zheng.html");

        //接受行为
        string xing_wei = Request.QueryString["xing_wei"];
        // A missing action becomes the empty string, so the switch takes the form branch.
        if (xing_wei == null) { xing_wei = ""; }

        string xin_xi_guang_li_str = "";
        string shu_ju_ku_shi_xiang = "";
        string xin_xi_lie_biao_str = "";
        //信息ID
        string xin_xi_id = Request.QueryString["xin_xi_id"];
        // A missing or empty id falls back to record 1.
        if (xin_xi_id == null || xin_xi_id == "") { xin_xi_id = "1"; }
        // Parsing and re-printing lets only integer text reach the SQL and placeholders: "007"
        // becomes "7" and surrounding whitespace is dropped, while non-numeric or out-of-range
        // text throws before any query runs.
        xin_xi_id = int.Parse(xin_xi_id).ToString();

        //其他变量
        string xiang_mu_ming = Request.Form["xiang_mu_ming"];
        // Both posted fields are only read by the save branch and are null on a plain request.
        string nei_rong = Request.Form["Content"];

        switch (xing_wei)
        {
            case "":
                xin_xi_guang_li_str = fo.readOneFile(@"\admin\quan_wei_ren_zheng\", "guang_li_xin_xi.html");

                //替换ID
                xin_xi_guang_li_str = xin_xi_guang_li_str.Replace("{$xin_xi_id}", xin_xi_id);
                //取得要管理的记录
                shu_ju_ku_shi_xiang = "select xiang_mu_ming,nei_rong from [quan_wei_ren_zheng] where id = " + xin_xi_id;
                OleDbDataReader dr = OleDbHelper2.GetDataReader(shu_ju_ku_shi_xiang);
                // Only the first row is used; if no record has this id, Read returns false and the
                // column reads below throw.
                dr.Read();
                //页面显示的控制  
                xin_xi_guang_li_str = xin_xi_guang_li_str.Replace("{$xiang_mu_ming}", HttpUtility.HtmlEncode(dr["xiang_mu_ming"].ToString()));
                // The title is HTML-encoded, while the content is passed through
                // huan_yuan_te_shu_fu_hao instead.
                xin_xi_guang_li_str = xin_xi_guang_li_str.Replace("{$nei_rong}", huan_yuan_te_shu_fu_hao(dr["nei_rong"].ToString()));

                dr.Close();
                dr.Dispose();
                // The reader is closed and disposed before the helper is closed, the same order
                // every later read keeps.
                OleDbHelper2.Close();
     		        break;
            
            case "xiu_gai"://修改内容
                //取系统当前时间
                DateTime dt_now = DateTime.Now;
                //修改内容
                shu_ju_ku_shi_xiang = "update quan_wei_ren_zheng set xiang_mu_ming = '" +
                    (xiang_mu_ming ?? "").Replace("'", "''") + "',nei_rong = '" + (nei_rong ?? "").Replace("'", "''") + "',gen_xin_shi_jian = '" +
                    dt_now.Year + "年" + dt_now.Month + "月" + dt_now.Day + "日' where id = " +
                       xin_xi_id;
                // The statement doubles each single quote in both fields and writes the date as
                // year 年 month 月 day 日 without zero padding, so month 3 gives "3月", not "03月".
                OleDbHelper2.ExecuteCmd(shu_ju_ku_shi_xiang);
                OleDbHelper2.Close();

                //重建静态页面
                //******************************************全站数据***************************
                pageStr = fo.readOneFile(@"\mo_ban\", "tou.html");
                // Header, article body and footer are joined in that order into one string, so the
                // replacements below resolve placeholders from all three templates at once.
                pageStr = pageStr + fo.readOneFile(@"\mo_ban\wen_zhang\", "wen_zhang.html");
                pageStr = pageStr + fo.readOneFile(@"\mo_ban\", "wei.html");

                //检索数据库得到页尾派生数据
                shu_ju_ku_shi_xiang = "select gong_si_qu_yu,lian_xi_ren,di_zhi,dian_hua1,dian_hua2,dian_hua3,you_xiang,bie_an,wan_zhan_ming,gong_zuo_shi_jian,tong_ji_dai_ma,fu_wu_fan_wei from [guang_li_yuan] where id = 1";
                OleDbDataReader dr_wei = OleDbHelper2.GetDataReader(shu_ju_ku_shi_xiang);
                dr_wei.Read();
                // Footer values always come from the guang_li_yuan row with id 1.
                pageStr = pageStr.Replace("{$gong_si_qu_yu}", huan_yuan_te_shu_fu_hao(dr_wei["gong_si_qu_yu"].ToString()));
                pageStr = pageStr.Replace("{$lian_xi_ren}", huan_yuan_te_shu_fu_hao(dr_wei["lian_xi_ren"].ToString()));
                pageStr = pageStr.Replace("{$di_zhi}", huan_yuan_te_shu_fu_hao(dr_wei["di_zhi"].ToString()));
                pageStr = pageStr.Replace("{$dian_hua1}", huan_yuan_te_shu_fu_hao(dr_wei["dian_hua1"].ToString()));
                // The " - " separator is added even when a number is empty, so an empty second or
                // third phone still leaves " - " on the page.
                pageStr = pageStr.Replace("{$dian_hua2}", " - " + huan_yuan_te_shu_fu_hao(dr_wei["dian_hua2"].ToString()));
                pageStr = pageStr.Replace("{$dian_hua3}", " - " + huan_yuan_te_shu_fu_hao(dr_wei["dian_hua3"].ToString()));
                pageStr = pageStr.Replace("{$you_xiang}", huan_yuan_te_shu_fu_hao(dr_wei["you_xiang"].ToString()));
                pageStr = pageStr.Replace("{$bie_an}", huan_yuan_te_shu_fu_hao(dr_wei["bie_an"].ToString()));
                //网站名称
                string wang_zhan_ming = huan_yuan_te_shu_fu_hao(dr_wei["wan_zhan_ming"].ToString());
                // The site name is kept for the page title built further down.
                pageStr = pageStr.Replace("{$wan_zhan_ming}", wang_zhan_ming);
                pageStr = pageStr.Replace("{$gong_zuo_shi_jian}", huan_yuan_te_shu_fu_hao(dr_wei["gong_zuo_shi_jian"].ToString()));
                pageStr = pageStr.Replace("{$tong_ji_dai_ma}", huan_yuan_te_shu_fu_hao(dr_wei["tong_ji_dai_ma"].ToString()));
                //服务范围
                string fu_wu_fan_wei = "";
                // The service-area block is emitted only when the column is non-empty; otherwise
                // the placeholder is removed, and a non-empty value is inserted as read.
                if (dr_wei["fu_wu_fan_wei"].ToString() != "")
                {
                    fu_wu_fan_wei = "<div class=\"di_nei_rong\">服务范围：" + dr_wei["fu_wu_fan_wei"].ToString() + "</div>";
                }
                pageStr = pageStr.Replace("{$fu_wu_fan_wei}", fu_wu_fan_wei);
                dr_wei.Close();
                dr_wei.Dispose();
                OleDbHelper2.Close();

                //------------检索数据库得到“页面导航”的的派生数据
                shu_ju_ku_shi_xiang = "select id,xiang_mu_ming from [ding_bu_dao_hang]";
                OleDbDataReader dr_dbdh_xms = OleDbHelper2.GetDataReader(shu_ju_ku_shi_xiang);
                string dbdh_xms = "";
                while (dr_dbdh_xms.Read())
                {
                    // Each entry links two levels up to dbdh plus the row id, with its name
                    // HTML-encoded.
                    dbdh_xms = dbdh_xms + "<div class=\"ding_dao_hang1\"><a href=\"../../dbdh" + dr_dbdh_xms["id"].ToString() + "/\">" + HttpUtility.HtmlEncode(dr_dbdh_xms["xiang_mu_ming"].ToString()) + "</a></div><div class=\"ding_dao_hang2\"></div>";
                }
                dr_dbdh_xms.Close();
                dr_dbdh_xms.Dispose();
                OleDbHelper2.Close();
                //静态化（修改模板里的文字）
                pageStr = pageStr.Replace("{$ding_bu_dao_hang}", dbdh_xms);

             
                //******************************************栏目所在地址***************************
                //生成栏目所在地址
                string dang_qian_wei_zhi = "您所处的位置：<a href=\"../../\" >首页</a> → " + HttpUtility.HtmlEncode(xiang_mu_ming);
                // The breadcrumb uses the posted title, so it shows the name just saved.
                pageStr = pageStr.Replace("{$dang_qian_wei_zhi}", dang_qian_wei_zhi);


                //******************************************检索数据库得到左边栏目导航信息派生数据***************************
                //检索数据库得到左边栏目数据
                shu_ju_ku_shi_xiang = "select id,xiang_mu_ming,tu_biao from [quan_wei_ren_zheng]";

                OleDbDataReader dr_z_l_zu_zhi_xms = OleDbHelper2.GetDataReader(shu_ju_ku_shi_xiang);
                string z_l_zu_zhi_xms = "";
                while (dr_z_l_zu_zhi_xms.Read())
                {
                    // Every record, including the one being saved, gets an icon from /tu_pian/ and
                    // a link to /qwrz plus its id, the same folder the static page is written to
                    // below; entries follow whatever order the query returns.
                    z_l_zu_zhi_xms = z_l_zu_zhi_xms + "<div class=\"z_l_an_niu_xia\"><div class=\"z_l_a_n_x_zuo\"><img src=\"/tu_pian/" + dr_z_l_zu_zhi_xms["tu_biao"].ToString() + "\" width=\"34\" height=\"34\" border=\"0\"></div><div class=\"z_l_a_n_x_yuo\"><a href=\"/qwrz" + dr_z_l_zu_zhi_xms["id"].ToString() + "/\">" + HttpUtility.HtmlEncode(dr_z_l_zu_zhi_xms["xiang_mu_ming"].ToString()) + "</a></div></div>";
                }

                dr_z_l_zu_zhi_xms.Close();
                dr_z_l_zu_zhi_xms.Dispose();
                OleDbHelper2.Close();
                //静态化（修改模板里的文字）
                pageStr = pageStr.Replace("{$quan_wei_ren_zheng}", z_l_zu_zhi_xms);


                //******************************************当前页面信息***************************
                //当前页面网页的标题
                pageStr = pageStr.Replace("{$biao_ti}", HttpUtility.HtmlEncode(xiang_mu_ming) + "," + wang_zhan_ming);
                //当前页面网页的说明
                string nei_rong_miao_su = huan_yuan_te_shu_fu_hao(nei_rong);
                string zi_fu_chuan = "";
                // Tags are dropped by splitting on ">" and keeping each piece up to its first "<",
                // found through a marker string: "a<b>c</b>" splits into "a<b", "c</b" and "",
                // leaving "ac".
                String[] Aryhtml = Regex.Split(nei_rong_miao_su, ">", RegexOptions.IgnoreCase); nei_rong_miao_su = "";
                for (int i = 0; i < Aryhtml.Length; i++)
                {
                    zi_fu_chuan = Aryhtml[i].Replace("<", "f4ytjsi6kols5u5");
                    nei_rong_miao_su = nei_rong_miao_su + Regex.Split(zi_fu_chuan, "f4ytjsi6kols5u5", RegexOptions.IgnoreCase)[0];
                }
                // The same split-and-keep-prefix pass for braces drops "{...}" blocks, and the
                // loop also strips every "&nbsp;".
                Aryhtml = Regex.Split(nei_rong_miao_su, "}", RegexOptions.IgnoreCase); nei_rong_miao_su = "";
                // For example, "a{x}b" splits into "a{x" and "b", and keeping each piece up to its
                // "{" yields "ab".
                for (int i = 0; i < Aryhtml.Length; i++)
                {
                    zi_fu_chuan = Aryhtml[i].Replace("{", "f4ytjsi6kols5u5");
                    nei_rong_miao_su = nei_rong_miao_su + Regex.Split(zi_fu_chuan, "f4ytjsi6kols5u5", RegexOptions.IgnoreCase)[0];
                    nei_rong_miao_su = nei_rong_miao_su.Replace("&nbsp;", "");
                }
                // The cleaned text is passed with 100 to ti_qu_zi_fu and fills the description
                // placeholder.
                pageStr = pageStr.Replace("{$shuo_ming}", ti_qu_zi_fu(nei_rong_miao_su, 100));
                //页面附加信息导航
                pageStr = pageStr.Replace("{$tu_pian_link_hang}", "");
                // The image-link and text-link rows are always cleared on this page.
                pageStr = pageStr.Replace("{$wen_zi_link_hang}", "");

                pageStr = pageStr.Replace("{$wen_zhang_biao_ti}", HttpUtility.HtmlEncode(xiang_mu_ming));
                // The body takes the posted content through the same helper the form branch uses
                // for display.
                pageStr = pageStr.Replace("{$wen_zhang_nei_rong}", huan_yuan_te_shu_fu_hao(nei_rong));

                //页面静态化信息
       	      pageStr = pageStr + fang_dao_ban("no");

                //静态化页面
                fo.writeOneFile(@"\qwrz" + xin_xi_id + @"\", "Default.html", pageStr);

                // A request without a Referer header goes back to this entry's form. By default the
                // redirect also ends the response, so the code after the switch never runs for a
                // save.
                Response.Redirect(lai_yuan("quan_wei_ren_zheng.aspx?xin_xi_id=" + xin_xi_id));
		        break;
        }

        // The list placeholder in the form fragment is always filled with an empty string.
        xin_xi_guang_li_str = xin_xi_guang_li_str.Replace("{$xin_xi_lie_biao}", xin_xi_lie_biao_str);
        // The fragment goes into the admin template; for any action other than the form branch the
        // fragment is empty, so the placeholder is simply removed.
        pageStr = pageStr.Replace("{$xin_xi_guang_li}", xin_xi_guang_li_str);

        return pageStr;
    }
}
