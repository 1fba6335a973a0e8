using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Random = System.Random;

public class ValnorexHttpReq
{
    // Members

    private string url = string.Empty;
    /// <summary>
    /// Either empty or starting with "?", which the separator choice in QsAdd and ToWWW relies on.
    /// </summary>
    private string qs = string.Empty;
    private string method = "GET";
    private readonly Dictionary<string, string> headers = new Dictionary<string, string>();
    private byte[] body;

    // Cache / Reuse

    private static readonly List<string> StandardMethods = new List<string>{"GET", "POST", "PUT", "PATCH", "DELETE"};
    private static readonly Random rng = new Random();

    // Helpers

    public ValnorexHttpReq Url(string url)
    {
        if (url == null)
        {
            this.url = string.Empty;
            qs = string.Empty;
            return this;
        }
        var qIndex = url.IndexOf("?");
        if (qIndex != -1)
        {
            this.url = url.Substring(0, qIndex);
            Qs(url.Substring(qIndex));
        }
        else
        {
            this.url = url;
            qs = string.Empty;
        }
        return this;
    }

    public ValnorexHttpReq Method(string method)
    {
        var standardized = (method ?? string.Empty).ToUpper();
        // Standard verbs are normalized, so "post" becomes "POST"; other verbs are kept as given,
        // and null stays null.
        this.method = StandardMethods.Contains(standardized) ? standardized : method;
        return this;
    }

    public ValnorexHttpReq Qs(string qs)
    {
        // === Main qs is always prepended with ?/in case qsAdd is used
        if (qs == null || qs == string.Empty)
        {
            this.qs = string.Empty;
            return this;
        }
        // Trimming turns "?&a=1&" into "?a=1".
        this.qs = "?" + qs.Trim('?', '&');
        return this;
    }

    public ValnorexHttpReq QsAdd(string qs)
    {
        if (qs == null || qs == string.Empty)
        {
            return this;
        }
        var separator = this.qs.Length > 0 ? "&" : "?";
        this.qs += separator + qs.Trim('?', '&');
        return this;
    }

    public ValnorexHttpReq QsAdd(string name, string value)
    {
        var separator = qs.Length > 0 ? "&" : "?";
        qs += separator + name;
        // A null value appends just the name, while an empty string appends "name=".
        if (value != null)
        {
            qs += "=" + value;
        }
        return this;
    }

    public ValnorexHttpReq Headers(IDictionary<string, string> headers)
    {
        this.headers.Clear();
        if (headers != null && headers.Count > 0)
        {
            foreach (var keyValue in headers)
            {
                // Dictionary.Add throws on a duplicate key, so the source must not repeat keys.
                this.headers.Add(keyValue.Key, keyValue.Value);
            }
        }
        return this;
    }

    public ValnorexHttpReq HeadersAdd(IDictionary<string, string> headers)
    {
        if (headers != null && headers.Count > 0)
        {
            foreach (var keyValue in headers)
            {
                // Throws if a key is already present, for example after calling ContentTypeJson
                // twice.
                this.headers.Add(keyValue.Key, keyValue.Value);
            }
        }
        return this;
    }

    public ValnorexHttpReq HeadersAdd(string name, string value)
    {
        headers.Add(name, value);
        return this;
    }

    public ValnorexHttpReq ContentTypeJson()
    {
        return HeadersAdd("Content-Type", "application/json");
    }

    public ValnorexHttpReq Body(string body)
    {
        // An empty string clears the body rather than sending zero bytes.
        if (body == null || body == string.Empty)
        {
            this.body = null;
            return this;
        }
        this.body = Encoding.UTF8.GetBytes(body);
        return this;
    }

    public ValnorexHttpReq Body(byte[] body)
    {
        this.body = body;
        return this;
    }

    // Getters

    public string Url()
    {
        // Recombines the base URL and the query string split apart by Url(string).
        return url + qs;
    }

    public string Method()
    {
        return method;
    }

    public Dictionary<string, string> Headers()
    {
        // Returns the live dictionary, so callers' changes alter the request.
        return headers;
    }

    public byte[] Body()
    {
        return body;
    }

    // Unity

    public WWW ToWWW()
    {
        if (method == "GET")
        {
            // A random cachebust parameter is appended to this call's URL, not to the stored qs, so
            // that GET responses are not served from a cache.
            var cachebust = (qs.Length > 0 ? "&" : "?") + "cachebust=" + rng.Next();
            return new WWW(url + qs + cachebust, null, headers);
        }
        if (method != "POST")
        {
            // The override header is written into the stored headers and remains there after this
            // call.
            headers["X-HTTP-Method-Override"] = method;
        }
        // A non-null body, even an empty one, makes WWW send a POST.
        return new WWW(url + qs, body ?? new byte[0], headers);
    }
}
