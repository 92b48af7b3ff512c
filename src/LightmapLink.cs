/*
 * Saves and restores baked lightmap bindings for a hierarchy. SaveInfo walks the objects depth
 * first and stores, in a ValsaNor.LightmapInfo on each renderer, its lightmap index, scale offset
 * and texture paths under staticPath. BindInfo later walks the same hierarchy and loads the far
 * textures from Resources. It merges them with the scene's current lightmaps into one list sorted
 * by texture name, assigns that list to LightmapSettings.lightmaps, then restores each recorded
 * renderer's index and offset. ClearData removes the stored components.
 */
using System.Collections.Generic;
using UnityEngine;

public class LightmapLink : MonoBehaviour
{
    [SerializeField]
    public string staticPath;

    /// <summary>
    /// Infos collected by the last walk; BindInfo clears it, SaveInfo only appends.
    /// </summary>
    private List<ValsaNor.LightmapInfo> lightmapInfo = new List<ValsaNor.LightmapInfo>();
    /// <summary>
    /// Far texture paths already taken in the current BindInfo pass.
    /// </summary>
    private List<string> dataPathList = new List<string>();
    public HashSet<LightmapData> dataList = new HashSet<LightmapData>();//Resolve sorting order problem

    public void SaveInfo(Transform parent)
    {
        if (parent.GetComponent<Renderer>() != null)
        {
            // Gets the existing LightmapInfo or adds one; renderers that end without a render
            // target are not listed.
            ValsaNor.LightmapInfo info = GetLightmapInfo(parent.gameObject);
            info.SaveInfo(parent.gameObject, staticPath);
            if (info.renderTarget != null)
            {
                lightmapInfo.Add(info);
            }
        }

        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            SaveInfo(child);
        }
    }

    public void BindInfo()
    {
        dataList.Clear();
        dataPathList.Clear();
        lightmapInfo.Clear();

        foreach (LightmapData lm in LightmapSettings.lightmaps)
        {
            dataList.Add(lm);
        }
        BindInfo(this.transform);

        LightmapData[] dataArray = new LightmapData[dataList.Count];
        dataList.CopyTo(dataArray);
        // SortData swaps in place, so the array given to LightmapSettings is already in name
        // order.
        SortData(dataArray);

        LightmapSettings.lightmaps = dataArray;
        foreach (ValsaNor.LightmapInfo info in lightmapInfo)
        {
            info.Load(info.gameObject);
        }
    }

    public void BindInfo(Transform parent)
    {
        ValsaNor.LightmapInfo info = parent.GetComponent<ValsaNor.LightmapInfo>();
        RecordInfo(info);

        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            BindInfo(child);
        }
    }

    public void ClearData(Transform parent)
    {
        // GetLightmapInfo adds a component where none exists, so every object in the subtree gets
        // one and loses it again; DestroyImmediate removes it at once.
        ValsaNor.LightmapInfo info = GetLightmapInfo(parent.gameObject);
        if (info != null)
        {
            DestroyImmediate(info);
        }
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            ClearData(child);
        }
    }

    private void RecordInfo(ValsaNor.LightmapInfo info)
    {
        if (info == null)
        {
            return;
        }

        if (info.renderTarget != null)//有效目標
        {
            LightmapData data = GetDataFromInfo(info);
            if (data != null)//是使用Lightmap的目標
            {
                // With an empty path list IsDataUnique returns true even for an empty path, so the
                // check below is what skips it on a first entry.
                if (IsDataUnique(info.lightmapFar2D_Path))
                {
                    if (info.lightmapFar2D_Path == string.Empty)
                    {
                        //Directional mode & lightmaps no change
                        return;
                    }
                    dataPathList.Add(info.lightmapFar2D_Path);

                    if (IsDataUnique(data))
                    {
                        dataList.Add(data);
                    }
                }
                // Infos whose far path is already taken are still listed so that their renderers
                // get restored.
                lightmapInfo.Add(info);
            }
        }
    }

    /// <summary>
    /// 從LightmapInfo中找出對應的光照貼圖
    /// 可用來還原光照貼圖和場景物件的連結
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    private LightmapData GetDataFromInfo(ValsaNor.LightmapInfo info)
    {
        LightmapData data = new LightmapData();
        Texture2D near = (Texture2D)Resources.Load(info.lightmapNear2D_Path, typeof(Texture2D));
        // The near map falls back to the gray texture under staticPath and, failing that, to a new
        // 2×2 texture.
        Texture2D grayTex = (Texture2D)Resources.Load(staticPath + "gray", typeof(Texture2D));
        data.lightmapNear = near != null ? near : grayTex;
        data.lightmapNear = data.lightmapNear ?? new Texture2D(2, 2);//2.8執行期間貼圖爲Null會造成光照失常問題
        data.lightmapFar = (Texture2D)Resources.Load(info.lightmapFar2D_Path, typeof(Texture2D));
        // A far map that cannot be loaded gives no data, so the info is skipped, not rebound.
        return data.lightmapFar != null ? data : null;
    }

    /// <summary>
    /// 判斷此路徑的lightmapFar貼圖是否存在於LightmapDataPath列表
    /// 扣除LightmapNear貼圖
    /// </summary>
    /// <param name="infoPath"></param>
    /// <returns></returns>
    private bool IsDataUnique(string infoPath)
    {
        foreach (string p in dataPathList)
        {
            // Returns false at the first stored path that matches, or at once for an empty, single
            // space or null path when any path is stored.
            if (p == infoPath || infoPath == string.Empty || infoPath == " " || infoPath == null)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 判斷此貼圖物件是否存在於LightmapData列表
    /// 扣除LightmapNear貼圖（因為可能不存在）
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    private bool IsDataUnique(LightmapData data)
    {
        foreach (LightmapData d in dataList)
        {
            // Two entries count as the same when their far textures give equal hash codes.
            if (d.lightmapFar.GetHashCode() == data.lightmapFar.GetHashCode())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 依貼圖名稱排序LightmapData
    /// </summary>
    /// <param name="dataArray"></param>
    /// <returns></returns>
    private LightmapData[] SortData(LightmapData[] dataArray)
    {
        // Bubble sort by far texture name with string.CompareTo; e.g. names B then A are swapped
        // to A, B.
        for (int pass = 0; pass < dataArray.Length - 1; pass++)
        {
            for (int i = 1; i < dataArray.Length - pass; i++)
            {
                string str0 = dataArray[i - 1].lightmapFar.name;
                string str1 = dataArray[i].lightmapFar.name;
                int result = str0.CompareTo(str1);
                if (result > 0)
                {
                    LightmapData temp = dataArray[i - 1];
                    dataArray[i - 1] = dataArray[i];
                    dataArray[i] = temp;
                }
            }
        }
        return dataArray;
    }

    private ValsaNor.LightmapInfo GetLightmapInfo(GameObject g)
    {
        ValsaNor.LightmapInfo info = g.GetComponent<ValsaNor.LightmapInfo>();
        info = info ?? g.AddComponent<ValsaNor.LightmapInfo>();
        return info;
    }
}
