/*
 * Saves a PNG of what this camera sees when a key is pressed, rendered at a set size rather than
 * the window size.
 */
using System;
using System.IO;
using UnityEngine;

namespace DiscoDave {
  [RequireComponent(typeof(Camera))]
  public class ScreenshotTaker : MonoBehaviour {

    Camera _camera;

    [SerializeField]
    KeyCode _screenshotKey = KeyCode.S;

    [SerializeField]
    private int _width = 1920;
    [SerializeField]
    private int _height = 1080;

    void Awake() {
      _camera = GetComponent<Camera>();
    }

    void Update() {
      if(Input.GetKeyDown(_screenshotKey)) {
        var renderTexture = new RenderTexture(_width, _height, 24, RenderTextureFormat.ARGB32);
        // ReadPixels copies from the active render texture, so it must be set, and the camera
        // rendered into it, before the read. Both are cleared afterwards so the camera draws to
        // the screen again.
        RenderTexture.active = renderTexture;
        _camera.targetTexture = renderTexture;
        _camera.Render();
        var screenshotTexture = new Texture2D(_width, _height, TextureFormat.ARGB32, false);
        screenshotTexture.ReadPixels( new Rect(0, 0, _width, _height), 0, 0);
        RenderTexture.active = null;
        _camera.targetTexture = null;
        Destroy(renderTexture);
        byte[] bytes = screenshotTexture.EncodeToPNG();
        Destroy(screenshotTexture);
        // The relative file name is resolved against the working directory.
        string filename = String.Format("{0}_{1}.png", Application.productName, DateTime.Now.ToFileTime());
        File.WriteAllBytes(filename, bytes);
      }
    }
  }
}
