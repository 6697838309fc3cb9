/*
 * Copies a named log from the Logs folder to a .bak file, posts the copy's text as the JSON data
 * field, and deletes the copy only after a success status.
 */
using System;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;

namespace BugReport
{
    class Program
    {
        static void Main(string[] args)
        {
            /*
             * args[0] name
             */
            if (args.Length == 0)
                return;
            //  打开指定文件，复制成原文件名.bak
            string clogpath = Environment.CurrentDirectory + "\\Logs\\" + args[0];
            if (!System.IO.File.Exists(clogpath))
                return;

            //启动日志复制
            System.IO.File.Copy(clogpath, clogpath + ".bak", true);
            //日志文件读取 成功上报后：删除copy日志； 
            string clog = System.IO.File.ReadAllText(clogpath + ".bak");
            // An empty copy returns here without being deleted.
            if (string.IsNullOrEmpty(clog))
                return;

            // Failures on the post or an error status propagate and skip the delete, so the
            // copy remains.
            HttpClient client = new HttpClient();
            // The other fields are fixed values, so only data changes from run to run.
            JObject json = new JObject();
            json["classify"] = "HTE";
            json["level"] = "0";
            json["name"] = "not";
            json["data"] = clog;
            // Result blocks the synchronous Main until the response arrives.
            client.PostAsync("http://api.logreport.example/api/LogReport", new StringContent(json.ToString(), Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
            System.IO.File.Delete(clogpath + ".bak");
        }
    }
}
