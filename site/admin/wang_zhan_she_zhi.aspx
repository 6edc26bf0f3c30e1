<%@ Page Language="C#" Inherits="admin_wang_zhan_she_zhi" %><%= wang_zhan_she_zhi() %>
