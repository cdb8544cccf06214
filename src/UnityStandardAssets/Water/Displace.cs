/*
 * Sets the global shader keyword pair for water vertex displacement: enabling turns
 * WATER_VERTEX_DISPLACEMENT_ON on and OFF off, and disabling does the reverse.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    [RequireComponent (typeof(WaterBase))]
    public class Displace : MonoBehaviour
    {
        public void Awake () {
            // Awake applies the state that matches the enabled flag at load, also in edit mode.
            if(enabled) {
                OnEnable();
            } else {
                OnDisable();
            }
        }

        public void OnEnable () {
            Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
            Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");
        }

        public void OnDisable () {
            Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");
            Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
        }
    }
}
