// Stand-in for the parts of the Facebook SDK for Unity that AsyncRequestString needs: the request types, the result read from WWW, and the component factory.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public enum HttpMethod { GET, POST, DELETE }

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface IGraphResult : IResult { }

    public class GraphResult : IGraphResult
    {
        public string Error { get; }
        public string RawResult { get; }
        public IDictionary<string, object> ResultDictionary { get; }

        public GraphResult(WWW result)
        {
            Error = result.error;
            RawResult = result.text;
            var dict = new Dictionary<string, object>();
            try
            {
                // Every top-level value is stored as its ToString text here, unlike the SDK, which
                // keeps numbers, lists and nested objects as parsed values.
                using (var doc = System.Text.Json.JsonDocument.Parse(result.text))
                    if (doc.RootElement.ValueKind == System.Text.Json.JsonValueKind.Object)
                        foreach (var p in doc.RootElement.EnumerateObject()) dict[p.Name] = p.Value.ToString();
            }
            catch (System.Text.Json.JsonException) { }
            ResultDictionary = dict;
        }
    }

    public static class Constants
    {
        public static string GraphApiUserAgent { get { return "FBUnitySDK.StandIn"; } }
    }

    public static class ComponentFactory
    {
        public const string GameObjectName = "UnityFacebookSDKPlugin";
        static GameObject facebookGameObject;

        /// <summary>Adds the component to the SDK's own object, made once and kept across scenes.</summary>
        public static T AddComponent<T>() where T : MonoBehaviour
        {
            if (!facebookGameObject)
            {
                facebookGameObject = new GameObject(GameObjectName);
                UnityEngine.Object.DontDestroyOnLoad(facebookGameObject);
            }
            return facebookGameObject.AddComponent<T>();
        }
    }
}
