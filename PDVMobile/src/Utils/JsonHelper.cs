/*
 * Turns a value of type T into JSON text with Newtonsoft.Json's default settings.
 */
using Newtonsoft.Json;

namespace PDVMobile.Utils
{
    public static class JsonHelper<T>
    {
        public static string SerializeObject(T value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
