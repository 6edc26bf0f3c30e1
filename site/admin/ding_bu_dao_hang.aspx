<%@ Page Language="C#" Inherits="admin_ding_bu_dao_hang" %><%= ding_bu_dao_hang() %>
