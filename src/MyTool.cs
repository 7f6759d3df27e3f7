using UnityEngine;
using System;
using System.Xml;
using System.Text.RegularExpressions;
public class MyTool
{
    public MyTool() {
    }
    #region 静态 字符串
    //数字
    public static string D_number = "[^0-9]";
    //中文
    public static string D_chinese = "[^\u4e00-\u9fa5]";
    //英文
    public static string D_letter = "[^a-zA-Z]";
    //数字和英文
    public static string D_letterAndNum = "[^a-zA-Z0-9]";
    //换行  \r  
    public static string ENTER = "\n";

    #endregion
    #region 静态 方法

    #region 获取数据内容方式，与版本编辑器分开使用
    /// <summary>
    /// 把XML转换成json：;实际上就是获得xml中string节点的内容
    /// </summary>
    /// <param name="xml">Xml.</param>
    public static string getJsonStringFromXml(string xml)
    {
        string s = string.Empty;
        //转换xml内容
        XmlDocument doc = new XmlDocument();
        // External entities are not resolved, so a reply cannot make the parser fetch or read
        // other resources.
        doc.XmlResolver = null;
        try
        {
            doc.LoadXml(xml);
            XmlNodeList nodeList = doc.ChildNodes;
            // Only top-level nodes are scanned, so a string element nested inside another element
            // is never found.
            for (int i = 1; i <= nodeList.Count; i++)
            {
                XmlNode xn = nodeList[i - 1];
                if (xn.Name == "string")
                {
                    s = xn.InnerText;
                    // Replaces the literal four-character escape sequence backslash-r-backslash-n,
                    // not real line breaks.
                    s = s.Replace("\\r\\n", ENTER);
                    break;
                }
            }
        }
        catch (XmlException e)
        {
            Debug.Log(e);
            // Callers get the literal "error" on malformed XML; with no top-level string element
            // they get an empty string.
            return "error";
        }
        return s;
    }
    #endregion

    #region 正则表达式
    /// <summary>
    /// Keeps only ASCII digits; input with none returns an empty string, and null makes
    /// Regex.Replace throw.
    /// </summary>
    public static string getNumberByRegex(string str)
    {
        //过滤数字
        //输入： str="as1sdfsdfsdSDFFG,.-12//ssd,.sdf2ss"
        //输出: 1122
        str = Regex.Replace(str, D_number, string.Empty);
        return str;
    }
    /// <summary>
    /// Keeps only characters in the basic CJK range U+4E00 to U+9FA5; Chinese punctuation is
    /// dropped.
    /// </summary>
    public static string getChineseByRegex(string str)
    {
        //过滤中文
        //输入： str="as1sdfsdfsdSDFFG,.-12//ssd,.sdf2ss你我他"
        //输出: 你我他
        str = Regex.Replace(str, D_chinese, string.Empty);
        return str;
    }    
    public static string getLetterByRegex(string str)
    {
        //过滤英文
        str = Regex.Replace(str, D_letter, string.Empty);
        return str;
    }
    
    public static string getLetterAndNumberByRegex(string str)
    {
        //过滤  英文 和 数字  
        str = Regex.Replace(str, D_letterAndNum, string.Empty);
        return str;
    }

    #endregion

    #region 编码解码
    /// <summary>
    /// url 编码
    /// </summary>
    /// <returns>The URL encode.</returns>
    /// <param name="str">String.</param>
    public static string getUrlEncode(string str)
    {
        // EscapeUriString leaves reserved characters such as ? & / intact; use getDataEncode for
        // query values.
        str = Uri.EscapeUriString(str);
        return str;
    }

    /// <summary>
    /// The get data encode.
    /// </summary>
    /// <returns>The data encode.</returns>
    /// <param name="str">String.</param>
    public static string getDataEncode(string str)
    {
        str = Uri.EscapeDataString(str);
        return str;
    }

    /// <summary>
    /// The get data decode.
    /// </summary>
    /// <returns>The data decode.</returns>
    /// <param name="str">String.</param>
    public static string getDataDecode(string str)
    {
        str = Uri.UnescapeDataString(str);
        return str;
    }
    #endregion
    public static string getWrapByRegex(string str, int lineLength)
    {
        //换行代码
        //lineLength 每行个数
		str=Regex.Replace(str, "\r\n",ENTER);
		
        bool removeLastNewline = false;
        // lineLength of zero throws DivideByZeroException here when the last line is not empty.
        int lastLine = str.Length - str.LastIndexOf('\n') - 1;
        if (lastLine > 0 && lastLine % lineLength == 0)
        {
            //能整除的情况
            removeLastNewline = true;
        }
        // Dot does not match newlines, so counting restarts after each existing line break.
        str = Regex.Replace(str, "(.{" + lineLength + "})", "$1\n");
        // Length 6 with lineLength 3 gives "abc\ndef\n"; the trailing newline is removed.
        if (removeLastNewline)
        {
            //消除换行的最后一个字符
            str = str.Remove(str.Length - 1);
        }
        return str;
    }

    #endregion
}
