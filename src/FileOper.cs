using System.IO;
using System.Web;

namespace DRADERO.Common
{
    /// <summary>
    /// 文件操作：读模板、写生成的静态页。目录相对网站根目录，按 Windows 写法给出（"\\mo_ban\\"，网站根目录本身为 ""）
    /// </summary>
    public class FileOper
    {
        //读取一个文件的全部文字
        public string readOneFile(string mu_lu, string wen_jian)
        {
            return File.ReadAllText(HttpContext.Current.Server.MapPath("~") + mu_lu + "\\" + wen_jian);
        }

        //写一个文件，目录不存在时先建目录
        public void writeOneFile(string mu_lu, string wen_jian, string nei_rong)
        {
            string lu_jing = HttpContext.Current.Server.MapPath("~") + mu_lu + "\\";
            Directory.CreateDirectory(lu_jing);
            File.WriteAllText(lu_jing + wen_jian, nei_rong);
        }
    }
}
