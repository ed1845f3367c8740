/*
 * Rewrites the UVs of a built-in cube so that each face's four vertices map to their own cell in a
 * grid of three columns by two rows, covering the lower two-thirds of the texture.
 */
using UnityEngine;

public class TestCube : MonoBehaviour
{
    public void Colorize()
    {
        MeshFilter meshFilter = this.GetComponent<MeshFilter>();
        Mesh mesh = null;
        if (meshFilter != null)
        {
            // Reading .mesh gives this object its own copy of the mesh, so other cubes that share
            // the original are unchanged.
            mesh = meshFilter.mesh;
        }

        // The built-in cube has 24 vertices, four per face, and the fixed indices below depend on
        // that layout.
        if (mesh == null || mesh.uv.Length != 24)
        {
            Debug.Log("Script needs to be attached to built-in cube");
            return;
        }

        Vector2[] UVs = mesh.uv;

        // Cells span thirds with a 0.001 gap between neighbours, for example 0 to 0.333 and then
        // 0.334 to 0.666.
        UVs[0] = new Vector2(0f, 0f);
        UVs[1] = new Vector2(0.333f, 0f);
        UVs[2] = new Vector2(0f, 0.333f);
        UVs[3] = new Vector2(0.333f, 0.333f);

        UVs[8] = new Vector2(0.334f, 0f);
        UVs[9] = new Vector2(0.666f, 0f);
        UVs[4] = new Vector2(0.334f, 0.333f);
        UVs[5] = new Vector2(0.666f, 0.333f);

        UVs[10] = new Vector2(0.667f, 0f);
        UVs[11] = new Vector2(1f, 0f);
        UVs[6] = new Vector2(0.667f, 0.333f);
        UVs[7] = new Vector2(1f, 0.333f);

        UVs[12] = new Vector2(0f, 0.334f);
        UVs[14] = new Vector2(0.333f, 0.334f);
        UVs[15] = new Vector2(0f, .666f);
        UVs[13] = new Vector2(0.333f, .666f);

        UVs[16] = new Vector2(.334f, .334f);
        UVs[18] = new Vector2(.666f, .334f);
        UVs[19] = new Vector2(.334f, .666f);
        UVs[17] = new Vector2(.666f, .666f);

        UVs[20] = new Vector2(.667f, 0.334f);
        UVs[22] = new Vector2(1f, 0.334f);
        UVs[23] = new Vector2(.667f, 0.666f);
        UVs[21] = new Vector2(1f, 0.666f);

        // mesh.uv returns a copy, so assigning the array back is what updates the mesh.
        mesh.uv = UVs;
    }
}
