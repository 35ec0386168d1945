/*
 * Merges the child meshes under this object into one mesh that uses one material with a packed
 * texture atlas. Start copies each child's main texture into a new RGB24 texture, which needs the
 * source to be readable. It packs the copies into one texture of at most 1024 pixels with 10-pixel
 * padding and remaps each mesh's UVs into its atlas rectangle. The meshes are then combined in
 * world space onto a MeshFilter and MeshRenderer added here, and the originals are deactivated.
 */
using UnityEngine;

public class CombineTexture : MonoBehaviour
{
    void Start()
    {
        CombineMesh();
    }

    void CombineMesh()
    {
        MeshFilter[] cfs = GetComponentsInChildren<MeshFilter>();
        CombineInstance[] combine = new CombineInstance[cfs.Length];

        MeshRenderer[] rens = GetComponentsInChildren<MeshRenderer>();
        Material[] mats = new Material[rens.Length];

        MeshRenderer rendererDest = this.gameObject.AddComponent<MeshRenderer>();
        MeshFilter cfDest = this.gameObject.AddComponent<MeshFilter>();

        Texture2D[] texs = new Texture2D[rens.Length];
        for (int i = 0; i < rens.Length; i++)
        {
            if (rens[i].transform == this.transform) continue;
            mats[i] = rens[i].sharedMaterial;
            Texture2D tex = mats[i].GetTexture("_MainTex") as Texture2D;
            Texture2D tex2 = new Texture2D(tex.width, tex.height, TextureFormat.RGB24, false);
            tex2.SetPixels(tex.GetPixels(0, 0, tex.width, tex.height));
            tex2.Apply();
            texs[i] = tex2;
        }
        // The merged material copies the first renderer's shader and properties; only its main
        // texture is replaced.
        Material matR = new Material(mats[0].shader);
        matR.CopyPropertiesFromMaterial(mats[0]);

        rendererDest.sharedMaterial = matR;
        Texture2D texR = new Texture2D(1024, 1024, TextureFormat.RGB24, false);

        matR.SetTexture("_MainTex", texR);
        // rects[i] is the slot of the texture taken from the i-th renderer, but the loop below
        // reads it by filter index, so filters and renderers must come back in matching order.
        Rect[] rects = texR.PackTextures(texs, 10, 1024);

        for (int i = 0; i < cfs.Length; i++)
        {
            if (cfs[i].transform == this.transform) continue;
            Rect rect = rects[i];
            Mesh meshT = cfs[i].mesh;
            Vector2[] uvs = new Vector2[meshT.uv.Length];

            for (int j = 0; j < uvs.Length; j++)
            {
                // Example: UV (0.5, 0.5) in a slot at x 0.5, y 0, width 0.25, height 0.5 maps to
                // (0.625, 0.25).
                uvs[j].x = rect.x + meshT.uv[j].x * rect.width;
                uvs[j].y = rect.y + meshT.uv[j].y * rect.height;
            }
            meshT.uv = uvs;
            combine[i].mesh = meshT;
            combine[i].transform = cfs[i].transform.localToWorldMatrix;
            cfs[i].gameObject.SetActiveRecursively(false);
        }
        Mesh mesh = new Mesh();
        mesh.CombineMeshes(combine, true, true);
        cfDest.mesh = mesh;
    }
}
