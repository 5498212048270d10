/*
 * Every frame, regenerates a 42-vertex ribbon mesh in local space. Vertices alternate between a
 * lower and an upper row one unit apart across 7 units, the middle is bowed upward by sin × mul,
 * colours run through the hue wheel, and u is shifted by delay. One Mesh is created on demand,
 * kept in the MeshFilter, and destroyed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Hundred.Visual {
	[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
	public class MeshLabVisual : MonoBehaviour {
	
		[SerializeField] private Vector3 from = new Vector3(),
			to = new Vector3();
		private MeshRenderer meshRenderer;
		private MeshFilter meshFilter;
		private Mesh mesh;

		[Range(0, 10)]
		[SerializeField] private float delay = 0f;
		/// <summary>
		/// These are scratch buffers: each rebuild empties and refills them, so their serialized
		/// contents are overwritten.
		/// </summary>
		[SerializeField] private List<Vector3> vertices = new List<Vector3>();
		[SerializeField] private List<int> triangles = new List<int>();
		[SerializeField] private List<Color32> colors = new List<Color32>();
		[SerializeField] private List<Vector2> uvs = new List<Vector2>();

		[SerializeField] private float mul = 2f;

		private void Start () {
			meshRenderer = GetComponent<MeshRenderer>();
			meshFilter = GetComponent<MeshFilter>();
			DrawMesh();
		}

		private void DrawMesh () {

			if ( mesh == null ) {
				meshRenderer = GetComponent<MeshRenderer>();
				meshFilter = GetComponent<MeshFilter>();

				mesh = new Mesh();
				mesh.MarkDynamic();

				meshFilter.mesh = mesh;
			}
			
			vertices.Clear();
			uvs.Clear();
			colors.Clear();
			triangles.Clear();

			float width = 7f;
			float x = -width * 0.5f;
			float y = -1;
			float height = 1;
			float gap = 8f;

			vertices.Add(new Vector3(x, y, 0f));
			vertices.Add(new Vector3(x, y + height, 0f));

			// The ribbon uses 40 columns at 7 / 40 = 0.175 units apart.
			float count = 5f * gap;
			float step = width / count;
			float angle = 0;
		
			uvs.Add(new Vector2(delay + 0 * step + Mathf.Cos(angle), 0));
			uvs.Add(new Vector2(delay + 0 * step + Mathf.Cos(angle), 1));

			colors.Add(Color.red);
			colors.Add(Color.red);
		
			int start = 0;


			// The loop begins at 2 because indices 0 and 1 are the left edge; the arch height
			// sin(pi × i / 40) × mul peaks at i = 20.
			for ( int i = 2, s = (int) count; i < s; i ++ ) {
				angle = Mathf.PI * ((float) i / s);

				vertices.Add(new Vector3(x + i * step, y + height * (i % 2)+ Mathf.Sin(angle) * (mul), 0f));
				uvs.Add(new Vector2(delay + i * step + Mathf.Cos(angle), i % 2));
				colors.Add(Color.HSVToRGB(i / count, 1f, 1f));

				// Alternating the index order by parity keeps the strip's facing consistent: i = 4
				// gives 2,3,4 and i = 5 gives 5,4,3.
				if ( i % 2 == 0 ) {
					triangles.Add(start + i - 2);
					triangles.Add(start + i - 1);
					triangles.Add(start + i);
				} else {
					triangles.Add(start + i);
					triangles.Add(start + i - 1);
					triangles.Add(start + i - 2);
				}
			}

			// After the loop, Count is 40 and then 41, so the right edge gets a bottom vertex and
			// then a top vertex.
			vertices.Add(new Vector3(x + width, y + height * (vertices.Count % 2), 0f));
			vertices.Add(new Vector3(x + width, y + height * (vertices.Count % 2), 0f));
		
			// u here is delay + 40 × 0.175 - 1 = delay + 6.
			uvs.Add(new Vector2(delay + count * step - 1f, 0));
			uvs.Add(new Vector2(delay + count * step - 1f, 1));

			colors.Add(Color.HSVToRGB(1f, 1f, 1f));
			colors.Add(Color.HSVToRGB(1f, 1f, 1f));
		
			start = vertices.Count;

			// With start = 42, these triangles are 38,39,40 and 41,40,39.
			triangles.Add(start - 4);
			triangles.Add(start - 3);
			triangles.Add(start - 2);

			triangles.Add(start - 1);
			triangles.Add(start - 2);
			triangles.Add(start - 3);


			// All three per-vertex lists match the 42 vertices, which Mesh requires; passing false
			// to UploadMeshData leaves the data writable for the next rebuild.
			mesh.SetVertices(vertices);
			mesh.SetTriangles(triangles, 0);
			mesh.SetColors(colors);
			mesh.SetUVs(0, uvs);
			mesh.UploadMeshData(false);
		}

		private void Update () {
			DrawMesh();
		}

		private void OnDestroy () {
			Destroy(mesh);
		}

		void OnDrawGizmosSelected () {
			Update();
		}
	}
}
