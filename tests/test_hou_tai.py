# 后台登录、菜单、退出，以及未登录时的跳转
import requests

HOU_TAI = ["Default", "wang_zhan_she_zhi", "ding_bu_dao_hang", "quan_wei_ren_zheng", "xin_wen", "si_fa_jian_ding",
           "ge_ren_jian_ding", "liu_yan", "shou_ye_jin_tai", "xin_wen_jin_tai", "si_fa_jin_tai", "ge_ren_jin_tai", "tai_er_jin_tai"]


def test_deng_lu_hou_kan_dao_cai_dan(zhan):
    s = zhan.deng_lu()
    r = zhan.get("admin/Default.aspx", s, allow_redirects=False)
    assert r.status_code == 200
    for id, ming in zhan.sql("guang_li_yuan", "select id, xiang_mu_ming from ding_bu_dao_hang"):
        assert '<a href="ding_bu_dao_hang.aspx?xin_xi_id=%d" target="frmright">%s</a>' % (id, ming) in r.text
    for id, ming in zhan.sql("guang_li_yuan", "select id, xiang_mu_ming from quan_wei_ren_zheng"):
        assert '<a href="quan_wei_ren_zheng.aspx?xin_xi_id=%d" target="frmright">%s</a>' % (id, ming) in r.text
    assert 'name="frmright"' in r.text and '<script src="shang_chu.js">' in r.text and "deng_lu.aspx?xing_wei=tui_chu" in r.text
    # 已登录再开登录页，直接进后台
    assert zhan.get("admin/deng_lu.aspx", s).url.endswith("/admin/Default.aspx")


def test_mi_ma_cuo_wu(zhan):
    s = requests.Session()
    for mi_ma in ["cuo", "ADMIN888"]:
        r = s.post(zhan.url + "admin/deng_lu.aspx", data={"yong_hu": "admin", "mi_ma": mi_ma})
        assert "用户名或者密码错误" in r.text and 'name="mi_ma"' in r.text, mi_ma
    assert zhan.get("admin/Default.aspx", s).url.endswith("/admin/deng_lu.aspx")


def test_tui_chu(zhan):
    s = zhan.deng_lu()
    zhan.get("admin/deng_lu.aspx?xing_wei=tui_chu", s)
    assert zhan.get("admin/Default.aspx", s).url.endswith("/admin/deng_lu.aspx")


def test_wei_deng_lu_tiao_dao_deng_lu(zhan):
    for ye in HOU_TAI:
        r = zhan.get("admin/%s.aspx" % ye, allow_redirects=False)
        assert r.status_code == 302 and r.headers["Location"].endswith("/admin/deng_lu.aspx"), ye
