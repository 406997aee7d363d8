// Stand-in for the web services the suite calls (SMS gateway, stock quotes, weather, translation,
// update list): one small HTTP server on 127.0.0.1 answering from the data files in the
// WebServices folder beside it.
// Start: mono WebServices.exe [port]   (default 8765)
//   POST /sms/send  mobiles, text -> appends "mobiles<TAB>text" to sms-sent.txt
//   GET  /sms/new                 -> the lines of sms-inbox.txt ("mobile<TAB>text"), then empties it
//   GET  /stock/list=sh600000     -> var hq_str_sh600000="name,open,close,price,...";  (stocks.txt, "" when unknown)
//   GET  /weather?city=北京        -> the city's lines of weather.txt ("city,date,weather,temperature,wind")
//   GET  /translate?q=hello       -> the other side of the matching line of translate.txt ("word<TAB>word")
//   GET  /update/<file>           -> the file from the update folder (UpdateList.xml)
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace WebServices
{
    static class Program
    {
        static string m_data;

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
            m_data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WebServices");
            Directory.CreateDirectory(m_data);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("WebServices on http://127.0.0.1:" + port + "/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string reply;
                try
                {
                    reply = Answer(context.Request);
                }
                catch (Exception ex)
                {
                    context.Response.StatusCode = 500;
                    reply = ex.Message;
                }
                if (reply == null)
                {
                    context.Response.StatusCode = 404;
                    reply = "";
                }
                byte[] body = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        static string Answer(HttpListenerRequest request)
        {
            switch (request.Url.AbsolutePath)
            {
                case "/sms/send":
                    string form = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                    var values = HttpUtility.ParseQueryString(form, Encoding.UTF8);
                    File.AppendAllText(Path.Combine(m_data, "sms-sent.txt"), values["mobiles"] + "\t" + values["text"] + "\n", Encoding.UTF8);
                    return "OK";
                case "/sms/new":
                    string inbox = Path.Combine(m_data, "sms-inbox.txt");
                    if (!File.Exists(inbox))
                        return "";
                    string lines = File.ReadAllText(inbox, Encoding.UTF8);
                    File.Delete(inbox);
                    return lines;
                case "/weather":
                    return Lines("weather.txt", line => line.StartsWith(request.QueryString["city"] + ","));
                case "/translate":
                    string q = (request.QueryString["q"] ?? "").Trim();
                    foreach (string line in File.ReadAllLines(Path.Combine(m_data, "translate.txt"), Encoding.UTF8))
                    {
                        string[] words = line.Split('\t');
                        if (words.Length == 2 && string.Equals(words[0], q, StringComparison.OrdinalIgnoreCase)) return words[1];
                        if (words.Length == 2 && words[1] == q) return words[0];
                    }
                    return "";
            }
            string path = request.Url.AbsolutePath;
            if (path.StartsWith("/stock/list="))
            {
                string reply = "";
                foreach (string code in path.Substring("/stock/list=".Length).Split(','))
                    reply += "var hq_str_" + code + "=\"" + Lines("stocks.txt", line => line.StartsWith(code + ",")).TrimEnd('\n').Replace(code + ",", "") + "\";\n";
                return reply;
            }
            if (path.StartsWith("/update/") && File.Exists(Path.Combine(Path.Combine(m_data, "update"), Path.GetFileName(path))))
                return File.ReadAllText(Path.Combine(Path.Combine(m_data, "update"), Path.GetFileName(path)), Encoding.UTF8);
            return null;
        }

        /// <summary>The lines of a data file that pass the test, each ending in a new line.</summary>
        static string Lines(string file, Func<string, bool> wanted)
        {
            string found = "";
            foreach (string line in File.ReadAllLines(Path.Combine(m_data, file), Encoding.UTF8))
                if (wanted(line)) found += line + "\n";
            return found;
        }
    }
}
