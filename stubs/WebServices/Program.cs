// Stand-in for the web services the suite calls (the SMS gateway): one small HTTP server on
// 127.0.0.1 answering from the data files in the WebServices folder beside it.
// Start: mono WebServices.exe [port]   (default 8765)
//   POST /sms/send  mobiles, text -> appends "mobiles<TAB>text" to sms-sent.txt
//   GET  /sms/new                 -> the lines of sms-inbox.txt ("mobile<TAB>text"), then empties it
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
            }
            return null;
        }
    }
}
