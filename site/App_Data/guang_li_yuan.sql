-- guang_li_yuan.asp：网站设置、后台用户、顶部导航、权威认证、友情链接
create table guang_li_yuan (id integer primary key autoincrement, gong_si_qu_yu text, lian_xi_ren text, di_zhi text, dian_hua1 text, dian_hua2 text, dian_hua3 text, you_xiang text, bie_an text, wan_zhan_ming text, gong_zuo_shi_jian text, tong_ji_dai_ma text, fu_wu_fan_wei text, yong_hu_ming text, mi_ma text);
insert into guang_li_yuan values (1, '北京', '王先生', '北京市海淀区中关村大街1号', '010-88886666', '010-88887777', '13800000000', 'kefu@example.com', '京ICP备00000000号', 'DNA亲子鉴定中心', '周一至周日 8:00-20:00', '', '全国各地均可采样', 'admin', 'admin888');

create table ding_bu_dao_hang (id integer primary key autoincrement, xiang_mu_ming text, nei_rong text, gen_xin_shi_jian text);
insert into ding_bu_dao_hang (xiang_mu_ming, nei_rong, gen_xin_shi_jian) values ('中心简介', '<p>本中心从事DNA亲子鉴定。</p>', '2026年1月1日');
insert into ding_bu_dao_hang (xiang_mu_ming, nei_rong, gen_xin_shi_jian) values ('鉴定流程', '<p>预约、采样、检测、出具报告。</p>', '2026年1月1日');
insert into ding_bu_dao_hang (xiang_mu_ming, nei_rong, gen_xin_shi_jian) values ('联系我们', '<p>电话：010-88886666</p>', '2026年1月1日');

create table quan_wei_ren_zheng (id integer primary key autoincrement, xiang_mu_ming text, nei_rong text, tu_biao text, gen_xin_shi_jian text);
insert into quan_wei_ren_zheng (xiang_mu_ming, nei_rong, tu_biao, gen_xin_shi_jian) values ('司法鉴定许可证', '<p>司法行政机关颁发的司法鉴定许可证。</p>', 'ren_zheng1.gif', '2026年1月1日');
insert into quan_wei_ren_zheng (xiang_mu_ming, nei_rong, tu_biao, gen_xin_shi_jian) values ('实验室认可证书', '<p>国家实验室认可证书。</p>', 'ren_zheng2.gif', '2026年1月1日');

-- lian_jie_lei_xing：0 文字链接，1 图片链接
create table link (id integer primary key autoincrement, link_ming text, link_url text, tu_pian_url text, lian_jie_lei_xing integer);
insert into link (link_ming, link_url, tu_pian_url, lian_jie_lei_xing) values ('中国司法鉴定网', 'http://www.example.com/', '', 0);
insert into link (link_ming, link_url, tu_pian_url, lian_jie_lei_xing) values ('基因检测资讯', 'http://www.example.org/', '', 0);
insert into link (link_ming, link_url, tu_pian_url, lian_jie_lei_xing) values ('鉴定协会', 'http://www.example.net/', '/tu_pian/link1.gif', 1);
