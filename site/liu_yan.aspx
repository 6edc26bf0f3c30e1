<%@ Page Language="C#" Inherits="liu_yan2" %><%= fan_hui_liu_yan() %>
