/*
 * Wraps the web request for settings code: session values, keys inside named cookies, the
 * browser's first language, path mapping and query-string values.
 */
namespace Caldedex.Vap.Runtime.BLL.Base.AppHost
{
    public interface IVapHttpContext
    {
        void SetSessionValue(string key, object value);

        object GetSessionValue(string key);

        void SetCookieValue(string name, string key, string value);

        string GetCookieValue(string name, string key);

        string GetFirstUserLanguage();

        string ServerMapPath(string path);

        string GetQueryStringValue(string key);
    }
}
