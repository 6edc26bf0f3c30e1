/*
 * Builds the site's home page as one HTML string and hands it to FileOper under the name
 * Default.html. It joins three template pieces, then fills their {$...} placeholders from several
 * Access databases. Site settings, top navigation, certification items and links come through
 * guang_li_yuan.OleDbHelper2, and the newest entries of four article tables come through four
 * other helper classes. Every query follows the same cycle: GetDataReader, read the rows, close
 * and dispose the reader, then call that helper's Close, so one connection is open at a time. The
 * method returns "ok", not the page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using DRADERO.Common;


public class _Default : PublicClass
{
    /// <summary>
    /// Used both for the template reads and for the final write, and created once per page
    /// instance.
    /// </summary>
    FileOper fo = new FileOper();
    /// <summary>
    /// Holds the page while it is assembled. shou_ye starts it with an assignment, so a second call
    /// on the same instance does not append to the first page, and it ends by setting the field to
    /// "ok".
    /// </summary>
    string pageStr = string.Empty;
    public string shou_ye()
    {
        // The three reads are concatenated in this order, so placeholders in the header, body and
        // footer pieces are all filled by the Replace calls below.
        pageStr = fo.readOneFile(@"\mo_ban\", "tou.html");
        pageStr += fo.readOneFile(@"\mo_ban\shou_ye\", "Default.html");
        pageStr += fo.readOneFile(@"\mo_ban\", "wei.html");
        string strSql3 = "select gong_si_qu_yu,lian_xi_ren,di_zhi,dian_hua1,dian_hua2,dian_hua3,you_xiang,bie_an,wan_zhan_ming,gong_zuo_shi_jian,tong_ji_dai_ma,fu_wu_fan_wei from [guang_li_yuan] where id = 1";
        OleDbDataReader jm3;
        jm3 = guang_li_yuan.OleDbHelper2.GetDataReader(strSql3);
        // The result of Read is not checked, so the guang_li_yuan row with id 1 must exist or the
        // column reads that follow throw.
        jm3.Read();
        // Replace swaps every occurrence, so a placeholder used twice in the templates gets the
        // same value in both places.
        pageStr = pageStr.Replace("{$gong_si_qu_yu}", huan_yuan_te_shu_fu_hao(jm3["gong_si_qu_yu"].ToString()));
        pageStr = pageStr.Replace("{$lian_xi_ren}", huan_yuan_te_shu_fu_hao(jm3["lian_xi_ren"].ToString()));
        pageStr = pageStr.Replace("{$di_zhi}", huan_yuan_te_shu_fu_hao(jm3["di_zhi"].ToString()));
        pageStr = pageStr.Replace("{$dian_hua1}", huan_yuan_te_shu_fu_hao(jm3["dian_hua1"].ToString()));
        // The separator is added even when the column is empty, so an empty dian_hua2 still leaves
        // " - " in the page; the same holds for dian_hua3.
        pageStr = pageStr.Replace("{$dian_hua2}", " - " + huan_yuan_te_shu_fu_hao(jm3["dian_hua2"].ToString()));
        pageStr = pageStr.Replace("{$dian_hua3}", " - " + huan_yuan_te_shu_fu_hao(jm3["dian_hua3"].ToString()));
        pageStr = pageStr.Replace("{$you_xiang}", huan_yuan_te_shu_fu_hao(jm3["you_xiang"].ToString()));
        pageStr = pageStr.Replace("{$bie_an}", huan_yuan_te_shu_fu_hao(jm3["bie_an"].ToString()));
        pageStr = pageStr.Replace("{$wan_zhan_ming}", huan_yuan_te_shu_fu_hao(jm3["wan_zhan_ming"].ToString()));
        // The title placeholder reuses the wan_zhan_ming column; no separate title column is
        // queried.
        pageStr = pageStr.Replace("{$biao_ti}", huan_yuan_te_shu_fu_hao(jm3["wan_zhan_ming"].ToString()));
        pageStr = pageStr.Replace("{$gong_zuo_shi_jian}", huan_yuan_te_shu_fu_hao(jm3["gong_zuo_shi_jian"].ToString()));
        pageStr = pageStr.Replace("{$tong_ji_dai_ma}", huan_yuan_te_shu_fu_hao(jm3["tong_ji_dai_ma"].ToString()));
        string shuo_ming = "";
        // With an empty fu_wu_fan_wei, shuo_ming stays empty and both placeholders vanish from the
        // page. A non-empty value is wrapped in a di_nei_rong div with its label for
        // {$fu_wu_fan_wei} and inserted bare for {$shuo_ming}.
        if (jm3["fu_wu_fan_wei"].ToString() != "")
        {
            shuo_ming = "<div class=\"di_nei_rong\">服务范围：" + jm3["fu_wu_fan_wei"].ToString() + "</div>";
        }
        pageStr = pageStr.Replace("{$fu_wu_fan_wei}", shuo_ming);
        // This value, like the wrapped one above, goes in as read from the reader, without passing
        // through huan_yuan_te_shu_fu_hao.
        pageStr = pageStr.Replace("{$shuo_ming}", jm3["fu_wu_fan_wei"].ToString());
        // The reader is closed before the helper's Close, which closes this thread's current
        // connection; the next GetDataReader opens a new one.
        jm3.Close();
        jm3.Dispose();
        guang_li_yuan.OleDbHelper2.Close();
        //////////////////////////////////顶部导航开始
        strSql3 = "select id,xiang_mu_ming from [ding_bu_dao_hang]";
        jm3 = guang_li_yuan.OleDbHelper2.GetDataReader(strSql3);
        string tem1 = "";
        while (jm3.Read())
        {
            // Each item is followed by a ding_dao_hang2 div, the last one included, and links to
            // ../../dbdh plus the row id. With no rows the placeholder becomes empty.
            tem1 += "<div class=\"ding_dao_hang1\"><a href=\"../../dbdh" + jm3["id"].ToString() + "/\">" + jm3["xiang_mu_ming"].ToString() + "</a></div><div class=\"ding_dao_hang2\"></div>";
        }
        jm3.Close();
        jm3.Dispose();
        guang_li_yuan.OleDbHelper2.Close();
        pageStr = pageStr.Replace("{$ding_bu_dao_hang}", tem1);
        //////////////////////////////////顶部导航结束
        //////////////////////////////////认证栏开始
        strSql3 = "select id,xiang_mu_ming,tu_biao from [quan_wei_ren_zheng]";
        jm3 = guang_li_yuan.OleDbHelper2.GetDataReader(strSql3);
        tem1 = "";
        while (jm3.Read())
        {
            // Icons come from /tu_pian/ with the stored file name and are drawn at 34 by 34; the
            // links go to /qwrz plus the id.
            tem1 += "<div class=\"z_l_an_niu_xia\"><div class=\"z_l_a_n_x_zuo\"><img src=\"/tu_pian/" + jm3["tu_biao"].ToString() + "\" width=\"34\" height=\"34\" border=\"0\"></div><div class=\"z_l_a_n_x_yuo\"><a href=\"/qwrz" + jm3["id"].ToString() + "/\">" + jm3["xiang_mu_ming"].ToString() + "</a></div></div>";
        }
        jm3.Close();
        jm3.Dispose();
        guang_li_yuan.OleDbHelper2.Close();
        pageStr = pageStr.Replace("{$quan_wei_ren_zheng}", tem1);
        //////////////////////////////////认证栏结束
        //////////////////////////////////文字链接开始
        strSql3 = "select top 30 link_ming,link_url from [link] where lian_jie_lei_xing = 0";
        jm3 = guang_li_yuan.OleDbHelper2.GetDataReader(strSql3);
        // With no type-0 links this stays an empty di_nei_rong div, which the Replace after the
        // image links removes.
        tem1 = "<div class=\"di_nei_rong\">";
        string cic = "";                                //用来控制换行
        // icv counts the links read. Only the first link of the whole list, not the first of each
        // row, gets you_qing_link1 and the label text.
        int icv = 0;
        while (jm3.Read())
        {
            if (cic.Length > 60)                        //超过60个字符后换行
            {
                tem1 += "</div><div class=\"di_nei_rong\">";
                cic = "";
            }
            if (icv == 0)
            {
                tem1 += "<div class=\"you_qing_link1\">友情链接：";
            }
            else
            {
                tem1 += "<div class=\"you_qing_link\">";
            }
            // The length test runs before a name is added, so a row can pass 60 characters. For
            // example, names of 25, 25 and 15 characters bring cic to 65, and only the fourth link
            // starts a new di_nei_rong row.
            cic += jm3["link_ming"].ToString();
            tem1 += "<a href=\"" + jm3["link_url"].ToString() + "\" target=\"_blank\">" + jm3["link_ming"].ToString() + "</a></div>";
            icv++;
        }
        jm3.Close();
        jm3.Dispose();
        guang_li_yuan.OleDbHelper2.Close();
        tem1 += "</div>";
        pageStr = pageStr.Replace("{$wen_zi_link_hang}", tem1);
        //////////////////////////////////文字链接结束
        //////////////////////////////////图片链接开始
        strSql3 = "select link_ming,link_url,tu_pian_url from [link] where lian_jie_lei_xing = 1";
        jm3 = guang_li_yuan.OleDbHelper2.GetDataReader(strSql3);
        string tem5 = "<div class=\"di_nei_rong\">";
        icv = 0;
        while (jm3.Read())
        {
            // The query has no TOP, so this break limits the strip to nine images; the reader is
            // still closed after the loop.
            if (icv == 9)
            {
                break;
            }
            if (icv == 0)
            {
                tem5 += "<div class=\"you_qing_link1\">";
            }
            else
            {
                tem5 += "<div class=\"you_qing_link\">";
            }
            // Images are drawn at 88 by 31 with the link name as alt text.
            tem5 += "<a href=\"" + jm3["link_url"].ToString() + "\" target=\"_blank\"><img src=\"" + jm3["tu_pian_url"].ToString() + "\" width=\"88\" height=\"31\" border=\"0\" alt=\"" + jm3["link_ming"].ToString() + "\"></a></div>";
            icv++;
        }
        jm3.Close();
        jm3.Dispose();
        guang_li_yuan.OleDbHelper2.Close();
        tem5 += "</div>";
        pageStr = pageStr.Replace("{$tu_pian_link_hang}", tem5);
        // Runs after both link placeholders are filled and removes every exactly empty di_nei_rong
        // div, such as the one left when either link query returns no rows. It also matches any
        // such div written in the templates.
        pageStr = pageStr.Replace("<div class=\"di_nei_rong\"></div>", "");
        //////////////////////////////////图片链接结束
        //下写新闻
        strSql3 = "select top 7 id,biao_ti,nei_rong from [xin_wen] order by id desc";     //最新的7篇
        OleDbDataReader j;
        // Each article list comes from its own database through its own helper class and is closed
        // through that same helper. Ordering by id desc puts the highest id first.
        j = xin_wen.OleDbHelper.GetDataReader(strSql3);
        string tem3 = "";
        icv = 0;
        while (j.Read())
        {
            // Only the first, highest-id item uses classes ylpf_xiao_biao_ti1 and 2; the rest use
            // 3 and 4. Titles pass through ti_qu_zi_fu with 25.
            if (icv == 0)
            {
                tem3 += "<div class=\"ylpf_xiao_biao_ti0\"><div class=\"ylpf_xiao_biao_ti1\"><img border=\"0\" src=\"/tu_pian/arrow01.jpg\" width=\"11\" height=\"6\" border=\"0\"></div><div class=\"ylpf_xiao_biao_ti2\"><a href=\"/xin_wen/n" + j["id"].ToString() + "/\" target=\"_blank\">" + ti_qu_zi_fu(j["biao_ti"].ToString(), 25) + "</a></div></div>";
            }
            else
            {
                tem3 += "<div class=\"ylpf_xiao_biao_ti0\"><div class=\"ylpf_xiao_biao_ti3\"><img border=\"0\" src=\"/tu_pian/arrow01.jpg\" width=\"11\" height=\"6\" border=\"0\"></div><div class=\"ylpf_xiao_biao_ti4\"><a href=\"/xin_wen/n" + j["id"].ToString() + "/\" target=\"_blank\">" + ti_qu_zi_fu(j["biao_ti"].ToString(), 25) + "</a></div></div>";
            }
            icv++;
        }
        j.Close();
        j.Dispose();
        xin_wen.OleDbHelper.Close();
        pageStr = pageStr.Replace("{$xin_wen5_lie}", tem3);
        //下司法鉴定
        strSql3 = "select top 7 id,biao_ti,nei_rong from [si_fa_jian_ding] order by id desc";     //最新的7篇
        OleDbDataReader o;
        // Same layout as the news list, with links under /si_fa/.
        o = si_fa_jian_ding.OleDbHelper3.GetDataReader(strSql3);
        string temo = "";
        icv = 0;
        while (o.Read())
        {
            if (icv == 0)
            {
                temo += "<div class=\"ylpf_xiao_biao_ti0\"><div class=\"ylpf_xiao_biao_ti1\"><img border=\"0\" src=\"/tu_pian/arrow01.jpg\" width=\"11\" height=\"6\" border=\"0\"></div><div class=\"ylpf_xiao_biao_ti2\"><a href=\"/si_fa/n" + o["id"].ToString() + "/\" target=\"_blank\">" + ti_qu_zi_fu(o["biao_ti"].ToString(), 25) + "</a></div></div>";
            }
            else
            {
                temo += "<div class=\"ylpf_xiao_biao_ti0\"><div class=\"ylpf_xiao_biao_ti3\"><img border=\"0\" src=\"/tu_pian/arrow01.jpg\" width=\"11\" height=\"6\" border=\"0\"></div><div class=\"ylpf_xiao_biao_ti4\"><a href=\"/si_fa/n" + o["id"].ToString() + "/\" target=\"_blank\">" + ti_qu_zi_fu(o["biao_ti"].ToString(), 25) + "</a></div></div>";
            }
            icv++;
        }
        o.Close();
        o.Dispose();
        si_fa_jian_ding.OleDbHelper3.Close();
        pageStr = pageStr.Replace("{$si_fa5_lie}", temo);
        //下个人动态
        strSql3 = "select top 7 id,biao_ti,nei_rong from [ge_ren_jian_ding] order by id desc";     //最新的7篇
        OleDbDataReader p;
        // Same layout again, read through OleDbHelper4 and linked under /ge_ren/.
        p = ge_ren_jian_ding.OleDbHelper4.GetDataReader(strSql3);
        string temp = "";
        icv = 0;
        while (p.Read())
        {
            if (icv == 0)
            {
                temp += "<div class=\"ylpf_xiao_biao_ti0\"><div class=\"ylpf_xiao_biao_ti1\"><img border=\"0\" src=\"/tu_pian/arrow01.jpg\" width=\"11\" height=\"6\" border=\"0\"></div><div class=\"ylpf_xiao_biao_ti2\"><a href=\"/ge_ren/n" + p["id"].ToString() + "/\" target=\"_blank\">" + ti_qu_zi_fu(p["biao_ti"].ToString(), 25) + "</a></div></div>";
            }
            else
            {
                temp += "<div class=\"ylpf_xiao_biao_ti0\"><div class=\"ylpf_xiao_biao_ti3\"><img border=\"0\" src=\"/tu_pian/arrow01.jpg\" width=\"11\" height=\"6\" border=\"0\"></div><div class=\"ylpf_xiao_biao_ti4\"><a href=\"/ge_ren/n" + p["id"].ToString() + "/\" target=\"_blank\">" + ti_qu_zi_fu(p["biao_ti"].ToString(), 25) + "</a></div></div>";
            }
            icv++;
        }
        p.Close();
        p.Dispose();
        ge_ren_jian_ding.OleDbHelper4.Close();
        pageStr = pageStr.Replace("{$ge_ren5_lie}", temp);
        //下胎儿动态
        strSql3 = "select top 7 id,biao_ti,nei_rong from [tai_er_jian_ding] order by id desc";     //最新的7篇
        OleDbDataReader q;
        // The last list, read through OleDbHelper5 and linked under /tai_er/.
        q = tai_er_jian_ding.OleDbHelper5.GetDataReader(strSql3);
        string teq = "";
        icv = 0;
        while (q.Read())
        {
            if (icv == 0)
            {
                teq += "<div class=\"ylpf_xiao_biao_ti0\"><div class=\"ylpf_xiao_biao_ti1\"><img border=\"0\" src=\"/tu_pian/arrow01.jpg\" width=\"11\" height=\"6\" border=\"0\"></div><div class=\"ylpf_xiao_biao_ti2\"><a href=\"/tai_er/n" + q["id"].ToString() + "/\" target=\"_blank\">" + ti_qu_zi_fu(q["biao_ti"].ToString(), 25) + "</a></div></div>";
            }
            else
            {
                teq += "<div class=\"ylpf_xiao_biao_ti0\"><div class=\"ylpf_xiao_biao_ti3\"><img border=\"0\" src=\"/tu_pian/arrow01.jpg\" width=\"11\" height=\"6\" border=\"0\"></div><div class=\"ylpf_xiao_biao_ti4\"><a href=\"/tai_er/n" + q["id"].ToString() + "/\" target=\"_blank\">" + ti_qu_zi_fu(q["biao_ti"].ToString(), 25) + "</a></div></div>";
            }
            icv++;
        }
        q.Close();
        q.Dispose();
        tai_er_jian_ding.OleDbHelper5.Close();
        pageStr = pageStr.Replace("{$tai_er5_lie}", teq);
        // Appended after every Replace, so text returned by fang_dao_ban is never searched for
        // placeholders.
        pageStr += fang_dao_ban("no");
        // An empty folder argument and the name Default.html go to FileOper. The method has no try
        // block, so a failure here or in any query above propagates to the caller.
        fo.writeOneFile("", "Default.html", pageStr);
        // Callers get "ok" rather than the page, and the field no longer holds the page text.
        pageStr = "ok";
        return pageStr;
    }
}
