/*
 * Builds a thick ring mesh, 0.425 to 0.575 in radius and one unit deep along local z. It has a
 * front annulus at z 0, a back annulus at z 1, and outer and inner walls joining them. Vertices
 * sit in four blocks of 50, each holding 25 pairs around the circle. Normals, UVs and 96 quads of
 * triangles follow, indexing only those 200 points. The tunnel sets the array size and is sampled
 * along its spline for debug lines.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class Tube : MonoBehaviour {

	[ContextMenu("Generate")]
	public void generate(Tunnel tunnel) {
		var meshFilter = gameObject.GetComponent<MeshFilter>();
		// Reading MeshFilter.mesh gives this filter its own mesh instance, which Clear then
		// empties for reuse.
		var mesh = meshFilter.mesh;
		mesh.Clear();

		var length = 1.0f;

		int res = 24;
		var r0 = 0.5f;
		var Δr0 = 0.15f;
		var r1 = 0.5f;
		var Δr1 = 0.15f;

		// 24 steps plus one closing step, two points each: 50.
		var circlePointCount = res * 2 + 2;
		var connectingSidePointCount = res * 2 + 2;
		// The cast truncates before multiplying: a distance of 2.9 gives 2 * 4 = 8, and under one
		// unit it is still one. pointCount is then 200 * meshes.
		var meshes = Mathf.Max(1, (int)(tunnel.pos2.position - tunnel.pos1.position).magnitude * 4);
		var pointCount = (circlePointCount * 2 + connectingSidePointCount * 2) * meshes;
		var vertices = new Vector3[pointCount];

		var point = 0;
		var angleOffset = Mathf.PI * 2;

		int i = 0;
		Vector3 vertexPos = tunnel.pos1.position;
		// point is shared across passes, and each while loop stops at its block's end, with the
		// last running to vertices.Length, so every position is written in the pass for j = 0.
		for (int j = 0; j <= meshes; j++) {
			var currwalk = tunnel.spline.GetPoint(((float)j/meshes));
			var currdist = currwalk - vertexPos;
			var perp = new Vector3(-currdist.normalized.z, 0, currdist.normalized.x);

			var rotatingAmount = new Quaternion();
			Debug.DrawLine(vertexPos, currwalk, Color.white, 100f);
			Debug.DrawLine(currwalk, currwalk + perp * 0.2f, Color.blue, 100f);

			i = 0;
			while (point < circlePointCount && j == 0) {
				// Wrapping at res makes the 25th pair repeat angle 0, closing the seam.
				i = (i == res ? 0 : i);
				var angle = i++ / (float)res * angleOffset;

				var ca = Mathf.Cos(angle);
				var sa = Mathf.Sin(angle);
				
					
				// Inner and outer radius of the front annulus: 0.5 minus and plus 0.075.
				vertices[point] = new Vector3(
					ca * (r0 - Δr0 * 0.5f), 
					sa * (r0 - Δr0 * 0.5f), 
					0);
				vertices[point+1] = new Vector3(
					ca * (r0 + Δr0 * 0.5f), 
					sa * (r0 + Δr0 * 0.5f), 
					0);
				Debug.DrawLine(transform.position, vertices[point], Color.blue, 100f);
				Debug.DrawLine(transform.position, vertices[point + 1], Color.cyan, 100f);
				point += 2;
				Debug.DrawLine(vertexPos, currwalk, Color.red, 100f);
			}

			i = 0;
			
			while (point < circlePointCount * 2) {
				i = (i == res ? 0 : i);
				var angle = i++ / (float)res * angleOffset;

				var ca = Mathf.Cos(angle);
				var sa = Mathf.Sin(angle);
					
				vertices[point] = new Vector3(
					ca * (r1 - Δr1 * 0.5f), 
					sa * (r1 - Δr1 * 0.5f), 
					length);
				vertices[point+1] = new Vector3(
					ca * (r1 + Δr1 * 0.5f), 
					sa * (r1 + Δr1 * 0.5f), 
					length);
				point += 2;
			}

			i = 0;
			while (point < circlePointCount * 2 + connectingSidePointCount) {
				i = (i == res ? 0 : i);
				var angle = i++ / (float)res * angleOffset;

				var ca = Mathf.Cos(angle);
				var sa = Mathf.Sin(angle);
					
				// Outer wall pairs join the back rim to the front rim at the outer radius; the
				// next block does the same at the inner radius.
				vertices[point] = new Vector3(
					ca * (r1 + Δr1 * 0.5f), 
					sa * (r1 + Δr1 * 0.5f), 
					length);
				vertices[point+1] = new Vector3(
					ca * (r0 + Δr0 * 0.5f), 
					sa * (r0 + Δr0 * 0.5f), 
					0);
				point += 2;
			}

			i = 0;
			while (point < vertices.Length) {
				i = (i == res ? 0 : i);
				var angle = i++ / (float)res * angleOffset;

				var ca = Mathf.Cos(angle);
				var sa = Mathf.Sin(angle);

				vertices[point] = new Vector3(
					ca * (r1 - Δr1 * 0.5f), 
					sa * (r1 - Δr1 * 0.5f), 
					length);
				vertices[point+1] = new Vector3(
					ca * (r0 - Δr0 * 0.5f), 
					sa * (r0 - Δr0 * 0.5f), 
					0);
				point += 2;
			}
			vertexPos = currwalk;
		}

			Vector3[] normals1 = new Vector3[vertices.Length];
			point = 0;
			// Annuli face straight out of each end, the outer wall points away from the axis and
			// the inner wall toward it; wall pairs share one normal.
			while (point < circlePointCount) {			//Before first curve
				normals1[point++] = Vector3.back;
			}
			while (point < circlePointCount * 2) {		//Begin first curve
				normals1[point++] = Vector3.forward;
			}

			i = 0;
			while (point < circlePointCount * 2 + connectingSidePointCount) { 	//Circle between curves
				i = (i == res ? 0 : i);
				var angle = i++ / (float)res * angleOffset;
				normals1[point] = new Vector3 (Mathf.Cos(angle), Mathf.Sin(angle), 0);
				normals1[point+1] = normals1[point];
				point += 2;
			}

			i = 0;
			while (point < vertices.Length) {		//End second curve
				i = (i == res ? 0 : i);
				var angle = i++ / (float)res * angleOffset;
				normals1[point] = - new Vector3 (Mathf.Cos(angle), Mathf.Sin(angle), 0);
				normals1[point+1] = normals1[point];
				point += 2;
			}

			var uvs = new Vector2[vertices.Length];

			point = 0; i = 0;
			// Annuli map the ring step to v from 0 to 1, while walls map it to u.
			while (point < circlePointCount) {
				var v = i++ / (float)res;
				uvs[point++] = new Vector2(0, v);
				uvs[point++] = new Vector2(1, v);
			}
			i = 0;
			while (point < circlePointCount * 2) {
				var v = i++ / (float)res;
				uvs[point++] = new Vector2(0, v);
				uvs[point++] = new Vector2(1, v);
			}
			i = 0;
			while (point < circlePointCount * 2 + connectingSidePointCount) {
				var u = i++ / (float)res;
				uvs[point++] = new Vector2(u, 0);
				uvs[point++] = new Vector2(u, 1);
			}
			i = 0;
			while (point < vertices.Length) {
				var u = i++ / (float)res;
				uvs[point++] = new Vector2(u, 0);
				uvs[point++] = new Vector2(u, 1);
			}

			int n = res * 4;
			// 96 quads at two triangles each give 576 indices.
			int triangleCount = n * 2;
			int triPoints = triangleCount * 3;
			var triAngles = new int[triPoints];
			int t = 0;

			// Front annulus: vc and vn are the inner points of this step and the next.
			for (i = 0; i < res; i++) {
				var vc = i * 2;
				var vn = (i + 1) * 2;
				triAngles[t++] = vn + 1;
				triAngles[t++] = vn;
				triAngles[t++] = vc;

				triAngles[t++] = vc + 1;
				triAngles[t++] = vn + 1;
				triAngles[t++] = vc;
			}
			for (i = res; i < res * 2;i++) {
				// Adding 2, 4 and 6 in these loops shifts i * 2 to the block start 50k: at i = 24,
				// cc is 50.
				var cc = i * 2+2;
				triAngles[t++] = cc;
				triAngles[t++] = cc+2;
				triAngles[t++] = cc+3;

				triAngles[t++] = cc ;
				triAngles[t++] = cc+3;
				triAngles[t++] = cc+1;
			}
			for (i = res*2; i < res * 3;i++) {
				var cc = i * 2+4;
				var n0 = (i + 1) * 2+4;
				triAngles[t++] = cc;
				triAngles[t++] = n0;
				triAngles[t++] = n0+1;

				triAngles[t++] = cc ;
				triAngles[t++] = n0+1;
				triAngles[t++] = cc+1;
			}
			for (i = res*3; i < res * 4;i++) {
				var n1 = (i + 1) * 2 + 6;
				var cc = i * 2+6;
				triAngles[t++] = n1+1;
				triAngles[t++] = n1;
				triAngles[t++] = cc;

				triAngles[t++] = cc + 1;
				triAngles[t++] = n1+1;
				triAngles[t++] = cc;
			}

			mesh.vertices = vertices;
			mesh.normals = normals1;
			mesh.uv = uvs;
			mesh.triangles = triAngles;
			mesh.RecalculateBounds();
	}
}
