# 每个测试文件在网站目录的新副本上用 start.sh 启动网站（127.0.0.1），结束时按进程号停止。
import os, re, signal, socket, sqlite3, subprocess, time
import pytest, requests

GEN = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))


class Zhan:
    def __init__(self, mu_lu, port):
        self.mu_lu, self.url = mu_lu, "http://127.0.0.1:%d/" % port

    def get(self, lu_jing, s=None, **kw):
        return (s or requests).get(self.url + lu_jing, **kw)

    def sql(self, ku, yu_ju, *can_shu):
        with sqlite3.connect(os.path.join(self.mu_lu, "App_Data", ku + ".asp")) as c:
            return c.execute(yu_ju, can_shu).fetchall()

    def deng_lu(self):
        s = requests.Session()
        s.post(self.url + "admin/deng_lu.aspx", data={"yong_hu": "admin", "mi_ma": "admin888"})
        return s

    def wen_jian(self, lu_jing):
        with open(os.path.join(self.mu_lu, lu_jing), encoding="utf-8") as f:
            return f.read()


@pytest.fixture(scope="module")
def zhan(tmp_path_factory):
    mu_lu = str(tmp_path_factory.mktemp("zhan") / "site")
    for f in subprocess.check_output(["git", "ls-files", "-co", "--exclude-standard", "site"], cwd=GEN, text=True).split():
        os.makedirs(os.path.dirname(os.path.join(mu_lu, f[5:])), exist_ok=True)
        subprocess.check_call(["cp", os.path.join(GEN, f), os.path.join(mu_lu, f[5:])])
    with socket.socket() as so:
        so.bind(("127.0.0.1", 0))
        port = so.getsockname()[1]
    p = subprocess.Popen([os.path.join(GEN, "start.sh"), mu_lu], env=dict(os.environ, PORT=str(port)), start_new_session=True)
    z = Zhan(mu_lu, port)
    for _ in range(300):
        try:
            if z.get("admin/deng_lu.aspx", timeout=30).status_code == 200:
                break
        except requests.ConnectionError:
            pass
        assert p.poll() is None, "start.sh ended"
        time.sleep(0.5)
    yield z
    os.killpg(p.pid, signal.SIGTERM)
    p.wait(30)


def lian_jie(html):
    return re.findall(r'href="?([^" >]+)', html)
