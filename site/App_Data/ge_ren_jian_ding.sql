create table ge_ren_jian_ding (id integer primary key autoincrement, biao_ti text, nei_rong text, fa_bu_shi_jian text);
