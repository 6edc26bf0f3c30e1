/*
 * Runs the back-office news screen: one method reads the xing_wei query value and either renders a
 * region of the admin page or changes the xin_wen table, then fills the admin template. Adding and
 * editing news also rebuild that item's static page, which is written to the site folder
 * xin_wen\n{id}\Default.html; deleting removes that folder. The listing and the static pages share
 * the same path pattern, so the list's view links and the delete code both find what the generator
 * wrote. Every query is a concatenated SQL string, with text passed through sql_zhuan_yi and ids
 * through Convert.ToInt32.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Text.RegularExpressions;
using DRADERO.Common;

//管理_新文
public class admin_xin_wen : PublicClass, System.Web.SessionState.IRequiresSessionState
{
    #region 参数
    FileOper fo = new FileOper();                   //文件的创建删除改写读取等
    /// <summary>
    /// Holds the admin template that xin_wen() fills and returns.
    /// </summary>
    string pageStr = string.Empty;                  //页面用
    #endregion


    /// <summary>
    /// Entry point called by the page; returns finished admin HTML, or redirects, depending on
    /// xing_wei.
    /// </summary>
    public string xin_wen()
    {
        //权限
        if (deng_lu_zhuang_tai("hou_tai") != "已登陆")
        {
            // Response.Redirect with one argument ends the response, so nothing below runs for a
            // visitor who is not logged in.
            Response.Redirect("deng_lu.aspx");

        }

        //修改页面
        pageStr = fo.readOneFile(@"\admin\", "xin_wen.html");
        string xing_wei = Request.QueryString["xing_wei"];
        // A missing xing_wei becomes "" so the switch falls to the default news list.
        if (xing_wei == null) { xing_wei = ""; }

        //修改区
        string str = "";                                    //主要用
        // Only the default case fills this; every other case leaves it empty, so the list
        // placeholder is cleared.
        string str2 = "";                                   //修改生成主页列表的时候用
        string cha_xun_str = "";                            //主要的查询字符串
        string xin_xi_id = Request.QueryString["xin_xi_id"];//主要的查询字符串
        string biao_ti = Request.Form["biao_ti"];                  //修改用
        string nei_rong = Request.Form["Content"];                  //修改用
        // Each case either builds str for the {$xin_xi_guang_li} region or performs an action and
        // redirects or writes a closing script.
        switch (xing_wei)
        {
            #region 首页
            case "":		//首页
                //修改区
                str = fo.readOneFile(@"\admin\xin_wen\", "mo_ren.html");

                //主要区
                str2 = xin_xi_lie_biao_fen_ye("", "?ye={$di_ji_ye}");
                break;
            #endregion


            #region 添加新闻 
            case "tian_jia_xin_wen"://添加新闻 
                //修改区
                str = fo.readOneFile(@"\admin\xin_wen\", "tian_jia_xin_wen.html");
                break;
            #endregion


            #region 更新新闻 
            case "guang_li_xin_xi"://更新新闻 
                //修改区
                str = fo.readOneFile(@"\admin\xin_wen\", "guang_li_xin_xi.html");
                str = str.Replace("{$xin_xi_id}", xin_xi_id);

                //主要区
                cha_xun_str = "select id,biao_ti,nei_rong,fa_bu_shi_jian from [xin_wen] where id = " + Convert.ToInt32(xin_xi_id);
                OleDbDataReader dr9 = global::xin_wen.OleDbHelper.GetDataReader(cha_xun_str);
                dr9.Read();
                str = str.Replace("{$biao_ti}", dr9["biao_ti"].ToString());
                str = str.Replace("{$nei_rong}", huan_yuan_te_shu_fu_hao(dr9["nei_rong"].ToString()));
                str = str.Replace("{$fa_bu_shi_jian}", dr9["fa_bu_shi_jian"].ToString());
                dr9.Close();
                dr9.Dispose();
                global::xin_wen.OleDbHelper.Close();
                break;
            #endregion


            #region 删除新闻 
            case "shang_chu_xin_xi"://删除新闻 
                //修改区

                //主要区
                if (!ling_pai_dui()) { break; }  //删除链接要带本会话的令牌
                {
                    // Runs only when the token check passes; otherwise the break leaves str empty
                    // and the page renders with an empty region.
                    cha_xun_str = "delete from xin_wen where id = " + Convert.ToInt32(xin_xi_id);
                    global::xin_wen.OleDbHelper.ExecuteCmd(cha_xun_str);
                    global::xin_wen.OleDbHelper.Close();

                    //删除该静态页
                    string mu_lu = "xin_wen\\n" + xin_xi_id + "\\";
                    string abMuLu = Server.MapPath("~") + "\\" + mu_lu;
                    if (Directory.Exists(abMuLu))
                    {
                        // The file goes first because Directory.Delete without the recursive flag
                        // needs an empty directory.
                        File.Delete(abMuLu + "Default.html");
                        Directory.Delete(abMuLu);
                    }

                    Response.Redirect("Default.aspx");
                }
                break;
            #endregion


            #region 提交新闻 
            case "ti_jiao_xin_wen"://提交新闻 
                //主要区
                DateTime dt = DateTime.Now;
                // The date is stored as text: year, month and day joined with 年, 月 and 日, with no
                // zero padding.
                cha_xun_str = "insert into [xin_wen](biao_ti,nei_rong,fa_bu_shi_jian) "
                    + "values('" + sql_zhuan_yi(biao_ti) + "','" + sql_zhuan_yi(nei_rong) + "','" + dt.Year + "年" + dt.Month + "月" + dt.Day + "日" + "')";
                global::xin_wen.OleDbHelper.ExecuteCmd(cha_xun_str);

                // The highest id is taken as the row just inserted, and its id names the static
                // page folder.
                cha_xun_str = "select top 1 id,biao_ti,nei_rong,fa_bu_shi_jian from xin_wen order by id desc";
                OleDbDataReader dr10 = global::xin_wen.OleDbHelper.GetDataReader(cha_xun_str);
                dr10.Read();
                // Generates from the values read back from the table, which are the escaped form
                // values as stored.
                jin_tai_sheng_cheng(dr10["id"].ToString(), dr10["biao_ti"].ToString(), dr10["nei_rong"].ToString(), "xin_wen");	//生成静态页
                dr10.Close();
                dr10.Dispose();
                global::xin_wen.OleDbHelper.Close();
                Response.Redirect("xin_wen.aspx");
                break;
            #endregion


            #region 修改信息 
            case "xiu_gai"://修改信息 
                //主要区
                cha_xun_str = "update xin_wen set biao_ti = '" + sql_zhuan_yi(biao_ti) + "',nei_rong = '" + sql_zhuan_yi(nei_rong) + "' where id = " + Convert.ToInt32(xin_xi_id);
                global::xin_wen.OleDbHelper.ExecuteCmd(cha_xun_str);
                global::xin_wen.OleDbHelper.Close();

                // Regenerates from the submitted form values and the query-string id, overwriting
                // the existing Default.html.
                jin_tai_sheng_cheng(xin_xi_id, biao_ti, nei_rong, "xin_wen");	//生成静态页
                Response.Write("<script> alert('新闻修改成功 '); </script>");
                // The edit form is expected in its own window; this closes it 100 ms after the
                // alert, though the method still goes on to return the admin page.
                Response.Write("<body onload=\"setTimeout('self.close();',100)\">");
                break;
            #endregion


            #region 通过审核 
            case "tong_guo_shen_he"://通过审核 
                Response.Write("<body onload=\"setTimeout('self.close();',100)\">");
                break;
                #endregion
        }

        //区分成功
        str = str.Replace("{$xin_xi_lie_biao}", str2);
        // For redirect cases this is not reached; for the closing-script cases it is appended
        // after the script.
        pageStr = pageStr.Replace("{$xin_xi_guang_li}", str);

        return pageStr;
    }


    //SQL 字符串转义
    private static string sql_zhuan_yi(string zi_fu)
    {
        // Doubling single quotes keeps text inside the quoted SQL literal; null becomes an empty
        // string.
        return zi_fu == null ? "" : zi_fu.Replace("'", "''");
    }


    //新闻管理的列表分页 
    public string xin_xi_lie_biao_fen_ye(string cha_xun_tiao_jian, string fen_ye_url)
    {
        string str = "";
        string strTarget = "";
        strTarget = Request.QueryString["ye"];
        // Convert.ToInt32(null) returns 0, so pageInput is 0 when ye is absent; this raw value
        // goes to the pager while pageIndex is normalised below.
        int pageInput = (strTarget == "") ? 0 : Convert.ToInt32(strTarget);
        if (strTarget == "" || strTarget == null || strTarget == "0")
        {
            strTarget = "1";
        }
        //页面传过来的数值
        int pageIndex = Convert.ToInt32(strTarget);

        //设定数值 
        int pageSize = 15;      //每页显示的数目
        int pageStart = 0;      //每页开始位置
        // With 15 per page, ye=3 gives pageStart 30; page 1 starts at 0.
        pageStart = (pageIndex - 1) * pageSize;

        // The condition text is inserted as given between the table and the ORDER BY; at most 666
        // rows are read, which is at most 45 pages.
        strTarget = "select top 666 id,biao_ti,nei_rong,fa_bu_shi_jian from xin_wen " + cha_xun_tiao_jian + " order by id desc";
        DataTable dt7 = global::xin_wen.OleDbHelper.GetDataSet(strTarget).Tables[0];
        int pageRows = dt7.Rows.Count; //详细记录数
        int pageEnd;                   //结束位置
        // Clamps the end to the row count: 40 rows on page 3 gives pageEnd 40, so rows 30 to 39
        // show. A page past the end gives pageEnd below pageStart and only the header row appears.
        if (pageStart + pageSize > dt7.Rows.Count)
        {
            pageEnd = dt7.Rows.Count;
        }
        else
        {
            pageEnd = pageStart + pageSize;
        }

        str += "<div class=\"hou_tai_yong_hu_tao\"><div class=\"h_t_y_h_lie\">标题</div><div class=\"h_t_y_h_lie2\">发布时间</div><div class=\"h_t_y_h_lie3\"> - - </div><div class=\"h_t_y_h_lie4\"> - - </div></div>";
        for (int i = pageStart; i < pageEnd; i++)
        {
            // The delete link carries the ling_pai() value, which the delete case checks before
            // removing anything; the view link points at the static folder n{id}.
            str += "<div class=\"hou_tai_yong_hu_tao\"><div class=\"h_t_y_h_lie\"><a href=../xin_wen/n" + dt7.Rows[i]["id"] + "/ target=_blank>" + dt7.Rows[i]["biao_ti"] + "</a></div><div class=\"h_t_y_h_lie2\">" + dt7.Rows[i]["fa_bu_shi_jian"] + "</div><div class=\"h_t_y_h_lie3\"><a href=\"javascript:shang_chu('xin_wen.aspx?xing_wei=shang_chu_xin_xi&xin_xi_id=" + dt7.Rows[i]["id"] + "&ling_pai=" + ling_pai() + "');\" target=_top> 删除 </a></div><div class=\"h_t_y_h_lie4\"><a href=\"xin_wen.aspx?xing_wei=guang_li_xin_xi&xin_xi_id=" + dt7.Rows[i]["id"] + "\" target=\"_blank\"> 修改 </a></div></div>";
        }

        //开始页大于一时
        if (pageRows > pageSize)
        {
            str += "<div class=\"fen_ye\">";
            str += fen_ye_lan(pageInput, pageSize, pageRows, fen_ye_url);

            str += "</div>";
        }

        dt7.Dispose();
        // Closes the helper's connection after each use, as every query in this class does.
        global::xin_wen.OleDbHelper.Close();
        return str;
    }



    #region 静态生成区
    //更新静态页 
    public void jin_tai_sheng_cheng(string xin_xi_id, string biao_ti, string nei_rong, string mu_lu)
    {
        //主要内容部分生成
        string pageStr = fo.readOneFile(@"\mo_ban\", "tou.html");   //静态页用自己的字符串，不动后台页面的 pageStr
        pageStr += fo.readOneFile(@"\mo_ban\wen_zhang\", "wen_zhang.html");
        pageStr += fo.readOneFile(@"\mo_ban\", "wei.html");

        //说明部分生成
        string shuo_ming = huan_yuan_te_shu_fu_hao(nei_rong);         //新闻的内容
        string shuo_ming2 = "";
        // Splitting on '>' and keeping only the text before any '<' in each piece strips tags:
        // "a<b>c" becomes "a" + "c" = "ac".
        string[] shuo_ming4 = Regex.Split(shuo_ming, ">", RegexOptions.IgnoreCase);
        shuo_ming = "";
        for (int ia = 0; ia < shuo_ming4.Length; ia++)
        {
            // The marker string only serves as a split point standing in for '<'; the first piece
            // is the text before it.
            shuo_ming2 = shuo_ming4[ia].Replace("<", "f4ytjsi6kols5u5");
            string[] shuo_ming3 = Regex.Split(shuo_ming2, "f4ytjsi6kols5u5", RegexOptions.IgnoreCase);
            shuo_ming += shuo_ming3[0];
        }

        // The same pass removes {...} spans, and &nbsp; is dropped from the accumulated text on
        // each step.
        shuo_ming4 = Regex.Split(shuo_ming, "}", RegexOptions.IgnoreCase);
        shuo_ming = "";
        for (int ia = 0; ia < shuo_ming4.Length; ia++)
        {
            shuo_ming2 = shuo_ming4[ia].Replace("{", "f4ytjsi6kols5u5");
            string[] shuo_ming3 = Regex.Split(shuo_ming2, "f4ytjsi6kols5u5", RegexOptions.IgnoreCase);
            shuo_ming += shuo_ming3[0];
            shuo_ming = shuo_ming.Replace("&nbsp;", "");
        }

        pageStr = pageStr.Replace("{$shuo_ming}", ti_qu_zi_fu(shuo_ming, 100));


        //下部
        string cha_xun_str = "select gong_si_qu_yu,lian_xi_ren,di_zhi,dian_hua1,dian_hua2,dian_hua3,you_xiang,bie_an,wan_zhan_ming,gong_zuo_shi_jian,tong_ji_dai_ma,fu_wu_fan_wei from [guang_li_yuan] where id = 1";
        // Site settings come from the single guang_li_yuan row with id 1.
        OleDbDataReader dr0 = guang_li_yuan.OleDbHelper2.GetDataReader(cha_xun_str);
        dr0.Read();

        string guang_li_yuan_gong_si_qu_yu = huan_yuan_te_shu_fu_hao(dr0["gong_si_qu_yu"].ToString());
        pageStr = pageStr.Replace("{$gong_si_qu_yu}", guang_li_yuan_gong_si_qu_yu);
        pageStr = pageStr.Replace("{$lian_xi_ren}", huan_yuan_te_shu_fu_hao(dr0["lian_xi_ren"].ToString()));
        pageStr = pageStr.Replace("{$di_zhi}", huan_yuan_te_shu_fu_hao(dr0["di_zhi"].ToString()));
        pageStr = pageStr.Replace("{$dian_hua1}", huan_yuan_te_shu_fu_hao(dr0["dian_hua1"].ToString()));
        // The " - " separator is added even when the second or third phone value is empty.
        pageStr = pageStr.Replace("{$dian_hua2}", " - " + huan_yuan_te_shu_fu_hao(dr0["dian_hua2"].ToString()));
        pageStr = pageStr.Replace("{$dian_hua3}", " - " + huan_yuan_te_shu_fu_hao(dr0["dian_hua3"].ToString()));
        pageStr = pageStr.Replace("{$you_xiang}", huan_yuan_te_shu_fu_hao(dr0["you_xiang"].ToString()));
        pageStr = pageStr.Replace("{$bie_an}", huan_yuan_te_shu_fu_hao(dr0["bie_an"].ToString()));

        string guang_li_yuan_wan_zhan_ming = huan_yuan_te_shu_fu_hao(dr0["wan_zhan_ming"].ToString());
        pageStr = pageStr.Replace("{$wan_zhan_ming}", guang_li_yuan_wan_zhan_ming);
        // The page title becomes the article title, a comma and the site name.
        pageStr = pageStr.Replace("{$biao_ti}", biao_ti + "," + guang_li_yuan_wan_zhan_ming);
        pageStr = pageStr.Replace("{$gong_zuo_shi_jian}", huan_yuan_te_shu_fu_hao(dr0["gong_zuo_shi_jian"].ToString()));
        pageStr = pageStr.Replace("{$tong_ji_dai_ma}", huan_yuan_te_shu_fu_hao(dr0["tong_ji_dai_ma"].ToString()));

        string fu_wu_fan_wei = "";
        // An empty service-range value leaves no block; the placeholder is still replaced with "".
        if (dr0["fu_wu_fan_wei"].ToString() != "")
        {
            fu_wu_fan_wei = "<div class=\"di_nei_rong\">服务范围：" + dr0["fu_wu_fan_wei"].ToString() + "</div>";
        }
        pageStr = pageStr.Replace("{$fu_wu_fan_wei}", fu_wu_fan_wei);

        dr0.Close();
        dr0.Dispose();
        guang_li_yuan.OleDbHelper2.Close();


        //导航
        cha_xun_str = "select id,xiang_mu_ming from [ding_bu_dao_hang]";
        OleDbDataReader dr1 = guang_li_yuan.OleDbHelper2.GetDataReader(cha_xun_str);
        string ding_bu_dao_hang = "";
        while (dr1.Read())
        {
            // Links climb two levels because the page sits at /xin_wen/n{id}/.
            ding_bu_dao_hang += "<div class=\"ding_dao_hang1\"><a href=\"../../dbdh" + dr1["id"] + "/\">" + dr1["xiang_mu_ming"] + "</a></div><div class=\"ding_dao_hang2\"></div>";
        }
        dr1.Close();
        dr1.Dispose();
        guang_li_yuan.OleDbHelper2.Close();
        pageStr = pageStr.Replace("{$ding_bu_dao_hang}", ding_bu_dao_hang);

        //当前位置
        string dang_qian_wei_zhi = "您所处的位置：<a href=\"../../\" >首页</a> → <a href=\"../../xin_wen/\" target=\"_blank\">" + guang_li_yuan_wan_zhan_ming + "新闻</a> → " + biao_ti;
        pageStr = pageStr.Replace("{$dang_qian_wei_zhi}", dang_qian_wei_zhi);

        //权威认证
        cha_xun_str = "select id,xiang_mu_ming,tu_biao from [quan_wei_ren_zheng]";
        OleDbDataReader dr6 = guang_li_yuan.OleDbHelper2.GetDataReader(cha_xun_str);
        string quan_wei_ren_zheng = "";
        while (dr6.Read())
        {
            // These links and images use root-based paths, so they resolve the same from any
            // depth.
            quan_wei_ren_zheng += "<div class=\"z_l_an_niu_xia\"><div class=\"z_l_a_n_x_zuo\"><img src=\"/tu_pian/" + dr6["tu_biao"] + "\" width=\"34\" height=\"34\" border=\"0\"></div><div class=\"z_l_a_n_x_yuo\"><a href=\"/qwrz" + dr6["id"] + "/\">" + dr6["xiang_mu_ming"] + "</a></div></div>";
        }
        dr6.Close();
        dr6.Dispose();
        guang_li_yuan.OleDbHelper2.Close();
        pageStr = pageStr.Replace("{$quan_wei_ren_zheng}", quan_wei_ren_zheng);

        //图片链接
        pageStr = pageStr.Replace("{$tu_pian_link_hang}", "");

        //文字链接
        pageStr = pageStr.Replace("{$wen_zi_link_hang}", "");


        //新闻标题
        pageStr = pageStr.Replace("{$wen_zhang_biao_ti}", biao_ti);
        //新闻内容
        pageStr = pageStr.Replace("{$wen_zhang_nei_rong}", huan_yuan_te_shu_fu_hao(nei_rong));
        //下面
        pageStr += fang_dao_ban("no");
        // With mu_lu "xin_wen" and id 5 the target is \xin_wen\n5\Default.html, the file the
        // delete case removes.
        fo.writeOneFile(@"\" + mu_lu + @"\n" + xin_xi_id + @"\", "Default.html", pageStr);
    }



    #endregion
}
