create table liu_yan (id integer primary key autoincrement, xing_ming text, you_xiang text, di_zhi text, dian_hua text, nei_rong text, fa_bu_shi_jian text);
