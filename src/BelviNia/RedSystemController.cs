/*
 * On start, reads an id from the SDK config and sends it with the app version to a remote check
 * URL. It sets commentFlag or promoFlag when the JSON reply marks that key "on"; flags are only
 * ever set to true here.
 */
using System;
using System.Collections;
using LitJson;
using UnityEngine;

namespace BelviNia
{
	public class RedSystemController : TJIOS.MonoSingleton<RedSystemController>
	{
		
		/// <summary>
		/// Placeholder {0} takes appId and {1} takes Application.version.
		/// </summary>
		protected static string MainUrl = "http://console.redcheck.example/redsystem/api/check?appId={0}&locationInfo=1&netType=wifi&appVersion={1}";
		public bool commentFlag = false;
		public bool promoFlag = false;
		protected string appId = "YOUR_APP_ID";
		
		
		private void Start()
		{
			Init(TJSDKBase.Instance.SDKConfig);
		}
		
		
		public void Init(JsonData config)
		{
			// appId must be set before check runs, because Request formats it into the URL.
			appId = config["TJNativeiOS"]["TJNativeiOS"]["RedSystemID"].ToString();
			check();
		}

		protected void check()
		{
			StartCoroutine(Request(res => {
                // A failed request passes an empty string, so the flags keep their previous
                // values.
                if (res == null || res.Length <= 0)
                    return;
                JsonData jsonData = JsonMapper.ToObject(res);
                if (jsonData.Keys.Contains("comment") && jsonData["comment"].Equals((JsonData)"on"))
                    commentFlag = true;
                if (jsonData.Keys.Contains("promo") && jsonData["promo"].Equals((JsonData)"on"))
                    promoFlag = true;
            }));
		}

		IEnumerator Request(Action<string> callback)
      {
          WWW www = new WWW(string.Format(MainUrl,appId, Application.version));
          yield return www;
          // Errors are reported as an empty string rather than null.
          if(www.error != null) {
              callback(string.Empty);
          }
          else
          {
              callback(www.text);
          }
      }
	}
} 
