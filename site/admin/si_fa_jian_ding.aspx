<%@ Page Language="C#" Inherits="admin_si_fa_jian_ding" %><%= si_fa_jian_ding() %>
