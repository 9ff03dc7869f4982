/*
 * Captures the whole screen to a PNG and, on a device, shares it through an Android send intent.
 * shareScreenshot starts the capture coroutine only when no capture is running. The coroutine
 * waits one second and then waits for the end of the frame. It reads the screen into a texture,
 * encodes it, frees the texture and writes the PNG to persistent storage. Outside the editor it
 * then adds the image, a download line and a subject to an intent and starts it from Unity's
 * current activity.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;

public class TakeScreenshot : MonoBehaviour
{

    #region Variables
    #region Managers
    [Header("Managers")]
    bool isProcessing = false;
    #endregion

    public float startX;
    public float startY;
    public int valueX;
    public int valueY;
    #endregion

    #region Methods
    public void shareScreenshot()
    {
        // The isProcessing flag is set inside the coroutine and cleared at its end, so repeated
        // taps during a capture are ignored.
        if (isProcessing == false)
            StartCoroutine(captureScreenshot());
    }

    public IEnumerator captureScreenshot()
    {

        // set the flag
        isProcessing = true;
        // wait a little before the screenshot, for testing purposes
        yield return new WaitForSeconds(1.0f);
        // wait until the graphics are drawn
        yield return new WaitForEndOfFrame();
        // taking screenshot
        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height);
        // The read happens after WaitForEndOfFrame, so it copies the fully rendered frame starting
        // from the bottom-left corner.
        screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();
        byte[] dataToSave = screenTexture.EncodeToPNG();
        // The texture is destroyed once its PNG bytes exist, because only the byte array is needed
        // after that.
        Destroy(screenTexture);
        // The file name uses local time down to the second, so two captures within the same second
        // get the same name and the later one replaces the earlier file.
        string destination = Path.Combine(Application.persistentDataPath, DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        File.WriteAllBytes(destination, dataToSave);
        // The Android Java bridge is skipped in the editor, where the capture ends after the file
        // is written.
        if (!Application.isEditor)
        {
            // block to open the file and share it ------------START
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            // The saved path is turned into a file URI, which becomes the intent's stream extra.
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

            // 다운로드 링크 추가
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Download: " + Settings.instance.GetStoreLink());
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Fidget Spinner");
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            // The send intent is started directly from the current activity with the PNG MIME type
            // set above.
            currentActivity.Call("startActivity", intentObject);
            // block to open the file and share it ------------END
        }

        isProcessing = false;
    }
    #endregion
}
