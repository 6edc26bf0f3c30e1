/*
 * Shows and saves the site's basic settings on an admin page, returning the page body as a string.
 * With no xing_wei query value it loads an HTML template, reads the single guang_li_yuan row with
 * id 1, and fills each {$...} placeholder with the stored value. With xing_wei=xiu_gai it writes
 * the posted form fields back to that same row and returns a tag that reloads the page. Both paths
 * first require the back-end login state.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DRADERO.Common;
using guang_li_yuan;

public partial class admin_wang_zhan_she_zhi : PublicClass
{
    private FileOper fo = new FileOper();
    /// <summary>
    /// Holds the result. It stays empty for any xing_wei value other than "" or "xiu_gai", so those
    /// requests return an empty string.
    /// </summary>
    private string pageStr = string.Empty;

    public string wang_zhan_she_zhi()
    {
        if (deng_lu_zhuang_tai("hou_tai") != "已登陆")//如果没有登录，就返回到登录页面
        {
            // Redirect(string) ends the response, so nothing below runs for a visitor who is not
            // logged in.
            Response.Redirect("deng_lu.aspx");
        }

        string xing_wei = Request.QueryString["xing_wei"];
        // Treating a missing value as "" sends plain visits to the display case.
        if (xing_wei == null) { xing_wei = ""; }

        string sql = "";

        // Form values are read for both cases. The display case overwrites them from the database,
        // while the update case writes them as posted.
        string wan_zhan_ming = Request.Form["wan_zhan_ming"];
        string gong_si_qu_yu = Request.Form["gong_si_qu_yu"];
        string lian_xi_ren = Request.Form["lian_xi_ren"];
        string di_zhi = Request.Form["di_zhi"];
        string dian_hua1 = Request.Form["dian_hua1"];
        string dian_hua2 = Request.Form["dian_hua2"];
        string dian_hua3 = Request.Form["dian_hua3"];
        string you_xiang = Request.Form["you_xiang"];
        string bie_an = Request.Form["bie_an"];
        string gong_zuo_shi_jian = Request.Form["gong_zuo_shi_jian"];
        string tong_ji_dai_ma = Request.Form["tong_ji_dai_ma"];
        string fu_wu_fan_wei = Request.Form["fu_wu_fan_wei"];

        switch (xing_wei)
        {
            case "":
                pageStr = fo.readOneFile("\\admin\\", "wang_zhan_she_zhi.html");
                // Every read and write in this page targets the fixed row id = 1.
                sql = "select gong_si_qu_yu,lian_xi_ren,di_zhi,dian_hua1,dian_hua2,dian_hua3,you_xiang,bie_an,wan_zhan_ming,gong_zuo_shi_jian,tong_ji_dai_ma,fu_wu_fan_wei from [guang_li_yuan] where id = 1";
                System.Data.OleDb.OleDbDataReader objreader = OleDbHelper2.GetDataReader(sql);

                objreader.Read();
                wan_zhan_ming = huan_yuan_te_shu_fu_hao(objreader["wan_zhan_ming"].ToString());
                gong_si_qu_yu = huan_yuan_te_shu_fu_hao(objreader["gong_si_qu_yu"].ToString());
                lian_xi_ren = huan_yuan_te_shu_fu_hao(objreader["lian_xi_ren"].ToString());
                di_zhi = huan_yuan_te_shu_fu_hao(objreader["di_zhi"].ToString());
                dian_hua1 = huan_yuan_te_shu_fu_hao(objreader["dian_hua1"].ToString());
                dian_hua2 = huan_yuan_te_shu_fu_hao(objreader["dian_hua2"].ToString());
                dian_hua3 = huan_yuan_te_shu_fu_hao(objreader["dian_hua3"].ToString());
                you_xiang = huan_yuan_te_shu_fu_hao(objreader["you_xiang"].ToString());
                bie_an = huan_yuan_te_shu_fu_hao(objreader["bie_an"].ToString());
                gong_zuo_shi_jian = huan_yuan_te_shu_fu_hao(objreader["gong_zuo_shi_jian"].ToString());
                // The tong_ji_dai_ma value is inserted into the page as stored, without the
                // huan_yuan_te_shu_fu_hao call applied to the other fields.
                tong_ji_dai_ma = objreader["tong_ji_dai_ma"].ToString();
                fu_wu_fan_wei = huan_yuan_te_shu_fu_hao(objreader["fu_wu_fan_wei"].ToString());
                // The reader and connection are closed before the template work, which needs only
                // the local strings.
                objreader.Close();
                objreader.Dispose();
                OleDbHelper2.Close();

                // Replace swaps every occurrence of the placeholder, and an empty value simply
                // removes it.
                pageStr = pageStr.Replace("{$wan_zhan_ming}", wan_zhan_ming);
                pageStr = pageStr.Replace("{$gong_si_qu_yu}", gong_si_qu_yu);
                pageStr = pageStr.Replace("{$lian_xi_ren}", lian_xi_ren);
                pageStr = pageStr.Replace("{$di_zhi}", di_zhi);
                pageStr = pageStr.Replace("{$dian_hua1}", dian_hua1);
                pageStr = pageStr.Replace("{$dian_hua2}", dian_hua2);
                pageStr = pageStr.Replace("{$dian_hua3}", dian_hua3);
                pageStr = pageStr.Replace("{$you_xiang}", you_xiang);
                pageStr = pageStr.Replace("{$bie_an}", bie_an);
                pageStr = pageStr.Replace("{$gong_zuo_shi_jian}", gong_zuo_shi_jian);
                pageStr = pageStr.Replace("{$tong_ji_dai_ma}", tong_ji_dai_ma);
                pageStr = pageStr.Replace("{$fu_wu_fan_wei}", fu_wu_fan_wei);
                break;
            case "xiu_gai":
                // A field missing from the post arrives as null. Concatenating null yields an
                // empty string, so that column is set to ''.
                sql = "update guang_li_yuan set " +
                    "gong_si_qu_yu = '" + sql_zhuan_yi(gong_si_qu_yu) + "'," +
                    "lian_xi_ren = '" + sql_zhuan_yi(lian_xi_ren) + "'," +
                    "di_zhi = '" + sql_zhuan_yi(di_zhi) + "'," +
                    "dian_hua1 = '" + sql_zhuan_yi(dian_hua1) + "'," +
                    "dian_hua2 = '" + sql_zhuan_yi(dian_hua2) + "'," +
                    "dian_hua3 = '" + sql_zhuan_yi(dian_hua3) + "'," +
                    "you_xiang = '" + sql_zhuan_yi(you_xiang) + "'," +
                    "bie_an = '" + sql_zhuan_yi(bie_an) + "'," +
                    "wan_zhan_ming = '" + sql_zhuan_yi(wan_zhan_ming) + "'," +
                    "gong_zuo_shi_jian = '" + sql_zhuan_yi(gong_zuo_shi_jian) + "'," +
                    "tong_ji_dai_ma = '" + sql_zhuan_yi(tong_ji_dai_ma) + "'," +
                    "fu_wu_fan_wei = '" + sql_zhuan_yi(fu_wu_fan_wei) + "' where id = 1";
                OleDbHelper2.ExecuteCmd(sql);
                OleDbHelper2.Close();
                Response.Write("<script> alert('网站基本资料修改成功 '); </script>");
                // Because this string replaces the template, the form is not rendered on the save
                // response.
                pageStr = "<meta http-equiv=refresh content='0;URL=wang_zhan_she_zhi.aspx'>";  //提示之后回到设置页（Redirect 会清掉提示）
                break;
        }

        return pageStr;
    }

    //转义SQL字符串中的单引号
    private static string sql_zhuan_yi(string zhi)
    {
        // Doubling each single quote keeps a value inside its SQL string literal, e.g. O'Neil
        // becomes O''Neil. A null is returned unchanged.
        return zhi == null ? null : zhi.Replace("'", "''");
    }
}
