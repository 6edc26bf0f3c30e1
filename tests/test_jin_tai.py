# 网站设置、导航页、认证页，以及生成的首页和列表页
import os, re
from concurrent.futures import ThreadPoolExecutor
import pytest
from conftest import lian_jie

SHE_ZHI = ["wan_zhan_ming", "gong_si_qu_yu", "lian_xi_ren", "di_zhi", "dian_hua1", "dian_hua2", "dian_hua3",
           "you_xiang", "bie_an", "gong_zuo_shi_jian", "tong_ji_dai_ma", "fu_wu_fan_wei"]
LIE_BIAO = [("xin_wen", "xin_wen"), ("si_fa", "si_fa_jian_ding"), ("ge_ren", "ge_ren_jian_ding"), ("tai_er", "tai_er_jian_ding")]


def wen_zhang(zhan, biao, n):
    for i in range(n):
        zhan.sql(biao, "insert into %s (biao_ti, nei_rong, fa_bu_shi_jian) values (?, '<p>内容</p>', '2026年1月1日')" % biao, "%s标题%d" % (biao, i + 1))


@pytest.mark.parametrize("ye,mu_lu", [("ding_bu_dao_hang", "dbdh"), ("quan_wei_ren_zheng", "qwrz")])
def test_dao_hang_he_ren_zheng_ye(zhan, ye, mu_lu):
    s = zhan.deng_lu()
    biao_dan = zhan.url + "admin/%s.aspx?xin_xi_id=2" % ye
    r = s.post(zhan.url + "admin/%s.aspx?xing_wei=xiu_gai&xin_xi_id=2" % ye, headers={"Referer": biao_dan},
               data={"xiang_mu_ming": "新项目", "Content": "<p>新的内容</p>"})
    assert r.url == biao_dan and 'value="新项目"' in r.text and "<p>新的内容</p></textarea>" in r.text
    ye_mian = zhan.get(mu_lu + "2/").text
    assert "<h2 class=\"wen_zhang_biao_ti\">新项目</h2>" in ye_mian and "<p>新的内容</p>" in ye_mian
    assert "新项目" in zhan.get("admin/Default.aspx", s).text
    assert "{$" not in ye_mian and "服务范围：全国各地均可采样" in ye_mian


def test_shou_ye(zhan):
    wen_zhang(zhan, "xin_wen", 1)
    r = zhan.get("admin/shou_ye_jin_tai.aspx", zhan.deng_lu())
    assert "首页生成完毕" in r.text
    shou_ye = zhan.get("").text
    assert "{$" not in shou_ye
    for wen_zi in ["DNA亲子鉴定中心", 'href="../../dbdh1/"', 'href="/qwrz2/"', "中国司法鉴定网", 'alt="鉴定协会"', '/xin_wen/n1/', "010-88887777"]:
        assert wen_zi in shou_ye


def test_shou_ye_tiao_shu(zhan):
    for _, biao in LIE_BIAO:
        wen_zhang(zhan, biao, 8)
    for i in range(10):
        zhan.sql("guang_li_yuan", "insert into link (link_ming, link_url, tu_pian_url, lian_jie_lei_xing) values (?, '/', '/t.gif', 1)", "tu%d" % i)
    zhan.get("admin/shou_ye_jin_tai.aspx", zhan.deng_lu())
    shou_ye = zhan.get("").text
    for mu_lu, biao in LIE_BIAO:
        ids = re.findall(r'href="/%s/n(\d+)/"' % mu_lu, shou_ye)
        assert ids == [str(i) for i in range(8, 1, -1)] if biao != "xin_wen" else len(ids) == 7
    assert shou_ye.count('width="88" height="31"') == 9


@pytest.mark.parametrize("mu_lu,biao", LIE_BIAO)
def test_lie_biao(zhan, mu_lu, biao):
    zhan.sql(biao, "delete from %s" % biao)
    wen_zhang(zhan, biao, 2)
    r = zhan.get("admin/%s_jin_tai.aspx" % mu_lu, zhan.deng_lu())
    assert "生成完毕" in r.text
    ye = zhan.get(mu_lu + "/").text
    assert "{$" not in ye and "%s标题2" % biao in ye and "../../%s/n" % mu_lu in ye and "DNA亲子鉴定中心" in ye


@pytest.mark.parametrize("mu_lu,biao", LIE_BIAO)
def test_lie_biao_fen_ye(zhan, mu_lu, biao):
    zhan.sql(biao, "delete from %s" % biao)
    wen_zhang(zhan, biao, 260)                 # 11 页
    s, dai_ma, ye = zhan.deng_lu(), "", 0
    while "生成完毕" not in dai_ma:
        dai_ma = zhan.get("admin/%s_jin_tai.aspx?ye=%d" % (mu_lu, ye + 1) if ye else "admin/%s_jin_tai.aspx" % mu_lu, s).text
        ye += 1
        assert ye <= 11 and (ye == 11) == ("生成完毕" in dai_ma)
        if ye < 11:
            assert "URL=?ye=%d" % (ye + 1) in dai_ma
    ye2 = zhan.wen_jian("%s/y2/Default.html" % mu_lu)
    assert '<a href="/%s/">1</a>' % mu_lu in ye2 and "%s标题235" % biao in ye2
    # 每一页的分页链接都指向写出的文件，第 1 页也是
    for n in range(1, 12):
        html = zhan.wen_jian("%s/%sDefault.html" % (mu_lu, "y%d/" % n if n > 1 else ""))
        for href in lian_jie(html):
            if href.startswith("/%s/" % mu_lu):
                assert os.path.exists(os.path.join(zhan.mu_lu, href[1:], "Default.html")), (n, href)


def test_bing_fa(zhan):
    # 同时来的请求各用各的数据库连接，谁也不关掉别人的（每个请求用自己的会话，会话不让它们排队）
    ss = [zhan.deng_lu() for _ in range(12)]
    ye = ["liu_yan.aspx", "admin/liu_yan.aspx", "admin/xin_wen.aspx", "admin/si_fa_jian_ding.aspx"] * 6
    ye += ["admin/%s_jin_tai.aspx?ye=%d" % (mu_lu, n) for mu_lu in ("ge_ren", "tai_er") for n in range(2, 14)]
    with ThreadPoolExecutor(12) as chi:
        for lu_jing, r in zip(ye, chi.map(lambda i: zhan.get(ye[i], ss[i % 12]), range(len(ye)))):
            assert r.status_code == 200 and "Exception" not in r.text, lu_jing


# 放在最后：它改了网站名和服务范围
def test_wang_zhan_she_zhi(zhan):
    s = zhan.deng_lu()
    zhi = {k: "新" + k for k in SHE_ZHI}
    zhi.update(wan_zhan_ming="O'Neil鉴定中心", fu_wu_fan_wei="")
    assert "URL=wang_zhan_she_zhi.aspx" in s.post(zhan.url + "admin/wang_zhan_she_zhi.aspx?xing_wei=xiu_gai", data=zhi).text
    r = zhan.get("admin/wang_zhan_she_zhi.aspx", s)
    for k, v in zhi.items():
        assert 'name="%s" value="%s"' % (k, v) in r.text or k == "tong_ji_dai_ma"
    assert ">新tong_ji_dai_ma</textarea>" in r.text
    # 设置进入生成页的页尾；空的服务范围不留 服务范围 一栏
    zhan.get("admin/shou_ye_jin_tai.aspx", s)
    shou_ye = zhan.get("").text
    assert "O'Neil鉴定中心" in shou_ye and "新lian_xi_ren" in shou_ye and "服务范围" not in shou_ye
