/*
 * Handles the admin login form. When both form fields are non-empty, it reads the guang_li_yuan
 * row with id 1 and compares the user name case-insensitively and the password exactly. It then
 * calls chuang_jian_deng_lu("hou_tai") with a success alert, or shows an error alert. A xing_wei
 * value of "tui_chu" first calls tui_chu_deng_lu. If deng_lu_zhuang_tai then reports "已登陆", the
 * page redirects to Default.aspx.
 */
using System;
using System.Data.OleDb;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class admin_deng_lu : PublicClass
{
    public string deng_lu()
    {
        string username = Request.Form["yong_hu"];
        string password = Request.Form["mi_ma"];
        string qingkuang = Request.QueryString["xing_wei"];
        string neirong = "";
        // A missing query value becomes empty, so the check below compares against a string rather
        // than null.
        if (qingkuang == null) qingkuang = "";
        // This runs before the credential check, so a request with both tui_chu and valid
        // credentials ends logged in.
        if (qingkuang == "tui_chu") tui_chu_deng_lu("hou_tai");
        if (username != null && username != "" && password != null && password != "")
        {
            string sql;
            OleDbDataReader odr;

            sql = "select yong_hu_ming,mi_ma from [guang_li_yuan] where id = 1";
            odr = guang_li_yuan.OleDbHelper2.GetDataReader(sql);
            // The result of Read is not checked, so the indexers below assume a row with id 1
            // exists.
            odr.Read();
            // Only the user name is lowercased on both sides. For a stored "admin"/"pw", the input
            // "ADMIN"/"pw" matches but "admin"/"PW" does not.
            if (odr["yong_hu_ming"].ToString().ToLower() == username.ToLower() && odr["mi_ma"].ToString() == password)
            {
                chuang_jian_deng_lu("hou_tai");
                Response.Write("<script> alert('登录成功'); </script>");
            }
            else
            {
                Response.Write("<script> alert('用户名或者密码错误'); </script>");
            }
            odr.Close();
            odr.Dispose();
            guang_li_yuan.OleDbHelper2.Close();
        }


        // This check runs on every request, so a visitor who is already logged in is redirected
        // even without submitting the form.
        if (deng_lu_zhuang_tai("hou_tai") == "已登陆")
        {
            neirong = "<meta http-equiv=refresh content='0;URL=Default.aspx'>";
            Response.Redirect("Default.aspx");
        }
        // The result is an empty string when the status is not "已登陆".
        return neirong;

    }
}
