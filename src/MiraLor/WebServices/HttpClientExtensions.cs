/*
 * Sends a GET with a product User-Agent and returns the body as a string. Any status outside
 * 200–299 throws HttpRequestException naming the URL, status code and reason phrase.
 */
using System.Net.Http;
using System.Net.Http.Headers;

namespace MiraLor.WebServices;

public static class HttpClientExtensions
{
	public static async Task<string> SendWithUserAgentAsync(this HttpClient httpClient, string requestUrl, string productName, string productVersion)
	{
		var request = new HttpRequestMessage(HttpMethod.Get, requestUrl);

		// ProductInfoHeaderValue throws FormatException when the name or version is not a valid
		// header token, for example one that contains spaces.
		var productInfo = new ProductInfoHeaderValue(productName, productVersion);

		request.Headers.UserAgent.Add(productInfo);

		var httpResponse = await httpClient.SendAsync(request);
		if (!httpResponse.IsSuccessStatusCode)
		{
			throw new HttpRequestException($"Request to {requestUrl} failed with status code {httpResponse.StatusCode}: {httpResponse.ReasonPhrase}");
		}

		return await httpResponse.Content.ReadAsStringAsync();
	}
}
