<%@ Page Language="C#" %><% string yan_zheng_ma = new Random().Next(1000, 10000).ToString(); Session["yan_zheng_ma"] = yan_zheng_ma; %><%= yan_zheng_ma %>
