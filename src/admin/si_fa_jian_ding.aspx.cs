using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DRADERO.Common;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using si_fa_jian_ding;
using guang_li_yuan;

public partial class admin_si_fa_jian_ding : PublicClass, System.Web.SessionState.IRequiresSessionState
{ 
    FileOper fo = new FileOper();
    string pageStr = string.Empty;
    public string si_fa_jian_ding()
    {
       
        if (deng_lu_zhuang_tai("hou_tai") != "已登陆")
        {
            Response.Redirect("deng_lu.aspx");
        }
        pageStr=fo.readOneFile("\\admin\\", "si_fa_jian_ding.html");

        string xing_wei = Request.QueryString["xing_wei"] ?? "";
        string guang_li = "";
        string cha_xun_tiao_jian = "";
        string sql = "";
        string xin_xi_lie_biao = "";
        string xin_xi_id = an_quan_id(Request.QueryString["xin_xi_id"]);


        string biao_ti = Request.Form["biao_ti"];
        string neirong = Request.Form["Content"];
        OleDbDataReader Reader;
        switch (xing_wei)
        {
            case "":
                //默认打开
                guang_li = fo.readOneFile("\\admin\\si_fa_jian_ding\\", "mo_ren.html");
                xin_xi_lie_biao = xin_xi_lie_biao_fen_ye(cha_xun_tiao_jian, "?ye={$di_ji_ye}");
                break;
            case "tian_jia_si_fa_jian_ding":
                //添加司法鉴定新闻
                guang_li = fo.readOneFile("\\admin\\si_fa_jian_ding\\", "tian_jia_si_fa_jian_ding.html");
                break;
            case "guang_li_xin_xi":
                //管理新闻信息
                guang_li = fo.readOneFile("\\admin\\si_fa_jian_ding\\", "guang_li_xin_xi.html");
                guang_li = guang_li.Replace("{$xin_xi_id}", xin_xi_id);
                sql = "select id,biao_ti,nei_rong,fa_bu_shi_jian from [si_fa_jian_ding] where id = " + xin_xi_id;
                Reader = OleDbHelper3.GetDataReader(sql);
                Reader.Read();
                guang_li = guang_li.Replace("{$biao_ti}", Reader["biao_ti"].ToString());
                guang_li = guang_li.Replace("{$nei_rong}", huan_yuan_te_shu_fu_hao(Reader["nei_rong"].ToString()));
                guang_li = guang_li.Replace("{$fa_bu_shi_jian}", Reader["fa_bu_shi_jian"].ToString());
                Reader.Close(); Reader.Dispose(); OleDbHelper3.Close();
                break;
            case "shang_chu_xin_xi":
                //删除信息
                if (!ling_pai_dui()) { break; }  //删除链接要带本会话的令牌
                sql = "delete from si_fa_jian_ding where id = " + xin_xi_id;
                OleDbHelper3.ExecuteCmd(sql);
                OleDbHelper3.Close();
                string mu_lu = "si_fa\\n" + xin_xi_id + "\\";
                string lu_jing = Server.MapPath("~") + "\\" + mu_lu;
                if (System.IO.Directory.Exists(lu_jing))
                {
                    System.IO.File.Delete(lu_jing + "Default.html");
                    System.IO.Directory.Delete(lu_jing);
                }
                Response.Redirect("Default.aspx"); 
                break;
            case "ti_jiao_si_fa_jian_ding":
                //新闻提交插入数据库
                DateTime RIQI = DateTime.Now;
                sql = "insert into [si_fa_jian_ding](biao_ti,nei_rong,fa_bu_shi_jian) values('" + zhuan_yi_dan_yin_hao(biao_ti) + "','" + zhuan_yi_dan_yin_hao(neirong) + "','" + RIQI.Year + "年" + RIQI.Month + "月" + RIQI.Day + "日')";
                OleDbHelper3.ExecuteCmd(sql);
                sql = "select top 1 id,biao_ti,nei_rong,fa_bu_shi_jian from si_fa_jian_ding order by id desc";
                Reader = OleDbHelper3.GetDataReader(sql);
                Reader.Read();
                jin_tai_sheng_cheng(Reader["id"].ToString(), Reader["biao_ti"].ToString(), Reader["nei_rong"].ToString(), "si_fa");
                Reader.Close(); Reader.Dispose(); OleDbHelper3.Close();
                Response.Redirect("si_fa_jian_ding.aspx");
                break;
            case "xiu_gai":

                //修改信息
                sql = "update si_fa_jian_ding set biao_ti = '" + zhuan_yi_dan_yin_hao(biao_ti) + "',nei_rong = '" + zhuan_yi_dan_yin_hao(neirong) + "' where id = " + xin_xi_id;
                OleDbHelper3.ExecuteCmd(sql);
                OleDbHelper3.Close();
                jin_tai_sheng_cheng(xin_xi_id, biao_ti, neirong, "si_fa");
                Response.Write("<script> alert('司法鉴定文章修改成功 '); </script>");
                Response.Write("<body onload=\"setTimeout('self.close();',100)\">");

                break;
            case "tong_guo_shen_he":
                Response.Write("<body onload=\"setTimeout('self.close();',100)\">");
                break;
            default:
                break;
        }

        guang_li = guang_li.Replace("{$xin_xi_lie_biao}", xin_xi_lie_biao);
        
        pageStr = pageStr.Replace("{$xin_xi_guang_li}", guang_li);
        return pageStr;
    }
    //信息编号只允许数字
    private static string an_quan_id(string id)
    {
        if (id == null)
        {
            return null;
        }
        int shu_zi;
        if (int.TryParse(id, out shu_zi))
        {
            return shu_zi.ToString();
        }
        return "0";
    }
    //转义单引号
    private static string zhuan_yi_dan_yin_hao(string zhi)
    {
        if (zhi == null)
        {
            return zhi;
        }
        return zhi.Replace("'", "''");
    }
    //信息列表分页
    public string xin_xi_lie_biao_fen_ye(string cha_xun_tiao_jian, string fen_ye_url)
    {
        string xinwenbiao = "";
        string fenye = "";
        fenye = Request.QueryString["ye"];
        int chuan_ru_ye = (fenye == "") ? 0 : Convert.ToInt32(fenye);
        if (fenye == "" || fenye == null || fenye == "0")
        {
            fenye = "1";
        }
        int dangqianye = Convert.ToInt32(fenye);
        int mei_ye_tiao_shu = 15;  //每页显示的条数
        int first = (dangqianye - 1) * mei_ye_tiao_shu;
        fenye = "select top 666 id,biao_ti,nei_rong,fa_bu_shi_jian from si_fa_jian_ding " + cha_xun_tiao_jian + " order by id desc";
        DataTable dt = OleDbHelper3.GetDataSet(fenye).Tables[0];
        int zongshu = dt.Rows.Count;
        int last;
        if (first + mei_ye_tiao_shu > dt.Rows.Count)
        {
            last = dt.Rows.Count;
        }
        else
        {
            last = first + mei_ye_tiao_shu;
        }
        xinwenbiao = xinwenbiao + "<div class=\"hou_tai_yong_hu_tao\"><div class=\"h_t_y_h_lie\">标题</div><div class=\"h_t_y_h_lie2\">发布时间</div><div class=\"h_t_y_h_lie3\"> - - </div><div class=\"h_t_y_h_lie4\"> - - </div></div>";
        for (int i = first; i < last; i++)
        {
            xinwenbiao = xinwenbiao + "<div class=\"hou_tai_yong_hu_tao\"><div class=\"h_t_y_h_lie\"><a href=../si_fa/n" + dt.Rows[i]["id"].ToString() + "/ target=_blank>" + dt.Rows[i]["biao_ti"].ToString() + "</a></div><div class=\"h_t_y_h_lie2\">" + dt.Rows[i]["fa_bu_shi_jian"].ToString() + "</div><div class=\"h_t_y_h_lie3\"><a href=\"javascript:shang_chu('si_fa_jian_ding.aspx?xing_wei=shang_chu_xin_xi&xin_xi_id=" + dt.Rows[i]["id"].ToString() + "&ling_pai=" + ling_pai() + "');\" target=_top> 删除 </a></div><div class=\"h_t_y_h_lie4\"><a href=\"si_fa_jian_ding.aspx?xing_wei=guang_li_xin_xi&xin_xi_id=" + dt.Rows[i]["id"].ToString() + "\" target=\"_blank\"> 修改 </a></div></div>";
        }
        if (zongshu > mei_ye_tiao_shu)
        {
            xinwenbiao += "<div class=\"fen_ye\">";

            xinwenbiao += fen_ye_lan(chuan_ru_ye, mei_ye_tiao_shu, zongshu, fen_ye_url);

            xinwenbiao += "</div>";
        }
        dt.Dispose();
        OleDbHelper3.Close();

        
        return xinwenbiao;
    }
    //静态化生成
    public void jin_tai_sheng_cheng(string xin_xi_id, string biao_ti, string nei_rong, string mu_lu)
    {
        //动态生成信息页面
        string pageStr = fo.readOneFile("\\mo_ban\\", "tou.html");   //静态页用自己的字符串，不动后台页面的 pageStr
        pageStr = pageStr + fo.readOneFile("\\mo_ban\\wen_zhang\\", "wen_zhang.html");
        pageStr = pageStr + fo.readOneFile("\\mo_ban\\", "wei.html"); 
        string shuoming = huan_yuan_te_shu_fu_hao(nei_rong);
        string xinzhuanhuan2 = "";
        string[] xinzhuanhuan = Regex.Split(shuoming, @">", RegexOptions.IgnoreCase);
        shuoming = "";
        for (int i = 0; i < xinzhuanhuan.Length; i++)
        {
            xinzhuanhuan2 = xinzhuanhuan[i].Replace("<", "f4ytjsi6kols5u5");
            shuoming += Regex.Split(xinzhuanhuan2, @"f4ytjsi6kols5u5", RegexOptions.IgnoreCase)[0];
        }
        xinzhuanhuan = Regex.Split(shuoming, @"}", RegexOptions.IgnoreCase);
        shuoming = "";
        for (int i = 0; i < xinzhuanhuan.Length; i++)
        {
            xinzhuanhuan2 = xinzhuanhuan[i].Replace("{", "f4ytjsi6kols5u5");
            shuoming += Regex.Split(xinzhuanhuan2, @"f4ytjsi6kols5u5", RegexOptions.IgnoreCase)[0];
            shuoming = shuoming.Replace("&nbsp;", "");
        }
        pageStr = pageStr.Replace("{$shuo_ming}", ti_qu_zi_fu(shuoming, 100));
        string sql = "select gong_si_qu_yu,lian_xi_ren,di_zhi,dian_hua1,dian_hua2,dian_hua3,you_xiang,bie_an,wan_zhan_ming,gong_zuo_shi_jian,tong_ji_dai_ma,fu_wu_fan_wei from [guang_li_yuan] where id = 1";
        OleDbDataReader Reader = OleDbHelper2.GetDataReader(sql);
        Reader.Read();
        string gong_si_qu_yu = huan_yuan_te_shu_fu_hao(Reader["gong_si_qu_yu"].ToString());
        pageStr = pageStr.Replace("{$gong_si_qu_yu}", gong_si_qu_yu);
        pageStr = pageStr.Replace("{$lian_xi_ren}", huan_yuan_te_shu_fu_hao( Reader["lian_xi_ren"].ToString()));
        pageStr = pageStr.Replace("{$di_zhi}", huan_yuan_te_shu_fu_hao( Reader["di_zhi"].ToString()));
        pageStr = pageStr.Replace("{$dian_hua1}", huan_yuan_te_shu_fu_hao( Reader["dian_hua1"].ToString()));
        pageStr = pageStr.Replace("{$dian_hua2}", " - " + huan_yuan_te_shu_fu_hao( Reader["dian_hua2"].ToString()));
        pageStr = pageStr.Replace("{$dian_hua3}", " - " + huan_yuan_te_shu_fu_hao( Reader["dian_hua3"].ToString()));
        pageStr = pageStr.Replace("{$you_xiang}", huan_yuan_te_shu_fu_hao( Reader["you_xiang"].ToString()));
        pageStr = pageStr.Replace("{$bie_an}", huan_yuan_te_shu_fu_hao( Reader["bie_an"].ToString()));
        string wan_zhan_ming = huan_yuan_te_shu_fu_hao(Reader["wan_zhan_ming"].ToString());
        pageStr = pageStr.Replace("{$wan_zhan_ming}", wan_zhan_ming);
        pageStr = pageStr.Replace("{$biao_ti}", biao_ti + "," + wan_zhan_ming);
        pageStr = pageStr.Replace("{$gong_zuo_shi_jian}", huan_yuan_te_shu_fu_hao( Reader["gong_zuo_shi_jian"].ToString()));
        pageStr = pageStr.Replace("{$tong_ji_dai_ma}", huan_yuan_te_shu_fu_hao( Reader["tong_ji_dai_ma"].ToString()));
        string fuwufanwei = "";
        if (Reader["fu_wu_fan_wei"].ToString() != "")
        {
            fuwufanwei = "<div class=\"di_nei_rong\">服务范围：" + Reader["fu_wu_fan_wei"].ToString() + "</div>";
        }
        pageStr = pageStr.Replace("{$fu_wu_fan_wei}", fuwufanwei);
        Reader.Close(); Reader.Dispose(); OleDbHelper2.Close();
        //读取顶部导航列表
        sql = "select id,xiang_mu_ming from [ding_bu_dao_hang]";
        Reader = OleDbHelper2.GetDataReader(sql);
        string dingbudaohang = "";
        while (Reader.Read())
        {
            dingbudaohang = dingbudaohang + "<div class=\"ding_dao_hang1\"><a href=\"../../dbdh" + Reader["id"].ToString() + "/\">"
                + Reader["xiang_mu_ming"].ToString() + "</a></div><div class=\"ding_dao_hang2\"></div>";
        }
        Reader.Close(); Reader.Dispose(); OleDbHelper2.Close();
        pageStr = pageStr.Replace("{$ding_bu_dao_hang}", dingbudaohang);
        string dangqianweizhi = "您所处的位置：<a href=\"../../\" >首页</a> → <a href=\"../../si_fa/\" target=\"_blank\">" + gong_si_qu_yu + "DNA司法鉴定</a> → " + biao_ti;
        pageStr = pageStr.Replace("{$dang_qian_wei_zhi}", dangqianweizhi);
        //读取数据库信息证书管理列表
        sql = "select id,xiang_mu_ming,tu_biao from [quan_wei_ren_zheng]";
        Reader = OleDbHelper2.GetDataReader(sql);
        string quanweirenzheng = "";
        while (Reader.Read())
        {
            quanweirenzheng = quanweirenzheng +
            "<div class=\"z_l_an_niu_xia\"><div class=\"z_l_a_n_x_zuo\"><img src=\"/tu_pian/" + Reader["tu_biao"].ToString() + "\" width=\"34\" height=\"34\" border=\"0\"></div><div class=\"z_l_a_n_x_yuo\"><a href=\"/qwrz"
                    + Reader["id"].ToString() + "/\">" + Reader["xiang_mu_ming"].ToString() + "</a></div></div>";
        }
        Reader.Close(); Reader.Dispose(); OleDbHelper2.Close();
        pageStr = pageStr.Replace("{$quan_wei_ren_zheng}", quanweirenzheng);
        pageStr = pageStr.Replace("{$tu_pian_link_hang}", "");
        pageStr = pageStr.Replace("{$wen_zi_link_hang}", "");
        pageStr = pageStr.Replace("{$wen_zhang_biao_ti}", biao_ti);

        pageStr = pageStr.Replace("{$wen_zhang_nei_rong}", huan_yuan_te_shu_fu_hao(nei_rong));
        //页底信息
        pageStr = pageStr + fang_dao_ban("no");
        fo.writeOneFile("\\" + mu_lu + "\\n" + xin_xi_id + "\\", "Default.html", pageStr);
    }
}
