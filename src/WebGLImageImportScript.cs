using UnityEngine;

/// <summary>
/// The image import of the WebGL build. ColoringController holds a reference; this build does not
/// use it.
/// </summary>
public class WebGLImageImportScript : MonoBehaviour
{
}
