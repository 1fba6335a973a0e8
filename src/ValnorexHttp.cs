/// <summary>
/// Static shortcuts that build a ValnorexHttpReq with a URL and a verb; Request's null defaults
/// give an empty URL and leave the method null, because Method passes unknown values through
/// unchanged.
/// </summary>
public static class ValnorexHttp
{
    public static ValnorexHttpReq Request(string url = null, string method = null)
    {
        return new ValnorexHttpReq().Url(url).Method(method);
    }

    public static ValnorexHttpReq Get(string url)
    {
        return Request(url, "GET");
    }

    public static ValnorexHttpReq Post(string url)
    {
        return Request(url, "POST");
    }

    public static ValnorexHttpReq Put(string url)
    {
        return Request(url, "PUT");
    }

    public static ValnorexHttpReq Delete(string url)
    {
        return Request(url, "DELETE");
    }
}
