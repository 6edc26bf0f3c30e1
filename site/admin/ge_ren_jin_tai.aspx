<%@ Page Language="C#" Inherits="ge_ren_jin_tai" %><%= ge_ren_jin_tai2() %>
