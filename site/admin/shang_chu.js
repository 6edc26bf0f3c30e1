// 删除：先问，再请求删除地址，然后重新载入列表（列表在后台框架 frmright 里，或单独打开）
// 列表里的删除链接是 target=_top，在框架里点时本函数在后台首页 Default.htm 里执行
function shang_chu(url) {
    if (confirm("确定删除吗？")) {
        var x = new XMLHttpRequest();
        x.open("GET", url, false);
        x.send();
        (frames["frmright"] || window).location.reload();
    }
}
