/*
 * Builds form-encoded POST bodies and adds a view_delete call to the GlueRESTAPI client.
 * MyFormUrlEncodedContent joins pairs as key=value separated by '&', URL-encoding each side, and
 * marks the body as application/x-www-form-urlencoded. view_delete signs the request with a
 * timestamp and the client's API key. It posts the credentials with the model and view ids, blocks
 * until the reply arrives and deserializes it, returning null when the body cannot be parsed.
 */
using Autodesk.Bim360.Glue.Entities;
using Autodesk.Glue;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Net;
using System.Net.Http;

namespace Autodesk.Pelvotor.Bim360
{
  public class MyFormUrlEncodedContent : ByteArrayContent
  {
    public MyFormUrlEncodedContent(IEnumerable<KeyValuePair<string, string>> nameValueCollection)
        : base(MyFormUrlEncodedContent.GetContentByteArray(nameValueCollection))
    {
      this.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
    }

    private static byte[] GetContentByteArray(IEnumerable<KeyValuePair<string, string>> nameValueCollection)
    {
      // A null sequence throws; an empty sequence gives an empty body.
      if (nameValueCollection == null)
      {
        throw new ArgumentNullException("nameValueCollection");
      }
      System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
      foreach (KeyValuePair<string, string> nameValuePair in nameValueCollection)
      {
        if (stringBuilder.Length > 0)
        {
          stringBuilder.Append('&');
        }
        stringBuilder.Append(MyFormUrlEncodedContent.Encode(nameValuePair.Key));
        stringBuilder.Append('=');
        stringBuilder.Append(MyFormUrlEncodedContent.Encode(nameValuePair.Value));
      }
      // After URL encoding the text is plain ASCII, so the default encoding only has ASCII
      // characters to map here.
      return System.Text.Encoding.Default.GetBytes(stringBuilder.ToString());
    }

    private static string Encode(string data)
    {
      // Null and empty values both become an empty string, so a pair with a null value is still
      // sent as "key=".
      if (string.IsNullOrEmpty(data))
      {
        return string.Empty;
      }
      // Spaces are written as "+", as form encoding expects: "a b&c" becomes "a+b%26c".
      return System.Net.WebUtility.UrlEncode(data).Replace("%20", "+");
    }
  }

#pragma warning disable RCS1046 // Asynchronous method name should end with 'Async'.
  public static class GlueRESTAPIExtensions
  {
    //
    // POST /model/v1/view_delete.json
    // Deletes named navigational views.
    //
    public static model_view_delete_response_v1 view_delete(this GlueRESTAPI glueRestAPI, string model_id, string view_ids = "")
    {
      // This sets the protocol list for the whole process, not just for this request.
      ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

      // The same timestamp goes into the form and into GenerateAPISignature, so both must come
      // from this one value.
      string timestamp = glueRestAPI.GetUNIXEpochTimestamp().ToString();

      HttpClient client = new HttpClient(new HttpClientHandler()
      {
        AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate
      });
      client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", glueRestAPI.mUserAgent);

      // Each request carries the client's credentials and signature next to model_id and view_ids;
      // the boolean pretty flag is sent as "1" or "0".
      var values = new System.Collections.ObjectModel.Collection<KeyValuePair<string, string>>
      {
        new KeyValuePair<string, string>("api_key", glueRestAPI.mAPIKey),
        new KeyValuePair<string, string>("timestamp", timestamp),
        new KeyValuePair<string, string>("sig", glueRestAPI.GenerateAPISignature(timestamp)),
        new KeyValuePair<string, string>("pretty", Convert.ToInt32(glueRestAPI.mPrettyResponse).ToString()),
        new KeyValuePair<string, string>("auth_token", glueRestAPI.mAuthToken),
        new KeyValuePair<string, string>("company_id", glueRestAPI.mCompanyID),
        new KeyValuePair<string, string>("model_id", model_id),
        new KeyValuePair<string, string>("view_ids", view_ids)
      };
      var content = new MyFormUrlEncodedContent(values);
      // .Result blocks the calling thread until the reply, and then its body, has been read. The
      // status code is not inspected, and whatever body comes back goes to the deserializer.
      var actualPostResult = client.PostAsync(glueRestAPI.mURLBase + "/model/v1/view_delete.json", content).Result;
      var responsecode = actualPostResult.ToString();
      string response = actualPostResult.Content.ReadAsStringAsync().Result;

      model_view_delete_response_v1 model_view_delete_response_v1 = null;
      try
      {
        JsonSerializerSettings deserializerSettings = new JsonSerializerSettings();
        deserializerSettings.Culture = CultureInfo.InvariantCulture;
        deserializerSettings.NullValueHandling = NullValueHandling.Ignore;
        deserializerSettings.FloatFormatHandling = FloatFormatHandling.DefaultValue;

        // Malformed JSON is caught and yields null, and a JSON null body also yields null.
        model_view_delete_response_v1 = JsonConvert.DeserializeObject<model_view_delete_response_v1>(response);
      }
      catch (Exception) //ignore
      {
      }

      return model_view_delete_response_v1;
    }
  }
#pragma warning restore RCS1046 // Asynchronous method name should end with 'Async'.
}
