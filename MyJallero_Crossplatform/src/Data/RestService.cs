using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

using Newtonsoft.Json;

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
            DateTime currentDate = DateTime.Now;
            string searchStartDate = currentDate.ToString("yyyy-MM-dd");
            string searchEndDate = currentDate.AddMonths(3).ToString("yyyy-MM-dd");

            var response = await httpClient.GetAsync(string.Format("{0}SearchStartDate={1}&SearchEndDate={2}", ProjectVariables.URL_WEB_SERVICE, searchStartDate, searchEndDate));

            // The HTTP status is not checked before the body is parsed.
            return JsonConvert.DeserializeObject<EventItems.RootObject>(await response.Content.ReadAsStringAsync()).events;
        }
    }
}
