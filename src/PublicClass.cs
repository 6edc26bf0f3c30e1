using System;
using System.Text.RegularExpressions;

/// <summary>
/// 公用类：所有页面类的基类（登录状态、特殊符号、截取文字、分页栏、邮箱检查）
/// </summary>
public class PublicClass : System.Web.UI.Page
{
    //登录状态：该登录有效时返回"已登陆"
    public string deng_lu_zhuang_tai(string deng_lu_ming)
    {
        return Session[deng_lu_ming] == null ? "未登陆" : Session[deng_lu_ming].ToString();
    }

    //创建登录
    public void chuang_jian_deng_lu(string deng_lu_ming)
    {
        Session[deng_lu_ming] = "已登陆";
    }

    //退出登录
    public void tui_chu_deng_lu(string deng_lu_ming)
    {
        Session.Remove(deng_lu_ming);
    }

    //后台令牌：每个会话一个随机值，后台的删除链接带上它（ling_pai=），删除前核对，别的网页就删不了
    public string ling_pai()
    {
        if (Session["ling_pai"] == null) { Session["ling_pai"] = Guid.NewGuid().ToString("N"); }
        return Session["ling_pai"].ToString();
    }

    //请求带的令牌是不是本会话的
    public bool ling_pai_dui()
    {
        return Request.QueryString["ling_pai"] == ling_pai();
    }

    //来源网址：请求带 Referer 时回到它，没有时回到 mo_ren
    public string lai_yuan(string mo_ren)
    {
        return Request.UrlReferrer == null ? mo_ren : Request.UrlReferrer.ToString();
    }

    //还原特殊符号：&#39; 还原为 '，&quot; 还原为 "
    public string huan_yuan_te_shu_fu_hao(string zi_fu)
    {
        return zi_fu.Replace("&#39;", "'").Replace("&quot;", "\"");
    }

    //提取字符：最多取前 chang_du 个字符
    public string ti_qu_zi_fu(string zi_fu, int chang_du)
    {
        return zi_fu.Length > chang_du ? zi_fu.Substring(0, chang_du) : zi_fu;
    }

    //防盗版标记：每个生成的页面后附加的 HTML 注释
    public string fang_dao_ban(string xian_shi)
    {
        return "<!-- fang_dao_ban -->";
    }

    //检查电子邮箱：正确返回 ""，否则返回原因
    public string zz_email(string you_xiang)
    {
        if (string.IsNullOrEmpty(you_xiang)) { return "没有填写电子邮箱"; }
        if (!Regex.IsMatch(you_xiang, @"^[\w.+-]+@[\w-]+(\.[\w-]+)+$")) { return "电子邮箱格式不对"; }
        return "";
    }

    /// <summary>
    /// 后台分页栏，页码窗口与 fen_ye_lan2 相同，只是第 1 页也按 url 链接
    /// </summary>
    /// <param name="di_ji_ye">第几页</param>
    /// <param name="mei_ye_tiao_shu">每页条数</param>
    /// <param name="zong_tiao_shu">总条数</param>
    /// <param name="url">分页链接，{$di_ji_ye} 替换为页数</param>
    public string fen_ye_lan(int di_ji_ye, int mei_ye_tiao_shu, int zong_tiao_shu, string url)
    {
        int zong_ye_shu = (zong_tiao_shu + mei_ye_tiao_shu - 1) / mei_ye_tiao_shu;
        string fen_ye = "";
        int ye;
        if (di_ji_ye == 0 || di_ji_ye == 1)
        {
            if (zong_ye_shu > 1) { fen_ye += "<span class=fen_yeb><strong>1</strong></span> "; }
            //第 1 页之后最多 9 页
            for (ye = 2; ye <= 10 && ye <= zong_ye_shu; ye++)
            {
                fen_ye += "<span class=fen_yea><a href=\"" + url.Replace("{$di_ji_ye}", ye.ToString()) + "\">" + ye + "</a></span> ";
            }
            ye--;
        }
        else
        {
            //从当前页前 9 页开始，最多 12 个页码
            ye = Math.Max(1, di_ji_ye - 9);
            if (ye > 1) { fen_ye += "<span class=fen_yea><a href=\"" + url.Replace("{$di_ji_ye}", "1") + "\">第一页</a></span> "; }
            for (int i = 0; i < 12; i++)
            {
                if (ye == di_ji_ye) { fen_ye += "<span class=fen_yeb>" + ye + "</span> "; }
                else { fen_ye += "<span class=fen_yea><a href=\"" + url.Replace("{$di_ji_ye}", ye.ToString()) + "\">" + ye + "</a></span> "; }
                if (ye >= zong_ye_shu || i == 11) { break; }
                ye++;
            }
        }
        //ye 停在最后显示的页码上，后面还有页时链接最后一页
        if (ye < zong_ye_shu) { fen_ye += "<span class=fen_yea><a href=\"" + url.Replace("{$di_ji_ye}", zong_ye_shu.ToString()) + "\">最后一页</a></span> "; }
        return fen_ye;
    }
}
