using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

using Newtonsoft.Json;

using MyJallero_Crossplatform.Data;

 namespace MyJallero_Crossplatform.Data
{
    public class RestService
    {     
        // One client serves every call, so its connections are reused rather than left open.
        static readonly HttpClient httpClient = new HttpClient();

        /// <summary>
        /// Returns the events from today up to three months ahead, for example 2024-01-15 to
        /// 2024-04-15.
        /// </summary>
        public async Task<List<EventItems>> GetEventItemsAsync()
        {
            string searchStartDate;
            string searchEndDate;

            DateTime currentDate = DateTime.Now;
            searchStartDate = currentDate.ToString("yyyy-MM-dd");

            currentDate = DateTime.Now;
            currentDate = currentDate.AddMonths(3);
            searchEndDate = currentDate.ToString("yyyy-MM-dd");

            var response = await httpClient.GetAsync(string.Format("{0}SearchStartDate={1}&SearchEndDate={2}", ProjectVariables.URL_WEB_SERVICE, searchStartDate, searchEndDate));

            // Blocks on .Result after the await; the HTTP status is not checked before the body is
            // parsed.
            var events = JsonConvert.DeserializeObject<EventItems.RootObject>(response.Content.ReadAsStringAsync().Result.ToString()).events;

            return events;
        }
    }
}
