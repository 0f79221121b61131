/*
 * Passes the rendered image through a material built at start from the Custom/Test3 shader.
 */
using UnityEngine;

public class Test1 : MonoBehaviour
{
    public Material ma;
    private void Start()
    {
        // Replaces any material assigned in the Inspector.
        ma = new Material(Shader.Find("Custom/Test3"));
    }
    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source,destination,ma);
    }

}
