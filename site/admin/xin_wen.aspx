<%@ Page Language="C#" Inherits="admin_xin_wen" %><%= xin_wen() %>
