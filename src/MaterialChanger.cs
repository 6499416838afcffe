/*
 * Gives textured materials under a set of objects cloned copies that use a new shader and a fixed
 * border vector. Renderers are gathered from each object and all its children, including inactive
 * ones. Materials are then grouped by main texture, so one clone serves every renderer slot that
 * shares that texture. Finally each clone is written back into the matching shared-material slots.
 */
using UnityEngine;
using System.Collections.Generic;

public static class MaterialChanger
{
    public static void SetShader(List<GameObject> go, Shader shader)
    {
        List<Renderer> rl = new List<Renderer>();
        foreach(GameObject item in go)
        {
            //1
            Renderer[] rend = item.GetComponentsInChildren<Renderer>(true);
            rl.AddRange(rend);
        }

        //2
        List<Material> mats = new List<Material>();
        Dictionary<Material, List<Renderer>> matsDico = new Dictionary<Material, List<Renderer>>();
        Dictionary<Texture, Material> textDico = new Dictionary<Texture, Material>();
        
        // The first material seen for a texture becomes that texture's key. Later materials with
        // the same texture only add their renderer to its list, so one renderer can appear in the
        // list more than once.
        foreach (Renderer item in rl)
        {
            foreach (Material m in item.sharedMaterials)
            {
                // Null slots and materials without a main texture are skipped and keep their
                // original material.
                if (m == null || m.mainTexture == null)
                    continue;
                if (textDico.ContainsKey(m.mainTexture))
                {
                    matsDico[textDico[m.mainTexture]].Add(item);
                    continue;
                }
                List<Renderer> re = new List<Renderer>();
                re.Add(item);
                mats.Add(m);
                matsDico.Add(m, re);
                textDico.Add(m.mainTexture, m);
            }
        }
        //3
        int index = 0;
        foreach (Material m in mats)
        {
            index++;
            Material newMaterial = (Material)GameObject.Instantiate(m);
            // Materials already using the scroll-items additive shader keep it; all others get the
            // shader passed in.
            newMaterial.shader = m.shader != MarketVisualModel.Instance.ScrollItemsShaderAdd ? shader : MarketVisualModel.Instance.ScrollItemsShaderAdd;
            float borderLeft = -0.89f;
            float borderRight = 0.53f;
            float feather = 5.0f;
            // center is half the border span: (0.53 - (-0.89)) * 0.5 = 0.71.
            float center = (borderRight - borderLeft) * 0.5f;
            newMaterial.SetVector("_Border", new Vector4(borderLeft, borderRight, feather, center));

            foreach (Renderer r in matsDico[textDico[m.mainTexture]])
            {
                Material[] mArray = r.sharedMaterials;
                // Only the first slot with a matching texture is replaced on each visit. The array
                // is assigned back because the sharedMaterials getter returns a copy.
                for (int i = 0; i < mArray.Length; i++)
                {
                    if (mArray[i] != null && mArray[i].mainTexture == m.mainTexture)
                    {
                        mArray[i] = newMaterial;
                        r.sharedMaterials = mArray;
                        break;
                    }
                }
            }
        }
    }
}
