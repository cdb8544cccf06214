using UnityEngine;

namespace UnityStandardAssets.Water
{
    [RequireComponent (typeof(WaterBase))]
    [ExecuteInEditMode]
    public class PlanarReflection : MonoBehaviour
    {
        private Camera m_ReflectionCamera;

        /// <summary>
        /// Renders what the camera sees mirrored in the tile's horizontal plane into the texture that
        /// the water's shared material gets as _ReflectionTex.
        /// </summary>
        public void WaterTileBeingRendered(Transform tr, Camera currentCam)
        {
            if (!m_ReflectionCamera)
            {
                // Made once, and off, so only this renders it.
                m_ReflectionCamera = new GameObject("Reflection Camera").AddComponent<Camera>();
                m_ReflectionCamera.enabled = false;
                m_ReflectionCamera.targetTexture = new RenderTexture(256, 256, 16);
            }

            Vector3 pos = currentCam.transform.position;
            Vector3 dir = currentCam.transform.forward;
            pos.y = 2 * tr.position.y - pos.y;
            dir.y = -dir.y;
            m_ReflectionCamera.transform.position = pos;
            m_ReflectionCamera.transform.rotation = Quaternion.LookRotation(dir);
            m_ReflectionCamera.fieldOfView = currentCam.fieldOfView;
            m_ReflectionCamera.Render();

            GetComponent<WaterBase>().sharedMaterial.SetTexture("_ReflectionTex", m_ReflectionCamera.targetTexture);
        }
    }
}
