<%@ Page Language="C#" Inherits="admin_ge_ren_jian_ding" %><%= ge_ren_jian_ding() %>
