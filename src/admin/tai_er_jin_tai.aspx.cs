/*
 * Writes one static page of the tai_er_jian_ding article list per request, then sends the browser
 * on to the next page until every page has been written. tai_er_jin_tai2 checks the back-office
 * login and joins the header, list and footer templates. It fills their placeholders from the
 * settings row and the navigation and certification tables, and writes Default.html to a folder
 * chosen from the "ye" query value. xin_xi_lie_biao_fen_ye reads that same "ye" value to cut the
 * newest rows into 25-row pages, calling fen_ye_lan2 for the pager. xia_yi_ye counts the same rows
 * to decide whether to refresh to the next page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

/// <summary>
///tai_er_jin_tai 的摘要说明
/// </summary>

public class tai_er_jin_tai : PublicClass//公共类
{

    //定义 全局工具
    DRADERO.Common.FileOper fo = new DRADERO.Common.FileOper();

    //页面主字符串
    string pageStr = string.Empty;


    /// <summary>
    /// 页面载入时 第二次 - 静态化 -第 ？ 页
    /// </summary>
    public string tai_er_jin_tai2()
    {

        #region 后台登陆=检查 （后台要有，前台可有可无）

        // The login check runs before any file or database work, and the one-argument
        // Response.Redirect ends the response, so nothing is written for a visitor who is not
        // logged in.
        if (deng_lu_zhuang_tai("hou_tai") != "已登陆")
        {
            Response.Redirect("deng_lu.aspx");
        }

        #endregion


        #region 载入头 尾 内容

        // The three templates are joined before any replacement, so the Replace calls below fill
        // placeholders in the header, list body and footer alike.
        pageStr = fo.readOneFile("\\mo_ban\\", "tou.html");
        pageStr = pageStr + fo.readOneFile("\\mo_ban\\lie_biao\\", "xin_wen_jin_tai.html");
        pageStr = pageStr + fo.readOneFile("\\mo_ban\\", "wei.html");

        #endregion


        #region 数据库填充 网站资料

        string biao_ti = "胎儿鉴定相关文章";

        //数据库填充 上下文
        string sql = "select gong_si_qu_yu,lian_xi_ren,di_zhi,dian_hua1,dian_hua2,dian_hua3,you_xiang,bie_an,wan_zhan_ming,gong_zuo_shi_jian,tong_ji_dai_ma,fu_wu_fan_wei from [guang_li_yuan] where id = 1";
        System.Data.OleDb.OleDbDataReader rea = guang_li_yuan.OleDbHelper2.GetDataReader(sql);
        // Only the first row is read; the query asks for id 1.
        rea.Read();


        // This stays empty, so the list query gets no filter and matches the query xia_yi_ye uses
        // to count pages.
        string cha_xun_tiao_jian = "";
        String gong_si_qu_yu = huan_yuan_te_shu_fu_hao(rea["gong_si_qu_yu"].ToString());
        pageStr = pageStr.Replace("{$gong_si_qu_yu}", gong_si_qu_yu); //公司区域
        pageStr = pageStr.Replace("{$lian_xi_ren}", huan_yuan_te_shu_fu_hao(rea["lian_xi_ren"].ToString()));
        pageStr = pageStr.Replace("{$di_zhi}", huan_yuan_te_shu_fu_hao(rea["di_zhi"].ToString()));
        pageStr = pageStr.Replace("{$dian_hua1}", huan_yuan_te_shu_fu_hao(rea["dian_hua1"].ToString()));
        // The second and third phone numbers get a " - " prefix even when the column is empty.
        pageStr = pageStr.Replace("{$dian_hua2}", " - " + huan_yuan_te_shu_fu_hao(rea["dian_hua2"].ToString()));
        pageStr = pageStr.Replace("{$dian_hua3}", " - " + huan_yuan_te_shu_fu_hao(rea["dian_hua3"].ToString()));
        pageStr = pageStr.Replace("{$you_xiang}", huan_yuan_te_shu_fu_hao(rea["you_xiang"].ToString()));
        pageStr = pageStr.Replace("{$bie_an}", huan_yuan_te_shu_fu_hao(rea["bie_an"].ToString()));


        String wan_zhan_ming = huan_yuan_te_shu_fu_hao(rea["wan_zhan_ming"].ToString());
        pageStr = pageStr.Replace("{$wan_zhan_ming}", wan_zhan_ming);

        // The page title is the list heading and the site name joined by a comma.
        pageStr = pageStr.Replace("{$biao_ti}", biao_ti + "," + wan_zhan_ming);

        pageStr = pageStr.Replace("{$gong_zuo_shi_jian}", huan_yuan_te_shu_fu_hao(rea["gong_zuo_shi_jian"].ToString()));//公司工作时间
        pageStr = pageStr.Replace("{$tong_ji_dai_ma}", huan_yuan_te_shu_fu_hao(rea["tong_ji_dai_ma"].ToString()));

        string fu_wu_fan_wei = ""; //服务范围弹出

        // The wrapper div is added only for a non-empty service range; {$shuo_ming} below gets the
        // raw text without it.
        if (rea["fu_wu_fan_wei"].ToString() != "")
        {
            fu_wu_fan_wei = "<div class=\"di_nei_rong\">服务范围：" + rea["fu_wu_fan_wei"].ToString() + "</div>";
        }
        pageStr = pageStr.Replace("{$fu_wu_fan_wei}", fu_wu_fan_wei); //服务范围弹出
        pageStr = pageStr.Replace("{$shuo_ming}", rea["fu_wu_fan_wei"].ToString()); //服务范围弹出 - 主要用于模板的时候用到

        // Each reader and the helper connection are closed before the next query opens a new
        // reader.
        rea.Close();
        rea.Dispose();
        guang_li_yuan.OleDbHelper2.Close();


        #endregion


        #region 顶部导航

        //数据库填充 上下文 顶部导航开始
        sql = "select id,xiang_mu_ming from [ding_bu_dao_hang]";
        System.Data.OleDb.OleDbDataReader rea1 = guang_li_yuan.OleDbHelper2.GetDataReader(sql);

        string ding_bu_dao_hang = "";
        while (rea1.Read())
        {
            // Each row adds a link to ../../dbdh{id}/ followed by a separator div; two levels up
            // from /tai_er/y{n}/ is the site root.
            ding_bu_dao_hang = ding_bu_dao_hang + "<div class=\"ding_dao_hang1\"><a href=\"../../dbdh" + rea1["id"].ToString() + "/\">" + rea1["xiang_mu_ming"].ToString() + "</a></div><div class=\"ding_dao_hang2\"></div>";
        }

        rea1.Close();
        rea1.Dispose();
        guang_li_yuan.OleDbHelper2.Close();

        pageStr = pageStr.Replace("{$ding_bu_dao_hang}", ding_bu_dao_hang); //顶部导航结束

        #endregion


        #region 当前位置

        // The region and the heading are joined with no separator between them.
        String dang_qian_wei_zhi = "您所处的位置：<a href=\"../../\" >首页</a> → " + gong_si_qu_yu + biao_ti;

        pageStr = pageStr.Replace("{$dang_qian_wei_zhi}", dang_qian_wei_zhi);  //当前位置

        #endregion


        #region 资质认证

        //数据库填充 上下文 资质认证开始
        sql = "select id,xiang_mu_ming,tu_biao from [quan_wei_ren_zheng]";
        System.Data.OleDb.OleDbDataReader rea2 = guang_li_yuan.OleDbHelper2.GetDataReader(sql);
        string quan_wei_ren_zheng = "";
        while (rea2.Read())
        {
            // The icon is loaded from /tu_pian/ and the link points to /qwrz{id}/.
            quan_wei_ren_zheng = quan_wei_ren_zheng + "<div class=\"z_l_an_niu_xia\"><div class=\"z_l_a_n_x_zuo\"><img src=\"/tu_pian/" + rea2["tu_biao"].ToString() + "\" width=\"34\" height=\"34\" border=\"0\"></div><div class=\"z_l_a_n_x_yuo\"><a href=\"/qwrz" + rea2["id"].ToString() + "/\">" + rea2["xiang_mu_ming"].ToString() + "</a></div></div>";
        }

        rea2.Close();
        rea2.Dispose();
        guang_li_yuan.OleDbHelper2.Close();


        pageStr = pageStr.Replace("{$quan_wei_ren_zheng}", quan_wei_ren_zheng); //资质认证结束 

        #endregion


        #region 信息列表

        pageStr = pageStr.Replace("{$xin_xi_lie_biao_shang_biao_ti}", gong_si_qu_yu + biao_ti);//信息列标题

        // The text-link and image-link rows are blanked on this list page.
        pageStr = pageStr.Replace("{$wen_zi_link_hang}", ""); //文字链接
        pageStr = pageStr.Replace("{$tu_pian_link_hang}", ""); //图片链接

        // {$di_ji_ye} is left in the URL for fen_ye_lan2 to fill; it matches the /tai_er/y{n}/
        // folders written below.
        pageStr = pageStr.Replace("{$xin_xi_lie_biao}", xin_xi_lie_biao_fen_ye(cha_xun_tiao_jian, "/tai_er/y{$di_ji_ye}/")); //分页

        #endregion

        #region 防盗版标记

        // The marker is appended after the footer, at the very end of the output.
        pageStr = pageStr + fang_dao_ban("no");

        #endregion

        #region 生成静态文件

        string dao_di_ji_ye_le = Request.QueryString["ye"];

        string lu_jing_str = @"\tai_er\";

        // Page 1 and a missing or empty value all go to \tai_er\ itself; other pages go to their
        // own folder, e.g. ye=3 writes \tai_er\y3\Default.html. Setting the value to "1" lets
        // xia_yi_ye parse it.
        if (dao_di_ji_ye_le != "" && dao_di_ji_ye_le != null && dao_di_ji_ye_le != "1")
        {
            lu_jing_str = @"\tai_er\y" + dao_di_ji_ye_le + @"\";
        }
        else
        {
            dao_di_ji_ye_le = "1";
        }

        fo.writeOneFile(lu_jing_str, "Default.html", pageStr); //生产静态文件 - 可以测试生成面是否正常

        #endregion


        #region 继续下一页面的生成

        // The caller gets this progress message, not the generated page.
        pageStr = xia_yi_ye(dao_di_ji_ye_le);

        #endregion



        return pageStr;
    }


    /// <summary>
    /// 新闻资讯 分页
    /// </summary>
    ///  多余字符串
    /// 每页显示最大条数
    // 总条数
    //fen_ye_url="/xin_wen/y{$di_ji_ye}/" 分页连接
    public string xin_xi_lie_biao_fen_ye(string cha_xun_tiao_jian, string fen_ye_url)
    {

        string aa_biao_ting_sheng_cheng = ""; //转换为标签 

        #region 分页 -按页调用

        string yeshu = ""; //页数


        yeshu = Request.QueryString["ye"];
        // An empty value gives 0, and a null one also gives 0 through Convert.ToInt32; so 0 stands
        // for the first page here. A non-numeric value throws FormatException.
        int dao_di_ji_ye = (yeshu == "") ? 0 : Convert.ToInt32(yeshu); //真正的第几页


        // di_ji_ye is the 1-based page number used for slicing; 0, empty and null all become 1.
        if (yeshu == "" || yeshu == null || yeshu == "0")//如果页数为空 或 等于0
        {
            yeshu = "1";
        }

        int di_ji_ye = Convert.ToInt32(yeshu); //第几页


        //每页显示最大行
        int mei_ye_zui_da = 25; //每页显示最大条数
        // Example: page 3 skips the first 50 rows.
        int kai_shi_ji_lu = (di_ji_ye - 1) * mei_ye_zui_da;//开始显示行号
        DataSet ds;

        //查询符合条件的结果集
        yeshu = "select top 666 id,biao_ti,fa_bu_shi_jian from [tai_er_jian_ding] " + cha_xun_tiao_jian + " order by id desc";

        // At most the 666 newest rows are fetched, which is at most 27 pages of 25.
        ds = tai_er_jian_ding.OleDbHelper5.GetDataSet(yeshu);


        #region 简单循环输出

        DataTable dt = ds.Tables[0];
        int zong_tiao_shu = dt.Rows.Count; //总条目数
        int jie_shu_ji_lu;//结束显示记录 

        // Example: with 60 rows, page 3 starts at 50, and 75 exceeds 60, so it ends at 60 and
        // shows 10 rows. A page past the end starts at or beyond the row count, so the loop adds
        // nothing.
        if ((kai_shi_ji_lu + mei_ye_zui_da) > dt.Rows.Count)
        {
            jie_shu_ji_lu = dt.Rows.Count; //如果没有满1页，显示的最后行=总计录数
        }
        else
        {
            jie_shu_ji_lu = kai_shi_ji_lu + mei_ye_zui_da; //如果超过1页，则显示最后行=h行数+每页最大显示数
        }

        for (int i = kai_shi_ji_lu; i < jie_shu_ji_lu; i++)
        {

            // Each item links to ../../tai_er/n{id}/, with the title passed to ti_qu_zi_fu along
            // with 25.
            aa_biao_ting_sheng_cheng = aa_biao_ting_sheng_cheng + "<div class=\"y_l_b_x_zuo\"><a href=../../tai_er/n" + dt.Rows[i]["id"].ToString() + "/ target=_blank>" + ti_qu_zi_fu(dt.Rows[i]["biao_ti"].ToString(), 25) + "</a></div><div class=\"y_l_b_x_yuo\">" + dt.Rows[i]["fa_bu_shi_jian"].ToString() + "</div>";

        }

        #endregion


        #region 分页工具 = 分页样式 为灰=只有1页时

        // The pager appears only above 25 rows. It receives dao_di_ji_ye, which is 0 on the first
        // page; fen_ye_lan2 treats 0 the same as 1.
        if (zong_tiao_shu > mei_ye_zui_da)
        {

            aa_biao_ting_sheng_cheng = aa_biao_ting_sheng_cheng + "<div class=\"y_l_b_x_fen_ye\">";

            aa_biao_ting_sheng_cheng = aa_biao_ting_sheng_cheng + fen_ye_lan2(dao_di_ji_ye, mei_ye_zui_da, zong_tiao_shu, fen_ye_url);

            aa_biao_ting_sheng_cheng = aa_biao_ting_sheng_cheng + "</div>";
        }


        #endregion

        dt.Dispose();
        tai_er_jian_ding.OleDbHelper5.Close();

        #endregion

        return aa_biao_ting_sheng_cheng;

    }


    #region 生成之后下一页面生成

    /// <summary>
    /// 主页 下一页面生成
    /// </summary>
    /// <returns></returns>
    public string xia_yi_ye(string dao_di_ji_ye_le)
    {


        string jin_tai_sheng_cheng = ""; //返回值

        //查询符合条件的结果集
        string yeshu = "select top 666 id,biao_ti,fa_bu_shi_jian from [tai_er_jian_ding] order by id desc";

        System.Data.DataTable dt = tai_er_jian_ding.OleDbHelper5.GetDataSet(yeshu).Tables[0];


        int zong_tiao_shu = dt.Rows.Count; //总条目数

        int mei_ye_zui_da = 25; //pv1 按pageview
        int dao_di_ji_ye = Convert.ToInt32(dao_di_ji_ye_le); //多少个第几页的
        int suan_fa_hou_zong_ye_shu = zong_tiao_shu / mei_ye_zui_da; //算法后总页数

        //如果 除以 后 还有余数。则多余的行转到最后页
        double d = Convert.ToDouble(zong_tiao_shu) / Convert.ToDouble(mei_ye_zui_da);

        // This rounds the page count up: 60 rows gives 2.4 against 2, so 3 pages; 50 rows gives
        // exactly 2, so 2 pages.
        if (d > (Convert.ToDouble(suan_fa_hou_zong_ye_shu))) //把取整转换为浮点型 与 浮点型 进行 比较
        {
            suan_fa_hou_zong_ye_shu++;
        }



        dt.Dispose();
        tai_er_jian_ding.OleDbHelper5.Close();

        // Generation stops once the current page reaches the page count; with zero rows the count
        // is 0, so the first call reports done. Otherwise the meta refresh loads ?ye=n+1 after one
        // second, and the script reloads the current URL after five.
        if (dao_di_ji_ye < suan_fa_hou_zong_ye_shu)
        {
            jin_tai_sheng_cheng = "<div class=\"jin_tai_sheng_cheng\">第 " + dao_di_ji_ye_le + " 页生成 成功  <meta http-equiv=\"refresh\" content=\"1;URL=?ye=" + (dao_di_ji_ye + 1) + "\"><script language=\"JavaScript\">" + "function myrefresh(){window.location.reload();}setTimeout('myrefresh()',5000);</script></div>";
        }
        else
        {
            jin_tai_sheng_cheng = "<div class=\"jin_tai_sheng_cheng\">生成完毕</div>";
        }

        return jin_tai_sheng_cheng;

    }

    #endregion


    #region 分页 - 灰色边框

    /// <summary>
    /// 分页 灰色分页 灰色边框
    /// </summary>
    /// 第几页
    /// 每页显示了多少条
    // 总共显示了多少条  
    /// fen_ye_url="/xin_wen_zi_xun/cai_ji_jin_tai_list2.aspx?ye={$di_ji_ye}" = 分页连接
    public string fen_ye_lan2(int di_ji_ye, int mei_ye_tiao_shu, int zong_tiao_shu, string url)
    {


        //**分页算法
        int Input_di_ji_ye = di_ji_ye; //当前第几页
        int zong_ye_shu = zong_tiao_shu / mei_ye_tiao_shu; //14761 除以 25 取整=590
        double d = Convert.ToDouble(zong_tiao_shu) / Convert.ToDouble(mei_ye_tiao_shu); //590.44

        // By the same rounding, 14761 rows give 591 pages.
        if (d > (Convert.ToDouble(zong_ye_shu))) //把取整转换为浮点型 与 浮点型 进行 比较
        {
            zong_ye_shu++;
        }


        string fen_ye = "";

        // First-page branch: a bold, unlinked 1 appears only when there is more than one page.
        if (Input_di_ji_ye == 0 || Input_di_ji_ye == 1)
        {

            if (zong_ye_shu > 1)
            {
                fen_ye = fen_ye + "<span class=fen_yeb><strong>1</strong></span> ";

            }

            Input_di_ji_ye = 2;

            // This adds at most nine links, for pages 2 to 10; i + 2 always equals Input_di_ji_ye
            // inside the loop.
            for (int i = 0; i < 9; i++)
            {
                //剩余输出超过总页数，跳出
                if (Input_di_ji_ye > zong_ye_shu)
                {
                    break;
                }
                else
                {
                    fen_ye = fen_ye + "<span class=fen_yea><a href=\"" + url.Replace("{$di_ji_ye}", System.Convert.ToString(i + 2)) + "\">" + Input_di_ji_ye + "</a></span> ";
                }


                Input_di_ji_ye = Input_di_ji_ye + 1;


            }


            // After the loop, Input_di_ji_ye is one past the last link shown; if it is still
            // within the page count, a last-page link follows. Example: 27 pages give links 2 to
            // 10, then a link to y27.
            if (Input_di_ji_ye <= zong_ye_shu)
            {

                fen_ye = fen_ye + "<span class=fen_yea><a href=\"" + url.Replace("{$di_ji_ye}", zong_ye_shu.ToString()) + "\">最后一页</a></span> ";

            }
        }
        else //else end===最重要要算好 当前页的上几页
        {

            int jian_qu = 0; //是用来减第一个数的,就是0

            Input_di_ji_ye = Input_di_ji_ye - 1;

            // This sets the window start to page − 9, but never below 1: page 5 starts at 1, and
            // page 15 (Input 14, minus 8) starts at 6.
            for (int i = 1; i < 9; i++)
            {

                jian_qu = Input_di_ji_ye - i; //总数 - 1 =当前页

                if (jian_qu < 1)
                {
                    jian_qu = 1;
                    break;
                }
            }

            // The first-page link appears only when the window does not already start at 1.
            // Removing "y{$di_ji_ye}/" points it at /tai_er/, where page 1 is written.
            if ((jian_qu) > 1)
            {

                fen_ye = fen_ye + "<span class=fen_yea><a href=\"" + url.Replace("y{$di_ji_ye}/", "") + "\">第一页</a></span> ";
            }



            // This shows up to 12 numbers from the start. The current page, where jian_qu equals
            // the requested page, is an unlinked fen_yeb span, and page 1 links to the base
            // folder.
            for (int i = 0; i < 12; i++)
            {

                if ((jian_qu - 1) == Input_di_ji_ye)
                {

                    fen_ye = fen_ye + "<span class=fen_yeb>" + jian_qu + "</span> ";


                }

                else if (jian_qu == 1)
                {

                    fen_ye = fen_ye + "<span class=fen_yea><a href=\"" + url.Replace("y{$di_ji_ye}/", "") + "\">" + jian_qu + "</a></span> ";


                }

                else
                {


                    fen_ye = fen_ye + "<span class=fen_yea><a href=\"" + url.Replace("{$di_ji_ye}", jian_qu.ToString()) + "\">" + jian_qu + "</a></span> ";



                }

                // The loop stops at the last page or after 12 numbers, leaving jian_qu on the last
                // number shown.
                if (jian_qu >= zong_ye_shu || i == 11) //停在最后显示的页码上
                {
                    break;
                }

                jian_qu = jian_qu + 1;
            }


            // Example: page 15 of 27 shows 6 to 17, and since 17 is below 27 a last-page link is
            // added; page 27 shows 18 to 27 and adds none.
            if (jian_qu < zong_ye_shu)
            {

                fen_ye = fen_ye + "<span class=fen_yea><a href=\"" + url.Replace("{$di_ji_ye}", zong_ye_shu.ToString()) + "\">最后一页</a></span> ";
            }


        }


        return fen_ye;
    }
    #endregion
}
