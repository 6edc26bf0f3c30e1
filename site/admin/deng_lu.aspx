<%@ Page Language="C#" Inherits="admin_deng_lu" %><%= deng_lu() %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8"><title>后台登录</title></head>
<body>
<form method="post" action="deng_lu.aspx">
用户名：<input type="text" name="yong_hu"><br>
密　码：<input type="password" name="mi_ma"><br>
<input type="submit" value="登录">
</form>
</body>
</html>
