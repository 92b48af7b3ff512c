/*
 * Holds one renderer's lightmap binding: SaveInfo records its lightmap index, scale offset and the
 * Resources paths of its textures, and Load writes the index and offset back onto the renderer.
 */
using UnityEngine;

namespace ValsaNor
{
    public class LightmapInfo : MonoBehaviour
    {
        public LightmapData data;
        public bool hasInfo;

        public Renderer renderTarget;
        public Vector4 lightmapScaleOffset;
        public int lightmapIndex;

        public string lightmapNear2D_Path = string.Empty;
        public string lightmapFar2D_Path = string.Empty;

        public void SaveInfo(GameObject g)
        {
            SaveInfo(g, string.Empty);
        }

        public void SaveInfo(GameObject g, string staticPath)
        {
            renderTarget = renderTarget ?? g.GetComponent<Renderer>();

            // A missing renderer or an inactive object is stored as having no info.
            if (renderTarget == null || !g.activeSelf)
            {
                hasInfo = false;
                return;
            }

            lightmapIndex = renderTarget.lightmapIndex;
            lightmapScaleOffset = renderTarget.lightmapScaleOffset;
            // An index below zero means the renderer uses no lightmap, so no paths are recorded.
            hasInfo = lightmapIndex >= 0;
            if (hasInfo)
            {
                if (staticPath == null)
                {
                    staticPath = string.Empty;
                }
                data = InitializeLightmapData(staticPath);
            }
        }

        public void Load(GameObject g)
        {
            renderTarget = renderTarget ?? g.gameObject.GetComponent<Renderer>();
            // Load refuses a negative stored index and marks the info empty.
            if (renderTarget == null || lightmapIndex < 0)
            {
                hasInfo = false;
                return;
            }

            hasInfo = true;
            renderTarget.lightmapIndex = lightmapIndex;
            renderTarget.lightmapScaleOffset = lightmapScaleOffset;
        }

        private LightmapData InitializeLightmapData(string staticPath)
        {
            // The index must be valid in LightmapSettings.lightmaps at save time.
            LightmapData data = LightmapSettings.lightmaps[lightmapIndex];
            lightmapFar2D_Path = GetLightmapFarPath(data, staticPath);
            lightmapNear2D_Path = GetLightmapNearPath(data, staticPath);
            return data;
        }

        public string GetLightmapNearPath(LightmapData d, string staticPath)
        {
            string filePath = staticPath + "gray";
            // The near path always names the gray texture under staticPath.
            return filePath.Replace("Assets/Resources/", string.Empty);
        }

        public string GetLightmapFarPath(LightmapData d, string staticPath)
        {
            string filePath = staticPath + d.lightmapFar.name;
            // Removing Assets/Resources/ makes the path usable with Resources.Load; e.g.
            // Assets/Resources/Maps/ and a texture named L0 give Maps/L0.
            return filePath.Replace("Assets/Resources/", string.Empty);
        }
    }
}
