# 新闻、司法鉴定、个人鉴定三个栏目的文章管理和文章静态页
import datetime, os, re
import pytest

LAN_MU = [("xin_wen", "xin_wen"), ("si_fa_jian_ding", "si_fa"), ("ge_ren_jian_ding", "ge_ren")]


def tian_jia(zhan, s, biao, biao_ti, nei_rong):
    r = s.post(zhan.url + "admin/%s.aspx?xing_wei=ti_jiao_%s" % (biao, biao), data={"biao_ti": biao_ti, "Content": nei_rong})
    assert r.url.endswith("/admin/%s.aspx" % biao)
    return zhan.sql(biao, "select max(id) from %s" % biao)[0][0], r


@pytest.mark.parametrize("biao,mu_lu", LAN_MU)
def test_wen_zhang_guan_li(zhan, biao, mu_lu):
    s = zhan.deng_lu()
    assert "?xing_wei=ti_jiao_%s" % biao in zhan.get("admin/%s.aspx?xing_wei=tian_jia_%s" % (biao, biao), s).text
    id, r = tian_jia(zhan, s, biao, "新文章", "<p>第一段&nbsp;内容</p>")
    jin_tian = "{0.year}年{0.month}月{0.day}日".format(datetime.date.today())
    assert zhan.sql(biao, "select biao_ti, fa_bu_shi_jian from %s where id = ?" % biao, id) == [("新文章", jin_tian)]
    # 列表：标题、删除和修改链接
    shang_chu = re.search(r"shang_chu\('(%s\.aspx\?xing_wei=shang_chu_xin_xi&xin_xi_id=%d&ling_pai=\w+)'\)" % (biao, id), r.text).group(1)
    assert ">新文章</a>" in r.text
    assert "%s.aspx?xing_wei=guang_li_xin_xi&xin_xi_id=%d" % (biao, id) in r.text and '<script src="shang_chu.js">' in r.text
    assert "function shang_chu(url)" in zhan.get("admin/shang_chu.js").text
    ye = zhan.get("%s/n%d/" % (mu_lu, id)).text
    for wen_zi in ["<title>新文章,DNA亲子鉴定中心</title>", 'content="第一段内容"', "<p>第一段&nbsp;内容</p>", "联系我们", "实验室认可证书", "京ICP备00000000号",
                   '首页</a> → <a href="../../%s/" target="_blank">' % mu_lu]:
        assert wen_zi in ye
    assert "{$" not in ye
    # 修改
    bian_ji = zhan.get("admin/%s.aspx?xing_wei=guang_li_xin_xi&xin_xi_id=%d" % (biao, id), s).text
    assert 'value="新文章"' in bian_ji and "<p>第一段&nbsp;内容</p></textarea>" in bian_ji and jin_tian in bian_ji
    r = s.post(zhan.url + "admin/%s.aspx?xing_wei=xiu_gai&xin_xi_id=%d" % (biao, id), data={"biao_ti": "改过的", "Content": "<b>新内容</b>"})
    assert "self.close()" in r.text
    assert zhan.sql(biao, "select biao_ti, nei_rong from %s where id = ?" % biao, id) == [("改过的", "<b>新内容</b>")]
    assert "<b>新内容</b>" in zhan.get("%s/n%d/" % (mu_lu, id)).text
    # 删除：没有令牌不删，列表里的链接才删
    zhan.get("admin/%s.aspx?xing_wei=shang_chu_xin_xi&xin_xi_id=%d" % (biao, id), s)
    assert zhan.sql(biao, "select count(*) from %s where id = ?" % biao, id) == [(1,)]
    zhan.get("admin/" + shang_chu, s)
    assert zhan.sql(biao, "select count(*) from %s where id = ?" % biao, id) == [(0,)]
    assert not os.path.exists(os.path.join(zhan.mu_lu, mu_lu, "n%d" % id))
    assert "改过的" not in zhan.get("admin/%s.aspx" % biao, s).text
    assert "self.close()" in zhan.get("admin/%s.aspx?xing_wei=tong_guo_shen_he" % biao, s).text


@pytest.mark.parametrize("biao,mu_lu", LAN_MU)
def test_lie_biao_fen_ye(zhan, biao, mu_lu):
    zhan.sql(biao, "delete from %s" % biao)
    for i in range(20):
        zhan.sql(biao, "insert into %s (biao_ti, nei_rong, fa_bu_shi_jian) values (?, '', '2026年1月1日')" % biao, "第%d篇" % (i + 1))
    s = zhan.deng_lu()
    ye1, ye2 = zhan.get("admin/%s.aspx" % biao, s).text, zhan.get("admin/%s.aspx?ye=2" % biao, s).text
    assert ye1.count("xing_wei=guang_li_xin_xi") == 15 and ">第20篇<" in ye1 and ">第6篇<" in ye1
    assert ye2.count("xing_wei=guang_li_xin_xi") == 5 and ">第5篇<" in ye2
    assert '<a href="?ye=2">2</a>' in ye1 and '<a href="?ye=1">1</a>' in ye2


@pytest.mark.parametrize("biao,mu_lu", LAN_MU)
def test_id_bu_shi_shu_zi(zhan, biao, mu_lu):
    s = zhan.deng_lu()
    id, r = tian_jia(zhan, s, biao, "留着", "内容")
    hang = zhan.sql(biao, "select * from %s" % biao)
    zhan.get("admin/%s.aspx?xing_wei=shang_chu_xin_xi&xin_xi_id=%d or 1=1&%s" % (biao, id, re.search(r"ling_pai=\w+", r.text).group()), s)
    s.post(zhan.url + "admin/%s.aspx?xing_wei=xiu_gai&xin_xi_id=%d or 1=1" % (biao, id), data={"biao_ti": "x", "Content": "x"})
    assert zhan.sql(biao, "select * from %s" % biao) == hang


@pytest.mark.parametrize("biao,mu_lu", LAN_MU)
def test_dan_yin_hao(zhan, biao, mu_lu):
    s = zhan.deng_lu()
    id, _ = tian_jia(zhan, s, biao, "It's 标题", "<p>Tom's 内容</p>")
    assert zhan.sql(biao, "select biao_ti, nei_rong from %s where id = ?" % biao, id) == [("It's 标题", "<p>Tom's 内容</p>")]
    bian_ji = zhan.get("admin/%s.aspx?xing_wei=guang_li_xin_xi&xin_xi_id=%d" % (biao, id), s).text
    assert 'value="It\'s 标题"' in bian_ji and "<p>Tom's 内容</p></textarea>" in bian_ji
    ye = zhan.get("%s/n%d/" % (mu_lu, id)).text
    assert "<h2 class=\"wen_zhang_biao_ti\">It's 标题</h2>" in ye and "<p>Tom's 内容</p>" in ye
