<%@ Page Language="C#" Inherits="tai_er_jin_tai" %><%= tai_er_jin_tai2() %>
