<%@ Page Language="C#" Inherits="si_fa_jin_tai" %><%= si_fa_jin_tai2() %>
