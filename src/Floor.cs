/*
 * Builds the room's floor as a flat quad mesh sized to the room, with a matching box collider and
 * a random material for the setting. The collider stays disabled from Awake until init sizes it.
 */
using UnityEngine;

public class Floor : MonoBehaviour
{
    public BoxCollider col;
    public MeshFilter mf;
    public MeshRenderer mr;
    public Material mat;

	void Awake()
	{
		col.enabled = false;
	}

    public void init(Vector3 size, LevelSetting setting)
    {
        col.size = size;
        col.enabled = true;

        Mesh mesh = new Mesh();
        mf.mesh = mesh;

        // corners
        Vector3[] vertices = new Vector3[4];
        // The corners are centered on the object's origin; for example, size 10×6 spans x −5..5
        // and z −3..3.
        vertices[0] = new Vector3(-size.x / 2, 0, -size.z / 2);
        vertices[1] = new Vector3(size.x / 2, 0, -size.z / 2);
        vertices[2] = new Vector3(-size.x / 2, 0, size.z / 2);
        vertices[3] = new Vector3(size.x / 2, 0, size.z / 2);

        // triangles
        int[] triangles = new int[6];
        // The winding 0-2-1 and 2-3-1 is clockwise seen from above, which matches the upward
        // normals, so the quad faces up.
        triangles[0] = 0;
        triangles[1] = 2;
        triangles[2] = 1;

        triangles[3] = 2;
        triangles[4] = 3;
        triangles[5] = 1;

        // normals
        // all of them.
        Vector3[] normals = new Vector3[4];
        normals[0] = Vector3.up;
        normals[1] = Vector3.up;
        normals[2] = Vector3.up;
        normals[3] = Vector3.up;

        // setup our verts and triangles
        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.normals = normals;

        // Setup UVs
        Vector2[] uv = new Vector2[4];
        float margin = 16;
        // A random whole-unit start from 0 to 16, so identical rooms do not show identical tiling.
        float uvx = Mathf.Round(Random.Range(0, margin));
        float uvy = Mathf.Round(Random.Range(0, margin));
        float x1 = uvx;
        float x2 = uvx + size.x;
        float y1 = uvy;
        float y2 = uvy + size.z;

        // Dividing by 16 repeats the texture once every 16 units; for example, size 10×6 with
        // start (3,5) gives u 3/16..13/16 and v 5/16..11/16.
        uv[0] = new Vector2(x1, y1) / margin;
        uv[1] = new Vector2(x2, y1) / margin;
        uv[2] = new Vector2(x1, y2) / margin;
        uv[3] = new Vector2(x2, y2) / margin;
        mesh.uv = uv;

        // set material
        Material[] materialsForSetting = VisualSetting.instance.getFloorMaterialsForSetting(setting);
        // The int overload of Random.Range excludes the upper bound, so any index of the array can
        // be picked.
        mr.material = materialsForSetting[Random.Range(0, materialsForSetting.Length)];
    }
}
