/// <summary>
/// Builds one page of a list of [si_fa_jian_ding] rows on each request, writes it as a Default.html
/// file, and returns a status message that moves the browser on to the next page. si_fa_jin_tai2
/// drives the work. After the login check it joins three template strings and fills placeholders
/// from the [guang_li_yuan] row with id 1 and from the [ding_bu_dao_hang] and [quan_wei_ren_zheng]
/// tables. It then inserts the list from xin_xi_lie_biao_fen_ye, which slices 25 rows per page and
/// calls fen_ye_lan2 for pager links. xia_yi_ye counts pages again to decide whether to go on; all
/// three follow the same "ye" query value.
/// </summary>
public class si_fa_jin_tai : PublicClass, System.Web.SessionState.IRequiresSessionState {
    private DRADERO.Common.FileOper fo = new DRADERO.Common.FileOper();
    
    /// <summary>
    /// Holds the page text between steps of si_fa_jin_tai2, and is overwritten with the status
    /// message at the end.
    /// </summary>
    private string pageStr = string.Empty;
    
    public string si_fa_jin_tai2() {
        // Response.Redirect with one argument ends the request, so a visitor with any other login
        // state never reaches the generation below.
        if ( (base.deng_lu_zhuang_tai("hou_tai") != "已登陆" )) {
            base.Response.Redirect("deng_lu.aspx");
        }
        // The three strings are joined before any placeholder is replaced, so each Replace below
        // acts on all of them at once.
        this.pageStr = this.fo.readOneFile("\\mo_ban\\", "tou.html");
        this.pageStr = (this.pageStr + this.fo.readOneFile("\\mo_ban\\lie_biao\\", "xin_wen_jin_tai.html"));
        this.pageStr = (this.pageStr + this.fo.readOneFile("\\mo_ban\\", "wei.html"));
        string xin_xi_lie_biao_shang_biao_ti = "司法鉴定相关文章";
        string sql_ju_ti = "select gong_si_qu_yu,lian_xi_ren,di_zhi,dian_hua1,dian_hua2,dian_hua3,you_xiang,bie_an,wan_zhan_ming,gong_zuo_shi_jian,tong_ji_dai_ma,fu_wu_fan_wei from [guang_li_yuan] where id = 1";
        System.Data.OleDb.OleDbDataReader rs_guang_li_yuan = guang_li_yuan.OleDbHelper2.GetDataReader(sql_ju_ti);
        rs_guang_li_yuan.Read();
        // Kept in a variable because it is reused later as the prefix of the location line and of
        // the list heading.
        string gong_si_qu_yu = base.huan_yuan_te_shu_fu_hao(rs_guang_li_yuan["gong_si_qu_yu"].ToString());
        this.pageStr = this.pageStr.Replace("{$gong_si_qu_yu}", gong_si_qu_yu);
        this.pageStr = this.pageStr.Replace("{$lian_xi_ren}", base.huan_yuan_te_shu_fu_hao(rs_guang_li_yuan["lian_xi_ren"].ToString()));
        this.pageStr = this.pageStr.Replace("{$di_zhi}", base.huan_yuan_te_shu_fu_hao(rs_guang_li_yuan["di_zhi"].ToString()));
        this.pageStr = this.pageStr.Replace("{$dian_hua1}", base.huan_yuan_te_shu_fu_hao(rs_guang_li_yuan["dian_hua1"].ToString()));
        this.pageStr = this.pageStr.Replace("{$dian_hua2}", (" - " + base.huan_yuan_te_shu_fu_hao(rs_guang_li_yuan["dian_hua2"].ToString())));
        this.pageStr = this.pageStr.Replace("{$dian_hua3}", (" - " + base.huan_yuan_te_shu_fu_hao(rs_guang_li_yuan["dian_hua3"].ToString())));
        this.pageStr = this.pageStr.Replace("{$you_xiang}", base.huan_yuan_te_shu_fu_hao(rs_guang_li_yuan["you_xiang"].ToString()));
        this.pageStr = this.pageStr.Replace("{$bie_an}", base.huan_yuan_te_shu_fu_hao(rs_guang_li_yuan["bie_an"].ToString()));
        string wan_zhan_ming = base.huan_yuan_te_shu_fu_hao(rs_guang_li_yuan["wan_zhan_ming"].ToString());
        this.pageStr = this.pageStr.Replace("{$wan_zhan_ming}", wan_zhan_ming);
        // The title joins the fixed heading and the site name with a comma, for example
        // 司法鉴定相关文章,<wan_zhan_ming>.
        this.pageStr = this.pageStr.Replace("{$biao_ti}", (xin_xi_lie_biao_shang_biao_ti + ("," + wan_zhan_ming)));
        this.pageStr = this.pageStr.Replace("{$gong_zuo_shi_jian}", base.huan_yuan_te_shu_fu_hao(rs_guang_li_yuan["gong_zuo_shi_jian"].ToString()));
        this.pageStr = this.pageStr.Replace("{$tong_ji_dai_ma}", base.huan_yuan_te_shu_fu_hao(rs_guang_li_yuan["tong_ji_dai_ma"].ToString()));
        string fu_wu_fan_wei = "";
        // The wrapper div is added only when the column is non-empty, so an empty value leaves no
        // empty block; {$shuo_ming} below gets the raw column without huan_yuan_te_shu_fu_hao or
        // the wrapper.
        if ( (rs_guang_li_yuan["fu_wu_fan_wei"].ToString() != "") ) {
            fu_wu_fan_wei = ("<div class=\"di_nei_rong\">服务范围：" + (rs_guang_li_yuan["fu_wu_fan_wei"].ToString() + "</div>"));
        }
        this.pageStr = this.pageStr.Replace("{$fu_wu_fan_wei}", fu_wu_fan_wei);
        this.pageStr = this.pageStr.Replace("{$shuo_ming}", rs_guang_li_yuan["fu_wu_fan_wei"].ToString());
        // Each reader is closed and disposed, and the helper's Close is called before the next
        // GetDataReader; the same three steps follow the later two queries.
        rs_guang_li_yuan.Close();
        rs_guang_li_yuan.Dispose();
        guang_li_yuan.OleDbHelper2.Close();
        sql_ju_ti = "select id,xiang_mu_ming from [ding_bu_dao_hang]";
        System.Data.OleDb.OleDbDataReader rs_dao_hang = guang_li_yuan.OleDbHelper2.GetDataReader(sql_ju_ti);
        string ding_bu_dao_hang = "";
        // Each row becomes a link to ../../dbdh{id}/ plus a spacer div; with no rows the
        // placeholder becomes empty.
        while (rs_dao_hang.Read()) {
            ding_bu_dao_hang = (ding_bu_dao_hang + ( 
                        "<div class=\"ding_dao_hang1\"><a href=\"../../dbdh" + (rs_dao_hang["id"].ToString() + ( 
                            ("/\">" + ( 
                            (rs_dao_hang["xiang_mu_ming"].ToString() + "</a></div><div class=\"ding_dao_hang2\"></div>")))))));
        }
        rs_dao_hang.Close();
        rs_dao_hang.Dispose();
        guang_li_yuan.OleDbHelper2.Close();
        this.pageStr = this.pageStr.Replace("{$ding_bu_dao_hang}", ding_bu_dao_hang);
        string dang_qian_wei_zhi = ( 
            "您所处的位置：<a href=\"../../\" >首页</a> → " + (gong_si_qu_yu + xin_xi_lie_biao_shang_biao_ti));
        this.pageStr = this.pageStr.Replace("{$dang_qian_wei_zhi}", dang_qian_wei_zhi);
        sql_ju_ti = "select id,xiang_mu_ming,tu_biao from [quan_wei_ren_zheng]";
        System.Data.OleDb.OleDbDataReader rs_quan_wei_ren_zheng = guang_li_yuan.OleDbHelper2.GetDataReader(sql_ju_ti);
        string quan_wei_ren_zheng = "";
        // Each row adds a 34x34 icon from /tu_pian/ and a link to /qwrz{id}/.
        while (rs_quan_wei_ren_zheng.Read()) {
            quan_wei_ren_zheng = (quan_wei_ren_zheng + ( 
                        "<div class=\"z_l_an_niu_xia\"><div class=\"z_l_a_n_x_zuo\"><img src=\"/tu_pian/" + (rs_quan_wei_ren_zheng["tu_biao"].ToString() + ( 
                            "\" width=\"34\" height=\"34\" border=\"0\"></div><div class=\"z_l_a_n_x_yuo\"><a href=\"/qwrz" + (rs_quan_wei_ren_zheng["id"].ToString() + ( 
                            ("/\">" + ( 
                            (rs_quan_wei_ren_zheng["xiang_mu_ming"].ToString() + "</a></div></div>")))))))));
        }
        rs_quan_wei_ren_zheng.Close();
        rs_quan_wei_ren_zheng.Dispose();
        guang_li_yuan.OleDbHelper2.Close();
        this.pageStr = this.pageStr.Replace("{$quan_wei_ren_zheng}", quan_wei_ren_zheng);
        this.pageStr = this.pageStr.Replace("{$xin_xi_lie_biao_shang_biao_ti}", (gong_si_qu_yu + xin_xi_lie_biao_shang_biao_ti));
        // Cleared so the two placeholders do not appear as literal text.
        this.pageStr = this.pageStr.Replace("{$wen_zi_link_hang}", "");
        this.pageStr = this.pageStr.Replace("{$tu_pian_link_hang}", "");
        // {$di_ji_ye} is left in the pattern for fen_ye_lan2 to fill, giving links such as
        // /si_fa/y3/.
        this.pageStr = this.pageStr.Replace("{$xin_xi_lie_biao}", this.xin_xi_lie_biao_fen_ye("", "/si_fa/y{$di_ji_ye}/"));
        this.pageStr = (this.pageStr + base.fang_dao_ban("no"));
        string di_ji_ye_le = base.Request.QueryString["ye"];
        string page_url_str = "\\si_fa\\";
        // Missing, empty or "1" all map to the \si_fa\ folder and to "1" for xia_yi_ye; page 4 is
        // written to \si_fa\y4\Default.html, matching the pager links.
        if (di_ji_ye_le != "" && di_ji_ye_le != null && di_ji_ye_le != "1") {
            page_url_str = ("\\si_fa\\y" + (di_ji_ye_le + "\\"));
        }
        else {
            di_ji_ye_le = "1";
        }
        this.fo.writeOneFile(page_url_str, "Default.html", this.pageStr);
        // After the file is written the text is replaced, so the browser sees only the status
        // message, not the generated page.
        this.pageStr = this.xia_yi_ye(di_ji_ye_le);
        return this.pageStr;
    }
    
    /// <summary>
    /// cha_xun_tiao_jian sits between the table name and ORDER BY, so it must be empty or a
    /// complete WHERE clause.
    /// </summary>
    public string xin_xi_lie_biao_fen_ye(string cha_xun_tiao_jian, string fen_ye_url) {
        string str_jie_guo = "";
        string sql = "";
        string di_ji_ye_str = base.Request.QueryString["ye"];
        // Convert.ToInt32 returns 0 for null, so a missing ye gives 0 here, which fen_ye_lan2
        // treats like page 1.
        int di_ji_ye_int = (di_ji_ye_str == "") ? 0 : System.Convert.ToInt32(di_ji_ye_str);
        if (di_ji_ye_str == "" || di_ji_ye_str == null || di_ji_ye_str == "0") {
            di_ji_ye_str = "1";
        }
        int di_ji_ye = System.Convert.ToInt32(di_ji_ye_str);
        int mei_ye_tiao_shu = 25;
        int start_tiao_shu = ((di_ji_ye - 1) * mei_ye_tiao_shu);
        // Only the 666 highest ids are loaded, which caps the list at 27 pages (666 / 25 = 26.64,
        // rounded up).
        sql = ( 
                    "select top 666 id,biao_ti,fa_bu_shi_jian from [si_fa_jian_ding] " + (cha_xun_tiao_jian + " order by id desc"));
        System.Data.DataTable dt;
        dt = si_fa_jian_ding.OleDbHelper3.GetDataSet(sql).Tables[0];
        int dt_count = dt.Rows.Count;
        int tiao_shu_fan_wei;
        // The end is clamped to the row count: page 3 with 60 rows starts at 50 and stops at 60
        // instead of 75, showing 10 rows. A start past the end shows none.
        if ((start_tiao_shu + mei_ye_tiao_shu) <= dt.Rows.Count) {
            tiao_shu_fan_wei = (start_tiao_shu + mei_ye_tiao_shu);
        }
        else {
            tiao_shu_fan_wei = dt.Rows.Count;
        }
        for (
        int kai_shi_dian = start_tiao_shu; (kai_shi_dian < tiao_shu_fan_wei); kai_shi_dian = (kai_shi_dian + 1)) {
            str_jie_guo = ( 
                        str_jie_guo + ( 
                            "<div class=\"y_l_b_x_zuo\"><a href=../../si_fa/n" + (dt.Rows[kai_shi_dian]["id"].ToString() + ( 
                            ("/ target=_blank>" + ( 
                            (base.ti_qu_zi_fu(dt.Rows[kai_shi_dian]["biao_ti"].ToString(), 25) + ( 
                            ("</a></div><div class=\"y_l_b_x_yuo\">" + ( 
                            (dt.Rows[kai_shi_dian]["fa_bu_shi_jian"].ToString() + "</div>")))))))))));
        }
        // The full row count, not the rows shown, decides whether a pager is needed.
        if ( (dt_count > mei_ye_tiao_shu) ) {
            str_jie_guo = (str_jie_guo + "<div class=\"y_l_b_x_fen_ye\">");
            str_jie_guo = (str_jie_guo + this.fen_ye_lan2(di_ji_ye_int, mei_ye_tiao_shu, dt_count, fen_ye_url));
            str_jie_guo = (str_jie_guo + "</div>");
        }
        dt.Dispose();
        si_fa_jian_ding.OleDbHelper3.Close();
        return str_jie_guo;
    }
    
    /// <summary>
    /// Runs the same capped query as xin_xi_lie_biao_fen_ye, only to count rows, so both agree on
    /// the page total.
    /// </summary>
    public string xia_yi_ye(string dao_di_ji_ye_le) {
        string sql = "";
        string fan_hui_zhi = "";
        string where_tiao_jian = "";
        sql = ( 
                    "select top 666 id,biao_ti,fa_bu_shi_jian from [si_fa_jian_ding] " + (where_tiao_jian + " order by id desc"));
        System.Data.DataTable dt;
        dt = si_fa_jian_ding.OleDbHelper3.GetDataSet(sql).Tables[0];
        int dt_count = dt.Rows.Count;
        int mei_ye_tiao_shu = 25;
        int di_ji_ye = System.Convert.ToInt32(dao_di_ji_ye_le);
        int zong_ye_shu = (dt_count / mei_ye_tiao_shu);
        double zong_shu_ye = ((double)dt_count / mei_ye_tiao_shu);
        // Integer division plus this comparison rounds up: 60 rows give 2 and 2.4, so 3 pages.
        if ( (zong_shu_ye > ((double)(zong_ye_shu))) ) {
            zong_ye_shu = (zong_ye_shu + 1);
        }
        dt.Dispose();
        si_fa_jian_ding.OleDbHelper3.Close();
        // Below the last page, a meta refresh loads ?ye=n+1 after 1 second. On the last page, past
        // it, or with no rows, generation stops.
        if ( (di_ji_ye < zong_ye_shu) ) {
            fan_hui_zhi = ( 
                "<div class=\"jin_tai_sheng_cheng\">第 " + ( 
                    dao_di_ji_ye_le + ( 
                    " 页生成 成功  <meta http-equiv=\"refresh\" content=\"1;URL=?ye=" + ( 
                    (((di_ji_ye + 1)).ToString() + ( 
                    "\"><script language=\"JavaScript\">function myrefresh(){window.location.reload();}setTimeout(\'myrefresh()\',5000);</script></div>"))))));
        }
        else {
            fan_hui_zhi = "<div class=\"jin_tai_sheng_cheng\">生成完毕</div>";
        }
        return fan_hui_zhi;
    }
    
    /// <summary>
    /// url is the link pattern for page n; the total is rounded up as in xia_yi_ye.
    /// </summary>
    public string fen_ye_lan2(int di_ji_ye, int mei_ye_tiao_shu, int zong_tiao_shu, string url) {
        int zong_ye_shu = (zong_tiao_shu / mei_ye_tiao_shu);
        double zong_shu_ye = ((double)(zong_tiao_shu) / (double)(mei_ye_tiao_shu));
        if ( (zong_shu_ye > ((double)(zong_ye_shu))) ) {
            zong_ye_shu = (zong_ye_shu + 1);
        }
        string fen_ye_str = "";
        int ji_shu_qi = di_ji_ye;
        // For page 0 or 1, it shows a bold 1 when there is more than one page, then links to pages
        // 2 to 10 at most, then 最后一页 if pages remain; with 27 pages ji_shu_qi ends at 11, so the
        // last link points to 27.
        if ( ((di_ji_ye == 0)  
                    || (di_ji_ye == 1)) ) {
            if ( (zong_ye_shu > 1) ) {
                fen_ye_str = (fen_ye_str + "<span class=fen_yeb><strong>1</strong></span> ");
            }
            ji_shu_qi = 2;
            for (
            int i = 0; (i < 9); i = (i + 1)) {
                if ( (ji_shu_qi > zong_ye_shu) ) {
                    break;
                }
                fen_ye_str = ( 
                            fen_ye_str + ( 
                                "<span class=fen_yea><a href=\"" + ( 
                                    url.Replace("{$di_ji_ye}", System.Convert.ToString((i + 2)))) + ( 
                                    ("\">" + ( 
                                    (ji_shu_qi + "</a></span> "))))));
                ji_shu_qi = (ji_shu_qi + 1);
            }
            if ( (ji_shu_qi <= zong_ye_shu) ) {
                fen_ye_str = (fen_ye_str + ("<span class=fen_yea><a href=\"" + ( 
                    url.Replace("{$di_ji_ye}", zong_ye_shu.ToString()) + "\">最后一页</a></span> ")));
            }
        }
        else {
            int int_shang_yi_ye = 0;
            // ji_shu_qi becomes current page minus one, which is why the bold test below compares
            // it with int_shang_yi_ye - 1.
            ji_shu_qi = (ji_shu_qi - 1);
            // Steps back up to 8 pages to find the first number shown, stopping at 1: page 15
            // gives 14 - 8 = 6, and page 5 reaches 0 at i = 4 and is set to 1.
            for (
            int i = 1; (i < 9); i = (i + 1)) {
                int_shang_yi_ye = (ji_shu_qi - i);
                if ( (int_shang_yi_ye < 1) ) {
                    int_shang_yi_ye = 1;
                    break;
                }
            }
            // Removing y{$di_ji_ye}/ points the link at /si_fa/, the folder written for page 1.
            if ( (int_shang_yi_ye > 1) ) {
                fen_ye_str = (fen_ye_str + ("<span class=fen_yea><a href=\"" + ( 
                    url.Replace("y{$di_ji_ye}/", "") + "\">第一页</a></span> ")));
            }
            // Shows at most 12 numbers, stopping at the last page: page 15 of 27 lists 6 to 17
            // with 15 in bold.
            for (
            int i = 0; (i < 12); i = (i + 1)) {
                if ( ((int_shang_yi_ye - 1) == ji_shu_qi) ) {
                    fen_ye_str = ( 
                        fen_ye_str + ( 
                            "<span class=fen_yeb>" + ( 
                                System.Convert.ToString(int_shang_yi_ye) + "</span> ")));
                }
                else {
                    // Page 1 uses the stripped URL because no y1 folder is written.
                    if ( (int_shang_yi_ye == 1) ) {
                        fen_ye_str = ( 
                            fen_ye_str + ( 
                                "<span class=fen_yea><a href=\"" + ( 
                                    url.Replace("y{$di_ji_ye}/", "") + ( 
                                    ("\">" + ( 
                                    (System.Convert.ToString(int_shang_yi_ye) + "</a></span> ")))))));
                    }
                    else {
                        fen_ye_str = ( 
                            fen_ye_str + ( 
                                "<span class=fen_yea><a href=\"" + ( 
                                    url.Replace("{$di_ji_ye}", int_shang_yi_ye.ToString()) + ( 
                                    ("\">" + ( 
                                    (System.Convert.ToString(int_shang_yi_ye) + "</a></span> ")))))));
                    }
                }
                if ( (int_shang_yi_ye >= zong_ye_shu) || (i == 11) ) {
                    break;
                }
                int_shang_yi_ye = (int_shang_yi_ye + 1);
            }
            // int_shang_yi_ye is the last number shown, so the last-page link appears only when
            // later pages are hidden.
            if ( (int_shang_yi_ye < zong_ye_shu) ) {
                fen_ye_str = (fen_ye_str + ("<span class=fen_yea><a href=\"" + ( 
                    url.Replace("{$di_ji_ye}", zong_ye_shu.ToString()) + "\">最后一页</a></span> ")));
            }
        }
        return fen_ye_str;
    }
}
