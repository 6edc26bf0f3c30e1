/*
 * Serves an online message page that either stores a submitted message or renders the message form
 * inside the site template. When the query asks for submission, the code checks the captcha kept
 * in session, checks the e-mail, inserts the message and returns only a script alert plus a
 * redirect. Otherwise it joins header, article and footer templates, puts the form in the article
 * slot, and fills placeholders from the site settings row, the top navigation table and the
 * certification table. The pageStr field carries the page through these steps.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class liu_yan2 : PublicClass , System.Web.SessionState.IRequiresSessionState
{
    public string fan_hui_liu_yan()
    {
        string sql = "";


        // Only the exact value "ti_jiao_liu_yan" takes the submit branch; any other value, or
        // none, renders the form.
        string xing_wei = Request.QueryString["xing_wei"]; //行为
        if (xing_wei == "ti_jiao_liu_yan")
        {
            string yan_zheng_ma = Request.Form["yan_zheng_ma"];
            // A missing field gets a placeholder string, so the comparison below always compares
            // two strings.
            if (yan_zheng_ma == null) { yan_zheng_ma = "无"; }

            // A null session value means no code is pending in this session, for example after a
            // successful submission removed it.
            if (Session["yan_zheng_ma"] == null)
            {
                Response.Write("<script> alert('请输入验证码'); </script>");
                return fan_hui_lai_yuan();
            }

            // The match is exact and case-sensitive.
            if (yan_zheng_ma != Session["yan_zheng_ma"].ToString())
            {
                Response.Write("<script> alert('验证码错误'); </script>");
                return fan_hui_lai_yuan();
            }
            // A code that matched is used up, so the next message needs a new one.
            Session.Remove("yan_zheng_ma");



            string xing_ming = Request.Form["xing_ming"];
            string you_xiang = Request.Form["you_xiang"];
            string di_zhi = Request.Form["di_zhi"];
            string dian_hua = Request.Form["dian_hua"];
            string nei_rong = Request.Form["nei_rong"];

            // A non-empty result from zz_email counts as a rejection.
            if (zz_email(you_xiang) != "")
            {
                Response.Write("<script> alert('电子邮箱 填写错误'); </script>");
                return fan_hui_lai_yuan();
            }

            // The date is stored as text, with Year, Month and Day unpadded, so the fifth day of
            // the third month ends in "3月5日".
            System.DateTime time1 = System.DateTime.Now;
            //写入到数据库

            sql = "insert into [liu_yan](xing_ming,you_xiang,di_zhi,dian_hua,nei_rong,fa_bu_shi_jian) " +
                                  "values('" + zhuan_yi(xing_ming) + "','" + zhuan_yi(you_xiang) + "','" + zhuan_yi(di_zhi) + "','" + zhuan_yi(dian_hua) + "','" + zhuan_yi(nei_rong) + "','" +
                                  time1.Year + "年" + time1.Month + "月" + time1.Day + "日')";
            // The insert goes through liu_yan.OleDbHelper6, while every read below uses
            // guang_li_yuan.OleDbHelper2.
            liu_yan.OleDbHelper6.ExecuteCmd(sql);




            // Each exit of the submit branch returns the redirect markup instead of the page, so
            // the alert shows before the browser leaves.
            Response.Write("<script> alert('留言成功请等待 我方查阅'); </script>");
            return fan_hui_lai_yuan();

        }

    //原有数据生成

        pageStr = fo.readOneFile("\\mo_ban\\", "tou.html");
        pageStr = pageStr + fo.readOneFile("\\mo_ban\\wen_zhang\\", "wen_zhang.html");
        pageStr = pageStr + fo.readOneFile("\\mo_ban\\", "wei.html");

        // The form is inserted before the later Replace calls, so placeholders inside liu_yan.html
        // are filled along with the template's own.
        pageStr = pageStr.Replace("{$wen_zhang_nei_rong}", fo.readOneFile("", "liu_yan.html"));



        //推出公司的各种信息
        sql = "select gong_si_qu_yu,lian_xi_ren,di_zhi,dian_hua1,dian_hua2,dian_hua3,you_xiang,bie_an,wan_zhan_ming,gong_zuo_shi_jian,tong_ji_dai_ma,fu_wu_fan_wei from [guang_li_yuan] where id = 1";

        System.Data.OleDb.OleDbDataReader DataReaderObj = guang_li_yuan.OleDbHelper2.GetDataReader(sql);
        // The result of Read is not checked, so the column reads below need the row with id 1 to
        // exist.
        DataReaderObj.Read();

        pageStr = pageStr.Replace("{$gong_si_qu_yu}", (huan_yuan_te_shu_fu_hao(DataReaderObj["gong_si_qu_yu"].ToString())));
        pageStr = pageStr.Replace("{$lian_xi_ren}", huan_yuan_te_shu_fu_hao(DataReaderObj["lian_xi_ren"].ToString()));
        pageStr = pageStr.Replace("{$di_zhi}", huan_yuan_te_shu_fu_hao(DataReaderObj["di_zhi"].ToString()));
        pageStr = pageStr.Replace("{$dian_hua1}", huan_yuan_te_shu_fu_hao(DataReaderObj["dian_hua1"].ToString()));
        // The " - " separator is added even when the phone field is empty.
        pageStr = pageStr.Replace("{$dian_hua2}", " - " + huan_yuan_te_shu_fu_hao(DataReaderObj["dian_hua2"].ToString()));
        pageStr = pageStr.Replace("{$dian_hua3}", " - " + huan_yuan_te_shu_fu_hao(DataReaderObj["dian_hua3"].ToString()));
        pageStr = pageStr.Replace("{$you_xiang}", huan_yuan_te_shu_fu_hao(DataReaderObj["you_xiang"].ToString()));
        string bie_an = huan_yuan_te_shu_fu_hao(DataReaderObj["bie_an"].ToString());
        pageStr = pageStr.Replace("{$bie_an}", bie_an);
        pageStr = pageStr.Replace("{$wan_zhan_ming}", huan_yuan_te_shu_fu_hao(DataReaderObj["wan_zhan_ming"].ToString())); //标题添加公司名称 title
        // The site name fills both the name placeholder and the title.
        pageStr = pageStr.Replace("{$biao_ti}", huan_yuan_te_shu_fu_hao(DataReaderObj["wan_zhan_ming"].ToString()));
        pageStr = pageStr.Replace("{$gong_zuo_shi_jian}", huan_yuan_te_shu_fu_hao(DataReaderObj["gong_zuo_shi_jian"].ToString()));
        pageStr = pageStr.Replace("{$tong_ji_dai_ma}", huan_yuan_te_shu_fu_hao(DataReaderObj["tong_ji_dai_ma"].ToString()));

        string fu_wu_fan_wei = ""; //服务范围
        // The label and div are produced only for a non-empty value, so an empty value leaves no
        // trace in the page.
        if (DataReaderObj["fu_wu_fan_wei"].ToString() != "")
        {
            fu_wu_fan_wei = "<div class=\"di_nei_rong\">服务范围：" + DataReaderObj["fu_wu_fan_wei"].ToString() + "</div>";
        }
        pageStr = pageStr.Replace("{$fu_wu_fan_wei}", fu_wu_fan_wei);

        // This placeholder gets the raw column value, not passed through huan_yuan_te_shu_fu_hao.
        pageStr = pageStr.Replace("{$shuo_ming}", DataReaderObj["fu_wu_fan_wei"].ToString());


        DataReaderObj.Close();
        DataReaderObj.Dispose();
        // Each reader and the helper are closed before the next query opens a reader on the same
        // helper.
        guang_li_yuan.OleDbHelper2.Close();




        //推出当前所有的顶部导航
        sql = "select id,xiang_mu_ming from [ding_bu_dao_hang]";
        System.Data.OleDb.OleDbDataReader DataReaderObj2 = guang_li_yuan.OleDbHelper2.GetDataReader(sql);
        string ding_dao_hang1 = "";
        while (DataReaderObj2.Read())
        {
            // Each item links to "dbdh" plus its id, so id 7 gives "../../dbdh7/".
            ding_dao_hang1 += "<div class=\"ding_dao_hang1\"><a href=\"../../dbdh" + DataReaderObj2["id"].ToString() + "/\">"
                              + DataReaderObj2["xiang_mu_ming"].ToString() + "</a></div>"
                              + "<div class=\"ding_dao_hang2\"></div>";
        }
        DataReaderObj2.Close();
        DataReaderObj2.Dispose();
        guang_li_yuan.OleDbHelper2.Close();
        pageStr = pageStr.Replace("{$ding_bu_dao_hang}", ding_dao_hang1);



        //推出当前所有的权威认证
        sql = "select id,xiang_mu_ming,tu_biao from [quan_wei_ren_zheng]";
        System.Data.OleDb.OleDbDataReader DataReaderObj3 = guang_li_yuan.OleDbHelper2.GetDataReader(sql);
        string quan_wei_ren_zheng = "";
        while (DataReaderObj3.Read())
        {
            // Icons come from /tu_pian/ at 34×34, and each link is "/qwrz" plus the id.
            quan_wei_ren_zheng += "<div class=\"z_l_an_niu_xia\"><div class=\"z_l_a_n_x_zuo\"><img src=\"/tu_pian/"
                                  + DataReaderObj3["tu_biao"].ToString()
                                  + "\" width=\"34\" height=\"34\" border=\"0\"></div><div class=\"z_l_a_n_x_yuo\"><a href=\"/qwrz"
                                  + DataReaderObj3["id"].ToString() + "/\">"
                                  + DataReaderObj3["xiang_mu_ming"].ToString() + "</a></div></div>";
        }
        DataReaderObj3.Close();
        DataReaderObj3.Dispose();
        guang_li_yuan.OleDbHelper2.Close();
        pageStr = pageStr.Replace("{$quan_wei_ren_zheng}", quan_wei_ren_zheng);



        this.pageStr = this.pageStr.Replace("{$wen_zhang_biao_ti}", "在线留言");

        this.pageStr = pageStr.Replace("{$dang_qian_wei_zhi}", "您所处的位置：<a href=\"../../\" >首页</a> → 在线留言" );

        this.pageStr = pageStr.Replace("{$wen_zi_link_hang}", "");
        this.pageStr = pageStr.Replace("{$tu_pian_link_hang}", "");
        // The output of fang_dao_ban("no") is appended after the finished template.
        this.pageStr = this.pageStr + this.fang_dao_ban("no");


        return pageStr;



    }

    private string fan_hui_lai_yuan()
    {
        // Refresh with zero delay sends the browser back to where the form was posted from, or to
        // this page when the request carries no Referer header.
        return "<meta http-equiv=refresh content=\"0;URL=" + HttpUtility.HtmlAttributeEncode(lai_yuan(Request.Path)) + "\">";
    }

    /// <summary>
    /// Doubles single quotes so a value can sit inside a quoted SQL literal: O'Neil becomes
    /// O''Neil. Null passes through, and concatenating it yields an empty literal.
    /// </summary>
    private static string zhuan_yi(string zhi)
    {
        if (zhi == null) { return null; }
        return zhi.Replace("'", "''");
    }

    private DRADERO.Common.FileOper fo = new DRADERO.Common.FileOper();
    /// <summary>
    /// Built up by fan_hui_liu_yan and returned as the rendered page.
    /// </summary>
    private string pageStr = string.Empty; //返回页面的字符串


}
