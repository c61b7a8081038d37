// Stand-in for SQLiteNetExtensions' TextBlob support: a [TextBlob("X")] property is written to the
// string property X as text and read back from it, through a serializer the app may replace
// (JSON with Newtonsoft.Json by default).
using System;
using System.Reflection;
using Newtonsoft.Json;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions.TextBlob
{
    public interface ITextBlobSerializer
    {
        string Serialize(object element);

        object Deserialize(string text, Type type);
    }

    public static class TextBlobOperations
    {
        private static ITextBlobSerializer _serializer = new JsonBlobSerializer();

        public static void SetTextSerializer(ITextBlobSerializer serializer)
        {
            _serializer = serializer ?? throw new ArgumentNullException(nameof(serializer));
        }

        /// <summary>Fills the blob property from its text property (null text gives null).</summary>
        internal static void ReadTextBlob(object element, PropertyInfo blobProperty)
        {
            var text = (string)TextProperty(element, blobProperty).GetValue(element);
            blobProperty.SetValue(element, text == null ? null : _serializer.Deserialize(text, blobProperty.PropertyType));
        }

        /// <summary>Writes the blob property into its text property (null value gives null text).</summary>
        internal static void WriteTextBlob(object element, PropertyInfo blobProperty)
        {
            var value = blobProperty.GetValue(element);
            TextProperty(element, blobProperty).SetValue(element, value == null ? null : _serializer.Serialize(value));
        }

        private static PropertyInfo TextProperty(object element, PropertyInfo blobProperty)
        {
            var name = blobProperty.GetCustomAttribute<TextBlobAttribute>().TextProperty;
            var textProperty = element.GetType().GetRuntimeProperty(name);
            if (textProperty == null || textProperty.PropertyType != typeof(string))
                throw new InvalidOperationException(
                    $"{element.GetType().Name}.{blobProperty.Name}: TextBlob needs a string property named {name}.");
            return textProperty;
        }

        private class JsonBlobSerializer : ITextBlobSerializer
        {
            public string Serialize(object element) => JsonConvert.SerializeObject(element);

            public object Deserialize(string text, Type type) => JsonConvert.DeserializeObject(text, type);
        }
    }
}
