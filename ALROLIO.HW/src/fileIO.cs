/*
 * Reads and writes text files either whole or by 1-based line number. Reads and saveTextLine use
 * Encoding.Default, while saveText and appendText use the StreamWriter default encoding.
 * saveTextLine reads the full text, edits one line and rewrites the whole file.
 */
using System;
using System.IO;

class fileIO
{
    public string readText(string path)
    {
        string text = "";

        if (File.Exists(path))
        {
            StreamReader sr = new StreamReader(path, System.Text.Encoding.Default);
            text = sr.ReadToEnd();
            sr.Close();
        }

        return text;
    }

    public void saveText(string path, string text)
    {
        StreamWriter sw = new StreamWriter(path);
        sw.Write(text);
        sw.Close();
    }

    public void appendText(string path, string text)
    {
        StreamWriter sw = new StreamWriter(path, true);
        sw.Write(text);
        sw.Close();
    }

    public string readTextLine(string path, int line)
    {
        string ret = "";
        float i = 0;

        if (File.Exists(path))
        {
            StreamReader sr = new StreamReader(path, System.Text.Encoding.Default);
            while (sr.EndOfStream == false && i < line)
            {
                i++;
                ret = sr.ReadLine();
            }
            sr.Close();
        }

        if (i < line)
            ret = "";

        return ret;
    }

    public void saveTextLine(string path, int line, string text, bool overwrite)
    {
        string txt = "";
        if (File.Exists(path))
        {
            StreamReader sr = new StreamReader(path, System.Text.Encoding.Default);
            txt = sr.ReadToEnd();
            sr.Close();
        }
        string[] txtLine = txt.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

        // existierende Zeile überschreiben
        if (txtLine.Length >= line)
        {
            if (overwrite == false)
                txtLine[line - 1] = text + Environment.NewLine + txtLine[line - 1];
            else
                txtLine[line - 1] = text;

            txt = "";
            for (int i = 0; i < txtLine.Length - 1; i++)
                txt += txtLine[i] + Environment.NewLine;
            txt += txtLine[txtLine.Length - 1];
        }
        // fehlende Zeilen hinzufügen
        else
        {
            for (int i = 0; i < line - txtLine.Length; i++)
                txt += Environment.NewLine;

            txt += text;
        }

        // Save text
        StreamWriter sw = new StreamWriter(path, false, System.Text.Encoding.Default);
        sw.Write(txt);
        sw.Close();
    }
}
