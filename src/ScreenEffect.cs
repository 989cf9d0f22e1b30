using UnityEngine;

/// <summary>
/// Runs in edit mode too, so the effect also shows in the editor view.
/// </summary>
[ExecuteInEditMode]  
public class ScreenEffect : MonoBehaviour
{
    //This should be a material with a shader with an image effect
    public Material screenMaterial;

    /// <summary>
    /// With no material assigned, the frame is copied through unchanged.
    /// </summary>
    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
              // Simply call this method to push the current rendered screen through the  
        // material with the shader and out into the destination render texture  
        Graphics.Blit(source, destination, screenMaterial);
    }
}
