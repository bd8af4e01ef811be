/*
 * Posts form-encoded parameters to a path under a fixed base address and parses the reply as a
 * JSON object, returned as dynamic so callers read fields by name. ExecuteAsync awaits each step,
 * while Execute runs the same steps and blocks on them.
 */
namespace NorleVia.Util
{
	using System;
	using System.Collections.Generic;
	using System.Net.Http;
	using System.Threading.Tasks;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;

	public class ApiWebClientAsync
	{
		private Uri domain;
		private HttpClient client;

		public ApiWebClientAsync(Uri domain)
		{
			this.domain = domain;
			client = new HttpClient();
		}

		public async Task<dynamic> ExecuteAsync(string path, Dictionary<string, string> parameters)
		{
			List<KeyValuePair<string, string>> valuePairs = new List<KeyValuePair<string, string>>();
			foreach (var pair in parameters)
			{
				valuePairs.Add(new KeyValuePair<string, string>(pair.Key, pair.Value));
			}
			var content = new FormUrlEncodedContent(valuePairs);
			// The path is joined to the base URI's string form by plain concatenation, so any
			// separating slash must come from one of them.
			var response = await client.PostAsync(this.domain + path, content);
			var responseString = await response.Content.ReadAsStringAsync();
			// JObject.Parse throws if the body is not a JSON object, such as an array or plain
			// text.
			JObject parsedResponse = JObject.Parse(responseString);
			return parsedResponse;
		}

		public dynamic Execute(string path, Dictionary<string, string> parameters)
		{
			List<KeyValuePair<string, string>> valuePairs = new List<KeyValuePair<string, string>>();
			foreach (var pair in parameters)
			{
				valuePairs.Add(new KeyValuePair<string, string>(pair.Key, pair.Value));
			}
			var content = new FormUrlEncodedContent(valuePairs);
			// Result blocks the calling thread until the request completes and wraps any failure
			// in an AggregateException.
			var response = client.PostAsync(this.domain + path, content).Result;
			var responseString = response.Content.ReadAsStringAsync().Result;
			JObject parsedResponse = JObject.Parse(responseString);
			return parsedResponse;
		}
	}
}
