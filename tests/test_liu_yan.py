# 公开留言板和后台留言列表
import datetime, re
import requests

LIU_YAN = {"xing_ming": "张三", "you_xiang": "zhang@example.com", "di_zhi": "北京", "dian_hua": "13900000000", "nei_rong": "想预约鉴定"}


def ti_jiao(zhan, s, **gai):
    ye = zhan.url + "liu_yan.aspx"
    return s.post(ye + "?xing_wei=ti_jiao_liu_yan", data=dict(LIU_YAN, **gai), headers={"Referer": ye})


def test_liu_yan(zhan):
    s = requests.Session()
    ye = zhan.get("liu_yan.aspx", s).text
    for ming in ["xing_ming", "you_xiang", "di_zhi", "dian_hua", "nei_rong", "yan_zheng_ma"]:
        assert 'name="%s"' % ming in ye
    assert "liu_yan.aspx?xing_wei=ti_jiao_liu_yan" in ye and "/yan_zheng_ma.aspx" in ye and "在线留言" in ye and "{$" not in ye
    ma = zhan.get("yan_zheng_ma.aspx", s).text.strip()
    r = ti_jiao(zhan, s, yan_zheng_ma=ma)
    assert "留言成功请等待 我方查阅" in r.text and 'URL=http://127.0.0.1' in r.text
    assert "请输入验证码" in ti_jiao(zhan, s, yan_zheng_ma=ma).text      # 用过的验证码作废
    jin_tian = "{0.year}年{0.month}月{0.day}日".format(datetime.date.today())
    (id,), = zhan.sql("liu_yan", "select id from liu_yan where xing_ming = '张三' and fa_bu_shi_jian = ?", jin_tian)
    hou_tai = zhan.deng_lu()
    lie_biao = zhan.get("admin/liu_yan.aspx", hou_tai).text
    assert "张三 - - " + jin_tian in lie_biao and "想预约鉴定" in lie_biao and "zhang@example.com" in lie_biao
    lian, hui = "admin/liu_yan.aspx?xing_wei=shang_chu_xin_xi&xin_xi_id=%d" % id, {"Referer": zhan.url + "admin/liu_yan.aspx"}
    zhan.get(lian, hou_tai, headers=hui)                                   # 没有令牌的删除链接不删
    assert zhan.sql("liu_yan", "select count(*) from liu_yan where id = ?", id) == [(1,)]
    r = zhan.get("admin/liu_yan.aspx" + re.search(r'href="(\?xing_wei=shang_chu_xin_xi&xin_xi_id=%d&ling_pai=\w+)"' % id, lie_biao).group(1), hou_tai, headers=hui)
    assert r.url.endswith("/admin/liu_yan.aspx") and "想预约鉴定" not in r.text
    assert zhan.sql("liu_yan", "select count(*) from liu_yan where id = ?", id) == [(0,)]


def test_ju_jue(zhan):
    s, shu = requests.Session(), zhan.sql("liu_yan", "select count(*) from liu_yan")
    assert "请输入验证码" in ti_jiao(zhan, s, yan_zheng_ma="1234").text
    ma = zhan.get("yan_zheng_ma.aspx", s).text.strip()
    assert "验证码错误" in ti_jiao(zhan, s, yan_zheng_ma=ma + "0").text
    assert "电子邮箱 填写错误" in ti_jiao(zhan, s, yan_zheng_ma=ma, you_xiang="bu shi you xiang").text
    assert zhan.sql("liu_yan", "select count(*) from liu_yan") == shu


def test_hou_tai_bian_ma(zhan):
    s = requests.Session()
    ti_jiao(zhan, s, yan_zheng_ma=zhan.get("yan_zheng_ma.aspx", s).text.strip(), xing_ming="<b>李四</b>", nei_rong="<script>x()</script>")
    lie_biao = zhan.get("admin/liu_yan.aspx", zhan.deng_lu()).text
    assert "&lt;b&gt;李四&lt;/b&gt;" in lie_biao and "&lt;script&gt;x()&lt;/script&gt;" in lie_biao and "<b>李四" not in lie_biao


def test_fen_ye(zhan):
    zhan.sql("liu_yan", "delete from liu_yan")
    for i in range(20):
        zhan.sql("liu_yan", "insert into liu_yan (xing_ming, nei_rong, fa_bu_shi_jian) values (?, '', '2026年1月1日')", "第%d位" % (i + 1))
    s = zhan.deng_lu()
    ye1, ye2 = zhan.get("admin/liu_yan.aspx", s).text, zhan.get("admin/liu_yan.aspx?ye=2", s).text
    assert ye1.count("xing_wei=shang_chu_xin_xi") == 15 and "第20位 - - " in ye1 and '<a href="?ye=2">2</a>' in ye1
    assert ye2.count("xing_wei=shang_chu_xin_xi") == 5 and "第1位 - - " in ye2
