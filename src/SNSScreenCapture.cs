/*
 * Captures the screen to a PNG in the persistent data folder and reads it back as bytes.
 * CaptureScreen deletes any old file first, so WaitAndReadImage does not return a stale image.
 * WaitAndReadImage polls once per frame for up to about two seconds of accumulated frame time. A
 * file that is still missing after that yields null.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class SNSScreenCapture
{
    const string fileName = "SNSShareScreenCapture.png";

		static string path {
			get {
				return Path.Combine (Application.persistentDataPath, fileName);
			}
		}


    public static bool IsImplemented { get { return true; } }

    public static IEnumerator CaptureScreen(Action finisher)
    {
			if (!IsImplemented) {
				yield return null;
				if (finisher != null) {
					finisher();
				}
				yield break;
			}


			DeleteImageFileIfAny ();

			//1フレームずらさないとちゃんとキャプチャ出来ない
			yield return null; yield return null;

      Application.CaptureScreenshot(path);

			if (finisher != null) {
				finisher();
			}
    }

    const float maxWait = 2f;

		public static byte[] ReadImage()
		{
				if (path == null || !File.Exists (path)) {
						//データ取れない場合はnullを返す.
						return null;
				}
				return File.ReadAllBytes (path);
		}

    public static IEnumerator WaitAndReadImage(Action<byte[]> imageHandler)
    {
				var wait = Time.deltaTime;
				yield return null;

				if (path == null) {
						imageHandler (null);
						yield break;
				}

				// Polling is needed because the screenshot file may not exist yet when this
				// coroutine starts.
				while (!File.Exists (path)) {
						wait += Time.deltaTime;
						if (maxWait < wait) {
								break;
						}
						yield return null;
				}

				yield return null;

				imageHandler (ReadImage());
    }

	public static void DeleteImageFileIfAny()
	{
		if (path == null) return;
		// File.Delete does not throw when the file is absent.
		File.Delete (path);
	}
}
