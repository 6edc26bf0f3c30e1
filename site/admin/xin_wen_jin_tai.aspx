<%@ Page Language="C#" Inherits="xin_wen_jin_tai" %><%= xin_wen_jin_tai2() %>
