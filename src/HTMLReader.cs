/*
 * Fetches a time string over HTTP, turns it into a DateTime and passes it to OnResponse.
 * GetLocalTime parses fixed positions in the first 80 characters of a page. GetNistTime parses a
 * time attribute from the whole response. A failure leaves DateTime.MinValue as the value
 * reported.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Text.RegularExpressions;

public class HTMLReader
{
	public delegate void Response( DateTime i_DateTime );

	public Response OnResponse;

	public string GetHtmlFromUri( string resource )
	{
		string html = string.Empty;
		Uri url = new Uri( resource );
		WebRequest req = CreateWebRequest(url);
		
		try
		{
			using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
			{
				// Status codes 200 through 298 count as success; any other code returns the empty
				// string.
				bool isSuccess = ( int )resp.StatusCode < 299 && ( int )resp.StatusCode >= 200;
				
				if (isSuccess)
				{
					using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
					{
						//We are limiting the array to 80 so we don't have
						//to parse the entire html document feel free to 
						//adjust (probably better to use a byte array
						
						char[] cs = new char[80];
						// At most 80 characters are read. If the body is shorter, the unread slots
						// stay '\0' and are still appended to the result.
						reader.ReadBlock(cs, 0, cs.Length);
						
						foreach(char ch in cs)
						{
							html +=ch;
						}
					}
				}
			}
		}
		catch
		{
			// Any failure yields the empty string, which GetLocalTime treats as no response.
			html = string.Empty;
		}

		return html;
	}
		
	/// <summary>
	/// Creates the HTTP request through WebRequest.CreateHttp: the Mono creator type that was
	/// looked up by name does not exist on .NET.
	/// </summary>
	private static HttpWebRequest CreateWebRequest(Uri uri)  
	{
		return WebRequest.CreateHttp(uri);
	}

	DateTime ConvertToDateTime( string i_DateString )
	{
		// Expects the date in characters 0–9, as year-month-day, and the time in characters 11–18,
		// as hour:minute:second. A string shorter than 19 characters throws here, and GetLocalTime
		// catches that.
		string[] date = i_DateString.Substring( 0, 10 ).Split(new char[]{ '-' } );
		string[] time = i_DateString.Substring( 11, 8 ).Split(new char[]{ ':' } );
		
		int year = Convert.ToInt32(date[0]);
		int month = Convert.ToInt32(date[1]);
		int day = Convert.ToInt32(date[2]);
		
		int hour = Convert.ToInt32(time[0]);
		int minute = Convert.ToInt32(time[1]);
		int seconds = Convert.ToInt32(time[2]);
		
		return new DateTime( year, month, day, hour, minute, seconds);
	}
	
	DateTime ConvertLocality( DateTime i_DateTime )
	{
		// The parsed value has Kind Unspecified, which ToLocalTime treats as UTC after the hours
		// are added.
		return i_DateTime.AddHours( 4 ).ToLocalTime();
	}

	public void GetLocalTime( string i_ServerURL )
	{
		DateTime responseTime = DateTime.MinValue;

		try
		{
			string receiveString = GetHtmlFromUri( i_ServerURL );

			if(receiveString != string.Empty)
			{
				responseTime = ConvertToDateTime( receiveString );
				responseTime = ConvertLocality ( responseTime );
			}
		}
		catch
		{
		}

		// Listeners are called even when the request failed, in which case they receive
		// DateTime.MinValue.
		if(OnResponse != null)
		{
			OnResponse( responseTime );
		}
	}

	public void GetNistTime()
	{
		DateTime dateTime = DateTime.MinValue;

	
		HttpWebRequest request = ( HttpWebRequest )WebRequest.Create("http://nist.time.gov/actualtime.cgi?lzbc=siqm9b");
		request.Method = "GET";
		request.Accept = "text/html, application/xhtml+xml, */*";
		request.UserAgent = "Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.1; Trident/6.0)";
		request.ContentType = "application/x-www-form-urlencoded";
		request.CachePolicy = new RequestCachePolicy( RequestCacheLevel.NoCacheNoStore );
		try
		{
			using HttpWebResponse response = ( HttpWebResponse )request.GetResponse();
			if ( response.StatusCode == HttpStatusCode.OK )
			{
				using StreamReader stream = new StreamReader( response.GetResponseStream() );
				string html = stream.ReadToEnd();
				
				// Takes the text inside the first time="..." attribute. If there is no match, the
				// result is empty, TryParse fails and MinValue is reported.
				string time = Regex.Match( html, @"(?<=\btime="")[^""]*").Value;
				long timestamp = 0;
				if ( long.TryParse( time, out timestamp ) )
				{
					// The parsed number is divided by 1000 before it is added as milliseconds to
					// the 1970 epoch and converted to local time.
					double d = timestamp / 1000.0;
					dateTime = new DateTime(1970, 1, 1).AddMilliseconds( d ).ToLocalTime();
				}
			}
		}
		catch 
		{
		}


		if(OnResponse != null)
		{
			OnResponse( dateTime );
		}
	}
}
