/*
 * Loads a line-separated word list once through a lazily created singleton, then tests or masks
 * text against it. Each entry is trimmed and used as a regular expression pattern, so regex
 * characters in it act as syntax. Until the load callback runs, keyWords is null and both checks
 * pass text through unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

public class CheckKeyWord
{

    public List<string> keyWords;
    string keyWord;
    public CheckKeyWord()
    {
        Singleton<ResourceManger>.Instance.loadFile("data/keyWord/keyWord", null, loaderComplete);
    }
    private static CheckKeyWord _instace = null;
    public  static CheckKeyWord Instance
    {
        get
        {
            if(_instace==null)
            {
                _instace = new CheckKeyWord();
            }
            return _instace;
        }
    }
    void loaderComplete(object[] datas)
    {
        keyWords = datas[0].ToString().Split(new[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
        keyWords = keyWords.Distinct().ToList();
    }
    /// <summary>
    /// Returns false when any pattern matches and true otherwise, including for null or empty text.
    /// </summary>
    public bool checkKeyWord(string msg)
    {
        if (msg == null||msg==string.Empty)
        {
            return true;
        }
        if (keyWords == null|| keyWords.Count==0)
        {
            return true;
        }
        string str = msg;
        for (int i = 0; i < keyWords.Count; i++)
        {
            bool HasUserName = Regex.IsMatch(str, keyWords[i].Trim());
            if (HasUserName)
            {
                return false;
            }

        }
        return true;


    }
    public string checkAndReplaceKeyWord(string msg)
    {
        if (msg == null || msg == string.Empty)
        {
            return msg;
        }
        if (keyWords == null || keyWords.Count == 0)
        {
            return msg;
        }
        string str = msg;
        for (int i = 0; i < keyWords.Count; i++)
        {
            bool ishave = Regex.IsMatch(str, keyWords[i].Trim());
            if (ishave)
            {
                // Every match becomes three asterisks whatever its length, and later patterns run
                // on the already masked text.
                str = Regex.Replace(str, keyWords[i].Trim(), "***");
            }

        }
        return str;
    }
}
