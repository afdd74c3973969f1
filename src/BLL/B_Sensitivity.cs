/*
 * Masks the words listed in the Sensitivity table.
 */
using System.Data;
using EvreTix.Common;
namespace EvreTix.BLL
{
    public class B_Sensitivity
    {
        //把文本中的每个敏感词换成同样多的*
        public string ProcessSen(string text)
        {
            foreach (DataRow dr in DBHelper.Table("select Keyname from Sensitivity").Rows)
            {
                string word = dr["Keyname"].ToString();
                // Replacement is case-sensitive and goes word by word: with 赌博 listed, <p>赌博</p>
                // becomes <p>**</p>.
                text = text.Replace(word, new string('*', word.Length));
            }
            return text;
        }
    }
}
