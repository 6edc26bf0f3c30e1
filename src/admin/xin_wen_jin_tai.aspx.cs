using System;
/// <summary>
/// Page class that turns the news list into static HTML, one page per request, with session state
/// enabled through the marker interface.
/// </summary>
public class xin_wen_jin_tai : PublicClass, System.Web.SessionState.IRequiresSessionState {
    /// <summary>
    /// Builds list page N (from the "ye" query value) from the header, list and footer templates
    /// and writes it to disk. It returns a progress fragment that moves the browser on to page N+1,
    /// so repeated requests generate every page in turn.
    /// </summary>
    public string xin_wen_jin_tai2() {
        
 // Anyone whose back-end login status differs from the expected value is redirected to the login
 // page, and none of the page is built.
 if (deng_lu_zhuang_tai("hou_tai") != "已登陆")
         {
             Response.Redirect("deng_lu.aspx");
         }
        
 // The three templates are joined first, so each Replace below fills placeholders in the header,
 // body and footer together.
 pageStr = fo.readOneFile("\\mo_ban\\", "tou.html"); 
        
pageStr += fo.readOneFile("\\mo_ban\\lie_biao\\", "xin_wen_jin_tai.html");
        
pageStr += fo.readOneFile("\\mo_ban\\", "wei.html"); 
        
 string wen_zhang_lei_ming = "亲子鉴定新闻"; 
        
 string sql = "select gong_si_qu_yu,lian_xi_ren,di_zhi,dian_hua1,dian_hua2,dian_hua3,you_xiang,bie_an,wan_zhan_ming,gong_zuo_shi_jian,tong_ji_dai_ma,fu_wu_fan_wei from [guang_li_yuan] where id = 1";
        
 System.Data.OleDb.OleDbDataReader dataReader = guang_li_yuan.OleDbHelper2.GetDataReader(sql);
        
 // Reads the single settings row with id 1; every site-wide placeholder below comes from this one
 // row.
 dataReader.Read(); 
        
 // Kept in a variable because the breadcrumb and the list heading reuse it further down.
 string gong_si_qu_yu = huan_yuan_te_shu_fu_hao(dataReader["gong_si_qu_yu"].ToString()); 
        
pageStr = pageStr.Replace("{$gong_si_qu_yu}", gong_si_qu_yu);
        
pageStr = pageStr.Replace("{$lian_xi_ren}", huan_yuan_te_shu_fu_hao(dataReader["lian_xi_ren"].ToString()));
        
pageStr = pageStr.Replace("{$di_zhi}", huan_yuan_te_shu_fu_hao(dataReader["di_zhi"].ToString()));
        
pageStr = pageStr.Replace("{$dian_hua1}", huan_yuan_te_shu_fu_hao(dataReader["dian_hua1"].ToString()));
        
// A " - " separator is put before the second and third phone numbers even when they are empty.
pageStr = pageStr.Replace("{$dian_hua2}", " - " + huan_yuan_te_shu_fu_hao(dataReader["dian_hua2"].ToString()));
        
pageStr = pageStr.Replace("{$dian_hua3}", " - " + huan_yuan_te_shu_fu_hao(dataReader["dian_hua3"].ToString()));
        
pageStr = pageStr.Replace("{$you_xiang}", huan_yuan_te_shu_fu_hao(dataReader["you_xiang"].ToString()));
        
pageStr = pageStr.Replace("{$bie_an}", huan_yuan_te_shu_fu_hao(dataReader["bie_an"].ToString()));
        
 // The site name is reused in the page title as "category,site name".
 string wang_zhan_ming = huan_yuan_te_shu_fu_hao(dataReader["wan_zhan_ming"].ToString()); 
        
pageStr = pageStr.Replace("{$wan_zhan_ming}", wang_zhan_ming); 
        
pageStr = pageStr.Replace("{$biao_ti}", wen_zhang_lei_ming + "," + wang_zhan_ming); 
        
pageStr = pageStr.Replace("{$gong_zuo_shi_jian}", huan_yuan_te_shu_fu_hao(dataReader["gong_zuo_shi_jian"].ToString()));
        
pageStr = pageStr.Replace("{$tong_ji_dai_ma}", huan_yuan_te_shu_fu_hao(dataReader["tong_ji_dai_ma"].ToString())); 
        
 string fu_wu_fan_wei = "";
        
 // The service-area block appears only when the column is non-empty. The raw value, without
 // huan_yuan_te_shu_fu_hao, also fills {$shuo_ming}.
 if (dataReader["fu_wu_fan_wei"].ToString() != "")
         {
             fu_wu_fan_wei = "<div class=\"di_nei_rong\">服务范围：" + dataReader["fu_wu_fan_wei"].ToString() + "</div>";
         } 
        
pageStr = pageStr.Replace("{$fu_wu_fan_wei}", fu_wu_fan_wei);
        
pageStr = pageStr.Replace("{$shuo_ming}", dataReader["fu_wu_fan_wei"].ToString());
        

        // The reader and the shared helper are closed before the helper runs the next query.
        dataReader.Close();
        dataReader.Dispose();
        guang_li_yuan.OleDbHelper2.Close();
        
        sql = "select id,xiang_mu_ming from [ding_bu_dao_hang]";
        dataReader = guang_li_yuan.OleDbHelper2.GetDataReader(sql);
        string ding_bu_dao_hang = "";
        while (dataReader.Read())
            { 
            // Each nav entry links to ../../dbdh{id}/ and is followed by an empty separator div.
            ding_bu_dao_hang += "<div class=\"ding_dao_hang1\"><a href=\"../../dbdh" + dataReader["id"].ToString() + "/\">" + dataReader["xiang_mu_ming"].ToString() + "</a></div><div class=\"ding_dao_hang2\"></div>";
        }
        dataReader.Close();
        dataReader.Dispose();
        guang_li_yuan.OleDbHelper2.Close(); 
        
pageStr = pageStr.Replace("{$ding_bu_dao_hang}", ding_bu_dao_hang);
        
 string dang_qian_wei_zhi = "您所处的位置：<a href=\"../../\" >首页</a> → " + gong_si_qu_yu + wen_zhang_lei_ming; 
        
pageStr = pageStr.Replace("{$dang_qian_wei_zhi}", dang_qian_wei_zhi);
        

        sql = "select id,xiang_mu_ming,tu_biao from [quan_wei_ren_zheng]";
        dataReader = guang_li_yuan.OleDbHelper2.GetDataReader(sql);
        string quan_wei_ren_zheng = "";
        while (dataReader.Read())
        { 
            // Icons load from /tu_pian/ at 34x34, and each entry links to /qwrz{id}/.
            quan_wei_ren_zheng += "<div class=\"z_l_an_niu_xia\"><div class=\"z_l_a_n_x_zuo\"><img src=\"/tu_pian/" + dataReader["tu_biao"].ToString() + "\" width=\"34\" height=\"34\" border=\"0\"></div><div class=\"z_l_a_n_x_yuo\"><a href=\"/qwrz" + dataReader["id"].ToString() + "/\">" + dataReader["xiang_mu_ming"].ToString() + "</a></div></div>";
        }
        dataReader.Close();
        dataReader.Dispose();
        guang_li_yuan.OleDbHelper2.Close();
        
pageStr = pageStr.Replace("{$quan_wei_ren_zheng}", quan_wei_ren_zheng); 
        
pageStr = pageStr.Replace("{$xin_xi_lie_biao_shang_biao_ti}", gong_si_qu_yu + wen_zhang_lei_ming);
        
// Both link-row placeholders are cleared, so their markers never reach the output.
pageStr = pageStr.Replace("{$wen_zi_link_hang}", "");
        
pageStr = pageStr.Replace("{$tu_pian_link_hang}", "");
        
// {$di_ji_ye} in this URL pattern is left for fen_ye_lan2 to replace with page numbers. Page 1
// lives at /xin_wen/ itself.
pageStr = pageStr.Replace("{$xin_xi_lie_biao}", xin_xi_lie_biao_fen_ye("", "/xin_wen/y{$di_ji_ye}/"));
        
 pageStr += fang_dao_ban("no"); 
        
// A missing or empty page value, or "1", writes to \xin_wen\. Page 3 writes to \xin_wen\y3\, which
// matches the pager's y{page} links.
string 页数 = Request.QueryString["ye"];
             string 生成目录 = "\\xin_wen\\";
             if (页数 != "" && 页数 != null && 页数 != "1")
             {
                 生成目录 = "\\xin_wen\\y" + 页数 + "\\";
             }
             else
             {
                页数 = "1";
             }
             
             fo.writeOneFile(生成目录, "Default.html", pageStr);
             // pageStr is overwritten with the progress fragment only after the file is written,
             // so the response shows status, not the list.
             pageStr = xia_yi_ye(页数); 
        
 return pageStr; 
    }

	/// <summary>
	/// Returns one page of news links (25 per page) and, when there is more than one page, the
	/// pager. The page comes from the "ye" query value, and cha_xun_tiao_jian is inserted before
	/// ORDER BY, so it is either empty or a whole WHERE clause.
	/// </summary>
	public string xin_xi_lie_biao_fen_ye(string cha_xun_tiao_jian ,string fen_ye_url) {		
		string xin_xi_lie_biao = "";	
		string di_ji_ye = "";
		di_ji_ye = Request.QueryString["ye"];
		// Convert.ToInt32 returns 0 for a null string, so a missing page gives 0, which
		// fen_ye_lan2 treats like page 1.
		int di_ji_ye_int = (di_ji_ye == "") ? 0 : Convert.ToInt32(di_ji_ye);
		if(di_ji_ye == "" || di_ji_ye == null || di_ji_ye == "0"){
			di_ji_ye = "1";
		}
		int dang_qian_ye = Convert.ToInt32(di_ji_ye);
		int mei_ye_tiao_shu = 25;
		// Page 3 starts at row index 50. At most 666 of the newest rows are fetched, so there are
		// at most 27 pages.
		int kai_shi_tiao_shu = (dang_qian_ye-1) * mei_ye_tiao_shu;
		string sql = "select top 666 id,biao_ti,fa_bu_shi_jian from [xin_wen] " + cha_xun_tiao_jian + " order by id desc";
		System.Data.DataTable dt = xin_wen.OleDbHelper.GetDataSet(sql).Tables[0];
		int zong_tiao_shu = dt.Rows.Count;
		int jie_shu_tiao_shu = 0;
		// The end index is clamped to the row count. With 60 rows, page 3 covers indexes 50 to 59.
		if((kai_shi_tiao_shu+mei_ye_tiao_shu) >dt.Rows.Count){
			jie_shu_tiao_shu = dt.Rows.Count;
		}else{
			jie_shu_tiao_shu = kai_shi_tiao_shu+mei_ye_tiao_shu;
		}
		
        
		for(int i=kai_shi_tiao_shu;i<jie_shu_tiao_shu;i++){
		
		// Titles are passed through ti_qu_zi_fu with 25, and the publish time goes in a second
		// div.
		xin_xi_lie_biao = xin_xi_lie_biao + 
"<div class=\"y_l_b_x_zuo\"><a href=../../xin_wen/n" + dt.Rows[i]["id"].ToString() + "/ target=_blank>" + ti_qu_zi_fu(dt.Rows[i]["biao_ti"].ToString(),25) + "</a></div><div class=\"y_l_b_x_yuo\">" + dt.Rows[i]["fa_bu_shi_jian"].ToString() + "</div>";
		
		}
		
		
		// The pager is added only when the total is over 25, so a single page has none.
		if(zong_tiao_shu > mei_ye_tiao_shu){
		xin_xi_lie_biao = xin_xi_lie_biao + "<div class=\"y_l_b_x_fen_ye\">";
		xin_xi_lie_biao = xin_xi_lie_biao + fen_ye_lan2(di_ji_ye_int,mei_ye_tiao_shu,zong_tiao_shu,fen_ye_url);		
		xin_xi_lie_biao = xin_xi_lie_biao + "</div>";
		}
		
		dt.Dispose();
		xin_wen.OleDbHelper.Close();
		return xin_xi_lie_biao;
	} 
	
	/// <summary>
	/// Works out the total page count from the same query with no condition. Until the last page it
	/// returns a notice that refreshes to ?ye=N+1 after one second, with a script reload after five
	/// seconds; on the last page it returns the done message.
	/// </summary>
	public string xia_yi_ye(string dao_di_ji_ye_le){	
		string cha_xun_tiao_jian = "";
		
		string fan_hui_zhi = "";		
		string sql = "select top 666 id,biao_ti,fa_bu_shi_jian from [xin_wen] " + cha_xun_tiao_jian + " order by id desc";
		System.Data.DataTable dt = xin_wen.OleDbHelper.GetDataSet(sql).Tables[0];
		int zong_tiao_shu = dt.Rows.Count;
		int mei_ye_tiao_shu = 25;
		int dao_di_ji_ye = Convert.ToInt32(dao_di_ji_ye_le);
		// Integer division plus a check against the exact quotient gives the ceiling: 60 rows
		// gives 2 against 2.4, so 3 pages.
		int zong_ye_shu = zong_tiao_shu / mei_ye_tiao_shu;
        double shang = (double)zong_tiao_shu / (double)mei_ye_tiao_shu;
        if (zong_ye_shu < shang)
        {
            zong_ye_shu = zong_ye_shu + 1;            
        }
        
		dt.Dispose();
        xin_wen.OleDbHelper.Close();	
		
		if (dao_di_ji_ye < zong_ye_shu)
			fan_hui_zhi = "<div class=\"jin_tai_sheng_cheng\">第 " + dao_di_ji_ye_le + " 页生成 成功  <meta http-equiv=\"refresh\" content=\"1;URL=?ye=" + (dao_di_ji_ye+1) + "\"><script language=\"JavaScript\">"
			+ "function myrefresh(){window.location.reload();}"
			+ "setTimeout('myrefresh()',5000);"
			+ "</script></div>";
		else
			fan_hui_zhi = "<div class=\"jin_tai_sheng_cheng\">生成完毕</div>";
		return fan_hui_zhi;
	}
	
	/// <summary>
	/// Builds the pager HTML. On page 0 or 1 it lists page 1 bold and then links to up to nine
	/// following pages. Otherwise it shows a window of up to 12 numbers that starts at most eight
	/// pages before the current one.
	/// </summary>
	public string fen_ye_lan2(int di_ji_ye,int mei_ye_tiao_shu,int zong_tiao_shu,string url)
	{	
		int ye = di_ji_ye;
		int zong_ye_shu = zong_tiao_shu / mei_ye_tiao_shu;
        double shang = (double)zong_tiao_shu / (double)mei_ye_tiao_shu;
        if (zong_ye_shu < shang)
        {
            zong_ye_shu = zong_ye_shu + 1;			
        }
		string fen_ye_str = "";
		if(ye == 0 || ye == 1){

			if(zong_ye_shu > 1){
				fen_ye_str = fen_ye_str + "<span class=fen_yeb><strong>1</strong></span> ";
			}
			// With 27 pages, this branch links pages 2 to 10. ye ends at 11, which is still within
			// 27, so a last-page link is added.
			ye = 2;
			for(int i=0;i<9;i++){				
				if(ye > zong_ye_shu)
					break;
				fen_ye_str = fen_ye_str + "<span class=fen_yea><a href=\"" + url.Replace("{$di_ji_ye}",Convert.ToString(i+2)) + "\">"+ye+"</a></span> ";
				ye = ye + 1;
			}
			if(ye <= zong_ye_shu){
				fen_ye_str = fen_ye_str + "<span class=fen_yea><a href=\"" + url.Replace("{$di_ji_ye}",zong_ye_shu.ToString()) + "\">最后一页</a></span> ";
			}
		}else{
			int a = 0;
			ye = ye - 1;			
			// This loop leaves a at max(1, current-9). For page 12, ye is 11 and a ends at 3.
			for(int j=1;j<9;j++){
				a = ye - j;
				if(a < 1){
					a = 1;
					break;
				}
			}
			if(a >1){
				// The first-page link removes the y{page}/ segment so that it points at the list
				// root.
				fen_ye_str = fen_ye_str + "<span class=fen_yea><a href=\"" + url.Replace("y{$di_ji_ye}/","") + "\">第一页</a></span> ";
			}
													
			for(int k=0;k<12;k++){
				// a-1 equals ye only when a is the current page, which is shown bold without a
				// link.
				if(a - 1 == ye){
				fen_ye_str = fen_ye_str + "<span class=fen_yeb>"+a+"</span> ";
				}
				else
				{
					if(a == 1)
						fen_ye_str = fen_ye_str + "<span class=fen_yea><a href=\"" + url.Replace("y{$di_ji_ye}/","") + "\">"+a+"</a></span> ";
					else
					{
						fen_ye_str = fen_ye_str + "<span class=fen_yea><a href=\"" + url.Replace("{$di_ji_ye}",a.ToString()) + "\">"+a+"</a></span> ";
					}
				}				
				// The window stops at the last page or after 12 entries. Page 12 of 27 shows pages
				// 3 to 14 and then a last-page link.
				if(a >=zong_ye_shu || k == 11){
					break;
				}
				a = a+1;
				
			}
			if(a < zong_ye_shu){
				fen_ye_str = fen_ye_str + "<span class=fen_yea><a href=\"" + url.Replace("{$di_ji_ye}",zong_ye_shu.ToString()) + "\">最后一页</a></span> ";
			}
		}
		return fen_ye_str;
	}
    
    /// <summary>
    /// Reads the templates and writes each generated Default.html.
    /// </summary>
    private DRADERO.Common.FileOper fo = new DRADERO.Common.FileOper();
    
    /// <summary>
    /// Collects the page being built, and then the progress fragment that is returned.
    /// </summary>
    private string pageStr = string.Empty;
}
