using System;
using System.Data;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb; //申明数据库类   CMD.ExecuteNonquery执行数据库
using System.Text.RegularExpressions;
using DRADERO.Common;
using ge_ren_jian_ding;
using guang_li_yuan;

public partial class admin_ge_ren_jian_ding : PublicClass
{
    private FileOper fo = new FileOper();
    private string pageStr = String.Empty;

    //替换页面中指定元素方法
    public string ge_ren_jian_ding()
    {
        //判断后台状态-------------------
        if (base.deng_lu_zhuang_tai("hou_tai") != "已登陆")
        {
            // Response.Redirect ends the response here by default, so nothing below runs for
            // visitors who are not logged in.
            Response.Redirect("deng_lu.aspx");
        }

        //读取页面
        pageStr = fo.readOneFile(@"\admin\", "ge_ren_jian_ding.html");

        //各种定义
        string xin_xi;
        // Empty filter string, so the list query below has no WHERE clause and lists every
        // article.
        string shi_yong_q_xing_wei = ""; //用QueryString不是Form，传到文章会报错
        string sa = "";
        string sql = "";
        string r_s = "";

        xin_xi = Request.QueryString["xing_wei"];
        if (xin_xi == null)
        {
            xin_xi = "";
        }

        // Only an integer id, or null or empty, reaches the SQL built below; see zheng_shu_id.
        string id = zheng_shu_id(Request.QueryString["xin_xi_id"]);
        string biao_ti = Request.Form["biao_ti"];
        string nei_rong = Request.Form["Content"];

        //判断行为
        switch (xin_xi)
        {
            //列表信息
            case "":
                {
                    // The list case fills {$xin_xi_lie_biao}; the other templates leave that
                    // placeholder out, so the shared replace at the end has no effect for them.
                    sa = fo.readOneFile(@"\admin\ge_ren_jian_ding\", "mo_ren.html");
                    r_s = xin_xi_lie_biao_fen_ye(shi_yong_q_xing_wei, "?ye={$di_ji_ye}");
                    break;
                }

            //添加页面呈现
            case "tian_jia_ge_ren_jian_ding":
                {
                    sa = fo.readOneFile(@"\admin\ge_ren_jian_ding\", "tian_jia_ge_ren_jian_ding.html");
                    break;
                }

            //信息呈现
            case "guang_li_xin_xi":
                {
                    sa = fo.readOneFile(@"\admin\ge_ren_jian_ding\", "guang_li_xin_xi.html");
                    sa = sa.Replace("{$xin_xi_id}", id);

                    sql = "select id,biao_ti,nei_rong,fa_bu_shi_jian from [ge_ren_jian_ding] where id = " + id;
                    OleDbDataReader reader = OleDbHelper4.GetDataReader(sql);
                    reader.Read();
                    sa = sa.Replace("{$biao_ti}", reader["biao_ti"].ToString());
                    sa = sa.Replace("{$nei_rong}", huan_yuan_te_shu_fu_hao(reader["nei_rong"].ToString()));
                      
                    sa = sa.Replace("{$fa_bu_shi_jian}", reader["fa_bu_shi_jian"].ToString());
                    reader.Close();
                    reader.Dispose();
                    OleDbHelper4.Close();

                    break;
                }

            //删除信息
            case "shang_chu_xin_xi":
                {
                    if (!ling_pai_dui()) { break; }  //删除链接要带本会话的令牌
                    sql = "delete from ge_ren_jian_ding where id = " + id;
                    OleDbHelper4.ExecuteCmd(sql);
                    OleDbHelper4.Close();

                    // The non-verbatim string "ge_ren\\n" gives ge_ren\n, so id 42 maps to
                    // ge_ren\n42\, the same folder jin_tai_sheng_cheng writes with @"\n".
                    string mu_lu = "ge_ren\\n" + id + "\\";
                    string to_path = Server.MapPath("~") + @"\" + mu_lu;
                    if (Directory.Exists(to_path)) //判断文件夹是否存在
                    {
                        // Directory.Delete without recursion needs an empty folder, so the
                        // generated page is deleted first.
                        File.Delete(to_path + "Default.html"); //删除文件夹中的文件
                        Directory.Delete(to_path);  //删除文件夹

                    }

                    Response.Redirect("Default.aspx");
                    break;
                }

            //提交信息
            case "ti_jiao_ge_ren_jian_ding":
                {
                    DateTime dt_now = DateTime.Now;
                    sql = "insert into [ge_ren_jian_ding](biao_ti,nei_rong,fa_bu_shi_jian) values('"
                    + zhuan_yi_dan_yin_hao(biao_ti) + "','" +
                    zhuan_yi_dan_yin_hao(nei_rong) + "','" +
                    dt_now.Year + "年" +
                    dt_now.Month + "月" +
                    dt_now.Day + "日')";

                    OleDbHelper4.ExecuteCmd(sql);

                    // Takes the highest id as the row just inserted, so that its id names the
                    // folder of the static page.
                    sql = "select top 1 id,biao_ti,nei_rong,fa_bu_shi_jian from ge_ren_jian_ding order by id desc";
                    OleDbDataReader reader = OleDbHelper4.GetDataReader(sql);
                    reader.Read();
                    jin_tai_sheng_cheng(
                        reader["id"].ToString(),
                        reader["biao_ti"].ToString(),
                        reader["nei_rong"].ToString(),
                        "ge_ren");
                    reader.Close();
                    reader.Dispose();
                    OleDbHelper4.Close();

                    Response.Redirect("ge_ren_jian_ding.aspx");
                    break;
                }

            //修改信息
            case "xiu_gai":
                {
                    sql = "update ge_ren_jian_ding set biao_ti = '" + zhuan_yi_dan_yin_hao(biao_ti) + "',nei_rong = '" + zhuan_yi_dan_yin_hao(nei_rong) + "' where id = " + id;
                    OleDbHelper4.ExecuteCmd(sql);
                    OleDbHelper4.Close();

                    // Regenerates the page from the posted title and content rather than
                    // re-reading the row.
                    jin_tai_sheng_cheng(id, biao_ti, nei_rong, "ge_ren");

                    // The edit form opens in a new window; this alert and the onload timer close
                    // it after saving.
                    Response.Write("<script> alert('个人鉴定文章修改成功 '); </script>");
                    Response.Write("<body onload=\"setTimeout('self.close();',100)\">");

                    break;
                }

            //通过审核提示
            case "tong_guo_shen_he":
                {
                    Response.Write("<body onload=\"setTimeout('self.close();',100)\">");
                    break;
                }
            default:
                break;
        }

        // Runs for every action; templates without the placeholder are unchanged.
        sa = sa.Replace("{$xin_xi_lie_biao}", r_s);
        pageStr = pageStr.Replace("{$xin_xi_guang_li}", sa);


        return pageStr;

    } //公用代码 的结束行


    //只保留整数编号
    private string zheng_shu_id(string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            return id;
        }
        int n;
        if (int.TryParse(id, out n))
        {
            return n.ToString();
        }
        return "";
    }

    //转义单引号
    private string zhuan_yi_dan_yin_hao(string s)
    {
        if (s == null)
        {
            return null;
        }
        return s.Replace("'", "''");
    }


    //信息列表
    public string xin_xi_lie_biao_fen_ye(string cha_xun_tiao_jian, string fen_ye_url)
    {
        string s = "";
        string r_s = "";
        r_s = Request.QueryString["ye"];

        // fy2 keeps the requested page number as given (0 when absent); it is what the pager
        // receives, while fy defaults to 1.
        int fy2 = (r_s == "") ? 0 : Convert.ToInt32(r_s);
        if (r_s == "" || r_s == null || r_s == "0")
        {
            r_s = "1";

        }
        int fy = Convert.ToInt32(r_s);

        int count = 15;
        // Page 3 gives first = 30, and rows 30 to 44 are shown.
        int first = (fy - 1) * count;

        // At most 666 rows are loaded, so the list and pager never go past that many articles.
        string sql = "select top 666 id,biao_ti,nei_rong,fa_bu_shi_jian from ge_ren_jian_ding " + cha_xun_tiao_jian + " order by id desc";
        DataTable dt = OleDbHelper4.GetDataSet(sql).Tables[0];
        int rows = dt.Rows.Count;
        int last;
        // The last page is clipped to the row count; a page past the end leaves the loop empty and
        // shows only the header.
        if (first + count > dt.Rows.Count)
        {
            last = dt.Rows.Count;
        }
        else
        {
            last = first + count;
        }

        s += "<div class=\"hou_tai_yong_hu_tao\"><div class=\"h_t_y_h_lie\">标题</div><div class=\"h_t_y_h_lie2\">发布时间</div><div class=\"h_t_y_h_lie3\"> - - </div><div class=\"h_t_y_h_lie4\"> - - </div></div>";
        for (int i = first; i < last; i++)
        {
            s += "<div class=\"hou_tai_yong_hu_tao\"><div class=\"h_t_y_h_lie\"><a href=../../ge_ren/n" + dt.Rows[i]["id"].ToString() + "/ target=_blank>" + dt.Rows[i]["biao_ti"].ToString() + "</a></div><div class=\"h_t_y_h_lie2\">" + dt.Rows[i]["fa_bu_shi_jian"].ToString() + "</div>";
            s += "<div class=\"h_t_y_h_lie3\"><a href=\"javascript:shang_chu('ge_ren_jian_ding.aspx?xing_wei=shang_chu_xin_xi&xin_xi_id=" + dt.Rows[i]["id"].ToString() + "&ling_pai=" + ling_pai() + "');\" target=_top> 删除 </a></div>";
            s += "<div class=\"h_t_y_h_lie4\"><a href=\"ge_ren_jian_ding.aspx?xing_wei=guang_li_xin_xi&xin_xi_id=" + dt.Rows[i]["id"].ToString() + "\" target=\"_blank\"> 修改 </a></div></div>";

        }
        // The pager is shown only when the rows do not fit on one page.
        if (rows > count)
        {
            s += "<div class=\"fen_ye\">";
            s += fen_ye_lan(fy2, count, rows, fen_ye_url);
            s += "</div>";
        }
        dt.Dispose();
        OleDbHelper4.Close();

        return s;

    }


    public void jin_tai_sheng_cheng(string xin_xi_id, string biao_ti, string nei_rong, string mu_lu)
    {
        //组合页面
        string pageStr = fo.readOneFile(@"\mo_ban\", "tou.html");   //静态页用自己的字符串，不动后台页面的 pageStr
        pageStr += fo.readOneFile(@"\mo_ban\wen_zhang\", "wen_zhang.html");
        pageStr += fo.readOneFile(@"\mo_ban\", "wei.html");

        //取出说明文字
        string shuo_ming = huan_yuan_te_shu_fu_hao(nei_rong);

        string d;


        //首先去除html代码
        string[] strTemp = System.Text.RegularExpressions.Regex.Split(shuo_ming, ">", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        shuo_ming = "";
        for (int i = 0; i < strTemp.Length; i++)
        {
            // The marker is used only as a literal split separator, so "<" is not read as a regex
            // token.
            d = strTemp[i].Replace("<", "f4ytjsi6kols5u5"); //防止<的键盘符号与html标签发生冲突
            shuo_ming += System.Text.RegularExpressions.Regex.Split(d, "f4ytjsi6kols5u5", System.Text.RegularExpressions.RegexOptions.IgnoreCase)[0];

        }
        //清除{$
        strTemp = System.Text.RegularExpressions.Regex.Split(shuo_ming, "}", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        shuo_ming = "";
        for (int i = 0; i < strTemp.Length; i++)
        {
            d = strTemp[i].Replace("{", "f4ytjsi6kols5u5"); //防止{的键盘符号与html标签发生冲突
            shuo_ming += System.Text.RegularExpressions.Regex.Split(d, "f4ytjsi6kols5u5", System.Text.RegularExpressions.RegexOptions.IgnoreCase)[0];
            // Non-breaking space entities left by the editor are dropped from the summary.
            shuo_ming = shuo_ming.Replace("&nbsp;", "");
        }
        // The summary passed on is cut to a length of 100.
        pageStr = pageStr.Replace("{$shuo_ming}", base.ti_qu_zi_fu(shuo_ming,100));

        //读取“广里园”信息并替换TO页面
        string sql = "select gong_si_qu_yu,lian_xi_ren,di_zhi,dian_hua1,dian_hua2,dian_hua3,you_xiang,bie_an,wan_zhan_ming,gong_zuo_shi_jian,tong_ji_dai_ma,fu_wu_fan_wei from [guang_li_yuan] where id = 1";
        OleDbDataReader reader = OleDbHelper2.GetDataReader(sql);
        reader.Read();

        string gong_si_qu_yu = base.huan_yuan_te_shu_fu_hao(reader["gong_si_qu_yu"].ToString());
        pageStr = pageStr.Replace("{$gong_si_qu_yu}", gong_si_qu_yu);
        pageStr = pageStr.Replace("{$lian_xi_ren}", base.huan_yuan_te_shu_fu_hao(reader["lian_xi_ren"].ToString()));
        pageStr = pageStr.Replace("{$di_zhi}", base.huan_yuan_te_shu_fu_hao(reader["di_zhi"].ToString()));
        pageStr = pageStr.Replace("{$dian_hua1}", base.huan_yuan_te_shu_fu_hao(reader["dian_hua1"].ToString()));
        // The " - " separator is added even when the second or third phone number is empty.
        pageStr = pageStr.Replace("{$dian_hua2}", " - " + base.huan_yuan_te_shu_fu_hao(reader["dian_hua2"].ToString()));
        pageStr = pageStr.Replace("{$dian_hua3}", " - " + base.huan_yuan_te_shu_fu_hao(reader["dian_hua3"].ToString()));
        pageStr = pageStr.Replace("{$you_xiang}", base.huan_yuan_te_shu_fu_hao(reader["you_xiang"].ToString()));
        pageStr = pageStr.Replace("{$bie_an}", base.huan_yuan_te_shu_fu_hao(reader["bie_an"].ToString()));

        string wan_zhan_ming = base.huan_yuan_te_shu_fu_hao(reader["wan_zhan_ming"].ToString());
        pageStr = pageStr.Replace("{$wan_zhan_ming}", wan_zhan_ming);


        //页面标题 = 文章标题 xxxx，公司简写
        pageStr = pageStr.Replace("{$biao_ti}", biao_ti + "," + wan_zhan_ming);

        pageStr = pageStr.Replace("{$gong_zuo_shi_jian}", base.huan_yuan_te_shu_fu_hao(reader["gong_zuo_shi_jian"].ToString()));
        pageStr = pageStr.Replace("{$tong_ji_dai_ma}", base.huan_yuan_te_shu_fu_hao(reader["tong_ji_dai_ma"].ToString()));
        
        
        
        //服务范围
        string fu_wu_fan_wei = "";

        // The service-area block appears only when the field has text; otherwise the placeholder
        // is removed.
        if (reader["fu_wu_fan_wei"].ToString() != "")
        {
            fu_wu_fan_wei = "<div class=\"di_nei_rong\">" +"服务范围：" + reader["fu_wu_fan_wei"].ToString() + "</div>";
        }
        pageStr = pageStr.Replace("{$fu_wu_fan_wei}", fu_wu_fan_wei);



        // Each reader is closed before the next query opens a new one through the same helper.
        reader.Close();
        reader.Dispose();
        OleDbHelper2.Close();


        //ding_bu_dao_hang
        sql = "select id,xiang_mu_ming from [ding_bu_dao_hang]";
        OleDbDataReader reader_dddh = OleDbHelper2.GetDataReader(sql);
        string shuchu_dddh = "";
        while (reader_dddh.Read())
        {
            shuchu_dddh += "<div class=\"ding_dao_hang1\"><a href=\"../../dbdh" + reader_dddh["id"].ToString() + "/\">" + reader_dddh["xiang_mu_ming"].ToString() + "</a></div><div class=\"ding_dao_hang2\"></div>";

        }
        reader_dddh.Close();
        reader_dddh.Dispose();
        OleDbHelper2.Close();
        pageStr = pageStr.Replace("{$ding_bu_dao_hang}", shuchu_dddh);


        //当前位置
        string dang_qian_wei_zhi = "您所处的位置：<a href=\"../../\" >首页</a> → <a href=\"../../ge_ren/\" target=\"_blank\">" + gong_si_qu_yu + "个人亲子鉴定</a> → " + biao_ti;
        pageStr = pageStr.Replace("{$dang_qian_wei_zhi}", dang_qian_wei_zhi);


        //全亲权威标志
        sql = "select id,xiang_mu_ming,tu_biao from [quan_wei_ren_zheng]";
        OleDbDataReader reader_qw = OleDbHelper2.GetDataReader(sql);
        string shuchu_qw = "";

        while (reader_qw.Read())
        {
            shuchu_qw += "<div class=\"z_l_an_niu_xia\"><div class=\"z_l_a_n_x_zuo\"><img src=\"/tu_pian/" + reader_qw["tu_biao"].ToString() + "\" width=\"34\" height=\"34\" border=\"0\"></div><div class=\"z_l_a_n_x_yuo\"><a href=\"/qwrz" + reader_qw["id"].ToString() + "/\">" + reader_qw["xiang_mu_ming"].ToString() + "</a></div></div>";

        }
        reader_qw.Close();
        reader_qw.Dispose();
        OleDbHelper2.Close();
        pageStr = pageStr.Replace("{$quan_wei_ren_zheng}", shuchu_qw);


        //页面中的超链TAG
        pageStr = pageStr.Replace("{$tu_pian_link_hang}", "");
        pageStr = pageStr.Replace("{$wen_zi_link_hang}", "");


        //文章及图片
        pageStr = pageStr.Replace("{$wen_zhang_biao_ti}", biao_ti);
        // Placeholders are replaced in order; the article body goes in near the end, after the
        // site placeholders, so any {$...} text inside it is not replaced.
        pageStr = pageStr.Replace("{$wen_zhang_nei_rong}", huan_yuan_te_shu_fu_hao(nei_rong)); //还原每行前的特殊符号
        pageStr += base.fang_dao_ban("no");

        //写页面
        fo.writeOneFile(@"\" + mu_lu + @"\n" + xin_xi_id + @"\", "Default.html", pageStr);


    }
}
