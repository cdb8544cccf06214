using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    public class WaterBase : MonoBehaviour
    {
        public Material sharedMaterial;

        /// <summary>
        /// The water's shading reads the depth at its edges, so each camera that renders a tile
        /// renders its depth as well.
        /// </summary>
        public void WaterTileBeingRendered(Transform tr, Camera currentCam)
        {
            currentCam.depthTextureMode |= DepthTextureMode.Depth;
        }
    }
}
