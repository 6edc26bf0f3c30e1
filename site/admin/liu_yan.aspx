<%@ Page Language="C#" Inherits="admin_liu_yan" %><%= liu_yan() %>
