/*
 * Builds the admin page's HTML after a login check and an "ok" check.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class admin_shou_ye_jin_tai : PublicClass
{
    DRADERO.Common.FileOper fo = new DRADERO.Common.FileOper();
    string pageStr = string.Empty;
    public string shou_ye_jin_tai()
    {
        if (deng_lu_zhuang_tai("hou_tai") != "已登陆")
        {
            // Redirect ends the request by default, so the lines below run only after the status
            // check passes.
            Response.Redirect("deng_lu.aspx");
        }
        _Default zhu_ye = new _Default();
        if (zhu_ye.shou_ye() == "ok")
        {
            pageStr = fo.readOneFile("\\admin\\", "shou_ye_jin_tai.html");
        }
        // Stays empty when shou_ye() does not return "ok".
        return pageStr;
    }
}
