/*
 * Appends numbered lines to a log file under Application.dataPath. The first call in a run
 * truncates the file and writes a creation-time header, later calls append. Each call opens and
 * closes the writer, so every entry is on disk when the call returns.
 */
using System;
using System.IO;
using UnityEngine;

public class FileLog : MonoBehaviour
{
    /// <summary>
    /// A static counter shared by all calls; it numbers the entries and detects the first call in a
    /// run.
    /// </summary>
    static int line = 0;

    public static void log(string info)
    {
        line++;
        string fileName = Application.dataPath + "/ LogFile.txt";
        StreamWriter sw;
        if (line == 1)
        {
            sw = new StreamWriter(fileName, false);
            string time = "日志文件创建的时间  " + DateTime.Now.ToString();
            sw.WriteLine(time);
        }
        else
        {
            sw = new StreamWriter(fileName, true);
        }

        string newLine = line + "\t";

        sw.Write(newLine);
        sw.WriteLine(info);
        sw.Flush();
        sw.Close();
    }
}
