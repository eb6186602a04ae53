using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace WelveNix
{
	/// <summary>
	/// Sends the service requests through WWW/WWWForm in a coroutine and hands each finished
	/// request to its callback as a ResponseObject. BBServiceAPI adds it in Awake.
	/// </summary>
	public class ServiceUtil : MonoBehaviour
	{
		public delegate void HandleResponseObjectCallback(ResponseObject responseObject);
		
		public enum RequestType
		{
			HTTP_GET,
			HTTP_POST
		}
		
		public class ResponseObject
		{
			public WWW www;
			// true when the request itself succeeded; BBServiceAPI.HandleResponseObject then
			// reads the service's envelope (error, message, data) and may clear it again.
			public bool validResponse = false;
			public int error = 0;
			public string message = "";
			public string data = "";
			public JsonData dataValue;
		}
		
		public void Request(string url, HandleResponseObjectCallback callback)
		{
			Request(RequestType.HTTP_GET, url, null, callback);
		}
		
		public void Request(RequestType requestType, string url, HandleResponseObjectCallback callback)
		{
			Request(requestType, url, null, callback);
		}
		
		public void Request(RequestType requestType, string url, Dictionary<string, string> dataToSend, HandleResponseObjectCallback callback)
		{
			StartCoroutine(RequestAndWait(requestType, url, dataToSend, callback));
		}
		
		IEnumerator RequestAndWait(RequestType requestType, string url, Dictionary<string, string> dataToSend, HandleResponseObjectCallback callback)
		{
			WWW www;
			if (requestType == RequestType.HTTP_POST)
			{
				WWWForm form = new WWWForm();
				if (dataToSend != null)
				{
					foreach (KeyValuePair<string, string> pair in dataToSend)
					{
						form.AddField(pair.Key, pair.Value);
					}
				}
				www = new WWW(url, form);
			}
			else
			{
				www = new WWW(url);
			}
			
			while (!www.isDone)
			{
				yield return null;
			}
			
			ResponseObject responseObject = new ResponseObject();
			responseObject.www = www;
			responseObject.validResponse = string.IsNullOrEmpty(www.error);
			if (responseObject.validResponse)
			{
				responseObject.data = www.text;
			}
			else
			{
				responseObject.error = -1;
				responseObject.message = www.error;
				LogUtil.LogError("Request failed: " + url + " " + www.error);
			}
			callback(responseObject);
		}
		
		/// <summary>
		/// Appends the current time as a query value, so no cache on the way answers an earlier copy.
		/// </summary>
		public string EnsureUrlUniqueByTime(string url)
		{
			return url + (url.IndexOf('?') > -1 ? "&" : "?") + "t=" + DateTime.Now.Ticks;
		}
	}
}
