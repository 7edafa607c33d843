/*
 * Newtonsoft JSON helpers that return default values on failure instead of throwing.
 */
using Newtonsoft.Json;

namespace Garmelia.Robot.Job
{
    public class JsonHelper
    {
        public static T? parse<T>(string json)
        {
            // Null or empty text yields default(T), which is null for reference types. A parse
            // exception does the same after its message is written to the console.
            if (String.IsNullOrEmpty(json) ) return default(T);
            T? data;
            try
            {
                data = JsonConvert.DeserializeObject<T>(json);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return default(T);
            }

            return data;
        }

        public static string stringify(object obj, bool indented = false)
        {
            return JsonConvert.SerializeObject(obj, indented? Newtonsoft.Json.Formatting.Indented:Newtonsoft.Json.Formatting.None);
        }
    }
}
