/*
 * Builds a mesh that follows a tunnel's spline. It samples heightSegments + 1 rings along the
 * curve, joins adjacent rings with quads, and puts a triangulated cap over the first and the last
 * ring. The triangle array holds the start caps first, then the quads, then the end caps. After
 * assignment, normals are negated and each triangle's first two indices are swapped, turning the
 * surface to face its axis. calculateMeshTangents is a separate pass that derives tangents from a
 * mesh's UVs and normals.
 */
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class ProceduralCylinder : MonoBehaviour {
	Mesh modelMesh;
	MeshFilter meshFilter;

	private const int DEFAULT_RADIAL_SEGMENTS = 8;
	private const int DEFAULT_HEIGHT_SEGMENTS = 2;
	private const int MIN_RADIAL_SEGMENTS = 3;
	private const int MIN_HEIGHT_SEGMENTS = 1;
	private const float DEFAULT_RADIUS = 1f;
	private const float DEFAULT_HEIGHT = 1f;

	/// <summary>
	/// Values below 3 and 1 are raised to those minimums when Rebuild runs.
	/// </summary>
	public int radialSegments = DEFAULT_RADIAL_SEGMENTS;
	public int heightSegments = DEFAULT_HEIGHT_SEGMENTS;
	private float radius = DEFAULT_RADIUS;
	private float length = DEFAULT_HEIGHT;

	private int numVertexColumns;
	private int numVertexRows;

	public void AssignDefaultShader()
	{
		var meshRenderer = this.gameObject.GetComponent<MeshRenderer>();
		meshRenderer.sharedMaterial = new Material(Shader.Find("Diffuse"));
		meshRenderer.sharedMaterial.color = Color.white;
	}
	[ContextMenu("Rebuild")]
	public void Rebuild(Tunnel tunnel)
	{
		modelMesh = new Mesh();
		modelMesh.name = "ProceduralCylinderMesh";
		meshFilter = this.gameObject.GetComponent<MeshFilter>();
		meshFilter.mesh = modelMesh;

		if (radialSegments < MIN_RADIAL_SEGMENTS)
			radialSegments = MIN_RADIAL_SEGMENTS;
		if (heightSegments < MIN_HEIGHT_SEGMENTS)
			heightSegments = MIN_HEIGHT_SEGMENTS;

		numVertexColumns = radialSegments + 1;
		numVertexRows = heightSegments + 1;

		/* Calculate Vertices */
		int numVertices = numVertexColumns * numVertexRows;
		Vector3[] vertices = new Vector3[numVertices];

		/* Calculate UVs */
		int numUVs = numVertexColumns * numVertexRows;
		Vector2[] uv = new Vector2[numUVs];

		/* Calculate Normals */
		int numNormals = numVertexColumns * numVertexRows;
		Vector3[] normals = new Vector3[numNormals];

		/* Calculate Triangles */
		int numQuads = radialSegments * heightSegments;
		int numClosingTris = radialSegments - 2;
		// With 8 radial and 2 height segments, 16 quads and 6 cap triangles per end give (32 + 12)
		// * 3 = 132 indices over 9 * 3 = 27 vertices.
		int numElementsInTriangleArray = (numQuads * 2 + numClosingTris * 2) * 3;

		int[] triangles = new int[numElementsInTriangleArray];

		float rowHeight = length / heightSegments;
		float columnWidth = (2 * Mathf.PI) / radialSegments;
		float uvWidth = 1.0f / radialSegments;
		float uvHeight = 1.0f / heightSegments;

		// calc vertices and normals
		Vector3 vertexPos = tunnel.pos1.position;
		for (int i = 0; i < numVertexRows; i++) {

			// Rows are sampled at i / heightSegments, so with 2 segments they sit at t = 0, 1/2 and
			// 1.
			Vector3 currwalk = tunnel.spline.GetPoint(((float)i / heightSegments));
			Vector3 currdist = currwalk - vertexPos;
			Debug.DrawLine(vertexPos, currwalk, Color.white, 100f);
			// Horizontal perpendicular to the step from the previous ring. When that step is zero,
			// normalized gives zero, Atan2(0, 0) is 0 and the ring is not rotated.
			Vector3 perp = new Vector3(currdist.normalized.z, 0, -currdist.normalized.x);
			Debug.DrawLine(currwalk, currwalk + perp * 0.34f, Color.blue, 100f);


			//Figure out the angle we need to rotate perp by to face parallel with currwalk
			float rotatingAmount = Mathf.Atan2(perp.z, perp.x) * Mathf.Rad2Deg;
			rotatingAmount = -rotatingAmount;
			Quaternion rotateBy = Quaternion.Euler(0, rotatingAmount, 0);


			for (int z = 0; z < numVertexColumns; z++) { // vertices
				float angle = z * columnWidth;
				// The extra last column repeats angle 0, so the seam has one vertex at u 0 and one
				// at u 1 in the same place.
				if (z == numVertexColumns - 1)
					angle = 0f;
				// Ring laid in the XY plane around currwalk with a z offset of i * rowHeight; the
				// next line spins it about currwalk around the y axis only.
				vertices[(i * numVertexColumns) + z] = currwalk + new Vector3(radius * Mathf.Cos(angle), radius * Mathf.Sin(angle), i * rowHeight);
				//Rotate Vertice around origin to conform to the spline, so it faces the same way, then response back to
				vertices[(i * numVertexColumns) + z] = rotateBy * (vertices[(i * numVertexColumns) + z] - currwalk) + currwalk;
				normals[(i * numVertexColumns) + z] = (vertices[(i * numVertexColumns) + z] - currwalk).normalized;
				uv[(i * numVertexColumns) + z] = new Vector2(z * uvWidth, i * uvHeight);

				// Row 0 has no ring before it, and the duplicate seam column starts no quad.
				if (i == 0 || z >= numVertexColumns - 1)
					continue;

				//triangles
				int baseIndex = numClosingTris * 3 + (i - 1) * radialSegments * 6 + z * 6;
				triangles[baseIndex] = i * numVertexColumns + z;             // left bottom
				triangles[baseIndex + 1] = i * numVertexColumns + z + 1;         // right bottom
				triangles[baseIndex + 2] = (i - 1) * numVertexColumns + z;         // left top
				triangles[baseIndex + 3] = (i - 1) * numVertexColumns + z;         // left top
				triangles[baseIndex + 4] = i * numVertexColumns + z + 1;         // right bottom
				triangles[baseIndex + 5] = (i - 1) * numVertexColumns + z + 1;      // right top
			}
			vertexPos = currwalk;
		}

		bool firstHalf = true;
		int fromLeft = 0;
		int fromRight = 0;
		int currIndex = 0;
		int lastRingStart = numVertices - numVertexColumns;
		// Cap triangulation zigzags inward from both ends of the ring and skips the seam column:
		// for 9 columns it gives (7,0,1), (7,1,2), (6,7,2), (6,2,3), (5,6,3), (5,3,4).
		for (int z = 0; z < numClosingTris; z++) {
			int tri1 = z * 3;
			// End cap slots follow the quads, at 114 to 131 for 8 by 2.
			int tri2 = (numClosingTris + numQuads * 2) * 3 + z * 3;
			if (z == 0) {
				currIndex = 0;
				fromLeft = 1;
				fromRight = numVertexColumns - 2;
				firstHalf = true;
			} else if (firstHalf) {
				currIndex = fromRight;
				fromRight = fromRight - 1;
                
			} else {
				currIndex = fromLeft;
				fromLeft = fromLeft + 1;
			}
			firstHalf = !firstHalf;

			triangles[tri1] = fromRight;
			triangles[tri1 + 1] = currIndex;
			triangles[tri1 + 2] = fromLeft;

			// Same triangles on the last ring, offset by 18 for 8 by 2, with first and last
			// indices swapped so they face the other way.
			triangles[tri2] = lastRingStart + fromLeft;             // left bottom
			triangles[tri2 + 1] = lastRingStart + currIndex;         // right bottom
			triangles[tri2 + 2] = lastRingStart + fromRight;         // left top
		}
		modelMesh.vertices = vertices;
		modelMesh.uv = uv;
		modelMesh.triangles = triangles;
		modelMesh.normals = normals;
		// Reading normals back returns a copy, so the negated array must be assigned again.
		Vector3[] normals2 = modelMesh.normals;
		for (int j = 0; j < normals2.Length; ++j)
			normals2[j] = -normals2[j];
		modelMesh.normals = normals2;

		// Assigning triangles made a single submesh, so this loop swaps winding across every
		// triangle written above.
		for (int m = 0; m < modelMesh.subMeshCount; ++m)
		{
			int[] meshTriangles = modelMesh.GetTriangles(m);
			for (int i = 0; i < meshTriangles.Length; i += 3)
			{
				int temp = meshTriangles[i + 0];
				meshTriangles[i + 0] = meshTriangles[i + 1];
				meshTriangles[i + 1] = temp;
			}
			modelMesh.SetTriangles(meshTriangles, m);
		}
		modelMesh.RecalculateBounds();

		meshFilter.mesh = modelMesh;

	}

	void calculateMeshTangents(Mesh mesh)
	{
		//speed up math by copying the mesh arrays
		int[] triangles = mesh.triangles;
		Vector3[] vertices = mesh.vertices;
		Vector2[] uv = mesh.uv;
		Vector3[] normals = mesh.normals;

		//variable definitions
		int triangleCount = triangles.Length;
		int vertexCount = vertices.Length;

		Vector3[] tan1 = new Vector3[vertexCount];
		Vector3[] tan2 = new Vector3[vertexCount];

		Vector4[] tangents = new Vector4[vertexCount];

		// Per triangle, solves the edge and UV deltas for the directions in which u (sdir) and v
		// (tdir) increase, and adds them to each of its three vertices.
		for (long a = 0; a < triangleCount; a += 3)
		{
			long i1 = triangles[a + 0];
			long i2 = triangles[a + 1];
			long i3 = triangles[a + 2];

			Vector3 v1 = vertices[i1];
			Vector3 v2 = vertices[i2];
			Vector3 v3 = vertices[i3];

			Vector2 w1 = uv[i1];
			Vector2 w2 = uv[i2];
			Vector2 w3 = uv[i3];

			float x1 = v2.x - v1.x;
			float x2 = v3.x - v1.x;
			float y1 = v2.y - v1.y;
			float y2 = v3.y - v1.y;
			float z1 = v2.z - v1.z;
			float z2 = v3.z - v1.z;

			float s1 = w2.x - w1.x;
			float s2 = w3.x - w1.x;
			float t1 = w2.y - w1.y;
			float t2 = w3.y - w1.y;

			// div is the determinant of the UV deltas; (s1, t1) = (1, 0) and (s2, t2) = (0, 1)
			// give 1.
			float div = s1 * t2 - s2 * t1;
			float dividend = 1.0f / div;

			Vector3 sdir = new Vector3((t2 * x1 - t1 * x2) * dividend, (t2 * y1 - t1 * y2) * dividend, (t2 * z1 - t1 * z2) * dividend);
			Vector3 tdir = new Vector3((s1 * x2 - s2 * x1) * dividend, (s1 * y2 - s2 * y1) * dividend, (s1 * z2 - s2 * z1) * dividend);

			tan1[i1] += sdir;
			tan1[i2] += sdir;
			tan1[i3] += sdir;

			tan2[i1] += tdir;
			tan2[i2] += tdir;
			tan2[i3] += tdir;
		}

		for (long a = 0; a < vertexCount; ++a)
		{
			Vector3 n = normals[a];
			Vector3 t = tan1[a];

			/***Orthonormalize the tangent vectors via gram-schmidt
				(Removes the normal component from the tangent vector)***/
			Vector3.OrthoNormalize(ref n, ref t);

			tangents[a].x = t.x;
			tangents[a].y = t.y;
			tangents[a].z = t.z;

			// w is -1 when normal cross tangent points against the summed v direction, which marks
			// mirrored UVs.
			tangents[a].w = (Vector3.Dot(Vector3.Cross(n, t), tan2[a]) < 0.0f) ? -1.0f : 1.0f;
		}

		mesh.tangents = tangents;
	}
}
