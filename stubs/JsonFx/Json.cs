// Stand-in for the JsonFx JSON library (not served by the registry): hands on to System.Text.Json with public
// fields included, enums as strings, and UnityEngine.Object members skipped.
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace JsonFx.Json
{
    static class Options
    {
        internal static readonly JsonSerializerOptions value = Make();

        static JsonSerializerOptions Make()
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(info =>
            {
                for (int i = info.Properties.Count - 1; i >= 0; i--)
                    if (typeof(UnityEngine.Object).IsAssignableFrom(info.Properties[i].PropertyType) || info.Properties[i].Name == "name" && typeof(UnityEngine.Object).IsAssignableFrom(info.Type))
                        info.Properties.RemoveAt(i);
            });
            JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, TypeInfoResolver = resolver };
            options.Converters.Add(new JsonStringEnumConverter());
            return options;
        }
    }

    public class JsonWriter
    {
        public static string Serialize(object value) { return JsonSerializer.Serialize(value, value.GetType(), Options.value); }
    }

    public class JsonReader
    {
        public static T Deserialize<T>(string value) { return JsonSerializer.Deserialize<T>(value, Options.value); }
    }
}
