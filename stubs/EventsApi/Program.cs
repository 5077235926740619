// Stand-in for the events web service: GET /api/event/get?SearchStartDate=yyyy-MM-dd&SearchEndDate=yyyy-MM-dd
// answers {"events":[...],"statusMessage":"..."} with the events of a JSON data file whose dates
// overlap that range. Bound to 127.0.0.1 on the port given on the command line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EventsApi
{
    public static class Program
    {
        /// <summary>Usage: EventsApi PORT [DATA_FILE]; the data file defaults to events.json beside it.</summary>
        public static void Main(string[] args)
        {
            var dataFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "events.json");
            Start(int.Parse(args[0]), dataFile);
            Console.WriteLine("Events web service stand-in on http://127.0.0.1:" + args[0] + "/api/event/get?");
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(int port, string dataFile)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (HttpListenerException) { return; }
                    catch (ObjectDisposedException) { return; }
                    Answer(context, dataFile);
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        static void Answer(HttpListenerContext context, string dataFile)
        {
            var request = context.Request;
            int status = 200;
            string body;
            if (request.HttpMethod != "GET" || request.Url.AbsolutePath != "/api/event/get")
            {
                status = 404;
                body = JsonConvert.SerializeObject(new { events = new object[0], statusMessage = "Not found" });
            }
            else if (!TryDate(request.QueryString["SearchStartDate"], out var from) || !TryDate(request.QueryString["SearchEndDate"], out var to))
            {
                status = 400;
                body = JsonConvert.SerializeObject(new { events = new object[0], statusMessage = "SearchStartDate and SearchEndDate (yyyy-MM-dd) are required" });
            }
            else
            {
                var data = JsonConvert.DeserializeObject<JArray>(File.ReadAllText(dataFile), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
                var events = data.Children<JObject>()
                    .Where(e => TryDate((string)e["EventStartTime"], out var start) && TryDate((string)e["EventEndTime"], out var end)
                        && start <= to && end >= from)
                    .ToList();
                body = JsonConvert.SerializeObject(new { events, statusMessage = events.Count + " events found" });
            }

            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>The date part (yyyy-MM-dd) of a date or a date and time.</summary>
        static bool TryDate(string text, out DateTime date)
        {
            date = default;
            return text != null && text.Length >= 10
                && DateTime.TryParseExact(text.Substring(0, 10), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }
    }
}
