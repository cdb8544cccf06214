/*
 * Passes each render of a water tile to the PlanarReflection and WaterBase components that serve
 * it, along with the camera doing the rendering. References set in the inspector are kept;
 * otherwise they are taken from the parent object, or from the tile itself when it has no parent.
 * ExecuteInEditMode makes this run in the editor as well.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    public class WaterTile : MonoBehaviour
    {
        public PlanarReflection reflection;
        public WaterBase waterBase;

        public void Start()
        {
            AcquireComponents();
        }


        /// <summary>
        /// When a parent exists only the parent is searched, with no fallback to the tile itself.
        /// </summary>
        void AcquireComponents()
        {
            if (!reflection)
            {
                if (transform.parent)
                {
                    reflection = transform.parent.GetComponent<PlanarReflection>();
                }
                else
                {
                    reflection = transform.GetComponent<PlanarReflection>();
                }
            }

            if (!waterBase)
            {
                if (transform.parent)
                {
                    waterBase = transform.parent.GetComponent<WaterBase>();
                }
                else
                {
                    waterBase = transform.GetComponent<WaterBase>();
                }
            }
        }

        /// <summary>
        /// Unity calls this for each camera about to render the tile; a component that was not
        /// found is skipped.
        /// </summary>
        public void OnWillRenderObject()
        {
            if (reflection)
                reflection.WaterTileBeingRendered(transform, Camera.current);
            if (waterBase)
                waterBase.WaterTileBeingRendered(transform, Camera.current);
        }
    }
}
