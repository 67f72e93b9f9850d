/*
 * Serializes any object to JSON with Json.NET's default settings; a null object gives the text
 * null.
 */
using System;
using Newtonsoft.Json;

namespace Caldedex.Vap.Runtime.BLL.Extensions
{
    public static class ObjectExtensions
    {
        public static string ToJsonString(this Object @this)
        {
            return JsonConvert.SerializeObject(@this);
        }
    }
}
