// Stand-in for Prime31's Utils and JSON extensions: logObject logs an object as JSON, toJson writes a dictionary as JSON (System.Text.Json).
using System.Collections;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(obj == null ? "null" : JsonSerializer.Serialize(obj, obj.GetType(), P31RestKit.JsonExtensions.Options));
		}
	}
}

namespace P31RestKit
{
	public static class JsonExtensions
	{
		internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public static string toJson(this IDictionary obj)
		{
			return JsonSerializer.Serialize(obj, obj.GetType(), Options);
		}
	}
}
