using UnityEngine;
/// <summary>
/// Renders all other cameras into one texture and outputs it through this camera
/// </summary>
public class CompoundCamera : MonoBehaviour
{
    RenderTexture renderTexture;
	void Start()
	{
        // Screen-sized with no depth buffer. Every other camera found at Start renders into it;
        // cameras created later are not redirected.
        renderTexture = new RenderTexture(width: Screen.width, height: Screen.height, 0);

        var cameraInScene = FindObjectsOfType<Camera>();
        for(int i=cameraInScene.Length-1; i>-1; i--)
        {
            Camera cam = cameraInScene[i];
            if (cam.gameObject == this.gameObject) continue;
            cam.targetTexture = renderTexture;
        }
	}
    void OnDestroy()
    {
        // Frees the texture made in Start along with this camera.
        if (renderTexture != null)
            renderTexture.Release();
    }
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // The source image of this camera is ignored and replaced by the shared texture.
        Graphics.Blit(source: renderTexture, dest: destination);
    }
}
