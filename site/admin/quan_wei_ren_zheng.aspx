<%@ Page Language="C#" Inherits="admin_quan_wei_ren_zheng" %><%= quan_wei_ren_zheng() %>
